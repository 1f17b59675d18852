/*
 * Bulk price adjustment, undo, export, keyboard shortcuts, loading missing items and copying from
 * another price list for the price-list edit form. UpdateXemTruoc and btnApDung_Click run the same
 * checks in the same order, both take rows from GetDongTheoPhamVi and new prices from TinhGiaMoi.
 * Only the button writes Gia1. It keeps the old values in lanApDungTruoc, which HoanTacLanApDung
 * replays once. btnHoanTacTatCa_Click instead resets every changed row to ColGiaGoc. Bulk writes
 * are wrapped in isUpdatingBulk and g.Redraw = false. dangDoiNguon marks combo changes made by
 * code so cboMaBGOld_ItemChanged ignores them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using ValvaTix;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_BangGiaV2 : SydaraFormEdit, IFormAddTap
    {
        #region Điều chỉnh giá hàng loạt

        /// <summary>Cập nhật chữ xem trước (số dòng sẽ đổi + ví dụ) + caption nút Áp dụng kèm số dòng.</summary>
        private void UpdateXemTruoc()
        {
            // Does nothing when the preview label does not exist yet.
            if (lblXemTruoc == null) return;
            lblXemTruoc.ForeColor = MauXemTruoc;       // reset màu lỗi của "Giảm quá 100%"
            btnApDung.Text = T("apDung", "Áp dụng");    // reset dạng đếm số sau lần trước
            CapNhatCauMoTa();                           // câu mô tả "sẽ làm gì"
            // While the grid is loading, only a loading message is shown, and scope and rows are
            // not computed.
            if (dangNapLuoi)
            {
                lblXemTruoc.Text = T("xemTruocDangTai", "Đang tải bảng giá...");
                return;
            }
            // The scope is refreshed before DieuChinhDuoc and the row list are read, so the count
            // matches the current ticks and filters.
            CapNhatPhamVi();
            if (!DieuChinhDuoc)
            {
                lblXemTruoc.Text = T("xemTruocXem", "Bấm Sửa để điều chỉnh giá.");
                return;
            }
            if (GiamQua100)
            {
                lblXemTruoc.ForeColor = MauLoi;
                lblXemTruoc.Text = T("giamQua100", "Giảm tối đa 100%.");
                return;
            }
            // A null source price means one of three cases: the latest price is still being
            // fetched (dangLayGiaGanNhat), it was never fetched, or no source price list other
            // than the one being edited is chosen.
            if (LayGiaTuNguon && GetGiaNguon() == null)
            {
                lblXemTruoc.Text = radKieuGN.Checked
                    ? (dangLayGiaGanNhat ? T("xemTruocDangLayGN", "Đang lấy giá gần nhất, vui lòng đợi...") : T("xemTruocChuaLayGN", "Chưa lấy giá gần nhất: chọn lại \"Giá gần nhất\" để lấy."))
                    : T("xemTruocChonBG", "Chọn bảng giá nguồn (khác bảng giá đang sửa).");
                return;
            }
            double tri = GiaTriDieuChinh;
            // Zero blocks only formula adjustments; when prices come from a source, the value is
            // not needed.
            if (!LayGiaTuNguon && tri == 0)
            {
                lblXemTruoc.Text = T("xemTruocNhap", "Nhập giá trị điều chỉnh để xem số dòng sẽ thay đổi.");
                return;
            }

            List<DataRow> rows = GetDongTheoPhamVi();
            if (rows.Count == 0)
            {
                lblXemTruoc.Text = radPVChon.Checked ? T("xemTruocChuaTick", "Chưa tick mã nào. Tick ở cột đầu lưới, hoặc chọn phạm vi khác.") : T("xemTruocKhongCoDong", "Không có dòng nào trong phạm vi.");
                return;
            }

            int phu;
            // phu receives the rows in scope that the source has no price for; those rows are left
            // out of moi.
            Dictionary<DataRow, double> moi = TinhGiaMoi(rows, tri, out phu);      // bản xem trước không điều chỉnh gì
            // Only rows whose new price differs from the current Gia1 by more than 0.00001 count
            // as changes. For example, Gia1 10000 with a new price of 10000 is not counted.
            var thayDoi = moi.Where(p => Math.Abs(p.Value - Fields.ToDouble(p.Key["Gia1"], 0)) > 0.00001).ToList();

            double lam = LamTron;
            string text = lam > 0 ? string.Format(T("xemTruocLamTron", "{0:N0} dòng giá sẽ thay đổi, làm tròn đến {1:N0} đ."), thayDoi.Count, lam) : string.Format(T("xemTruoc", "{0:N0} dòng giá sẽ thay đổi."), thayDoi.Count);
            if (thayDoi.Count > 0)
            {
                // The example uses the first changed row in the dictionary's enumeration order.
                var vd = thayDoi[0];
                text += "\r\n" + string.Format(T("xemTruocVD", "VD {0} {1}: {2:N0} → {3:N0}"), vd.Key["MaHang"], vd.Key["MaDVT"], Fields.ToDouble(vd.Key["Gia1"], 0), vd.Value);
            }
            // Shows covered rows out of all rows in scope. For example, moi.Count 80 and phu 20
            // give "80 / 100".
            if (LayGiaTuNguon)
                text += "\r\n" + string.Format(radKieuGN.Checked ? T("xemTruocPhuGN", "{0:N0} / {1:N0} dòng có chứng từ; dòng còn lại giữ nguyên giá.") : T("xemTruocPhuBG", "{0:N0} / {1:N0} dòng có trong bảng giá nguồn; dòng còn lại giữ nguyên giá."), moi.Count, moi.Count + phu);
            lblXemTruoc.Text = text;
            // The Apply caption carries a count only when at least one price will actually change.
            btnApDung.Text = thayDoi.Count > 0 ? string.Format(T("apDungN", "Áp dụng · {0:N0} dòng"), thayDoi.Count) : T("apDung", "Áp dụng");
        }

        /// <summary>Nút "Áp dụng": đổi Gia1 các dòng trong phạm vi theo công thức, giữ giá cũ để Hoàn tác.</summary>
        private void btnApDung_Click(object sender, EventArgs e)
        {
            // Also reached through Ctrl+D, so the mode is checked here and not only by the
            // button's enabled state.
            if (Mode != Status_Form.Edit && Mode != Status_Form.New)
            {
                PrineVo.Views.Msg.Warning(T("cheDoXem", "Bảng giá đang ở chế độ xem, không thể điều chỉnh giá. Vui lòng nhấn Sửa (F4) trước."));
                return;
            }
            // Returns silently here; the preview label already explains why adjustment is not
            // possible.
            if (!DieuChinhDuoc) return;
            if (GiamQua100)
            {
                PrineVo.Views.Msg.Warning(T("giamQua100", "Giảm tối đa 100%."));
                return;
            }
            if (LayGiaTuNguon && GetGiaNguon() == null)
            {
                PrineVo.Views.Msg.Warning(radKieuGN.Checked ? (dangLayGiaGanNhat ? T("xemTruocDangLayGN", "Đang lấy giá gần nhất, vui lòng đợi...") : T("xemTruocChuaLayGN", "Chưa lấy giá gần nhất: chọn lại \"Giá gần nhất\" để lấy.")) : T("chonBGNguon", "Vui lòng chọn bảng giá nguồn khác bảng giá đang sửa."));
                return;
            }
            double tri = GiaTriDieuChinh;
            if (!LayGiaTuNguon && tri == 0)
            {
                // After an apply, the input box is cleared (see below), so pressing Apply again
                // lands here. That case gets a reminder to save rather than a zero-value warning.
                if (lanApDungTruoc != null && lanApDungTruoc.Count > 0)
                    PrineVo.Views.Msg.Info(T("daApDungNhoLuu", "Giá đã được điều chỉnh lên lưới. Vui lòng bấm nút Lưu (F2) trên thanh công cụ để lưu bảng giá."));
                else
                    PrineVo.Views.Msg.Warning(T("giaTriKhac0", "Vui lòng nhập giá trị điều chỉnh khác 0."));
                return;
            }

            List<DataRow> rows = GetDongTheoPhamVi();
            if (rows.Count == 0)
            {
                PrineVo.Views.Msg.Warning(radPVChon.Checked ? T("xemTruocChuaTick", "Chưa tick mã nào. Tick ở cột đầu lưới, hoặc chọn phạm vi khác.") : T("khongCoMa", "Không tìm thấy mã hàng nào phù hợp để điều chỉnh."));
                return;
            }

            // The result maps each row to its new price. It can be empty when the source has no
            // price for any row in scope.
            var moi = TinhGiaMoi(rows, tri);
            if (moi.Count == 0)
            {
                PrineVo.Views.Msg.Warning(LayGiaTuNguon ? T("khongCoGiaNguon", "Nguồn đã chọn không có giá cho các dòng trong phạm vi.") : T("khongCoDong", "Không có dòng giá nào phù hợp để điều chỉnh (kiểm tra lựa chọn ĐVT)."));
                return;
            }

            // Counts distinct item codes, ignoring case, because one item can have several unit
            // rows. For example, 3 rows for codes A and B give soMa 2.
            int soMa = moi.Keys.Select(r => Convert.ToString(r["MaHang"])).Distinct(StringComparer.OrdinalIgnoreCase).Count();

            // Hỏi xác nhận khi phạm vi "Tất cả" hoặc số dòng giá đổi vượt SoDongCanXacNhan.
            string noiDung;
            // "Filtered" wording is used only when the grid has a row filter or shows fewer rows
            // than dtItem. Otherwise the filtered scope covers everything and gets the whole-list
            // wording.
            if (radPVChon.Checked) noiDung = string.Format(T("xacNhanChon", "Bạn có chắc chắn muốn điều chỉnh giá cho {0:N0} mặt hàng đang chọn ({1:N0} dòng giá) không?"), soMa, moi.Count);
            else if (radPVLoc.Checked && (g.HasRowFilter || rows.Count < Entity.dtItem.Rows.Count)) noiDung = string.Format(T("xacNhanLoc", "Bạn có chắc chắn muốn điều chỉnh giá cho {0:N0} mã hàng đã lọc ({1:N0} dòng giá) không?"), soMa, moi.Count);
            else noiDung = string.Format(T("xacNhanTatCa", "Bạn có chắc chắn muốn điều chỉnh giá cho TOÀN BỘ bảng giá ({0:N0} mã hàng, {1:N0} dòng giá) không?"), soMa, moi.Count);
            // Any answer other than Yes leaves all rows untouched.
            if ((radPVTatCa.Checked || moi.Count > SoDongCanXacNhan) && PrineVo.Views.Msg.Question(noiDung) != DialogResult.Yes)
                return;

            Cursor old = Cursor;
            try
            {
                isUpdatingBulk = true;
                g.Redraw = false;                       // tắt vẽ khi set Gia1 hàng loạt
                Cursor = Cursors.WaitCursor;            // phạm vi "Tất cả" có thể vài chục nghìn dòng

                // Keeps the old Gia1 as a raw object, including DBNull, so undo restores exactly
                // what was there.
                var lanNay = new List<KeyValuePair<DataRow, object>>();
                foreach (var kv in moi)
                {
                    lanNay.Add(new KeyValuePair<DataRow, object>(kv.Key, kv.Key["Gia1"]));   // Gia1 cũ để Hoàn tác
                    kv.Key["Gia1"] = kv.Value;
                    // Commits each row's edit right away, so the grid and table hold the new value
                    // before the next row is processed.
                    kv.Key.EndEdit();
                }
                // Replacing the list means HoanTacLanApDung undoes only the latest apply. Earlier
                // applies can only be reverted by "Hoàn tác tất cả".
                lanApDungTruoc = lanNay;
            }
            finally
            {
                // Redraw, formatting, cursor and flag are restored in finally, so they reset even
                // when a row write throws.
                g.Redraw = true;
                FormatGrid();
                Cursor = old;
                isUpdatingBulk = false;
            }

            if (radPVChon.Checked)                       // "Đang chọn": áp dụng xong thì bỏ chọn
            {
                // Only rows that were actually repriced get their tick cleared. CapNhatPhamVi then
                // recounts the ticked scope.
                foreach (DataRow d in moi.Keys)
                {
                    // Rows without a table or without the tick column are skipped, so the write
                    // cannot fail on them.
                    if (d.Table != null && d.Table.Columns.Contains(ColChon))
                        d[ColChon] = false;
                }
                CapNhatPhamVi();
                g.Invalidate();
            }
            if (radKieuPT.Checked) txtGiaTri.Text = ""; else if (radKieuTien.Checked) txtSoTien.Text = "";   // xóa giá trị đã nhập
            btnHoanTac.Enabled = true;
            UpdateChenhLech();
            lblInfo.ForeColor = MauChuaLuuChu;
            lblInfo.Text = string.Format(T("daDieuChinh", "Đã điều chỉnh {0:N0} mã ({1:N0} dòng giá), chưa lưu."), soMa, moi.Count);

            string msg = string.Format(T("hoiLuuSauApDung", "Đã áp dụng thay đổi giá cho {0:N0} mặt hàng ({1:N0} dòng giá) lên lưới.\n\nBạn có muốn lưu các thay đổi luôn không?"), soMa, moi.Count);
            // The answer decides between clicking btnF4 from code and showing a notification.
            // Either way, the grid keeps the new prices.
            if (PrineVo.Views.Msg.Question(msg) == DialogResult.Yes)
                btnF4.PerformClick();
            else
                PrineVo.Views.Msg.Notify(string.Format(T("msgDaApDung", "Đã áp dụng thay đổi giá cho {0:N0} mặt hàng ({1:N0} dòng giá) lên lưới. Nhấn Lưu để hoàn tất."), soMa, moi.Count), T("thongBao", "Điều chỉnh giá"));
        }

        /// <summary>Hoàn tác lần "Áp dụng" gần nhất: trả Gia1 các dòng về giá trị cũ đã giữ.</summary>
        private void HoanTacLanApDung()
        {
            // Undo works once per apply. Without a stored snapshot, or when adjustment is not
            // allowed, nothing happens.
            if (lanApDungTruoc == null || !DieuChinhDuoc) return;

            try
            {
                isUpdatingBulk = true;
                g.Redraw = false;
                foreach (var kv in lanApDungTruoc)
                {
                    // Rows deleted or detached since the apply are skipped; writing a field of a
                    // Deleted row throws.
                    if (kv.Key.RowState == DataRowState.Deleted || kv.Key.RowState == DataRowState.Detached) continue;
                    kv.Key["Gia1"] = kv.Value;
                    kv.Key.EndEdit();
                }
            }
            finally { g.Redraw = true; isUpdatingBulk = false; }

            // The count includes any entries skipped above.
            int soDong = lanApDungTruoc.Count;
            // Clearing the snapshot makes undo single-use and lets the button be disabled.
            lanApDungTruoc = null;
            btnHoanTac.Enabled = false;
            g.Invalidate();
            UpdateChenhLech();
            lblInfo.ForeColor = MauDaLuuChu;
            lblInfo.Text = string.Format(T("daHoanTac", "Đã hoàn tác {0:N0} dòng giá của lần áp dụng vừa rồi."), soDong);
        }

        /// <summary>Nút "Hoàn tác tất cả": đưa mọi dòng đã đổi giá về giá lúc mở bảng giá (Gia1 ← GiaGoc); khi sửa bảng giá đã có thì bỏ các dòng thêm mới chưa lưu. Có hỏi xác nhận trước.</summary>
        private void btnHoanTacTatCa_Click(object sender, EventArgs e)
        {
            if (Mode != Status_Form.Edit && Mode != Status_Form.New) return;
            DataTable dt = g.Table;
            bool edit = !Entity.IsNewMode;     // sửa bảng giá đã có — dòng thêm mới chưa lưu phải Delete; bảng mới — giữ lại
            // Returns when there is nothing to revert: no repriced rows, and either a new price
            // list or no unsaved added rows.
            if (dt == null || (DemDongDoiGia() == 0 && (!edit || !dt.Rows.Cast<DataRow>().Any(r => r.RowState == DataRowState.Added))))
                return;
            if (PrineVo.Views.Msg.Question(T("hoanTacTatCa", "Đưa tất cả các dòng đã đổi giá về giá lúc mở bảng giá (dòng mới thêm chưa lưu sẽ bị bỏ)?")) != DialogResult.Yes)
                return;
            try
            {
                isUpdatingBulk = true;
                g.Redraw = false;
                // Iterates a snapshot because calling Delete on an Added row removes it from
                // dt.Rows, which would break live enumeration.
                foreach (DataRow d in dt.Rows.Cast<DataRow>().ToList())
                {
                    if (edit && d.RowState == DataRowState.Added) { d.Delete(); continue; }
                    if (d.RowState == DataRowState.Deleted) continue;
                    // A nonzero ColChenhLech marks a repriced row, and Gia1 is reset to ColGiaGoc.
                    // For example, GiaGoc 12000 and Gia1 13200 give a difference of 1200, so Gia1
                    // goes back to 12000.
                    if (Math.Abs(Fields.ToDouble(d[ColChenhLech], 0)) > 0.00001)
                    {
                        d["Gia1"] = Fields.ToDouble(d[ColGiaGoc], 0);
                        d.EndEdit();
                    }
                }
            }
            finally { g.Redraw = true; FormatGrid(); isUpdatingBulk = false; }

            // The single-apply snapshot is dropped because those rows have already been reverted
            // here.
            lanApDungTruoc = null;
            btnHoanTac.Enabled = false;
            UpdateChenhLech();
        }

        #endregion

        /// <summary>
        /// Exports a copy of dtItem, so removing ExtraCols and renaming Gia1 to GiaBan do not touch
        /// the bound grid table.
        /// </summary>
        private void btnF8_Click(object sender, EventArgs e)
        {
            var export = new XlsxExporter("DanhMucBanHang.xlsx", 4, null, null);
            DataTable dt = Entity.dtItem.Copy();
            foreach (string c in ExtraCols)
                if (dt.Columns.Contains(c)) dt.Columns.Remove(c);
            dt.Columns["Gia1"].ColumnName = "GiaBan";
            export.ExportItems(dt);
            export.Save(XlsxPageSize.A4, true);
        }

        /// <summary>
        /// Each shortcut fires only when its target is visible and usable. Handled stops the key
        /// from being processed further.
        /// </summary>
        private void S00F_BangGiaV2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F8 && btnF8.Enabled && btnF8.Visible)
            {
                e.Handled = true;
                btnF8_Click(null, null);
            }
            else if (e.KeyCode == Keys.D && e.Control && btnApDung.Enabled && DieuChinhDuoc && dieuChinhMo && pnlDieuChinh.Visible)
            {
                e.Handled = true;
                btnApDung_Click(null, null);
            }
            else if (e.KeyCode == Keys.N && e.Control && cboMaBGOld.Visible && cboMaBGOld.Enabled)
            {
                e.Handled = true;
                cboMaBGOld.Focus();
            }
        }

        /// <summary>Lấy danh sách hàng hóa chưa có trong bảng giá: bảng mới thì thay cả lưới, bảng đã có thì đọc lại và thêm các mã + ĐVT còn thiếu.</summary>
        private void btnLayDSHH_Click(object sender, EventArgs e)
        {
            // A price-list code is required because both paths query items by txtMaBG.Text.
            if (txtMaBG.IsEmpty || string.IsNullOrEmpty(txtMaBG.Text))
            {
                PrineVo.Views.Msg.Warning(T("chuaNhapMaBG", "Chưa nhập mã bảng giá"));
                return;
            }
            try
            {
                // The early returns below still pass through finally, so redraw is restored, but
                // RebindItems is skipped.
                g.Redraw = false;
                if (Mode == Status_Form.New)
                {
                    int soDong = SoDongCoMa();
                    if (soDong > 0 && PrineVo.Views.Msg.Question(string.Format(T("layDSThayDong", "Lấy danh sách hàng hóa sẽ thay {0:N0} dòng đang có trên lưới.\r\nTiếp tục?"), soDong)) != DialogResult.Yes)
                        return;
                    // In New mode the whole grid is replaced. Rows are marked Added so saving
                    // treats them as new rows of this list.
                    Entity.dtItem.Rows.Clear();
                    Entity.dtItem = BangGiaRepository.LayHangHoaKhongTrongBG(txtMaBG.Text, lg);
                    foreach (DataRow d in Entity.dtItem.Rows)
                        d.SetAdded();
                }
                else
                {
                    // The table is reloaded from storage, so any unsaved rows would be lost. The
                    // user is asked first.
                    int chuaLuu = DemChuaLuu();
                    if (chuaLuu > 0 && PrineVo.Views.Msg.Question(string.Format(T("layDSBoChuaLuu", "Lấy danh sách hàng hóa sẽ đọc lại bảng giá, bỏ {0:N0} dòng chưa lưu.\r\nTiếp tục? (Chọn No rồi bấm Lưu nếu muốn giữ.)"), chuaLuu)) != DialogResult.Yes)
                        return;
                    // The missing items are fetched and the code is captured before HuyNapLuoi and
                    // the reload replace dtItem.
                    DataTable hangMoi = BangGiaRepository.LayHangHoaKhongTrongBG(txtMaBG.Text, lg);
                    string maBG = txtMaBG.Text;
                    HuyNapLuoi();
                    Entity.dtItem = BangGiaRepository.LoadItemsV2(maBG, false);
                    PrepareItemTable(Entity.dtItem);

                    // The key joins code and unit, for example "A01_CAI", and ignores case. One
                    // code can therefore appear once per unit.
                    var daCo = new HashSet<string>(StringComparer.OrdinalIgnoreCase);   // mã + ĐVT đã có trong bảng giá
                    foreach (DataRow d in Entity.dtItem.Rows)
                    {
                        if (d.RowState == DataRowState.Deleted) continue;
                        string maHang = Convert.ToString(d["MaHang"]);
                        string maDVT = Convert.ToString(d["MaDVT"]);
                        if (!string.IsNullOrEmpty(maHang))
                            daCo.Add(maHang + "_" + maDVT);
                    }
                    foreach (DataRow nguon in hangMoi.Rows)
                    {
                        string maHang = Convert.ToString(nguon["MaHang"]);
                        string maDVT = Convert.ToString(nguon["MaDVT"]);
                        string khoa = maHang + "_" + maDVT;
                        // Existing pairs are skipped. Adding each new key right after its row
                        // means a pair repeated in hangMoi is inserted only once.
                        if (daCo.Contains(khoa)) continue;
                        DataRow dongMoi = Entity.dtItem.NewRow();
                        dongMoi["MaBG"] = maBG;
                        CoreCols.SetValue(Cols.MaHang, dongMoi, maHang);
                        CoreCols.SetValue(Cols.TenHang, dongMoi, Convert.ToString(nguon["TenHang"]));
                        CoreCols.SetValue("MaDVT", dongMoi, maDVT);
                        CoreCols.SetValue("Gia1", dongMoi, Convert.ToString(nguon["Gia1"]));
                        CoreCols.SetValue("MaHangPrimary", dongMoi, Convert.ToString(nguon["MaHangPrimary"]));
                        CoreCols.SetValue("Huy", dongMoi, false);
                        Entity.dtItem.Rows.Add(dongMoi);
                        daCo.Add(khoa);
                    }
                }
            }
            finally
            {
                g.Redraw = true;
            }
            // Rebinds after redraw is restored, so the grid shows the replaced or extended dtItem.
            RebindItems();
        }

        private void ApplyLocDaDoiGia()
        {
            // Returns when there is no table or no ColDaDoi column to filter on.
            if (g.Table == null || !g.Table.Columns.Contains(ColDaDoi)) return;
            // Checked filters ColDaDoi to the value "C"; null removes the filter. The preview is
            // then refreshed for the new visible rows.
            g.SetColumnFilter(ColDaDoi, chkDaDoiGia.Checked ? new List<string> { "C" } : null);
            RequestXemTruoc();
        }

        /// <summary>Combo "Chép từ": chỉ chép khi người dùng thực sự chọn nguồn ở chế độ thêm mới; hỏi trước nếu lưới đang có dòng.</summary>
        private void cboMaBGOld_ItemChanged(object sender, EventArgs e)
        {
            // Ignores changes made by code (dangDoiNguon), outside New mode, and during grid
            // loading.
            if (dangDoiNguon || Mode != Status_Form.New || dangNapLuoi) return;
            string maNguon = Convert.ToString(cboMaBGOld.SelectedValue);
            // A value not picked by the user is cleared. XoaNguonChep sets dangDoiNguon, so that
            // clearing does not re-enter this handler.
            if (!nguoiDungChonNguon)
            {
                if (!string.IsNullOrEmpty(maNguon))
                    XoaNguonChep();
                return;
            }
            // An empty value or the source already copied does nothing, so reselecting the same
            // list does not reload it.
            if (string.IsNullOrEmpty(maNguon) || string.Equals(maNguon, maNguonDaChep, StringComparison.OrdinalIgnoreCase))
                return;

            int soDong = SoDongCoMa();
            // On refusal, the combo goes back to the previous source (or empty) under
            // dangDoiNguon, so no copy is triggered.
            if (soDong > 0 && PrineVo.Views.Msg.Question(string.Format(T("chepThayDong", "Chép bảng giá [{0}] sẽ thay {1:N0} dòng đang có trên lưới.\r\nTiếp tục?"), maNguon, soDong)) != DialogResult.Yes)
            {
                dangDoiNguon = true;
                try
                {
                    if (string.IsNullOrEmpty(maNguonDaChep))
                        cboMaBGOld.Clear();
                    else
                        cboMaBGOld.SelectedValue = maNguonDaChep;
                }
                finally
                {
                    dangDoiNguon = false;
                }
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                NewMode2(maNguon);
            }
            finally
            {
                // The cursor goes back to Default, not to whatever it was before.
                Cursor = Cursors.Default;
            }
        }

        private int SoDongCoMa()
        {
            DataTable dt = g.Table;
            // Checks RowState before reading MaHang because reading a Deleted row throws. Blank
            // rows without a code are not counted.
            return dt == null ? 0 : dt.Rows.Cast<DataRow>().Count(r => r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(Convert.ToString(r["MaHang"])));
        }

        private void FocusTenBangGia()
        {
            if (IsDisposed || !IsHandleCreated) return;
            // BeginInvoke defers focusing until queued messages are processed. The checks are
            // repeated because the form or mode may have changed by then.
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || Mode != Status_Form.New || !txtTenBG_V.CanSelect) return;
                ActiveControl = txtTenBG_V;
                // Selects the text of the inner text box so typing replaces the current name.
                var tb = TimTextBox(txtTenBG_V);
                tb?.SelectAll();
            }));
        }

        protected override void AfterNewMode()
        {
            base.AfterNewMode();
            // Clears any copy source left from before without triggering a copy.
            XoaNguonChep();
            cboMaBGOld.aaLabel = T("chepTu", "Chép từ");
            FocusTenBangGia();
        }

        private void XoaNguonChep()
        {
            dangDoiNguon = true;
            try
            {
                // Runs under dangDoiNguon so cboMaBGOld_ItemChanged ignores this change. finally
                // resets the flag even if Clear throws.
                cboMaBGOld.Clear();
            }
            finally
            {
                dangDoiNguon = false;
            }
        }

        private void XemNhomHang()
        {
            // Runs once. The group load task is started only if none exists, so it is reused on
            // later calls.
            if (hienNhom) return;
            hienNhom = true;
            btnXemNhom.Visible = false;
            lblGoiYNhom.Visible = false;
            trvNhom.Visible = true;
            if (nhomTask == null)
                nhomTask = Task.Run(() => BangGiaRepository.LoadNhomHang());
            BuildTreeNhom();
        }

        /// <summary>Thêm mới bằng cách chép thông tin + dòng giá từ bảng giá nguồn.</summary>
        private void NewMode2(string maNguon)
        {
            // Runs before dtItem is replaced. The undo snapshot is dropped because it refers to
            // the old rows.
            HuyNapLuoi();
            lanApDungTruoc = null;
            dtInfo = BangGiaRepository.LoadInfoForCopy(maNguon);
            string tenNguon = dtInfo.Rows.Count > 0 ? CoreCols.GetString("TenBG_V", dtInfo.Rows[0]) : "";
            Entity.dtItem = BangGiaRepository.LoadItemsV2(maNguon, false);
            // Copied rows are marked Added and given the new list's ID, so saving inserts them
            // under the new price list instead of the source.
            foreach (DataRow d in Entity.dtItem.Rows)
            {
                d.SetAdded();
                CoreCols.SetValue("MaBG", d, Entity.ID1.ToString());
            }
            RebindItems();
            Entity.drInfo.SetAdded();
            txtMaBG.Text = strID1;
            // LoaiBG is read from drInfo, defaulting to 0, and written back as an int together
            // with the new code.
            LoaiBG = (LoaiBangGia)CoreCols.GetInt("LoaiBG", Entity.drInfo, 0);
            Entity.drInfo["LoaiBG"] = (int)LoaiBG;
            Entity.drInfo["MaBG"] = txtMaBG.Text;
            FetchIdAction(PrineVo.Db.Executor());
            SetEnableControl(true);
            txtMaBG.AllowEdit = !Entity.IsAutoID;
            // Remembered so cboMaBGOld_ItemChanged ignores a reselection of the same source.
            maNguonDaChep = maNguon;
            // The copy name "(bản sao)" is filled in only when the user has not typed a name yet.
            if (txtTenBG_V.IsEmpty && !string.IsNullOrEmpty(tenNguon))
                txtTenBG_V.Text = string.Format(T("tenBanSao", "{0} (bản sao)"), tenNguon);
            ShowTitle();
            CapNhatTieuDe();
            lblInfo.Text = string.Format(T("daChep", "Đã chép {0:N0} dòng từ bảng giá {1}. Sửa tên / giá rồi bấm Lưu."), SoDongCoMa(), maNguon);
            lblInfo.ForeColor = MauDaLuuChu;
            FocusTenBangGia();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            var frm = new S00F_ImportBangGia(txtMaBG.Text);
            // The import form is modeless. Closing it dispatches a Reload, so imported prices
            // appear on this form.
            frm.FormClosing += (ss, ee) => Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.Reload });
            frm.Show();
        }

        /// <summary>Xóa dòng giá đang chọn (chỉ ĐVT đó), có hỏi xác nhận.</summary>
        private void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // Needs a selected row with an item code; blank rows are ignored.
            if (g.Row < 0 || string.IsNullOrEmpty(g.GetValueString("MaHang", ""))) return;
            if (string.IsNullOrEmpty(Convert.ToString(g[g.Row, "MaHang"]))) return;
            if (PrineVo.Views.Msg.Question(string.Format(T("xoaDongDvt", "Xóa dòng giá [{0} – {1}] khỏi bảng giá?\r\n(Chỉ xóa ĐVT này, các ĐVT khác của mã giữ nguyên.)"), g[g.Row, "MaHang"], g[g.Row, "MaDVT"])) != DialogResult.Yes)
                return;
            // Removes only this unit's row, then refreshes the price difference state.
            g.RemoveItem(g.Row);
            UpdateChenhLech();
        }

        private void btnF2_Click_1(object sender, EventArgs e)
        {
        }

        private void S00F_BangGiaV2_Load(object sender, EventArgs e)
        {
        }

        private void g_CellContentClick_1(object sender, DataGridViewCellEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components before the base form's own cleanup.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
