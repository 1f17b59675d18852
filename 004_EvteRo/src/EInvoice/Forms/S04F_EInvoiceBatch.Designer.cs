using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;

namespace EvteRo.EInvoice.Forms
{
    partial class S04F_EInvoiceBatch
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.pnlBody = new System.Windows.Forms.Panel();
            this.grid = new PrineVo.FlatGrid();
            this.lblProgress = new PrineVo.Controls.FlatLabel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblInfo = new PrineVo.Controls.FlatLabel();
            this.cboSeries = new PrineVo.SydaraComboBox();
            this.pnlBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.White;
            this.pnlBody.Controls.Add(this.grid);
            this.pnlBody.Controls.Add(this.lblProgress);
            this.pnlBody.Controls.Add(this.pnlTop);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(12, 4, 12, 4);
            this.pnlBody.TabIndex = 0;
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // grid
            // 
            this.grid.Name = "grid";
            this.grid.TabIndex = 1;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // lblProgress
            // 
            this.lblProgress.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblProgress.ForeColor = System.Drawing.Color.FromArgb(97, 110, 124);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(976, 32);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblInfo);
            this.pnlTop.Controls.Add(this.cboSeries);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(976, 46);
            this.pnlTop.TabIndex = 0;
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // cboSeries
            // 
            this.cboSeries.aaLabelWidth = 100;
            this.cboSeries.BackColor = System.Drawing.Color.White;
            this.cboSeries.HideCode = false;
            this.cboSeries.Label = "Ký hiệu";
            this.cboSeries.Location = new System.Drawing.Point(0, 6);
            this.cboSeries.Name = "cboSeries";
            this.cboSeries.Size = new System.Drawing.Size(460, 32);
            this.cboSeries.TabIndex = 0;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblInfo.Location = new System.Drawing.Point(476, 6);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(500, 32);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // S04F_EInvoiceBatch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.pnlBody);
            this.Name = "S04F_EInvoiceBatch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Xuất hóa đơn điện tử hàng loạt";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBody;
        private FlatGrid grid;
        private FlatLabel lblProgress;
        private Panel pnlTop;
        private FlatLabel lblInfo;
        private SydaraComboBox cboSeries;
    }
}
