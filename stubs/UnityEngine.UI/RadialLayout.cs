// Stand-in for the Unity UI Extensions' RadialLayout (UnityEngine.UI.Extensions), written for this project from its callers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    // Places its active children on a circle of radius fDistance, from StartAngle, spread over MinAngle..MaxAngle.
    public class RadialLayout : UIBehaviour
    {
        public float fDistance;
        public float MinAngle = 0f;
        public float MaxAngle = 360f;
        public float StartAngle = 0f;

        protected virtual void OnEnable()
        {
            CalculateRadial();
        }

        protected virtual void Update()
        {
            CalculateRadial();
        }

        void CalculateRadial()
        {
            int count = 0;
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    count++;
                }
            }
            if (count == 0)
            {
                return;
            }
            float offsetAngle = (MaxAngle - MinAngle) / count;
            float angle = StartAngle;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                float radians = angle * Mathf.Deg2Rad;
                child.localPosition = new Vector3(Mathf.Cos(radians) * fDistance, Mathf.Sin(radians) * fDistance, 0f);
                angle += offsetAngle;
            }
        }
    }
}
