// Stand-in for the Firebase Realtime Database SDK (Firebase.Database), written for this project from its callers.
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
        private readonly FirebaseDatabase database;
        private readonly string path;

        internal DatabaseReference(FirebaseDatabase database, string path)
        {
            this.database = database;
            this.path = path;
        }

        public DatabaseReference Child(string pathString)
        {
            string child = pathString.Trim('/');
            return new DatabaseReference(database, path == "" ? child : path + "/" + child);
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            // Unlike the Firebase SDK, which syncs with a server, the value goes into the local
            // tree and the whole file is saved before an already completed task is returned.
            Set(JsonNode.Parse(jsonValue));
            return Task.CompletedTask;
        }

        private void Set(JsonNode value)
        {
            if (path == "")
            {
                // A non-object JSON value at the root leaves an empty tree here, where Firebase
                // stores it.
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
}
