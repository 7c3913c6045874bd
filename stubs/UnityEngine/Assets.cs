// Stand-in for the Unity engine: art and sound assets (Sprite, Texture, Material, AudioClip, TextAsset, Font) and AnimationCurve
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        internal byte[] data;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void Apply() { }
        public byte[] EncodeToPNG() { return data ?? new byte[0]; }
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            // Reads the size from a PNG header when there is one.
            if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
            return bytes != null && bytes.Length > 0;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) { return tex.LoadImage(data); }
        public static byte[] EncodeToPNG(this Texture2D tex, int unused) { return tex.EncodeToPNG(); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Sprite() { texture = new Texture2D(2, 2); rect = new Rect(0, 0, 2, 2); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        internal Material() { }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public void SetColor(string n, Color c) { if (n == "_Color") color = c; }
        public void SetFloat(string n, float v) { }
        public void SetInt(string n, int v) { }
        public bool HasProperty(string n) { return true; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int samples { get { return (int)(length * frequency); } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
    }

    // Plays nothing; keeps the state the callers read.
    public class AudioSource : Behaviour
    {
        private bool playing, paused;
        private float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get { return playing ? Time.unscaledTime - startedAt : 0f; } set { startedAt = Time.unscaledTime - value; } }
        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (!loop && (clip == null || Time.unscaledTime - startedAt >= clip.length)) playing = false;
                return playing;
            }
        }
        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; }
        public void Play(ulong delay) { Play(); }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public WrapMode preWrapMode, postWrapMode;

        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length { get { return keys.Length; } }
        public Keyframe this[int i] { get { return keys[i]; } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value, 0, 0), new Keyframe(timeEnd, value, 0, 0));
        }
        public int AddKey(float time, float value)
        {
            var l = new System.Collections.Generic.List<Keyframe>(keys) { new Keyframe(time, value) };
            l.Sort((a, b) => a.time.CompareTo(b.time));
            keys = l.ToArray();
            return Array.FindIndex(keys, k => k.time == time);
        }

        // Cubic Hermite between neighbouring keys; clamped outside the keys.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (keys.Length == 1 || time <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (keys[i].time < time) i++;
            Keyframe a = keys[i - 1], b = keys[i];
            float dt = b.time - a.time;
            if (dt <= 0) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }
    }
}
