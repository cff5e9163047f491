// Stand-in for UnityEngine.Transform: local position, scale and rotation under a parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform m_Parent;
        private List<Transform> m_lChildren = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public List<Transform> GetChildren()
        {
            return new List<Transform>(m_lChildren);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// The local values are kept either way; this stand-in has no world space to preserve.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (m_Parent != null)
            {
                m_Parent.m_lChildren.Remove(this);
            }
            m_Parent = newParent;
            if (m_Parent != null)
            {
                m_Parent.m_lChildren.Add(this);
            }
            GameObject.SetRoot(gameObject, m_Parent == null);
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles += eulers;
        }

        /// <summary>
        /// Position in the root's space: each parent's scale and position applied in turn (no
        /// rotation; the game only spins sprites in place).
        /// </summary>
        public Vector3 GetRootPosition()
        {
            Vector3 pos = localPosition;
            for (Transform t = m_Parent; t != null; t = t.m_Parent)
            {
                pos = new Vector3(pos.x * t.localScale.x + t.localPosition.x, pos.y * t.localScale.y + t.localPosition.y, pos.z * t.localScale.z + t.localPosition.z);
            }
            return pos;
        }
    }
}
