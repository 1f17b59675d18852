using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;
using MetroFramework.Controls;

namespace TalriRo.Dynamics
{
    partial class DynamicView
    {
        public MetroLink btnESC;
        public MetroLink btnF4;
        private MetroPanel pnlProps;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnESC = new MetroLink();
            this.btnF4 = new MetroLink();
            this.pnlProps = new MetroPanel();
            this.pnlClientArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClientArea
            // 
            this.pnlClientArea.BackColor = Color.FromArgb(240, 245, 249);
            this.pnlClientArea.Controls.Add(this.pnlProps);
            this.pnlClientArea.Location = new Point(1, 41);
            this.pnlClientArea.Size = new Size(958, 518);
            // 
            // btnIcon
            // 
            this.btnIcon.FlatAppearance.BorderSize = 0;
            this.btnIcon.IconChar = IconChar.Folder;
            // 
            // btnMinimize
            // 
            this.btnMinimize.FlatAppearance.BorderSize = 0;
            this.btnMinimize.Location = new Point(844, 0);
            // 
            // btnMaximize
            // 
            this.btnMaximize.FlatAppearance.BorderSize = 0;
            this.btnMaximize.Location = new Point(879, 0);
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.Location = new Point(914, 0);
            // 
            // btnESC
            // 
            this.btnESC.DialogResult = DialogResult.Cancel;
            this.btnESC.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnESC.ImageSize = 32;
            this.btnESC.Location = new Point(789, 8);
            this.btnESC.Name = "btnESC";
            this.btnESC.Size = new Size(52, 28);
            this.btnESC.TabIndex = 114;
            this.btnESC.Text = "Đóng";
            this.btnESC.UseSelectable = true;
            this.btnESC.UseStyleColors = true;
            this.btnESC.Click += new System.EventHandler(this.MetroLink1_Click);
            // 
            // btnF4
            // 
            this.btnF4.DialogResult = DialogResult.Cancel;
            this.btnF4.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnF4.ImageSize = 32;
            this.btnF4.Location = new Point(713, 9);
            this.btnF4.Name = "btnF4";
            this.btnF4.Size = new Size(57, 27);
            this.btnF4.TabIndex = 115;
            this.btnF4.Text = "Lưu";
            this.btnF4.UseSelectable = true;
            this.btnF4.UseStyleColors = true;
            this.btnF4.Click += new System.EventHandler(this.BtnF4_Click);
            // 
            // pnlProps
            // 
            this.pnlProps.HorizontalScrollbarBarColor = true;
            this.pnlProps.HorizontalScrollbarHighlightOnWheel = false;
            this.pnlProps.HorizontalScrollbarSize = 10;
            this.pnlProps.Location = new Point(3, 6);
            this.pnlProps.Name = "pnlProps";
            this.pnlProps.Size = new Size(950, 505);
            this.pnlProps.TabIndex = 116;
            this.pnlProps.VerticalScrollbarBarColor = true;
            this.pnlProps.VerticalScrollbarHighlightOnWheel = false;
            this.pnlProps.VerticalScrollbarSize = 10;
            // 
            // DynamicView
            // 
            this.AcceptButton = this.btnF4;
            this.BorderColor = Color.FromArgb(83, 97, 212);
            this.BorderSize = 1;
            this.CancelButton = this.btnESC;
            this.ClientSize = new Size(960, 560);
            this.Controls.Add(this.btnF4);
            this.Controls.Add(this.btnESC);
            this.MinimumSize = new Size(200, 180);
            this.Name = "DynamicView";
            this.Padding = new Padding(1);
            this.PaddingTop = 1;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Cập Nhật Thông Tin";
            this.Title = "Cập Nhật Thông Tin";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.pnlClientArea, 0);
            this.pnlClientArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
