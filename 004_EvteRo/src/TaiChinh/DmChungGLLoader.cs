/*
 * Groups three account-setting tables on one screen, each keyed by ID and stamping NguoiTao with
 * CurrentUser.User on new rows.
 */
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.DanhMuc;
using EvteRo.Lookup.Handlers;
using PrineVo.Core.DataFuncs;

namespace EvteRo.TaiChinh
{
    [MenuForm("GL002_ThieLapTaiKhoan", "GL_ThieLapTaiKhoan")]
    public class DmChungGLLoader : DmChungLoader
    {
        protected override void WithItems()
        {
            // This is the only one of the three tables with a required column, MaTaiKhoan. It also
            // has six lookup-driven columns: account, customer object type, goods type, warehouse,
            // department and object code.
            Of("GL_TaiKhoan_AR", "GL_TaiKhoan_AR", "Tài khoản tiền/ phải thu")
                .WithColID("ID")
                .WithDfValue("NguoiTao", CurrentUser.User)
                .WithColNotNull("MaTaiKhoan")
                .WithComboEditor("MaTaiKhoan", "LookupGlTaiKhoan")
                .WithComboEditor("LoaiDoiTuong", "LookupGlLoaiDoiTuongKhachHang")
                .WithComboEditor("LoaiHangHoa", "LookupGlLoaiDoiTuongHangHoa")
                .WithComboEditor("MaKho", "LookupKho")
                .WithComboEditor("MaCNBP", "LookupBoPhan")
                .WithComboEditor("MaDoiTuong", "LookupGlMaDoiTuong");

            // The payable and inventory tables get only the key column and the creator default,
            // with no lookups or required columns.
            Of("GL_TaiKhoan_AP", "GL_TaiKhoan_AP", "Tài khoản tiền/ phải trả")
                .WithColID("ID")
                .WithDfValue("NguoiTao", CurrentUser.User);

            Of("GL_TaiKhoan_IV", "GL_TaiKhoan_IV", "Tài khoản hàng tồn kho")
                .WithColID("ID")
                .WithDfValue("NguoiTao", CurrentUser.User);
        }

    }
}
