/*
 * Routes text to one of four PopupMessageEntity windows chosen by WindowType, and Close shuts all
 * four at once; PopupManager calls Close on view changes and transitions.
 */
using UnityEngine;

namespace IxvoVex.UI
{
    public class PopupMessage : PopupGroupBase
    {
        [SerializeField] PopupMessageEntity message;
        [SerializeField] PopupMessageEntity notice;
        [SerializeField] PopupMessageEntity subtitles;
        [SerializeField] PopupMessageEntity system;

        enum WindowType
        {
            メッセージ,
            通知,
            ふれあい字幕,
            角隅通知,
        }

        /// <summary>
        /// Any unmatched value falls back to the main message window.
        /// </summary>
        PopupMessageEntity GetWindow(WindowType windowType)
        {
            switch (windowType)
            {
                case WindowType.メッセージ:
                    return message;

                case WindowType.通知:
                    return notice;

                case WindowType.ふれあい字幕:
                    return subtitles;

                case WindowType.角隅通知:
                    return system;

                default:
                    return message;
            }
        }

        public void SetMessage(string text)
        {
            Open(WindowType.メッセージ, text);
        }

        public void SetNoticeMessage(string text)
        {
            Open(WindowType.通知, text);
        }

        public void SetSubtitlesMessage(string text)
        {
            Open(WindowType.ふれあい字幕, text);
        }

        public void SetSystemMessage(string text)
        {
            Open(WindowType.角隅通知, text);
        }

        /// <summary>
        /// Only the chosen window receives text; the other windows are left as they are.
        /// </summary>
        void Open(WindowType windowType, string text)
        {
            GetWindow(windowType).SetText(text);
        }

        public override void Close()
        {
            message.Close();
            notice.Close();
            subtitles.Close();
            system.Close();
        }
    }
}
