// Stand-in for Unity UI's Graphic and MaskableGraphic (UnityEngine.UI), written for this project from its callers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        float fadeFrom;
        float fadeTo;
        float fadeDuration;
        float fadeElapsed;
        bool fadeIgnoreTimeScale;
        bool fading;

        public virtual Color color
        {
            get { return m_Color; }
            // Setting color only stores it; Unity's Graphic also marks itself dirty so it redraws.
            set { m_Color = value; }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer renderer = GetComponent<CanvasRenderer>();
                if (renderer == null)
                {
                    // Added on first use here, where Unity requires the component on the object.
                    renderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return renderer;
            }
        }

        // Fades the canvas renderer's alpha (not color) over game time, like Unity's tween.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasRenderer.GetAlpha();
            fadeTo = alpha;
            fadeDuration = duration;
            fadeElapsed = 0f;
            fadeIgnoreTimeScale = ignoreTimeScale;
            fading = true;
            if (duration <= 0f)
            {
                canvasRenderer.SetAlpha(alpha);
                fading = false;
            }
        }

        protected virtual void Update()
        {
            if (!fading)
            {
                return;
            }
            fadeElapsed += fadeIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Mathf.Clamp01(fadeElapsed / fadeDuration);
            canvasRenderer.SetAlpha(fadeFrom + (fadeTo - fadeFrom) * t);
            if (t >= 1f)
            {
                fading = false;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
