/*
 * Defines the employee lookup over active rows that pass dbo.f_ktThuocTinh(LoaiKH,1). The add-new
 * form is the employee form. In a grid, choosing a row binds TenNV and TenNVPhuTrach.
 */
using System.Data;
using System.Windows.Forms;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupNhanVien : LookupDefinition
    {
        /// <summary>
        /// Only Code and Name are returned, though the filter also searches DienThoai and DiaChi.
        /// </summary>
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

            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                // @lang is added whether or not the combo sits in a grid.
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);

                if (cbo.CurrentGrid == null) return;

                cbo.OnSelectedItem = row =>
                    cbo.OnSelectedBindColumnName("TenNV", "TenNVPhuTrach");
            };
        }

        /// <summary>
        /// Points a combo at this lookup by setting its LookupKey to this type.
        /// </summary>
        public static void ComboMaster_MaNV(SydaraComboBox cbo)
        {
            cbo.LookupKey = typeof(LookupNhanVien);
        }
    }
}
