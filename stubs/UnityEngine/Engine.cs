// Stand-in for the Unity engine (UnityEngine): values, screen, time, input, application, log,
// PlayerPrefs and Resources, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    /// <summary>The device's screen in pixels; the host sets its size.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>The host sets the length of each frame.</summary>
    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 30f;
    }

    public enum KeyCode { Escape }

    /// <summary>What the finger and keys did this frame; the host sets it before each frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool mouseButtonDown;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get; private set; }
        public static event Action quitting;

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Console.WriteLine("[scene] load " + name);
        }

        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            quitting?.Invoke();
        }

        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }

    /// <summary>Kept in a JSON file, so values outlive a run: the file named by the environment
    /// variable PLAYERPREFS, or one in the user's local data folder.</summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-playerprefs.json");

        static Dictionary<string, string> Read()
        {
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            var all = Read();
            all[key] = value;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonSerializer.Serialize(all));
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public enum TextureFormat { RGBA4444 }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; set; } = TextureFormat.RGBA4444;
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; } = new Texture2D();
    }

    public class TextAsset : Object
    {
        public string text { get; set; } = "";
    }

    /// <summary>Assets under a folder (the environment variable UNITY_RESOURCES, else "Resources"
    /// in the working folder), found by path without extension; the extension gives the type.
    /// Missing art is a blank placeholder named by its path when its type is asked for.</summary>
    public static class Resources
    {
        public static string folder = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? "Resources";

        public static Object Load(string path)
        {
            string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                switch (Path.GetExtension(file))
                {
                    case ".mat": return new Material { name = path };
                    case ".json":
                    case ".txt": return new TextAsset { name = path, text = File.ReadAllText(file) };
                    case ".ogg":
                    case ".wav": return new AudioClip { name = path };
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object, new()
        {
            return Load(path) as T ?? new T { name = path };
        }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; it only knows which clip it holds and whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
