// Stand-in for the engine's (UnityEngine) player loop, scene loading and prefab assets. The host
// (play/ or a test) registers the scene loader, feeds input and contacts, and steps the frames;
// each frame runs as DESIGN.md, "Frames and time", describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Each Step adds exactly this amount to Time.now, except the first step, which leaves it
        /// at 0. Game time therefore follows the count of steps only, unlike Unity, where the frame
        /// time follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frameCount;
        static int pendingLevel = -1;
        static Vector2? pendingTap;
        static Touch? endingTouch;

        public static Action<int> SceneLoader;
        public static bool Offline;
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        class InvokeTimer
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> Objects() => objects.Where(o => !o.m_Destroyed).ToList();

        public static IEnumerable<GameObject> Roots() => Objects().Where(o => o.transform.parent == null);

        // A path whose first segment names an active object anywhere; the rest is a child path.
        public static GameObject FindPath(string path)
        {
            int slash = path.IndexOf('/');
            GameObject first = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
            if (first == null || slash < 0) return first;
            Transform t = first.transform.FindExisting(path.Substring(slash + 1));
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        public static void Seed(int seed) { Random.InitState(seed); }

        // Loads a scene as the engine does at start: the registered loader builds it.
        public static void LoadScene(int index) { SceneLoader?.Invoke(index); }

        // Clears the scene, the timers and time itself (for a new run in the same process).
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            lock (nextFrame) nextFrame.Clear();
            Input.keysDown.Clear();
            Input.touchList = new Touch[0];
            Input.acceleration = Vector3.zero;
            pendingTap = null;
            endingTouch = null;
            pendingLevel = -1;
            frameCount = 0;
            Time.now = 0;
        }

        // Input for the next frame.
        public static void Tap(float x, float y) { pendingTap = new Vector2(x, y); }
        public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }
        public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

        // The engine's UnitySendMessage: delivered on the next frame.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            lock (nextFrame)
                nextFrame.Add(() =>
                {
                    GameObject go = GameObject.Find(objectName);
                    if (go != null) go.SendMessage(methodName, message);
                    else Debug.LogError("UnitySendMessage: no object " + objectName);
                });
        }

        // A physics contact: OnTriggerEnter on both objects, each with the other's Collider.
        public static void Contact(GameObject a, GameObject b)
        {
            // An object without a Collider gets one added here, and OnTriggerEnter is called at
            // once with no trigger flag or Rigidbody needed. In Unity, trigger messages come from
            // the physics step and need colliders, one of them a trigger, and a Rigidbody on at
            // least one side.
            Collider ca = a.Find(typeof(Collider)) as Collider ?? a.AddComponent<Collider>();
            Collider cb = b.Find(typeof(Collider)) as Collider ?? b.AddComponent<Collider>();
            foreach (Component c in a.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled && a.activeInHierarchy) CallByName(mb, "OnTriggerEnter", cb);
            foreach (Component c in b.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled && b.activeInHierarchy) CallByName(mb, "OnTriggerEnter", ca);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            if (frameCount > 0) Time.now += FrameTime;
            frameCount++;

            // Input: a tap begins this frame and ends the next.
            var touches = new List<Touch>();
            if (endingTouch.HasValue) touches.Add(endingTouch.Value);
            endingTouch = null;
            Input.mouseDown = false;
            if (pendingTap.HasValue)
            {
                var touch = new Touch { position = pendingTap.Value, phase = TouchPhase.Began };
                touches.Add(touch);
                Input.mousePosition = pendingTap.Value;
                Input.mouseDown = true;
                endingTouch = new Touch { position = pendingTap.Value, phase = TouchPhase.Ended };
                pendingTap = null;
            }
            Input.touchList = touches.ToArray();

            List<Action> messages;
            lock (nextFrame) { messages = nextFrame.ToList(); nextFrame.Clear(); }
            foreach (Action message in messages) message();

            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (mb.started || !mb.awoken || !mb.enabled || mb.m_Destroyed || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                MethodInfo start = FindMethod(mb.GetType(), "Start", null);
                if (start != null && Call(mb, start, null) is IEnumerator routine) StartCoroutine(mb, routine, null);
            }

            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (!mb.started || !mb.enabled || mb.m_Destroyed || !mb.gameObject.activeInHierarchy) continue;
                MethodInfo update = FindMethod(mb.GetType(), "Update", null);
                if (update != null) Call(mb, update, null);
            }

            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.finished || co.owner.m_Destroyed) { coroutines.Remove(co); continue; }
                bool ready = co.waitFor is Coroutine other ? other.finished : Time.now >= co.resumeAt - 1e-6 && frameCount > co.startedFrame;
                if (ready) Advance(co);
                if (co.finished) coroutines.Remove(co);
            }

            foreach (InvokeTimer timer in invokes.ToList())
            {
                if (timer.owner.m_Destroyed) { invokes.Remove(timer); continue; }
                if (Time.now < timer.at - 1e-6 || !invokes.Contains(timer)) continue;
                if (timer.rate < 0) invokes.Remove(timer);
                else timer.at += Math.Max(timer.rate, FrameTime);
                CallByName(timer.owner, timer.method, null);
            }

            foreach (var pending in pendingDestroys.ToList())
            {
                if (Time.now < pending.Value - 1e-6) continue;
                pendingDestroys.Remove(pending);
                if (pending.Key.m_Destroyed) continue;
                if (pending.Key is GameObject go) DestroyNow(go);
                else DestroyNow((Component)pending.Key);
            }

            Input.keysDown.Clear();

            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                // Every live root object is destroyed on a level change here, with no exception.
                // Unity keeps objects that were passed to DontDestroyOnLoad.
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.m_Destroyed).ToList()) DestroyNow(go);
                pendingDestroys.Clear();
                LoadScene(level);
            }
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static void RequestLevel(int index) { pendingLevel = index; }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        static void DestroyNow(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
            {
                foreach (Component c in t.gameObject.components.ToList())
                    if (c != t) DestroyNow(c);
                t.gameObject.m_Destroyed = true;
                t.m_Destroyed = true;
                objects.Remove(t.gameObject);
            }
            if (go.transform.parentInternal != null) go.transform.parentInternal.children.Remove(go.transform);
            go.transform.parentInternal = null;
        }

        static void DestroyNow(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) CallByName(mb, "OnDisable", null);
                CallByName(mb, "OnDestroy", null);
            }
            c.m_Destroyed = true;
            c.gameObject.components.Remove(c);
        }

        // Runs a change of active state or parent, then Awake/OnEnable or OnDisable (and the end
        // of coroutines) for the behaviours whose object became active or inactive.
        internal static void ChangeActivation(GameObject go, Action change)
        {
            var before = new HashSet<GameObject>(go.transform.SelfAndDescendants().Select(t => t.gameObject).Where(g => g.activeInHierarchy));
            change();
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                GameObject g = t.gameObject;
                bool now = g.activeInHierarchy;
                if (now == before.Contains(g)) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (now)
                    {
                        if (!mb.awoken) Awaken(mb);
                        else if (mb.enabled) CallByName(mb, "OnEnable", null);
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled) CallByName(mb, "OnDisable", null);
                        StopCoroutines(mb, null);
                    }
                }
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            CallByName(mb, "Awake", null);
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) CallByName(mb, "OnEnable", null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.resumeAt = 0;
            co.startedFrame = frameCount;
            while (co.stack.Count > 0 && !co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.finished = true; break; }
                if (!moved) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Any yielded value other than a nested IEnumerator, WaitForSeconds or an
                // unfinished Coroutine resumes on the next frame here. That includes
                // WaitForEndOfFrame, which in Unity resumes at the end of the same frame.
                if (current is WaitForSeconds wait) co.resumeAt = Time.now + wait.seconds;
                else if (current is Coroutine other && !other.finished) co.waitFor = other;
                return;
            }
            co.finished = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)).ToList())
            {
                co.finished = true;
                coroutines.Remove(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeTimer { owner = owner, method = method, at = Time.now + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        // Finds a method by name, private ones and those of base classes included; with an
        // argument, a one-parameter form is preferred.
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.FullName + "::" + name + (arg == null ? "" : "/1");
            lock (methods)
            {
                if (methods.TryGetValue(key, out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
                    found = (arg != null ? candidates.FirstOrDefault(m => m.GetParameters().Length == 1) : null)
                        ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0)
                        ?? candidates.FirstOrDefault();
                }
                methods[key] = found;
                return found;
            }
        }

        internal static bool CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg);
            if (m == null) return false;
            object result = Call(mb, m, arg);
            if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, routine, name);
            return true;
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        // The engine logs a script's exception and goes on with the frame.
        static void LogException(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }

    // Prefab assets: Resources.Load and Instantiate.
    internal static class Prefabs
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(EngineHost.ResourcesRoot, path);
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (File.Exists(file + ".prefab")) asset = Describe(last, File.ReadAllLines(file + ".prefab"));
            else if (File.Exists(file + ".json")) asset = new TextAsset { name = last, text = File.ReadAllText(file + ".json") };
            else if (File.Exists(file + ".txt")) asset = new TextAsset { name = last, text = File.ReadAllText(file + ".txt") };
            else if (path.StartsWith("Audio/")) asset = new AudioClip { name = last };
            else asset = new GameObject(last, true) { placeholder = true };
            loaded[path] = asset;
            return asset;
        }

        // A prefab description: one line per child path (`.` is the root), each with components
        // to attach, `@x,y,z` for a local position, "text" and `!` to close the node.
        static GameObject Describe(string name, string[] lines)
        {
            var root = new GameObject(name, true) { placeholder = true };
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string text = null;
                int quote = line.IndexOf('"');
                if (quote >= 0)
                {
                    text = line.Substring(quote + 1, line.LastIndexOf('"') - quote - 1);
                    line = line.Substring(0, quote);
                }
                string[] tokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                GameObject node = tokens[0] == "." ? root : Node(root.transform, tokens[0]);
                foreach (string token in tokens.Skip(1))
                {
                    if (token == "!") node.closed = true;
                    else if (token.StartsWith("@"))
                    {
                        float[] p = token.Substring(1).Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                        node.transform.localPosition = new Vector3(p[0], p[1], p[2]);
                    }
                    else node.AddComponent(TypeNamed(token));
                }
                if (text != null) SetText(node, text);
            }
            return root;
        }

        static GameObject Node(Transform root, string path)
        {
            Transform t = root;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.FindExisting(part);
                if (next == null)
                {
                    var child = new GameObject(part, true) { placeholder = true };
                    child.transform.parentInternal = t;
                    t.children.Add(child.transform);
                    next = child.transform;
                }
                t = next;
            }
            return t.gameObject;
        }

        static void SetText(GameObject node, string text)
        {
            foreach (Component c in node.components)
            {
                PropertyInfo p = c.GetType().GetProperty("Text");
                if (p != null && p.CanWrite) { p.SetValue(c, text); return; }
                FieldInfo f = c.GetType().GetField("Text");
                if (f != null) { f.SetValue(c, text); return; }
            }
            Component label = node.AddComponent(TypeNamed("SpriteText"));
            label.GetType().GetProperty("Text").SetValue(label, text);
        }

        static Type TypeNamed(string name)
        {
            if (types.TryGetValue(name, out Type type)) return type;
            type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
            }).FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
            if (type == null) throw new InvalidOperationException("Prefab description names an unknown component: " + name);
            return types[name] = type;
        }

        public static Object Clone(Object original)
        {
            if (original is Component component)
            {
                var copy = (GameObject)Clone(component.gameObject);
                return copy.components[component.gameObject.components.IndexOf(component)];
            }
            // Any Object that is neither a Component nor a GameObject comes back as the same
            // instance, not a copy. Unity's Instantiate copies such objects too, for example a
            // Material.
            if (!(original is GameObject source)) return original;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (Object copy in map.Values.ToList())
                if (copy is Component c && !(c is Transform)) Remap(c, map);
            foreach (Transform t in root.transform.SelfAndDescendants().ToList())
                foreach (Component c in t.gameObject.components.ToList())
                    if (c is MonoBehaviour mb && !mb.awoken && t.gameObject.activeInHierarchy) EngineHost.Awaken(mb);
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false)
            {
                placeholder = source.placeholder || source.asset,
                closed = source.closed,
                tag = source.tag,
                layer = source.layer,
                activeSelf = source.activeSelf,
            };
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) { t.parentInternal = parent; parent.children.Add(t); }
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                // Every instance field below MonoBehaviour is copied, private ones included, and
                // the copy is shallow, so a List or array ends up shared by original and clone.
                // Unity's Instantiate copies only serialized fields and gives the clone its own
                // lists and arrays.
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    if (type == typeof(MonoBehaviour)) continue;
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(cc, f.GetValue(c));
                }
                if (cc is Renderer r && c is Renderer sr) r.material = new Material { name = sr.material.name, color = sr.material.color, shader = sr.material.shader };
                cc.m_GameObject = copy;
                cc.m_Name = copy.name;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToList())
                if (!child.m_Destroyed) CloneTree(child.gameObject, t, map);
            return copy;
        }

        // References to objects of the copied tree point at their copies.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
                        f.SetValue(c, copy);
        }
    }
}
