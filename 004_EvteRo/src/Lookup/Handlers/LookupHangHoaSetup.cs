/*
 * Shared setup for product price lookups. ConfigureProduct and ConfigurePurchase bind @MaBG,
 * @LoaiBG and @lang on a combo. ProductMetadata fills a LookupDefinition with the price query and
 * its grid columns, and ProductSearchParameters builds those parameters as a flat array for a
 * form. SQL_HangHoaGia picks the variant query or the basic one by PosThietLap.IsQLColorItem; both
 * read @MaBG and @strFilter, so those must be supplied before running either. Each configure
 * method has a SydaraComboBox and a FlatGridComboEditor overload with the same body.
 */
using TalriRo;
using PrineVo;
using EvteRo.DataSync;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    internal class LookupHangHoaSetup
    {
        internal static void ConfigureProduct(SydaraComboBox cbo, LoaiBangGia type, bool syncFetch)
        {
            // For a combo inside grid data, the result of calling FindForm again on the grid's
            // form is preferred, and the grid's own form is the fallback when that is null. A
            // standalone combo uses its own form.
            var form = cbo.CurrentGridData != null ? (cbo.CurrentGridData.FindForm()?.FindForm() ?? cbo.CurrentGridData.FindForm()) : cbo.FindForm();
            var masterCombo = cbo.FindCombo("cboMaBG");
            // On either retail invoice form the caller's type is replaced by GiaBanLe, so both
            // @LoaiBG and the default price list follow retail prices.
            if (form is BanHang.S04F_HoaDonBanLe || form is BanHang.S04F_HoaDonBanLeV2) {
                type = LoaiBangGia.GiaBanLe;
            }

            // When a cboMaBG combo is found it is the @MaBG value; otherwise the default price
            // list for the possibly replaced type is used.
            cbo.AddParams("@MaBG", SqlDbType.NVarChar, masterCombo != null
                ? (object)masterCombo : SyncGiaInfo.GetBangGiaMacDinh(type));
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)type);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.OnAddNewField = Cols.MaHang;
        }
        /// <summary>
        /// Same setup as the SydaraComboBox overload; change both together.
        /// </summary>
        internal static void ConfigureProduct(FlatGridComboEditor cbo, LoaiBangGia type, bool syncFetch)
        {
            var form = cbo.CurrentGridData != null ? (cbo.CurrentGridData.FindForm()?.FindForm() ?? cbo.CurrentGridData.FindForm()) : cbo.FindForm();
            var masterCombo = cbo.FindCombo("cboMaBG");
            if (form is BanHang.S04F_HoaDonBanLe || form is BanHang.S04F_HoaDonBanLeV2) {
                type = LoaiBangGia.GiaBanLe;
            }

            cbo.AddParams("@MaBG", SqlDbType.NVarChar, masterCombo != null
                ? (object)masterCombo : SyncGiaInfo.GetBangGiaMacDinh(type));
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)type);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.OnAddNewField = Cols.MaHang;
        }

        internal static void ConfigurePurchase(SydaraComboBox cbo)
        {
            var masterCombo = cbo.FindCombo("cboMaBG");
            // Unlike ConfigureProduct, the form is not inspected: GiaMua is always used for
            // @LoaiBG and for the fallback price list.
            cbo.AddParams("@MaBG", SqlDbType.NVarChar, masterCombo
                ?? (object)SyncGiaInfo.GetBangGiaMacDinh(LoaiBangGia.GiaMua));
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.GiaMua);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.OnAddNewField = Cols.MaHang;
        }

        internal static void ConfigurePurchase(FlatGridComboEditor cbo)
        {
            var masterCombo = cbo.FindCombo("cboMaBG");
            cbo.AddParams("@MaBG", SqlDbType.NVarChar, masterCombo
                ?? (object)SyncGiaInfo.GetBangGiaMacDinh(LoaiBangGia.GiaMua));
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.GiaMua);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.OnAddNewField = Cols.MaHang;
        }
        /// <summary>Metadata tìm kiếm dùng chung.</summary>
        internal static void ProductMetadata(Sydara.Lookups.LookupDefinition d, bool reduced = false)
        {
            // SQL_HangHoaGia is read once here, so the IsQLColorItem and BindItems settings in
            // force at this call fix the query for this definition.
            d.SQL = SQL_HangHoaGia;
            d.MenuFormList = "lblS009_DSHangHoa";
            d.VisibleAddNew = true;
            d.FormAddNew = () => new Pos_DanhMuc.S00F_HangHoa();
            // Names, headers and widths are pipe-separated and index-aligned: reduced gives two
            // columns ("Code|Name" with widths "150|400"), otherwise four, adding unit name and
            // GiaBanSi.
            d.ColumnNames = reduced ? "Code|Name" : "Code|Name|TenDVT|GiaBanSi";
            d.ColumnHeaders = reduced ? "Mã hàng|Tên hàng" : "Mã hàng|Tên hàng|ĐVT|Giá";
            d.ColumnWidths = reduced ? "150|400" : "150|400|70|80";
        }

        internal static string SQL_HangHoaGia =>
            PosThietLap.IsQLColorItem ? SQL_HangHoaGiaBienThe : SQL_HangHoaGiaCoBan;

        /// <summary>
        /// mauSacSql is pasted verbatim as the MauSac expression. The variant query passes the
        /// color-name-then-h.MauSac fallback, and the basic query passes h.MauSac alone.
        /// </summary>
        private static string ExtraFields(string mauSacSql)
            => PosThietLap.BindItems ? $@",
    h.ChieuDai,
    h.ChieuRong,
    h.ChieuDay,
    h.KichThuoc,
    MauSac = {mauSacSql}" : "";

        // Thiết lập bật mã màu/size: dùng biến thể bán lẻ làm mã hàng hóa và lấy giá theo biến thể.
        private static string SQL_HangHoaGiaBienThe => $@"
