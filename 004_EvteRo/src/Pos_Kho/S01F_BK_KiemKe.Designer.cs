namespace EvteRo.Pos_Kho
{
    partial class S01F_BK_KiemKe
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S01F_BK_KiemKe));
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.cboMaHang = new PrineVo.SydaraComboBox();
            this.panImport = new System.Windows.Forms.Panel();
            this.btnThucHien = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtDuongDan = new PrineVo.SydaraTextBox();
            this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnPNK = new MetroFramework.Controls.MetroLink();
            this.btnPXK = new MetroFramework.Controls.MetroLink();
            this.btnF7 = new MetroFramework.Controls.MetroLink();
            this.cboNhomHang = new PrineVo.SydaraComboBox();
            this.chkCheckKiemKe = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.panImport.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.AllowEditing = true;
            this.g.Location = new System.Drawing.Point(1, 82);
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1216, 376);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.cboMaKho);
            this.pnlFilter.Controls.Add(this.cboNhomHang);
            this.pnlFilter.Controls.Add(this.cboMaHang);
            this.pnlFilter.Location = new System.Drawing.Point(6, 84);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = 100;
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.aaLabelWidth = 100;
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.DisableEdit = false;
            this.cboMaKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(90, 18);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(447, 25);
            this.cboMaKho.TabIndex = 88;
            // 
            // cboMaHang
            // 
            this.cboMaHang.aaCodeWidth = 100;
            this.cboMaHang.aaLabel = "Hàng hoá";
            this.cboMaHang.aaLabelWidth = 100;
            this.cboMaHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHang.DisableEdit = false;
            this.cboMaHang.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHang.Label = "Hàng hoá";
            this.cboMaHang.Location = new System.Drawing.Point(90, 41);
            this.cboMaHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHang.Name = "cboMaHang";
            this.cboMaHang.Size = new System.Drawing.Size(447, 25);
            this.cboMaHang.TabIndex = 89;
            // 
            // panImport
            // 
            this.panImport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panImport.Controls.Add(this.btnThucHien);
            this.panImport.Controls.Add(this.btnBrowse);
            this.panImport.Controls.Add(this.txtDuongDan);
            this.panImport.Location = new System.Drawing.Point(367, 108);
            this.panImport.Name = "panImport";
            this.panImport.Size = new System.Drawing.Size(483, 94);
            this.panImport.TabIndex = 80;
            this.panImport.Visible = false;
            // 
            // btnThucHien
            // 
            this.btnThucHien.Location = new System.Drawing.Point(0, 61);
            this.btnThucHien.Name = "btnThucHien";
            this.btnThucHien.Size = new System.Drawing.Size(75, 25);
            this.btnThucHien.TabIndex = 3;
            this.btnThucHien.Text = "Thực hiện";
            this.btnThucHien.UseVisualStyleBackColor = true;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(419, 21);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(59, 25);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            // 
            // txtDuongDan
            // 
            this.txtDuongDan.aaForeColor = System.Drawing.Color.Gray;
            this.txtDuongDan.aaLabelWidth = 90;
            this.txtDuongDan.AllowEdit = false;
            this.txtDuongDan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDuongDan.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDuongDan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDuongDan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtDuongDan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDuongDan.Label = "Đường dẫn";
            this.txtDuongDan.Location = new System.Drawing.Point(5, 22);
            this.txtDuongDan.Name = "txtDuongDan";
            this.txtDuongDan.AllowEdit = true;
            this.txtDuongDan.Size = new System.Drawing.Size(411, 25);
            this.txtDuongDan.TabIndex = 1;
            this.txtDuongDan.Tag = "N";
            // 
            // OpenFileDialog1
            // 
            this.OpenFileDialog1.FileName = "OpenFileDialog1";
            // 
            // btnPNK
            // 
            this.btnPNK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnPNK.Image = ((System.Drawing.Image)(resources.GetObject("btnPNK.Image")));
            this.btnPNK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPNK.ImageSize = 32;
            this.btnPNK.Location = new System.Drawing.Point(317, 9);
            this.btnPNK.Name = "btnPNK";
            this.btnPNK.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnPNK.NoFocusImage")));
            this.btnPNK.Size = new System.Drawing.Size(124, 36);
            this.btnPNK.TabIndex = 105;
            this.btnPNK.Text = "Lập phiếu nhập";
            this.btnPNK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPNK.UseSelectable = true;
            this.btnPNK.UseStyleColors = true;
            this.btnPNK.Click += new System.EventHandler(this.btnPNK_Click);
            // 
            // btnPXK
            // 
            this.btnPXK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnPXK.Image = ((System.Drawing.Image)(resources.GetObject("btnPXK.Image")));
            this.btnPXK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPXK.ImageSize = 32;
            this.btnPXK.Location = new System.Drawing.Point(459, 9);
            this.btnPXK.Name = "btnPXK";
            this.btnPXK.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnPXK.NoFocusImage")));
            this.btnPXK.Size = new System.Drawing.Size(124, 36);
            this.btnPXK.TabIndex = 105;
            this.btnPXK.Text = "Lập phiếu xuất";
            this.btnPXK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPXK.UseSelectable = true;
            this.btnPXK.UseStyleColors = true;
            this.btnPXK.Click += new System.EventHandler(this.btnPXK_Click);
            // 
            // btnF7
            // 
            this.btnF7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnF7.Image = ((System.Drawing.Image)(resources.GetObject("btnF7.Image")));
            this.btnF7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF7.ImageSize = 32;
            this.btnF7.Location = new System.Drawing.Point(608, 9);
            this.btnF7.Name = "btnF7";
            this.btnF7.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnF7.NoFocusImage")));
            this.btnF7.Size = new System.Drawing.Size(87, 36);
            this.btnF7.TabIndex = 105;
            this.btnF7.Text = "Import";
            this.btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF7.UseSelectable = true;
            this.btnF7.UseStyleColors = true;
            this.btnF7.Click += new System.EventHandler(this.LnkImport_Click);
            // 
            // cboNhomHang
            // 
            this.cboNhomHang.aaCodeWidth = 100;
            this.cboNhomHang.aaLabel = "Nhóm hàng";
            this.cboNhomHang.aaLabelWidth = 100;
            this.cboNhomHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNhomHang.DisableEdit = false;
            this.cboNhomHang.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboNhomHang.Label = "Nhóm hàng";
            this.cboNhomHang.Location = new System.Drawing.Point(90, 70);
            this.cboNhomHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNhomHang.Name = "cboNhomHang";
            this.cboNhomHang.Size = new System.Drawing.Size(447, 25);
            this.cboNhomHang.TabIndex = 89;
            // 
            // chkCheckKiemKe
            // 
            this.chkCheckKiemKe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chkCheckKiemKe.AutoSize = true;
            this.chkCheckKiemKe.Location = new System.Drawing.Point(1079, 5);
            this.chkCheckKiemKe.Name = "chkCheckKiemKe";
            this.chkCheckKiemKe.Size = new System.Drawing.Size(106, 19);
            this.chkCheckKiemKe.TabIndex = 7;
            this.chkCheckKiemKe.Text = "Check kiểm kê";
            this.chkCheckKiemKe.UseVisualStyleBackColor = true;
            this.chkCheckKiemKe.CheckedChanged += new System.EventHandler(this.chkCheckKiemKe_CheckedChanged);
            // 
            // S01F_BK_KiemKe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.chkCheckKiemKe);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.btnPXK);
            this.Controls.Add(this.btnPNK);
            this.Controls.Add(this.panImport);
            this.Name = "S01F_BK_KiemKe";
            this.Text = "KIỂM KÊ";
            this.Load += new System.EventHandler(this.S01F_BK_KiemKe_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.panImport, 0);
            this.Controls.SetChildIndex(this.btnPNK, 0);
            this.Controls.SetChildIndex(this.btnPXK, 0);
            this.Controls.SetChildIndex(this.btnF7, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.panImport.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private PrineVo.SydaraComboBox cboMaKho;
        private PrineVo.SydaraComboBox cboMaHang;
        public MetroFramework.Controls.MetroLink btnPNK;
        public MetroFramework.Controls.MetroLink btnPXK;
        public MetroFramework.Controls.MetroLink btnF7;
        private PrineVo.SydaraComboBox cboNhomHang;
        private System.Windows.Forms.CheckBox chkCheckKiemKe;
        private System.Windows.Forms.Panel panImport;

        private System.Windows.Forms.Button btnThucHien;
        private System.Windows.Forms.Button btnBrowse;
        private PrineVo.SydaraTextBox txtDuongDan;
        private System.Windows.Forms.OpenFileDialog OpenFileDialog1;
    }
}
