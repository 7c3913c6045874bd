// Stand-in for the Unity engine: Camera, Animator, text layout enums and immediate-mode GUI
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The camera tagged MainCamera, else the first active one.
        public static Camera main
        {
            get
            {
                var cams = FindObjectsOfType<Camera>();
                // Unity returns null when no enabled camera carries the MainCamera tag, rather
                // than falling back to another camera.
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }

        private float HalfHeightAt(float dist)
        {
            return orthographic ? orthographicSize : dist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = HalfHeightAt(p.z), hw = hh * aspect;
            var local = new Vector3((p.x / Screen.width * 2f - 1f) * hw, (p.y / Screen.height * 2f - 1f) * hh, p.z);
            var t = transform;
            return t.position + t.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var t = transform;
            var local = Quaternion.Inverse(t.rotation) * (w - t.position);
            float hh = HalfHeightAt(local.z), hw = hh * aspect;
            if (hh == 0) return new Vector3(0, 0, local.z);
            return new Vector3((local.x / hw + 1f) * 0.5f * Screen.width, (local.y / hh + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    // Records triggers; plays no animation.
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, MiddleCenter = 4 }
    public enum HorizontalWrapMode { Wrap = 0 }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing in this stub; in Unity it draws the text during OnGUI.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
