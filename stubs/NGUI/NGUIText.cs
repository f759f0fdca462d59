// Replacement for NGUI's NGUIText (NGUI is not part of this project): the text alignment values, and a plain estimate
// of the size text takes (no font is measured or drawn here): an ASCII character is half the font size wide, any other
// character (CJK) the full font size; a line is the font size high. NGUI colour/style codes ([ff0000], [-], [b]...) take
// no room.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified,
    }

    static readonly Regex sCodes = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisu]|/?sub|/?sup|/?url(?:=[^\]]*)?|c|/c)\]");

    // The text without its colour/style codes.
    internal static string StripCodes(string text)
    {
        return string.IsNullOrEmpty(text) ? "" : sCodes.Replace(text, "");
    }

    // The start of the text holding its first `visible` characters; colour/style codes are kept whole and not counted.
    internal static string CutVisible(string text, int visible)
    {
        if (string.IsNullOrEmpty(text)) return "";
        int i = 0, count = 0;
        while (i < text.Length && count < visible)
        {
            Match m = text[i] == '[' ? sCodes.Match(text, i) : null;
            if (m != null && m.Success && m.Index == i)
            {
                i += m.Length;
                continue;
            }
            i++;
            count++;
        }
        return text.Substring(0, i);
    }

    // How many characters the text shows (codes not counted).
    internal static int VisibleLength(string text) { return StripCodes(text).Length; }

    internal static float CharWidth(char c, int fontSize) { return c < 128 ? fontSize * 0.5f : fontSize; }

    // The lines the text falls into when wrapped at maxWidth (no wrapping when maxWidth <= 0 or wrap is false).
    internal static List<string> Lines(string text, int fontSize, float maxWidth, bool wrap)
    {
        List<string> lines = new List<string>();
        foreach (string raw in StripCodes(text).Replace("\r\n", "\n").Split('\n'))
        {
            if (!wrap || maxWidth <= 0f)
            {
                lines.Add(raw);
                continue;
            }
            int start = 0;
            float w = 0f;
            for (int i = 0; i < raw.Length; i++)
            {
                float cw = CharWidth(raw[i], fontSize);
                if (w + cw > maxWidth && i > start)
                {
                    lines.Add(raw.Substring(start, i - start));
                    start = i;
                    w = 0f;
                }
                w += cw;
            }
            lines.Add(raw.Substring(start));
        }
        return lines;
    }

    // Estimated width and height of the text (see above), wrapped at maxWidth when wrap is set.
    internal static Vector2 EstimateSize(string text, int fontSize, float maxWidth, bool wrap)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        float width = 0f;
        List<string> lines = Lines(text, fontSize, maxWidth, wrap);
        foreach (string line in lines)
        {
            float w = 0f;
            foreach (char c in line) w += CharWidth(c, fontSize);
            width = Math.Max(width, w);
        }
        return new Vector2(width, lines.Count * fontSize);
    }
}
