/*
 * Shows the documents linked to one customer code in a tabbed form. The constructor stores the
 * code and fills the two header labels, and each of the seven tabs has a grid filled by its own
 * Load method. The form's Load event fills the sales-invoice grid first, and every later tab
 * change reruns the matching query, so revisiting a tab refreshes it. All queries filter on the
 * same customer code, read through SqlMaKH.
 */
using System;
using System.Windows.Forms;
using PrineVo;
using EvteRo;
using WelteRex;

namespace EvteRo.Pos_DanhMuc
{
    public partial class TruyVanChungTu : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Customer code that scopes every query; it is null when the form is built without an
        /// argument.
        /// </summary>
        private string MaKH;
        public TruyVanChungTu(string maKH = null)
        {
            InitializeComponent();
            MaKH = maKH;
            lblMaKh.Text = "Mã KH: " + maKH;

            var tenKhachHang = DataUtil.getDataColFrmOneField("S00T_KhachHang", "MaKH", maKH, "TenKH_V");
            lblTenKH.Text = "Tên KH: " + tenKhachHang.ToString();
        }
        /// <summary>
        /// Doubles each single quote so the code fits inside the quoted literals of the queries,
        /// e.g. A'B becomes A''B; a null code becomes an empty string.
        /// </summary>
        private string SqlMaKH
        {
            get { return (MaKH ?? "").Replace("'", "''"); }
        }
        void LoadHDB()
        {
            using (DbExecutor exe = new DbExecutor())
            {
                // Drawing is paused while the data source and layout file are applied and resumed
                // afterwards, so the grid repaints once with the final layout.
                this.gHDB.Redraw = false;
                this.gHDB.DataSource = exe.ExecQuery_ReturnTable("SELECT * FROM dbo.S04T_HOADONBAN_INFO WHERE  MaKH = '" + SqlMaKH + "'");
                this.gHDB.SetFormatGrid("S04F_BK_HoaDonBanSi.g", 0);
                this.gHDB.Redraw = true;
            }
        }
        void LoadPXK()
        {
            using (DbExecutor exe = new DbExecutor())
            {
                this.gPXK.Redraw = false;
                // LoaiNX = 0 here and LoaiNX = 1 in LoadPNK split the same table between the issue
                // and receipt tabs.
                this.gPXK.DataSource = exe.ExecQuery_ReturnTable("SELECT * FROM dbo.S01T_PhieuNXCKho_INFO WHERE LoaiNX = 0 AND MaKH = '" + SqlMaKH + "'");
                this.gPXK.SetFormatGrid("S01F_BK_PhieuXuatKho.g", 3);
                this.gPXK.Redraw = true;
            }
        }
        void LoadPNK()
        {
            using (DbExecutor exe = new DbExecutor())
            {
                this.gPNK.Redraw = false;
                this.gPNK.DataSource = exe.ExecQuery_ReturnTable("SELECT * FROM dbo.S01T_PhieuNXCKho_INFO WHERE LoaiNX = 1 AND MaKH = '" + SqlMaKH + "'");
                this.gPNK.SetFormatGrid("S01F_BK_PhieuNhapKho.g", 3);
                this.gPNK.Redraw = true;
            }
        }
        void LoadHDM()
        {
            using (DbExecutor exe = new DbExecutor())
            {
                this.gHDM.Redraw = false;
                this.gHDM.DataSource = exe.ExecQuery_ReturnTable("SELECT * FROM dbo.S03T_HoaDonMua_INFO where MaKH = '" + SqlMaKH + "'");
                this.gHDM.SetFormatGrid("S03F_BK_HoaDonMuaHang.g", 3);
                this.gHDM.Redraw = true;
            }
        }
        void LoadPTT()
        {
            using (DbExecutor exe = new DbExecutor())
            {
                this.gPTT.Redraw = false;
                // The thuchi values 'thu' here and 'chi' in LoadPCT split one table between the
                // receipt and payment tabs.
                this.gPTT.DataSource = exe.ExecQuery_ReturnTable("SELECT * FROM dbo.S05T_ThuChiTien where thuchi = 'thu' and MaKH = '" + SqlMaKH + "'");
                this.gPTT.SetFormatGrid("S05F_BK_PhieuThuTien.g", 3);
                this.gPTT.Redraw = true;
            }
        }
        void LoadPCT()
        {
            using (DbExecutor exe = new DbExecutor())
            {
                this.gPCT.Redraw = false;
                this.gPCT.DataSource = exe.ExecQuery_ReturnTable("SELECT * FROM dbo.S05T_ThuChiTien where thuchi = 'chi' and MaKH = '" + SqlMaKH + "'");
                this.gPCT.SetFormatGrid("S05F_BK_PhieuChiTien.g", 3);
                this.gPCT.Redraw = true;
            }
        }
        void LoadPTH()
        {
            using (DbExecutor exe = new DbExecutor())
            {
                this.gPTH.Redraw = false;
                this.gPTH.DataSource = exe.ExecQuery_ReturnTable("SELECT * FROM dbo.S04T_PhieuTraHangKH_INFO where MaKH = '" + SqlMaKH + "'");
                this.gPTH.SetFormatGrid("S04F_BK_PhieuTraHangKH.g", 3);
                this.gPTH.Redraw = true;
            }
        }
        private void TruyVanChungTu_Load(object sender, EventArgs e)
        {
            // Any exception from the first load is swallowed, so the form still opens.
            try
            {
                LoadHDB();
                TCMain.SelectedTab = tabHDB;
            }
            catch { }
        }

        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing is cached, so each selection runs its query again and replaces the grid's
            // data source.
            if (TCMain.SelectedTab == tabHDB) LoadHDB();
            else if (TCMain.SelectedTab == tabPXK) LoadPXK();
            else if (TCMain.SelectedTab == tabPNK) LoadPNK();
            else if (TCMain.SelectedTab == tabHDM) LoadHDM();
            else if (TCMain.SelectedTab == tabPTT) LoadPTT();
            else if (TCMain.SelectedTab == tabPCT) LoadPCT();
            else if (TCMain.SelectedTab == tabPTH) LoadPTH();
        }
    }
}
