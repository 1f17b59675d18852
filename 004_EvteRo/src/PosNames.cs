// ColNames, ValColumns, TableNames, MenuKey: name-constant classes of the POS screens, used by the
// document forms and lookup handlers. Each value is the literal column, table or menu name, so
// `nameof(MenuKey.X)` and `MenuKey.X` agree.
// Col, Tbl and Tables are the short names some screens use for Cols and TableNames.
global using Col = EvteRo.Cols;
global using Tbl = EvteRo.TableNames;
global using Tables = EvteRo.TableNames;

namespace EvteRo
{
    /// <summary>
    /// Column names of the document grids and tables (the literal column name).
    /// </summary>
    public static class ColNames
    {
        public const string ChiPhi = "ChiPhi";
        public const string DonGia = "DonGia";
        public const string ID = "ID";
        public const string ID1 = "ID1";
        public const string KhuyenMai = "KhuyenMai";
        public const string MaDVT = "MaDVT";
        public const string MaKho = "MaKho";
        public const string STCK = "STCK";
        public const string STTien = "STTien";
        public const string SoLuong = "SoLuong";
        public const string SoLuongCW = "SoLuongCW";
        public const string TenKho = "TenKho";
        public const string ThanhTien = "ThanhTien";
        public const string TienCK = "TienCK";
        public const string TienCK2 = "TienCK2";
        public const string TienHang = "TienHang";
        public const string TienVAT = "TienVAT";
    }

    /// <summary>
    /// The free value columns Field1..Field5 of the catalog and document rows.
    /// </summary>
    public static class ValColumns
    {
        public const string Field1 = "Field1";
        public const string Field2 = "Field2";
        public const string Field3 = "Field3";
        public const string Field4 = "Field4";
        public const string Field5 = "Field5";
    }

    /// <summary>
    /// Names of the document tables.
    /// </summary>
    public static class TableNames
    {
        public const string S03T_HoaDonMua_INFO = "S03T_HoaDonMua_INFO";
        public const string S03T_HoaDonMua_ITEM = "S03T_HoaDonMua_ITEM";
        public const string S03T_DonDatHangMua_ITEM = "S03T_DonDatHangMua_ITEM";
        public const string S04T_DonDatHangBan_INFO = "S04T_DonDatHangBan_INFO";
        public const string S04T_DonDatHangBan_ITEM = "S04T_DonDatHangBan_ITEM";
        public const string S04T_HOADONBAN_INFO = "S04T_HOADONBAN_INFO";
        public const string S04T_HOADONBAN_ITEM = "S04T_HOADONBAN_ITEM";
        public const string S10T_SoHangHoa = "S10T_SoHangHoa";
        public const string S00T_MauSac = "S00T_MauSac";
        public const string S00T_Size = "S00T_Size";
    }

    /// <summary>
    /// Menu keys of the catalog screens (as in the MenuForm attributes), for lookups that open a list.
    /// </summary>
    public static class MenuKey
    {
        public const string lblS007_DMKho = "lblS007_DMKho";
        public const string lblS008_DMThueSuat = "lblS008_DMThueSuat";
        public const string lblS009_DMIVChung = "lblS009_DMIVChung";
        public const string lblS009_DMViTriKho = "lblS009_DMViTriKho";
    }
}
