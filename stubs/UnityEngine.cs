// Stand-in for the Unity engine's objects, frame loop, resources and saved data: only what the
// game calls, plus Engine, the frame loop that play/ and the tests drive. Unity is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Builds a new copy in the scene from the prefab text the original was loaded from.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity's Instantiate clones the original as it is now; this stub casts it to
            // GameObject and rebuilds it from its prefab lines, so later changes to the original
            // are not copied and a component argument throws.
            GameObject prefab = (GameObject)(Object)original;
            return (T)(Object)Resources.Build(prefab.name, prefab.m_lines, true);
        }

        /// <summary>
        /// Unity destroys after the current Update loop and also removes a component passed in;
        /// here a GameObject leaves its parent and the scene list at once, and any other object is
        /// ignored.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                go.__Forget();
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.s_scene.Where(go => go.activeInHierarchy).SelectMany(go => go.m_comps.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_scene = new List<GameObject>();
        internal readonly List<Component> m_comps = new List<Component>();
        internal string[] m_lines;
        private bool m_active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            s_scene.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity's SetActive also runs OnEnable and OnDisable; this stub only sets the flag, which
        /// Find and FindObjectsOfType read through activeInHierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            m_active = value;
        }

        public T GetComponent<T>() where T : class
        {
            return m_comps.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// A Transform kind replaces the object's transform; a MonoBehaviour gets Awake at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component comp = (Component)Activator.CreateInstance(type);
            comp.gameObject = this;
            if (comp is Transform tran)
            {
                m_comps.RemoveAll(c => c is Transform);
                transform = tran;
            }
            m_comps.Add(comp);
            (comp as MonoBehaviour)?.__Call("Awake");
            return comp;
        }

        /// <summary>
        /// Unity's Find treats a name with '/' as a hierarchy path; this stub compares the whole
        /// name with each object's name, so a path finds nothing.
        /// </summary>
        public static GameObject Find(string name)
        {
            return s_scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal void __Forget()
        {
            s_scene.Remove(this);
            foreach (Transform child in transform.m_children)
            {
                child.gameObject.__Forget();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        public int childCount => m_children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>
        /// Unity's SetParent keeps the world position by default; this stub keeps localPosition, so
        /// the world position moves with the new parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.m_children.Remove(this);
            parent = newParent;
            newParent?.m_children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.m_children.FirstOrDefault(c => c.name == part);
            }
            return found;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    /// <summary>
    /// Awake when added, Start before its first Update, Update every frame while active.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool m_started;

        internal void __Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    /// <summary>
    /// Not a Unity API: the stand-in's frame loop, which play/ and the tests drive.
    /// </summary>
    public static class Engine
    {
        public const int FramesPerSecond = 30;

        /// <summary>
        /// Runs one frame with the pointer at Input.mousePosition; down and up say whether
        /// mouse button 0 (and touch 0) went down or up in it.
        /// </summary>
        public static void Frame(bool down = false, bool up = false)
        {
            Input.s_down = down;
            Input.s_up = up;
            Input.s_held |= down;
            Time.frameCount++;
            foreach (MonoBehaviour mono in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!mono.m_started)
                {
                    mono.m_started = true;
                    mono.__Call("Start");
                }
                mono.__Call("Update");
            }
            Input.s_down = false;
            Input.s_up = false;
            Input.s_held &= !up;
        }

        /// <summary>
        /// Empties the scene and the clock, so that a new game starts from nothing.
        /// </summary>
        public static void Reset()
        {
            GameObject.s_scene.Clear();
            Time.frameCount = 0;
            Input.mousePosition = new Vector3(0, 0, 0);
            Input.touchSupported = true;
            Input.s_held = false;
            PathologicalGames.PoolManager.Pools.Clear();
        }
    }

    public static class Time
    {
        internal static int frameCount;
        /// <summary>
        /// Unity measures each frame; here every frame lasts exactly 1/30 s, so time is
        /// frameCount/30, and 90 frames give 3 s.
        /// </summary>
        public static float deltaTime => 1f / Engine.FramesPerSecond;
        public static float time => (float)frameCount / Engine.FramesPerSecond;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// No sound device: Play and a change of mute write the clip's name to standard output.
    /// </summary>
    public class AudioSource : Component
    {
        private bool m_mute;
        public AudioClip clip;
        public bool loop;

        public bool mute
        {
            get => m_mute;
            set
            {
                if (m_mute != value)
                {
                    Console.WriteLine("[sound] " + (clip != null ? clip.name : "source") + (value ? " muted" : " unmuted"));
                }
                m_mute = value;
            }
        }

        public void Play()
        {
            Console.WriteLine("[sound] " + clip.name + (loop ? " loop" : "") + (mute ? " muted" : ""));
        }
    }

    /// <summary>
    /// Reads Resources/PATH.prefab beside the program: one line an object below the root ("."
    /// for the root), parents first: path, component names, then keys active=false, tag, layer,
    /// pos=x,y,z and size=x,y,z. An AudioClip is any file Resources/PATH.wav.
    /// </summary>
    public static class Resources
    {
        private static string __File(string path, string ending)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path + ending);
        }

        public static T Load<T>(string path) where T : Object
        {
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(GameObject) && File.Exists(__File(path, ".prefab")))
            {
                return (T)(Object)Build(name, File.ReadAllLines(__File(path, ".prefab")), false);
            }
            if (typeof(T) == typeof(AudioClip) && File.Exists(__File(path, ".wav")))
            {
                return (T)(Object)new AudioClip { name = name };
            }
            return null;
        }

        /// <summary>
        /// An empty body, while Unity's call unloads assets no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        internal static GameObject Build(string name, string[] lines, bool inScene)
        {
            GameObject root = new GameObject(name);
            root.m_lines = lines;
            foreach (string[] words in lines.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0))
            {
                GameObject go = root;
                if (words[0] != ".")
                {
                    int cut = words[0].LastIndexOf('/');
                    go = new GameObject(words[0].Substring(cut + 1));
                    go.transform.SetParent(cut < 0 ? root.transform : root.transform.Find(words[0].Substring(0, cut)));
                }
                foreach (string word in words.Skip(1))
                {
                    string[] pair = word.Split('=');
                    switch (pair[0])
                    {
                        case "active": go.SetActive(bool.Parse(pair[1])); break;
                        case "tag": go.tag = pair[1]; break;
                        case "layer": go.layer = int.Parse(pair[1]); break;
                        case "pos": go.transform.localPosition = Vector3.Parse(pair[1]); break;
                        case "size": go.GetComponent<BoxCollider>().size = Vector3.Parse(pair[1]); break;
                        default: go.AddComponent(typeof(Component).Assembly.GetTypes().First(t => t.Name == word && typeof(Component).IsAssignableFrom(t))); break;
                    }
                }
            }
            if (!inScene)
            {
                root.__Forget();
            }
            return root;
        }
    }

    /// <summary>
    /// Keys and values kept in PlayerPrefs.json in Application.persistentDataPath, read and
    /// written on every call.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string __File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> __Read()
        {
            return File.Exists(__File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(__File)) : new Dictionary<string, string>();
        }

        private static void __Write(string key, string value)
        {
            Dictionary<string, string> prefs = __Read();
            prefs[key] = value;
            File.WriteAllText(__File, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) => __Read().ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => __Read().GetValueOrDefault(key, defaultValue);
        public static void SetString(string key, string value) => __Write(key, value);
        public static int GetInt(string key, int defaultValue = 0) => int.Parse(GetString(key, defaultValue.ToString()));
        public static void SetInt(string key, int value) => __Write(key, value.ToString());
    }

    public static class Application
    {
        /// <summary>
        /// SaveData beside the program, or the folder that PERSISTENT_DATA_PATH names.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "SaveData");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Unity's JsonUtility writes public fields and [SerializeField] ones but no properties;
        /// System.Text.Json with IncludeFields writes public fields and public properties, and
        /// skips private fields.
        /// </summary>
        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), s_options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_options);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
