/*
 * The canvas size for the current screen: the reference resolution 1920 x 1080, widened on one
 * axis to the screen's aspect as an expanding canvas scaler does, so a rect of this size covers the
 * screen; a 2560 x 1080 screen gives 2560 x 1080, a 1440 x 1080 one gives 1920 x 1440.
 */
using UnityEngine;

namespace IxvoVex.UI
{
    public static class ReferenceCanvasSize
    {
        private const float ReferenceWidth = 1920;
        private const float ReferenceHeight = 1080;

        private static float ScreenAspect => (float)Screen.width / Screen.height;

        public static Vector2 Size => ScreenAspect > ReferenceWidth / ReferenceHeight
            ? new Vector2(ReferenceHeight * ScreenAspect, ReferenceHeight)
            : new Vector2(ReferenceWidth, ReferenceWidth / ScreenAspect);
    }
}
