// Stand-in for the Unity engine: art and sound assets (Sprite, Texture, Material, AudioClip, TextAsset), AudioSource and AnimationCurve
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        /// <summary>
        /// Only internal code can create a Material here, unlike Unity, whose public constructors
        /// take a Shader or another Material.
        /// </summary>
        internal Material() { }
        public Color color { get; set; } = Color.white;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// A clip lasts one second unless set internally; in Unity, length is the clip's real
        /// duration in seconds.
        /// </summary>
        public float length { get; internal set; } = 1f;
    }

    // Plays nothing; keeps the state the callers read.
    public class AudioSource : Behaviour
    {
        private bool playing, paused;
        private float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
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
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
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
