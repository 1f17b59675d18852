/*
 * Defines the supplier lookup over active customer-table rows, searchable like the customer
 * lookup, with its add-new form opened in NHACUNGCAP mode. In a grid, choosing a row binds TenKH.
 */
using System.Windows.Forms;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupNhaCungCap : LookupDefinition
    {
        /// <summary>
        /// A row is kept only when dbo.f_ktThuocTinh(LoaiKH,2) returns 1. The filter then matches
        /// the exact code with % removed, or a LIKE on code, name, phone or address.
        /// </summary>
        private const string Query =
            @"select Code=MaKH, [Name]=TenKH_V,DiaChi,DienThoai,MaBG,DebtLimitDay,SinhNhat,MaTien,MaKHTT
from S00T_KhachHang where dbo.f_ktThuocTinh(LoaiKH,2)=1 and SuDung=1
and (@strFilter = '' or MaKH = REPLACE(@strFilter, '%', '') or MaKH like @strFilter or TenKH_V like @strFilter or DienThoai like @strFilter or DiaChi like @strFilter)";

        public LookupNhaCungCap()
        {
            Label = "Nhà cung cấp";
            SQL = Query;
            MenuFormList = "lblS010_2DSNhaCungCap";

            VisibleAddNew = true;
            FormAddNew = () =>
                new EvteRo.Pos_DanhMuc.S00F_KhachHang(DoiTuong.NHACUNGCAP, "");

            ConfigureCombo = cbo =>
            {
                cbo.OnAddNewField = "MaKH";

                // OnAddNewField is set even outside a grid; aaInsertRowNull and the selection
                // handler apply only inside one.
                if (cbo.CurrentGrid == null) return;

                cbo.aaInsertRowNull = true;

                cbo.OnSelectedItem = row =>
                    cbo.OnSelectedBindColumnName("TenKH");
            };
        }
    }
}
