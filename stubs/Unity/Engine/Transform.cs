// Stand-in for Unity's Transform and RectTransform: parent and children in sibling order, local and world position,
// rotation and scale. Every GameObject carries a RectTransform, whose local position follows its anchors in the parent's rect.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] private Vector3 storedLocalPosition;
        [NonSerialized] private Quaternion storedLocalRotation = Quaternion.identity;
        [NonSerialized] private Vector3 storedLocalScale = Vector3.one;

        internal Transform()
        {
        }

        // Hierarchy

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
            {
                return;
            }
            if (p != null && (p == this || p.IsChildOf(this)))
            {
                Debug.LogError("Cannot make '" + name + "' a child of itself or of its children.");
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;

            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);

            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                EngineLoop.RefreshHierarchy(gameObject);
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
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
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A root transform always gives 0 here, unlike Unity, which gives its place among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex()
        {
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // Calling this on a root transform does nothing here, unlike Unity, which moves it
            // among the scene's root objects.
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// Loops here walk a copy of the child list taken when the loop starts, so children added,
        /// removed or reordered during the loop don't change what it visits. Unity's enumerator
        /// reads the live children by index instead.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // Local values

        internal virtual Vector3 GetLocalPosition()
        {
            return storedLocalPosition;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            storedLocalPosition = value;
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Quaternion localRotation
        {
            get { return storedLocalRotation; }
            set { storedLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return storedLocalScale; }
            set { storedLocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return storedLocalRotation.eulerAngles; }
            set { storedLocalRotation = Quaternion.Euler(value); }
        }

        // World values

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 v = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            v = Quaternion.Inverse(localRotation) * (v - localPosition);
            return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
        }

        internal virtual void CopyLayout(Transform source)
        {
            storedLocalPosition = source.storedLocalPosition;
            storedLocalRotation = source.storedLocalRotation;
            storedLocalScale = source.storedLocalScale;
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    public sealed class RectTransform : Transform
    {
        [NonSerialized] private Vector2 storedAnchorMin = new Vector2(0.5f, 0.5f);
        [NonSerialized] private Vector2 storedAnchorMax = new Vector2(0.5f, 0.5f);
        [NonSerialized] private Vector2 storedAnchoredPosition;
        [NonSerialized] private Vector2 storedSizeDelta = new Vector2(100f, 100f);
        [NonSerialized] private Vector2 storedPivot = new Vector2(0.5f, 0.5f);
        [NonSerialized] private float storedZ;

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return storedAnchorMin; }
            set { storedAnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return storedAnchorMax; }
            set { storedAnchorMax = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return storedAnchoredPosition; }
            set { storedAnchoredPosition = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(storedAnchoredPosition.x, storedAnchoredPosition.y, storedZ); }
            set
            {
                storedAnchoredPosition = new Vector2(value.x, value.y);
                storedZ = value.z;
            }
        }

        public Vector2 sizeDelta
        {
            get { return storedSizeDelta; }
            set { storedSizeDelta = value; }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(ParentRect().size, storedAnchorMax - storedAnchorMin) + storedSizeDelta;
                return new Rect(-storedPivot.x * size.x, -storedPivot.y * size.y, size.x, size.y);
            }
        }

        private Rect ParentRect()
        {
            RectTransform p = parentTransform as RectTransform;
            return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
        }

        private Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            Vector2 anchor = storedAnchorMin + Vector2.Scale(storedAnchorMax - storedAnchorMin, storedPivot);
            return p.min + Vector2.Scale(p.size, anchor);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 xy = AnchorReference() + storedAnchoredPosition;
            return new Vector3(xy.x, xy.y, storedZ);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            storedAnchoredPosition = new Vector2(value.x, value.y) - AnchorReference();
            storedZ = value.z;
        }

        internal override void CopyLayout(Transform source)
        {
            base.CopyLayout(source);
            RectTransform r = source as RectTransform;
            if (r != null)
            {
                storedAnchorMin = r.storedAnchorMin;
                storedAnchorMax = r.storedAnchorMax;
                storedAnchoredPosition = r.storedAnchoredPosition;
                storedSizeDelta = r.storedSizeDelta;
                storedPivot = r.storedPivot;
                storedZ = r.storedZ;
            }
        }
    }
}
