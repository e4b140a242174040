// Stand-in for Unity's engine services (log, time, input, paths, JSON, scenes), written from this project's calls.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        /// <summary>A fixed step: the player runs 50 frames a second.</summary>
        public static float deltaTime => Player.step;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Player.mousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && Player.tapped;
    }

    public static class Application
    {
        public static string dataPath => Directory.GetCurrentDirectory() + "/Assets";
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is swapped at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;
    }
}

namespace Unity.VisualScripting
{
    public static class ObjectExtensions
    {
        public static string ToSafeString(this object value) => value == null ? "null" : value.ToString();
    }
}
