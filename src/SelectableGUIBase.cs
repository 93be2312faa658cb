/*
 * Binds one toggle button to a shared SelectableGUIData object. A tap writes the data's selection
 * and reports it upward through NotifySelectedData. Changes to the data's selection or
 * interactable state come back through its events and redraw the button. SetData must be called
 * before the first tap, because Select reads the data field, and the data raises events only on
 * real changes, which stops this loop from repeating.
 */
using System;
using UnityEngine;

namespace IxvoVex.UI
{
    public abstract class SelectableGUIBase : MonoBehaviour
    {
        [SerializeField] protected ButtonBase button;
        protected SelectableGUIData data;
        
        public event Action<SelectableGUIData> NotifySelectedData;

        public virtual void Init()
        {
            // The button is optional; without one, this item never reports taps.
            if (button)
            {
                button.onValueChanged.AddListener(OnTapSelect);
            }
        }
        
        public void SetData(SelectableGUIData data)
        {
            // Data that this slot showed before stops redrawing it.
            if (this.data != null)
            {
                this.data.NotifySelected -= OnSelected;
                this.data.NotifyInteractableChanged -= OnInteractableChanged;
            }
            this.data = data;
            // Unsubscribing first means a repeated SetData call with the same data adds no
            // duplicate handler.
            data.NotifySelected -= OnSelected;
            data.NotifySelected += OnSelected;

            data.NotifyInteractableChanged -= OnInteractableChanged;
            data.NotifyInteractableChanged += OnInteractableChanged;
            
            Setup(data.ItemId);
        }

        protected virtual void Setup(int itemId)
        {
            
        }

        private void Refresh()
        {
            button.SetValueWithoutNotify = data.IsSelected;
            button.Interactable = data.Interactable;
        }

        protected void Select(bool isOn)
        {
            data.IsSelected = isOn;
            // Turning the toggle off reports null rather than the data, and the groups treat null
            // as clearing the selection id.
            NotifySelectedData?.Invoke(isOn ? data : null);
        }

        private void OnSelected(bool isOn)
        {
            Refresh();
        }

        private void OnInteractableChanged(bool isOn)
        {
            Refresh();
        }

        private void OnTapSelect(bool isOn)
        {
            Select(isOn);
        }
    }

    public class SelectableGUIData
    {
        public readonly int itemId;
        private readonly int dataId;
        private bool isSelected;
        private bool interactable;

        public int ItemId => itemId;
        public int DataId => dataId;

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value) { return; }
                isSelected = value;
                NotifySelected?.Invoke(isSelected);
            }
        }

        public bool Interactable
        {
            get => interactable;
            set
            {
                if (interactable == value) { return; }
                interactable = value;
                NotifyInteractableChanged?.Invoke(interactable);
            }
        }
        public event Action<bool> NotifySelected;
        public event Action<bool> NotifyInteractableChanged;
        /// <summary>
        /// Items start interactable and unselected, and dataId is -1 when the caller does not give
        /// one.
        /// </summary>
        public SelectableGUIData(int itemId, int dataId = -1)
        {
            this.itemId = itemId;
            this.dataId = dataId;
            interactable = true;
        }
    }
}
