/*
 * A heroine parameter's gauge in a popup row: Setup shows the parameter at its value before the
 * change, and GainValue moves the gauge to the value that HeroineManager now keeps.
 */
using IxvoVex.PlayData;
using UnityEngine;
using UnityEngine.UI;

namespace IxvoVex.UI
{
    public class HeroineParamGUI : PopupItemGUIBase
    {
        [SerializeField] private Slider gauge;

        public override void Setup(int itemId, int value = 0)
        {
            gauge.value = HeroineManager.Instance.GetParam((HeroineParam)itemId) - value;
        }

        public void GainValue(int paramId)
        {
            gauge.value = HeroineManager.Instance.GetParam((HeroineParam)paramId);
        }
    }
}
