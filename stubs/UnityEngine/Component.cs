// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour. The Player calls a
// MonoBehaviour's Awake, Start, Update and LateUpdate by reflection, as Unity does.
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// A shallow copy of this component's fields onto another object, for Instantiate.
        /// </summary>
        internal virtual Component CopyTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.transform = owner.transform;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Calls the named message method (Awake, Start, Update...) if this script has one.
        /// </summary>
        public void SendMessageIfPresent(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == 0)
            {
                m.Invoke(this, null);
            }
        }
    }
}
