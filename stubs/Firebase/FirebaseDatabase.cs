// Stand-in for the Firebase Realtime Database SDK (Firebase.Database), written for this project from its callers.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Database
{
    // A local tree kept as JSON in Application.persistentDataPath/firebase-db.json.
    public class FirebaseDatabase
    {
        public static readonly FirebaseDatabase DefaultInstance = new FirebaseDatabase();

        private JsonObject root;
        private string loadedFile;

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, ""); }
        }

        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(this, path.Trim('/'));
        }

        private string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "firebase-db.json"); }
        }

        internal JsonObject Root
        {
            get
            {
                if (root == null || loadedFile != FilePath)
                {
                    loadedFile = FilePath;
                    root = File.Exists(loadedFile) ? JsonNode.Parse(File.ReadAllText(loadedFile)).AsObject() : new JsonObject();
                }
                return root;
            }
            set
            {
                loadedFile = FilePath;
                root = value;
            }
        }

        internal void Save()
        {
            File.WriteAllText(FilePath, Root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public class DatabaseReference
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        private readonly FirebaseDatabase database;
        private readonly string path;

        internal DatabaseReference(FirebaseDatabase database, string path)
        {
            this.database = database;
            this.path = path;
        }

        public string Key
        {
            get { return path.Substring(path.LastIndexOf('/') + 1); }
        }

        public DatabaseReference Child(string pathString)
        {
            string child = pathString.Trim('/');
            return new DatabaseReference(database, path == "" ? child : path + "/" + child);
        }

        public Task SetValueAsync(object value)
        {
            Set(value == null ? null : JsonSerializer.SerializeToNode(value, value.GetType(), options));
            return Task.CompletedTask;
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            Set(JsonNode.Parse(jsonValue));
            return Task.CompletedTask;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            JsonNode node = DataSnapshot.Find(database.Root, path);
            return Task.FromResult(new DataSnapshot(Key, node == null ? null : node.DeepClone()));
        }

        private void Set(JsonNode value)
        {
            if (path == "")
            {
                database.Root = value as JsonObject ?? new JsonObject();
            }
            else
            {
                string[] keys = path.Split('/');
                JsonObject parent = database.Root;
                for (int i = 0; i < keys.Length - 1; i++)
                {
                    if (!(parent[keys[i]] is JsonObject))
                    {
                        parent[keys[i]] = new JsonObject();
                    }
                    parent = parent[keys[i]].AsObject();
                }
                if (value == null)
                {
                    parent.Remove(keys[keys.Length - 1]);
                }
                else
                {
                    parent[keys[keys.Length - 1]] = value;
                }
            }
            database.Save();
        }
    }

    public class DataSnapshot
    {
        private readonly JsonNode node;

        internal DataSnapshot(string key, JsonNode node)
        {
            Key = key;
            this.node = node;
        }

        public string Key { get; private set; }

        public bool Exists
        {
            get { return node != null; }
        }

        // Objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long or double.
        public object Value
        {
            get { return ToValue(node); }
        }

        public DataSnapshot Child(string path)
        {
            string child = path.Trim('/');
            return new DataSnapshot(child.Substring(child.LastIndexOf('/') + 1), Find(node, child));
        }

        public string GetRawJsonValue()
        {
            return node == null ? null : node.ToJsonString();
        }

        internal static JsonNode Find(JsonNode node, string path)
        {
            if (path == "")
            {
                return node;
            }
            foreach (string key in path.Split('/'))
            {
                if (!(node is JsonObject))
                {
                    return null;
                }
                node = node[key];
            }
            return node;
        }

        private static object ToValue(JsonNode node)
        {
            if (node == null)
            {
                return null;
            }
            if (node is JsonObject)
            {
                var dictionary = new Dictionary<string, object>();
                foreach (var pair in node.AsObject())
                {
                    dictionary[pair.Key] = ToValue(pair.Value);
                }
                return dictionary;
            }
            if (node is JsonArray)
            {
                var list = new List<object>();
                foreach (JsonNode item in node.AsArray())
                {
                    list.Add(ToValue(item));
                }
                return list;
            }
            switch (node.GetValueKind())
            {
                case JsonValueKind.String: return node.GetValue<string>();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    string text = node.ToJsonString();
                    long l;
                    if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                    {
                        return l;
                    }
                    return double.Parse(text, CultureInfo.InvariantCulture);
                default: return null;
            }
        }
    }
}
