// Stand-in for UnityEngine.AssetBundle. A bundle here is the project's plain listing, a UTF-8 JSON file
// (e.g. Assets/StreamingAssets/Sound.sxd):  {"assets":{"<asset name>":"<value>", ...}}
// A value starting with "@" is a Resources path ("@Sound/music_start_anim", "@Prefabs/UI/LoadingPanel") loaded with
// Resources.Load; any other string is inline text, handed out as a TextAsset named after the entry (a JSON object or
// array value is handed out as its JSON text). Names match ignoring case; mainAsset is the first entry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly List<KeyValuePair<string, JsonData>> mEntries = new List<KeyValuePair<string, JsonData>>();
        private readonly Dictionary<string, TextAsset> mTexts = new Dictionary<string, TextAsset>();
        private bool mUnloaded;

        private AssetBundle() { }

        // The bundle in the bytes, or null (with an error logged) if they are not a bundle listing.
        internal static AssetBundle FromBytes(byte[] binary)
        {
            try
            {
                string text = Encoding.UTF8.GetString(binary ?? new byte[0]).TrimStart('\uFEFF');
                JsonData data = JsonMapper.ToObject(text);
                if (!data.IsObject || !data.ContainsKey("assets") || data["assets"] == null || !data["assets"].IsObject)
                    throw new FormatException("no \"assets\" object");
                AssetBundle bundle = new AssetBundle();
                JsonData assets = data["assets"];
                foreach (string key in assets.Keys)
                    bundle.mEntries.Add(new KeyValuePair<string, JsonData>(key, assets[key]));
                return bundle;
            }
            catch (Exception e)
            {
                Debug.LogError("AssetBundle: data is not a bundle listing (" + e.Message + ")");
                return null;
            }
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(FromBytes(binary));
        }

        public Object mainAsset { get { return mEntries.Count == 0 ? null : LoadAsset(mEntries[0].Key); } }

        public bool Contains(string name) { return !mUnloaded && Find(name) != null; }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public Object LoadAsset(string name, Type type)
        {
            if (mUnloaded) return null;
            string key = Find(name);
            if (key == null) return null;
            JsonData value = mEntries.First(e => e.Key == key).Value;
            if (value != null && value.IsString && ((string)value).StartsWith("@"))
                return Resources.Load(((string)value).Substring(1), type ?? typeof(Object));
            TextAsset text;
            if (!mTexts.TryGetValue(key, out text))
            {
                string content = value == null ? string.Empty : value.IsString ? (string)value : value.ToJson();
                text = new TextAsset(key, Encoding.UTF8.GetBytes(content));
                mTexts[key] = text;
            }
            return type == null || type.IsInstanceOfType(text) ? text : null;
        }

        // After Unload the bundle gives no more assets; assets already handed out stay usable.
        public void Unload(bool unloadAllLoadedObjects)
        {
            mUnloaded = true;
            mTexts.Clear();
        }

        private string Find(string name)
        {
            if (name == null) return null;
            foreach (KeyValuePair<string, JsonData> entry in mEntries)
                if (string.Equals(entry.Key, name, StringComparison.OrdinalIgnoreCase)) return entry.Key;
            return null;
        }
    }
}
