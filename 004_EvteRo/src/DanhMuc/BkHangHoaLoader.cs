/*
 * Sets up the paged, grouped product list report and the grid, export, delete and extra actions
 * around it. ReportDef names the paged stored procedure, its hidden and visible filter parameters,
 * quick-edit columns and an Overview button. After each search it queues the distinct MaHang codes
 * found in HangHoaImageSyncQueue. OnFlatGridOptions makes MaHang both grid ID columns, which the
 * other members rely on. WithEvents registers the extra menu actions, two groups of them only when
 * PosThietLap flags are set. Most actions open either a DmSingleLoader list filtered by the
 * selected code(s) or a DynamicView dialog that runs a procedure on save and then reloads via
 * ctx.btnF6_Click.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_DanhMuc;
using FontAwesome.Sharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace EvteRo.DanhMuc
{
    [MenuForm("lblS009_DSHangHoa", "S00F_BK_HangHoa")]
    public class BkHangHoaLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Paging is done on the server side, and MaHang is given as the sort column for it.
            report.RemotePaging = true;
            report.RemoteSortColumn = "MaHang";
            // MaHang, MaHang2, TenHang and Type go to the procedure as hidden parameters with
            // empty or zero defaults. NhomHang (lookup) and SuDung (combo with codes "1" and "0")
            // are the visible filters, and the from/to date pickers are hidden. WithQuickEdit
            // names table S00T_HangHoa and the columns offered for quick editing.
            report
                .WithStore("S00S_GetList_HangHoa_Paged")
                .WithSystemParam(true, true, true, false)
                .WithGroupBy("NhomHang")
                .WithShowOnGroup("TenHang_V", "TenNhomHang", 1)

                .AddHidden("MaHang", SqlDbType.NVarChar, "")
                .AddHidden("MaHang2", SqlDbType.NVarChar, "")
                .AddLookupKey("NhomHang", "Nhóm hàng", typeof(LookupNhomHang))
                .AddHidden("TenHang", SqlDbType.NVarChar, "")
                .AddHidden("Type", SqlDbType.Int, 0)
                .AddComboInt("SuDung", "Xem mặt hàng", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"), SqlDbType.Int)
                .WithVisibleToDate(false).WithVisibleFromDate(false)
                .WithButton("HangHoaOverview", "Tổng quan", actionOverview, IconChar.ChartPie)
                .WithQuickEdit("S00T_HangHoa", "DVT", "LoaiHH", "MoHinhGia", "GiaBanSi", "GiaBanLe", "GiaMua")
                .WithOnDtFind(new Action<System.Windows.Forms.Form, DataTable>((form, dt) =>
                {
                    // A null table, or one without a MaHang column, queues nothing.
                    if (dt != null && dt.Columns.Contains("MaHang"))
                    {
                        // Example: MaHang values "A", null, "", "A", "B" become the sequence "A",
                        // "B". The LINQ query is deferred, so dt is only read when Enqueue
                        // enumerates it.
                        IEnumerable<string> maHangs = dt.AsEnumerable()
                                                        .Select(r => r["MaHang"]?.ToString())
                                                        .Where(x => !string.IsNullOrEmpty(x))
                                                        .Distinct();
                        HangHoaImageSyncQueue.Enqueue(maHangs);
                    }
                }));

        }

        protected override System.Windows.Forms.Form OnCopyForm(ActionArgs ctx)
        {
            return null;
        }

        /// <summary>
        /// Edit passes the selected row's ID1. New (next line) passes an empty code instead.
        /// </summary>
        protected override Form OnEditForm(ActionArgs ctx) => new S00F_HangHoa(ctx.ID1);

        protected override Form OnNewForm(ActionArgs ctx) => new S00F_HangHoa("");

        public override void OnFlatGridOptions(FlatGrid g)
        {
            // Both ID columns point at MaHang. OnDelete splits ID2List, and the query actions
            // filter MaHang by ID1 or ID1List, so these settings and those queries must stay in
            // step.
            g.ColID = "MaHang";
            g.ColID2 = "MaHang";
            g.GroupBy("NhomHang")
             .TreeOn("MaHang");
            // NhomHang is hidden as a column while rows stay grouped by it. The group row shows
            // TenNhomHang instead, matching the report's WithShowOnGroup.
            g.Options.HideColumns("NhomHang");
            g.WithShowOnGroup("TenHang_V", "TenNhomHang", 1);
            g.WithFilterColumns("MaHang", "TenHang_V");

        }

        public override void OnExport(ActionArgs ctx)
        {
            // Exports the current list grid to a workbook with this fixed file name.
            ctx.FormBangKe.DoExportExcel("DanhMucBanHang.xlsx");
        }

        public override void OnDelete(ActionArgs ctx)
        {
            // Answering No stops the action before any delete runs.
            if (ctx.ID2List.ConfirmDelete() == DialogResult.No) return;
            // ID2List is separated by ';'. For example, "H01;H02" gives two deletes. A trailing
            // ';' yields an empty entry, which is passed on as well.
            var lstId2 = ctx.ID2List.Split(';').ToList();
            foreach (var id2 in lstId2)
            {
                // Each code is deleted in its own try, so one failure shows an error and the loop
                // goes on with the remaining codes.
                try
                {
                    DanhMucs.HangHoaDelete(id2);
                    Msg.DeleteOk(id2);
                }
                catch (Exception e)
                {
                    Msg.DeleteError(e);
                }
            }
        }

        /// <summary>
        /// Only the barcode event and the two HSQDCW events depend on PosThietLap settings. All the
        /// others are registered unconditionally.
        /// </summary>
        public override void WithEvents()
        {
            Event("Nhập danh sách HH từ excel", ctx => ctx.ShowDialog(new S02F_ImportExcelStepper(ImportType.HangHoa)));
            Event("Đổi mã đvt cơ bản", actionDoiDVTCoBan);
            Event("Kiểm tra hạn bảo hành", actionChecKHanBH);
            Event("Hàng hóa đơn vị tính", actionHHDVT);
            Event("Hàng hóa mã biến thể", actionHHBienThe);
            Event("Top khách hàng mua nhiều", actionTopKHSanPham);
            Event("Truy vấn tính giá vốn", actionTruyVanTGV);
            Event("Truy vấn giá mua", actionTruyVanGiaM);
            Event("Truy vấn giá bán", actionTruyVanGiaB);
            Event("Chuyển nhóm hàng", actionChuyenNhom);
            Event("Đổi mã hàng hóa", actionDoiMaHH);
            if (PosThietLap.DMInBarCode)
            {
                Event("In barcode hàng hóa", ctx => ctx.ShowForm(new S02F_TaoBarCode()));
            }
            if (PosThietLap.UpdateHSQDCW)
            {
                Event("Cập nhật HSQD,CW đến hiện tại", actionUpdateHSQDCW);
                Event("Truy vấn lịch sử cập nhật hsqd,cw", actionTruyVanLichSuHSQD);
            }
        }
        /// <summary>
        /// Takes MaHang from the current grid row. A null Grid gives a null code, and a blank code
        /// such as "  " returns without opening S10F_Onhand.
        /// </summary>
        private static void actionOverview(ActionArgs ctx)
        {
            var maHH = ctx.Grid?.GetString("MaHang");
            if (string.IsNullOrEmpty(maHH) || string.IsNullOrWhiteSpace(maHH))
            {
                return;
            }
            var frm = new S10F_Onhand();
            frm.MaHH = maHH;
            MainUI.Show(frm);
        }
        private static void actionCheckDVT(ActionArgs ctx)
        {
            Db.ExecTran(db =>
            {
                db.ExecProc_NonQuery("sys_CheckDVTSoHangHoa", "@User", CurrentUser.User, "@type", 0);
                Msg.Info("Đã kiểm tra xong mã đơn vị tính cơ bản");
            }, ex => ex.DeleteError(), () => Msg.Info("Đã kiểm tra xong mã đơn vị tính cơ bản"));
        }
        /// <summary>
        /// Lists the S00T_HangHoa_DVT rows of the product in ctx.ID1, keyed by column ID.
        /// </summary>
        private static void actionHHDVT(ActionArgs ctx)
        {
            var item = DmSingleLoader.SingleItem("S00T_HangHoa_DVT", "S00T_HangHoa_DVT", "Hàng hóa đvt")
                .WithColID("ID")
                .WithSQL("SELECT * FROM dbo.S00T_HangHoa_DVT WHERE MaHang =@ID")
                .AddParam("@ID", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }
        /// <summary>
        /// Lists the S00T_HangHoa_Detail rows of the product in ctx.ID1, keyed by MaBienThe.
        /// </summary>
        private static void actionHHBienThe(ActionArgs ctx)
        {
            var item = DmSingleLoader.SingleItem("S00T_HangHoa_Detail", "S00T_HangHoa_Detail", "Hàng hóa, màu - size")
                 .WithColID("MaBienThe")
                 .WithSQL("SELECT * FROM dbo.S00T_HangHoa_Detail WHERE MaHang =@ID")
                 .AddParam("@ID", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }
        private static void actionTopKHSanPham(ActionArgs ctx)
        {
            var item = DmSingleLoader.SingleItem("S00S_TopKHSanPham", "S00S_TopKHSanPham", "Top khách hàng mua nhiều")
                 .WithColID("MaKH")
                 .HideControl(false)
                 .WithSQL(@"SELECT a.*,'TenKH' = CASE WHEN @lang = 'v' THEN b.TenKH_V ELSE b.TenKH_E END FROM
(
SELECT MaKH, SUM(SLXuat) AS SoLuong,sum(TienXuat) as ThanhTien  FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
WHERE MaHang = @ID AND LoaiCT IN ('HDBH','HDBLe')
GROUP BY MaKH) a LEFT JOIN dbo.S00T_KhachHang b ON a.MaKH = b.MaKH
ORDER BY a.SoLuong DESC")
                 .AddParam("@lang", SqlDbType.NVarChar, CurrentUser.Language)
                 .AddParam("@ID", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }
        /// <summary>
        /// Shows the S00T_TinhGiaVon rows for the product, latest Nam and Thang first.
        /// </summary>
        private static void actionTruyVanTGV(ActionArgs ctx)
        {
            var item = DmSingleLoader.SingleItem("S00S_TruyVanTGV", "S00S_TruyVanTGV", "Truy vấn tính giá vốn")
                 .HideControl(false)
                 .WithGrid("S00S_TruyVanTGV.g")
                 .WithSQL(@"select * from S00T_TinhGiaVon where MaHang = @ID1  order by Nam DESC, Thang DESC ")
                 .AddParam("@ID1", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }
        /// <summary>
        /// Purchase prices are price-list items whose list has LoaiBG = 2 and Huy null or 0. The
        /// sales-price query below differs only in using LoaiBG &lt; 2. Both match on
        /// MaHangPrimary.
        /// </summary>
        private static void actionTruyVanGiaM(ActionArgs ctx)
        {
            var item = DmSingleLoader.SingleItem("S00S_TruyVanGM", "S00T_DMGiaBan_Item", "Truy vấn giá mua")
                .WithColID("MaBG")
                .WithGrid("S00S_TruyVanGM.g")
                .WithSQL(@"SELECT a.* FROM dbo.S00T_DMGiaBan_Item a INNER JOIN dbo.S00T_DMGiaBan_Info b ON b.MaBG = a.MaBG
WHERE b.LoaiBG = 2 AND ISNULL(b.Huy,0) = 0 AND a.MaHangPrimary = @ID")
                .AddParam("@ID", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }
        private static void actionTruyVanGiaB(ActionArgs ctx)
        {
            var item = DmSingleLoader.SingleItem("S04S_TruyVanGB", "S00T_DMGiaBan_Item", "Truy vấn giá bán")
                .WithColID("MaBG")
                .WithGrid("S00S_TruyVanGB.g")
                .WithSQL(@"SELECT a.* FROM dbo.S00T_DMGiaBan_Item a INNER JOIN dbo.S00T_DMGiaBan_Info b ON b.MaBG = a.MaBG
WHERE b.LoaiBG < 2 AND ISNULL(b.Huy,0) = 0 AND a.MaHangPrimary = @ID")
                .AddParam("@ID", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }
        /// <summary>
        /// Works on every selected code: ID1List is split on ';' by S00F_XuLyCatChuoi. NgayHetHanBH
        /// is NgayLap plus SoNgayBH days; for example, 30 gives NgayLap + 30 days. A product
        /// missing from S00T_HangHoa counts as 0 days. ConBH becomes 0 once that moment is before
        /// GETDATE(). LoaiDTBH is BHKH for the sales types and BHNCC for HDMH and PNK.
        /// </summary>
        private static void actionChecKHanBH(ActionArgs ctx)
        {
            var item = DmSingleLoader.SingleItem("S00S_CheckHanBH", "S10T_SoHangHoa", "Kiểm tra bảo hành")
               .WithSQL(@"
    SELECT ID2,NgayLap,a.MaHang,a.SoLuong AS SoLuong,a.DonGia,a.TienHang,ISNULL(b.SoNgayBH,0) AS SoNgayBH ,DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) AS NgayHetHanBH,c.makh,c.TenKH
,'ConBH' = CAST( (CASE WHEN DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) < GETDATE() THEN 0 ELSE 1 END) AS BIT)
,'LoaiDTBH' = CASE WHEN a.LoaiCT IN ('HDBLe','HDBH') THEN 'BHKH' ELSE 'BHNCC' END
FROM dbo.S10T_SoHangHoa a  WITH (NOLOCK) LEFT JOIN dbo.S00T_HangHoa b WITH (NOLOCK)  ON a.MaHang = b.MaHang
LEFT JOIN dbo.S00F_DoiTuong_Nhom('v') c ON a.MaKH = c.MaKH

WHERE LoaiCT IN ('HDMH','PNK','HDBLe','HDBH')
	AND a.MaHang IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1List,';'))

")
            .AddParam("@ID1List", SqlDbType.NVarChar, ctx.ID1List);
            ctx.ShowDMSingle(item);
        }
        private static void actionDoiMaHH(ActionArgs ctx)
        {
            // The current MaHang is loaded as both strMaCu and strMaMoi, so the dialog opens with
            // the new code equal to the old one.
            var sql = "select MaHang as strMaCu,MaHang as strMaMoi from S00T_HangHoa where MaHang = @ID";

            var parameters = DynamicViewDefinition.New("DoiMaHH", "Đổi mã hàng hóa")
                .WithSqlSelect(sql, "@ID", SqlDbType.NVarChar, ctx.ID)
                .AddTextbox("strMaCu", "Mã cũ", SqlDbType.NVarChar, "")
                .AddTextbox("strMaMoi", "Mã mới", SqlDbType.NVarChar, "")
                .WithOnSave((view, dt) =>
                    Db.ProcNonQuery("sys_DoiMaDanhMuc",
                    "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(),
                    "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString(),
                    "@userid", SqlDbType.NVarChar, CurrentUser.User))
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, parameters);
        }
        private static void actionUpdateHSQDCW(ActionArgs ctx)
        {
            // Runs with fixed arguments and the current time. If the call throws, the success
            // message is not shown.
            DanhMucs.UpdateHSQDCW("", DateTime.Now, "HangHoa", 0, "");
            Msg.Success("Cập nhật thành công");
        }
        private static void actionTruyVanLichSuHSQD(ActionArgs ctx)
        {
            // History rows for the product, highest ID first.
            var item = DmSingleLoader.SingleItem("S00T_HangHoa_HSQDCW", "S00T_HangHoa_HSQDCW", "Truy vấn lịch sử cập nhật hsqd,cw")
                 .WithColID("ID")
                 .WithGrid("S00T_HangHoa_HSQDCW.g")
                 .HideControl(false)
                 .WithSQL(@"select * from S00T_HangHoa_HSQDCW where MaHang = @ID1  order by ID desc ")
                 .AddParam("@ID1", SqlDbType.NVarChar, ctx.ID1);
            ctx.ShowDMSingle(item);
        }
        private static void actionDoiDVTCoBan(ActionArgs ctx)
        {
            // Both strMaHang and mahang hold the product code. The textbox shows mahang, while the
            // procedure receives strMaHang.
            var sql = "select dvt as strMaCu,dvt as strMaMoi, mahang as strMaHang, mahang from S00T_HangHoa where MaHang = @ID";

            var parameters = DynamicViewDefinition.New("DoiMaHHDVTCBan", "Đổi mã đơn vị tính cơ bản")
                .WithSqlSelect(sql, "@ID", SqlDbType.NVarChar, ctx.ID)
                .AddTextbox("mahang", "Mã hàng", SqlDbType.NVarChar, "")
                .AddLookupKey("strMaCu", "Mã củ", typeof(LookupDVT))
                .AddLookupKey("strMaMoi", "Mã mới", typeof(LookupDVT))
                .WithOnSave((view, dt) =>
                    Db.ProcNonQuery("sys_DoiMaDVT",
                    "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(),
                    "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString(),
                    "@strMaHang", SqlDbType.NVarChar, dt.Rows[0]["strMaHang"].ToString()))
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, parameters);
        }
        private static void actionChuyenNhom(ActionArgs ctx)
        {
            // strMaCu and strMaMoi come from one row of ctx.ID. strMaHang carries the whole
            // ID1List through the select, for example "H01;H02".
            var sql = "select top(1) NhomHang as strMaCu,NhomHang as strMaMoi, @ID1List as strMaHang from S00T_HangHoa where MaHang = @ID";

            var parameters = DynamicViewDefinition.New("actionChuyenNhom", "Chuyển nhóm hàng")
                .WithSqlSelect(sql, "@ID1List", SqlDbType.NVarChar, ctx.ID1List, "@ID", SqlDbType.NVarChar, ctx.ID)
                .AddTextbox("strMaHang", "Mã hàng", SqlDbType.NVarChar, "")
                .AddLookupKey("strMaCu", "Nhóm củ", typeof(LookupNhomHang))
                .AddLookupKey("strMaMoi", "Nhóm mới", typeof(LookupNhomHang))
                .WithOnSave((view, dt) =>
                    Db.ExecNonQuery("UPDATE  dbo.S00T_HangHoa SET NhomHang = @strMaMoi WHERE MaHang IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@strMaHang,';'))",
                    "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(),
                    "@strMaHang", SqlDbType.NVarChar, dt.Rows[0]["strMaHang"].ToString()))
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, parameters);
        }

    }
}
