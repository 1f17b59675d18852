namespace PrineVo
{
	partial class DateTimeEditor
	{
		private void InitializeComponent()
		{
			lblLabel = new System.Windows.Forms.Label();
			datePicker = new System.Windows.Forms.DateTimePicker();
			btnCalendar = new FontAwesome.Sharp.IconButton();
			SuspendLayout();
			// 
			// lblLabel
			// 
			lblLabel.AutoSize = true;
			lblLabel.Font = new System.Drawing.Font("Segoe UI", 11.25f);
			lblLabel.Location = new System.Drawing.Point(0, 2);
			lblLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			lblLabel.Name = "lblLabel";
			lblLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			lblLabel.Size = new System.Drawing.Size(85, 20);
			lblLabel.TabIndex = 1;
			lblLabel.Text = "dateTime1";
			// 
			// datePicker
			// 
			datePicker.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			datePicker.CalendarFont = new System.Drawing.Font("Segoe UI Semibold", 10.5f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			datePicker.CalendarForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
			datePicker.CalendarMonthBackground = System.Drawing.Color.White;
			datePicker.CalendarTitleBackColor = System.Drawing.Color.FromArgb(15, 118, 110);
			datePicker.CalendarTitleForeColor = System.Drawing.Color.White;
			datePicker.CalendarTrailingForeColor = System.Drawing.Color.FromArgb(148, 163, 184);
			datePicker.CustomFormat = "dd/MM/yyyy HH:mm:ss";
			datePicker.Font = new System.Drawing.Font("Segoe UI", 10.55f);
			datePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			datePicker.Location = new System.Drawing.Point(95, 0);
			datePicker.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
			datePicker.MaxDate = new System.DateTime(9970, 12, 31, 0, 0, 0, 0);
			datePicker.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			datePicker.Name = "datePicker";
			datePicker.Size = new System.Drawing.Size(180, 26);
			datePicker.TabIndex = 0;
			datePicker.Value = new System.DateTime(2024, 6, 18, 0, 0, 0, 0);
			datePicker.Enter += datePicker_Enter;
			datePicker.KeyDown += datePicker_KeyDown;
			datePicker.Leave += datePicker_Leave;
			datePicker.ValueChanged += datePicker_ValueChanged;
			datePicker.Validating += datePicker_Validating;
			// 
			// btnCalendar
			// 
			btnCalendar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			btnCalendar.BackColor = System.Drawing.Color.White;
			btnCalendar.Cursor = System.Windows.Forms.Cursors.Hand;
			btnCalendar.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
			btnCalendar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 246, 255);
			btnCalendar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(248, 250, 252);
			btnCalendar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnCalendar.IconChar = FontAwesome.Sharp.IconChar.CalendarAlt;
			btnCalendar.IconColor = System.Drawing.Color.FromArgb(71, 85, 105);
			btnCalendar.IconFont = FontAwesome.Sharp.IconFont.Auto;
			btnCalendar.IconSize = 14;
			btnCalendar.Location = new System.Drawing.Point(247, 1);
			btnCalendar.Margin = new System.Windows.Forms.Padding(0);
			btnCalendar.Name = "btnCalendar";
			btnCalendar.Size = new System.Drawing.Size(28, 24);
			btnCalendar.TabIndex = 2;
			btnCalendar.TabStop = false;
			btnCalendar.UseVisualStyleBackColor = false;
			btnCalendar.Click += btnCalendar_Click;
			// 
			// DateTimeEditor
			// 
			BackColor = System.Drawing.Color.White;
			Controls.Add(btnCalendar);
			Controls.Add(datePicker);
			Controls.Add(lblLabel);
			Name = "DateTimeEditor";
			Size = new System.Drawing.Size(277, 26);
			Enter += DateTimeEditor_Enter;
			ResumeLayout(false);
			PerformLayout();
		}

		private FontAwesome.Sharp.IconButton btnCalendar;

		private System.Windows.Forms.DateTimePicker datePicker;

		private System.Windows.Forms.Label lblLabel;
	}
}
