// Stand-in for the engine's player loop (UnityEngine): a fixed 0.02 s frame that calls Awake, Start,
// FixedUpdate, the box-trigger physics step, Update and coroutines, and destroys at the end of the
// frame. Hosts build a scene between BeginLoading and EndLoading, then call Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(float at, Action action)> posted = new List<(float, Action)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int cloning;
        static bool stepping;

        public static int Frame { get; private set; }
        public static float Now => Frame * FrameTime;
        static bool loading;
        public static bool QuitRequested { get; internal set; }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public object waitingOn;
            public float since;
            public int frame;
            public readonly Coroutine handle = new Coroutine();
        }

        /// <summary>Empties the scene and the clock; the next objects made are loaded as a new scene.</summary>
        public static void BeginLoading()
        {
            objects.Clear(); routines.Clear(); doomed.Clear(); posted.Clear(); touching.Clear();
            Frame = 0;
            QuitRequested = false;
            loading = true;
        }

        /// <summary>Wakes every active object of the loaded scene, as the engine does after loading it.</summary>
        public static void EndLoading()
        {
            loading = false;
            foreach (var behaviour in Behaviours()) Wake(behaviour);
        }

        /// <summary>Keeps an object and its children out of the scene, as a prefab asset.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (var t in prefab.transform.SelfAndDescendants())
            {
                t.gameObject.inScene = false;
                objects.Remove(t.gameObject);
            }
        }

        /// <summary>Runs an action on the main loop at the start of a later frame, as the phone's messages arrive.</summary>
        public static void Post(Action action, float delay = 0) => posted.Add((Now + delay, action));

        public static void Step()
        {
            stepping = true;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
                if (Live(behaviour)) { behaviour.started = true; Call(behaviour, "Start"); }
            foreach (var (at, action) in posted.Where(p => p.at <= Now + FrameTime / 2).ToList())
            {
                posted.Remove((at, action));
                Guard(action);
            }
            Send("FixedUpdate");
            Physics();
            Send("Update");
            foreach (var routine in routines.ToList())
                if (routine.frame < Frame && Ready(routine)) Advance(routine);
            foreach (var obj in doomed.ToList()) Remove(obj);
            doomed.Clear();
            Frame++;
            stepping = false;
        }

        /// <summary>The scene's objects, active or not, in the order they were made.</summary>
        public static List<GameObject> Objects() => objects.ToList();

        /// <summary>Every script on the scene's objects, active or not.</summary>
        public static List<MonoBehaviour> Scripts() => Behaviours();

        /// <summary>Sends a message to every active script, as the engine sends OnApplicationPause.</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (var behaviour in Behaviours().Where(Live)) Call(behaviour, message, value);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => o.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Calls a message on every started script that is still live when its turn comes.
        static void Send(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started))
                if (Live(behaviour)) Call(behaviour, message);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        internal static void Register(GameObject obj) => objects.Add(obj);

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour && !loading && cloning == 0) Wake(behaviour);
        }

        internal static void Activated(GameObject obj)
        {
            if (loading || !obj.inScene) return;
            foreach (var t in obj.transform.SelfAndDescendants())
                foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Wake(behaviour);
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || !behaviour.gameObject.inScene || !behaviour.gameObject.activeInHierarchy) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        /// <summary>Calls a message method by name, private ones too; an exception is logged as the engine's console does.</summary>
        internal static bool Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name, args.Length);
            if (method == null && args.Length == 1) method = FindMethod(behaviour.GetType(), name, 0);
            if (method == null) return false;
            Guard(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args));
            return true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name = null)
        {
            var routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Advance(routine);
            return routine.handle;
        }

        static bool Ready(Routine routine)
        {
            if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy) { End(routine); return false; }
            switch (routine.waitingOn)
            {
                case WaitForSeconds wait: return Now - routine.since >= wait.seconds - FrameTime / 2;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case AsyncOperation operation: return operation.isDone;
                default: return true;
            }
        }

        // Runs a coroutine to its next yield; an exception ends it and is logged.
        static void Advance(Routine routine)
        {
            bool more = false;
            Guard(() => more = routine.body.MoveNext());
            if (!more) { End(routine); return; }
            routine.waitingOn = routine.body.Current;
            routine.since = Now;
            // Between frames counts as the end of the last one, so a yield resumes in the next frame.
            routine.frame = stepping ? Frame : Frame - 1;
        }

        static void End(Routine routine) => routines.Remove(routine);

        internal static void StopCoroutine(MonoBehaviour owner, string name) => routines.RemoveAll(r => r.owner == owner && r.name == name);

        internal static void Destroy(Object obj)
        {
            if (obj != null) doomed.Add(obj);
        }

        static void Remove(Object obj)
        {
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var root = (GameObject)obj;
            if (root.destroyed) return;
            root.transform.parent = null;
            foreach (var t in root.transform.SelfAndDescendants().ToList())
            {
                t.gameObject.destroyed = true;
                foreach (var c in t.gameObject.components) c.destroyed = true;
                objects.Remove(t.gameObject);
            }
            routines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>
        /// Copies an object's whole hierarchy with its components' public fields; references into the
        /// original's hierarchy point at the copy's objects. The copy joins the scene and is woken.
        /// </summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            cloning++;
            try { copy = CopyTree(source, null, map); }
            finally { cloning--; }
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            copy.name = source.name + "(Clone)";
            foreach (var t in copy.transform.SelfAndDescendants())
                foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>()) Wake(behaviour);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
            map[source] = copy;
            foreach (var component in source.components)
                map[component] = component.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(component.GetType());
            copy.transform.parent = parent;
            for (int i = 0; i < source.transform.childCount; i++)
                CopyTree(source.transform.GetChild(i).gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (var field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.IsInitOnly) continue;
                object value = field.GetValue(from);
                if (value is Object reference && map.TryGetValue(reference, out var mapped)) value = mapped;
                else if (value is Object[] array)
                {
                    var copied = (Object[])array.Clone();
                    for (int i = 0; i < copied.Length; i++)
                        if (copied[i] != null && map.TryGetValue(copied[i], out var m)) copied[i] = m;
                    value = copied;
                }
                field.SetValue(to, value);
            }
        }

        // After each FixedUpdate: a collider on an object with a Rigidbody that newly overlaps another
        // active collider sends OnTriggerEnter to the scripts of both objects.
        static void Physics()
        {
            var colliders = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var body in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (var other in colliders)
                {
                    if (other.gameObject == body.gameObject || !body.Overlaps(other)) continue;
                    var key = body.id < other.id ? (body, other) : (other, body);
                    if (!now.Add(key) || touching.Contains(key)) continue;
                    foreach (var script in body.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(script, "OnTriggerEnter", other);
                    foreach (var script in other.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(script, "OnTriggerEnter", body);
                }
            touching = now;
        }
    }
}
