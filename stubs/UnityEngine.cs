// A plain stand-in of the Unity engine: only what the game's scripts, its replacements and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion LookRotation(Vector3 forward)
        {
            float yaw = MathF.Atan2(forward.x, forward.z) / 2, pitch = -MathF.Asin(forward.normalized.y) / 2;
            float cy = MathF.Cos(yaw), sy = MathF.Sin(yaw), cp = MathF.Cos(pitch), sp = MathF.Sin(pitch);
            return new Quaternion(cy * sp, sy * cp, -sy * sp, cy * cp);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
            float angle = MathF.Acos(Mathf.Clamp01(dot * sign)), sin = MathF.Sin(angle);
            float wa = sin < 1e-5f ? 1 - t : MathF.Sin((1 - t) * angle) / sin, wb = (sin < 1e-5f ? t : MathF.Sin(t * angle) / sin) * sign;
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public static float Abs(float f) => MathF.Abs(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Tan(float f) => MathF.Tan(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public enum KeyCode { None, Escape }
    public enum ForceMode { Force, Impulse }

    public struct Touch { public Vector2 position; }

    public static class Input
    {
        public static Touch touch;
        public static KeyCode heldKey;
        public static Touch GetTouch(int index) => touch;
        public static bool GetKey(KeyCode key) => key == heldKey;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static string GetString(string key) => values.TryGetValue(key, out var value) ? value : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value.ToString();
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Values live only in this in-memory dictionary; Save does nothing, unlike Unity, which
        /// writes PlayerPrefs to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Handheld
    {
        /// <summary>
        /// Logs "vibrate" instead of vibrating the device as Unity does.
        /// </summary>
        public static void Vibrate() => Debug.Log("vibrate");
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always true here, while Unity reports whether the device can vibrate.
        /// </summary>
        public static bool supportsVibration => true;
    }

    public static class Application
    {
        static Action buildScene;
        static bool loading;

        /// <summary>
        /// Both overloads ignore which level is named and only mark a reload; Step then rebuilds
        /// the scene last given to Open, unlike Unity, which loads the named scene.
        /// </summary>
        public static void LoadLevel(int index) => loading = true;
        public static void LoadLevel(string name) => loading = true;

        // The start's part: drops the scene, then builds it again with its own code.
        public static void Open(Action build)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken))
                behaviour.Call("OnDisable");
            GameObject.scene.Clear();
            buildScene = build;
            build();
        }

        // One frame: physics, Awake and OnEnable, Start, Update, coroutines and Invokes, LateUpdate.
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
                body.Move(Time.deltaTime);
            // Awake and OnEnable wait for the next Step here, unlike Unity, which calls them as
            // soon as an object is loaded or instantiated. A newly spawned object is therefore
            // sent OnSpawned before its Awake.
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
                behaviour.Call("OnEnable");
            }
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started))
                behaviour.Call("Update");
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                behaviour.RunCoroutines();
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started))
                behaviour.Call("LateUpdate");
            if (loading)
            {
                loading = false;
                Open(buildScene);
            }
        }
    }

    public class Object
    {
        public static implicit operator bool(Object o) => o != null;

        public static Object Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.components.Clear();
            foreach (var component in original.components)
                copy.components.Add(component.CloneTo(copy));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Checks only each object's own active flag. Unlike Unity, where an object under an
        /// inactive parent counts as inactive, an object here has no inherited activity;
        /// FindObjectsOfType behaves the same way.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeSelf && g.name == name);

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                behaviour.coroutines.Clear();
                behaviour.Call(value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Does nothing when no behaviour has the method, where Unity by default logs an error for
        /// a message without a receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>())
                behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal virtual Component CloneTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform = value; value.children.Add(this); }
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    }

    public class MonoBehaviour : Component
    {
        internal class Coroutine
        {
            public IEnumerator routine;
            public string name;
            public float resumeAt;
        }

        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var arguments = method?.GetParameters().Length == 1 ? new[] { value } : null;
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal override Component CloneTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneTo(owner);
            copy.awoken = copy.started = false;
            copy.coroutines = new List<Coroutine>();
            return copy;
        }

        public void StartCoroutine(IEnumerator routine) => Resume(new Coroutine { routine = routine });

        public void StartCoroutine(string methodName) =>
            Resume(new Coroutine { routine = (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null), name = methodName });

        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.name == methodName);

        public void StopAllCoroutines() => coroutines.Clear();

        public void Invoke(string methodName, float time) => StartCoroutine(CallLater(methodName, time));

        IEnumerator CallLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }

        internal void RunCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
                if (Time.time > coroutine.resumeAt && coroutines.Remove(coroutine))
                    Resume(coroutine);
        }

        void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
                return;
            coroutine.resumeAt = Time.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            coroutines.Add(coroutine);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// Ignored, so bodies never spin, unlike Unity's AddTorque.
        /// </summary>
        public void AddTorque(float x, float y, float z, ForceMode mode) { }

        /// <summary>
        /// Only gravity moves a body and nothing collides here, unlike Unity's physics; Game.Frame
        /// sends the net and floor contacts instead.
        /// </summary>
        internal void Move(float dt)
        {
            transform.position += velocity * dt + Physics.gravity * (dt * dt / 2);
            velocity += Physics.gravity * dt;
        }
    }

    public class Collider : Component { }

    public class Collision
    {
        public Collider collider;
    }

    public class Animation : Component { }

    public class Animator : Component
    {
        readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();
        /// <summary>
        /// string.GetHashCode is randomized per process in .NET, so these ids differ from Unity's
        /// fixed hashes and change between runs.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        /// <summary>
        /// The trigger stays true until it is set otherwise, unlike Unity, which resets a trigger
        /// when a transition uses it.
        /// </summary>
        public void SetTrigger(int id) => parameters[id] = true;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var value) && value;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(gameObject.name + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log(gameObject.name + " stops");
        }
    }
}
