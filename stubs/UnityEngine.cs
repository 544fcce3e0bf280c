// Stand-in for the Unity engine, not the engine itself: an in-memory scene of game objects, a frame
// loop (Engine.Frame) and only the members that the scripts, the host in example/ and the tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        public static GameObject Instantiate(GameObject original)
        {
            var copy = original.Copy();
            copy.name = original.name + "(Clone)";
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>
        /// Takes effect at once: a component leaves its object, or an object leaves roots and its
        /// children are destroyed. Unity instead delays destruction until after the current frame's
        /// Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            var c = o as Component;
            var go = o as GameObject;
            if (c != null)
            {
                c.gameObject.components.Remove(c);
            }
            else
            {
                go.transform.parent = null;
                go.transform.children.ToList().ForEach(t => Destroy(t.gameObject));
            }
        }

        /// <summary>
        /// Searches only MonoBehaviours on active objects, unlike Unity, which also finds other
        /// component types such as Text or Collider.
        /// </summary>
        public static T FindObjectOfType<T>()
        {
            return Engine.Behaviours().OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        /// <summary>
        /// The transform is not kept in components, so GetComponent&lt;Transform&gt;() gives null
        /// here, unlike Unity, where every object has one.
        /// </summary>
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(go => go.name == name);
        }

        /// <summary>
        /// Any tag string is accepted, unlike Unity, which throws for a tag not defined in its tag
        /// list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(go => go.tag == tag);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                received |= Engine.Call(b, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        /// <summary>
        /// Components are copied field by field, so their references into the original tree are not
        /// remapped to the copy, unlike Unity's Instantiate.
        /// </summary>
        internal GameObject Copy()
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (var c in components)
            {
                copy.components.Add(c.CopyTo(copy));
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Copy().transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject copy)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = copy;
            var b = c as MonoBehaviour;
            if (b != null)
            {
                b.awoken = b.started = false;
            }
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(Tuple.Create(this, methodName, Engine.now + time));
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// position is stored per object and does not follow the parent, and eulerAngles keep the
        /// value set; in Unity, position is in world space through the parents, and eulerAngles
        /// read back wrapped into 0 to 360.
        /// </summary>
        public Vector3 position, eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                else
                {
                    Engine.roots.Remove(gameObject);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                else if (!gameObject.destroyed)
                {
                    Engine.roots.Add(gameObject);
                }
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            Debug.Log(gameObject.name + " plays");
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.ContainsKey(name) && bools[name];
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    // Saved values as key=value lines in the file Load names, else in memory only.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static void Load(string path)
        {
            file = path;
            if (File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path))
                {
                    values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime
        {
            // A fixed 1/32 s per frame times timeScale, unlike Unity, where it follows the
            // measured frame time.
            get { return Engine.frame * timeScale; }
        }
    }

    public static class Input
    {
        public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        // Scene builders by build index, as the build settings list the scenes.
        public static Action[] levels;
        public static bool quit;

        public static void LoadLevel(int index)
        {
            Engine.Load(levels[index]);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Quit");
            quit = true;
        }
    }

    // Records what OnGUI draws this frame; Button is true in the frame after its label is clicked.
    public static class GUILayout
    {
        public static List<string> lines = new List<string>();
        public static string clicked;

        public static void Label(string text)
        {
            lines.Add(text);
        }

        public static bool Button(string text)
        {
            lines.Add("[" + text + "]");
            return text == clicked;
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }
    }

    // Stand-in for the Android Java bridge: remembers the calls made on an object, and
    // startActivity prints the intent it is given.
    public class AndroidJavaObject
    {
        public string className;
        public List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            // Returns a value made from the class and field names, unlike the Android bridge,
            // which reads the Java static field.
            object value = typeof(T) == typeof(string) ? className + "." + fieldName : new AndroidJavaObject(className + "." + fieldName);
            return (T)value;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
            {
                Debug.Log(className + " startActivity: " + string.Join("; ", ((AndroidJavaObject)args[0]).calls));
            }
            calls.Add(methodName + " " + string.Join(" = ", args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return this is T ? (T)(object)this : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    // The stand-in's own frame loop and scene list, driven by the host.
    public static class Engine
    {
        public const float frame = 1f / 32;
        public static float now;
        public static List<GameObject> roots = new List<GameObject>();
        internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static bool loading;

        public static IEnumerable<GameObject> Active()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return go.activeSelf ? go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)).Prepend(go) : new GameObject[0];
        }

        public static List<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        // Awake runs once a behaviour is active, or once the scene being built is done.
        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
            {
                return;
            }
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            foreach (var child in go.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        public static void Load(Action build)
        {
            foreach (var go in roots.ToList())
            {
                Object.Destroy(go);
            }
            invokes.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var go in roots.ToList())
            {
                Wake(go);
            }
        }

        // Logs an exception, as Unity does; false when b has no such method.
        public static bool Call(MonoBehaviour b, string method, object value)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }

        public static void Frame()
        {
            var all = Behaviours();
            foreach (var b in all.Where(b => b.enabled && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (var b in all.Where(b => b.enabled && b.gameObject.activeInHierarchy))
            {
                Call(b, "Update", null);
            }
            foreach (var i in invokes.Where(i => i.Item3 <= now).ToList())
            {
                invokes.Remove(i);
                if (i.Item1.gameObject)
                {
                    Call(i.Item1, i.Item2, null);
                }
            }
            GUILayout.lines.Clear();
            // OnGUI runs once per frame here, unlike Unity, which can call it several times a
            // frame, once per GUI event.
            foreach (var b in Behaviours().Where(b => b.enabled))
            {
                Call(b, "OnGUI", null);
            }
            GUILayout.clicked = null;
            Input.pressed.Clear();
            now += Time.deltaTime;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite, overrideSprite;
    }

    /// <summary>
    /// Has no onClick or interactable, unlike Unity's Button.
    /// </summary>
    public class Button : Behaviour
    {
    }
}
