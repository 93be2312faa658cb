/*
 * Each time it is enabled, resizes its rect to the target text's preferred size on each chosen
 * axis and keeps the current size on the other axis. Padding is added on both sides, so with x on,
 * text 100 wide and padding.x 10, the width becomes 120.
 */
using TMPro;
using UnityEngine;

namespace IxvoVex.UI
{
    public class RectSizeFitter : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private TextMeshProUGUI target;
        [SerializeField] private bool x;
        [SerializeField] private bool y;
        [SerializeField] private Vector2 padding;

        private void Reset()
        {
            rectTransform = transform as RectTransform;
        }

        private void OnEnable()
        {
            Refresh();
        }

        private void Refresh()
        {
            rectTransform.sizeDelta = new Vector2(x ? target.preferredWidth + padding.x * 2 : rectTransform.sizeDelta.x, y ? target.preferredHeight + padding.y * 2 : rectTransform.sizeDelta.y);
        }
    } 
}
