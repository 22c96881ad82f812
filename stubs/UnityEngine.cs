// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and its player loop. Not the engine: only the members that the
// game's scripts call, plus the few that a host needs to drive them (marked host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null;

        /// <summary>A GameObject leaves the scene with its children at the end of the frame that is t seconds on.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is GameObject go) PlayerLoop.destroys.Add((go, Time.time + t));
        }

        /// <summary>Copies the object with its children and components; the copy joins the scene and wakes at once.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.Wake();
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.components.Clear();
            foreach (var component in original.components)
            {
                var c = (Component)component.MemberwiseClone();
                c.gameObject = copy;
                c.awake = c.started = false;
                if (c is Transform t)
                {
                    copy.transform = t;
                    t.children = new List<Transform>();
                    t.parent = null;
                }
                copy.components.Add(c);
            }
            copy.transform.SetParent(parent);
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => PlayerLoop.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            PlayerLoop.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Host. A RectTransform takes the place of the Transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Host.</summary>
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject FindWithTag(string tag) =>
            PlayerLoop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>Host: calls that method on each component that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                PlayerLoop.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public int childCount => children.Count;

        /// <summary>The parent's position plus localPosition (translation only).</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Host. The local position stays as it is.</summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>Host: the engine's player loop. One call to Frame runs one frame.</summary>
    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject go, float at)> destroys = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;
        internal static string sceneToLoad;

        /// <summary>Host: the objects of the scene that have no parent.</summary>
        public static GameObject[] roots => objects.Where(o => o.transform.parent == null).ToArray();

        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            Wake();
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Live()) Call(b, "FixedUpdate");
            foreach (var b in Live()) Call(b, "Update");
            foreach (var r in routines.ToArray())
            {
                if (r.owner.gameObject.destroyed) routines.Remove(r);
                else if (r.frame < frameCount && Time.time >= r.at && !(r.steps.Current is WWW www && !www.isDone)) Step(r);
            }
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToArray())
            {
                destroys.Remove(d);
                Remove(d.go);
            }
            if (sceneToLoad != null)
            {
                var scene = sceneToLoad;
                sceneToLoad = null;
                foreach (var o in objects.ToArray()) Remove(o);
                destroys.Clear();
                SceneManagement.SceneManager.build(scene);
            }
        }

        /// <summary>The components of that type on active objects.</summary>
        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();

        static MonoBehaviour[] Live() => Active<MonoBehaviour>().Where(b => b.enabled).ToArray();

        /// <summary>Awake for each script on an active object that is not yet awake.</summary>
        internal static void Wake()
        {
            foreach (var b in Active<MonoBehaviour>().Where(b => !b.awake).ToArray())
            {
                b.awake = true;
                Call(b, "Awake");
            }
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.transform.SetParent(null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its game time, WWW its read.</summary>
        static void Step(Routine r)
        {
            bool more;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            r.at = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
        }

        /// <summary>Calls a script's method by name, private ones included, as the engine does; an error is logged.</summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }
}
