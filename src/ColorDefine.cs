/*
 * The UI's shared colours: Down marks a loss.
 */
using UnityEngine;

namespace IxvoVex.UI
{
    public static class ColorDefine
    {
        public static Color Down => new(0.25f, 0.5f, 1f);
    }
}
