/*
 * The material settings that a GaugeSettingData holds for gauges that change material.
 */
using System;

namespace IxvoVex.UI
{
    [Serializable]
    public class MaterialSetting
    {
    }
}
