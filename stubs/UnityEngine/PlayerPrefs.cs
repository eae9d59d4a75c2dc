// Stand-in for UnityEngine.PlayerPrefs: keys kept in memory, stored as JSON in
// <persistentDataPath>/PlayerPrefs.json on Save() (EngineHost.Quit calls it) and read back by Load() (EngineHost.Init).
// File: {"int":{"key":1},"float":{"key":0.5},"string":{"key":"text"}}; a key has one type at a time, as in Unity.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> sInts = new Dictionary<string, int>();
        private static readonly Dictionary<string, float> sFloats = new Dictionary<string, float>();
        private static readonly Dictionary<string, string> sStrings = new Dictionary<string, string>();

        private static string FilePath
        {
            get
            {
                string dir = Application.persistentDataPath;
                return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, "PlayerPrefs.json");
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return sInts.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return sFloats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue)
        {
            string value;
            return sStrings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { DeleteKey(key); sInts[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); sFloats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); sStrings[key] = value ?? string.Empty; }

        public static void DeleteKey(string key)
        {
            sInts.Remove(key);
            sFloats.Remove(key);
            sStrings.Remove(key);
        }

        public static void DeleteAll()
        {
            sInts.Clear();
            sFloats.Clear();
            sStrings.Clear();
        }

        public static void Save()
        {
            string path = FilePath;
            // With no persistentDataPath, this stub writes nothing and the keys live only in
            // memory; Unity's Save writes them to the platform's preference store.
            if (path == null) return;
            JsonWriter writer = new JsonWriter();
            writer.PrettyPrint = true;
            writer.WriteObjectStart();
            writer.WritePropertyName("int");
            writer.WriteObjectStart();
            foreach (KeyValuePair<string, int> pair in sInts) { writer.WritePropertyName(pair.Key); writer.Write(pair.Value); }
            writer.WriteObjectEnd();
            writer.WritePropertyName("float");
            writer.WriteObjectStart();
            foreach (KeyValuePair<string, float> pair in sFloats) { writer.WritePropertyName(pair.Key); writer.Write((double)pair.Value); }
            writer.WriteObjectEnd();
            writer.WritePropertyName("string");
            writer.WriteObjectStart();
            foreach (KeyValuePair<string, string> pair in sStrings) { writer.WritePropertyName(pair.Key); writer.Write(pair.Value); }
            writer.WriteObjectEnd();
            writer.WriteObjectEnd();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, writer.ToString());
        }

        // Forgets the keys in memory and reads the saved file of the current persistentDataPath, if there is one.
        internal static void Load()
        {
            DeleteAll();
            string path = FilePath;
            if (path == null || !File.Exists(path)) return;
            JsonData data = JsonMapper.ToObject(File.ReadAllText(path));
            if (data.ContainsKey("int"))
                foreach (string key in data["int"].Keys) sInts[key] = (int)ToDouble(data["int"][key]);
            if (data.ContainsKey("float"))
                foreach (string key in data["float"].Keys) sFloats[key] = (float)ToDouble(data["float"][key]);
            if (data.ContainsKey("string"))
                foreach (string key in data["string"].Keys) sStrings[key] = (string)data["string"][key];
        }

        private static double ToDouble(JsonData value)
        {
            if (value.IsDouble) return (double)value;
            if (value.IsLong) return (long)value;
            return (int)value;
        }
    }
}
