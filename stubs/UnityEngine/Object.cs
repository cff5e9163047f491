// Stand-in for UnityEngine.Object: names, destruction and deep copies of scene objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyNow();
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                c.gameObject.RemoveComponent(c);
            }
        }

        /// <summary>
        /// A component or asset is returned as the same object rather than cloned as in Unity, and
        /// rotation is ignored.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject go = original as GameObject;
            if (go == null)
            {
                return original;
            }
            GameObject copy = go.Clone(null);
            copy.transform.localPosition = position;
            return copy as T;
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Every component of type T on active objects, in hierarchy order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject root in GameObject.GetRoots())
            {
                root.CollectActive(found);
            }
            return found.ToArray();
        }
    }
}
