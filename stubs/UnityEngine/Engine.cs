// Stand-in for the Unity engine: time, input, application, storage, resources and the components that
// only hold their fields. No renderer and no sound device: what would be drawn or played is kept or printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => fixedDeltaTime;
        public static float time => Host.frame * fixedDeltaTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Input
    {
        /// <summary>The value the host holds for the axis, 0 when none.</summary>
        public static float GetAxis(string axisName) => Host.Axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; }
        public static bool isWebPlayer { get; set; }

        /// <summary>Prints the call as the page would receive it.</summary>
        public static void ExternalCall(string functionName, params object[] args) =>
            Console.WriteLine(functionName + "(" + string.Join(", ", args.Select(a => JsonSerializer.Serialize(a))) + ")");

        public static void LoadLevel(string name) => Host.nextScene = name;
    }

    /// <summary>Kept in a file in persistentDataPath, as a browser keeps them from one start to the next.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, string> All => prefs ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        private static void Set(string key, object value)
        {
            All[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            File.WriteAllLines(FilePath, All.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => All.ContainsKey(key);
        public static int GetInt(string key) => int.Parse(All.GetValueOrDefault(key, "0"));
        public static string GetString(string key) => All.GetValueOrDefault(key, "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            All.Clear();
            File.Delete(FilePath);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>The text of Resources/path.txt beside the game's assembly, null when there is none.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        /// <summary>Prints the clip's name and the point.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) =>
            Console.WriteLine("PlayClipAtPoint " + clip + " " + position);
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class ParticleSystem : Component
    {
        public float startSpeed, startLifetime;
    }

    public class RectTransform : Component
    {
        public Vector2 offsetMin, offsetMax, anchorMin, anchorMax;
    }
}
