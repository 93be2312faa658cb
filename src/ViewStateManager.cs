/*
 * Keeps the current view and the last view before it that was not an overlay. ChangeView moves to
 * a view and raises NotifyViewChanged; BackTitle and CloseTransition raise their own events. Menu
 * is the overlay view: it opens over the view before it.
 */
using System;
using UnityEngine;

namespace IxvoVex.UI
{
    public class ViewStateManager : Singleton<ViewStateManager>
    {
        public enum ViewId
        {
            Title,
            Frei,
            Menu
        }

        [SerializeField] private ViewId current;
        [SerializeField] private ViewId prevWithoutOverlay;

        public ViewId Current => current;
        public ViewId PrevWithoutOverlay => prevWithoutOverlay;

        public event Action<ViewId> NotifyViewChanged;
        public event Action NotifyBackTitle;
        public event Action NotifyCloseTransition;

        public bool IsOverlayView(ViewId viewId) => viewId == ViewId.Menu;

        public void ChangeView(ViewId viewId)
        {
            if (!IsOverlayView(current))
            {
                prevWithoutOverlay = current;
            }

            current = viewId;
            NotifyViewChanged?.Invoke(viewId);
        }

        public void BackTitle()
        {
            NotifyBackTitle?.Invoke();
        }

        public void CloseTransition()
        {
            NotifyCloseTransition?.Invoke();
        }
    }
}
