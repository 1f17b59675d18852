// PosEditor: the POS screens' one entry point for setting up their combos (master combos of a form
// header, combo editors of grid columns). Nothing in the first commit defines it; written from its
// callers (Pos_GiaCong forms, Lookup classes). Each method points the combo at the lookup class
// that holds the list (EvteRo.Lookup.Handlers), or forwards to the helper that already does it.
using System;
using System.Data;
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
        /// The sale price list; a new document starts on the default retail list.
        /// </summary>
        public static SydaraComboBox ComboMaster_BangGiaBan(SydaraComboBox cbo) => Master(cbo, typeof(LookupBangGiaLe));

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

        // ── Other ──

        public static string GetBangGiaMacDinh(LoaiBangGia loaiBangGia) => SyncGiaInfo.GetBangGiaMacDinh(loaiBangGia);

        public static void TruyVanDMClick(SydaraComboBox cbo, Type type) => PosLookups.TruyVanDMClick(cbo, type);
    }
}
