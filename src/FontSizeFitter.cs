/*
 * Every frame, resets the text to its base size, measures it, and if it is taller than the rect,
 * shrinks it halfway toward a proportional fit: with base 40, rect height 50 and preferred height
 * 100, the size becomes 40 - (40 - 20) * 0.5 = 30.
 */
using TMPro;
using UnityEngine;

namespace IxvoVex.UI
{
    public class FontSizeFitter : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private float fontSize = 40;
        
        private void Update()
        {
            text.fontSize = fontSize;
            if (text.preferredHeight > rectTransform.sizeDelta.y)
            {
                float adjustFontSize = fontSize - (fontSize - fontSize * rectTransform.sizeDelta.y / text.preferredHeight) * 0.5f;
                text.fontSize = adjustFontSize;
                return;
            }
            text.fontSize = fontSize;
        }
    }
}
