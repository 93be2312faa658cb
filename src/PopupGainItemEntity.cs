/*
 * Drives one pooled popup row: Open slides it in from the left, flashes its background from white
 * to black and starts a countdown, and Clear hides it and tells the owning PopupGainItem through
 * NotifyClose. The countdown pauses while PopupManager reports busy, and when it expires a short
 * alpha fade leads into Clear. For heroine-parameter rows an extra async step plays a sound and
 * advances the gauge after the flash; a new Open or a Clear cancels that step.
 */
using System;
using System.Threading;
using Cysharp.Text;
using Cysharp.Threading.Tasks;
using IxvoVex.EventBus;
using IxvoVex.GameConfig;
using IxvoVex.GameItemDB;
using IxvoVex.PlayData;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxvoVex.UI
{
    public class PopupGainItemEntity : SerializedMonoBehaviour
    {
        [SerializeField] RectTransform rectTransform;
        [SerializeField] CanvasGroup canvasGroup;
        [SerializeField] Image bg;
        [SerializeField] TextMeshProUGUI value;
        [SerializeField] PopupItemGUI itemGUI;

        public event Action<PopupGainItemEntity> NotifyClose;

        /// <summary>
        /// Replaced on each Open; cancelling it stops a pending OpenAsync.
        /// </summary>
        CancellationTokenSource cts = new();

        /// <summary>
        /// Resting position captured in Init; Open restores its y and puts x one width to the left.
        /// </summary>
        Vector2 initPosition;
        float displayTime;

        public RectTransform RectTransform => rectTransform;
        public bool IsActive => gameObject.activeInHierarchy;

        void Update()
        {
            if (PopupManager.Instance.IsBusy)
            {
                return;
            }

            // Zero means no countdown is running, which is the state after Clear.
            if (displayTime > 0)
            {
                displayTime -= Time.deltaTime;

                if (displayTime <= 0)
                {
                    Close();
                }
            }
        }

        public void Init()
        {
            initPosition = rectTransform.anchoredPosition;
            Clear();
        }

        public void Clear()
        {
            cts.Cancel();

            LeanTween.cancel(RectTransform);

            gameObject.SetActive(false);
            displayTime = 0;

            // Fires on every Clear, including the one Init runs, and PopupGainItem drops the
            // entity from its active list in response.
            NotifyClose?.Invoke(this);
        }

        public void Open(PopupGainItem.QueueItem item, float displayTime)
        {
            var width = rectTransform.rect.width;
            rectTransform.anchoredPosition = new Vector2(-width, initPosition.y);

            itemGUI.Setup(item.itemType, item.itemId, item.num);
            value.text = FormattedDiffValueText(item, item.num);

            this.displayTime = displayTime;

            canvasGroup.alpha = 1;
            bg.color = Color.white;
            gameObject.SetActive(true);

            // The tweened value runs from 1 to 0 over 0.4 s, so UpdateColor turns the background
            // from white to black.
            LeanTween.value(gameObject, 1, 0, 0.4f)
                .setOnUpdate(UpdateColor);

            LeanTween.moveX(rectTransform, 0, 0.2f);

            cts.Cancel();
            cts = new CancellationTokenSource();
            OpenAsync(item, cts.Token).Forget();
        }

        string FormattedDiffValueText(PopupGainItem.QueueItem item, int value)
        {
            if (item.itemType == ItemType.ヒロインパラメータ)
            {
                return String.Empty;
            }

            // Values that value.IsRange(0, 1) accepts show no count.
            if (value.IsRange(0, 1))
            {
                return string.Empty;
            }

            var isLoss = value <= 0;
            var color = isLoss ? $"<color=#{ColorUtility.ToHtmlStringRGB(ColorDefine.Down)}>" : string.Empty;
            // Losses get a colour tag from ColorDefine.Down and gains of 2 or more get an x
            // prefix, with thousands separators: 1500 gives x1,500, and -3 gives the tag followed
            // by -3.
            return ZString.Format("{0}{1}{2:#,0}", color, value >= 2 ? "x" : "", value);
        }

        async UniTask OpenAsync(PopupGainItem.QueueItem item, CancellationToken token)
        {
            if (item.itemType != ItemType.ヒロインパラメータ)
            {
                return;
            }

            try
            {
                // The 0.4 s wait matches the background flash, so the gauge moves after it.
                await UniTask.Delay(TimeSpan.FromSeconds(0.4f), cancellationToken: token);

                var se = item.num < 0 ? UISound.好感度低下 : UISound.好感度上昇;
                var heroineParam = itemGUI.heroineParam as HeroineParamGUI;

                SoundEventBus.PlayUiSe(se);
                // itemId carries the HeroineParam value that PopupGainItem cast to int.
                heroineParam.GainValue(item.itemId);
            }
            catch (OperationCanceledException) { }
        }

        void Close()
        {
            // Fades from the current alpha rather than from 1, and Clear runs when the fade
            // completes.
            LeanTween.value(gameObject, canvasGroup.alpha, 0, 0.2f)
                .setOnUpdate(UpdateAlpha)
                .setOnComplete(Clear);
        }

        void UpdateColor(float f)
        {
            bg.color = new Color(f, f, f);
        }

        void UpdateAlpha(float f)
        {
            canvasGroup.alpha = f;
        }
    }
}
