// Stand-in for UnityEngine.GameObject: a named node of the scene with components and children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        private static List<GameObject> s_lRoots = new List<GameObject>();

        private List<Component> m_lComponents = new List<Component>();
        private bool m_bActive = true;
        private bool m_bDestroyed = false;

        public Transform transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            transform.transform = transform;
            m_lComponents.Add(transform);
            s_lRoots.Add(this);
        }

        public static List<GameObject> GetRoots()
        {
            return new List<GameObject>(s_lRoots);
        }

        /// <summary>
        /// Empties the scene, as a new scene load does.
        /// </summary>
        public static void ClearScene()
        {
            s_lRoots.Clear();
        }

        public bool activeSelf
        {
            get { return m_bActive; }
        }

        public bool activeInHierarchy
        {
            get { return m_bActive && !m_bDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_bActive = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, which runs a new script's Awake at once on an active object, nothing
            // is called here.
            T c = new T();
            c.gameObject = this;
            c.transform = transform;
            c.name = name;
            m_lComponents.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_lComponents)
            {
                T t = c as T;
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            // The transform is silently kept; Unity refuses to destroy a Transform and logs an
            // error.
            if (c != transform)
            {
                m_lComponents.Remove(c);
            }
        }

        /// <summary>
        /// "A/B/C" walks down from any active object named A; a leading '/' starts at the roots.
        /// Only active objects are found, as in Unity.
        /// </summary>
        public static GameObject Find(string name)
        {
            bool bRootOnly = name.StartsWith("/");
            string[] aParts = name.Trim('/').Split('/');
            foreach (GameObject root in GetRoots())
            {
                GameObject found = root.FindPath(aParts, bRootOnly);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private GameObject FindPath(string[] aParts, bool bRootOnly)
        {
            if (!m_bActive)
            {
                return null;
            }
            if (name == aParts[0])
            {
                GameObject node = this;
                for (int i = 1; i < aParts.Length && node != null; i++)
                {
                    node = node.FindChild(aParts[i]);
                }
                if (node != null)
                {
                    return node;
                }
            }
            if (bRootOnly)
            {
                return null;
            }
            foreach (Transform child in transform.GetChildren())
            {
                GameObject found = child.gameObject.FindPath(aParts, false);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private GameObject FindChild(string childName)
        {
            foreach (Transform child in transform.GetChildren())
            {
                if (child.gameObject.name == childName && child.gameObject.m_bActive)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        internal void CollectActive<T>(List<T> found) where T : Component
        {
            if (!m_bActive)
            {
                return;
            }
            foreach (Component c in m_lComponents)
            {
                if (c is T)
                {
                    found.Add((T)c);
                }
            }
            foreach (Transform child in transform.GetChildren())
            {
                child.gameObject.CollectActive(found);
            }
        }

        internal static void SetRoot(GameObject go, bool bRoot)
        {
            s_lRoots.Remove(go);
            if (bRoot && !go.m_bDestroyed)
            {
                s_lRoots.Add(go);
            }
        }

        /// <summary>
        /// Runs at once, where Unity's Destroy waits until after the current frame's updates;
        /// children and components are not marked destroyed here, though Unity destroys them with
        /// the object.
        /// </summary>
        internal void DestroyNow()
        {
            transform.SetParent(null);
            m_bDestroyed = true;
            s_lRoots.Remove(this);
        }

        public bool IsDestroyed()
        {
            return m_bDestroyed;
        }

        /// <summary>
        /// Deep copy of this object, its components' fields and its children.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.m_bActive = m_bActive;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component c in m_lComponents)
            {
                if (c == transform)
                {
                    continue;
                }
                // Fields are copied shallowly, so references to objects inside the copied
                // hierarchy still point at the originals; Unity's Instantiate redirects them to
                // the copies.
                Component cc = c.CopyTo(copy);
                copy.m_lComponents.Add(cc);
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Transform child in transform.GetChildren())
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }
}
