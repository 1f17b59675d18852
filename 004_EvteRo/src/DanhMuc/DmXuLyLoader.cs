/*
 * Registers the partner catalog screens in the menu. Three simple loaders open the entry forms for
 * customers, suppliers and employees, and three list loaders do the same for the employee,
 * customer and supplier lists. Each list loader defines its report (stored procedure, filters,
 * grid file), the forms for new, edit and copy, how the grid is keyed and grouped, and extra
 * actions listed by caption. The supplier list reuses the customer report builder and the customer
 * list's static actions. The customer and supplier lists both use the employee list's delete
 * routine and its SqlText quoting helper.
 */
using TalriRo.Dynamics;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using ValvaTix;
using EvteRo;
using EvteRo.CongNo;
using EvteRo.Pos_DanhMuc;
using EvteRo;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS002_DoiTac", "S00F_KhachHang")]
    public class FormKhachHangLoader : BaseFormLoader
    {
        /// <summary>
        /// Customers and suppliers open the same form class, and the DoiTuong argument selects
        /// which kind of partner it edits.
        /// </summary>
        public override Form CreateForm() => new S00F_KhachHang(DoiTuong.KhachHang, "");
    }

    [MenuForm("lblS002_2NhaCungCap", "S00F_KhachHang_NCC")]
    public class FormNccLoader : BaseFormLoader
    {
        public override Form CreateForm() => new S00F_KhachHang(DoiTuong.NhaCungCap, "");
    }

    [MenuForm("lblS002_1NhanVien", "S00F_NhanVien")]
    public class FormNhanVienLoader : BaseFormLoader
    {
        public override Form CreateForm() => new S00F_NhanVien();
    }
    /// <summary>
    /// Employee list: filters by code, group, department and in-use state, and opens S00F_NhanVien
    /// to add, copy or edit an entry.
    /// </summary>
    [MenuForm("lblS010_1DSNhanVien", "S00F_BK_KhachHang_NV")]
    public class BkNhanVienLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.
            WithStore("S00S_GetList_NhanVien")
            .WithSystemParam(false, false, true, false)
            .ComboMaKH("MaNV", "Mã nhan viên", "", true)
            .ComboNhomKH("NhomNV", "Nhóm nhân viên", "", true)
            .ComboBoPhan("BoPhan", "Bộ phận", "")
            .AddComboInt("SuDung", "Xem nhân viên", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"), System.Data.SqlDbType.Int)
            .AddHidden("@Type", System.Data.SqlDbType.Int, 0)
            .WithGrid("S00F_BK_KhachHang_NV.g");
        }
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return new S00F_NhanVien("");
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S00F_NhanVien(ctx.ID1);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S00F_NhanVien("");
        }

        public override void OnGridOptions(AdaGrid g)
        {
            // Both key columns point at the employee code, so the edit and delete actions get the
            // code of the selected row.
            g.Options.ColID = "MaNV";
            g.Options.ColID2 = "MaNV";
            // Rows are grouped by department and shown as a tree under the employee code, and the
            // group row shows the name columns given to WithShowOnGroup.
            g.GroupBy("MaBoPhan")
                .TreeOn("MaNV");
            g.WithShowOnGroup("TenNV_V", "TenBoPhan", 1);
        }
        public override void OnDelete(ActionArgs ctx)
        {
            actionDelete(ctx);
        }

        public override void WithEvents()
        {
            // Each caption becomes a list action bound to the handler next to it.
            Event("Import từ excel", ctx => ctx.ShowDialog(new S02F_ImportExcelStepper(ImportType.KhachHang)));
            Event("Kiểm tra khoảng trắng Mã NV", actionCheckSpaceMaKH);
            Event("Đổi mã nhân viên", actionDoiMaKH);
        }

        /// <summary>
        /// Turns null into an empty string and doubles every apostrophe, so A'B becomes A''B and
        /// stays inside the single-quoted SQL literal it is spliced into.
        /// </summary>
        internal static string SqlText(object value)
        {
            return (value?.ToString() ?? "").Replace("'", "''");
        }

        internal static void actionDoiMaKH(ActionArgs ctx)
        {
            // Selects the current code twice under two aliases, so the dialog opens with the old
            // and new fields both filled with the same code and the user edits only the new one.
            var query = "select MaKH as strMaCu,MaKH as strMaMoi from S00T_KhachHang where MaKH = '" + SqlText(ctx.g.ID) + "'";
            var model = DynamicViewDefinition.New("DoiMaKH", "Đổi mã nhân viên")
                .WithSqlSelect(query)
                .AddTextbox("strMaCu", "Mã củ", System.Data.SqlDbType.NVarChar, "")
                .AddTextbox("strMaMoi", "Mã mới", System.Data.SqlDbType.NVarChar, "")
                .WithOnSave((parameters, dt) =>
                {
                    // On save, row 0 of the dialog table supplies both codes to the rename
                    // procedure. Unlike the customer version, this call passes no user id.
                    Db.ProcNonQuery("sys_DoiMaDMKhachHang",
                           "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(),
                              "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString());
                })
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, model);
        }
        internal static void actionCheckSpaceMaKH(ActionArgs ctx)
        {
            // ExecTran takes the work, an error callback that shows a warning, and a success
            // callback that shows a notice.
            Db.ExecTran(db =>
            {
                // Trims leading and trailing spaces only from codes that no row in S10T_SoTongHop
                // or S10T_SoHangHoa uses. The ISNULL filters keep NULL out of the NOT IN list; a
                // single NULL there would make NOT IN match no rows. For example, an unused ' X1 '
                // becomes 'X1', while a code already posted in either ledger stays as it is.
                var sql = "UPDATE a SET a.MaKH = LTRIM(RTRIM(a.MaKH)) FROM dbo.S00T_KhachHang a\r\n" +
                          "WHERE MaKH NOT  IN  (\r\n" +
                          "SELECT MaKH FROM dbo.S10T_SoTongHop WHERE ISNULL(MaKH,'') <> ''\r\n" +
                          "UNION ALL\r\n" +
                          "SELECT MaKH FROM dbo.S10T_SoHangHoa WITH (NOLOCK) WHERE ISNULL(MaKH,'') <> '')";
                db.ExecNonQuery(sql);
            }, ex => Msg.Warning("Kiểm tra mã không thành công", ex), () =>
            {
                Msg.Info("Đã kiểm tra xong mã khách hàng", "");
            });
        }
        internal static void actionDelete(ActionArgs ctx)
        {
            var msg = Msg.ConfirmDelete(ctx.g.ID2List);
            // Only a No answer stops here; any other dialog result goes on to delete.
            if (msg == DialogResult.No)
                return;
            // ID2List holds the selected codes joined by ';'. Each code is deleted in its own try,
            // so one failure shows an error and the remaining codes are still processed.
            var cur_end = ctx.g.ID2List.Split(';').ToList();
            foreach (var doc in cur_end)
            {
                try
                {
                    DanhMucs.KhachHangDelete(doc);
                    Msg.DeleteOk(doc);
                }
                catch (System.Exception ex)
                {
                    Msg.DeleteError(ex);
                }
            }
        }
    }

    [MenuForm("lblS010_DSDoiTac", "S00F_BK_KhachHang_KH")]
    public class BkKhachHangLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            GetReportKH(report)
             .AddHidden("@LoaiKH", SqlDbType.Int, 4)
            .WithGrid("S00F_BK_KhachHang_KH.g");
        }
        public static ReportDef GetReportKH(ReportDef report)
        {
            return report
             .WithSyncAdapter(EntityTableType.S00T_KhachHang)
            .WithoutCacheFilter("LoaiKH")
            .WithStore("S00S_GetList_KhachHang")
            .WithSystemParam(true, true, true, false)
            .AddTextbox("MaKH", "Mã khách hàng", SqlDbType.NVarChar, "")
             .ComboNhomKH("NhomKH", "Nhóm khách hàng", "", true)
             .WithGroupBy("NhomKH")
             .WithShowOnGroup("TenKH_V", "TenNhomKH", 1)
              .AddComboInt("SuDung", "Xem khách hàng", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"), System.Data.SqlDbType.Int)
               .WithVisibleToDate(false)
                .WithVisibleFromDate(false)
             ;
        }

       
        protected override Form OnCopyForm(ActionArgs ctx)
        {
           return null;
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S00F_KhachHang(DoiTuong.KhachHang, ctx.ID1);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S00F_KhachHang(DoiTuong.KhachHang, "");
        }
        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "MaKH";
            g.Options.ColID2 = "MaKH";
            g.GroupBy("NhomKH")
                .TreeOn("MaKH");
            // NhomKH is hidden because it is the grouping column, and the group rows show
            // TenNhomKH through WithShowOnGroup.
            g.Options.HideColumns("NhomKH");
            g.WithShowOnGroup("TenKH_V", "TenNhomKH", 1);
        }
        public override void OnExport(ActionArgs ctx)
        {
            // The workbook gets the company block first and then the rows of the current grid. It
            // is saved as A4.
            var export = new XlsxExporter("DanhMucBanHang.xlsx", 2);
            export.ExportCompany();
            export.ExportItems(ctx.g);
            export.Save(ValvaTix.XlsxPageSize.A4, true);
        }

        public override void OnDelete(ActionArgs ctx)
        {
            BkNhanVienLoader.actionDelete(ctx);
        }

        public override void WithEvents()
        {
            Event("Cập nhật địa chỉ giao hàng", actionDiaChi);
            Event("Đổi mã khách hàng", actionDoiMaKH);
            Event("Cập nhật người liên hệ", actionNLH);
            Event("Import từ excel", ctx => ctx.ShowDialog(new S02F_ImportExcelStepper(ImportType.KhachHang)));
            Event("Truy vấn chứng từ", actionTruyVan);
            Event("Kiểm tra khoảng trắng MaKH", actionCheckSpaceMaKH);
            Event("Top mặt hàng mua nhiều", actionTopSPKhachHang);
            Event("DS hóa đơn còn nợ", actionDSHoaDonConNo);
            Event("Phân tích doanh số", actionPTDoanhSo);
            Event("Kiểm tra hạn bảo hành sản phẩm", actionChecKHanBH);
        }

        
        internal static void actionDiaChi(ActionArgs ctx)
        {
            // The address form gets the MaKH of the current row and is owned by the list form.
            var sMaCN = ctx.g.GetValueString("MaKH", "");
            var frm = new S00F_KhachHangDiaChi(sMaCN);    
            frm.Owner = (Form)ctx.FormBKe;
            ctx.ShowForm(frm);
        }

        internal static void actionChecKHanBH(ActionArgs ctx)
        {
            // Lists the customer's sale lines (LoaiCT HDBH or HDBLe) with expiry date = NgayLap +
            // SoNgayBH days. SoNgayBH counts as 0 when the product has no match in the LEFT JOIN.
            // ConBH is 1 until GETDATE passes that date, so an item with SoNgayBH 30 shows 0 from
            // the 31st day after NgayLap on, and an item with no warranty days shows 0 from the
            // day after its sale.
            var report = DmSingleLoader.SingleItem("S00S_CheckHanBH", "S10T_SoHangHoa", "Kiểm tra bảo hành")
                .WithGrid("S00S_CheckHanBH.g")
                .WithSQL($@"
        SELECT ID2,NgayLap,a.MaHang,a.SoLuong AS SoLuong,a.DonGia,a.TienHang,ISNULL(b.SoNgayBH,0) AS SoNgayBH ,DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) AS NgayHetHanBH,c.makh,c.TenKH
,'ConBH' = CAST( (CASE WHEN DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) < GETDATE() THEN 0 ELSE 1 END) AS BIT)
FROM dbo.S10T_SoHangHoa a  WITH (NOLOCK) LEFT JOIN dbo.S00T_HangHoa b WITH (NOLOCK)  ON a.MaHang = b.MaHang
LEFT JOIN dbo.S00F_DoiTuong_Nhom('v') c ON a.MaKH = c.MaKH

