using TalriRo;
using PrineVo;
using System;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_NTP_XNVL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SydaraComboBox cboMaHang;
        private SydaraComboBox cboMaKho;
        public FontAwesome.Sharp.NormalButton btnPXK;
        public FontAwesome.Sharp.NormalButton btnPNK;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_NTP_XNVL));
            this.cboMaHang = new PrineVo.SydaraComboBox();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.btnPXK = new FontAwesome.Sharp.NormalButton();
            this.btnPNK = new FontAwesome.Sharp.NormalButton();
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
            this.pnlFilter.Controls.Add(this.cboMaHang);
            this.pnlFilter.Controls.Add(this.cboMaKho);
            this.pnlFilter.Location = new System.Drawing.Point(0, 100);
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
            // cboMaHang
            // 
            this.cboMaHang.aaCodeWidth = ((short)(140));
            this.cboMaHang.aaLabel = "Khách hàng";
            this.cboMaHang.aaLabelWidth = 100;
            this.cboMaHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHang.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHang.Location = new System.Drawing.Point(62, 57);
            this.cboMaHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHang.Name = "cboMaHang";
            this.cboMaHang.Size = new System.Drawing.Size(517, 25);
            this.cboMaHang.TabIndex = 117;
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = ((short)(140));
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.aaLabelWidth = 100;
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKho.Location = new System.Drawing.Point(62, 33);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(517, 25);
            this.cboMaKho.TabIndex = 118;
            // 
            // btnPXK
            // 
            this.btnPXK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPXK.IconChar = FontAwesome.Sharp.IconChar.CircleArrowDown;
            this.btnPXK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPXK.Location = new System.Drawing.Point(699, 8);
            this.btnPXK.Name = "btnPXK";
            this.btnPXK.Size = new System.Drawing.Size(160, 36);
            this.btnPXK.TabIndex = 106;
            this.btnPXK.Text = "Xem phiếu xuất NVL";
            this.btnPXK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPXK.Click += new System.EventHandler(this.btnPXK_Click);
            // 
            // btnPNK
            // 
            this.btnPNK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPNK.IconChar = FontAwesome.Sharp.IconChar.CircleUp;
            this.btnPNK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPNK.Location = new System.Drawing.Point(533, 8);
            this.btnPNK.Name = "btnPNK";
            this.btnPNK.Size = new System.Drawing.Size(150, 36);
            this.btnPNK.TabIndex = 107;
            this.btnPNK.Text = "Xem phiếu nhập TP";
            this.btnPNK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPNK.Click += new System.EventHandler(this.btnPNK_Click);
            // 
            // S10F_BC_NTP_XNVL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.btnPXK);
            this.Controls.Add(this.btnPNK);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_NTP_XNVL";
            this.Text = "S10F_BC_NTP_XNVL";
            this.Load += new System.EventHandler(this.S10F_BC_TonKho_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.btnPNK, 0);
            this.Controls.SetChildIndex(this.btnPXK, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
