/*
 * Drives the goods list screen. ReportDef loads rows through S00S_GetList_HangHoa grouped by
 * NhomHang, OnGridOptions keys the grid on MaHang, and the form hooks open S00F_HangHoa for edit
 * or new. WithEvents adds menu actions that read the current row (ctx.g.ID or ID1) or the selected
 * codes (ID1List), then either build SQL text for a single-table viewer or open a dynamic edit
 * view. Edit views refresh the list through ctx.btnF6_Click after saving. Every value spliced into
 * SQL text passes through SqlText first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TalriRo;
using WelteRex;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using PrineVo.Core.DataFuncs;
using ValvaTix;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_DanhMuc;
using static PrineVo.Views;
using static PrineVo.DmSingleLoader;
using System.Windows.Forms;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS009_DSHangHoa", "S00F_BK_HangHoa")]
    public class BkHangHoaLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The sync adapter targets S00T_HangHoa, and the group header shows TenNhomHang.
            // Hidden parameters MaHang, MaHang2, TenHang and Type are sent with empty or zero
            // defaults, and both date pickers are hidden.
            report.WithSyncAdapter(EntityTableType.S00T_HangHoa)
                .WithStore("S00S_GetList_HangHoa")
                .WithSystemParam(true, true, true)
                .WithGroupBy("NhomHang")
                .WithShowOnGroup("TenHang_V", "TenNhomHang", 1)
                .AddHidden("MaHang", SqlDbType.NVarChar, "")
                .AddHidden("MaHang2", SqlDbType.NVarChar, "")
                .AddLookupKey("NhomHang", "Nhóm hàng", typeof(LookupNhomHang))
                .AddHidden("TenHang", SqlDbType.NVarChar, "")
                .AddHidden("Type", SqlDbType.Int, 0)
                .AddComboInt("SuDung", "Xem mặt hàng",
                    () =>
                    DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"),
                        SqlDbType.Int)
                        .WithVisibleToDate(false)
                        .WithVisibleFromDate(false);
        }
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            // Copy returns null, so no form is built for a copy action on this list.
            return null;
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            // Editing opens the goods form on the current row's ID1 value, while a new item passes
            // an empty code.
            return new S00F_HangHoa(ctx.ID1);
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {

            return new S00F_HangHoa("");
        }
        public override void OnGridOptions(AdaGrid g)
        {
            // Both key columns point at MaHang, and the quick filter searches MaHang and
            // TenHang_V.
            g.Options.ColID = "MaHang";
            g.Options.ColID2 = "MaHang";
            g.WithFilterColumns("MaHang", "TenHang_V");
        }
        public override void OnExport(ActionArgs ctx)
        {
            // Writes the company header first, then the grid's rows, and only then calls Save to
            // produce DanhMucBanHang.xlsx.
            var builder = new XlsxExporter("DanhMucBanHang.xlsx");
            builder.ExportCompany();
            builder.ExportItems(ctx.g);
            builder.Save();
        }
        public override void OnDelete(ActionArgs ctx)
        {
            // Nothing is deleted unless the user confirms the listed codes.
            if (Msg.ConfirmDelete(ctx.g.ID2List) == DialogResult.No) return;
            // ID2List is a ';'-joined list, so "A01;A02" deletes A01 and then A02.
            var allDelete = ctx.g.ID2List.Split(';').ToList();
            foreach (var ma in allDelete)
            {
                // Each code has its own try block. A failure is reported through DeleteError and
                // the loop moves on to the next code. Codes already deleted stay deleted.
                try
                {
                    DanhMucs.HangHoaDelete(ma);
                    Msg.DeleteOk(ma);
                }
                catch (Exception ex)
                {
                    Msg.DeleteError(ex);
                }
            }
        }
        public override void WithEvents()
        {
            // The Excel import opens the import stepper in HangHoa mode as a dialog.
            Event("Nhập danh sách HH từ excel", ctx => ctx.ShowDialog(new S02F_ImportExcelStepper(ImportType.HangHoa)));

            Event("Đổi mã đvt cơ bản", actionDoiDVTCoBan);
            Event("Kiểm tra hạn bảo hành", actionChecKHanBH);
            Event("Kiểm tra hàng hóa ĐVT", actionCheckDVT);
            Event("Hàng hóa đơn vị tính", actionHHDVT);
            Event("Hàng hóa mã biến thể", actionHHBienThe);
            Event("Top khách hàng mua nhiều", actionTopKHSanPham);
            Event("Truy vấn tính giá vốn", actionTruyVanTGV);
            Event("Truy vấn giá mua", actionTruyVanGiaM);
            Event("Truy vấn giá bán", actionTruyVanGiaB);
            Event("Chuyển nhóm hàng", actionChuyenNhom);
            Event("Đổi mã hàng hóa", actionDoiMaHH);
            // Barcode printing is offered only when PosThietLap.DMInBarCode is set.
            if (PosThietLap.DMInBarCode)
            {
                Event("In barcode hàng hóa", ctx => ctx.ShowForm(new S02F_TaoBarCode()));
            }
            // Both HSQD,CW actions are registered together, and only when PosThietLap.UpdateHSQDCW
            // is set.
            if (PosThietLap.UpdateHSQDCW)
            {
                Event("Cập nhật HSQD,CW đến hiện tại", actionUpdateHSQDCW);
                Event("Truy vấn lịch sử cập nhật hsqd,cw", actionTruyVanLichSuHSQD);
            }
        }

        private static string SqlText(object value)
        {
            // Converts the value to a string and doubles each apostrophe so it stays inside a
            // quoted SQL literal: A'1 becomes A''1, and a null value yields an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        private static void actionCheckDVT(ActionArgs ctx)
        {
            // Runs the procedure inside Db.ExecTran with the current user and type 0. Exceptions
            // go to the second delegate, and the third delegate shows the completion message.
            Db.ExecTran(db =>
            {
                db.ExecProc_NonQuery("sys_CheckDVTSoHangHoa", "@User", CurrentUser.User, "@type", 0);
                Msg.Info("Đã kiểm tra xong mã đơn vị tính cơ bản");
            },
            ex=>Msg.DeleteError(ex),
            () => Msg.Info("Đã kiểm tra xong mã đơn vị tính cơ bản"));
        }

        private static void actionHHDVT(ActionArgs ctx)
        {
            // Shows the unit-of-measure rows for the current item, keyed by ID.
            var item = SingleItem("S00T_HangHoa_DVT", "S00T_HangHoa_DVT", "Hàng hóa đvt")
               .WithColID("ID")
               .WithSQL("SELECT * FROM dbo.S00T_HangHoa_DVT WHERE MaHang ='" + SqlText(ctx.g.ID) + "'");
            ctx.ShowDMSingle(item);
        }
        private static void actionHHBienThe(ActionArgs ctx)
        {
            // Shows the variant rows of the current item, keyed by MaBienThe.
            var item = SingleItem("S00T_HangHoa_Detail", "S00T_HangHoa_Detail", "Hàng hóa, màu - size")
                .WithColID("MaBienThe")
                .WithSQL("SELECT * FROM dbo.S00T_HangHoa_Detail WHERE MaHang ='" + SqlText(ctx.g.ID) + "'");
            ctx.ShowDMSingle(item);
        }
        private static void actionTopKHSanPham(ActionArgs ctx)
        {
            // A language of 'v' picks TenKH_V, and any other value picks TenKH_E. Ledger rows of
            // types HDBH and HDBLe are summed per customer (SLXuat as quantity, TienXuat as
            // amount) and sorted by quantity, so the largest buyer comes first.
            var item = SingleItem("S00S_TopKHSanPham", "S00S_TopKHSanPham", "Top khách hàng mua nhiều")
                 .WithColID("MaKH")
                 .HideControl()
                 .WithSQL(@"SELECT a.*,'TenKH' = CASE WHEN '" + SqlText(CurrentUser.Language) + @"' = 'v' THEN b.TenKH_V ELSE b.TenKH_E END FROM
(
SELECT MaKH, SUM(SLXuat) AS SoLuong,sum(TienXuat) as ThanhTien  FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
WHERE MaHang = '" + SqlText(ctx.g.ID) + @"' AND LoaiCT IN ('HDBH','HDBLe')
GROUP BY MaKH) a LEFT JOIN dbo.S00T_KhachHang b ON a.MaKH = b.MaKH
ORDER BY a.SoLuong DESC");
            ctx.ShowDMSingle(item);
        }
        private static void actionTruyVanTGV(ActionArgs ctx)
        {
            // Shows the cost-price history for ID1, with the newest year and month first.
            var item = SingleItem("S00S_TruyVanTGV", "S00S_TruyVanTGV", "Truy vấn tính giá vốn")
             .HideControl()
            .WithGrid("S00S_TruyVanTGV.g")
             .WithSQL("select * from S00T_TinhGiaVon where MaHang = '" + SqlText(ctx.g.ID1) + "'  order by Nam DESC, Thang DESC ");
            ctx.ShowDMSingle(item);
        }
        private static void actionTruyVanGiaM(ActionArgs ctx)
        {
            // The purchase and sale queries differ only in LoaiBG: it is = 2 here and < 2 for
            // sale. A price list whose Huy is null counts as not cancelled.
            var item = SingleItem("S00S_TruyVanGM", "S00T_DMGiaBan_Item", "Truy vấn giá mua")
                   .WithColID("MaBG").WithGrid("S00S_TruyVanGM.g")
                   .WithSQL(@"SELECT a.* FROM dbo.S00T_DMGiaBan_Item a INNER JOIN dbo.S00T_DMGiaBan_Info b ON b.MaBG = a.MaBG
WHERE b.LoaiBG = 2 AND ISNULL(b.Huy,0) = 0 AND a.MaHangPrimary = '" + SqlText(ctx.g.ID) + @"'");
            ctx.ShowDMSingle(item);
        }
        private static void actionTruyVanGiaB(ActionArgs ctx)
        {
            // Uses the same join as the purchase query, keeping the price lists whose LoaiBG is
            // below 2.
            var item = SingleItem("S04S_TruyVanGB", "S00T_DMGiaBan_Item", "Truy vấn giá bán")
                 .WithColID("MaBG").WithGrid("S00S_TruyVanGB.g")
                 .WithSQL(@"SELECT a.* FROM dbo.S00T_DMGiaBan_Item a INNER JOIN dbo.S00T_DMGiaBan_Info b ON b.MaBG = a.MaBG
WHERE b.LoaiBG < 2 AND ISNULL(b.Huy,0) = 0 AND a.MaHangPrimary = '" + SqlText(ctx.g.ID) + @"'");
            ctx.ShowDMSingle(item);
        }
        private static void actionChecKHanBH(ActionArgs ctx)
        {
            // For every code in ID1List (split on ';' by S00F_XuLyCatChuoi), each HDMH, PNK, HDBLe
            // or HDBH line gets an expiry of NgayLap plus SoNgayBH days, with a missing SoNgayBH
            // counted as 0. For example, a line dated 10 days ago with 30 warranty days expires in
            // 20 days, so ConBH is 1. Sale types map to BHKH and the other types to BHNCC.
            var item = SingleItem("S00S_CheckHanBH", "S10T_SoHangHoa", "Kiểm tra bảo hành")
                  .WithSQL(@"
    SELECT ID2,NgayLap,a.MaHang,a.SoLuong AS SoLuong,a.DonGia,a.TienHang,ISNULL(b.SoNgayBH,0) AS SoNgayBH ,DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) AS NgayHetHanBH,c.makh,c.TenKH
,'ConBH' = CAST( (CASE WHEN DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) < GETDATE() THEN 0 ELSE 1 END) AS BIT)
,'LoaiDTBH' = CASE WHEN a.LoaiCT IN ('HDBLe','HDBH') THEN 'BHKH' ELSE 'BHNCC' END
FROM dbo.S10T_SoHangHoa a  WITH (NOLOCK) LEFT JOIN dbo.S00T_HangHoa b WITH (NOLOCK)  ON a.MaHang = b.MaHang
LEFT JOIN dbo.S00F_DoiTuong_Nhom('v') c ON a.MaKH = c.MaKH

WHERE LoaiCT IN ('HDMH','PNK','HDBLe','HDBH')
	AND a.MaHang IN (SELECT * FROM dbo.S00F_XuLyCatChuoi('" + SqlText(ctx.g.ID1List) + @"',';'))

");
            ctx.ShowDMSingle(item);
        }

        private static void actionDoiMaHH(ActionArgs ctx)
        {
            // Both columns start as the current code, and the user edits strMaMoi.
            var sqlData = "select MaHang as strMaCu,MaHang as strMaMoi from S00T_HangHoa where MaHang = '" + SqlText(ctx.g.ID) + "'";
            var def = DynamicViewDefinition.New("DoiMaHH", "Đổi mã hàng hóa")
                .WithSqlSelect(sqlData)
                .AddTextbox("strMaCu", "Mã cũ", SqlDbType.NVarChar, "")
                .AddTextbox("strMaMoi", "Mã mới", SqlDbType.NVarChar, "")
                .WithOnSave((parameters, dt) =>
                {
                    // dt.Rows[0] depends on the select having returned the current item. The
                    // procedure receives the new code, the old code and the user ID, and the list
                    // is then reloaded through btnF6_Click.
                    Db.ProcNonQuery("sys_DoiMaDanhMuc", "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(), "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString(), "@userid", SqlDbType.NVarChar, CurrentUser.User);

                })
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, def);
        }
        private static void actionUpdateHSQDCW(ActionArgs ctx)
        {
            // Calls the update with empty codes, the current time, "HangHoa" and 0. The success
            // message appears only if the call returns without throwing.
            DanhMucs.UpdateHSQDCW("",DateTime.Now,"HangHoa",0,"");
            Msg.Success("Cập nhật thành công");
        }
        private static void actionTruyVanLichSuHSQD(ActionArgs ctx)
        {
            // Shows the update history for ID1, newest ID first.
            var item = SingleItem("S00T_HangHoa_HSQDCW", "S00T_HangHoa_HSQDCW", "Truy vấn lịch sử cập nhật hsqd,cw")
            .WithColID("ID").WithGrid("S00T_HangHoa_HSQDCW.g").HideControl()
            .WithSQL("select * from S00T_HangHoa_HSQDCW where MaHang = '" + SqlText(ctx.g.ID1) + "'  order by ID desc ");
            ctx.ShowDMSingle(item);
        }
        private static void actionDoiDVTCoBan(ActionArgs ctx)
        {
            // Loads the current dvt into both the old and new fields, and the item code twice:
            // strMaHang feeds the procedure, while mahang is the visible textbox.
            var sqlData = "select dvt as strMaCu,dvt as strMaMoi, mahang as strMaHang, mahang from S00T_HangHoa where MaHang = '" + SqlText(ctx.g.ID) + "'";
            var def = DynamicViewDefinition.New("DoiMaHHDVTCBan", "Đổi mã đơn vị tính cơ bản")
                .WithSqlSelect(sqlData)
                .AddTextbox("mahang", "Mã hàng", SqlDbType.NVarChar, "")
                .AddLookupKey("strMaCu", "Mã củ", typeof(LookupDVT))
                .AddLookupKey("strMaMoi", "Mã mới", typeof(LookupDVT))
                .WithOnSave((parameters, dt) =>
                {
                    // sys_DoiMaDVT receives the new unit, the old unit and the item code from the
                    // single edited row.
                    Db.ProcNonQuery("sys_DoiMaDVT", "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(), "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString(), "@strMaHang", SqlDbType.NVarChar, dt.Rows[0]["strMaHang"].ToString());

                })
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, def);
        }
        private static void actionChuyenNhom(ActionArgs ctx)
        {
            // top(1) seeds the old and new group from the current row, while strMaHang carries the
            // whole selection (for example "A01;A02"), so one save moves every selected item.
            var sqlData = "select top(1) NhomHang as strMaCu,NhomHang as strMaMoi, '" + SqlText(ctx.g.ID1List) + "' as strMaHang from S00T_HangHoa where MaHang = '" + SqlText(ctx.g.ID) + "'";
            var def = DynamicViewDefinition.New("actionChuyenNhom", "Chuyển nhóm hàng")
                .WithSqlSelect(sqlData)
                .AddTextbox("strMaHang", "Mã hàng", SqlDbType.NVarChar, "")
                .AddLookupKey("strMaCu", "Nhóm củ", typeof(LookupNhomHang))
                .AddLookupKey("strMaMoi", "Nhóm mới", typeof(LookupNhomHang))
                .WithOnSave((parameters, dt) =>
                {                  
                    // Only strMaMoi and strMaHang are sent, as parameters, and S00F_XuLyCatChuoi
                    // splits the list on ';'. strMaCu is shown for reference.
                    Db.ExecNonQuery("UPDATE  dbo.S00T_HangHoa SET NhomHang = @strMaMoi WHERE MaHang IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@strMaHang,';'))",
                        "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString(),
                        "@strMaHang", SqlDbType.NVarChar, dt.Rows[0]["strMaHang"].ToString());
                })
                .WithReload((a, b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, def);
        }
    }
}
