// Stand-in for NeoTabControlLibrary's NeoTabPage: one page of a NeoTabWindow, a panel whose Text is
// the caption shown on its tab and whose ToolTipText shows when the mouse rests on that tab.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NeoTabControlLibrary
{
    [ToolboxItem(false)]
    public class NeoTabPage : Panel
    {
        private string _toolTipText = string.Empty;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get => base.Text;
            set => base.Text = value;
        }

        public string ToolTipText
        {
            get => _toolTipText;
            set => _toolTipText = value ?? string.Empty;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The caption is drawn by the owning window, so the strip is redrawn.
            (Parent as NeoTabWindow)?.RebuildSmartButtons();
        }
    }
}
