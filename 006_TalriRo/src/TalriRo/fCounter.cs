/*
 * Form for viewing and editing the rows of sys_Counter in a grid, and for creating new counters.
 * On load it fills the table combo, then calls GetData, which queries sys_Counter into a new
 * dtItem and binds it to the grid. F4 writes dtItem back, and the create panel calls
 * sys_CreateAutoNumber and then reloads. Clicks on the ResetThang and ResetNam cells stop both
 * flags from staying set on one row.
 */
using PrineVo;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo
{
    [MenuForm("lblS502_DanhSoChungTu")]
    public class fCounter : PrineVo.SydaraForm, IFormAddTap
    {
        private PrineVo.FlatGrid g;
        protected PrineVo.SydaraSearch txtTimKiem;
        protected FontAwesome.Sharp.NormalButton btnTaoSTD;
        private PrineVo.SydaraPanel pnTaoSTD;
        private PrineVo.SydaraComboBox cboTable;
        public PrineVo.TextEditor txtMaSTD;
        public PrineVo.TextEditor txtTenSTD;
        protected FontAwesome.Sharp.NormalButton btnCreateSTD;
        public DataTable dtItem;
        IContainer components = null;
        public fCounter()
        {
            InitializeComponent();
            dtItem = new DataTable();
        }
        public void GetData()
        {
            dtItem.Rows.Clear();
            string sql = "select * from sys_Counter";
            using (WelteRex.DbExecutor db = new WelteRex.DbExecutor())
            {
                dtItem = db.ExecQuery_ReturnTable(sql);
            }
            // Redraw is turned off while the grid is rebound and formatted, and the finally block
            // turns it back on even if FormatGrid throws.
            g.Redraw = false;
            try
            {
                g.DataSource = dtItem;
                FormatGrid();
            }
            finally { g.Redraw = true; }
        }
        private void FormatGrid()
        {
            g.SetFormatGrid("fCounter.g", 3);
            // These four columns are locked in the grid; the other columns stay editable and are
            // written back on save.
            g.Cols["MaCongTo"].AllowEditing = false;
            g.Cols["DoiTuong"].AllowEditing = false;
            g.Cols["KyHieuThang"].AllowEditing = false;
            g.Cols["KyHieuNam"].AllowEditing = false;
        }
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            // The update uses the same select as GetData, so dtItem must be the table GetData
            // loaded for its columns to match.
            Db.QueryUpdateTable("select * from sys_Counter", dtItem);
            Msg.SaveOk();
        }

        private void FCounter_Load(object sender, EventArgs e)
        {
            // Lists the non-system user tables, with the table name as Code. The selected value is
            // sent later as @DoiTuong.
            cboTable.WithFetchTable(() => Db.QueryReturnTable(@"SELECT Code=name,Name FROM sys.objects WHERE type ='U' 
                        AND is_ms_shipped = 0 ORDER BY name"));
            GetData();
        }

        private void g_Click(object sender, EventArgs e)
        {
            string col = g.Cols[g.Col].Name;
            // Both flags are read from the current row before the clicked column is checked.
            bool resetMonth = CoreCols.GetBool("ResetThang", g);
            bool resetYear = CoreCols.GetBool("ResetNam", g);

            if (string.Equals(col, "ResetThang", StringComparison.OrdinalIgnoreCase))
            {
                // If ResetThang reads true, ResetNam on that row is cleared; ResetNam is handled
                // the same way below.
                if (!Equals(resetMonth,true))
                    return;
                g[g.Row, "ResetNam"] = false;
            }
            else if (string.Equals(col, "ResetNam", StringComparison.OrdinalIgnoreCase))
            {
                if (!Equals(resetYear, true))
                    return;
                g[g.Row, "ResetThang"] = false;
            }
        }

        private void btnTaoSTD_Click(object sender, EventArgs e)
        {
            pnTaoSTD.Visible = !pnTaoSTD.Visible;
        }

        private void btnCreateSTD_Click(object sender, EventArgs e)
        {
            Db.ProcNonQuery("sys_CreateAutoNumber", "@TenCongTo", SqlDbType.NVarChar, txtTenSTD.Text, "@MaCongTo", SqlDbType.NVarChar, txtMaSTD.Text, "@DoiTuong"
                , SqlDbType.NVarChar, cboTable.SelectedValue, "@lang", SqlDbType.NVarChar, "v");
            Msg.SaveOk();
            // Toggling hides the panel, which was open for this click. GetData then reloads the
            // grid so the new counter row appears.
            pnTaoSTD.Visible = !pnTaoSTD.Visible;
            GetData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fCounter));
            this.g = new PrineVo.FlatGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.btnTaoSTD = new FontAwesome.Sharp.NormalButton();
            this.pnTaoSTD = new PrineVo.SydaraPanel();
            this.btnCreateSTD = new FontAwesome.Sharp.NormalButton();
            this.txtTenSTD = new PrineVo.TextEditor();
            this.txtMaSTD = new PrineVo.TextEditor();
            this.cboTable = new PrineVo.SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnTaoSTD.SuspendLayout();
            this.SuspendLayout();
            this.g.aaColNotNull = "";
            this.g.AllowMerging = PrineVo.FlatMergeMode.None;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.g.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = System.Drawing.Color.White;
            this.g.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "ID2";
            this.g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.g.ColumnHeadersHeight = 32;
            this.g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            this.g.DeleteRowAction = null;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.g.Footer = null;
            this.g.GridColor = System.Drawing.Color.FromArgb(173, 216, 230);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(4, 52);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.g.RowHeadersWidth = 36;
            this.g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new System.Drawing.Size(1073, 420);
            this.g.SubtotalPosition = PrineVo.FlatSubtotalPosition.Below;
            this.g.TabIndex = 0;
            this.g.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.g.Click += new System.EventHandler(this.g_Click);
            this.txtTimKiem.AllowEdit = true;
            this.txtTimKiem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.CustomButton.Visible = false;
            this.txtTimKiem.FlatGrid = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(463, 13);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 26);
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
            this.txtTimKiem.Size = new System.Drawing.Size(300, 26);
            this.txtTimKiem.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.TabIndex = 1501;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.btnTaoSTD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnTaoSTD.BackColor = System.Drawing.Color.White;
            this.btnTaoSTD.BorderColor = System.Drawing.Color.DarkGray;
            this.btnTaoSTD.BorderRadius = 5;
            this.btnTaoSTD.BorderSize = 1;
            this.btnTaoSTD.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnTaoSTD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTaoSTD.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTaoSTD.ForeColor = System.Drawing.Color.Gray;
            this.btnTaoSTD.IconChar = FontAwesome.Sharp.IconChar.Shuffle;
            this.btnTaoSTD.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTaoSTD.IconSize = 22;
            this.btnTaoSTD.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoSTD.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnTaoSTD.Location = new System.Drawing.Point(771, 11);
            this.btnTaoSTD.Name = "btnTaoSTD";
            this.btnTaoSTD.Padding = new System.Windows.Forms.Padding(1);
            this.btnTaoSTD.Size = new System.Drawing.Size(132, 34);
            this.btnTaoSTD.TabIndex = 1502;
            this.btnTaoSTD.Text = "Tạo Số tự động";
            this.btnTaoSTD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTaoSTD.UseThemeColor = true;
            this.btnTaoSTD.UseVisualStyleBackColor = true;
            this.btnTaoSTD.Click += new System.EventHandler(this.btnTaoSTD_Click);
            this.pnTaoSTD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnTaoSTD.BackColor = System.Drawing.Color.White;
            this.pnTaoSTD.BorderColor = System.Drawing.Color.LightBlue;
            this.pnTaoSTD.Controls.Add(this.btnCreateSTD);
            this.pnTaoSTD.Controls.Add(this.txtTenSTD);
            this.pnTaoSTD.Controls.Add(this.txtMaSTD);
            this.pnTaoSTD.Controls.Add(this.cboTable);
            this.pnTaoSTD.FilterManager = null;
            this.pnTaoSTD.Location = new System.Drawing.Point(538, 54);
            this.pnTaoSTD.Margin = new System.Windows.Forms.Padding(4);
            this.pnTaoSTD.Name = "pnTaoSTD";
            this.pnTaoSTD.Size = new System.Drawing.Size(537, 238);
            this.pnTaoSTD.TabIndex = 1503;
            this.pnTaoSTD.UseCustomBackColor = true;
            this.pnTaoSTD.UseSelectable = true;
            this.pnTaoSTD.Visible = false;
            this.btnCreateSTD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCreateSTD.AutoSize = true;
            this.btnCreateSTD.BackColor = System.Drawing.Color.White;
            this.btnCreateSTD.BorderColor = System.Drawing.Color.DarkGray;
            this.btnCreateSTD.BorderRadius = 5;
            this.btnCreateSTD.BorderSize = 1;
            this.btnCreateSTD.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnCreateSTD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCreateSTD.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCreateSTD.ForeColor = System.Drawing.Color.Gray;
            this.btnCreateSTD.IconChar = FontAwesome.Sharp.IconChar.CheckDouble;
            this.btnCreateSTD.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCreateSTD.IconSize = 22;
            this.btnCreateSTD.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCreateSTD.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnCreateSTD.Location = new System.Drawing.Point(278, 111);
            this.btnCreateSTD.Name = "btnCreateSTD";
            this.btnCreateSTD.Padding = new System.Windows.Forms.Padding(1);
            this.btnCreateSTD.Size = new System.Drawing.Size(180, 34);
            this.btnCreateSTD.TabIndex = 1505;
            this.btnCreateSTD.Text = "Thực hiện tạo số tự động";
            this.btnCreateSTD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCreateSTD.UseThemeColor = true;
            this.btnCreateSTD.UseVisualStyleBackColor = true;
            this.btnCreateSTD.Click += new System.EventHandler(this.btnCreateSTD_Click);
            this.txtTenSTD.aaForeColor = System.Drawing.Color.Gray;
            this.txtTenSTD.aaLabelWidth = 150;
            this.txtTenSTD.aaMultiline = false;
            this.txtTenSTD.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenSTD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtTenSTD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenSTD.BackColor = System.Drawing.Color.Transparent;
            this.txtTenSTD.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenSTD.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenSTD.Label = "Tên số tự động";
            this.txtTenSTD.Location = new System.Drawing.Point(5, 68);
            this.txtTenSTD.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtTenSTD.MaxLength = 0;
            this.txtTenSTD.Name = "txtTenSTD";
            this.txtTenSTD.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtTenSTD.PasswordChar = '\0';
            this.txtTenSTD.Size = new System.Drawing.Size(453, 26);
            this.txtTenSTD.TabIndex = 1504;
            this.txtMaSTD.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaSTD.aaLabelWidth = 150;
            this.txtMaSTD.aaMultiline = false;
            this.txtMaSTD.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaSTD.AllowEdit = true;
            this.txtMaSTD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtMaSTD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaSTD.BackColor = System.Drawing.Color.Transparent;
            this.txtMaSTD.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaSTD.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaSTD.Label = "Mã số tự động";
            this.txtMaSTD.Location = new System.Drawing.Point(5, 38);
            this.txtMaSTD.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMaSTD.MaxLength = 0;
            this.txtMaSTD.Name = "txtMaSTD";
            this.txtMaSTD.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMaSTD.PasswordChar = '\0';
            this.txtMaSTD.Size = new System.Drawing.Size(453, 26);
            this.txtMaSTD.TabIndex = 1503;
            this.cboTable.aaCodeWidth = 300;
            this.cboTable.aaLabel = "Đối tượng";
            this.cboTable.aaLabelWidth = 150;
            this.cboTable.aaParaNameFilter = null;
            this.cboTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTable.BackColor = System.Drawing.Color.White;
            this.cboTable.FetchOnCascade = true;
            this.cboTable.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTable.Label = "Đối tượng";
            this.cboTable.Location = new System.Drawing.Point(5, 5);
            this.cboTable.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTable.Name = "cboTable";
            this.cboTable.Size = new System.Drawing.Size(453, 25);
            this.cboTable.TabIndex = 1502;
            this.ClientSize = new System.Drawing.Size(1081, 476);
            this.Controls.Add(this.pnTaoSTD);
            this.Controls.Add(this.btnTaoSTD);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.g);
            this.Name = "fCounter";
            this.Text = "THIẾT LẬP BỘ ĐẾM TỰ TĂNG";
            this.Load += new System.EventHandler(this.FCounter_Load);
            this.Controls.SetChildIndex(this.flpButtons, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.txtTimKiem, 0);
            this.Controls.SetChildIndex(this.btnTaoSTD, 0);
            this.Controls.SetChildIndex(this.pnTaoSTD, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnTaoSTD.ResumeLayout(false);
            this.pnTaoSTD.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
