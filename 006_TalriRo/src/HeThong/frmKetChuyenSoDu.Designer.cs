namespace HeThong
{
    partial class frmKetChuyenSoDu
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
            this.chkKCNoPhaiThu = new System.Windows.Forms.CheckBox();
            this.chkKCNoPhaiTra = new System.Windows.Forms.CheckBox();
            this.chkKCTonKho = new System.Windows.Forms.CheckBox();
            this.chkKCQuy = new System.Windows.Forms.CheckBox();
            this.dtpNgayKC = new PrineVo.DateEditor();
            this.SuspendLayout();
            // 
            // chkKCNoPhaiThu
            // 
            this.chkKCNoPhaiThu.AutoSize = true;
            this.chkKCNoPhaiThu.Location = new System.Drawing.Point(58, 97);
            this.chkKCNoPhaiThu.Name = "chkKCNoPhaiThu";
            this.chkKCNoPhaiThu.Size = new System.Drawing.Size(163, 17);
            this.chkKCNoPhaiThu.TabIndex = 1501;
            this.chkKCNoPhaiThu.Text = "Kết chuyển công nợ phải thu";
            this.chkKCNoPhaiThu.UseVisualStyleBackColor = true;
            // 
            // chkKCNoPhaiTra
            // 
            this.chkKCNoPhaiTra.AutoSize = true;
            this.chkKCNoPhaiTra.Location = new System.Drawing.Point(58, 134);
            this.chkKCNoPhaiTra.Name = "chkKCNoPhaiTra";
            this.chkKCNoPhaiTra.Size = new System.Drawing.Size(160, 17);
            this.chkKCNoPhaiTra.TabIndex = 1501;
            this.chkKCNoPhaiTra.Text = "Kết chuyển công nợ phải trả";
            this.chkKCNoPhaiTra.UseVisualStyleBackColor = true;
            // 
            // chkKCTonKho
            // 
            this.chkKCTonKho.AutoSize = true;
            this.chkKCTonKho.Location = new System.Drawing.Point(58, 177);
            this.chkKCTonKho.Name = "chkKCTonKho";
            this.chkKCTonKho.Size = new System.Drawing.Size(146, 17);
            this.chkKCTonKho.TabIndex = 1501;
            this.chkKCTonKho.Text = "Kết chuyển hàng tồn kho";
            this.chkKCTonKho.UseVisualStyleBackColor = true;
            // 
            // chkKCQuy
            // 
            this.chkKCQuy.AutoSize = true;
            this.chkKCQuy.Location = new System.Drawing.Point(58, 218);
            this.chkKCQuy.Name = "chkKCQuy";
            this.chkKCQuy.Size = new System.Drawing.Size(114, 17);
            this.chkKCQuy.TabIndex = 1501;
            this.chkKCQuy.Text = "Kết chuyển sổ quỹ";
            this.chkKCQuy.UseVisualStyleBackColor = true;
            // 
            // dtpNgayKC
            // 
            this.dtpNgayKC.aaLabelWidth = 170;
            this.dtpNgayKC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayKC.AllowEdit = false;
            this.dtpNgayKC.Label = "Ngày kết chuyển";
            this.dtpNgayKC.Location = new System.Drawing.Point(57, 58);
            this.dtpNgayKC.Name = "dtpNgayKC";
            this.dtpNgayKC.Size = new System.Drawing.Size(278, 26);
            this.dtpNgayKC.TabIndex = 1502;
            // 
            // frmKetChuyenSoDu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 450);
            this.Controls.Add(this.dtpNgayKC);
            this.Controls.Add(this.chkKCQuy);
            this.Controls.Add(this.chkKCTonKho);
            this.Controls.Add(this.chkKCNoPhaiTra);
            this.Controls.Add(this.chkKCNoPhaiThu);
            this.Name = "frmKetChuyenSoDu";
            this.Text = "kết chuyển số dư";
            this.Load += new System.EventHandler(this.frmKetChuyenSoDu_Load);
            this.Controls.SetChildIndex(this.chkKCNoPhaiThu, 0);
            this.Controls.SetChildIndex(this.chkKCNoPhaiTra, 0);
            this.Controls.SetChildIndex(this.chkKCTonKho, 0);
            this.Controls.SetChildIndex(this.chkKCQuy, 0);
            this.Controls.SetChildIndex(this.dtpNgayKC, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkKCNoPhaiThu;
        private System.Windows.Forms.CheckBox chkKCNoPhaiTra;
        private System.Windows.Forms.CheckBox chkKCTonKho;
        private System.Windows.Forms.CheckBox chkKCQuy;
        private PrineVo.DateEditor dtpNgayKC;
    }
}
