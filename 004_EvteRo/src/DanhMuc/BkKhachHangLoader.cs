/*
 * Builds two list screens, one for customers and one for suppliers, over the same paged stored
 * procedure and filter set. A hidden @LoaiKH value (4 for customers, 2 for suppliers) and a
 * separate grid layout tell the two apart. BkNccLoader reuses GetReportKH and most of the static
 * action handlers of BkKhachHangLoader. Each handler takes the selected row's key from the grid or
 * from ctx.ID/ID1 and then either opens a form or runs SQL against the customer and ledger tables.
 */
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using TalriRo;
using TalriRo.Dynamics;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_DanhMuc.KhachHangOverview;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Windows.Forms;


namespace EvteRo.DanhMuc
{
    [MenuForm("lblS010_DSDoiTac", "S00F_BK_KhachHang_KH")]
    public class BkKhachHangLoader : BangKeLoader
    {
        /// <summary>
        /// Starts from the shared definition, then adds the customer type value 4 and a toolbar
        /// button. That button calls the same handler as the "Truy vấn chứng từ" event.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            var khachHangDashboard = GetReportKH(report)
                .AddHidden("@LoaiKH", SqlDbType.Int, 4)
                .WithButton("KhachHangOverview", "Tổng quan",actionOverview,IconChar.ChartPie)
                .WithGrid("S00F_BK_KhachHang_KH.g");
        }
        /// <summary>
        /// Turns on server-side paging sorted by MaKH and sets the filters: a code textbox, a group
        /// combo the rows are grouped by, and a status combo where 1 means in use and 0 means
        /// deleted. The date range filters are hidden. The chained definition is returned so each
        /// caller can append its own hidden type parameter and grid.
        /// </summary>
        public static ReportDef GetReportKH(ReportDef report)
        {
            report.RemotePaging = true;
            report.RemoteSortColumn = "MaKH";
            var khachHang = report.WithStore("S00S_GetList_KhachHang_Paged")
                .WithSystemParam(true)
                .AddTextbox("MaKH", "Mã khách hàng", SqlDbType.NVarChar, "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "",true)
                .WithGroupBy("NhomKH")
                .WithShowOnGroup("TenKH_V", "TenNhomKH", 1)
                .AddComboInt("SuDung", "Xem khách hàng", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"))
                .WithVisibleToDate(false)
                .WithVisibleFromDate(false)
                ;
            return khachHang;
        }

        protected override Form OnCopyForm(ActionArgs ctx) => null;

        /// <summary>
        /// Edits open the shared customer form in KH mode keyed by ctx.ID1, while a new record
        /// passes an empty code.
        /// </summary>
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S00F_KhachHang(DoiTuong.KH, ctx.ID1);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S00F_KhachHang(DoiTuong.KH, "");
        }

        /// <summary>
        /// Rows are keyed by MaKH and grouped into a tree by NhomKH. The group value is shown
        /// through TenKH_V/TenNhomKH, so the raw NhomKH column is hidden. Quick filtering looks
        /// only at the code and the display name.
        /// </summary>
        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "MaKH";
            g.ColID2 = "MaKH";
            g.GroupBy("NhomKH").TreeOn("MaKH");
            g.Options.HideColumns("NhomKH");
            g.WithShowOnGroup("TenKH_V", "TenNhomKH", 1);
            g.WithFilterColumns("MaKH", "TenKH_V");
        }

        public override void OnExport(ActionArgs ctx)
        {
            ctx.FormBangKe.DoExportExcel("DanhMucBanHang.xlsx");
        }

