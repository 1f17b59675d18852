/*
 * Registers the transport listing screens for their menu keys. Each loader binds a menu key to a
 * ReportDef that runs a stored procedure, adds its filter parameters, and attaches the copy,
 * new/edit, delete and extra-button handlers. Load runs all nine loaders. Many extra buttons
 * follow one pattern: fetch a DMChung grid definition, give it a filter SQL built from the
 * selected row's key, then show it. RunKhauHao builds a dialog whose starting values come from a
 * SQL query; saving the dialog runs FA_KhauHaoTS. SqlText escapes any value that is spliced into
 * SQL text.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_VanChuyen;
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;

namespace EvteRo.Modules
{
    public static class BKVanChuyen
    {
        /// <summary>
        /// Calls every loader once, in a fixed order. Each loader works on its own menu key, and
        /// none reads state set by another.
        /// </summary>
        public static void Load()
        {
            LoadTuyenGH();
            LoadDMDauXe();
            LoadDMBangGiaVC();
            LoadDonHangVC();
            LoadLenhDieuXe();
            LoadQuyetToanVC();
            LoadKhauHaoDauXe();
            LoadBKLuongVC();
            LoadPhieuSuaChua();
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside a '...' literal: O'Hara becomes O''Hara. A
        /// null input returns null, and string concatenation turns that null into an empty string,
        /// so a null key gives a filter such as MaTuyenGH=''.
        /// </summary>
        private static string SqlText(string value) => value?.Replace("'", "''");

        private static void LoadTuyenGH()
        {
            MenuForms.Of("BK_LG_TuyenGH").Report(new ReportDef().WithStore("GL_GetList_TuyenGH").WithSystemParam().AddHidden("Huy", SqlDbType.NVarChar, "0").WithVisibleFromDate(false).WithVisibleToDate(false)).Event("Chi phí mặc định", ctx =>
            {
                // With no selected key the button does nothing. The guard tests ctx.ID1, while the
                // filter below uses ctx.g.ID.
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                // The ?. skips WithSQL when no definition exists under this key. Show is still
                // called on the next line either way.
                DMChung.GetSingle("LG_TuyenGH_ITEM")
                    ?.WithSQL("select * from LG_TuyenGH_ITEM where MaTuyenGH='" + SqlText(ctx.g.ID) + "'");
                ctx.ShowForm(DMChung.Show("LG_TuyenGH_ITEM"));
            }).OnNewEdit(ctx => ctx.ShowForm(new LG_TuyenGH(ctx.ID1))).GridOptions(g =>
            {
                // Both key columns are set to MaTuyenGH for this grid.
                g.Options.ColID = "MaTuyenGH";
                g.Options.ColID2 = "MaTuyenGH";
            }).OnDelete((ctx) => Logistics.DeleteTuyenGH(ctx.ID1));
        }
        private static void LoadDMDauXe()
        {
            MenuForms.Of("BK_LG_DMDauXe").Report(new ReportDef().WithStore("LG_GetList_DMDauXe").WithSystemParam().AddHidden("Huy", SqlDbType.NVarChar, "0").WithVisibleToDate(false).WithVisibleFromDate(false)).Event("Định mức dầu", ctx =>
            {
                // Same pattern as the route list: the filter value comes from the selected row,
                // and an empty key returns early.
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                DMChung.GetSingle("S00T_DauXe_DMDau")
                    ?.WithSQL("select * from S00T_DauXe_DMDau where MaXe='" + SqlText(ctx.g.ID) + "'");
                ctx.ShowForm(DMChung.Show("S00T_DauXe_DMDau"));
            }).Event("DS giấy tờ", ctx =>
            {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                // WithDfValue takes alternating name/value pairs. Here that is three pairs: MaXe
                // from the selected row, CanhBaoHH "True" and SoNgayCanhBao "30".
                DMChung.GetSingle("S00T_DauXe_GiayTo")
                    ?.WithSQL("select * from S00T_DauXe_GiayTo where MaXe='" + SqlText(ctx.g.ID) + "'")
                    .WithDfValue("MaXe", ctx.ID1, "CanhBaoHH", "True", "SoNgayCanhBao", "30");
                ctx.ShowForm(DMChung.Show("S00T_DauXe_GiayTo"));
            }).Event("Cập nhật KM/SC lũy kế", ctx => Logistics.UpdateSoKMLuyKe()).Event("Truy vấn khấu hao", ctx =>
            {
                // Matches the vehicle code against the MaTS column of FA_KhauHaoTS_ITEM. The
                // depreciation list below filters the same table by ID1 instead.
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                DMChung.GetSingle("FA_KhauHaoTS_ITEM")
                    ?.WithSQL("select * from FA_KhauHaoTS_ITEM where MaTS='" + SqlText(ctx.g.ID) + "'");
                ctx.ShowForm(DMChung.Show("FA_KhauHaoTS_ITEM"));
            }).OnNewEdit(ctx => MainUI.Show(new LG_DMDauXe(ctx.ID1), false)).GridOptions(g =>
            {
                // The vehicle code MaXe serves as both row-key columns.
                g.Options.ColID = "MaXe";
                g.Options.ColID2 = "MaXe";
            }).OnDelete((ctx) => EvteRo.Pos_VanChuyen.Logistics.DeleteDauXe(ctx.ID1));
        }
        private static void LoadDMBangGiaVC()
        {
            MenuForms.Of("BK_LG_DMBangGiaVC").Report(new ReportDef().WithStore("LG_GetList_DMBangGiaVC").WithSystemParam().AddHidden("Huy", SqlDbType.NVarChar, "0").WithVisibleFromDate(false).WithVisibleToDate(false)).Event("Chi tiết bảng giá", ctx =>
            {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                // Price-list lines are filtered by PolicyID. That same PolicyID is passed as a
                // name/value pair for new lines.
                DMChung.GetSingle("S00T_SalesPoliciesLines")
                    ?.WithSQL("select * from S00T_SalesPoliciesLines where PolicyID='" + SqlText(ctx.g.ID) + "'")
                    .WithDfValue("PolicyID", ctx.ID1);
                ctx.ShowForm(DMChung.Show("S00T_SalesPoliciesLines"));
            }).Event("Đối tượng áp giá", ctx =>
            {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                // The customers attached to a price list are keyed by MaBG, which takes the
                // selected PolicyID value.
                DMChung.GetSingle("S00T_KhachHang_BG")
                    ?.WithSQL("select * from S00T_KhachHang_BG where MaBG='" + SqlText(ctx.g.ID) + "'")
                    .WithDfValue("MaBG", ctx.ID1);
                ctx.ShowForm(DMChung.Show("S00T_KhachHang_BG"));
            }).OnNewEdit(ctx => MainUI.Show(new LG_BangGiaVC(ctx.ID1), false)).GridOptions(g =>
            {
                // The price-list grid is keyed by PolicyID in both key columns.
                g.Options.ColID = "PolicyID";
                g.Options.ColID2 = "PolicyID";
            }).OnDelete((ctx) => EvteRo.Pos_VanChuyen.Logistics.DeleteBangGiaVC(ctx.ID1));
        }
        private static void LoadDonHangVC()
        {
            // The three document lists share the same filters and subtotal columns. They differ in
            // stored procedure, the hidden Type value, and their form and delete calls. The LoaiCT
            // combo lists document types of LG_DonHangVC_INFO in all three lists. Copy calls the
            // form factory with the key only; new/edit adds false as a second argument. Delete
            // passes both ID1 and ID2.
            MenuForms.Of("BK_LG_DonHangVC_INFO").Report(new ReportDef()
                .WithStore("LG_GetList_DonHangVC")
                .WithSystemParam(true, true, true, true)
                   .WithSubTotalCols("TienHang", "TienThue", "TienCK", "ThanhTienVC", "ThanhTien", "SoLuong", "TrongLuong")
                .ComboTuyenGH()
                .ComboNoiNhan()
                .ComboNoiGiao()
                .ComboLoaiXe()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien()
                .ComboNhanVien("NVKD", "NV Kinh doanh")
                .ComboChiNhanh()
                .ComboBoPhan()
                .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
                .AddHidden("Type", SqlDbType.Int, LG_BKType.DonHangVC)
                .AddCombo("LoaiCT", "Loại C.Từ", () => SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO"), SqlDbType.NVarChar))
                .Event("Copy", (ctx) => ctx.ShowForm(PosForm.LG_DonHangVC(ctx.ID1))).OnNewEdit((ctx) => ctx.ShowForm(PosForm.LG_DonHangVC(ctx.ID1, false))).OnDelete((ctx) => Logistics.DeleteDonHangVC(ctx.ID1, ctx.ID2));
        }
        private static void LoadLenhDieuXe()
        {
            // Same filter set as the order list, with Type set to LG_BKType.LenhDieuXe. Its delete
            // handler calls Logistics.DeleteDonHangVC, the same call the order list uses.
            MenuForms.Of("BK_LG_LenhDieuXe").Report(new ReportDef()
                .WithStore("LG_GetList_LenhDieuXe")
                .WithSystemParam(true, true, true, true)
                   .WithSubTotalCols("TienHang", "TienThue", "TienCK", "ThanhTienVC", "ThanhTien", "SoLuong", "TrongLuong")
                .ComboTuyenGH()
                .ComboNoiNhan()
                .ComboNoiGiao()
                .ComboLoaiXe()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien()
                .ComboNhanVien("NVKD", "NV Kinh doanh")
                .ComboChiNhanh()
                .ComboBoPhan()
                .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
                .AddHidden("Type", SqlDbType.Int, LG_BKType.LenhDieuXe)
                .AddCombo("LoaiCT", "Loại C.Từ", () => SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO"), SqlDbType.NVarChar))
                .Event("Copy", (ctx) => ctx.ShowForm(PosForm.LG_LenhDieuXe(ctx.ID1))).OnNewEdit((ctx) => ctx.ShowForm(PosForm.LG_LenhDieuXe(ctx.ID1, false))).OnDelete((ctx) => Logistics.DeleteDonHangVC(ctx.ID1, ctx.ID2)).Event("Cập nhật tình trạng LDX", (ctx) =>
                {

                    // Loads the selected order's ID1 and current TrangThaiCT. These become the
                    // starting values of the status dialog.
                    string sql = "select ID1,TrangThaiCT from LG_LenhDieuXe_INFO where ID1= '" + SqlText(ctx.g.ID) + "'";
                    // The save runs a parameterised UPDATE; the object array alternates name,
                    // SqlDbType and value. The status changes only when no non-cancelled
                    // S00T_LinkChungTu row with TLoai 'QTVC' points at this ID1 through FID1.
                    // Otherwise no row is updated and no message is shown. After a reload the list
                    // re-runs its btnF6_Click handler.
                    var frm = DynamicViewDefinition
                    .New("UpdateTTDX", "Cập nhật tình trạng lệnh điều xe")
                    .WithSqlSelect(sql)
                    .AddComboInt("TrangThaiCT", "Trạng Thái", () => SysList.GetListTinhTrangLDX(), SqlDbType.Int)
                    .WithOnSave((parameters, dt) => Db.ProcNonQuery(
                        @"UPDATE dbo.LG_LenhDieuXe_INFO
                    SET TrangThaiCT = @TrangThaiCT
                    WHERE ID1 = @ID1 AND NOT EXISTS (
                    SELECT TOP(1) 1 FROM dbo.S00T_LinkChungTu a WITH(NOLOCK) WHERE a.FID1 = @ID1 AND a.TLoai = 'QTVC' AND a.Huy <> 1)
                        ", new object[] { "@ID1", SqlDbType.NVarChar, dt.Rows[0]["ID1"].ToString(), "@TrangThaiCT", SqlDbType.Int, dt.Rows[0]["TrangThaiCT"] }))
                    .WithReload((a, b) => ctx.btnF6_Click());
                    // Shows the dialog built above. Its reload callback refreshes this list
                    // through ctx.
                    DynamicViewFactory.ShowView(frm);
                });
        }
        private static void LoadQuyetToanVC()
        {
            // Settlement list: the same filters with Type LG_BKType.QuyetToanVC. Deletion goes
            // through Logistics.DeleteQuyetToanVC with both keys.
            MenuForms.Of("BK_LG_QuyetToanVC").Report(new ReportDef()
                .WithStore("LG_GetList_QuyetToanVC")
                .WithSystemParam(true, true, true, true)
                   .WithSubTotalCols("TienHang", "TienThue", "TienCK", "ThanhTienVC", "ThanhTien", "SoLuong", "TrongLuong")
                .ComboTuyenGH()
                .ComboNoiNhan()
                .ComboNoiGiao()
                .ComboLoaiXe()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien()
                .ComboNhanVien("NVKD", "NV Kinh doanh")
                .ComboChiNhanh()
                .ComboBoPhan()
                .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
                .AddHidden("Type", SqlDbType.Int, LG_BKType.QuyetToanVC)
                .AddCombo("LoaiCT", "Loại C.Từ", () => SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO"), SqlDbType.NVarChar))
                .Event("Copy", (ctx) => ctx.ShowForm(PosForm.LG_QuyetToanVC(ctx.ID1))).OnNewEdit((ctx) => ctx.ShowForm(PosForm.LG_QuyetToanVC(ctx.ID1, false))).OnDelete((ctx) => Logistics.DeleteQuyetToanVC(ctx.ID1, ctx.ID2));

        }
        private static void LoadKhauHaoDauXe()
        {
            // New/edit does not open a record. It opens the RunKhauHao dialog and then calls
            // btnF6_Click right after ShowView returns.
            MenuForms.Of("FA_KhauHaoDauXe").Report(new ReportDef().WithStore("FA_GetList_KhauHaoTS").WithSystemParam()).OnNewEdit(ctx =>
                {
                    RunKhauHao();
                    ctx.btnF6_Click();
                }).OnDelete(ctx =>
                {
                    // Deletion from this list is refused with a warning.
                    Msg.Warning("Không được phép xóa");
                })
                .GridOptions(g =>
                {
                    // Rows are identified by the ID1 and ID2 columns.
                    g.Options.ColID = "ID1";
                    g.Options.ColID2 = "ID2";
                })
                    .Event("Chi tiết khấu hao", ctx =>
                    {
                        // Detail lines are filtered by the run's ID1, not by an asset code.
                        if (string.IsNullOrEmpty(ctx.ID1)) return;
                        DMChung.GetSingle("FA_KhauHaoTS_ITEM")
                            ?.WithSQL("select * from FA_KhauHaoTS_ITEM where ID1='" + SqlText(ctx.g.ID) + "'");
                        ctx.ShowForm(DMChung.Show("FA_KhauHaoTS_ITEM"));
                    })
                                        .Event("Chạy khấu hao", ctx =>
                    {
                        RunKhauHao();
                        ctx.btnF6_Click();
                    })
                    .Event("Ghi sổ khấu hao", ctx =>
                    {
                        if (string.IsNullOrEmpty(ctx.ID1)) return;
                        // Posting and unposting call the same procedure and differ only in @type:
                        // 1 here, 0 below. NguonTS is read from the selected row. Language and
                        // user come from the current request. The list is not refreshed
                        // afterwards.
                        Db.ProcNonQuery("FA_GhiSoKhauHaoTS", new object[] { "@ID1", SqlDbType.NVarChar, ctx.ID1, "@NguonTS", SqlDbType.NVarChar, CoreCols.GetString("NguonTS", ctx.g), "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User, "@type", SqlDbType.Int, 1 });
                    })
                    .Event("Hủy ghi sổ khấu hao", ctx =>
                    {
                        if (string.IsNullOrEmpty(ctx.ID1)) return;
                        // Same call with @type 0.
                        Db.ProcNonQuery("FA_GhiSoKhauHaoTS", new object[] { "@ID1", SqlDbType.NVarChar, ctx.ID1, "@NguonTS", SqlDbType.NVarChar, CoreCols.GetString("NguonTS", ctx.g), "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User, "@type", SqlDbType.Int, 0 });
                    });
        }
        private static void LoadBKLuongVC()
        {
            // The driver-pay listing takes a driver combo (TaiXe) and a Type combo filled from
            // SysList.GetListLoaiDTBKLuongVC.
            MenuForms.Of("BKLG_LuongVanChuyen").Report(new ReportDef().WithStore("LGBK_LuongTaiXe").WithSystemParam().ComboNhanVien("TaiXe", "Tài xế")
                .AddCombo("Type", "Loại", () => SysList.GetListLoaiDTBKLuongVC(), SqlDbType.NVarChar))
                .OnNewEdit(ctx =>
                {
                    Msg.Warning("Thực thi thành công");
                })
                .OnDelete(ctx =>
                {
                    // Deletion is refused here too.
                    Msg.Warning("Không được phép xóa");
                })
                .GridOptions(g =>
                {
                    // Rows are keyed by ID1 and ID2.
                    g.Options.ColID = "ID1";
                    g.Options.ColID2 = "ID2";
                }).Event("Tạo phiếu chi lương", g => { Msg.Warning("Chức năng đang tạm khóa"); });
        }
        private static void LoadPhieuSuaChua()
        {
            // Type is hidden and fixed at "0", and LoaiCT is hidden and fixed at "HDSC", so this
            // list has no document-type combo. Copy passes true to the form factory and new/edit
            // passes false.
            MenuForms.Of("BKLG_PhieuSuaChua").Report(new ReportDef().WithStore("LG_GetList_PhieuSuaChua").WithSystemParam(true, true, true, true)
             .WithSubTotalCols("TienHang", "ChiPhi", "TongTien").ComboMaKH().ComboNhanVien("NVKD", "Tài xế")
                   .ComboSoXe("MaXe", "NV mua")
             .ComboNhomKH().ComboKhoHang().ComboNhanVien().ComboChiNhanh().ComboBoPhan()
            .CheckboxHuy()
             .AddHidden("Type", SqlDbType.Int, "0")
             .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDSC"))
             .Event("Copy", (ctx) => ctx.ShowForm(PosForm.LG_PhieuSuaChua(ctx.ID1,true))).OnNewEdit((ctx) => ctx.ShowForm(PosForm.LG_PhieuSuaChua(ctx.ID1, false))).OnDelete((ctx) => Logistics.DeletePhieuSuaChua(ctx.ID1, ctx.ID2));
        }
        /// <summary>
        /// Builds the starting row for the depreciation dialog. If FA_KhauHaoTS_INFO has rows, the
        /// query returns one row per INFO row. That row's period is KyKH, NguonTS falls back to
        /// 'LG', and MaPhi falls back to the first DFMaCPTS in LG_Param. Otherwise it returns the
        /// MaKy of the S10T_KhoaSoCT row for the current year and month. Language and user are
        /// embedded as quoted literals through SqlText.
        /// </summary>
        internal static void RunKhauHao()
        {
            string query = $@"
DECLARE @row INT
;WITH cte_khaohao AS (
SELECT *  FROM dbo.FA_KhauHaoTS_INFO
)
SELECT @row = COUNT(*) FROM FA_KhauHaoTS_INFO
IF ISNULL(@row,0) > 0
BEGIN
    SELECT KyKhauHao as KyKH,'1' as AutoGhiSo,ISNULL(NguonTS,'LG') AS NguonTS,
    ISNULL(MaPhi,(SELECT TOP(1) DFMaCPTS FROM dbo.LG_Param)) AS MaPhi, '{SqlText(GlobalRequest.Request.Language)}' AS lang,'{SqlText(GlobalRequest.Request.User)}' AS [User],'' AS NhomTS, '' AS MaTS,0 AS Type
    FROM dbo.FA_KhauHaoTS_INFO
END
ELSE
BEGIN
    SELECT TOP (1) MaKy as KyKH,'1' AS AutoGhiSo,'LG' AS NguonTS, 'MaPhi' = (SELECT TOP(1) DFMaCPTS FROM dbo.LG_Param)
    ,'{SqlText(GlobalRequest.Request.Language)}' AS lang,'{SqlText(GlobalRequest.Request.User)}' AS [User],'' AS NhomTS, '' AS MaTS,0 AS Type
    FROM dbo.S10T_KhoaSoCT WHERE Nam = YEAR(GETDATE()) AND Thang = MONTH(GETDATE())
END";
            // Only KyKH and AutoGhiSo appear as inputs. NguonTS, MaPhi, lang, User, NhomTS, MaTS
            // and Type stay in the DataTable and reach the save unchanged.
            var frm = DynamicViewDefinition
              .New("RunKhauHao", "Chạy khấu hao")
              .WithSqlSelect(query)

              .AddCombo("KyKH", "Kỳ tài chính", () => DanhMucs.GetCodeName_KyTaiChinh(), SqlDbType.NVarChar)
              .AddCheckbox("AutoGhiSo", "Tự động ghi sổ", 0, SqlDbType.Int)

              .WithOnSave((parameters, dt) =>
              {
                  // Every value is read from the first row. KyKH goes through string
                  // interpolation, so DBNull becomes "". AutoGhiSo becomes a bit through
                  // Fields.ToBool, with false as the fallback. The rest use Fields.ToText with ""
                  // as the fallback. The "type" lookup finds the column aliased Type because
                  // DataRow name lookup ignores case when there is no exact match, so the query's
                  // 0 is sent as the NVarChar value "0".
                  Db.ProcNonQuery("FA_KhauHaoTS", new object[] { "@KyKH", SqlDbType.NVarChar, $"{dt.Rows[0]["KyKH"]}",
                                                "@AutoGhiSo", SqlDbType.Bit, Fields.ToBool(dt.Rows[0]["AutoGhiSo"], false),
                                                "@NguonTS", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["NguonTS"], ""),
                                                "@MaPhi", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["MaPhi"], ""),
                                                 "@lang", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["lang"], ""),
                                                 "@User", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["User"], ""),
                                                 "@NhomTS", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["NhomTS"], ""),
                                                 "@MaTS", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["MaTS"], ""),
                                                 "@type", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["type"], ""),
                  });
              });
            // Shows the dialog. FA_KhauHaoTS runs only when the user saves it.
            DynamicViewFactory.ShowView(frm);
        }
    }
}
