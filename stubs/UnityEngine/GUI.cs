// Stand-in for UnityEngine.GUI, GUILayout, GUIStyle, GUIStyleState, GUISkin and GUIContent (Unity engine is not part of
// this project): there is no immediate-mode GUI pass here (OnGUI is not called); the calls draw nothing, no button is
// ever clicked, text fields give back their text, and styles hold what the scripts set.
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text { get; set; }

        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        readonly GUIStyleState mNormal = new GUIStyleState();

        public GUIStyleState normal { get { return mNormal; } }

        // Height of the content's lines, 16 pixels a line (a 12-point font and its gap).
        public float CalcHeight(GUIContent content, float width)
        {
            int lines = content == null || string.IsNullOrEmpty(content.text) ? 1 : content.text.Split('\n').Length;
            return lines * 16f;
        }
    }

    public sealed class GUISkin
    {
        readonly GUIStyle mBox = new GUIStyle(), mLabel = new GUIStyle();

        public GUIStyle box { get { return mBox; } }
        public GUIStyle label { get { return mLabel; } }
    }

    public static class GUI
    {
        static readonly GUISkin sSkin = new GUISkin();

        public static GUISkin skin { get { return sSkin; } }

        public static bool Button(Rect position, string text) { return false; }

        public static void Label(Rect position, string text) { }

        public static void Label(Rect position, string text, GUIStyle style) { }

        public static void Box(Rect position, string text) { }

        public static string TextField(Rect position, string text) { return text; }

        public static string TextArea(Rect position, string text) { return text; }
    }

    public static class GUILayout
    {
        public static void Label(GUIContent content, params object[] options) { }

        public static void Label(string text, GUIStyle style, params object[] options) { }

        public static void BeginArea(Rect screenRect, GUIStyle style) { }

        public static void EndArea() { }

        public static void BeginVertical(params object[] options) { }

        public static void EndVertical() { }

        public static void BeginHorizontal(params object[] options) { }

        public static void EndHorizontal() { }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params object[] options) { return scrollPosition; }

        public static void EndScrollView() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawCube(Vector3 center, Vector3 size) { }

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
