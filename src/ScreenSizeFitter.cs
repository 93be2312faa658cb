/*
 * Each time the component is enabled, copies ReferenceCanvasSize.Size into its rect's sizeDelta;
 * Reset fills in the rect reference when the component is added.
 */
using TMPro;
using UnityEngine;

namespace IxvoVex.UI
{
    public class ScreenSizeFitter : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;

        private void Reset()
        {
            rectTransform = transform as RectTransform;
        }

        private void OnEnable()
        {
            Apply();
        }

        private void Apply()
        {
            rectTransform.sizeDelta = ReferenceCanvasSize.Size;
        }
    } 
}
