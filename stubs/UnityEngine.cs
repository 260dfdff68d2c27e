// A plain stand-in for the Unity engine, which these machines lack, written from its callers in src/ with
// only the members that they use. Objects hold components, frames call Update, coroutines wait in scaled
// game time, transforms nest, and an animator's triggers name its states. Nothing is drawn, and no physics
// or animation clips run. Engine.NewScene and Engine.Frame are the stand-in's own: they do the player's
// part, starting from an empty world and running one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(IEnumerator body, int frame, float at)> routines = new List<(IEnumerator, int, float)>();
        static int frame;

        public static void NewScene()
        {
            objects.Clear();
            routines.Clear();
            Time.timeScale = 1;
            Time.time = 0;
        }

        public static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (GameObject g in objects.ToArray())
            {
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (m.isActiveAndEnabled) m.Tick();
                }
            }
            // Routines keep running after their object is set inactive, unlike Unity, which stops
            // an object's coroutines when it is deactivated.
            foreach (var r in routines.ToArray())
            {
                if (r.frame < frame && Time.time >= r.at)
                {
                    routines.Remove(r);
                    Resume(r.body);
                }
            }
        }

        internal static void Resume(IEnumerator body)
        {
            if (!body.MoveNext()) return;
            WaitForSeconds wait = body.Current as WaitForSeconds;
            routines.Add((body, frame, Time.time + (wait == null ? 0 : wait.seconds)));
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) { activeSelf = value; }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Only this object's own flag is checked, unlike Unity, where an inactive parent also
        /// makes this false. Here, children of a hidden object still get Update.
        /// </summary>
        public bool isActiveAndEnabled => enabled && gameObject.activeSelf;
    }

    public class MonoBehaviour : Behaviour
    {
        bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

        internal void Tick()
        {
            if (!started)
            {
                started = true;
                Send("Start");
            }
            Send("Update");
        }

        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Transform : Component
    {
        Transform parent;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition, eulerAngles;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parent = newParent;
            // The object is not removed from its old parent's list, and a null parent throws,
            // unlike Unity, which detaches it and accepts null.
            newParent.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Adds the offset to the local position without rotating it, unlike Unity, where this
        /// overload moves along the object's own rotated axes.
        /// </summary>
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00})");
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public static class Resources
    {
        // An asset is the file Resources/<path>.png beside the program; a missing one gives null.
        public static T Load<T>(string path) where T : Object, new()
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"))) return null;
            return new T { name = Path.GetFileName(path) };
        }
    }

    public class Animator : Behaviour
    {
        // Each trigger enters the state of the same name. Blend values drive no clips here.
        string state;

        public void SetTrigger(string name) { state = name; }

        public void SetFloat(string name, float value) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => name == state;
    }

    public class CapsuleCollider2D : Behaviour { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Stays true for good, unlike Unity, where it turns false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
}
