namespace EvteRo.Pos_Kho
{
    partial class S01F_PhieuNhapKho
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtSoLuong = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.cboBarcode = new PrineVo.BarcodeTextBox();
            this.grbSerial = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.txtSerial = new PrineVo.SydaraTextBox();
            this.cboHHSerial = new PrineVo.SydaraComboBox();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabFormInfo)).BeginInit();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grbSerial.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 224);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 410);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grbSerial);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 368);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grbSerial, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 368);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang,ID1";
            this.g.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
            this.g.Location = new System.Drawing.Point(0, 38);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 336);
            this.g.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_BeforeEdit);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(36, 1);
            this.pnTop.Size = new System.Drawing.Size(1200, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 222);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(832, 360);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(841, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(378, 358);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.aaForeColor = System.Drawing.Color.Black;
            this.txtSoLuong.aaLabelWidth = 30;
            this.txtSoLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            this.txtSoLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new System.Drawing.Point(424, 10);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(69, 26);
            this.txtSoLuong.TabIndex = 159;
            this.txtSoLuong.Tag = "N";
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 150;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.TienQD;
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new System.Drawing.Point(886, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(341, 26);
            this.txtTongTien.TabIndex = 87;
            // 
            // txtTongSL
            // 
            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.aaLabelWidth = 150;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.AllowEdit = false;
            this.txtTongSL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(535, 6);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.Size = new System.Drawing.Size(292, 26);
            this.txtTongSL.TabIndex = 88;
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaAcceptNextControl = false;
            this.cboBarcode.aaCodeWidth = 250;
            this.cboBarcode.aaLabel = "Quét Barcode / QR Code";
            this.cboBarcode.aaLabelWidth = 180;
            this.cboBarcode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBarcode.BackColor = System.Drawing.Color.White;
            this.cboBarcode.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBarcode.Label = "Quét Barcode / QR Code";
            this.cboBarcode.Location = new System.Drawing.Point(4, 9);
            this.cboBarcode.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboBarcode.Name = "cboBarcode";
            this.cboBarcode.Size = new System.Drawing.Size(419, 27);
            this.cboBarcode.TabIndex = 10002;
            // 
            // grbSerial
            // 
            this.grbSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbSerial.Controls.Add(this.lblTonKho);
            this.grbSerial.Controls.Add(this.cboBarcode);
            this.grbSerial.Controls.Add(this.txtSerial);
            this.grbSerial.Controls.Add(this.txtSoLuong);
            this.grbSerial.Controls.Add(this.cboHHSerial);
            this.grbSerial.Location = new System.Drawing.Point(0, -4);
            this.grbSerial.Name = "grbSerial";
            this.grbSerial.Size = new System.Drawing.Size(1223, 40);
            this.grbSerial.TabIndex = 323;
            this.grbSerial.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.lblTonKho.Location = new System.Drawing.Point(505, 15);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(141, 16);
            this.lblTonKho.TabIndex = 10004;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // txtSerial
            // 
            this.txtSerial.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.txtSerial.aaMultiline = false;
            this.txtSerial.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSerial.BackColor = System.Drawing.Color.White;
            this.txtSerial.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSerial.Label = "Quét SeriNo";
            this.txtSerial.Location = new System.Drawing.Point(719, 10);
            this.txtSerial.MaxLength = 0;
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.PasswordChar = '\0';
            this.txtSerial.Size = new System.Drawing.Size(253, 26);
            this.txtSerial.TabIndex = 319;
            this.txtSerial.Visible = false;
            // 
            // cboHHSerial
            // 
            this.cboHHSerial.aaCodeWidth = 120;
            this.cboHHSerial.aaLabel = "Mã hàng";
            this.cboHHSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboHHSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboHHSerial.BackColor = System.Drawing.Color.Transparent;
            this.cboHHSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboHHSerial.Label = "Mã hàng";
            this.cboHHSerial.Location = new System.Drawing.Point(973, 11);
            this.cboHHSerial.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboHHSerial.Name = "cboHHSerial";
            this.cboHHSerial.Size = new System.Drawing.Size(242, 25);
            this.cboHHSerial.TabIndex = 318;
            this.cboHHSerial.Visible = false;
            // 
            // S01F_PhieuNhapKho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Name = "S01F_PhieuNhapKho";
            this.Text = "PHIẾU NHẬP KHO";
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabFormInfo)).EndInit();
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grbSerial.ResumeLayout(false);
            this.grbSerial.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private PrineVo.SydaraNumber txtSoLuong;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongSL;
        private PrineVo.BarcodeTextBox cboBarcode;
        private System.Windows.Forms.GroupBox grbSerial;
        private PrineVo.Controls.StatusLabel lblTonKho;
        private PrineVo.SydaraTextBox txtSerial;
        private PrineVo.SydaraComboBox cboHHSerial;
    }
}
