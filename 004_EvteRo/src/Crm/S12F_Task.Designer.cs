namespace EvteRo.Crm {
    partial class S12F_Task {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            this.kbbTasks = new PrineVo.Panels.KanbanBoardPanel();
            this.btnRefresh = new FontAwesome.Sharp.NormalButton();
            this.dtpNgayChungTu = new PrineVo.DateEditor();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboLoaiCongViec = new PrineVo.SydaraComboBox();
            this.btnTimDonHang = new FontAwesome.Sharp.NormalButton();
            this.lblID2 = new System.Windows.Forms.Label();
            this.grpTask = new EvteRo.Crm.S12F_TaskSingle();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            // kbbTasks
            //
            this.kbbTasks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.kbbTasks.ColumnWidth = 0;
            this.kbbTasks.Location = new System.Drawing.Point(7, 93);
            this.kbbTasks.Name = "kbbTasks";
            this.kbbTasks.Size = new System.Drawing.Size(999, 608);
            this.kbbTasks.TabIndex = 0;
            //
            // btnRefresh
            //
            this.btnRefresh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnRefresh.BackColor = System.Drawing.Color.White;
            this.btnRefresh.BorderRadius = 5;
            this.btnRefresh.BorderSize = 1;
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRefresh.ForeColor = System.Drawing.Color.Gray;
            this.btnRefresh.IconChar = FontAwesome.Sharp.IconChar.Redo;
            this.btnRefresh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnRefresh.IconSize = 22;
            this.btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefresh.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnRefresh.Location = new System.Drawing.Point(620, 9);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new System.Windows.Forms.Padding(1);
            this.btnRefresh.Size = new System.Drawing.Size(91, 34);
            this.btnRefresh.TabIndex = 1507;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            //
            // dtpNgayChungTu
            //
            this.dtpNgayChungTu.aaLabelWidth = 120;
            this.dtpNgayChungTu.AllowEdit = false;
            this.dtpNgayChungTu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayChungTu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayChungTu.BackColor = System.Drawing.Color.White;
            this.dtpNgayChungTu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayChungTu.Label = "Ngày chứng từ";
            this.dtpNgayChungTu.Location = new System.Drawing.Point(429, 11);
            this.dtpNgayChungTu.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayChungTu.Name = "dtpNgayChungTu";
            this.dtpNgayChungTu.Size = new System.Drawing.Size(243, 33);
            this.dtpNgayChungTu.TabIndex = 1508;
            this.dtpNgayChungTu.UseCustomBackColor = false;
            //
            // groupBox1
            //
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lblID2);
            this.groupBox1.Controls.Add(this.cboLoaiCongViec);
            this.groupBox1.Controls.Add(this.dtpNgayChungTu);
            this.groupBox1.Location = new System.Drawing.Point(7, 51);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(1);
            this.groupBox1.Size = new System.Drawing.Size(999, 46);
            this.groupBox1.TabIndex = 1509;
            this.groupBox1.TabStop = false;
            //
            // cboLoaiCongViec
            //
            this.cboLoaiCongViec.aaLabel = "Công việc";
            this.cboLoaiCongViec.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboLoaiCongViec.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiCongViec.BackColor = System.Drawing.Color.White;
            this.cboLoaiCongViec.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLoaiCongViec.Label = "Công việc";
            this.cboLoaiCongViec.Location = new System.Drawing.Point(674, 11);
            this.cboLoaiCongViec.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiCongViec.Name = "cboLoaiCongViec";
            this.cboLoaiCongViec.Size = new System.Drawing.Size(313, 24);
            this.cboLoaiCongViec.TabIndex = 1509;
            this.cboLoaiCongViec.aaItemChanged += new System.EventHandler(this.cboLoaiCongViec_aaItemChanged);
            //
            // btnTimDonHang
            //
            this.btnTimDonHang.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnTimDonHang.BackColor = System.Drawing.Color.White;
            this.btnTimDonHang.BorderRadius = 5;
            this.btnTimDonHang.BorderSize = 1;
            this.btnTimDonHang.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnTimDonHang.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTimDonHang.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTimDonHang.ForeColor = System.Drawing.Color.Gray;
            this.btnTimDonHang.IconChar = FontAwesome.Sharp.IconChar.FolderOpen;
            this.btnTimDonHang.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTimDonHang.IconSize = 22;
            this.btnTimDonHang.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTimDonHang.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnTimDonHang.Location = new System.Drawing.Point(436, 8);
            this.btnTimDonHang.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnTimDonHang.Name = "btnTimDonHang";
            this.btnTimDonHang.Padding = new System.Windows.Forms.Padding(1);
            this.btnTimDonHang.Size = new System.Drawing.Size(151, 34);
            this.btnTimDonHang.TabIndex = 1511;
            this.btnTimDonHang.Text = "Tìm đơn hàng";
            this.btnTimDonHang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTimDonHang.UseVisualStyleBackColor = false;
            this.btnTimDonHang.Click += new System.EventHandler(this.btnTimDonHang_Click);
            //
            // lblID2
            //
            this.lblID2.AutoSize = true;
            this.lblID2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblID2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblID2.Location = new System.Drawing.Point(7, 11);
            this.lblID2.Name = "lblID2";
            this.lblID2.Size = new System.Drawing.Size(42, 20);
            this.lblID2.TabIndex = 1510;
            this.lblID2.Text = "ID2: ";
            //
            // grpTask
            //
            this.grpTask.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.grpTask.Context = null;
            this.grpTask.Location = new System.Drawing.Point(55, 33);
            this.grpTask.Margin = new System.Windows.Forms.Padding(4);
            this.grpTask.Name = "grpTask";
            this.grpTask.Size = new System.Drawing.Size(900, 640);
            this.grpTask.TabIndex = 1510;
            //
            // S12F_Task
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1011, 707);
            this.Controls.Add(this.btnTimDonHang);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.kbbTasks);
            this.Controls.Add(this.grpTask);
            this.Name = "S12F_Task";
            this.Text = "Phân công việc";
            this.Load += new System.EventHandler(this.S12F_Task_Load);
            this.Controls.SetChildIndex(this.grpTask, 0);
            this.Controls.SetChildIndex(this.kbbTasks, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.btnTimDonHang, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public PrineVo.Panels.KanbanBoardPanel kbbTasks;
        private FontAwesome.Sharp.NormalButton btnColumnMode;
        private FontAwesome.Sharp.NormalButton btnRefresh;
        private PrineVo.DateEditor dtpNgayChungTu;
        private System.Windows.Forms.GroupBox groupBox1;
        private S12F_TaskSingle grpTask;
        private PrineVo.SydaraComboBox cboLoaiCongViec;
        private FontAwesome.Sharp.NormalButton btnTimDonHang;
        private System.Windows.Forms.Label lblID2;
    }
}
