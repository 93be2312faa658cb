/*
 * An asset, created from the editor's create menu, that holds switches for whether a gauge changes
 * colour and material, together with the gradient and material settings those switches use, all
 * exposed read-only.
 */
using UnityEngine;

namespace IxvoVex.UI
{
    [CreateAssetMenu(fileName = "GaugeSettingData", menuName = "IxvoVex/UI/Gauge/GaugeSettingData")]
    public class GaugeSettingData : ScriptableObject
    {
        [SerializeField] private bool changeColor;
        [SerializeField] private bool changeMaterial;
        [SerializeField] private GradientSetting gradientSetting;
        [SerializeField] private MaterialSetting materialSetting;
        
        public bool ChangeColor => changeColor;
        public bool ChangeMaterial => changeMaterial;
        public GradientSetting GradientSetting => gradientSetting;
        public MaterialSetting MaterialSetting => materialSetting;
    } 
}
