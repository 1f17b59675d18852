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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            txtSoLuong = new PrineVo.SydaraNumber();
            txtTongTien = new PrineVo.SydaraNumber();
            txtTongSL = new PrineVo.SydaraNumber();
            cboBarcode = new PrineVo.BarcodeTextBox();
            grbSerial = new System.Windows.Forms.GroupBox();
            lblTonKho = new PrineVo.Controls.StatusLabel();
            txtSerial = new PrineVo.SydaraTextBox();
            cboHHSerial = new PrineVo.SydaraComboBox();
            pnlBottom.SuspendLayout();
            tabFormInfo.SuspendLayout();
            tabPageInfo.SuspendLayout();
            tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            grbSerial.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBottom
            // 
            pnlBottom.Controls.Add(txtTongSL);
            pnlBottom.Controls.Add(txtTongTien);
            pnlBottom.Location = new System.Drawing.Point(10, 627);
            pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
            pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            tabFormInfo.Location = new System.Drawing.Point(2, 224);
            tabFormInfo.SelectedIndex = 1;
            tabFormInfo.Size = new System.Drawing.Size(1233, 410);
            // 
            // tabPageInfo
            // 
            tabPageInfo.Controls.Add(grbSerial);
            tabPageInfo.Size = new System.Drawing.Size(1225, 368);
            tabPageInfo.Controls.SetChildIndex(this.g, 0);
            tabPageInfo.Controls.SetChildIndex(this.grbSerial, 0);
            // 
            // tabPageMore
            // 
            tabPageMore.Location = new System.Drawing.Point(4, 38);
            tabPageMore.Size = new System.Drawing.Size(1225, 368);
            tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            g.aaColNotNull = "MaHang,ID1";
            g.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
            g.Location = new System.Drawing.Point(0, 38);
            g.Rows.Count = 51;
            g.Rows.DefaultSize = 20;
            g.Size = new System.Drawing.Size(1223, 336);
            g.BeforeEdit += g_BeforeEdit;
            g.AfterEdit += g_AfterEdit;
            g.ValidateEdit += g_ValidateEdit;
            g.AfterAddRow += g_AfterAddRow;
            g.Click += g_Click;
            // 
            // pnTop
            // 
            pnTop.Location = new System.Drawing.Point(36, 1);
            pnTop.Size = new System.Drawing.Size(1200, 48);
            // 
            // pnMore
            // 
            pnMore.Location = new System.Drawing.Point(251, 222);
            // 
            // flpBottomLeft
            // 
            flpBottomLeft.Size = new System.Drawing.Size(832, 360);
            // 
            // flpBottomRight
            // 
            flpBottomRight.Location = new System.Drawing.Point(841, 5);
            flpBottomRight.Size = new System.Drawing.Size(378, 358);
            // 
            // lblLineHeader
            // 
            lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtSoLuong
            // 
            txtSoLuong.aaForeColor = System.Drawing.Color.Black;
            txtSoLuong.aaLabelWidth = 30;
            txtSoLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtSoLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            txtSoLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtSoLuong.Label = "SL";
            txtSoLuong.Location = new System.Drawing.Point(424, 10);
            txtSoLuong.Name = "txtSoLuong";
            txtSoLuong.Size = new System.Drawing.Size(69, 26);
            txtSoLuong.TabIndex = 159;
            txtSoLuong.Tag = "N";
            // 
            // txtTongTien
            // 
            txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            txtTongTien.aaLabelWidth = 150;
            txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtTongTien.AllowEdit = false;
            txtTongTien.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtTongTien.BackColor = System.Drawing.Color.Transparent;
            txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTongTien.FormatType = PrineVo.AdaTxtFormat.VND;
            txtTongTien.Label = "Tiền hàng";
            txtTongTien.Location = new System.Drawing.Point(886, 5);
            txtTongTien.Name = "txtTongTien";
            txtTongTien.Size = new System.Drawing.Size(341, 26);
            txtTongTien.TabIndex = 87;
            // 
            // txtTongSL
            // 
            txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            txtTongSL.aaLabelWidth = 150;
            txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtTongSL.AllowEdit = false;
            txtTongSL.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtTongSL.BackColor = System.Drawing.Color.Transparent;
            txtTongSL.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTongSL.Label = "Tổng số lượng";
            txtTongSL.Location = new System.Drawing.Point(535, 6);
            txtTongSL.Name = "txtTongSL";
            txtTongSL.Size = new System.Drawing.Size(292, 26);
            txtTongSL.TabIndex = 88;
            // 
            // cboBarcode
            // 
            cboBarcode.aaAcceptNextControl = false;
            cboBarcode.aaCodeWidth = 250;
            cboBarcode.aaLabel = "Quét Barcode / QR Code";
            cboBarcode.aaLabelWidth = 180;
            cboBarcode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboBarcode.BackColor = System.Drawing.Color.White;
            cboBarcode.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboBarcode.Label = "Quét Barcode / QR Code";
            cboBarcode.Location = new System.Drawing.Point(4, 9);
            cboBarcode.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            cboBarcode.Name = "cboBarcode";
            cboBarcode.Size = new System.Drawing.Size(419, 27);
            cboBarcode.TabIndex = 10002;
            // 
            // grbSerial
            // 
            grbSerial.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grbSerial.Controls.Add(lblTonKho);
            grbSerial.Controls.Add(cboBarcode);
            grbSerial.Controls.Add(txtSerial);
            grbSerial.Controls.Add(txtSoLuong);
            grbSerial.Controls.Add(cboHHSerial);
            grbSerial.Location = new System.Drawing.Point(0, -4);
            grbSerial.Name = "grbSerial";
            grbSerial.Size = new System.Drawing.Size(1223, 40);
            grbSerial.TabIndex = 323;
            grbSerial.TabStop = false;
            // 
            // lblTonKho
            // 
            lblTonKho.AutoSize = true;
            lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 163);
            lblTonKho.ForeColor = System.Drawing.Color.FromArgb(243, 119, 53);
            lblTonKho.Location = new System.Drawing.Point(505, 15);
            lblTonKho.Name = "lblTonKho";
            lblTonKho.Size = new System.Drawing.Size(141, 16);
            lblTonKho.TabIndex = 10004;
            lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // txtSerial
            // 
            txtSerial.aaForeColor = System.Drawing.Color.FromArgb(0, 192, 192);
            txtSerial.aaMultiline = false;
            txtSerial.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtSerial.BackColor = System.Drawing.Color.White;
            txtSerial.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtSerial.Label = "Quét SeriNo";
            txtSerial.Location = new System.Drawing.Point(719, 10);
            txtSerial.MaxLength = 0;
            txtSerial.Name = "txtSerial";
            txtSerial.PasswordChar = '\0';
            txtSerial.Size = new System.Drawing.Size(253, 26);
            txtSerial.TabIndex = 319;
            txtSerial.Visible = false;
            // 
            // cboHHSerial
            // 
            cboHHSerial.aaCodeWidth = 120;
            cboHHSerial.aaLabel = "Mã hàng";
            cboHHSerial.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cboHHSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboHHSerial.BackColor = System.Drawing.Color.Transparent;
            cboHHSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboHHSerial.Label = "Mã hàng";
            cboHHSerial.Location = new System.Drawing.Point(973, 11);
            cboHHSerial.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            cboHHSerial.Name = "cboHHSerial";
            cboHHSerial.Size = new System.Drawing.Size(242, 25);
            cboHHSerial.TabIndex = 318;
            cboHHSerial.Visible = false;
            // 
            // S01F_PhieuNhapKho
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1240, 672);
            Name = "S01F_PhieuNhapKho";
            Text = "PHIẾU NHẬP KHO";
            Controls.SetChildIndex(this.flpTopLeft, 0);
            Controls.SetChildIndex(this.flpTopRight, 0);
            Controls.SetChildIndex(this.pnTop, 0);
            Controls.SetChildIndex(this.pnMore, 0);
            Controls.SetChildIndex(this.lblLineHeader, 0);
            Controls.SetChildIndex(this.pnlBottom, 0);
            Controls.SetChildIndex(this.tabFormInfo, 0);
            pnlBottom.ResumeLayout(false);
            tabFormInfo.ResumeLayout(false);
            tabPageInfo.ResumeLayout(false);
            tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            grbSerial.ResumeLayout(false);
            grbSerial.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
