// Stand-in for the Unity engine: the player loop, scenes, prefabs, messages and coroutines.
// Engine is the stand-in's own entry for the host: it runs one frame with a given deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>While above 0, new GameObjects are prefabs: outside the scene, with no messages.</summary>
        internal static int BuildingAssets;
        /// <summary>While above 0 (a scene or copy being built), Awake and OnEnable wait.</summary>
        internal static int Loading;
        internal static int frameCount;
        /// <summary>Every exception that a message or coroutine threw, as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Runs at the start of every frame: what the plug-ins' own hidden objects do.</summary>
        public static event Action FrameStart;

        public static GameObject Asset(Func<GameObject> build)
        {
            BuildingAssets++;
            try { return build(); } finally { BuildingAssets--; }
        }

        /// <summary>Clears the scene and the clock; prefabs and scenes stay registered.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            Time.time = 0f;
            frameCount = 0;
            SceneManager.pending = null;
        }

        /// <summary>Runs one frame: Start, Update, coroutines and invokes, LateUpdate, then destroys and scene loads.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frameCount++;
            FrameStart?.Invoke();
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live)
                if (Runs(b) && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in live)
                if (Runs(b) && b.started) Send(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (Invoke i in invokes.ToArray())
            {
                if (i.owner.destroyed || !invokes.Contains(i) || Time.time < i.next) continue;
                i.next += i.rate;
                if (i.owner.gameObject.activeInHierarchy) Send(i.owner, i.method);
            }
            foreach (MonoBehaviour b in live)
                if (Runs(b) && b.started) Send(b, "LateUpdate");
            EndOfFrame();
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components)
                    if (c is MonoBehaviour m) list.Add(m);
            return list;
        }

        /// <summary>Stand-in only: every object of the scene, inactive ones too.</summary>
        public static GameObject[] SceneObjects() { return objects.ToArray(); }

        /// <summary>Every live behaviour of the scene that is enabled on an active object.</summary>
        public static List<MonoBehaviour> ActiveBehaviours()
        {
            return Behaviours().FindAll(Runs);
        }

        static void EndOfFrame()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue) DestroyNow(o);
            Input.EndFrame();
            if (SceneManager.pending != null) SceneManager.LoadNow();
        }

        static bool Ready(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return false; }
            switch (co.waiting)
            {
                case WaitForSeconds _: return Time.time >= co.wakeTime;
                case Coroutine inner: return inner.done;
                case WWW www: www.Wait(); return true;
                // Any other yielded value resumes in the next frame's step, with no polling of
                // keepWaiting, unlike Unity, where WaitForEndOfFrame resumes at the end of the
                // same frame, WaitForFixedUpdate resumes at a physics step and a custom yield
                // instruction waits until it is done.
                default: return frameCount > co.frame;
            }
        }

        internal static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; return; }
            co.waiting = co.routine.Current;
            co.frame = frameCount;
            if (co.waiting is WaitForSeconds w) co.wakeTime = Time.time + w.seconds;
        }

        internal static void Destroy(Object o)
        {
            if (o is object && !o.destroyed) destroyQueue.Add(o);
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent here, whereas Unity calls them on each
        /// behaviour of a destroyed object.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                g.transform.Detach();
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
            if (m.enabled && !m.destroyed) Send(m, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (g.isAsset || Loading > 0) return;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour m)) continue;
                if (nowActive) Wake(m);
                else
                {
                    if (m.enabled && m.awoken) Send(m, "OnDisable");
                    coroutines.ForEach(co => { if (co.owner == m) co.done = true; });
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        /// <summary>Awake and OnEnable for every active behaviour under the given roots, once built.</summary>
        internal static void WakeAll(IEnumerable<GameObject> roots)
        {
            foreach (GameObject g in roots)
                if (g.activeInHierarchy) WakeTree(g);
        }

        static void WakeTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m && !m.awoken) Wake(m);
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) WakeTree(child.gameObject);
        }

        /// <summary>Calls a message by name (private ones too) when the component has it; false when it has none.</summary>
        internal static bool Send(Component target, string method, params object[] args)
        {
            MethodInfo info = Find(target.GetType(), method, args.Length);
            if (info == null) return false;
            try { info.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        static MethodInfo Find(Type type, string method, int count)
        {
            var key = (type, method, count);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length == count) { found = m; break; }
            methods[key] = found;
            return found;
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Instantiate: copies the object with its children and components, fields copied and
        /// references into the copied tree pointed at the copies.</summary>
        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation, Action<GameObject> beforeWake = null)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Loading++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            finally { Loading--; }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            beforeWake?.Invoke(copy);
            WakeAll(new[] { copy });
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[source] = g;
            map[source.transform] = g.transform;
            g.tag = source.tag;
            g.layer = source.layer;
            g.isStatic = source.isStatic;
            g.activeSelfFlag = source.activeSelfFlag;
            Transform t = g.transform, st = source.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform sr) { ((RectTransform)t).sizeDelta = sr.sizeDelta; ((RectTransform)t).anchoredPosition = sr.anchoredPosition; }
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in st.children)
                CopyTree(child.gameObject, map).transform.AttachUnder(t);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity copies what it serializes: public fields and [SerializeField] ones.
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain [Serializable] class, is shared
            // between the original and the copy, whereas Unity serializes such objects by value,
            // so its copy gets its own instance.
            return value;
        }

        /// <summary>Instantiate with a step before Awake, as a network library sets a copy's identity.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Action<GameObject> beforeWake)
        {
            return Clone(original, position, rotation, beforeWake);
        }

        /// <summary>Trigger and collision messages, which physics would send: each object hears of the other.</summary>
        public static void Contact(GameObject a, GameObject b, string message)
        {
            if (message.StartsWith("OnCollision"))
            {
                // The Collision passed here carries only the other object, without the contact
                // points or relative velocity that Unity's Collision holds.
                SendAll(a, message, new Collision { gameObject = b });
                SendAll(b, message, new Collision { gameObject = a });
                return;
            }
            SendAll(a, message, ColliderOf(b));
            SendAll(b, message, ColliderOf(a));
        }

        static Collider ColliderOf(GameObject g)
        {
            // An object without a collider gets a plain Collider added just so the message has an
            // argument, whereas Unity adds nothing and its physics reports contacts only between
            // objects that already have colliders.
            return g.GetComponent<Collider>() ?? g.AddComponent<Collider>();
        }

        /// <summary>Sends a message to every enabled behaviour of an active object.</summary>
        public static void SendAll(GameObject g, string message, params object[] args)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m && m.enabled && !m.destroyed) Send(m, message, args);
        }

        /// <summary>Sends a message to every enabled behaviour of the scene, as the plug-ins' callbacks go.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour m in ActiveBehaviours()) Send(m, message, args);
        }

        internal static void ClearScene()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
        }
    }

}

