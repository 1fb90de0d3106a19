// Stand-in for the smaller parts of Unity's engine API that src uses: Debug (to standard output),
// Application, Screen, Camera (orthographic), Renderer/SpriteRenderer, Sprite, TextAsset, Resources
// (files under a Resources folder), AudioSource/AudioClip (no sound: they keep what plays and the samples),
// AnimationCurve, GUIUtility.systemCopyBuffer, the attributes and enums src names.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;

        // Ends the frame loop (EngineLoop.Run stops).
        public static void Quit() { EngineLoop.quitRequested = true; }
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor;
        public float depth;

        // The first enabled camera on an active object tagged "MainCamera"; else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Component c in EngineLoop.components)
                    if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled)
                    {
                        if (cam.go.tag == "MainCamera") return cam;
                        any ??= cam;
                    }
                return any;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float vx = (position.x - pr.x) / pr.width * 2f - 1f, vy = (position.y - pr.y) / pr.height * 2f - 1f;
            var local = new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(pr.x + (local.x / (orthographicSize * aspect) + 1f) / 2f * pr.width,
                pr.y + (local.y / orthographicSize + 1f) / 2f * pr.height, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    // A blank sprite: only its name (the stand-in has no art).
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        readonly string path;
        readonly string content;

        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        internal TextAsset(string name, string path) { this.name = name; this.path = path; }

        public string text => content ?? File.ReadAllText(path);
        public byte[] bytes => content != null ? System.Text.Encoding.UTF8.GetBytes(content) : File.ReadAllBytes(path);
        public override string ToString() => text;
    }

    // Loads from a Resources folder of data files. A sprite sheet is a text file of its sprite names, one a line.
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static IEnumerable<string> Files()
        {
            if (!Directory.Exists(root)) yield break;
            var all = new List<string>(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
            all.Sort(StringComparer.Ordinal);
            foreach (string f in all)
                if (!f.EndsWith(".meta")) yield return f;
        }

        static string Key(string file)
        {
            string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
            int dot = rel.LastIndexOf('.');
            return dot > rel.LastIndexOf('/') ? rel.Substring(0, dot) : rel;
        }

        static string FindFile(string path)
        {
            foreach (string f in Files())
                if (string.Equals(Key(f), path.Trim('/'), StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }

        static Object Make(Type type, string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(name, file);
            if (type == typeof(Sprite)) return new Sprite(name);
            if (type == typeof(AudioClip)) return AudioClip.Create(name, 0, 1, 44100, false);
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            return file == null ? null : Make(type, file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var result = new List<T>();
            string file = FindFile(path);
            if (file != null && typeof(T) == typeof(Sprite))
            {
                foreach (string line in File.ReadAllLines(file))
                    if (line.Trim().Length > 0) result.Add((T)(Object)new Sprite(line.Trim()));
            }
            else if (file != null) result.Add((T)Make(typeof(T), file));
            else
            {
                string prefix = path.Trim('/') + "/";
                foreach (string f in Files())
                    if (path.Trim('/').Length == 0 || Key(f).StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                        if (Make(typeof(T), f) is T t) result.Add(t);
            }
            return result.ToArray();
        }
    }

    // No sound: keeps the samples, so clips can be saved and loaded.
    public class AudioClip : Object
    {
        float[] data = new float[0];
        int frequencyValue, channelsValue, samplesValue;

        public int samples => samplesValue;
        public int channels => channelsValue;
        public int frequency => frequencyValue;
        public float length => frequencyValue > 0 ? (float)samplesValue / frequencyValue : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samplesValue = lengthSamples, channelsValue = channels, frequencyValue = frequency, data = new float[lengthSamples * channels] };

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channelsValue;
            Array.Copy(this.data, start, data, 0, Math.Max(0, Math.Min(data.Length, this.data.Length - start)));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channelsValue;
            Array.Copy(data, 0, this.data, start, Math.Max(0, Math.Min(data.Length, this.data.Length - start)));
            return true;
        }
    }

    // No sound: records what plays, for how long the clip lasts (or until Stop when looping).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;
        [NonSerialized] public AudioClip lastOneShot;

        public bool isPlaying => playing && isActiveAndEnabled && clip != null
            && (loop || Time.unscaledD - startedAt < clip.length);
        public float time => playing ? (float)(Time.unscaledD - startedAt) : 0f;

        public void Play() { playing = true; startedAt = Time.unscaledD; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = true; }

        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { lastOneShot = oneShot; }

        internal override void EngineEnabledChanged(bool enabledNow)
        {
            if (!enabledNow) playing = false;
            else if (playOnAwake && clip != null && !playing) Play();
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    // Evaluates linearly between its keys, clamped at both ends.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public WrapMode preWrapMode, postWrapMode;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];

        public int AddKey(float time, float value)
        {
            var list = new List<Keyframe>(keys) { new Keyframe(time, value) };
            list.Sort((a, b) => a.time.CompareTo(b.time));
            keys = list.ToArray();
            return list.FindIndex(k => k.time == time);
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            Linear(timeStart, valueStart, timeEnd, valueEnd);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines = 3, int maxLines = 3) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}

namespace UnityEngine.SceneManagement
{
    // src only imports this namespace.
    public static class SceneManager { }
}

namespace UnityEngine.UI
{
    // src only imports this namespace.
    public class Graphic : MonoBehaviour { }
}

namespace UnityEngine.Assertions
{
    // src only imports this namespace.
    public static class Assert { }
}
