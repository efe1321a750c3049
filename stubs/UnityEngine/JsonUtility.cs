// Stand-in for the Unity engine's JsonUtility (UnityEngine), written for this project from its callers.
// System.Text.Json over public fields only (no properties, no [NonSerialized] fields, no Object references).
#pragma warning disable SYSLIB0050
using System;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static JsonSerializerOptions compact = MakeOptions(false);
        static JsonSerializerOptions pretty = MakeOptions(true);

        static JsonSerializerOptions MakeOptions(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(OnlyFields);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                TypeInfoResolver = resolver,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
        }

        /// <summary>
        /// Keeps only public fields, unlike Unity, which also writes and reads private fields
        /// marked [SerializeField].
        /// </summary>
        static void OnlyFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                JsonPropertyInfo p = info.Properties[i];
                FieldInfo field = p.AttributeProvider as FieldInfo;
                if (field == null || field.IsNotSerialized || typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    info.Properties.RemoveAt(i);
                }
            }
            if (typeof(Object).IsAssignableFrom(info.Type))
            {
                // Unity's FromJson throws for types derived from MonoBehaviour or
                // ScriptableObject, while this stub creates such objects.
                info.CreateObject = () => Object.NewInstance(info.Type);
            }
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonSerializer.Deserialize(json, type, compact);
        }

        // Sets the public fields named in the JSON, leaving the others as they are.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            Type type = objectToOverwrite.GetType();
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    // Only public fields are matched, unlike Unity, which also overwrites private
                    // [SerializeField] fields.
                    FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (f == null || f.IsNotSerialized || typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(objectToOverwrite, p.Value.Deserialize(f.FieldType, compact));
                }
            }
        }
    }
}
