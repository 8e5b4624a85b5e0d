// Stand-in for UnityEngine.Transform: the hierarchy, local and world position, rotation and scale,
// Translate, Rotate, LookAt, Find with "a/b" paths.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>
    /// Lacks members that Unity's Transform has, among them SetParent, forward, eulerAngles and
    /// lossyScale.
    /// </summary>
    public sealed class Transform : Component
    {
        internal List<Transform> mChildren = new List<Transform>();
        Transform mParent;
        internal Vector3 mLocalPosition;
        internal Quaternion mLocalRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }

        public Transform parent
        {
            get { return mParent; }
            // Keeps the world position and rotation but not the world scale, unlike Unity, which
            // also changes localScale so that the world scale stays the same.
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                SetParentRaw(value);
                position = pos;
                rotation = rot;
            }
        }

        internal void SetParentRaw(Transform p)
        {
            if (mParent != null) { mParent.mChildren.Remove(this); }
            mParent = p;
            if (p != null) { p.mChildren.Add(this); }
        }

        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.mChildren.Find(c => c.gameObject.name == part && !c.mGameObject.mDestroyed);
                if (t == null) { return null; }
            }
            return t;
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = mLocalPosition + mLocalRotation * Vector3.Scale(localScale, p);
            return mParent == null ? local : mParent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = mParent == null ? p : mParent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(mLocalRotation) * (local - mLocalPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulerAngles) { mLocalRotation = mLocalRotation * Quaternion.Euler(eulerAngles); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { mLocalRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis); }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }
    }
}
