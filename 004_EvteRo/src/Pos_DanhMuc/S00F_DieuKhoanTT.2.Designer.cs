namespace EvteRo.Pos_DanhMuc
{
    partial class S00F_DieuKhoanTT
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_DieuKhoanTT));
            this.g = new PrineVo.AdaGrid();
            this.btnF5 = new FontAwesome.Sharp.NormalButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTImKiem = new PrineVo.SydaraSearch();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "MaKHTT";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}" +
    "\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(3, 83);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowHorizontal | C1.Win.C1FlexGrid.ScrollFlags.ShowVertical)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Visible;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Column;
            this.g.Size = new System.Drawing.Size(839, 355);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 44;
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // btnF5
            // 
            this.btnF5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF5.BackColor = System.Drawing.Color.White;
            this.btnF5.BorderRadius = 5;
            this.btnF5.BorderSize = 1;
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF5.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.btnF5.ForeColor = System.Drawing.Color.Gray;
            this.btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            this.btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF5.IconSize = 22;
            this.btnF5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF5.Kind = FontAwesome.Sharp.ButtonKind.Full;
            this.btnF5.Location = new System.Drawing.Point(587, 10);
            this.btnF5.Name = "btnF5";
            this.btnF5.Padding = new System.Windows.Forms.Padding(1);
            this.btnF5.Size = new System.Drawing.Size(64, 34);
            this.btnF5.TabIndex = 46;
            this.btnF5.Text = "Xóa";
            this.btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF5.UseVisualStyleBackColor = false;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.LightBlue;
            this.label1.Location = new System.Drawing.Point(-1, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(849, 1);
            this.label1.TabIndex = 48;
            // 
            // txtTImKiem
            // 
            // 
            // 
            // 
            this.txtTImKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTImKiem.CustomButton.Location = new System.Drawing.Point(324, 1);
            this.txtTImKiem.CustomButton.Name = "";
            this.txtTImKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTImKiem.CustomButton.TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.g = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new System.Drawing.Point(79, 54);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.OnRemoteSearch = null;
            this.txtTImKiem.PasswordChar = '\0';
            this.txtTImKiem.PromptText = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new System.Drawing.Size(346, 23);
            this.txtTImKiem.TabIndex = 53;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTImKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 52;
            this.label2.Text = "Tìm kiếm";
            // 
            // S00F_DieuKhoanTT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(847, 444);
            this.Controls.Add(this.txtTImKiem);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.g);
            this.Name = "S00F_DieuKhoanTT";
            this.ShowInTaskbar = false;
            this.Text = "Điều khoản thanh toán";
            this.Load += new System.EventHandler(this.S00F_DieuKhoanTT_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.S00F_DieuKhoanTT_KeyDown);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.txtTImKiem, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PrineVo.AdaGrid g;
        private FontAwesome.Sharp.NormalButton btnF5;
        private System.Windows.Forms.Label label1;
        private PrineVo.SydaraSearch txtTImKiem;
        private System.Windows.Forms.Label label2;
    }
}
