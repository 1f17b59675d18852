// PosEditor: the POS screens' one entry point for setting up their combos (master combos of a form
// header, combo editors of grid columns), used by the Pos_GiaCong forms and Lookup classes. Each
// method points the combo at the lookup class that holds the list (EvteRo.Lookup.Handlers), or
// forwards to the helper that already does it.
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Core.DataFuncs;
using PrineVo;
using EvteRo.DataSync;
using EvteRo.Lookup.Handlers;

namespace EvteRo
{
    public static class PosEditor
    {
        // ── Master combos (form header) ──

        public static SydaraComboBox ComboMaster_MaNV(SydaraComboBox cbo) => Master(cbo, typeof(LookupNhanVien));
        public static SydaraComboBox ComboMaster_MaNVLap(SydaraComboBox cbo) => Master(cbo, typeof(LookupMaNVLap));
        public static SydaraComboBox ComboMaster_MaKho(SydaraComboBox cbo) => Master(cbo, typeof(LookupKho));
        public static SydaraComboBox ComboMaster_MaDA(SydaraComboBox cbo) => Master(cbo, typeof(LookupDuAn));
        public static SydaraComboBox ComboMaster_MaHopDong(SydaraComboBox cbo) => Master(cbo, typeof(LookupHopDong));
        public static SydaraComboBox ComboMaster_KhachHang(SydaraComboBox cbo) => Master(cbo, typeof(LookupKhachHang));
        public static SydaraComboBox ComboMaster_DoiTuong(SydaraComboBox cbo) => Master(cbo, typeof(LookupDoiTuong));
        public static SydaraComboBox ComboMaster_MaKHTT(SydaraComboBox cbo) => Master(cbo, typeof(LookupKHTT));
        public static SydaraComboBox ComboMaster_HTTTTienMat(SydaraComboBox cbo) => Master(cbo, typeof(LookupHinhThucTTTienMat));
        public static SydaraComboBox ComboThueSuat(SydaraComboBox cbo) => Master(cbo, typeof(LookupThueSuat));

        /// <summary>
        /// The sale price list of the quote, the contract and the two settlements: wholesale and
        /// retail lists (LookupBangGiaBan). Picking the customer sets it (the customer's own list,
        /// else the screen's default); the box itself sets none on a new document.
        /// </summary>
        public static SydaraComboBox ComboMaster_BangGiaBan(SydaraComboBox cbo) => Master(cbo, typeof(LookupBangGiaBan));

        private static SydaraComboBox Master(SydaraComboBox cbo, Type lookup)
        {
            if (cbo != null) cbo.LookupKey = lookup;
            return cbo;
        }

        // ── Grid column editors ──

