/*
 * Carries UI sound requests to the game's audio: PlayUiSe publishes the sound to NotifyPlayUiSe
 * subscribers.
 */
using System;
using IxvoVex.GameConfig;

namespace IxvoVex.EventBus
{
    public static class SoundEventBus
    {
        public static event Action<UISound> NotifyPlayUiSe;

        public static void PlayUiSe(UISound sound)
        {
            NotifyPlayUiSe?.Invoke(sound);
        }
    }
}
