using PrineVo.Controls;
using PrineVo.Controls.Grid;

namespace PrineVo
{
    partial class SydaraBaoCao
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.g = new FlatGrid();
            this.gFooter = new PrineVo.Controls.Grid.FlatGridFooter();
            this.tlsBottom = new System.Windows.Forms.ToolStrip();
            this.btnXuatDataGrid = new FontAwesome.Sharp.IconToolStripButton();
            this.btnShowExportProgress = new FontAwesome.Sharp.IconToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tlslbl4 = new System.Windows.Forms.ToolStripLabel();
            this.line1 = new System.Windows.Forms.ToolStripSeparator();
            this.tlslbl1 = new System.Windows.Forms.ToolStripLabel();
            this.line2 = new System.Windows.Forms.ToolStripSeparator();
            this.tlslbl2 = new System.Windows.Forms.ToolStripLabel();
            this.tlstxt1 = new System.Windows.Forms.ToolStripTextBox();
            this.tlslbl3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnChinhMauExcel = new FontAwesome.Sharp.IconToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblHeaderLine = new System.Windows.Forms.Label();
            this.prvPreviewReport = new FastReport.Preview.PreviewControl();
            this.ctmMenuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsMoreDrillDown = new FontAwesome.Sharp.IconMenuItem();
            this.pnTop = new System.Windows.Forms.FlowLayoutPanel();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            this.btnMoRong = new FontAwesome.Sharp.SecondaryButton();
            this.btnPreview = new FontAwesome.Sharp.NormalButton();
            this.btnF9 = new FontAwesome.Sharp.NormalButton();
            this.btnF8 = new FontAwesome.Sharp.NormalButton();
            this.pnlDateRangeFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.flpReportActions = new System.Windows.Forms.FlowLayoutPanel();
            this.btnDieuKienLoc = new FontAwesome.Sharp.IconButton();
            this.txtTimKiem = new SydaraSearch();
            this.dtpNgay = new SydaraDateRangePickerEditor();
            this.btnF6 = new FontAwesome.Sharp.NormalButton();
            this.pnlFilter = new SydaraPanel();
            this.ctmFrmTemplate = new FlatSettingMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.tlsBottom.SuspendLayout();
            this.ctmMenuMore.SuspendLayout();
            this.pnTop.SuspendLayout();
            this.pnlDateRangeFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.AllowUserToAddRows = false;
            this.g.AllowUserToDeleteRows = false;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.ExtendLastCol = true;
            this.g.Footer = this.gFooter;
            this.g.Location = new System.Drawing.Point(2, 85);
            this.g.MultiSelect = true;
            this.g.Name = "g";
            this.g.ReadOnly = true;
            this.g.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.g.Size = new System.Drawing.Size(1212, 343);
            this.g.TabIndex = 79;
            this.g.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.g_CellDoubleClick);
            // 
            // gFooter
            // 
            this.gFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gFooter.Location = new System.Drawing.Point(2, 428);
            this.gFooter.Name = "gFooter";
            this.gFooter.Size = new System.Drawing.Size(1212, 28);
            this.gFooter.TabIndex = 80;
            // 
            // tlsBottom
            // 
            this.tlsBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlsBottom.AutoSize = false;
            this.tlsBottom.BackColor = System.Drawing.Color.Transparent;
            this.tlsBottom.Dock = System.Windows.Forms.DockStyle.None;
            this.tlsBottom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlsBottom.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tlsBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnXuatDataGrid,
            this.btnShowExportProgress,
            this.toolStripSeparator2,
            this.tlslbl4,
            this.line1,
            this.tlslbl1,
            this.line2,
            this.tlslbl2,
            this.tlstxt1,
            this.tlslbl3,
            this.toolStripSeparator1,
            this.btnChinhMauExcel});
            this.tlsBottom.Location = new System.Drawing.Point(-1, 459);
            this.tlsBottom.Name = "tlsBottom";
            this.tlsBottom.Size = new System.Drawing.Size(1217, 25);
            this.tlsBottom.TabIndex = 1;
            this.tlsBottom.Text = "toolStrip1";
            // 
            // btnXuatDataGrid
            // 
            this.btnXuatDataGrid.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnXuatDataGrid.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnXuatDataGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXuatDataGrid.IconSize = 32;
            this.btnXuatDataGrid.Name = "btnXuatDataGrid";
            this.btnXuatDataGrid.Size = new System.Drawing.Size(101, 22);
            this.btnXuatDataGrid.Text = "Xuất excel";
            this.btnXuatDataGrid.Click += new System.EventHandler(this.btnXuatDataGrid_Click);
            // 
            // btnShowExportProgress
            // 
            this.btnShowExportProgress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnShowExportProgress.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.btnShowExportProgress.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnShowExportProgress.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnShowExportProgress.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnShowExportProgress.IconSize = 32;
            this.btnShowExportProgress.Name = "btnShowExportProgress";
            this.btnShowExportProgress.Size = new System.Drawing.Size(125, 22);
            this.btnShowExportProgress.Text = "Tiến trình xuất";
            this.btnShowExportProgress.ToolTipText = "Hiển thị tiến trình xuất Excel";
            this.btnShowExportProgress.Click += new System.EventHandler(this.btnShowExportProgress_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tlslbl4
            // 
            this.tlslbl4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl4.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.tlslbl4.Name = "tlslbl4";
            this.tlslbl4.Size = new System.Drawing.Size(510, 22);
            this.tlslbl4.Text = "Nhấn đôi chuột vào dòng lên lưới để mở chứng từ gốc hoặc xem chi tiết";
            this.tlslbl4.DoubleClick += new System.EventHandler(this.tlslbl4_DoubleClick);
            // 
            // line1
            // 
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(6, 25);
            // 
            // tlslbl1
            // 
            this.tlslbl1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl1.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.tlslbl1.Name = "tlslbl1";
            this.tlslbl1.Size = new System.Drawing.Size(116, 22);
            this.tlslbl1.Text = "toolStripLabel2";
            this.tlslbl1.Visible = false;
            // 
            // line2
            // 
            this.line2.Name = "line2";
            this.line2.Size = new System.Drawing.Size(6, 25);
            // 
            // tlslbl2
            // 
            this.tlslbl2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl2.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.tlslbl2.LinkColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.tlslbl2.Name = "tlslbl2";
            this.tlslbl2.Size = new System.Drawing.Size(116, 22);
            this.tlslbl2.Text = "toolStripLabel2";
            this.tlslbl2.Visible = false;
            // 
            // tlstxt1
            // 
            this.tlstxt1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlstxt1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlstxt1.Name = "tlstxt1";
            this.tlstxt1.Size = new System.Drawing.Size(100, 25);
            this.tlstxt1.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tlstxt1.Visible = false;
            // 
            // tlslbl3
            // 
            this.tlslbl3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlslbl3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tlslbl3.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.tlslbl3.Name = "tlslbl3";
            this.tlslbl3.Size = new System.Drawing.Size(116, 22);
            this.tlslbl3.Text = "toolStripLabel2";
            this.tlslbl3.Visible = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnChinhMauExcel
            // 
            this.btnChinhMauExcel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnChinhMauExcel.IconChar = FontAwesome.Sharp.IconChar.FileEdit;
            this.btnChinhMauExcel.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnChinhMauExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChinhMauExcel.IconSize = 32;
            this.btnChinhMauExcel.Name = "btnChinhMauExcel";
            this.btnChinhMauExcel.Size = new System.Drawing.Size(141, 22);
            this.btnChinhMauExcel.Text = "Chỉnh mẫu excel";
            this.btnChinhMauExcel.Click += new System.EventHandler(this.btnChinhMauExcel_Click);
            // 
            // lblHeaderLine
            // 
            this.lblHeaderLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHeaderLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblHeaderLine.Location = new System.Drawing.Point(-4, 46);
            this.lblHeaderLine.Name = "lblHeaderLine";
            this.lblHeaderLine.Size = new System.Drawing.Size(1226, 1);
            this.lblHeaderLine.TabIndex = 98;
            this.lblHeaderLine.Tag = "N";
            // 
            // prvPreviewReport
            // 
            this.prvPreviewReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prvPreviewReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.prvPreviewReport.Buttons = ((FastReport.PreviewButtons)((((((((((FastReport.PreviewButtons.Print | FastReport.PreviewButtons.Open)
            | FastReport.PreviewButtons.Save)
            | FastReport.PreviewButtons.Email)
            | FastReport.PreviewButtons.Find)
            | FastReport.PreviewButtons.Zoom)
            | FastReport.PreviewButtons.Outline)
            | FastReport.PreviewButtons.PageSetup)
            | FastReport.PreviewButtons.Edit)
            | FastReport.PreviewButtons.Watermark)
            | FastReport.PreviewButtons.Navigator));
            this.prvPreviewReport.FastScrolling = true;
            this.prvPreviewReport.Font = new System.Drawing.Font("Tahoma", 8F);
            this.prvPreviewReport.Location = new System.Drawing.Point(471, 281);
            this.prvPreviewReport.Margin = new System.Windows.Forms.Padding(6);
            this.prvPreviewReport.Name = "prvPreviewReport";
            this.prvPreviewReport.PageOffset = new System.Drawing.Point(10, 10);
            this.prvPreviewReport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prvPreviewReport.SaveInitialDirectory = null;
            this.prvPreviewReport.Size = new System.Drawing.Size(619, 100);
            this.prvPreviewReport.TabIndex = 99;
            this.prvPreviewReport.Tag = "n";
            this.prvPreviewReport.UIStyle = FastReport.Utils.UIStyle.Office2007Silver;
            this.prvPreviewReport.Visible = false;
            // 
            // ctmMenuMore
            // 
            this.ctmMenuMore.BackColor = System.Drawing.Color.White;
            this.ctmMenuMore.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.ctmMenuMore.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMoreDrillDown});
            this.ctmMenuMore.Name = "ctmMenuBottom";
            this.ctmMenuMore.Size = new System.Drawing.Size(201, 60);
            // 
            // tlsMoreDrillDown
            // 
            this.tlsMoreDrillDown.IconChar = FontAwesome.Sharp.IconChar.None;
            this.tlsMoreDrillDown.IconColor = System.Drawing.Color.Black;
            this.tlsMoreDrillDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsMoreDrillDown.Name = "tlsMoreDrillDown";
            this.tlsMoreDrillDown.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tlsMoreDrillDown.Size = new System.Drawing.Size(200, 30);
            this.tlsMoreDrillDown.Text = "Xem chi tiết";
            this.tlsMoreDrillDown.Click += new System.EventHandler(this.tlsMoreDrillDown_Click);
            // 
            // pnTop
            // 
            this.pnTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnTop.BackColor = System.Drawing.Color.White;
            this.pnTop.Controls.Add(this.btnESC);
            this.pnTop.Controls.Add(this.btnMoRong);
            this.pnTop.Controls.Add(this.btnPreview);
            this.pnTop.Controls.Add(this.btnF9);
            this.pnTop.Controls.Add(this.btnF8);
            this.pnTop.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnTop.Location = new System.Drawing.Point(503, 2);
            this.pnTop.Margin = new System.Windows.Forms.Padding(1, 2, 1, 1);
            this.pnTop.Name = "pnTop";
            this.pnTop.Padding = new System.Windows.Forms.Padding(1, 2, 1, 1);
            this.pnTop.Size = new System.Drawing.Size(711, 42);
            this.pnTop.TabIndex = 100;
            // 
            // btnESC
            // 
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnESC.Location = new System.Drawing.Point(637, 5);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new System.Drawing.Size(71, 34);
            this.btnESC.TabIndex = 1505;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseThemeColor = true;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // btnMoRong
            // 
            this.btnMoRong.BackColor = System.Drawing.Color.White;
            this.btnMoRong.BorderRadius = 5;
            this.btnMoRong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoRong.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.CaretSquareRight;
            this.btnMoRong.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Kind = FontAwesome.Sharp.ButtonKind.BtnMore;
            this.btnMoRong.Location = new System.Drawing.Point(538, 5);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Padding = new System.Windows.Forms.Padding(1);
            this.btnMoRong.Size = new System.Drawing.Size(93, 34);
            this.btnMoRong.TabIndex = 1519;
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseThemeColor = true;
            this.btnMoRong.UseVisualStyleBackColor = false;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // btnPreview
            // 
            this.btnPreview.BackColor = System.Drawing.Color.White;
            this.btnPreview.BorderRadius = 5;
            this.btnPreview.BorderSize = 1;
            this.btnPreview.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreview.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPreview.ForeColor = System.Drawing.Color.Gray;
            this.btnPreview.IconChar = FontAwesome.Sharp.IconChar.Eye;
            this.btnPreview.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnPreview.IconSize = 22;
            this.btnPreview.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPreview.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnPreview.Location = new System.Drawing.Point(431, 5);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Padding = new System.Windows.Forms.Padding(1);
            this.btnPreview.Size = new System.Drawing.Size(101, 34);
            this.btnPreview.TabIndex = 1522;
            this.btnPreview.Text = "Xem thử";
            this.btnPreview.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPreview.UseThemeColor = true;
            this.btnPreview.UseVisualStyleBackColor = false;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnF9
            // 
            this.btnF9.BackColor = System.Drawing.Color.White;
            this.btnF9.BorderRadius = 5;
            this.btnF9.BorderSize = 1;
            this.btnF9.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF9.ForeColor = System.Drawing.Color.Gray;
            this.btnF9.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnF9.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF9.IconSize = 22;
            this.btnF9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF9.Kind = FontAwesome.Sharp.ButtonKind.BtnF9;
            this.btnF9.Location = new System.Drawing.Point(324, 5);
            this.btnF9.Name = "btnF9";
            this.btnF9.Padding = new System.Windows.Forms.Padding(1);
            this.btnF9.Size = new System.Drawing.Size(101, 34);
            this.btnF9.TabIndex = 1521;
            this.btnF9.Text = "In ấn(F9)";
            this.btnF9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF9.UseThemeColor = true;
            this.btnF9.UseVisualStyleBackColor = false;
            this.btnF9.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // btnF8
            // 
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Kind = FontAwesome.Sharp.ButtonKind.BtnF8;
            this.btnF8.Location = new System.Drawing.Point(213, 5);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1);
            this.btnF8.Size = new System.Drawing.Size(105, 34);
            this.btnF8.TabIndex = 1526;
            this.btnF8.Text = "Export(F8)";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseThemeColor = true;
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // pnlDateRangeFilter
            // 
            this.pnlDateRangeFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDateRangeFilter.Controls.Add(this.btnDieuKienLoc);
            this.pnlDateRangeFilter.Controls.Add(this.txtTimKiem);
            this.pnlDateRangeFilter.Controls.Add(this.dtpNgay);
            this.pnlDateRangeFilter.Controls.Add(this.btnF6);
            this.pnlDateRangeFilter.Controls.Add(this.flpReportActions);
            this.pnlDateRangeFilter.Location = new System.Drawing.Point(2, 47);
            this.pnlDateRangeFilter.Name = "pnlDateRangeFilter";
            this.pnlDateRangeFilter.Size = new System.Drawing.Size(1212, 35);
            this.pnlDateRangeFilter.TabIndex = 101;
            // 
            // flpReportActions
            // 
            this.flpReportActions.AutoSize = true;
            this.flpReportActions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpReportActions.Location = new System.Drawing.Point(883, 0);
            this.flpReportActions.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.flpReportActions.Name = "flpReportActions";
            this.flpReportActions.Size = new System.Drawing.Size(0, 35);
            this.flpReportActions.TabIndex = 1529;
            this.flpReportActions.WrapContents = false;
            // 
            // btnDieuKienLoc
            // 
            this.btnDieuKienLoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDieuKienLoc.ForeColor = System.Drawing.Color.Gray;
            this.btnDieuKienLoc.IconChar = FontAwesome.Sharp.IconChar.Filter;
            this.btnDieuKienLoc.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnDieuKienLoc.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDieuKienLoc.IconSize = 14;
            this.btnDieuKienLoc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDieuKienLoc.Location = new System.Drawing.Point(3, 3);
            this.btnDieuKienLoc.Name = "btnDieuKienLoc";
            this.btnDieuKienLoc.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnDieuKienLoc.Size = new System.Drawing.Size(115, 29);
            this.btnDieuKienLoc.TabIndex = 1527;
            this.btnDieuKienLoc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDieuKienLoc.UseVisualStyleBackColor = true;
            this.btnDieuKienLoc.Click += new System.EventHandler(this.btnDieuKienLoc_Click);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = null;
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(225, 1);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(124, 3);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 27);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(251, 27);
            this.txtTimKiem.TabIndex = 6;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 109;
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgay.Label = "Chọn ngày";
            this.dtpNgay.Location = new System.Drawing.Point(381, 5);
            this.dtpNgay.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.SelectionMode = "DHT";
            this.dtpNgay.Size = new System.Drawing.Size(290, 28);
            this.dtpNgay.TabIndex = 1528;
            // 
            // btnF6
            // 
            this.btnF6.BackColor = System.Drawing.Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF6.ForeColor = System.Drawing.Color.Gray;
            this.btnF6.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.btnF6.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF6.IconSize = 22;
            this.btnF6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF6.Kind = FontAwesome.Sharp.ButtonKind.BtnF6;
            this.btnF6.Location = new System.Drawing.Point(767, 3);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF6.Size = new System.Drawing.Size(110, 29);
            this.btnF6.TabIndex = 1526;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.UseThemeColor = true;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new System.EventHandler(this.btnF6_BaseClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFilter.BackColor = System.Drawing.Color.White;
            this.pnlFilter.BorderColor = System.Drawing.Color.LightBlue;
            this.pnlFilter.Location = new System.Drawing.Point(13, 82);
            this.pnlFilter.Margin = new System.Windows.Forms.Padding(4);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.PosTop = 80;
            this.pnlFilter.Size = new System.Drawing.Size(875, 301);
            this.pnlFilter.TabIndex = 80;
            this.pnlFilter.UseCustomBackColor = true;
            this.pnlFilter.UseSelectable = true;
            // 
            // SydaraBaoCao
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.ContextMenuStrip = this.ctmFrmTemplate;
            this.Controls.Add(this.pnlFilter);
            this.Controls.Add(this.prvPreviewReport);
            this.Controls.Add(this.pnlDateRangeFilter);
            this.Controls.Add(this.lblHeaderLine);
            this.Controls.Add(this.pnTop);
            this.Controls.Add(this.tlsBottom);
            this.Controls.Add(this.gFooter);
            this.Controls.Add(this.g);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.Icon = PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Name = "SydaraBaoCao";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SydaraBaoCao";
            this.Load += new System.EventHandler(this.SydaraBaoCao_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmReportPos_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.tlsBottom.ResumeLayout(false);
            this.tlsBottom.PerformLayout();
            this.ctmMenuMore.ResumeLayout(false);
            this.pnTop.ResumeLayout(false);
            this.pnlDateRangeFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public FlatGrid g;
        public PrineVo.Controls.Grid.FlatGridFooter gFooter;
        public System.Windows.Forms.ToolStrip tlsBottom;
        public System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.ToolStripLabel tlslbl4;
        public System.Windows.Forms.ToolStripSeparator line1;
        public System.Windows.Forms.ToolStripLabel tlslbl1;
        public System.Windows.Forms.ToolStripSeparator line2;
        public System.Windows.Forms.ToolStripLabel tlslbl2;
        public System.Windows.Forms.ToolStripTextBox tlstxt1;
        public System.Windows.Forms.ToolStripLabel tlslbl3;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public FontAwesome.Sharp.IconToolStripButton btnXuatDataGrid;
        private FontAwesome.Sharp.IconToolStripButton btnShowExportProgress;
        public SydaraPanel pnlFilter;
        protected SydaraSearch txtTimKiem;
        private FastReport.Preview.PreviewControl prvPreviewReport;
        public System.Windows.Forms.ContextMenuStrip ctmMenuMore;
        public FontAwesome.Sharp.IconMenuItem tlsMoreDrillDown;
        private FontAwesome.Sharp.NormalButton btnF6;
        protected FontAwesome.Sharp.IconButton btnDieuKienLoc;
        protected System.Windows.Forms.FlowLayoutPanel pnTop;
        private FontAwesome.Sharp.SecondaryButton btnESC;
        private FontAwesome.Sharp.SecondaryButton btnMoRong;
        private FontAwesome.Sharp.NormalButton btnF9;
        private FontAwesome.Sharp.NormalButton btnF8;
        private FontAwesome.Sharp.NormalButton btnPreview;
        private System.Windows.Forms.Label lblHeaderLine;
        private FontAwesome.Sharp.IconToolStripButton btnChinhMauExcel;
        private System.Windows.Forms.FlowLayoutPanel pnlDateRangeFilter;
        private System.Windows.Forms.FlowLayoutPanel flpReportActions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private FlatSettingMenuStrip ctmFrmTemplate;
        protected SydaraDateRangePickerEditor dtpNgay;
    }
}
