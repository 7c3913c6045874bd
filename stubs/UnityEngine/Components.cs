// Stand-in for the Unity engine: Camera, Canvas, CanvasGroup, Animator and immediate-mode GUI
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // The camera tagged MainCamera, else the first active one.
        public static Camera main
        {
            get
            {
                var cams = FindObjectsOfType<Camera>();
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }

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
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public Vector3 WorldToViewportPoint(Vector3 w) { return ScreenToViewportPoint(WorldToScreenPoint(w)); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float planeDistance { get; set; } = 100f;
        public string sortingLayerName { get; set; } = "Default";
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas r = this;
                for (var t = transform.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; }
                return r;
            }
        }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    // Records parameters and triggers; plays no animation.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        public float speed { get; set; } = 1f;
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
    }

    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
