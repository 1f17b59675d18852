/*
 * Lists entity activity records for the date range picked in dtpNgay and opens an audit log form
 * for a row on double-click. Loading runs LoadItem through UIBlock.Block, both when the form loads
 * and when btnF6 is clicked. LoadItem binds the DataTable returned by SysNotifyService, then
 * captions, sizes, reorders and hides known columns, touching each one only if the result contains
 * it. The double-click handler reads the hidden ID1 and EntityType columns of the current row, so
 * LoadItem must hide those columns rather than remove them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Notifications;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using MetroFramework.Forms;

namespace TalriRo.HeThong
{
    public class SydaraActivity : MetroForm, IFormAddTap
    {
        private MetroSetControlBox metroSetControlBox1;
        private AdaGrid g;
        public SydaraSearch txtTimKiem;
        public NormalButton btnF6;
        private FlowLayoutPanel flowLayoutPanel1;
        private SydaraDateRangePickerEditor dtpNgay;
        private IContainer components = null;

        public SydaraActivity()
        {
            InitializeComponent();
        }

        private void SydaraActivity_Load(object sender, EventArgs e)
        {
            // LoadItem reads dtpNgay.Start and End, so the picker mode is set before the first
            // load.
            dtpNgay.SelectionMode = "DHT";
            UIBlock.Block(this, LoadItem);
        }

        private void LoadItem()
        {
            System.Data.DataTable dt = SysNotifyService.FetchEntityActivities(dtpNgay.Start, dtpNgay.End);
            g.DataSource = dt;

            // Column 0 is the STT column declared in the designer's ColumnInfo; it is shrunk to a
            // width of 1 here.
            g.Cols[0].Width = 1;

            if (g.Cols.Contains("ID")) g.Column("ID").Caption("#").Width(60);
            if (g.Cols.Contains("UserName")) g.Column("UserName").Caption("User").Width(90);
            if (g.Cols.Contains("UserEmpName")) g.Column("UserEmpName").Caption("Nhân viên").Width(130);
			if (g.Cols.Contains("ThoiGian")) g.Column("ThoiGian").Caption("Thời gian").Width(110);
			if (g.Cols.Contains("ChangeTime")) g.Column("ChangeTime").Caption("Ngày").Width(100).Format("dd/MM/yyyy");
            if (g.Cols.Contains("Agent")) g.Column("Agent").Caption("Thiết bị").Width(120);
            if (g.Cols.Contains("ActionName")) g.Column("ActionName").Caption("Thao tác").Width(80);
            if (g.Cols.Contains("Content")) g.Column("Content").Caption("Nội dung").Width(350);

			// The index starts at 1 so the ordered columns follow column 0. Each present column
			// takes the next slot: if UserName is missing, ID moves to 1 and UserEmpName to 2.
			int d = 1;
			if (g.Cols.Contains("ID")) g.Cols["ID"].Move(d++);
			if (g.Cols.Contains("UserName")) g.Cols["UserName"].Move(d++);
			if (g.Cols.Contains("UserEmpName")) g.Cols["UserEmpName"].Move(d++);
			if (g.Cols.Contains("ThoiGian")) g.Cols["ThoiGian"].Move(d++);
			if (g.Cols.Contains("ChangeTime")) g.Cols["ChangeTime"].Move(d++);
			if (g.Cols.Contains("Agent")) g.Cols["Agent"].Move(d++);
			if (g.Cols.Contains("ActionName")) g.Cols["ActionName"].Move(d++);
			if (g.Cols.Contains("Content")) g.Cols["Content"].Move(d++);

           // These columns stay in the grid so the double-click handler can still read ID1 and
           // EntityType.
           if (g.Cols.Contains("ID1")) g.Cols["ID1"].Visible = false;
           if (g.Cols.Contains("ID2")) g.Cols["ID2"].Visible = false;
           if (g.Cols.Contains("EventData")) g.Cols["EventData"].Visible = false;
           if (g.Cols.Contains("EntityType")) g.Cols["EntityType"].Visible = false;
           if (g.Cols.Contains("Title")) g.Cols["Title"].Visible = false;
           if (g.Cols.Contains("EntityKey")) g.Cols["EntityKey"].Visible = false;
           if (g.Cols.Contains("LoaiCT")) g.Cols["LoaiCT"].Visible = false;
        }

        private void btnF6_Click(object sender, EventArgs e)
        {
            UIBlock.Block(this, LoadItem);
        }

        private void g_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }

        private void g_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only double-clicks on a cell act; headers and empty grid area are ignored.
            if (g.HitTest(e.Location).Type != HitTestTypeEnum.Cell) return;

            string id = CoreCols.GetString("ID1", g);
            // A row with a blank ID1 opens nothing.
            if (string.IsNullOrWhiteSpace(id)) return;

            // The stored integer is cast straight to EntityTableType.
            EntityTableType entityType = (EntityTableType)CoreCols.GetInt("EntityType", g);

            PrineVo.AuditLog.AuditLogForm form = new PrineVo.AuditLog.AuditLogForm(id, entityType);
            form.Owner = this;
            MainUI.Show(form, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// txtTimKiem.g is set to the grid here, linking the search box to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SydaraActivity));
            this.metroSetControlBox1 = new MetroSetControlBox();
            this.txtTimKiem = new SydaraSearch();
            this.dtpNgay = new SydaraDateRangePickerEditor();
            this.btnF6 = new NormalButton();
            this.g = new AdaGrid();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            ((ISupportInitialize)(this.g)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroSetControlBox1
            // 
            this.metroSetControlBox1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.metroSetControlBox1.CloseHoverBackColor = Color.FromArgb(183, 40, 40);
            this.metroSetControlBox1.CloseHoverForeColor = Color.White;
            this.metroSetControlBox1.CloseNormalForeColor = Color.Gray;
            this.metroSetControlBox1.DisabledForeColor = Color.DimGray;
            this.metroSetControlBox1.IsDerivedStyle = true;
            this.metroSetControlBox1.Location = new Point(1208, 11);
            this.metroSetControlBox1.MaximizeBox = true;
            this.metroSetControlBox1.MaximizeHoverBackColor = Color.FromArgb(238, 238, 238);
            this.metroSetControlBox1.MaximizeHoverForeColor = Color.Gray;
            this.metroSetControlBox1.MaximizeNormalForeColor = Color.Gray;
            this.metroSetControlBox1.MinimizeBox = true;
            this.metroSetControlBox1.MinimizeHoverBackColor = Color.FromArgb(238, 238, 238);
            this.metroSetControlBox1.MinimizeHoverForeColor = Color.Gray;
            this.metroSetControlBox1.MinimizeNormalForeColor = Color.Gray;
            this.metroSetControlBox1.Name = "metroSetControlBox1";
            this.metroSetControlBox1.Size = new Size(100, 25);
            this.metroSetControlBox1.StyleManager = null;
            this.metroSetControlBox1.TabIndex = 0;
            this.metroSetControlBox1.Text = "metroSetControlBox1";
            this.metroSetControlBox1.Theme = MetroFramework.MetroThemeStyle.Default;
            this.metroSetControlBox1.ThemeAuthor = "Narwin";
            this.metroSetControlBox1.ThemeName = "MetroLite";
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new Point(218, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new Point(3, 6);
            this.txtTimKiem.Margin = new Padding(3, 6, 8, 3);
            this.txtTimKiem.MaximumSize = new Size(300, 29);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new Size(245, 29);
            this.txtTimKiem.TabIndex = 0;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = Color.FromArgb(109, 109, 109);
            this.txtTimKiem.WaterMarkFont = new Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 50;
            this.dtpNgay.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = Color.White;
            this.dtpNgay.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgay.Label = "Ngày";
            this.dtpNgay.Location = new Point(259, 6);
            this.dtpNgay.Margin = new Padding(3, 6, 6, 3);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.SelectionMode = "DHT";
            this.dtpNgay.Size = new Size(290, 29);
            this.dtpNgay.TabIndex = 1;
            // 
            // btnF6
            // 
            this.btnF6.AutoSize = true;
            this.btnF6.BackColor = Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF6.FlatStyle = FlatStyle.Flat;
            this.btnF6.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnF6.ForeColor = Color.Gray;
            this.btnF6.IconChar = IconChar.Search;
            this.btnF6.IconFont = IconFont.Auto;
            this.btnF6.IconSize = 22;
            this.btnF6.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnF6.Kind = ButtonKind.LoadData;
            this.btnF6.Location = new Point(615, 3);
            this.btnF6.Margin = new Padding(3, 3, 3, 2);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new Padding(1);
            this.btnF6.Size = new Size(106, 37);
            this.btnF6.TabIndex = 2;
            this.btnF6.Tag = "L,N";
            this.btnF6.Text = "Lấy dữ liệu";
            this.btnF6.TextAlign = ContentAlignment.MiddleRight;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new EventHandler(this.btnF6_Click);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = DragModeEnum.AutomaticCopy;
            this.g.DrawMode = DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new Font("Arial", 10F);
            this.g.ForeColor = Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = KeyActionEnum.MoveAcross;
            this.g.Location = new Point(1, 93);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((ScrollFlags)((ScrollFlags.ScrollByRowColumn | ScrollFlags.ShowScrollTips)));
            this.g.SelectionMode = SelectionModeEnum.RowRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = FilterIconVisibility.Always;
            this.g.ShowSortPosition = ShowSortPositionEnum.Both;
            this.g.Size = new Size(1307, 571);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1;
            this.g.MouseClick += new MouseEventHandler(this.g_MouseClick);
            this.g.MouseDoubleClick += new MouseEventHandler(this.g_MouseDoubleClick);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.txtTimKiem);
            this.flowLayoutPanel1.Controls.Add(this.dtpNgay);
            this.flowLayoutPanel1.Controls.Add(this.btnF6);
            this.flowLayoutPanel1.Location = new Point(140, 43);
            this.flowLayoutPanel1.Margin = new Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(1060, 42);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // SydaraActivity
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1312, 667);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.g);
            this.Controls.Add(this.metroSetControlBox1);
            this.Name = "SydaraActivity";
            this.Text = "Activity";
            this.Load += new EventHandler(this.SydaraActivity_Load);
            ((ISupportInitialize)(this.g)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
