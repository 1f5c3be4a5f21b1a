// Stand-in for the Unity engine (namespace UnityEngine): not the engine, only the members that the
// game's scripts and its start call, written from those callers. UnityPlayer.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null and converts to false, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        internal Object CloneFields() => (Object)MemberwiseClone();

        /// <summary>
        /// Casts to GameObject, so passing a component throws InvalidCastException in this stub,
        /// whereas Unity destroys just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => UnityPlayer.Destroy((GameObject)obj, t);

        /// <summary>
        /// The rotation is ignored in this stub, while Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
            => UnityPlayer.Copy(original, position, parent);

        public static T[] FindObjectsOfType<T>() where T : Component
            => UnityPlayer.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            UnityPlayer.Scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This also searches inactive children, unlike Unity, whose default overload finds
        /// components only on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
            => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// This only flips the flag; no OnEnable or OnDisable message is sent, as Unity would send.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => UnityPlayer.Invokes.Add((this, methodName, UnityPlayer.time + time));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Advance())
            {
                UnityPlayer.Coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => UnityPlayer.Coroutines.Remove(routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;

        internal bool Advance()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            resumeAt = UnityPlayer.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Position without rotation: a child's world position is its parent's plus its local offset.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local;
        Transform parentTransform;
        /// <summary>
        /// Children's positions ignore the parent's scale in this stub, whereas in Unity a child's
        /// offset is scaled and a negative x scale mirrors it.
        /// </summary>
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.position + local;
            set => local = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        // By index, so a child added during the loop does not break it.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An unknown button name gives false here, and GetAxis gives 0. Unity throws
        /// ArgumentException for buttons or axes not defined in its Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        /// <summary>
        /// A button pressed this frame reads 1; otherwise the held value.
        /// </summary>
        public static float GetAxis(string axisName) => down.Contains(axisName) ? 1 : axes.GetValueOrDefault(axisName);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => UnityPlayer.HasQuit = true;
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.GetValueOrDefault(name);

        internal Material Copy()
        {
            var copy = new Material { name = name };
            foreach (var pair in values)
            {
                copy.values[pair.Key] = pair.Value;
            }
            return copy;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        // The last trigger set, for the screen to show.
        internal string trigger;
        /// <summary>
        /// No state machine runs here, while in Unity a trigger can start a transition to another
        /// state.
        /// </summary>
        public void SetTrigger(string name) => trigger = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Material material = new Material();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays, and isPlaying stays true for good, unlike Unity, where it turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Canvas : Behaviour
    {
    }

    public enum ForceMode2D
    {
        Impulse
    }

    /// <summary>
    /// Moves by its velocity each physics step; no gravity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public void AddForce(Vector3 force, ForceMode2D mode) => velocity += force * (1 / mass);
    }

    /// <summary>
    /// A box of the given size centred on its transform.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector3 size = new Vector3(1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public class Collision2D
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        // The selected button; in the engine the event system keeps it.
        internal static Button selected;
        // What a click runs, as wired in the editor.
        public Action onClick;
        public void Select() => selected = this;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads at the end of the frame, by build index or by name.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => UnityPlayer.pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => UnityPlayer.pendingScene = UnityPlayer.IndexOf(sceneName);
    }
}
