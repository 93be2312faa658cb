/*
 * The gradient settings that a GaugeSettingData holds for gauges that change colour.
 */
using System;

namespace IxvoVex.UI
{
    [Serializable]
    public class GradientSetting
    {
    }
}
