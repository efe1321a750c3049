// Helper for the host: sends pointer events to a GameObject the way Unity's EventSystem and ExecuteEvents do. Written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class Pointer
    {
        static Vector2 position;
        static Vector2 pressPosition;

        public static bool Down(GameObject go, Vector2 at)
        {
            position = at;
            pressPosition = at;
            return Send<IPointerDownHandler>(go, (h, data) => h.OnPointerDown(data));
        }

        public static bool Up(GameObject go, Vector2 at)
        {
            position = at;
            return Send<IPointerUpHandler>(go, (h, data) => h.OnPointerUp(data));
        }

        /// <summary>
        /// Unity sends enter to each object from the hovered one up to the common parent; here only
        /// the nearest object with a handler gets it.
        /// </summary>
        public static bool Enter(GameObject go)
        {
            return Send<IPointerEnterHandler>(go, (h, data) => h.OnPointerEnter(data));
        }

        public static bool Exit(GameObject go)
        {
            return Send<IPointerExitHandler>(go, (h, data) => h.OnPointerExit(data));
        }

        /// <summary>
        /// Unity clicks only after a press and release on the same object; here the click needs no
        /// earlier Down or Up.
        /// </summary>
        public static bool Click(GameObject go)
        {
            return Send<IPointerClickHandler>(go, (h, data) => h.OnPointerClick(data));
        }

        static PointerEventData EventData()
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = position;
            data.pressPosition = pressPosition;
            return data;
        }

        // A hit needs an active object whose parent canvas groups block raycasts; the event goes to the
        // nearest object up the hierarchy that has an enabled handler, and to each handler there.
        static bool Send<T>(GameObject go, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            // No geometry is tested, so the position never decides a hit.
            if (go == null || !go.activeInHierarchy || !BlocksRaycasts(go.transform))
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>();
                foreach (Component c in t.GetComponents<Component>())
                {
                    T handler = c as T;
                    Behaviour behaviour = c as Behaviour;
                    if (handler != null && (behaviour == null || behaviour.enabled))
                    {
                        handlers.Add(handler);
                    }
                }
                if (handlers.Count > 0)
                {
                    PointerEventData data = EventData();
                    foreach (T handler in handlers)
                    {
                        call(handler, data);
                    }
                    return true;
                }
            }
            return false;
        }

        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                    {
                        continue;
                    }
                    if (!group.blocksRaycasts)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }
    }
}
