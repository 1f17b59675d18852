/*
 * Implements the price-list edit form's custom painting, rounding and description controls, header
 * tick-all, validation, saving, deletion, in-place switching to another price list, and close
 * handling. Saving writes the info table first, then only the item rows whose SaveCols values
 * really changed, as found by LayDongCanLuu. Save clears the pending audit entries and records new
 * ones, and AfterSave commits them and resets the original-price column. The dangNapLuoi flag
 * blocks saving, editing and leaving while the grid is loading. Switching price lists and closing
 * the form both go through ConfirmLeaveBangGia, so unsaved changes are saved, discarded or kept
 * first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_BangGiaV2 : SydaraFormEdit, IFormAddTap
    {
        #region Giao diện bằng mã
        /// <summary>
        /// Paints lblLoaiBG as a rounded pill whose colour pair depends on LoaiBG. BGMua and BGSi
        /// get their own pairs, and every other type falls to the default pair.
        /// </summary>
        private void lblLoaiBG_Paint(object sender, PaintEventArgs e)
        {
            Color bg, fg;
            switch (LoaiBG)
            {
                case LoaiBangGia.BGMua:
                    bg = Color.FromArgb(254, 243, 199); fg = Color.FromArgb(146, 64, 14);
                    break;
                case LoaiBangGia.BGSi:
                    bg = Color.FromArgb(209, 250, 229); fg = Color.FromArgb(6, 95, 70);
                    break;
                default:
                    bg = Color.FromArgb(219, 234, 254); fg = Color.FromArgb(30, 64, 175);
                    break;
            }

            Graphics g = e.Graphics;
            // Clears to the parent's back colour so the corners outside the rounded path blend in,
            // falling back to white when the label has no parent.
            g.Clear(lblLoaiBG.Parent != null ? lblLoaiBG.Parent.BackColor : Color.White);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Width and height are reduced by one so the anti-aliased edge of the path stays
            // inside the control.
            Rectangle rect = new Rectangle(0, 0, lblLoaiBG.Width - 1, lblLoaiBG.Height - 1);

            // A corner radius of half the height makes the two ends fully round, so the badge
            // reads as a pill.
            using (GraphicsPath path = DuongBoGoc(rect, rect.Height / 2))
            using (SolidBrush brush = new SolidBrush(bg))
            {
                g.FillPath(brush, path);
            }
            TextRenderer.DrawText(g, lblLoaiBG.Text, lblLoaiBG.Font, rect, fg,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }

        /// <summary>
        /// With a 40-pixel-wide button and text measuring 16 pixels high, the origin lands at x =
        /// 20 + 8 = 28. After the 90° rotation the text extends 16 pixels toward smaller x, so it
        /// covers 12 to 28 and is centred on 20.
        /// </summary>
        private void btnMoRong_Paint(object sender, PaintEventArgs e)
        {
            // Vẽ chữ dọc 90°, căn giữa theo bề ngang nút nhờ MeasureString.
            Graphics g = e.Graphics;
            string text = T("dieuChinhDongLoat", "Điều chỉnh giá đồng loạt");
            using (Font font = new Font("Segoe UI", 9.0f, FontStyle.Bold))
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(55, 65, 81)))
            {
                SizeF ts = g.MeasureString(text, font);
                // The graphics state is saved so the translate and rotate do not leak into any
                // painting that follows on the same Graphics.
                GraphicsState state = g.Save();
                g.TranslateTransform(btnMoRong.Width / 2f + ts.Height / 2f, 44f);
                g.RotateTransform(90f);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.DrawString(text, font, brush, 0f, 0f);
                g.Restore(state);
            }
        }

        #region Tô màu + lọc nhóm + Trạng thái giá
        /// <summary>
        /// Owner-draws each group node across the full client width: the name on the left with an
        /// ellipsis, and the count right-aligned on the right.
        /// </summary>
        private void trvNhom_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Bên trái tên nhóm, bên phải số mặt hàng (chữ phụ) — hai phần tách bằng TAB trong Text của node.
            if (e.Node == null || e.Bounds.Height <= 0) return;

            string text = e.Node.Text ?? "";
            int tab = text.IndexOf('\t');
            string ten = tab >= 0 ? text.Substring(0, tab) : text;
            string soMa = tab >= 0 ? text.Substring(tab + 1) : "";
            bool selected = (e.State & TreeNodeStates.Selected) != 0;
            // The row rectangle runs from the node's X to two pixels short of the tree's right
            // edge, so the background fills the whole line and not just the text bounds.
            var rowRect = new Rectangle(e.Bounds.X, e.Bounds.Y, trvNhom.ClientSize.Width - e.Bounds.X - 2, e.Bounds.Height);

            using (SolidBrush back = new SolidBrush(selected ? MauChonNen : trvNhom.BackColor))
                e.Graphics.FillRectangle(back, rowRect);

            // A bold font is created only for the selected node. The unselected case borrows
            // trvNhom.Font, which belongs to the tree, so the finally block disposes the font only
            // when it was created here.
            Font font = selected ? new Font(trvNhom.Font, FontStyle.Bold) : trvNhom.Font;
            try
            {
                // The count box is 58 pixels wide, ending 6 pixels from the right. In a 300-pixel
                // row it spans 236 to 294, and the name box (width minus 70) ends at 232, so the
                // two never overlap.
                var soMaRect = new Rectangle(rowRect.Right - 64, rowRect.Y, 58, rowRect.Height);
                TextRenderer.DrawText(e.Graphics, soMa, trvNhom.Font, soMaRect, MauChuPhu,
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                var tenRect = new Rectangle(rowRect.X + 2, rowRect.Y, rowRect.Width - 70, rowRect.Height);
                TextRenderer.DrawText(e.Graphics, ten, font, tenRect, selected ? MauChonChu : Color.FromArgb(31, 41, 55),
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            finally
            {
                if (selected) font.Dispose();
            }
        }

        /// <summary>
        /// Gộp "Tên nhóm" + số mặt hàng vào Text của một node, phân cách bằng TAB
        /// để trvNhom_DrawNode vẽ hai phần riêng.
        /// </summary>
        private static string TextNodeNhom(string ten, int soMa)
        {
            // The count is formatted with N0, so group separators follow the current culture, for
            // example 1234 becomes "1,234" under en-US.
            return ten + "\t" + soMa.ToString("N0");
        }
        #endregion
        #endregion

        #region Logic điều chỉnh giá
        /// <summary>
        /// Any level of zero or below maps to the "no rounding" label. Other levels are formatted
        /// with N0 into the "to N đ" text.
        /// </summary>
        private static string LamTronText(int muc)
        {
            return muc <= 0 ? T("lamTron0", "Không làm tròn") : string.Format(T("lamTronDen", "Đến {0:N0} đ"), muc);
        }

        /// <summary>
        /// Builds the four-row source for cboLamTron: Code holds the level as a string and Name
        /// holds its label. Because the combo's value column is Name, every lookup elsewhere
        /// compares label text, not numbers.
        /// </summary>
        private static DataTable DanhSachLamTron()
        {
            var storage = new DataTable();
            storage.Columns.Add("Code");
            storage.Columns.Add("Name");
            foreach (int muc in new[] { 0, 100, SoDongCanXacNhan, 1000 })
            {
                // Row order follows the array: 0, 100, the SoDongCanXacNhan level, then 1000.
                storage.Rows.Add(muc.ToString(), LamTronText(muc));
            }
            return storage;
        }

        private void DongBoLamTron()
        {
            // Đồng bộ nhãn cboLamTron theo đúng radio đang chọn.
            int muc = radLamTron100.Checked ? 100 : radLamTron500.Checked ? SoDongCanXacNhan : radLamTron1000.Checked ? 1000 : 0;
            string text = LamTronText(muc);
            // The value is assigned only when it differs, which avoids raising the combo's change
            // handling again when the two controls already agree.
            if (Convert.ToString(cboLamTron.SelectedValue) != text)
            {
                cboLamTron.SelectedValue = text;
            }
        }

        private void ChonLamTronTheoCombo()
        {
            // Người dùng đổi dropdown -> chọn radio tương ứng.
            string text = Convert.ToString(cboLamTron.SelectedValue);
            // Reverses DongBoLamTron: the selected label is matched against each level's label.
            // Any unmatched or empty value selects radLamTron0.
            FlatRadioButton chon = text == LamTronText(100) ? radLamTron100
                : text == LamTronText(SoDongCanXacNhan) ? radLamTron500
                : text == LamTronText(1000) ? radLamTron1000
                : radLamTron0;
            // Setting Checked only when it is false keeps an already-selected radio from re-firing
            // its handlers.
            if (!chon.Checked) chon.Checked = true;
        }

        /// <summary>
        /// Refreshes the two helper sentences under the percent and amount inputs. Both colours are
        /// reset to MauChuPhu first, so a previous error colour does not stay after the input
        /// becomes valid.
        /// </summary>
        private void CapNhatCauMoTa()
        {
            double pt = txtGiaTri.GetDouble();
            lblCauPT.ForeColor = MauChuPhu;
            // Zero or negative input shows the prompt, and GiamQua100 switches to the error
            // colour. Otherwise the percent is shown with up to two decimals, so 12.5 prints as
            // 12.5 and 10 prints as 10.
            if (pt <= 0)
            {
                lblCauPT.Text = T("cauPTNhap", "Nhập số % muốn tăng / giảm.");
            }
            else if (GiamQua100)
            {
                lblCauPT.ForeColor = MauLoi;
                lblCauPT.Text = T("giamQua100", "Giảm tối đa 100%.");
            }
            else
            {
                lblCauPT.Text = string.Format(radGiamPT.Checked
                    ? T("cauGiamPT", "Giảm {0:#,0.##}% so với giá hiện tại.")
                    : T("cauTangPT", "Tăng {0:#,0.##}% so với giá hiện tại."), pt);
            }

            double tien = txtSoTien.GetDouble();
            lblCauTien.ForeColor = MauChuPhu;
            if (tien <= 0)
            {
                // When radDatGia is checked, the amount is a new absolute price rather than a
                // change, so both the prompt and the sentence use the "set price" wording.
                lblCauTien.Text = radDatGia.Checked ? T("cauDatNhap", "Nhập giá mới cho các dòng.") : T("cauTienNhap", "Nhập số tiền muốn tăng / giảm.");
            }
            else
            {
                lblCauTien.Text = string.Format(radDatGia.Checked
                    ? T("cauDatGia", "Đặt giá = {0:N0} đ cho các dòng.")
                    : radGiamTien.Checked ? T("cauGiamTien", "Giảm {0:N0} đ mỗi dòng giá.")
                    : T("cauTangTien", "Tăng {0:N0} đ mỗi dòng giá."), tien);
            }
        }
        #endregion

        #region Thêm hàng từ self-list
        /// <summary>
        /// Each guard returns silently: editing or adding not allowed, no new row, no MaHang
        /// column, or a hidden MaHang cell.
        /// </summary>
        private void ThemMaHang()
        {
            // Đưa con trỏ tới ô mã hàng của dòng mới rồi bắt đầu sửa.
            if (!g.AllowEditing || !g.AllowAddNew || g.NewRowIndex < 0) return;
            if (!g.Columns.Contains("MaHang")) return;
            g.Focus();
            DataGridViewCell cell = g.Rows[g.NewRowIndex].Cells["MaHang"];
            // A hidden cell is skipped because DataGridView refuses to make an invisible cell
            // current.
            if (!cell.Visible) return;
            g.CurrentCell = cell;
            // Passing true to BeginEdit selects the cell's whole content, so typing replaces it.
            g.BeginEdit(true);
        }
        #endregion

        #region Tiêu đề tiết bảng giá
        /// <summary>
        /// Vẽ ô tick ở tiêu đề cột Chọn theo trạng thái tick tất cả các dòng đang hiện.
        /// </summary>
        private void g_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Acts only on the column-header cell (RowIndex -1) of the ColChon column. All other
            // cells keep default painting.
            if (e.RowIndex != -1 || e.ColumnIndex < 0 || g.Columns[e.ColumnIndex].Name != ColChon) return;

            if (!e.Handled)
            {
                // Paints every part except the content foreground, so the header keeps its
                // background and borders while the checkbox below replaces the header text. The
                // e.Handled check keeps this from painting twice if the cell was already handled.
                e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
                e.Handled = true;
            }

            Size glyph = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.UncheckedNormal);
            // Centres the glyph: in a 40-pixel cell with a 13-pixel glyph, the x offset is (40 -
            // 13) / 2 = 13.
            Point diem = new Point(e.CellBounds.X + (e.CellBounds.Width - glyph.Width) / 2, e.CellBounds.Y + (e.CellBounds.Height - glyph.Height) / 2);
            CheckBoxRenderer.DrawCheckBox(e.Graphics, diem, tickTatCaDangHien ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
        }

        /// <summary>
        /// Toggles the tick of every row currently shown in g. It requires the ColChon header,
        /// editing allowed and a non-null Table.
        /// </summary>
        private void g_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || g.Columns[e.ColumnIndex].Name != ColChon || !g.AllowEditing) return;
            if (g.Table == null) return;
            // EndEdit commits any cell still being edited, so the bulk assignment below is not
            // overwritten by that pending edit.
            g.EndEdit();

            // Click đầu = tick TẤT CẢ các dòng đang hiện, click lần hai = bỏ tick tất cả.
            bool tick = !tickTatCaDangHien;

            // Chỉ duyệt các dòng đang hiển thị — không động vào hàng đã bị lọc khỏi màn hình.
            var visibleMa = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The new-row placeholder is skipped because it has no data row. Keys are compared
            // case-insensitively, so "ab01" and "AB01" count as the same item.
            for (int i = 0; i < g.Rows.Count; i++)
            {
                var drVis = i == g.NewRowIndex ? null : g.GetDataRow(i);
                if (drVis != null)
                {
                    visibleMa.Add(Convert.ToString(drVis["MaHang"]));
                }
            }

            // Tắt Redraw trong lúc tick hàng loạt để grid không vẽ lại sau từng dòng.
            g.Redraw = false;
            try
            {
                foreach (DataRow dr in g.Table.Rows)
                {
                    // Table rows are matched to visible rows by MaHang, so deleted rows and rows
                    // filtered out of view are left untouched.
                    if (dr.RowState == DataRowState.Deleted || !visibleMa.Contains(Convert.ToString(dr["MaHang"]))) continue;

                    // Chỉ gán khi giá trị thật sự đổi.
                    if (!TalriRo.CoreCols.GetBool(ColChon, dr, false).Equals(tick)) dr[ColChon] = tick;
                    // When ChiDoiCotTick reports that only the tick column changed, AcceptChanges
                    // returns the row to Unchanged, so a tick alone does not show up as an unsaved
                    // change.
                    if (dr.RowState == DataRowState.Modified && ChiDoiCotTick(dr)) dr.AcceptChanges();
                }
            }
            finally
            {
                g.Redraw = true;
            }
            // With no visible rows the header stays unticked even after a "tick all" click.
            tickTatCaDangHien = tick && visibleMa.Count > 0;
            // Invalidate repaints the header checkbox, and UpdateChenhLech then recomputes from
            // the new ticks.
            g.Invalidate();
            UpdateChenhLech();
        }
        #endregion

        #region Thuộc tính, thông số
        /// <summary>
        /// Sets lblTenBangGia from LoaiBG; a type outside the four cases keeps the existing label
        /// text. The window title then appends " - thêm mới" in new mode, or Entity.ID1 otherwise.
        /// </summary>
        private void ShowTitle()
        {
            switch (LoaiBG)
            {
                case LoaiBangGia.BGMua:
                    lblTenBangGia.Text = T("bgMua", "Bảng giá mua");
                    break;

                case LoaiBangGia.BGLe:
                    lblTenBangGia.Text = T("bgLe", "Bảng giá lẻ");
                    break;

                case LoaiBangGia.BGSi:
                    lblTenBangGia.Text = T("bgSi", "Bảng giá sỉ");
                    break;

                case LoaiBangGia.BGVc:
                    lblTenBangGia.Text = T("bgVc", "Bảng giá VC");
                    break;
            }
            string text = lblTenBangGia.Text;

            if (Entity.IsNewMode)
            {
                Text = text + @" - thêm mới";
            }
            else
            {
                Text = text + @" " + Entity.ID1;
            }

            CapNhatTieuDe();
        }
        #endregion

        #region Nhập liệu, thay đổi dữ liệu
        /// <summary>
        /// Both lookup combos use LookupBangGiaMua for BGMua and LookupBangGiaSi for every other
        /// type, including BGLe and BGVc.
        /// </summary>
        protected override void Setupform()
        {
            // Dropdown mã bảng giá — lookup theo loại bảng giá.
            cboMaBGOld.aaInsertRowNull = true;
            cboMaBGOld.LookupKey = LoaiBG == LoaiBangGia.BGMua ? typeof(LookupBangGiaMua) : typeof(LookupBangGiaSi);
            cboBGNguon.aaInsertRowNull = true;
            cboBGNguon.LookupKey = LoaiBG == LoaiBangGia.BGMua ? typeof(LookupBangGiaMua) : typeof(LookupBangGiaSi);

            g.WithMergeColumns("MaHang", "TenHang");

            // Each grid handler is attached once here, so calling Setupform again would attach
            // them a second time.
            g.AfterEdit += g_AfterEdit;
            g.Resize += (s, e) => FitTenHangSau();
            g.CellFormatting += g_CellFormatting;
            g.CellToolTipTextNeeded += g_CellToolTipTextNeeded;
            g.CellContentClick += g_CellContentClick;
            g.CellPainting += g_CellPainting;
            g.ColumnHeaderMouseClick += g_ColumnHeaderMouseClick;

            // cboLamTron — 4 mức làm tròn.
            cboLamTron.ValueColumnName = "Name";
            cboLamTron.DataSource = DanhSachLamTron();
            cboLamTron.SelectedValue = LamTronText(0);

            GiaoDienMockup();
        }
        #endregion

        #region Kiểm tra
        /// <summary>
        /// aaDeleteRowNull runs before validation, so CheckDataBeforeSave sees g as it is after
        /// that call. Any message shows a warning and stops the save before base.BeforeSave runs.
        /// </summary>
        private bool BeforeSaveV1()
        {
            g.aaDeleteRowNull();

            string tb = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(tb))
            {
                Msg.Warning(tb);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Kiểm tra bảng giá trước khi lưu — trả về nội dung lỗi, chuỗi rỗng nếu hợp lệ.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            // Messages are collected with CRLF separators so every problem shows in one warning.
            // The empty string returned when valid is what BeforeSaveV1 tests.
            string tb = "";
            string tbMa = "";
            if (txtMaBG.IsEmpty)
            {
                tb = "Chưa nhập mã bảng giá." + "\r\n";
            }
            if (!txtMaBG.IsValidNhapMa(ref tbMa))
            {
                tb += "Mã bảng giá " + tbMa + "\r\n";
            }

            // The duplicate-code query runs only for a new, non-empty code; an existing price list
            // keeps its own code.
            if (Entity.IsNewMode && !txtMaBG.IsEmpty && BangGiaRepository.Exists(txtMaBG.Text.Trim()))
            {
                tb += string.Format(T("trungMaBG", "Mã bảng giá [{0}] đã tồn tại." + "\r\n"), txtMaBG.Text.Trim());
            }

            if (txtTenBG_V.IsEmpty)
            {
                tb += "Chưa nhập tên bảng giá." + "\r\n";
            }

            // At least one non-deleted row with a non-empty MaHang is required, so a grid with
            // only blank or deleted rows fails.
            bool hasRow = g.Table != null && g.Table.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(Convert.ToString(r["MaHang"])));
            if (!hasRow)
            {
                tb += "Chưa nhập hàng hoá và giá." + "\r\n";
            }

            return tb;
        }
        #endregion

        #region Thay đổi dữ liệu
        /// <summary>
        /// GetChanges returns the Added, Deleted and Modified rows; Modified rows whose SaveCols
        /// values all equal their originals are then removed. A row where only the tick column
        /// changed is dropped this way.
        /// </summary>
        private static DataTable LayDongCanLuu(DataTable dt)
        {
            var changed = dt?.GetChanges();
            if (changed == null) return null;
            // ToList snapshots the rows so removing them during the loop does not break the
            // enumeration.
            foreach (var dr in changed.Rows.Cast<DataRow>().ToList())
            {
                if (dr.RowState != DataRowState.Modified) continue;
                bool conGiaTri = SaveCols.Any(c => changed.Columns.Contains(c) && !Equals(dr[c, DataRowVersion.Original], dr[c, DataRowVersion.Current]));
                if (!conGiaTri) changed.Rows.Remove(dr);
            }
            // Returns null instead of an empty table, so callers check only for null.
            return changed.Rows.Count == 0 ? null : changed;
        }
        #endregion

        #region Lưu
        protected override bool BeforeSave()
        {
            if (dangNapLuoi)
            {
                Msg.Warning(T("dangTaiCho", "Bảng giá đang tải, vui lòng đợi tải xong."));
                return false;
            }
            return BeforeSaveV1();
        }

        /// <summary>
        /// While loading, editing is refused. A cancelled price list (Huy) can be restored on
        /// confirmation, which clears Huy, sets SuDung, and clears Huy on every item row.
        /// </summary>
        protected override bool PreEdit()
        {
            if (dangNapLuoi)
            {
                Msg.Warning(T("dangTaiCho", "Bảng giá đang tải, vui lòng đợi tải xong."));
                return false;
            }

            // Bảng giá đã hủy thì hỏi khôi phục
            if (dtInfo?.Rows?.Count > 0 && TalriRo.CoreCols.GetBool("Huy", dtInfo.Rows[0], false) && Msg.Question(T("khoiPhuc", "Bạn có muốn khôi phục bảng giá này không?"), "") == DialogResult.Yes)
            {
                dtInfo.Rows[0]["Huy"] = 0; dtInfo.Rows[0]["SuDung"] = 1;
                foreach (DataRow dritem in Entity.dtItem.Rows)
                {
                    dritem["Huy"] = 0;
                }
            }

            // Runs before base.PreEdit, every time editing starts, whether or not a restore
            // happened.
            BangGiaRepository.InsertMissingItems(txtMaBG.Text, lg);
            return base.PreEdit();
        }

        protected override void Save(WelteRex.DbExecutor db)
        {
            // Clears audit entries left from an earlier attempt, so only this save's changes are
            // recorded.
            audit.ClearPending();

            if (Entity.IsNewMode)
            {
                if (!Entity.IsAutoID)
                {
                    // Without auto IDs, the typed code becomes the ID. Every Added grid row is
                    // then stamped with it, assigning only where the value differs.
                    strID1 = txtMaBG.Text.Trim();
                }

                g.Redraw = false;
                try
                {
                    foreach (DataRow dr in g.Table.Rows)
                    {
                        if (dr.RowState == DataRowState.Added && !string.Equals(Convert.ToString(dr["MaBG"]), strID1, StringComparison.Ordinal)) dr["MaBG"] = strID1;
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }

            bool laBgLe = LoaiBangGia.BGLe == LoaiBG;
            Entity.drInfo["LoaiBG"] = (int)LoaiBG;
            Entity.drInfo["Huy"] = 0;
            Entity.drInfo["MaBG"] = strID1;
            // Forces MaBGMacDinh to 1 for BGLe regardless of chkMaBGMacDinh.
            if (laBgLe) Entity.drInfo["MaBGMacDinh"] = 1; // Bảng giá Lẻ luôn là mặc định.

            DataTable dtInfoDoi = dtInfo.GetChanges();
            bool coDongInfo = dtInfoDoi != null;
            // The info row is written only when it has changes. That same flag also controls the
            // counter increment and the default-price-list update further down.
            if (coDongInfo) db.UpdateTable("select * from S00T_DMGiaBan_Info", dtInfoDoi);

            // Only rows that LayDongCanLuu keeps are sent to BulkSaveItems, which reports progress
            // through ShowSaveProgress. Its result becomes the pending audit entries.
            DataTable dtCanLuu = LayDongCanLuu(g.Table);

            if (dtCanLuu != null)
            {
                // Lưu các dòng thay đổi trong một lần.
                var suaDoi = BangGiaRepository.BulkSaveItems(db, dtCanLuu, strID1, ShowSaveProgress);
                audit.RecordPending(suaDoi);
            }

            // The ID counter advances only for a new price list whose info row was actually
            // written.
            if (coDongInfo && Entity.IsNewMode) Entity.Counter.IncreID2(db);

            if (coDongInfo) BangGiaRepository.SaveMacDinh(db, LoaiBG, txtMaBG.Text, chkMaBGMacDinh.Checked);
        }

        /// <summary>
        /// The audit entries recorded in Save are committed only here, after base.AfterSave, and
        /// the sidebar reloads with strID1.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            audit.CommitPending();
            sidebarBangGia.LoadDataAsync(strID1);
            dtInfo?.AcceptChanges();
            var dt = g.Table;
            if (dt != null)
            {
                g.Redraw = false;
                try
                {
                    // Đặt lại cột giá gốc bằng giá vừa lưu.
                    if (dt.Columns.Contains(ColGiaGoc))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr.RowState == DataRowState.Deleted) continue;
                            double gia = TalriRo.Fields.ToDouble(dr["Gia1"], 0);
                            if (dr[ColGiaGoc] == DBNull.Value || TalriRo.Fields.ToDouble(dr[ColGiaGoc], 0) != gia)
                            {
                                dr[ColGiaGoc] = gia;
                            }
                        }
                    }
                    // AcceptChanges comes after the baseline update, so those assignments do not
                    // appear as new unsaved changes.
                    dt.AcceptChanges();
                }
                finally
                {
                    g.Redraw = true;
                }
            }
            // Clearing lanApDungTruoc and disabling btnHoanTac means an adjustment applied before
            // the save can no longer be undone.
            lanApDungTruoc = null;
            btnHoanTac.Enabled = false;
            UpdateChenhLech();
        }
        void ShowSaveProgress(string text)
        {
            lblInfo.Text = text;
            // Text starting with "Đã lưu" shows green and anything else blue. Refresh repaints the
            // label immediately instead of waiting for the next paint cycle.
            lblInfo.ForeColor = text.StartsWith("Đã lưu") ? Color.Green : Color.Blue;
            lblInfo.Refresh();
        }

        #endregion

        #region Xóa
        /// <summary>
        /// BGLe can never be deleted. After the user confirms, the form closes whether the delete
        /// ran or CanDelete refused it; only answering No keeps it open.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (LoaiBangGia.BGLe == LoaiBG)
            {
                Msg.Warning(T("khongXoaBGLe", "Không được phép xóa bảng giá bán lẻ."));
                return;
            }

            if (Msg.ConfirmDelete(txtMaBG.Text) == DialogResult.No) return;

            // Nếu là bảng giá mặc định thì phải chọn bảng giá mặc định khác mới được xoá.
            if (!BangGiaRepository.CanDelete(LoaiBG))
            {
                Msg.Warning(T("canBGMacDinh", "Phải tồn tại 1 bảng giá mặc định . không được phép xóa"));
            }
            else
            {
                BangGiaRepository.Delete(txtMaBG.Text, LoaiBG);
                Msg.DeleteOk();
            }
            Close();
        }
        #endregion

        #region Đổi bảng giá trực tiếp (không đóng form)

        /// <summary>
        /// Hỏi lưu nếu còn thay đổi chưa lưu — trả true nếu tiếp tục đổi bảng giá,
        /// false nếu đang tải, Lưu thất bại hoặc người dùng bấm Ở lại.
        /// </summary>
        private bool ConfirmLeaveBangGia()
        {
            // Returns false while loading, so nothing can switch or close mid-load through this
            // path.
            if (dangNapLuoi) return false;
            var dtDong = LayDongCanLuu(g.Table);
            var dtInfoDoiCho = dtInfo?.GetChanges();
            // LayDongCanLuu is used here as in Save, so tick-only or value-neutral edits do not
            // trigger the prompt.
            bool coThayDoi = (dtDong != null && dtDong.Rows.Count > 0) || (dtInfoDoiCho != null && dtInfoDoiCho.Rows.Count > 0);
            if (!coThayDoi) return true;

            string tenBG = !string.IsNullOrEmpty(txtTenBG_V.Text.Trim()) ? txtTenBG_V.Text.Trim() : strID1;
            string message = string.Format(
                T("hoiLuuKhiDoiBG", "Bảng giá \"{0}\" đang có thay đổi chưa lưu.\nBạn có muốn lưu trước khi tiếp tục?"), tenBG);
            DialogResult r = Msg.Ask(message, "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                new[] { T("luu", "Lưu"), T("khongLuu", "Không lưu"), T("oLai", "Ở lại") });

            if (r == DialogResult.Yes)
            {
                // Đang ở chế độ xem thì chuyển tạm sang sửa để lưu được.
                if (Mode == Status_Form.View) { Mode = Status_Form.Update; btnF4.Enabled = true; }
                btnF4.PerformClick();
                var dtDongSau = LayDongCanLuu(g.Table);
                var dtInfoSau = dtInfo?.GetChanges();
                // The save result is judged by rechecking for changes: it returns true only if no
                // item or info changes remain, so a failed validation keeps the user on the
                // current price list.
                return (dtDongSau == null || dtDongSau.Rows.Count == 0) && (dtInfoSau == null || dtInfoSau.Rows.Count == 0);
            }
            if (r == DialogResult.No)
            {
                // "Không lưu" discards both tables' pending changes and continues. Any other
                // answer, including closing the dialog, counts as "Ở lại".
                g.Table?.RejectChanges();
                dtInfo?.RejectChanges();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Nạp bảng giá <paramref name="newMaBG"/> ngay trên form hiện tại, không đóng form —
        /// nhật ký và lần áp dụng của bảng giá trước bị bỏ.
        /// </summary>
        private void ChuyenBangGia(string newMaBG, LoaiBangGia newLoaiBG)
        {
            // HuyNapLuoi runs first, so a grid load still running for the previous price list is
            // stopped before the identity fields change.
            if (string.IsNullOrEmpty(newMaBG)) return;
            HuyNapLuoi();
            lanApDungTruoc = null;

            LoaiBG = newLoaiBG;
            strID1 = newMaBG;
            Mode = Status_Form.View;

            // Phiên nhật ký mới cho bảng giá vừa chuyển sang.
            audit = new BangGiaAuditBatcher(() => string.IsNullOrEmpty(txtMaBG.Text.Trim()) ? strID1 : txtMaBG.Text.Trim());

            ShowTitle();
            CapNhatTieuDe();
            // The FormLoading dispatch must come before the header fields below are filled,
            // because they are read from Entity.drInfo.
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.FormLoading });

            // Reset trạng thái "có thay đổi chưa lưu" của bảng giá vừa rời đi — nếu không, Close() sẽ
            // hỏi tiếp "có muốn lưu không" một lần nữa dù người dùng vừa chọn Không lưu ở prompt đổi bảng.
            dtInfo?.AcceptChanges();
            if (Entity.drInfo != null)
            {
                txtMaBG.Text = TalriRo.CoreCols.GetString("MaBG", Entity.drInfo);
                txtTenBG_V.Text = TalriRo.CoreCols.GetString("TenBG_V", Entity.drInfo);
                txtMoTa.Text = TalriRo.CoreCols.GetString("MoTa", Entity.drInfo);
                // The dates, flags and texts are copied with the CoreCols getters, using false as
                // the default for the two checkboxes.
                dtpTuNgay.Value = TalriRo.CoreCols.GetDateTime("TuNgay", Entity.drInfo);
                dtpDenNgay.Value = TalriRo.CoreCols.GetDateTime("DenNgay", Entity.drInfo);
                chkSuDung.Checked = TalriRo.CoreCols.GetBool("SuDung", Entity.drInfo, false);
                chkMaBGMacDinh.Checked = TalriRo.CoreCols.GetBool("MaBGMacDinh", Entity.drInfo, false);
            }

            CapNhatTieuDe();
            cboMaBGOld.Visible = false;
            // After a switch, cboMaBGOld is hidden and the header is given a fixed height.
            pnlHeader.Height = 334;
        }
        #endregion

        #region Đóng form

        /// <summary>
        /// Đang tải thì hủy tải rồi đóng; ngược lại hỏi lưu thay đổi trước khi đóng.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // While loading, the load is cancelled and the form closes without a save prompt.
            // Otherwise a false from ConfirmLeaveBangGia cancels the close.
            if (dangNapLuoi) HuyNapLuoi();
            else if (!ConfirmLeaveBangGia()) { e.Cancel = true; return; }
            HuyNapLuoi();
            // Cancels and drops ggnCts, disposes the audit batcher, and stops and disposes the
            // preview timer, setting references to null so they are not used after the form
            // closes.
            ggnCts?.Cancel();
            ggnCts = null;
            audit?.Dispose();
            xemTruocTimer?.Stop();
            xemTruocTimer?.Dispose();
            xemTruocTimer = null;
            base.OnFormClosing(e);
        }
        #endregion
    }
}
