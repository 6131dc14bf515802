/*
 * Stand-in for the Unity engine (UnityEngine): the engine's static services. Time runs in fixed
 * frames, Screen is 640 x 960, Input holds the touches that the host hands in, Application
 * switches levels through the player loop and runs the mobile paths (platform Android), PlayerPrefs
 * live in the file that PLAYERPREFS_FILE names, Resources loads the placeholders under Resources/
 * beside the program, Physics casts rays against box colliders, Ping checks the host that PING_HOST
 * names instead of the address the scripts give, Social records achievement reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 640 x 960 here, unlike Unity, which reports the real screen or
        /// window size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 960; } }
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortraitUpsideDown, autorotateToPortrait;
        public static ScreenOrientation orientation;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public class AsyncOperation : YieldInstruction { }

    public static class Application
    {
        /// <summary>
        /// This is always Android and never the editor, whatever machine runs the program, unlike
        /// Unity, which reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isLoadingLevel { get { return Host.pendingLevel >= 0; } }
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) { Host.pendingLevel = index; }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            Host.pendingLevel = index;
            return new AsyncOperation();
        }

        /// <summary>
        /// Nothing is opened here: the address is only recorded and printed, unlike Unity, which
        /// asks the system to open it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Console.WriteLine("[Application] OpenURL {0}", url);
        }

        public static void Quit() { Host.Quit(); }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    Load();
                return values;
            }
        }

        /// <summary>Each line: type, key and value, split by tabs.</summary>
        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                if (parts[0] == "int")
                    values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "float")
                    values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else
                    values[parts[1]] = parts[2];
            }
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}", type, pair.Key, pair.Value));
            }
            File.WriteAllLines(FilePath, lines);
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
    }

    public static class Resources
    {
        private static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>A .png placeholder loads as a Texture2D of its size, a .guiskin one as a default skin.</summary>
        private static Object LoadFile(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (file.EndsWith(".guiskin"))
                return new GUISkin { name = name };
            if (!file.EndsWith(".png"))
                return null;
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
                stream.ReadExactly(header, 0, header.Length);
            return new Texture2D(ReadBigEndian(header, 16), ReadBigEndian(header, 20)) { name = name };
        }

        private static int ReadBigEndian(byte[] data, int at) { return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3]; }

        public static Object Load(string path)
        {
            string folder = Path.Combine(Folder, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(folder))
                return null;
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                    return LoadFile(file);
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            string folder = Path.Combine(Folder, path);
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    T loaded = LoadFile(file) as T;
                    if (loaded != null)
                        found.Add(loaded);
                }
            return found.ToArray();
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>Ray against the oriented box of a collider; a ray that starts inside misses, as in Unity.</summary>
        private static bool Cast(BoxCollider box, Ray ray, out float distance)
        {
            distance = 0;
            Transform t = box.transform;
            Vector3 origin = t.InverseTransformPoint(ray.origin) - box.center;
            Vector3 direction = t.InverseTransformPoint(ray.origin + ray.direction) - t.InverseTransformPoint(ray.origin);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z }, h = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-7f)
                {
                    if (Math.Abs(o[axis]) > h[axis])
                        return false;
                    continue;
                }
                float t1 = (-h[axis] - o[axis]) / d[axis], t2 = (h[axis] - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near >= 0 && near <= far;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            // Only box colliders are tested, and there is no layer mask, unlike Unity, which casts
            // against every collider type.
            foreach (BoxCollider box in Host.ActiveColliders())
            {
                float at;
                if (Cast(box, ray, out at) && at <= distance)
                    hits.Add(new RaycastHit { collider = box, distance = at, point = ray.origin + ray.direction * at });
            }
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (RaycastHit hit in RaycastAll(ray, distance))
                if (!any || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    any = true;
                }
            return any;
        }
    }

    /// <summary>Sends its check to PING_HOST (default 127.0.0.1), not to the address given: a TCP connect
    /// that is answered, or refused, counts as a reply. Frames are faster than real time here, so asking
    /// whether it is done gives the check a moment of real time to answer.</summary>
    public sealed class Ping
    {
        private readonly Task check;
        private int milliseconds = -1;

        public Ping(string address)
        {
            string host = Environment.GetEnvironmentVariable("PING_HOST");
            if (string.IsNullOrEmpty(host))
                host = "127.0.0.1";
            check = Task.Run(() => Check(host));
        }

        private void Check(string host)
        {
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                IPAddress address = Dns.GetHostAddresses(host)[0];
                using (TcpClient client = new TcpClient(address.AddressFamily))
                {
                    try
                    {
                        if (client.ConnectAsync(address, 80).Wait(3000))
                            milliseconds = (int)watch.ElapsedMilliseconds;
                    }
                    catch (AggregateException e)
                    {
                        SocketException refused = e.InnerException as SocketException;
                        if (refused != null && refused.SocketErrorCode == SocketError.ConnectionRefused)
                            milliseconds = (int)watch.ElapsedMilliseconds;
                    }
                }
            }
            catch (Exception)
            {
                milliseconds = -1;
            }
        }

        public bool isDone { get { return check.Wait(20); } }
        public int time { get { return check.IsCompleted ? milliseconds : -1; } }
        public void DestroyPing() { }
    }

    public static class Social
    {
        /// <summary>
        /// The callback gets true at once, whatever the achievement or progress, unlike Unity's
        /// Social API, which reports the platform's answer later.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Host.ReportedAchievements.Add(achievementID);
            Console.WriteLine("[Social] ReportProgress {0} {1}", achievementID, progress);
            if (callback != null)
                callback(true);
        }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    public static class Handheld
    {
        public static AndroidActivityIndicatorStyle activityIndicatorStyle;

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { activityIndicatorStyle = style; }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message, Object context) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message, Object context) { Console.Error.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        /// <summary>
        /// Does nothing here, unlike Unity, where it pauses the editor.
        /// </summary>
        public static void Break() { }
    }
}
