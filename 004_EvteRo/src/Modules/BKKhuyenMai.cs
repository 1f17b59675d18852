/*
 * Registers the promotion list screen "S07F_BK_KhuyenMai" and the actions on its rows. Load builds
 * several row handlers as local lambdas and binds them to the screen's report, toolbar events and
 * new/edit hook in one chain. Each handler reads the current row through ctx.g: ID1 is the
 * promotion code, and LoaiKMai and ApDungKM choose what happens. Handlers either open a detail
 * form or, for customer targeting, rewrite rows in S07T_KhuyenMai_KhachHang before showing a grid
 * over them.
 */
using System;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Dynamics;
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_BanHang;
using System.Data;
using EvteRo.Modules;
using EvteRo.Pos_KhuyenMai;

namespace EvteRo.Modules
{
    public static class BKKhuyenMai
    {
        /// <summary>
        /// Entry point; the list screen is only registered after this runs.
        /// </summary>
        public static void Load()
        {
         
            LoadDSKhuyenMai();
          
        }

        // Quản lý KM
        private static void LoadDSKhuyenMai()
        {

            // Picks the editor form from the row's promotion type; any LoaiKMai other than the
            // three handled opens nothing.
            Action<ActionArgs> EvOpenFormKM = (ctx) => {
                var LoaiKMai = CoreCols.GetString("LoaiKMai", ctx.g);

                if (CoreCols.Is("KMHoaDon", LoaiKMai))
                {
                    var frm = new S07F_KhuyenMaiHoaDon(ctx.ID1);
                    // Owner is the list form, so the editor stays tied to it.
                    frm.Owner = ctx.FormBKe;
                    ctx.ShowForm(frm);
                }
                else if (CoreCols.Is("KMMaHang", LoaiKMai))
                {
                    var frm = new S07F_KhuyenMaiMaHang(ctx.ID1);
                    frm.Owner = ctx.FormBKe;
                    ctx.ShowForm(frm);
                }
                else if (CoreCols.Is("KMTangHang", LoaiKMai))
                {
                    var frm = new S07F_KhuyenMaiHangTangHang(ctx.ID1);
                    frm.Owner = ctx.FormBKe;
                    ctx.ShowForm(frm);
                }
            };

            Action<ActionArgs> EvCopyForm = (ctx) => {
                Msg.FeatureRequest("Đang bảo trì", "");
            };


            Action<ActionArgs> EvOpenForm_OpenFormHDB = (ctx) => {
                // Opens the S04F_HoaDonBanSi form through FormRef, passing the row's ID1 as Code
                // and ID2 as Name.
                var frm = new TalriRo.DataFuncs.FormRef();
                frm.Code = ctx.g.ID1;
                frm.Name = ctx.g.ID2;
                frm.Start(ctx.g, "S04F_HoaDonBanSi");
                frm.Show();
            };


            // Fills the promotion's target list and then shows it; it returns early when no row is
            // selected or ApDungKM is empty or "ALL".
            Action<ActionArgs> EvSetDoiTuongKhuyenMai = (ActionArgs ctx) =>
            {
                if (string.IsNullOrEmpty(ctx.g.ID1)) return;

                var ApDungKM = CoreCols.GetString("ApDungKM", ctx.g);
                var LoaiKMai = CoreCols.GetString("LoaiKMai", ctx.g);
                
                var MaKM = ctx.g.ID1;


                if (string.IsNullOrEmpty(ApDungKM) || CoreCols.Is("ALL", ApDungKM)) {  return; }

                var sql = "";

                // Targeting switches between single customers (KH) and customer groups (NKH): each
                // script first deletes rows of the other kind for this MaKM, so one promotion does
                // not hold both.
                if (CoreCols.Is("KH", ApDungKM))
                {
                    // Adds one KH row per customer whose LoaiKH is '4' or '7', skipping MaKH
                    // values already listed for this MaKM; e.g. with A listed and A, B qualifying,
                    // only B is inserted.
                    sql = @"
                    delete  S07T_KhuyenMai_KhachHang where  ApDungKM = 'NKH' and MaKM = @MaKM
                    ;WITH cte_exists AS 
                        (
	                        SELECT ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT 
                            FROM dbo.S07T_KhuyenMai_KhachHang
	                        WHERE MaKM = @MaKM
                        )
                    INSERT INTO dbo.S07T_KhuyenMai_KhachHang(ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT)
                    SELECT  'KH' ApDungKM, MaKH, @MaKM MaKM, @LoaiKM LoaiKM, '' DienGiai, 0 MacDinh, 0 Huy, GETDATE() NgayHT 
                    FROM dbo.S00T_KhachHang 
                    WHERE LoaiKH IN ('4','7') and MaKh not in (select MaKH from cte_exists) ";
                }
                else if (CoreCols.Is("NKH", ApDungKM))
                {
                    // Adds one NKH row per distinct non-empty NhomKH among those customers,
                    // storing the group code in MaKH and skipping groups already listed.
                    sql = @"
                    delete  S07T_KhuyenMai_KhachHang where  ApDungKM = 'KH' and MaKM = @MaKM
                    ;WITH cte_exists AS 
                        (
	                        SELECT  ApDungKM,MaKH , MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT 
                            FROM dbo.S07T_KhuyenMai_KhachHang
	                        WHERE MaKM = @MaKM
                        )
                    INSERT INTO dbo.S07T_KhuyenMai_KhachHang(ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT)
                    SELECT DISTINCT  'NKH' as ApDungKM, NhomKH as  MaKH, @MaKM MaKM, @LoaiKM LoaiKM, '' DienGiai, 0 MacDinh, 0 Huy, GETDATE() NgayHT 
                    FROM dbo.S00T_KhachHang 
                    WHERE LoaiKH IN ('4','7') AND ISNULL(NhomKH,'') <> '' and NhomKH not in (select MaKH from cte_exists) ";
                }

                Db.QueryNonQuery(sql,
                    "@MaKM", SqlDbType.NVarChar, MaKM,
                    "@LoaiKM", SqlDbType.NVarChar, LoaiKMai);

                // Narrows the shared grid definition to this promotion; single quotes are doubled
                // so the code fits the SQL literal. With ?. this step is skipped if no definition
                // is returned.
                DMChung.GetSingle("S07T_KhuyenMai_KhachHang")
                    ?.WithSQL(@"select * from S07T_KhuyenMai_KhachHang where MaKM = '" + MaKM.Replace("'", "''") + @"'")
                    .WithDfValue(new string[] { "MaKM", ctx.g.ID1, "ApDungKM", ApDungKM });

                ctx.ShowForm(DMChung.Show("S07T_KhuyenMai_KhachHang"  ));
            };


            // Lets the user change the discount of one item group for a KMMaHang promotion.
            Action<ActionArgs> EvUpdateCKtheoNhomHang = (ActionArgs ctx) =>
            {
                if (string.IsNullOrEmpty(ctx.g.ID1)) return;


                var ApDungKM = CoreCols.GetString("ApDungKM", ctx.g);
                var LoaiKMai = CoreCols.GetString("LoaiKMai", ctx.g);
                var MaKM = ctx.g.ID1;

                if (string.IsNullOrEmpty(ApDungKM) || LoaiKMai != "KMMaHang") { return; }

                // Reads only the first item row of the promotion; GiaBan is loaded as CK, the
                // field the dialog edits.
                var sql = @"SELECT top(1) NhomHang, GiaBan AS CK,TienCK,ID1,ID2 " +
                            " FROM dbo.S07T_KhuyenMai_MaHang WHERE ID1 = '" + MaKM.Replace("'", "''") + "'";


                var def = DynamicViewDefinition
                    .New("UpdateCKNew", "Cập nhật tỷ lệ ck mới")
                    .WithSqlSelect(sql)
                    .AddCombo("NhomHang", "Nhóm hàng", DanhMucs.GetCodeName_NhomHang)
                    .AddTextbox("CK", "Tỷ lệ CK")
                    .WithOnSave((parameters, dt) =>
                    {
                        // TienCK, ID1 and ID2 have no field in the dialog; they come from the
                        // selected row, while NhomHang and CK carry the user's choices.
                        Db.ProcNonQuery("S07S_UpdateCKNew_KMMaHang",
                            "@CK", SqlDbType.NVarChar, CoreCols.GetDouble("CK", dt.Rows[0]),
                            "@TienCK", SqlDbType.NVarChar, CoreCols.GetDouble("TienCK", dt.Rows[0]),
                            "@ID1", SqlDbType.NVarChar, CoreCols.GetString("ID1", dt.Rows[0]),
                            "@ID2", SqlDbType.NVarChar, CoreCols.GetString("ID2", dt.Rows[0]),
                            "@NhomHang", SqlDbType.NVarChar, CoreCols.GetString("NhomHang", dt.Rows[0])
                            );
                    })
                    .WithReload((a,b) =>ctx.btnF6_Click());


                DynamicViewFactory.ShowView(def);
            };

            // The report runs S07S_GetListKhuyenMai; the three type checkboxes start ticked and
            // KetThuc starts unticked.
            MenuForms.Of("S07F_BK_KhuyenMai")
                .Report(new PrineVo.Reports.ReportDef()
                    .WithStore("S07S_GetListKhuyenMai")
                    .WithSystemParam(true, true, true)
                    .AddHidden("MaKM", SqlDbType.NVarChar, "")
                    .AddHidden("TenKM", SqlDbType.NVarChar, "")
                    .AddCheckbox("CKHoaDon", "CK hóa đơn", 1)
                    .AddCheckbox("CKHangHoa", "CK hàng hóa", 1)
                    .AddCheckbox("CKHangTangHang", "KM hàng tặng hàng", 1)
                    .AddCheckbox("KetThuc", "Kết thúc", 0)
                )
                .Event("Truy vấn hóa đơn", EvOpenForm_OpenFormHDB)
                .Event("Copy", (g)=> EvCopyForm(g))
                .Event("Set đối tượng khuyến mãi", EvSetDoiTuongKhuyenMai)
                .Event("Cập nhật ck mới cho nhóm hàng", EvUpdateCKtheoNhomHang)
                .OnNewEdit(EvOpenFormKM)
                .OnDelete((g) => Msg.FeatureRequest("Đang bảo trì", ""));
        }
    }
}
