// Stand-in for the Unity engine: assets (text, textures, sprites, materials, sounds, asset bundles)
// and Resources, which reads files under the folders the host names. No rendering: a texture
// knows its size, a sound its length.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes { get { return _bytes; } }
        public string text { get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        /// <summary>Takes the size of the PNG image in the data; other data is refused.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage decodes the pixels of PNG and JPG data; this one only reads the
            // width and height from the PNG header (bytes 16 to 23). It returns false for JPG or
            // anything else and leaves the size unchanged.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The pivot and pixelsPerUnit arguments are ignored, while Unity's sprite keeps them.
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class AnimationCurve
    {
    }

    /// <summary>A sound: its length comes from the WAV header of the file it was loaded from.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal static AudioClip FromBytes(string name, byte[] data)
        {
            float length = 0;
            // Only a WAV file gives a length; OGG and MP3 clips, which Unity measures too, get
            // length 0, so an AudioSource playing one is no longer playing after Play returns.
            if (data.Length >= 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF")
            {
                int byteRate = BitConverter.ToInt32(data, 28);
                for (int i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
                {
                    if (Encoding.ASCII.GetString(data, i, 4) == "data" && byteRate > 0)
                    {
                        length = BitConverter.ToInt32(data, i + 4) / (float)byteRate;
                        break;
                    }
                }
            }
            return new AudioClip { name = name, length = length };
        }
    }

    /// <summary>Plays nothing aloud: Play logs "Sound: clip" and the source plays for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        private double _endsAt = -1;

        public AudioClip clip { get; set; }

        public bool isPlaying
        {
            get { return clip != null && _endsAt >= 0 && EngineHost.Now < _endsAt; }
        }

        public void Play()
        {
            if (clip == null) return;
            _endsAt = EngineHost.Now + clip.length;
            EngineHost.Write("Sound: " + clip.name);
        }

        public void Stop()
        {
            _endsAt = -1;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        /// <summary>
        /// The asset the host registered at that path, else the first file in the resource
        /// folders whose path without its last extension is the one asked; null when none is.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object registered;
            if (EngineHost.RegisteredResources.TryGetValue(path, out registered)) return registered as T;
            foreach (var folder in EngineHost.ResourceFolders)
            {
                var full = Path.Combine(folder, path);
                var dir = Path.GetDirectoryName(full);
                if (!Directory.Exists(dir)) continue;
                var file = Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.ChangeExtension(f, null), full, StringComparison.OrdinalIgnoreCase));
                if (file != null) return AssetFromBytes(typeof(T), Path.GetFileName(path), Path.GetExtension(file), File.ReadAllBytes(file)) as T;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            foreach (var folder in EngineHost.ResourceFolders)
            {
                var dir = Path.Combine(folder, path);
                if (!Directory.Exists(dir)) continue;
                foreach (var file in Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")))
                {
                    var asset = AssetFromBytes(typeof(T), Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file)) as T;
                    if (asset != null) found.Add(asset);
                }
            }
            var single = Load<T>(path);
            if (found.Count == 0 && single != null) found.Add(single);
            return found.ToArray();
        }

        /// <summary>
        /// Empty here, whereas Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// Frees nothing and gives back an operation that is already finished.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        /// <summary>Makes the asset a file holds: the type asked for, else one chosen by extension.</summary>
        internal static Object AssetFromBytes(Type type, string name, string extension, byte[] data)
        {
            extension = extension.ToLowerInvariant();
            bool image = extension == ".png" || extension == ".jpg";
            bool sound = extension == ".wav" || extension == ".ogg" || extension == ".mp3";
            Object asset;
            if (type == typeof(TextAsset) || (type == typeof(Object) && !image && !sound)) asset = new TextAsset(data);
            else if (typeof(Texture).IsAssignableFrom(type) || (type == typeof(Object) && image)) asset = LoadTexture(data);
            else if (type == typeof(Sprite))
            {
                var texture = LoadTexture(data);
                texture.name = name;
                asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
            }
            else if (type == typeof(AudioClip) || (type == typeof(Object) && sound)) asset = AudioClip.FromBytes(name, data);
            else if (type == typeof(Material)) asset = new Material();
            else return null;
            asset.name = name;
            return asset;
        }

        private static Texture2D LoadTexture(byte[] data)
        {
            var texture = new Texture2D(2, 2);
            texture.LoadImage(data);
            return texture;
        }
    }

    /// <summary>
    /// An asset bundle stand-in: a zip archive whose entries are the assets, named by their
    /// lower-case paths (e.g. "assets/graphics/menu/background.png").
    /// </summary>
    public class AssetBundle : Object
    {
        private ZipArchive _archive;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { _archive = ZipFile.OpenRead(path), name = Path.GetFileName(path) };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // Loads at once and hands back a request that already holds the bundle, whereas Unity
            // loads in the background.
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public string[] GetAllAssetNames()
        {
            return _archive.Entries.Where(e => e.Length > 0).Select(e => e.FullName.ToLowerInvariant()).ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAssetWithSubAssets<T>(name).FirstOrDefault();
        }

        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
        {
            var entry = _archive.Entries.FirstOrDefault(e => string.Equals(e.FullName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(e.FullName), name, StringComparison.OrdinalIgnoreCase));
            if (entry == null) return new T[0];
            using (var stream = entry.Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                var asset = Resources.AssetFromBytes(typeof(T), Path.GetFileNameWithoutExtension(entry.FullName), Path.GetExtension(entry.FullName), memory.ToArray()) as T;
                // At most one asset is returned: sub-assets, such as the sprites sliced from a
                // texture that Unity's call also returns, are not made.
                return asset == null ? new T[0] : new[] { asset };
            }
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The unloadAllLoadedObjects flag is ignored: assets already loaded stay usable,
            // whereas Unity destroys them when it is true.
            _archive.Dispose();
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
        }

        public AssetBundle assetBundle { get; private set; }
    }
}
