// Stand-in for the Unity engine's Debug, Application, SystemInfo, AndroidJavaClass/AndroidJavaObject and inspector attributes (UnityEngine), written for this project from its callers.
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    // Each message is one line on standard output.
    public static class Debug
    {
        public static void Log(object message) { Write(null, message); }
        /// <summary>
        /// The context object is ignored here; in Unity it links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(null, message); }
        public static void LogFormat(string format, params object[] args) { Write(null, string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        static void Write(string prefix, object message)
        {
            string text;
            Exception e = message as Exception;
            if (e != null)
            {
                // Only the type name, the message and the first stack frame are printed, as in
                // "Exception: InvalidOperationException: Bad state (at Board.Fill)". Unity logs
                // the full stack trace.
                text = e.GetType().Name + ": " + e.Message + Where(e);
            }
            else
            {
                text = message == null ? "Null" : message.ToString();
            }
            // Line breaks are folded into " | " so that each message stays on one output line;
            // Unity keeps the line breaks.
            Console.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
        }

        static string Where(Exception e)
        {
            StackFrame[] frames = new StackTrace(e).GetFrames();
            if (frames.Length == 0 || frames[0].GetMethod() == null)
            {
                return string.Empty;
            }
            System.Reflection.MethodBase m = frames[0].GetMethod();
            Type t = m.DeclaringType;
            string method = m.Name;
            if (t != null && t.Name.StartsWith("<") && t.DeclaringType != null)
            {
                method = t.Name.Substring(1, Math.Max(0, t.Name.IndexOf('>') - 1));
                t = t.DeclaringType;
            }
            return " (at " + (t != null ? t.Name + "." : "") + method + ")";
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        static string dataPath;

        // Set by the host; by default a folder under the temp dir.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Path.GetTempPath(), "KelimeGezmece");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity has no setter for this path. Here, setting it also drops the loaded
            // PlayerPrefs, so they are read again from the new folder.
            set
            {
                dataPath = Path.GetFullPath(value);
                PlayerPrefs.Unload();
            }
        }

        /// <summary>
        /// This is a fixed string, where Unity returns the bundle identifier from the player
        /// settings.
        /// </summary>
        public static string identifier { get { return "com.example.kelimegezmece"; } }
        public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }

        public static void OpenURL(string url)
        {
            // Nothing is opened, unlike Unity, which hands the URL to the system.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Host.Quit();
        }
    }

    public static class SystemInfo
    {
        static string id;

        // Stable per machine and user, like an Android device id.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return id;
            }
        }
    }

    // Plain stand-in for the Android side: each call is printed, values are defaults.
    public class AndroidJavaObject : IDisposable
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("Android: " + className + "." + fieldName);
            return Make<T>(fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            if (methodName == "moveTaskToBack" && typeof(T) == typeof(bool))
            {
                return (T)(object)true;
            }
            return Make<T>(methodName);
        }

        void Print(string methodName, object[] args)
        {
            if (methodName == "moveTaskToBack")
            {
                Console.WriteLine("Android: app moved to background");
                return;
            }
            Console.WriteLine("Android: " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        static T Make<T>(string name)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(name);
            }
            return default(T);
        }

        /// <summary>
        /// Unity releases the underlying Java reference here; this stub holds none, so the body is
        /// empty.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;

        public SpaceAttribute()
        {
            height = 8f;
        }

        public SpaceAttribute(float height)
        {
            this.height = height;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
