// Header texts of the barcode-label import sheet, read by ColImportBarCode.Parse; they match the
// header texts the other import
// sheets use ("Mã Hàng", "Tên Hàng", "Đơn Vị Tính"). CoreCols.Is compares ignoring case and
// surrounding spaces.
namespace EvteRo.Pos_DanhMuc
{
    public partial class ColImportBarCode
    {
        public const string MaBarCodeCol = "Mã Barcode";
        public const string MaHangCol = "Mã Hàng";
        public const string TenHangCol = "Tên Hàng";
        public const string DVTCol = "ĐVT";
        public const string DvtCol = "Đơn Vị Tính";
        public const string DonGiaCol = "Đơn Giá";
        public const string SoLuongCol = "Số Lượng";
        public const string MoTaCol = "Mô Tả";
    }
}
