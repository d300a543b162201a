// Stand-in for the Unity engine's value types, assets, storage and services that the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parent;

        public int childCount => this.children.Count;

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>
        /// Matches only direct children by their exact name; Unity's Find also takes
        /// slash-separated paths to deeper children.
        /// </summary>
        public Transform Find(string name)
        {
            return this.children.FirstOrDefault(c => c.name == name);
        }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Animator : Component
    {
        public string playedState { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.playedState = stateName;
        }
    }

    public class Camera : Component
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Object
    {
        private byte[] data;

        public Texture2D(int width, int height)
        {
        }

        /// <summary>Keeps the bytes; true when they are a PNG or a JPEG.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only the first bytes are checked and nothing is decoded or resized, so a four-byte
            // header passes; Unity decodes the whole image.
            this.data = data;
            return data.Length > 3 && (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' || data[0] == 0xFF && data[1] == 0xD8);
        }
    }

    public class Sprite : Object
    {
        public Rect textureRect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture and pivot are dropped here and only the rect is kept, unlike Unity's
            // Sprite.
            return new Sprite { textureRect = rect };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        /// <summary>The file of that path, any extension, under the Resources folder beside the build.</summary>
        public static Object Load(string path)
        {
            string folder = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            switch (Path.GetExtension(file ?? "").ToLowerInvariant())
            {
                case ".xml":
                case ".txt":
                    return new TextAsset(File.ReadAllText(file));
                case ".png":
                case ".jpg":
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(File.ReadAllBytes(file));
                    return texture;
                default:
                    return null;
            }
        }
    }

    /// <summary>Integers kept in a file under Application.persistentDataPath, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static Dictionary<string, int> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                // Values are read again whenever persistentDataPath points somewhere else, and
                // nothing is written until Save; Unity keeps PlayerPrefs apart from that path and
                // also saves them when the application quits.
                if (file != loadedFrom)
                {
                    loadedFrom = file;
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            Dictionary<string, int> saved = Values;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(loadedFrom, saved.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        /// <summary>
        /// Settable here; in Unity this property is read-only.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityPersistentData");

        public static string openedURL { get; private set; }

        /// <summary>Stands in for the browser and the store: prints the URL and remembers it.</summary>
        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
