/*
 * Lays the active children out in one row along the top edge, running left to right or, in reverse
 * mode, right to left. It also resizes the container's width to fit that row exactly. Refresh
 * rebuilds the child list from the hierarchy, then sets the width from the active children, then
 * places each child.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace IxvoVex.UI
{
    public class CenteringLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private List<RectTransform> itemList;
        [SerializeField, Header("Config")] private bool isReverse;
        [SerializeField] private Vector2 spacing;

        public List<RectTransform> ItemList => itemList;

        private float MaxRowWidth
        {
            get
            {
                // Adds each active width plus one gap and removes the trailing gap; widths 100 and
                // 50 with spacing 10 give 160, and with no active children the result is minus
                // spacing.x.
                float width = 0;
                foreach (RectTransform item in itemList)
                {
                    if (!item.gameObject.activeSelf) { continue; }
                    width += item.rect.width + spacing.x;
                }

                return width - spacing.x;
            }
        }

        private float NextX(float x, float width)
        {
            if (isReverse)
            {
                // In reverse mode the items are anchored to the right edge and x moves leftward,
                // so positions after the first are negative.
                return x - width - spacing.x;
            }

            return x + width + spacing.x;
        }

        
        private void Reset()
        {
            rectTransform = transform as RectTransform;
            spacing = new Vector2(0, 0);
            itemList = new List<RectTransform>();
        }

        [Button("Refresh (Runでは使用不可)")]
        public void Refresh()
        {
            UpdateItemList();
            // Only the width changes; the height is kept.
            rectTransform.sizeDelta = new Vector2(MaxRowWidth, rectTransform.sizeDelta.y);

            UpdateAlignAtFlexible();
        }
        
        private void UpdateItemList()
        {
            itemList.Clear();
            foreach (Transform child in transform)
            {
                // Every child is collected, inactive ones included, and the width and placement
                // steps skip the inactive ones.
                itemList.Add(child.transform as RectTransform);
            }
        }
        
        private void UpdateAlignAtFlexible()
        {
            float x = 0;
            foreach (RectTransform item in itemList)
            {
                if (!item.gameObject.activeSelf) { continue; }
                SetPosition(item, new Vector2(x, 0));
                
                float width = item.rect.width;
                x = NextX(x, width);
            }
        }

        private void SetPosition(RectTransform target, Vector2 vector2)
        {
            // Anchor and pivot sit on the top-left corner, or the top-right corner in reverse
            // mode, so x is measured from that edge.
            float pivotX = isReverse ? 1 : 0;
            target.anchorMax = new Vector2(pivotX, 1);
            target.anchorMin = new Vector2(pivotX, 1);
            target.pivot = new Vector2(pivotX, 1);
            target.anchoredPosition = vector2;
        }
    } 
}
