// Stand-in for Unity's UnityEngine and UnityEngine.Events: only the members that src/ and example/
// call, with no physics, rendering, sound output or editor. A frame here lasts Time.deltaTime.
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>Only here so that the namespace exists.</summary>
    public class UnityEvent { }
}

namespace UnityEngine
{
    public class AddComponentMenuAttribute : Attribute { public AddComponentMenuAttribute(string menuName) { } }
    public class SerializeFieldAttribute : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> _all = new();
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            _all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>The newest object with that tag, or null.</summary>
        public static GameObject FindWithTag(string tag) => _all.LastOrDefault(o => o.CompareTag(tag));

        /// <summary>
        /// Calls the method of that name, public or not, on each component that has it; an exception it
        /// throws is logged and the next component goes on.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is skipped silently, while Unity's SendMessage
            // by default logs an error when it finds no receiver.
            foreach (var component in components)
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                try
                {
                    method?.Invoke(component, method.GetParameters().Length == 0 ? null : [value]);
                }
                catch (TargetInvocationException e)
                {
                    Debug.Log($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Looks at this object, then down its children.</summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }
    public class Collider : Component { }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new();
        /// <summary>
        /// Here position is a plain field that a parent does not move, and forward stays fixed
        /// unless set; in Unity both follow the parent and the rotation.
        /// </summary>
        public Vector3 position;
        public Vector3 forward = new(0, 0, 1);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum AnimatorControllerParameterType { Bool }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> _bools = new();
        /// <summary>
        /// string.GetHashCode is randomized per process in .NET, so these ids hold only within one
        /// run, unlike Unity's fixed hashes.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetBool(int id, bool value) => _bools[id] = value;
        public bool GetBool(string name) => _bools.GetValueOrDefault(StringToHash(name));
    }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.125 seconds, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime => 0.125f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