        public static void ComboGrid_DVT(AdaGrid g, string colName = "TenDVT") => LookupDVTMaHang.ComboGrid_DVT(g, colName);
        public static void ComboGrid_DVT(FlatGrid g, string colName = "TenDVT") => LookupDVTMaHang.ComboGrid_DVT(g, colName);
        public static void ComboGrid_MaKho(AdaGrid g) => LookupKho.ComboGrid_MaKho(g);
        public static void ComboGrid_MaKho(FlatGrid g) => LookupKho.ComboGrid_MaKho(g);
        public static void ComboGrid_LotDate(AdaGrid g, string bindCol = "SoLot") => LotDateLookup.ComboGrid_LotDate(g, bindCol);
        public static void ComboGrid_LotDate(FlatGrid g, string bindCol = "SoLot") => LotDateLookup.ComboGrid_LotDate(g, bindCol);
        public static void ComboGrid_MaHangGiaMua(AdaGrid g, Action<DataRow> onSelectedRow) => LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, onSelectedRow);
        public static void ComboGrid_MaHangGiaMua(FlatGrid g, Action<DataRow> onSelectedRow) => LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, onSelectedRow);

        /// <summary>
        /// The item column (MaBienThe) lists goods at their sale price; the picked row goes to the
        /// caller.
        /// </summary>
        public static void ComboGrid_MaHangGiaBan(AdaGrid g, Action<DataRow> onSelectedRow)
            => g.RegisterComboEditor(Cols.MaBienThe, nameof(LookupGridHangHoaBan), null, onSelectedRow);
        public static void ComboGrid_MaHangGiaBan(FlatGrid g, Action<DataRow> onSelectedRow)
            => g.RegisterComboEditor(Cols.MaBienThe, nameof(LookupGridHangHoaBan), null, onSelectedRow);

        /// <summary>
        /// The lot column (SoLot) of a processing voucher lists the lots of the item in the
        /// processing warehouse (GC_KHONL); onStartEdit sets the row's item and warehouse each time
        /// the cell opens. A contract combo, when given, also filters the lots and reloads them when
        /// the contract changes. Picking a lot fills its id, expiry, cost and dimensions.
        /// </summary>
        public static void ComboGrid_LotDateFromLenh(AdaGrid g, Action<FlatGridComboEditor> onStartEdit, SydaraComboBox cboMaHopDong = null)
        {
            FlatGridComboEditor editor = null;
            editor = g.RegisterComboGrid(Cols.SoLot, ed =>
            {
                ed.AddStore("S08S_GetLotDateMaHang");
                ed.AddParams("@MaKho", SqlDbType.NVarChar, PosThietLap.GC_KHONL)
                  .AddParams("@MaHang", SqlDbType.NVarChar, "");
                if (cboMaHopDong != null)
                    ed.AddParams("@MaHopDong", SqlDbType.NVarChar, cboMaHopDong);
                ed.ValueColumnName = Cols.IdLot;
                ed.DisplayColumnName = Cols.SoLot;
                ed.aaInsertRowNull = true;
            }, onStartEdit, dr =>
            {
                if (dr == null)
                {
                    g.EditorText = "";
                    return;
                }
                g.EditorText = CoreCols.GetString(Cols.SoLot, dr);
                CoreCols.SetValue(Cols.IdLot, g, dr[Cols.IdLot]);
                CoreCols.SetValue(Cols.HanDung, g, dr[Cols.HanDung]);
                // The lot's unit price is the row's cost.
                CoreCols.SetValue(Cols.GiaVon, g, CoreCols.GetDouble(Cols.DonGia, dr));
                CoreCols.SetValue(Cols.DoDai, g, dr[Cols.DoDai]);
                CoreCols.SetValue(Cols.DoDay, g, dr[Cols.DoDay]);
                CoreCols.SetValue(Cols.DoRong, g, dr[Cols.DoRong]);
            });
        }

        /// <summary>
        /// A column listing the processing orders (lệnh gia công) that are not cancelled: Code is
        /// the order number (ID2), Name its contract; each row also carries ID1, the project and
        /// the order date for onSelect.
        /// </summary>
        public static void ComboGrid_LenhGiaCong(AdaGrid g, string colName, Action<DataRow> onSelect)
        {
            g.RegisterComboGrid(colName, ed =>
            {
                ed.AddSQL(@"select Code = a.ID2, Name = a.TenHD, a.ID1, a.MaDA, TenDA = ct.TenCT, a.NgayLap
from dbo.S08T_LenhGiaCong_INFO a LEFT JOIN dbo.S00T_DMCongTrinh ct ON a.MaDA = ct.MaCT
where ISNULL(a.Huy, 0) = 0
order by a.NgayLap desc");
                ed.WithColumns("Code|Name|MaDA|TenDA|NgayLap", "Số lệnh|Hợp đồng|Mã DA|Tên dự án|Ngày lập", "120|200|80|200|90");
            }, null, onSelect);
        }

        // ── Combo editors of the catalog grids (DMChung ….WithCombo(col, cbo => …)) ──

        public static void ComboGrid_VungMien(FlatGridComboEditor cbo)
        {
            cbo.WithFetchTable(SysList.GetListVungMien);
            LookupTinhThanh.ComboGrid_VungMien(cbo);
        }

        public static void ComboGrid_TinhThanh(FlatGridComboEditor cbo) => Definition(cbo, new LookupTinhThanh());

        /// <summary>
        /// Districts; they follow the province combo when one is given (otherwise the caller sets
        /// @MaTinh from the row).
        /// </summary>
        public static void ComboGrid_QuanHuyen(FlatGridComboEditor cbo, SydaraComboBox cboTinhThanh)
        {
            LookupTinhThanh.ComboGrid_QuanHuyen(cbo);
            if (cboTinhThanh != null) cbo.AddParams("@MaTinh", SqlDbType.NVarChar, cboTinhThanh);
        }

        /// <summary>
        /// Wards; they follow the district combo when one is given (otherwise the caller sets
        /// @MaTinh/@MaHuyen from the row).
        /// </summary>
        public static void ComboGrid_XaPhuong(FlatGridComboEditor cbo, SydaraComboBox cboQuanHuyen)
        {
            LookupTinhThanh.ComboGrid_XaPhuong(cbo);
            if (cboQuanHuyen != null) cbo.AddParams("@MaHuyen", SqlDbType.NVarChar, cboQuanHuyen);
        }

        public static void ComboGrid_CucHQ(FlatGridComboEditor cbo) => VanChuyen.DmChungLGLoader.ComboGrid_CucHQ(cbo);

        public static void ComboGrid_PhanLoaiPT(FlatGridComboEditor cbo, string colCode, string colName)
        {
            cbo.WithHeaderWidth("Phân loại|Tên phân loại", "200|450");
            CodeName(cbo, SysList.GetListPhanLoaiPT, colCode, colName);
        }

        /// <summary>
        /// Cost codes of one cost group (loaiCP); a pick fills the code, name and amount columns.
        /// </summary>
        public static void ComboGrid_LGMaPhi(FlatGridComboEditor cbo, string loaiCP, string colCode, string colName, string colTien)
            => LookupChiPhiVC.Configure(cbo, loaiCP, colCode, colName, colTien);

        /// <summary>
        /// The transport-order types (document types of LG_DonHangVC_INFO).
        /// </summary>
        public static void ComboGrid_LGLoaiDHVC(FlatGridComboEditor cbo, string colCode, string colName)
            => CodeName(cbo, () => SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO"), colCode, colName);

        public static void ComboGrid_LGLoaiNhienLieu(FlatGridComboEditor cbo, string colCode, string colName)
            => CodeName(cbo, SysList.GetListLoaiNhienLieu, colCode, colName);

        public static void ComboGrid_LGLoaiDuongDi(FlatGridComboEditor cbo, string colCode, string colName)
            => CodeName(cbo, SysList.GetListLoaiDuongDi, colCode, colName);

        public static void ComboGrid_LGLoaiGiayTo(FlatGridComboEditor cbo, string colCode, string colName)
            => CodeName(cbo, SysList.GetListLoaiGiayTo, colCode, colName);

        public static void ComboGrid_SalesSegment(FlatGridComboEditor cbo) => Definition(cbo, new LookupSalesSegment());

        public static void ComboGrid_AppRule(FlatGridComboEditor cbo) => Definition(cbo, new LookupApprovalRuleLoader());

        public static void ComboGrid_User(FlatGridComboEditor cbo) => Definition(cbo, new LookupApproverUserLoader());

        public static void ComboGrid_LoaiTienTe(FlatGridComboEditor cbo) => Definition(cbo, new LoaiTienTeLookup());

        public static void ComboGrid_LoaiCongNo(FlatGridComboEditor cbo) => Definition(cbo, new LookupLoaiCongNo());

        /// <summary>
        /// Packaging catalog: the item column lists the goods that carry a container (CheckMaVo),
        /// the container column the container goods (LoaiHH 4); insertRowNull adds the blank row
        /// that clears the cell.
        /// </summary>
        public static void ComboMaster_HangHoaQLVo(FlatGridComboEditor cbo, bool insertRowNull)
        {
            Definition(cbo, new LookupHangHoaCoMaVo());
            if (cbo != null) cbo.aaInsertRowNull = insertRowNull;
        }

        public static void ComboMaster_HangHoaMaVo(FlatGridComboEditor cbo, bool insertRowNull)
        {
            Definition(cbo, new LookupHangHoaLoaiVo());
            if (cbo != null) cbo.aaInsertRowNull = insertRowNull;
        }

        private static void Definition(FlatGridComboEditor cbo, Sydara.Lookups.LookupDefinition definition)
        {
            if (cbo != null) cbo.Lookup = new SydaraLookup(definition);
        }

        /// <summary>
        /// A Code/Name list: a pick puts the code in the cell and in colCode, and the name in
        /// colName when one is named.
        /// </summary>
        private static void CodeName(FlatGridComboEditor cbo, Func<DataTable> fetch, string colCode, string colName)
        {
            cbo.WithFetchTable(fetch);
            cbo.OnSelectedItem = dr =>
            {
                IGridData gd = cbo.CurrentGridData;
                if (gd == null) return;
                string code = dr == null ? "" : CoreCols.GetString("Code", dr);
                gd.EditorText = code;
                if (!string.IsNullOrEmpty(colCode)) CoreCols.SetValue(colCode, gd, code);
                if (!string.IsNullOrEmpty(colName)) CoreCols.SetValue(colName, gd, dr == null ? "" : CoreCols.GetString("Name", dr));
            };
        }

        // ── Other ──

        /// <summary>
        /// Opens the multi-pick list of goods; the rows ticked there go to onSelected. The item
        /// combo tells which prices the list shows: a purchase lookup lists purchase prices, any
        /// other (or none) sale prices.
        /// </summary>
        public static void ShowChonMaHang(Form form, SydaraComboBox cboMaHang, Action<DataRow[]> onSelected)
        {
            if (cboMaHang != null && cboMaHang.LookupKey == typeof(LookupGridHangHoaMua))
                BanHang.FormSearchMaHang.ShowChonMaHangMua(form, onSelected);
            else
                BanHang.FormSearchMaHang.ShowChonMaHangBan(form, onSelected);
        }

        public static string GetBangGiaMacDinh(LoaiBangGia loaiBangGia) => SyncGiaInfo.GetBangGiaMacDinh(loaiBangGia);

        public static void TruyVanDMClick(SydaraComboBox cbo, Type type) => PosLookups.TruyVanDMClick(cbo, type);
    }
}
