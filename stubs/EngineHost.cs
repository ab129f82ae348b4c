// Stand-in for the Unity engine: the host's side of it. Not Unity API: it holds the scene, loads it, runs frames
// (the player loop) and sets the input, screen and device values that Unity would get from the machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static List<GameObject> scene = new List<GameObject>();
        private static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static bool Loaded { get; private set; }
        public static int FrameCount { get; private set; }

        public static List<string> GuiLabels { get { return GUILayout.labels; } }
        public static List<string> GuiButtons { get { return GUILayout.buttons; } }
        public static List<string> OpenedUrls { get { return Application.openedUrls; } }
        public static bool QuitCalled { get { return Application.quitCalled; } }

        public static string DeviceUniqueIdentifier
        {
            set { SystemInfo.deviceUniqueIdentifier = value; }
        }

        /// <summary>Empties the scene and clears time, input and what was recorded.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null)
                    Object.Destroy(go);
            scene.Clear();
            Loaded = false;
            FrameCount = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.touchList = new Touch[0];
            Input.mousePosition = Vector3.zero;
            ClearFrameInput();
            GUILayout.labels.Clear();
            GUILayout.buttons.Clear();
            Application.openedUrls.Clear();
            Application.quitCalled = false;
            Screen.width = 1024;
            Screen.height = 768;
            SystemInfo.deviceUniqueIdentifier = "0123456789abcdef";
            RenderSettings.fog = false;
            Shader.ResetGlobals();
            // Seeded with 0, so every run draws the same numbers; Unity seeds Random differently
            // at each start.
            Random.InitState(0);
        }

        /// <summary>Loads the scene built so far: Awake on every component of every active object, in creation order.</summary>
        public static void LoadScene()
        {
            Loaded = true;
            foreach (GameObject go in scene.ToArray())
                if (Object.Alive(go) && go.activeInHierarchy)
                    foreach (Component c in go.Components.ToArray())
                        c.RunAwake();
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            FrameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour mb in Running<MonoBehaviour>())
                if (mb.awoken && !mb.started && mb.Runs)
                {
                    mb.started = true;
                    if (FindMethod(mb.GetType(), "Start", 0) != null && Call(mb, "Start", null) is IEnumerator routine)
                        mb.StartCoroutine(routine);
                }
            // No FixedUpdate or LateUpdate is sent here; Unity's loop runs those around Update.
            foreach (MonoBehaviour mb in Running<MonoBehaviour>())
                if (mb.started && mb.Runs)
                    Invoke(mb, "Update", null, false);
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.Components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (Object.Alive(go) && go.activeInHierarchy)
                            mb.ResumeCoroutines();
                        else
                            mb.StopAllCoroutines();
                    }
            foreach (Component c in Running<Component>())
                if (c.Runs)
                    c.EngineTick(deltaTime);
            foreach (Camera cam in Camera.allCameras)
            {
                Send(cam.gameObject, "OnPreRender");
                Send(cam.gameObject, "OnPostRender");
            }
            GUILayout.labels.Clear();
            GUILayout.buttons.Clear();
            // OnGUI runs once a frame here; Unity calls it several times a frame, once per GUI
            // event such as layout and repaint.
            foreach (MonoBehaviour mb in Running<MonoBehaviour>())
                if (mb.Runs)
                    Invoke(mb, "OnGUI", null, false);
            ClearFrameInput();
        }

        public static void RunFrames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++)
                Step(deltaTime);
        }

        /// <summary>Runs frames until the condition holds; false when it still does not after maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 20000, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return true;
                Step(deltaTime);
            }
            return condition();
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touchList = touches;
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void MouseButtonDown(int button)
        {
            Input.buttonsDown.Add(button);
        }

        public static void MouseButtonUp(int button)
        {
            Input.buttonsUp.Add(button);
        }

        public static void KeyDown(string key)
        {
            Input.keysDown.Add(key);
        }

        /// <summary>The mouse goes down on the object: OnMouseDown on its scripts.</summary>
        public static void MouseDown(GameObject go)
        {
            // Sent straight to the object's scripts with no collider test; Unity finds the object
            // under the mouse by its collider.
            Send(go, "OnMouseDown");
        }

        public static void MouseUp(GameObject go)
        {
            Send(go, "OnMouseUp");
        }

        /// <summary>The next OnGUI pass reports the button with this text as clicked.</summary>
        public static void PressGuiButton(string text)
        {
            GUILayout.pressed.Add(text);
        }

        private static void ClearFrameInput()
        {
            Input.buttonsDown.Clear();
            Input.buttonsUp.Clear();
            Input.keysDown.Clear();
            GUILayout.pressed.Clear();
        }

        private static void Send(GameObject go, string message)
        {
            foreach (Component c in go.Components.ToArray())
                if (c is MonoBehaviour mb && mb.Runs)
                    Invoke(mb, message, null, false);
        }

        private static List<T> Running<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in scene.ToArray())
                if (Object.Alive(go) && go.activeInHierarchy)
                    foreach (Component c in go.Components)
                        if (c is T t)
                            found.Add(t);
            return found;
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            scene.Remove(go);
        }

        internal static List<Object> FindAll(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in scene)
            {
                if (!Object.Alive(go) || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.Components)
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
            }
            return found;
        }

        private static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            if (methods.TryGetValue((type, name, paramCount), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length == paramCount)
                    {
                        found = m;
                        break;
                    }
            methods[(type, name, paramCount)] = found;
            return found;
        }

        /// <summary>Calls a message method found by name (with the value when it takes one); true when there was one.</summary>
        internal static bool Invoke(MonoBehaviour mb, string name, object value, bool allowArgument)
        {
            MethodInfo m = allowArgument ? FindMethod(mb.GetType(), name, 1) : null;
            if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                Run(m, mb, new[] { value });
            else if ((m = FindMethod(mb.GetType(), name, 0)) != null)
                Run(m, mb, null);
            else
                return false;
            return true;
        }

        internal static object Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = value != null ? FindMethod(mb.GetType(), name, 1) : FindMethod(mb.GetType(), name, 0);
            if (m == null)
                throw new MissingMethodException(mb.GetType().Name, name);
            return Run(m, mb, value != null ? new[] { value } : null);
        }

        private static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // A script's exception leaves the frame with its own stack trace; Unity logs it
                // and goes on with the rest of the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
