/*
 * Lists glass sheets at one production stage and lets the user mark them done or undo that mark,
 * either by ticking grid rows or by scanning a sheet code. NapAsync loads the stage's sheets in
 * the background into toanBo. GanBang copies the rows that pass the ready filter into table and
 * binds it to the grid, then ApDungTim applies the text search and CapNhatDem refreshes the
 * counter. XacNhanDaChon and txtQuet_KeyDown send sheet IDs through ThucHien. BoKhoiLuoi then
 * drops the changed rows from both tables, and phienNap makes sure only the newest load is ever
 * shown.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls.Grid;
using static PrineVo.Views;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat.Kinh
{
    [MenuForm("S06F_XacNhanCongDoanKinh")]
    public partial class S06F_XacNhanCongDoanKinh : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// MauXam greys out rows that are not ready (see g_CellFormatting). The other three colour
        /// the scan result label: green for done, orange for unchanged, red for errors or unknown
        /// codes.
        /// </summary>
        private static readonly Color MauXam = Color.FromArgb(100, 116, 139);
        private static readonly Color MauXanh = Color.FromArgb(22, 101, 52);
        private static readonly Color MauCam = Color.FromArgb(180, 83, 9);
        private static readonly Color MauDo = Color.FromArgb(180, 35, 24);

        /// <summary>
        /// Columns the search box matches against; ApDungTim passes only those that exist in the
        /// loaded table.
        /// </summary>
        private static readonly string[] CotTim = {
            "MaTam", "SoLenh", "SoHD", "TenKH", "MaHang", "TenHang", "KichThuoc"
        };

        /// <summary>
        /// Codes stored in cboCheDo. CheDoDaXong compares against CheDoXong ignoring case, so any
        /// other value counts as the waiting mode.
        /// </summary>
        private const string CheDoCho = "CHO";
        private const string CheDoXong = "XONG";
        /// <summary>
        /// Name of the tick column that WithCheckColumn adds; ticks are read back from the data
        /// rows under this name.
        /// </summary>
        private const string ColChon = "Chon";

        /// <summary>
        /// toanBo holds the last unfiltered load, and table holds the filtered copy bound to the
        /// grid. BoKhoiLuoi edits both, so rebuilding the filter does not bring processed sheets
        /// back.
        /// </summary>
        private DataTable toanBo;
        private DataTable table;
        /// <summary>
        /// Bumped by each NapAsync call, and a load whose number is no longer current is dropped.
        /// Example: load 1 starts, the user changes stage and starts load 2; load 1 finishes last
        /// with 1 != 2, so its result is ignored.
        /// </summary>
        private int phienNap;

        public S06F_XacNhanCongDoanKinh()
        {
            InitializeComponent();

            this.btnF4Visible = false;
            this.btnF4Enabled = false;

            // The data wiring below is skipped in the designer, which has no database.
            if (DesignMode)
                return;

            // Lets the form see F9 even while the grid or a text box has focus.
            this.KeyPreview = true;

            g.AllowAddNew = false;
            g.AllowDelete = false;
            g.SelectionMode = DataGridViewSelectionMode.CellSelect;
            g.WithCheckColumn(ColChon);

            g.CheckedChanged += (s, e) => CapNhatDem();
            g.CellFormatting += g_CellFormatting;

            DataTable congDoan = MaTen();
            foreach (CongDoanKinh cd in CongDoanKinh.TatCa)
                congDoan.Rows.Add(new object[] { cd.Ma, cd.Ten });

            cboCongDoan.DataSource = congDoan;
            // The defaults are set before the ValueChanged handlers are attached below, so they
            // start no load; the first load runs on Shown.
            cboCongDoan.SelectedValue = CongDoanKinh.Cat.Ma;

            DataTable cheDo = MaTen();
            cheDo.Rows.Add(new object[] { CheDoCho, "Đang chờ (để xác nhận xong)" });
            cheDo.Rows.Add(new object[] { CheDoXong, "Đã xong (để bỏ xác nhận)" });
            cboCheDo.DataSource = cheDo;
            cboCheDo.SelectedValue = CheDoCho;

            // The task is discarded on purpose because NapAsync catches and reports its own
            // errors.
            cboCongDoan.ValueChanged += (s, e) => { Task _ = NapAsync(); };
            cboCheDo.ValueChanged += (s, e) => { Task _ = NapAsync(); };

            txtSearch.TextChangedEvent += (s, e) => ApDungTim();
            txtQuet.KeyDown += txtQuet_KeyDown;

            this.Shown += async (s, e) => await NapAsync();
        }

        /// <summary>
        /// Preselects a stage by code, and an unknown code leaves Cat selected. If this raises
        /// ValueChanged, the extra load is superseded through phienNap.
        /// </summary>
        public S06F_XacNhanCongDoanKinh(string maCD) : this()
        {
            CongDoanKinh cd = CongDoanKinh.TheoMa(maCD);
            if (cd != null)
                cboCongDoan.SelectedValue = cd.Ma;
        }

        /// <summary>
        /// Empty Code/Name table used as a combo data source.
        /// </summary>
        private static DataTable MaTen()
        {
            DataTable d = new DataTable();
            d.Columns.Add("Code", typeof(string));
            d.Columns.Add("Name", typeof(string));
            return d;
        }

        /// <summary>
        /// Resolves the selected code with TheoMa and falls back to Cat when no stage matches.
        /// </summary>
        private CongDoanKinh CongDoan => CongDoanKinh.TheoMa(cboCongDoan.SelectedValue ?? Convert.ToString(cboCongDoan.SelectedValue)) ?? CongDoanKinh.Cat;

        private bool CheDoDaXong => string.Equals(Convert.ToString(cboCheDo.SelectedValue), CheDoXong, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Stage and mode are read on the UI thread before Task.Run, so the query uses the values
        /// as they were when the load began. The refresh button stays disabled until the load ends,
        /// whether it succeeds or fails.
        /// </summary>
        private async Task NapAsync()
        {
            int phien = ++phienNap;
            CongDoanKinh cd = CongDoan;
            bool daXong = CheDoDaXong;
            btnLayDuLieu.Enabled = false;

            try
            {
                DataTable dt = await Task.Run(() => LenhSXKinhRepository.TamTheoCongDoan(cd, daXong));

                // While awaiting, the form may have closed or a newer load may have started;
                // either way this result is dropped.
                if (this.IsDisposed || phien != phienNap)
                    return;

                toanBo = dt;
                GanBang();

                // Only the action that fits the mode is enabled: confirm while waiting, undo while
                // showing finished sheets.
                btnXong.Enabled = !daXong;
                btnBoXacNhan.Enabled = daXong;
                chkChiSanSang.Label = daXong ? "Chỉ tấm bỏ được" : "Chỉ tấm sẵn sàng";
            }
            catch (Exception ex)
            {
                log.Error("Nap tam xac nhan cong doan: {0}", ex.Message);
                Msg.Warning("Không lấy được dữ liệu: " + ex.Message);
            }
            finally
            {
                if (!this.IsDisposed)
                    btnLayDuLieu.Enabled = true;
            }
        }

        /// <summary>
        /// Clone copies only the schema, and ImportRow then copies each row that passes the ready
        /// filter. With the checkbox off, every row is copied.
        /// </summary>
        private void GanBang()
        {
            if (toanBo == null)
                return;

            table = toanBo.Clone();
            foreach (DataRow r in toanBo.Rows)
            {
                if (chkChiSanSang.Checked && !CoreCols.GetBool("SanSang", r, false))
                    continue;
                table.ImportRow(r);
            }

            // Redraw stays off while the source and columns are rebuilt, and the finally block
            // restores it even if setup throws.
            g.Redraw = false;
            try
            {
                g.DataSource = null;
                g.DataSource = table;
                g.SetFormatGrid("", 0);

                // ID and status columns stay in the data but are hidden.
                foreach (string nen in new[] { "ID", "LenhID", "TT_Cat", "TT_Mai", "TT_Khoan", "TT_Toi", "TT_DongKien", "SanSang" })
                    g.Column(nen).Visible(false);

                var left = DataGridViewContentAlignment.MiddleLeft;
                var right = DataGridViewContentAlignment.MiddleRight;
                var center = DataGridViewContentAlignment.MiddleCenter;

                // Each entry is field, caption, width, format or null, and alignment. Array order
                // becomes display order through Move(viTri++).
                object[][] cot =
                {
                    new object[] { ColChon, "", 40, null, center },
                    new object[] { "MaTam", "Mã tấm", 115, null, left },
                    new object[] { "SoLenh", "Lệnh", 115, null, left },
                    new object[] { "SoHD", "Hóa đơn", 125, null, left },
                    new object[] { "TenKH", "Khách hàng", 190, null, left },
                    new object[] { "NgayGiao", "Ngày giao", 95, "dd/MM/yyyy", center },
                    new object[] { "UuTien", "Ưu tiên", 65, null, center },
                    new object[] { "DongSTT", "Dòng", 55, null, center },
                    new object[] { "MaHang", "Mã kính", 90, null, left },
                    new object[] { "TenHang", "Tên kính", 190, null, left },
                    new object[] { "KichThuoc", "Kích thước", 125, null, left },
                    new object[] { "M2", "m²", 75, "#,##0.###", right },
                    new object[] { "LyDo", "Chưa làm được vì", 170, null, left },
                };

                int viTri = 0;
                foreach (object[] cd in cot)
                {
                    string field = (string)cd[0];
                    FlatColumnChain c = g.Column(field)
                        .Caption((string)cd[1])
                        .Width((int)cd[2])
                        .AllowEdit(field == ColChon)
                        .Move(viTri++);
                    if (cd[3] != null)
                        c.Format((string)cd[3]);

                    // Alignment is set only on columns the grid actually has.
                    if (((DataGridView)g).Columns.Contains(field))
                    {
                        ((DataGridView)g).Columns[field].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)cd[4];
                        ((DataGridView)g).Columns[field].HeaderCell.Style.Alignment = (DataGridViewContentAlignment)cd[4];
                    }
                }
            }
            finally
            {
                g.Redraw = true;
            }

            // The search is applied again because the grid was rebound to a new source.
            ApDungTim();
        }

        /// <summary>
        /// Uses the trimmed search text, or an empty string when the text is null.
        /// </summary>
        private void ApDungTim()
        {
            if (table == null)
                return;

            g.ApplySearch((txtSearch.Text ?? "").Trim(), CotTim.Where(c => table.Columns.Contains(c)).ToList());
            CapNhatDem();
        }

        /// <summary>
        /// Both counts come from table's rows rather than the grid's visible rows. Example: ticked
        /// sheets of 1.2, 0.5 and 2 m² show "đã chọn 3 tấm · 3.7 m²".
        /// </summary>
        private void CapNhatDem()
        {
            if (table == null)
            {
                lblDem.Text = "";
                return;
            }

            List<DataRow> tick = table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && CoreCols.GetBool(ColChon, r, false)).ToList();
            lblDem.Text = table.Rows.Count + " tấm (" + CongDoan.Ten.ToLowerInvariant() + ")"
                + " · đã chọn " + tick.Count
                + " tấm · " + tick.Sum(r => CoreCols.GetDouble("M2", r)).ToString("#,##0.###") + " m²";
        }

        /// <summary>
        /// Negative indexes are header cells. Grey text marks sheets that are not ready, which only
        /// appear when the ready filter is off.
        /// </summary>
        private void g_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            DataRow r = g.GetDataRow(e.RowIndex);
            if (r != null && r.Table.Columns.Contains("SanSang") && !CoreCols.GetBool("SanSang", r, false))
                e.CellStyle.ForeColor = MauXam;
        }

        private void btnLayDuLieu_Click(object sender, EventArgs e)
        {
            Task _ = NapAsync();
        }

        private void chkChiSanSang_CheckedChanged(object sender, EventArgs e)
        {
            GanBang();
        }

        /// <summary>
        /// Walks the grid's rows instead of table, so it follows what the grid currently holds. It
        /// ticks only ready sheets, even when unready ones are shown.
        /// </summary>
        private void btnChonHet_Click(object sender, EventArgs e)
        {
            if (table == null)
                return;

            for (int i = 0; i < ((DataGridView)g).RowCount; i++)
            {
                DataRow r = g.GetDataRow(i);
                if (r != null && CoreCols.GetBool("SanSang", r, false))
                    r[ColChon] = true;
            }
            ((DataGridView)g).Invalidate();
            CapNhatDem();
        }

        /// <summary>
        /// Clears the tick on every row in table, including rows the grid does not show.
        /// </summary>
        private void btnBoChon_Click(object sender, EventArgs e)
        {
            if (table == null)
                return;

            foreach (DataRow r in table.Rows)
                r[ColChon] = false;

            ((DataGridView)g).Invalidate();
            CapNhatDem();
        }

        private void btnXong_Click(object sender, EventArgs e)
        {
            XacNhanDaChon(true);
        }

        private void btnBoXacNhan_Click(object sender, EventArgs e)
        {
            XacNhanDaChon(false);
        }

        /// <summary>
        /// Acts only when the action matches the mode: confirm while waiting, undo while showing
        /// finished sheets. FinishEditing commits a pending checkbox edit first so the last click
        /// is counted. Only an undo asks the user to confirm.
        /// </summary>
        private void XacNhanDaChon(bool xong)
        {
            if (table == null || xong == CheDoDaXong)
                return;

            g.FinishEditing(true);

            List<long> ids = table.Rows.Cast<DataRow>().Where(r => CoreCols.GetBool(ColChon, r, false)).Select(r => CoreCols.GetLong("ID", r)).ToList();
            if (ids.Count == 0)
            {
                Msg.Warning("Chưa tick tấm nào.");
                return;
            }

            CongDoanKinh cd = CongDoan;
            if (!xong && Msg.Question("Bỏ xác nhận " + cd.Ten.ToLowerInvariant() + " cho " + ids.Count + " tấm?", "") != DialogResult.Yes)
                return;

            LenhSXKinhRepository.KetQuaXacNhan kq = ThucHien(ids, cd, xong);
            if (kq == null)
                return;

            BoKhoiLuoi(ids, kq);

            // The skipped list is capped at 15 lines. Example: 20 skipped sheets give 15 lines
            // plus "... và 5 tấm khác". A run with nothing skipped is only logged.
            string tb = (xong ? "Đã xác nhận " : "Đã bỏ xác nhận ") + cd.Ten.ToLowerInvariant() + " cho " + kq.SoTamDoi + " tấm.";
            if (kq.BoQua.Count > 0)
            {
                List<string> menh = kq.BoQua.Take(15).ToList();
                if (kq.BoQua.Count > menh.Count)
                    menh.Add("... và " + (kq.BoQua.Count - menh.Count) + " tấm khác");
                Msg.Warning(tb + " Bỏ qua:" + Environment.NewLine + string.Join(Environment.NewLine, menh));
            }
            else
            {
                log.Info(tb);
            }
        }

        /// <summary>
        /// The repository call runs inside Db.ExecTran with the current user. On any exception it
        /// logs, warns, and returns null so callers stop.
        /// </summary>
        private LenhSXKinhRepository.KetQuaXacNhan ThucHien(List<long> ids, CongDoanKinh cd, bool xong)
        {
            try
            {
                LenhSXKinhRepository.KetQuaXacNhan kq = null;
                Db.ExecTran(db => { kq = LenhSXKinhRepository.XacNhanCongDoanTheoTam(db, ids, cd, xong, CurrentUser.User); });
                return kq;
            }
            catch (Exception ex)
            {
                log.Error("Xac nhan cong doan {0}: {1}", cd.Ma, ex.Message);
                Msg.Warning("Không xác nhận được công đoạn: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Text before the first colon of each skip entry is matched against MaTam, ignoring case.
        /// Example: with ids {5,7} and skip entry "T1: ..." where row 7 is T1, only row 5 is
        /// removed. ToList takes a snapshot first so rows can be removed while iterating.
        /// </summary>
        private void BoKhoiLuoi(List<long> ids, LenhSXKinhRepository.KetQuaXacNhan kq)
        {
            HashSet<string> boQua = new HashSet<string>(kq.BoQua.Select(x => x.Split(':')[0].Trim()), StringComparer.OrdinalIgnoreCase);
            HashSet<long> doi = new HashSet<long>(ids);

            foreach (DataTable t in new[] { toanBo, table })
            {
                if (t == null)
                    continue;
                foreach (DataRow r in t.Rows.Cast<DataRow>().Where(r => doi.Contains(CoreCols.GetLong("ID", r)) && !boQua.Contains(CoreCols.GetString("MaTam", r))).ToList())
                    t.Rows.Remove(r);
            }
            CapNhatDem();
        }

        /// <summary>
        /// Only Enter is handled, and it is suppressed so the box gets no keystroke. The box is
        /// cleared at once so the next scan starts empty.
        /// </summary>
        private void txtQuet_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            e.Handled = true;
            e.SuppressKeyPress = true;

            string ma = (txtQuet.Text ?? "").Trim();
            txtQuet.Text = "";
            if (ma.Length == 0)
                return;

            CongDoanKinh cd = CongDoan;
            long id;
            try { id = LenhSXKinhRepository.TimTam(ma); }
            catch (Exception ex) { BaoQuet(ma + ": lỗi " + ex.Message, MauDo); return; }

            // An ID of zero or less means no sheet has this code.
            if (id <= 0)
            {
                BaoQuet(ma + ": không có tấm này", MauDo);
                return;
            }

            // A scan always confirms, whatever the mode. Rows are removed only in waiting mode,
            // because the finished view should keep showing the sheet.
            LenhSXKinhRepository.KetQuaXacNhan kq = ThucHien(new List<long> { id }, cd, true);
            if (kq == null)
                return;

            if (kq.SoTamDoi > 0)
            {
                BaoQuet(ma + ": đã xong " + cd.Ten.ToLowerInvariant(), MauXanh);
                if (!CheDoDaXong)
                    BoKhoiLuoi(new List<long> { id }, kq);
            }
            else
            {
                // Shows the first skip reason if there is one, and plays a sound so the operator
                // notices without looking at the screen.
                BaoQuet(kq.BoQua.Count > 0 ? kq.BoQua[0] : ma + ": không đổi", MauCam);
                SystemSounds.Exclamation.Play();
            }

            txtQuet.Focus();
        }

        /// <summary>
        /// The time prefix lets two identical scan messages be told apart.
        /// </summary>
        private void BaoQuet(string noiDung, Color mau)
        {
            lblKetQuaQuet.Text = DateTime.Now.ToString("HH:mm:ss") + "  " + noiDung;
            lblKetQuaQuet.ForeColor = mau;
        }

        /// <summary>
        /// F9 runs the action that fits the current mode; every other key goes to the base handler.
        /// </summary>
        protected override void SydaraForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F9)
            {
                e.Handled = true;
                XacNhanDaChon(!CheDoDaXong);
                return;
            }
            base.SydaraForm_KeyDown(sender, e);
        }
    }
}
