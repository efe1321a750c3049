// Stand-in for Unity's CanvasRenderer (UnityEngine), written for this project from its callers: only the alpha that UI fades use.

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        [SerializeField] float alpha = 1f;

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }
}
