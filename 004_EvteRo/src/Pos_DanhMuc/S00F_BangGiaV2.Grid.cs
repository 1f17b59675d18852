using TalriRo;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_BangGiaV2 : SydaraFormEdit, IFormAddTap
    {
        protected override void SetEnableControl(bool IsEnable)
        {
            // Loading blocks editing even in Add and Edit mode.
            bool moLuoi = IsEnable && !dangNapLuoi;
            g.AllowEditing = moLuoi;
            bool moDC = moLuoi && dieuChinhMo;
            pnlDCBody.Enabled = moDC;
            btnApDung.Enabled = moDC;
            // Undo needs a previous apply to restore.
            btnHoanTac.Enabled = moDC && lanApDungTruoc != null;
            btnMoDieuChinh.Visible = !dieuChinhMo;                          // nút này chỉ hiện khi nhóm điều chỉnh đang gập
            btnMoDieuChinh.Enabled = moLuoi;
            btnMoDieuChinh.Text = moLuoi ? T("moDieuChinh", "Bấm để mở điều chỉnh giá") : T("moDieuChinhSua", "Bấm Sửa để điều chỉnh giá");
            // Nhóm điều chỉnh đang gập mà tiêu điểm còn nằm trong nó thì đưa tiêu điểm về tên bảng giá.
            Control hoat = ActiveControl;
            if (Mode == Status_Form.Add && !dieuChinhMo && (hoat == null || hoat == pnlDieuChinh || pnlDieuChinh.Contains(hoat)))
                FocusTenBangGia();
            btnHoanTacTatCa.Enabled = moLuoi;
            bool themMoi = Mode == Status_Form.Add;
            cboMaBGOld.Visible = themMoi;
            // Add mode is 30 px taller, and Add is the only mode where cboMaBGOld is shown.
            pnlHeader.Height = themMoi ? 364 : 334;
            // Deferred until the pending layout is done. BeginInvoke is skipped while there is no
            // handle.
            if (IsHandleCreated) BeginInvoke(new Action(() => { pnlDCBody.AutoScrollPosition = new Point(0, 0); DongBoLamTron(); }));

            RequestXemTruoc();
            btnLayDSHH.Enabled = moLuoi;
            btnThemMa.Enabled = moLuoi && g.AllowAddNew;
            // These stay usable in read-only mode and are disabled only while loading.
            btnDeleteRow.Enabled = !dangNapLuoi;
            btnF8.Enabled = !dangNapLuoi;
            chkDaDoiGia.Enabled = !dangNapLuoi;
            trvNhom.Enabled = !dangNapLuoi;
            if (sidebarBangGia != null) sidebarBangGia.AllowSelection = !dangNapLuoi;
            // Set last, so a base price list never gets F3 or F5 whatever the earlier lines
            // decided.
            if (LoaiBangGia.BangGiaGoc == LoaiBG)
            {
                btnF3.Enabled = false;
                btnF5.Enabled = false;
            }
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S00F_BangGia.g", 0);
            ApplyExtraColumns();
        }

        protected override void NewMode()
        {
            dieuChinhMo = false;
            BindData();
            sidebarBangGia.SetSelectedMaBG(string.Empty, false);
            base.Entity.drInfo["Huy"] = 0;
            base.Entity.drInfo["SuDung"] = 1;
            base.Entity.drInfo["MaBG"] = base.strID1;
            base.Entity.drInfo["LoaiBG"] = (int)LoaiBG;

            txtMaBG.Text = base.strID1;
            maNguonDaChep = null;
            nguoiDungChonNguon = false;
            XoaNguonChep();                                                 // Nguồn cũ không được chép vào một tên mới
            SetEnableControl(true);
            // The code can be typed only when IDs are not generated automatically.
            txtMaBG.AllowEdit = !base.Entity.IsAutoID;                      // Chế độ thêm mới
        }

        protected override void ReadOnlyMode()
        {
            dieuChinhMo = false;
            BindData();
            sidebarBangGia.SetSelectedMaBG(base.strID1, false);
            txtMaBG.AllowEdit = false;
        }

        protected override void EditMode()
        {
            dieuChinhMo = false;
            lanApDungTruoc = null;
            // Keeps rows already shown instead of reloading or restarting a background load.
            if (g.DataSource == null || g.Table == null)      // Lưới chưa có dữ liệu thì nạp
                BindData();
            sidebarBangGia.SetSelectedMaBG(base.strID1, false);
            txtMaBG.AllowEdit = false;
            txtTenBG_V.Focus();
        }

        private void BindData()
        {
            // Stops any running load first, otherwise two loads would fill the same table.
            HuyNapLuoi();                                                   // Bảng giá khác đang nạp — không thì hai luồng cùng nạp vào một bảng
            lanApDungTruoc = null;
            // Uses the form's code when the entity has no ID1 yet.
            string maKeCho = string.IsNullOrEmpty(base.Entity.ID1) ? base.strID1 : base.Entity.ID1;
            // Load in the background only for an existing price list whose item table is still
            // empty. New lists and tables that already have rows are bound directly.
            bool nenNap = !base.Entity.IsNewMode && !string.IsNullOrEmpty(maKeCho)
                          && base.Entity.dtItem != null && base.Entity.dtItem.Rows.Count == 0;

            // Bảng giá đã có mà chưa có dòng nào thì dựng khung cùng cột rồi nạp dần từng lô.
            g.Redraw = false;
            try
            {
                PrepareItemTable(base.Entity.dtItem);
                // For a background load the grid gets an empty Clone with the same columns. It
                // shows only the first batch as a preview, while the full rows stream into
                // Entity.dtItem, which is not bound to the grid until the load finishes.
                g.DataSource = nenNap ? base.Entity.dtItem.Clone() : base.Entity.dtItem;
                txtMaBG.Text = base.Entity.ID1;
            }
            finally { g.Redraw = true; }
            ApplyExtraColumns();

            if (nenNap) StartNapLuoi(maKeCho, base.Entity.dtItem, (DataTable)g.DataSource);
            else { BuildTreeNhom(); UpdateChenhLech(); }
        }

        /// <summary>
        /// Dừng luồng nạp đang chạy và mở lại các điều khiển theo chế độ hiện tại.
        /// </summary>
        private void HuyNapLuoi()
        {
            // Bumping the session number makes every callback queued by an older load fail its
            // phien != phienNap check, so late batches and the late continuation of that load
            // change nothing.
            phienNap++;                                                     // Báo cho luồng nền đang chạy biết nó đã lỡ nhịp
            if (napCts != null) { napCts.Cancel(); napCts = null; }
            if (dangNapLuoi)
            {
                dangNapLuoi = false;
                // Controls reopen here only if a load had locked them.
                SetEnableControl(Mode == Status_Form.Add || Mode == Status_Form.Edit);
            }
        }

        private void StartNapLuoi(string maBG, DataTable full, DataTable preview)
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            napCts = cts;
            // Each load takes its own session number. The callbacks and the continuation compare
            // against it rather than against napCts, because HuyNapLuoi clears napCts.
            int phien = ++phienNap;
            CancellationToken token = cts.Token;

            dangNapLuoi = true;
            // Runs after dangNapLuoi is set, so grid editing and the buttons that depend on the
            // grid are locked for the whole load.
            SetEnableControl(Mode == Status_Form.Add || Mode == Status_Form.Edit);
            lblThongKe.Text = T("dangTai0", "Đang tải bảng giá...");
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            Task.Run(() =>
                {
                    bool dauTien = true;
                    BangGiaRepository.StreamItemsV2(maBG, batch =>
                    {
                        token.ThrowIfCancellationRequested();
                        // full is not bound to the grid while streaming, so batches go into it on
                        // the worker thread. Only preview, which the grid shows, is touched inside
                        // GoiTrenLuoiGiaoDien.
                        ThemLo(full, batch);
                        // The count is captured per batch so each queued label update shows the
                        // total at the moment it was queued.
                        int soDong = full.Rows.Count;
                        if (dauTien)
                        {
                            dauTien = false;
                            DataTable lo = batch;
                            GoiTrenLuoiGiaoDien(() =>
                            {
                                if (phien != phienNap) return;      // Đã chọn bảng giá khác giữa lúc lô đầu vừa tới — bỏ luôn
                                g.Redraw = false;
                                try { ThemLo(preview, lo); }
                                finally { g.Redraw = true; }
                                FitTenHang();
                                lblThongKe.Text = string.Format(T("dangTai", "Đang tải {0:N0} dòng giá..."), soDong);
                            });
                        }
                        else
                        {
                            GoiTrenLuoiGiaoDien(() =>
                            {
                                if (phien != phienNap) return;
                                lblThongKe.Text = string.Format(T("dangTai", "Đang tải {0:N0} dòng giá..."), soDong);
                            });
                        }
                    }, token);
                }, token)
                .ContinueWith(t =>
                {
                    // A form disposed during the load must not be touched.
                    if (phien != phienNap || IsDisposed) return;   // Đã có bảng giá khác thay — nó có luồng nạp mới
                    dangNapLuoi = false;
                    napCts = null;

                    if (t.IsFaulted)
                    {
                        logV2.Error("Nạp bảng giá {0} lỗi: {1}", maBG, t.Exception?.GetBaseException());
                        lblInfo.Text = string.Format(T("loiTai", "Lỗi tải bảng giá: {0}"), t.Exception?.GetBaseException().Message);
                        lblInfo.ForeColor = Color.Red;
                    }
                    // Only a load that ran to the end swaps in the full table. After a cancel or
                    // an error the grid keeps the first-batch preview, or stays empty if no batch
                    // arrived.
                    if (!t.IsCanceled && !t.IsFaulted)
                    {
                        // Nạp xong thì gắn bảng đầy đủ vào lưới.
                        g.Redraw = false;
                        try
                        {
                            PrepareItemTable(full);
                            g.DataSource = full;
                        }
                        finally { g.Redraw = true; }
                        ApplyExtraColumns();
                        ApplyLocDaDoiGia();
                        logV2.Info("Nạp {0} dòng bảng giá {1} trong {2:N0} ms", full.Rows.Count, maBG, sw.ElapsedMilliseconds);
                    }
                    // These run after a fault too, so the controls reopen and the tree and counts
                    // match whatever table the grid now holds.
                    SetEnableControl(Mode == Status_Form.Add || Mode == Status_Form.Edit);
                    BuildTreeNhom();
                    UpdateChenhLech();
                }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Thêm từng dòng của lô vào bảng đích theo tên cột. Tên cột lấy từ lô,
        /// vị trí lấy theo đích. BeginLoadData để bảng không bắn sự kiện cho từng dòng.
        /// </summary>
        private static void ThemLo(DataTable target, DataTable batch)
        {
            // Maps each batch column to the target column with the same name, or -1 when the
            // target has no such column.
            int[] viTri = new int[batch.Columns.Count];
            for (int i = 0; i < batch.Columns.Count; i++)
                viTri[i] = target.Columns.IndexOf(batch.Columns[i].ColumnName);

            target.BeginLoadData();
            try
            {
                foreach (DataRow goc in batch.Rows)
                {
                    // When LoadDataRow gets null for a column, it uses that column's default
                    // value, so Chon becomes false.
                    object[] vals = new object[target.Columns.Count];      // cột thiếu thì để null
                    for (int i = 0; i < viTri.Length; i++)
                        if (viTri[i] >= 0 && target.Columns[viTri[i]].Expression.Length == 0)
                            vals[viTri[i]] = goc[i];                       // cột tính toán tự tính, không gán
                    // With fAcceptChanges true the row is loaded as Unchanged, so streamed rows
                    // never count as unsaved. If the table had a primary key, a matching row would
                    // be updated instead of added.
                    target.LoadDataRow(vals, true);
                }
            }
            finally { target.EndLoadData(); }
        }

        /// <summary>
        /// Chạy action trên luồng giao diện nếu biểu mẫu vẫn còn.
        /// </summary>
        private void GoiTrenLuoiGiaoDien(Action action)
        {
            // BeginInvoke needs a live handle. Calls made while the form is closing are dropped.
            if (IsDisposed || !IsHandleCreated) return;
            try { BeginInvoke(action); }
            catch (InvalidOperationException) { /* handle vừa mất giữa kiểm tra và gọi */ }
        }

        /// <summary>
        /// Nạp lại danh sách giá. Redraw bị tắt trong lúc thay DataSource và sắp lại cột.
        /// </summary>
        private void RebindItems()
        {
            g.Redraw = false;
            try
            {
                PrepareItemTable(base.Entity.dtItem);
                g.DataSource = base.Entity.dtItem;
            }
            finally
            {
                g.Redraw = true;
                // In finally, so the columns are laid out again even if preparing the table
                // throws.
                FormatGrid();                   // ApplyExtraColumns, rồi giãn cột Tên hàng
            }
            BuildTreeNhom();
            UpdateChenhLech();
        }

        /// <summary>
        /// Tra nhóm và ĐVT cơ bản của từng hàng hóa.
        /// </summary>
        private void LoadHangHoaInfo()
        {
            DataTable info = BangGiaRepository.LoadHangHoaNhom();
            var nhom = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var dvtCB = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in info.Rows)
            {
                string ma = Convert.ToString(r["MaHang"]);
                // Lookups ignore case, and a later row for the same item code overwrites an
                // earlier one.
                nhom[ma] = Convert.ToString(r[ColMaNhom]);
                dvtCB[ma] = Convert.ToString(r["DVT"]);
            }

            // Các cặp mã hàng và ĐVT được đánh dấu là cơ bản
            var dvtKhac = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in BangGiaRepository.LoadHangHoaDVTCoBan().Rows)
                dvtKhac.Add(DvtKey(Convert.ToString(r["MaHang"]), Convert.ToString(r["MaDVT"])));

            // Gán một lượt sau khi đã dựng xong
            nhomTheoHang = nhom;
            dvtCoBanTheoHang = dvtCB;
            dvtCoBanKhac = dvtKhac;
        }

        /// <summary>
        /// For example, item A01 with unit THUNG gives "A01|THUNG".
        /// </summary>
        private static string DvtKey(string maHang, string maDVT) { return maHang + "|" + maDVT; }

        /// <summary>
        /// Mã gốc để tra nhóm và ĐVT. MaHang của dòng ĐVT là mã đóng gói
        /// </summary>
        private static string MaHangGoc(DataRow row)
        {
            // Falls back to MaHang when there is no MaHangPrimary column or its value is empty.
            string primary = row.Table.Columns.Contains("MaHangPrimary") ? Convert.ToString(row["MaHangPrimary"]) : "";
            return string.IsNullOrEmpty(primary) ? Convert.ToString(row["MaHang"]) : primary;
        }

        /// <summary>
        /// Chuẩn bị bảng cho lưới: ghi GiaGoc vào dòng mới, điền lại thuộc tính theo hàng hóa, rồi tính cột hiển thị chênh lệch.
        /// </summary>
        private void PrepareItemTable(DataTable dt)
        {
            if (dt == null) return;

            if (!dt.Columns.Contains(ColGiaGoc)) dt.Columns.Add(ColGiaGoc, typeof(double));
            if (!dt.Columns.Contains(ColMaNhom)) dt.Columns.Add(ColMaNhom, typeof(string));
            if (!dt.Columns.Contains(ColCoBan)) dt.Columns.Add(ColCoBan, typeof(bool));
            if (!dt.Columns.Contains(ColChon))
            {
                DataColumn colChon = dt.Columns.Add(ColChon, typeof(bool));
                colChon.DefaultValue = false;
                colChon.SetOrdinal(0);                      // Cột đầu tiên
            }

            // Chỉ điền những dòng chưa có giá gốc.
            List<DataRow> canDien = dt.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r[ColGiaGoc] == DBNull.Value)
                .ToList();
            if (canDien.Count > 0) DienCotHienThi(canDien);

            if (!dt.Columns.Contains(ColChenhLech))
                dt.Columns.Add(ColChenhLech, typeof(double), "Convert(IsNull(Gia1, 0), 'System.Double') - IsNull(GiaGoc, 0)");

            if (!dt.Columns.Contains(ColDaDoi))
                dt.Columns.Add(ColDaDoi, typeof(string), "IIF(ChenhLech <> 0, 'C', 'K')");   // để lọc lưới
        }

        /// <summary>
        /// Điền giá gốc, nhóm, cờ ĐVT cơ bản và cột chọn cho các dòng đã chỉ định,
        /// giữ nguyên trạng thái của dòng chưa đổi.
        /// </summary>
        private void DienCotHienThi(List<DataRow> canDien)
        {
            // Null means the item info has not been loaded yet.
            if (nhomTheoHang == null) LoadHangHoaInfo();

            foreach (DataRow row in canDien)
            {
                DataRowState trangThaiGoc = row.RowState;
                if (row[ColGiaGoc] == DBNull.Value)
                    row[ColGiaGoc] = trangThaiGoc == DataRowState.Added && !base.Entity.IsNewMode
                        ? 0d : Fields.ToDouble(row["Gia1"], 0);

                string ma = MaHangGoc(row);
                string dvt = Convert.ToString(row["MaDVT"]);
                string nhom = null; nhomTheoHang?.TryGetValue(ma, out nhom);
                row[ColMaNhom] = nhom ?? "";

                string dvtcb = null; dvtCoBanTheoHang?.TryGetValue(ma, out dvtcb);
                // A unit counts as base if the pair is listed as base, or if it equals the item's
                // own base unit.
                row[ColCoBan] = (dvtCoBanKhac != null && dvtCoBanKhac.Contains(DvtKey(ma, dvt)))
                                || (!string.IsNullOrEmpty(dvtcb) && string.Equals(dvtcb, dvt, StringComparison.OrdinalIgnoreCase));

                if (row[ColChon] == DBNull.Value) row[ColChon] = false;

                // Filling the display columns would turn an untouched row into Modified. Accepting
                // it again keeps it out of the unsaved count. A row that was already Modified
                // keeps its state and its original values.
                if (trangThaiGoc == DataRowState.Unchanged) row.AcceptChanges();
            }
        }

        private void ApplyExtraColumns()
        {
            if (g.Table == null) return;

            foreach (string ten in new[] { ColGiaGoc, ColMaNhom, ColCoBan, ColDaDoi })
                if (g.Cols.Contains(ten)) g.Cols[ten].Visible = false;

            // Cột tick nằm đầu tiên, ghim trái để luôn thấy lúc cuộn ngang.
            if (g.Cols.Contains(ColChon))
            {
                g.Cols[ColChon].Caption = "";
                g.Cols[ColChon].Visible = true;
                g.Cols[ColChon].AllowEditing = true;
                DataGridViewColumn colChon = g.Columns[ColChon];
                colChon.Frozen = false;                     // Bỏ ghim tạm để sắp lại thứ tự cột

                string[] thuTu = { ColChon, "MaHang", "TenHang", "MaDVT", "Gia1", ColChenhLech };
                int pos = 0;
                foreach (string ten in thuTu)
                    if (g.Columns.Contains(ten)) g.Columns[ten].DisplayIndex = pos++;

                // Giới hạn bề rộng cột Mã hàng
                if (g.Columns.Contains("MaHang") && g.Columns["MaHang"].Width > 150)
                    g.Columns["MaHang"].Width = 150;

                // Frozen again only after reordering, with a fixed 32 px width that cannot be
                // resized.
                colChon.Frozen = true; colChon.Resizable = DataGridViewTriState.False;
                colChon.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colChon.Width = 32;
            }
            g.RowHeadersVisible = false;

            if (g.Cols.Contains("MaDVT")) g.Cols["MaDVT"].Caption = T("colDVT", "ĐVT");
            if (g.Cols.Contains("Gia1")) g.Cols["Gia1"].Caption = T("colGiaBan", "Giá bán");
            if (g.Columns.Contains(ColChon)) g.Columns[ColChon].SortMode = DataGridViewColumnSortMode.NotSortable;
            if (g.Cols.Contains(ColChenhLech))
            {
                g.Cols[ColChenhLech].Caption = "Chênh lệch";
                g.Cols[ColChenhLech].AllowEditing = false;
                // Positive values get a plus sign and negative values a minus, and zero shows
                // blank. For example, 2000 → "+2,000", −500.5 → "−500.5", 0 → "".
                g.Cols[ColChenhLech].Format = "+#,##0.####;-#,##0.####;''";
                g.Cols[ColChenhLech].Visible = DemDongDoiGia() > 0;     // Chỉ hiện khi có dòng đổi giá
            }
            FitTenHang();
            FitTenHangSau();
        }

        /// <summary>
        /// Giãn lại cột Tên hàng sau khi lưới đã vẽ xong.
        /// </summary>
        private void FitTenHangSau()
        {
            if (IsHandleCreated && !IsDisposed) BeginInvoke(new Action(FitTenHang));    // Lưới cần vẽ xong mới đo được rộng
        }

        private void FitTenHang()
        {
            if (g.Table == null || !g.Columns.Contains("TenHang")) return;
            DataGridViewColumn colTen = g.Columns["TenHang"];

            int rong = 0;
            foreach (DataGridViewColumn c in g.Columns)
            {
                // The difference column is counted even while hidden, so Tên hàng doesn't jump
                // when it appears. Price columns count at most 120 px each.
                if ((!c.Visible && c.Name != ColChenhLech) || c == colTen) continue;
                // Cột giá chỉ tính tối đa 120
                rong += (c.Name == "Gia1" || c.Name == ColChenhLech) ? Math.Min(c.Width, 120) : c.Width;
            }
            int conLai = g.ClientSize.Width - rong
                         - (g.RowHeadersVisible ? g.RowHeadersWidth : 0)
                         - SystemInformation.VerticalScrollBarWidth - 2;

            // For example, client width 900, other columns 500 and scroll bar 17 give 900 − 500 −
            // 17 − 2 = 381. The width never goes below 160.
            colTen.Width = Math.Max(160, conLai);
        }

        private int DemDongDoiGia()
        {
            DataTable dt = g.Table;
            if (dt == null || !dt.Columns.Contains(ColChenhLech)) return 0;
            int doi = 0;
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                // Differences within 0.00001 count as unchanged.
                if (Math.Abs(Fields.ToDouble(row[ColChenhLech], 0)) > 0.00001) doi++;
            }
            return doi;
        }

        /// <summary>
        /// Tính lại chênh lệch và số chưa lưu — gọi sau mỗi lần nạp, lưu, hoàn tác.
        /// Đếm cả số mã hàng lẫn số dòng giá: một mã có giá riêng từng ĐVT là nhiều dòng.
        /// </summary>
        private void UpdateChenhLech()
        {
            int soDoiGia = DemDongDoiGia();

            // Visible is set only when it changes, to avoid a needless relayout.
            if (g.Cols.Contains(ColChenhLech) && g.Cols[ColChenhLech].Visible != (soDoiGia > 0))
                g.Cols[ColChenhLech].Visible = soDoiGia > 0;

            DataTable dt = g.Table;
            int soDong = 0, soChuaLuu = 0;
            var moi = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var danhDau = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    string ma = Convert.ToString(row["MaHang"]);
                    // Rows without an item code are left out of every count.
                    if (string.IsNullOrEmpty(ma)) continue;
                    soDong++;
                    moi.Add(ma);
                    if (dt.Columns.Contains(ColChon) && CoreCols.GetBool(ColChon, row, false)) danhDau.Add(ma);
                    if (LaChuaLuu(row)) soChuaLuu++;
                }
            }

            string thongKe = string.Format(T("thongKe", "{0:N0} mã hàng · {1:N0} dòng giá"), moi.Count, soDong);
            if (danhDau.Count > 0) thongKe += string.Format(T("thongKeTick", " · {0:N0} mã đã tick"), danhDau.Count);
            if (soDoiGia > 0) thongKe += string.Format(T("thongKeDoiGia", " · {0:N0} dòng đã đổi giá"), soDoiGia);

            // Bảng giá mới thì nhắc bấm Lưu để ghi cả bảng, còn lại nhắc số dòng chưa lưu.
            bool nhacLuuMoi = Entity != null && Entity.IsNewMode;
            // In a new list every row is Added, so one general reminder replaces the count.
            if (nhacLuuMoi && soDong > 0)
                thongKe += T("nhacLuuMoi", " · bảng giá mới — bấm Lưu để ghi");
            else if (soChuaLuu > 0)
                thongKe += string.Format(T("nhacLuuN", " · {0:N0} dòng chưa lưu — bấm Lưu"), soChuaLuu);

            lblThongKe.Text = thongKe;
            lblThongKe.ForeColor = soChuaLuu > 0 ? MauChuaLuuChu : Color.FromArgb(75, 85, 99);
            pnlStatus.BackColor = soChuaLuu > 0 ? MauChuaLuuNen : Color.FromArgb(249, 250, 251);

            // In a new list, unsaved rows alone don't show undo all, because every row would
            // count.
            btnHoanTacTatCa.Visible = (soDoiGia > 0 || (!nhacLuuMoi && soChuaLuu > 0)) && DieuChinhDuoc;
            RequestXemTruoc();
        }



        /// <summary>
        /// Lưới đã ghi xong một ô. Sửa giá bán của dòng đã có thì ghi ngay vào CSDL;
        /// dòng mới thì chờ bấm Lưu. Ô chọn thì lan tick cho các dòng cùng mã.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            // DatTickTheoMa writes Chon on many rows. Without this guard each of those writes
            // would come back here and spread the tick again.
            if (isUpdatingBulk) return;                       // Đang đặt tick hàng loạt
            if (Mode != Status_Form.Add && Mode != Status_Form.Edit) return;

            string cot = e.ColName;
            if (cot == ColChon)                               // Tick để thao tác hàng loạt — không ghi CSDL
            {
                XuLyTickDong(e.Row);
                return;
            }
            if (cot != "Gia1") return;                        // Chỉ ghi ngay khi sửa giá bán

            string maBG = ((Control)txtMaBG).Text;
            string maHang = Convert.ToString((object)g[e.Row, "MaHang"]);
            string dvt = Convert.ToString((object)g[e.Row, "MaDVT"]);
            double gia1 = Fields.ToDouble((object)g[e.Row, "Gia1"], 0);
            DataRow row = g.GetDataRow(e.Row);
            if (string.IsNullOrEmpty(maBG) || string.IsNullOrEmpty(maHang) || row == null)
            {
                UpdateChenhLech();
                return;
            }

            // Dòng mới: chờ bấm Lưu.
            if (row.RowState == DataRowState.Added)
            {
                UpdateChenhLech();                            // “Đã đổi giá” nhận ra giá ≠ giá gốc
                return;
            }

            try
            {
                ((Control)lblInfo).Text = string.Format(T("dangLuu", "Đang lưu {0}..."), maHang);
                ((Control)lblInfo).ForeColor = Color.Blue; ((Control)lblInfo).Refresh();

                int soDong = BangGiaRepository.SaveGia1(maBG, maHang, dvt, gia1);
                // Không có dòng nào được cập nhật thì chờ bấm Lưu
                if (soDong == 0)
                {
                    ((Control)lblInfo).Text = string.Format(T("chuaLuuDong", "{0}: không tìm thấy dòng trong bảng giá, sẽ ghi khi bấm Lưu."), maHang);
                    ((Control)lblInfo).ForeColor = MauChuaLuuChu;
                }
                else
                {
                    // Recorded only when the database really changed at least one row.
                    audit.Record(maHang, dvt, (decimal)gia1);
                    // Chỉ chấp nhận thay đổi khi dòng không còn đổi gì khác ngoài giá bán.
                    if (ChiDoiGia1(row)) row.AcceptChanges();
                    ((Control)lblInfo).Text = string.Format(T("daLuuDong", "Đã lưu {0} ({1:N0}) thành công lúc {2:HH:mm:ss}."), maHang, gia1, DateTime.Now);
                    ((Control)lblInfo).ForeColor = Color.Green;
                }
            }
            catch (Exception ex)
            {
                ((Control)lblInfo).Text = string.Format(T("loiLuu", "Lỗi khi lưu {0}: {1}"), maHang, ex.Message);
                ((Control)lblInfo).ForeColor = Color.Red;
            }
            UpdateChenhLech();
        }

        /// <summary>
        /// Dòng chỉ đổi giá bán so với bản gốc hay không.
        /// </summary>
        private static bool ChiDoiGia1(DataRow row)
        {
            return BangGiaRepository.ChiDoiGia1(row);
        }

        /// <summary>Số dòng chưa lưu của bảng đang gắn vào lưới, kể cả dòng đã xóa.</summary>
        private int DemChuaLuu()
        {
            DataTable dt = g.Table;
            return dt == null ? 0 : dt.Rows.Cast<DataRow>().Count(r => r.RowState == DataRowState.Deleted || LaChuaLuu(r));
        }

        /// <summary>
        /// Dòng mới, hoặc dòng đã sửa mà giá bán khác bản gốc, là chưa lưu.
        /// </summary>
        private static bool LaChuaLuu(DataRow row)
        {
            if (row.RowState == DataRowState.Added) return true;
            if (row.RowState != DataRowState.Modified) return false;
            // A Modified row counts as unsaved only while Gia1 differs from its original. Typing
            // the old price back clears the mark, and edits to other columns alone don't set it.
            return !object.Equals(row["Gia1", DataRowVersion.Original], row["Gia1", DataRowVersion.Current]);
        }

        /// <summary>Chênh lệch tô màu theo chiều tăng giảm, giá bán đã đổi hoặc chưa lưu đổi nền.</summary>
        private void g_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            string tenCot = ((DataGridView)g).Columns[e.ColumnIndex].Name;
            if (tenCot != "Gia1" && tenCot != ColChenhLech) return;

            DataRow row = g.GetDataRow(e.RowIndex);
            if (row == null || row.RowState == DataRowState.Deleted || !row.Table.Columns.Contains(ColChenhLech)) return;

            double chenhLech = Fields.ToDouble(row[ColChenhLech], 0);
            bool doiGia = Math.Abs(chenhLech) >= 0.00001;
            // In a new price list every row is Added, so the difference from the base price
            // decides the mark instead.
            bool chuaLuu = base.Entity.IsNewMode ? doiGia : LaChuaLuu(row);
            if (tenCot == ColChenhLech)
            {
                if (doiGia)
                {
                    e.CellStyle.ForeColor = chenhLech > 0 ? MauTang : MauGiam;
                    e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;   // Giữ màu khi dòng được chọn
                }
            }
            else
            {
                // Cells with no change keep the grid's default style.
                if (!doiGia && !chuaLuu) return;
                e.CellStyle.BackColor = chuaLuu ? MauChuaLuuNen : MauDaLuuNen;
                e.CellStyle.ForeColor = chuaLuu ? MauChuaLuuChu : MauDaLuuChu;
                e.CellStyle.Font = new Font(((Control)g).Font, FontStyle.Bold);
            }
        }

        private void g_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || ((DataGridView)g).Columns[e.ColumnIndex].Name != "Gia1") return;
            DataRow row = g.GetDataRow(e.RowIndex);
            if (row == null || row.RowState == DataRowState.Deleted || !row.Table.Columns.Contains(ColGiaGoc)) return;

            double chenhLech = Fields.ToDouble(row[ColChenhLech], 0);
            bool doiGia = Math.Abs(chenhLech) >= 0.00001;
            bool chuaLuu = base.Entity.IsNewMode ? doiGia : LaChuaLuu(row);
            if (!doiGia && !chuaLuu) return;
            e.ToolTipText = chuaLuu ? T("tipChuaLuu", "Chưa lưu (bấm Lưu)") : T("tipDaLuu", "Đã lưu");
        }

        private void g_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || ((DataGridView)g).Columns[e.ColumnIndex].Name != ColChon) return;
            XuLyTickDong(e.RowIndex);
        }

        /// <summary>
        /// Lan tick cho mọi dòng cùng MÃ HÀNG: bảng giá có giá riêng từng ĐVT nên một mã là
        /// nhiều dòng.
        /// </summary>
        private void XuLyTickDong(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= ((DataGridView)g).Rows.Count) return;
            DataRow src = g.GetDataRow(rowIndex);
            if (src == null) return;

            object ticked = g[rowIndex, ColChon];
            // A null or DBNull cell counts as unticked.
            bool chon = ticked != null && ticked != DBNull.Value && Fields.ToBool(ticked, false);

            isUpdatingBulk = true;
            try { DatTickTheoMa(src, chon); }
            finally { isUpdatingBulk = false; }

            ((Control)g).Invalidate();
            UpdateChenhLech();
            CapNhatPhamVi();        // Cập nhật phạm vi theo tick
            UpdateXemTruoc();       // Cập nhật xem trước
        }

        /// <summary>
        /// Đặt Chọn cho mọi dòng cùng MaHang. Dòng chỉ đổi cột chọn thì chấp nhận thay đổi
        /// để tick không bị tính là chưa lưu.
        /// </summary>
        private void DatTickTheoMa(DataRow row, bool chon)
        {
            string maHang = Convert.ToString(row["MaHang"]);
            DataTable dt = row.Table ?? g.Table ?? base.Entity.dtItem;
            if (dt == null) return;

            foreach (DataRow r in dt.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                // Matches item codes without regard to case, the same as the counts in
                // UpdateChenhLech.
                if (!string.Equals(Convert.ToString(r["MaHang"]), maHang, StringComparison.OrdinalIgnoreCase)) continue;
                // Assigning only on a real change keeps untouched rows from becoming Modified.
                if (CoreCols.GetBool(ColChon, r, false) != chon) r[ColChon] = chon;
                // A tick is not a change to save. Rows that also carry other edits stay Modified.
                if (r.RowState == DataRowState.Modified && ChiDoiCotTick(r)) r.AcceptChanges();
            }
        }

        private static bool ChiDoiCotTick(DataRow row)
        {
            foreach (DataColumn c in row.Table.Columns)
            {
                // Computed columns are skipped because they follow Gia1 and GiaGoc rather than
                // user edits.
                if (c.ColumnName == ColChon || c.Expression.Length > 0) continue;
                if (!object.Equals(row[c, DataRowVersion.Original], row[c, DataRowVersion.Current])) return false;
            }
            return true;
        }
    }
}
