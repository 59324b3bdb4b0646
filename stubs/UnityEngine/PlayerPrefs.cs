// Stand-in for Unity's PlayerPrefs: typed keys kept in <persistentDataPath>/playerprefs.xml
// (Android shared-prefs style: <map><int name=".." value=".."/><string name="..">..</string></map>), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads the XML file lazily, on first access, into one dictionary of int, float and string
    /// values, and rewrites the whole file through a temporary file on each Set. Unity writes
    /// PlayerPrefs to disk only on Save or when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.xml"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    Reload();
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (XElement e in XDocument.Load(FilePath).Root.Elements())
            {
                string key = (string)e.Attribute("name");
                string value = (string)e.Attribute("value");
                switch (e.Name.LocalName)
                {
                    case "int":
                        values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "float":
                        values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    default:
                        values[key] = e.Value;
                        break;
                }
            }
        }

        public static void Save()
        {
            XElement map = new XElement("map", Values.Select(kv =>
                kv.Value is string s
                    ? new XElement("string", new XAttribute("name", kv.Key), s)
                    : new XElement(kv.Value is int ? "int" : "float", new XAttribute("name", kv.Key),
                        new XAttribute("value", Convert.ToString(kv.Value, CultureInfo.InvariantCulture)))));
            string tmp = FilePath + ".tmp";
            new XDocument(new XDeclaration("1.0", "utf-8", "yes"), map).Save(tmp);
            File.Move(tmp, FilePath, true);
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }
    }
}
