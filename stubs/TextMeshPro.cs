/*
 * Stand-in for TextMesh Pro (TMPro): a text label that measures as a renderer would measure
 * monospace text, rich-text tags left out: each character is half the font size wide, each line
 * one font size tall.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
        public float fontSize { get; set; } = 36;

        private string[] Lines => string.IsNullOrEmpty(text) ? Array.Empty<string>() : Regex.Replace(text, "<[^>]*>", "").Split('\n');

        public float preferredWidth => Lines.Select(line => line.Length).DefaultIfEmpty(0).Max() * fontSize * 0.5f;
        public float preferredHeight => Lines.Length * fontSize;
    }
}
