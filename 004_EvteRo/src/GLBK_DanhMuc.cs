/*
 * Registers the general-ledger catalog screens: a single-table account catalog and three
 * account-setup tables, each built by a fluent chain on DMChung that names the table, its ID
 * column and its defaults. Load is the only public entry, and it sets up the account catalog
 * before the setup tables. The user property is read at the moment each chain runs, so the
 * NguoiTao default holds the user of the request that was active during Load.
 */
using TalriRo;
using PrineVo;

namespace EvteRo
{
    public class GLBK_DanhMuc
    {
        #region Khai báo
        private static string lg
        {
            get { return GlobalRequest.Request.Language; }
        }
        private static string user
        {
            get { return GlobalRequest.Request.User; }
        }
        #endregion
        #region Khởi tạo Dữ liệu

        public static void Load()
        {
            LoadDanhMucSingle();
            LoadThietLapTK();
        }

        private static void LoadDanhMucSingle()
        {
            // The account code is the ID column, and the three column names are passed to
            // WithColCheckExists as one semicolon-separated string.
            DMChung.Single("GL_TaiKhoan", "GL_TaiKhoan", "DM Tài khoản")
                .WithColID("MaTaiKhoan")
                .WithColCheckExists("MaTaiKhoan;MaTKNo;MaTKCo")
                .WithDfValue("NguoiTao", user)
                ;
        }

        private static void LoadThietLapTK()
        {
            DMChung.GL("GL_TaiKhoan_AR", "GL_TaiKhoan_AR", "Tài khoản tiền/ phải thu")
                .WithColID("ID")
                .WithDfValue("NguoiTao", user)
                .WithColNotNull("MaTaiKhoan")
                .WithCombo("MaTaiKhoan", cbo =>
                {
                    GLEditor.GLComboG_TaiKhoan(cbo, "MaTaiKhoan");
                })
                .WithCombo("LoaiDoiTuong", cbo =>
                {
                    cbo.DataSource = PrineVo.Core.DataFuncs.SysList.GL_LoaiDoiTuong_KH();
                })
                .WithCombo("LoaiHangHoa", cbo =>
                {
                    cbo.DataSource = PrineVo.Core.DataFuncs.SysList.GL_LoaiDoiTuong_HH();
                })
                .WithComboEditor("MaKho", "KhoLookup")
                .WithComboEditor("MaCNBP", "BoPhanLookup")
                .WithCombo("MaDoiTuong", cbo =>
                {
                    // The list for MaDoiTuong depends on the row's type. g is the grid that holds
                    // this combo, and each time the MaDoiTuong editor starts, @LoaiDoiTuong is set
                    // to that grid's LoaiDoiTuong value read as an int.
                    GLEditor.GLCombo_MaDoiTuong(cbo);
                    var g = cbo.CurrentGrid;
                    g.WithStartAction("MaDoiTuong", cb =>
                    {
                        cb.UpdateParam("@LoaiDoiTuong", CoreCols.GetInt("LoaiDoiTuong", g));
                    });
                });
            ;
            DMChung.GL("GL_TaiKhoan_AP", "GL_TaiKhoan_AP", "Tài khoản tiền/ phải trả")
                .WithColID("ID")
                .WithDfValue("NguoiTao", user)
                ;
            DMChung.GL("GL_TaiKhoan_IV", "GL_TaiKhoan_IV", "Tài khoản hàng tồn kho")
                .WithColID("ID")
                .WithDfValue("NguoiTao", user)
                ;
        }
        #endregion
    }
}
