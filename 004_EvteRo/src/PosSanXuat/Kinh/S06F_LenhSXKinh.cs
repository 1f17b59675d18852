/*
 * Lets a user build a glass production order from one sales invoice, save it, and then track every
 * sheet through its processing stages. LoadInfoAction fills the header row and two tables from the
 * order id. The line table dtDong is editable and is filled from the invoice by NapHoaDon. The
 * sheet table dtTam is read-only and is reloaded from the repository after each stage confirmation
 * or label print. Save writes the header and lines, then NapLai reopens the order in view mode.
 * The dangGan flag lets code set the combos without DoiHoaDon treating the change as a user's new
 * invoice choice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using FontAwesome.Sharp;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Lệnh sản xuất kính — một hóa đơn bán một lệnh. Dòng kính lấy từ hóa đơn, mỗi tấm một mã riêng
    /// để cắt / mài / khoan-khoét / tôi / đóng kiện và in tem đi giao.
    /// </summary>
    [MenuForm("S06F_LenhSXKinh", "S06F_LenhSXKinh")]
    public class S06F_LenhSXKinh : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Accent colours for the order status label in CapNhatTinhTrang: green for DaXong, blue
        /// for DangLam, grey for Huy, and orange for new or not-yet-started orders. Grey is also
        /// the text colour of stage cells marked KhongCan in gTam.
        /// </summary>
        private static readonly Color MauXanh = Color.FromArgb(22, 163, 74);
        private static readonly Color MauLam = Color.FromArgb(2, 132, 199);
        private static readonly Color MauCam = Color.FromArgb(217, 119, 6);
        private static readonly Color MauXam = Color.FromArgb(100, 116, 139);

        /// <summary>
        /// Background and text colours of gTam stage cells: the first pair for a stage in Xong, the
        /// second pair for a stage in DangLam.
        /// </summary>
        private static readonly Color NenXong = Color.FromArgb(219, 234, 254);
        private static readonly Color ChuXong = Color.FromArgb(22, 74, 151);
        private static readonly Color NenDang = Color.FromArgb(255, 241, 221);
        private static readonly Color ChuDang = Color.FromArgb(122, 65, 0);

        /// <summary>
        /// Display column names for the stages, shared by gTam and the progress table. Position i
        /// here must match CongDoanKinh.TatCa[i]. Formatting, tooltips, double-click, the hand
        /// cursor and the progress counts all map a grid column to its stage by that index.
        /// </summary>
        private static readonly string[] CotCongDoan =
        {
            "Cat", "Mai", "Khoan", "Toi", "DongKien"
        };

        /// <summary>
        /// dtDong holds the order lines and is always replaced through GanBangDong, so its SoTam
        /// handler follows it. dtTam holds the generated sheets and is only reloaded, never edited
        /// in the grid.
        /// </summary>
        private DataTable dtDong;
        private DataTable dtTam;
        /// <summary>
        /// True while code writes to the combos itself. DoiHoaDon returns at once while it is set,
        /// so a programmatic SetValue never triggers the duplicate-order check or the replace-lines
        /// question.
        /// </summary>
        private bool dangGan;
        /// <summary>
        /// Re-entrancy guard for DatTrongPanelCuon. SetBounds and AutoScrollMinSize can raise the
        /// Resize and SizeChanged events that call it again.
        /// </summary>
        private bool dangDatPanel;
        /// <summary>
        /// Invoice id passed through TuHoaDon. AfterNewMode loads it only when the line table has
        /// no rows.
        /// </summary>
        private readonly string id1HDMacDinh;

        /// <summary>Mẫu tem tấm, dùng chung cho mọi lệnh.</summary>
        public const string MauTemTam = nameof(S06F_LenhSXKinh) + "_Tem";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTrangThai;
        private System.Windows.Forms.Label lblMaTen;
        private System.Windows.Forms.Panel pnlTrang;
        private System.Windows.Forms.Label lblTinhTrangLenh;
        private System.Windows.Forms.Label lblChiTietLenh;
        private NormalButton btnInLenh;
        private NormalButton btnInTem;
        private NormalButton btnHuyLenh;
        private SydaraFieldGrid fgrTinhTrang;
        private SydaraLabel lblHdrThongTin;
        private TextEditor txtSoLenh;
        private DateEditor dtpNgayLenh;
        private SydaraComboBox cboID1HD;
        private TextEditor txtTenKH;
        private TextEditor txtCongTrinh;
        private DateEditor dtpNgayGiao;
        private SydaraComboBox cboUuTien;
        private TextEditor txtGhiChu;
        private SydaraFieldGrid fgrThongTin;
        private SydaraLabel lblHdrTienDo;
        private System.Windows.Forms.Label lblTongTienDo;
        private FlatGrid gTienDo;
        private SydaraFieldGrid fgrTienDo;
        private SydaraLabel lblHdrDong;
        private NormalButton btnXoaDong;
        private FlatGrid gDong;
        private SydaraFieldGrid fgrDong;
        private SydaraLabel lblHdrTam;
        private SydaraComboBox cboCongDoan;
        private NormalButton btnXacNhanXong;
        private NormalButton btnBoXacNhan;
        private FlatGrid gTam;
        private SydaraFieldGrid fgrTam;
        private SydaraFieldStack stkTrang;
        private NormalButton btnHuongDan;
        private SydaraHuongDanDrawer drwHuongDan;

        /// <summary>
        /// An empty id makes the private constructor open the form in Add mode.
        /// </summary>
        public S06F_LenhSXKinh() : this("")
        {
        }

        /// <summary>
        /// A non-empty id opens the saved order in View mode. The string is parsed by IdLenh.
        /// </summary>
        public S06F_LenhSXKinh(string id) : this(id, null)
        {
        }

        /// <summary>
        /// Fixes the mode from the id, installs the loader, and wires the grid, header and layout
        /// events. InitializeComponent runs first because every handler attached here uses controls
        /// it creates.
        /// </summary>
        private S06F_LenhSXKinh(string id, string id1HD)
        {
            InitializeComponent();
            id1HDMacDinh = id1HD;
            strID1 = id;
            Mode = string.IsNullOrEmpty(id) ? Status_Form.Add : Status_Form.View;

            // Replaces dtDong through GanBangDong so the SoTam handler moves to the new table.
            // dtTam is replaced directly because it needs no handler.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = LenhSXKinhRepository.LoadLenh(IdLenh);
                GanBangDong(LenhSXKinhRepository.LoadDong(IdLenh));
                dtTam = LenhSXKinhRepository.LoadTam(IdLenh);
            };

            // Every change of the invoice combo goes to DoiHoaDon. That method ignores changes
            // made under dangGan and changes made outside new mode.
            cboID1HD.ValueChanged += (s, e) => DoiHoaDon();

            // The CongDoanSX cell of each line is edited with a lookup combo.
            gDong.RegisterComboEditor("CongDoanSX", "LookupGridSxkQuyTrinh");

            gTam.CellDoubleClick += gTam_CellDoubleClick;
            gTam.CellFormatting += gTam_CellFormatting;
            gTam.CellToolTipTextNeeded += gTam_CellToolTipTextNeeded;
            gTam.CellMouseEnter += gTam_CellMouseEnter;
            gTam.MouseLeave += (s, e) => gTam.Cursor = Cursors.Default;

            // When a header button moves or is shown or hidden, the guide button and the two title
            // labels are re-placed next to it.
            foreach (Control button in new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC })
            {
                button.LocationChanged += (s, e) => CapNhatTieuDe();
                button.VisibleChanged += (s, e) => CapNhatTieuDe();
            }

            drwHuongDan.SetNoiDung(HuongDanLenhSXKinh.NoiDung());
            TextChanged += (s, e) => CapNhatTieuDe();

            // Keeps the stacked cards sized to the scrolling panel and keeps the guide drawer laid
            // over the panel's current bounds.
            pnlTrang.Resize += (s, e) => DatTrongPanelCuon();
            pnlTrang.LocationChanged += (s, e) => GiuDrawerTheoTrang();
            pnlTrang.SizeChanged += (s, e) => GiuDrawerTheoTrang();
            stkTrang.SizeChanged += (s, e) => DatTrongPanelCuon();
        }

        /// <summary>Lập lệnh từ hóa đơn đang mở ở S06_HoaDonB.</summary>
        public static S06F_LenhSXKinh TuHoaDon(string id1HD)
        {
            // An empty order id means Add mode. The invoice id is held until AfterNewMode, which
            // fills the lines from it.
            return new S06F_LenhSXKinh("", id1HD);
        }

        /// <summary>
        /// strID1 parsed as a number. An empty or non-numeric value gives 0: "" gives 0 and "125"
        /// gives 125. Every caller treats 0 or less as an order that has not been saved.
        /// </summary>
        private long IdLenh
        {
            get
            {
                long v;
                return long.TryParse(strID1 ?? "", out v) ? v : 0L;
            }
        }

        /// <summary>
        /// Status from the header row. A missing row, a missing column or DBNull all give ChoCat,
        /// so a new order reads as waiting to be cut.
        /// </summary>
        private int TrangThai => Entity.drInfo != null
                                 && Entity.drInfo.Table.Columns.Contains("TrangThai")
                                 && Entity.drInfo["TrangThai"] != DBNull.Value
            ? Convert.ToInt32(Entity.drInfo["TrangThai"])
            : (int)LenhSXKinhRepository.TrangThaiLenh.ChoCat;

        /// <summary>
        /// True in new or edit mode. Stage confirmation, printing and the hand cursor are all
        /// blocked while it holds.
        /// </summary>
        private bool DangSua => Entity.IsNewMode || Entity.IsEditMode;

        /// <summary>
        /// Lays the stack out by hand inside the auto-scrolling panel. Width is the client width
        /// minus horizontal padding: a 1440 client with padding 8 gives 1424. Top adds
        /// AutoScrollPosition.Y, which is 0 or negative once scrolled, so the stack shifts up as
        /// the user scrolls.
        /// </summary>
        private void DatTrongPanelCuon()
        {
            if (dangDatPanel)
            {
                return;
            }
            dangDatPanel = true;
            try
            {
                int w = Math.Max(0, pnlTrang.ClientSize.Width - pnlTrang.Padding.Horizontal);
                int top = pnlTrang.Padding.Top + pnlTrang.AutoScrollPosition.Y;
                // Bounds are set only when they differ, which avoids raising layout events that
                // would call this method again.
                if (stkTrang.Left != pnlTrang.Padding.Left || stkTrang.Top != top || stkTrang.Width != w)
                {
                    stkTrang.SetBounds(pnlTrang.Padding.Left, top, w, stkTrang.Height);
                }

                // Minimum scroll size is the stack height plus vertical padding, with width 0 so
                // only vertical scrolling appears: a stack of 1321 gives 1337.
                Size need = new Size(0, stkTrang.Height + pnlTrang.Padding.Vertical);
                if (pnlTrang.AutoScrollMinSize != need)
                {
                    pnlTrang.AutoScrollMinSize = need;
                }
            }
            finally
            {
                dangDatPanel = false;
            }
        }

        protected override void Setupform()
        {
            cboID1HD.LookupKey = typeof(LookupSxkHoaDon);
            cboUuTien.LookupKey = typeof(LookupSxkUuTien);
            cboCongDoan.LookupKey = typeof(LookupSxkCongDoan);
        }

        /// <summary>
        /// Nothing is fetched here. The header row and both child tables come from LoadInfoAction.
        /// </summary>
        protected override Action<DbExecutor> FetchIdAction => db =>
        {
            // dtInfo và hai bảng con do LoadInfoAction nạp.
        };

        /// <summary>
        /// Defaults for a new order: order date today, delivery three days later, priority 0,
        /// status ChoCat. Both tables are created empty, loaded with order id 0, when they do not
        /// exist yet.
        /// </summary>
        protected override void NewMode()
        {
            DataRow r = Entity.drInfo;
            CoreCols.SetValue("NgayLenh", r, DateTime.Today);
            CoreCols.SetValue("NgayGiao", r, DateTime.Today.AddDays(3));
            CoreCols.SetValue("UuTien", r, 0);
            CoreCols.SetValue("TrangThai", r, (int)LenhSXKinhRepository.TrangThaiLenh.ChoCat);
            if (dtDong == null)
            {
                GanBangDong(LenhSXKinhRepository.LoadDong(0));
            }
            if (dtTam == null)
            {
                dtTam = LenhSXKinhRepository.LoadTam(0);
            }
            GanLuoi();
        }

        protected override void ReadOnlyMode()
        {
            GanLuoi();
        }

        protected override void EditMode()
        {
            GanLuoi();
        }

        /// <summary>
        /// Runs after the new-mode defaults. When the form came from TuHoaDon and has no lines, the
        /// combo is set under dangGan to skip DoiHoaDon's checks and question, and the invoice is
        /// loaded directly.
        /// </summary>
        protected override void AfterNewMode()
        {
            DongBoO();
            if (!string.IsNullOrEmpty(id1HDMacDinh) && dtDong.Rows.Count == 0)
            {
                dangGan = true;
                try
                {
                    cboID1HD.SetValue(id1HDMacDinh);
                }
                finally
                {
                    dangGan = false;
                }
                NapHoaDon(id1HDMacDinh);
            }
        }

        protected override void AfterEditMode()
        {
            DongBoO();
        }

        protected override void AfterReadOnlyMode()
        {
            DongBoO();
        }

        /// <summary>
        /// Pushes the header row into the invoice and priority combos under dangGan. A combo is set
        /// only when its value differs, compared case-insensitively. An empty stage combo defaults
        /// to Mai. Sheet texts, progress, the status panel and the title are then refreshed. All
        /// three After*Mode hooks call this.
        /// </summary>
        private void DongBoO()
        {
            DataRow r = Entity.drInfo;
            if (r == null)
            {
                return;
            }
            dangGan = true;
            try
            {
                string id1HD = CoreCols.GetString("ID1HD", r);
                // A null on either side counts as an empty string, so an order without an invoice
                // and an empty combo match and nothing is set.
                if (!string.Equals(cboID1HD.SelectedValue ?? "", id1HD ?? "", StringComparison.OrdinalIgnoreCase))
                {
                    cboID1HD.SetValue(id1HD);
                }
                string uuTien = CoreCols.GetInt("UuTien", r).ToString();
                if (!string.Equals(cboUuTien.SelectedValue ?? "", uuTien, StringComparison.OrdinalIgnoreCase))
                {
                    cboUuTien.SetValue(uuTien);
                }
                if (string.IsNullOrEmpty(cboCongDoan.SelectedValue))
                {
                    cboCongDoan.SetValue(CongDoanKinh.Mai.Ma);
                }
            }
            finally
            {
                dangGan = false;
            }
            CapNhatChuTam();
            TinhTienDo();
            CapNhatTinhTrang();
            CapNhatTieuDe();
        }

        /// <summary>
        /// A cancelled order cannot enter edit mode, and a warning is shown instead.
        /// </summary>
        protected override bool PreEdit()
        {
            if (TrangThai == (int)LenhSXKinhRepository.TrangThaiLenh.Huy)
            {
                PrineVo.Views.Msg.Warning("Lệnh đã hủy, không sửa được.");
                return false;
            }
            return base.PreEdit();
        }

        /// <summary>
        /// The status panel is refreshed after the base class applies control states, because it
        /// sets its own buttons' enabled state.
        /// </summary>
        protected override void ApplyControls()
        {
            base.ApplyControls();
            CapNhatTinhTrang();
        }

        /// <summary>
        /// Enabled state comes from the entity mode. The order number is typed only for a new
        /// order. The customer name is never typed because it comes from the invoice. The invoice
        /// can be chosen only before the first save. Lines can be edited and deleted but never
        /// added by hand. The sheet and progress grids stay read-only in every mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            bool sua = DangSua;
            txtSoLenh.AllowEdit = Entity.IsNewMode;
            txtTenKH.AllowEdit = false;
            cboID1HD.Enabled = Entity.IsNewMode;

            gDong.AllowEditing = sua;
            gDong.AllowAddNew = false;
            gDong.AllowDelete = sua;
            btnXoaDong.Enabled = sua;

            foreach (FlatGrid g in new FlatGrid[] { gTam, gTienDo })
            {
                g.AllowEditing = false;
                g.AllowAddNew = false;
                g.AllowDelete = false;
            }

            CapNhatTieuDe();
            CapNhatTinhTrang();
        }

        /// <summary>
        /// Opens or closes the guide drawer over the page panel's bounds.
        /// </summary>
        private void btnHuongDan_Click(object sender, EventArgs e)
        {
            drwHuongDan.DaoTrangThai(pnlTrang.Bounds);
        }

        /// <summary>
        /// Moves a visible drawer with the page panel and leaves a hidden one alone.
        /// </summary>
        private void GiuDrawerTheoTrang()
        {
            if (drwHuongDan.Visible)
            {
                drwHuongDan.HienTrong(pnlTrang.Bounds);
            }
        }

        /// <summary>
        /// Sets the mode badge, places the guide button and the labels beside the header buttons,
        /// and builds the subtitle from the non-blank parts among order number, invoice number and
        /// customer. For example, "L01", blank and "An" give "L01 · An".
        /// </summary>
        private void CapNhatTieuDe()
        {
            lblTrangThai.Text = Entity.IsNewMode ? "Thêm mới" : Entity.IsEditMode ? "Đang sửa" : "Đang xem";

            NutHuongDan.DatTruoc(this, btnHuongDan, new Control[]
            {
                btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC
            });
            EvteRo.Pos_DanhMuc.TieuDeDanhMuc.CanhNhan(this, lblTrangThai, lblMaTen, new Control[]
            {
                btnHuongDan, btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC
            });

            DataRow r = Entity.drInfo;
            if (r == null)
            {
                lblMaTen.Text = "";
                return;
            }
            lblMaTen.Text = string.Join(" · ", new[]
            {
                CoreCols.GetString("SoLenh", r),
                CoreCols.GetString("SoHD", r),
                CoreCols.GetString("TenKH", r)
            }.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        /// <summary>
        /// Reacts only to a user's change of invoice in new mode, and ignores a value equal to the
        /// header's invoice. If another order already uses the invoice, the combo is reset. If live
        /// lines exist, the user must confirm the replacement, and a refusal also resets the combo.
        /// </summary>
        private void DoiHoaDon()
        {
            if (dangGan || !Entity.IsNewMode || Entity.drInfo == null)
            {
                return;
            }
            string id1HD = cboID1HD.SelectedValue ?? "";
            if (string.IsNullOrEmpty(id1HD)
                || string.Equals(id1HD, CoreCols.GetString("ID1HD", Entity.drInfo), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // The current IdLenh is passed with the invoice id. A non-empty result is the number
            // of the order that already uses that invoice.
            string soLenh = LenhSXKinhRepository.LenhCuaHoaDon(id1HD, IdLenh);
            if (!string.IsNullOrEmpty(soLenh))
            {
                PrineVo.Views.Msg.Warning("Hóa đơn này đã có lệnh sản xuất " + soLenh
                                               + ". Hủy lệnh cũ trước khi lập lệnh mới.");
                DatLaiComboHoaDon();
                return;
            }
            // Deleted rows stay in the table until saved, so only rows that are not deleted count
            // as lines that would be replaced.
            bool coDong = dtDong.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted);
            if (coDong && PrineVo.Views.Msg.Question("Thay các dòng hiện tại bằng dòng của hóa đơn đã chọn?", "")
                != DialogResult.Yes)
            {
                DatLaiComboHoaDon();
                return;
            }
            NapHoaDon(id1HD);
        }

        /// <summary>
        /// Puts the combo back to the header's invoice. dangGan keeps this reset from re-entering
        /// DoiHoaDon.
        /// </summary>
        private void DatLaiComboHoaDon()
        {
            dangGan = true;
            try
            {
                cboID1HD.SetValue(CoreCols.GetString("ID1HD", Entity.drInfo));
            }
            finally
            {
                dangGan = false;
            }
        }

        /// <summary>
        /// Copies the invoice into the header: ID1HD, SoHD from the invoice's ID2 column, and the
        /// customer. The site is copied only if the box is blank. The delivery date is copied only
        /// when present with a year after 1900. The current lines are then deleted and one line is
        /// added for each invoice row.
        /// </summary>
        private void NapHoaDon(string id1HD)
        {
            DataRow hd = LenhSXKinhRepository.LoadHoaDon(id1HD);
            if (hd == null)
            {
                PrineVo.Views.Msg.Warning("Không tìm thấy hóa đơn.");
                return;
            }
            DataRow info = Entity.drInfo;
            info["ID1HD"] = id1HD;
            info["SoHD"] = CoreCols.GetString("ID2", hd);
            info["MaKH"] = CoreCols.GetString("MaKH", hd);
            CoreCols.SetValue("TenKH", info, CoreCols.GetString("TenKH", hd));
            txtTenKH.Text = CoreCols.GetString("TenKH", hd);
            if (string.IsNullOrWhiteSpace(txtCongTrinh.Text))
            {
                txtCongTrinh.Text = CoreCols.GetString("DiaChiGiao", hd);
            }
            if (hd["NgayGiao"] != DBNull.Value && Convert.ToDateTime(hd["NgayGiao"]).Year > 1900)
            {
                dtpNgayGiao.Value = Convert.ToDateTime(hd["NgayGiao"]).Date;
            }

            // Ends any cell edit in the line grid before the rows under it are deleted.
            gDong.FinishEditing(true);
            gDong.Redraw = false;
            try
            {
                // The rows are copied with ToList first. Deleting a row still in Added state
                // removes it from the collection, which would break a live enumeration.
                foreach (DataRow r in dtDong.Rows.Cast<DataRow>().ToList())
                {
                    if (r.RowState != DataRowState.Deleted)
                    {
                        r.Delete();
                    }
                }
                // STT restarts at 1 for each invoice load. The count also tells whether the
                // invoice returned any rows.
                int stt = 0;
                foreach (DataRow nguon in LenhSXKinhRepository.LoadDongHoaDon(id1HD).Rows)
                {
                    stt++;
                    // The service derives the sheet count from SoLuong and SoLuongCW, and the area
                    // of one sheet from length, width, SoLuongM2 and that count. Line M2 is
                    // per-sheet area times count, rounded to 4 places: 1.25 m² × 3 sheets gives
                    // 3.75.
                    int soTam = LenhSXKinhService.SoTamTuDong(
                        CoreCols.GetDouble("SoLuong", nguon), CoreCols.GetDouble("SoLuongCW", nguon));
                    double m2Tam = LenhSXKinhService.M2MotTam(CoreCols.GetDouble("DoDai", nguon),
                        CoreCols.GetDouble("DoRong", nguon), CoreCols.GetDouble("SoLuongM2", nguon), soTam);

                    // The grinding, drilling and tempering flags come from the processing type and
                    // name. CongDoanSX starts empty for the user to pick.
                    LenhSXKinhService.CongDoanTheoQuyTrinh(null, null, null, CoreCols.GetString("LoaiGC", nguon),
                        CoreCols.GetString("TenGC", nguon), out bool mai, out bool khoan, out bool toi);

                    DataRow moi = dtDong.NewRow();
                    moi["STT"] = stt;
                    moi["IDItemHD"] = CoreCols.GetLong("ID", nguon);
                    moi["MaHang"] = CoreCols.GetString("MaHang", nguon);
                    moi["TenHang"] = CoreCols.GetString("TenHang", nguon);
                    moi["DoDai"] = nguon["DoDai"];
                    moi["DoRong"] = nguon["DoRong"];
                    moi["DoDay"] = nguon["DoDay"];
                    moi["SoTam"] = soTam;
                    moi["M2Tam"] = m2Tam;
                    moi["M2"] = Math.Round(m2Tam * soTam, 4);
                    moi["LoaiGC"] = nguon["LoaiGC"];
                    moi["TenGC"] = nguon["TenGC"];
                    moi["CongDoanSX"] = DBNull.Value;
                    moi["CanMai"] = mai;
                    moi["CanKhoan"] = khoan;
                    moi["CanToi"] = toi;
                    moi["GhiChu"] = nguon["GhiChu"];
                    dtDong.Rows.Add(moi);
                }
                // An invoice with no qualifying rows leaves the line table with only deleted rows,
                // and an info message is shown.
                if (stt == 0)
                {
                    PrineVo.Views.Msg.Info("Hóa đơn không có dòng kính nào (dòng có dài và rộng).", "");
                }
            }
            finally
            {
                gDong.Redraw = true;
            }
            CapNhatTieuDe();
        }

        /// <summary>Gắn bảng dòng kính; đổi số tấm thì tính lại m² của dòng.</summary>
        private void GanBangDong(DataTable t)
        {
            // Detaches from the previous table first. A replaced table then stops updating this
            // form, and the handler never runs twice on one table.
            if (dtDong != null)
            {
                dtDong.ColumnChanged -= Dong_ColumnChanged;
            }
            dtDong = t;
            dtDong.ColumnChanged += Dong_ColumnChanged;
        }

        /// <summary>
        /// Only a SoTam change on a live row matters. M2 becomes M2Tam × SoTam rounded to 4 places:
        /// 0.8 × 5 gives 4. Writing M2 raises this event again, but that call returns on the column
        /// check, so there is no loop.
        /// </summary>
        private void Dong_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Row.RowState == DataRowState.Deleted || e.Column.ColumnName != "SoTam")
            {
                return;
            }
            double m2 = Math.Round(CoreCols.GetDouble("M2Tam", e.Row) * CoreCols.GetInt("SoTam", e.Row), 4);
            if (CoreCols.GetDouble("M2", e.Row) != m2)
            {
                e.Row["M2"] = m2;
            }
        }

        /// <summary>
        /// Creates empty tables if missing, binds both grids, then rebuilds the sheet texts and
        /// progress. Each spec row is, by position: column name, caption, width, format or null,
        /// editable, alignment. DinhDang reads them in that order.
        /// </summary>
        private void GanLuoi()
        {
            if (dtDong == null)
            {
                GanBangDong(LenhSXKinhRepository.LoadDong(0));
            }
            if (dtTam == null)
            {
                dtTam = LenhSXKinhRepository.LoadTam(0);
            }

            var tenTrai = DataGridViewContentAlignment.MiddleLeft;
            var tenPhai = DataGridViewContentAlignment.MiddleRight;
            var tenGiua = DataGridViewContentAlignment.MiddleCenter;

            // In the line grid only SoTam, CongDoanSX, the three stage flags, ViTriLap and GhiChu
            // are editable. The grid-wide switch is set in SetEnableControl.
            DinhDang(gDong, dtDong, new[] { "ID", "LenhID", "IDItemHD", "DoDay", "M2Tam", "LoaiGC" },
                new object[][]
                {
                    new object[] { "STT", "#", 45, null, false, tenGiua },
                    new object[] { "MaHang", "Mã kính", 100, null, false, tenTrai },
                    new object[] { "TenHang", "Tên kính", 220, null, false, tenTrai },
                    new object[] { "DoDai", "Dài", 80, "#,##0.###", false, tenPhai },
                    new object[] { "DoRong", "Rộng", 80, "#,##0.###", false, tenPhai },
                    new object[] { "SoTam", "Số tấm", 75, "#,##0", true, tenPhai },
                    new object[] { "M2", "m²", 85, "#,##0.###", false, tenPhai },
                    new object[] { "TenGC", "Gia công", 150, null, false, tenTrai },
                    new object[] { "CongDoanSX", "Quy trình", 110, null, true, tenTrai },
                    new object[] { "CanMai", "Mài", 55, null, true, tenGiua },
                    new object[] { "CanKhoan", "Khoan", 65, null, true, tenGiua },
                    new object[] { "CanToi", "Tôi", 55, null, true, tenGiua },
                    new object[] { "ViTriLap", "Vị trí lắp", 160, null, true, tenTrai },
                    new object[] { "GhiChu", "Ghi chú", 180, null, true, tenTrai }
                });

            // The raw TT_ status columns stay hidden, and CapNhatChuTam fills the Cat…DongKien
            // text columns from them. The SoLanInTem format shows a zero count as a blank cell.
            DinhDang(gTam, dtTam,
                new[] { "ID", "LenhID", "DongID", "STT", "DoDai", "DoRong", "TT_Cat", "TT_Mai", "TT_Khoan", "TT_Toi",
                        "TT_DongKien", "GhiChu" },
                new object[][]
                {
                    new object[] { "MaTam", "Mã tấm", 115, null, false, tenTrai },
                    new object[] { "DongSTT", "Dòng", 55, null, false, tenGiua },
                    new object[] { "MaHang", "Mã kính", 90, null, false, tenTrai },
                    new object[] { "TenHang", "Tên kính", 190, null, false, tenTrai },
                    new object[] { "KichThuoc", "Kích thước", 130, null, false, tenTrai },
                    new object[] { "M2", "m²", 75, "#,##0.###", false, tenPhai },
                    new object[] { "Cat", "Cắt", 70, null, false, tenGiua },
                    new object[] { "Mai", "Mài", 70, null, false, tenGiua },
                    new object[] { "Khoan", "Khoan / khoét", 105, null, false, tenGiua },
                    new object[] { "Toi", "Tôi", 70, null, false, tenGiua },
                    new object[] { "DongKien", "Đóng kiện", 90, null, false, tenGiua },
                    new object[] { "SoPhieuCat", "Phiếu cắt", 110, null, false, tenTrai },
                    new object[] { "TinhTrang", "Trạng thái", 150, null, false, tenTrai },
                    new object[] { "SoLanInTem", "Đã in tem", 80, "#,##0;-#,##0;''", false, tenGiua }
                });

            CapNhatChuTam();
            TinhTienDo();
        }

        /// <summary>
        /// Rebinds a grid with redraw off. It hides the listed columns, then applies caption,
        /// width, editability and format to each spec row and moves it to the next display
        /// position. Alignment is applied only if the grid has that column. Redraw is restored in
        /// finally even when a step throws.
        /// </summary>
        private static void DinhDang(FlatGrid g, DataTable t, string[] an, object[][] cot)
        {
            g.Redraw = false;
            try
            {
                g.DataSource = t;
                g.SetFormatGrid();
                foreach (string ten in an)
                {
                    g.Column(ten).Visible(false);
                }
                int vi = 0;
                foreach (object[] c in cot)
                {
                    string ten = (string)c[0];
                    FlatColumnChain col = g.Column(ten).Caption((string)c[1]).Width((int)c[2])
                        .AllowEdit((bool)c[4]).Move(vi++);
                    if (c[3] != null)
                    {
                        col.Format((string)c[3]);
                    }
                    if (g.Columns.Contains(ten))
                    {
                        g.Columns[ten].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)c[5];
                        g.Columns[ten].HeaderCell.Style.Alignment = (DataGridViewContentAlignment)c[5];
                    }
                }
                g.RowHeadersVisible = false;
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>Ghi chữ trạng thái từng công đoạn và tình trạng chung của mỗi tấm.</summary>
        private void CapNhatChuTam()
        {
            if (dtTam == null)
            {
                return;
            }
            // Each stage's text is written only when it changed. For the overall state, a broken
            // sheet shows "Vỡ (" plus its breakage slip. Otherwise the first stage in TatCa order
            // that is DangLam gives "Đang …", and the first that is ChuaLam gives "Chờ …". A sheet
            // with neither keeps "Đã đóng kiện".
            foreach (DataRow r in dtTam.Rows)
            {
                LenhSXKinhService.TamTrangThai tt = LenhSXKinhRepository.DocTrangThai(r);
                for (int i = 0; i < CongDoanKinh.TatCa.Length; i++)
                {
                    string chu = LenhSXKinhService.TenTrangThaiCD(tt.Lay(CongDoanKinh.TatCa[i]));
                    if (CoreCols.GetString(CotCongDoan[i], r) != chu)
                    {
                        r[CotCongDoan[i]] = chu;
                    }
                }
                string tinhTrang = "Đã đóng kiện";
                if (r.Table.Columns.Contains("DaVo") && CoreCols.GetBool("DaVo", r))
                {
                    tinhTrang = "Vỡ (" + CoreCols.GetString("PhieuVo", r) + ")";
                }
                else
                {
                    foreach (CongDoanKinh cd in CongDoanKinh.TatCa)
                    {
                        int tt1 = tt.Lay(cd);
                        if (tt1 == (int)LenhSXKinhRepository.TrangThaiCongDoan.DangLam)
                        {
                            tinhTrang = "Đang " + cd.Ten.ToLowerInvariant();
                            break;
                        }
                        if (tt1 == (int)LenhSXKinhRepository.TrangThaiCongDoan.ChuaLam)
                        {
                            tinhTrang = "Chờ " + cd.Ten.ToLowerInvariant();
                            break;
                        }
                    }
                }
                if (CoreCols.GetString("TinhTrang", r) != tinhTrang)
                {
                    r["TinhTrang"] = tinhTrang;
                }
            }
            // These texts are for display only, so the writes are accepted to leave the rows
            // Unchanged instead of pending.
            dtTam.AcceptChanges();
        }

        /// <summary>Tiến độ theo mã kính (không tính tấm vỡ); tổng toàn lệnh hiện ở nhãn.</summary>
        private void TinhTienDo()
        {
            // A new summary table is built on every call and bound to the progress grid. It has
            // one row per MaHang and a text column per stage.
            DataTable t = new DataTable();
            t.Columns.Add("MaHang", typeof(string));
            t.Columns.Add("TenHang", typeof(string));
            t.Columns.Add("SoTam", typeof(int));
            t.Columns.Add("M2", typeof(double));
            foreach (string ten in CotCongDoan)
            {
                t.Columns.Add(ten, typeof(string));
            }
            t.Columns.Add("TinhTrang", typeof(string));

            int tongT = 0;
            double tongM2 = 0;
            int xongCat = 0;
            int xongToi = 0;
            int soToi = 0;
            if (dtTam != null)
            {
                // Broken sheets are left out. A table without a DaVo column keeps every sheet. The
                // rest are grouped by MaHang, and the first sheet of each group supplies the name.
                foreach (IGrouping<string, DataRow> nhom in dtTam.Rows.Cast<DataRow>()
                             .Where(r => !r.Table.Columns.Contains("DaVo") || !CoreCols.GetBool("DaVo", r))
                             .GroupBy(r => CoreCols.GetString("MaHang", r)))
                {
                    DataRow d = t.NewRow();
                    d["MaHang"] = nhom.Key;
                    d["TenHang"] = CoreCols.GetString("TenHang", nhom.First());
                    d["SoTam"] = nhom.Count();
                    d["M2"] = Math.Round(nhom.Sum(x => CoreCols.GetDouble("M2", x)), 3);
                    bool tatCaXong = true;
                    bool coLam = false;
                    for (int i = 0; i < CongDoanKinh.TatCa.Length; i++)
                    {
                        CongDoanKinh cd = CongDoanKinh.TatCa[i];
                        // For each stage, the sheets that need it (not KhongCan) are counted along
                        // with those in Xong. For example, 4 sheets where 3 need tempering and 1
                        // is tempered show "1/3". When no sheet needs the stage, the cell shows
                        // "—".
                        int coTheLam = nhom.Count(x => CoreCols.GetInt(cd.Cot, x) != (int)LenhSXKinhRepository.TrangThaiCongDoan.KhongCan);
                        int xong = nhom.Count(x => CoreCols.GetInt(cd.Cot, x) == (int)LenhSXKinhRepository.TrangThaiCongDoan.Xong);
                        d[CotCongDoan[i]] = coTheLam == 0 ? "—" : xong + "/" + coTheLam;
                        if (xong < coTheLam)
                        {
                            tatCaXong = false;
                        }
                        if (xong > 0)
                        {
                            coLam = true;
                        }
                    }
                    // The group is complete when every stage has done equal to needed, which holds
                    // when no sheet needs anything. Any Xong gives in-progress. Otherwise the
                    // group is waiting for cutting.
                    d["TinhTrang"] = tatCaXong ? "Hoàn thành" : coLam ? "Đang gia công" : "Chờ cắt";
                    t.Rows.Add(d);

                    // Order totals add across groups. The cut count is over all kept sheets, and
                    // the tempered count is over those that need tempering.
                    tongT += nhom.Count();
                    tongM2 += nhom.Sum(x => CoreCols.GetDouble("M2", x));
                    xongCat += nhom.Count(x => CoreCols.GetInt("TT_Cat", x) == (int)LenhSXKinhRepository.TrangThaiCongDoan.Xong);
                    xongToi += nhom.Count(x => CoreCols.GetInt("TT_Toi", x) == (int)LenhSXKinhRepository.TrangThaiCongDoan.Xong);
                    soToi += nhom.Count(x => CoreCols.GetInt("TT_Toi", x) != (int)LenhSXKinhRepository.TrangThaiCongDoan.KhongCan);
                }
            }

            var trai = DataGridViewContentAlignment.MiddleLeft;
            var phai = DataGridViewContentAlignment.MiddleRight;
            var giua = DataGridViewContentAlignment.MiddleCenter;

            DinhDang(gTienDo, t, new string[0], new object[][]
            {
                new object[] { "MaHang", "Mã kính", 100, null, false, trai },
                new object[] { "TenHang", "Loại kính", 240, null, false, trai },
                new object[] { "SoTam", "Số tấm", 75, "#,##0", false, phai },
                new object[] { "M2", "m²", 90, "#,##0.###", false, phai },
                new object[] { "Cat", "Cắt", 80, null, false, giua },
                new object[] { "Mai", "Mài", 80, null, false, giua },
                new object[] { "Khoan", "Khoan / khoét", 110, null, false, giua },
                new object[] { "Toi", "Tôi", 80, null, false, giua },
                new object[] { "DongKien", "Đóng kiện", 95, null, false, giua },
                new object[] { "TinhTrang", "Trạng thái", 160, null, false, trai }
            });

            // With no sheets, the label shows a hint while editing, since sheets are created on
            // save, and is empty otherwise. Example: "Toàn lệnh: 10 tấm · 12.5 m² · đã cắt 6/10 ·
            // đã tôi 2/4".
            lblTongTienDo.Text = tongT == 0
                ? (DangSua ? "Tấm được sinh khi lưu lệnh" : "")
                : "Toàn lệnh: " + tongT + " tấm · " + tongM2.ToString("#,##0.###") + " m²"
                    + " · đã cắt " + xongCat + "/" + tongT
                    + " · đã tôi " + xongToi + "/" + soToi;
        }

        /// <summary>
        /// A broken sheet's row gets red text in every cell, and stage colouring is skipped. Other
        /// rows colour only the stage columns, using the raw status column of the stage at the same
        /// index.
        /// </summary>
        private void gTam_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataRow vo = gTam.GetDataRow(e.RowIndex);
            if (vo != null && vo.Table.Columns.Contains("DaVo") && CoreCols.GetBool("DaVo", vo))
            {
                e.CellStyle.ForeColor = Color.FromArgb(161, 43, 43);
                return;
            }
            string ten = gTam.Columns[e.ColumnIndex].Name;
            int i = Array.IndexOf(CotCongDoan, ten);
            if (i < 0)
            {
                return;
            }
            DataRow r = gTam.GetDataRow(e.RowIndex);
            if (r == null)
            {
                return;
            }
            int tt = CoreCols.GetInt(CongDoanKinh.TatCa[i].Cot, r);
            if (tt == (int)LenhSXKinhRepository.TrangThaiCongDoan.Xong)
            {
                e.CellStyle.BackColor = NenXong;
                e.CellStyle.ForeColor = ChuXong;
            }
            else if (tt == (int)LenhSXKinhRepository.TrangThaiCongDoan.DangLam)
            {
                e.CellStyle.BackColor = NenDang;
                e.CellStyle.ForeColor = ChuDang;
            }
            else if (tt == (int)LenhSXKinhRepository.TrangThaiCongDoan.KhongCan)
            {
                e.CellStyle.ForeColor = MauXam;
            }
        }

        /// <summary>
        /// Works only while editing. Delete marks a loaded line Deleted and removes a line added
        /// since loading. The change reaches the database at the next save.
        /// </summary>
        private void btnXoaDong_Click(object sender, EventArgs e)
        {
            if (!DangSua || gDong.CurrentRow == null)
            {
                return;
            }
            gDong.FinishEditing(true);
            DataRow r = gDong.GetDataRow(gDong.CurrentRow.Index);
            if (r == null || r.RowState == DataRowState.Deleted)
            {
                return;
            }
            r.Delete();
        }

        /// <summary>Xác nhận công đoạn cần lưu lệnh đã lưu — trạng thái công đoạn không sống theo dòng nhập dở.</summary>
        private bool DuocXacNhan()
        {
            if (DangSua)
            {
                PrineVo.Views.Msg.Warning("Lưu lệnh trước khi xác nhận công đoạn.");
                return false;
            }
            // An unsaved order returns false without a message, because nothing exists to confirm
            // against.
            if (IdLenh <= 0)
            {
                return false;
            }
            if (TrangThai == (int)LenhSXKinhRepository.TrangThaiLenh.Huy)
            {
                PrineVo.Views.Msg.Warning("Lệnh đã hủy.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects sheet ids from the selected full rows, or from the current row when none is
        /// selected. The list may still be empty, which XacNhan reports.
        /// </summary>
        private List<long> TamDangChon()
        {
            List<long> ids = new List<long>();
            foreach (DataGridViewRow row in gTam.SelectedRows)
            {
                DataRow r = gTam.GetDataRow(row.Index);
                if (r != null)
                {
                    ids.Add(CoreCols.GetLong("ID", r));
                }
            }
            if (ids.Count == 0 && gTam.CurrentRow != null)
            {
                DataRow r = gTam.GetDataRow(gTam.CurrentRow.Index);
                if (r != null)
                {
                    ids.Add(CoreCols.GetLong("ID", r));
                }
            }
            return ids;
        }

        /// <summary>
        /// Applies the stage chosen in the combo to every sheet from TamDangChon.
        /// </summary>
        private void btnXacNhanXong_Click(object sender, EventArgs e)
        {
            XacNhan(CongDoanKinh.TheoMa(cboCongDoan.SelectedValue), TamDangChon(), true);
        }

        private void btnBoXacNhan_Click(object sender, EventArgs e)
        {
            XacNhan(CongDoanKinh.TheoMa(cboCongDoan.SelectedValue), TamDangChon(), false);
        }

        /// <summary>Gợi ý ngay tại ô trước khi bấm: tấm đang ở công đoạn nào làm tiếp được, lý do nếu không.</summary>
        private void gTam_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.ColumnIndex < 0)
            {
                return;
            }
            int i = Array.IndexOf(CotCongDoan, gTam.Columns[e.ColumnIndex].Name);
            if (i < 0)
            {
                return;
            }
            CongDoanKinh cd = CongDoanKinh.TatCa[i];
            if (e.RowIndex < 0)
            {
                e.ToolTipText = "Nhấp đúp ô " + cd.Ten.ToLowerInvariant()
                                + " của tấm để đánh dấu Xong, nhấp đúp lần nữa để bỏ xác nhận."
                                + "\nNhiều tấm: chọn các dòng, chọn công đoạn rồi bấm \"Xong (tấm đã chọn)\".";
                return;
            }
            e.ToolTipText = GoiYCongDoan(gTam.GetDataRow(e.RowIndex), cd);
        }

        /// <summary>
        /// The hand cursor appears only on a stage cell whose double-click would actually change
        /// something.
        /// </summary>
        private void gTam_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            bool tay = false;
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                int i = Array.IndexOf(CotCongDoan, gTam.Columns[e.ColumnIndex].Name);
                tay = i >= 0 && ThaoTacDuoc(gTam.GetDataRow(e.RowIndex), CongDoanKinh.TatCa[i]);
            }
            gTam.Cursor = tay ? Cursors.Hand : Cursors.Default;
        }

        /// <summary>
        /// Builds a stage status map keyed by stage code from each stage's raw status column, for
        /// the service's rule checks.
        /// </summary>
        private static LenhSXKinhService.TamTrangThai TrangThaiTam(DataRow r)
        {
            LenhSXKinhService.TamTrangThai tt = new LenhSXKinhService.TamTrangThai();
            foreach (CongDoanKinh cd in CongDoanKinh.TatCa)
            {
                tt.TT[cd.Ma] = CoreCols.GetInt(cd.Cot, r);
            }
            return tt;
        }

        /// <summary>
        /// False for a missing row, while editing, for an unsaved or cancelled order, and for a
        /// broken sheet. Otherwise a stage in Xong asks whether it may be undone, and any other
        /// state asks whether it may be confirmed. A null reason means the step is allowed.
        /// </summary>
        private bool ThaoTacDuoc(DataRow r, CongDoanKinh cd)
        {
            if (r == null || DangSua || IdLenh <= 0 || TrangThai == (int)LenhSXKinhRepository.TrangThaiLenh.Huy)
            {
                return false;
            }
            if (r.Table.Columns.Contains("DaVo") && CoreCols.GetBool("DaVo", r))
            {
                return false;
            }
            LenhSXKinhService.TamTrangThai tt = TrangThaiTam(r);
            return tt.Lay(cd) == (int)LenhSXKinhRepository.TrangThaiCongDoan.Xong
                ? LenhSXKinhService.LyDoKhongDuocBo(tt, cd) == null
                : LenhSXKinhService.LyDoKhongDuocXong(tt, cd) == null;
        }

        /// <summary>
        /// Checks in order: broken sheet, stage not needed, cancelled order, unsaved or editing,
        /// then a done stage (may it be undone) against a pending one (may it be confirmed). The
        /// service's reason, when present, is added to the text.
        /// </summary>
        private string GoiYCongDoan(DataRow r, CongDoanKinh cd)
        {
            if (r == null)
            {
                return null;
            }
            string ten = cd.Ten.ToLowerInvariant();
            if (r.Table.Columns.Contains("DaVo") && CoreCols.GetBool("DaVo", r))
            {
                return "Tấm đã vỡ, không xác nhận công đoạn.";
            }
            LenhSXKinhService.TamTrangThai tt = TrangThaiTam(r);
            int current = tt.Lay(cd);
            if (current == (int)LenhSXKinhRepository.TrangThaiCongDoan.KhongCan)
            {
                return "Tấm này không cần " + ten + ".";
            }
            if (TrangThai == (int)LenhSXKinhRepository.TrangThaiLenh.Huy)
            {
                return "Lệnh đã hủy.";
            }
            if (DangSua || IdLenh <= 0)
            {
                return "Lưu lệnh rồi mới xác nhận công đoạn.";
            }
            if (current == (int)LenhSXKinhRepository.TrangThaiCongDoan.Xong)
            {
                string loi = LenhSXKinhService.LyDoKhongDuocBo(tt, cd);
                return loi == null
                    ? "Đã " + ten + " xong. Nhấp đúp để bỏ xác nhận."
                    : "Đã " + ten + " xong. Không bỏ xác nhận được: " + loi + ".";
            }
            string loiToi = LenhSXKinhService.LyDoKhongDuocXong(tt, cd);
            return loiToi == null
                ? "Nhấp đúp để xác nhận đã " + ten + " xong."
                : "Chưa xác nhận " + ten + " được: " + loiToi + ".";
        }

        private void gTam_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            int i = Array.IndexOf(CotCongDoan, gTam.Columns[e.ColumnIndex].Name);
            DataRow r = gTam.GetDataRow(e.RowIndex);
            if (i < 0 || r == null || r.Table.Columns.Contains("DaVo") && CoreCols.GetBool("DaVo", r))
            {
                return;
            }
            CongDoanKinh cd = CongDoanKinh.TatCa[i];
            if (CoreCols.GetInt(cd.Cot, r) == (int)LenhSXKinhRepository.TrangThaiCongDoan.KhongCan)
            {
                return;
            }
            XacNhan(cd, new List<long> { CoreCols.GetLong("ID", r) },
                CoreCols.GetInt(cd.Cot, r) != (int)LenhSXKinhRepository.TrangThaiCongDoan.Xong);
        }

        /// <summary>
        /// After the guards, the repository applies the change to all chosen sheets in one
        /// transaction and returns a result with a changed count and a list of skipped sheets. The
        /// sheets are reloaded only if the transaction did not throw.
        /// </summary>
        private void XacNhan(CongDoanKinh cd, List<long> tamIDs, bool xong)
        {
            if (!DuocXacNhan())
            {
                return;
            }
            if (cd == null)
            {
                PrineVo.Views.Msg.Warning("Chưa chọn công đoạn.");
                return;
            }
            if (tamIDs.Count == 0)
            {
                PrineVo.Views.Msg.Warning("Chưa chọn tấm nào.");
                return;
            }
            try
            {
                LenhSXKinhRepository.KetQuaXacNhan kq = null;
                Db.ExecTran(db =>
                {
                    kq = LenhSXKinhRepository.XacNhanCongDoan(db, IdLenh, tamIDs, cd, xong, CurrentUser.User);
                });

                NapLaiTam();
                // Up to 15 skipped reasons are listed, and the remainder is summarised: 20 skipped
                // show 15 lines plus "... và 5 tấm khác".
                if (kq.BoQua.Count > 0)
                {
                    List<string> dong = kq.BoQua.Take(15).ToList();
                    if (kq.BoQua.Count > dong.Count)
                    {
                        dong.Add("... và " + (kq.BoQua.Count - dong.Count) + " tấm khác");
                    }
                    PrineVo.Views.Msg.Warning((xong ? "Đã xác nhận " : "Đã bỏ xác nhận ")
                                                   + cd.Ten.ToLowerInvariant() + " cho " + kq.SoTamDoi
                                                   + " tấm. Bỏ qua:" + Environment.NewLine
                                                   + string.Join(Environment.NewLine, dong));
                }
            }
            catch (InvalidOperationException ex)
            {
                PrineVo.Views.Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                SydaraFormEdit.log.Error("Xac nhan cong doan lenh {0}: {1}", IdLenh, ex.Message);
                PrineVo.Views.Msg.Warning("Không xác nhận được công đoạn: " + ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the header status from the first row of the reloaded order, because a
        /// confirmation can change it. It then reloads and rebinds the sheets, restores the
        /// previous selection by sheet ID, and refreshes the status panel.
        /// </summary>
        private void NapLaiTam()
        {
            DataTable dong = LenhSXKinhRepository.LoadLenh(IdLenh);
            if (dong.Rows.Count > 0 && Entity.drInfo != null)
            {
                Entity.drInfo["TrangThai"] = dong.Rows[0]["TrangThai"];
            }
            // The selected ids are read before GanLuoi rebinds the grid, since rebinding replaces
            // the rows the selection refers to.
            HashSet<long> chon = new HashSet<long>(TamDangChon());
            dtTam = LenhSXKinhRepository.LoadTam(IdLenh);
            GanLuoi();
            gTam.ClearSelection();
            for (int i = 0; i < gTam.RowCount; i++)
            {
                DataRow r = gTam.GetDataRow(i);
                if (r != null && chon.Contains(CoreCols.GetLong("ID", r)))
                {
                    gTam.Rows[i].Selected = true;
                }
            }
            CapNhatTinhTrang();
        }

        /// <summary>
        /// Prints only a saved order outside edit mode, using the report named after this form.
        /// </summary>
        private void btnInLenh_Click(object sender, EventArgs e)
        {
            if (DangSua || IdLenh <= 0)
            {
                return;
            }
            try
            {
                frmReport.ShowReport(this, LenhSXKinhRepository.DuLieuInLenh(IdLenh), nameof(S06F_LenhSXKinh));
            }
            catch (Exception ex)
            {
                SydaraFormEdit.log.Error("In lenh SX kinh {0}: {1}", IdLenh, ex.Message);
                PrineVo.Views.Msg.Warning("Không in được lệnh: " + ex.Message);
            }
        }

        private void btnInTem_Click(object sender, EventArgs e)
        {
            if (DangSua || IdLenh <= 0 || dtTam == null || dtTam.Rows.Count == 0)
            {
                return;
            }
            // Chọn từ hai tấm trở lên thì chỉ in các tấm đang chọn, không thì in cả lệnh.
            List<long> ids = gTam.SelectedRows.Count > 1
                ? TamDangChon()
                : dtTam.Rows.Cast<DataRow>().Select(r => CoreCols.GetLong("ID", r)).ToList();

            // Counts how many of the chosen sheets already have a print count above zero, so the
            // question can warn about reprints.
            int daIn = dtTam.Rows.Cast<DataRow>()
                .Count(r => ids.Contains(CoreCols.GetLong("ID", r)) && CoreCols.GetInt("SoLanInTem", r) > 0);
            string cauHoi = "In tem cho " + ids.Count + " tấm" + (gTam.SelectedRows.Count > 1 ? " đang chọn" : " của lệnh") + "?"
                            + (daIn > 0 ? Environment.NewLine + daIn + " tấm đã in tem trước đó." : "");
            if (PrineVo.Views.Msg.Question(cauHoi, "") != DialogResult.Yes)
            {
                return;
            }
            try
            {
                // The report is shown first and the print count is recorded afterwards. If showing
                // the report throws, no count is written.
                frmReport.ShowReport(this, LenhSXKinhRepository.DuLieuTem(ids), MauTemTam);
                Db.ExecTran(db => LenhSXKinhRepository.GhiNhanInTem(db, ids));
                NapLaiTam();
            }
            catch (Exception ex)
            {
                SydaraFormEdit.log.Error("In tem lenh SX kinh {0}: {1}", IdLenh, ex.Message);
                PrineVo.Views.Msg.Warning("Không in được tem: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the status label, colour and hint from the order state. Cancel and label printing
        /// need a saved, non-cancelled order outside edit mode, and labels also need sheets. Order
        /// printing needs only a saved order outside edit mode. The confirmation controls follow
        /// the same non-cancelled rule, and an empty stage combo falls back to Mai.
        /// </summary>
        private void CapNhatTinhTrang()
        {
            DataRow r = Entity.drInfo;
            bool duoc = !DangSua && IdLenh > 0 && r != null;
            int tt = TrangThai;

            string nhan;
            Color mau;
            string chiTiet;
            if (Entity.IsNewMode || IdLenh <= 0 || r == null)
            {
                nhan = "Lệnh mới (chưa lưu)";
                mau = MauCam;
                chiTiet = "Chọn hóa đơn bán để lấy dòng kính. Lưu lệnh thì mỗi tấm được cấp một mã tấm để theo dõi công đoạn.";
            }
            else
            {
                nhan = LenhSXKinhService.TenTrangThaiLenh(tt);
                switch (tt)
                {
                    case (int)LenhSXKinhRepository.TrangThaiLenh.DaXong:
                        mau = MauXanh;
                        chiTiet = "Mọi tấm đã đóng kiện, sẵn sàng giao.";
                        break;
                    case (int)LenhSXKinhRepository.TrangThaiLenh.DangLam:
                        mau = MauLam;
                        chiTiet = "Xác nhận công đoạn: chọn tấm + công đoạn rồi bấm Xong, hoặc nhấp đúp ô công đoạn của tấm.";
                        break;
                    case (int)LenhSXKinhRepository.TrangThaiLenh.Huy:
                        mau = MauXam;
                        // A cancelled order shows who cancelled it, with the time added only when
                        // NgayHuy is not DBNull.
                        chiTiet = "Người hủy: " + CoreCols.GetString("NguoiHuy", r)
                                  + (r["NgayHuy"] != DBNull.Value ? " · " + Convert.ToDateTime(r["NgayHuy"]).ToString("dd/MM/yyyy HH:mm") : "");
                        break;
                    default:
                        mau = MauCam;
                        chiTiet = "Chưa tấm nào bắt đầu. Xác nhận Cắt khi tấm đã cắt xong.";
                        break;
                }
            }
            lblTinhTrangLenh.Text = nhan;
            lblTinhTrangLenh.ForeColor = mau;
            lblChiTietLenh.Text = chiTiet;

            bool chuaHuy = duoc && tt != (int)LenhSXKinhRepository.TrangThaiLenh.Huy;
            btnHuyLenh.Enabled = duoc && tt != (int)LenhSXKinhRepository.TrangThaiLenh.Huy;
            btnInTem.Enabled = duoc && tt != (int)LenhSXKinhRepository.TrangThaiLenh.Huy
                               && dtTam != null && dtTam.Rows.Count > 0;
            btnInLenh.Enabled = duoc;
            btnXacNhanXong.Enabled = chuaHuy;
            btnBoXacNhan.Enabled = chuaHuy;
            cboCongDoan.AllowEdit = chuaHuy;
            cboCongDoan.EnableControl(chuaHuy);
            if (string.IsNullOrEmpty(cboCongDoan.SelectedValue))
            {
                cboCongDoan.SetValue(CongDoanKinh.Mai.Ma);
            }
        }

        /// <summary>
        /// Commits the cell being edited and copies control values into the header row before
        /// checking. The checks require an invoice, at least one line that is not deleted, and a
        /// sheet count of at least 1 on every line. The failing line is reported by its STT.
        /// </summary>
        protected override bool BeforeSave()
        {
            gDong.FinishEditing(true);
            UIForms.GetValueFromControls(Entity.drInfo, Entity.Processor?.GetControls(this));
            DataRow h = Entity.drInfo;

            if (string.IsNullOrWhiteSpace(CoreCols.GetString("ID1HD", h)))
            {
                PrineVo.Views.Msg.Warning("Chưa chọn hóa đơn bán.");
                return false;
            }
            List<DataRow> dong = dtDong.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
            if (dong.Count == 0)
            {
                PrineVo.Views.Msg.Warning("Lệnh chưa có dòng kính nào.");
                return false;
            }
            foreach (DataRow r in dong)
            {
                if (CoreCols.GetInt("SoTam", r) < 1)
                {
                    PrineVo.Views.Msg.Warning("Dòng " + CoreCols.GetInt("STT", r) + ": số tấm phải lớn hơn 0.");
                    return false;
                }
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Add mode means insert. The repository gets the header, the lines and the user and
        /// returns the order id, which is stored in the header, strID1 and Entity.ID1 so the reload
        /// that follows opens the saved order.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            bool moi = Mode == Status_Form.Add;
            long idMoi = LenhSXKinhRepository.Save(db, Entity.drInfo, dtDong, moi, CurrentUser.User);
            Entity.drInfo["ID"] = idMoi;
            strID1 = idMoi.ToString();
            Entity.ID1 = strID1;
        }

        protected override void AfterSave()
        {
            base.AfterSave();
            NapLai();
        }

        /// <summary>
        /// Switches to View mode, asks the entity to load again as a post-save load, and passes the
        /// id to OnReload.
        /// </summary>
        private void NapLai()
        {
            Mode = Status_Form.View;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.LoadAfterSave });
            OnReload(false, true, strID1);
        }

        /// <summary>
        /// Cancels after a confirmation that says the invoice becomes free for a new order. The
        /// cancel runs in a transaction and the form reloads. Failures are logged and shown.
        /// </summary>
        private void btnHuyLenh_Click(object sender, EventArgs e)
        {
            if (IdLenh <= 0 || TrangThai == (int)LenhSXKinhRepository.TrangThaiLenh.Huy)
            {
                return;
            }
            string soLenh = CoreCols.GetString("SoLenh", Entity.drInfo);
            if (PrineVo.Views.Msg.Question("Hủy lệnh sản xuất " + soLenh + "? Hóa đơn sẽ lập được lệnh mới;"
                                               + " tấm của lệnh này giữ lại để tra cứu.", "") != DialogResult.Yes)
            {
                return;
            }
            try
            {
                Db.ExecTran(db => LenhSXKinhRepository.Huy(db, IdLenh, CurrentUser.User));
                NapLai();
            }
            catch (Exception ex)
            {
                SydaraFormEdit.log.Error("Huy lenh SX kinh {0}: {1}", soLenh, ex.Message);
                PrineVo.Views.Msg.Warning("Không hủy được lệnh: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes after the standard confirmation, then reports success, calls OnReload and closes
        /// the form. Only InvalidOperationException is caught here, and its message is shown with a
        /// hint to use cancel instead.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (IdLenh <= 0)
            {
                return;
            }
            string soLenh = CoreCols.GetString("SoLenh", Entity.drInfo);
            if (PrineVo.Views.Msg.ConfirmDelete(soLenh) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                Db.ExecTran(db => LenhSXKinhRepository.Xoa(db, IdLenh));
                PrineVo.Views.Msg.DeleteOk();
                OnReload(true, false, strID1);
                Close();
            }
            catch (InvalidOperationException ex)
            {
                PrineVo.Views.Msg.Warning(ex.Message + " Dùng Hủy lệnh nếu không làm tiếp.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The header buttons are repositioned, the five cards are stacked in
        /// the scrolling panel, and the guide drawer starts hidden. Each SetChildIndex(…, 0) brings
        /// a control to the front, so the last call leaves the drawer above everything else.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            lblTrangThai = new System.Windows.Forms.Label();
            lblMaTen = new System.Windows.Forms.Label();
            pnlTrang = new System.Windows.Forms.Panel();
            stkTrang = new SydaraFieldStack();
            fgrTinhTrang = new SydaraFieldGrid();
            lblTinhTrangLenh = new System.Windows.Forms.Label();
            lblChiTietLenh = new System.Windows.Forms.Label();
            btnInLenh = new NormalButton();
            btnInTem = new NormalButton();
            btnHuyLenh = new NormalButton();
            fgrThongTin = new SydaraFieldGrid();
            lblHdrThongTin = new SydaraLabel();
            txtSoLenh = new TextEditor();
            dtpNgayLenh = new DateEditor();
            cboID1HD = new SydaraComboBox();
            txtTenKH = new TextEditor();
            txtCongTrinh = new TextEditor();
            dtpNgayGiao = new DateEditor();
            cboUuTien = new SydaraComboBox();
            txtGhiChu = new TextEditor();
            fgrTienDo = new SydaraFieldGrid();
            lblHdrTienDo = new SydaraLabel();
            lblTongTienDo = new System.Windows.Forms.Label();
            gTienDo = new FlatGrid();
            fgrDong = new SydaraFieldGrid();
            lblHdrDong = new SydaraLabel();
            btnXoaDong = new NormalButton();
            gDong = new FlatGrid();
            fgrTam = new SydaraFieldGrid();
            lblHdrTam = new SydaraLabel();
            cboCongDoan = new SydaraComboBox();
            btnXacNhanXong = new NormalButton();
            btnBoXacNhan = new NormalButton();
            gTam = new FlatGrid();
            btnHuongDan = new NormalButton();
            drwHuongDan = new SydaraHuongDanDrawer();
            pnlTrang.SuspendLayout();
            stkTrang.SuspendLayout();
            fgrTinhTrang.SuspendLayout();
            fgrThongTin.SuspendLayout();
            fgrTienDo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gTienDo).BeginInit();
            fgrDong.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gDong).BeginInit();
            fgrTam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gTam).BeginInit();
            SuspendLayout();
            //
            // btnESC
            //
            btnESC.AutoSize = true;
            btnESC.FlatAppearance.BorderColor = Color.DarkGray;
            btnESC.FlatAppearance.BorderSize = 0;
            btnESC.Location = new Point(1361, 6);
            //
            // btnF4
            //
            btnF4.AutoSize = true;
            btnF4.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnF4.FlatAppearance.BorderSize = 0;
            btnF4.Location = new Point(1273, 6);
            //
            // btnF5
            //
            btnF5.AutoSize = true;
            btnF5.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnF5.FlatAppearance.BorderSize = 0;
            btnF5.Location = new Point(1169, 6);
            btnF5.Size = new Size(64, 35);
            btnF5.UseVisualStyleBackColor = false;
            //
            // btnF2
            //
            btnF2.AutoSize = true;
            btnF2.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnF2.FlatAppearance.BorderSize = 0;
            btnF2.Location = new Point(1065, 6);
            btnF2.Size = new Size(63, 35);
            btnF2.UseVisualStyleBackColor = false;
            //
            // btnF3
            //
            btnF3.AutoSize = true;
            btnF3.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnF3.FlatAppearance.BorderSize = 0;
            btnF3.Location = new Point(950, 6);
            //
            // btnRefresh
            //
            btnRefresh.AutoSize = true;
            btnRefresh.FlatAppearance.BorderColor = Color.DarkGray;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.Location = new Point(850, 6);
            //
            // lblLineHeader
            //
            lblLineHeader.Size = new Size(1440, 1);
            lblLineHeader.Visible = false;
            //
            // lblTrangThai
            //
            lblTrangThai.AutoSize = true;
            lblTrangThai.BackColor = Color.FromArgb(240, 247, 255);
            lblTrangThai.Font = new Font("Segoe UI Semibold", 9.75f, FontStyle.Bold);
            lblTrangThai.ForeColor = Color.FromArgb(2, 132, 199);
            lblTrangThai.Location = new Point(140, 14);
            lblTrangThai.Name = "lblTrangThai";
            lblTrangThai.Padding = new Padding(6, 2, 6, 2);
            lblTrangThai.Size = new Size(101, 27);
            lblTrangThai.TabIndex = 101;
            lblTrangThai.Text = "Đang xem";
            //
            // lblMaTen
            //
            lblMaTen.AutoEllipsis = true;
            lblMaTen.Font = new Font("Segoe UI", 10f);
            lblMaTen.ForeColor = Color.FromArgb(91, 101, 115);
            lblMaTen.Location = new Point(240, 14);
            lblMaTen.Name = "lblMaTen";
            lblMaTen.Size = new Size(560, 22);
            lblMaTen.TabIndex = 102;
            lblMaTen.TextAlign = ContentAlignment.MiddleLeft;
            //
            // pnlTrang
            //
            pnlTrang.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlTrang.AutoScroll = true;
            pnlTrang.BackColor = Color.FromArgb(245, 248, 253);
            pnlTrang.Controls.Add(stkTrang);
            pnlTrang.Location = new Point(0, 48);
            pnlTrang.Name = "pnlTrang";
            pnlTrang.Padding = new Padding(8);
            pnlTrang.Size = new Size(1440, 812);
            pnlTrang.TabIndex = 16;
            //
            // stkTrang
            //
            stkTrang.Controls.Add(fgrTinhTrang);
            stkTrang.Controls.Add(fgrThongTin);
            stkTrang.Controls.Add(fgrTienDo);
            stkTrang.Controls.Add(fgrDong);
            stkTrang.Controls.Add(fgrTam);
            stkTrang.Gap = 8;
            stkTrang.Location = new Point(8, 8);
            stkTrang.Name = "stkTrang";
            stkTrang.Size = new Size(1404, 1321);
            stkTrang.TabIndex = 28;
            //
            // fgrTinhTrang
            //
            fgrTinhTrang.BackColor = Color.Transparent;
            fgrTinhTrang.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrTinhTrang.CardColor = Color.White;
            fgrTinhTrang.ColumnGap = 10;
            fgrTinhTrang.Columns = 5;
            fgrTinhTrang.Controls.Add(lblTinhTrangLenh);
            fgrTinhTrang.Controls.Add(lblChiTietLenh);
            fgrTinhTrang.Controls.Add(btnInLenh);
            fgrTinhTrang.Controls.Add(btnInTem);
            fgrTinhTrang.Controls.Add(btnHuyLenh);
            fgrTinhTrang.DividerColor = Color.FromArgb(238, 241, 245);
            fgrTinhTrang.Location = new Point(0, 0);
            fgrTinhTrang.MinColumnWidth = 120;
            fgrTinhTrang.Name = "fgrTinhTrang";
            fgrTinhTrang.Padding = new Padding(16, 10, 16, 14);
            fgrTinhTrang.Size = new Size(1404, 92);
            fgrTinhTrang.TabIndex = 3;
            fgrTinhTrang.TitleColor = Color.FromArgb(30, 41, 59);
            fgrTinhTrang.TitleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            //
            // lblTinhTrangLenh
            //
            lblTinhTrangLenh.AutoEllipsis = true;
            lblTinhTrangLenh.BackColor = Color.White;
            fgrTinhTrang.SetColumnSpan(lblTinhTrangLenh, 5);
            lblTinhTrangLenh.Font = new Font("Segoe UI Semibold", 11f, FontStyle.Bold);
            lblTinhTrangLenh.ForeColor = Color.FromArgb(30, 41, 59);
            lblTinhTrangLenh.Location = new Point(20, 12);
            lblTinhTrangLenh.Name = "lblTinhTrangLenh";
            lblTinhTrangLenh.Size = new Size(1363, 26);
            lblTinhTrangLenh.TabIndex = 0;
            lblTinhTrangLenh.Text = "Lệnh mới (chưa lưu)";
            lblTinhTrangLenh.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblChiTietLenh
            //
            lblChiTietLenh.AutoEllipsis = true;
            lblChiTietLenh.BackColor = Color.White;
            fgrTinhTrang.SetColumnSpan(lblChiTietLenh, 2);
            lblChiTietLenh.Font = new Font("Segoe UI", 9.75f);
            lblChiTietLenh.ForeColor = Color.FromArgb(91, 101, 115);
            lblChiTietLenh.Location = new Point(20, 40);
            lblChiTietLenh.Name = "lblChiTietLenh";
            lblChiTietLenh.Size = new Size(538, 34);
            lblChiTietLenh.TabIndex = 1;
            lblChiTietLenh.TextAlign = ContentAlignment.MiddleLeft;
            //
            // btnInLenh
            //
            btnInLenh.BackColor = Color.White;
            btnInLenh.BorderColor = Color.FromArgb(213, 219, 225);
            btnInLenh.BorderRadius = 6;
            btnInLenh.BorderSize = 1;
            btnInLenh.Cursor = Cursors.Hand;
            btnInLenh.FlatAppearance.BorderColor = Color.FromArgb(213, 219, 225);
            btnInLenh.FlatAppearance.BorderSize = 0;
            btnInLenh.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            btnInLenh.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            btnInLenh.FlatStyle = FlatStyle.Flat;
            btnInLenh.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            btnInLenh.ForeColor = Color.FromArgb(27, 33, 41);
            btnInLenh.IconChar = IconChar.Print;
            btnInLenh.IconFont = IconFont.Auto;
            btnInLenh.IconSize = 16;
            btnInLenh.Kind = ButtonKind.Default;
            btnInLenh.Location = new Point(570, 40);
            btnInLenh.Name = "btnInLenh";
            btnInLenh.Padding = new Padding(10, 0, 10, 0);
            btnInLenh.Size = new Size(263, 34);
            btnInLenh.TabIndex = 2;
            btnInLenh.Text = "In lệnh";
            btnInLenh.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnInLenh.UseVisualStyleBackColor = false;
            btnInLenh.Variant = ButtonVariant.Outline;
            btnInLenh.Click += btnInLenh_Click;
            //
            // btnInTem
            //
            btnInTem.BackColor = Color.FromArgb(10, 126, 180);
            btnInTem.BorderColor = Color.FromArgb(10, 126, 180);
            btnInTem.BorderRadius = 6;
            btnInTem.BorderSize = 1;
            btnInTem.Cursor = Cursors.Hand;
            btnInTem.FlatAppearance.BorderColor = Color.FromArgb(10, 126, 180);
            btnInTem.FlatAppearance.BorderSize = 0;
            btnInTem.FlatAppearance.MouseDownBackColor = Color.FromArgb(8, 107, 153);
            btnInTem.FlatAppearance.MouseOverBackColor = Color.FromArgb(8, 107, 153);
            btnInTem.FlatStyle = FlatStyle.Flat;
            btnInTem.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            btnInTem.ForeColor = Color.White;
            btnInTem.IconChar = IconChar.Qrcode;
            btnInTem.IconFont = IconFont.Auto;
            btnInTem.IconSize = 16;
            btnInTem.Kind = ButtonKind.Default;
            btnInTem.Location = new Point(845, 40);
            btnInTem.Name = "btnInTem";
            btnInTem.Padding = new Padding(10, 0, 10, 0);
            btnInTem.Size = new Size(263, 34);
            btnInTem.TabIndex = 2;
            btnInTem.Text = "In tem tấm";
            btnInTem.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnInTem.UseVisualStyleBackColor = false;
            btnInTem.Variant = ButtonVariant.Primary;
            btnInTem.Click += btnInTem_Click;
            //
            // btnHuyLenh
            //
            btnHuyLenh.BackColor = Color.White;
            btnHuyLenh.BorderColor = Color.FromArgb(213, 219, 225);
            btnHuyLenh.BorderRadius = 6;
            btnHuyLenh.BorderSize = 1;
            btnHuyLenh.Cursor = Cursors.Hand;
            btnHuyLenh.FlatAppearance.BorderColor = Color.FromArgb(213, 219, 225);
            btnHuyLenh.FlatAppearance.BorderSize = 0;
            btnHuyLenh.FlatAppearance.MouseDownBackColor = Color.FromArgb(253, 240, 240);
            btnHuyLenh.FlatAppearance.MouseOverBackColor = Color.FromArgb(253, 240, 240);
            btnHuyLenh.FlatStyle = FlatStyle.Flat;
            btnHuyLenh.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            btnHuyLenh.ForeColor = Color.FromArgb(161, 43, 43);
            btnHuyLenh.IconChar = IconChar.Ban;
            btnHuyLenh.IconFont = IconFont.Auto;
            btnHuyLenh.IconSize = 16;
            btnHuyLenh.Kind = ButtonKind.Default;
            btnHuyLenh.Location = new Point(1120, 40);
            btnHuyLenh.Name = "btnHuyLenh";
            btnHuyLenh.Padding = new Padding(10, 0, 10, 0);
            btnHuyLenh.Size = new Size(263, 34);
            btnHuyLenh.TabIndex = 3;
            btnHuyLenh.Text = "Hủy lệnh";
            btnHuyLenh.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnHuyLenh.UseVisualStyleBackColor = false;
            btnHuyLenh.Variant = ButtonVariant.Danger;
            btnHuyLenh.Click += btnHuyLenh_Click;
            //
            // fgrThongTin
            //
            fgrThongTin.BackColor = Color.Transparent;
            fgrThongTin.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrThongTin.CardColor = Color.White;
            fgrThongTin.Columns = 4;
            fgrThongTin.Controls.Add(lblHdrThongTin);
            fgrThongTin.Controls.Add(txtSoLenh);
            fgrThongTin.Controls.Add(dtpNgayLenh);
            fgrThongTin.Controls.Add(cboID1HD);
            fgrThongTin.Controls.Add(txtTenKH);
            fgrThongTin.Controls.Add(txtCongTrinh);
            fgrThongTin.Controls.Add(dtpNgayGiao);
            fgrThongTin.Controls.Add(cboUuTien);
            fgrThongTin.Controls.Add(txtGhiChu);
            fgrThongTin.DividerColor = Color.FromArgb(238, 241, 245);
            fgrThongTin.Location = new Point(0, 102);
            fgrThongTin.MinColumnWidth = 200;
            fgrThongTin.Name = "fgrThongTin";
            fgrThongTin.Padding = new Padding(16, 10, 16, 14);
            fgrThongTin.Size = new Size(1404, 235);
            fgrThongTin.TabIndex = 13;
            fgrThongTin.TitleColor = Color.FromArgb(30, 41, 59);
            fgrThongTin.TitleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            //
            // lblHdrThongTin
            //
            lblHdrThongTin.BackColor = Color.White;
            fgrThongTin.SetColumnSpan(lblHdrThongTin, 4);
            lblHdrThongTin.Font = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            lblHdrThongTin.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrThongTin.IconChar = IconChar.ClipboardList;
            lblHdrThongTin.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrThongTin.IconSize = 16;
            lblHdrThongTin.Location = new Point(20, 12);
            lblHdrThongTin.Name = "lblHdrThongTin";
            lblHdrThongTin.Size = new Size(1364, 30);
            lblHdrThongTin.TabIndex = 4;
            lblHdrThongTin.Text = "Thông tin lệnh";
            lblHdrThongTin.UseThemeColor = true;
            //
            // txtSoLenh
            //
            txtSoLenh.aaForeColor = SystemColors.WindowText;
            txtSoLenh.aaMultiline = false;
            txtSoLenh.aaTextAlign = HorizontalAlignment.Left;
            txtSoLenh.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtSoLenh.BackColor = Color.White;
            fgrThongTin.SetBreakBefore(txtSoLenh, true);
            txtSoLenh.CharacterCasing = CharacterCasing.Normal;
            txtSoLenh.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            txtSoLenh.ForeColor = Color.Black;
            txtSoLenh.Label = "Số lệnh";
            txtSoLenh.LabelHorizontal = true;
            txtSoLenh.Location = new Point(20, 57);
            txtSoLenh.Margin = new Padding(3, 0, 0, 0);
            txtSoLenh.MaxLength = 50;
            txtSoLenh.Name = "txtSoLenh";
            txtSoLenh.Padding = new Padding(5, 0, 0, 0);
            txtSoLenh.PasswordChar = '\0';
            txtSoLenh.Size = new Size(326, 50);
            txtSoLenh.TabIndex = 5;
            //
            // dtpNgayLenh
            //
            dtpNgayLenh.aaLabelWidth = 117;
            dtpNgayLenh.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayLenh.BackColor = Color.White;
            dtpNgayLenh.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            dtpNgayLenh.Label = "Ngày lệnh *";
            dtpNgayLenh.LabelHorizontal = true;
            dtpNgayLenh.Location = new Point(366, 57);
            dtpNgayLenh.Margin = new Padding(4);
            dtpNgayLenh.Name = "dtpNgayLenh";
            dtpNgayLenh.Size = new Size(326, 53);
            dtpNgayLenh.SkipInitValue = false;
            dtpNgayLenh.TabIndex = 6;
            dtpNgayLenh.UseCustomBackColor = false;
            //
            // cboID1HD
            //
            cboID1HD.aaLabel = "Hóa đơn bán *";
            cboID1HD.aaLabelWidth = 200;
            cboID1HD.aaParaNameFilter = null;
            cboID1HD.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboID1HD.BackColor = Color.White;
            cboID1HD.FetchOnCascade = true;
            cboID1HD.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            cboID1HD.Label = "Hóa đơn bán *";
            cboID1HD.LabelHorizontal = true;
            cboID1HD.Location = new Point(712, 57);
            cboID1HD.Name = "cboID1HD";
            cboID1HD.Size = new Size(326, 49);
            cboID1HD.TabIndex = 7;
            //
            // txtTenKH
            //
            txtTenKH.aaForeColor = SystemColors.WindowText;
            txtTenKH.aaLabelWidth = 118;
            txtTenKH.aaMultiline = false;
            txtTenKH.aaTextAlign = HorizontalAlignment.Left;
            txtTenKH.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTenKH.BackColor = Color.White;
            txtTenKH.CharacterCasing = CharacterCasing.Normal;
            txtTenKH.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            txtTenKH.ForeColor = Color.Black;
            txtTenKH.Label = "Khách hàng";
            txtTenKH.LabelHorizontal = true;
            txtTenKH.Location = new Point(1058, 57);
            txtTenKH.Margin = new Padding(3, 0, 0, 0);
            txtTenKH.MaxLength = 300;
            txtTenKH.Name = "txtTenKH";
            txtTenKH.Padding = new Padding(5, 0, 0, 0);
            txtTenKH.PasswordChar = '\0';
            txtTenKH.Size = new Size(326, 50);
            txtTenKH.TabIndex = 8;
            //
            // txtCongTrinh
            //
            txtCongTrinh.aaForeColor = SystemColors.WindowText;
            txtCongTrinh.aaLabelWidth = 223;
            txtCongTrinh.aaMultiline = false;
            txtCongTrinh.aaTextAlign = HorizontalAlignment.Left;
            txtCongTrinh.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtCongTrinh.BackColor = Color.White;
            txtCongTrinh.CharacterCasing = CharacterCasing.Normal;
            fgrThongTin.SetColumnSpan(txtCongTrinh, 2);
            txtCongTrinh.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            txtCongTrinh.ForeColor = Color.Black;
            txtCongTrinh.Label = "Công trình / địa chỉ giao";
            txtCongTrinh.LabelHorizontal = true;
            txtCongTrinh.Location = new Point(20, 112);
            txtCongTrinh.Margin = new Padding(3, 0, 0, 0);
            txtCongTrinh.MaxLength = 300;
            txtCongTrinh.Name = "txtCongTrinh";
            txtCongTrinh.Padding = new Padding(5, 0, 0, 0);
            txtCongTrinh.PasswordChar = '\0';
            txtCongTrinh.Size = new Size(672, 50);
            txtCongTrinh.TabIndex = 9;
            //
            // dtpNgayGiao
            //
            dtpNgayGiao.aaLabelWidth = 154;
            dtpNgayGiao.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayGiao.BackColor = Color.White;
            dtpNgayGiao.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            dtpNgayGiao.Label = "Ngày giao hẹn *";
            dtpNgayGiao.LabelHorizontal = true;
            dtpNgayGiao.Location = new Point(712, 112);
            dtpNgayGiao.Margin = new Padding(4);
            dtpNgayGiao.Name = "dtpNgayGiao";
            dtpNgayGiao.Size = new Size(326, 53);
            dtpNgayGiao.SkipInitValue = false;
            dtpNgayGiao.TabIndex = 10;
            dtpNgayGiao.UseCustomBackColor = false;
            //
            // cboUuTien
            //
            cboUuTien.aaLabel = "Mức ưu tiên";
            cboUuTien.aaLabelWidth = 200;
            cboUuTien.aaParaNameFilter = null;
            cboUuTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboUuTien.BackColor = Color.White;
            cboUuTien.FetchOnCascade = true;
            cboUuTien.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            cboUuTien.Label = "Mức ưu tiên";
            cboUuTien.LabelHorizontal = true;
            cboUuTien.Location = new Point(1058, 112);
            cboUuTien.Name = "cboUuTien";
            cboUuTien.Size = new Size(326, 49);
            cboUuTien.TabIndex = 11;
            //
            // txtGhiChu
            //
            txtGhiChu.aaForeColor = SystemColors.WindowText;
            txtGhiChu.aaMultiline = false;
            txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
            txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGhiChu.BackColor = Color.White;
            txtGhiChu.CharacterCasing = CharacterCasing.Normal;
            fgrThongTin.SetColumnSpan(txtGhiChu, 4);
            txtGhiChu.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            txtGhiChu.ForeColor = Color.Black;
            txtGhiChu.Label = "Ghi chú";
            txtGhiChu.LabelHorizontal = true;
            txtGhiChu.Location = new Point(20, 167);
            txtGhiChu.Margin = new Padding(3, 0, 0, 0);
            txtGhiChu.MaxLength = 500;
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.Padding = new Padding(5, 0, 0, 0);
            txtGhiChu.PasswordChar = '\0';
            txtGhiChu.Size = new Size(1364, 50);
            txtGhiChu.TabIndex = 12;
            //
            // fgrTienDo
            //
            fgrTienDo.BackColor = Color.Transparent;
            fgrTienDo.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrTienDo.CardColor = Color.White;
            fgrTienDo.Controls.Add(lblHdrTienDo);
            fgrTienDo.Controls.Add(lblTongTienDo);
            fgrTienDo.Controls.Add(gTienDo);
            fgrTienDo.DividerColor = Color.FromArgb(238, 241, 245);
            fgrTienDo.Location = new Point(0, 347);
            fgrTienDo.MinColumnWidth = 120;
            fgrTienDo.Name = "fgrTienDo";
            fgrTienDo.Padding = new Padding(16, 10, 16, 14);
            fgrTienDo.Size = new Size(1404, 225);
            fgrTienDo.TabIndex = 17;
            fgrTienDo.TitleColor = Color.FromArgb(30, 41, 59);
            fgrTienDo.TitleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            //
            // lblHdrTienDo
            //
            lblHdrTienDo.BackColor = Color.White;
            lblHdrTienDo.Font = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            lblHdrTienDo.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrTienDo.IconChar = IconChar.BarsProgress;
            lblHdrTienDo.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrTienDo.IconSize = 16;
            lblHdrTienDo.Location = new Point(20, 12);
            lblHdrTienDo.Name = "lblHdrTienDo";
            lblHdrTienDo.Size = new Size(672, 30);
            lblHdrTienDo.TabIndex = 14;
            lblHdrTienDo.Text = "Tiến độ theo loại kính";
            lblHdrTienDo.UseThemeColor = true;
            //
            // lblTongTienDo
            //
            lblTongTienDo.AutoEllipsis = true;
            lblTongTienDo.BackColor = Color.White;
            lblTongTienDo.Font = new Font("Segoe UI", 9.75f);
            lblTongTienDo.ForeColor = Color.FromArgb(91, 101, 115);
            lblTongTienDo.Location = new Point(712, 12);
            lblTongTienDo.Name = "lblTongTienDo";
            lblTongTienDo.Size = new Size(672, 30);
            lblTongTienDo.TabIndex = 15;
            lblTongTienDo.TextAlign = ContentAlignment.MiddleRight;
            //
            // gTienDo
            //
            gTienDo.aaColNotNull = null;
            gTienDo.AllowMerging = FlatMergeMode.None;
            gTienDo.AllowUserToOrderColumns = true;
            gTienDo.AllowUserToResizeRows = false;
            gTienDo.AlternateRowBackColor = Color.White;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.WindowText;
            gTienDo.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            gTienDo.AutoGenerateColumns = false;
            gTienDo.BackgroundColor = Color.White;
            gTienDo.BorderStyle = BorderStyle.None;
            fgrTienDo.SetBreakBefore(gTienDo, true);
            gTienDo.Col = -1;
            gTienDo.ColColor = null;
            gTienDo.ColID = "ID1";
            gTienDo.ColID2 = "ID2";
            gTienDo.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            gTienDo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            gTienDo.ColumnHeadersHeight = 40;
            gTienDo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            fgrTienDo.SetColumnSpan(gTienDo, 2);
            gTienDo.CustomBadgeEvaluator = null;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            gTienDo.DefaultCellStyle = dataGridViewCellStyle3;
            gTienDo.DeleteRowAction = null;
            gTienDo.EditorText = null;
            gTienDo.EnableHeadersVisualStyles = false;
            gTienDo.Font = new Font("Segoe UI", 11f);
            gTienDo.Footer = null;
            gTienDo.GridColor = Color.FromArgb(173, 216, 230);
            gTienDo.GridViewName = null;
            gTienDo.HideGroupedColumns = true;
            gTienDo.Location = new Point(20, 57);
            gTienDo.Margin = new Padding(0);
            gTienDo.Name = "gTienDo";
            gTienDo.QuickFilterRowVisible = false;
            gTienDo.Row = -1;
            gTienDo.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle4.Font = new Font("Segoe UI", 9f);
            dataGridViewCellStyle4.ForeColor = Color.FromArgb(100, 116, 139);
            gTienDo.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            gTienDo.RowHeadersWidth = 45;
            gTienDo.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gTienDo.RowNumberOffset = 0;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle5.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle5.ForeColor = Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.WindowText;
            gTienDo.RowsDefaultCellStyle = dataGridViewCellStyle5;
            gTienDo.ShowCellErrors = false;
            gTienDo.ShowGroupSubtotalRow = false;
            gTienDo.ShowTreeLines = true;
            gTienDo.Size = new Size(1364, 150);
            gTienDo.SubtotalPosition = FlatSubtotalPosition.Bottom;
            gTienDo.TabIndex = 16;
            gTienDo.ThemeColor = Color.FromArgb(14, 165, 233);
            gTienDo.TreeColumn = null;
            gTienDo.TreeIndent = 20;
            gTienDo.TreeLineColor = Color.FromArgb(203, 213, 225);
            //
            // fgrDong
            //
            fgrDong.BackColor = Color.Transparent;
            fgrDong.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrDong.CardColor = Color.White;
            fgrDong.Controls.Add(lblHdrDong);
            fgrDong.Controls.Add(btnXoaDong);
            fgrDong.Controls.Add(gDong);
            fgrDong.DividerColor = Color.FromArgb(238, 241, 245);
            fgrDong.Location = new Point(0, 582);
            fgrDong.MinColumnWidth = 120;
            fgrDong.Name = "fgrDong";
            fgrDong.Padding = new Padding(16, 10, 16, 14);
            fgrDong.Size = new Size(1404, 315);
            fgrDong.TabIndex = 21;
            fgrDong.TitleColor = Color.FromArgb(30, 41, 59);
            fgrDong.TitleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            //
            // lblHdrDong
            //
            lblHdrDong.BackColor = Color.White;
            lblHdrDong.Font = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            lblHdrDong.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrDong.IconChar = IconChar.ListOl;
            lblHdrDong.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrDong.IconSize = 16;
            lblHdrDong.Location = new Point(20, 12);
            lblHdrDong.Name = "lblHdrDong";
            lblHdrDong.Size = new Size(672, 30);
            lblHdrDong.TabIndex = 18;
            lblHdrDong.Text = "1. Chi tiết từ hóa đơn (mỗi dòng sinh số tấm bằng số lượng tấm)";
            lblHdrDong.UseThemeColor = true;
            //
            // btnXoaDong
            //
            btnXoaDong.BackColor = Color.White;
            btnXoaDong.BorderColor = Color.White;
            btnXoaDong.BorderRadius = 6;
            btnXoaDong.BorderSize = 0;
            btnXoaDong.Cursor = Cursors.Hand;
            btnXoaDong.FlatAppearance.BorderColor = Color.White;
            btnXoaDong.FlatAppearance.BorderSize = 0;
            btnXoaDong.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            btnXoaDong.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            btnXoaDong.FlatStyle = FlatStyle.Flat;
            btnXoaDong.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            btnXoaDong.ForeColor = Color.FromArgb(27, 33, 41);
            btnXoaDong.IconChar = IconChar.TrashCan;
            btnXoaDong.IconFont = IconFont.Auto;
            btnXoaDong.IconSize = 16;
            btnXoaDong.Kind = ButtonKind.Default;
            btnXoaDong.Location = new Point(712, 12);
            btnXoaDong.Name = "btnXoaDong";
            btnXoaDong.Padding = new Padding(10, 0, 10, 0);
            btnXoaDong.Size = new Size(672, 30);
            btnXoaDong.TabIndex = 19;
            btnXoaDong.Text = "Bỏ dòng đang chọn";
            btnXoaDong.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnXoaDong.UseVisualStyleBackColor = false;
            btnXoaDong.Variant = ButtonVariant.Ghost;
            btnXoaDong.Click += btnXoaDong_Click;
            //
            // gDong
            //
            gDong.aaColNotNull = null;
            gDong.AllowMerging = FlatMergeMode.None;
            gDong.AllowUserToOrderColumns = true;
            gDong.AllowUserToResizeRows = false;
            gDong.AlternateRowBackColor = Color.White;
            dataGridViewCellStyle6.BackColor = Color.White;
            dataGridViewCellStyle6.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle6.ForeColor = Color.Black;
            dataGridViewCellStyle6.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.WindowText;
            gDong.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle6;
            gDong.AutoGenerateColumns = false;
            gDong.BackgroundColor = Color.White;
            gDong.BorderStyle = BorderStyle.None;
            fgrDong.SetBreakBefore(gDong, true);
            gDong.Col = -1;
            gDong.ColColor = null;
            gDong.ColID = "ID1";
            gDong.ColID2 = "ID2";
            gDong.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle7.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            dataGridViewCellStyle7.ForeColor = Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle7.SelectionBackColor = Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle7.SelectionForeColor = Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.False;
            gDong.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            gDong.ColumnHeadersHeight = 40;
            gDong.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            fgrDong.SetColumnSpan(gDong, 2);
            gDong.CustomBadgeEvaluator = null;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = SystemColors.Window;
            dataGridViewCellStyle8.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle8.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle8.SelectionForeColor = SystemColors.WindowText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.False;
            gDong.DefaultCellStyle = dataGridViewCellStyle8;
            gDong.DeleteRowAction = null;
            gDong.EditorText = null;
            gDong.EnableHeadersVisualStyles = false;
            gDong.Font = new Font("Segoe UI", 11f);
            gDong.Footer = null;
            gDong.GridColor = Color.FromArgb(173, 216, 230);
            gDong.GridViewName = null;
            gDong.HideGroupedColumns = true;
            gDong.Location = new Point(20, 57);
            gDong.Margin = new Padding(0);
            gDong.Name = "gDong";
            gDong.QuickFilterRowVisible = false;
            gDong.Row = -1;
            gDong.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle9.Font = new Font("Segoe UI", 9f);
            dataGridViewCellStyle9.ForeColor = Color.FromArgb(100, 116, 139);
            gDong.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            gDong.RowHeadersWidth = 45;
            gDong.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gDong.RowNumberOffset = 0;
            dataGridViewCellStyle10.BackColor = Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle10.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle10.ForeColor = Color.Black;
            dataGridViewCellStyle10.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle10.SelectionForeColor = SystemColors.WindowText;
            gDong.RowsDefaultCellStyle = dataGridViewCellStyle10;
            gDong.ShowCellErrors = false;
            gDong.ShowGroupSubtotalRow = false;
            gDong.ShowTreeLines = true;
            gDong.Size = new Size(1364, 240);
            gDong.SubtotalPosition = FlatSubtotalPosition.Bottom;
            gDong.TabIndex = 20;
            gDong.ThemeColor = Color.FromArgb(14, 165, 233);
            gDong.TreeColumn = null;
            gDong.TreeIndent = 20;
            gDong.TreeLineColor = Color.FromArgb(203, 213, 225);
            //
            // fgrTam
            //
            fgrTam.BackColor = Color.Transparent;
            fgrTam.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrTam.CardColor = Color.White;
            fgrTam.Columns = 5;
            fgrTam.Controls.Add(lblHdrTam);
            fgrTam.Controls.Add(cboCongDoan);
            fgrTam.Controls.Add(btnXacNhanXong);
            fgrTam.Controls.Add(btnBoXacNhan);
            fgrTam.Controls.Add(gTam);
            fgrTam.DividerColor = Color.FromArgb(238, 241, 245);
            fgrTam.Location = new Point(0, 907);
            fgrTam.MinColumnWidth = 120;
            fgrTam.Name = "fgrTam";
            fgrTam.Padding = new Padding(16, 10, 16, 14);
            fgrTam.Size = new Size(1404, 414);
            fgrTam.TabIndex = 27;
            fgrTam.TitleColor = Color.FromArgb(30, 41, 59);
            fgrTam.TitleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            //
            // lblHdrTam
            //
            lblHdrTam.BackColor = Color.White;
            fgrTam.SetColumnSpan(lblHdrTam, 2);
            lblHdrTam.Font = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            lblHdrTam.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrTam.IconChar = IconChar.TableCells;
            lblHdrTam.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrTam.IconSize = 16;
            lblHdrTam.Location = new Point(20, 12);
            lblHdrTam.Name = "lblHdrTam";
            lblHdrTam.Size = new Size(532, 30);
            lblHdrTam.TabIndex = 22;
            lblHdrTam.Text = "2. Tấm và công đoạn (nhấp đúp ô công đoạn để đổi Chờ / Xong)";
            lblHdrTam.UseThemeColor = true;
            //
            // cboCongDoan
            //
            cboCongDoan.aaLabel = "Công đoạn";
            cboCongDoan.aaLabelWidth = 120;
            cboCongDoan.aaParaNameFilter = null;
            cboCongDoan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboCongDoan.BackColor = Color.White;
            cboCongDoan.FetchOnCascade = true;
            cboCongDoan.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            cboCongDoan.IgnoreFormMode = true;
            cboCongDoan.Label = "Công đoạn";
            cboCongDoan.Location = new Point(572, 12);
            cboCongDoan.Name = "cboCongDoan";
            cboCongDoan.Size = new Size(256, 26);
            cboCongDoan.TabIndex = 23;
            //
            // btnXacNhanXong
            //
            btnXacNhanXong.BackColor = Color.FromArgb(10, 126, 180);
            btnXacNhanXong.BorderColor = Color.FromArgb(10, 126, 180);
            btnXacNhanXong.BorderRadius = 6;
            btnXacNhanXong.BorderSize = 1;
            btnXacNhanXong.Cursor = Cursors.Hand;
            btnXacNhanXong.FlatAppearance.BorderColor = Color.FromArgb(10, 126, 180);
            btnXacNhanXong.FlatAppearance.BorderSize = 0;
            btnXacNhanXong.FlatAppearance.MouseDownBackColor = Color.FromArgb(8, 107, 153);
            btnXacNhanXong.FlatAppearance.MouseOverBackColor = Color.FromArgb(8, 107, 153);
            btnXacNhanXong.FlatStyle = FlatStyle.Flat;
            btnXacNhanXong.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            btnXacNhanXong.ForeColor = Color.White;
            btnXacNhanXong.IconChar = IconChar.CheckDouble;
            btnXacNhanXong.IconFont = IconFont.Auto;
            btnXacNhanXong.IconSize = 16;
            btnXacNhanXong.Kind = ButtonKind.Default;
            btnXacNhanXong.Location = new Point(848, 12);
            btnXacNhanXong.Name = "btnXacNhanXong";
            btnXacNhanXong.Padding = new Padding(10, 0, 10, 0);
            btnXacNhanXong.Size = new Size(256, 32);
            btnXacNhanXong.TabIndex = 24;
            btnXacNhanXong.Text = "Xong (tấm đã chọn)";
            btnXacNhanXong.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnXacNhanXong.UseVisualStyleBackColor = false;
            btnXacNhanXong.Variant = ButtonVariant.Primary;
            btnXacNhanXong.Click += btnXacNhanXong_Click;
            //
            // btnBoXacNhan
            //
            btnBoXacNhan.BackColor = Color.White;
            btnBoXacNhan.BorderColor = Color.FromArgb(213, 219, 225);
            btnBoXacNhan.BorderRadius = 6;
            btnBoXacNhan.BorderSize = 1;
            btnBoXacNhan.Cursor = Cursors.Hand;
            btnBoXacNhan.FlatAppearance.BorderColor = Color.FromArgb(213, 219, 225);
            btnBoXacNhan.FlatAppearance.BorderSize = 0;
            btnBoXacNhan.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            btnBoXacNhan.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            btnBoXacNhan.FlatStyle = FlatStyle.Flat;
            btnBoXacNhan.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            btnBoXacNhan.ForeColor = Color.FromArgb(27, 33, 41);
            btnBoXacNhan.IconChar = IconChar.RotateLeft;
            btnBoXacNhan.IconFont = IconFont.Auto;
            btnBoXacNhan.IconSize = 16;
            btnBoXacNhan.Kind = ButtonKind.Default;
            btnBoXacNhan.Location = new Point(1124, 12);
            btnBoXacNhan.Name = "btnBoXacNhan";
            btnBoXacNhan.Padding = new Padding(10, 0, 10, 0);
            btnBoXacNhan.Size = new Size(256, 32);
            btnBoXacNhan.TabIndex = 25;
            btnBoXacNhan.Text = "Bỏ xác nhận";
            btnBoXacNhan.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBoXacNhan.UseVisualStyleBackColor = false;
            btnBoXacNhan.Variant = ButtonVariant.Outline;
            btnBoXacNhan.Click += btnBoXacNhan_Click;
            //
            // gTam
            //
            gTam.aaColNotNull = null;
            gTam.AllowMerging = FlatMergeMode.None;
            gTam.AllowUserToOrderColumns = true;
            gTam.AllowUserToResizeRows = false;
            gTam.AlternateRowBackColor = Color.White;
            dataGridViewCellStyle11.BackColor = Color.White;
            dataGridViewCellStyle11.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle11.ForeColor = Color.Black;
            dataGridViewCellStyle11.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle11.SelectionForeColor = SystemColors.WindowText;
            gTam.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle11;
            gTam.AutoGenerateColumns = false;
            gTam.BackgroundColor = Color.White;
            gTam.BorderStyle = BorderStyle.None;
            fgrTam.SetBreakBefore(gTam, true);
            gTam.Col = -1;
            gTam.ColColor = null;
            gTam.ColID = "ID1";
            gTam.ColID2 = "ID2";
            gTam.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle12.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            dataGridViewCellStyle12.ForeColor = Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle12.SelectionBackColor = Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle12.SelectionForeColor = Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle12.WrapMode = DataGridViewTriState.False;
            gTam.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle12;
            gTam.ColumnHeadersHeight = 40;
            gTam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            fgrTam.SetColumnSpan(gTam, 5);
            gTam.CustomBadgeEvaluator = null;
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = SystemColors.Window;
            dataGridViewCellStyle13.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle13.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle13.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle13.SelectionForeColor = SystemColors.WindowText;
            dataGridViewCellStyle13.WrapMode = DataGridViewTriState.False;
            gTam.DefaultCellStyle = dataGridViewCellStyle13;
            gTam.DeleteRowAction = null;
            gTam.EditorText = null;
            gTam.EnableHeadersVisualStyles = false;
            gTam.Font = new Font("Segoe UI", 11f);
            gTam.Footer = null;
            gTam.GridColor = Color.FromArgb(173, 216, 230);
            gTam.GridViewName = null;
            gTam.HideGroupedColumns = true;
            gTam.Location = new Point(20, 59);
            gTam.Margin = new Padding(0);
            gTam.Name = "gTam";
            gTam.QuickFilterRowVisible = false;
            gTam.Row = -1;
            gTam.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle14.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle14.Font = new Font("Segoe UI", 9f);
            dataGridViewCellStyle14.ForeColor = Color.FromArgb(100, 116, 139);
            gTam.RowHeadersDefaultCellStyle = dataGridViewCellStyle14;
            gTam.RowHeadersWidth = 45;
            gTam.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gTam.RowNumberOffset = 0;
            dataGridViewCellStyle15.BackColor = Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle15.Font = new Font("Segoe UI", 11f);
            dataGridViewCellStyle15.ForeColor = Color.Black;
            dataGridViewCellStyle15.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle15.SelectionForeColor = SystemColors.WindowText;
            gTam.RowsDefaultCellStyle = dataGridViewCellStyle15;
            gTam.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gTam.ShowCellErrors = false;
            gTam.ShowGroupSubtotalRow = false;
            gTam.ShowTreeLines = true;
            gTam.Size = new Size(1360, 320);
            gTam.SubtotalPosition = FlatSubtotalPosition.Bottom;
            gTam.TabIndex = 26;
            gTam.ThemeColor = Color.FromArgb(14, 165, 233);
            gTam.TreeColumn = null;
            gTam.TreeIndent = 20;
            gTam.TreeLineColor = Color.FromArgb(203, 213, 225);
            //
            // btnHuongDan
            //
            btnHuongDan.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnHuongDan.BackColor = Color.White;
            btnHuongDan.BorderColor = Color.FromArgb(213, 219, 225);
            btnHuongDan.BorderRadius = 6;
            btnHuongDan.BorderSize = 1;
            btnHuongDan.Cursor = Cursors.Hand;
            btnHuongDan.FlatAppearance.BorderColor = Color.FromArgb(213, 219, 225);
            btnHuongDan.FlatAppearance.BorderSize = 0;
            btnHuongDan.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            btnHuongDan.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            btnHuongDan.FlatStyle = FlatStyle.Flat;
            btnHuongDan.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            btnHuongDan.ForeColor = Color.FromArgb(27, 33, 41);
            btnHuongDan.IconChar = IconChar.CircleQuestion;
            btnHuongDan.IconFont = IconFont.Auto;
            btnHuongDan.IconSize = 16;
            btnHuongDan.Kind = ButtonKind.Default;
            btnHuongDan.Location = new Point(710, 6);
            btnHuongDan.Name = "btnHuongDan";
            btnHuongDan.Padding = new Padding(10, 0, 10, 0);
            btnHuongDan.Size = new Size(128, 35);
            btnHuongDan.TabIndex = 103;
            btnHuongDan.TabStop = false;
            btnHuongDan.Text = "Hướng dẫn";
            btnHuongDan.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnHuongDan.UseVisualStyleBackColor = false;
            btnHuongDan.Variant = ButtonVariant.Outline;
            btnHuongDan.Click += btnHuongDan_Click;
            //
            // drwHuongDan
            //
            drwHuongDan.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            drwHuongDan.BackColor = Color.White;
            drwHuongDan.Location = new Point(1020, 48);
            drwHuongDan.MoTa = "Mỗi hóa đơn bán một lệnh, mỗi tấm kính một mã để theo dõi công đoạn.";
            drwHuongDan.Name = "drwHuongDan";
            drwHuongDan.Padding = new Padding(1, 0, 0, 0);
            drwHuongDan.Size = new Size(420, 812);
            drwHuongDan.TabIndex = 104;
            drwHuongDan.TieuDe = "Cách tạo lệnh sản xuất kính";
            drwHuongDan.Visible = false;
            //
            // S06F_LenhSXKinh
            //
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1440, 860);
            Controls.Add(drwHuongDan);
            Controls.Add(btnHuongDan);
            Controls.Add(lblMaTen);
            Controls.Add(lblTrangThai);
            Controls.Add(pnlTrang);
            Name = "S06F_LenhSXKinh";
            Text = "Lệnh sản xuất kính";
            Controls.SetChildIndex(flpTLeft, 0);
            Controls.SetChildIndex(flpTRight, 0);
            Controls.SetChildIndex(pnlTrang, 0);
            Controls.SetChildIndex(lblTrangThai, 0);
            Controls.SetChildIndex(lblMaTen, 0);
            Controls.SetChildIndex(btnF4, 0);
            Controls.SetChildIndex(btnESC, 0);
            Controls.SetChildIndex(btnF3, 0);
            Controls.SetChildIndex(btnF2, 0);
            Controls.SetChildIndex(btnF5, 0);
            Controls.SetChildIndex(btnRefresh, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            Controls.SetChildIndex(btnHuongDan, 0);
            Controls.SetChildIndex(drwHuongDan, 0);
            pnlTrang.ResumeLayout(false);
            stkTrang.ResumeLayout(false);
            fgrTinhTrang.ResumeLayout(false);
            fgrThongTin.ResumeLayout(false);
            fgrTienDo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gTienDo).EndInit();
            fgrDong.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gDong).EndInit();
            fgrTam.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gTam).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
