// Stand-in for UnityEngine.Resources: loads assets from <Application.dataPath>/Resources by path without extension
// (case-insensitive, as on a device). <path>.prefab.json is a prefab (PrefabLoader builds a template GameObject);
// text files (.txt .json .bytes .csv .xml ...) are TextAssets; sound files (.wav .mp3 .ogg ...) blank AudioClips;
// pictures (.png .jpg ...) blank Texture2D (or Sprite when a Sprite is asked for); .mat a blank Material.
// A file of another extension becomes the placeholder of the type asked for (TextAsset if none).
// A missing resource gives null. The same path gives the same object until it is destroyed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private const string PrefabExtension = ".prefab.json";
        private static readonly string[] sTextExtensions = { ".txt", ".json", ".bytes", ".csv", ".tsv", ".xml", ".htm", ".html", ".yaml", ".fnt", ".md" };
        private static readonly string[] sAudioExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff", ".mod", ".it", ".s3m", ".xm" };
        private static readonly string[] sPictureExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".tif", ".tiff", ".exr" };

        private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        internal static string Root { get { return Path.Combine(Application.dataPath ?? string.Empty, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir;
            string baseName;
            SplitPath(path, out dir, out baseName);
            string folder = ResolveFolder(dir);
            if (folder == null) return null;
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!string.Equals(AssetName(file), baseName, StringComparison.OrdinalIgnoreCase)) continue;
                Object asset = LoadFile(file, systemTypeInstance);
                if (asset != null) return asset;
            }
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        // Every asset of the type in the folder and its subfolders, or the asset itself when path names one.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            string folder = ResolveFolder(path);
            if (folder != null)
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    Object asset = LoadFile(file, systemTypeInstance);
                    if (asset != null) result.Add(asset);
                }
            }
            else
            {
                Object asset = Load(path, systemTypeInstance);
                if (asset != null) result.Add(asset);
            }
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        // Forgets every loaded asset (the next Load reads the files again).
        internal static void ClearCache() { sCache.Clear(); }

        private static void SplitPath(string path, out string dir, out string baseName)
        {
            path = (path ?? string.Empty).Replace('\\', '/').Trim('/');
            int slash = path.LastIndexOf('/');
            dir = slash < 0 ? string.Empty : path.Substring(0, slash);
            baseName = slash < 0 ? path : path.Substring(slash + 1);
        }

        // The real folder for a Resources-relative folder path, each part matched ignoring case; null if absent.
        private static string ResolveFolder(string dir)
        {
            string folder = Root;
            if (!Directory.Exists(folder)) return null;
            foreach (string part in (dir ?? string.Empty).Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Directory.GetDirectories(folder)
                    .FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (next == null) return null;
                folder = next;
            }
            return folder;
        }

        private static string AssetName(string file)
        {
            string fileName = Path.GetFileName(file);
            if (fileName.EndsWith(PrefabExtension, StringComparison.OrdinalIgnoreCase))
                return fileName.Substring(0, fileName.Length - PrefabExtension.Length);
            return Path.GetFileNameWithoutExtension(fileName);
        }

        // The asset a file gives for the type asked for, or null if the file gives no asset of that type.
        private static Object LoadFile(string file, Type type)
        {
            if (type == null) type = typeof(Object);
            if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type assetType;
            bool prefab = file.EndsWith(PrefabExtension, StringComparison.OrdinalIgnoreCase);
            if (prefab) assetType = typeof(GameObject);
            else if (sTextExtensions.Contains(ext)) assetType = typeof(TextAsset);
            else if (sAudioExtensions.Contains(ext)) assetType = typeof(AudioClip);
            else if (sPictureExtensions.Contains(ext)) assetType = type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D);
            else if (ext == ".mat") assetType = typeof(Material);
            else if (type == typeof(Texture)) assetType = typeof(Texture2D);
            else if (type == typeof(AudioClip) || type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Material))
                assetType = type;
            else assetType = typeof(TextAsset);

            // Asking a prefab for a component type gives that component of its root, as in Unity.
            bool component = prefab && typeof(Component).IsAssignableFrom(type);
            if (!component && !type.IsAssignableFrom(assetType)) return null;

            string key = file + "|" + assetType.Name;
            Object asset;
            if (!sCache.TryGetValue(key, out asset) || asset == null)
            {
                string name = AssetName(file);
                if (assetType == typeof(GameObject)) asset = PrefabLoader.Load(File.ReadAllText(file), name);
                else if (assetType == typeof(TextAsset)) asset = new TextAsset(name, File.ReadAllBytes(file));
                else if (assetType == typeof(AudioClip)) asset = new AudioClip(name);
                else if (assetType == typeof(Sprite)) asset = new Sprite(name);
                else if (assetType == typeof(Texture2D)) asset = new Texture2D(name);
                else asset = new Material(name);
                sCache[key] = asset;
            }
            if (component) return ((GameObject)asset).GetComponent(type);
            return asset;
        }
    }
}
