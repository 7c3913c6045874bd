// Stand-in for the Unity engine: Color, Color32, Rect, Mathf and Random
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color blue { get { return new Color(0, 0, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color grey { get { return gray; } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }

        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        /// <summary>
        /// Exact comparison of the four floats; Unity's Color equality is approximate, through
        /// Vector4, so nearly equal colours compare equal there but not here.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public bool Equals(Color o) { return this == o; }
        public override bool Equals(object o) { return o is Color c && this == c; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Unity accepts more colour names than these, such as orange and purple; here any name not
        /// in this table fails.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, Color> named = new System.Collections.Generic.Dictionary<string, Color>
        {
            { "red", Color.red }, { "green", Color.green }, { "blue", Color.blue }, { "white", Color.white }, { "black", Color.black },
            { "yellow", Color.yellow }, { "grey", Color.gray }, { "gray", Color.gray }, { "clear", Color.clear },
            { "cyan", new Color(0, 1, 1, 1) }, { "magenta", new Color(1, 0, 1, 1) },
        };

        // "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name; false and a zero colour otherwise.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrEmpty(htmlString)) return false;
            if (htmlString[0] != '#') return named.TryGetValue(htmlString.ToLowerInvariant(), out color);
            var h = htmlString.Substring(1);
            if (h.Length == 3 || h.Length == 4)
            {
                var sb = new System.Text.StringBuilder();
                foreach (var ch in h) sb.Append(ch).Append(ch);
                h = sb.ToString();
            }
            if (h.Length != 6 && h.Length != 8) return false;
            if (!uint.TryParse(h, System.Globalization.NumberStyles.HexNumber, null, out var v)) return false;
            if (h.Length == 6) v = v << 8 | 0xFF;
            color = new Color((v >> 24 & 0xFF) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }

    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
        public float xMin { get { return x; } }
        public float yMin { get { return y; } }

        public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        public bool Equals(Rect o) { return this == o; }
        public override bool Equals(object o) { return o is Rect r && this == r; }
        public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.1920929E-07f * 8f); }
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return rng.Next(minInclusive, maxExclusive);
        }
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
