/*
 * Shows one string from a list and steps through it with left and right buttons that are disabled
 * at either end. A tap does not move the index by itself. It hands ShiftLeft or ShiftRight to
 * NotifyTap listeners, who decide whether and when to run it. Only then does Index change, redraw
 * and raise NotifyValueChanged, while Setup and SetIndexWithoutNotify change the index silently.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace IxvoVex.UI
{
    public class HorizontalSelector : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI label;
        [SerializeField] private ButtonBase shiftLeftButton;
        [SerializeField] private ButtonBase shiftRightButton;

        [SerializeField] private int index;
        
        private int Index
        {
            get => index;
            set
            {
                // Out-of-range values are dropped, so ShiftLeft at index 0 does nothing and raises
                // no event.
                if (index == value || !IsRange(value)) { return; }
                index = value;
                Refresh();
                NotifyValueChanged?.Invoke(value);
            }
        }
        
        [SerializeField] private List<string> itemList;

        public event Action<Action> NotifyTap;
        public event Action<int> NotifyValueChanged;
        
        private bool IsRange(int value) => value.IsRange(0, itemList.Count - 1);

        public void Init()
        {
            this.shiftLeftButton.onValueChanged.AddListener(_ => OnTapShiftLeft());
            this.shiftRightButton.onValueChanged.AddListener(_ => OnTapShiftRight());
        }

        public void SetIndexWithoutNotify(int value)
        {
            if (index == value || !IsRange(value)) { return; }

            index = value;
            Refresh();
        }
        
        public void Setup(List<string> itemList, int index = 0)
        {
            this.itemList = itemList;
            // The index is stored here without the range check that the other setters apply.
            this.index = index;
            // Clear hides the shift buttons, so Setup shows them again.
            this.shiftLeftButton.gameObject.SetActive(true);
            this.shiftRightButton.gameObject.SetActive(true);
            Refresh();
        }

        public void Clear()
        {
            // Setup keeps the caller's list reference, so this empties the caller's own list.
            itemList.Clear();
            index = 0;
            this.label.text = "";
            this.shiftLeftButton.gameObject.SetActive(false);
            this.shiftRightButton.gameObject.SetActive(false);
        }
        
        private void Refresh()
        {
            this.label.text = itemList[index];
            // With 3 items at index 2, left stays enabled and right is disabled.
            shiftLeftButton.Interactable = index > 0;
            shiftRightButton.Interactable = index < itemList.Count - 1;
        }

        public void SetShiftRightInteractable(bool isOn)
        {
            shiftRightButton.Interactable = isOn;
        }

        public void ShiftLeft()
        {
            Index--;
        }
        
        public void ShiftRight()
        {
            Index++;
        }

        private void OnTapShiftLeft()
        {
            // Listeners receive the shift action rather than its result, so they can run it, delay
            // it or skip it.
            NotifyTap?.Invoke(ShiftLeft);
        }

        private void OnTapShiftRight()
        {
            NotifyTap?.Invoke(ShiftRight);
        }
    } 
}
