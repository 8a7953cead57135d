// Stand-in for Fungus: text tags in story text. TextTagParser splits a text into words and
// {tag} tokens ({b} {/b} {i} {/i} {color=x} {/color} {w} {w=t} {wi} {wc} {c} {x}); CustomTag
// components define extra tags that are replaced by other text while they are active.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// Tokenize scans the text for {…} spans, turns each known tag into a typed token carrying its
    /// optional =parameter, and keeps the text between tags, along with any unknown tag, as Words
    /// tokens, joining adjacent ones into one; CustomTag components list themselves in
    /// activeCustomTags while enabled.
    /// </summary>
    public enum TokenType
    {
        Words, BoldStart, BoldEnd, ItalicStart, ItalicEnd, ColorStart, ColorEnd,
        Wait, WaitForInputNoClear, WaitForInputAndClear, Clear, Exit,
    }

    public class TextTagToken
    {
        public TokenType type = TokenType.Words;
        public List<string> paramList = new List<string>();
    }

    public static class TextTagParser
    {
        static readonly Regex tagPattern = new Regex(@"\{[^{}]*\}");

        public static List<TextTagToken> Tokenize(string storyText)
        {
            var tokens = new List<TextTagToken>();
            int pos = 0;
            foreach (Match m in tagPattern.Matches(storyText ?? ""))
            {
                if (m.Index > pos) AddWords(tokens, storyText.Substring(pos, m.Index - pos));
                TextTagToken tag = ParseTag(m.Value.Substring(1, m.Value.Length - 2));
                if (tag != null) tokens.Add(tag);
                else AddWords(tokens, m.Value);
                pos = m.Index + m.Length;
            }
            if (storyText != null && pos < storyText.Length) AddWords(tokens, storyText.Substring(pos));
            return tokens;
        }

        static void AddWords(List<TextTagToken> tokens, string words)
        {
            if (tokens.Count > 0 && tokens[tokens.Count - 1].type == TokenType.Words) tokens[tokens.Count - 1].paramList[0] += words;
            else tokens.Add(new TextTagToken { type = TokenType.Words, paramList = { words } });
        }

        /// <summary>A known tag, or null (the text is then kept as words).</summary>
        static TextTagToken ParseTag(string tag)
        {
            string name = tag, param = null;
            int eq = tag.IndexOf('=');
            if (eq >= 0)
            {
                name = tag.Substring(0, eq).Trim();
                param = tag.Substring(eq + 1).Trim();
            }
            TokenType type;
            switch (name)
            {
                case "b": type = TokenType.BoldStart; break;
                case "/b": type = TokenType.BoldEnd; break;
                case "i": type = TokenType.ItalicStart; break;
                case "/i": type = TokenType.ItalicEnd; break;
                case "color": type = TokenType.ColorStart; break;
                case "/color": type = TokenType.ColorEnd; break;
                case "w": type = TokenType.Wait; break;
                case "wi": type = TokenType.WaitForInputNoClear; break;
                case "wc": type = TokenType.WaitForInputAndClear; break;
                case "c": type = TokenType.Clear; break;
                case "x": type = TokenType.Exit; break;
                // This stub knows only the tags above; Fungus also parses others, such as {s=…}
                // for writing speed and {vpunch}, which here stay plain words.
                default: return null;
            }
            var token = new TextTagToken { type = type };
            if (param != null) token.paramList.Add(param);
            return token;
        }
    }

    /// <summary>A tag of the project's own, replaced by other text (e.g. rich text markup).</summary>
    public class CustomTag : MonoBehaviour
    {
        public static readonly List<CustomTag> activeCustomTags = new List<CustomTag>();

        public string tagStartSymbol = "";
        public string tagEndSymbol = "";
        public string replaceTagStartWith = "";
        public string replaceTagEndWith = "";

        public string TagStartSymbol => tagStartSymbol;
        public string TagEndSymbol => tagEndSymbol;
        public string ReplaceTagStartWith => replaceTagStartWith;
        public string ReplaceTagEndWith => replaceTagEndWith;

        protected virtual void OnEnable()
        {
            if (!activeCustomTags.Contains(this)) activeCustomTags.Add(this);
        }

        protected virtual void OnDisable() => activeCustomTags.Remove(this);
    }
}