SELECT  [Name] = h.TenHang_V,
    Code = COALESCE(NULLIF(item.MaBienThe, ''), h.MaHang),
    h.MaHang,
    MaBarCode = h.MaHang2,
    h.DVT,
    TenMau = ISNULL(color.TenMau, ''),
    TenSize = ISNULL(size.TenSize, ''),
    h.MaDVTCW, h.HSQDCW, h.NhomHang, h.QuiCach, h.IsAutoLot,
    DoDai = ISNULL(h.ChieuDai, 0),
    DoRong = ISNULL(h.ChieuRong, 0),
    DoDay = ISNULL(h.ChieuDay, 0),
    KhoiLuong = h.KichThuoc,
    MoHinhGia = ISNULL(h.MoHinhGia, 0),
    h.MoTa,
    MaKho = h.WarehouseID,
    CongThuc = ISNULL(NULLIF(item.CongThuc, ''), h.CongThuc),
    GiaBanSi = CASE WHEN ISNULL(h.MoHinhGia, 0) <> 0
        THEN COALESCE(g.Gia2, gp.Gia2, 0)
        ELSE COALESCE(g.Gia1, gp.Gia1, 0) END,
    GiaDVTCW = ISNULL(g.Gia2, 0),
    GiaDVTCB = ISNULL(g.Gia1, 0),
    dvt.TenDVT, h.ViTriKho, h.SoNgayBH,
    TrongLuong = h.TrongLuong,
    h.Model,
    h.Origin,
    h.Label,
    h.NamSX{ExtraFields("ISNULL(NULLIF(color.TenMau, ''), ISNULL(h.MauSac, ''))")}
FROM dbo.S00T_HangHoa h WITH (NOLOCK)
    LEFT JOIN dbo.S00T_HangHoa_Detail item WITH (NOLOCK)
        ON item.MaHang = h.MaHang
    LEFT JOIN dbo.S00T_MauSac color WITH (NOLOCK)
        ON color.MaMau = item.MauSac
    LEFT JOIN dbo.S00T_Size size WITH (NOLOCK)
        ON size.MaSize = item.[Size]
    LEFT JOIN dbo.S00T_DMGiaBan_Item g WITH(NOLOCK)
        ON g.MaBG = @MaBG
       AND COALESCE(NULLIF(item.MaBienThe, ''), h.MaHang) = g.MaHang
       AND h.DVT = g.MaDVT
    LEFT JOIN dbo.S00T_DMGiaBan_Item gp WITH(NOLOCK)
        ON gp.MaBG = @MaBG AND gp.MaHang = gp.MaHangPrimary
       AND h.MaHang = gp.MaHang
       AND h.DVT = gp.MaDVT
    LEFT JOIN dbo.S00T_DonViTinh dvt WITH(NOLOCK) ON h.DVT = dvt.MaDVT
