/*
 * Shows an affection gauge popup when HeroineManager reports a positive like gain: the gauge
 * starts at the old value, fills to the new one, and swaps the rank image with an effect if the
 * rank rose. Each gain cancels any running sequence and restarts it, and a view change cancels it
 * and hides the content. The sequence is a timed async chain guarded by one cancellation token,
 * and its cancellation is swallowed.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using IxvoVex.EventBus;
using IxvoVex.GameConfig;
using IxvoVex.GameItemDB;
using IxvoVex.PlayData;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IxvoVex.UI
{
    public class PopupHeroineLike : PopupGroupBase
    {
        [Serializable]
        internal class GUI
        {
            [SerializeField] internal GameObject content;
            [SerializeField] internal Image icon;
            [SerializeField] internal Image rank;
            [SerializeField] internal LikeLevelGauge gauge;

            internal void Open()
            {
                content.SetActive(true);
            }

            internal void Close()
            {
                gauge.Clear();
                content.SetActive(false);
            }
        }

        [Serializable]
        internal class RankUpDirection
        {
            [SerializeField] internal GameObject particle;
            /// <summary>
            /// Seconds held after the rank-up effect starts, before the final one-second wait.
            /// </summary>
            [SerializeField] internal float time = 1.5f;
            [SerializeField] internal UnityEvent onPlay;

            internal void Close()
            {
                // particle is optional; Unity's null check lets a scene without it skip the
                // effect.
                if (particle) particle.SetActive(false);
            }

            internal void Play()
            {
                if (particle) particle.SetActive(true);
                onPlay?.Invoke();
            }
        }

        [SerializeField] GUI gui;
        [SerializeField] RankUpDirection rankUpDirection;
        [SerializeField] UnityEvent onBeginOpen;
        [SerializeField] UnityEvent onEndShowing;

        CancellationTokenSource cts = new();

        /// <summary>
        /// True from the first gui.Open until Close; OpenAsync itself never hides the content.
        /// </summary>
        public bool IsRunning => gui.content.activeInHierarchy;

        void OnEnable()
        {
            HeroineManager.Instance.NotifyLikeChanged += OnLikeChanged;
            ViewStateManager.Instance.NotifyViewChanged += OnViewChanged;
        }

        void OnApplicationQuit()
        {
            enabled = false;
        }

        void OnDisable()
        {
            // Cancelling here stops a sequence that is still awaiting when the object is disabled.
            cts.Cancel();
            HeroineManager.Instance.NotifyLikeChanged -= OnLikeChanged;
            ViewStateManager.Instance.NotifyViewChanged -= OnViewChanged;
        }

        void Open(HeroineGainValueInfo info)
        {
            // No popup while the view is Frei, and losses or zero gains are ignored.
            if (ViewStateManager.Instance.Current == ViewStateManager.ViewId.Frei) return;
            if (info.value <= 0) return;

            onBeginOpen?.Invoke();

            cts.Cancel();
            cts = new CancellationTokenSource();
            OpenAsync(info, cts.Token).Forget();
        }

        async UniTask OpenAsync(HeroineGainValueInfo info, CancellationToken token)
        {
            try
            {
                // heroine.Like already includes the gain, so the starting value is rebuilt by
                // subtraction: a Like of 120 after a gain of 30 starts the gauge at 90.
                var heroine = HeroineManager.Instance.Heroines[info.id];
                var current = heroine.Like - info.value; //元の値
                var currentRank = heroine.GetLikeRank(heroine.GetLikeLevel(current));

                //初期化
                gui.icon.sprite = GameConfigManager.Instance.UISettingData.FaceIcons[info.id + 1];
                // The rank image starts at the pre-gain rank, so a rank rise can be shown by
                // swapping it later.
                gui.rank.sprite = heroine.GetLikeRankImage(currentRank);
                gui.gauge.Setup(heroine, current);
                // Any effect left from an earlier run is switched off before the new run begins.
                rankUpDirection.Close();

                gui.Open();
                await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: token);

                //好感度上昇
                SoundEventBus.PlayUiSe(UISound.好感度UPポップ);
                // The gauge is given the current like as its target, filling from the value passed
                // to Setup.
                gui.gauge.GainValue(heroine.Like);
                await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: token);

                // Compares the rank after the gain with the rank derived from the pre-gain value.
                if (heroine.LikeRank > currentRank) //好感度レベルup
                {
                    SoundEventBus.PlayUiSe(UISound.好感度LvUP);
                    gui.rank.sprite = heroine.GetLikeRankImage(heroine.LikeRank);

                    rankUpDirection.Play();
                    await UniTask.Delay(TimeSpan.FromSeconds(rankUpDirection.time),
                        cancellationToken: token);
                }

                // Without a rank rise the whole run takes 2.2 s; with one and the default time of
                // 1.5 s, it takes 3.7 s.
                await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: token);

                rankUpDirection.Close();

                // onEndShowing fires only when the sequence runs to the end, not when it is
                // cancelled.
                onEndShowing?.Invoke();

                heroine = null;
            }
            catch (OperationCanceledException) { }
        }

        public override void Close()
        {
            cts.Cancel();
            gui.Close();
        }

        void OnLikeChanged(HeroineGainValueInfo info)
        {
            Open(info);
        }

        /// <summary>
        /// Any view change cancels the sequence and hides the gauge.
        /// </summary>
        void OnViewChanged(ViewStateManager.ViewId viewId)
        {
            Close();
        }
    }
}
