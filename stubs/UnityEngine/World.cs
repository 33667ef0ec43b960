// Stand-in for the Unity engine (UnityEngine): the world the host runs (objects, life cycle, frames, coroutines, scenes, messages, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the lists of live objects, behaviours, colliders, audio sources and cameras, and
    /// drives the life cycle for the host. AddComponent and Register wake a MonoBehaviour: Awake
    /// runs, then OnEnable, and Start is queued. While Build or Instantiate is running, these wakes
    /// wait until the outermost call returns. Step runs one frame in a fixed order (starts,
    /// triggers, Update, coroutines, Invoke calls, LateUpdate, end-of-frame coroutines, audio, then
    /// queued destroys), and a scene load requested mid-frame happens only after the frame ends.
    /// Destroys are queued and applied in batches; Compact then drops destroyed entries from every
    /// list, and messages are found by name through cached reflection.
    /// </summary>
    internal static class World
    {
        internal sealed class InvokeCall
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
        internal static readonly List<Collider> colliders3D = new List<Collider>();
        internal static readonly List<AudioSource> audioSources = new List<AudioSource>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "";

        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static List<Coroutine> endOfFrame = new List<Coroutine>();
        static int building;
        static bool inFrame, anyDestroyed;
        static string pendingScene;

        // ---- messages by name (most derived declaring class first, private ones included) ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>[0] the parameterless method, [1] the one-parameter method, from the most derived class declaring either.</summary>
        internal static MethodInfo[] Lookup(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found))
                return found;
            found = new MethodInfo[2];
            for (Type k = type; k != null && k != typeof(object) && found[0] == null && found[1] == null; k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    int n = m.GetParameters().Length;
                    if (n < 2 && found[n] == null)
                        found[n] = m;
                }
            }
            methodCache[(type, name)] = found;
            return found;
        }

        static readonly Dictionary<Type, Action<MonoBehaviour>[]> frameCache = new Dictionary<Type, Action<MonoBehaviour>[]>();

        /// <summary>Compiled calls of Update [0] and LateUpdate [1] for a type (null when it has none).</summary>
        static Action<MonoBehaviour>[] FrameCalls(Type type)
        {
            if (frameCache.TryGetValue(type, out Action<MonoBehaviour>[] calls))
                return calls;
            calls = new Action<MonoBehaviour>[2];
            string[] names = { "Update", "LateUpdate" };
            for (int i = 0; i < 2; i++)
            {
                MethodInfo m = Lookup(type, names[i])[0];
                if (m == null)
                    continue;
                var p = System.Linq.Expressions.Expression.Parameter(typeof(MonoBehaviour));
                var call = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Convert(p, m.DeclaringType), m);
                calls[i] = System.Linq.Expressions.Expression.Lambda<Action<MonoBehaviour>>(call, p).Compile();
            }
            return frameCache[type] = calls;
        }

        static void RunFrameCalls(int which)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || !mb.enableCalled || mb.destroyed)
                    continue;
                Action<MonoBehaviour> call = FrameCalls(mb.GetType())[which];
                if (call == null)
                    continue;
                try
                {
                    call(mb);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static object CallMessage(object target, string name)
        {
            MethodInfo m = Lookup(target.GetType(), name)[0];
            return m == null ? null : Call(m, target, null);
        }

        internal static object CallByName(object target, string name, object value, bool hasValue)
        {
            MethodInfo[] ms = Lookup(target.GetType(), name);
            if (hasValue && ms[1] != null)
                return Call(ms[1], target, new[] { value });
            if (ms[0] != null)
                return Call(ms[0], target, null);
            if (ms[1] != null)
                return Call(ms[1], target, new[] { value });
            Debug.LogError("Method " + name + " not found on " + target);
            return null;
        }

        /// <summary>Calls the method on every MonoBehaviour of the object; true if one had it.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            if (go.destroyed || !go.activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                    continue;
                MethodInfo[] ms = Lookup(c.GetType(), name);
                MethodInfo m1 = ms[1];
                Type p = m1 == null ? null : m1.GetParameters()[0].ParameterType;
                if (m1 != null && (value == null ? !p.IsValueType : p.IsInstanceOfType(value)) && (value != null || ms[0] == null))
                    Call(m1, c, new[] { value });
                else if (ms[0] != null)
                    Call(ms[0], c, null);
                else
                    continue;
                received = true;
            }
            return received;
        }

        // ---- components and life cycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    Type concrete = req == typeof(Collider) ? typeof(BoxCollider) : req == typeof(Collider2D) ? typeof(BoxCollider2D) : req;
                    if (concrete != null && !concrete.IsAbstract && go.GetComponent(req) == null)
                        AddComponent(go, concrete);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            Register(c);
            return c;
        }

        /// <summary>The live list a component of this kind is kept in, or null.</summary>
        static System.Collections.IList ListFor(Component c)
        {
            if (c is MonoBehaviour)
                return behaviours;
            if (c is Collider2D)
                return colliders2D;
            if (c is Collider)
                return colliders3D;
            if (c is AudioSource)
                return audioSources;
            if (c is Camera)
                return cameras;
            return null;
        }

        static void Register(Component c)
        {
            if (c.gameObject.asset)
                return;
            System.Collections.IList list = ListFor(c);
            if (list != null)
                list.Add(c);
            if (c is MonoBehaviour m)
            {
                if (building > 0)
                {
                    m.pending = true;
                    pending.Add(m);
                }
                else
                    Wake(m);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.pending || mb.gameObject.asset || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (!mb.destroyed && mb.m_enabled && !mb.enableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                CallMessage(mb, "OnEnable");
                if (!mb.started && !mb.startQueued)
                {
                    mb.startQueued = true;
                    startQueue.Add(mb);
                }
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.enableCalled)
                return;
            mb.enableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.asset || go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (nowActive)
                        Wake(mb);
                    else
                        Sleep(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    ActiveChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.pending || mb.destroyed)
                return;
            if (mb.m_enabled)
                Wake(mb);
            else
                Sleep(mb);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.destroyed || mb.started || !mb.enableCalled)
                        continue;
                    mb.started = true;
                    if (CallMessage(mb, "Start") is IEnumerator e)
                        StartCoroutine(mb, e, null);
                }
            }
        }

        /// <summary>Runs the builder with Awake/OnEnable deferred until it returns.</summary>
        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building > 0)
                return;
            MonoBehaviour[] list = pending.ToArray();
            pending.Clear();
            foreach (MonoBehaviour mb in list)
                mb.pending = false;
            foreach (MonoBehaviour mb in list)
                Wake(mb);
            if (!inFrame)
                ProcessDestroys();
        }

        internal static void MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                System.Collections.IList list = ListFor(c);
                if (list != null)
                    list.Remove(c);
            }
            foreach (Transform child in go.transform.children)
                MakeAsset(child.gameObject);
        }

        // ---- frames ----

        internal static void Step(float dt)
        {
            if (inFrame)
                throw new InvalidOperationException("EngineHost.Step called inside a frame");
            inFrame = true;
            try
            {
                Time.BeginFrame(dt);
                Input.BeginFrame();
                RunStarts();
                Physics.UpdateTriggers();
                RunFrameCalls(0);
                RunCoroutines();
                RunInvokes();
                RunFrameCalls(1);
                RunEndOfFrame();
                foreach (AudioSource a in audioSources)
                    a.Advance();
                ProcessDestroys();
            }
            finally
            {
                inFrame = false;
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                DoLoad(s);
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // The routine is registered and run to its first yield whatever the owner's active
            // state, unlike Unity, which logs an error and does not start a coroutine on an
            // inactive GameObject.
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in routines)
                if (co.owner == (object)owner && which(co))
                    co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.done = true;
                    if (co.waiters != null)
                        foreach (Coroutine w in co.waiters)
                            if (!w.done && w.mode == 3)
                                Advance(w);
                    return;
                }
                object yielded = co.routine.Current;
                co.frame = Time.frameCount;
                co.waitOn = yielded;
                if (yielded is WaitForSeconds ws)
                {
                    co.mode = 1;
                    co.until = Time.time + ws.seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    co.mode = 2;
                    endOfFrame.Add(co);
                }
                else if (yielded is CustomYieldInstruction)
                    co.mode = 4;
                else if (yielded is Coroutine || yielded is IEnumerator)
                {
                    Coroutine inner = yielded as Coroutine ?? StartCoroutine(co.owner, (IEnumerator)yielded, null);
                    if (inner.done)
                        continue;
                    co.mode = 3;
                    (inner.waiters ??= new List<Coroutine>()).Add(co);
                }
                else
                    co.mode = 0;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || co.mode == 2 || co.mode == 3 || co.frame >= Time.frameCount)
                    continue;
                if (co.owner.destroyed)
                {
                    co.done = true;
                    continue;
                }
                // A coroutine whose GameObject is inactive is only skipped and resumes once the
                // object is active again, unlike Unity, which stops a behaviour's coroutines when
                // its GameObject is deactivated.
                if (!co.owner.gameObject.activeInHierarchy)
                    continue;
                if (co.mode == 1 && Time.time < co.until)
                    continue;
                if (co.mode == 4 && ((CustomYieldInstruction)co.waitOn).keepWaiting)
                    continue;
                Advance(co);
            }
            routines.RemoveAll(c => c.done);
        }

        static void RunEndOfFrame()
        {
            List<Coroutine> batch = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (Coroutine co in batch)
            {
                if (co.done || co.owner.destroyed)
                    continue;
                // An end-of-frame wait on an inactive object is carried into the next frame's list
                // instead of being dropped, unlike Unity, where deactivating the object stops the
                // coroutine.
                if (!co.owner.gameObject.activeInHierarchy)
                    endOfFrame.Add(co);
                else
                    Advance(co);
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.owner.destroyed)
                    invokes.Remove(call);
                else if (Time.time >= call.time && call.frame < Time.frameCount && invokes.Remove(call))
                    CallByName(call.owner, call.methodName, null, false);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object o)
        {
            if (o == null || o.destroyQueued)
                return;
            o.destroyQueued = true;
            destroyQueue.Add(o);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    if (o.destroyed)
                        continue;
                    if (o is GameObject go)
                        DestroyGameObject(go);
                    else if (o is Component c && !(c is Transform))
                        DestroyComponent(c);
                    else if (!(o is Component))
                        o.destroyed = true;
                }
            }
            if (anyDestroyed)
                Compact();
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Sleep(mb);
                if (mb.awoken)
                    CallMessage(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            anyDestroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Sleep(mb);
                    if (mb.awoken)
                        CallMessage(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                DestroyGameObject(child.gameObject);
            foreach (Component c in go.components)
                c.destroyed = true;
            go.destroyed = true;
            Transform p = go.transform.parent;
            if (p != null)
                p.children.Remove(go.transform);
            anyDestroyed = true;
        }

        static void Compact()
        {
            anyDestroyed = false;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders2D.RemoveAll(o => o.destroyed);
            colliders3D.RemoveAll(o => o.destroyed);
            audioSources.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            foreach (Coroutine co in routines)
                if (co.owner.destroyed)
                    co.done = true;
            routines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            if (inFrame)
                pendingScene = name;
            else
                DoLoad(name);
        }

        static void DoLoad(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                    DestroyGameObject(go);
            Compact();
            activeScene = name;
            EngineHost.loadedScenes.Add(name);
            Build(build);
        }

        internal static void Reset()
        {
            inFrame = false;
            building = 0;
            pending.Clear();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                    DestroyGameObject(go);
            objects.Clear();
            behaviours.Clear();
            colliders2D.Clear();
            colliders3D.Clear();
            audioSources.Clear();
            cameras.Clear();
            invokes.Clear();
            scenes.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            routines.Clear();
            endOfFrame.Clear();
            anyDestroyed = false;
            pendingScene = null;
            activeScene = "";
        }

        // ---- Instantiate ----

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Instance fields to copy when cloning: all but the engine's own bookkeeping and delegates.</summary>
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields))
                return fields;
            var list = new List<FieldInfo>();
            for (Type k = type; k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(Object) && k != null; k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(Declared))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = place ? position : source.transform.position;
            clone.transform.localRotation = place ? rotation : source.transform.rotation;
            clone.transform.localScale = source.transform.localScale;
            building++;
            RegisterTree(clone);
            building--;
            if (building == 0)
            {
                MonoBehaviour[] list = pending.ToArray();
                pending.Clear();
                foreach (MonoBehaviour mb in list)
                    mb.pending = false;
                foreach (MonoBehaviour mb in list)
                    Wake(mb);
            }
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.m_active = source.activeSelf;
            map[source] = clone;
            map[source.transform] = clone.transform;
            Transform st = source.transform, ct = clone.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                if (c is Behaviour b)
                    ((Behaviour)copy).m_enabled = b.m_enabled;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                if (child.destroyed)
                    continue;
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParent(ct, false);
            }
            return clone;
        }

        static void RegisterTree(GameObject go)
        {
            objects.Add(go);
            foreach (Component c in go.components)
                if (!(c is Transform))
                    Register(c);
            foreach (Transform child in go.transform.children)
                RegisterTree(child.gameObject);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Every instance field declared below Object, Component, Behaviour and MonoBehaviour
            // is copied, private and non-serialized ones included, and only delegates keep their
            // constructor values. Unity's Instantiate differs: it copies only serialized fields
            // and leaves the others at the values construction gives them.
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        /// <summary>References into the cloned tree point at the clone; lists, arrays and dictionaries are copied.</summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Dictionaries are copied into the clone here, unlike Unity, which does not serialize
            // dictionaries and so does not carry their contents over.
            if (value is IDictionary dict && value.GetType().IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict)
                    copy[e.Key] = Remap(e.Value, map);
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class, is shared
            // between original and clone, unlike Unity, which gives the clone its own copy of
            // serializable class fields.
            return value;
        }
    }
}
