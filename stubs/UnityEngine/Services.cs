// Stand-in for the Unity engine's services (not rebuilt): input set by the host each frame, time,
// screen, application, log, saved preferences, resources, audio and web forms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static KeyCode[] keysUp = new KeyCode[0];

        public static Touch[] touches { get; internal set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime
        {
            get { return Engine.FrameLength * timeScale; }
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, whereas Unity opens it in the system browser.
            Console.WriteLine("[app] open " + url);
        }

        /// <summary>
        /// Builds the scene registered under that name at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept as JSON in the file that PLAYERPREFS_FILE names, by default ~/.cardgame/playerprefs.json.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;
        static JsonSerializerOptions format = new JsonSerializerOptions
        {
            WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cardgame", "playerprefs.json");
            }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, format));
        }

        public static string GetString(string key)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value ?? "";
            // Each set writes the whole file at once, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or a normal quit.
            Save();
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Data.floats[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// Reads Resources/ beside the running program: NAME.txt as a TextAsset, NAME.wav as an AudioClip.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if ((systemTypeInstance == null || systemTypeInstance == typeof(TextAsset)) && File.Exists(file + ".txt"))
            {
                return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
            }
            if ((systemTypeInstance == null || systemTypeInstance == typeof(AudioClip)) && File.Exists(file + ".wav"))
            {
                return new AudioClip { name = path };
            }
            return null;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays nothing: Play prints the clip's name.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip != null)
            {
                Console.WriteLine("[audio] play " + clip.name);
                // isPlaying stays true until Stop even for a clip that does not loop, whereas in
                // Unity it turns false when the clip finishes.
                isPlaying = true;
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class WWWForm
    {
        internal List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(fieldName + "=" + value);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            fields.Add(fieldName + "=" + fileName + " (" + contents.Length + " bytes)");
        }
    }
}
