// Stand-in harness: drives the headless engine; not part of Unity's API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Headless
    {
        public const float FrameTime = 1f / 60f;

        private static string persistentDataPath;

        /// <summary>Folder standing for Unity's Resources/.</summary>
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>What Application.persistentDataPath returns; default a temp folder of this process; created on set.</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    PersistentDataPath = Path.Combine(Path.GetTempPath(), "headless-" + Environment.ProcessId);
                }
                return persistentDataPath;
            }
            set
            {
                Directory.CreateDirectory(value);
                persistentDataPath = value;
            }
        }

        /// <summary>What Application.systemLanguage returns.</summary>
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>Debug.Log and the other Log lines, in order.</summary>
        public static List<string> Log { get; } = new List<string>();

        /// <summary>Exceptions thrown by game code called from the engine (messages, coroutines, taps); Unity logs and goes on.</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        /// <summary>Also write every Log line to the console.</summary>
        public static bool Echo { get; set; }

        public static bool QuitRequested { get; internal set; }

        internal static void AddLog(string line)
        {
            Log.Add(line);
            if (Echo)
            {
                Console.WriteLine(line);
            }
        }

        /// <summary>
        /// Destroys every live object (OnDisable/OnDestroy run), clears coroutines, the resource cache, PlayerPrefs,
        /// Log, Exceptions, QuitRequested, game time and frame count, and reseeds Random. Time.realtimeSinceStartup goes on.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            Resources.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Random.InitState(Random.DefaultSeed);
            Log.Clear();
            Exceptions.Clear();
            QuitRequested = false;
        }

        /// <summary>One frame: clock, pending Starts, FixedUpdate, Update, coroutines, LateUpdate, then end-of-frame Destroy.</summary>
        public static void Frame()
        {
            Engine.Frame();
        }

        /// <summary>Frames until that much game time (at time scale 1) has passed.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            double start = Time.s_Unscaled;
            while (!done() && Time.s_Unscaled - start < maxSeconds - 1e-9)
            {
                Frame();
            }
            return done();
        }

        /// <summary>Advances Time.realtimeSinceStartup only, without frames (the app in the background).</summary>
        public static void Pass(float seconds)
        {
            Time.s_Realtime += seconds;
        }

        /// <summary>Placeholder fill of c's null serialized references, recursive into the placeholders it creates.</summary>
        public static void Fill(Component c)
        {
            Placeholders.Fill(c, 0, new List<Type> { c.GetType() });
        }

        /// <summary>AddComponent (and required components), Fill, then Awake/OnEnable if the object is active.</summary>
        public static T Add<T>(GameObject go) where T : Component
        {
            var added = new List<Component>();
            var c = (T)go.AddComponentInternal(typeof(T), false, added);
            foreach (Component a in added)
            {
                Fill(a);
            }
            if (go.activeInHierarchy)
            {
                foreach (Component a in added)
                {
                    if (a is MonoBehaviour mb && !mb.destroyed)
                    {
                        Engine.Awaken(mb);
                    }
                }
            }
            return c;
        }

        private static FieldInfo FieldOf(object target, string field, out object instance)
        {
            Type type = target as Type ?? target.GetType();
            instance = target is Type ? null : target;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? t.GetField("<" + field + ">k__BackingField", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
                if (f != null)
                {
                    return f;
                }
            }
            throw new MissingFieldException(type.Name, field);
        }

        /// <summary>Sets a field (private, maybe inherited; static if target is a Type) like the inspector does.</summary>
        public static void Set(object target, string field, object value)
        {
            FieldInfo f = FieldOf(target, field, out object instance);
            if (value != null && !f.FieldType.IsInstanceOfType(value) && value is IConvertible)
            {
                value = f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture);
            }
            f.SetValue(instance, value);
        }

        public static object Get(object target, string field)
        {
            FieldInfo f = FieldOf(target, field, out object instance);
            return f.GetValue(instance);
        }

        /// <summary>
        /// A finger on go (if active in the hierarchy): pointer down, up and click go, each, to the first object
        /// from go upwards with an enabled handler (a Button clicks only if interactable); then OnMouseDown/OnMouseUp
        /// if go has an enabled Collider2D or Collider. True if anything reacted.
        /// </summary>
        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            var data = new PointerEventData(EventSystem.current);
            bool reacted = Execute<IPointerDownHandler>(go, h => { h.OnPointerDown(data); return true; });
            reacted |= Execute<IPointerUpHandler>(go, h => { h.OnPointerUp(data); return true; });
            reacted |= Execute<IPointerClickHandler>(go, h =>
            {
                if (h is Button b)
                {
                    return b.Press();
                }
                h.OnPointerClick(data);
                return true;
            });
            bool collider = false;
            foreach (Component c in go.components)
            {
                collider |= (c is Collider2D c2 && c2.enabled) || (c is Collider c3 && c3.enabled);
            }
            if (collider)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        TypeData td = TypeData.Get(mb.GetType());
                        reacted |= td.OnMouseDown != null || td.OnMouseUp != null;
                        Engine.Call(mb, td.OnMouseDown);
                        Engine.Call(mb, td.OnMouseUp);
                    }
                }
            }
            return reacted;
        }

        private static bool Execute<T>(GameObject go, Func<T, bool> handle) where T : class
        {
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                var handlers = new List<T>();
                foreach (Component c in t.m_GameObject.components)
                {
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        handlers.Add(h);
                    }
                }
                if (handlers.Count == 0)
                {
                    continue;
                }
                bool reacted = false;
                foreach (T h in handlers)
                {
                    try
                    {
                        reacted |= handle(h);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                        reacted = true;
                    }
                }
                return reacted;
            }
            return false;
        }

        /// <summary>GameObject.SendMessage (no receiver is logged as an error).</summary>
        public static void Send(GameObject go, string method)
        {
            go.SendMessage(method);
        }

        /// <summary>Going to the background (true) or back: OnApplicationFocus and OnApplicationPause to every behaviour on an active object.</summary>
        public static void Pause(bool paused)
        {
            if (paused)
            {
                Broadcast(td => td.OnApplicationFocus, false);
                Broadcast(td => td.OnApplicationPause, true);
            }
            else
            {
                Broadcast(td => td.OnApplicationPause, false);
                Broadcast(td => td.OnApplicationFocus, true);
            }
        }

        /// <summary>The app in the background for that many seconds of the clock, then back.</summary>
        public static void Away(float seconds)
        {
            Pause(true);
            Pass(seconds);
            Pause(false);
        }

        public static void Quit()
        {
            Broadcast(td => td.OnApplicationQuit, null);
        }

        private static void Broadcast(Func<TypeData, MethodInfo> pick, object arg)
        {
            object[] args = arg == null ? null : new[] { arg };
            foreach (GameObject go in Engine.AllObjects(true))
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.activeInHierarchy)
                    {
                        Engine.Call(mb, pick(TypeData.Get(mb.GetType())), args);
                    }
                }
            }
        }

        /// <summary>Live scene objects (not prefab assets), active or not, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Objects()
        {
            return Engine.AllObjects(false);
        }

        /// <summary>
        /// Like GameObject.Find (name, or path "A/B") but inactive objects are found too; "A/B#3" is
        /// the third match of "A/B" in hierarchy order, and "A/B#3/C" its child C.
        /// </summary>
        public static GameObject Find(string pathOrName)
        {
            Match nth = Regex.Match(pathOrName, @"^(.+?)#(\d+)(?:/(.+))?$");
            if (!nth.Success)
            {
                return Engine.FindByPath(pathOrName, false);
            }
            GameObject go = Engine.FindByPath(nth.Groups[1].Value, false, int.Parse(nth.Groups[2].Value));
            if (go == null || !nth.Groups[3].Success)
            {
                return go;
            }
            Transform child = go.m_Transform.Find(nth.Groups[3].Value);
            return child == null ? null : child.m_GameObject;
        }

        public static string PathOf(GameObject go)
        {
            string path = go.m_Name;
            for (Transform t = go.m_Transform.m_Parent; t != null; t = t.m_Parent)
            {
                path = t.m_GameObject.m_Name + "/" + path;
            }
            return path;
        }

        /// <summary>"path: text" for each enabled Text with text on an object active in the hierarchy, in hierarchy order.</summary>
        public static List<string> ScreenTexts()
        {
            var lines = new List<string>();
            foreach (GameObject go in Engine.AllObjects(true))
            {
                foreach (Component c in go.components)
                {
                    if (c is Text text && text.enabled && !string.IsNullOrEmpty(text.text))
                    {
                        lines.Add(PathOf(go) + ": " + text.text);
                    }
                }
            }
            return lines;
        }
    }
}
