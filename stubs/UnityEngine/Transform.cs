// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, world and local position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;
        Vector3 m_position;
        Vector3 m_scale = Vector3.one;
        Vector3 m_euler;
        Quaternion m_rotation = Quaternion.identity;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_position; }
            set { m_position = value; }
        }

        public Vector3 localScale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public Vector3 lossyScale
        {
            // Multiplies scales axis by axis and ignores rotation, whereas Unity's lossyScale
            // folds in the parents' rotations.
            get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); }
        }

        public Quaternion localRotation
        {
            get { return m_rotation; }
            set { m_rotation = value; m_euler = value.eulerAngles; }
        }

        public Vector3 localEulerAngles
        {
            get { return Quaternion.Normalize360(m_euler); }
            set { m_euler = value; m_rotation = Quaternion.Euler(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_rotation : m_parent.rotation * m_rotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>World Euler angles, each in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get { return m_parent == null ? localEulerAngles : rotation.eulerAngles; }
            set
            {
                if (m_parent == null)
                    localEulerAngles = value;
                else
                    rotation = Quaternion.Euler(value);
            }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_position : m_parent.TransformPoint(m_position); }
            set { m_position = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            // Scales by lossyScale before rotating, which matches Unity's matrix chain only while
            // no rotated transform sits under a non-uniformly scaled parent.
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent)
                return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_parent != null)
                m_parent.children.Remove(this);
            m_parent = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.asset && !gameObject.asset)
                    World.MakeAsset(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_scale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
            if (wasActive != gameObject.activeInHierarchy)
                World.ActiveChanged(gameObject, !wasActive);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                    t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal Transform ChildNamed(string n)
        {
            foreach (Transform c in children)
                if (!c.destroyed && c.name == n)
                    return c;
            return null;
        }

        /// <summary>A child by name or path ("CarryObject/CarryObjectSprite"); inactive children are found too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.ChildNamed(part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public void Rotate(float x, float y, float z)
        {
            if (x == 0 && y == 0 && m_euler.x == 0 && m_euler.y == 0)
                localEulerAngles = Quaternion.Normalize360(new Vector3(0, 0, m_euler.z + z));
            else
                localRotation = m_rotation * Quaternion.Euler(x, y, z);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z);
        }

        /// <summary>Self first, then children depth first; inactive objects are skipped.</summary>
        internal T FindInChildren<T>()
        {
            T[] all = FindAllInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        internal T[] FindAllInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            foreach (Component c in t.gameObject.components)
                if (c is T x && !c.destroyed)
                    list.Add(x);
            foreach (Transform child in t.children)
                Collect(child, includeInactive, list);
        }

        /// <summary>
        /// Unity's GetComponentInParent passes over inactive objects by default; this walk checks
        /// every ancestor whether active or not.
        /// </summary>
        internal T FindInParent<T>()
        {
            for (Transform t = this; t != null; t = t.m_parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        /// <summary>Direct children (a snapshot).</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
