// Stand-in for the Unity player and editor: what they do around the scripts, for example/ and
// tests/. One static entry holds the build list of scenes, sets serialized fields as the Inspector
// does, keeps prefabs, holds keyboard and mouse, runs the steps and tells what the engine did.
// A loaded scene's behaviours get Awake and OnEnable at once. A step: new or just activated
// behaviours get Awake, OnEnable, then Start; then FixedUpdate, the physics and its contacts,
// Update, coroutines, pending destroys and a pending scene load.
// An exception thrown by a script is told and the step goes on. Leaves out rendering, sound,
// the editor's windows and everything the scripts do not rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public double at;
            public long step;
        }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static (string name, Action build)[] buildList = new (string, Action)[0];
        internal static string sceneName;
        static string pendingScene;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static HashSet<string> heldBefore = new HashSet<string>();
        static double time;
        static long steps;

        /// <summary>What the engine did, in order: sounds, URLs, scene loads, Debug.Log lines, exceptions.</summary>
        public static readonly List<string> Events = new List<string>();
        public static Action<string> Print;

        /// <summary>Starts the player afresh with this build list (index 0 first) and loads scene 0.</summary>
        public static void Boot(params (string name, Action build)[] scenes)
        {
            buildList = scenes;
            PlayerPrefs.values.Clear();
            Physics2D.ignored.Clear();
            Time.timeScale = 1;
            time = 0;
            Events.Clear();
            Hold();
            heldBefore = new HashSet<string>();
            Load(scenes[0].name);
        }

        /// <summary>Holds until the next call the axes given as "Name=value" and the buttons given by name.</summary>
        public static void Hold(params string[] words)
        {
            Input.axes.Clear();
            Input.held = new HashSet<string>();
            foreach (string w in words)
            {
                string[] parts = w.Split('=');
                if (parts.Length == 2) Input.axes[parts[0]] = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                else Input.held.Add(w);
            }
        }

        /// <summary>Presses the left mouse button at this screen point for the next step.</summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = true;
        }

        /// <summary>Sets a component's serialized field by name, private ones included, as the Inspector does.</summary>
        public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

        public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

        static FieldInfo Field(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, AnyInstance);
                if (f != null) return f;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Keeps an object and its children out of the scene, as a prefab for Instantiate to copy.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        /// <summary>The first component of this type on an active object of the loaded scene.</summary>
        public static T Find<T>() where T : Component => Components<T>().FirstOrDefault();

        public static void Step(int count = 1)
        {
            for (int i = 0; i < count; i++) Step();
        }

        static void Step()
        {
            steps++;
            time += Time.deltaTime;
            Input.down = new HashSet<string>(Input.held.Except(heldBefore));
            heldBefore = new HashSet<string>(Input.held);

            Wake();
            List<MonoBehaviour> behaviours = Components<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in behaviours.Where(mb => !mb.started))
            {
                Send(mb, "Start");
                mb.started = true;
            }
            foreach (MonoBehaviour mb in behaviours) Send(mb, "FixedUpdate");
            Physics2D.Simulate();
            foreach (MonoBehaviour mb in behaviours) Send(mb, "Update");

            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (steps > r.step && time >= r.at && !Advance(r)) routines.Remove(r);
            }
            foreach (var d in destroys.Where(d => time >= d.at).ToList())
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
            Input.mouseDown = false;
            if (pendingScene != null) Load(pendingScene);
        }

        /// <summary>Awake and OnEnable for the behaviours that are new or whose object was just activated.</summary>
        static void Wake()
        {
            foreach (MonoBehaviour mb in Components<MonoBehaviour>().Where(mb => !mb.awoken || !mb.enabledCalled))
            {
                if (!mb.awoken) Send(mb, "Awake");
                if (!mb.enabledCalled) Send(mb, "OnEnable");
                mb.awoken = mb.enabledCalled = true;
            }
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> Objects() => objects.Where(g => g.activeInHierarchy);

        internal static IEnumerable<T> Components<T>() where T : Component =>
            Objects().SelectMany(g => g.components.OfType<T>()).Where(c => !(c is Behaviour b) || b.enabled).ToList();

        /// <summary>Calls a message on a behaviour whatever its access, if it has one and is enabled on an active object.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) return;
            MethodInfo m = mb.GetType().GetMethod(message, AnyInstance);
            if (m == null) return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Tell($"exception in {mb.GetType().Name}.{message}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            Routine r = new Routine { owner = owner, it = it };
            if (Advance(r)) routines.Add(r);
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        static bool Advance(Routine r)
        {
            try
            {
                if (!r.it.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Tell($"exception in {r.owner.GetType().Name} coroutine: {e.GetType().Name}: {e.Message}");
                return false;
            }
            r.step = steps;
            r.at = r.it.Current is WaitForSeconds w ? time + w.seconds - 1e-4 : time;
            return true;
        }

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, time + t - 1e-4));

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component c) c.gameObject.components.Remove(c);
            if (!(obj is GameObject go)) return;
            objects.Remove(go);
            foreach (Component part in go.components) part.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            go.transform.SetParent(null);
        }

        internal static GameObject Clone(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.components.Clear();
            foreach (Component part in original.components)
            {
                Component c = part.Copy();
                c.gameObject = copy;
                copy.components.Add(c);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject).transform.SetParent(copy.transform);
            return copy;
        }

        internal static void LoadScene(int index) => LoadScene(index < buildList.Length ? buildList[index].name : "#" + index);

        internal static void LoadScene(string name)
        {
            if (buildList.Any(s => s.name == name)) pendingScene = name;
            else Tell($"scene '{name}' is not in the build list");
        }

        static void Load(string name)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToList()) Kill(go);
            routines.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            sceneName = name;
            buildList.First(s => s.name == name).build();
            Wake();
            Tell("scene loaded: " + name);
        }

        internal static void Tell(string what)
        {
            Events.Add(what);
            Print?.Invoke(what);
        }
    }
}
