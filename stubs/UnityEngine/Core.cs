// Stand-in for the Unity engine: objects, components, transforms, time, input, sound, animator
// and the few services that src/ calls, written from those calls. Leaves out rendering, real
// audio, animation state machines, rotation and every member that no script uses.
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

        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o) != null;
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        static Object Alive(Object o) => o is null || o.destroyed ? null : o;

        public static void Destroy(Object obj, float t = 0) => Host.Destroy(obj, t);

        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which applies it to the
        /// copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Host.Clone(original);
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Register(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating calls no OnDisable in this stub, unlike Unity; it only marks the behaviours
        /// to get OnEnable again at the host's next wake.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value)
                foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>())
                    mb.enabledCalled = false;
        }

        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T);

        /// <summary>
        /// Awake and OnEnable wait for the host's next wake in this stub, unlike Unity, which runs
        /// them during AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                Host.Send(mb, methodName, value);
        }

        public static GameObject Find(string name) => Host.Objects().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Objects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            // Inactive children are searched as well in this stub, unlike Unity's default, which
            // skips them.
            return transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    /// <summary>A child's world position follows its parent's position and scale; there is no rotation.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        internal Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale, false);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition, false);
            set => localPosition = parent == null ? value : Scale(parent.lossyScale, value - parent.position, true);
        }

        public void Translate(Vector3 translation) => position = position + translation;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        static Vector3 Scale(Vector3 s, Vector3 v, bool divide)
        {
            for (int i = 0; i < 3; i++)
                v[i] = !divide ? v[i] * s[i] : s[i] == 0 ? 0 : v[i] / s[i];
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>One step is one fixed step and one frame: 0.02 s, times timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Tell("Debug.Log: " + message);
        /// <summary>
        /// Draws nothing in this stub; in Unity the ray shows in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        public static void OpenURL(string url) => Host.Tell("URL opened: " + url);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public static float GetFloat(string key) => values.TryGetValue(key, out float v) ? v : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    /// <summary>Axes, buttons and the mouse as the host holds them for the current step.</summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        /// <summary>
        /// Only the left button is ever reported down in this stub, unlike Unity, which also tracks
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    /// <summary>A named blank placeholder: there are no sound files.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing: each sound is told to the host.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Host.Tell($"sound: {clip?.name} ({gameObject.name})");
    }

    /// <summary>Keeps the parameters that scripts set; triggers are listed in order and never consumed.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();

        public void SetFloat(string n, float value) => parameters[n] = value;
        public void SetBool(string n, bool value) => parameters[n] = value;
        public void SetTrigger(string n) => triggers.Add(n);
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class CharacterController : Component
    {
    }

    /// <summary>
    /// ScreenPointToRay is a plain orthographic mapping: the screen is 800 x 600 pixels over a view
    /// 10 world units high, centred on the camera, looking along +z.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = 10f / 600;
            return new Ray(transform.position + new Vector3((pos.x - 400) * unit, (pos.y - 300) * unit, 0), new Vector3(0, 0, 1));
        }
    }
}
