// Written for the build: ControlHandler, the handler type that ControlHandlers picks per control
// (DefaultHandler, LabelHandler implement it) and nothing defined.
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// What a control does when its form enters the new, view or edit mode.
    /// </summary>
    public interface ControlHandler
    {
        void OnNewItem(Control c, FormEntityEventArgs e);
        void OnViewItem(Control c, FormEntityEventArgs e);
        void OnEditItem(Control c, FormEntityEventArgs e);
    }
}
