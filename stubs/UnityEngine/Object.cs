// Stand-in for the Unity engine, which can't run here: objects, components, behaviours, coroutines
// and transforms, written from what src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Q = System.Numerics.Quaternion;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public override string ToString() => destroyed ? "null" : name;

        static bool Dead(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        internal static void DestroyNow(Object obj)
        {
            if (Dead(obj))
                return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                go.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(go);
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
        }

        // The copy, its children and its components' field values, with references inside the copied
        // hierarchy pointing at the copies; its Awake runs at once.
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var (from, to) in map.Where(p => p.Value is Component && !(p.Value is Transform)))
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (t != typeof(MonoBehaviour))
                            f.SetValue(to, Remap(f.GetValue(from), map));
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList())
                Engine.Awake(b);
            return copy;
        }

        // A list is copied as a new list, as the engine's serializer does.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { active = original.active };
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.SetParent(parent);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            if (inScene)
                Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            if (c is MonoBehaviour b && !Engine.loading)
                Engine.Awake(b);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Inactive objects are found too, so the host can show what was swallowed.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.GetComponent<T>() is T found)
                    return found;
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (c.Next())
                Engine.coroutines.Add(c);
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int frame, fixedStep;
        double due;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Next()
        {
            try
            {
                if (!routine.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Engine.Report(e);
                return false;
            }
            frame = Engine.frame;
            fixedStep = Engine.fixedSteps;
            due = Engine.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }

        internal bool Ready(bool fixedPhase) => routine.Current is WaitForFixedUpdate
            ? fixedPhase && Engine.fixedSteps > fixedStep
            : !fixedPhase && (routine.Current is WaitForSeconds ? Engine.time >= due - 1e-6 : Engine.frame > frame);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForFixedUpdate { }

    public class Transform : Component
    {
        const float Deg = MathF.PI / 180;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        internal Q localRotation = Q.Identity;
        public Vector3 localPosition;

        public Transform parent => parentTransform;

        internal Q rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Q.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Turn(parentTransform.rotation, localPosition);
            set => localPosition = parentTransform is null ? value : Turn(Q.Inverse(parentTransform.rotation), value - parentTransform.position);
        }

        public Vector3 forward => Turn(rotation, new Vector3(0, 0, 1));

        public Vector3 right => Turn(rotation, new Vector3(1, 0, 0));

        public void SetParent(Transform p)
        {
            Vector3 at = position;
            Q turn = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = at;
            rotation = turn;
        }

        public void Rotate(Vector3 eulers) => localRotation *= Q.CreateFromYawPitchRoll(eulers.y * Deg, eulers.x * Deg, eulers.z * Deg);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Vector3 n = axis.normalized;
            Q turn = Q.CreateFromAxisAngle(new System.Numerics.Vector3(n.x, n.y, n.z), angle * Deg);
            position = point + Turn(turn, position - point);
            rotation = turn * rotation;
        }

        static Vector3 Turn(Q q, Vector3 v)
        {
            var r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), q);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }
}
