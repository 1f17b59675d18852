// Stand-in for the title-bar tab library's event arguments: which tab, at which index, and what is
// happening to it (selecting, selected, deselecting, deselected).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydara.Tabs
{
    public class TitleBarTabEventArgs : EventArgs
    {
        public TabControlAction Action { get; set; }

        public TitleBarTab Tab { get; set; }

        public int TabIndex { get; set; }
    }

    public class TitleBarTabCancelEventArgs : CancelEventArgs
    {
        public TabControlAction Action { get; set; }

        public TitleBarTab Tab { get; set; }

        public int TabIndex { get; set; }
    }
}
