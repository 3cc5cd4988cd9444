// Stand-in for Unity's runtime services: Time, Screen, Input, Application, Debug, Resources, attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static int frames;
        internal static float levelLoadTime;
        public static float time { get; private set; }
        public static float deltaTime => Engine.Step;
        public static float fixedDeltaTime => Engine.Step;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount => frames;
        internal static void Advance() { frames++; time = (float)(frames * 0.02); }
        internal static void Reset() { frames = 0; time = 0; levelLoadTime = 0; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        public static int width => 640;
        public static int height => 960;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        internal static void Reset() => orientation = ScreenOrientation.Portrait;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseDown, mouseHeld, mouseUp;
        internal static Vector3 accel = new Vector3(0, 0, -1);
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration => accel;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.Portrait;
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void BeginFrame(Touch[] touches, HashSet<KeyCode> keys)
        {
            current = touches;
            up = held; held = new HashSet<KeyCode>(keys); down = new HashSet<KeyCode>(keys);
            down.ExceptWith(up); up.ExceptWith(held);
            if (touches.Length > 0)
            {
                var t = touches[0];
                mousePosition = t.position;
                mouseDown = t.phase == TouchPhase.Began;
                mouseUp = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                mouseHeld = !mouseUp;
            }
            else mouseDown = mouseHeld = mouseUp = false;
        }

        internal static void Reset()
        {
            current = new Touch[0]; down.Clear(); held.Clear(); up.Clear();
            mouseDown = mouseHeld = mouseUp = false; mousePosition = Vector3.zero;
            accel = new Vector3(0, 0, -1); multiTouchEnabled = true;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void LoadLevel(string name) => Engine.RequestLevel(name);
        public static void OpenURL(string url) => Engine.Print("OpenURL " + url);
        public static void Quit() => Engine.QuitRequested = true;
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("VS_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".veggiesamurai");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }

    public static class iPhoneSettings
    {
        public static iPhoneNetworkReachability internetReachability { get; set; } = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Print("Warning: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Engine.Print("Error: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e)
        {
            Engine.Print($"{e.GetType().Name}: {e.Message}");
            foreach (var line in (e.StackTrace ?? "").Split('\n'))
                if (line.Trim().Length > 0 && !line.Contains("System.Reflection.") && !line.Contains("InvokeStub_")) Engine.Print("  " + line.Trim());
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.Load(path, null);
        public static Object Load(string path, Type systemTypeInstance) => Engine.Load(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => Engine.Load(path, typeof(T)) as T;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute { public MonoPInvokeCallbackAttribute(Type type) { } }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { string userName { get; } string id { get; } bool authenticated { get; } }
}
