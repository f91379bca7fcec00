// Stand-in for Unity (UnityEngine): the objects, components and services the game's scripts call,
// plainly, so that they run on a console host. It is not the engine; Host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Host.Copy(original);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Enable(Host.Behaviours(copy));
            return copy;
        }

        /// <summary>
        /// Passing a component throws InvalidCastException here, whereas Unity removes just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj) => Host.Destroy((GameObject)obj);

        public static T FindObjectOfType<T>() => Host.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            Type transformType = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            foreach (Type type in components.Where(type => type != transformType))
                AddComponent(type);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            if (value)
                Host.Enable(Host.Behaviours(this));
            else
                foreach (MonoBehaviour behaviour in Host.Behaviours(this))
                    behaviour.StopAllCoroutines();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() =>
            Host.Hierarchy(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (component is MonoBehaviour behaviour)
                Host.Enable(new[] { behaviour });
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!inScene || !activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                Host.Send(behaviour, methodName, value);
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform parent { get; private set; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public Vector3 position
        {
            // Parent scale is left out of these conversions, whereas Unity applies it.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal readonly List<Routine> routines = new List<Routine>();

        public void StartCoroutine(IEnumerator routine)
        {
            // The body runs to its first yield at once, as in Unity. Nothing here checks that the
            // object is active, whereas Unity refuses with an error, and no Coroutine handle is
            // returned.
            Routine running = new Routine(routine);
            if (running.Step())
                routines.Add(running);
        }

        public void StopAllCoroutines() => routines.Clear();

        internal void RunRoutines()
        {
            foreach (Routine routine in routines.ToArray())
                if (routines.Contains(routine) && routine.Due && !routine.Step())
                    routines.Remove(routine);
        }
    }

    internal class Routine
    {
        readonly IEnumerator body;
        readonly int startFrame = Host.frame;
        double wakeTime;

        internal Routine(IEnumerator body) => this.body = body;

        internal bool Due => Host.frame > startFrame && Host.Now >= wakeTime - 1e-9;

        internal bool Step()
        {
            try
            {
                if (!body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
            // Any other yielded value, a nested IEnumerator included, just waits one frame,
            // whereas Unity first runs a yielded coroutine to its end.
            wakeTime = body.Current is WaitForSeconds wait ? Host.Now + wait.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class Texture2D : Object
    {
    }

    public class Camera : Component
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class Renderer : Component
    {
        Material[] slots = new Material[0];

        public Material[] materials
        {
            get => (Material[])slots.Clone();
            set => slots = (Material[])value.Clone();
        }
    }

    public enum ForceMode { Force, Impulse }

    // Mass 1, no drag, no collision detection: the host reports contacts.
    public class Rigidbody : Component
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal Vector3 velocity;
        Vector3 force;

        public void AddForce(Vector3 added, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
                velocity += added;
            else
                force += added;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);

        internal void Step(bool onFloor)
        {
            // This steps by the unscaled frame time, so Time.timeScale doesn't slow it as it slows
            // Unity's physics.
            velocity += (gravity + force) * Host.FrameTime;
            force = Vector3.zero;
            if (onFloor && velocity.y < 0)
                velocity.y = 0;
            transform.position += velocity * Host.FrameTime;
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => Host.FrameTime * timeScale;
        public static float unscaledDeltaTime => Host.FrameTime;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(char.ToLower(key.ToString()[0]) + key.ToString().Substring(1));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Both only print, whereas Unity opens the address in a browser and closes the player.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() => Console.WriteLine("Application.Quit");
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}
