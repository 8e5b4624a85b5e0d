// Replacement of the PreviewLabs PlayerPrefs script: values kept in memory, read from a file of
// Application.persistentDataPath at first use, written to it by Flush.
using UnityEngine;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        static readonly PrefsFile sFile = new PrefsFile("previewlabs_playerprefs.txt");

        public static bool HasKey(string key) { return sFile.Values.ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return sFile.Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int i;
            return sFile.Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }
        public static void SetString(string key, string value) { sFile.Values[key] = value; }
        public static void SetInt(string key, int value) { sFile.Values[key] = value.ToString(); }
        public static void Flush() { sFile.Write(); }
    }
}
