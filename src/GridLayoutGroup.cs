/*
 * Places active children on a grid of cell-sized slots that is computed ahead of time. The grid
 * can optionally be centred as a block of columns, and the container's height can grow to cover
 * the rows in use. Refresh collects the children and gives the n-th active child the n-th slot in
 * gridList, then sizes the container. gridList is filled only by RebuildGridList and must hold at
 * least as many slots as there are active children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;

namespace IxvoVex.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private bool isReverse;
        [SerializeField] private bool isCenter;
        [SerializeField] private bool autoSizing;
        [SerializeField] private int maxGridCount;
        [SerializeField] private Vector2 cellSize;
        [SerializeField] private Vector2 spacing;
        /// <summary>
        /// padding is read by index: 0 and 1 are the two sides, swapped in reverse mode, and 2 is
        /// the top.
        /// </summary>
        [SerializeField] private float[] padding;

        [SerializeField] private List<Vector2> gridList;
        [SerializeField] private List<RectTransform> itemList;

        private float PaddingLeft => padding[isReverse ? 1 : 0];
        private float PaddingRight => padding[isReverse ? 0 : 1];
        private float PaddingSide => padding[0] + padding[1];
        private float PaddingTop => padding[2];

        private float GetStartX
        {
            get
            {
                if (isCenter)
                {
                    // Centres the block of columns; with a width of 500, no padding and a
                    // MaxRowWidth of 460, x is 20, and in reverse mode the value is negated
                    // because x runs leftward from a right anchor.
                    float x = (rectTransform.rect.width - PaddingSide - MaxRowWidth) * 0.5f + PaddingLeft;
                    if (!isReverse)
                    {
                        return x;
                    }

                    return -x;
                }

                return PaddingLeft;
            }
        }

        private float MaxRowWidth
        {
            get
            {
                float width = 0;
                float cellWidth = cellSize.x;
                // Adds columns while one more still fits, and always counts at least one; with a
                // width of 500, cells 100 wide and spacing 20, it stops at four columns and
                // returns 460.
                do
                {
                    width += cellWidth + spacing.x;
                } while (rectTransform.rect.width - PaddingSide > width + cellWidth - spacing.x);

                return width - spacing.x;
            }
        }

        private void Reset()
        {
            rectTransform = transform as RectTransform;
            padding = new[] { 0f, 0f, 40f, 0f };
            spacing = new Vector2(20, 40);

            itemList = new List<RectTransform>();
            gridList = new List<Vector2>();
        }

        private void RebuildGridList()
        {
            gridList.Clear();

            float initX = GetStartX;
            float x = initX;
            int row = 0;
            // Slots are computed for maxGridCount cells however many children exist; each slot
            // stores its anchored position for one cell.
            for (int i = 0; i < maxGridCount; i++)
            {
                gridList.Add(new Vector2(x, AnchoredY(cellSize.y, row)));

                float width = cellSize.x;
                x = NextX(x, width);
                if (IsLastOfRow(x, width))
                {
                    x = initX;
                    row++;
                }
            }
        }

        private float AnchoredY(float height, int row)
        {
            return -((height + spacing.y) * row + PaddingTop);
        }

        private float NextX(float x, float width)
        {
            if (isReverse)
            {
                return x - width - spacing.x;
            }

            return x + width + spacing.x;
        }

        private bool IsLastOfRow(float x, float width)
        {
            // With a width of 500, cells 100 wide and spacing 20 starting at x 0, the test first
            // passes when x reaches 480, since 480 + 100 - 20 exceeds 500, so each row holds four
            // cells.
            return rectTransform.rect.width - PaddingRight < (Math.Abs(x) + width - spacing.x);
        }

        [Button("Refresh (Runでは使用不可)")]
        public void Refresh()
        {
            UpdateItemList();
            RebuildGridList();
            UpdateAlignGrid();
            UpdateContentSize();
        }

        private void UpdateItemList()
        {
            itemList.Clear();
            foreach (Transform child in transform)
            {
                itemList.Add(child.transform as RectTransform);
            }
        }

        private void UpdateAlignGrid()
        {
            int index = 0;
            foreach (RectTransform item in itemList)
            {
                // Inactive children take no slot, so the active ones pack together.
                if (!item.gameObject.activeSelf) { continue; }
                SetGrid(item, index);
                index++;
            }
        }

        private void UpdateContentSize()
        {
            if (!autoSizing) { return; }
            // The number of active children selects the first slots, the most negative y among
            // them gives the top of the last row, and one cell height is added; with top padding
            // 40, cells 100 tall, row spacing 40 and five children in rows of four, the lowest y
            // is -180 and the height is 280. With no active children no row is in use and the
            // height is 0.
            int count = itemList.Count(x => x.gameObject.activeSelf);
            float height = count == 0 ? 0 : Math.Abs(gridList.GetRange(0, count).Min(x => x.y)) + cellSize.y;

            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
        }

        private void SetGrid(RectTransform target, int index)
        {
            SetPosition(target, gridList[index]);
        }

        private void SetPosition(RectTransform target, Vector2 vector2)
        {
            // Top-left anchoring, or top-right in reverse mode, matches the sign of the x values
            // stored in gridList.
            float pivotX = isReverse ? 1 : 0;
            target.anchorMax = new Vector2(pivotX, 1);
            target.anchorMin = new Vector2(pivotX, 1);
            target.pivot = new Vector2(pivotX, 1);
            target.anchoredPosition = vector2;
        }
    } 
}
