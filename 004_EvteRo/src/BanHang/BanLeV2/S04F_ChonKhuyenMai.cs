/*
 * A dialog for picking promotions from a table. The constructor writes a row count per promotion
 * type into each tab caption. A tab change refills the list with rows of that type, and selecting
 * a row loads its detail table and note once per ID through two caches. The list's toggle event
 * adds or removes IDs in its checked set, keeping at most one invoice-level promotion checked. On
 * OK, checked rows other than the one applied at open go into Selected, and BoKhuyenMaiHoaDon
 * records whether that applied invoice promotion was unchecked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using FontAwesome.Sharp;
using NLog;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>Chọn nhiều chương trình khuyến mãi theo tab và xem chi tiết.</summary>
    internal class S04F_ChonKhuyenMai : BanLeDialog
    {
        /// <summary>
        /// Index i matches tab page i in InitializeComponent order; the empty string means no
        /// filter, so tab 0 lists every row.
        /// </summary>
        private static readonly string[] TabLoai = new string[] { "", "KMHoaDon", "KMMaHang", "KMTangHang" };

        /// <summary>
        /// Maps a LoaiKMai value to the format name passed to SetFormatGrid; a type not listed here
        /// leaves the grid's layout as it is.
        /// </summary>
        private static readonly Dictionary<string, string> DetailGridNames = new Dictionary<string, string>
        {
            ["KMHoaDon"] = "S07F_KhuyenMaiHoaDon.g",
            ["KMMaHang"] = "S07F_KhuyenMaiMaHang.g",
            ["KMTangHang"] = "S07F_KhuyenMaiHangTangHang.g"
        };

        private readonly DataTable dtCTKM;
        private readonly string currentKmHoaDon = string.Empty;
        /// <summary>
        /// Keyed by ID1 and never cleared, so each promotion is loaded at most once per dialog; a
        /// load that throws stores nothing and is retried on the next selection.
        /// </summary>
        private readonly Dictionary<string, DataTable> detailCache = new Dictionary<string, DataTable>();
        private readonly Dictionary<string, string> ghiChuCache = new Dictionary<string, string>();
        private Panel pnlLeft;
        private KhuyenMaiListBox list;
        private TabControl tabs;
        private TabPage pageTatCa;
        private TabPage pageHoaDon;
        private TabPage pageSanPham;
        private TabPage pageTangHang;
        private FlatTabStrip tabStrip;
        private Panel pnlDetail;
        private FlatGrid gridDetail;
        private System.Windows.Forms.Label lblGhiChu;
        private System.Windows.Forms.Label lblDetailMeta;
        private System.Windows.Forms.Label lblDetailTitle;
        private System.Windows.Forms.Label lblDetailHead;

        /// <summary>Danh sách KM đã chọn.</summary>
        public List<DataRow> Selected { get; } = new List<DataRow>();

        /// <summary>Khuyến mãi hóa đơn đã được bỏ chọn trên màn hình chọn KM.</summary>
        public bool BoKhuyenMaiHoaDon { get; private set; }

        /// <summary>Khởi tạo hộp thoại.</summary>
        public S04F_ChonKhuyenMai()
        {
            InitializeComponent();
            tabStrip.Bind(tabs);
            lblDetailHead.Image = BanLeIcons.Get(IconChar.Gift, BanLeTheme.Text, 14);
            // The list raises this with the clicked row; Toggle flips that row's ID in the checked
            // set.
            list.ToggleRequested += Toggle;
            BanLeGrid.Style(gridDetail);
        }

        /// <summary>Khởi tạo hộp thoại từ bảng KM.</summary>
        /// <param name="ctkm">Bảng chương trình KM.</param>
        /// <param name="kmHoaDonDangApDung">ID KM hóa đơn đang áp dụng khi mở hộp thoại.</param>
        public S04F_ChonKhuyenMai(DataTable ctkm, string kmHoaDonDangApDung) : this()
        {
            dtCTKM = ctkm;
            currentKmHoaDon = kmHoaDonDangApDung ?? string.Empty;
            if (currentKmHoaDon.Length > 0)
            {
                // Pre-checks the invoice promotion already in use, so unchecking it can be
                // detected in OnOk.
                list.CheckedIds.Add(currentKmHoaDon);
            }

            for (int i = 0; i < TabLoai.Length; i++)
            {
                string loai = TabLoai[i];
                // Example: 10 rows with 3 of type KMHoaDon give captions "Tất cả (10)" for tab 0
                // and "Theo hóa đơn (3)" for tab 1.
                int c = loai.Length == 0 ? dtCTKM.Rows.Count : dtCTKM.AsEnumerable().Count(r => CoreCols.GetString("LoaiKMai", r) == loai);
                tabs.TabPages[i].Text += $" ({c})";
            }

            // The strip draws the captions, so it is repainted to show the new counts.
            tabStrip.Invalidate();
            ReloadList();
        }

        private void tabs_SelectedIndexChanged(object sender, EventArgs e) => ReloadList();

        private void list_SelectedIndexChanged(object sender, EventArgs e) => ShowDetail(list.SelectedItem as DataRow);

        private void ReloadList()
        {
            if (dtCTKM == null) return;
            // SelectedIndex is -1 when no tab is selected; Math.Max maps that to the unfiltered
            // tab.
            string loai = TabLoai[Math.Max(0, tabs.SelectedIndex)];
            list.BeginUpdate();
            list.Items.Clear();
            foreach (DataRow r in dtCTKM.Rows)
            {
                if (loai.Length == 0 || CoreCols.GetString("LoaiKMai", r) == loai)
                {
                    list.Items.Add(r);
                }
            }
            list.EndUpdate();
            // Setting index 0 raises list_SelectedIndexChanged, which shows the first row; an
            // empty list has no such event, so the detail is cleared directly.
            if (list.Items.Count > 0) list.SelectedIndex = 0; else ShowDetail(null);
        }

        private void Toggle(DataRow row)
        {
            string id = CoreCols.GetString("ID1", row);
            // Remove returns true when the ID was checked, which unchecks it; otherwise the row is
            // being checked.
            if (!list.CheckedIds.Remove(id))
            {
                // Example: invoice promotion A is checked and the user checks invoice promotion B,
                // so A is removed and B added. Product and gift promotions are not touched and can
                // be combined.
                if (CoreCols.GetString("LoaiKMai", row) == "KMHoaDon")
                {
                    foreach (DataRow x in dtCTKM.Rows)
                    {
                        if (CoreCols.GetString("LoaiKMai", x) == "KMHoaDon") list.CheckedIds.Remove(CoreCols.GetString("ID1", x));
                    }
                }
                list.CheckedIds.Add(id);
            }
            list.Invalidate();
        }

        private void BindDetail(DataTable detail, string loaiKMai)
        {
            gridDetail.DataSource = detail;
            // A null type is mapped to the empty string because a dictionary key cannot be null.
            if (detail != null && DetailGridNames.TryGetValue(loaiKMai ?? string.Empty, out string pe))
            {
                gridDetail.SetFormatGrid(pe, 0);
            }

            gridDetail.AllowEditing = false;
            BanLeGrid.ApplyTheme(gridDetail);
        }

        private void ShowDetail(DataRow row)
        {
            if (row == null)
            {
                lblDetailTitle.Text = lblDetailMeta.Text = lblGhiChu.Text = string.Empty;
                gridDetail.DataSource = null;
                return;
            }

            string id = CoreCols.GetString("ID1", row);
            lblDetailTitle.Text = CoreCols.GetString("TenKM", row);
            lblDetailMeta.Text = "Loại: " + CoreCols.GetString("TenLoaiKM", row) +
                "\r\nÁp dụng: " + KhuyenMaiListBox.FormatDate(row, "NgayBatDau") + " - " + KhuyenMaiListBox.FormatDate(row, "NgayKetThuc") +
                "\r\nƯu tiên: " + CoreCols.GetString("ThuTuUuTien", row);
            try
            {
                // Cache detail and note: repeated row switches should not hit datasets again.
                if (!detailCache.TryGetValue(id, out DataTable detail))
                {
                    detail = BanLeV2Data.LoadChiTietKhuyenMai(id, CoreCols.GetString("LoaiKMai", row));
                    detailCache[id] = detail;
                }

                if (!ghiChuCache.TryGetValue(id, out string ghiChu))
                {
                    ghiChu = BanLeV2Data.GetGhiChuKhuyenMai(id);
                    ghiChuCache[id] = ghiChu;
                }

                BindDetail(detail, CoreCols.GetString("LoaiKMai", row));
                lblGhiChu.Text = string.IsNullOrEmpty(ghiChu) ? string.Empty : "Ghi chú: " + ghiChu;
            }
            catch (Exception ex)
            {
                // The failure is only logged; the title and meta labels keep this row's text while
                // the grid is emptied.
                LogManager.GetCurrentClassLogger().Warn("Chi tiết KM {0}: {1}", id, ex.Message);
                gridDetail.DataSource = null;
            }
        }

        /// <summary>Xử lý khi bấm Đồng ý.</summary>
        /// <returns>Trạng thái xử lý.</returns>
        protected override bool OnOk()
        {
            foreach (DataRow r in dtCTKM.Rows)
            {
                string id = CoreCols.GetString("ID1", r);
                // Bo KM dang ap dung khoi Selected
                if (list.CheckedIds.Contains(id) && !string.Equals(id, currentKmHoaDon, StringComparison.OrdinalIgnoreCase)) Selected.Add(r);
            }
            // Example: opened with X applied, the user unchecks X and checks Y, so Selected holds
            // Y and this is true.
            BoKhuyenMaiHoaDon = currentKmHoaDon.Length > 0 && !list.CheckedIds.Contains(currentKmHoaDon);
            return true;
        }

        /// <summary>
        /// The tabs control is one pixel tall; the bound tabStrip is the visible header while tabs
        /// keeps the selection and captions.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.list = new EvteRo.BanHang.BanLeV2.KhuyenMaiListBox();
            this.tabs = new System.Windows.Forms.TabControl();
            this.pageTatCa = new System.Windows.Forms.TabPage();
            this.pageHoaDon = new System.Windows.Forms.TabPage();
            this.pageSanPham = new System.Windows.Forms.TabPage();
            this.pageTangHang = new System.Windows.Forms.TabPage();
            this.tabStrip = new PrineVo.Controls.FlatTabStrip();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.gridDetail = new PrineVo.FlatGrid();
            this.lblGhiChu = new System.Windows.Forms.Label();
            this.lblDetailMeta = new System.Windows.Forms.Label();
            this.lblDetailTitle = new System.Windows.Forms.Label();
            this.lblDetailHead = new System.Windows.Forms.Label();
            this.Body.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.tabs.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            this.SuspendLayout();
            //
            // Body
            //
            this.Body.Controls.Add(this.pnlLeft);
            this.Body.Controls.Add(this.pnlDetail);
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.list);
            this.pnlLeft.Controls.Add(this.tabs);
            this.pnlLeft.Controls.Add(this.tabStrip);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Padding = new System.Windows.Forms.Padding(0, 8, 12, 0);
            this.pnlLeft.TabIndex = 0;
            // 
            // list
            // 
            this.list.Dock = System.Windows.Forms.DockStyle.Fill;
            this.list.Name = "list";
            this.list.TabIndex = 2;
            this.list.SelectedIndexChanged += new System.EventHandler(this.list_SelectedIndexChanged);
            // 
            // tabs
            // 
            this.tabs.Controls.Add(this.pageTatCa);
            this.tabs.Controls.Add(this.pageHoaDon);
            this.tabs.Controls.Add(this.pageSanPham);
            this.tabs.Controls.Add(this.pageTangHang);
            this.tabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(600, 1);
            this.tabs.TabIndex = 1;
            this.tabs.SelectedIndexChanged += new System.EventHandler(this.tabs_SelectedIndexChanged);
            // 
            // pageTatCa
            // 
            this.pageTatCa.Name = "pageTatCa";
            this.pageTatCa.Text = "Tất cả";
            // 
            // pageHoaDon
            // 
            this.pageHoaDon.Name = "pageHoaDon";
            this.pageHoaDon.Text = "Theo hóa đơn";
            // 
            // pageSanPham
            // 
            this.pageSanPham.Name = "pageSanPham";
            this.pageSanPham.Text = "Theo sản phẩm";
            // 
            // pageTangHang
            // 
            this.pageTangHang.Name = "pageTangHang";
            this.pageTangHang.Text = "Tặng hàng";
            // 
            // tabStrip
            // 
            this.tabStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.TabIndex = 0;
            // 
            // pnlDetail
            // 
            this.pnlDetail.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.pnlDetail.Controls.Add(this.gridDetail);
            this.pnlDetail.Controls.Add(this.lblGhiChu);
            this.pnlDetail.Controls.Add(this.lblDetailMeta);
            this.pnlDetail.Controls.Add(this.lblDetailTitle);
            this.pnlDetail.Controls.Add(this.lblDetailHead);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Padding = new System.Windows.Forms.Padding(14, 10, 0, 0);
            this.pnlDetail.Size = new System.Drawing.Size(340, 470);
            this.pnlDetail.TabIndex = 1;
            // 
            // gridDetail
            // 
            this.gridDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDetail.Name = "gridDetail";
            this.gridDetail.TabIndex = 3;
            // 
            // lblGhiChu
            // 
            this.lblGhiChu.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblGhiChu.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            this.lblGhiChu.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblGhiChu.Name = "lblGhiChu";
            this.lblGhiChu.Size = new System.Drawing.Size(326, 60);
            // 
            // lblDetailMeta
            // 
            this.lblDetailMeta.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDetailMeta.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblDetailMeta.Name = "lblDetailMeta";
            this.lblDetailMeta.Size = new System.Drawing.Size(326, 64);
            // 
            // lblDetailTitle
            // 
            this.lblDetailTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDetailTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.lblDetailTitle.Name = "lblDetailTitle";
            this.lblDetailTitle.Size = new System.Drawing.Size(326, 50);
            this.lblDetailTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDetailHead
            // 
            this.lblDetailHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDetailHead.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblDetailHead.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDetailHead.Name = "lblDetailHead";
            this.lblDetailHead.Size = new System.Drawing.Size(326, 28);
            this.lblDetailHead.Text = "     Chi tiết chương trình";
            this.lblDetailHead.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // S04F_ChonKhuyenMai
            // 
            this.ClientSize = new System.Drawing.Size(960, 600);
            this.Name = "S04F_ChonKhuyenMai";
            this.Title = "Chọn chương trình khuyến mãi";
            this.Body.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.tabs.ResumeLayout(false);
            this.pnlDetail.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
