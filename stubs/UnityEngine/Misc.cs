// Stand-in for the smaller parts of Unity's engine API that src uses: Debug (to standard output),
// Application, Screen, Camera (orthographic), SpriteRenderer, Sprite, TextAsset, Resources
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
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
    }

    public enum SystemLanguage { English = 10, Portuguese = 28 }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        // Ends the frame loop (EngineLoop.Run stops).
        public static void Quit() { EngineLoop.quitRequested = true; }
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

        // The first enabled camera on an active object tagged "MainCamera"; else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Component c in EngineLoop.components)
                    if (c is Camera cam && cam.isActiveAndEnabled)
                    {
                        if (cam.go.tag == "MainCamera") return cam;
                        any ??= cam;
                    }
                return any;
            }
        }

        Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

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
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // A blank sprite: only its name (the stand-in has no art).
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        readonly string path;

        internal TextAsset(string path) { name = Path.GetFileNameWithoutExtension(path); this.path = path; }

        public string text => File.ReadAllText(path);
    }

    // Loads from a Resources folder of data files. A sprite sheet is a text file of its sprite names, one a line.
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        // The first file, in ordinal order, whose path under root without extension is `path`.
        static string FindFile(string path)
        {
            if (!Directory.Exists(root)) return null;
            string[] all = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
            Array.Sort(all, StringComparer.Ordinal);
            foreach (string f in all)
            {
                string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                int dot = rel.LastIndexOf('.');
                if (dot > rel.LastIndexOf('/')) rel = rel.Substring(0, dot);
                if (string.Equals(rel, path.Trim('/'), StringComparison.OrdinalIgnoreCase)) return f;
            }
            return null;
        }

        public static T Load<T>(string path) where T : TextAsset
        {
            string file = FindFile(path);
            return file == null ? null : (T)new TextAsset(file);
        }

        public static T[] LoadAll<T>(string path) where T : Sprite
        {
            var result = new List<T>();
            string file = FindFile(path);
            if (file != null)
                foreach (string line in File.ReadAllLines(file))
                    if (line.Trim().Length > 0) result.Add((T)new Sprite(line.Trim()));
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
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        public bool isPlaying => playing && isActiveAndEnabled && clip != null
            && (loop || Time.unscaledD - startedAt < clip.length);

        public void Play() { playing = true; startedAt = Time.unscaledD; }
        public void Stop() { playing = false; }

        // Plays on enable, as with Unity's playOnAwake.
        internal override void EngineEnabledChanged(bool enabledNow)
        {
            if (!enabledNow) playing = false;
            else if (clip != null && !playing) Play();
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Evaluates linearly between its keys, clamped at both ends.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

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
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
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
