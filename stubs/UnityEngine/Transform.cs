// Stand-in for the Unity engine (not the real engine): Transform and RectTransform, a real parent
// and child hierarchy with local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentRaw; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { var t = this; while (t.parentRaw != null) t = t.parentRaw; return t; }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parentRaw == parent) return;
            var wasActive = gameObject.activeInHierarchy;
            var pos = position;
            var rot = rotation;
            if (parentRaw != null) parentRaw.children.Remove(this);
            parentRaw = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
            }
            Host.ParentChanged(gameObject, wasActive);
        }

        public Vector3 position
        {
            get { return parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition); }
            set { localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentRaw == null ? localRotation : parentRaw.rotation * localRotation; }
            set { localRotation = parentRaw == null ? value : parentRaw.rotation.Inverse() * value; }
        }

        public Vector3 lossyScale
        {
            get { return parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parentRaw == null ? local : parentRaw.TransformPoint(local);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var inParent = parentRaw == null ? p : parentRaw.InverseTransformPoint(p);
            var v = localRotation.Inverse() * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            var parts = n.Split('/');
            var t = this;
            foreach (var p in parts) {
                t = t.children.FirstOrDefault(c => c.gameObject.name == p);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Enumerates a copy of the children, so reparenting inside a foreach skips none, unlike
        /// Unity, whose enumerator walks the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields: setting them leaves localPosition unchanged, unlike Unity, where
        /// anchoredPosition moves the transform.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta;
    }
}
