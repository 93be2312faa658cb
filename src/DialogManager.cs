/*
 * Opens and closes the game's dialog and reports it through NotifyOpen: true on Open, false on
 * Close.
 */
using System;

namespace IxvoVex.UI
{
    public class DialogManager : Singleton<DialogManager>
    {
        public event Action<bool> NotifyOpen;

        public void Open()
        {
            NotifyOpen?.Invoke(true);
        }

        public void Close()
        {
            NotifyOpen?.Invoke(false);
        }
    }
}
