/*
 * Defines the party lookup over active rows of the customer table, filtered by the typed search
 * text. Its add-new form opens in KHACHHANG mode. In a grid, choosing a row binds the TenKH
 * column.
 */
using System.Windows.Forms;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupDoiTuong : LookupDefinition
    {
        private const string Query =
            @"select Code=MaKH,[Name]=TenKH_V,DiaChi,DienThoai,MaBG,DebtLimitDay,SinhNhat,MaTien,MaKHTT
 from S00T_KhachHang where SuDung=1 and (@strFilter = '' or MaKH = REPLACE(@strFilter, '%', '') or MaKH like @strFilter or TenKH_V like @strFilter)";

        public LookupDoiTuong()
        {
            Label = "Đối tượng";
            SQL = Query;

            ColumnNames = "Code|Name|DiaChi|DienThoai";
            ColumnHeaders = "Mã|Tên|Địa chỉ|Điện thoại";
            ColumnWidths = "200|500|500|200";

            MenuFormList = "lblS010_DSDoiTac";
            VisibleAddNew = true;
            FormAddNew = () =>
                new EvteRo.Pos_DanhMuc.S00F_KhachHang(DoiTuong.KHACHHANG, "");

            ConfigureCombo = cbo =>
            {
                cbo.OnAddNewField = "MaKH";

                // OnAddNewField is set even outside a grid; the settings below apply only inside
                // one.
                if (cbo.CurrentGrid == null) return;

                cbo.aaInsertRowNull = true;

                cbo.OnSelectedItem = row =>
                    cbo.OnSelectedBindColumnName("TenKH");
            };
        }
    }
}
