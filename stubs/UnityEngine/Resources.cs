// Stand-in for the Unity engine's Resources, TextAsset, Texture2D and Sprite (UnityEngine), written for this project from its callers.
// The Resources folder is the build's Resources/ folder; prefabs are the ones the host registers in Host.Prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".json", ".txt", ".csv", ".xml", ".bytes" };
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                GameObject prefab;
                Host.Prefabs.TryGetValue(path, out prefab);
                Host.MakeAsset(prefab);
                return prefab;
            }
            string key = type.FullName + ":" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached != null)
            {
                return cached;
            }
            Object loaded = Create(path, type);
            if (loaded != null)
            {
                cache[key] = loaded;
            }
            return loaded;
        }

        static Object Create(string path, Type type)
        {
            string name = Path.GetFileName(path);
            string file = FindFile(path);
            if (type == typeof(TextAsset))
            {
                if (file == null)
                {
                    return null;
                }
                TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = name;
                return asset;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (file == null)
                {
                    return null;
                }
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = name;
                return so;
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                Texture2D tex = new Texture2D(4, 4);
                // A missing file still gives a 4x4 texture here, while Unity's Resources.Load
                // returns null for a path it can't find.
                if (file != null)
                {
                    tex.LoadImage(File.ReadAllBytes(file));
                }
                tex.name = name;
                return tex;
            }
            if (type == typeof(Sprite))
            {
                // The sprite always covers the whole texture with a centered pivot, and it comes
                // back even for a missing file. Unity returns the imported sprite asset, or null
                // if there is none.
                Texture2D tex = (Texture2D)Load(path, typeof(Texture2D));
                Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            if (type == typeof(AudioClip))
            {
                // The clip is empty and is made whether or not a file exists; Unity loads the
                // audio or returns null.
                AudioClip clip = new AudioClip();
                clip.name = name;
                return clip;
            }
            return null;
        }

        static string FindFile(string path)
        {
            string basePath = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            if (File.Exists(basePath))
            {
                return basePath;
            }
            string dir = Path.GetDirectoryName(basePath);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(basePath) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(basePath) && !f.EndsWith(".meta"))
                {
                    return f;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            if (typeof(T) == typeof(GameObject))
            {
                foreach (KeyValuePair<string, GameObject> pair in Host.Prefabs)
                {
                    if (pair.Key.StartsWith(path.TrimEnd('/') + "/"))
                    {
                        found.Add((T)Load(pair.Key, typeof(T)));
                    }
                }
                return found.ToArray();
            }
            string dir = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            if (!Directory.Exists(dir))
            {
                return found.ToArray();
            }
            List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            HashSet<string> seen = new HashSet<string>();
            foreach (string f in files)
            {
                if (f.EndsWith(".meta"))
                {
                    continue;
                }
                bool wanted = typeof(ScriptableObject).IsAssignableFrom(typeof(T)) ? f.EndsWith(".json")
                    : typeof(T) == typeof(TextAsset) ? Array.IndexOf(textExtensions, Path.GetExtension(f)) >= 0
                    : true;
                string relative = Path.GetRelativePath(Root, f).Replace(Path.DirectorySeparatorChar, '/');
                relative = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
                if (wanted && seen.Add(relative))
                {
                    T asset = (T)Load(relative, typeof(T));
                    if (asset != null)
                    {
                        found.Add(asset);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        DXT1 = 10,
        DXT5 = 12
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // No pixels are kept: a loaded image keeps its bytes and the size read from its PNG or JPEG header.
    public class Texture2D : Texture
    {
        public TextureFormat format;
        internal byte[] imageBytes;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            format = TextureFormat.RGBA32;
        }

        /// <summary>
        /// The mipChain argument is ignored, since no pixels are kept.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        // Like Unity, an image that can't be read leaves an 8x8 placeholder and returns false.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !ReadSize(data, out w, out h))
            {
                width = 8;
                height = 8;
                imageBytes = null;
                return false;
            }
            width = w;
            height = h;
            imageBytes = data;
            return true;
        }

        static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte marker = d[i + 1];
                    int length = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            s.name = texture != null ? texture.name : string.Empty;
            return s;
        }
    }
}
