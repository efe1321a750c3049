// Stand-in for the Unity engine's player loop (UnityEngine): the host's door (Host), Time, Input, Screen and KeyCode, written for this project from its callers.
// Each Step is one frame: scene load, Start, Update, coroutines, LateUpdate, OnGUI, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 1 / 30f;
        public static Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        public static Dictionary<string, string> WebHosts = new Dictionary<string, string>();
        public static List<string> GuiLabels = new List<string>();
        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool QuitRequested;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();
        internal static List<Task> webTasks = new List<Task>();
        static List<Component> buildList = new List<Component>();
        static int buildDepth;
        internal static bool building;

        internal static double time;
        internal static double realtime;
        internal static float deltaTime;
        internal static float unscaledDeltaTime;
        internal static float timeScale = 1f;
        internal static int frameCount;

        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> pendingKeysUp = new HashSet<KeyCode>();
        internal static string pressedGui;
        static string pendingScene;
        static AsyncOperation pendingSceneOp;

        // --- frames ---

        public static void Step()
        {
            SyncPrefabs();
            frameCount++;
            // Unity measures each frame from the clock; here every frame advances time by
            // FrameTime scaled by timeScale, and realtime by FrameTime, however long the frame
            // really took.
            unscaledDeltaTime = FrameTime;
            deltaTime = FrameTime * timeScale;
            time += deltaTime;
            realtime += FrameTime;
            HashSet<KeyCode> released = pendingKeysUp;
            pendingKeysUp = keysUp;
            pendingKeysUp.Clear();
            keysUp = released;

            if (pendingScene != null)
            {
                // Unity's progress follows the real load; here it rises 0.3 a frame up to 0.9, and
                // the scene loads on the next frame that finds it there, before that frame's Start
                // pass.
                if (pendingSceneOp.progress < 0.9f)
                {
                    pendingSceneOp.progress = Math.Min(0.9f, pendingSceneOp.progress + 0.3f);
                }
                else
                {
                    LoadPendingScene();
                }
            }

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled && !DestroyPending(mb))
                {
                    mb.started = true;
                    IEnumerator routine = Invoke(mb, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine, null, null);
                    }
                }
            }
            // There is no FixedUpdate pass: a FixedUpdate method is never called here, unlike
            // Unity's fixed-step loop.
            Phase("Update");
            Task[] tasks = webTasks.ToArray();
            // Unity never holds a frame for web requests; here each frame waits up to 15 seconds
            // for all pending web tasks, then keeps only those still unfinished.
            Task.WaitAll(tasks, TimeSpan.FromSeconds(15));
            webTasks.RemoveAll(t => t.IsCompleted);
            StepCoroutines();
            Phase("LateUpdate");

            GuiLabels.Clear();
            // Unity calls OnGUI several times a frame, once per GUI event such as layout and
            // repaint; here it runs once, and a label pressed through PressGui counts only during
            // that pass.
            Phase("OnGUI");
            pressedGui = null;

            for (int i = 0; i < delayedDestroys.Count; i++)
            {
                if (delayedDestroys[i].Value <= time)
                {
                    Object o = delayedDestroys[i].Key;
                    delayedDestroys.RemoveAt(i--);
                    Object.Destroy(o);
                }
            }
            FlushDestroys();
            keysUp.Clear();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        static void Phase(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MethodInfo m = Lookup(mb.GetType(), method);
                if (m != null && !mb.destroyed && mb.started && mb.isActiveAndEnabled)
                {
                    Call(mb, m, null);
                }
            }
        }

        // A component whose object is waiting for its end-of-frame destroy gets no Start.
        static bool DestroyPending(MonoBehaviour mb)
        {
            if (mb.destroyQueued)
            {
                return true;
            }
            for (Transform t = mb.transform; t != null; t = t.parentValue)
            {
                if (t.gameObject.destroyQueued)
                {
                    return true;
                }
            }
            return false;
        }

        // --- building scenes ---

        public static void BeginBuild()
        {
            buildDepth++;
            building = true;
        }

        public static void EndBuild()
        {
            if (buildDepth == 0 || --buildDepth > 0)
            {
                return;
            }
            building = false;
            SyncPrefabs();
            Component[] list = buildList.ToArray();
            buildList.Clear();
            foreach (Component c in list)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    Awake(mb);
                }
            }
            // Unity runs each script's OnEnable straight after its own Awake; here every Awake of
            // the build runs first, then the OnEnables in the same order.
            foreach (Component c in list)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.awoken && !mb.disabled && !mb.enabledState && mb.gameObject.activeInHierarchy)
                {
                    Enable(mb);
                }
            }
        }

        public static IEnumerable<GameObject> Roots()
        {
            SyncPrefabs();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentValue == null && !go.isAsset)
                {
                    yield return go;
                }
            }
        }

        // Makes an object a prefab asset: out of the scene, no lifecycle, kept over scene loads; its copies are active.
        public static void MakeAsset(GameObject go)
        {
            if (go == null || go.isAsset)
            {
                return;
            }
            bool was = go.activeInHierarchy;
            go.isAsset = true;
            go.activeSelfValue = true;
            if (was)
            {
                Deactivate(go);
            }
        }

        static void SyncPrefabs()
        {
            foreach (GameObject go in Prefabs.Values)
            {
                MakeAsset(go);
            }
        }

        // --- input and application events ---

        public static void ReleaseKey(KeyCode k)
        {
            pendingKeysUp.Add(k);
        }

        public static void PressGui(string label)
        {
            pressedGui = label;
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    Invoke(mb, "OnApplicationPause", paused);
                }
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    Invoke(mb, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
            // Unity goes on to disable and destroy every object, calling OnDisable and OnDestroy;
            // here only QuitRequested is set, which ends Run early.
            QuitRequested = true;
        }

        // --- scenes ---

        internal static AsyncOperation RequestScene(string name)
        {
            if (!SceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pendingScene = name;
            pendingSceneOp = new AsyncOperation();
            return pendingSceneOp;
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation op = pendingSceneOp;
            pendingScene = null;
            pendingSceneOp = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentValue == null && !go.dontDestroyOnLoad && !go.isAsset)
                {
                    DestroyNow(go);
                }
            }
            try
            {
                SceneBuilders[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            op.progress = 1f;
            op.isDoneValue = true;
        }

        // --- lifecycle ---

        static Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static MethodInfo Lookup(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!methodCache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int wanted = m.Name == "OnApplicationPause" || m.Name == "OnApplicationFocus" ? 1 : 0;
                        if (!methods.ContainsKey(m.Name) && m.GetParameters().Length == wanted && !m.IsGenericMethod)
                        {
                            methods[m.Name] = m;
                        }
                    }
                }
                methodCache[type] = methods;
            }
            MethodInfo found;
            methods.TryGetValue(name, out found);
            return found;
        }

        static object Invoke(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Lookup(mb.GetType(), name);
            return m == null ? null : Call(mb, m, args.Length == 0 ? null : args);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Invoke(mb, "Awake");
        }

        static void Enable(MonoBehaviour mb)
        {
            mb.enabledState = true;
            Invoke(mb, "OnEnable");
        }

        static void Disable(MonoBehaviour mb)
        {
            mb.enabledState = false;
            Invoke(mb, "OnDisable");
        }

        internal static void Added(List<Component> created)
        {
            // While building, Awake and OnEnable wait for the outermost EndBuild; Unity runs them
            // inside AddComponent.
            if (building)
            {
                buildList.AddRange(created);
                return;
            }
            foreach (Component c in created)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!mb.awoken)
                {
                    Awake(mb);
                }
                if (!mb.disabled && !mb.enabledState && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Enable(mb);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            // While building, SetActive calls no OnEnable or OnDisable, which Unity would call at
            // once.
            if (building)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                if (!mb.awoken)
                {
                    Awake(mb);
                }
                if (!mb.disabled && !mb.enabledState && !mb.destroyed && go.activeInHierarchy)
                {
                    Enable(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (go.activeInHierarchy && child.gameObject.activeSelfValue && !child.gameObject.destroyed)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                if (mb.enabledState)
                {
                    Disable(mb);
                }
                StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            // While building, toggling enabled calls neither OnEnable nor OnDisable, unlike Unity.
            if (mb == null || building || !mb.awoken || mb.destroyed || mb.go == null || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.disabled && !mb.enabledState)
            {
                Enable(mb);
            }
            else if (mb.disabled && mb.enabledState)
            {
                Disable(mb);
            }
        }

        // --- destroying ---

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                Transform t = go.transform;
                if (t.parentValue != null)
                {
                    t.parentValue.children.Remove(t);
                    t.parentValue = null;
                }
                DestroyTree(go);
            }
            else if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
                    return;
                }
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.enabledState)
                    {
                        Disable(mb);
                    }
                    StopCoroutines(mb);
                    if (mb.awoken)
                    {
                        Invoke(mb, "OnDestroy");
                    }
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.enabledState)
                    {
                        Disable(mb);
                    }
                    StopCoroutines(mb);
                }
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    Invoke(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // --- coroutines ---

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName, Coroutine waiter)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null)
            {
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.methodName = methodName;
            co.waiter = waiter;
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner)
                {
                    co.done = true;
                }
            }
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frameCount;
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
            {
                return;
            }
            if (!more)
            {
                co.done = true;
                Coroutine w = co.waiter;
                if (w != null && !w.done && w.current == co && w.owner.gameObject.activeInHierarchy)
                {
                    Advance(w);
                }
                return;
            }
            object y = co.routine.Current;
            co.current = y;
            if (y is WaitForSeconds)
            {
                co.resumeAt = time + ((WaitForSeconds)y).seconds;
            }
            else if (y is Coroutine)
            {
                Coroutine child = (Coroutine)y;
                if (!child.done)
                {
                    child.waiter = co;
                }
            }
            else if (y is IEnumerator && !(y is CustomYieldInstruction))
            {
                co.current = StartCoroutine(co.owner, (IEnumerator)y, null, co);
            }
        }

        static bool Ready(Coroutine co)
        {
            object y = co.current;
            if (y is WaitForSeconds)
            {
                return time >= co.resumeAt;
            }
            if (y is Coroutine)
            {
                return ((Coroutine)y).done;
            }
            if (y is AsyncOperation)
            {
                return ((AsyncOperation)y).isDone;
            }
            if (y is CustomYieldInstruction)
            {
                try
                {
                    return !((CustomYieldInstruction)y).keepWaiting;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return true;
                }
            }
            return true;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frameCount)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Host.time; } }
        public static float deltaTime { get { return Host.deltaTime; } }
        public static float unscaledDeltaTime { get { return Host.unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)Host.realtime; } }

        public static float timeScale
        {
            get { return Host.timeScale; }
            set { Host.timeScale = value; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    // Keys are released by the host (Host.ReleaseKey): up during the next frame only.
    public static class Input
    {
        public static bool multiTouchEnabled = true;

        public static bool GetKeyUp(KeyCode key) { return Host.keysUp.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values here; Unity reports the real display or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 480f; } }
    }
}
