// Stand-in for the Unity engine: the frame loop that the host (example/ or a test) steps, with
// time, screen, input, platform, console, saved ints and the labels drawn by OnGUI.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        public static IReadOnlyList<GameObject> Objects => objects;

        static double clock, fixedClock;

        // Steps one frame of Time.deltaTime: Start for new scripts, FixedUpdate and physics once for
        // each fixedDeltaTime that has passed (none or several), Update, due invokes and
        // coroutines, OnGUI; then what was destroyed goes, then a pending scene loads.
        public static void Step()
        {
            Time.frameCount++;
            Time.time = (float)(clock += Time.deltaTime);
            Input.BeginFrame();
            Scripts(script =>
            {
                script.started = true;
                script.Send("Start");
            }, false);
            for (; fixedClock + Time.fixedDeltaTime <= clock + 1e-6; fixedClock += Time.fixedDeltaTime)
            {
                Scripts(script => script.Send("FixedUpdate"));
                Physics2D.Step();
            }
            Scripts(script => script.Send("Update"));
            MonoBehaviour.RunTimers();
            GUI.Labels.Clear();
            Scripts(script => script.Send("OnGUI"));
            foreach (GameObject gameObject in Object.doomed.ToArray()) Kill(gameObject);
            Object.doomed.Clear();
            Input.EndFrame();
            SceneManager.LoadPending();
        }

        // Sends a message to the scripts of active objects that are enabled and not destroyed,
        // those made during the pass included.
        static void Scripts(Action<MonoBehaviour> message, bool started = true)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (MonoBehaviour script in objects[i].GetComponents<MonoBehaviour>())
                {
                    if (!script.dead && script.isActiveAndEnabled && script.started == started) message(script);
                }
            }
        }

        internal static void Kill(GameObject gameObject)
        {
            gameObject.dead = true;
            gameObject.components.ForEach(component => component.dead = true);
            foreach (Transform child in gameObject.transform.children.ToArray()) Kill(child.gameObject);
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
        }
    }

    public static class Time
    {
        public static int frameCount;
        public static float time;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime = 0.02f;
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    // The host sets MouseHeld, mousePosition, Keys and Touches; a touch that began or moved is
    // stationary from the next frame, and one that ended is gone.
    public static class Input
    {
        public static bool MouseHeld;
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly List<Touch> Touches = new List<Touch>();
        static bool wasHeld, pressed;

        public static bool GetKey(KeyCode key) => Keys.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && MouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static int touchCount => Touches.Count;
        public static Touch GetTouch(int index) => Touches[index];

        internal static void BeginFrame()
        {
            pressed = MouseHeld && !wasHeld;
            wasHeld = MouseHeld;
        }

        internal static void EndFrame()
        {
            Touches.RemoveAll(touch => touch.phase == TouchPhase.Ended);
            for (int i = 0; i < Touches.Count; i++)
            {
                Touches[i] = new Touch { phase = TouchPhase.Stationary, position = Touches[i].position };
            }
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool QuitRequested;
        public static void Quit() => QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Ints kept in memory, read from the host's FilePath when it is set and written there by
    // Save, one "key=value" a line.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string filePath;

        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values = File.Exists(value)
                    ? File.ReadAllLines(value).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
                    : new Dictionary<string, int>();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;

        public static void Save()
        {
            if (filePath != null) File.WriteAllLines(filePath, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class GUI
    {
        // The labels of the last frame, in the order they were drawn.
        public static readonly List<(string text, Color color)> Labels = new List<(string text, Color color)>();
        public static void Label(Rect position, string text, GUIStyle style) => Labels.Add((text, style.normal.textColor));
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public record struct Rect(float x, float y, float width, float height);
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        // The host registers each scene's builder, as Unity's build settings list the scenes.
        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            Action build = scenes[pending];
            pending = null;
            foreach (GameObject gameObject in Engine.objects.ToArray()) Engine.Kill(gameObject);
            build();
        }
    }
}