namespace UnityEngine.SceneManagement
{
    using UnityEngine;

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static object pending;
        static Scene active;

        /// <summary>Stand-in only: the host registers each scene at its build index with the code that builds it.</summary>
        public static void AddScene(int buildIndex, string name, Action build)
        {
            while (scenes.Count <= buildIndex) scenes.Add(new KeyValuePair<string, Action>(null, null));
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static Scene GetActiveScene() { return active; }

        internal static void LoadNow()
        {
            object which = pending;
            pending = null;
            int index = which is int i ? i : scenes.FindIndex(s => s.Key == (string)which);
            if (index < 0 || index >= scenes.Count || scenes[index].Value == null)
            {
                Debug.LogError("Scene '" + which + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.ClearScene();
            active = new Scene { name = scenes[index].Key };
            Engine.Loading++;
            try { scenes[index].Value(); } finally { Engine.Loading--; }
            Engine.WakeAll(Engine.objects.FindAll(g => g.transform.parent == null));
        }

        /// <summary>Stand-in only: loads a scene at once, as a built game loads its first scene.</summary>
        public static void LoadNow(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
            LoadNow();
        }
    }

}

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: what the Resources folders hold, registered by name.</summary>
        public static void Add(Object asset) { assets[asset.name] = asset; }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object o) ? o as T : null;
        }

        /// <summary>
        /// This does nothing and returns nothing, whereas Unity's version frees unreferenced assets
        /// and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
