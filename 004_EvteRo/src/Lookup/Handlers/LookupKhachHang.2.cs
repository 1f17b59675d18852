/*
 * Defines the customer lookup over active rows with LoaiKH 4 or IsKH set, searchable by the typed
 * text. Its add-new form opens in KHACHHANG mode. In a grid, choosing a row binds TenKH.
 */
using System.Windows.Forms;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupKhachHang : LookupDefinition
    {
        /// <summary>
        /// The filter works like the party lookup's, but LIKE also searches DienThoai and DiaChi.
        /// For example, '%090%' matches any phone number containing 090. The constant is public.
        /// </summary>
        public const string Query =
            @"SELECT Code=MaKH,Name=TenKH_V,DiaChi,DienThoai,MaBG,DebtLimitDay,SinhNhat,MaTien,MaKHTT
FROM dbo.S00T_KhachHang where SuDung = 1 and (LoaiKH=4 or IsKH = 1)
and (@strFilter = '' or MaKH = REPLACE(@strFilter, '%', '') or MaKH like @strFilter or TenKH_V like @strFilter or DienThoai like @strFilter or DiaChi like @strFilter)";

        public LookupKhachHang()
        {
            Label = "Khách hàng";
            SQL = Query;
            ColumnNames = "Code|Name|DiaChi|DienThoai";
            ColumnHeaders = "Mã khách hàng|Tên khách hàng|Địa chỉ|Điện thoại";
            ColumnWidths = "200|500|500|200";

            MenuFormList = "lblS010_DSDoiTac";
            VisibleAddNew = true;
            FormAddNew = () =>
                new EvteRo.Pos_DanhMuc.S00F_KhachHang(DoiTuong.KHACHHANG, "");

            ConfigureCombo = cbo =>
            {
                cbo.OnAddNewField = "MaKH";
                // aaInsertRowNull is set before the grid check, so it applies outside grids too,
                // unlike in the party and supplier lookups.
                cbo.aaInsertRowNull = true;

                if (cbo.CurrentGrid == null) return;

                cbo.OnSelectedItem = row =>
                    cbo.OnSelectedBindColumnName("TenKH");
            };
        }
    }
}
