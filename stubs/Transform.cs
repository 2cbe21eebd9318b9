// Stand-in for the Unity engine's Transform and RectTransform: a parent/child hierarchy with
// local and world position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A parent/child tree that stores only local values. World position, rotation and scale are
    /// worked out on each read by walking up the parents, and SetParent keeps them the same across
    /// a relink.
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Transform root { get { return parentT ? parentT.root : this; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale { get { return parentT ? Vector3.Scale(parentT.lossyScale, localScale) : localScale; } }
        public Vector3 position
        {
            get { return parentT ? parentT.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentT ? parentT.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return parentT ? parentT.rotation * localRotation : localRotation; }
            set { localRotation = parentT ? Quaternion.Inverse(parentT.rotation) * value : value; }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var s = lossyScale;
            var p = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
        }

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform newParent)
        {
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            SetParentRaw(newParent);
            position = pos;
            rotation = rot;
            var ps = newParent ? newParent.lossyScale : Vector3.one;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }

        internal void SetParentRaw(Transform newParent)
        {
            if (parentT) parentT.children.Remove(this);
            parentT = newParent;
            if (newParent) newParent.children.Add(this);
            gameObject.Refresh();
        }

        public void SetAsLastSibling()
        {
            // With no parent this returns without change, unlike Unity, which moves a root object
            // to the end of the scene's root objects.
            if (!parentT) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// offsetMin and offsetMax are plain fields here, unlike Unity's, which are derived from
        /// the anchors, size and position.
        /// </summary>
        public Vector2 sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f), offsetMin, offsetMax;
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
