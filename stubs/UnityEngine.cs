// Stand-in for the Unity engine: not the engine, and nothing is drawn. It holds only the members the
// game's scripts call, run the way the engine runs them (Awake, OnEnable, Start, Update, coroutines,
// scene loads at the end of a frame), plus Engine, the side that the example host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object with its children and components, points the copy's references
        /// into its own copies, and wakes it at once.</summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)original).Copy(map);
            copy.name = original.name + "(Clone)";
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
                foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(b) is Object o && map.TryGetValue(o, out Object mine)) f.SetValue(b, mine);
            Engine.Enable(copy.Hierarchy());
            return copy;
        }

        /// <summary>
        /// Removal is immediate here and covers only GameObjects. A component passed in is ignored
        /// in this stub, unlike Unity, which removes that component and destroys objects at the end
        /// of the frame.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.Remove();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No Awake or OnEnable runs when a component is added in this stub, unlike Unity, which
        /// runs them at once on an active object. Here they wait for a scene load, SetActive or
        /// Instantiate.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        /// <summary>
        /// Deactivating calls nothing in this stub, unlike Unity, which calls OnDisable. Only a
        /// change from inactive to active in the hierarchy wakes the subtree.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Enable(Hierarchy());
        }

        /// <summary>
        /// A text argument is converted to the receiving method's parameter type in this stub (see
        /// Call), which Unity's SendMessage does not do.
        /// </summary>
        public void SendMessage(string methodName, object value = null) =>
            Message(components, methodName, value, SendMessageOptions.RequireReceiver);

        public void BroadcastMessage(string methodName, SendMessageOptions options) =>
            Message(Hierarchy().SelectMany(g => g.components), methodName, null, options);

        static void Message(IEnumerable<Component> to, string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.Call(to.ToList(), methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError(methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal IEnumerable<GameObject> Hierarchy() => transform.children.SelectMany(t => t.gameObject.Hierarchy()).Prepend(this);

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Skip(1))
                copy.components.Add((Component)(map[c] = c.CopyTo(copy)));
            foreach (Transform child in transform.children)
                child.gameObject.Copy(map).transform.SetParent(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            transform.SetParent(null);
            foreach (GameObject g in Hierarchy().ToList())
            {
                g.inScene = false;
                Engine.Objects.Remove(g);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// This is a fixed value in this stub, where Unity reads the identifier from the player
        /// settings.
        /// </summary>
        public static string bundleIdentifier = "com.example.missions";
        public static void LoadLevel(int index) => Engine.Load(index);
        public static void LoadLevel(string name) => Engine.Load(name);
        /// <summary>
        /// The address is printed in this stub, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>Kept in a file, one key=value a line: PLAYERPREFS_FILE, else PlayerPrefs.txt here.</summary>
    public static class PlayerPrefs
    {
        static readonly string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
        static readonly Dictionary<string, string> values = Read();

        static Dictionary<string, string> Read()
        {
            var read = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                    if (line.IndexOf('=') > 0) read[line[..line.IndexOf('=')]] = line[(line.IndexOf('=') + 1)..];
            return read;
        }

        /// <summary>
        /// Every change is written to the file at once in this stub, whereas Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }
        public static void Save() => File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        public static int GetInt(string key, int defaultValue = 0) =>
            int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static float GetFloat(string key) =>
            float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: records and prints what it is asked to play.</summary>
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => Debug.Log(gameObject.name + " plays " + clip?.name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }

    public class NavMeshAgent : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Button : Component { public bool interactable = true; }
    public class Toggle : Component { public bool isOn; }

    public class Image : Component
    {
        public float fillAmount = 1;
        // Nothing is drawn here, so a fade has nothing to change.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The host's side of the stand-in: registered scenes, the loaded scene's objects, and frames.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<(int index, string name, Action build)> scenes = new List<(int, string, Action)>();
        static (int index, string name, Action build) pending;
        static readonly List<Routine> routines = new List<Routine>();

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        public static void Register(int index, string name, Action build) => scenes.Add((index, name, build));

        /// <summary>Takes a built object out of the scene, as a prefab that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.Remove();
            return root;
        }

        internal static void Load(object scene)
        {
            var found = scenes.Find(s => s.index.Equals(scene) || s.name.Equals(scene));
            if (found.build == null) Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
            else pending = found;
        }

        /// <summary>One frame of step seconds: a pending scene load, then Start, Update and coroutines.</summary>
        public static void Frame(float step)
        {
            if (pending.build != null)
            {
                var scene = pending;
                pending = default;
                foreach (GameObject g in Objects) g.inScene = false;
                Objects.Clear();
                routines.Clear();
                Time.timeSinceLevelLoad = 0;
                Application.loadedLevelName = scene.name;
                scene.build();
                Enable(Objects.ToList());
            }
            Time.deltaTime = step * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours(Objects))
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; Call(new[] { b }, "Start", null); }
            foreach (MonoBehaviour b in Behaviours(Objects))
                if (b.gameObject.activeInHierarchy) Call(new[] { b }, "Update", null);
            // A coroutine is dropped here only once its object has left the scene, whereas Unity
            // also stops it when the object is deactivated.
            foreach (Routine r in routines.ToList())
                if (!r.owner.gameObject.inScene) routines.Remove(r);
                else if ((r.wait -= Time.deltaTime) <= 0) Next(r);
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Awake (the first time only) and OnEnable for each active behaviour of these objects.</summary>
        internal static void Enable(IEnumerable<GameObject> objects)
        {
            foreach (MonoBehaviour b in Behaviours(objects))
            {
                if (!b.awake) { b.awake = true; Call(new[] { b }, "Awake", null); }
                Call(new[] { b }, "OnEnable", null);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, steps = routine };
            routines.Add(r);
            Next(r);
        }

        // Runs a coroutine to its next yield: WaitForSeconds waits scaled time, anything else one frame.
        static void Next(Routine r)
        {
            if (r.steps.MoveNext()) r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            else routines.Remove(r);
        }

        /// <summary>Calls the method, public or not, on each component that has it, the value converted
        /// to its parameter's type; an exception is logged, as the engine does. True if any had it.</summary>
        internal static bool Call(IList<Component> components, string methodName, object value)
        {
            bool found = false;
            foreach (Component c in components)
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                try
                {
                    m.Invoke(c, ps.Length == 0 ? null : new[] { value is string s ? Convert.ChangeType(s, ps[0].ParameterType, CultureInfo.InvariantCulture) : value });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
            }
            return found;
        }
    }
}
