/*
 * One message window: SetText writes its label and shows its content, Close hides the content.
 * The entity's own object stays active, as PopupGroupBase.Init leaves it.
 */
using TMPro;
using UnityEngine;

namespace IxvoVex.UI
{
    public class PopupMessageEntity : MonoBehaviour
    {
        [SerializeField] private GameObject content;
        [SerializeField] private TextMeshProUGUI label;

        public void SetText(string text)
        {
            label.text = text;
            content.SetActive(true);
        }

        public void Close()
        {
            content.SetActive(false);
        }
    }
}