WHERE h.SuDung = 1
  AND (@strFilter = ''
   OR COALESCE(NULLIF(item.MaBienThe, ''), h.MaHang) = REPLACE(@strFilter, '%', '')
   OR COALESCE(NULLIF(item.MaBienThe, ''), h.MaHang) LIKE @strFilter
   OR h.TenHang_V like @strFilter
   OR h.MaHang2 LIKE @strFilter)";

        /// <summary>
        /// Basic price query without variant joins, so TenMau and TenSize are empty and Code is
        /// MaHang. IsAutoLot, MoHinhGia and CongThuc fall back to the product group when the
        /// product's own value is null (CongThuc also when empty). GiaBanSi takes Gia2 when the
        /// resolved MoHinhGia is non-zero, else Gia1. It is read first from the exact price row g,
        /// then from gp where MaHang equals MaHangPrimary, then 0. E.g. product MoHinhGia null and
        /// group 1 gives Gia2. GiaDVTCW and GiaDVTCB read only g.
        /// </summary>
        private static string SQL_HangHoaGiaCoBan => $@"
SELECT  [Name] = h.TenHang_V,
    Code = h.MaHang,
    h.MaHang,
    MaBarCode = h.MaHang2,
    h.DVT,
    TenMau = '',
    TenSize = '',
    h.MaDVTCW, h.HSQDCW, h.NhomHang, h.QuiCach,
    IsAutoLot = ISNULL(h.IsAutoLot, productGroup.IsAutoLot),
    DoDai = ISNULL(h.ChieuDai, 0),
    DoRong = ISNULL(h.ChieuRong, 0),
    DoDay = ISNULL(h.ChieuDay, 0),
    KhoiLuong = h.KichThuoc,
    MoHinhGia = COALESCE(h.MoHinhGia, productGroup.MoHinhGia, 0),
    h.MoTa,
    MaKho = h.WarehouseID,
    CongThuc = COALESCE(NULLIF(h.CongThuc, ''), productGroup.CongThuc),
    GiaBanSi = CASE WHEN COALESCE(h.MoHinhGia, productGroup.MoHinhGia, 0) <> 0
        THEN COALESCE(g.Gia2, gp.Gia2, 0)
        ELSE COALESCE(g.Gia1, gp.Gia1, 0) END,
    GiaDVTCW = ISNULL(g.Gia2, 0),
    GiaDVTCB = ISNULL(g.Gia1, 0),
    dvt.TenDVT, h.ViTriKho, h.SoNgayBH,
    TrongLuong = h.TrongLuong,
    h.Model,
    h.Origin,
    h.Label,
    h.NamSX{ExtraFields("ISNULL(h.MauSac, '')")}
FROM dbo.S00T_HangHoa h WITH (NOLOCK)
    LEFT JOIN dbo.S00T_NhomHang productGroup WITH (NOLOCK)
        ON productGroup.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMGiaBan_Item g WITH (NOLOCK)
        ON g.MaBG = @MaBG
       AND h.MaHang = g.MaHang
       AND h.DVT = g.MaDVT
    LEFT JOIN dbo.S00T_DMGiaBan_Item gp WITH (NOLOCK)
        ON gp.MaBG = @MaBG
       AND gp.MaHang = gp.MaHangPrimary
       AND h.MaHang = gp.MaHang
       AND h.DVT = gp.MaDVT
    LEFT JOIN dbo.S00T_DonViTinh dvt WITH (NOLOCK)
        ON h.DVT = dvt.MaDVT
WHERE h.SuDung = 1
  AND (@strFilter = ''
   OR h.MaHang = REPLACE(@strFilter, '%', '')
   OR h.MaHang LIKE @strFilter
   OR h.MaHang2 LIKE @strFilter
   OR h.TenHang_V LIKE @strFilter)";
        /// <summary>Tham số cho mã SQL động.</summary>
        internal static object[] ProductSearchParameters(Form form, LoaiBangGia type)
        {
            // Searches child controls recursively. If no cboMaBG SydaraComboBox is found, @MaBG
            // is "" and no price rows join, so prices fall to 0.
            var masterCombo = form.Controls.Find("cboMaBG", true).FirstOrDefault() as SydaraComboBox;
            // Entries are name, type, value triples in order. @strFilter starts empty, so until a
            // filter is set the query returns every active product.
            return new object[]
            {
                "@MaBG", SqlDbType.NVarChar, masterCombo == null ? "" : masterCombo.SelectedValue,
                "@LoaiBG", SqlDbType.Int, (int)type,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@strFilter", SqlDbType.NVarChar, ""
            };
        }

    }
}
