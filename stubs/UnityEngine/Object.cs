// Stand-in for the Unity engine: objects, components, behaviours and transforms.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static void Destroy(Object o)
        {
            if (o) Host.doomed.Add(o);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here; the cast throws for a component. The copy is
            // shallow, so copied fields still point at the original's objects, whereas Unity
            // points references inside the copied hierarchy at the copies.
            GameObject clone = Host.Clone((GameObject)original, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string t) => tag == t;

        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour has is skipped silently, unlike Unity's default, which
            // logs an error when nothing receives the message.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) Host.Call(b, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string t) => Host.Objects.FirstOrDefault(g => g.tag == t);
        public static GameObject[] FindGameObjectsWithTag(string t) => Host.Objects.Where(g => g.tag == t).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.started = false;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(string methodName) => Host.Call(this, methodName, null);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform up;

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get => up ? up.position + localPosition : localPosition;
            set => localPosition = up ? value - up.position : value;
        }

        public Transform FindChild(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        // Only called with Vector3.up about the object's own position: a turn of eulerAngles.y.
        public void RotateAround(Vector3 point, Vector3 axis, float angle) =>
            rotation.eulerAngles.y = (rotation.eulerAngles.y + angle) % 360;
    }
}
