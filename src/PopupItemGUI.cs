/*
 * Fills a popup row's icon area for one ItemType: ImageRoot switches the background roots so that
 * only the one matching the type is active, and Setup hands the id to the matching
 * PopupItemGUIBase. Only the heroine-parameter GUI also receives the value.
 */
using System;
using IxvoVex.GameItemDB;
using TMPro;
using UnityEngine;

namespace IxvoVex.UI
{
    [Serializable]
    public class PopupItemGUI
    {
        [Serializable]
        internal class ImageRoot
        {
            public GameObject point;
            public GameObject costumeItem;
            public GameObject pubItem;
            public GameObject heroineParamGauge;

            public void Setup(ItemType itemType)
            {
                // Each root is optional and skipped when unassigned; point serves the three
                // ordinary item types together.
                if (point)
                {
                    point.SetActive(itemType is ItemType.クエストアイテム or ItemType.食材アイテム or ItemType.設計図);
                }

                if (costumeItem)
                {
                    costumeItem.SetActive(itemType == ItemType.衣装);
                }

                if (pubItem)
                {
                    pubItem.SetActive(itemType == ItemType.房中術);
                }

                if (heroineParamGauge)
                {
                    heroineParamGauge.SetActive(itemType == ItemType.ヒロインパラメータ);
                }
            }
        }

        [SerializeField] internal PopupItemGUIBase gameItem;
        [SerializeField] internal PopupItemGUIBase costumeItem;
        [SerializeField] internal PopupItemGUIBase foodItem;
        [SerializeField] internal PopupItemGUIBase gatherItem;
        [SerializeField] internal PopupItemGUIBase pubItem;
        /// <summary>
        /// Read directly by PopupGainItemEntity, which casts it to HeroineParamGUI to advance the
        /// gauge.
        /// </summary>
        [SerializeField] internal PopupItemGUIBase heroineParam;
        [SerializeField] ImageRoot imageRoot;

        public void Setup(ItemType itemType, int itemId, int value = 0)
        {
            imageRoot.Setup(itemType);

            // An ItemType without a case here gets only the ImageRoot switch.
            switch (itemType)
            {
                case ItemType.クエストアイテム:
                    gameItem.Setup(itemId);
                    break;

                case ItemType.衣装:
                    costumeItem.Setup(itemId);
                    break;

                case ItemType.食材アイテム:
                    foodItem.Setup(itemId);
                    break;

                case ItemType.設計図:
                    gatherItem.Setup(itemId);
                    break;

                case ItemType.房中術:
                    pubItem.Setup(itemId);
                    break;

                case ItemType.ヒロインパラメータ:
                    // itemId is the parameter id here, and value is the signed change passed
                    // through from the queue entry.
                    heroineParam.Setup(itemId, value);
                    break;
            }
        }
    }
}
