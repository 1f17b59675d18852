using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_Common
{
    public partial class SearchChungTuSingle : SearchChungTuBase
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1300, 744);
            Name = "SearchChungTuSingle";
            Text = "Tìm chứng từ";
            ResumeLayout(false);
        }
    }
}
