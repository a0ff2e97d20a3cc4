// Stands in for Unity's UnityEngine.Transform: parent, children, and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform mParent;
        readonly List<Transform> mChildren = new List<Transform>();
        [SerializeField]
        Vector3 m_LocalPosition;
        [SerializeField]
        Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (!gameObject.InScene || (value != null && !value.gameObject.InScene))
                {
                    Debug.LogError("Setting the parent of a transform which resides in a prefab is disabled to prevent data corruption.");
                    return;
                }
                for (Transform t = value; t != null; t = t.mParent)
                    if (t == this)
                    {
                        Debug.LogError("Can't set '" + name + "' as a child of itself or of its own child.");
                        return;
                    }
                SetParent(value, true);
            }
        }

        // Re-links this transform under 'value' (null: a scene root), keeping its world placement when asked.
        internal void SetParent(Transform value, bool keepWorld)
        {
            if (ReferenceEquals(value, mParent))
                return;
            GameObject go = gameObject;
            bool before = go.LifeActive;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (mParent != null)
                mParent.mChildren.Remove(this);
            else
                Engine.sRoots.Remove(go);
            mParent = value;
            if (value != null)
                value.mChildren.Add(this);
            else if (!go.mIsAsset)
                Engine.sRoots.Add(go);
            if (keepWorld)
            {
                rotation = worldRotation;
                m_LocalScale = mParent == null ? worldScale : Divide(worldScale, mParent.lossyScale);
                position = worldPosition;
            }
            Engine.ActiveChanged(go, before);
        }

        internal void Detach()
        {
            if (mParent != null)
                mParent.mChildren.Remove(this);
            mParent = null;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.mParent != null)
                    t = t.mParent;
                return t;
            }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, unlike
            // Unity, which throws a UnityException reporting that the transform child is out of
            // bounds.
            return mChildren[index];
        }

        internal Transform[] Children()
        {
            return mChildren.ToArray();
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < mChildren.Count; i++)
                yield return mChildren[i];
        }

        // A child by name or '/'-path, inactive ones included. Inside a placeholder tree an absent child is made blank.
        public Transform Find(string name)
        {
            Transform found = FindExisting(name);
            if (found == null && gameObject.InPlaceholderTree)
            {
                found = this;
                foreach (string part in name.Split('/'))
                    found = found.Child(part) ?? Placeholders.BlankChild(found, part);
            }
            return found;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.Child(part);
                if (t == null)
                    return null;
            }
            return t;
        }

        Transform Child(string name)
        {
            foreach (Transform child in mChildren)
                if (child.name == name)
                    return child;
            return null;
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return mParent == null ? m_LocalPosition : mParent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? m_LocalRotation : mParent.rotation * m_LocalRotation; }
            set { m_LocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // The scales are multiplied axis by axis and parent rotations are ignored, unlike
            // Unity, whose lossyScale accounts for a rotated parent with non-uniform scale; e.g. a
            // parent scaled (2, 1, 1) and turned 90° about z gives a child of unit scale (2, 1, 1)
            // here, where Unity reports about (1, 2, 1).
            get { return mParent == null ? m_LocalScale : Vector3.Scale(mParent.lossyScale, m_LocalScale); }
        }

        public void Rotate(Vector3 eulerAngles)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return mParent == null ? p : mParent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = mParent == null ? point : mParent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
