// Stand-in for Unity: Debug, Application and the platform. The game runs as on an Android device.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void Quit() { Engine.HasQuit = true; }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Engine.Errors.Add(Convert.ToString(message));
            Console.Error.WriteLine("Error: " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
