// Stand-in for UnityEngine (Unity engine): Transform. Real local/world TRS math through Matrix4x4/Quaternion;
// setting parent keeps the world position, rotation and scale, as in Unity. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionField = Vector3.zero;
        private Quaternion localRotationField = Quaternion.identity;
        private Vector3 localScaleField = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRotationField.eulerAngles; }
            set { localRotationField = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentField)) return;
            for (var t = newParent; t != null; t = t.parentField)
            {
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot make a transform a child of itself or its descendant: " + name); return; }
            }
            Vector3 worldPos = position, worldScale = lossyScale;
            Quaternion worldRot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            Detach();
            if (newParent != null) AttachLocal(newParent);
            if (worldPositionStays)
            {
                SetWorld(worldPos, worldRot);
                Vector3 ps = parentField == null ? Vector3.one : parentField.lossyScale;
                localScaleField = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            if (!wasActive && gameObject.activeInHierarchy) Engine.AwakeHierarchy(gameObject);
        }

        private static float Div(float a, float b) { return b == 0f ? a : a / b; }

        internal void AttachLocal(Transform newParent)
        {
            parentField = newParent;
            newParent.children.Add(this);
        }

        internal void Detach()
        {
            if (parentField != null) parentField.children.Remove(this);
            parentField = null;
        }

        internal void SetWorld(Vector3 worldPosition, Quaternion worldRotation)
        {
            position = worldPosition;
            rotation = worldRotation;
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPositionField, localRotationField, localScaleField);
                return parentField == null ? m : parentField.localToWorldMatrix * m;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.localToWorldMatrix.MultiplyPoint3x4(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Product of the local scales up the chain (rotation skew ignored).</summary>
        public Vector3 lossyScale
        {
            get
            {
                if (parentField == null) return localScaleField;
                var p = parentField.lossyScale;
                return new Vector3(p.x * localScaleField.x, p.y * localScaleField.y, p.z * localScaleField.z);
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point) { return localToWorldMatrix.MultiplyPoint3x4(point); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentField != null) t = t.parentField;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index outside 0 to childCount - 1 throws the List's ArgumentOutOfRangeException in
        /// this stub. Unity throws a UnityException reporting that the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Child by name or by path "a/b/c" (inactive children too).</summary>
        public Transform Find(string name)
        {
            // A null name gives null in this stub. Unity throws an ArgumentNullException instead.
            if (name == null) return null;
            var t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children)
                {
                    if (!c.destroyed && c.name == part) { next = c; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// This stub enumerates a copy of the child list taken at this call, so children added or
        /// removed during the loop do not change what is visited. Unity's enumerator reads the live
        /// hierarchy by index on each step.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.x == 0f && dir.y == 0f && dir.z == 0f) return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(Vector3 eulerAngles) { localRotationField = localRotationField * Quaternion.Euler(eulerAngles); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void Rotate(Vector3 axis, float angle) { localRotationField = localRotationField * Quaternion.AngleAxis(angle, axis); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            var pos = position;
            position = point + q * (pos - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position = position + (relativeTo != null ? relativeTo.TransformDirection(translation) : translation);
        }
    }
}
