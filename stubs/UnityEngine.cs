// Stand-in for the Unity engine, which is not here: only what the game's scripts, its new
// classes and the example start call, with the host's own frame loop, coroutines and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Unity returns a Coroutine handle that can stop the routine; this stub returns nothing.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.Resume(routine);
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Unity calls OnEnable and OnDisable only on enabled behaviours and also on the
            // children whose hierarchy state changes. This stub sends the message to this object's
            // own components alone, whatever their enabled flag or their parents' state.
            SendMessage(value ? "OnEnable" : "OnDisable");
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Unity calls Awake before OnEnable here; this stub makes no Awake call.
            if (activeInHierarchy) Host.Call(component, "OnEnable");
            return component;
        }

        /// <summary>Calls the named method, private ones too, on every component of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // With its default option Unity logs an error when no component has the method; this
            // stub skips it silently.
            foreach (var component in components.ToArray()) Host.Call(component, methodName, value);
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal IEnumerable<MonoBehaviour> Behaviours => components.OfType<MonoBehaviour>().Where(b => b.enabled);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only, unlike Unity, which keeps them between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    /// <summary>The host's machinery: the objects in the scene, the frame loop and the coroutines.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();

        /// <summary>Unloads the scene, as loading a new one does.</summary>
        public static void Reset()
        {
            objects.Clear();
            waiting.Clear();
            Time.time = 0;
        }

        /// <summary>Runs one frame that lasts the given seconds.</summary>
        public static void Frame(float seconds)
        {
            Time.time += seconds;
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Behaviours).ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours) Call(behaviour, "Update");
            foreach (var entry in waiting.Where(w => w.at <= Time.time).ToArray())
            {
                waiting.Remove(entry);
                Resume(entry.routine);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext()) waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Call(Component component, string methodName, object value = null)
        {
            var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
