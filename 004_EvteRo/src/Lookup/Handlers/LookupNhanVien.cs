/*
 * Defines the employee lookup over S00T_KhachHang rows that pass f_ktThuocTinh(LoaiKH,1) with
 * SuDung=1, with an employee add-new form. ComboMaster_MaNV attaches it to a combo by setting the
 * combo's LookupKey to this type.
 */
using PrineVo;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Tra cứu nhân viên (dbo.S00T_KhachHang WHERE dbo.f_ktThuocTinh(LoaiKH,1)=1).
    /// Dùng cho ComboMaster_MaNV.
    /// </summary>
    public sealed class LookupNhanVien : Sydara.Lookups.LookupDefinition
    {
        private const string Query =
@"select Code=MaKH, [Name]=TenKH_V from S00T_KhachHang where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1
and (@strFilter = '' or MaKH = REPLACE(@strFilter, '%', '') or MaKH like @strFilter or TenKH_V like @strFilter or DienThoai like @strFilter or DiaChi like @strFilter)";

        public LookupNhanVien()
        {
            Label = "Nhân viên";
            SQL = Query;
            MenuFormList = "lblS010_1DSNhanVien";
            VisibleAddNew = true;
            FormAddNew = () => new EvteRo.Pos_DanhMuc.S00F_NhanVien();
            ConfigureForm = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            };
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            };
            // Selection passes both TenNV and TenNVPhuTrach to the combo.
            OnFlatGridSelect = (cbo, row) => cbo.OnSelectedBindColumnName(new[] { "TenNV", "TenNVPhuTrach" });
        }

        /// <summary>Cấu hình ComboMaster_MaNV.</summary>
        public static void ComboMaster_MaNV(PrineVo.SydaraComboBox cbo)
        {
            cbo.LookupKey = typeof(LookupNhanVien);
        }
    }
}
