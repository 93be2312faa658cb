/*
 * Keeps an ordered list of registered entries and mirrors it onto a fixed pool of scene slots,
 * where entry i fills slot i and any leftover slots are hidden. Init must run first, because it
 * creates the list and subscribes to every slot's select and remove events, which come back into
 * OnSelected and Remove. Add and every removal raise NotifyAdd or NotifyRemove first and then call
 * Refresh to redraw. SelectedItemId raises its event only when the id actually changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace IxvoVex.UI
{
    public abstract class RegisterableGUIGroupBase : MonoBehaviour
    {
        /// <summary>
        /// The pool size caps how many entries can be shown, and IsMax compares the entry count
        /// against it.
        /// </summary>
        [SerializeField] private List<RegisterableGUIBase> itemList;
        protected List<RegisterableGUIData> dataList;

        public IEnumerable<RegisterableGUIData> DataList => dataList;

        private int selectedItemId;

        public int SelectedItemId
        {
            get => selectedItemId;
            private set
            {
                if (selectedItemId == value) { return; }
                selectedItemId = value;
                NotifySelectedItemIdChanged?.Invoke(selectedItemId);
            }
        }

        public event Action<int> NotifySelectedItemIdChanged;

        public int Count => dataList.Count;
        public bool IsMax => dataList.Count >= this.itemList.Count;

        public virtual void Init()
        {
            dataList = new List<RegisterableGUIData>();
            foreach (RegisterableGUIBase item in this.itemList)
            {
                item.Init();
                item.NotifySelectedData += OnSelected;
                item.NotifyRemoveData += OnRemove;
            }

            // Clearing after wiring the slots leaves every slot hidden and nothing selected.
            Clear();
        }

        public virtual void Clear()
        {
            Unselect();
            dataList.Clear();
            foreach (RegisterableGUIBase item in this.itemList)
            {
                item.gameObject.SetActive(value: false);
            }
        }

        public void Unselect()
        {
            foreach (RegisterableGUIData data in dataList)
            {
                if (!data.IsSelected) { continue; }
                data.IsSelected = false;
                break;
            }

            // The backing field is written directly, so clearing the selection here raises no
            // NotifySelectedItemIdChanged event.
            selectedItemId = 0;
        }

        protected virtual void Refresh()
        {
            // After the first loop, i equals the entry count, and the second loop hides every slot
            // from there on; with 3 slots and 2 entries, slots 0 and 1 are shown and slot 2 is
            // hidden.
            int i = 0;
            foreach (RegisterableGUIData data in dataList)
            {
                RegisterableGUIBase item = this.itemList[i];
                item.SetData(data);
                item.SetRemoveButton(enabled: data.Removable);
                item.gameObject.SetActive(value: true);
                i++;
            }

            for (; i < this.itemList.Count; i++)
            {
                this.itemList[i].gameObject.SetActive(value: false);
            }
        }

        public event Action NotifyAdd;

        public virtual void Add(int itemId, int dataId, bool removable)
        {
            RegisterableGUIData data = new RegisterableGUIData(itemId, dataId, removable);
            dataList.Add(data);
            NotifyAdd?.Invoke();
            Refresh();
        }

        public event Action NotifyRemove;

        public virtual void RemoveAtLast()
        {
            // Last throws on an empty list, so this expects at least one entry.
            dataList.Remove(dataList.Last());
            NotifyRemove?.Invoke();
            Refresh();
        }

        protected virtual void Remove(RegisterableGUIData data)
        {
            dataList.Remove(data);
            NotifyRemove?.Invoke();

            Refresh();
        }

        private void OnSelected(RegisterableGUIData data)
        {
            // A null argument comes from a slot being switched off; only the id is reset here, and
            // the entries' flags are left as they are.
            if (data == null)
            {
                SelectedItemId = 0;
                return;
            }

            foreach (RegisterableGUIData item in dataList)
            {
                // Every entry is rewritten, so any earlier selection is cleared and only entries
                // equal to the chosen one stay selected.
                item.IsSelected = data.Equals(item);
                if (item.IsSelected)
                {
                    SelectedItemId = item.ItemId;
                }
            }
        }

        private void OnRemove(RegisterableGUIData data)
        {
            Remove(data);
        }
    }
}
