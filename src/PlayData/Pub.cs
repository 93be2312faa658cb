/*
 * The pub: GainPubItem reports a learnt or forgotten pub item through NotifyGainPubItem, with the
 * item id and the signed change.
 */
using System;
using IxvoVex.UI;

namespace IxvoVex.PlayData
{
    public class Pub : Singleton<Pub>
    {
        public event Action<int, int> NotifyGainPubItem;

        public void GainPubItem(int itemId, int value)
        {
            NotifyGainPubItem?.Invoke(itemId, value);
        }
    }
}
