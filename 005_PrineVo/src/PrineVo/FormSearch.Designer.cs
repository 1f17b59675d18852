namespace PrineVo
{
    partial class FormSearch
    {
        private System.ComponentModel.IContainer components;
        private AdaGrid g;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label lblTitle;
        public SydaraSearch txtSearch;
        private FontAwesome.Sharp.SecondaryButton btnESC;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSearch));
            this.g = new AdaGrid();
            this.Label1 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtSearch = new SydaraSearch();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(4, 52);
            this.g.Margin = new System.Windows.Forms.Padding(4);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.g.Size = new System.Drawing.Size(1038, 540);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1;
            this.g.Click += new System.EventHandler(this.g_Click);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            this.g.KeyDown += new System.Windows.Forms.KeyEventHandler(this.g_KeyDown);
            // 
            // Label1
            // 
            this.Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Label1.AutoSize = true;
            this.Label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.Label1.Location = new System.Drawing.Point(395, 599);
            this.Label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(484, 20);
            this.Label1.TabIndex = 5;
            this.Label1.Text = "Nhấn Enter tại 1 dòng để chọn, nhấn ESC  để trở về màn hình chính";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.lblTitle.Location = new System.Drawing.Point(7, -2);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 20);
            this.lblTitle.TabIndex = 6;
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtSearch.CustomButton.Location = new System.Drawing.Point(350, 2);
            this.txtSearch.CustomButton.Margin = new System.Windows.Forms.Padding(4);
            this.txtSearch.CustomButton.Name = "";
            this.txtSearch.CustomButton.Size = new System.Drawing.Size(27, 27);
            this.txtSearch.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearch.CustomButton.TabIndex = 1;
            this.txtSearch.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearch.CustomButton.UseSelectable = true;
            this.txtSearch.g = this.g;
            this.txtSearch.Label = "Tìm kiếm";
            this.txtSearch.Lines = new string[0];
            this.txtSearch.Location = new System.Drawing.Point(568, 12);
            this.txtSearch.Margin = new System.Windows.Forms.Padding(4);
            this.txtSearch.MaxLength = 32767;
            this.txtSearch.MinimumSize = new System.Drawing.Size(200, 32);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.OnRemoteSearch = null;
            this.txtSearch.PasswordChar = '\0';
            this.txtSearch.PromptText = "Tìm kiếm";
            this.txtSearch.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSearch.SelectedText = "";
            this.txtSearch.SelectionLength = 0;
            this.txtSearch.SelectionStart = 0;
            this.txtSearch.ShortcutsEnabled = true;
            this.txtSearch.ShowButton = true;
            this.txtSearch.Size = new System.Drawing.Size(380, 32);
            this.txtSearch.TabIndex = 7;
            this.txtSearch.UseSelectable = true;
            this.txtSearch.WaterMark = "Tìm kiếm";
            this.txtSearch.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtSearch.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // btnESC
            // 
            this.btnESC.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.DarkGray;
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnESC.Location = new System.Drawing.Point(950, 10);
            this.btnESC.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new System.Drawing.Size(92, 34);
            this.btnESC.TabIndex = 1503;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // FormSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1047, 595);
            this.ControlBox = false;
            this.Controls.Add(this.btnESC);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.g);
            this.HelpButton = true;
            this.Icon = PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSearch";
            this.Padding = new System.Windows.Forms.Padding(13, 61, 13, 12);
            this.ShowIcon = false;
            this.Text = "Tìm kiếm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSearch_FormClosing);
            this.Load += new System.EventHandler(this.FormSearch_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSearch_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
