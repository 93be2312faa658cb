/*
 * Hands out the game's configuration assets, among them the UISettingData.
 */
using IxvoVex.UI;
using UnityEngine;

namespace IxvoVex.GameConfig
{
    public class GameConfigManager : Singleton<GameConfigManager>
    {
        [SerializeField] private UISettingData uiSettingData;

        public UISettingData UISettingData => uiSettingData;
    }
}
