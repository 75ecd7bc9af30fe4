// Stand-in for the Unity engine: the scene, the frame loop, messages, typed commands, Time, Debug and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static TextWriter Out = Console.Out;

        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Collider> colliders = new List<Collider>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static bool playing, quit;
        internal static int frame, levelToLoad = -1;
        internal static double time, realTime;
        static Action loader;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public double time;
            public float rate;
            public bool cancelled;
            public Invocation(MonoBehaviour owner, string name, float delay, float rate)
            {
                this.owner = owner; this.name = name; this.rate = rate; time = Host.time + delay;
            }
        }

        // Unity callbacks and messages: found by name on the script's classes, private ones included.
        internal class Msg
        {
            public MethodInfo m0, m1;
            public Type p1;
        }

        internal class Callbacks
        {
            public Msg awake, start, update, lateUpdate, onGUI, levelLoaded;
        }

        static readonly Dictionary<Type, Callbacks> callbacks = new Dictionary<Type, Callbacks>();
        static readonly Dictionary<KeyValuePair<Type, string>, Msg> messages = new Dictionary<KeyValuePair<Type, string>, Msg>();

        internal static Callbacks CallbacksOf(Type t)
        {
            Callbacks c;
            if (!callbacks.TryGetValue(t, out c))
                callbacks[t] = c = new Callbacks
                {
                    awake = Find(t, "Awake"), start = Find(t, "Start"), update = Find(t, "Update"),
                    lateUpdate = Find(t, "LateUpdate"), onGUI = Find(t, "OnGUI"), levelLoaded = Find(t, "OnLevelWasLoaded")
                };
            return c;
        }

        internal static Msg Find(Type t, string name)
        {
            var key = new KeyValuePair<Type, string>(t, name);
            Msg m;
            if (messages.TryGetValue(key, out m)) return m;
            m = new Msg();
            for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name != name) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 0 && m.m0 == null) m.m0 = mi;
                    if (ps.Length == 1 && m.m1 == null) { m.m1 = mi; m.p1 = ps[0].ParameterType; }
                }
            return messages[key] = m.m0 == null && m.m1 == null ? null : m;
        }

        internal static object Call(MonoBehaviour b, Msg m, object arg, bool hasArg)
        {
            if (m == null) return null;
            bool one = m.m1 != null && (m.m0 == null || hasArg && (arg == null || m.p1.IsInstanceOfType(arg)));
            try
            {
                return one ? m.m1.Invoke(b, new[] { arg }) : m.m0.Invoke(b, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            string at = "";
            foreach (var f in new System.Diagnostics.StackTrace(e).GetFrames())
            {
                MethodBase mb = f.GetMethod();
                Type t = mb == null ? null : mb.DeclaringType;
                if (t != null && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Host).Assembly)
                {
                    at = " (at " + t.Name + "." + mb.Name + ")";
                    break;
                }
            }
            Out.WriteLine(e.GetType().Name + ": " + e.Message + at);
        }

        internal static bool Send(GameObject g, string name, object arg, bool hasArg, bool require)
        {
            bool found = false;
            foreach (Component c in g.comps.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                Msg m = Find(b.GetType(), name);
                if (m == null) continue;
                found = true;
                Call(b, m, arg, hasArg);
            }
            if (!found && require) Debug.LogError("SendMessage " + name + " has no receiver!");
            return found;
        }

        internal static void AwakeAll(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.awoken || b.destroyed) continue;
                b.awoken = true;
                Call(b, b.cb.awake, null, false);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = b, routine = routine, name = name };
            if (b.destroyed || !b.go.active)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                c.done = true;
                return c;
            }
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more)
            {
                c.done = true;
                foreach (Coroutine w in coroutines.ToArray())
                    if (w.waitFor == c && !w.done) Step(w);
                return;
            }
            object y = c.routine.Current;
            c.frame = frame + 1;
            c.time = 0;
            c.waitFor = y as Coroutine;
            if (y is WaitForSeconds) c.time = time + ((WaitForSeconds)y).seconds;
            else if (c.waitFor != null) c.frame = frame;
        }

        internal static void StopCoroutines(GameObject g)
        {
            foreach (Coroutine c in coroutines) if (c.owner.go == g) c.done = true;
        }

        public static GameObject Prefab(GameObject root)
        {
            root.inScene = false;
            scene.Remove(root);
            foreach (Component c in root.comps) if (c is Collider) colliders.Remove((Collider)c);
            foreach (Transform t in root.transform) Prefab(t.gameObject);
            return root;
        }

        public static void NameLayer(int layer, string name) { LayerMask.names[layer] = name; }

        public static void Load(Action loader)
        {
            Host.loader = loader;
            frame = 0;
            time = realTime = 0;
            Time.timeScale = 1;
            quit = false;
            levelToLoad = -1;
            // Random is reseeded with 1 on every Load, so runs repeat exactly, unlike Unity, whose
            // generator is not seeded with a fixed value.
            Random.rng = new System.Random(1);
            LayerMask.Reset();
            Physics.Reset();
            Input.held.Clear();
            Input.EndFrame();
            Input.mousePosition = Vector3.zero;
            Build(false);
        }

        static void Build(bool loaded)
        {
            foreach (GameObject g in scene)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            scene.Clear();
            colliders.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            GUI.drawn.Clear();
            playing = false;
            loader();
            playing = true;
            foreach (GameObject g in scene.ToArray())
                if (g.active && !g.destroyed) AwakeAll(g);
            if (loaded)
                foreach (MonoBehaviour b in Behaviours())
                    Call(b, b.cb.levelLoaded, 0, true);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in scene)
                if (g.active && !g.destroyed)
                    foreach (Component c in g.comps)
                        if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
            return list;
        }

        static bool Ready(MonoBehaviour b) { return !b.destroyed && b.enabled && b.go.active && !b.go.destroyed; }

        public static void Frame()
        {
            frame++;
            // Every frame advances game time by a fixed 0.02 s times timeScale and real time by
            // 0.02 s, unlike Unity, where both follow the clock.
            time += 0.02 * Time.timeScale;
            realTime += 0.02;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all)
                if (Ready(b) && b.awoken && !b.started)
                {
                    b.started = true;
                    Call(b, b.cb.start, null, false);
                }
            Physics.Triggers();
            foreach (MonoBehaviour b in all) if (b.started && Ready(b)) Call(b, b.cb.update, null, false);

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.active || c.owner.go.destroyed) c.done = true;
                else if (frame >= c.frame && time + 1e-6 >= c.time && (c.waitFor == null || c.waitFor.done)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.cancelled || time + 1e-6 < i.time) continue;
                if (i.owner.destroyed) { i.cancelled = true; continue; }
                if (i.rate > 0) i.time += i.rate; else i.cancelled = true;
                Msg m = Find(i.owner.GetType(), i.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                Call(i.owner, m, null, false);
            }
            invokes.RemoveAll(i => i.cancelled);

            foreach (MonoBehaviour b in all) if (b.started && Ready(b)) Call(b, b.cb.lateUpdate, null, false);
            GUI.drawn = new List<GUI.Control>();
            GUI.clickUsed = false;
            // OnGUI runs once per frame here, after LateUpdate; Unity calls it for each GUI event,
            // including layout and repaint, so usually several times a frame.
            foreach (MonoBehaviour b in all)
                if (b.started && Ready(b) && b.cb.onGUI != null)
                {
                    GUI.tooltip = "";
                    Call(b, b.cb.onGUI, null, false);
                }

            var due = destroyQueue.FindAll(p => p.Value <= time + 1e-6);
            destroyQueue.RemoveAll(p => p.Value <= time + 1e-6);
            foreach (var p in due) Kill(p.Key);
            scene.RemoveAll(g => g.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            Input.EndFrame();
            if (levelToLoad >= 0)
            {
                levelToLoad = -1;
                Build(true);
            }
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            var g = o as GameObject;
            if (g == null)
            {
                if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
                o.destroyed = true;
                if (o is Component) ((Component)o).go.comps.Remove((Component)o);
                return;
            }
            foreach (Transform t in g.transform) Kill(t.gameObject);
            if (g.transform.par != null) g.transform.par.kids.Remove(g.transform);
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
        }

        public static bool Command(string line)
        {
            try { return Exec(line); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Out.WriteLine("bad command: " + line);
                return !quit;
            }
        }

        static bool Exec(string line)
        {
            line = line.TrimEnd('\r');
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line.Trim() : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1);
            string[] a = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            KeyCode k = KeyCode.None;
            if ((cmd == "key" || cmd == "hold" || cmd == "release") && !Enum.TryParse(arg.Trim(), true, out k))
            {
                Out.WriteLine("unknown key: " + arg);
                return !quit;
            }
            switch (cmd)
            {
                case "": break;
                case "quit": return false;
                case "wait":
                    for (int n = (int)Math.Round(Num(a[0]) * 50); n > 0 && !quit; n--) Frame();
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Num(a[0]), Num(a[1]), 0);
                    Frame();
                    break;
                case "point":
                    Camera cam = Camera.main;
                    if (cam == null) { Out.WriteLine("point: no main camera"); break; }
                    Vector3 p = cam.WorldToScreenPoint(new Vector3(Num(a[0]), 0, Num(a[1])));
                    Input.mousePosition = new Vector3(p.x, p.y, 0);
                    Frame();
                    break;
                case "click":
                case "rclick":
                    if (arg.Trim() != "")
                    {
                        GUI.Control c = GUI.drawn.FindLast(x => x.kind != "Texture" && x.kind != "Label" && (x.text.TrimStart().StartsWith(arg.Trim()) || x.tooltip.TrimStart().StartsWith(arg.Trim())));
                        if (c == null) { Out.WriteLine("click: no control \"" + arg.Trim() + "\""); break; }
                        Input.mousePosition = new Vector3(c.rect.x + c.rect.width / 2, Screen.height - (c.rect.y + c.rect.height / 2), 0);
                    }
                    int btn = cmd == "click" ? 0 : 1;
                    Input.mouseDown[btn] = true;
                    Frame();
                    Input.mouseUp[btn] = true;
                    if (!quit) Frame();
                    break;
                case "key":
                    Input.held.Add(k);
                    Input.down.Add(k);
                    Frame();
                    Input.held.Remove(k);
                    break;
                case "hold":
                    Input.held.Add(k);
                    Input.down.Add(k);
                    Frame();
                    break;
                case "release":
                    Input.held.Remove(k);
                    Frame();
                    break;
                case "type":
                    Input.inputString = arg;
                    Frame();
                    break;
                case "screen":
                    PrintScreen();
                    Frame();
                    break;
                default:
                    Out.WriteLine("unknown command: " + line);
                    break;
            }
            return !quit;
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        static string F(float v) { return Mathf.F(v, "0.##"); }
        static string Q(string s) { return "\"" + s.Replace("\n", "\\n") + "\""; }

        static void PrintScreen()
        {
            Out.WriteLine("screen frame " + frame + " time " + Mathf.F((float)time, "0.##"));
            foreach (GUI.Control c in GUI.drawn)
                Out.WriteLine("gui " + c.kind + " " + c.rect + " " + Q(c.text) + (c.kind == "Toggle" ? (c.on ? " on" : " off") : "") + (c.tooltip != "" ? " tooltip " + Q(c.tooltip) : ""));
            Camera cam = Camera.main;
            foreach (GameObject g in scene)
            {
                if (!g.active || g.destroyed) continue;
                Vector3 p = g.transform.position;
                foreach (Component c in g.comps)
                {
                    if (c is GUIText && ((GUIText)c).enabled)
                        Out.WriteLine("guitext " + g.name + " " + F(p.x) + " " + F(p.y) + " " + Q(((GUIText)c).text));
                    else if (c is GUITexture && ((GUITexture)c).enabled)
                    {
                        Texture t = ((GUITexture)c).texture;
                        Out.WriteLine("guitexture " + g.name + " " + ((GUITexture)c).ScreenRect() + " " + Q(t == null ? "" : t.name));
                    }
                    else if (c is TextMesh || c is Renderer && ((Renderer)c).enabled)
                    {
                        if (cam == null) continue;
                        Vector3 s = cam.WorldToScreenPoint(p);
                        if (s.z <= 0 || s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height) continue;
                        string at = " " + F(s.x) + " " + F(s.y);
                        Out.WriteLine(c is TextMesh ? "textmesh " + g.name + at + " " + Q(((TextMesh)c).text) : "object " + g.name + at);
                    }
                }
            }
        }

        public static void Run(Action loader, TextReader input)
        {
            Load(loader);
            string line;
            while ((line = input.ReadLine()) != null && Command(line)) { }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// deltaTime is the fixed 0.02 s step times timeScale, so a timeScale of 0.5 gives 0.01;
        /// Unity measures the last frame instead.
        /// </summary>
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float time { get { return (float)Host.time; } }
        /// <summary>
        /// Advances by 0.02 per frame from the last Load, unlike Unity, which reports wall-clock
        /// seconds since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Host.realTime; } }
        public static int frameCount { get { return Host.frame; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Errors print exactly like plain logs here; Unity marks them as errors.
        /// </summary>
        public static void LogError(object message) { Log(message); }
        /// <summary>
        /// Both DrawLine overloads do nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false in this stub; in Unity it is true when running in the web player.
        /// </summary>
        public static bool isWebPlayer { get { return false; } }
        /// <summary>
        /// Only whether the index is non-negative matters: at the end of the current frame Frame
        /// rebuilds the scene by rerunning the same loader, whereas Unity loads the scene with this
        /// build index.
        /// </summary>
        public static void LoadLevel(int index) { Host.levelToLoad = index; }
        /// <summary>
        /// Sets a flag that stops wait loops and makes Command return false, rather than closing
        /// the application as Unity does.
        /// </summary>
        public static void Quit() { Host.quit = true; }
        /// <summary>
        /// The URL is printed rather than opened as in Unity.
        /// </summary>
        public static void OpenURL(string url) { Host.Out.WriteLine("OpenURL " + url); }
    }
}
