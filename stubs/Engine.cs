// Stands in for the Unity engine: its objects and components, log, time, shader ids and the loop that
// runs scripts, with only the members that src/ and the example call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scripts as the engine's player loop does, one frame a call.
    /// </summary>
    public static class Engine
    {
        private static readonly List<MonoBehaviour> _behaviours = new();
        private static readonly HashSet<MonoBehaviour> _started = new();

        /// <summary>
        /// Calls Start once on each enabled script of an active object that has not started, then
        /// FixedUpdate and Update on each, with Time.deltaTime set to step.
        /// </summary>
        public static void RunFrame(float step)
        {
            Time.deltaTime = step;
            foreach (MonoBehaviour behaviour in Running())
            {
                if (_started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Running())
            {
                Call(behaviour, "FixedUpdate");
            }
            foreach (MonoBehaviour behaviour in Running())
            {
                Call(behaviour, "Update");
            }
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
            Call(behaviour, "Awake");
        }

        // Read anew for each pass, since a script may enable or hide another while the frame runs.
        private static List<MonoBehaviour> Running()
        {
            return _behaviours.FindAll(behaviour => behaviour.enabled && behaviour.gameObject.activeInHierarchy);
        }

        // Scripts declare these methods private, so they are found by name as the engine does.
        private static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType()
                .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(behaviour, null);
        }
    }

    /// <summary>
    /// The engine's log, written to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The length of the frame being run.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Hands out one id for each shader property name.
    /// </summary>
    public static class Shader
    {
        private static readonly Dictionary<string, int> _ids = new();

        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out int id))
            {
                id = _ids.Count;
                _ids[name] = id;
            }
            return id;
        }
    }

    /// <summary>
    /// An object of the scene: its transform, its components and whether it is active.
    /// </summary>
    public class GameObject
    {
        private readonly List<Component> _components = new();

        public GameObject()
        {
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Attaches a new component; a script's Awake runs at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }
    }

    /// <summary>
    /// A part attached to a GameObject.
    /// </summary>
    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Looks at this object, then depth first down its children, skipping each child that is not
        /// active in the hierarchy.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    found = child.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }
    }

    /// <summary>
    /// A component that can be switched on and off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A script, whose Awake, Start, FixedUpdate and Update the Engine calls.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Where an object stands, its size, its turn and its place among its parent's children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new();

        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; } = new(1, 1, 1);

        public Quaternion rotation { get; set; }

        internal Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    /// <summary>
    /// A physics body; placing or turning it moves its object's transform.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }
    }

    /// <summary>
    /// Draws a mesh; here only a component that marks the object as drawn.
    /// </summary>
    public class MeshRenderer : Component
    {
    }

    /// <summary>
    /// A data asset.
    /// </summary>
    public class ScriptableObject
    {
    }

    /// <summary>
    /// An image asset; a blank placeholder, as no art is drawn.
    /// </summary>
    public class Texture2D
    {
    }
}
