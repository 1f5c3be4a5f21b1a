// Stand-in for the Unity player and editor: the host-only part of the engine stand-in. It keeps the
// scene, loads scenes by build index, runs frames, takes pad input, makes prefabs and sets
// serialized fields as the inspector does. The game's scripts never call it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;
using XInputDotNetPure;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const float FixedStep = 0.02f;

        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> Invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<(GameObject obj, double at)> destroys = new List<(GameObject, double)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static (string name, Action build)[] scenes;
        internal static double time;
        static float physicsDue;
        internal static int? pendingScene;
        static Button clicked;

        public static string SceneName { get; private set; }
        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// Starts the player afresh on the scene at this build index.
        /// </summary>
        public static void Boot(int index, params (string name, Action build)[] buildOrder)
        {
            scenes = buildOrder;
            HasQuit = false;
            pendingScene = null;
            Time.timeScale = 1;
            Input.down.Clear();
            Input.axes.Clear();
            GamePad.Vibration.Clear();
            Load(index);
        }

        internal static int IndexOf(string name) => Array.FindIndex(scenes, s => s.name == name);

        static void Load(int index)
        {
            foreach (var obj in Scene.ToList())
            {
                Kill(obj);
            }
            Invokes.Clear();
            Coroutines.Clear();
            destroys.Clear();
            contacts.Clear();
            physicsDue = 0;
            Button.selected = null;
            SceneName = scenes[index].name;
            scenes[index].build();
            Awake(Scene);
        }

        public static void Press(string button) => Input.down.Add(button);
        public static void Hold(string axis, float value) => Input.axes[axis] = value;

        /// <summary>
        /// A mouse click on a UI button, run in the next frame after the scripts' Update.
        /// </summary>
        public static void Click(Button button) => clicked = button;

        /// <summary>
        /// One frame of the given unscaled length; true when it ended by loading a scene. Physics runs
        /// in fixed steps of game time, none or several in a frame, as its time comes due.
        /// </summary>
        public static bool Step(float seconds = 0.02f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Time.frameCount++;
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var behaviour in fresh)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            for (physicsDue += Time.deltaTime; physicsDue >= FixedStep; physicsDue -= FixedStep)
            {
                Physics();
            }
            foreach (var behaviour in Behaviours().Where(b => b.started).ToList())
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            clicked?.onClick();
            clicked = null;
            foreach (var due in Invokes.Where(i => i.at <= time).ToList())
            {
                Invokes.Remove(due);
                if (due.owner)
                {
                    Send(due.owner, due.method);
                }
            }
            foreach (var coroutine in Coroutines.ToList())
            {
                // A coroutine keeps running while its owner exists, even if its object is
                // inactive, whereas Unity stops coroutines when the object is deactivated.
                if (!coroutine.owner || (coroutine.resumeAt <= time && !coroutine.Advance()))
                {
                    Coroutines.Remove(coroutine);
                }
            }
            foreach (var due in destroys.Where(d => d.at <= time).ToList())
            {
                destroys.Remove(due);
                Kill(due.obj);
            }
            Input.down.Clear();
            if (pendingScene is int index)
            {
                pendingScene = null;
                Load(index);
                return true;
            }
            return false;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
            => Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled);

        static void Physics()
        {
            foreach (var behaviour in Behaviours().Where(b => b.started).ToList())
            {
                Send(behaviour, "FixedUpdate");
            }
            var live = Scene.Where(g => g.activeInHierarchy).ToList();
            foreach (var body in live.SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                body.transform.position += body.velocity * FixedStep;
            }
            var colliders = live.SelectMany(g => g.components.OfType<Collider2D>()).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) && a.Overlaps(b))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in contacts.Where(c => !touching.Contains(c)))
            {
                if (a && b && (a.isTrigger || b.isTrigger))
                {
                    Send(a.gameObject, "OnTriggerExit2D", b);
                    Send(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            foreach (var (a, b) in touching)
            {
                var message = contacts.Contains((a, b)) ? "Stay2D" : "Enter2D";
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTrigger" + message, b);
                    Send(b.gameObject, "OnTrigger" + message, a);
                }
                else if (message == "Enter2D")
                {
                    // Solid contacts get only OnCollisionEnter2D with an empty Collision2D, and no
                    // Stay or Exit message. Bodies are never pushed apart, so solid boxes do not
                    // block movement as they would in Unity.
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D());
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D());
                }
            }
            contacts = touching;
        }

        static void Send(GameObject target, string message, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, argument);
            }
        }

        /// <summary>
        /// Calls a message by name, private methods too; an exception is logged, as the engine does.
        /// </summary>
        static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        static void Awake(IEnumerable<GameObject> objects)
        {
            // Awake goes to every component, including those on inactive objects, while Unity
            // waits until the object becomes active.
            foreach (var behaviour in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void Destroy(GameObject obj, float t) => destroys.Add((obj, time + t));

        static void Kill(GameObject obj)
        {
            // No OnDestroy message is sent here, unlike Unity.
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            obj.transform.children.ToList().ForEach(c => Kill(c.gameObject));
            obj.transform.parent?.children.Remove(obj.transform);
            Scene.Remove(obj);
        }

        /// <summary>
        /// Keeps an object and its children out of the scene, as a prefab asset.
        /// </summary>
        public static GameObject MakePrefab(GameObject obj)
        {
            Scene.Remove(obj);
            foreach (Transform child in obj.transform)
            {
                MakePrefab(child.gameObject);
            }
            return obj;
        }

        /// <summary>
        /// Sets a serialized field, private ones too, as the inspector does.
        /// </summary>
        public static T Set<T>(this T component, string field, object value) where T : Component
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, Fields);
                if (info != null)
                {
                    info.SetValue(component, value);
                    return component;
                }
            }
            throw new ArgumentException(field);
        }

        /// <summary>
        /// Copies a hierarchy with each component's fields; references into it lead to the copy.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            var root = Clone(original, copies);
            root.transform.parent = parent;
            root.transform.position = position;
            foreach (var component in copies.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(Fields))
                    {
                        var value = field.GetValue(component);
                        if (value is Material material)
                        {
                            field.SetValue(component, material.Copy());
                        }
                        else if (value is Object reference && copies.TryGetValue(reference, out var copy))
                        {
                            field.SetValue(component, copy);
                        }
                    }
                }
            }
            Awake(copies.Values.OfType<GameObject>());
            return root;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                // This is a shallow copy of every field, including private unserialized ones, so
                // lists and arrays are shared with the prefab and Objects inside them are not
                // remapped. Unity's Instantiate copies only serialized fields and gives the copy
                // its own lists.
                var clone = (Component)component.CloneFields();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform)
            {
                var childCopy = Clone(child.gameObject, copies);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.local = child.local;
            }
            return copy;
        }
    }
}
