// Stand-in for the Unity engine: Time, Input, Screen, Application, SystemInfo, RenderSettings and GUILayout, all set by the host (EngineHost).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        internal static HashSet<int> buttonsDown = new HashSet<int>();
        internal static HashSet<int> buttonsUp = new HashSet<int>();
        internal static HashSet<string> keysDown = new HashSet<string>();

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])touchList.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp.Contains(button);
        }

        public static bool GetKeyDown(string name)
        {
            return keysDown.Contains(name);
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
    }

    public static class Application
    {
        internal static List<string> openedUrls = new List<string>();
        internal static bool quitCalled;

        /// <summary>
        /// Fixed at false, just as isPlaying below is fixed at true; Unity reports the actual
        /// editor and play state.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// Only records the URL, where Unity opens it; Quit below likewise only sets a flag.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
        }

        public static void Quit()
        {
            quitCalled = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; internal set; } = "0123456789abcdef";
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public static class GUILayout
    {
        internal static List<string> labels = new List<string>();
        internal static List<string> buttons = new List<string>();
        internal static HashSet<string> pressed = new HashSet<string>();

        public static void Label(string text)
        {
            labels.Add(text);
        }

        /// <summary>
        /// Returns true once for each text the host put in pressed; Unity returns true when the
        /// user clicks the button.
        /// </summary>
        public static bool Button(string text)
        {
            buttons.Add(text);
            return pressed.Remove(text);
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }
    }
}
