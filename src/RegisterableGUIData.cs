/*
 * The data of one registered entry: a SelectableGUIData that also says whether the entry may be
 * removed, which shows its slot's remove button.
 */
namespace IxvoVex.UI
{
    public class RegisterableGUIData : SelectableGUIData
    {
        private readonly bool removable;

        public bool Removable => removable;

        public RegisterableGUIData(int itemId, int dataId, bool removable) : base(itemId, dataId)
        {
            this.removable = removable;
        }
    }
}
