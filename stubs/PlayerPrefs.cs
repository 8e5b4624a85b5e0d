// Stand-in for Unity's PlayerPrefs: string values kept in a file of Application.persistentDataPath,
// written at each change.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Offers only string values, with no GetInt, GetFloat, DeleteKey or Save, all of which Unity's
    /// PlayerPrefs has.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly PrefsFile sFile = new PrefsFile("unity_playerprefs.txt");
        public static bool HasKey(string key) { return sFile.Values.ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return sFile.Values.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Writes the file at once, unlike Unity, which keeps changes in memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { sFile.Values[key] = value; sFile.Write(); }
    }

    /// <summary>A key/value file in the save folder, read again when the folder changes.</summary>
    public class PrefsFile
    {
        readonly string mFileName;
        string mLoadedFrom;
        Dictionary<string, string> mValues;

        public PrefsFile(string fileName) { mFileName = fileName; }

        string FilePath { get { return Path.Combine(Application.persistentDataPath, mFileName); } }

        public Dictionary<string, string> Values
        {
            get
            {
                if (mValues == null || mLoadedFrom != FilePath)
                {
                    mLoadedFrom = FilePath;
                    mValues = new Dictionary<string, string>();
                    if (File.Exists(mLoadedFrom))
                    {
                        foreach (string line in File.ReadAllLines(mLoadedFrom))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) { mValues[line.Substring(0, tab)] = line.Substring(tab + 1); }
                        }
                    }
                }
                return mValues;
            }
        }

        public void Write()
        {
            var lines = new List<string>();
            foreach (var pair in Values) { lines.Add(pair.Key + "\t" + pair.Value); }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, lines);
        }
    }
}
