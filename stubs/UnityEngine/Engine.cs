// Stand-in for the Unity player loop: the host steps frames; this file runs the life cycle, coroutines, deferred
// destruction and Instantiate's copy of a hierarchy with its references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        // HOST: exceptions thrown by the game's callbacks; Unity logs them and goes on, and so does this loop.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        // HOST: raised first by Reset, so the other stand-ins can drop their static state.
        public static event Action Resetting;

        // HOST: runs one frame.
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            // No cap is put on the step, whereas Unity limits deltaTime to Time.maximumDeltaTime,
            // a third of a second by default.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.timeD += Time.deltaTime;

            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            // Only Update is sent by this loop; Unity also sends FixedUpdate and LateUpdate, which
            // no step here runs.
            Each("Update");
            foreach (var co in coroutines.ToArray()) Resume(co);
            coroutines.RemoveAll(co => co.done);
            foreach (var c in components.ToArray())
                if (c is Behaviour b && !(c is MonoBehaviour) && b.isActiveAndEnabled) Guard(() => b.Tick(Time.deltaTime));

            foreach (var p in pendingDestroy.ToArray())
                if (p.Value <= Time.timeD)
                {
                    pendingDestroy.Remove(p);
                    if (Object.Alive(p.Key)) DestroyNow(p.Key);
                }
            components.RemoveAll(c => c.destroyed);
            gameObjects.RemoveAll(g => g.destroyed);
        }

        // HOST: steps frames for that much unscaled time.
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / deltaTime - 1e-4));
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        // HOST: forgets every object without calling the game back, and puts time and input back to their start.
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (var g in gameObjects) g.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            gameObjects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Exceptions.Clear();
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Time.timeD = 0;
            Time.frameCount = 0;
            Input.mousePosition = Vector3.zero;
            Screen.width = 1080;
            Screen.height = 1920;
            Resources.cache.Clear();
            EventSystems.EventSystem.current = null;
        }

        static void Each(string message)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled) Call(mb, message, null);
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Console.WriteLine("[Exception] " + e);
        }

        // Calls a message method by name, private ones and those of base classes included; false when there is none.
        internal static bool Call(MonoBehaviour target, string name, object arg)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
                methods[(type, name)] = found = list.ToArray();
            }
            if (found.Length == 0) return false;
            var method = Array.Find(found, m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? found[0];
            var args = method.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                var result = method.Invoke(target, args);
                if (result is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (Exception e) { Report(e); }
            return true;
        }

        // Awake once, then OnEnable, as an object comes alive in the hierarchy.
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb) Call(mb, "Awake", null);
            }
            if (b.enabledFlag && !b.enableCalled && b.gameObject.activeInHierarchy) SetEnabledState(b, true);
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (b.enableCalled == on) return;
            b.enableCalled = on;
            if (b is MonoBehaviour mb) Call(mb, on ? "OnEnable" : "OnDisable", null);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Wake(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b)
                {
                    SetEnabledState(b, false);
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void DestroyLater(Object obj, float delay) => pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));

        internal static void DestroyNow(Object obj)
        {
            // A Transform given here is left alone with no message, whereas Unity logs an error
            // when asked to destroy a Transform.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var parent = go.transform.parentTransform;
                if (parent != null) parent.children.Remove(go.transform);
                Kill(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.gameObject.activeInHierarchy) SetEnabledState(b, false);
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (var c in go.components.ToArray()) Finish(c);
            go.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                mb.StopAllCoroutines();
                Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // Runs a coroutine to its next yield.
        internal static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.resumeAt = -1;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Report(e);
                return;
            }
            // Any yielded value other than WaitForSeconds just resumes on the next frame, so
            // neither a nested coroutine nor a WaitUntil's condition is waited for, as it would be
            // in Unity.
            if (co.routine.Current is WaitForSeconds w) co.resumeAt = Time.timeD + w.seconds;
        }

        static void Resume(Coroutine co)
        {
            if (co.done) return;
            if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            if (co.lastFrame == Time.frameCount) return;
            if (co.resumeAt >= 0 && Time.timeD < co.resumeAt - 1e-6) return;
            Advance(co);
        }

        // ---------- Instantiate ----------
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = Build(source, null, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);

            var t = root.transform;
            if (position.HasValue)
            {
                Attach(t, parent);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent != null && !worldSpace) Attach(t, parent);
            else
            {
                t.localPosition = source.transform.position;
                t.localRotation = source.transform.rotation;
                t.localScale = source.transform.lossyScale;
                if (parent != null) t.SetParent(parent, true);
            }
            root.name = source.name + "(Clone)";
            if (root.activeInHierarchy) Activate(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static void Attach(Transform t, Transform parent)
        {
            if (parent == null) return;
            t.parentTransform = parent;
            parent.children.Add(t);
        }

        static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, source.activeSelf) { layer = source.layer };
            go.transform.CopyPose(source.transform);
            Attach(go.transform, parent);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.components.Add(copy);
                components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in source.transform.children) Build(child.gameObject, go.transform, map, pairs);
            return go;
        }

        // Unity's serialization rule: public or [SerializeField] instance fields, not readonly, not delegates.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth = 0)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    var value = CopyValue(f.GetValue(from), map, depth);
                    if (value != Skip) f.SetValue(to, value);
                }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case UnityEventBase e: return e.Remapped(map);
                case Delegate _: return Skip;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) { var v = CopyValue(a.GetValue(i), map, depth); array.SetValue(v == Skip ? null : v, i); }
                    return array;
            }
            var type = value.GetType();
            // A struct is copied as a whole, so an object reference inside it still points into
            // the original, whereas Unity also remaps references held in serializable structs.
            if (type.IsValueType) return value;
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) { var v = CopyValue(item, map, depth); copy.Add(v == Skip ? null : v); }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && depth < 7 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map, depth + 1);
                return copy;
            }
            return Skip;
        }

        // A listener's target, or the captured values of a lambda, that lie inside the copy are pointed at the copy.
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        internal static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            object target = d.Target;
            if (target == null) return d;
            if (target is Object o)
                return map.TryGetValue(o, out var mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
            var closure = memberwiseClone.Invoke(target, null);
            foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(target) is Object v && map.TryGetValue(v, out var nv)) f.SetValue(closure, nv);
            return Delegate.CreateDelegate(d.GetType(), closure, d.Method);
        }
    }
}
