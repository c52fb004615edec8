// Stand-in for the engine's player loop: objects, messages, frames, coroutines, destroys, cloning and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The frame loop that the tests drive (host/ runs no frames); the engine's part of every job.</summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;
        internal static string pendingScene;

        /// <summary>Raised each frame after Update and coroutines with the scaled and unscaled delta time.</summary>
        public static event Action<float, float> TweenUpdate;

        /// <summary>Raised at the end of each frame, after destroys.</summary>
        public static event Action FrameEnded;

        /// <summary>Raised by Reset, for the stand-ins that keep state of their own.</summary>
        public static event Action Resetting;

        /// <summary>Runs one frame: Starts, one FixedUpdate, Update, coroutines, tweens, destroys and a pending scene load.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.awoken && !b.started).ToArray())
            {
                if (!mb.destroyed && mb.isActiveAndEnabled && !DestroyQueued(mb))
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
            // Exactly one FixedUpdate runs per frame, whatever the delta time, unlike Unity, which
            // runs it zero or more times to keep pace with its fixed timestep.
            SendToStarted("FixedUpdate");
            SendToStarted("Update");
            // Coroutines resume here, after Update; unlike Unity, no LateUpdate or OnGUI message
            // follows them in this loop.
            RunCoroutines();
            TweenUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            FlushDestroys();
            FrameEnded?.Invoke();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in AllGameObjects().Where(g => g.transform.parentTransform == null && !g.keepOnLoad))
                {
                    DestroyNow(go);
                }
                SceneManagement.SceneManager.Activate(scene);
            }
        }

        /// <summary>Runs frames of the given delta time until the condition holds or the frames run out; true if it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 1000, float deltaTime = 0.1f)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Frame(deltaTime);
            }
            return condition();
        }

        /// <summary>Destroys every object and clears the loop, time and scene, for a fresh run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in AllGameObjects().Where(g => g.transform.parentTransform == null))
            {
                DestroyNow(go);
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            pendingScene = null;
            Time.ResetClock();
            SceneManagement.SceneManager.Activate("");
            Resetting?.Invoke();
        }

        /// <summary>True when a Destroy of the component or of its object (or a parent) waits for the frame's end: such an object never starts.</summary>
        static bool DestroyQueued(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parentTransform)
            {
                if (t.gameObject.destroyPending)
                {
                    return true;
                }
            }
            return c.destroyPending;
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().ToArray())
            {
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    Call(mb, message);
                }
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllGameObjects().SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static GameObject[] AllGameObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

        /// <summary>Calls a message method by name on any visibility; exceptions are logged as the engine does.</summary>
        internal static object Call(object target, string method, object arg = null)
        {
            MethodInfo m = FindMessage(target.GetType(), method);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMessage(Type type, string method)
        {
            string key = type.FullName + ":" + method;
            if (!messageCache.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    // A parameterless method wins; failing that, a one-parameter method is taken,
                    // and Call passes it null for frame messages such as Update, where Unity
                    // reports an error for an Update that takes parameters.
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == method && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                }
                messageCache[key] = found;
            }
            return found;
        }

        /// <summary>Awake and OnEnable of a component on an active object.</summary>
        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, "OnEnable");
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                {
                    continue;
                }
                if (active && !mb.awoken)
                {
                    Wake(mb);
                }
                else if (mb.awoken && mb.enabled)
                {
                    if (!active)
                    {
                        StopCoroutines(mb);
                    }
                    Call(mb, active ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelfValue && !child.destroyed)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        internal static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = (Transform)go.components[0];
            var rt = new RectTransform { owner = go };
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = rt;
                rt.children.Add(child);
            }
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            go.components[0] = rt;
            return rt;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!obj.destroyPending)
            {
                obj.destroyPending = true;
                destroyQueue.Add(obj);
            }
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!obj.destroyed)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c, active);
                }
                go.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform removes its whole GameObject here, whereas Unity refuses
                // to destroy a Transform and logs an error instead.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                if (!(c is Transform))
                {
                    c.gameObject.components.Remove(c);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.awoken)
                {
                    if (active && mb.enabled)
                    {
                        Call(mb, "OnDisable");
                    }
                    Call(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(r => r.Owner == (object)owner).ToArray())
            {
                c.Done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    c.Stack.Clear();
                }
                if (!moved)
                {
                    if (c.Stack.Count > 0)
                    {
                        c.Stack.Pop();
                    }
                    if (c.Stack.Count == 0)
                    {
                        c.Done = true;
                        coroutines.Remove(c);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Waiting = current;
                if (current is WaitForSeconds wait)
                {
                    c.WakeTime = Time.time + wait.seconds;
                }
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Done || c.Owner.destroyed)
                {
                    continue;
                }
                object w = c.Waiting;
                bool ready = w is WaitForSeconds ? Time.time >= c.WakeTime : !(w is Coroutine other) || other.Done;
                if (ready)
                {
                    Step(c);
                }
            }
        }

        /// <summary>Instantiate: clones a GameObject hierarchy (or an asset), pointing references inside it at the clones.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                var asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, map, 0);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject root = CloneObject(source, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map, 0);
                    FillSerializedDefaults(pair.Value);
                }
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.parentTransform = parent;
                parent.children.Add(root.transform);
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                root.transform.rotation = rotation.Value;
            }
            if (root.activeInHierarchy)
            {
                WakeTree(root);
            }
            return (Object)map[original];
        }

        static void WakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelfValue)
                {
                    WakeTree(child.gameObject);
                }
            }
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag };
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            if (source.transform is RectTransform sourceRect)
            {
                ReplaceTransform(go);
                CopyFields(sourceRect, go.transform, map, 0);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.Where(c => !c.destroyed))
            {
                GameObject childCopy = CloneObject(child.gameObject, map);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static readonly HashSet<Type> engineTypes = new HashSet<Type> { typeof(Object), typeof(GameObject), typeof(Component), typeof(MonoBehaviour), typeof(Transform) };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (engineTypes.Contains(t))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == engineAssembly ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : IsSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.Assembly == engineAssembly && t.IsValueType) || (t.IsDefined(typeof(SerializableAttribute), false) && (!t.IsGenericType || t.Assembly == engineAssembly) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || type.IsPrimitive || type.IsEnum || value is Delegate)
            {
                return value is Delegate ? null : value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Type element = type.IsArray ? type.GetElementType() : typeof(object);
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
                }
                return copy;
            }
            Type vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                Type element = vt.GetGenericArguments()[0];
                if (!typeof(Delegate).IsAssignableFrom(element))
                {
                    foreach (object item in (IList)value)
                    {
                        list.Add(CopyValue(item, element, map, depth + 1));
                    }
                }
                return list;
            }
            if (value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(vt);
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[entry.Key] = CopyValue(entry.Value, typeof(object), map, depth + 1);
                }
                return copy;
            }
            if (vt.IsValueType)
            {
                return value;
            }
            // Nesting deeper than depth 7 is cut off here, which is short of Unity's serialization
            // depth limit of 10 levels.
            if (depth > 7 || !(vt.Assembly == engineAssembly || vt.IsDefined(typeof(SerializableAttribute), false) && !vt.IsGenericType))
            {
                return vt.Assembly == engineAssembly ? value : null;
            }
            object clone = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        /// <summary>As the engine's serializer: no serialized array, List, string or [Serializable] field is left null.</summary>
        internal static void FillSerializedDefaults(object obj, int depth = 0)
        {
            if (depth > 7)
            {
                return;
            }
            for (Type t = obj.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    object value = f.GetValue(obj);
                    Type ft = f.FieldType;
                    if (value == null)
                    {
                        value = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                            : ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(ft, true) : null;
                        f.SetValue(obj, value);
                    }
                    if (value != null && !ft.IsValueType && !ft.IsArray && !(value is string) && !(value is IList))
                    {
                        FillSerializedDefaults(value, depth + 1);
                    }
                }
            }
        }
    }
}
