/*
 * Shows a dialog where users tick products from a queried list and hands the ticked rows back to
 * the caller. ShowChonMaHang builds the form, runs the price query through LoadInfo, and
 * subscribes the caller's action to ItemSelected before showing the form modally. LoadInfo adds a
 * boolean Chon column, and the grid, group filter, select-all box and row clicks all read or write
 * that column. The select button gathers the ticked rows, raises ItemSelected and closes the form.
 */
using EvteRo.Lookup.Handlers;
using TalriRo;
using PrineVo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    public class FormSearchMaHang : SydaraForm, IFormDanhMuc
    {

        /// <summary>
        /// Supplies the group list for cboNhom when set; when null, Form_Load gives the combo a
        /// lookup type instead.
        /// </summary>
        public Func<DataTable> OnLoadNhom;
       
        private FlatGrid g;
        private ToolTip ToolTip1;
        private SydaraSearch txtTimKiem;
        private Label label2;
        private SydaraComboBox cboNhom;
        /// <summary>
        /// Raised once by btnChonCT_Click with every row whose Chon is true, which may be an empty
        /// array.
        /// </summary>
        public event ItemSelectedEventHandler ItemSelected;
        private CheckBox chkCheckAll;
        /// <summary>
        /// Builds a DataView RowFilter expression and doubles single quotes so the value stays
        /// inside the literal: "A'B" gives NhomHang='A''B', and null gives NhomHang=''.
        /// </summary>
        public Func<string, string> FilterNhom = (nhom =>
            $"NhomHang='{nhom?.Replace("'", "''")}'"
        );
        private IContainer components = null;
        public PrineVo.Controls.FlatButton btnChonCT;

        public FormSearchMaHang()
        {
            InitializeComponent();
        }
        public static void ShowChonMaHangBan(Form form, Action<DataRow[]> action)
        {
            ShowChonMaHang(form, LoaiBangGia.Ban, action);
        }

        public static void ShowChonMaHangMua(Form form, Action<DataRow[]> action)
        {
            ShowChonMaHang(form, LoaiBangGia.Mua, action);
        }

        private static void ShowChonMaHang(Form form, LoaiBangGia type, Action<DataRow[]> action)
        {
            FormSearchMaHang frm = new FormSearchMaHang();
            frm.LoadInfo(
                LookupHangHoaSetup.SQL_HangHoaGia,
                LookupHangHoaSetup.ProductSearchParameters(form, type)
            );

            // The lambda checks action for null, so a null callback just discards the selection.
            frm.ItemSelected += rows => action?.Invoke(rows);
            frm.Owner = form;
            MainUI.ShowDialog(frm);
        }

        /// <summary>
        /// Rebuilds Chon as a bool column at ordinal 0 with every row false, replacing any Chon the
        /// query returned, so later Select("Chon=true") and ticking work on a known type.
        /// </summary>
        public void LoadInfo(string storeOrSql, params object[] parameters)
        {
            DataTable dt = Db.QueryReturnTable(storeOrSql, parameters);

            if (dt.Columns.Contains("Chon"))
            {
                dt.Columns.Remove("Chon");
            }
            DataUtil.AddColumn(dt, "Chon", typeof(bool)).SetOrdinal(0);
            foreach (DataRow row in dt.Rows)
            {
                row["Chon"] = false;
            }

            g.Redraw = false;
            g.DataSource = dt;

            // Hides every column first so only the ones ConfigureColumn shows, plus Chon, stay
            // visible.
            foreach (DataGridViewColumn col in g.Columns)
                col.Visible = false;

            ConfigureColumn("Code", "Mã hàng", 150);
            ConfigureColumn("Name", "Tên hàng", 400);
            ConfigureColumn("TenDVT", "ĐVT", 70);
            ConfigureColumn("GiaBanSi", "Giá", 80);

            // không cho edit ngoài Chon
            g.AllowEditing = true;
            // Grid editing is on but each column is made read-only, and then only Chon is
            // re-enabled below.
            foreach (DataGridViewColumn c in g.Columns)
                c.ReadOnly = true;

            g.Cols["Chon"].Visible = true;
            g.Column("Chon").Width(50).Caption("Chọn").AllowEdit(true);

            g.Redraw = true;
        }
        private void ConfigureColumn(string name, string caption, int width)
        {
            // A column the query did not return is skipped, so a different query still loads
            // without error.
            if (!g.Cols.Contains(name)) return;

            g.Cols[name].Visible = true;
            g.Column(name).Caption(caption).Width(width);
        }

        private void Form_Load(object sender, EventArgs e)
        {
            txtTimKiem.FlatGrid = g;
            if (OnLoadNhom != null)
            {
                cboNhom.DataSource = OnLoadNhom?.Invoke();
            }
            else
            {
                cboNhom.LookupKey = typeof(Lookup.Handlers.LookupNhomHang);
            }
        }

        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void cboNhom_Load(object sender, EventArgs e)
        {


        }

        private void cboNhom_aaItemChanged(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                // Filters the table's default view by group, so the grid shows only rows of the
                // chosen group.
                g.Table.DefaultView.RowFilter = FilterNhom?.Invoke(cboNhom.SelectedValue);
            }
            catch { }
            finally
            {
                g.Redraw = true;
            }
        }

        private void chkCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            g.Redraw = false;
            try
            {
                // Walks the rows the grid holds and skips any row that has no backing DataRow.
                for (int i = 0; i < g.Rows.Count; i++)
                {
                    var dr = g.GetDataRow(i);

                    if (dr != null)
                    {
                        dr["Chon"] = chkCheckAll.Checked;
                    }
                }
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void btnChonCT_Click(object sender, EventArgs e)
        {
            // DataTable.Select reads the whole table rather than the filtered view, so ticked rows
            // hidden by the group filter are still returned.
            var selectedDRs = g.Table.Select("Chon=true");
            ItemSelected?.Invoke(selectedDRs);
            Close();
        }

        private void g_MouseClick(object sender, MouseEventArgs e)
        {
            // When the current column is not Chon, a cell click flips that row's Chon value, so a
            // whole row can be ticked by clicking it.
            if (g.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.Cell && g.Col >= 0 && g.Column("Chon").IsVisible)
            {
                var index = g.Cols[g.Col].Name;

                if (!CoreCols.Is("Chon", index))
                {
                    bool bValue = CoreCols.GetBool("Chon", g);
                    CoreCols.SetValue("Chon", g, !bValue);
                }
            }
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var cellStyle5 = new DataGridViewCellStyle();
            var cellStyle6 = new DataGridViewCellStyle();
            var cellStyle7 = new DataGridViewCellStyle();
            var cellStyle8 = new DataGridViewCellStyle();
            g = new FlatGrid();
            ToolTip1 = new ToolTip(components);
            txtTimKiem = new SydaraSearch();
            label2 = new Label();
            cboNhom = new SydaraComboBox();
            chkCheckAll = new CheckBox();
            btnChonCT = new PrineVo.Controls.FlatButton();
            ((ISupportInitialize)g).BeginInit();
            SuspendLayout();
            
            g.aaColNotNull = "MaKho";
            g.AllowMerging = FlatMergeMode.None;
            g.AllowUserToOrderColumns = true;
            g.AllowUserToResizeRows = false;
            g.AlternateRowBackColor = Color.White;
            cellStyle5.BackColor = Color.White;
            cellStyle5.Font = new Font("Segoe UI", 11F);
            cellStyle5.ForeColor = Color.Black;
            cellStyle5.SelectionBackColor = Color.FromArgb(255, 231, 163);
            cellStyle5.SelectionForeColor = SystemColors.WindowText;
            g.AlternatingRowsDefaultCellStyle = cellStyle5;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.AutoGenerateColumns = false;
            g.BackgroundColor = Color.White;
            g.BorderStyle = BorderStyle.None;
            g.Col = -1;
            g.ColColor = null;
            g.ColID = "ID1";
            g.ColID2 = "ID2";
            g.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            cellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cellStyle6.BackColor = Color.FromArgb(240, 247, 255);
            cellStyle6.Font = new Font("Arial", 10F);
            cellStyle6.ForeColor = Color.FromArgb(30, 41, 59);
            cellStyle6.SelectionBackColor = Color.FromArgb(220, 234, 250);
            cellStyle6.SelectionForeColor = Color.FromArgb(15, 23, 42);
            cellStyle6.WrapMode = DataGridViewTriState.False;
            g.ColumnHeadersDefaultCellStyle = cellStyle6;
            g.ColumnHeadersHeight = 32;
            g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            g.CustomBadgeEvaluator = null;
            g.DeleteRowAction = null;
            g.EditorText = "";
            g.EnableHeadersVisualStyles = false;
            g.Font = new Font("Arial", 10F);
            g.Footer = null;
            g.GridColor = Color.FromArgb(173, 216, 230);
            g.GridViewName = null;
            g.HideGroupedColumns = true;
            g.Location = new Point(5, 75);
            g.Margin = new Padding(3, 2, 3, 2);
            g.Name = "g";
            g.QuickFilterRowVisible = false;
            g.Row = -1;
            g.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            cellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cellStyle7.BackColor = Color.FromArgb(240, 247, 255);
            cellStyle7.Font = new Font("Arial", 10F);
            cellStyle7.ForeColor = Color.FromArgb(100, 116, 139);
            g.RowHeadersDefaultCellStyle = cellStyle7;
            g.RowHeadersWidth = 36;
            g.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            g.RowNumberOffset = 0;
            cellStyle8.BackColor = Color.FromArgb(248, 251, 255);
            cellStyle8.Font = new Font("Segoe UI", 11F);
            cellStyle8.ForeColor = Color.Black;
            cellStyle8.SelectionBackColor = Color.FromArgb(255, 231, 163);
            cellStyle8.SelectionForeColor = SystemColors.WindowText;
            g.RowsDefaultCellStyle = cellStyle8;
            g.ShowCellErrors = false;
            g.ShowGroupSubtotalRow = false;
            g.ShowTreeLines = true;
            g.Size = new Size(990, 423);
            g.SubtotalPosition = FlatSubtotalPosition.AfterData;
            g.TabIndex = 43;
            g.ThemeColor = Color.FromArgb(14, 165, 233);
            g.TreeColumn = null;
            g.TreeIndent = 20;
            g.TreeLineColor = Color.FromArgb(203, 213, 225);
            g.MouseClick += g_MouseClick;
            
            txtTimKiem.AllowEdit = true;
            txtTimKiem.CustomButton.Image = null;
            txtTimKiem.CustomButton.Location = new Point(365, 1);
            txtTimKiem.CustomButton.Name = "";
            txtTimKiem.CustomButton.Size = new Size(21, 21);
            txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtTimKiem.CustomButton.TabIndex = 1;
            txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtTimKiem.CustomButton.UseSelectable = true;
            txtTimKiem.CustomButton.Visible = false;
            txtTimKiem.FlatGrid = g;
            txtTimKiem.Label = "Tìm kiếm";
            txtTimKiem.Lines = new string[0];
            txtTimKiem.Location = new Point(357, 51);
            txtTimKiem.MaxLength = 32767;
            txtTimKiem.Name = "txtTimKiem";
            txtTimKiem.OnRemoteSearch = null;
            txtTimKiem.PasswordChar = '\0';
            txtTimKiem.PromptText = "Tìm kiếm";
            txtTimKiem.ScrollBars = ScrollBars.None;
            txtTimKiem.SelectedText = "";
            txtTimKiem.SelectionLength = 0;
            txtTimKiem.SelectionStart = 0;
            txtTimKiem.ShortcutsEnabled = true;
            txtTimKiem.ShowButton = true;
            txtTimKiem.Size = new Size(387, 23);
            txtTimKiem.TabIndex = 101;
            txtTimKiem.Tag = "N";
            txtTimKiem.UseSelectable = true;
            txtTimKiem.WaterMark = "Tìm kiếm";
            txtTimKiem.WaterMarkColor = Color.FromArgb(109, 109, 109);
            txtTimKiem.WaterMarkFont = new Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            
            label2.AutoSize = true;
            label2.Location = new Point(305, 55);
            label2.Name = "label2";
            label2.Size = new Size(49, 13);
            label2.TabIndex = 100;
            label2.Text = "Tìm kiếm";
            label2.Click += label2_Click;
           
            cboNhom.aaCodeWidth = 160;
            cboNhom.aaLabel = "Nhóm hàng";
            cboNhom.aaParaNameFilter = null;
            cboNhom.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboNhom.BackColor = Color.White;
            cboNhom.FetchOnCascade = true;
            cboNhom.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboNhom.Label = "Nhóm hàng";
            cboNhom.Location = new Point(204, 9);
            cboNhom.Margin = new Padding(5, 5, 7, 5);
            cboNhom.Name = "cboNhom";
            cboNhom.Size = new Size(453, 24);
            cboNhom.TabIndex = 102;
            cboNhom.aaItemChanged += cboNhom_aaItemChanged;
            cboNhom.Load += cboNhom_Load;
            
            chkCheckAll.Location = new Point(56, 50);
            chkCheckAll.Name = "chkCheckAll";
            chkCheckAll.Size = new Size(75, 23);
            chkCheckAll.TabIndex = 103;
            chkCheckAll.Text = "Chọn tất cả";
            chkCheckAll.CheckedChanged += chkCheckAll_CheckedChanged;
            
            btnChonCT.BorderColor = Color.FromArgb(14, 165, 233);
            btnChonCT.BorderRadius = 5;
            btnChonCT.BorderSize = 1;
            btnChonCT.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            btnChonCT.DialogResult = DialogResult.Cancel;
            btnChonCT.FillStyle = PrineVo.Controls.FlatFillStyle.Hollow;
            btnChonCT.FlatAppearance.MouseDownBackColor = Color.FromArgb(239, 239, 239);
            btnChonCT.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 224, 224);
            btnChonCT.FlatStyle = FlatStyle.Flat;
            btnChonCT.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnChonCT.ForeColor = Color.FromArgb(14, 165, 233);
            btnChonCT.HoverBorderColor = Color.FromArgb(12, 148, 209);
            btnChonCT.IconChar = FontAwesome.Sharp.IconChar.None;
            btnChonCT.IconColor = Color.FromArgb(14, 165, 233);
            btnChonCT.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnChonCT.IconSize = 22;
            btnChonCT.ImageAlign = ContentAlignment.MiddleLeft;
            btnChonCT.Location = new Point(763, 9);
            btnChonCT.Name = "btnChonCT";
            btnChonCT.Size = new Size(145, 34);
            btnChonCT.TabIndex = 112;
            btnChonCT.Text = "Chọn nhập hàng";
            btnChonCT.TextAlign = ContentAlignment.MiddleRight;
            btnChonCT.UseThemeColor = true;
            btnChonCT.UseVisualStyleBackColor = false;
            btnChonCT.Click += btnChonCT_Click;
            
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(995, 506);
            Controls.Add(btnChonCT);
            Controls.Add(chkCheckAll);
            Controls.Add(cboNhom);
            Controls.Add(txtTimKiem);
            Controls.Add(label2);
            Controls.Add(g);
            Margin = new Padding(3, 2, 3, 2);
            MaximizeBox = false;
            Name = "FormSearchMaHang";
            Padding = new Padding(9, 50, 9, 8);
            ShowInTaskbar = false;
            Text = "Tìm Hàng Hóa";
            Load += Form_Load;
            Controls.SetChildIndex(flpButtons, 0);
            Controls.SetChildIndex(g, 0);
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(txtTimKiem, 0);
            Controls.SetChildIndex(cboNhom, 0);
            Controls.SetChildIndex(chkCheckAll, 0);
            Controls.SetChildIndex(btnChonCT, 0);
            ((ISupportInitialize)g).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