        /// <summary>
        /// Deletion goes through BkNhanVienLoader's shared handler, which the supplier screen uses
        /// as well.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            BkNhanVienLoader.actionDelete(ctx);
        }

        /// <summary>
        /// Each label is bound to a handler. Most handlers are static so BkNccLoader can bind the
        /// same ones under its own labels.
        /// </summary>
        public override void WithEvents()
        {
            Event("Cập nhật địa chỉ giao hàng", actionDiaChi);
            Event("Đổi mã khách hàng", actionDoiMaKH);
            Event("Cập nhật người liên hệ", actionNLH);
            
            Event("Import từ excel", ctx =>
            {
                ctx.ShowDialog(new S02F_ImportExcelStepper(ImportType.KhachHang));
            });
            Event("Truy vấn chứng từ", actionOverview);
            Event("Kiểm tra khoảng trắng MaKH", actionCheckSpaceMaKH);
            Event("Top mặt hàng mua nhiều", actionTopSPKhachHang);
            Event("DS hóa đơn còn nợ", actionDSHoaDonConNo);
            Event("Phân tích doanh số", actionPTDoanhSo);
            Event("Kiểm tra hạn bảo hành sản phẩm", actionChecKHanBH);
        }

        /// <summary>
        /// A blank MaKH means no row is selected, so the user gets a warning instead of an overview
        /// form being opened.
        /// </summary>
        internal static void actionOverview(ActionArgs ctx)
        {
            var maKH = ctx.Grid.GetValueString("MaKH");

            if (string.IsNullOrWhiteSpace(maKH))
            {
                Msg.Warning("Vui lòng chọn khách hàng cần xem tổng quan.");
                return;
            }

            ctx.ShowForm(new FrmKhachHangOverview(maKH));
        }

        /// <summary>
        /// The Owner is set before the form is shown so that, in WinForms, it stays above the list
        /// window and minimizes with it.
        /// </summary>
        internal static void actionDiaChi(ActionArgs ctx)
        {
            string maKH = ctx.Grid.GetValueString("MaKH");
            var form = new S00F_KhachHangDiaChi(maKH);
            form.Owner = ctx.Owner;
            ctx.ShowForm(form);
        }
        /// <summary>
        /// Lists the selected customer's sales lines (HDBH, HDBLe). The expiry date is NgayLap plus
        /// SoNgayBH days, and a product with no warranty row counts as 0 days. For example, NgayLap
        /// 1 Jan with SoNgayBH 30 expires on 31 Jan, so on 5 Feb ConBH is 0.
        /// </summary>
        internal static void actionChecKHanBH(ActionArgs ctx)
        {
            ActionDMItem item = DmSingleLoader.SingleItem("S00S_CheckHanBH", "S10T_SoHangHoa", "Kiểm tra bảo hành").
                WithGrid("S00S_CheckHanBH.g").
                WithSQL($@"
        SELECT ID2,NgayLap,a.MaHang,a.SoLuong AS SoLuong,a.DonGia,a.TienHang,ISNULL(b.SoNgayBH,0) AS SoNgayBH ,DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) AS NgayHetHanBH,c.makh,c.TenKH
,'ConBH' = CAST( (CASE WHEN DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) < GETDATE() THEN 0 ELSE 1 END) AS BIT)
FROM dbo.S10T_SoHangHoa a  WITH (NOLOCK) LEFT JOIN dbo.S00T_HangHoa b WITH (NOLOCK)  ON a.MaHang = b.MaHang
LEFT JOIN dbo.S00F_DoiTuong_Nhom('v') c ON a.MaKH = c.MaKH

WHERE LoaiCT IN ('HDBH','HDBLe')
	AND a.MaKH = @ID1
