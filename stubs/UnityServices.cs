// Stand-in for Unity's services (UnityEngine): time, input, screen, application, saved settings,
// logging, resources, and the plain components for sound, animation, rendering and the camera.
// The host sets the time, input and network state each frame; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape,
        Pause,
        Home,
        JoystickButton0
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
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Axes, buttons, keys and touches as the host sets them for the coming frame. Buttons and keys
    /// share one set of names: held, pressed this frame, released this frame.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        public static readonly HashSet<string> s_Held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static readonly HashSet<string> s_Down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static readonly HashSet<string> s_Up = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static readonly List<Touch> s_Touches = new List<Touch>();

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetButton(string buttonName) { return s_Held.Contains(buttonName); }

        public static bool GetButtonDown(string buttonName) { return s_Down.Contains(buttonName); }

        public static bool GetButtonUp(string buttonName) { return s_Up.Contains(buttonName); }

        public static bool GetKeyDown(string name) { return s_Down.Contains(name); }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key.ToString()); }

        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key.ToString()); }

        public static int touchCount { get { return s_Touches.Count; } }

        public static Touch[] touches { get { return s_Touches.ToArray(); } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and writable in this stub; Unity's Screen.width and height are read-only and
        /// report the real screen.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// Settable by the host and reachable at start, unlike Unity, where internetReachability is
        /// read-only and reflects the device.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int loadedLevel { get { return Array.IndexOf(Engine.s_Levels, Engine.s_LoadedLevel); } }

        // The scene changes at the end of the frame.
        public static void LoadLevel(int index) { Engine.s_PendingLevel = Engine.s_Levels[index]; }

        public static void LoadLevel(string name) { Engine.s_PendingLevel = name; }

        /// <summary>
        /// Only raises the flag that the host's loop checks, whereas Unity's Quit shuts the player
        /// down.
        /// </summary>
        public static void Quit() { Engine.s_Quit = true; }
    }

    /// <summary>
    /// Saved settings, kept as "key value" lines in one file so that they outlive the program. The
    /// file's path is a setting: PLAYERPREFS_FILE, else playerprefs.txt beside the program.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string s_FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        static string s_LoadedPath;
        static Dictionary<string, string> s_Values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_LoadedPath != s_FilePath)
                {
                    s_LoadedPath = s_FilePath;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(s_FilePath))
                    {
                        foreach (string line in File.ReadAllLines(s_FilePath))
                        {
                            int space = line.LastIndexOf(' ');
                            s_Values[line.Substring(0, space)] = line.Substring(space + 1);
                        }
                    }
                }
                return s_Values;
            }
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(pair.Key + " " + pair.Value);
            }
            File.WriteAllLines(s_FilePath, lines);
        }
    }

    public static class Debug
    {
        public static TextWriter s_Log = Console.Error;

        public static void Log(object message) { s_Log.WriteLine(message); }

        public static void LogWarning(object message) { s_Log.WriteLine("Warning: " + message); }

        public static void LogError(object message) { s_Log.WriteLine("Error: " + message); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // A text resource is Resources/NAME.txt beside the program; null when it is absent.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public float time;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false once a clip that
        /// isn't looping ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Animation : Component
    {
        /// <summary>
        /// Does nothing, while Unity's Animation.Play plays the default clip.
        /// </summary>
        public void Play() { }
    }

    public class Material
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        /// <summary>
        /// Only stored. Unlike Unity, setting "_Color" here doesn't change what Material.color
        /// returns.
        /// </summary>
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };

        // A clone gets materials of its own, as Unity's renderer does once they are changed.
        internal override Component CloneTo(GameObject owner)
        {
            Renderer copy = (Renderer)base.CloneTo(owner);
            copy.materials = new Material[materials.Length];
            for (int i = 0; i < materials.Length; i++)
            {
                copy.materials[i] = new Material { color = materials[i].color };
            }
            return copy;
        }
    }

    public class Camera : Component
    {
    }

    public class Sprite : Object
    {
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
