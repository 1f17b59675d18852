namespace PrineVo
{
    partial class DateRangePickerEditor
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDropdown = new System.Windows.Forms.Label();
            this.dropdown = new PrineVo.Controls.DateRangePickerEditorDropdown();
            this.lblDenNgayTop = new PrineVo.Controls.FlatLabel();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.flpContent = new System.Windows.Forms.FlowLayoutPanel();
            this.btnDropDown = new FontAwesome.Sharp.IconButton();
            this.flpContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDropdown
            // 
            this.lblDropdown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDropdown.AutoSize = true;
            this.lblDropdown.BackColor = System.Drawing.Color.White;
            this.lblDropdown.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblDropdown.Location = new System.Drawing.Point(5, 7);
            this.lblDropdown.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblDropdown.Name = "lblDropdown";
            this.lblDropdown.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblDropdown.Size = new System.Drawing.Size(55, 16);
            this.lblDropdown.TabIndex = 7;
            this.lblDropdown.Text = "Label1";
            this.lblDropdown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dropdown
            // 
            this.dropdown.BackColor = System.Drawing.Color.White;
            this.dropdown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dropdown.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dropdown.Location = new System.Drawing.Point(0, 0);
            this.dropdown.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dropdown.MinimumSize = new System.Drawing.Size(337, 332);
            this.dropdown.Name = "dropdown";
            this.dropdown.Size = new System.Drawing.Size(337, 332);
            this.dropdown.TabIndex = 0;
            // 
            // lblDenNgayTop
            // 
            this.lblDenNgayTop.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblDenNgayTop.FlatLabelStyle = PrineVo.Controls.FlatLabelStyles.Normal;
            this.lblDenNgayTop.FlatLinkable = false;
            this.lblDenNgayTop.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDenNgayTop.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.lblDenNgayTop.Location = new System.Drawing.Point(107, 0);
            this.lblDenNgayTop.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDenNgayTop.Name = "lblDenNgayTop";
            this.lblDenNgayTop.Size = new System.Drawing.Size(14, 22);
            this.lblDenNgayTop.TabIndex = 36;
            this.lblDenNgayTop.Text = "-";
            this.lblDenNgayTop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // dtpEnd
            // 
            this.dtpEnd.CalendarFont = new System.Drawing.Font("Segoe UI", 9.75F);
            this.dtpEnd.CustomFormat = "dd/MM/yyyy";
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Location = new System.Drawing.Point(123, 0);
            this.dtpEnd.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(106, 28);
            this.dtpEnd.TabIndex = 35;
            this.dtpEnd.ValueChanged += new System.EventHandler(this.dtpEnd_ValueChanged);
            // 
            // dtpStart
            // 
            this.dtpStart.CalendarFont = new System.Drawing.Font("Segoe UI", 9.75F);
            this.dtpStart.CustomFormat = "dd/MM/yyyy";
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Location = new System.Drawing.Point(0, 0);
            this.dtpStart.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(105, 28);
            this.dtpStart.TabIndex = 34;
            this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
            // 
            // flpContent
            // 
            this.flpContent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpContent.Controls.Add(this.dtpStart);
            this.flpContent.Controls.Add(this.lblDenNgayTop);
            this.flpContent.Controls.Add(this.dtpEnd);
            this.flpContent.Controls.Add(this.btnDropDown);
            this.flpContent.Location = new System.Drawing.Point(82, 0);
            this.flpContent.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.flpContent.Name = "flpContent";
            this.flpContent.Size = new System.Drawing.Size(257, 28);
            this.flpContent.TabIndex = 37;
            // 
            // btnDropDown
            // 
            this.btnDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnDropDown.BackColor = System.Drawing.Color.White;
            this.btnDropDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDropDown.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnDropDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.IconChar = FontAwesome.Sharp.IconChar.CalendarAlt;
            this.btnDropDown.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnDropDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDropDown.IconSize = 20;
            this.btnDropDown.Location = new System.Drawing.Point(229, 0);
            this.btnDropDown.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.Size = new System.Drawing.Size(27, 28);
            this.btnDropDown.TabIndex = 37;
            this.btnDropDown.TabStop = false;
            this.btnDropDown.UseVisualStyleBackColor = false;
            this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
            // 
            // DateRangePickerEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.flpContent);
            this.Controls.Add(this.lblDropdown);
            this.Name = "DateRangePickerEditor";
            this.Size = new System.Drawing.Size(339, 28);
            this.Load += new System.EventHandler(this.AdaDateTimePicker_Load);
            this.Click += new System.EventHandler(this.DateRangePickerEditor_Click);
            this.flpContent.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblDropdown;
        private PrineVo.Controls.DateRangePickerEditorDropdown dropdown;
        private Custom.SydaraDropdown.PopupEditor popup;
        private Controls.FlatLabel lblDenNgayTop;
        public System.Windows.Forms.DateTimePicker dtpEnd;
        public System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.FlowLayoutPanel flpContent;
        private FontAwesome.Sharp.IconButton btnDropDown;
    }
}
