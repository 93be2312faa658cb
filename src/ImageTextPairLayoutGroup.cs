/*
 * Sizes a container to hold an icon and a line of text side by side. The width is the icon width
 * plus the gap plus the text's preferred width, and the height is the text's preferred height. The
 * first Setup waits one Update frame before measuring, then marks the group as ready and activates
 * it, while later calls measure at once. If the object is destroyed during that wait, the wait is
 * cancelled and the group stays uninitialised.
 */
using System;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxvoVex.UI
{
    public class ImageTextPairLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectTransform content;
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI label;
        [SerializeField] private float iconWidth;
        [SerializeField, Tooltip("アイコンと文字の間隔")] private float space;
        [SerializeField] private Align align;
        [SerializeField, Tooltip("アイコンを文字の後ろにする")] private bool isIconBehind;

        private bool isInit;

        public Image Icon => icon;
        public TextMeshProUGUI Label => label;

        private enum Align
        {
            Left,
            Center,
            Right
        }

        private Vector2 CurrentAlign
        {
            get
            {
                switch (align)
                {
                    case Align.Left:
                        return new(0.0f, 0.5f);
                    case Align.Center:
                        return new(0.5f, 0.5f);
                    case Align.Right:
                        return new(1.0f, 0.5f);
                    default:
                        return Vector2.zero;
                }
            }
        }

        public void Setup(string text)
        {
            label.text = text;
            // Once the first delayed setup has finished, measuring needs no further wait.
            if (isInit)
            {
                Refresh();
                return;
            }

            System.Threading.CancellationToken token = this.GetCancellationTokenOnDestroy();

            SetupAsync(token).Forget();
        }

        private async UniTask SetupAsync(System.Threading.CancellationToken token)
        {
            try
            {
                // If two Setup calls arrive before the wait ends, each starts its own wait, and
                // both measure the text that was set last.
                await UniTask.Yield(PlayerLoopTiming.Update, token);
                
                Refresh();
                isInit = true;
                this.gameObject.SetActive(true);
            }
            catch (OperationCanceledException) { }
        }

        private void Refresh()
        {
            // An icon 32 wide, a space of 8 and text 120 wide and 30 tall give a container of 160
            // by 30.
            content.sizeDelta = new(iconWidth + space + label.preferredWidth, label.preferredHeight);
        }

        private void SetPosition(RectTransform target, Vector2 vector2)
        {
            target.anchorMax = vector2;
            target.anchorMin = vector2;
            target.pivot = vector2;
            target.anchoredPosition = Vector2.zero;
        }
    } 
}
