// Stand-in for Unity: the scene objects and components that the scripts call, and the message
// and coroutine delivery that the host (the example) drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on each component, passing the value
        /// where the method takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components)
            {
                // A name that no component has is skipped silently here. Unity's default
                // SendMessage logs an error when nothing receives the message.
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                object[] arguments = method?.GetParameters().Length == 1 ? new[] { value } : null;
                method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }
    }

    public class Transform
    {
        public Vector2 position;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly List<IEnumerator> running = new List<IEnumerator>();

        /// <summary>Runs the coroutine to its first yield; StepCoroutines runs the rest, one step a frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                running.Add(routine);
            }
        }

        public static void StepCoroutines()
        {
            // Any yielded value counts as exactly one frame here. In Unity, a yield such as
            // WaitForSeconds holds the coroutine for that long.
            running.RemoveAll(routine => !routine.MoveNext());
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position;

        public void MovePosition(Vector2 position)
        {
            // The position changes at once here. Unity applies MovePosition during the next
            // physics update.
            this.position = position;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object value) && (bool)value;
        }
    }

    public class SpriteRenderer : Component { }

    public class Collider2D : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
