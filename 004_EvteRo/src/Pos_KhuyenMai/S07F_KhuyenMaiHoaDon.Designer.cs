namespace EvteRo.Pos_KhuyenMai
{
    partial class S07F_KhuyenMaiHoaDon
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
            this.components = new System.ComponentModel.Container();
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.cboApDungKM = new PrineVo.SydaraComboBox();
            this.txtGhiChu = new PrineVo.TextEditor();
            this.txtTenKM_V = new PrineVo.TextEditor();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.dtpNgayBatDau = new PrineVo.DateEditor();
            this.txtID2 = new PrineVo.TextEditor();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.chkKetThuc = new PrineVo.AdaCheckBox();
            this.dtpNgayKetThuc = new PrineVo.DateEditor();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(10, 659);
            this.pnlBottom.Size = new System.Drawing.Size(1640, 35);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Size = new System.Drawing.Size(1654, 702);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new System.Drawing.Size(1646, 660);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1646, 660);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1636, 1);
            // 
            // g
            // 
            this.g.Size = new System.Drawing.Size(1644, 628);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(180, 1);
            this.pnTop.Size = new System.Drawing.Size(1469, 48);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(1253, 652);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(1262, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(378, 650);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1760, 1);
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLeft.Controls.Add(this.cboApDungKM);
            this.grpLeft.Controls.Add(this.txtGhiChu);
            this.grpLeft.Controls.Add(this.txtTenKM_V);
            this.grpLeft.Location = new System.Drawing.Point(5, 58);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(776, 121);
            this.grpLeft.TabIndex = 1518;
            this.grpLeft.TabStop = false;
            // 
            // cboApDungKM
            // 
            this.cboApDungKM.aaCodeWidth = 50;
            this.cboApDungKM.aaLabel = "Áp dụng";
            this.cboApDungKM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboApDungKM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboApDungKM.BackColor = System.Drawing.Color.White;
            this.cboApDungKM.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboApDungKM.Label = "Áp dụng";
            this.cboApDungKM.Location = new System.Drawing.Point(8, 13);
            this.cboApDungKM.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboApDungKM.Name = "cboApDungKM";
            this.cboApDungKM.Size = new System.Drawing.Size(762, 25);
            this.cboApDungKM.TabIndex = 168;
            this.cboApDungKM.Tag = "";
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGhiChu.aaMultiline = false;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(9, 67);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.PasswordChar = '\0';
            this.txtGhiChu.Size = new System.Drawing.Size(761, 25);
            this.txtGhiChu.TabIndex = 1;
            // 
            // txtTenKM_V
            // 
            this.txtTenKM_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenKM_V.aaMultiline = false;
            this.txtTenKM_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKM_V.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenKM_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKM_V.BackColor = System.Drawing.Color.White;
            this.txtTenKM_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenKM_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKM_V.Label = "Tên K.Mãi";
            this.txtTenKM_V.Location = new System.Drawing.Point(9, 40);
            this.txtTenKM_V.MaxLength = 0;
            this.txtTenKM_V.Name = "txtTenKM_V";
            this.txtTenKM_V.PasswordChar = '\0';
            this.txtTenKM_V.Size = new System.Drawing.Size(761, 25);
            this.txtTenKM_V.TabIndex = 1;
            // 
            // grpRight
            // 
            this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpRight.Controls.Add(this.dtpNgayBatDau);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Controls.Add(this.cboMaNVLap);
            this.grpRight.Controls.Add(this.chkKetThuc);
            this.grpRight.Controls.Add(this.dtpNgayKetThuc);
            this.grpRight.Location = new System.Drawing.Point(1110, 58);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(542, 121);
            this.grpRight.TabIndex = 1519;
            this.grpRight.TabStop = false;
            // 
            // dtpNgayBatDau
            // 
            this.dtpNgayBatDau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayBatDau.BackColor = System.Drawing.Color.White;
            this.dtpNgayBatDau.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayBatDau.Label = "Ngày BĐ";
            this.dtpNgayBatDau.Location = new System.Drawing.Point(6, 38);
            this.dtpNgayBatDau.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayBatDau.Name = "dtpNgayBatDau";
            this.dtpNgayBatDau.Size = new System.Drawing.Size(243, 28);
            this.dtpNgayBatDau.SkipInitValue = false;
            this.dtpNgayBatDau.TabIndex = 2;
            this.dtpNgayBatDau.UseCustomBackColor = false;
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID2.aaMultiline = false;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã K.Mãi";
            this.txtID2.Location = new System.Drawing.Point(6, 13);
            this.txtID2.MaxLength = 0;
            this.txtID2.Name = "txtID2";
            this.txtID2.PasswordChar = '\0';
            this.txtID2.Size = new System.Drawing.Size(522, 25);
            this.txtID2.TabIndex = 0;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 100;
            this.cboMaNVLap.aaLabel = "NV lập";
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.White;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập";
            this.cboMaNVLap.Location = new System.Drawing.Point(6, 65);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(438, 23);
            this.cboMaNVLap.TabIndex = 0;
            // 
            // chkKetThuc
            // 
            this.chkKetThuc.aaLabel = "Kết thúc";
            this.chkKetThuc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKetThuc.AutoSize = true;
            this.chkKetThuc.BackColor = System.Drawing.Color.White;
            this.chkKetThuc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKetThuc.Label = "Kết thúc";
            this.chkKetThuc.Location = new System.Drawing.Point(476, 68);
            this.chkKetThuc.Margin = new System.Windows.Forms.Padding(4);
            this.chkKetThuc.Name = "chkKetThuc";
            this.chkKetThuc.Size = new System.Drawing.Size(72, 20);
            this.chkKetThuc.TabIndex = 2;
            this.chkKetThuc.Text = "Kết thúc";
            this.chkKetThuc.UseCustomBackColor = false;
            this.chkKetThuc.UseCustomForeColor = false;
            this.chkKetThuc.UseSelectable = false;
            this.chkKetThuc.UseStyleColors = false;
            this.chkKetThuc.UseVisualStyleBackColor = false;
            // 
            // dtpNgayKetThuc
            // 
            this.dtpNgayKetThuc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayKetThuc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayKetThuc.BackColor = System.Drawing.Color.White;
            this.dtpNgayKetThuc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayKetThuc.Label = "Hết ngày";
            this.dtpNgayKetThuc.Location = new System.Drawing.Point(267, 38);
            this.dtpNgayKetThuc.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayKetThuc.Name = "dtpNgayKetThuc";
            this.dtpNgayKetThuc.Size = new System.Drawing.Size(261, 28);
            this.dtpNgayKetThuc.SkipInitValue = false;
            this.dtpNgayKetThuc.TabIndex = 3;
            this.dtpNgayKetThuc.UseCustomBackColor = false;
            // 
            // S07F_KhuyenMaiHoaDon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1660, 704);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Name = "S07F_KhuyenMaiHoaDon";
            this.Text = "KM theo hóa đơn";
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpLeft.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.grpRight.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox grpLeft;
        private PrineVo.SydaraComboBox cboApDungKM;
        private PrineVo.TextEditor txtGhiChu;
        private PrineVo.TextEditor txtTenKM_V;
        private System.Windows.Forms.GroupBox grpRight;
        private PrineVo.DateEditor dtpNgayBatDau;
        private PrineVo.TextEditor txtID2;
        private PrineVo.SydaraComboBox cboMaNVLap;
        private PrineVo.AdaCheckBox chkKetThuc;
        private PrineVo.DateEditor dtpNgayKetThuc;
    }
}
