namespace PrineVo.DbAudit
{
    partial class AuditLogView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditLogView));
            this.g = new AdaGrid();
            this.metroTabControl1 = new MetroFramework.Controls.MetroTabControl();
            this.tabAuditInfo = new MetroFramework.Controls.MetroTabPage();
            this.lblAction = new System.Windows.Forms.Label();
            this.txtTimKiemInfo = new SydaraSearch();
            this.gInfo = new AdaGrid();
            this.tabAuditItem = new MetroFramework.Controls.MetroTabPage();
            this.txtTimKiemItem = new SydaraSearch();
            this.gItem = new AdaGrid();
            this.grpAuditInfoTop = new System.Windows.Forms.GroupBox();
            this.txtNgayGio = new SydaraTextBox();
            this.txtUsername = new SydaraTextBox();
            this.txtBoPhan = new SydaraTextBox();
            this.txtChiNhanh = new SydaraTextBox();
            this.tabDetailGV = new MetroFramework.Controls.MetroTabPage();
            this.txtTimKiemItemDetail = new SydaraSearch();
            this.gItemDetail = new AdaGrid();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.metroTabControl1.SuspendLayout();
            this.tabAuditInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gInfo)).BeginInit();
            this.tabAuditItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gItem)).BeginInit();
            this.grpAuditInfoTop.SuspendLayout();
            this.tabDetailGV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gItemDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // btnF4
            // 
            this.btnF4.Location = new System.Drawing.Point(1039, 7);
            this.btnF4.Visible = false;
            // 
            // btnESC
            // 
            this.btnESC.Location = new System.Drawing.Point(1109, 7);
            // 
            // lblLine
            // 
            this.lblLine.Size = new System.Drawing.Size(1188, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(6, 54);
            this.g.Name = "g";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.g.ShowCellLabels = true;
            this.g.Size = new System.Drawing.Size(309, 491);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1;
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // metroTabControl1
            // 
            this.metroTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.metroTabControl1.Controls.Add(this.tabAuditInfo);
            this.metroTabControl1.Controls.Add(this.tabAuditItem);
            this.metroTabControl1.Controls.Add(this.tabDetailGV);
            this.metroTabControl1.Location = new System.Drawing.Point(319, 113);
            this.metroTabControl1.Name = "metroTabControl1";
            this.metroTabControl1.SelectedIndex = 2;
            this.metroTabControl1.Size = new System.Drawing.Size(862, 438);
            this.metroTabControl1.TabIndex = 16;
            this.metroTabControl1.UseSelectable = true;
            // 
            // tabAuditInfo
            // 
            this.tabAuditInfo.Controls.Add(this.lblAction);
            this.tabAuditInfo.Controls.Add(this.txtTimKiemInfo);
            this.tabAuditInfo.Controls.Add(this.gInfo);
            this.tabAuditInfo.HorizontalScrollbarBarColor = true;
            this.tabAuditInfo.HorizontalScrollbarHighlightOnWheel = false;
            this.tabAuditInfo.HorizontalScrollbarSize = 10;
            this.tabAuditInfo.Location = new System.Drawing.Point(4, 38);
            this.tabAuditInfo.Name = "tabAuditInfo";
            this.tabAuditInfo.Size = new System.Drawing.Size(854, 396);
            this.tabAuditInfo.TabIndex = 0;
            this.tabAuditInfo.Text = "Thông tin chính";
            this.tabAuditInfo.VerticalScrollbarBarColor = true;
            this.tabAuditInfo.VerticalScrollbarHighlightOnWheel = false;
            this.tabAuditInfo.VerticalScrollbarSize = 10;
            // 
            // lblAction
            // 
            this.lblAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAction.BackColor = System.Drawing.Color.White;
            this.lblAction.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblAction.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblAction.Location = new System.Drawing.Point(13, 4);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(367, 20);
            this.lblAction.TabIndex = 95;
            this.lblAction.Tag = "s";
            this.lblAction.Text = "Hành động:";
            this.lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTimKiemInfo
            // 
            this.txtTimKiemInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimKiemInfo.CustomButton.Image = global::PrineVo.Properties.Resources.btnZoom_Image;
            this.txtTimKiemInfo.CustomButton.Location = new System.Drawing.Point(283, 1);
            this.txtTimKiemInfo.CustomButton.Name = "";
            this.txtTimKiemInfo.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiemInfo.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiemInfo.CustomButton.TabIndex = 1;
            this.txtTimKiemInfo.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiemInfo.CustomButton.UseSelectable = true;
            this.txtTimKiemInfo.Label = "Tìm kiếm";
            this.txtTimKiemInfo.Lines = new string[0];
            this.txtTimKiemInfo.Location = new System.Drawing.Point(543, 3);
            this.txtTimKiemInfo.MaxLength = 32767;
            this.txtTimKiemInfo.Name = "txtTimKiemInfo";
            this.txtTimKiemInfo.PasswordChar = '\0';
            this.txtTimKiemInfo.PromptText = "Tìm kiếm";
            this.txtTimKiemInfo.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiemInfo.SelectedText = "";
            this.txtTimKiemInfo.SelectionLength = 0;
            this.txtTimKiemInfo.SelectionStart = 0;
            this.txtTimKiemInfo.ShortcutsEnabled = true;
            this.txtTimKiemInfo.ShowButton = true;
            this.txtTimKiemInfo.Size = new System.Drawing.Size(305, 23);
            this.txtTimKiemInfo.TabIndex = 4;
            this.txtTimKiemInfo.UseSelectable = true;
            this.txtTimKiemInfo.WaterMark = "Tìm kiếm";
            this.txtTimKiemInfo.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiemInfo.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // gInfo
            // 
            this.gInfo.aaColNotNull = "";
            this.gInfo.AllowEditing = false;
            this.gInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gInfo.AutoClipboard = true;
            this.gInfo.BackColor = System.Drawing.Color.White;
            this.gInfo.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gInfo.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gInfo.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gInfo.EditorText = "";
            this.gInfo.ExtendLastCol = true;
            this.gInfo.Font = new System.Drawing.Font("Arial", 10F);
            this.gInfo.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gInfo.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gInfo.Location = new System.Drawing.Point(9, 29);
            this.gInfo.Name = "gInfo";
            this.gInfo.Rows.DefaultSize = 20;
            this.gInfo.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gInfo.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gInfo.ShowCellLabels = true;
            this.gInfo.Size = new System.Drawing.Size(839, 365);
            this.gInfo.StyleInfo = resources.GetString("gInfo.StyleInfo");
            this.gInfo.TabIndex = 2;
            // 
            // tabAuditItem
            // 
            this.tabAuditItem.Controls.Add(this.txtTimKiemItem);
            this.tabAuditItem.Controls.Add(this.gItem);
            this.tabAuditItem.HorizontalScrollbarBarColor = true;
            this.tabAuditItem.HorizontalScrollbarHighlightOnWheel = false;
            this.tabAuditItem.HorizontalScrollbarSize = 10;
            this.tabAuditItem.Location = new System.Drawing.Point(4, 38);
            this.tabAuditItem.Name = "tabAuditItem";
            this.tabAuditItem.Size = new System.Drawing.Size(854, 396);
            this.tabAuditItem.TabIndex = 1;
            this.tabAuditItem.Text = "     Thông tin chi tiết dòng";
            this.tabAuditItem.VerticalScrollbarBarColor = true;
            this.tabAuditItem.VerticalScrollbarHighlightOnWheel = false;
            this.tabAuditItem.VerticalScrollbarSize = 10;
            // 
            // txtTimKiemItem
            // 
            this.txtTimKiemItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimKiemItem.CustomButton.Image = global::PrineVo.Properties.Resources.btnZoom_Image;
            this.txtTimKiemItem.CustomButton.Location = new System.Drawing.Point(283, 1);
            this.txtTimKiemItem.CustomButton.Name = "";
            this.txtTimKiemItem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiemItem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiemItem.CustomButton.TabIndex = 1;
            this.txtTimKiemItem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiemItem.CustomButton.UseSelectable = true;
            this.txtTimKiemItem.Label = "Tìm kiếm";
            this.txtTimKiemItem.Lines = new string[0];
            this.txtTimKiemItem.Location = new System.Drawing.Point(545, 3);
            this.txtTimKiemItem.MaxLength = 32767;
            this.txtTimKiemItem.Name = "txtTimKiemItem";
            this.txtTimKiemItem.PasswordChar = '\0';
            this.txtTimKiemItem.PromptText = "Tìm kiếm";
            this.txtTimKiemItem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiemItem.SelectedText = "";
            this.txtTimKiemItem.SelectionLength = 0;
            this.txtTimKiemItem.SelectionStart = 0;
            this.txtTimKiemItem.ShortcutsEnabled = true;
            this.txtTimKiemItem.ShowButton = true;
            this.txtTimKiemItem.Size = new System.Drawing.Size(305, 23);
            this.txtTimKiemItem.TabIndex = 3;
            this.txtTimKiemItem.UseSelectable = true;
            this.txtTimKiemItem.WaterMark = "Tìm kiếm";
            this.txtTimKiemItem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiemItem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // gItem
            // 
            this.gItem.aaColNotNull = "";
            this.gItem.AllowEditing = false;
            this.gItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gItem.AutoClipboard = true;
            this.gItem.BackColor = System.Drawing.Color.White;
            this.gItem.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gItem.ColumnInfo = "10,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gItem.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gItem.EditorText = "";
            this.gItem.ExtendLastCol = true;
            this.gItem.Font = new System.Drawing.Font("Arial", 10F);
            this.gItem.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gItem.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gItem.Location = new System.Drawing.Point(7, 32);
            this.gItem.Name = "gItem";
            this.gItem.Rows.DefaultSize = 20;
            this.gItem.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gItem.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gItem.ShowCellLabels = true;
            this.gItem.Size = new System.Drawing.Size(846, 357);
            this.gItem.StyleInfo = resources.GetString("gItem.StyleInfo");
            this.gItem.TabIndex = 2;
            // 
            // grpAuditInfoTop
            // 
            this.grpAuditInfoTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAuditInfoTop.Controls.Add(this.txtNgayGio);
            this.grpAuditInfoTop.Controls.Add(this.txtUsername);
            this.grpAuditInfoTop.Controls.Add(this.txtBoPhan);
            this.grpAuditInfoTop.Controls.Add(this.txtChiNhanh);
            this.grpAuditInfoTop.Location = new System.Drawing.Point(319, 50);
            this.grpAuditInfoTop.Name = "grpAuditInfoTop";
            this.grpAuditInfoTop.Size = new System.Drawing.Size(860, 62);
            this.grpAuditInfoTop.TabIndex = 19;
            this.grpAuditInfoTop.TabStop = false;
            // 
            // txtNgayGio
            // 
            this.txtNgayGio.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtNgayGio.aaErrorMessage = "Required input";
            this.txtNgayGio.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtNgayGio.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNgayGio.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtNgayGio.aaLabel = "Ngày giờ";
            this.txtNgayGio.aaLabelWidth = 80;
            this.txtNgayGio.aaMaxLength = 32767;
            this.txtNgayGio.aaMultiline = false;
            this.txtNgayGio.aaNegative = true;
            this.txtNgayGio.aaOnlyNumber = false;
            this.txtNgayGio.aaReadOnly = true;
            this.txtNgayGio.aaSelectAllFocus = false;
            this.txtNgayGio.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNgayGio.aaVisibleText = true;
            this.txtNgayGio.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNgayGio.BackColor = System.Drawing.Color.White;
            this.txtNgayGio.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtNgayGio.IntValue = 0;
            this.txtNgayGio.Label = "Ngày giờ";
            this.txtNgayGio.Location = new System.Drawing.Point(5, 34);
            this.txtNgayGio.Name = "txtNgayGio";
            this.txtNgayGio.NumValue = 0D;
            this.txtNgayGio.ReadOnly = false;
            this.txtNgayGio.Size = new System.Drawing.Size(267, 24);
            this.txtNgayGio.TabIndex = 3;
            // 
            // txtUsername
            // 
            this.txtUsername.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUsername.aaErrorMessage = "Required input";
            this.txtUsername.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtUsername.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtUsername.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtUsername.aaLabel = "Người sửa";
            this.txtUsername.aaLabelWidth = 80;
            this.txtUsername.aaMaxLength = 32767;
            this.txtUsername.aaMultiline = false;
            this.txtUsername.aaNegative = true;
            this.txtUsername.aaOnlyNumber = false;
            this.txtUsername.aaReadOnly = true;
            this.txtUsername.aaSelectAllFocus = false;
            this.txtUsername.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUsername.aaVisibleText = true;
            this.txtUsername.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtUsername.BackColor = System.Drawing.Color.White;
            this.txtUsername.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtUsername.IntValue = 0;
            this.txtUsername.Label = "Người sửa";
            this.txtUsername.Location = new System.Drawing.Point(5, 11);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.NumValue = 0D;
            this.txtUsername.ReadOnly = false;
            this.txtUsername.Size = new System.Drawing.Size(267, 24);
            this.txtUsername.TabIndex = 2;
            // 
            // txtBoPhan
            // 
            this.txtBoPhan.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtBoPhan.aaErrorMessage = "Required input";
            this.txtBoPhan.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtBoPhan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtBoPhan.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtBoPhan.aaLabel = "Bộ phận";
            this.txtBoPhan.aaLabelWidth = 80;
            this.txtBoPhan.aaMaxLength = 32767;
            this.txtBoPhan.aaMultiline = false;
            this.txtBoPhan.aaNegative = true;
            this.txtBoPhan.aaOnlyNumber = false;
            this.txtBoPhan.aaReadOnly = true;
            this.txtBoPhan.aaSelectAllFocus = false;
            this.txtBoPhan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtBoPhan.aaVisibleText = true;
            this.txtBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtBoPhan.BackColor = System.Drawing.Color.White;
            this.txtBoPhan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtBoPhan.IntValue = 0;
            this.txtBoPhan.Label = "Bộ phận";
            this.txtBoPhan.Location = new System.Drawing.Point(282, 34);
            this.txtBoPhan.Name = "txtBoPhan";
            this.txtBoPhan.NumValue = 0D;
            this.txtBoPhan.ReadOnly = false;
            this.txtBoPhan.Size = new System.Drawing.Size(267, 24);
            this.txtBoPhan.TabIndex = 1;
            // 
            // txtChiNhanh
            // 
            this.txtChiNhanh.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtChiNhanh.aaErrorMessage = "Required input";
            this.txtChiNhanh.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtChiNhanh.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtChiNhanh.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtChiNhanh.aaLabel = "Chi nhánh";
            this.txtChiNhanh.aaLabelWidth = 80;
            this.txtChiNhanh.aaMaxLength = 32767;
            this.txtChiNhanh.aaMultiline = false;
            this.txtChiNhanh.aaNegative = true;
            this.txtChiNhanh.aaOnlyNumber = false;
            this.txtChiNhanh.aaReadOnly = true;
            this.txtChiNhanh.aaSelectAllFocus = false;
            this.txtChiNhanh.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtChiNhanh.aaVisibleText = true;
            this.txtChiNhanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChiNhanh.BackColor = System.Drawing.Color.White;
            this.txtChiNhanh.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtChiNhanh.IntValue = 0;
            this.txtChiNhanh.Label = "Chi nhánh";
            this.txtChiNhanh.Location = new System.Drawing.Point(282, 11);
            this.txtChiNhanh.Name = "txtChiNhanh";
            this.txtChiNhanh.NumValue = 0D;
            this.txtChiNhanh.ReadOnly = false;
            this.txtChiNhanh.Size = new System.Drawing.Size(267, 24);
            this.txtChiNhanh.TabIndex = 0;
            // 
            // tabDetailGV
            // 
            this.tabDetailGV.Controls.Add(this.txtTimKiemItemDetail);
            this.tabDetailGV.Controls.Add(this.gItemDetail);
            this.tabDetailGV.HorizontalScrollbarBarColor = true;
            this.tabDetailGV.HorizontalScrollbarHighlightOnWheel = false;
            this.tabDetailGV.HorizontalScrollbarSize = 10;
            this.tabDetailGV.Location = new System.Drawing.Point(4, 38);
            this.tabDetailGV.Name = "tabDetailGV";
            this.tabDetailGV.Size = new System.Drawing.Size(854, 396);
            this.tabDetailGV.TabIndex = 2;
            this.tabDetailGV.Text = "   Chi tiết lưới dữ liệu chứng từ";
            this.tabDetailGV.VerticalScrollbarBarColor = true;
            this.tabDetailGV.VerticalScrollbarHighlightOnWheel = false;
            this.tabDetailGV.VerticalScrollbarSize = 10;
            // 
            // txtTimKiemItemDetail
            // 
            this.txtTimKiemItemDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimKiemItemDetail.CustomButton.Image = global::PrineVo.Properties.Resources.btnZoom_Image;
            this.txtTimKiemItemDetail.CustomButton.Location = new System.Drawing.Point(283, 1);
            this.txtTimKiemItemDetail.CustomButton.Name = "";
            this.txtTimKiemItemDetail.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiemItemDetail.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiemItemDetail.CustomButton.TabIndex = 1;
            this.txtTimKiemItemDetail.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiemItemDetail.CustomButton.UseSelectable = true;
            this.txtTimKiemItemDetail.g = this.gItemDetail;
            this.txtTimKiemItemDetail.Label = "Tìm kiếm";
            this.txtTimKiemItemDetail.Lines = new string[0];
            this.txtTimKiemItemDetail.Location = new System.Drawing.Point(542, 3);
            this.txtTimKiemItemDetail.MaxLength = 32767;
            this.txtTimKiemItemDetail.Name = "txtTimKiemItemDetail";
            this.txtTimKiemItemDetail.PasswordChar = '\0';
            this.txtTimKiemItemDetail.PromptText = "Tìm kiếm";
            this.txtTimKiemItemDetail.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiemItemDetail.SelectedText = "";
            this.txtTimKiemItemDetail.SelectionLength = 0;
            this.txtTimKiemItemDetail.SelectionStart = 0;
            this.txtTimKiemItemDetail.ShortcutsEnabled = true;
            this.txtTimKiemItemDetail.ShowButton = true;
            this.txtTimKiemItemDetail.Size = new System.Drawing.Size(305, 23);
            this.txtTimKiemItemDetail.TabIndex = 5;
            this.txtTimKiemItemDetail.UseSelectable = true;
            this.txtTimKiemItemDetail.WaterMark = "Tìm kiếm";
            this.txtTimKiemItemDetail.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiemItemDetail.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // gItemDetail
            // 
            this.gItemDetail.aaColNotNull = "";
            this.gItemDetail.AllowEditing = false;
            this.gItemDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gItemDetail.AutoClipboard = true;
            this.gItemDetail.BackColor = System.Drawing.Color.White;
            this.gItemDetail.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gItemDetail.ColumnInfo = "10,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gItemDetail.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gItemDetail.EditorText = "";
            this.gItemDetail.ExtendLastCol = true;
            this.gItemDetail.Font = new System.Drawing.Font("Arial", 10F);
            this.gItemDetail.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gItemDetail.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gItemDetail.Location = new System.Drawing.Point(4, 32);
            this.gItemDetail.Name = "gItemDetail";
            this.gItemDetail.Rows.DefaultSize = 20;
            this.gItemDetail.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gItemDetail.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gItemDetail.ShowCellLabels = true;
            this.gItemDetail.Size = new System.Drawing.Size(846, 357);
            this.gItemDetail.StyleInfo = resources.GetString("gItemDetail.StyleInfo");
            this.gItemDetail.TabIndex = 4;
            // 
            // AuditLogView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1186, 551);
            this.Controls.Add(this.metroTabControl1);
            this.Controls.Add(this.g);
            this.Controls.Add(this.grpAuditInfoTop);
            this.Name = "AuditLogView";
            this.Style = MetroFramework.MetroColorStyle.Blue;
            this.Text = "Lịch sử chứng từ";
            this.Load += new System.EventHandler(this.AuditLogView_Load);
            this.Controls.SetChildIndex(this.grpAuditInfoTop, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnF4, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.lblLine, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.metroTabControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.metroTabControl1.ResumeLayout(false);
            this.tabAuditInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gInfo)).EndInit();
            this.tabAuditItem.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gItem)).EndInit();
            this.grpAuditInfoTop.ResumeLayout(false);
            this.tabDetailGV.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gItemDetail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private AdaGrid g;
        private MetroFramework.Controls.MetroTabControl metroTabControl1;
        private MetroFramework.Controls.MetroTabPage tabAuditInfo;
        private MetroFramework.Controls.MetroTabPage tabAuditItem;
        private AdaGrid gInfo;
        private AdaGrid gItem;
        private System.Windows.Forms.GroupBox grpAuditInfoTop;
        private SydaraTextBox txtChiNhanh;
        private SydaraTextBox txtBoPhan;
        private SydaraTextBox txtNgayGio;
        private SydaraTextBox txtUsername;
        private SydaraSearch txtTimKiemItem;
        private SydaraSearch txtTimKiemInfo;
        public System.Windows.Forms.Label lblAction;
        private MetroFramework.Controls.MetroTabPage tabDetailGV;
        private SydaraSearch txtTimKiemItemDetail;
        private AdaGrid gItemDetail;
    }
}
