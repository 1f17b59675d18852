namespace EvteRo.Pos_DanhMuc
{
	partial class S00F_DieuKhoanTT
	{
		private FontAwesome.Sharp.NormalButton btnF5;

		private PrineVo.SydaraSearch txtTImKiem;

		private System.Windows.Forms.Label label2;

		private PrineVo.FlatGrid g;

		private System.Windows.Forms.Label label1;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if ((disposing && components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_DieuKhoanTT));
			g = new PrineVo.FlatGrid();
			btnF5 = new FontAwesome.Sharp.NormalButton();
			label1 = new System.Windows.Forms.Label();
			txtTImKiem = new PrineVo.SydaraSearch();
			label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)g).BeginInit();
            SuspendLayout();
            // 
            // g
            // 
            g.aaColNotNull = "MaKHTT";
            g.AllowAddNew = true;
			g.AllowDelete = true;
			g.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			g.BackColor = System.Drawing.Color.White;
			g.EditorText = "";
			g.ExtendLastCol = true;
			g.Font = new System.Drawing.Font("Arial", 10F);
			g.ForeColor = System.Drawing.Color.Black;
			g.HideGroupedColumns = true;
			g.Location = new System.Drawing.Point(3, 83);
			g.Name = "g";
			g.Size = new System.Drawing.Size(839, 355);
			g.TabIndex = 44;
			// 
			// btnF5
			// 
			btnF5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			btnF5.BackColor = System.Drawing.Color.White;
			btnF5.BorderRadius = 5;
			btnF5.BorderSize = 1;
			btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
			btnF5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnF5.Font = new System.Drawing.Font("Segoe UI", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			btnF5.ForeColor = System.Drawing.Color.Gray;
			btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
			btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
			btnF5.IconSize = 22;
			btnF5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			btnF5.Kind = FontAwesome.Sharp.ButtonKind.Delete;
			btnF5.Location = new System.Drawing.Point(587, 10);
			btnF5.Name = "btnF5";
			btnF5.Padding = new System.Windows.Forms.Padding(1);
			btnF5.Size = new System.Drawing.Size(64, 34);
			btnF5.TabIndex = 46;
			btnF5.Text = "Xóa";
			btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			btnF5.UseVisualStyleBackColor = false;
			btnF5.Click += btnF5_Click;
			// 
			// label1
			// 
			label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			label1.BackColor = System.Drawing.Color.LightBlue;
			label1.Location = new System.Drawing.Point(-1, 48);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(849, 1);
			label1.TabIndex = 48;
			// 
			// txtTImKiem
			// 
			txtTImKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
			txtTImKiem.CustomButton.Location = new System.Drawing.Point(324, 1);
			txtTImKiem.CustomButton.Name = "";
			txtTImKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
			txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
			txtTImKiem.CustomButton.TabIndex = 1;
			txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
			txtTImKiem.CustomButton.UseSelectable = true;
			txtTImKiem.FlatGrid = g;
			txtTImKiem.Label = "Tìm kiếm";
			txtTImKiem.Lines = new string[0];
			txtTImKiem.Location = new System.Drawing.Point(79, 54);
			txtTImKiem.MaxLength = 32767;
			txtTImKiem.Name = "txtTImKiem";
			txtTImKiem.OnRemoteSearch = null;
			txtTImKiem.PasswordChar = '\0';
			txtTImKiem.PromptText = "Tìm kiếm";
			txtTImKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
			txtTImKiem.SelectedText = "";
			txtTImKiem.SelectionLength = 0;
			txtTImKiem.SelectionStart = 0;
			txtTImKiem.ShortcutsEnabled = true;
			txtTImKiem.ShowButton = true;
			txtTImKiem.Size = new System.Drawing.Size(346, 23);
			txtTImKiem.TabIndex = 53;
			txtTImKiem.Tag = "N";
			txtTImKiem.UseSelectable = true;
			txtTImKiem.WaterMark = "Tìm kiếm";
			txtTImKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
			txtTImKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(11, 59);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(49, 13);
			label2.TabIndex = 52;
			label2.Text = "Tìm kiếm";
			// 
			// S00F_DieuKhoanTT
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(847, 444);
			Controls.Add(txtTImKiem);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(btnF5);
			Controls.Add(g);
			Name = "S00F_DieuKhoanTT";
			ShowInTaskbar = false;
			Text = "Điều khoản thanh toán";
			Load += S00F_DieuKhoanTT_Load;
			KeyDown += S00F_DieuKhoanTT_KeyDown;
			Controls.SetChildIndex(g, 0);
			Controls.SetChildIndex(btnF5, 0);
			Controls.SetChildIndex(label1, 0);
			Controls.SetChildIndex(label2, 0);
			Controls.SetChildIndex(txtTImKiem, 0);
			((System.ComponentModel.ISupportInitialize)g).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