WHERE LoaiCT IN ('HDBH','HDBLe')
	AND a.MaKH = '{BkNhanVienLoader.SqlText(ctx.g.ID1)}'
");
            ctx.ShowDMSingle(report);
        }

        /// <summary>
        /// Same trim rule as the employee list's version. The supplier list also uses this copy.
        /// </summary>
        internal static void actionCheckSpaceMaKH(ActionArgs ctx)
        {
            Db.ExecTran(db =>
            {
                var sql = "UPDATE a SET a.MaKH = LTRIM(RTRIM(a.MaKH)) FROM dbo.S00T_KhachHang a\r\n" + 
                          "WHERE MaKH NOT  IN  (\r\n" + 
                          "SELECT MaKH FROM dbo.S10T_SoTongHop WHERE ISNULL(MaKH,'') <> ''\r\n" + 
                          "UNION ALL\r\n" + 
                          "SELECT MaKH FROM dbo.S10T_SoHangHoa WITH (NOLOCK) WHERE ISNULL(MaKH,'') <> '')";
                db.ExecNonQuery(sql);
            }, ex => Msg.Warning("Kiểm tra mã không thành công", ex), () =>
            {
                Msg.Info("Đã kiểm tra xong mã khách hàng", "");
            });
        }
             

        internal static void actionTruyVan(ActionArgs ctx)
        {
            // Opens the document lookup form for the MaKH of the current row.
            var sMaCT = ctx.g.GetValueString("MaKH", "");
            var frm = new TruyVanChungTu(sMaCT);
            frm.Owner = (Form)ctx.FormBKe;
            ctx.ShowForm(frm);
        }
        internal static void actionDSHoaDonConNo(ActionArgs ctx)
        {
            // Builds a call to the receivables-by-document procedure that runs from a fixed start
            // date to now for the selected code, in the current user's language, and passes the
            // text to the loader that shows the list.
            var query = "S10S_BC_CongNoPhaiThu_TheoChungTu '01/01/2001','" + TalriRo.DateUtils.SqlValue(System.DateTime.Now) + "','','','" + BkNhanVienLoader.SqlText(ctx.g.ID) + "',0," + CurrentUser.Language + ",0";
            ctx.ShowForm(new DmDsHoaDonConNoLoader(query).CreateForm());
        }

        internal static void actionPTDoanhSo(ActionArgs ctx)
        {
            // Runs S10S_PhanTichDS_KH for the quoted ID1 and shows the result keyed by DienGiai.
            var report = DmSingleLoader.SingleItem("S00S_PTDSNamNay", "S00S_PTDSNamNay", "Phân tích doanh số KH")
                .WithColID("DienGiai")
                .HideControl(false)
                .WithSQL($"S10S_PhanTichDS_KH '{BkNhanVienLoader.SqlText(ctx.ID1)}'");
            ctx.ShowDMSingle(report);
        }
        internal static void actionNLH(ActionArgs ctx)
        {
            var sMaCN = ctx.g.GetValueString("MaKH", "");
            var frm = new S00F_NguoiLienHe(sMaCN);
            frm.Owner = (Form)ctx.FormBKe;
            ctx.ShowForm(frm);
        }
        internal static void actionTopSPKhachHang(ActionArgs ctx)
        {
            // Sums SLXuat per product over the customer's sale documents and orders the totals
            // from largest to smallest.
            var report = DmSingleLoader.SingleItem("S00S_TopSPKhachHang", "S00S_TopSPKhachHang", "Top mặt hàng mua nhiều")
                .WithColID("MaHang")
                .HideControl(false)
                .WithSQL($@"SELECT * FROM
(
SELECT MaHang, SUM(SLXuat) AS SoLuong  FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
WHERE MaKH = '{BkNhanVienLoader.SqlText(ctx.g.ID)}' AND LoaiCT IN ('HDBH','HDBLe')
GROUP BY MaHang) a
ORDER BY a.SoLuong DESC");
            ctx.ShowDMSingle(report);
        }
        internal static void actionDoiMaKH(ActionArgs ctx)
        {
            // Same dialog as the employee rename. The save here also passes CurrentUser.User as
            // @userid.
            var query = "select MaKH as strMaCu,MaKH as strMaMoi from S00T_KhachHang where MaKH = '" + BkNhanVienLoader.SqlText(ctx.g.ID) + "'";
            var model = DynamicViewDefinition.New("DoiMaKH", "Đổi mã khách hàng")
                .WithSqlSelect(query)
                .AddTextbox("strMaCu", "Mã củ", System.Data.SqlDbType.NVarChar, "")
                .AddTextbox("strMaMoi", "Mã mới", System.Data.SqlDbType.NVarChar, "")
                .WithOnSave((parameters, dt) =>
                {
                    Db.ProcNonQuery("sys_DoiMaDMKhachHang",
                           "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(),
                              "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString(),
                              "@userid", SqlDbType.NVarChar, CurrentUser.User);
                })
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, model);
        }
    }

    [MenuForm("lblS010_2DSNhaCungCap", "S00F_BK_KhachHang_NCC")]
    public class BkNccLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            BkKhachHangLoader.GetReportKH(report)
             .AddHidden("@LoaiKH", SqlDbType.Int, 2)
            .WithGrid("S00F_BK_KhachHang_NCC.g");
        }

        protected override Form OnCopyForm(ActionArgs ctx)
        {
           return null;
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S00F_KhachHang(DoiTuong.NhaCungCap, ctx.ID1);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S00F_KhachHang(DoiTuong.NhaCungCap, "");
        }
        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "MaKH";
            g.Options.ColID2 = "MaKH";
            g.GroupBy("NhomKH")
                .TreeOn("MaKH");
            g.Options.HideColumns("NhomKH");
            g.WithShowOnGroup("TenKH_V", "TenNhomKH", 1);
        }
        public override void OnDelete(ActionArgs ctx)
        {
            BkNhanVienLoader.actionDelete(ctx);
        }

        public override void WithEvents()
        {
            Event("Cập nhật địa chỉ giao hàng", BkKhachHangLoader.actionDiaChi);
            Event("Cập nhật người liên hệ", BkKhachHangLoader.actionNLH);
            // Unlike the other two lists, import here opens S02F_ImportData as a form rather than
            // the Excel import stepper dialog.
            Event("Import từ excel", ctx => ctx.ShowForm(new S02F_ImportData(true)));
            Event("Truy vấn chứng từ", BkKhachHangLoader.actionTruyVan);
            Event("Kiểm tra khoảng trắng Mã NCC", BkKhachHangLoader.actionCheckSpaceMaKH);
            Event("Đổi mã nhà cung cấp", BkKhachHangLoader.actionDoiMaKH);
        }
    }
}
