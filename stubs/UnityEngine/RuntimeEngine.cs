// Stand-in for the Unity engine: the player loop (frames, messages, activation, destruction,
// scene loading) and EngineHost, the door through which scenes, prefabs and input come in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host and the tests drive the engine with.</summary>
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action build) { Engine.s_sceneBuilders[name] = build; }
        public static bool HasScene(string name) { return Engine.HasScene(name); }
        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) { Engine.s_prefabBuilders[resourcePath] = build; Engine.s_prefabs.Remove(resourcePath); }
        public static void Step() { Engine.Step(); }
        public static void Run(int frames) { for (int i = 0; i < frames && !Engine.s_quit; i++) Engine.Step(); }
        public static void Reset(string dataPath) { Engine.Reset(dataPath); }
        /// <summary>
        /// "Root/Child/Grandchild" in any loaded scene, active or not; "Name[N]" is the Nth (from 0)
        /// child of that name, as the clones a list makes share one name.
        /// </summary>
        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var go in Engine.LiveObjects())
            {
                if (go.transform.m_parent != null || go.name != parts[0]) continue;
                var t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
                if (t != null) return t.gameObject;
            }
            return null;
        }
        static Transform Child(Transform t, string name)
        {
            int n = 0, b = name.LastIndexOf('[');
            if (b > 0 && name.EndsWith("]") && int.TryParse(name.Substring(b + 1, name.Length - b - 2), out n)) name = name.Substring(0, b);
            foreach (var c in t.m_children) if (!c.m_destroyed && c.name == name && n-- == 0) return c;
            return null;
        }
        public static void SetKey(KeyCode k, bool down) { Input.SetKey(k, down); }
        public static void SetMouseButton(int b, bool down) { Input.SetMouseButton(b, down); }
        public static void SetMousePosition(Vector3 p) { Input.s_mousePosition = p; }
        /// <summary>True once Application.Quit has been called.</summary>
        public static bool QuitRequested { get { return Engine.s_quit; } }
    }

    /// <summary>A loaded scene's bookkeeping; GameObject.m_scene points here.</summary>
    internal sealed class SceneData
    {
        public string name;
        public bool building, loaded = true;
        public SceneData(string n) { name = n; }
    }

    internal static class Engine
    {
        internal static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        static List<GameObject> s_objects = new List<GameObject>();
        internal static List<SceneData> s_scenes = new List<SceneData>();
        internal static SceneData s_activeScene, s_building, s_ddol;
        internal static int s_assetMode;
        internal static bool s_inFrame, s_quit;
        static List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
        static List<Action> s_pendingLoads = new List<Action>();
        internal static List<AsyncOperation> s_asyncOps = new List<AsyncOperation>();
        internal static List<Coroutine> s_coroutines = new List<Coroutine>();

        /// <summary>
        /// persistentDataPath starts as a "save" folder under the current directory, unlike Unity,
        /// which chooses a per-user folder for the platform; Reset points it at the folder it is
        /// given.
        /// </summary>
        static Engine() { ResetState(); Application.s_persistentDataPath = Path.GetFullPath("save"); }

        internal static void Reset(string dataPath)
        {
            ResetState();
            Application.s_persistentDataPath = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(Application.s_persistentDataPath);
            PlayerPrefs.Load();
        }

        static void ResetState()
        {
            foreach (var go in s_objects) { go.m_destroyed = true; foreach (var c in go.m_components) c.m_destroyed = true; }
            s_objects = new List<GameObject>();
            s_prefabs.Clear();
            s_scenes = new List<SceneData>();
            s_ddol = new SceneData("DontDestroyOnLoad");
            s_activeScene = new SceneData("Untitled");
            s_scenes.Add(s_activeScene);
            s_building = null; s_assetMode = 0; s_inFrame = false; s_quit = false;
            s_pendingDestroy.Clear(); s_pendingLoads.Clear(); s_asyncOps.Clear(); s_coroutines.Clear();
            Time.Reset();
            Input.Reset();
        }

        // ---------------- objects ----------------

        internal static void Register(GameObject go)
        {
            go.m_scene = s_assetMode > 0 ? null : (s_building ?? s_activeScene);
            s_objects.Add(go);
        }

        internal static void RegisterClone(GameObject go) { s_objects.Add(go); }

        /// <summary>Snapshot of the objects in loaded scenes (incl. DontDestroyOnLoad), in creation order.</summary>
        internal static List<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in s_objects)
                if (!go.m_destroyed && go.m_scene != null && go.m_scene.loaded) list.Add(go);
            return list;
        }

        static bool Runs(GameObject go)
        {
            return go != null && !go.m_destroyed && go.m_scene != null && go.m_scene.loaded && !go.m_scene.building && go.activeInHierarchy;
        }

        static void Subtree(Transform t, List<GameObject> into)
        {
            into.Add(t.m_gameObject);
            foreach (var c in t.m_children.ToArray()) Subtree(c, into);
        }

        /// <summary>Brings the messages of go's hierarchy in line with its state: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject root)
        {
            if (root == null || root.m_destroyed) return;
            var all = new List<GameObject>();
            Subtree(root.transform, all);
            foreach (var go in all)
            {
                foreach (var c in go.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed) continue;
                    if (Runs(go))
                    {
                        if (!mb.m_awoken) { mb.m_awoken = true; Send(mb, "Awake"); }
                        if (mb.enabled && !mb.m_enabledCalled && Runs(go) && !mb.m_destroyed) { mb.m_enabledCalled = true; Send(mb, "OnEnable"); }
                        else if (!mb.enabled && mb.m_enabledCalled) { mb.m_enabledCalled = false; Send(mb, "OnDisable"); }
                    }
                    else
                    {
                        if (mb.m_enabledCalled) { mb.m_enabledCalled = false; Send(mb, "OnDisable"); }
                        if (!go.m_destroyed && !go.activeInHierarchy) mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void SetParentRaw(Transform t, Transform p)
        {
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            t.m_parent = p;
            if (p != null)
            {
                p.m_children.Add(t);
                var all = new List<GameObject>();
                Subtree(t, all);
                foreach (var go in all) go.m_scene = p.m_gameObject.m_scene;
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var all = new List<GameObject>();
            Subtree(go.transform.root, all);
            foreach (var o in all) if (o.m_scene != null) o.m_scene = s_ddol;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            s_pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var all = new List<GameObject>();
                Subtree(go.transform, all);
                foreach (var o in all) foreach (var c in o.m_components.ToArray()) Disable(c);
                foreach (var o in all) foreach (var c in o.m_components.ToArray()) Kill(c);
                foreach (var o in all) { o.m_destroyed = true; s_objects.Remove(o); }
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("A Transform is destroyed only with its object: " + comp.name); return; }
                Disable(comp);
                Kill(comp);
                comp.m_gameObject.m_components.Remove(comp);
                return;
            }
            obj.m_destroyed = true;
        }

        static void Disable(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            mb.StopAllCoroutines();
            if (mb.m_enabledCalled) { mb.m_enabledCalled = false; Send(mb, "OnDisable"); }
        }

        static void Kill(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                if (mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
            }
            c.m_destroyed = true;
        }

        // ---------------- messages ----------------

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>A method of the script by name without parameters (private ones and base classes' too), or null.</summary>
        static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> map;
            if (!s_methods.TryGetValue(type, out map)) s_methods[type] = map = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (map.TryGetValue(name, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (var cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (cand.Name == name && cand.GetParameters().Length == 0 && !cand.IsGenericMethodDefinition) m = cand;
            map[name] = m;
            return m;
        }

        /// <summary>Calls a message on a script if it has it; an IEnumerator result runs as a coroutine.</summary>
        static void Send(MonoBehaviour mb, string message)
        {
            var m = FindMethod(mb.GetType(), message);
            if (m == null) return;
            object result;
            try { result = m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            var routine = result as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine);
        }

        /// <summary>Enabled scripts of running objects that have started, as a snapshot.</summary>
        static List<MonoBehaviour> RunningScripts(bool started)
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in s_objects.ToArray())
            {
                if (!Runs(go)) continue;
                foreach (var c in go.m_components)
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.enabled && mb.m_enabledCalled && mb.m_started == started) list.Add(mb);
                }
            }
            return list;
        }

        static bool StillRuns(MonoBehaviour mb) { return !mb.m_destroyed && mb.enabled && mb.m_enabledCalled && Runs(mb.m_gameObject); }

        static void Broadcast(string message)
        {
            foreach (var mb in RunningScripts(true))
                if (StillRuns(mb)) Send(mb, message);
        }

        static void RunStarts()
        {
            foreach (var mb in RunningScripts(false))
                if (StillRuns(mb) && !mb.m_started) { mb.m_started = true; Send(mb, "Start"); }
        }

        // ---------------- the frame ----------------

        internal static void Step()
        {
            s_inFrame = true;
            Time.BeginFrame();
            Input.BeginFrame();
            RunStarts();

            // fixed steps covering the time this frame advanced
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
            {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixed = true;
                Broadcast("FixedUpdate");
                Time.s_inFixed = false;
            }

            Broadcast("Update");
            foreach (var go in s_objects.ToArray())
            {
                if (!Runs(go)) continue;
                foreach (var c in go.m_components.ToArray())
                    if (!c.m_destroyed && c.IsEnabledForEngine && Runs(go))
                    {
                        try { c.EngineUpdate(); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
            }
            RunCoroutines();
            RunStarts();
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame here, with no GUI event, unlike Unity, which calls it
            // several times a frame, once for each GUI event.
            Broadcast("OnGUI");

            // scene loads asked for during the frame, then the async ones
            var loads = s_pendingLoads.ToArray();
            s_pendingLoads.Clear();
            foreach (var l in loads) l();
            foreach (var op in s_asyncOps.ToArray()) op.Advance();

            var due = s_pendingDestroy.FindAll(p => p.Value <= Time.s_time + 1e-6);
            s_pendingDestroy.RemoveAll(p => p.Value <= Time.s_time + 1e-6);
            foreach (var p in due) DestroyNow(p.Key);
            s_inFrame = false;
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("No coroutine started on the inactive object " + mb.name);
                return null;
            }
            var co = new Coroutine(mb, routine);
            mb.m_coroutines.Add(co);
            s_coroutines.Add(co);
            co.Advance();
            return co;
        }

        static void RunCoroutines()
        {
            foreach (var co in s_coroutines.ToArray())
                if (!co.m_done && co.Ready()) co.Advance();
            s_coroutines.RemoveAll(c => c.m_done);
        }


        // ---------------- scenes and prefabs ----------------

        internal static void LoadScene(string name, LoadSceneMode mode, bool deferred)
        {
            if (deferred && s_inFrame) s_pendingLoads.Add(() => LoadNow(name, mode));
            else LoadNow(name, mode);
        }

        internal static bool HasScene(string name) { return s_sceneBuilders.ContainsKey(name); }

        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            Action build;
            if (!s_sceneBuilders.TryGetValue(name, out build))
            {
                Debug.LogError("No scene registered as " + name);
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var sc in s_scenes.ToArray()) UnloadNow(sc);
            }
            var sd = new SceneData(name);
            s_scenes.Add(sd);
            if (mode == LoadSceneMode.Single || s_activeScene == null) s_activeScene = sd;
            var outer = s_building;
            s_building = sd;
            sd.building = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_building = outer; sd.building = false; }
            foreach (var go in s_objects.ToArray())
                if (go.m_scene == sd && go.transform.m_parent == null) Refresh(go);
            SceneManager.RaiseSceneLoaded(new Scene(sd), mode);
        }

        internal static void UnloadNow(SceneData sc)
        {
            foreach (var go in s_objects.ToArray())
                if (go.m_scene == sc && !go.m_destroyed && go.transform.m_parent == null) DestroyNow(go);
            sc.loaded = false;
            s_scenes.Remove(sc);
            if (s_activeScene == sc) s_activeScene = s_scenes.Count > 0 ? s_scenes[0] : null;
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject go;
            if (s_prefabs.TryGetValue(path, out go) && go != null) return go;
            Func<GameObject> build;
            if (!s_prefabBuilders.TryGetValue(path, out build)) return null;
            s_assetMode++;
            try { go = build(); }
            catch (Exception e) { Debug.LogException(e); go = null; }
            finally { s_assetMode--; }
            s_prefabs[path] = go;
            return go;
        }
    }
}