").AddParam("@ID1", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }
        /// <summary>
        /// Trims spaces from MaKH in the customer table, but only for codes that no ledger row in
        /// S10T_SoTongHop or S10T_SoHangHoa references. This keeps existing postings pointing at
        /// matching codes. The subqueries drop NULL codes because NOT IN against a list containing
        /// NULL matches nothing.
        /// </summary>
        internal static void actionCheckSpaceMaKH(ActionArgs ctx)
        {
            // Runs inside a transaction. A failure shows a warning with the exception, and success
            // shows an info message.
            Db.ExecTran(db =>
            {
                string sql = @"UPDATE a SET a.MaKH = LTRIM(RTRIM(a.MaKH)) FROM dbo.S00T_KhachHang a
WHERE MaKH NOT  IN  (
SELECT MaKH FROM dbo.S10T_SoTongHop WHERE ISNULL(MaKH,'') <> ''
UNION ALL
SELECT MaKH FROM dbo.S10T_SoHangHoa WITH (NOLOCK) WHERE ISNULL(MaKH,'') <> '')";
                db.ExecNonQuery(sql);

            },
           ex => Msg.Warning("Kiểm tra mã không thành công", ex),
           () =>
           {
               Msg.Info("Đã kiểm tra xong mã khách hàng");
           });
        }
        internal static void actionDSHoaDonConNo(ActionArgs ctx)
        {
            // The procedure call is built as text with a period from 01/01/2001 to now. Single
            // quotes in ctx.ID are doubled so the code stays inside its SQL string literal.
            string sql = "S10S_BC_CongNoPhaiThu_TheoChungTu '01/01/2001','" + DateUtils.SqlValue(DateTime.Now) + "','','','" + $"{ctx.ID}".Replace("'", "''") + "',0,"+CurrentUser.Language+",0";
            ctx.ShowForm(new CongNo.DmDsHoaDonConNoLoader(sql).CreateForm());
        }

        /// <summary>
        /// Runs the per-customer sales analysis procedure for ctx.ID1 and shows the result in a
        /// single-list window.
        /// </summary>
        internal static void actionPTDoanhSo(ActionArgs ctx)
        {
            ActionDMItem item = DmSingleLoader.SingleItem("S00S_PTDSNamNay", "S00S_PTDSNamNay", "Phân tích doanh số KH").WithColID("DienGiai").HideControl(false)
                .WithSQL("S10S_PhanTichDS_KH @ID1").AddParam("@ID1", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }

        internal static void actionNLH(ActionArgs ctx)
        {
            string maKH = ctx.Grid.GetValueString("MaKH");
            var form = new S00F_NguoiLienHe(maKH);
            form.Owner = ctx.Owner;
            ctx.ShowForm(form);
        }

        /// <summary>
        /// Adds up the quantity issued (SLXuat) per product across this customer's sales documents,
        /// largest first.
        /// </summary>
        internal static void actionTopSPKhachHang(ActionArgs ctx)
        {
            ActionDMItem item = DmSingleLoader.SingleItem("S00S_TopSPKhachHang", "S00S_TopSPKhachHang", "Top mặt hàng mua nhiều").WithColID("MaHang").HideControl(false)
                .WithSQL(@"SELECT * FROM
(
SELECT MaHang, SUM(SLXuat) AS SoLuong  FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
WHERE MaKH = @ID AND LoaiCT IN ('HDBH','HDBLe')
GROUP BY MaHang) a
ORDER BY a.SoLuong DESC").AddParam("@ID", SqlDbType.NVarChar, ctx.ID);
            ctx.ShowDMSingle(item);
        }

        /// <summary>
        /// The select loads the current code into both fields, so the user only edits the new one.
        /// On save, both values from the first row go to sys_DoiMaDMKhachHang along with the
        /// current user. Reload then triggers the list's F6 refresh so the grid shows the renamed
        /// code.
        /// </summary>
        internal static void actionDoiMaKH(ActionArgs ctx)
        {
            string sql = @"select MaKH as strMaCu,MaKH as strMaMoi from S00T_KhachHang where MaKH = @ID";
            DynamicViewDefinition param = DynamicViewDefinition.New("DoiMaKH", "Đổi mã khách hàng")
           .WithSqlSelect(sql, "@ID", SqlDbType.NVarChar, ctx.ID)
            .AddTextbox("strMaCu", "Mã củ", SqlDbType.NVarChar)
            .AddTextbox("strMaMoi", "Mã mới", SqlDbType.NVarChar)
            .WithOnSave((parameters, dt) => Db.ProcNonQuery("sys_DoiMaDMKhachHang",
            "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(),
            "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString(),
            "@userid", SqlDbType.NVarChar, CurrentUser.User))
            .WithReload((a, b) => { ctx.btnF6_Click(); });

            DynamicView.ShowView(ctx.Owner, param); ;
        }
    }
    [MenuForm("lblS010_2DSNhaCungCap", "S00F_BK_KhachHang_NCC")]
    public class BkNccLoader : BangKeLoader
    {
        /// <summary>
        /// Same definition as the customer list, but with type value 2, its own grid and no
        /// overview button.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            var khachHangDashboard = BkKhachHangLoader.GetReportKH(report)
                .AddHidden("@LoaiKH", SqlDbType.Int, 2)
                .WithGrid("S00F_BK_KhachHang_NCC.g");
        }

        protected override Form OnCopyForm(ActionArgs ctx) => null;

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S00F_KhachHang(DoiTuong.NCC, ctx.ID1);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S00F_KhachHang(DoiTuong.NCC, "");
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "MaKH";
            g.ColID2 = "MaKH";
            g.GroupBy("NhomKH").TreeOn("MaKH");
            g.Options.HideColumns("NhomKH");
            g.WithShowOnGroup("TenKH_V", "TenNhomKH", 1);
            g.WithFilterColumns("MaKH", "TenKH_V");
        }

        public override void OnDelete(ActionArgs ctx)
        {
            BkNhanVienLoader.actionDelete(ctx);
        }


        /// <summary>
        /// Supplier events are a subset of the customer ones. The import uses the supplier import
        /// type, and the code-trim and code-change actions run against the same customer table.
        /// </summary>
        public override void WithEvents()
        {
            Event("Cập nhật địa chỉ giao hàng", BkKhachHangLoader.actionDiaChi);
            Event("Cập nhật người liên hệ", BkKhachHangLoader.actionNLH);
            Event("Import từ excel", ctx =>
            {
                ctx.ShowDialog(new S02F_ImportExcelStepper(ImportType.NhaCungCap));
            });
            Event("Truy vấn chứng từ", BkKhachHangLoader.actionOverview);
            Event("Kiểm tra khoảng trắng Mã NCC", BkKhachHangLoader.actionCheckSpaceMaKH);

            Event("Đổi mã nhà cung cấp", BkKhachHangLoader.actionDoiMaKH);
        }
    }
}
