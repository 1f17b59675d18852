using TalriRo;
using PrineVo;
using System;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_THChiPhiCuaDNTT
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        SydaraComboBox cboMaPhi;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_THChiPhiCuaDNTT));
            this.cboMaPhi = new PrineVo.SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.DefaultSize = 20;
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.cboMaPhi);
            this.pnlFilter.Location = new System.Drawing.Point(0, 98);
            // 
            // txtTimKiem
            // 
            // 
            // txtTimKiem.CustomButton
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Lines = new string[0];
            // 
            // cboMaPhi
            // 
            this.cboMaPhi.aaCodeWidth = ((short)(140));
            this.cboMaPhi.aaLabel = "Mã phí";
            this.cboMaPhi.aaLabelWidth = 100;
            this.cboMaPhi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaPhi.Location = new System.Drawing.Point(41, 47);
            this.cboMaPhi.Name = "cboMaPhi";
            this.cboMaPhi.Size = new System.Drawing.Size(451, 25);
            this.cboMaPhi.TabIndex = 102;
            // 
            // S10F_BC_THChiPhiCuaDNTT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_THChiPhiCuaDNTT";
            this.Text = "S10F_BC_THChiPhiCuaDNTT";
            this.Load += new System.EventHandler(this.S10F_BC_THChiPhiCuaDN_Load);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
