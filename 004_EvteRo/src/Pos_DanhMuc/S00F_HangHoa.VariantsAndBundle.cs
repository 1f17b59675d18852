/*
 * Handles two editing tasks on the item form: generating variant rows in grid g from the chosen
 * color and size chips, and building a bundle of child items in dtMaBo, shown as one
 * HangHoaMaConRow card per child. Variant generation takes the full combination table from
 * HangHoaRepository.TaoMauSize, filters it by the chips, skips color|size pairs already present,
 * and copies only the columns both tables share. Child search is debounced by a timer and runs on
 * a background task, and the counter phienTimMaCon lets late results be dropped. ThemMaCon,
 * BoMaCon and DungDongMaCon keep dtMaBo rows, maConRows and the flpMaCon cards in step, and each
 * of them ends by refreshing the totals through CapNhatTongMaCon. chkMaBo and tglMaBoTab mirror
 * each other through the dongBoMaBo guard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using static PrineVo.SydaraFormEdit;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_HangHoa : SydaraFormEdit, IFormAddTap
    {
        // ===== Mẫu màu size =====

        #region Event

        private void btnMauSize_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtMaHang.Text))
            {
                Msg.Warning("Bạn chưa nhập mã hàng hóa");
                return;
            }
            if (!Entity.IsEditMode)
                return;

            // A setting that is off ignores its chip set completely, so with colors off every
            // color in the generated table passes the filter.
            bool coMau = PosThietLap.IsQLColorItem;
            bool coSize = PosThietLap.IsQLSizeItem;

            // Codes are compared case-insensitively, so two chips that differ only in case count
            // as one choice.
            HashSet<string> mauChon = new HashSet<string>(MaDaChon(chipMau), StringComparer.OrdinalIgnoreCase);
            HashSet<string> sizeChon = new HashSet<string>(MaDaChon(chipSize), StringComparer.OrdinalIgnoreCase);

            // Only an enabled setting needs a chip; when both color and size are enabled but both
            // sets are empty, the warning names color.
            if ((coMau && mauChon.Count == 0) || (coSize && sizeChon.Count == 0))
            {
                Msg.Warning(coMau && mauChon.Count == 0 ? "Chọn ít nhất một màu." : "Chọn ít nhất một size.");
                return;
            }

            DataTable dtTaoMau;
            try
            {
                // A failure is logged and rethrown before the grid is touched, so no partial rows
                // are added.
                dtTaoMau = HangHoaRepository.TaoMauSize(txtMaHang.Text, lg);
            }
            catch (Exception ex)
            {
                log.Error("S00S_Tao_MauSize: {0}", ex.Message);
                throw;
            }

            // Painting is suspended while rows are added, and the finally block restores it even
            // if an add throws.
            g.Redraw = false;
            try
            {
                // Grid trắng → dựng cột từ bảng tạo + đặt style.
                if (g.Table == null || g.Table.Columns.Count == 0)
                {
                    // Clone copies the schema without rows, so an empty grid gets the generated
                    // table's columns before any row is added.
                    g.DataSource = dtTaoMau.Clone();
                    g.SetFormatGrid();
                    CotBienTheDauTien();
                }
                DataTable dtMauSize = g.Table;   // nguồn tạo & bảng mẫu cùng cấu trúc

                // Add both checks and records the color|size key, so a pair already in the set is
                // skipped, and a pair repeated inside dtTaoMau is only added once.
                HashSet<string> toHopCo = ToHopDaCo();
                // Only columns that exist in both tables are copied; columns unique to the
                // generated table are dropped.
                List<string> cotHopLe = dtTaoMau.Columns.Cast<DataColumn>()
                    .Where(c => dtMauSize.Columns.Contains(c.ColumnName))
                    .Select(c => c.ColumnName).ToList();

                int soThem = 0;
                foreach (DataRow r in dtTaoMau.Rows)   // chỉ xét tổ hợp chọn
                {
                    string mau = CoreCols.GetString("MauSac", r);
                    string size = CoreCols.GetString("Size", r);
                    // Example with colors on and sizes off, chips {Red}: generated rows Red|S,
                    // Red|M and Blue|S give Red|S and Red|M, unless those keys are already
                    // present; Blue|S is skipped here.
                    if (coMau && !mauChon.Contains(mau))
                        continue;
                    if (coSize && !sizeChon.Contains(size))
                        continue;
                    if (!toHopCo.Add(mau + "|" + size))
                        continue;   // đã có màu|size — không thêm trùng

                    // Read-only columns of the grid table are not written and keep the new row's
                    // defaults.
                    DataRow rQuyen = dtMauSize.NewRow();
                    foreach (string cot in cotHopLe)
                        if (!dtMauSize.Columns[cot].ReadOnly)
                            rQuyen[cot] = r[cot];
                    dtMauSize.Rows.Add(rQuyen);
                    soThem++;
                }
                // The warning appears when every chosen pair already exists or the filter left
                // nothing.
                if (soThem == 0)
                    Msg.Warning("Các tổ hợp đã chọn đều đã có.");
            }
            finally
            {
                g.Redraw = true;
            }
            // Runs after painting is restored, even when no row was added.
            CapNhatToHop();
        }

        private void btnDeleteRow_Click(object sender, EventArgs e)
        {
            g.DeleteSelectedRows();
            CapNhatToHop();
        }

        private void btnXoaTatCa_Click(object sender, EventArgs e)
        {
            DataTable dt = g.Table;
            // Bulk delete is allowed only while the form is in its editing state.
            if (dt == null || !dangSua)
                return;
            // Rows are copied to a list first, because deleting an Added row takes it out of
            // dt.Rows, which would break a loop over that collection.
            List<DataRow> ds = dt.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted).ToList();
            if (ds.Count == 0)
                return;
            // The count in the prompt is the number of rows that are not yet deleted.
            if (Msg.Question(
                    $"Xóa tất cả {ds.Count} biến thể?") != DialogResult.Yes)
                return;
            g.Redraw = false;
            try
            {
                foreach (DataRow r in ds)
                    r.Delete();   // hàng mới thêm Delete() là hủy luôn
            }
            finally
            {
                g.Redraw = true;
            }
            CapNhatToHop();
        }

        private void g_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataRow rData = g.GetDataRow(e.RowIndex);
            // Only rows in the Added state get the new-row color; Unchanged and Modified rows keep
            // the default background.
            if (rData != null && rData.RowState == DataRowState.Added)
                e.CellStyle.BackColor = MauDongMoi;
        }

        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            string strColName = e.ColName;
            if (StringUtils.IsEqual("MauSac", strColName) || StringUtils.IsEqual("Size", strColName))
            {
                // MaBienThe joins MaHang with the attributes in use, e.g. MaHang A01, color Do,
                // size M gives A01|M with sizes only, A01|Do with colors only, and A01|Do|M
                // otherwise, including when both settings are off.
                if (PosThietLap.IsQLSizeItem && !PosThietLap.IsQLColorItem)
                    g[g.Row, "MaBienThe"] = g[g.Row, "MaHang"]?.ToString() + "|" + g[g.Row, "Size"]?.ToString();
                else if (!PosThietLap.IsQLSizeItem && PosThietLap.IsQLColorItem)
                    g[g.Row, "MaBienThe"] = g[g.Row, "MaHang"]?.ToString() + "|" + g[g.Row, "MauSac"]?.ToString();
                else
                    g[g.Row, "MaBienThe"] = g[g.Row, "MaHang"]?.ToString() + "|" + g[g.Row, "MauSac"]?.ToString() + "|" + g[g.Row, "Size"]?.ToString();

                // The key changed, so the existing-pair bookkeeping must be refreshed.
                CapNhatToHop();   // mã biến thể đổi theo màu/size
            }
        }

        private void g_StartEdit(object sender, FlatEditEventArgs e)
        {
            // MaHang is written from the text box at the start of every edit, so the MaBienThe
            // built after the edit uses the current item code.
            g[g.Row, "MaHang"] = txtMaHang.Text;
        }

        #endregion

        #region DMHangHoa_TimMaCon.cs

        private void ConfigureTimMaCon()
        {
            // The search grid is read-only with single full-row selection; toggling is done by the
            // click handlers below instead of cell editing.
            gTimMaCon.AllowEditing = false;
            gTimMaCon.AllowAddNew = false;
            gTimMaCon.AllowDelete = false;
            gTimMaCon.MultiSelect = false;
            gTimMaCon.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // The timer debounces typing: each Tick stops it first, so one pause gives exactly one
            // search.
            timTimMaCon = new Timer { Interval = 350 };
            timTimMaCon.Tick += (s, e) =>
            {
                timTimMaCon.Stop();
                TimMaCon();
            };
            // The timer is disposed when the form closes, not in Dispose.
            FormClosed += (s, e) => timTimMaCon.Dispose();
        }

        private void txtTimMaCon_TextChangedEvent(object sender, EventArgs e)
        {
            if (timTimMaCon == null)   // event có thể bắn trước khi init xong
                return;
            // Restarting on every keystroke means the search runs 350 ms after the last change.
            timTimMaCon.Stop();
            timTimMaCon.Start();
        }

        private void cboLocNhom_aaItemChanged(object sender, EventArgs e)
        {
            // A group change searches at once, without the debounce.
            if (timTimMaCon != null)   // event có thể bắn trước khi init xong
                TimMaCon();
        }

        private void TimMaCon()
        {
            string tuKhoa = txtTimMaCon.Text;
            string maCha = txtMaHang.Text;
            string nhom = cboLocNhom.SelectedValue ?? "";
            // Each call takes a new session number; a result is applied only if no later search
            // has started, e.g. search 3 returning after search 4 began sees 4 and is dropped.
            int phien = ++phienTimMaCon;

            // The query runs off the UI thread, and the continuation is posted to the
            // synchronization context captured here, so TimMaCon must be called from the UI
            // thread.
            Task.Run(() => HangHoaRepository.TimHangHoaKhongMaBo(tuKhoa, maCha, nhom))
                .ContinueWith(t =>
                {
                    if (IsDisposed || phien != phienTimMaCon)
                        return;
                    // On failure the error is only logged and the grid keeps its previous results.
                    if (t.IsFaulted)
                    {
                        log.Error("Tìm mã con: {0}", t.Exception?.GetBaseException().Message);
                        return;
                    }
                    DataTable dt = t.Result;
                    // The selection column is added at position 0 and set from the current cards,
                    // so children already in the bundle show as ticked.
                    DataColumn colChon = dt.Columns.Add(ColChon, typeof(bool));
                    colChon.SetOrdinal(0);
                    HashSet<string> trongBo = MaTrongBo();
                    foreach (DataRow r in dt.Rows)
                        r[ColChon] = trongBo.Contains(CoreCols.GetString("MaHang", r));
                    dt.AcceptChanges();   // kết quả tìm kiếm, không phải thay đổi

                    gTimMaCon.Redraw = false;
                    try
                    {
                        gTimMaCon.DataSource = dt;
                        // The saved grid format is applied first, then the headers, widths and
                        // order set below override it; missing columns are skipped.
                        gTimMaCon.SetFormatGrid("S00F_HangHoa.gTimMaCon");
                        DatTieuDeCot(gTimMaCon, ColChon, "", 36);
                        DatTieuDeCot(gTimMaCon, "MaHang", "Mã hàng", 130);
                        DatTieuDeCot(gTimMaCon, "TenHang", "Tên hàng", 240);
                        DatTieuDeCot(gTimMaCon, "MaDVT", "ĐVT", 70);
                        // BarCode stays in the table for ThemMaCon to copy, but is hidden.
                        if (gTimMaCon.Columns.Contains("BarCode"))
                            gTimMaCon.Columns["BarCode"].Visible = false;

                        string[] thuTu = { ColChon, "MaHang", "TenHang", "MaDVT" };
                        for (int i = 0; i < thuTu.Length; i++)
                            if (gTimMaCon.Columns.Contains(thuTu[i]))
                                gTimMaCon.Columns[thuTu[i]].DisplayIndex = i;
                    }
                    finally
                    {
                        gTimMaCon.Redraw = true;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Changes only a column that exists, and also makes it read-only.
        /// </summary>
        private static void DatTieuDeCot(FlatGrid grid, string col, string tieuDe, int doRong)
        {
            if (grid.Columns.Contains(col))
            {
                DataGridViewColumn c = grid.Columns[col];
                c.HeaderText = tieuDe;
                c.Width = doRong;
                c.ReadOnly = true;
            }
        }

        /// <summary>
        /// Case-insensitive set of the child codes currently shown as cards.
        /// </summary>
        private HashSet<string> MaTrongBo()
        {
            return new HashSet<string>(maConRows.Select(c => c.MaHang), StringComparer.OrdinalIgnoreCase);
        }

        private void gTimMaCon_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks are ignored on headers and outside the editing state.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !dangSua)
                return;
            // Bấm một lần chỉ đảo chọn ở ô Chọn.
            if (!string.Equals(gTimMaCon.Columns[e.ColumnIndex].Name,
                    ColChon, StringComparison.OrdinalIgnoreCase))
                return;
            DaoChonMaCon(e.RowIndex);
        }

        private void gTimMaCon_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || !dangSua)
                return;
            // A double-click on the selection column is ignored, since its single clicks already
            // toggle there.
            if (e.ColumnIndex >= 0
                && string.Equals(gTimMaCon.Columns[e.ColumnIndex].Name,
                    ColChon, StringComparison.OrdinalIgnoreCase))
                return;
            DaoChonMaCon(e.RowIndex);
        }

        /// <summary>Đưa mã ở <paramref name="rowIndex"/> vào mã bộ, hoặc gỡ ra
        /// nếu đã có.</summary>
        private void DaoChonMaCon(int rowIndex)
        {
            // If the code already has a card it is removed; otherwise it is added with quantity 1;
            // the row is then repainted so its highlight follows.
            DataRow r = gTimMaCon.GetDataRow(rowIndex);
            if (r == null)
                return;
            string ma = CoreCols.GetString("MaHang", r);
            HangHoaMaConRow tonTai = maConRows.FirstOrDefault(c =>
                string.Equals(c.MaHang, ma, StringComparison.OrdinalIgnoreCase));
            if (tonTai != null)
                BoMaCon(tonTai);
            else
                ThemMaCon(new[] { r });
            gTimMaCon.InvalidateRow(rowIndex);
        }

        private void gTimMaCon_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataRow rData = gTimMaCon.GetDataRow(e.RowIndex);
            // Rows whose selection flag is true get the selected color.
            if (rData != null && rData.Table.Columns.Contains(ColChon) && rData[ColChon].ToBool())
                e.CellStyle.BackColor = MauDongChon;
        }

        private void ThemMaCon(IEnumerable<DataRow> nguon)
        {
            // Does nothing outside editing or before dtMaBo exists.
            if (!dangSua || dtMaBo == null)
                return;
            string maChinh = txtMaHang.Text;
            flpMaCon.SuspendLayout();
            try
            {
                foreach (DataRow r in nguon)
                {
                    string ma = CoreCols.GetString("MaHang", r);
                    // Empty codes and the parent's own code are skipped, so an item never contains
                    // itself.
                    if (string.IsNullOrEmpty(ma) || string.Equals(ma, maChinh, StringComparison.OrdinalIgnoreCase))
                        continue;
                    HangHoaMaConRow tonTai = maConRows.FirstOrDefault(c =>
                        string.Equals(c.MaHang, ma, StringComparison.OrdinalIgnoreCase));
                    if (tonTai != null)   // đã có → cộng dồn SL
                    {
                        // A code that already has a card gets its quantity raised by one, e.g. 2
                        // becomes 3, instead of a duplicate row.
                        tonTai.DatSoLuong(tonTai.Row["SoLuong"].ToDouble() + 1);
                        continue;
                    }
                    DataRow rBo = dtMaBo.NewRow();
                    rBo["MaHangCha"] = maChinh;
                    rBo["MaHang"] = ma;
                    rBo["SoLuong"] = 1;
                    // Optional columns are filled only when dtMaBo has them.
                    if (dtMaBo.Columns.Contains("MaDVT"))
                        rBo["MaDVT"] = CoreCols.GetString("MaDVT", r);
                    if (dtMaBo.Columns.Contains("TenHang"))
                        rBo["TenHang"] = CoreCols.GetString("TenHang", r);
                    if (dtMaBo.Columns.Contains("BarCode"))
                        rBo["BarCode"] = CoreCols.GetString("BarCode", r);
                    dtMaBo.Rows.Add(rBo);
                    ThemDongMaCon(rBo);
                    // Ticks the source row when it comes from the search table.
                    if (r.Table.Columns.Contains(ColChon))
                        r[ColChon] = true;
                }
            }
            finally
            {
                // Layout is suspended for the batch and resumed in finally.
                flpMaCon.ResumeLayout(true);
            }
            if (!chkMaBo.Checked && DemMaCon() > 0)
                chkMaBo.Checked = true;   // Thêm mã con tức là là mã bộ
            // Totals are refreshed after the auto-check, so the warning about the bundle flag
            // reflects the new state.
            CapNhatTongMaCon();
        }

        /// <summary>Gỡ một dòng khỏi mã bộ theo RowState của bảng:
        /// dòng mới thêm → hủy luôn; dòng đã có → Delete().</summary>
        private void BoMaCon(HangHoaMaConRow c)
        {
            DataRow rBo = c.Row;
            string ma = c.MaHang;

            if (rBo != null)
            {
                // An Added row is removed outright, so nothing about it is saved; a saved row is
                // marked Deleted; Deleted or Detached rows are left alone.
                if (rBo.RowState == DataRowState.Added)
                    dtMaBo.Rows.Remove(rBo);
                else if (rBo.RowState != DataRowState.Deleted && rBo.RowState != DataRowState.Detached)
                    rBo.Delete();
            }
            // The card leaves the list and the panel before it is disposed.
            maConRows.Remove(c);
            flpMaCon.Controls.Remove(c);
            c.Dispose();
            BoTickTim(ma);
            CapNhatTongMaCon();
        }

        /// <summary>Bỏ tick Chọn cho mã ở bảng tìm kiếm (khi xóa mã bộ qua
        /// nút - hoặc Xóa ở thẻ mã con).</summary>
        private void BoTickTim(string ma)
        {
            DataTable dt = gTimMaCon.Table;
            // Does nothing if no search has run yet; otherwise clears every matching row, compared
            // case-insensitively.
            if (dt == null || !dt.Columns.Contains(ColChon))
                return;
            foreach (DataRow r in dt.Rows)
                if (string.Equals(CoreCols.GetString("MaHang", r), ma, StringComparison.OrdinalIgnoreCase))
                    r[ColChon] = false;
            gTimMaCon.Invalidate();
        }

        private void DungDongMaCon()
        {
            // Rebuilds every card from dtMaBo: old cards are removed and disposed, then one card
            // is made for each row not marked Deleted.
            flpMaCon.SuspendLayout();
            try
            {
                foreach (HangHoaMaConRow c in maConRows)
                {
                    flpMaCon.Controls.Remove(c);
                    c.Dispose();
                }
                // The list is cleared after the loop, since removing items during the foreach
                // would break it.
                maConRows.Clear();
                if (dtMaBo != null)
                    foreach (DataRow r in dtMaBo.Rows)
                        if (r.RowState != DataRowState.Deleted)
                            ThemDongMaCon(r);
            }
            finally
            {
                flpMaCon.ResumeLayout(true);
            }
            CapNhatTongMaCon();
        }

        private HangHoaMaConRow ThemDongMaCon(DataRow r)
        {
            // Editability is set once at creation from the current editing state.
            HangHoaMaConRow c = new HangHoaMaConRow { Width = DoRongDong(flpMaCon) };
            c.Bind(r);
            c.SetEditable(dangSua);
            c.SoLuongChanged += (s, e) => CapNhatTongMaCon();
            c.RemoveClicked += (s, e) =>
            {
                // The remove button has no effect outside editing.
                if (dangSua)
                    BoMaCon(c);
            };
            flpMaCon.Controls.Add(c);
            maConRows.Add(c);
            return c;
        }

        private void flpMaCon_Resize(object sender, EventArgs e)
        {
            // Mọi thẻ bằng đúng bề rộng khung → con của FlowLayoutPanel luôn xuống dòng.
            int doRong = DoRongDong(flpMaCon);
            foreach (HangHoaMaConRow c in maConRows)
                c.Width = doRong;
            // The empty-list label follows the same width rule as the cards.
            lblMaConTrong.Width = doRong;
        }

        private void chkMaBo_CheckedChanged(object sender, EventArgs e)
        {
            // The guard stops the mirrored change from bouncing back, so totals are refreshed once
            // per user change.
            if (dongBoMaBo)
                return;
            dongBoMaBo = true;
            try
            {
                tglMaBoTab.Checked = chkMaBo.Checked;
            }
            finally
            {
                dongBoMaBo = false;
            }
            CapNhatTongMaCon();
        }

        private void tglMaBoTab_CheckedChanged(object sender, EventArgs e)
        {
            if (dongBoMaBo)
                return;
            dongBoMaBo = true;
            try
            {
                chkMaBo.Checked = tglMaBoTab.Checked;
            }
            finally
            {
                dongBoMaBo = false;
            }
            CapNhatTongMaCon();
        }

        private int DemMaCon()
        {
            // Counts only accessible rows with a non-empty MaHang, the same rule CapNhatTongMaCon
            // uses.
            if (dtMaBo == null)
                return 0;
            // CanAccess: dòng Deleted/Detached — không tính là mã con.
            return dtMaBo.Rows.Cast<DataRow>().Count(r => DataUtil.CanAccess(r)
                && !String.IsNullOrEmpty(CoreCols.GetString("MaHang", r)));
        }

        private void CapNhatTongMaCon()
        {
            int soMa = 0;
            double tongSl = 0;
            // Example: two children with quantities 2 and 1.5 give 2 codes and a total of 3.5,
            // formatted in the current culture with up to three decimals.
            if (dtMaBo != null)
                foreach (DataRow r in dtMaBo.Rows)
                {
                    if (DataUtil.CanAccess(r) && !String.IsNullOrEmpty(CoreCols.GetString("MaHang", r)))
                    {
                        soMa++;
                        tongSl += r["SoLuong"].ToDouble();
                    }
                }
            // The empty-list label shows only when no child code counts.
            lblMaConTrong.Visible = (soMa == 0);
            lblMaConTrong.Width = DoRongDong(flpMaCon);
            lblTongMaCon.Text = $"{soMa} mã con · Tổng {tongSl.ToString("#,##0.###")} sản phẩm / bộ";
            // Warns when children exist but the bundle flag is off.
            if (!chkMaBo.Checked && soMa > 0)
                lblTongMaCon.Text += " · Chưa bật \"Là mã bộ\"";
            CapNhatBadge();
        }

        #endregion

        // ===== Sự kiện =====
        private void S00F_HangHoaV2_Load(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only on an explicit dispose; the search timer is
            // released by FormClosed instead.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
