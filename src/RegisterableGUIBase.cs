/*
 * A selectable slot of a RegisterableGUIGroupBase with a remove button: SetRemoveButton shows or
 * hides it, and a tap on it reports the slot's data through NotifyRemoveData. NotifySelectedData
 * passes on the base's selection, typed for RegisterableGUIData.
 */
using System;
using UnityEngine;

namespace IxvoVex.UI
{
    public abstract class RegisterableGUIBase : SelectableGUIBase
    {
        [SerializeField] private ButtonBase removeButton;

        public new event Action<RegisterableGUIData> NotifySelectedData;
        public event Action<RegisterableGUIData> NotifyRemoveData;

        public override void Init()
        {
            base.Init();
            base.NotifySelectedData += selected => NotifySelectedData?.Invoke((RegisterableGUIData)selected);
            removeButton.onValueChanged.AddListener(_ => NotifyRemoveData?.Invoke((RegisterableGUIData)data));
        }

        public void SetRemoveButton(bool enabled)
        {
            removeButton.gameObject.SetActive(enabled);
        }
    }
}
