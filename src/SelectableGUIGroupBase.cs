/*
 * Coordinates a fixed set of selectable slots so that entries in dataList are selected by item id,
 * and publishes the chosen id through NotifySelectedItemIdChanged. Init must run before Clear or
 * Unselect, because it creates dataList. OnSelected is protected and is not subscribed here, so it
 * runs only where a derived class wires it to its slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
// ReSharper disable once RedundantUsingDirective
using JetBrains.Annotations;

namespace IxvoVex.UI
{
    public class SelectableGUIGroupBase : MonoBehaviour
    {
        [SerializeField] protected List<SelectableGUIBase> itemList;
        protected List<SelectableGUIData> dataList;
        private int selectedItemId;

        public event Action<int> NotifySelectedItemIdChanged;
        
        public virtual int SelectedItemId
        {
            get => selectedItemId;
            protected set
            {
                if (selectedItemId == value) { return; }
                selectedItemId = value;
                NotifySelectedItemIdChanged?.Invoke(selectedItemId);
            }
        }
        
        public virtual void Init()
        {
            dataList = new List<SelectableGUIData>();
            foreach (SelectableGUIBase item in this.itemList)
            {
                item.Init();
            }
        }
        
        /// <summary>
        /// アイテム・データリストをクリアし
        /// </summary>
        protected void Clear()
        {
            Unselect();
            dataList.Clear();
            foreach (SelectableGUIBase item in this.itemList)
            {
                item.gameObject.SetActive(value: false);
            }
        }
        
        public void Unselect()
        {
            foreach (SelectableGUIData data in dataList)
            {
                if (!data.IsSelected) { continue; }
                data.IsSelected = false;

                // At most one entry is expected to be selected, so the loop stops at the first one
                // it finds.
                break;
            }

            // Writing the field bypasses the setter, so no change event fires.
            selectedItemId = 0;
        }

        /// <summary>
        /// 選択された
        /// </summary>
        protected void OnSelected(SelectableGUIData data)
        {
            if (data == null)
            {
                SelectedItemId = 0;
                return;
            }

            foreach (SelectableGUIData item in dataList)
            {
                // Matching is by ItemId, so entries that share an id all become selected, and the
                // last match decides SelectedItemId.
                item.IsSelected = data.ItemId == item.ItemId;
                if (item.IsSelected)
                {
                    SelectedItemId = item.ItemId;
                }
            }
        }
    }
}
