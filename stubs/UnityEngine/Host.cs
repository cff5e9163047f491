// Stand-ins for what the engine's host gives the game: Debug, Time, Application, Screen and
// touch Input. The Player sets the frame time, the data folder and the touches of each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            System.Console.Error.WriteLine("warning: " + message);
        }
    }

    public static class Time
    {
        public static float timeScale = 1.0f;
        public static float unscaledDeltaTime;

        public static float deltaTime
        {
            get { return unscaledDeltaTime * timeScale; }
        }
    }

    public static class Application
    {
        public static string persistentDataPath = ".";

        public static string unityVersion
        {
            get { return "stand-in"; }
        }
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 1136;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        /// <summary>
        /// In screen pixels, y up.
        /// </summary>
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>
        /// This frame's touches, set by the Player.
        /// </summary>
        public static List<Touch> s_lTouches = new List<Touch>();

        public static int touchCount
        {
            get { return s_lTouches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return s_lTouches[index];
        }
    }
}
