/*
 * Base for the popup groups that PopupManager drives: Init shows all direct children, Clear
 * defaults to Close, and Hide only toggles the shared CanvasGroup alpha.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace IxvoVex.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class PopupGroupBase : SerializedMonoBehaviour
    {
        [SerializeField] CanvasGroup canvasGroup;

        internal virtual void Init()
        {
            foreach (Transform child in transform)
            {
                 child.gameObject.SetActive(true);
            }
        }

        internal virtual void Clear()
        {
            Close();
        }

        public virtual void Close()
        {

        }

        internal void Hide(bool isOn)
        {
            canvasGroup.alpha = isOn ? 0 : 1;
        }
    }
}
