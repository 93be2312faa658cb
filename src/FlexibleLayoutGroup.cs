/*
 * Flows its listed children into rows like wrapped text. Each active child is placed at a running
 * x, and once the next position no longer leaves room inside the width minus padding, x returns to
 * the start and the row counter advances. Direction follows the container's pivot: a pivot at the
 * right edge, or reverseAlignment, makes children run leftward from the right. Refresh positions
 * only what is in the serialized itemList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxvoVex.UI
{
    public class FlexibleLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private Padding padding;
        [SerializeField] private Vector2 spacing;
        [SerializeField] private VerticalAlignment verticalAlignment;
        [SerializeField] private bool reverseAlignment;

        [SerializeField] private List<RectTransform> itemList;

        /// <summary>
        /// A pivot x of 1 or more counts as right-aligned, and this choice also decides whether the
        /// right or the left padding is used.
        /// </summary>
        private bool IsAlignRight => rectTransform.pivot.x >= 1.0f;

        [Serializable]
        private struct Padding
        {
            public float left, right, top, bottom;
        }

        private enum VerticalAlignment
        {
            /// <summary>
            /// 上
            /// </summary>
            Upper,
            /// <summary>
            /// 中
            /// </summary>
            Middle,
            /// <summary>
            /// 下
            /// </summary>
            Bottom
        }

        private float PivotX => reverseAlignment || IsAlignRight ? 1 : 0;

        private float PivotY
        {
            get => verticalAlignment switch
            {
                VerticalAlignment.Upper => 1.0f,
                VerticalAlignment.Middle => 0.5f,
                VerticalAlignment.Bottom => 0.0f,
                _ => 0.0f
            };
        }

        /// <summary>
        /// Each row sits one item height plus spacing.y below the previous one, after padding.top,
        /// so height 40, spacing 10 and padding 5 put row 2 at y = -105.
        /// </summary>
        private float AnchoredY(float height, int row)
        {
            return -((height + spacing.y) * row + padding.top);
        }

        private float NextX(float x, float width)
        {
            if (reverseAlignment || IsAlignRight)
            {
                return x - width - spacing.x;
            }

            return x + width + spacing.x;
        }

        /// <summary>
        /// The test uses x after it has advanced; with a width of 300, no padding, items 100 wide
        /// and spacing 20, items sit at 0 and 120, then x is 240 and 240 + 100 exceeds 300, so the
        /// next item starts a new row.
        /// </summary>
        private bool IsLastOfRow(float x, float width)
        {
            float layoutPadding = IsAlignRight ? padding.right : padding.left;
            
            return rectTransform.rect.width - layoutPadding < Math.Abs(x) + width;
        }

        private void Reset()
        {
            rectTransform = transform as RectTransform;
            spacing = new Vector2(20, 0);

            itemList = new List<RectTransform>();
        }

        private void Setup()
        {
            itemList.Clear();
            foreach (Transform child in transform)
            {
                itemList.Add(child.transform as RectTransform);
            }
        }

        public void Refresh()
        {
            float initX = IsAlignRight ? padding.right : padding.left;
            float x = initX;
            int row = 0;

            // アラインが右かつ非リバースレイアウトにおいては、リストを逆順にて参照する
            if (!IsAlignRight || (IsAlignRight && reverseAlignment))
            {
                foreach (RectTransform item in itemList)
                {
                    UpdateItem(item, initX, ref x, ref row);
                }
            }
            else
            {
                // Placing right to left from the end of the list puts the last item at the right
                // edge, so a single row still reads in list order from left to right.
                for (int i = itemList.Count - 1; i >= 0; i--)
                {
                    UpdateItem(itemList[i], initX, ref x, ref row);
                }
            }

            // Rows run downward from the anchor, so middle and bottom alignment lift them by half or
            // all of the padding and the rows after the first, which centres the block of rows in
            // the padded area or sets it on the bottom padding.
            int rowsAfterFirst = x == initX ? row - 1 : row;
            foreach (RectTransform item in itemList)
            {
                if (!item.gameObject.activeSelf) { continue; }
                item.anchoredPosition += new Vector2(0, (1 - PivotY) * (padding.top + padding.bottom + rowsAfterFirst * (item.rect.height + spacing.y)));
            }
        }

        private void UpdateItem(RectTransform item, float initX, ref float x, ref int row)
        {
            // Inactive children take no place and do not advance x.
            if (!item.gameObject.activeSelf) { return; }

            float y = AnchoredY(item.rect.height, row);
            Vector2 vec = new Vector2(x, y);
            SetPosition(item, vec);

            float width = item.rect.width;
            x = NextX(x, width);
                    
            if (IsLastOfRow(x, width))
            {
                x = initX;
                row++;
            }
        }
        
        private void SetPosition(RectTransform item, Vector2 vector2)
        {
            float pivotX = PivotX;
            float pivotY = PivotY;
            item.anchorMax = new Vector2(pivotX, pivotY);
            item.anchorMin = new Vector2(pivotX, pivotY);
            item.pivot = new Vector2(pivotX, pivotY);
            item.anchoredPosition = vector2;
        }
    }
}
