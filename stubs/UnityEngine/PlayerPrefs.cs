// Stand-in for the Unity engine's PlayerPrefs (UnityEngine), written for this project from its callers.
// Kept in memory, read lazily from persistentDataPath/PlayerPrefs.json (a flat JSON object) and written by Save().
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        {
                            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            {
                                // Loaded JSON values that are neither strings nor numbers are
                                // dropped.
                                if (p.Value.ValueKind == JsonValueKind.String)
                                {
                                    values[p.Name] = p.Value.GetString();
                                }
                                else if (p.Value.ValueKind == JsonValueKind.Number)
                                {
                                    string raw = p.Value.GetRawText();
                                    int i;
                                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                                    {
                                        values[p.Name] = i;
                                    }
                                    else
                                    {
                                        values[p.Name] = (float)p.Value.GetDouble();
                                    }
                                }
                            }
                        }
                    }
                }
                return values;
            }
        }

        // Forgets the loaded values, so the next access reads the file again (e.g. after the data path changed).
        internal static void Unload()
        {
            values = null;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder("{\n");
            bool first = true;
            foreach (KeyValuePair<string, object> pair in Values)
            {
                if (!first)
                {
                    sb.Append(",\n");
                }
                first = false;
                sb.Append("  ").Append(JsonSerializer.Serialize(pair.Key, options)).Append(": ");
                if (pair.Value is string)
                {
                    sb.Append(JsonSerializer.Serialize((string)pair.Value, options));
                }
                else if (pair.Value is float)
                {
                    string f = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                    // Unity keeps prefs in platform storage, but here they go to a JSON file. A
                    // whole float such as 2f prints as "2" in round-trip form, so ".0" is added to
                    // give 2.0, which the loader reads back as a float rather than an int.
                    sb.Append(f.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? f + ".0" : f);
                }
                else
                {
                    sb.Append(((int)pair.Value).ToString(CultureInfo.InvariantCulture));
                }
            }
            sb.Append("\n}\n");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }
    }
}
