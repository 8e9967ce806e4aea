// Plain stand-in for the Unity engine (no renderer, no window): the host's entry. The host
// registers its scenes, feeds the input and runs the frame loop one frame at a time; the controls
// drawn in a frame and the scene's objects are there for its text view of the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        public sealed class Control
        {
            public readonly string Kind;
            public readonly Rect Rect;
            public string Text;
            public readonly bool Enabled;
            public readonly float Alpha;
            public readonly bool On;

            public Control(string kind, Rect rect, string text, bool enabled, float alpha, bool on)
            {
                Kind = kind; Rect = rect; Text = text; Enabled = enabled; Alpha = alpha; On = on;
            }
        }

        private sealed class Invoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Next, Rate;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Invoke> s_Invokes = new List<Invoke>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        internal static string s_PendingLevel;
        private static GameObject s_LastHit, s_MouseDown;
        private static int s_Frame;

        public static string ResourcesFolder { get; set; }
        public static bool QuitRequested { get; internal set; }
        public static TextWriter Output { get { return Console.Out; } }
        public static IList<Control> Controls { get; private set; } = new List<Control>();
        public static IEnumerable<GameObject> SceneObjects { get { return Objects.ToArray(); } }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        public static void SetMousePosition(float x, float y) { Input.s_Position = new Vector3(x, y, 0f); }
        public static void SetMouseButton(int button, bool down) { Input.s_Buttons[button] = down; }
        public static void SetKey(KeyCode key, bool down) { if (down) Input.s_Keys.Add(key); else Input.s_Keys.Remove(key); }
        public static void Type(string text) { Input.s_Typed += text; }
        public static void Scroll(float delta) { Input.s_Scroll += delta; }

        public static void Frame()
        {
            s_Frame++;
            // Time advances a fixed 0.02 seconds each frame whatever the real clock does, unlike
            // Unity, where time follows the real length of each frame.
            Time.time = (float)(s_Frame * (double)FrameTime);
            Time.deltaTime = FrameTime;

            RunPendingStarts();
            SendMouseEvents();
            RunPendingStarts();
            // Only Update runs in this pass, with no FixedUpdate or LateUpdate. Running checks no
            // behaviour's enabled flag, while Unity skips disabled behaviours.
            foreach (MonoBehaviour b in Running()) Call(b, "Update");
            StepCoroutines(false);
            RunInvokes();

            GUI.s_Controls = new List<Control>();
            foreach (MonoBehaviour b in Running())
            {
                if (FindMethod(b.GetType(), "OnGUI") == null) continue;
                GUI.BeginOnGUI();
                // OnGUI is called once per frame here, whereas Unity calls it for layout, for
                // repaint and for each input event.
                Call(b, "OnGUI");
            }
            if (Input.GetMouseButtonDown(0) && !GUI.s_FocusClaimed) GUI.s_Focus = null;
            GUI.s_FocusClaimed = false;
            Controls = GUI.s_Controls;

            StepCoroutines(true);
            DestroyPending();
            if (s_PendingLevel != null) LoadPendingLevel();
            Input.EndFrame();
        }

        // ---- objects ----

        internal static void Awaken(MonoBehaviour behaviour)
        {
            s_PendingStart.Add(behaviour);
            // Awake runs at once here, even on an inactive object; Unity waits until the object is
            // first active.
            Call(behaviour, "Awake");
        }

        internal static GameObject CloneIntoScene(GameObject original)
        {
            GameObject clone = Clone(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = original.transform.position;
            clone.transform.rotation = original.transform.rotation;
            foreach (GameObject go in Hierarchy(clone))
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) Awaken((MonoBehaviour)c);
            return clone;
        }

        private static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name, true);
            clone.components.Clear();
            foreach (Component c in original.components) clone.components.Add(c.CloneFor(clone));
            clone.SetActive(original.activeSelf);
            if (parent != null)
            {
                clone.transform.parent = parent;
                clone.transform.localPosition = original.transform.localPosition;
                clone.transform.localRotation = original.transform.localRotation;
                clone.transform.localScale = original.transform.localScale;
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, clone.transform);
            return clone;
        }

        private static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            for (int i = 0; i < all.Count; i++)
                foreach (Transform child in all[i].transform.children) all.Add(child.gameObject);
            return all;
        }

        internal static void ScheduleDestroy(Object obj) { s_PendingDestroy.Add(obj); }

        private static void DestroyPending()
        {
            if (s_PendingDestroy.Count == 0) return;
            Object[] pending = s_PendingDestroy.ToArray();
            s_PendingDestroy.Clear();
            foreach (Object obj in pending)
            {
                GameObject go = obj as GameObject;
                Component component = obj as Component;
                if (go != null)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    foreach (GameObject part in Hierarchy(go))
                    {
                        // No OnDisable or OnDestroy message is sent to the destroyed behaviours,
                        // unlike Unity.
                        part.m_Destroyed = true;
                        foreach (Component c in part.components) c.m_Destroyed = true;
                    }
                }
                else if (component != null && !(component is Transform))
                {
                    component.m_Destroyed = true;
                    component.gameObject.components.Remove(component);
                }
                else obj.m_Destroyed = true;
            }
            Objects.RemoveAll(o => o.m_Destroyed);
        }

        private static void LoadPendingLevel()
        {
            string level = s_PendingLevel;
            s_PendingLevel = null;
            foreach (GameObject go in Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.components) c.m_Destroyed = true;
            }
            Objects.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_LastHit = s_MouseDown = null;
            GUI.s_Focus = null;
            Action build;
            if (!s_Scenes.TryGetValue(level, out build))
                throw new ArgumentException("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
            build();
        }

        // started behaviours of active objects, in the order they were made
        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && b.m_Started) running.Add(b);
                    }
            return running;
        }

        private static void RunPendingStarts()
        {
            foreach (MonoBehaviour b in s_PendingStart.ToArray())
            {
                if (b.m_Destroyed) { s_PendingStart.Remove(b); continue; }
                if (!b.gameObject.activeInHierarchy) continue;
                s_PendingStart.Remove(b);
                b.m_Started = true;
                Call(b, "Start");
            }
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo method;
            if (s_Methods.TryGetValue(key, out method)) return method;
            for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { method = m; break; }
            s_Methods[key] = method;
            return method;
        }

        private static bool Call(MonoBehaviour target, string name, object argument = null, bool hasArgument = false)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null) return false;
            object[] arguments = method.GetParameters().Length == 1 ? new[] { hasArgument ? argument : null } : new object[0];
            try
            {
                object result = method.Invoke(target, arguments);
                if (result is IEnumerator) StartCoroutine(target, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Report(target.GetType().Name + "." + name, e.InnerException);
            }
            return true;
        }

        private static void Report(string where, Exception e)
        {
            Output.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
            string trace = e.StackTrace ?? string.Empty;
            int end = trace.IndexOf('\n');
            Output.WriteLine("  " + (end < 0 ? trace : trace.Substring(0, end)).Trim());
        }

        internal static void SendMessage(GameObject go, string name, object argument, bool hasArgument, bool requireReceiver)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed) received |= Call((MonoBehaviour)c, name, argument, hasArgument);
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Unity's rules for the collider under the mouse (left button)
        private static void SendMouseEvents()
        {
            Camera[] cameras = Camera.allCameras;
            GameObject hit = null;
            RaycastHit info;
            if (cameras.Length > 0 && Physics.Raycast(cameras[0].ScreenPointToRay(Input.mousePosition), out info))
                hit = info.collider.gameObject;

            if (Input.GetMouseButtonDown(0))
            {
                if (hit != null)
                {
                    s_MouseDown = hit;
                    SendMessage(hit, "OnMouseDown", null, false, false);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (s_MouseDown != null)
                {
                    GameObject down = s_MouseDown;
                    s_MouseDown = null;
                    SendMessage(down, "OnMouseUp", null, false, false);
                    if (hit == down) SendMessage(down, "OnMouseUpAsButton", null, false, false);
                }
            }
            else if (Input.GetMouseButton(0) && s_MouseDown != null)
            {
                SendMessage(s_MouseDown, "OnMouseDrag", null, false, false);
            }

            if (hit == s_LastHit)
            {
                if (hit != null) SendMessage(hit, "OnMouseOver", null, false, false);
            }
            else
            {
                if (s_LastHit != null) SendMessage(s_LastHit, "OnMouseExit", null, false, false);
                if (hit != null)
                {
                    SendMessage(hit, "OnMouseEnter", null, false, false);
                    SendMessage(hit, "OnMouseOver", null, false, false);
                }
            }
            s_LastHit = hit;
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine c)
        {
            c.lastStepFrame = s_Frame;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Report(c.owner.GetType().Name + " coroutine", e);
                return;
            }
            c.waitingFor = c.routine.Current;
            WaitForSeconds wait = c.waitingFor as WaitForSeconds;
            if (wait != null) c.resumeTime = Time.time + wait.m_Seconds;
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                // Coroutines keep stepping on an inactive object here; Unity stops them when their
                // object is deactivated.
                if (c.done || c.owner.m_Destroyed) continue;
                bool atEnd = c.waitingFor is WaitForEndOfFrame;
                if (atEnd != endOfFrame) continue;
                if (!endOfFrame && c.lastStepFrame == s_Frame) continue;
                // Only WaitForSeconds and WaitForEndOfFrame make a coroutine wait. Any other
                // yielded value, including another Coroutine, resumes it next frame, whereas Unity
                // waits for a yielded coroutine to finish.
                if (c.waitingFor is WaitForSeconds && Time.time < c.resumeTime) continue;
                Step(c);
            }
            s_Coroutines.RemoveAll(c => c.done || c.owner.m_Destroyed);
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new Invoke { Owner = owner, Method = method, Next = Time.time + time, Rate = rate });
        }

        private static void RunInvokes()
        {
            s_Invokes.RemoveAll(i => i.Owner.m_Destroyed);
            foreach (Invoke i in s_Invokes.ToArray())
            {
                if (Time.time < i.Next || !i.Owner.gameObject.activeInHierarchy) continue;
                i.Next += i.Rate;
                Call(i.Owner, i.Method);
            }
        }
    }
}
