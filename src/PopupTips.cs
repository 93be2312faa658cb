/*
 * The tips popup group; PopupManager initialises, hides and clears it with the other groups.
 */
namespace IxvoVex.UI
{
    public class PopupTips : PopupGroupBase
    {
    }
}
