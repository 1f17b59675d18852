/*
 * Registers the general catalog lists for the menu entry named in the attribute. WithItems calls
 * Of once per table and chains builder calls that set the key column, column–value pairs, combo
 * editors or a custom SQL query.
 */
using PrineVo;
using EvteRo.DanhMuc.Templates;
using EvteRo.DanhMuc.UserControls;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS009_DMChung", "SydaraDMChung")]
    public class AllDmChungLoader : DmChungLoader
    {
        protected override void WithItems()
        {
			// sys_List is filtered by its SQL on ListType = 'cboLoaiTS', the same value paired
			// with ListType here.
			Of("sys_ListTS", "sys_List", "DM loại tài sản cầm").WithDfValue("ListType", "cboLoaiTS")
				.WithSQL("select * from sys_List where ListType = 'cboLoaiTS'");
			// The three warehouse lists differ only by table, key Ma and Loai code (D, T, K).
			Of("S00T_DMDayKho", "S00T_DMDayKho", "Danh mục dãy kho").WithColID("Ma").WithDfValue("Loai", "D", "MaNVLap", CurrentUser.EmpID);
            Of("S00T_DMTangKho", "S00T_DMTangKho", "Danh mục tầng kho").WithColID("Ma").WithDfValue("Loai", "T", "MaNVLap", CurrentUser.EmpID);
            Of("S00T_DMKeKho", "S00T_DMKeKho", "Danh mục kệ kho").WithColID("Ma").WithDfValue("Loai", "K", "MaNVLap", CurrentUser.EmpID);
            Of("S00T_TinhThanh", "Danh mục tỉnh thành").WithColID("MaTinh").WithComboEditor("KhuVuc", nameof(LookupVungMienLoader))
				.WithDfValue("MaNVLap", CurrentUser.EmpID);
            Of("S00T_QuanHuyen", "Danh mục quận huyện").WithColID("MaHuyen").WithComboEditor("MaTinh", nameof(LookupTinhThanh))
				.WithDfValue("MaNVLap", CurrentUser.EmpID);
            // Both MaTinh and MaHuyen get combo editors; MaTinh uses the same province lookup as
            // the district list.
            Of("S00T_XaPhuong", "Danh mục xã phường").WithColID("MaXaPhuong").WithComboEditor("MaTinh", nameof(LookupTinhThanh))
                .WithComboEditor("MaHuyen", nameof(LookupQuanHuyenTheoTinh))
                .WithDfValue("MaNVLap", CurrentUser.EmpID);
        }
    }

}
