/*
 * Three QrCodeBuilder subclasses, each tagged with its own attribute number, turn a DataRow into a
 * QrCodeItem by passing a key name, the row and a fixed list of column names.
 */
using PrineVo;
using System.Data;

namespace EvteRo.PosKho
{
    [QrCodeBuilder(101)]
    internal class DeNghiNhapQrCodeBuilder : QrCodeBuilder
    {
        public override QrCodeItem Build(DataRow row)
        {
            return new QrCodeItem("Id", row, "Id1", "MaBienThe", "MaDvt", "TenHang", "MaKho", "ViTriKho");
        }
    }

    [QrCodeBuilder(102)]
    internal class DeNghiXuatQrCodeBuilder : QrCodeBuilder
    {
        public override QrCodeItem Build(DataRow row)
        {
            // Same column list as the builder tagged 101, minus ViTriKho.
            return new QrCodeItem("Id", row, "Id1", "MaBienThe", "MaDvt", "TenHang", "MaKho");
        }
    }

    [QrCodeBuilder(103)]
    internal class ViTriKhoQrCodeBuilder : QrCodeBuilder
    {
        public override QrCodeItem Build(DataRow row)
        {
            // Passes RowId rather than Id as the first argument, with a separate column set.
            return new QrCodeItem("RowId", row, "MaViTri", "MaKho", "MaDay", "MaKe", "MaTang", "LoaiViTri", "TenViTri");
        }
    }
}
