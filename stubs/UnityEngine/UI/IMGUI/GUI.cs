// Stand-in for Unity: UnityEngine.GUI, GUIUtility, GUIStyle, GUIStyleState, GUIContent (immediate-mode GUI: holds
// colour/matrix state, draws nothing; systemCopyBuffer is a process-wide string).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        private static readonly Stack<Rect> s_Groups = new Stack<Rect>();

        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }

        public static void DrawTexture(Rect position, Texture image) { }

        /// <summary>
        /// Only stacks the rect; unlike Unity, controls drawn inside are neither offset by its
        /// corner nor clipped to it.
        /// </summary>
        public static void BeginGroup(Rect position) => s_Groups.Push(position);

        public static void EndGroup()
        {
            if (s_Groups.Count > 0) s_Groups.Pop();
        }
    }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public class GUIUtility
    {
        private static string s_CopyBuffer = "";

        /// <summary>The clipboard: kept in the process (no system clipboard in the stand-in).</summary>
        public static string systemCopyBuffer
        {
            get => s_CopyBuffer;
            set => s_CopyBuffer = value ?? "";
        }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Matrix4x4 mat = GUI.matrix;
            GUI.matrix = Matrix4x4.identity;
            // Unity first maps the pivot out of the current group's coordinates; here it is used
            // as given.
            Vector2 point = pivotPoint;
            Matrix4x4 newMat = Matrix4x4.TRS(point, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-point, Quaternion.identity, Vector3.one);
            GUI.matrix = newMat * mat;
        }
    }

    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }

        /// <summary>
        /// Copies only these fields and the normal state's colour and background; Unity's copy
        /// takes every property and state of the style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            font = other.font;
            normal.textColor = other.normal.textColor;
            normal.background = other.normal.background;
        }

        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;

        public static GUIStyle none => new GUIStyle();
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }

        public static GUIContent none => new GUIContent("");
    }
}
