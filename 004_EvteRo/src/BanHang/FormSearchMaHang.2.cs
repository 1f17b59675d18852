/*
 * A modal product picker that loads a priced product query into a grid and hands the caller the
 * rows the user ticks. A static entry point builds the form, loads the query, routes ItemSelected
 * to the caller's action and shows the form as a dialog with the calling form as owner. LoadInfo
 * rebuilds a leading boolean Chon column and shows only a few known columns, with Chon as the only
 * editable one. The group combo filters the table's default view. The check-all box and cell
 * clicks set ticks, and the select button sends every ticked table row to ItemSelected before
 * closing.
 */
using EvteRo.Lookup.Handlers;
using System;
using System.Collections.Generic;
using System.Linq;
using PrineVo;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System.Windows.Forms;
using System.Data;

namespace EvteRo.BanHang
{
    public partial class FormSearchMaHang : SydaraForm, IFormDanhMuc
    {
        public event ItemSelectedEventHandler ItemSelected = null;
        /// <summary>
        /// When set before Load, supplies the group combo's data; when null, the combo uses the
        /// LookupNhomHang lookup instead.
        /// </summary>
        public Func<DataTable> OnLoadNhom;
        /// <summary>
        /// Quotes are doubled so that a group named O'Neil gives NhomHang='O''Neil'. A null group
        /// gives NhomHang=''.
        /// </summary>
        public Func<string, string> FilterNhom = nhom => "NhomHang='" + nhom?.Replace("'", "''") + "'";

        public FormSearchMaHang()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chọn hàng hóa ban
        /// </summary>
        public static void ShowChonMaHangBan(Form form, Action<DataRow[]> action)
        {
            ShowChonMaHang(form, LoaiBangGia.BanLe, action);
        }

        /// <summary>
        /// Chọn hàng hóa mua
        /// </summary>
        public static void ShowChonMaHangMua(Form form, Action<DataRow[]> action)
        {
            ShowChonMaHang(form, LoaiBangGia.NhapHangDat, action);
        }

        static void ShowChonMaHang(Form form, LoaiBangGia type, Action<DataRow[]> action)
        {
            var f = new FormSearchMaHang();
            f.LoadInfo(LookupHangHoaSetup.SQL_HangHoaGia, LookupHangHoaSetup.ProductSearchParameters(form, type));
            // Wrapping the action lets a caller pass null without ItemSelected throwing.
            f.ItemSelected += rows => action?.Invoke(rows);
            f.Owner = form;
            TalriRo.MainUI.ShowDialog(f);
        }

        public void LoadInfo(string storeOrSql, params object[] parameters)
        {
            var tbl = Db.QueryReturnTable(storeOrSql, parameters);
            g.Redraw = false;
            g.DataSource = tbl;
            // Any Chon column returned by the query is dropped and replaced by a fresh bool column
            // at ordinal 0, so every row starts unticked.
            if (tbl.Columns.Contains("Chon"))
            {
                tbl.Columns.Remove("Chon");
            }
            tbl.AddColumn("Chon", typeof(bool)).SetOrdinal(0);
            foreach (Column c in g.Cols)
            {
                c.Visible = false;
            }
            ConfigureColumn("Code", "Mã hàng", 150);
            ConfigureColumn("Name", "Tên hàng", 400);
            ConfigureColumn("TenDVT", "ĐVT", 70);
            ConfigureColumn("GiaBanSi", "Giá", 80);
            // Editing is enabled on the grid but then locked on every column, so Chon, unlocked
            // below, is the only editable column.
            g.AllowEditing = true;
            foreach (Column c in g.Cols)
            {
                c.AllowEditing = false;
            }
            g.Cols["Chon"].Visible = true;
            g.Column("Chon").Width(50).Caption("Chọn").AllowEdit(true);
            g.Redraw = true;
        }

        private void ConfigureColumn(string name, string caption, int width)
        {
            // Columns missing from the query result are skipped, so a query without, for example,
            // GiaBanSi still loads.
            if (!g.Cols.Contains(name)) return;
            g.Cols[name].Visible = true;
            g.Column(name).Caption(caption).Width(width);
        }

        private void Form_Load(object sender, EventArgs e)
        {
            txtTimKiem.g = this.g;
            if (OnLoadNhom != null)
            {
                cboNhom.DataSource = OnLoadNhom?.Invoke();
            }
            else
            {
                cboNhom.LookupKey = typeof(LookupNhomHang);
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
                // Redraw is restored in finally even when building or applying the filter throws.
                g.Redraw = false;
                g.Table.DefaultView.RowFilter = FilterNhom?.Invoke(cboNhom.SelectedValue);
            }
            catch
            {
            }
            finally {
                g.Redraw = true;
            }
        }

        private void chkCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            g.Redraw = false;
            try
            {
                // Ticks the data rows the grid shows; rows hidden by the group filter are not grid
                // rows and keep their tick.
                for (int i = g.Rows.Fixed; i < g.Rows.Count; i++) {
                    g.Rows[i]["Chon"] = chkCheckAll.Checked;
                }
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void btnChonCT_Click(object sender, EventArgs e)
        {
            // Select runs on the table, not the filtered view, so ticked rows hidden by the group
            // filter are returned too.
            var rows = g.Table.Select("Chon=true");
            ItemSelected?.Invoke(rows);
            this.Close();
        }

        private void g_MouseClick(object sender, MouseEventArgs e)
        {
            // Only clicks on a cell count, and only while Chon is shown.
            if (g.HitTest(e.X, e.Y).Type == HitTestTypeEnum.Cell && g.Column("Chon").IsVisible)
            {
                // A click in the Chon column itself toggles nothing here; a click on any other
                // cell flips that row's Chon value.
                if (TalriRo.CoreCols.Is("Chon", g.Cols[g.Col].Name)) 
                { 
                    return; 
                }
                TalriRo.CoreCols.SetValue("Chon", g, !TalriRo.CoreCols.GetBool("Chon", g));
            }            
        }
    }
}
