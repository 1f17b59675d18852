namespace EvteRo.Pos_Kho
{
    partial class S01F_PhieuCKhoCMa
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
            this.cboDVTCWX = new System.Windows.Forms.ComboBox();
            this.cboDVTX = new System.Windows.Forms.ComboBox();
            this.cboMaHangN = new PrineVo.SydaraComboBox();
            this.txtTongTienN = new PrineVo.SydaraNumber();
            this.txtTongSLN = new PrineVo.SydaraNumber();
            this.cboMaHangX = new PrineVo.SydaraComboBox();
            this.cboDVTCWN = new System.Windows.Forms.ComboBox();
            this.cboDVTN = new System.Windows.Forms.ComboBox();
            this.txtTongTienX = new PrineVo.SydaraNumber();
            this.txtTongSLX = new PrineVo.SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTienX);
            this.pnlBottom.Controls.Add(this.txtTongSLX);
            this.pnlBottom.Controls.Add(this.txtTongTienN);
            this.pnlBottom.Controls.Add(this.txtTongSLN);
            this.pnlBottom.Location = new System.Drawing.Point(2, 637);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSLN, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienN, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSLX, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienX, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 210);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 423);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.cboDVTCWN);
            this.tabPageInfo.Controls.Add(this.cboDVTN);
            this.tabPageInfo.Controls.Add(this.cboMaHangX);
            this.tabPageInfo.Controls.Add(this.cboMaHangN);
            this.tabPageInfo.Controls.Add(this.cboDVTCWX);
            this.tabPageInfo.Controls.Add(this.cboDVTX);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 381);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboDVTX, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboDVTCWX, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboMaHangN, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboMaHangX, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboDVTN, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboDVTCWN, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 381);
            // 
            // g
            // 
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.g.Location = new System.Drawing.Point(-2, 3);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.Size = new System.Drawing.Size(1232, 375);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_StartEdit);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            // 
            // cboDVTCWX
            // 
            this.cboDVTCWX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDVTCWX.FormattingEnabled = true;
            this.cboDVTCWX.Location = new System.Drawing.Point(194, 182);
            this.cboDVTCWX.Name = "cboDVTCWX";
            this.cboDVTCWX.Size = new System.Drawing.Size(121, 23);
            this.cboDVTCWX.TabIndex = 319;
            this.cboDVTCWX.Tag = "N";
            this.cboDVTCWX.Visible = false;
            // 
            // cboDVTX
            // 
            this.cboDVTX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDVTX.FormattingEnabled = true;
            this.cboDVTX.Location = new System.Drawing.Point(194, 153);
            this.cboDVTX.Name = "cboDVTX";
            this.cboDVTX.Size = new System.Drawing.Size(121, 23);
            this.cboDVTX.TabIndex = 317;
            this.cboDVTX.Tag = "N";
            this.cboDVTX.Visible = false;
            // 
            // cboMaHangN
            // 
            this.cboMaHangN.aaCodeWidth = 140;
            this.cboMaHangN.aaLabel = "Label1";
            this.cboMaHangN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHangN.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHangN.Label = "Label1";
            this.cboMaHangN.Location = new System.Drawing.Point(45, 52);
            this.cboMaHangN.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHangN.Name = "cboMaHangN";
            this.cboMaHangN.aaLabelWidth = 0;
            this.cboMaHangN.Size = new System.Drawing.Size(407, 25);
            this.cboMaHangN.TabIndex = 320;
            this.cboMaHangN.Visible = false;
            // 
            // txtTongTienN
            // 
            this.txtTongTienN.AllowEdit = false;
            this.txtTongTienN.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienN.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienN.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienN.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongTienN.Label = "Tổng tiền nhập";
            this.txtTongTienN.Location = new System.Drawing.Point(922, 5);
            this.txtTongTienN.Name = "txtTongTienN";
            this.txtTongTienN.NumValue = 0D;
            this.txtTongTienN.Size = new System.Drawing.Size(303, 24);
            this.txtTongTienN.TabIndex = 35;
            // 
            // txtTongSLN
            // 
            this.txtTongSLN.AllowEdit = false;
            this.txtTongSLN.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSLN.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSLN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSLN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSLN.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSLN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSLN.FormatType = PrineVo.AdaTxtFormat.Number0;
            this.txtTongSLN.Label = "Tổng SL nhập";
            this.txtTongSLN.Location = new System.Drawing.Point(654, 5);
            this.txtTongSLN.Name = "txtTongSLN";
            this.txtTongSLN.NumValue = 0D;
            this.txtTongSLN.Size = new System.Drawing.Size(249, 24);
            this.txtTongSLN.TabIndex = 36;
            // 
            // cboMaHangX
            // 
            this.cboMaHangX.aaCodeWidth = 140;
            this.cboMaHangX.aaLabel = "Label1";
            this.cboMaHangX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHangX.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHangX.Label = "Label1";
            this.cboMaHangX.Location = new System.Drawing.Point(45, 74);
            this.cboMaHangX.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHangX.Name = "cboMaHangX";
            this.cboMaHangX.aaLabelWidth = 0;
            this.cboMaHangX.Size = new System.Drawing.Size(407, 25);
            this.cboMaHangX.TabIndex = 322;
            this.cboMaHangX.Visible = false;
            // 
            // cboDVTCWN
            // 
            this.cboDVTCWN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDVTCWN.FormattingEnabled = true;
            this.cboDVTCWN.Location = new System.Drawing.Point(57, 182);
            this.cboDVTCWN.Name = "cboDVTCWN";
            this.cboDVTCWN.Size = new System.Drawing.Size(121, 23);
            this.cboDVTCWN.TabIndex = 324;
            this.cboDVTCWN.Tag = "N";
            this.cboDVTCWN.Visible = false;
            // 
            // cboDVTN
            // 
            this.cboDVTN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDVTN.FormattingEnabled = true;
            this.cboDVTN.Location = new System.Drawing.Point(57, 153);
            this.cboDVTN.Name = "cboDVTN";
            this.cboDVTN.Size = new System.Drawing.Size(121, 23);
            this.cboDVTN.TabIndex = 323;
            this.cboDVTN.Tag = "N";
            this.cboDVTN.Visible = false;
            // 
            // txtTongTienX
            // 
            this.txtTongTienX.AllowEdit = false;
            this.txtTongTienX.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienX.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienX.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienX.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienX.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongTienX.Label = "Tổng tiền xuất";
            this.txtTongTienX.Location = new System.Drawing.Point(331, 5);
            this.txtTongTienX.Name = "txtTongTienX";
            this.txtTongTienX.NumValue = 0D;
            this.txtTongTienX.Size = new System.Drawing.Size(312, 24);
            this.txtTongTienX.TabIndex = 37;
            // 
            // txtTongSLX
            // 
            this.txtTongSLX.AllowEdit = false;
            this.txtTongSLX.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSLX.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSLX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSLX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSLX.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSLX.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSLX.FormatType = PrineVo.AdaTxtFormat.Number0;
            this.txtTongSLX.Label = "Tổng SL xuất";
            this.txtTongSLX.Location = new System.Drawing.Point(61, 5);
            this.txtTongSLX.Name = "txtTongSLX";
            this.txtTongSLX.NumValue = 0D;
            this.txtTongSLX.Size = new System.Drawing.Size(267, 24);
            this.txtTongSLX.TabIndex = 38;
            // 
            // S01F_PhieuCKhoCMa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S01F_PhieuCKhoCMa";
            this.Text = "XUẤT CHUYỂN KHO/CHUYỂN MÃ";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ComboBox cboDVTCWX;
        private System.Windows.Forms.ComboBox cboDVTX;
        private PrineVo.SydaraComboBox cboMaHangN;
        private PrineVo.SydaraNumber txtTongTienN;
        private PrineVo.SydaraNumber txtTongSLN;
        private PrineVo.SydaraComboBox cboMaHangX;
        private System.Windows.Forms.ComboBox cboDVTCWN;
        private System.Windows.Forms.ComboBox cboDVTN;
        private PrineVo.SydaraNumber txtTongTienX;
        private PrineVo.SydaraNumber txtTongSLX;
    }
}
