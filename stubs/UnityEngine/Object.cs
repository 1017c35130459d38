// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!alive(a) && !alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f)
        {
            if (alive(obj)) Engine.destroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            Engine.persistent.Add(go.transform.root.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        // Copies the whole hierarchy with the serialized field values of its components; references
        // to objects inside the original point at their copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = clone(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) copyfields(c, (Component)pair.Value, map);
            Engine.awake(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.attach((Component)Activator.CreateInstance(c.GetType()), false);
            foreach (Transform child in source.transform.children.ToArray())
                clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static void copyfields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    else if (v is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out Object m)) copy[i] = m;
                        v = copy;
                    }
                    f.SetValue(to, v);
                }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            attach(new RectTransform(), false);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Hiding an object stops the coroutines of the behaviours below it; showing it wakes them.
            if (value) Engine.awake(this);
            else foreach (MonoBehaviour b in tree().SelectMany(g => g.components).OfType<MonoBehaviour>()) b.StopAllCoroutines();
        }

        internal IEnumerable<GameObject> tree() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.tree()));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)attach(new T(), true);

        internal Component attach(Component c, bool wake)
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (wake) Engine.awake(this);
            return c;
        }

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.send(b, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void SetParent(Transform p) => parent = p;
        public Transform root => parent == null ? this : parent.root;
        public Vector3 forward => new Vector3(0, 0, 1);

        // No rotation or scale: a position is the parent's position plus the local one.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Rect rect = new Rect(0, 0, 160, 30);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<(string method, float next, float rate)> invokes = new List<(string, float, float)>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => start(routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.method(GetType(), methodName);
            return start((IEnumerator)Engine.call(this, m, value), methodName);
        }

        Coroutine start(IEnumerator routine, string byname)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, byname = byname, owner = this };
            coroutines.Add(c);
            c.step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.Where(c => c.byname == methodName).ToArray()) c.stop();
        }

        public void StopCoroutine(Coroutine routine) => routine?.stop();

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.stop();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add((methodName, Time.time + time, repeatRate));
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal string byname;
        internal MonoBehaviour owner;
        internal bool done;
        internal int frame;
        internal float until;

        internal void stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        // Runs the routine to its next yield and notes what it waits for.
        internal void step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.report(e); more = false; }
            if (!more) { stop(); return; }
            frame = Engine.frame;
            if (routine.Current is WaitForSeconds w) until = Time.time + w.seconds;
        }

        internal bool ready()
        {
            if (frame >= Engine.frame) return false;
            switch (routine.Current)
            {
                case WaitForSeconds _: return Time.time >= until;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
