// Stand-in for Unity's assets, saved data, platform and logging: resources read from the Resources
// folder beside the program, PlayerPrefs kept in a file, an Android phone with no sound card.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class TextAsset : Object {
        public string text;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class Resources {
        static readonly Dictionary<Type, string> extensions = new Dictionary<Type, string> {
            [typeof(GameObject)] = ".prefab", [typeof(TextAsset)] = ".txt", [typeof(Sprite)] = ".png", [typeof(AudioClip)] = ".wav",
        };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // Reads Resources/<path> beside the program once; null where there is no such file.
        public static T Load<T>(string path) where T : Object {
            // Any type besides these four throws KeyNotFoundException here, unlike Unity's
            // Resources.Load, which loads any asset type.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extensions[typeof(T)]);
            if (!loaded.TryGetValue(file, out Object asset)) {
                // A sprite or audio clip found here is an empty object that carries only its name,
                // unlike Unity, which loads the image or sound data.
                loaded[file] = asset = !File.Exists(file) ? null
                    : typeof(T) == typeof(GameObject) ? ReadPrefab(file, Path.GetFileName(path))
                    : typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) }
                    : (Object)Activator.CreateInstance(typeof(T));
                if (asset is not null) asset.name = Path.GetFileName(path);
            }
            return asset as T;
        }

        // One object a line: its path under the root ("." for the root, a leading "-" starts it
        // inactive), then the names of its components; "#" starts a comment.
        static GameObject ReadPrefab(string file, string name) {
            GameObject root = null;
            foreach (string line in File.ReadAllLines(file)) {
                string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                string path = words[0].TrimStart('-');
                int slash = path.LastIndexOf('/');
                GameObject go = new GameObject(path.Substring(slash + 1)) { inScene = false };
                go.SetActive(!words[0].StartsWith("-"));
                if (root is null) root = go;
                else go.transform.SetParentRaw(slash < 0 ? root.transform : root.transform.Find(path.Substring(0, slash)));
                foreach (string type in words.Skip(1)) go.Attach((Component)Activator.CreateInstance(ComponentType(type)));
            }
            return root;
        }

        static Type ComponentType(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name) ?? a.GetType("UnityEngine.UI." + name))
            .First(t => t != null);
    }

    public static class PlayerPrefs {
        static Dictionary<string, string> data;

        static readonly string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Data => data ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        /// <summary>
        /// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetString(string key, string value) {
            Data[key] = value;
            Save();
        }

        public static void DeleteAll() {
            Data.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(file, Data.Select(p => p.Key + "\t" + p.Value));
    }

    public enum RuntimePlatform { Android }

    public static class Application {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "SaveData")).FullName;

        // No browser here: prints the address.
        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
    }

    public static class Screen {
        /// <summary>
        /// A fixed 1080 by 1920 here, unlike Unity, which reports the running device's screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
    }

    // No clip data: prints what would play.
    public class Animation : Behaviour {
        public void Play() => Console.WriteLine("[Animation] " + name);

        public void Play(string clip) => Console.WriteLine("[Animation] " + name + " " + clip);
    }

    // No sound card: prints the clip.
    public class AudioSource : Behaviour {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("[Sound] " + clip);
    }
}
