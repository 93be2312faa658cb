/*
 * A toggle button: a tap on an interactable button flips its value and raises onValueChanged with
 * the new value, while a tap on one that is not interactable does nothing. SetValueWithoutNotify
 * sets the value without the event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace IxvoVex.UI
{
    public class ButtonBase : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private bool value;
        [SerializeField] private bool interactable = true;

        public UnityEvent<bool> onValueChanged = new();

        public bool SetValueWithoutNotify { set => this.value = value; }
        public bool Interactable { set => interactable = value; }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!interactable) { return; }
            value = !value;
            onValueChanged.Invoke(value);
        }
    }
}
