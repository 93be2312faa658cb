/*
 * Singleton that wires the popup groups to dialog and view events: it initializes them on Awake,
 * hides them while a dialog or overlay view is open, and clears them when returning to the title
 * or leaving a hidden screen. The hidden flag is exposed as IsBusy, which pauses popup countdowns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxvoVex.UI
{
    public class PopupManager : Singleton<PopupManager>
    {
        [SerializeField] PopupGainItem popupGainItem;
        [SerializeField] PopupMessage popupMessage;
        [SerializeField] PopupTips popupTips;
        [SerializeField] PopupHeroineLike popupHeroineLike;

        public PopupGainItem PopupGainItem => popupGainItem;
        public PopupMessage PopupMessage => popupMessage;
        public PopupTips PopupTips => popupTips;

        public PopupHeroineLike PopupHeroineLike => popupHeroineLike;

        /// <summary>
        /// Only these three groups are initialized, cleared and hidden here; the heroine like popup
        /// handles view changes itself.
        /// </summary>
        IEnumerable<PopupGroupBase> Items => new PopupGroupBase[]
        {
            popupGainItem, popupMessage, popupTips
        };

        bool hidden;
        public bool IsBusy => hidden;

        void Awake()
        {
            Init();
        }

        void Init()
        {
            DialogManager.Instance.NotifyOpen += OnOpenDialog;
            ViewStateManager.Instance.NotifyBackTitle += OnBackTitle;
            ViewStateManager.Instance.NotifyCloseTransition += OnCloseTransition;
            ViewStateManager.Instance.NotifyViewChanged += OnViewChanged;

            hidden = false;

            foreach (var item in Items)
            {
                item.Init();
            }
        }

        void Clear()
        {
            hidden = false;

            foreach (var item in Items)
            {
                item.Clear();
            }
        }

        void Hide(bool isOn)
        {
            hidden = isOn;

            foreach (var item in Items)
            {
                item.Hide(isOn);
            }
        }

        void OnOpenDialog(bool isOpen)
        {
            Hide(isOpen);
        }

        void OnBackTitle()
        {
            Clear();
        }

        void OnCloseTransition()
        {
            foreach (var item in Items)
            {
                // Sets alpha to 0 without setting hidden, so entity countdowns keep running while
                // the transition covers them.
                item.Hide(true);
            }

            popupMessage.Close();
        }

        void OnViewChanged(ViewStateManager.ViewId viewId)
        {
            // Popups waiting behind a dialog or overlay are discarded when the new view is not the
            // one shown before the overlay.
            if (hidden && ViewStateManager.Instance.PrevWithoutOverlay != viewId)
            {
                Clear();
            }

            // On a non-overlay view this also sets alpha back to 1, undoing OnCloseTransition.
            Hide(ViewStateManager.Instance.IsOverlayView(viewId));
            popupMessage.Close();
        }
    }
}
