using TalriRo;
using static TalriRo.Utils;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Classic;
using FastReport.Preview;
using FastReport.Table;
using FastReport.Utils;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using MetroFramework.Forms;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class SydaraFormBaoCao: MetroForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.g = new AdaGrid();
            this.tlsBottom = new ToolStrip();
            this.btnXuatDataGrid = new IconToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tlslbl4 = new ToolStripLabel();
            this.line1 = new ToolStripSeparator();
            this.tlslbl1 = new ToolStripLabel();
            this.line2 = new ToolStripSeparator();
            this.tlslbl2 = new ToolStripLabel();
            this.tlstxt1 = new ToolStripTextBox();
            this.tlslbl3 = new ToolStripLabel();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnChinhMauExcel = new IconToolStripButton();
            this.toolTip1 = new ToolTip(this.components);
            this.lblHeaderLine = new Label();
            this.prvPreviewReport = new PreviewControl();
            this.ctmMenuMore = new ContextMenuStrip(this.components);            
            this.tlsMoreDrillDown = new IconMenuItem();
            this.pnTop = new FlowLayoutPanel();            
            this.btnESC = new SecondaryButton();
            this.btnMoRong = new SecondaryButton();
            this.btnPreview = new NormalButton();
            this.btnF9 = new NormalButton();
            this.btnF8 = new NormalButton();
            this.pnlDateRangeFilter = new FlowLayoutPanel();
            this.btnDieuKienLoc = new IconButton();            
            this.txtTimKiem = new SydaraSearch();
            this.dtpNgay = new SydaraDateRangePickerEditor();
            this.btnF6 = new NormalButton();
            this.pnlFilter = new SydaraPanel();        
            this.ctmFrmTemplate = new FlatSettingMenuStrip(this.components);
            
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.tlsBottom.SuspendLayout();
            this.ctmMenuMore.SuspendLayout();
            this.pnTop.SuspendLayout();
            this.pnlDateRangeFilter.SuspendLayout();            
            this.SuspendLayout();

            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.g.AutoClipboard = true;
            this.g.BackColor = Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = DragModeEnum.AutomaticMove;
            this.g.DrawMode = DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.g.ForeColor = Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = KeyActionEnum.MoveAcross;
            this.g.Location = new Point(2, 85);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";            
            this.g.ScrollOptions = ((ScrollFlags)10);
            this.g.SelectionMode = SelectionModeEnum.ListBox;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Raised;            
            this.g.Size = new Size(1212, 371);
            this.g.TabIndex = 79;
            this.g.DoubleClick += new EventHandler(this.g_DoubleClick);

            this.tlsBottom.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            this.tlsBottom.AutoSize = false;
            this.tlsBottom.BackColor = Color.Transparent;
            this.tlsBottom.Dock = DockStyle.None;
            this.tlsBottom.GripStyle = ToolStripGripStyle.Hidden;
            this.tlsBottom.ImageScalingSize = new Size(24, 24);
            this.tlsBottom.Items.AddRange(new ToolStripItem[]
            {
                this.btnXuatDataGrid,
                this.toolStripSeparator2,
                this.tlslbl4,
                this.line1,
                this.tlslbl1,
                this.line2,
                this.tlslbl2,
                this.tlstxt1,
                this.tlslbl3,
                this.toolStripSeparator1,
                this.btnChinhMauExcel
            });
            this.tlsBottom.Location = new Point(-1, 459);
            this.tlsBottom.Name = "tlsBottom";
            this.tlsBottom.Size = new Size(1217, 25);
            this.tlsBottom.TabIndex = 1;
            this.tlsBottom.Text = "toolStrip1";

            this.btnXuatDataGrid.IconChar = IconChar.FileExcel;
            this.btnXuatDataGrid.IconColor = Color.FromArgb(0, 122, 204);
            this.btnXuatDataGrid.IconFont = IconFont.Auto;
            this.btnXuatDataGrid.IconSize = 32;
            this.btnXuatDataGrid.Name = "btnXuatDataGrid";
            this.btnXuatDataGrid.Size = new Size(101, 22);
            this.btnXuatDataGrid.Text = "Xuất excel";
            this.btnXuatDataGrid.Click += new EventHandler(this.btnXuatDataGrid_Click);

            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            this.tlslbl4.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.tlslbl4.ForeColor = Color.FromArgb(0, 174, 219);
            this.tlslbl4.Name = "tlslbl4";
            this.tlslbl4.Size = new Size(510, 22);
            this.tlslbl4.Text = "Nhấn đôi chuột vào dòng lên lưới để mở chứng từ gốc hoặc xem chi tiết";
            this.tlslbl4.DoubleClick += new EventHandler(this.tlslbl4_DoubleClick);

            this.line1.Name = "line1";
            this.line1.Size = new Size(6, 25);
            this.tlslbl1.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.tlslbl1.ForeColor = Color.FromArgb(0, 174, 219);
            this.tlslbl1.Name = "tlslbl1";
            this.tlslbl1.Size = new Size(116, 22);
            this.tlslbl1.Text = "toolStripLabel2";
            this.tlslbl1.Visible = false;

            this.line2.Name = "line2";
            this.line2.Size = new Size(6, 25);
            this.tlslbl2.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.tlslbl2.ForeColor = Color.FromArgb(0, 174, 219);
            this.tlslbl2.LinkColor = Color.FromArgb(0, 174, 219);
            this.tlslbl2.Name = "tlslbl2";
            this.tlslbl2.Size = new Size(116, 22);
            this.tlslbl2.Text = "toolStripLabel2";
            this.tlslbl2.Visible = false;
            this.tlstxt1.Alignment = ToolStripItemAlignment.Right;
            this.tlstxt1.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.tlstxt1.Name = "tlstxt1";
            this.tlstxt1.Size = new Size(100, 25);
            this.tlstxt1.TextBoxTextAlign = HorizontalAlignment.Right;
            this.tlstxt1.Visible = false;
            this.tlslbl3.Alignment = ToolStripItemAlignment.Right;
            this.tlslbl3.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.tlslbl3.ForeColor = Color.FromArgb(byte.MaxValue, 128, 0);

            this.tlslbl3.Name = "tlslbl3";
            this.tlslbl3.Size = new Size(116, 22);
            this.tlslbl3.Text = "toolStripLabel2";
            this.tlslbl3.Visible = false;

            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            this.btnChinhMauExcel.Alignment = ToolStripItemAlignment.Right;
            this.btnChinhMauExcel.IconChar = IconChar.FileEdit;
            this.btnChinhMauExcel.IconColor = Color.FromArgb(0, 122, 204);
            this.btnChinhMauExcel.IconFont = IconFont.Auto;
            this.btnChinhMauExcel.IconSize = 32;
            this.btnChinhMauExcel.Name = "btnChinhMauExcel";
            this.btnChinhMauExcel.Size = new Size(141, 22);

            this.btnChinhMauExcel.Text = "Chỉnh mẫu excel";
            this.btnChinhMauExcel.Click += new EventHandler(this.btnChinhMauExcel_Click);

            this.lblHeaderLine.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.lblHeaderLine.BackColor = Color.LightBlue;
            this.lblHeaderLine.Location = new Point(-4, 46);
            this.lblHeaderLine.Name = "lblHeaderLine";
            this.lblHeaderLine.Size = new Size(1226, 1);
            this.lblHeaderLine.TabIndex = 98;
            this.lblHeaderLine.Tag = "N";
            this.prvPreviewReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.prvPreviewReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.prvPreviewReport.Buttons = ((FastReport.PreviewButtons)(((((((((((FastReport.PreviewButtons.Print | FastReport.PreviewButtons.Open)
                        | FastReport.PreviewButtons.Save)
                        | FastReport.PreviewButtons.Email)
                        | FastReport.PreviewButtons.Find)
                        | FastReport.PreviewButtons.Zoom)
                        | FastReport.PreviewButtons.Outline)
                        | FastReport.PreviewButtons.PageSetup)
                        | FastReport.PreviewButtons.Edit)
                        | FastReport.PreviewButtons.Watermark)
                        | FastReport.PreviewButtons.Navigator)));
            this.prvPreviewReport.FastScrolling = true;
            this.prvPreviewReport.Font = new System.Drawing.Font("Tahoma", 8F);
            this.prvPreviewReport.Location = new System.Drawing.Point(471, 281);
            this.prvPreviewReport.Margin = new System.Windows.Forms.Padding(6);
            this.prvPreviewReport.Name = "prvPreviewReport";
            this.prvPreviewReport.PageOffset = new System.Drawing.Point(10, 10);
            this.prvPreviewReport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prvPreviewReport.SaveInitialDirectory = ((string)(null));
            this.prvPreviewReport.Size = new System.Drawing.Size(619, 100);
            this.prvPreviewReport.TabIndex = 99;
            this.prvPreviewReport.Tag = "n";
            this.prvPreviewReport.UIStyle = FastReport.Utils.UIStyle.Blue;
            this.prvPreviewReport.Visible = false;

            this.ctmMenuMore.BackColor = Color.White;
            this.ctmMenuMore.ImageScalingSize = new Size(32, 32);
            this.ctmMenuMore.Items.AddRange(new ToolStripItem[]
            {
                this.tlsMoreDrillDown
            });
            this.ctmMenuMore.Name = "ctmMenuBottom";
            this.ctmMenuMore.Size = new Size(201, 60);            

            this.tlsMoreDrillDown.IconChar = IconChar.None;
            this.tlsMoreDrillDown.IconColor = Color.Black;
            this.tlsMoreDrillDown.IconFont = IconFont.Auto;
            this.tlsMoreDrillDown.Name = "tlsMoreDrillDown";
            this.tlsMoreDrillDown.Size = new Size(200, 30);
            this.tlsMoreDrillDown.Text = "Xem chi tiết";
            this.tlsMoreDrillDown.Click += new EventHandler(this.tlsMoreDrillDown_Click);            

            // Top Panel
            this.pnTop.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.pnTop.BackColor = Color.White;
            this.pnTop.Controls.Add(this.btnESC);
            this.pnTop.Controls.Add(this.btnMoRong);
            this.pnTop.Controls.Add(this.btnPreview);
            this.pnTop.Controls.Add(this.btnF9);
            this.pnTop.Controls.Add(this.btnF8);

            this.pnTop.FlowDirection = FlowDirection.RightToLeft;
            this.pnTop.Location = new Point(503, 2);
            this.pnTop.Margin = new Padding(1, 2, 1, 1);
            this.pnTop.Name = "pnTop";
            this.pnTop.Padding = new Padding(1, 2, 1, 1);
            this.pnTop.Size = new Size(711, 42);
            this.pnTop.TabIndex = 100;

            // btnESC button              

            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;            
            this.btnESC.FlatStyle = FlatStyle.Flat;
            this.btnESC.ForeColor = SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnESC.IconFont = IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = ButtonKind.BtnEsc;
            this.btnESC.Location = new System.Drawing.Point(637, 5);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new Size(71, 34);
            this.btnESC.TabIndex = 1505;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseThemeColor = true;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new EventHandler(this.btnESC_Click);
        

            // 
            // btnMoRong
            // 
            this.btnMoRong.BackColor = System.Drawing.Color.White;
            this.btnMoRong.BorderRadius = 5;            
            this.btnMoRong.FlatStyle = FlatStyle.Flat;
            this.btnMoRong.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnMoRong.IconChar = IconChar.CaretSquareRight;
            this.btnMoRong.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnMoRong.IconFont = IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Kind = ButtonKind.BtnMore;
            this.btnMoRong.Location = new System.Drawing.Point(538, 5);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Padding = new System.Windows.Forms.Padding(1);
            this.btnMoRong.Size = new Size(93, 34);
            this.btnMoRong.TabIndex = 1519;
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseThemeColor = true;
            this.btnMoRong.UseVisualStyleBackColor = false;
            this.btnMoRong.Click += new EventHandler(this.btnMoRong_Click);

            this.btnPreview.BackColor = System.Drawing.Color.White;
            this.btnPreview.BorderRadius = 5;
            this.btnPreview.BorderSize = 1;
            this.btnPreview.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnPreview.FlatStyle = FlatStyle.Flat;
            this.btnPreview.Font = new System.Drawing.Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnPreview.ForeColor = Color.Gray;
            this.btnPreview.IconChar = IconChar.Eye;
            this.btnPreview.IconFont = IconFont.Auto;
            this.btnPreview.IconSize = 22;
            this.btnPreview.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPreview.Kind = ButtonKind.None;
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
            this.btnF9.FlatStyle = FlatStyle.Flat;
            this.btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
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
            this.btnF9.Click += new EventHandler(this.btnF9_Click);

            // btnF8 button            
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF8.FlatStyle = FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = IconChar.Download;
            this.btnF8.IconFont = IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Kind = ButtonKind.BtnF8;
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
            
            // Top Panel 2
            this.pnlDateRangeFilter.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.pnlDateRangeFilter.Controls.Add(this.btnDieuKienLoc);
            this.pnlDateRangeFilter.Controls.Add(this.txtTimKiem);
            this.pnlDateRangeFilter.Controls.Add(this.dtpNgay);
            this.pnlDateRangeFilter.Controls.Add(this.btnF6);            
            this.pnlDateRangeFilter.Location = new Point(2, 47);
            this.pnlDateRangeFilter.Name = "pnlDateRangeFilter";
            this.pnlDateRangeFilter.Size = new Size(1212, 35);
            this.pnlDateRangeFilter.TabIndex = 101;

            this.btnDieuKienLoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnDieuKienLoc.ForeColor = System.Drawing.Color.Gray;
            this.btnDieuKienLoc.IconChar = IconChar.Filter;
            this.btnDieuKienLoc.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnDieuKienLoc.IconFont = IconFont.Auto;
            this.btnDieuKienLoc.IconSize = 16;
            this.btnDieuKienLoc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDieuKienLoc.Location = new Point(3, 3);
            this.btnDieuKienLoc.Name = "btnDieuKienLoc";
            this.btnDieuKienLoc.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnDieuKienLoc.Size = new Size(115, 29);
            this.btnDieuKienLoc.TabIndex = 1527;
            this.btnDieuKienLoc.Text = "Điều kiện lọc";
            this.btnDieuKienLoc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDieuKienLoc.UseVisualStyleBackColor = true;
            this.btnDieuKienLoc.Click += new System.EventHandler(this.btnDieuKienLoc_Click);                  

            // Tìm kiếm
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
            this.txtTimKiem.MaximumSize = new Size(300, 27);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new Size(150, 26);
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
            this.txtTimKiem.Size = new Size(251, 27);
            this.txtTimKiem.TabIndex = 6;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            //
            // dtpNgay
            //
            this.dtpNgay.aaLabelWidth = 109;
            this.dtpNgay.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = Color.White;
            this.dtpNgay.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.dtpNgay.Label = "Chọn ngày";
            this.dtpNgay.Location = new Point(381, 5);
            this.dtpNgay.Margin = new Padding(3, 5, 3, 3);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.SelectionMode = "DHT";
            this.dtpNgay.Size = new Size(380, 28);
            this.dtpNgay.TabIndex = 1528;
            // btnF6 button   
            this.btnF6.BackColor = System.Drawing.Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF6.FlatStyle = FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnF6.ForeColor = System.Drawing.Color.Gray;
            this.btnF6.IconChar = IconChar.MagnifyingGlass;
            this.btnF6.IconFont = IconFont.Auto;
            this.btnF6.IconSize = 22;
            this.btnF6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF6.Kind = ButtonKind.BtnF6;
            this.btnF6.Location = new System.Drawing.Point(767, 3);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF6.Size = new Size(110, 29);
            this.btnF6.TabIndex = 1526;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.UseThemeColor = true;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new EventHandler(this.btnF6_BaseClick);            

            // 
            // pnlFilter
            //
            this.pnlFilter.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.pnlFilter.BackColor = Color.White;
            this.pnlFilter.BorderColor = Color.LightBlue;
            this.pnlFilter.Location = new Point(13, 82);
            this.pnlFilter.Margin = new Padding(4);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.PosTop = 80;
            this.pnlFilter.Size = new Size(875, 301);
            this.pnlFilter.TabIndex = 80;
            this.pnlFilter.UseCustomBackColor = true;
            this.pnlFilter.UseSelectable = true;            

            // Form
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.ContextMenuStrip = this.ctmFrmTemplate;
            this.Controls.Add(this.pnlFilter);
            this.Controls.Add(this.prvPreviewReport);
            this.Controls.Add(this.pnlDateRangeFilter);
            this.Controls.Add(this.lblHeaderLine);
            this.Controls.Add(this.pnTop);
            this.Controls.Add(this.tlsBottom);
            this.Controls.Add(this.g);
            this.Font = new Font("Microsoft Sans Serif", 8.75f);
            this.Icon = global::PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Name = "SydaraFormBaoCao";
            this.ShadowType = MetroFormShadowType.DropShadow;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "SydaraFormBaoCao";            
            this.Load += new EventHandler(this.SydaraFormBaoCao_Load);
            this.KeyDown += new KeyEventHandler(this.FrmReportPos_KeyDown);
            
            ((ISupportInitialize)(this.g)).EndInit();
            this.tlsBottom.ResumeLayout(false);
            this.tlsBottom.PerformLayout();
            this.ctmMenuMore.ResumeLayout(false);            
            this.pnTop.ResumeLayout(false);
            this.pnlDateRangeFilter.ResumeLayout(false);            
            this.ResumeLayout(false);
        }

        public ToolStrip tlsBottom;

        public ToolTip toolTip1;

        public ToolStripLabel tlslbl4;

        public ToolStripSeparator line1;

        public ToolStripLabel tlslbl1;

        public ToolStripSeparator line2;

        public ToolStripLabel tlslbl2;

        public ToolStripTextBox tlstxt1;

        public ToolStripLabel tlslbl3;

        public ToolStripSeparator toolStripSeparator1;

        public AdaGrid g;

        public IconToolStripButton btnXuatDataGrid;

        public SydaraPanel pnlFilter;

        protected SydaraSearch txtTimKiem;

        private PreviewControl prvPreviewReport;

        public ContextMenuStrip ctmMenuMore;        

        public IconMenuItem tlsMoreDrillDown;

        private NormalButton btnF6;

        protected IconButton btnDieuKienLoc;

        protected FlowLayoutPanel pnTop;
        
        private SecondaryButton btnESC;

        private SecondaryButton btnMoRong;

        private NormalButton btnF9;

        private NormalButton btnF8;
        
        private NormalButton btnPreview;

        private Label lblHeaderLine;
        
        private IconToolStripButton btnChinhMauExcel;

        private FlowLayoutPanel pnlDateRangeFilter;

        private ToolStripSeparator toolStripSeparator2;
        private FlatSettingMenuStrip ctmFrmTemplate;
        protected SydaraDateRangePickerEditor dtpNgay;
    }
}
