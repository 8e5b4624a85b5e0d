// Stand-in for the Unity player loop, the part of the engine that runs the scripts: object
// registration, Awake/OnEnable/Start/Update and the other messages, end-of-frame destroys, scene
// loads from builders that the host registers, Resources and Invoke. The host (the start program or
// a test) registers the scenes and assets, sets the input and calls Frame once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static List<GameObject> sObjects = new List<GameObject>();
        static List<GameObject> sDeferred;
        static bool sBuildingAsset;
        static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        static readonly List<string> sSceneOrder = new List<string>();
        static readonly Dictionary<string, Object> sResources = new Dictionary<string, Object>();
        static List<Object> sDestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<string, bool>> sPendingLoads = new List<KeyValuePair<string, bool>>();
        static readonly List<Tuple<MonoBehaviour, string, float>> sInvokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> sMethods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        static float sFixedAccumulator;
        static bool sStarted;

        /// <summary>Seconds that each frame lasts; the host sets it (a slow device has a long frame).</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Every exception a script threw; Unity logs them and goes on, and so does this loop.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>What the last frame drew in OnGUI, one line a draw.</summary>
        public static readonly List<string> GuiDraws = new List<string>();
        public static bool QuitRequested;

        public static void RegisterScene(string name, Action builder)
        {
            sScenes[name] = builder;
            if (!sSceneOrder.Contains(name)) { sSceneOrder.Add(name); }
        }

        public static void RegisterResource(string name, Object asset) { sResources[name] = asset; }
        internal static Object LoadResource(string name) { Object o; return sResources.TryGetValue(name, out o) ? o : null; }

        /// <summary>Builds an asset (a prefab): its objects take no part in the scene until cloned.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = sBuildingAsset;
            sBuildingAsset = true;
            try { return build(); } finally { sBuildingAsset = was; }
        }

        /// <summary>Drops every object, scene, asset and timer, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sObjects.ToArray()) { if (go.transform.parent == null) { DestroyNow(go); } }
            sObjects.Clear(); sDestroyQueue.Clear(); sPendingLoads.Clear(); sInvokes.Clear();
            sScenes.Clear(); sSceneOrder.Clear(); sResources.Clear(); Exceptions.Clear(); GuiDraws.Clear();
            sFixedAccumulator = 0; QuitRequested = false; sStarted = false; FrameTime = 1f / 30f;
            Time.Reset(); Input.EndFrame(); Input.SetTouches(new Touch[0]); Application.isLoadingLevel = false;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return sObjects.Where(g => !g.mDestroyed); }

        internal static void Register(GameObject go)
        {
            if (sBuildingAsset) { go.mIsAsset = true; return; }
            sObjects.Add(go);
            if (sDeferred != null) { sDeferred.Add(go); }
        }

        static bool Live(GameObject go) { return !go.mIsAsset && !go.mDestroyed && go.mActive && (sDeferred == null || !sDeferred.Contains(go)); }

        internal static void Activate(GameObject go)
        {
            if (!Live(go)) { return; }
            foreach (Component c in go.mComponents.ToArray()) { if (c is MonoBehaviour) { Wake((MonoBehaviour)c); } }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.mDestroyed || !mb.mGameObject.mActive) { return; }
            if (!mb.mAwoken) { mb.mAwoken = true; Call(mb, "Awake", false, null); }
            if (mb.mEnabled && !mb.mOnEnableCalled && !mb.mDestroyed && mb.mGameObject.mActive) { mb.mOnEnableCalled = true; Call(mb, "OnEnable", false, null); }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.mOnEnableCalled) { mb.mOnEnableCalled = false; Call(mb, "OnDisable", false, null); }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour && Live(c.mGameObject)) { Wake((MonoBehaviour)c); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.mAwoken || !Live(mb.mGameObject)) { return; }
            if (mb.mEnabled) { Wake(mb); }
            else if (mb.mOnEnableCalled) { mb.mOnEnableCalled = false; Call(mb, "OnDisable", false, null); }
        }

        /// <summary>Calls a message by name, found on the most derived type first, public or not.</summary>
        internal static bool Call(Component c, string name, bool hasArg, object arg)
        {
            MethodInfo m = Find(c.GetType(), name, hasArg ? 1 : 0, arg);
            if (m == null && hasArg) { m = Find(c.GetType(), name, 0, null); }
            if (m == null) { return false; }
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Exceptions.Add(inner);
                Console.WriteLine("[exception] " + inner.GetType().Name + ": " + inner.Message + " in " + c.GetType().Name + "." + name);
                Console.WriteLine(inner.StackTrace);
            }
            return true;
        }

        static MethodInfo Find(Type type, string name, int argCount, object arg)
        {
            var key = Tuple.Create(type, name, argCount);
            MethodInfo found;
            if (sMethods.TryGetValue(key, out found) && (found == null || argCount == 0 || Fits(found, arg))) { return found; }
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && (argCount == 0 || Fits(m, arg))) { found = m; break; }
                }
            }
            sMethods[key] = found;
            return found;
        }

        static bool Fits(MethodInfo m, object arg)
        {
            Type p = m.GetParameters()[0].ParameterType;
            return arg == null ? !p.IsValueType : p.IsInstanceOfType(arg);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay) { sInvokes.Add(Tuple.Create(mb, name, Time.time + delay)); }

        internal static void QueueDestroy(Object obj) { if (!sDestroyQueue.Contains(obj)) { sDestroyQueue.Add(obj); } }

        /// <summary>Every script of the object and its children gets OnDisable and OnDestroy before any of them is gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) { return; }
            var go = obj as GameObject;
            var comp = obj as Component;
            bool isObject = !ReferenceEquals(go, null);
            var parts = new List<Component>();
            if (isObject) { GameObject.Collect(go, parts, false); } else if (!ReferenceEquals(comp, null)) { parts.Add(comp); }
            foreach (MonoBehaviour mb in parts.OfType<MonoBehaviour>())
            {
                if (mb.mOnEnableCalled && !mb.mGameObject.mIsAsset) { mb.mOnEnableCalled = false; Call(mb, "OnDisable", false, null); }
            }
            foreach (MonoBehaviour mb in parts.OfType<MonoBehaviour>())
            {
                if (mb.mAwoken && !mb.mGameObject.mIsAsset) { Call(mb, "OnDestroy", false, null); }
            }
            foreach (Component c in parts)
            {
                c.mDestroyed = true;
                if (!isObject) { c.mGameObject.mComponents.Remove(c); }
                else if (c is Transform) { c.mGameObject.mDestroyed = true; sObjects.Remove(c.mGameObject); }
            }
            if (isObject) { go.transform.SetParentRaw(null); }
            else if (ReferenceEquals(comp, null)) { obj.mDestroyed = true; }
        }

        internal static void LoadLevel(string name, bool additive)
        {
            Application.isLoadingLevel = true;
            sPendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
        }

        static void ProcessLoads()
        {
            while (sPendingLoads.Count > 0)
            {
                var load = sPendingLoads[0];
                sPendingLoads.RemoveAt(0);
                Action builder;
                if (!sScenes.TryGetValue(load.Key, out builder)) { Debug.LogError("Scene " + load.Key + " is not registered"); continue; }
                if (!load.Value)
                {
                    foreach (GameObject go in sObjects.ToArray())
                    {
                        if (!go.mDestroyed && go.transform.parent == null && !go.mKeepOnLoad) { DestroyNow(go); }
                    }
                    Time.LevelLoaded();
                }
                Console.WriteLine("[scene] " + (load.Value ? "add " : "load ") + load.Key);
                BuildScene(builder);
                if (!load.Value && sStarted)
                {
                    // The level number passed is the scene's place in registration order, where
                    // Unity passes its build-settings index.
                    ForEach("OnLevelWasLoaded", false, true, sSceneOrder.IndexOf(load.Key));
                }
                sStarted = true;
            }
            Application.isLoadingLevel = false;
        }

        /// <summary>Runs a scene builder as Unity reads a scene file: Awake waits until the builder has set the fields.</summary>
        public static void BuildScene(Action builder)
        {
            var deferred = new List<GameObject>();
            var was = sDeferred;
            sDeferred = deferred;
            try { builder(); } finally { sDeferred = was; }
            foreach (GameObject go in deferred) { Activate(go); }
        }

        static void ForEach(string message, bool start, bool hasArg, object arg, bool disabledToo = false)
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!Live(go)) { continue; }
                foreach (Component c in go.mComponents.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || (!mb.mEnabled && !disabledToo) || !mb.mAwoken || mb.mDestroyed || !go.mActive) { continue; }
                    if (start && !mb.mStarted) { mb.mStarted = true; Call(mb, "Start", false, null); if (!mb.mEnabled || mb.mDestroyed || !go.mActive) { continue; } }
                    if (message != null) { Call(mb, message, hasArg, arg); }
                }
            }
        }

        /// <summary>Sends an application message (OnApplicationPause, OnApplicationQuit) to every live script, enabled or not.</summary>
        public static void Broadcast(string message, object arg) { ForEach(message, false, arg != null, arg, true); }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Time.BeginFrame(FrameTime);
            ForEach(null, true, false, null);
            sFixedAccumulator += Time.deltaTime;
            // No cap limits how many fixed steps one long frame runs, unlike Unity, whose
            // Time.maximumDeltaTime bounds them.
            while (sFixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                sFixedAccumulator -= Time.fixedDeltaTime;
                Time.sInFixedStep = true;
                ForEach("FixedUpdate", true, false, null);
                Physics.Step(Time.fixedDeltaTime);
                Time.sInFixedStep = false;
            }
            ForEach("Update", true, false, null);
            foreach (var inv in sInvokes.ToArray())
            {
                if (Time.time >= inv.Item3)
                {
                    sInvokes.Remove(inv);
                    if (inv.Item1 != null) { Call(inv.Item1, inv.Item2, false, null); }
                }
            }
            ForEach("LateUpdate", true, false, null);
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!Live(go)) { continue; }
                foreach (Component c in go.mComponents.ToArray())
                {
                    if (c is Animation) { ((Animation)c).Advance(Time.deltaTime); }
                    if (c is AudioSource) { ((AudioSource)c).Advance(FrameTime); }
                    if (c is ParticleEmitter) { ((ParticleEmitter)c).Advance(Time.deltaTime); }
                }
            }
            foreach (Camera cam in sObjects.Where(Live).Select(g => g.camera).Where(c => c != null && c.enabled).ToArray())
            {
                foreach (Component c in cam.mGameObject.mComponents.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.mEnabled && mb.mAwoken) { Call(mb, "OnPreRender", false, null); }
                }
            }
            GuiDraws.Clear();
            GUI.BeginFrame();
            // OnGUI runs once a frame here, whereas Unity calls it several times a frame, for
            // layout, repaint and each input event; GuiDraws therefore holds a single pass.
            ForEach("OnGUI", false, false, null);
            while (sDestroyQueue.Count > 0)
            {
                Object[] queue = sDestroyQueue.ToArray();
                sDestroyQueue.Clear();
                foreach (Object o in queue) { DestroyNow(o); }
            }
            ProcessLoads();
            Input.EndFrame();
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return sInFixedStep ? fixedDeltaTime : sDeltaTime; } }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static bool sInFixedStep;
        static float sDeltaTime;

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            // Unlike Unity, which reads a real clock, realtimeSinceStartup grows by the set frame
            // time, so it ignores both timeScale and how long the host really takes.
            realtimeSinceStartup += frameTime;
            sDeltaTime = frameTime * timeScale;
            time += sDeltaTime;
            timeSinceLevelLoad += sDeltaTime;
        }
        internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
        internal static void Reset() { timeScale = 1; time = 0; frameCount = 0; timeSinceLevelLoad = 0; realtimeSinceStartup = 0; sDeltaTime = 0; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 960 by 640, unlike Unity, which reports the real display.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
    public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }

    public static class iPhoneSettings
    {
        /// <summary>
        /// Always reports Wi-Fi, whatever the network, unlike the device API.
        /// </summary>
        public static iPhoneNetworkReachability internetReachability { get { return iPhoneNetworkReachability.ReachableViaWiFiNetwork; } }
    }

    public static class Application
    {
        /// <summary>
        /// Always Android and never the editor here, whatever machine runs the host.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isLoadingLevel { get; internal set; }
        /// <summary>The save folder; the host and each test set it to a folder of their own.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.GetTempPath();
        public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.LoadLevel(name, true); }
        /// <summary>
        /// OpenURL only prints the address, and Quit only prints and raises QuitRequested, leaving
        /// the host to stop calling Frame, where Unity would close the player.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[app] open URL " + url); }
        public static void Quit() { Console.WriteLine("[app] quit"); Engine.QuitRequested = true; }
    }

    public static class Resources
    {
        /// <summary>
        /// Load returns only an object the host registered under exactly that path, or null,
        /// instead of reading Resources folders.
        /// </summary>
        public static Object Load(string path) { return Engine.LoadResource(path); }
    }

    public static class Debug
    {
        /// <summary>
        /// These write to the console with a level prefix, keeping no context object or stack trace
        /// as Unity's log does.
        /// </summary>
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }
}
