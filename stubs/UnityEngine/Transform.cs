// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine), written for this project from its callers.
// World position = parent position + parent lossy scale * local position (rotation does not move children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent/child tree of transforms and works out world position, rotation and scale on
    /// every read by walking up the parent chain. SetParent relinks the child lists, writes the
    /// saved world values back through the setters, and then reports the change to
    /// Host.ActiveChanged. RectTransform adds a layout rect built from sizeDelta, anchors and
    /// pivot.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == (object)parentValue)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentValue)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot set the parent of '" + name + "' to one of its children.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScaleValue = new Vector3(Divide(worldScale.x, ps.x, localScaleValue.x), Divide(worldScale.y, ps.y, localScaleValue.y), Divide(worldScale.z, ps.z, localScaleValue.z));
            }
            Host.ActiveChanged(gameObject, was);
        }

        static float Divide(float value, float by, float fallback)
        {
            return by == 0f ? fallback : value / by;
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 position
        {
            get
            {
                if (parentValue == null)
                {
                    return localPositionValue;
                }
                return parentValue.position + Vector3.Scale(parentValue.lossyScale, localPositionValue);
            }
            set
            {
                if (parentValue == null)
                {
                    localPositionValue = value;
                    return;
                }
                Vector3 d = value - parentValue.position;
                Vector3 s = parentValue.lossyScale;
                localPositionValue = new Vector3(Divide(d.x, s.x, localPositionValue.x), Divide(d.y, s.y, localPositionValue.y), Divide(d.z, s.z, localPositionValue.z));
            }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An out-of-range index throws ArgumentOutOfRangeException from the list in this stub,
            // where Unity throws its own out-of-bounds exception.
            return children[index];
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentValue != null)
                {
                    t = t.parentValue;
                }
                return t;
            }
        }

        // Direct children by name, one path segment at a time; inactive children are found too.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentValue)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetSiblingIndex(int index)
        {
            // A transform with no parent keeps its place in this stub, whereas Unity reorders root
            // objects within the scene.
            if (parentValue == null)
            {
                return;
            }
            List<Transform> list = parentValue.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal void CopyFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Unity measures anchoredPosition as the pivot's offset from the anchor reference point,
        /// but this stub uses only the x and y of the local position, so anchors have no effect on
        /// placement.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        // Size = sizeDelta plus the stretched part of the parent's rect between the anchors.
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                RectTransform p = parentValue as RectTransform;
                if (p != null && (anchorMin != anchorMax))
                {
                    Rect pr = p.rect;
                    size += Vector2.Scale(new Vector2(pr.width, pr.height), anchorMax - anchorMin);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // This stub adds the scaled rect to the position and ignores rotation, whereas Unity
            // applies the full world matrix to the corners.
            Rect r = rect;
            Vector3 p = position;
            Vector3 s = lossyScale;
            fourCornersArray[0] = p + Vector3.Scale(s, new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = p + Vector3.Scale(s, new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = p + Vector3.Scale(s, new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = p + Vector3.Scale(s, new Vector3(r.xMax, r.yMin, 0));
        }

        internal void CopyFrom(RectTransform other)
        {
            base.CopyFrom(other);
            sizeDelta = other.sizeDelta;
            anchorMin = other.anchorMin;
            anchorMax = other.anchorMax;
            pivot = other.pivot;
        }
    }
}
