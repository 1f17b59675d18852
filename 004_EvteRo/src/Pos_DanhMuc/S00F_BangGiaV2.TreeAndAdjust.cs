/*
 * Builds and refreshes a tree of item groups with code counts that include each group's
 * descendants, and filters the table behind `g` by the selected group. It also drives bulk price
 * adjustment: toggling and unlocking the adjustment panel, choosing a mode, and loading source
 * prices from another price list or from the latest-price history. It then computes new prices for
 * the rows in the chosen scope. The group table arrives through `nhomTask`, and the latest-price
 * load runs on a background task that reports back on the UI thread. Many UI events end in
 * `RequestXemTruoc`, so they share one debounced preview timer.
 */
using TalriRo;
using TalriRo;
using PrineVo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo;
using FontAwesome.Sharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_BangGiaV2 : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Called again whenever the data may have changed. The first call with a pending
        /// `nhomTask` shows a placeholder node and re-enters through a continuation, so the tree is
        /// only built once the groups are known.
        /// </summary>
        void BuildTreeNhom()
        {
            if (!hienNhom) return;
            if (dtNhom == null && nhomTask != null)
            {
                if (!nhomTask.IsCompleted)
                {
                    if (trvNhom.Nodes.Count == 0) trvNhom.Nodes.Add(T("dangTaiNhom", "Đang tải nhóm hàng..."));
                    // The continuation runs on the default scheduler, so it goes back through
                    // `GoiTrenLuoiGiaoDien`. On re-entry `IsCompleted` is true and the result is
                    // taken below.
                    nhomTask.ContinueWith(t => GoiTrenLuoiGiaoDien(BuildTreeNhom), CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default);
                    return;
                }
                // A faulted or canceled load leaves `dtNhom` null, so the tree gets only the root.
                // Because `dtNhom` stays null, later calls pass through this block again and clear
                // the tree each time.
                dtNhom = nhomTask.Status == TaskStatus.RanToCompletion ? nhomTask.Result : null;
                if (nhomTask.IsFaulted) logV2.Error("Nạp nhóm hàng lỗi: {0}", nhomTask.Exception?.GetBaseException());
                // Removes the placeholder so that `Nodes.Count == 0` leads to a full build further
                // down.
                trvNhom.Nodes.Clear();
            }
            // Nothing is counted while `dangNapLuoi` is set or the form is gone. A later call
            // rebuilds the tree.
            if (dangNapLuoi || IsDisposed) return;

            // Dựng cây nhóm và đếm số mã theo nhóm (dạng tree-view: cả nút cha cộng cả con)
            string chonTag = trvNhom.SelectedNode?.Tag as string;
            DataTable dt = g.Table;
            // Per-group sets of codes make a code count once, even when it has several unit rows.
            // Example: item A with rows for two units in group N1 gives N1 a count of 1. Both
            // lookups ignore case.
            Dictionary<string, HashSet<string>> demTheoNhom = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            HashSet<string> tatCaMa = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Without the group column both the counts and the total stay empty, and every node
            // will show 0.
            if (dt != null && dt.Columns.Contains(ColMaNhom))
                foreach (DataRow r in dt.Rows)
                {
                    if (r.RowState == DataRowState.Deleted) continue;
                    string ma = Convert.ToString(r["MaHang"]);
                    tatCaMa.Add(ma);
                    string nhom = Convert.ToString(r[ColMaNhom]);
                    if (!demTheoNhom.TryGetValue(nhom, out HashSet<string> tap)) demTheoNhom[nhom] = tap = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    tap.Add(ma);
                }

            // Có nhóm mới xuất hiện trong dữ liệu mà cây chưa có: dựng lại cây
            if (trvNhom.Nodes.Count > 0 && dtNhom != null &&
                demTheoNhom.Keys.Any(ma => !string.IsNullOrEmpty(ma) && !tenNhom.ContainsKey(ma) && dtNhom.Rows.Cast<DataRow>().Any(r => string.Equals(Convert.ToString(r[ColMaNhom]), ma, StringComparison.OrdinalIgnoreCase))))
            {
                // A group gets a node and a `tenNhom` entry only when it has codes. A code saved
                // into a previously empty group that exists in `dtNhom` therefore forces a full
                // rebuild instead of an in-place update.
                trvNhom.Nodes.Clear();
                tenNhom.Clear();
            }
            lblTongMa.Text = string.Format(T("tongMa", "{0:N0} mã"), tatCaMa.Count);

            // An existing tree keeps its nodes, expansion and selection; only the counts are
            // rewritten. Groups that drop to zero codes keep their node and show 0.
            if (trvNhom.Nodes.Count > 0)
            {
                trvNhom.BeginUpdate();
                try
                {
                    trvNhom.Nodes[0].Text = TextNodeNhom(T("tatCaHang0", "Tất cả hàng hóa"), tatCaMa.Count);
                    // Node 0 is always the "*" root, so the group subtrees start at index 1.
                    for (int i = 1; i < trvNhom.Nodes.Count; i++) CapNhatSoMa(trvNhom.Nodes[i], demTheoNhom);
                }
                finally { trvNhom.EndUpdate(); }
                ApplyNhomFilter(trvNhom.SelectedNode);   // danh sách mã có thể đổi sau khi lưu
                return;
            }

            trvNhom.BeginUpdate();
            try
            {
                // The tag "*" makes `ApplyNhomFilter` clear the group filter.
                TreeNode goc = trvNhom.Nodes.Add("*", TextNodeNhom(T("tatCaHang0", "Tất cả hàng hóa"), tatCaMa.Count));
                goc.Tag = "*";
                if (dtNhom != null)
                {
                    // Child group rows are indexed by parent code, so each recursive step in
                    // `AddNodeNhom` is a dictionary lookup.
                    Dictionary<string, List<DataRow>> conTheoCha = dtNhom.Rows.Cast<DataRow>().GroupBy(r => Convert.ToString(r["MaNhomCha"]) ?? "", StringComparer.OrdinalIgnoreCase).ToDictionary(x => x.Key, x => x.ToList(), StringComparer.OrdinalIgnoreCase);
                    // Known group codes, used to treat rows whose parent is not in the catalogue
                    // as roots.
                    HashSet<string> maNhom = new HashSet<string>(dtNhom.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[ColMaNhom])), StringComparer.OrdinalIgnoreCase);
                    foreach (DataRow r in dtNhom.Rows)
                    {
                        string cha = Convert.ToString(r["MaNhomCha"]);
                        // Gốc = nhóm không có cha hoặc trỏ tới một nhóm không có trong danh mục
                        if (string.IsNullOrEmpty(cha) || !maNhom.Contains(cha)) AddNodeNhom(trvNhom.Nodes, r, conTheoCha, demTheoNhom, depth: 0);
                    }
                }
                // After a rebuild the previous selection is restored by tag, falling back to the
                // root when that group no longer has a node.
                TreeNode chon = string.IsNullOrEmpty(chonTag) ? null : FindNode(trvNhom.Nodes, chonTag);
                trvNhom.SelectedNode = chon ?? goc;
            }
            finally { trvNhom.EndUpdate(); }
        }

        /// <summary>Thêm nút cho nhóm (đệ quy cây nhóm); dùng demTheoNhom có sẵn để CỘNG CẢ CON cho nút cha</summary>
        int AddNodeNhom(TreeNodeCollection parent, DataRow r, Dictionary<string, List<DataRow>> conTheoCha, Dictionary<string, HashSet<string>> demTheoNhom, int depth)
        {
            // Returns the group's own code count plus its descendants' counts. The node is
            // attached only when that total is above zero, so empty branches are pruned. Example:
            // group A with 2 codes, child B with 0, child C with 3 shows A as 5, and B gets no
            // node.
            string ma = Convert.ToString(r[ColMaNhom]);
            TreeNode node = new TreeNode { Tag = ma, Name = ma };
            int soMa = demTheoNhom.TryGetValue(ma, out HashSet<string> tap) ? tap.Count : 0;
            if (depth < 20 && conTheoCha.TryGetValue(ma, out List<DataRow> cons))   // depth: cây đệ quy có cha vòng → chặn vô hạn
                foreach (DataRow cr in cons) soMa += AddNodeNhom(node.Nodes, cr, conTheoCha, demTheoNhom, depth + 1);
            if (soMa > 0)
            {
                string ten = Convert.ToString(r["TenNhom"]);
                // Records the display name, falling back to the code when the name is blank.
                // `CapNhatSoMa` reads this later to relabel nodes.
                tenNhom[ma] = string.IsNullOrWhiteSpace(ten) ? ma : ten;
                node.Text = TextNodeNhom(tenNhom[ma], soMa);
                parent.Add(node);
            }
            return soMa;
        }

        /// <summary>
        /// Recomputes counts for an existing subtree with the same own-plus-children sum as
        /// `AddNodeNhom`, but adds and removes no nodes. A missing name falls back to the code.
        /// </summary>
        int CapNhatSoMa(TreeNode node, Dictionary<string, HashSet<string>> demTheoNhom)
        {
            string ma = node.Tag as string ?? "";
            int soMa = demTheoNhom.TryGetValue(ma, out HashSet<string> tap) ? tap.Count : 0;
            foreach (TreeNode con in node.Nodes) soMa += CapNhatSoMa(con, demTheoNhom);
            tenNhom.TryGetValue(ma, out string ten);
            node.Text = TextNodeNhom(ten ?? ma, soMa);
            return soMa;
        }

        /// <summary>Tìm nút có Tag cho trước trong cây nhóm</summary>
        static TreeNode FindNode(TreeNodeCollection nodes, string tag)
        {
            // Depth-first search that compares tags case-insensitively and returns the first match
            // in pre-order, or null.
            foreach (TreeNode n in nodes)
            {
                if (string.Equals(n.Tag as string, tag, StringComparison.OrdinalIgnoreCase)) return n;
                TreeNode t = FindNode(n.Nodes, tag);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>Thu thập Tag của nút và toàn bộ nhóm cháu (bao gồm luôn hàng thuộc nhóm cháu)</summary>
        static void CollectTags(TreeNode node, List<string> tags)
        {
            // The selected node's own tag comes first, followed by every descendant's tag. This is
            // how filtering on a parent group also shows its child groups' items.
            tags.Add(node.Tag as string);
            foreach (TreeNode con in node.Nodes) CollectTags(con, tags);
        }

        void trvNhom_AfterSelect(object sender, TreeViewEventArgs e) => ApplyNhomFilter(e.Node);

        void ApplyNhomFilter(TreeNode node)
        {
            // Chưa dựng lưới (lỗi nạp dữ liệu / chưa nạp xong): bỏ qua
            if (g.Table == null || !g.Table.Columns.Contains(ColMaNhom)) return;
            string tag = node?.Tag as string;
            // No tag or "*" passes a null list, which removes the group filter entirely.
            if (string.IsNullOrEmpty(tag) || tag == "*") g.SetColumnFilter(ColMaNhom, (List<string>)null);
            else
            {
                List<string> tags = new List<string>();
                CollectTags(node, tags);
                g.SetColumnFilter(ColMaNhom, tags);
            }
            // The "Lọc" scope depends on the visible rows, so the preview must be recomputed.
            RequestXemTruoc();
        }

        /// <summary>
        /// Adjustment is only allowed in View or Modify mode, and never while `dangNapLuoi` is set.
        /// </summary>
        bool DieuChinhDuoc => (Mode == Status_Form.View || Mode == Status_Form.Modify) && !dangNapLuoi;

        void MoKhoaDieuChinh()
        {
            if (!DieuChinhDuoc) return;
            // `dieuChinhMo` records that the controls were unlocked, so `TogglePanelDieuChinh`
            // unlocks them only once.
            dieuChinhMo = true;
            SetEnableControl(true);
            pnlDCBody.Focus();
            RequestXemTruoc();
        }

        /// <summary>Mở/đóng khu vực điều chỉnh giá; nút mở trên thanh công cụ đổi chữ theo trạng thái</summary>
        void TogglePanelDieuChinh()
        {
            // The direction is decided from the panel's current visibility. The controls are
            // unlocked only when opening, when adjustment is allowed, and when they are not yet
            // unlocked.
            bool moLen = !pnlDieuChinh.Visible;
            SetPanelThuGon(!moLen);
            if (moLen && DieuChinhDuoc && !dieuChinhMo) MoKhoaDieuChinh();
        }

        void SetPanelThuGon(bool thuGon)
        {
            pnlDieuChinh.Visible = !thuGon;
            pnlGapDC.Visible = !thuGon;
            // `btnMoRong` stays hidden in both states; the toolbar button is what reopens the
            // panel.
            btnMoRong.Visible = false;
            CapNhatNutDieuChinhGia();
        }

        void CapNhatNutDieuChinhGia()
        {
            // Guards against a call before the button exists or after it has been disposed.
            if (btnMoDieuChinhGia == null || btnMoDieuChinhGia.IsDisposed) return;
            if (pnlDieuChinh.Visible)
            {
                btnMoDieuChinhGia.Text = T("dongDieuChinh", "Đóng điều chỉnh giá");
                btnMoDieuChinhGia.IconChar = FontAwesome.Sharp.IconChar.ChevronLeft;
                btnMoDieuChinhGia.Variant = ButtonVariant.Ghost;
            }
            else
            {
                btnMoDieuChinhGia.Text = T("dieuChinhDongLoat", "Điều chỉnh giá đồng loạt");
                btnMoDieuChinhGia.IconChar = FontAwesome.Sharp.IconChar.Percent;
                btnMoDieuChinhGia.Variant = ButtonVariant.Soft;
            }
        }

        void txtGiaTri_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the adjustment only when the apply button is enabled. Marking the key
            // handled keeps the text box from processing it further.
            if (e.KeyCode == Keys.Return && btnApDung.Enabled)
            {
                e.Handled = true;
                btnApDung_Click(null, null);
            }
        }

        /// <summary>
        /// True only for a percentage decrease whose value exceeds 100.
        /// </summary>
        bool GiamQua100 => radKieuPT.Checked && radGiamPT.Checked && txtGiaTri.GetDouble() > 100;

        void ShowKieuDieuChinh()
        {
            // Exactly one input panel is visible per adjustment-kind radio.
            pnlKieuPT.Visible = radKieuPT.Checked;
            pnlKieuTien.Visible = radKieuTien.Checked;
            pnlKieuBG.Visible = radKieuBG.Checked;
            pnlKieuGN.Visible = radKieuGN.Checked;
        }

        bool LayGiaTuNguon => radKieuBG.Checked || radKieuGN.Checked;

        /// <summary>
        /// Money mode chooses decrease, set-price or increase; every other kind falls to percent,
        /// defaulting to increase. Source-price kinds also land here, but `TinhGiaMoi` ignores the
        /// kind for them.
        /// </summary>
        BangGiaKieuDieuChinh KieuDieuChinh => radKieuTien.Checked
            ? (radGiamTien.Checked ? BangGiaKieuDieuChinh.GiamTien : radDatGia.Checked ? BangGiaKieuDieuChinh.DatGia : BangGiaKieuDieuChinh.TangTien)
            : (radGiamPT.Checked ? BangGiaKieuDieuChinh.GiamPhanTram : BangGiaKieuDieuChinh.TangPhanTram);

        /// <summary>
        /// Money mode reads `txtSoTien`; all other modes read `txtGiaTri`.
        /// </summary>
        double GiaTriDieuChinh => radKieuTien.Checked ? txtSoTien.GetDouble() : txtGiaTri.GetDouble();

        /// <summary>Giá lấy từ nguồn (bảng giá khác hoặc giá gần nhất) cho từng dòng giá; null nếu chưa chọn nguồn (hoặc nguồn lỗi/đang chờ)</summary>
        Dictionary<string, double> GetGiaNguon()
        {
            // The "GN" entry is written only by `StartLayGiaGanNhat`. It is null until that load
            // finishes, which makes `TinhGiaMoi` return no prices.
            if (radKieuGN.Checked) return giaNguonCache.TryGetValue("GN", out var g) ? g : null;
            string maBG = cboBGNguon.IsEmpty ? "" : Convert.ToString(cboBGNguon.SelectedValue);
            // A price list cannot be its own source: choosing the current `txtMaBG` returns null.
            if (string.IsNullOrEmpty(maBG) || string.Equals(maBG, txtMaBG.Text, StringComparison.OrdinalIgnoreCase)) return null;
            // The "BG:" prefix keeps per-list entries apart from the "GN" entry in the same cache.
            string key = "BG:" + maBG;
            if (!giaNguonCache.TryGetValue(key, out Dictionary<string, double> gia))
            {
                // Loads synchronously on the UI thread the first time a list is chosen. The wait
                // cursor is restored in `finally` even if the load throws, and then nothing is
                // cached.
                Cursor cu = Cursor;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    gia = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
                    foreach (DataRow r in BangGiaRepository.LoadGiaBangGia(maBG).Rows)
                        gia[DvtKey(Convert.ToString(r["MaHang"]), Convert.ToString(r["MaDVT"]))] = r["Gia"].ToDouble(0);
                    giaNguonCache[key] = gia;
                }
                finally { Cursor = cu; }
            }
            return gia;
        }

        List<KeyValuePair<string, string>> DanhSachMaDvt()
        {
            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            HashSet<string> daCo = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Distinct (code, unit) pairs from `Entity.dtItem`, skipping deleted rows and empty
            // codes. The count is shown in the confirmation prompt and used as the coverage total.
            if (Entity.dtItem == null) return keys;
            foreach (DataRow r in Entity.dtItem.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                string maHang = Convert.ToString(r["MaHang"]), dvt = Convert.ToString(r["MaDVT"]);
                if (!string.IsNullOrEmpty(maHang) && daCo.Add(DvtKey(maHang, dvt))) keys.Add(new KeyValuePair<string, string>(maHang, dvt));
            }
            return keys;
        }

        void ChonGiaGanNhat()
        {
            if (radKieuGN.Checked && !dangLayGiaGanNhat && !giaNguonCache.ContainsKey("GN") && !dangNapLuoi)   // chỉ khi chọn lần đầu; đang lấy xong/đang nạp thì đừng hiện lại hộp thoại
            {
                List<KeyValuePair<string, string>> keys = DanhSachMaDvt();
                // With no price rows there is nothing to look up, so no prompt is shown.
                if (keys.Count == 0) return;
                // Declining switches the mode back to percent, so the latest-price mode is not
                // left selected without data.
                if (Msg.Question(string.Format(T("hoiGiaGanNhat", "Lấy giá gần nhất cần đọc toàn bộ lịch sử chứng từ để tìm giá cho {0:N0} dòng giá (mã hàng + ĐVT); có thể mất vài phút.\r\nTrong lúc chờ vẫn dùng được các phần khác. Tiếp tục?"), keys.Count), "") != DialogResult.Yes) { radKieuPT.Checked = true; return; }
                StartLayGiaGanNhat(keys);
            }
        }

        void StartLayGiaGanNhat(List<KeyValuePair<string, string>> keys)
        {
            // The new source is stored in `ggnCts`. The continuation compares it by reference, so
            // a run that has since been replaced or cleared leaves the UI alone.
            CancellationTokenSource cts = new CancellationTokenSource();
            ggnCts = cts;
            CancellationToken token = cts.Token;
            // `LoaiBG` is copied before the task starts so the background work does not read the
            // form.
            LoaiBangGia loai = LoaiBG;
            Stopwatch sw = Stopwatch.StartNew();
            dangLayGiaGanNhat = true;
            lblGiaGanNhat.ForeColor = MauXemTruoc;
            pbGiaGanNhat.Style = ProgressBarStyle.Marquee;
            pbGiaGanNhat.MarqueeAnimationSpeed = 30;
            pbGiaGanNhat.Visible = true;
            // A WinForms timer ticks on the UI thread, refreshing the elapsed seconds once per
            // second while the load runs.
            System.Windows.Forms.Timer dongHo = new System.Windows.Forms.Timer { Interval = 1000 };
            dongHo.Tick += (s, e) => CapNhatTienDoGiaGanNhat(sw.Elapsed);
            dongHo.Start();
            CapNhatTienDoGiaGanNhat(sw.Elapsed);
            RequestXemTruoc();
            Task.Run(() =>
            {
                Dictionary<string, double> gia = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
                foreach (DataRow r in BangGiaRepository.LoadGiaGanNhat(loai).Rows)
                {
                    // Cancellation is checked per row, after `LoadGiaGanNhat` has returned its
                    // table, so it cannot interrupt the load query itself.
                    token.ThrowIfCancellationRequested();
                    gia[DvtKey(Convert.ToString(r["MaHang"]), Convert.ToString(r["MaDVT"]))] = r["Gia"].ToDouble(0);
                }
                return gia;
            }, token).ContinueWith(t =>
            {
                // The timer is stopped and disposed in every outcome, including when the form is
                // already disposed or the run was replaced.
                dongHo.Stop();
                dongHo.Dispose();
                if (IsDisposed || !ReferenceEquals(ggnCts, cts)) return;
                dangLayGiaGanNhat = false;
                ggnCts = null;
                pbGiaGanNhat.Visible = false;
                // A fault is logged and shown in the error colour with the base exception's
                // message. A cancellation caches nothing and leaves the last progress text.
                if (t.IsFaulted)
                {
                    logV2.Error("Lấy giá gần nhất lỗi: {0}", t.Exception?.GetBaseException());
                    lblGiaGanNhat.ForeColor = MauLoi;
                    lblGiaGanNhat.Text = string.Format(T("loiGN", "Lỗi lấy giá gần nhất: {0}"), t.Exception?.GetBaseException().Message);
                }
                else if (!t.IsCanceled)
                {
                    Dictionary<string, double> gia = t.Result;
                    giaNguonCache["GN"] = gia;
                    // Coverage counts the price rows that received a price. Example: 120 pairs
                    // with 90 found shows "90 / 120".
                    int coCT = keys.Count(k => gia.ContainsKey(DvtKey(k.Key, k.Value)));
                    logV2.Info("Lấy giá gần nhất: {0} / {1} dòng có chứng từ, {2:N0} ms", coCT, keys.Count, sw.ElapsedMilliseconds);
                    lblGiaGanNhat.Text = string.Format(T("xongGN", "Đã lấy giá gần nhất ({2:N0} giây): {0:N0} / {1:N0} dòng có chứng từ."), coCT, keys.Count, sw.Elapsed.TotalSeconds);
                }
                // The preview is recomputed so the latest-price mode can use the new cache entry.
                RequestXemTruoc();
            }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        void CapNhatTienDoGiaGanNhat(TimeSpan daChay)
        {
            // Stops writing once `dangLayGiaGanNhat` is cleared, so a late tick cannot overwrite
            // the finished message.
            if (IsDisposed || !dangLayGiaGanNhat) return;
            lblGiaGanNhat.Text = string.Format(T("dangLayGN", "Đang đọc lịch sử chứng từ để lấy giá gần nhất... {0:N0} giây"), daChay.TotalSeconds);
            if (radKieuGN.Checked) lblXemTruoc.Text = T("xemTruocDangLayGN", "Đang lấy giá gần nhất, vui lòng đợi...");
        }

        /// <summary>
        /// Returns 0 when none of the three rounding options is selected.
        /// </summary>
        double LamTron => radLamTron100.Checked ? 100 : radLamTron500.Checked ? 500 : radLamTron1000.Checked ? 1000 : 0;

        /// <summary>Các dòng giá trong phạm vi đang chọn: loc = lưới đang hiển thị (tôn trọng bộ lọc), chon = các mã đã tick trên toàn bộ dữ liệu (kể cả bị lọc), tatca = toàn bộ</summary>
        List<DataRow> GetDongTheoPhamVi()
        {
            // Toàn bộ: dữ liệu thật (không kể lưới), bỏ hàng chưa nhập MaHang.
            List<DataRow> dong = new List<DataRow>();
            // Prefers the table behind `g` and falls back to `Entity.dtItem`.
            DataTable dt = g.Table ?? Entity.dtItem;
            if (radPVTatCa.Checked)
            {
                if (dt != null) foreach (DataRow r in dt.Rows) if (r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(Convert.ToString(r["MaHang"]))) dong.Add(r);
                return dong;
            }
            if (radPVChon.Checked)
            {
                if (dt != null && dt.Columns.Contains(ColChon))
                {
                    // Ticked codes are collected first, and then every row with those codes is
                    // returned, including filtered-out rows. Example: item A has rows for two
                    // units and only one is ticked; both rows are returned.
                    HashSet<string> ma = new HashSet<string>(dt.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r.GetBool(ColChon)).Select(r => Convert.ToString(r["MaHang"])), StringComparer.OrdinalIgnoreCase);
                    foreach (DataRow r in dt.Rows) if (r.RowState != DataRowState.Deleted && ma.Contains(Convert.ToString(r["MaHang"]))) dong.Add(r);
                }
                return dong;
            }
            // The "Lọc" scope takes rows in display order from `g`, skipping null rows and rows
            // without a code.
            for (int i = 0; i < g.Rows.Count; i++)   // "Lọc"
            {
                if (i < 0 || i >= g.Rows.Count) continue;
                DataRow r = g.GetDataRow(i);
                if (r != null && !string.IsNullOrEmpty(Convert.ToString(r["MaHang"]))) dong.Add(r);
            }
            return dong;
        }

        /// <summary>
        /// Returns false when the column is absent. With `chkChiCoBan` checked, every row is then
        /// skipped.
        /// </summary>
        static bool LaCoBan(DataRow row) => row.Table.Columns.Contains(ColCoBan) && row.GetBool(ColCoBan);

        Dictionary<DataRow, double> TinhGiaMoi(List<DataRow> targetRows, double giaTri)
        {
            return TinhGiaMoi(targetRows, giaTri, out _);
        }

        /// <summary>
        /// Maps each row to its new price. `khongCoGia` counts rows skipped because the source has
        /// no price for their code and unit.
        /// </summary>
        Dictionary<DataRow, double> TinhGiaMoi(List<DataRow> targetRows, double giaTri, out int khongCoGia)
        {
            BangGiaKieuDieuChinh kieu = KieuDieuChinh;
            double lamTron = LamTron;
            Dictionary<DataRow, double> result = new Dictionary<DataRow, double>();
            khongCoGia = 0;
            Dictionary<string, double> gia = LayGiaTuNguon ? GetGiaNguon() : null;
            // While the source is not ready the result is empty, so the preview and the apply step
            // see no changes.
            if (LayGiaTuNguon && gia == null) return result;   // chưa sẵn sàng: chưa nguồn / đang lấy giá gần nhất / nguồn lỗi
            foreach (DataRow r in targetRows)
            {
                // Chỉ điều chỉnh dòng ĐVT cơ bản: bỏ qua các dòng khác
                if (chkChiCoBan.Checked && !LaCoBan(r)) continue;
                if (gia != null)
                {
                    // Điều chỉnh theo giá nguồn/giá gần nhất: chỉ áp cho dòng có giá của MÃ + ĐVT đó ở nguồn, ĐVT lạ (không có ở nguồn) bỏ qua
                    if (gia.TryGetValue(DvtKey(Convert.ToString(r["MaHang"]), Convert.ToString(r["MaDVT"])), out double g)) result[r] = BangGiaDieuChinh.LamTron(g, lamTron);
                    else khongCoGia++;
                    continue;
                }
                // The new price is computed from `Gia1`, which counts as 0 when it is missing or
                // unreadable.
                result[r] = BangGiaDieuChinh.TinhGiaMoi(r["Gia1"].ToDouble(0), kieu, giaTri, lamTron);
            }
            return result;
        }

        /// <summary>Hẹn giờ xem trước (gộp nhiều sự kiện UI liên tiếp thành một lần tính)</summary>
        void RequestXemTruoc()
        {
            // Each call restarts the interval, so a burst of calls produces one preview after the
            // last one. Calls before the timer exists do nothing.
            if (xemTruocTimer == null) return;
            xemTruocTimer.Stop();
            xemTruocTimer.Start();
        }

        void CapNhatPhamVi()
        {
            // Counts distinct codes, not rows, for the ticked, visible and all scopes.
            DataTable dt = g.Table ?? Entity.dtItem;
            if (dt == null || !dt.Columns.Contains(ColChon)) return;
            // Đếm Chọn / Lưới / Toàn bộ theo mã hàng
            HashSet<string> tatCa = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            HashSet<string> chon = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in dt.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                string ma = Convert.ToString(r["MaHang"]);
                tatCa.Add(ma);
                if (r.GetBool(ColChon)) chon.Add(ma);
            }
            HashSet<string> hienTai = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < g.Rows.Count; i++) { DataRow r = g.GetDataRow(i); if (r != null) hienTai.Add(Convert.ToString(r["MaHang"])); }
            lblDemChon.Text = chon.Count.ToString("N0");
            lblDemLoc.Text = hienTai.Count.ToString("N0");
            lblDemTatCa.Text = tatCa.Count.ToString("N0");
            // Tick tiêu đề chỉ invalidate khi trạng thái áp dụng trên lưới HIỆN TẠI thực sự đổi (tick thay đổi / lọc thay đổi)
            bool tatCaDaTick = hienTai.Count > 0 && hienTai.All(chon.Contains);
            if (tatCaDaTick != tickTatCaDangHien)
            {
                tickTatCaDangHien = tatCaDaTick;
                if (g.Columns.Contains(ColChon)) g.InvalidateCell(g.Columns[ColChon].Index, -1);
            }
            if (!phamViThuCong)   // không tranh người dùng
            {
                // Selects "Chọn" when any code is ticked and otherwise "Lọc", unless the user has
                // picked a scope by hand.
                FlatRadioButton tu = chon.Count > 0 ? radPVChon : radPVLoc;
                if (!tu.Checked) tu.Checked = true;
            }
        }

}
}
