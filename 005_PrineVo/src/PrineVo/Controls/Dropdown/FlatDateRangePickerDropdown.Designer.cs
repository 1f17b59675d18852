namespace PrineVo.Controls.Dropdown
{
    partial class FlatDateRangePickerDropdown
    {

        public System.Windows.Forms.SelectionRange Range
        {
            get { return calDateRange.SelectionRange; }
            private set { calDateRange.SelectionRange = value; }
        }

        public string SelectionMode { get; set; } = "DHT";

        #region Component designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MonthCalendar calDateRange;
        private FlatRadioButton radDTR;
        private FlatRadioButton radWHT;
        private FlatRadioButton radMHT;
        private FlatRadioButton radQ1;
        private FlatRadioButton radYHT;
        private FlatRadioButton radDHT;
        private FlatRadioButton radWTR;
        private FlatRadioButton radMTR;
        private FlatRadioButton radQ2;
        private FlatRadioButton radQ3;
        private FlatRadioButton radQ4;
        private FlatRadioButton radYTR;
        private FlatLabel lblTuNgayBottom;
        private System.Windows.Forms.MaskedTextBox txtTuNgay;
        private System.Windows.Forms.MaskedTextBox txtDenNgay;
        private FlatLabel lblDenNgayTop;
        private MetroFramework.Controls.MetroFlatButton btnApply;
        private FlatRadioButton radT1;
        private FlatRadioButton radT2;
        private FlatRadioButton radT3;
        private FlatRadioButton radT6;
        private FlatRadioButton radT5;
        private FlatRadioButton radT4;
        private FlatRadioButton radT9;
        private FlatRadioButton radT8;
        private FlatRadioButton radT7;
        private FlatRadioButton radT12;
        private FlatRadioButton radT11;
        private FlatRadioButton radT10;
        private MetroFramework.Controls.MetroGroupBox grpMonth;
        private MetroFramework.Controls.MetroGroupBox grpQuy;
        private MetroFramework.Controls.MetroGroupBox grpNgay;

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
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            calDateRange = new System.Windows.Forms.MonthCalendar();
            radDTR = new FlatRadioButton();
            radWHT = new FlatRadioButton();
            radMHT = new FlatRadioButton();
            radQ1 = new FlatRadioButton();
            radYHT = new FlatRadioButton();
            radDHT = new FlatRadioButton();
            radWTR = new FlatRadioButton();
            radMTR = new FlatRadioButton();
            radQ2 = new FlatRadioButton();
            radQ3 = new FlatRadioButton();
            radQ4 = new FlatRadioButton();
            radYTR = new FlatRadioButton();
            lblTuNgayBottom = new FlatLabel();
            txtTuNgay = new System.Windows.Forms.MaskedTextBox();
            txtDenNgay = new System.Windows.Forms.MaskedTextBox();
            lblDenNgayTop = new FlatLabel();
            btnApply = new MetroFramework.Controls.MetroFlatButton();
            radT1 = new FlatRadioButton();
            radT2 = new FlatRadioButton();
            radT3 = new FlatRadioButton();
            radT6 = new FlatRadioButton();
            radT5 = new FlatRadioButton();
            radT4 = new FlatRadioButton();
            radT9 = new FlatRadioButton();
            radT8 = new FlatRadioButton();
            radT7 = new FlatRadioButton();
            radT12 = new FlatRadioButton();
            radT11 = new FlatRadioButton();
            radT10 = new FlatRadioButton();
            grpMonth = new MetroFramework.Controls.MetroGroupBox();
            grpQuy = new MetroFramework.Controls.MetroGroupBox();
            grpNgay = new MetroFramework.Controls.MetroGroupBox();
            grpMonth.SuspendLayout();
            grpQuy.SuspendLayout();
            grpNgay.SuspendLayout();
            SuspendLayout();

            // 
            // calDateRange
            // 
            calDateRange.FirstDayOfWeek = System.Windows.Forms.Day.Monday;
            calDateRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            calDateRange.Location = new System.Drawing.Point(6, 67);
            calDateRange.MinDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            calDateRange.Name = "calDateRange";
            calDateRange.TabIndex = 10;

          //
            // radDTR
            //
            radDTR.AutoSize = true;
            radDTR.Cursor = System.Windows.Forms.Cursors.Hand;
            radDTR.Customizeable = true;
            radDTR.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radDTR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            radDTR.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radDTR.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radDTR.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radDTR.Location = new System.Drawing.Point(148, 20);
            radDTR.MinimumSize = new System.Drawing.Size(0, 21);
            radDTR.Name = "radDTR";
            radDTR.Size = new System.Drawing.Size(111, 22);
            radDTR.TabIndex = 2;
            radDTR.TabStop = true;
            radDTR.Text = "Hôm qua";
            radDTR.UseVisualStyleBackColor = true;
            radDTR.CheckedChanged += new System.EventHandler(radDTR_CheckedChanged);
            //
            // radWHT
            //
            radWHT.AutoSize = true;
            radWHT.Cursor = System.Windows.Forms.Cursors.Hand;
            radWHT.Customizeable = true;
            radWHT.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radWHT.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radWHT.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radWHT.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radWHT.Location = new System.Drawing.Point(8, 44);
            radWHT.MinimumSize = new System.Drawing.Size(0, 21);
            radWHT.Name = "radWHT";
            radWHT.Size = new System.Drawing.Size(111, 22);
            radWHT.TabIndex = 3;
            radWHT.TabStop = true;
            radWHT.Text = "Tuần này";
            radWHT.UseVisualStyleBackColor = true;
            radWHT.CheckedChanged += new System.EventHandler(radWHT_CheckedChanged);
            //
            // radMHT
            //
            radMHT.AutoSize = true;
            radMHT.Checked = true;
            radMHT.Cursor = System.Windows.Forms.Cursors.Hand;
            radMHT.Customizeable = true;
            radMHT.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radMHT.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radMHT.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radMHT.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radMHT.Location = new System.Drawing.Point(8, 20);
            radMHT.MinimumSize = new System.Drawing.Size(0, 21);
            radMHT.Name = "radMHT";
            radMHT.Size = new System.Drawing.Size(123, 22);
            radMHT.TabIndex = 1;
            radMHT.TabStop = true;
            radMHT.Text = "Tháng này";
            radMHT.UseVisualStyleBackColor = true;
            radMHT.CheckedChanged += new System.EventHandler(radMHT_CheckedChanged);
            //
            // radQ1
            //
            radQ1.AutoSize = true;
            radQ1.Cursor = System.Windows.Forms.Cursors.Hand;
            radQ1.Customizeable = true;
            radQ1.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radQ1.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radQ1.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radQ1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radQ1.Location = new System.Drawing.Point(8, 20);
            radQ1.MinimumSize = new System.Drawing.Size(0, 21);
            radQ1.Name = "radQ1";
            radQ1.Size = new System.Drawing.Size(61, 22);
            radQ1.TabIndex = 1;
            radQ1.TabStop = true;
            radQ1.Text = "Q1";
            radQ1.UseVisualStyleBackColor = true;
            radQ1.CheckedChanged += new System.EventHandler(radQ1_CheckedChanged);
            //
            // radYHT
            //
            radYHT.AutoSize = true;
            radYHT.Cursor = System.Windows.Forms.Cursors.Hand;
            radYHT.Customizeable = true;
            radYHT.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radYHT.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radYHT.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radYHT.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radYHT.Location = new System.Drawing.Point(8, 48);
            radYHT.MinimumSize = new System.Drawing.Size(0, 21);
            radYHT.Name = "radYHT";
            radYHT.Size = new System.Drawing.Size(110, 22);
            radYHT.TabIndex = 5;
            radYHT.TabStop = true;
            radYHT.Text = "Năm nay";
            radYHT.UseVisualStyleBackColor = true;
            radYHT.CheckedChanged += new System.EventHandler(radYHT_CheckedChanged);
            //
            // radDHT
            //
            radDHT.AutoSize = true;
            radDHT.Cursor = System.Windows.Forms.Cursors.Hand;
            radDHT.Customizeable = true;
            radDHT.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radDHT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            radDHT.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radDHT.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radDHT.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radDHT.Location = new System.Drawing.Point(8, 20);
            radDHT.MinimumSize = new System.Drawing.Size(0, 21);
            radDHT.Name = "radDHT";
            radDHT.Size = new System.Drawing.Size(110, 22);
            radDHT.TabIndex = 1;
            radDHT.TabStop = true;
            radDHT.Text = "Hôm nay";
            radDHT.UseVisualStyleBackColor = true;
            radDHT.CheckedChanged += new System.EventHandler(radDHT_CheckedChanged);
            //
            // radWTR
            //
            radWTR.AutoSize = true;
            radWTR.Cursor = System.Windows.Forms.Cursors.Hand;
            radWTR.Customizeable = true;
            radWTR.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radWTR.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radWTR.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radWTR.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radWTR.Location = new System.Drawing.Point(148, 44);
            radWTR.MinimumSize = new System.Drawing.Size(0, 21);
            radWTR.Name = "radWTR";
            radWTR.Size = new System.Drawing.Size(124, 22);
            radWTR.TabIndex = 4;
            radWTR.TabStop = true;
            radWTR.Text = "Tuần trước";
            radWTR.UseVisualStyleBackColor = true;
            radWTR.CheckedChanged += new System.EventHandler(radWTR_CheckedChanged);
            //
            // radMTR
            //
            radMTR.AutoSize = true;
            radMTR.Cursor = System.Windows.Forms.Cursors.Hand;
            radMTR.Customizeable = true;
            radMTR.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radMTR.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radMTR.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radMTR.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radMTR.Location = new System.Drawing.Point(148, 20);
            radMTR.MinimumSize = new System.Drawing.Size(0, 21);
            radMTR.Name = "radMTR";
            radMTR.Size = new System.Drawing.Size(136, 22);
            radMTR.TabIndex = 2;
            radMTR.TabStop = true;
            radMTR.Text = "Tháng trước";
            radMTR.UseVisualStyleBackColor = true;
            radMTR.CheckedChanged += new System.EventHandler(radMTR_CheckedChanged);
            //
            // radQ2
            //
            radQ2.AutoSize = true;
            radQ2.Cursor = System.Windows.Forms.Cursors.Hand;
            radQ2.Customizeable = true;
            radQ2.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radQ2.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radQ2.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radQ2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radQ2.Location = new System.Drawing.Point(74, 20);
            radQ2.MinimumSize = new System.Drawing.Size(0, 21);
            radQ2.Name = "radQ2";
            radQ2.Size = new System.Drawing.Size(61, 22);
            radQ2.TabIndex = 2;
            radQ2.TabStop = true;
            radQ2.Text = "Q2";
            radQ2.UseVisualStyleBackColor = true;
            radQ2.CheckedChanged += new System.EventHandler(radQ2_CheckedChanged);
            //
            // radQ3
            //
            radQ3.AutoSize = true;
            radQ3.Cursor = System.Windows.Forms.Cursors.Hand;
            radQ3.Customizeable = true;
            radQ3.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radQ3.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radQ3.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radQ3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radQ3.Location = new System.Drawing.Point(148, 20);
            radQ3.MinimumSize = new System.Drawing.Size(0, 21);
            radQ3.Name = "radQ3";
            radQ3.Size = new System.Drawing.Size(61, 22);
            radQ3.TabIndex = 3;
            radQ3.TabStop = true;
            radQ3.Text = "Q3";
            radQ3.UseVisualStyleBackColor = true;
            radQ3.CheckedChanged += new System.EventHandler(radQ3_CheckedChanged);
            //
            // radQ4
            //
            radQ4.AutoSize = true;
            radQ4.Cursor = System.Windows.Forms.Cursors.Hand;
            radQ4.Customizeable = true;
            radQ4.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radQ4.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radQ4.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radQ4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radQ4.Location = new System.Drawing.Point(219, 20);
            radQ4.MinimumSize = new System.Drawing.Size(0, 21);
            radQ4.Name = "radQ4";
            radQ4.Size = new System.Drawing.Size(61, 22);
            radQ4.TabIndex = 4;
            radQ4.TabStop = true;
            radQ4.Text = "Q4";
            radQ4.UseVisualStyleBackColor = true;
            radQ4.CheckedChanged += new System.EventHandler(radQ4_CheckedChanged);
            //
            // radYTR
            //
            radYTR.AutoSize = true;
            radYTR.Cursor = System.Windows.Forms.Cursors.Hand;
            radYTR.Customizeable = true;
            radYTR.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radYTR.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radYTR.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radYTR.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radYTR.Location = new System.Drawing.Point(125, 48);
            radYTR.MinimumSize = new System.Drawing.Size(0, 21);
            radYTR.Name = "radYTR";
            radYTR.Size = new System.Drawing.Size(123, 22);
            radYTR.TabIndex = 6;
            radYTR.TabStop = true;
            radYTR.Text = "Năm trước";
            radYTR.UseVisualStyleBackColor = true;
            radYTR.CheckedChanged += new System.EventHandler(radYTR_CheckedChanged);
            //
            // lblTuNgayBottom
            //
            lblTuNgayBottom.AutoSize = true;
            lblTuNgayBottom.Cursor = System.Windows.Forms.Cursors.Arrow;
            lblTuNgayBottom.FlatLabelStyle = FlatLabelStyles.Normal;
            lblTuNgayBottom.FlatLinkable = false;
            lblTuNgayBottom.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblTuNgayBottom.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            lblTuNgayBottom.Location = new System.Drawing.Point(10, 9);
            lblTuNgayBottom.Name = "lblTuNgayBottom";
            lblTuNgayBottom.Size = new System.Drawing.Size(74, 18);
            lblTuNgayBottom.TabIndex = 17;
            lblTuNgayBottom.Text = "Từ ngày";
            //
            // txtTuNgay
            //
            txtTuNgay.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            txtTuNgay.Location = new System.Drawing.Point(99, 3);
            txtTuNgay.Mask = "00/00/0000";
            txtTuNgay.Name = "txtTuNgay";
            txtTuNgay.Size = new System.Drawing.Size(96, 26);
            txtTuNgay.TabIndex = 1;
            //
            // txtDenNgay
            //
            txtDenNgay.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            txtDenNgay.Location = new System.Drawing.Point(99, 35);
            txtDenNgay.Mask = "00/00/0000";
            txtDenNgay.Name = "txtDenNgay";
            txtDenNgay.Size = new System.Drawing.Size(96, 26);
            txtDenNgay.TabIndex = 2;
            //
            // lblDenNgayTop
            //
            lblDenNgayTop.AutoSize = true;
            lblDenNgayTop.Cursor = System.Windows.Forms.Cursors.Arrow;
            lblDenNgayTop.FlatLabelStyle = FlatLabelStyles.Normal;
            lblDenNgayTop.FlatLinkable = false;
            lblDenNgayTop.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblDenNgayTop.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            lblDenNgayTop.Location = new System.Drawing.Point(10, 40);
            lblDenNgayTop.Name = "lblDenNgayTop";
            lblDenNgayTop.Size = new System.Drawing.Size(85, 18);
            lblDenNgayTop.TabIndex = 23;
            lblDenNgayTop.Text = "Đến ngày";
            //
            // btnApply
            //
            btnApply.BackColor = System.Drawing.Color.White;
            btnApply.BackgroundColor = System.Drawing.Color.White;
            btnApply.BorderColor = System.Drawing.Color.FromArgb(0, 122, 204);
            btnApply.BorderRadius = 5;
            btnApply.BorderSize = 1;
            btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnApply.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnApply.IconChar = FontAwesome.Sharp.IconChar.None;
            btnApply.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            btnApply.Location = new System.Drawing.Point(200, 3);
            btnApply.Name = "btnApply";
            btnApply.Size = new System.Drawing.Size(68, 59);
            btnApply.TabIndex = 3;
            btnApply.Text = "Ok";
            btnApply.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnApply.UseVisualStyleBackColor = false;
            //
            // radT1
            //
            radT1.AutoSize = true;
            radT1.Cursor = System.Windows.Forms.Cursors.Hand;
            radT1.Customizeable = true;
            radT1.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT1.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT1.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT1.Location = new System.Drawing.Point(8, 48);
            radT1.MinimumSize = new System.Drawing.Size(0, 21);
            radT1.Name = "radT1";
            radT1.Size = new System.Drawing.Size(58, 22);
            radT1.TabIndex = 3;
            radT1.TabStop = true;
            radT1.Text = "T1";
            radT1.UseVisualStyleBackColor = true;
            radT1.CheckedChanged += new System.EventHandler(radT1_CheckedChanged);
            //
            // radT2
            //
            radT2.AutoSize = true;
            radT2.Cursor = System.Windows.Forms.Cursors.Hand;
            radT2.Customizeable = true;
            radT2.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT2.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT2.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT2.Location = new System.Drawing.Point(74, 48);
            radT2.MinimumSize = new System.Drawing.Size(0, 21);
            radT2.Name = "radT2";
            radT2.Size = new System.Drawing.Size(58, 22);
            radT2.TabIndex = 4;
            radT2.TabStop = true;
            radT2.Text = "T2";
            radT2.UseVisualStyleBackColor = true;
            radT2.CheckedChanged += new System.EventHandler(radT2_CheckedChanged);
            //
            // radT3
            //
            radT3.AutoSize = true;
            radT3.Cursor = System.Windows.Forms.Cursors.Hand;
            radT3.Customizeable = true;
            radT3.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT3.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT3.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT3.Location = new System.Drawing.Point(148, 48);
            radT3.MinimumSize = new System.Drawing.Size(0, 21);
            radT3.Name = "radT3";
            radT3.Size = new System.Drawing.Size(58, 22);
            radT3.TabIndex = 5;
            radT3.TabStop = true;
            radT3.Text = "T3";
            radT3.UseVisualStyleBackColor = true;
            radT3.CheckedChanged += new System.EventHandler(radT3_CheckedChanged);
            //
            // radT6
            //
            radT6.AutoSize = true;
            radT6.Cursor = System.Windows.Forms.Cursors.Hand;
            radT6.Customizeable = true;
            radT6.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT6.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT6.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT6.Location = new System.Drawing.Point(74, 76);
            radT6.MinimumSize = new System.Drawing.Size(0, 21);
            radT6.Name = "radT6";
            radT6.Size = new System.Drawing.Size(58, 22);
            radT6.TabIndex = 8;
            radT6.TabStop = true;
            radT6.Text = "T6";
            radT6.UseVisualStyleBackColor = true;
            radT6.CheckedChanged += new System.EventHandler(radT6_CheckedChanged);
            //
            // radT5
            //
            radT5.AutoSize = true;
            radT5.Cursor = System.Windows.Forms.Cursors.Hand;
            radT5.Customizeable = true;
            radT5.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT5.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT5.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT5.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT5.Location = new System.Drawing.Point(8, 76);
            radT5.MinimumSize = new System.Drawing.Size(0, 21);
            radT5.Name = "radT5";
            radT5.Size = new System.Drawing.Size(58, 22);
            radT5.TabIndex = 7;
            radT5.TabStop = true;
            radT5.Text = "T5";
            radT5.UseVisualStyleBackColor = true;
            radT5.CheckedChanged += new System.EventHandler(radT5_CheckedChanged);
            //
            // radT4
            //
            radT4.AutoSize = true;
            radT4.Cursor = System.Windows.Forms.Cursors.Hand;
            radT4.Customizeable = true;
            radT4.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT4.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT4.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT4.Location = new System.Drawing.Point(219, 48);
            radT4.MinimumSize = new System.Drawing.Size(0, 21);
            radT4.Name = "radT4";
            radT4.Size = new System.Drawing.Size(58, 22);
            radT4.TabIndex = 6;
            radT4.TabStop = true;
            radT4.Text = "T4";
            radT4.UseVisualStyleBackColor = true;
            radT4.CheckedChanged += new System.EventHandler(radT4_CheckedChanged);
            //
            // radT9
            //
            radT9.AutoSize = true;
            radT9.Cursor = System.Windows.Forms.Cursors.Hand;
            radT9.Customizeable = true;
            radT9.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT9.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT9.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT9.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT9.Location = new System.Drawing.Point(8, 104);
            radT9.MinimumSize = new System.Drawing.Size(0, 21);
            radT9.Name = "radT9";
            radT9.Size = new System.Drawing.Size(58, 22);
            radT9.TabIndex = 11;
            radT9.TabStop = true;
            radT9.Text = "T9";
            radT9.UseVisualStyleBackColor = true;
            radT9.CheckedChanged += new System.EventHandler(radT9_CheckedChanged);
            //
            // radT8
            //
            radT8.AutoSize = true;
            radT8.Cursor = System.Windows.Forms.Cursors.Hand;
            radT8.Customizeable = true;
            radT8.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT8.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT8.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT8.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT8.Location = new System.Drawing.Point(219, 76);
            radT8.MinimumSize = new System.Drawing.Size(0, 21);
            radT8.Name = "radT8";
            radT8.Size = new System.Drawing.Size(58, 22);
            radT8.TabIndex = 10;
            radT8.TabStop = true;
            radT8.Text = "T8";
            radT8.UseVisualStyleBackColor = true;
            radT8.CheckedChanged += new System.EventHandler(radT8_CheckedChanged);
            //
            // radT7
            //
            radT7.AutoSize = true;
            radT7.Cursor = System.Windows.Forms.Cursors.Hand;
            radT7.Customizeable = true;
            radT7.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT7.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT7.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT7.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT7.Location = new System.Drawing.Point(148, 76);
            radT7.MinimumSize = new System.Drawing.Size(0, 21);
            radT7.Name = "radT7";
            radT7.Size = new System.Drawing.Size(58, 22);
            radT7.TabIndex = 9;
            radT7.TabStop = true;
            radT7.Text = "T7";
            radT7.UseVisualStyleBackColor = true;
            radT7.CheckedChanged += new System.EventHandler(radT7_CheckedChanged);
            //
            // radT12
            //
            radT12.AutoSize = true;
            radT12.Cursor = System.Windows.Forms.Cursors.Hand;
            radT12.Customizeable = true;
            radT12.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT12.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT12.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT12.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT12.Location = new System.Drawing.Point(219, 104);
            radT12.MinimumSize = new System.Drawing.Size(0, 21);
            radT12.Name = "radT12";
            radT12.Size = new System.Drawing.Size(68, 22);
            radT12.TabIndex = 14;
            radT12.TabStop = true;
            radT12.Text = "T12";
            radT12.UseVisualStyleBackColor = true;
            radT12.CheckedChanged += new System.EventHandler(radT12_CheckedChanged);
            //
            // radT11
            //
            radT11.AutoSize = true;
            radT11.Cursor = System.Windows.Forms.Cursors.Hand;
            radT11.Customizeable = true;
            radT11.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT11.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT11.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT11.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT11.Location = new System.Drawing.Point(148, 104);
            radT11.MinimumSize = new System.Drawing.Size(0, 21);
            radT11.Name = "radT11";
            radT11.Size = new System.Drawing.Size(68, 22);
            radT11.TabIndex = 13;
            radT11.TabStop = true;
            radT11.Text = "T11";
            radT11.UseVisualStyleBackColor = true;
            radT11.CheckedChanged += new System.EventHandler(radT11_CheckedChanged);
            //
            // radT10
            //
            radT10.AutoSize = true;
            radT10.Cursor = System.Windows.Forms.Cursors.Hand;
            radT10.Customizeable = true;
            radT10.FlatInnerBackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            radT10.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radT10.Font = new System.Drawing.Font("Verdana", 9.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radT10.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            radT10.Location = new System.Drawing.Point(74, 104);
            radT10.MinimumSize = new System.Drawing.Size(0, 21);
            radT10.Name = "radT10";
            radT10.Size = new System.Drawing.Size(68, 22);
            radT10.TabIndex = 12;
            radT10.TabStop = true;
            radT10.Text = "T10";
            radT10.UseVisualStyleBackColor = true;
            radT10.CheckedChanged += new System.EventHandler(radT10_CheckedChanged);
            //
            // grpMonth
            //
            grpMonth.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            grpMonth.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Dot;
            grpMonth.Controls.Add(radMHT);
            grpMonth.Controls.Add(radT12);
            grpMonth.Controls.Add(radT1);
            grpMonth.Controls.Add(radT8);
            grpMonth.Controls.Add(radT2);
            grpMonth.Controls.Add(radMTR);
            grpMonth.Controls.Add(radT4);
            grpMonth.Controls.Add(radT3);
            grpMonth.Controls.Add(radT11);
            grpMonth.Controls.Add(radT5);
            grpMonth.Controls.Add(radT6);
            grpMonth.Controls.Add(radT10);
            grpMonth.Controls.Add(radT7);
            grpMonth.Controls.Add(radT9);
            grpMonth.DrawBottomLine = false;
            grpMonth.DrawShadows = false;
            grpMonth.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            grpMonth.FontSize = MetroFramework.MetroLabelSize.Medium;
            grpMonth.FontWeight = MetroFramework.MetroLabelWeight.Light;
            grpMonth.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            grpMonth.Location = new System.Drawing.Point(272, 74);
            grpMonth.Margin = new System.Windows.Forms.Padding(0);
            grpMonth.Name = "grpMonth";
            grpMonth.Padding = new System.Windows.Forms.Padding(0);
            grpMonth.PaintDefault = false;
            grpMonth.Size = new System.Drawing.Size(288, 135);
            grpMonth.Style = MetroFramework.MetroColorStyle.Blue;
            grpMonth.StyleManager = null;
            grpMonth.TabIndex = 5;
            grpMonth.TabStop = false;
            grpMonth.Text = "Tháng";
            grpMonth.Theme = MetroFramework.MetroThemeStyle.Light;
            grpMonth.UseStyleColors = true;
            //
            // grpQuy
            //
            grpQuy.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            grpQuy.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Dot;
            grpQuy.Controls.Add(radYTR);
            grpQuy.Controls.Add(radYHT);
            grpQuy.Controls.Add(radQ4);
            grpQuy.Controls.Add(radQ3);
            grpQuy.Controls.Add(radQ2);
            grpQuy.Controls.Add(radQ1);
            grpQuy.DrawBottomLine = false;
            grpQuy.DrawShadows = false;
            grpQuy.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            grpQuy.FontSize = MetroFramework.MetroLabelSize.Medium;
            grpQuy.FontWeight = MetroFramework.MetroLabelWeight.Light;
            grpQuy.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            grpQuy.Location = new System.Drawing.Point(272, 210);
            grpQuy.Margin = new System.Windows.Forms.Padding(0);
            grpQuy.Name = "grpQuy";
            grpQuy.Padding = new System.Windows.Forms.Padding(0);
            grpQuy.PaintDefault = false;
            grpQuy.Size = new System.Drawing.Size(288, 73);
            grpQuy.Style = MetroFramework.MetroColorStyle.Blue;
            grpQuy.StyleManager = null;
            grpQuy.TabIndex = 6;
            grpQuy.TabStop = false;
            grpQuy.Text = "Quý";
            grpQuy.Theme = MetroFramework.MetroThemeStyle.Light;
            grpQuy.UseStyleColors = true;
            //
            // grpNgay
            //
            grpNgay.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            grpNgay.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Dot;
            grpNgay.Controls.Add(radWTR);
            grpNgay.Controls.Add(radWHT);
            grpNgay.Controls.Add(radDTR);
            grpNgay.Controls.Add(radDHT);
            grpNgay.DrawBottomLine = false;
            grpNgay.DrawShadows = false;
            grpNgay.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            grpNgay.FontSize = MetroFramework.MetroLabelSize.Medium;
            grpNgay.FontWeight = MetroFramework.MetroLabelWeight.Light;
            grpNgay.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            grpNgay.Location = new System.Drawing.Point(272, 6);
            grpNgay.Margin = new System.Windows.Forms.Padding(0);
            grpNgay.Name = "grpNgay";
            grpNgay.Padding = new System.Windows.Forms.Padding(0);
            grpNgay.PaintDefault = false;
            grpNgay.Size = new System.Drawing.Size(288, 73);
            grpNgay.Style = MetroFramework.MetroColorStyle.Blue;
            grpNgay.StyleManager = null;
            grpNgay.TabIndex = 4;
            grpNgay.TabStop = false;
            grpNgay.Text = "Ngày";
            grpNgay.Theme = MetroFramework.MetroThemeStyle.Light;
            grpNgay.UseStyleColors = true;
            //
            // FlatDateRangePickerDropdown
            //
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Controls.Add(grpNgay);
            Controls.Add(grpQuy);
            Controls.Add(grpMonth);
            Controls.Add(btnApply);
            Controls.Add(calDateRange);
            Controls.Add(txtDenNgay);
            Controls.Add(txtTuNgay);
            Controls.Add(lblDenNgayTop);
            Controls.Add(lblTuNgayBottom);
            Name = "FlatDateRangePickerDropdown";
            Size = new System.Drawing.Size(566, 289);
            grpMonth.ResumeLayout(false);
            grpMonth.PerformLayout();
            grpQuy.ResumeLayout(false);
            grpQuy.PerformLayout();
            grpNgay.ResumeLayout(false);
            grpNgay.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }


        #endregion
    }
}
