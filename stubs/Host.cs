// Stand-in for Unity's player loop: what the engine does as host, done plainly for a console
// program or a test. It builds no scene itself; the caller creates the objects, fills their fields,
// runs frames, presses keys and reports contacts and trigger crossings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s and FixedUpdate runs once in each, unlike Unity, where
        /// frame length varies and FixedUpdate follows its own step, 0.02 s by default, zero or
        /// more times a frame.
        /// </summary>
        internal const float FrameTime = 1f / 60;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
        static readonly List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading = true;
        internal static int frame;

        internal static double Now => frame * (double)FrameTime;

        // Empties the scene; objects created after this wait for Play, as a scene file's do.
        public static void NewScene()
        {
            objects.Clear();
            contacts.Clear();
            doomed.Clear();
            held.Clear();
            pressed.Clear();
            InputActionAsset.loaded.Clear();
            frame = 0;
            loading = true;
        }

        // Keeps the object and its children out of the scene, as a prefab: its scripts never run.
        public static GameObject Prefab(GameObject prefab)
        {
            foreach (GameObject part in Hierarchy(prefab))
            {
                part.inScene = false;
                objects.Remove(part);
            }
            return prefab;
        }

        // The scene is loaded: Awake and OnEnable run; Start waits for the first frame.
        public static void Play()
        {
            loading = false;
            Enable(objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray());
        }

        // Fills fields by name, as a scene file does: Fill(component, "field", value, ...).
        public static T Fill<T>(T component, params object[] namesAndValues) where T : Component
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
                Field(component.GetType(), (string)namesAndValues[i]).SetValue(component, namesAndValues[i + 1]);
            return component;
        }

        // The newest live object of that name.
        public static GameObject Find(string name) => objects.LastOrDefault(g => g.name == name);

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            RunStarts();
            Each("FixedUpdate");
            foreach (Rigidbody body in Live<Rigidbody>())
                body.Step(contacts.Any(c => c.a == body.gameObject || c.b == body.gameObject));
            // Contacts exist only as Touch and Untouch report them, and OnCollisionStay goes out
            // once a frame for each contact, unlike Unity, whose physics finds contacts and sends
            // Stay every physics step.
            foreach ((GameObject a, GameObject b) in contacts.ToArray())
                Both(a, b, "OnCollisionStay", g => new Collision(g));
            Each("Update");
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                behaviour.RunRoutines();
            Each("LateUpdate");
            foreach (GameObject gone in doomed.ToArray())
                Remove(gone);
            doomed.Clear();
            pressed.Clear();
        }

        public static void Press(string key)
        {
            if (!held.Add(key))
                return;
            pressed.Add(key);
            InputActionAsset.KeyDown(key);
        }

        public static void Release(string key) => held.Remove(key);

        public static void Touch(GameObject a, GameObject b)
        {
            contacts.Add((a, b));
            Both(a, b, "OnCollisionEnter", g => new Collision(g));
        }

        public static void Untouch(GameObject a, GameObject b)
        {
            if (contacts.Remove((a, b)))
                Both(a, b, "OnCollisionExit", g => new Collision(g));
        }

        public static void Enter(GameObject a, GameObject zone) => Both(a, zone, "OnTriggerEnter", g => new Collider { gameObject = g });

        public static void Exit(GameObject a, GameObject zone) => Both(a, zone, "OnTriggerExit", g => new Collider { gameObject = g });

        static void Both(GameObject a, GameObject b, string message, Func<GameObject, object> other)
        {
            a.SendMessage(message, other(b));
            b.SendMessage(message, other(a));
        }

        internal static T[] Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        internal static IEnumerable<GameObject> Hierarchy(GameObject root) =>
            root.transform.children.ToArray().SelectMany(child => Hierarchy(child.gameObject)).Prepend(root);

        internal static MonoBehaviour[] Behaviours(GameObject root) => Hierarchy(root).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();

        internal static void Enable(IEnumerable<MonoBehaviour> behaviours)
        {
            if (loading)
                return;
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.gameObject.inScene || !behaviour.gameObject.activeInHierarchy)
                    continue;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Destroy(GameObject gone)
        {
            if (gone != null)
                doomed.Add(gone);
        }

        static void Remove(GameObject gone)
        {
            foreach (GameObject part in Hierarchy(gone))
            {
                part.inScene = false;
                objects.Remove(part);
                contacts.RemoveAll(c => c.a == part || c.b == part);
                foreach (MonoBehaviour behaviour in part.components.OfType<MonoBehaviour>())
                    behaviour.StopAllCoroutines();
            }
            gone.transform.SetParent(null, false);
        }

        static void RunStarts()
        {
            MonoBehaviour[] waiting;
            while ((waiting = Live<MonoBehaviour>().Where(b => !b.started).ToArray()).Length > 0)
                foreach (MonoBehaviour behaviour in waiting)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, message);
        }

        // Calls the script's message method, public or private; an exception is printed, as the
        // engine logs it, and the frame goes on.
        internal static void Send(MonoBehaviour behaviour, string message, object value = null)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, Members);
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.GetField(name, Members) is FieldInfo field)
                    return field;
            throw new ArgumentException(type.Name + " has no field " + name);
        }

        // Instantiate's copy: the whole hierarchy; public and [SerializeField] fields are copied, a
        // reference into the copied hierarchy points at its copy, other fields start fresh.
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject root = Clone(original, null, copies);
            foreach (KeyValuePair<object, object> pair in copies)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, copies);
            return root;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copy.transform, copies);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> copies)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(Members))
                    if (!(from is MonoBehaviour) || field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(to, CopyOf(field.GetValue(from), copies));
        }

        /// <summary>
        /// Only arrays of UnityEngine.Object are given a new array; other arrays and lists stay
        /// shared with the original, unlike Instantiate, which gives the copy its own serialized
        /// arrays and lists.
        /// </summary>
        static object CopyOf(object value, Dictionary<object, object> copies)
        {
            if (value != null && copies.TryGetValue(value, out object copy))
                return copy;
            if (value is Object[] array)
            {
                Array copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++)
                    copied.SetValue(CopyOf(copied.GetValue(i), copies), i);
                return copied;
            }
            return value;
        }
    }
}
