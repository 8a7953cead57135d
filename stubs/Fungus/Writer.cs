// Stand-in for Fungus: the typewriter. Writes a text into a text component a few characters a
// frame, following the text tags, and waits for the confirm input (the engine's virtual button
// "Space") when asked. Confirm while writing shows the rest of the line at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Fungus
{
    public class Writer : MonoBehaviour
    {
        /// <summary>While true, writing and waiting for input hold still.</summary>
        public static bool Paused;

        /// <summary>Characters a second; 0 writes at once.</summary>
        public float writingSpeed = 60f;

        /// <summary>Where the text goes: any component with a string 'text' field or property
        /// (Text, TextMeshPro). When empty, the first such component in this object's children.</summary>
        public Component targetText;

        string written = "";
        bool inputFlag;
        int startFrame;
        Coroutine routine;

        public bool IsWriting { get; private set; }
        public bool IsWaitingForInput { get; private set; }

        /// <summary>The text shown so far, with its markup.</summary>
        public string Text => written;

        /// <summary>The confirm input: finishes the line being written, or ends the wait.</summary>
        public virtual void OnNextLineEvent() => inputFlag = true;

        /// <summary>Starts writing; a write already going is stopped without its callback.</summary>
        public virtual void Write(string content, bool clear, bool waitForInput, Action onComplete)
        {
            Stop();
            if (clear) written = "";
            inputFlag = false;
            startFrame = Time.frameCount;
            IsWriting = true;
            routine = StartCoroutine(DoWrite(content, waitForInput, onComplete));
        }

        public virtual void Stop()
        {
            if (routine != null) StopCoroutine(routine);
            routine = null;
            IsWriting = false;
            IsWaitingForInput = false;
        }

        public virtual void SetText(string text)
        {
            written = text ?? "";
            Show(written);
        }

        protected virtual void Update()
        {
            // The press that started the line does not also skip it; a paused game (time scale
            // 0, menus) does not take it either.
            if ((IsWriting || IsWaitingForInput) && !Paused && Time.timeScale > 0f && Time.frameCount != startFrame
                && Input.GetButtonDown("Space"))
            {
                OnNextLineEvent();
            }
        }

        bool TakeInput()
        {
            bool taken = inputFlag && !Paused;
            if (taken) inputFlag = false;
            return taken;
        }

        IEnumerator DoWrite(string content, bool waitForInput, Action onComplete)
        {
            var open = new List<string>();
            bool skipping = false;
            float budget = 0f;
            foreach (TextTagToken token in TextTagParser.Tokenize(content))
            {
                if (token.type == TokenType.Exit) break;
                string param = token.paramList.Count > 0 ? token.paramList[0] : null;
                switch (token.type)
                {
                    case TokenType.Words:
                        foreach (char c in param ?? "")
                        {
                            written += c;
                            if (skipping || writingSpeed <= 0f) continue;
                            budget -= 1f / writingSpeed;
                            while (budget < 0f && !skipping)
                            {
                                Show(written, open);
                                yield return null;
                                if (!Paused) budget += Time.deltaTime;
                                if (TakeInput()) skipping = true;
                            }
                        }
                        break;
                    case TokenType.BoldStart: Open(open, "<b>", "</b>"); break;
                    case TokenType.ItalicStart: Open(open, "<i>", "</i>"); break;
                    case TokenType.ColorStart: Open(open, "<color=" + param + ">", "</color>"); break;
                    case TokenType.BoldEnd:
                    case TokenType.ItalicEnd:
                    case TokenType.ColorEnd:
                        Close(open);
                        break;
                    case TokenType.Wait:
                        if (skipping) break;
                        float seconds = float.TryParse(param, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s) ? s : 1f;
                        Show(written, open);
                        while (seconds > 0f && !skipping)
                        {
                            yield return null;
                            if (!Paused) seconds -= Time.deltaTime;
                            if (TakeInput()) skipping = true;
                        }
                        break;
                    case TokenType.WaitForInputNoClear:
                    case TokenType.WaitForInputAndClear:
                        yield return WaitForInput(open);
                        skipping = false;
                        budget = 0f;
                        if (token.type == TokenType.WaitForInputAndClear) written = "";
                        break;
                    case TokenType.Clear:
                        written = "";
                        break;
                }
            }
            Show(written, open);
            if (waitForInput) yield return WaitForInput(open);
            routine = null;
            IsWriting = false;
            IsWaitingForInput = false;
            onComplete?.Invoke();
        }

        IEnumerator WaitForInput(List<string> open)
        {
            Show(written, open);
            IsWaitingForInput = true;
            inputFlag = false;
            while (!TakeInput()) yield return null;
            IsWaitingForInput = false;
        }

        void Open(List<string> open, string markup, string closing)
        {
            written += markup;
            open.Add(closing);
        }

        void Close(List<string> open)
        {
            if (open.Count == 0) return;
            written += open[open.Count - 1];
            open.RemoveAt(open.Count - 1);
        }

        /// <summary>Shows the text with the tags still open closed at its end.</summary>
        void Show(string text, List<string> open = null)
        {
            var sb = new StringBuilder(text);
            if (open != null) for (int i = open.Count - 1; i >= 0; i--) sb.Append(open[i]);
            Component target = FindTarget();
            if (target == null) return;
            Type t = target.GetType();
            PropertyInfo p = t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.PropertyType == typeof(string) && p.CanWrite) p.SetValue(target, sb.ToString());
            else t.GetField("text", BindingFlags.Public | BindingFlags.Instance)?.SetValue(target, sb.ToString());
        }

        Component FindTarget()
        {
            if (targetText != null) return targetText;
            foreach (Component c in GetComponentsInChildren<Component>(true))
            {
                Type t = c.GetType();
                if (t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance)?.PropertyType == typeof(string)
                    || t.GetField("text", BindingFlags.Public | BindingFlags.Instance)?.FieldType == typeof(string))
                {
                    return targetText = c;
                }
            }
            return null;
        }
    }
}
