namespace RalnoDex.AutoBackup
{
    partial class FrmAutoBackup
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grCronTab = new System.Windows.Forms.GroupBox();
            this.dtpCronHours = new System.Windows.Forms.DateTimePicker();
            this.radCronHours = new System.Windows.Forms.RadioButton();
            this.dtpCronDaysOfWeek = new System.Windows.Forms.DateTimePicker();
            this.dtpCronMonthly = new System.Windows.Forms.DateTimePicker();
            this.cboCronMonthly = new System.Windows.Forms.ComboBox();
            this.lblCronDaysOfWeek = new System.Windows.Forms.ListBox();
            this.dtpCronWeekly = new System.Windows.Forms.DateTimePicker();
            this.cboCronWeekly = new System.Windows.Forms.ComboBox();
            this.dtpCronDaily = new System.Windows.Forms.DateTimePicker();
            this.radCronMonthly = new System.Windows.Forms.RadioButton();
            this.radCronDaysOfWeek = new System.Windows.Forms.RadioButton();
            this.radCronWeekly = new System.Windows.Forms.RadioButton();
            this.radCronDaily = new System.Windows.Forms.RadioButton();
            this.numMaxFiles = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnStorageLocalBrowse = new System.Windows.Forms.Button();
            this.txtStorageLocalPath = new System.Windows.Forms.TextBox();
            this.radStorageLocal = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.grCronTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFiles)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grCronTab
            // 
            this.grCronTab.Controls.Add(this.dtpCronHours);
            this.grCronTab.Controls.Add(this.radCronHours);
            this.grCronTab.Controls.Add(this.dtpCronDaysOfWeek);
            this.grCronTab.Controls.Add(this.dtpCronMonthly);
            this.grCronTab.Controls.Add(this.cboCronMonthly);
            this.grCronTab.Controls.Add(this.lblCronDaysOfWeek);
            this.grCronTab.Controls.Add(this.dtpCronWeekly);
            this.grCronTab.Controls.Add(this.cboCronWeekly);
            this.grCronTab.Controls.Add(this.dtpCronDaily);
            this.grCronTab.Controls.Add(this.radCronMonthly);
            this.grCronTab.Controls.Add(this.radCronDaysOfWeek);
            this.grCronTab.Controls.Add(this.radCronWeekly);
            this.grCronTab.Controls.Add(this.radCronDaily);
            this.grCronTab.Location = new System.Drawing.Point(12, 54);
            this.grCronTab.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grCronTab.Name = "grCronTab";
            this.grCronTab.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grCronTab.Size = new System.Drawing.Size(395, 268);
            this.grCronTab.TabIndex = 4;
            this.grCronTab.TabStop = false;
            this.grCronTab.Text = "Lịch Sao Lưu";
            this.grCronTab.Enter += new System.EventHandler(this.grCronTab_Enter);
            // 
            // dtpCronHours
            // 
            this.dtpCronHours.CustomFormat = "HH:mm";
            this.dtpCronHours.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpCronHours.Location = new System.Drawing.Point(168, 24);
            this.dtpCronHours.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dtpCronHours.MinDate = new System.DateTime(2017, 1, 1, 0, 0, 0, 0);
            this.dtpCronHours.Name = "dtpCronHours";
            this.dtpCronHours.ShowUpDown = true;
            this.dtpCronHours.Size = new System.Drawing.Size(105, 22);
            this.dtpCronHours.TabIndex = 13;
            this.dtpCronHours.Value = new System.DateTime(2018, 2, 14, 1, 6, 0, 0);
            // 
            // radCronHours
            // 
            this.radCronHours.AutoSize = true;
            this.radCronHours.Location = new System.Drawing.Point(15, 23);
            this.radCronHours.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radCronHours.Name = "radCronHours";
            this.radCronHours.Size = new System.Drawing.Size(82, 20);
            this.radCronHours.TabIndex = 12;
            this.radCronHours.Text = "Theo giờ";
            this.radCronHours.UseVisualStyleBackColor = true;
            // 
            // dtpCronDaysOfWeek
            // 
            this.dtpCronDaysOfWeek.CustomFormat = "HH:mm";
            this.dtpCronDaysOfWeek.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpCronDaysOfWeek.Location = new System.Drawing.Point(279, 147);
            this.dtpCronDaysOfWeek.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dtpCronDaysOfWeek.MinDate = new System.DateTime(2017, 1, 1, 0, 0, 0, 0);
            this.dtpCronDaysOfWeek.Name = "dtpCronDaysOfWeek";
            this.dtpCronDaysOfWeek.ShowUpDown = true;
            this.dtpCronDaysOfWeek.Size = new System.Drawing.Size(105, 22);
            this.dtpCronDaysOfWeek.TabIndex = 11;
            this.dtpCronDaysOfWeek.Value = new System.DateTime(2018, 2, 14, 1, 6, 0, 0);
            // 
            // dtpCronMonthly
            // 
            this.dtpCronMonthly.CustomFormat = "HH:mm";
            this.dtpCronMonthly.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpCronMonthly.Location = new System.Drawing.Point(279, 116);
            this.dtpCronMonthly.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dtpCronMonthly.MinDate = new System.DateTime(2017, 1, 1, 0, 0, 0, 0);
            this.dtpCronMonthly.Name = "dtpCronMonthly";
            this.dtpCronMonthly.ShowUpDown = true;
            this.dtpCronMonthly.Size = new System.Drawing.Size(105, 22);
            this.dtpCronMonthly.TabIndex = 10;
            this.dtpCronMonthly.Value = new System.DateTime(2018, 2, 14, 1, 6, 0, 0);
            // 
            // cboCronMonthly
            // 
            this.cboCronMonthly.FormattingEnabled = true;
            this.cboCronMonthly.Location = new System.Drawing.Point(166, 114);
            this.cboCronMonthly.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cboCronMonthly.Name = "cboCronMonthly";
            this.cboCronMonthly.Size = new System.Drawing.Size(105, 24);
            this.cboCronMonthly.TabIndex = 8;
            this.cboCronMonthly.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbCronMonthly_KeyPress);
            // 
            // lblCronDaysOfWeek
            // 
            this.lblCronDaysOfWeek.FormattingEnabled = true;
            this.lblCronDaysOfWeek.ItemHeight = 16;
            this.lblCronDaysOfWeek.Location = new System.Drawing.Point(166, 147);
            this.lblCronDaysOfWeek.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lblCronDaysOfWeek.Name = "lblCronDaysOfWeek";
            this.lblCronDaysOfWeek.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lblCronDaysOfWeek.Size = new System.Drawing.Size(105, 100);
            this.lblCronDaysOfWeek.TabIndex = 7;
            // 
            // dtpCronWeekly
            // 
            this.dtpCronWeekly.CustomFormat = "HH:mm";
            this.dtpCronWeekly.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpCronWeekly.Location = new System.Drawing.Point(279, 82);
            this.dtpCronWeekly.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dtpCronWeekly.MinDate = new System.DateTime(2017, 1, 1, 0, 0, 0, 0);
            this.dtpCronWeekly.Name = "dtpCronWeekly";
            this.dtpCronWeekly.ShowUpDown = true;
            this.dtpCronWeekly.Size = new System.Drawing.Size(105, 22);
            this.dtpCronWeekly.TabIndex = 6;
            this.dtpCronWeekly.Value = new System.DateTime(2018, 2, 14, 1, 6, 0, 0);
            // 
            // cboCronWeekly
            // 
            this.cboCronWeekly.FormattingEnabled = true;
            this.cboCronWeekly.Location = new System.Drawing.Point(166, 81);
            this.cboCronWeekly.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cboCronWeekly.Name = "cboCronWeekly";
            this.cboCronWeekly.Size = new System.Drawing.Size(105, 24);
            this.cboCronWeekly.TabIndex = 5;
            // 
            // dtpCronDaily
            // 
            this.dtpCronDaily.CustomFormat = "HH:mm";
            this.dtpCronDaily.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpCronDaily.Location = new System.Drawing.Point(166, 50);
            this.dtpCronDaily.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dtpCronDaily.MinDate = new System.DateTime(2017, 1, 1, 0, 0, 0, 0);
            this.dtpCronDaily.Name = "dtpCronDaily";
            this.dtpCronDaily.ShowUpDown = true;
            this.dtpCronDaily.Size = new System.Drawing.Size(105, 22);
            this.dtpCronDaily.TabIndex = 4;
            this.dtpCronDaily.Value = new System.DateTime(2018, 2, 14, 1, 6, 0, 0);
            // 
            // radCronMonthly
            // 
            this.radCronMonthly.AutoSize = true;
            this.radCronMonthly.Location = new System.Drawing.Point(13, 114);
            this.radCronMonthly.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radCronMonthly.Name = "radCronMonthly";
            this.radCronMonthly.Size = new System.Drawing.Size(156, 20);
            this.radCronMonthly.TabIndex = 3;
            this.radCronMonthly.TabStop = true;
            this.radCronMonthly.Text = "Hàng tháng vào ngày";
            this.radCronMonthly.UseVisualStyleBackColor = true;
            this.radCronMonthly.CheckedChanged += new System.EventHandler(this.radCronMonthly_CheckedChanged);
            // 
            // radCronDaysOfWeek
            // 
            this.radCronDaysOfWeek.AutoSize = true;
            this.radCronDaysOfWeek.Location = new System.Drawing.Point(13, 147);
            this.radCronDaysOfWeek.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radCronDaysOfWeek.Name = "radCronDaysOfWeek";
            this.radCronDaysOfWeek.Size = new System.Drawing.Size(146, 20);
            this.radCronDaysOfWeek.TabIndex = 2;
            this.radCronDaysOfWeek.TabStop = true;
            this.radCronDaysOfWeek.Text = "Các ngày trong tuần";
            this.radCronDaysOfWeek.UseVisualStyleBackColor = true;
            this.radCronDaysOfWeek.CheckedChanged += new System.EventHandler(this.radCronDaysOfWeek_CheckedChanged);
            // 
            // radCronWeekly
            // 
            this.radCronWeekly.AutoSize = true;
            this.radCronWeekly.Location = new System.Drawing.Point(13, 81);
            this.radCronWeekly.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radCronWeekly.Name = "radCronWeekly";
            this.radCronWeekly.Size = new System.Drawing.Size(135, 20);
            this.radCronWeekly.TabIndex = 1;
            this.radCronWeekly.Text = "Hàng tuần vào thứ";
            this.radCronWeekly.UseVisualStyleBackColor = true;
            this.radCronWeekly.CheckedChanged += new System.EventHandler(this.radCronWeekly_CheckedChanged);
            // 
            // radCronDaily
            // 
            this.radCronDaily.AutoSize = true;
            this.radCronDaily.Location = new System.Drawing.Point(13, 50);
            this.radCronDaily.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radCronDaily.Name = "radCronDaily";
            this.radCronDaily.Size = new System.Drawing.Size(142, 20);
            this.radCronDaily.TabIndex = 0;
            this.radCronDaily.Text = "Hàng ngày vào giờ";
            this.radCronDaily.UseVisualStyleBackColor = true;
            this.radCronDaily.CheckedChanged += new System.EventHandler(this.radCronDaily_CheckedChanged);
            // 
            // numMaxFiles
            // 
            this.numMaxFiles.Location = new System.Drawing.Point(162, 52);
            this.numMaxFiles.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numMaxFiles.Name = "numMaxFiles";
            this.numMaxFiles.Size = new System.Drawing.Size(47, 22);
            this.numMaxFiles.TabIndex = 70;
            this.numMaxFiles.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(137, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Số lượng lưu giữ tối đa";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnStorageLocalBrowse);
            this.groupBox1.Controls.Add(this.txtStorageLocalPath);
            this.groupBox1.Controls.Add(this.radStorageLocal);
            this.groupBox1.Location = new System.Drawing.Point(12, 330);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(623, 70);
            this.groupBox1.TabIndex = 72;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Nơi Lưu Trữ";
            // 
            // btnStorageLocalBrowse
            // 
            this.btnStorageLocalBrowse.Location = new System.Drawing.Point(586, 22);
            this.btnStorageLocalBrowse.Name = "btnStorageLocalBrowse";
            this.btnStorageLocalBrowse.Size = new System.Drawing.Size(31, 27);
            this.btnStorageLocalBrowse.TabIndex = 3;
            this.btnStorageLocalBrowse.Text = "...";
            this.btnStorageLocalBrowse.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnStorageLocalBrowse.UseVisualStyleBackColor = true;
            this.btnStorageLocalBrowse.Click += new System.EventHandler(this.btnStorageLocalBrowse_Click);
            // 
            // txtStorageLocalPath
            // 
            this.txtStorageLocalPath.Location = new System.Drawing.Point(106, 25);
            this.txtStorageLocalPath.Name = "txtStorageLocalPath";
            this.txtStorageLocalPath.Size = new System.Drawing.Size(474, 22);
            this.txtStorageLocalPath.TabIndex = 2;
            // 
            // radStorageLocal
            // 
            this.radStorageLocal.AutoSize = true;
            this.radStorageLocal.Checked = true;
            this.radStorageLocal.Location = new System.Drawing.Point(19, 27);
            this.radStorageLocal.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radStorageLocal.Name = "radStorageLocal";
            this.radStorageLocal.Size = new System.Drawing.Size(85, 20);
            this.radStorageLocal.TabIndex = 1;
            this.radStorageLocal.TabStop = true;
            this.radStorageLocal.Text = "Trên Máy";
            this.radStorageLocal.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkEnable);
            this.groupBox2.Controls.Add(this.numMaxFiles);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(420, 54);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Size = new System.Drawing.Size(215, 268);
            this.groupBox2.TabIndex = 73;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Tùy Chọn";
            // 
            // chkEnable
            // 
            this.chkEnable.AutoSize = true;
            this.chkEnable.Checked = true;
            this.chkEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnable.Location = new System.Drawing.Point(31, 25);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkEnable.Size = new System.Drawing.Size(142, 20);
            this.chkEnable.TabIndex = 71;
            this.chkEnable.Text = "Bật tự động sao lưu";
            this.chkEnable.UseVisualStyleBackColor = true;
            // 
            // FrmAutoBackup
            // 
            this.ClientSize = new System.Drawing.Size(679, 442);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grCronTab);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAutoBackup";
            this.Text = "Thiết Lập Sao Lưu Dữ Liệu";
            this.Load += new System.EventHandler(this.FrmAutoBackup_Load);
            this.Controls.SetChildIndex(this.grCronTab, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.grCronTab.ResumeLayout(false);
            this.grCronTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxFiles)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grCronTab;
        private System.Windows.Forms.RadioButton radCronDaily;
        private System.Windows.Forms.RadioButton radCronWeekly;
        private System.Windows.Forms.RadioButton radCronDaysOfWeek;
        private System.Windows.Forms.RadioButton radCronMonthly;
        private System.Windows.Forms.ComboBox cboCronWeekly;
        private System.Windows.Forms.DateTimePicker dtpCronWeekly;
        private System.Windows.Forms.ListBox lblCronDaysOfWeek;
        private System.Windows.Forms.ComboBox cboCronMonthly;
        private System.Windows.Forms.DateTimePicker dtpCronDaily;
        private System.Windows.Forms.DateTimePicker dtpCronMonthly;
        private System.Windows.Forms.DateTimePicker dtpCronDaysOfWeek;
        private System.Windows.Forms.NumericUpDown numMaxFiles;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radStorageLocal;
        private System.Windows.Forms.Button btnStorageLocalBrowse;
        private System.Windows.Forms.TextBox txtStorageLocalPath;
        private System.Windows.Forms.DateTimePicker dtpCronHours;
        private System.Windows.Forms.RadioButton radCronHours;
        private System.Windows.Forms.CheckBox chkEnable;
    }
}
