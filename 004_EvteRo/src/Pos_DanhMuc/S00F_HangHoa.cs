/*
 * Drives the editing form for a product record. The constructor registers the entity type and a
 * load action that reads the record through HangHoaRepository; if no row comes back, it adds one
 * with SuDung and TinhTonKho set to true. Setupform removes tabs and hides controls that
 * PosThietLap settings turn off, then configures the combos. NewMode, EditMode and ReadOnlyMode
 * each call SetDataControl and then LoadItems, which fills the variant grid, the bundle table and
 * the unit conversion table from strID1. SetEnableControl pushes the edit state to those row
 * lists, chips and grids and then refreshes the header, footer and tab badges. BeforeSave fills a
 * default catch-weight unit, then validates before handing over to the base save.
 */
using EvteRo.Lookup.Handlers;
using EvteRo.Properties;

using TalriRo;

using PrineVo;
using static PrineVo.Views;
using PrineVo.Controls;

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
	[MenuForm("lblS001_HangHoa")]
	public partial class S00F_HangHoa : SydaraFormEdit, IFormAddTap
	{
		#region --------------------Declare var and const--------------------

		/// <summary>
		/// Unit conversion table that LoadItems loads only when multi-unit management is on;
		/// DungDongDvt is called right after each load.
		/// </summary>
		private DataTable dtDVT;
		/// <summary>
		/// Unit rows whose editability SetEnableControl switches; the list's count is the number
		/// shown on the unit tab badge.
		/// </summary>
		private readonly List<HangHoaDvtRow> dvtRows;
		private const string ColChon = "Chon";
		/// <summary>
		/// Holds the last IsEnable value passed to SetEnableControl.
		/// </summary>
		private bool dangSua;

		/// <summary>
		/// Bundle table that LoadItems reloads for strID1 only when bundle management is on.
		/// </summary>
		private DataTable dtMaBo;
		/// <summary>
		/// Bundle child rows that SetEnableControl locks or unlocks one by one together with the
		/// search controls.
		/// </summary>
		private readonly List<HangHoaMaConRow> maConRows;
		private bool dongBoMaBo;

		/// <summary>
		/// Colour chips; SetEnableControl joins them with the size chips through Concat so that
		/// both sets switch together.
		/// </summary>
		private readonly List<SydaraChip> chipMau;
		private readonly List<SydaraChip> chipSize;

		private Timer timTimMaCon;
		private int phienTimMaCon;

		// Chống đo lại vô hạn khi tự đặt lại vị trí panel cuộn
		private bool dangDatPanel;
		#endregion

		#region --------------------Controls--------------------
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblTrangThai;
		private System.Windows.Forms.Label lblMaTen;
		private PrineVo.Controls.FlatTabControl tabMain;
		private System.Windows.Forms.TabPage pageInfo;
		private System.Windows.Forms.Panel layNoiDung;
		private PrineVo.Controls.SydaraFieldStack stkTrang;
		private PrineVo.Controls.SydaraFieldStack stkCot1;
		private PrineVo.Controls.SydaraFieldGrid fgrChung;
		private PrineVo.TextEditor txtMaHang;
		private PrineVo.TextEditor txtMaHang2;
		private PrineVo.TextEditor txtTenHang_V;
		private PrineVo.SydaraComboBox cboNhomHang;
		private PrineVo.SydaraComboBox cboDVT;
		private PrineVo.TextEditor txtMoTa;
		private PrineVo.Controls.SydaraFieldGrid fgrGia;
		private PrineVo.SydaraNumber txtGiaBanLe;
		private PrineVo.SydaraNumber txtGiaBanSi;
		private PrineVo.SydaraNumber txtGiaMua;
		private PrineVo.Controls.SydaraFieldGrid fgrMacDinh;
		private PrineVo.SydaraComboBox cboMaNCC;
		private PrineVo.SydaraComboBox cboWarehouseID;
		private PrineVo.SydaraComboBox cboViTriKho;
		private PrineVo.TextEditor txtText1;
		private PrineVo.Controls.SydaraFieldStack stkCot2;
		private PrineVo.Controls.SydaraFieldGrid fgrBoSung;
		private PrineVo.TextEditor txtModel;
		private PrineVo.TextEditor txtMauSac;
		private PrineVo.TextEditor txtLabel;
		private PrineVo.TextEditor txtOrigin;
		private PrineVo.TextEditor txtNamSX;
		private PrineVo.SydaraNumber txtSoNgayBH;
		private PrineVo.TextEditor txtQuiCach;
		private PrineVo.SydaraComboBox cboCongThuc;
		private PrineVo.SydaraComboBox cboMoHinhGiaMua;
		private PrineVo.SydaraComboBox cboMoHinhGiaBan;
		private PrineVo.SydaraComboBox cboMaDVTCW;
		private PrineVo.SydaraNumber txtHSQDCW;
		private PrineVo.SydaraNumber txtKichThuoc;
		private PrineVo.SydaraNumber txtTrongLuong;
		private PrineVo.SydaraNumber txtChieuDai;
		private PrineVo.SydaraNumber txtChieuRong;
		private PrineVo.SydaraNumber txtChieuDay;
		private PrineVo.Controls.SydaraFieldGrid fgrTonKho;
		private PrineVo.SydaraNumber txtSLTonToiThieu;
		private PrineVo.SydaraNumber txtSLTonToiDa;
		private PrineVo.SydaraComboBox cboCachTinhGiaVon;
		private System.Windows.Forms.Panel layBen;
		private PrineVo.Controls.SydaraFieldStack stkBen;
		private PrineVo.Controls.SydaraFieldGrid fgrAnh;
		private System.Windows.Forms.PictureBox picItemImage;
		private FontAwesome.Sharp.NormalButton btnChonAnh;
		private PrineVo.Controls.SydaraFieldGrid fgrThietLap;
		private MetroFramework.Controls.Toggle chkSuDung;
		private MetroFramework.Controls.Toggle chkTinhTonKho;
		private MetroFramework.Controls.Toggle chkMaBo;
		private MetroFramework.Controls.Toggle chkIsAutoLot;
		private MetroFramework.Controls.Toggle chkCheckViTriKho;
		private MetroFramework.Controls.Toggle chkCheckMaVo;
		private PrineVo.Controls.SydaraFieldGrid fgrSanXuat;
		private MetroFramework.Controls.Toggle chkPurchase;
		private MetroFramework.Controls.Toggle chkSales;
		private System.Windows.Forms.Label lblLoaiHangHoa;
		private PrineVo.AdaCheckBox chkIsVatTu;
		private PrineVo.AdaCheckBox chkIsNVL;
		private PrineVo.AdaCheckBox chkIsMaVo;
		private PrineVo.AdaCheckBox chkIsDV;
		private PrineVo.AdaCheckBox chkIsTP;
		private PrineVo.Controls.SydaraFieldGrid fgrTaoBoi;
		private System.Windows.Forms.Label lblNguoiTaoText;
		private System.Windows.Forms.Label lblNgayTaoText;
		private PrineVo.TextEditor txtNguoiTao;
		private PrineVo.DateEditor dtpNgayTao;
		private System.Windows.Forms.TabPage pageDVT;
		private System.Windows.Forms.Panel layDvt;
		private System.Windows.Forms.Panel pnlDvtKhung;
		private System.Windows.Forms.Panel pnlDvtDanhSach;
		private PrineVo.Controls.CustomFlowLayoutPanel flpDvt;
		private System.Windows.Forms.Label lblDvtTrong;
		private System.Windows.Forms.Panel pnlDvtThem;
		private FontAwesome.Sharp.NormalButton btnThemDvt;
		private System.Windows.Forms.Panel pnlDvtCot;
		private System.Windows.Forms.Label lblCotDonVi;
		private System.Windows.Forms.Label lblCotHeSo;
		private System.Windows.Forms.Label lblCotTheo;
		private System.Windows.Forms.Label lblCotDung;
		private System.Windows.Forms.Panel spcDvt2;
		private System.Windows.Forms.Panel pnlDvtLuuY;
		private FontAwesome.Sharp.IconPictureBox icoDvtLuuY;
		private System.Windows.Forms.Label lblDvtLuuY;
		private System.Windows.Forms.Panel spcDvt;
		private PrineVo.Controls.SydaraFieldGrid fgrDvtCoBan;
		private System.Windows.Forms.Panel pnlDvtCoBan;
		private FontAwesome.Sharp.IconPictureBox icoDvtCoBan;
		private System.Windows.Forms.Label lblDvtCoBanNho;
		private System.Windows.Forms.Label lblDvtCoBanTen;
		private System.Windows.Forms.Label lblDvtCoBanPhu;
		private FontAwesome.Sharp.NormalButton btnDoiDvt;
		private System.Windows.Forms.Label lblDvtGhiChu;
		private System.Windows.Forms.Label lblDvtTieuDe;
		private System.Windows.Forms.TabPage pageMauSize;
		private System.Windows.Forms.Panel layMauSize;
		private System.Windows.Forms.Panel pnlBienThe;
		private PrineVo.FlatGrid g;
		public System.Windows.Forms.Panel pnMore;
		private System.Windows.Forms.Label lblBienThe;
		private System.Windows.Forms.Label lblBienTheGhiChu;
		public FontAwesome.Sharp.NormalButton btnDeleteRow;
		private FontAwesome.Sharp.NormalButton btnXoaTatCa;
		private System.Windows.Forms.Panel spcMauSize;
		private System.Windows.Forms.Panel layMauSizeTrai;
		private PrineVo.Controls.SydaraFieldGrid fgrToHop;
		private System.Windows.Forms.Label lblToHopMoTa;
		private System.Windows.Forms.Panel pnlMauTieuDe;
		private System.Windows.Forms.Label lblMauTieuDe;
		private System.Windows.Forms.Label lblMauDem;
		private PrineVo.Controls.CustomFlowLayoutPanel flpMau;
		private System.Windows.Forms.Panel pnlSizeTieuDe;
		private System.Windows.Forms.Label lblSizeTieuDe;
		private System.Windows.Forms.Label lblSizeDem;
		private PrineVo.Controls.CustomFlowLayoutPanel flpSize;
		private System.Windows.Forms.Label lblToHop;
		public FontAwesome.Sharp.NormalButton btnMauSize;
		private System.Windows.Forms.Label lblToHopGhiChu;
		private System.Windows.Forms.TabPage pageMaBo;
		private System.Windows.Forms.Panel layMaBo;
		private System.Windows.Forms.Panel pnlMaBoPhai;
		private PrineVo.Controls.CustomFlowLayoutPanel flpMaCon;
		private System.Windows.Forms.Label lblMaConTrong;
		private System.Windows.Forms.Panel pnlMaBoCuoi;
		private System.Windows.Forms.Label lblTongMaCon;
		private System.Windows.Forms.Panel pnlMaConCot;
		private System.Windows.Forms.Label lblCotMaCon;
		private System.Windows.Forms.Label lblCotTenCon;
		private System.Windows.Forms.Label lblCotDvtCon;
		private System.Windows.Forms.Label lblCotSlCon;
		private System.Windows.Forms.Panel pnlMaBoTieuDe;
		private System.Windows.Forms.Label lblMaBoTieuDe;
		private System.Windows.Forms.Label lblHelpMaBo;
		private MetroFramework.Controls.Toggle tglMaBoTab;
		private System.Windows.Forms.Panel spcMaBo;
		private System.Windows.Forms.Panel pnlMaBoTrai;
		private PrineVo.FlatGrid gTimMaCon;
		private System.Windows.Forms.Panel pnlMaBoThem;
		private System.Windows.Forms.Label lblTimGhiChu;
		private System.Windows.Forms.Panel pnlTimMaCon;
		private System.Windows.Forms.Label lblTimTieuDe;
		private PrineVo.Controls.ModernSearchBox txtTimMaCon;
		private PrineVo.SydaraComboBox cboLocNhom;
		#endregion

		/// <summary>
		/// Passes an empty code, so the chained constructor opens the form in New mode.
		/// </summary>
		public S00F_HangHoa() : this("") { }

		/// <summary>
		/// An empty or null MaHang gives New mode and any other code gives Edit mode; the code is
		/// kept in Entity.ID1.
		/// </summary>
		public S00F_HangHoa(string MaHang = "")
		{
			// The readonly lists are created first because the handlers wired below and the later
			// mode methods read them.
			dvtRows = new List<HangHoaDvtRow>();
            maConRows = new List<HangHoaMaConRow>();
			chipMau = new List<SydaraChip>();
			chipSize = new List<SydaraChip>();

			Entity.Counter = ModCounter.HangHoa;
			Entity.EntityType = EntityTableType.S00T_HangHoa;
			Entity.GetCustomAuditItems = GetPriceAuditItems;

            InitializeComponent();

			Name = nameof(S00F_HangHoa);

			Entity.ID1 = MaHang;

			Mode = string.IsNullOrEmpty(MaHang) ? Status_Form.New : Status_Form.Edit;

			// Runs whenever the entity loads its info; an empty result, such as for a new code,
			// gets exactly one blank row.
			Entity.LoadInfoAction = () =>
			{
				dtInfo = HangHoaRepository.LoadThongTin(strID1);
				if (dtInfo.Rows.Count <= 0)
				{
					dtInfo.Rows.Add();
					// Mặc định phát sinh ra là đang sử dụng và có theo dõi tồn kho
					CoreCols.SetValue("SuDung", Entity.drInfo, true);
					CoreCols.SetValue("TinhTonKho", Entity.drInfo, true);
				}
			};

			// Editing the code or the name rebuilds the combined title label straight away.
			txtMaHang.aaTextChanged += (s, e) => CapNhatTieuDe();
			txtTenHang_V.aaTextChanged += (s, e) => CapNhatTieuDe();

			// Title placement depends on where these buttons sit, so every move of one of them,
			// and every change of the form text, realigns it.
			foreach (Control c in new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC })
				c.LocationChanged += (s, e) => CapNhatTieuDe();
			TextChanged += (s, e) => CapNhatTieuDe();

			// Both the panel resize and the stack size change refit the content; the SetBounds
			// inside DatTrongPanelCuon raises SizeChanged again, which the dangDatPanel guard
			// absorbs.
			layNoiDung.Resize += (s, e) => DatTrongPanelCuon(layNoiDung, stkTrang);
			stkTrang.SizeChanged += (s, e) => DatTrongPanelCuon(layNoiDung, stkTrang);
			layBen.Resize += (s, e) => DatTrongPanelCuon(layBen, stkBen);
			stkBen.SizeChanged += (s, e) => DatTrongPanelCuon(layBen, stkBen);
		}

		// Lớp cuộn của stack tự co lại theo nội dung nên chiều rộng không kéo flex-stretch đủ cho mấy toggle
		// và chiều cao vẫn giãn trùm viền panel (bối cảnh cuộn). Đặt tay trong bối cảnh cuộn.
		private void DatTrongPanelCuon(Panel host, Control noiDung)
		{
			// Re-entrant calls made while bounds are being set return at once; the finally block
			// clears the flag even if layout throws.
			if (dangDatPanel) return;
			dangDatPanel = true;
			try
			{
				// Usable width is the client width minus horizontal padding, clamped at 0; for
				// example, 400 wide with 12 padding on each side gives 376.
				int bRong = Math.Max(0, host.ClientSize.Width - host.Padding.Horizontal);
				// AutoScrollPosition.Y is 0 or negative once the panel has scrolled, so with 12
				// top padding and 100 scrolled the content top is -88 and stays put under the
				// scroll.
				int top = host.Padding.Top + host.AutoScrollPosition.Y;
				// Bounds are applied only when left, top or width differs, which avoids extra
				// layout and SizeChanged rounds; the content keeps its own height.
				if (noiDung.Left != host.Padding.Left || noiDung.Top != top || noiDung.Width != bRong)
					noiDung.SetBounds(host.Padding.Left, top, bRong, noiDung.Height);
				// A minimum width of 0 gives vertical scrolling only; the height is the content
				// height plus vertical padding, for example 900 plus 24 gives 924.
				Size cuon = new Size(0, noiDung.Height + host.Padding.Vertical);
				if (host.AutoScrollMinSize != cuon) host.AutoScrollMinSize = cuon;
			}
			finally { dangDatPanel = false; }
		}

		protected override string OnGetGridName()
		{
			return g.Options.GridName;
		}

		#region --------------------Bật tắt theo nghiệp vụ--------------------

		private bool QlDonViTinhQuyDoi => PosThietLap.DMQuanLyMultiDVT;
		private bool QlMaBo => PosThietLap.DMQuanLyMaBo;
		/// <summary>
		/// True when either colour or size tracking is enabled; this one flag controls the variant
		/// tab, the grid loading and the chips.
		/// </summary>
		private bool QlMauSize => PosThietLap.IsQLColorItem || PosThietLap.IsQLSizeItem;

		protected override void Setupform()
		{
			// Tabs and controls are hidden before the combos are configured, so the later feature
			// checks work against the pruned layout.
			AnCTRTheoNghiepVu();

			// Combo
			cboNhomHang.LookupKey = typeof(LookupNhomHang);
			// The current user's language is put into the SQL text with single quotes doubled by
			// Quote.
			cboCachTinhGiaVon.WithFetchTable(() => Db.FetchTable($"SYS_GetCodeName_PPTinhGiaVon '{Quote(CurrentUser.Language)}'"));
			cboCongThuc.LookupKey = typeof(LookupCongThuc);
			cboCongThuc.aaAllowNull = true;
			cboWarehouseID.aaAllowNull = true;
			cboWarehouseID.LookupKey = typeof(LookupKho);
			cboDVT.LookupKey = typeof(LookupDVT);
			cboMaDVTCW.LookupKey = typeof(LookupDVT);
			cboViTriKho.LookupKey = typeof(LookupGridViTriKho);
			dtpNgayTao.Value = DateTime.Now;
			// Costing default: FIFO when the FIFO setting is on, otherwise DD when lot-date
			// tracking is on, otherwise TB.
			if (PosThietLap.TinhGiaVonFiFo) cboCachTinhGiaVon.SelectedValue = "FIFO";
			else cboCachTinhGiaVon.SelectedValue = PosThietLap.IsQLLotDate ? "DD" : "TB";

			cboMoHinhGiaMua.aaInsertRowNull = true;
			cboMoHinhGiaMua.LookupKey = typeof(LookupMoHinhGia);

			cboMoHinhGiaBan.aaInsertRowNull = true;
			cboMoHinhGiaBan.LookupKey = typeof(LookupMoHinhGia);

			cboMaNCC.LookupKey = typeof(LookupDoiTuong);

			// QUẢN LÝ MÃ BÓ — chỉ khi quản lý mã bó
			if (QlMaBo)
			{
				cboLocNhom.LookupKey = typeof(LookupNhomHang);
				cboLocNhom.aaAllowNull = true;
				// The child-code search is set up only when bundle management is on, matching the
				// tab that AnCTRTheoNghiepVu keeps.
				ConfigureTimMaCon();
			}

			// QUẢN LÝ MẪU/SIZE — chỉ khi quản lý size item hoặc mẫu item
			if (QlMauSize)
			{
				// The colour and size lookups are registered as grid editors, and the chips are
				// loaded, only when variant tracking is on.
				g.RegisterComboEditor("MauSac", "LookupMau");
				g.RegisterComboEditor("Size", "LookupSize");
				LoadChipMauSize();
			}

			// The auto-lot toggle starts checked exactly when lot-date tracking is on, the same
			// setting that makes it visible.
			chkIsAutoLot.Checked = PosThietLap.IsQLLotDate;

		}

		/// <summary>
		/// Removes the TabPage objects from tabMain, but the fields still refer to them, and later
		/// code such as CapNhatBadge still passes them by reference.
		/// </summary>
		private void AnCTRTheoNghiepVu()
		{
			// Quản lý size item hoặc mẫu item
			if (!QlMauSize)
				tabMain.TabPages.Remove(pageMauSize);

			// Quản lý mã bó
			if (!QlMaBo)
				tabMain.TabPages.Remove(pageMaBo);

			// Quản lý đơn vị tính quy đổi
			if (!QlDonViTinhQuyDoi)
				tabMain.TabPages.Remove(pageDVT);

			// The warehouse combo is hidden when warehouse data permission is active.
			cboWarehouseID.Visible = !ThamSoHeThong.PQDataKho;
			chkMaBo.Visible = QlMaBo;
			chkCheckViTriKho.Visible = PosThietLap.QLViTriKho;
			chkCheckMaVo.Visible = PosThietLap.IsQLVoBia;
			chkIsMaVo.Visible = PosThietLap.IsQLVoBia;
			chkIsAutoLot.Visible = PosThietLap.IsQLLotDate;
			fgrSanXuat.Visible = PosThietLap.IsQLSanXuat;

			txtSLTonToiDa.Visible = PosThietLap.QLTonToiThieuToiDa;
			txtSLTonToiThieu.Visible = PosThietLap.QLTonToiThieuToiDa;
			cboMaDVTCW.Visible = PosThietLap.IsQLCatchWeight;
			cboMoHinhGiaMua.Visible = PosThietLap.IsQLCatchWeight;
			cboMoHinhGiaBan.Visible = PosThietLap.IsQLCatchWeight;
			txtHSQDCW.Visible = PosThietLap.IsQLCatchWeight;

			cboCongThuc.Visible = PosThietLap.IsQLM2;
			cboCachTinhGiaVon.Visible = PosThietLap.IV_MultilPPGiaVon;

			txtGiaBanLe.Visible = PosThietLap.QuanLyBanLe;

			// Quản lý mẫu size item
			pnlMauTieuDe.Visible = PosThietLap.IsQLColorItem;
			flpMau.Visible = PosThietLap.IsQLColorItem;
			pnlSizeTieuDe.Visible = PosThietLap.IsQLSizeItem;
			flpSize.Visible = PosThietLap.IsQLSizeItem;
			// Có bật mẫu thì dãy Size là số 2; không bật mẫu thì Size là 1
			lblSizeTieuDe.Text = PosThietLap.IsQLColorItem ? "2. Size" : "1. Size";
		}

		#endregion
		#region --------------------Start Functions--------------------
		/// <summary>
		/// Called first by all three mode methods so that the combos and checkboxes match
		/// Entity.drInfo before the item lists load.
		/// </summary>
		private void SetDataControl()
		{
			cboMoHinhGiaMua.SelectedValue = PosMoHinhGia.FromRow(Entity.drInfo);
			// The same row is read twice; the false argument selects the sale price model instead
			// of the purchase one.
			cboMoHinhGiaBan.SelectedValue = PosMoHinhGia.FromRow(Entity.drInfo, false);

			// Loại hàng là tổ hợp cờ trên cùng cột LoaiHH
			if (dtInfo.Columns.Contains("LoaiHH"))
			{
				// LoaiHH holds combined flags, and a null or unreadable value becomes 0. Each
				// checkbox tests its own flag, so one value can check several boxes. Without the
				// column the boxes keep their current state.
				int loai = Fields.ToInt(Entity.drInfo["LoaiHH"], 0);
				chkIsVatTu.Checked = PosLoaiHangHoa.IsVatTu(loai);
				chkIsNVL.Checked = PosLoaiHangHoa.IsNVL(loai);
				chkIsMaVo.Checked = PosLoaiHangHoa.IsMaVo(loai);
			}
		}
		/// <summary>
		/// New mode also resets the bundle toggle and takes the code from Entity.ID1, so a code
		/// passed to the constructor appears already filled in.
		/// </summary>
		protected override void NewMode()
		{
			SetDataControl();
			LoadItems();

			chkMaBo.Checked = false;

			// Reset Field
			txtMaHang.Text = Entity.ID1;
			// The second code starts as a copy of the main code.
			txtMaHang2.Text = txtMaHang.Text;
			// The creator goes into the row, as the staff card does: the mode's binding, which runs
			// after NewMode, fills the boxes from the row.
			CoreCols.SetValue("NguoiTao", Entity.drInfo, CurrentUser.User);
			dtpNgayTao.Value = DateTime.Now;

			txtMaHang.AllowEdit = true;
			txtMaHang2.AllowEdit = true;

			// Focus goes to the name if the code is already filled, otherwise to the code box.
			if (!txtMaHang.IsEmpty) txtTenHang_V.Select();
			else txtMaHang.Select();

			// These match the defaults that the load action writes into a freshly added row.
			chkSuDung.Checked = true;
			chkTinhTonKho.Checked = true;
		}

		protected override void ReadOnlyMode()
		{
			SetDataControl();
			LoadItems();
            // Only read-only mode loads the picture, and only that mode locks the code box.
            LoadImage();
            txtMaHang.AllowEdit = false;
		}

		protected override void EditMode()
		{
			SetDataControl();
			LoadItems();
			txtTenHang_V.Focus();
			// Older records without a creator get the current user when opened for editing.
			if(string.IsNullOrEmpty(CoreCols.GetString("NguoiTao", Entity.drInfo))) CoreCols.SetValue("NguoiTao", Entity.drInfo, CurrentUser.User);

		}
		/// <summary>
		/// Each block runs only when its feature is on and reloads from strID1; the base-unit
		/// display is refreshed every time, whatever the settings.
		/// </summary>
		private void LoadItems()
		{
			if (QlMauSize)
			{
				// Drawing is suspended while the data source and columns change; the finally block
				// turns it back on even if loading throws.
				g.Redraw = false;
				try
				{
					g.DataSource = HangHoaRepository.LoadMauSize(strID1);
                    g.SetFormatGrid("");

					// Không bật mẫu thì ẩn cột MauSac; không bật size thì ẩn cột Size
					bool moMau = PosThietLap.IsQLColorItem;
					bool moSize = PosThietLap.IsQLSizeItem;
					g.Column("MauSac").Display(moMau);
					g.Column("TenMau").Display(moMau);
					g.Column("Size").Display(moSize);
					g.Column("TenSize").Display(moSize);

					CotBienTheDauTien();
				}
				finally { g.Redraw = true; }
				// Combination info is refreshed after drawing is restored, so it reads the grid
				// with its new data.
				CapNhatToHop();
			}

			// Quản lý mã bó
			if (QlMaBo)
			{
				dtMaBo = HangHoaRepository.LoadMaBo(strID1);
				DungDongMaCon();
			}

			// Quản lý đơn vị tính quy đổi
			if (QlDonViTinhQuyDoi)
			{
				dtDVT = HangHoaRepository.LoadDvtQuyDoi(strID1);
				DungDongDvt();
			}
			CapNhatDvtCoBan();
		}
		private void LoadImage()
		{
			string itemCode = Entity.ID1;

			// A record without a code has no image to sync or show.
			if (string.IsNullOrEmpty(itemCode)) return;

			// Queues the code for image sync, then loads from the local attachment path, falling
			// back to the NoImages resource.
			HangHoaImageSyncQueue.Enqueue(itemCode);

			string imagePath = AttachmentFactory.GetHangHoaPath(itemCode);
			// A load failure is logged with its path and the current picture stays as it was.
			try { picItemImage.Image = FileSyncs.LoadImage(imagePath, Resources.NoImages); }
			catch (Exception ex) { log.Error("[{0}] Error load image {1}", imagePath, ex.Message); }
		}

		protected override void ApplyControls()
		{
			base.ApplyControls();

			// Outside view mode the F3, F2 and F5 buttons are disabled after the base has applied
			// its own state.
			if (!Entity.IsViewMode)
			{
				btnF3.Enabled = false;
				btnF2.Enabled = false;
				btnF5.Enabled = false;
			}

			ApDungNhanMoi();
		}

		// Bổ sung dấu "*" cho trường bắt buộc
		private void ApDungNhanMoi()
		{
			// Safe to run again: labels that are empty or already end in "*" are skipped, so
			// repeated calls never add a second star.
			foreach (ITextEditor o in new ITextEditor[] { txtMaHang, txtTenHang_V, cboNhomHang, cboDVT })
			{
				string nhan = o.Label ?? "";
				if (string.IsNullOrEmpty(nhan) || nhan.TrimEnd().EndsWith("*")) continue;
				// A trailing colon is replaced, so "Mã hàng:" becomes "Mã hàng *".
				o.Label = nhan.TrimEnd().TrimEnd(':') + " *";
			}

			btnMauSize.Text = "Tạo tổ hợp";
		}

		protected override void SetEnableControl(bool IsEnable)
		{
			// Every change of edit state brings the user back to the info tab.
			tabMain.SelectedTab = pageInfo;

			// Khóa từng dòng ĐVT theo trạng thái sửa
			dangSua = IsEnable;
			if (QlDonViTinhQuyDoi)
			{
				// Unit rows and the add button follow IsEnable only when their tab exists.
				foreach (HangHoaDvtRow r in dvtRows) r.SetEditable(IsEnable);
				btnThemDvt.Enabled = IsEnable;
			}

			// QUẢN LÝ MÃ BÓ — chỉ khi quản lý mã bó
			if (QlMaBo)
			{
				foreach (HangHoaMaConRow r in maConRows) r.SetEditable(IsEnable);
				txtTimMaCon.Enabled = IsEnable;
				cboLocNhom.AllowEdit = IsEnable;
				gTimMaCon.Enabled = IsEnable;
				tglMaBoTab.Enabled = IsEnable;
				// Lần đầu bật sửa: nạp kết quả tìm mã con
				if (IsEnable && gTimMaCon.Table == null) TimMaCon();
			}

			// QUẢN LÝ MẪU/SIZE — chỉ khi quản lý size item hoặc mẫu item
			if (QlMauSize)
			{
				// Grid editing, adding, deleting, the chips and the grid buttons all switch
				// together.
				g.AllowEditing = IsEnable;
				g.AllowDelete = IsEnable;
				g.AllowAddNew = IsEnable;
				foreach (SydaraChip c in chipMau.Concat(chipSize)) c.Enabled = IsEnable;
				btnMauSize.Enabled = IsEnable;
				btnDeleteRow.Enabled = IsEnable;
				btnXoaTatCa.Enabled = IsEnable;
			}

			cboDVT.Enabled = IsEnable;
			txtMaHang2.AllowEdit = IsEnable;

			if (Entity.drInfo != null)
			{
				// Once the item has transactions (DaPhatSinh), the base unit and the second code
				// stay locked even in edit mode, overriding the lines just above.
				if (CoreCols.GetBool("DaPhatSinh", Entity.drInfo, false))
				{
					cboDVT.AllowEdit = false;
					txtMaHang2.AllowEdit = false;
				}
			}

			txtNguoiTao.AllowEdit = false;
			dtpNgayTao.AllowEdit = true;
			cboWarehouseID.AllowEdit = true;

			// The picture and its choose button respond only in edit mode; the cursor shows
			// whether a click does anything.
			picItemImage.Enabled = Entity.IsEditMode;
			picItemImage.Cursor = picItemImage.Enabled ? Cursors.Hand : Cursors.No;
			btnChonAnh.Visible = Entity.IsEditMode;

			// The bundle tab's toggle mirrors the bundle checkbox on the info tab.
			tglMaBoTab.Checked = chkMaBo.Checked;

			// Labels, header, footer and badges are refreshed last, so they reflect the state set
			// above.
			ApDungNhanMoi();
			CapNhatTieuDe();
			CapNhatNguoiTao();
			CapNhatBadge();
		}

		// Khu tiêu đề: trạng thái + mã + tên, canh lại khi đổi mã/tên, đổi tiêu đề form hoặc khi một nút đổi vị trí.
		private void CapNhatTieuDe()
		{
			// The status text follows the mode: new, editing, otherwise viewing.
			lblTrangThai.Text = Entity.IsNewMode ? "Thêm mới" : Entity.IsEditMode ? "Đang sửa" : "Đang xem";
			TieuDeDanhMuc.CanhNhan(this, lblTrangThai, lblMaTen, btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC);
			string ma = txtMaHang.Text.Trim();
			string ten = txtTenHang_V.Text.Trim();
			// Code "A01" and name "Áo" give "A01 · Áo"; if only one is present, the label shows
			// that one alone; if both are empty, it is blank.
			lblMaTen.Text = string.IsNullOrEmpty(ten) ? ma : string.IsNullOrEmpty(ma) ? ten : ma + " · " + ten;
		}

		// Người tạo + ngày tạo ở Footer. Giá trị rỗng hiện "—".
		private void CapNhatNguoiTao()
		{
			string nguoi = txtNguoiTao.Text.Trim();
			lblNguoiTaoText.Text = "Người tạo: " + (string.IsNullOrEmpty(nguoi) ? "—" : nguoi);
			DateTime ngay = dtpNgayTao.Value;
			// DateTime.MinValue stands for an unset date and is shown as "—".
			lblNgayTaoText.Text = "Ngày tạo: " + (ngay == DateTime.MinValue ? "—" : ngay.ToShortDateString());
		}

		// Nhãn số trên tab
		private void CapNhatBadge()
		{
			// A null badge text is passed when the count is zero, instead of showing "0".
			tabMain.SetBadge(pageDVT, dvtRows.Count > 0 ? dvtRows.Count.ToString() : null);
			// Rows marked deleted are not counted, so 5 rows with 2 deleted give a badge of 3;
			// with no table bound the count is 0.
			int nMauSize = g.Table == null ? 0 : g.Table.Rows.Cast<DataRow>()
				.Count(r => r.RowState != DataRowState.Deleted);
			tabMain.SetBadge(pageMauSize, nMauSize > 0 ? nMauSize.ToString() : null);
			int nMaCon = DemMaCon();
			tabMain.SetBadge(pageMaBo, nMaCon > 0 ? nMaCon.ToString() : null);
		}

		#endregion

		#region --------------------Verify--------------------
		protected override bool BeforeSave()
		{
			// An empty catch-weight unit defaults to the base unit with factor 1 before validation
			// runs.
			if (StringUtils.IsNullOrEmpty(cboMaDVTCW.SelectedValue))
			{
				cboMaDVTCW.SelectedValue = cboDVT.SelectedValue;
				txtHSQDCW.NumValue = 1;
			}

			// A non-empty message is shown as a warning and stops the save; otherwise the base
			// class decides.
			string errMsg = CheckDataBeforeSave();
			if (!string.IsNullOrEmpty(errMsg))
			{
				Msg.Warning(errMsg);
				return false;
			}
			return base.BeforeSave();
		}

		/// <summary>
		/// Null becomes empty and each single quote is doubled, so a'b becomes a''b inside the SQL
		/// literal.
		/// </summary>
		private static string Quote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        #endregion
    }
}
