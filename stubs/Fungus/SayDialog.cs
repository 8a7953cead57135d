// Stand-in for Fungus: the dialog that shows what a Say command says, through its Writer.
// When a line asked to fade is done and no other line follows, the dialog fades out (its
// CanvasGroup, if it has one) and hides. ForceHide is the game's own addition to this library.
using System;
using UnityEngine;

namespace Fungus
{
    public class SayDialog : MonoBehaviour
    {
        /// <summary>The dialog Say commands use; found in the scene when not set.</summary>
        public static SayDialog ActiveSayDialog;

        public float fadeDuration = 0.25f;

        protected Writer writer;
        bool fadeWhenDone;
        float fadeTimer;

        public static SayDialog GetSayDialog()
        {
            if (ActiveSayDialog == null) ActiveSayDialog = FindObjectOfType<SayDialog>();
            return ActiveSayDialog;
        }

        protected virtual void Awake() => GetWriter();

        public virtual Writer GetWriter()
        {
            if (writer == null) writer = GetComponent<Writer>();
            if (writer == null) writer = gameObject.AddComponent<Writer>();
            return writer;
        }

        public virtual void SetActive(bool state)
        {
            if (state)
            {
                fadeTimer = 0f;
                SetAlpha(1f);
            }
            gameObject.SetActive(state);
        }

        /// <summary>Writes the text, waits for the confirm input if asked, then calls onComplete.
        /// Voice-over is not played here (no audio).</summary>
        public virtual void Say(string text, bool clearPrevious, bool waitForInput, bool fadeWhenDone, bool stopVoiceover,
            bool waitForVO, AudioClip voiceOverClip, Action onComplete)
        {
            if (!gameObject.activeSelf) SetActive(true);
            this.fadeWhenDone = fadeWhenDone;
            fadeTimer = 0f;
            SetAlpha(1f);
            GetWriter().Write(text, clearPrevious, waitForInput, onComplete);
        }

        /// <summary>The game's own addition: hides the dialog at once and stops the line being
        /// written (its callback is not called); clearText also empties the text.</summary>
        public virtual void ForceHide(bool clearText)
        {
            GetWriter().Stop();
            if (clearText) writer.SetText("");
            fadeWhenDone = false;
            gameObject.SetActive(false);
        }

        protected virtual void LateUpdate()
        {
            if (!fadeWhenDone || writer == null || writer.IsWriting || writer.IsWaitingForInput) return;
            fadeTimer += Time.deltaTime;
            SetAlpha(fadeDuration > 0f ? Mathf.Clamp01(1f - fadeTimer / fadeDuration) : 0f);
            if (fadeTimer >= fadeDuration)
            {
                fadeWhenDone = false;
                gameObject.SetActive(false);
            }
        }

        void SetAlpha(float alpha)
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group != null) group.alpha = alpha;
        }
    }
}
