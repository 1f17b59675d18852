/*
 * Enums for list change kinds, display styles and window controls, plus the interface a main form
 * provides for startup, trial display and messages.
 */
using MetroFramework;

namespace Sydara.Tabs
{
    #region ListModification
    public enum ListModification
    {
        Cleared, ItemAdded, ItemModified, ItemRemoved, RangeAdded, RangeRemoved
    }
    #endregion

    public enum DisplayType
    {
        Classic, Basic, Aero
    }

    public enum WindowControl
    {
        None, Minimize, Maximize, Close
    }

    public interface IMainForm
    {
        void Start();
        System.Action<System.Windows.Forms.Form> LoadChecker();
        void ShowTrial();
        void ShowMessage(string text, string caption);

    }
}
