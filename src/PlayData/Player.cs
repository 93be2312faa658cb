/*
 * The player: GainGameItem, GainFoodItem and GainCostumeItem report a change of an item's count
 * through the matching Notify event, with the item id and the signed change.
 */
using System;
using IxvoVex.UI;

namespace IxvoVex.PlayData
{
    public class Player : Singleton<Player>
    {
        public event Action<int, int> NotifyGainGameItem;
        public event Action<int, int> NotifyGainFoodItem;
        public event Action<int, int> NotifyGainCostumeItem;

        public void GainGameItem(int itemId, int value)
        {
            NotifyGainGameItem?.Invoke(itemId, value);
        }

        public void GainFoodItem(int itemId, int value)
        {
            NotifyGainFoodItem?.Invoke(itemId, value);
        }

        public void GainCostumeItem(int itemId, int value)
        {
            NotifyGainCostumeItem?.Invoke(itemId, value);
        }
    }
}
