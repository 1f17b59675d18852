/*
 * Loads glass panes for label printing, lets the user tick panes in a grid and prints labels for
 * the ticked ones. Loads run off the UI thread through NapAsync and land in the shared table
 * field, which GanBang binds to the grid and then filters with the search box. Ticks live in the
 * Chon column of that table, so counting, printing and the two select buttons all read or write
 * the DataTable rows rather than grid cells. After a print is recorded the data is reloaded so
 * print counts and the unprinted-only filter stay current.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Grid;
using PrineVo.Reports;
using static PrineVo.Views;
using FontAwesome.Sharp;
using MetroFramework.Components;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>In tem cho các tấm kính đã chọn.</summary>
    [MenuForm("S06F_InTemTamKinh")]
    public partial class S06F_InTemTamKinh : SydaraForm, IFormAddTap
    {
        private const string ColChon = "Chon";

        private static readonly Color MauXam = Color.FromArgb(100, 116, 139);
        /// <summary>
        /// Columns the search box matches against; ApDungTim drops any the loaded table lacks.
        /// </summary>
        private static readonly string[] CotTim = new string[] { "MaTam", "SoLenh", "SoHD", "TenKH", "MaHang", "TenHang", "KichThuoc" };

        private DataTable table;
        /// <summary>
        /// Load counter: each NapAsync takes a new number, and a result is kept only if no later
        /// load has started since.
        /// </summary>
        private int phienNap;

        public S06F_InTemTamKinh()
        {
            InitializeComponent();
            btnF4Visible = false;
            btnF4Enabled = false;
            if (DesignMode)
                return;

            // Needed so F9 reaches SydaraForm_KeyDown even while the grid has focus.
            KeyPreview = true;
            g.AllowAddNew = false;
            g.AllowDelete = false;
            g.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // Adds the tick column named by ColChon; every selection read and write below goes
            // through that column of the table.
            g.WithCheckColumn(ColChon);
            g.CheckedChanged += (s, e) => CapNhatDem();
            g.CellFormatting += g_CellFormatting;

            txtSearch.TextChangedEvent += (s, e) => ApDungTim();

            // The first load waits until the form is shown.
            Shown += async (s, e) => await NapAsync();
        }

        private async Task NapAsync()
        {
            int phien = ++phienNap;
            // The checkbox is read here on the UI thread, before the work moves to a pool thread.
            bool chuaIn = chkChuaIn.Checked;
            btnLayDuLieu.Enabled = false;
            try
            {
                DataTable dt = await Task.Run(() => LenhSXKinhRepository.TamDeInTem(chuaIn));
                // Drops the result if the form closed or a newer load began while this one ran, so
                // an older slow query cannot overwrite newer data.
                if (IsDisposed || phien != phienNap) return;
                table = dt;
                GanBang();
            }
            catch (Exception ex)
            {
                log.Error("Nap tam in tem: {0}", ex.Message);
                Msg.Warning("Không lấy được dữ liệu: " + ex.Message);
            }
            finally
            {
                if (!IsDisposed) btnLayDuLieu.Enabled = true;
            }
        }

        private void GanBang()
        {
            g.Redraw = false;
            try
            {
                // Setting null first forces the grid to rebind even when the same table object is
                // assigned again.
                g.DataSource = null;
                g.DataSource = table;
                g.SetFormatGrid();
                g.Column("ID").Visible(false);

                DataGridViewContentAlignment tr = DataGridViewContentAlignment.MiddleLeft;
                DataGridViewContentAlignment ph = DataGridViewContentAlignment.MiddleRight;
                DataGridViewContentAlignment gi = DataGridViewContentAlignment.MiddleCenter;

                // One row per column: name, caption, width, format string or null, alignment; the
                // array order becomes the display order through Move.
                object[][] cot = new object[][]
                {
                    //             cột            nhãn              rộng  định dạng  căn
                    new object[] { ColChon,       "",               40,  null,      gi },
                    new object[] { "MaTam",       "Mã tấm",        115,  null,      tr },
                    new object[] { "SoLenh",      "Lệnh",          115,  null,      tr },
                    new object[] { "SoHD",        "Hóa đơn",       125,  null,      tr },
                    new object[] { "TenKH",       "Khách hàng",    190,  null,      tr },
                    new object[] { "NgayGiao",    "Ngày giao",      95,  "dd/MM/yyyy", gi },
                    new object[] { "UuTien",      "Ưu tiên",        65,  null,      gi },
                    new object[] { "DongSTT",     "Dòng",           55,  null,      gi },
                    new object[] { "MaHang",      "Mã kính",        90,  null,      tr },
                    new object[] { "TenHang",     "Tên kính",      180,  null,      tr },
                    new object[] { "KichThuoc",   "Kích thước",    120,  null,      tr },
                    new object[] { "M2",          "m²",             75,  "#,##0.###", ph },
                    new object[] { "TinhTrang",   "Trạng thái",    110,  null,      tr },
                    new object[] { "SoLanInTem",  "Đã in",          65,  "#,##0;-#,##0;''", gi },
                    new object[] { "NgayInTem",   "In lần cuối",   120,  "dd/MM/yyyy HH:mm", gi },
                };
                int stt = 0;
                foreach (object[] c in cot)
                {
                    string name = (string)c[0];
                    FlatColumnChain ch = g.Column(name).Caption((string)c[1]).Width((int)c[2])
                                          .AllowEdit(name == ColChon).Move(stt++);
                    if (c[3] != null) ch.Format((string)c[3]);

                    // The column is checked for existence before alignment is set, so a query
                    // without one of these fields does not fail here.
                    if (g.Columns.Contains(name))
                    {
                        g.Columns[name].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)c[4];
                        g.Columns[name].HeaderCell.Style.Alignment = (DataGridViewContentAlignment)c[4];
                    }
                }
            }
            finally
            {
                g.Redraw = true;
            }
            // A fresh binding shows all rows, so the current search text is reapplied.
            ApDungTim();
        }

        private void ApDungTim()
        {
            if (table == null) return;
            g.ApplySearch((txtSearch.Text ?? "").Trim(), CotTim.Where(c => table.Columns.Contains(c)).ToList());
            CapNhatDem();
        }

        private List<DataRow> DaChon()
        {
            if (table == null) return new List<DataRow>();
            // Reads the whole table, so ticked rows hidden by the search filter still count as
            // selected.
            return table.Rows.Cast<DataRow>().Where(r => CoreCols.GetBool(ColChon, r, false)).ToList();
        }

        private void CapNhatDem()
        {
            if (table == null) { lblDem.Text = ""; return; }
            List<DataRow> chon = DaChon();
            int tong = table.Rows.Count;
            // For example, three ticked panes with SoLenh A, A and B give 3 panes of 2 orders.
            int soLenh = chon.Select(r => CoreCols.GetString("SoLenh", r)).Distinct().Count();
            lblDem.Text = $"{tong} tấm · đã chọn {chon.Count} tấm của {soLenh} lệnh";
        }

        // Tấm đã in tem rồi → chữ xám để thấy ngay "tấm nào in lại"
        private void g_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Row index -1 is the header row and has no data row.
            if (e.RowIndex < 0) return;
            DataRow r = g.GetDataRow(e.RowIndex);
            if (r != null && CoreCols.GetInt("SoLanInTem", r, 0) > 0)
                e.CellStyle.ForeColor = MauXam;
        }

        private void btnLayDuLieu_Click(object sender, EventArgs e) => _ = NapAsync();

        private void chkChuaIn_CheckedChanged(object sender, EventArgs e) => _ = NapAsync();

        private void btnChonHet_Click(object sender, EventArgs e)
        {
            if (table == null) return;
            // Walks only the rows the grid currently shows, so a search filter limits which panes
            // get ticked.
            for (int i = 0; i < g.RowCount; i++)
            {
                DataRow r = g.GetDataRow(i);
                if (r != null) r[ColChon] = true;
            }
            g.Invalidate();
            CapNhatDem();
        }

        private void btnBoChon_Click(object sender, EventArgs e)
        {
            if (table == null) return;
            // Clears ticks on every table row, including ones hidden by the filter.
            foreach (DataRow r in table.Rows) r[ColChon] = false;
            g.Invalidate();
            CapNhatDem();
        }

        private void btnInTem_Click(object sender, EventArgs e)
        {
            // Commits a pending checkbox edit so the last tick is included.
            g.FinishEditing();
            List<DataRow> chon = DaChon();
            if (chon.Count == 0)
            {
                Msg.Warning("Chưa tick tấm nào.");
                return;
            }
            List<long> ids = chon.Select(r => CoreCols.GetLong("ID", r)).ToList();
            // Counts panes already printed so the confirmation can warn about reprints.
            int daIn = chon.Count(r => CoreCols.GetInt("SoLanInTem", r, 0) > 0);

            DialogResult tl = Msg.Question(
                "In tem cho " + ids.Count + " tấm?" +
                (daIn > 0 ? Environment.NewLine + daIn + " tấm đã in tem trước đó." : ""));
            if (tl != DialogResult.Yes) return;

            try
            {
                // The report is shown before the print is recorded, so if it throws, no print
                // count is written.
                frmReport.ShowReport(this, LenhSXKinhRepository.DuLieuTem(ids), "S06F_LenhSXKinh_Tem");

                // Recording runs in one transaction over all selected IDs.
                Db.ExecTran(db => LenhSXKinhRepository.GhiNhanInTem(db, ids));

                // Reloading refreshes SoLanInTem and, with the unprinted-only filter on, removes
                // the panes just printed.
                _ = NapAsync();
            }
            catch (Exception ex)
            {
                log.Error("In tem tam kinh: {0}", ex.Message);
                Msg.Warning("Không in được tem: " + ex.Message);
            }
        }

        protected override void SydaraForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F9)
            {
                e.Handled = true;
                // F9 takes the same path as the print button, including the confirmation; other
                // keys go to the base handler.
                btnInTem_Click(sender, e);
                return;
            }
            base.SydaraForm_KeyDown(sender, e);
        }
    }
}
