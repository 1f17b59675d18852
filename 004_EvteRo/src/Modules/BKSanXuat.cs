/*
 * Registers a group of menu screens with the PrineVo/TalriRo UI framework: stored-procedure-backed
 * report lists, simple catalogues, approval events and one cross-reference lookup. Load is the
 * only public method, and it calls each private loader in turn. Each loader builds a ReportDef or
 * DMChung definition and attaches lambdas as action handlers. Handlers take an ActionArgs context,
 * read ID1/ID2 values from it, run SQL or stored procedures through Db, open forms, and usually
 * finish with ctx.btnF6_Click() to re-run the list. Per-request values such as language, employee
 * and MaCNBP are read from GlobalRequest.Request.
 */
using TalriRo;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using EvteRo.PosSanXuat;
using PrineVo;
using PrineVo.Plugins;
using static PrineVo.Views;
using System;
using System.Data;
using TalriRo.DataFuncs;
using LoadRefs = TalriRo.DataFuncs.LoadRefs;
using TalriRo.Dynamics;
using PrineVo.Forms;
using PrineVo.Reports;
using PrineVo.Core.DataFuncs;
using static PrineVo.DbFuncs;

namespace EvteRo.Modules
{
    /// <summary>
    /// Stateless apart from the per-request properties below; every screen definition is handed to
    /// framework registries (MenuForms, DMChung, Refs) rather than kept here.
    /// </summary>
    public static class BKSanXuat
    {
        /// <summary>
        /// These getters are expression-bodied, so each read goes back to GlobalRequest.Request.
        /// Where empid or macnbp is passed as an argument during Load, as in the WithDfValue calls
        /// of LoadDanhMucSX, the value is captured once, at registration time.
        /// </summary>
        private static string lg => GlobalRequest.Request.Language;
        private static string user => GlobalRequest.Request.User;
        private static string empid => GlobalRequest.Request.EmpID;
        private static string macnbp => GlobalRequest.Request.MaCNBP;

        /// <summary>
        /// Turns null into an empty string and doubles every single quote so the value can sit
        /// inside a T-SQL string literal; for example, ab'c becomes ab''c.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Runs each loader once, in the order written. The parameterless RunMRP registers the MRP
        /// list, while RunMRP(string) builds the run dialog opened from that list's New action.
        /// </summary>
        public static void Load()
        {
            LoadDinhMuc();
            LoadDeNghiSX();
            LoadDanhMucSX();
            LoadQuyTrinhSX();
            LoadLenhSanXuat();
            LoadLenhLapRapTD();
            RunMRP();
            LoadRef();

        }

        private static void RunMRP()
        {
            // The New action opens the run dialog and then calls btnF6_Click to reload the list.
            Action<ActionArgs> onNew = (ctx) => {
                RunMRP(ctx.ID1);
                ctx.btnF6_Click();
            };

            Action<ActionArgs> onChiTiet = (ctx) => {
                // With no ID1 in the context, the detail view is not opened.
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                // Repoints the S06T_TinhDinhLuong_ITEM catalogue at the rows whose ID1 equals
                // ctx.g.ID, with the value escaped by SqlText. If GetSingle returns null, the ?.
                // skips WithSQL, but Show is still called on the next line.
                DMChung.GetSingle("S06T_TinhDinhLuong_ITEM")?.WithSQL($@"select * from S06T_TinhDinhLuong_ITEM where ID1='{SqlText(ctx.g.ID)}'");
                ctx.ShowForm(DMChung.Show("S06T_TinhDinhLuong_ITEM"));
            };


            Action<ActionArgs> xTraPhieuXuatKho = (ctx) => {
                // Opens a FormRef carrying ctx.g.ID1 and ctx.g.ID2 as Code and Name. It then
                // starts it under the key S01F_PhieuNhapKho, which is the same key that LoadRef
                // registers.
                FormRef frmrefx = new FormRef();
                frmrefx.Code = ctx.g.ID1;
                frmrefx.Name = ctx.g.ID2;
                frmrefx.Show();
                frmrefx.Start(ctx.g,"S01F_PhieuNhapKho");
            };

            Action<ActionArgs> liSTHDonBan = (ctx) => {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                DMChung.GetSingle("S06T_TinhDinhLuong_DSHoaDon")?.WithSQL($@"SELECT b.* 
FROM dbo.S00T_LinkChungTu a INNER JOIN dbo.S04T_HOADONBAN_INFO b ON (a.TID1 = b.ID1 AND ISNULL(b.Huy,0) = 0)
WHERE FID1  = '{SqlText(ctx.g.ID)}'");
                ctx.ShowForm(DMChung.Show("S06T_TinhDinhLuong_DSHoaDon"));
            };

            Action<ActionArgs> onTaoXuat = (ctx) => {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                if (CoreCols.GetBool("TaoPhieuXNVL", ctx.g))
                {
                    Msg.Info("Định mức đã tạo phiếu xuất vui lòng truy vần phiếu xuất để kiểm tra", "");return;
                }
                Db.ProcNonQuery("S06S_TinhDinhMuc", "@ID1", System.Data.SqlDbType.NVarChar, ctx.ID1, "@AutoGS", System.Data.SqlDbType.Bit, 0, "@TuNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@MaHang", System.Data.SqlDbType.NVarChar, "" , "@TaoPhieuXNVL", System.Data.SqlDbType.Bit, CoreCols.GetBool("TaoPhieuXNVL", ctx.g), "@MaNVLap", System.Data.SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@Type", System.Data.SqlDbType.Int, 2);
                Msg.Info("Thực thi thành công", "");
                ctx.btnF6_Click();
                
            };


            Action<ActionArgs> onCap = (ctx) => {
                if (string.IsNullOrEmpty(ctx.ID1)) return;
                if (CoreCols.GetBool("TaoPhieuXNVL", ctx.g))
                {
                    Msg.Info("Định mức đã tạo phiếu xuất vui lòng truy vần phiếu xuất để kiểm tra", "");return;
                }
                Db.ProcNonQuery("S06S_TinhDinhMuc", "@ID1", System.Data.SqlDbType.NVarChar, ctx.ID1, "@AutoGS", System.Data.SqlDbType.Bit, 0, "@TuNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@MaHang", System.Data.SqlDbType.NVarChar, "", "@TaoPhieuXNVL", System.Data.SqlDbType.Bit, CoreCols.GetBool("TaoPhieuXNVL", ctx.g), "@MaNVLap", System.Data.SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@Type", System.Data.SqlDbType.Int, 1);
                Msg.Info("Thực thi thành công", "");
                ctx.btnF6_Click();
                
            };

            Action<ActionArgs> liSTHuy = (ctx) => {
                // The first guard reads GhiSo for the row. ISNULL maps a missing value to 0, so a
                // NULL GhiSo counts as false, and Fields.ToBool falls back to false.
                bool bGhiSo = Fields.ToBool(Db.QueryScalar("SELECT isnull(GhiSo,0) GhiSo FROM dbo.S06T_TinhDinhLuong_INFO WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ctx.g.ID ?? ""), false);
                if (bGhiSo)
                {
                    Msg.Warning("Chứng từ đã ghi sổ vui lòng kiểm tra lại"); return;
                }
                // The second guard collects the distinct ID2 values of non-cancelled
                // S01T_PhieuNXCKho_INFO rows whose ID1Ref is this ID1. Any non-empty result is
                // shown in the warning and stops the cancel.
                string goods = DataUtil.QueryValueList("SELECT ID2 FROM dbo.S01T_PhieuNXCKho_INFO WHERE ID1Ref = @ID1 and isnull(Huy,0) = 0 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                if (!string.IsNullOrEmpty(goods))
                {
                    Msg.Warning("đã tạo phiếu xuất cho định mức này. Số phiếu xuất: " + goods);
                    return;
                }
                // The row is only flagged with Huy = 1, never deleted. This runs only after both
                // guards pass.
                Db.QueryNonQuery("update dbo.S06T_TinhDinhLuong_INFO set Huy = 1 WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ctx.g.ID ?? "");
                Msg.SaveOk();
            };

            Action<ActionArgs> onTaoXuatNVL = (ctx) =>
            {
                // The OnLoadPXK lambda captures ctx, so ctx.g.ID1List and ctx.g.ID2List are read
                // when the form invokes the callback, not when this handler runs.
                ctx.ShowForm(new S01F_PhieuXuatKho("", null, false) {
                    OnLoadPXK = f => f.FromTDM(ctx.g.ID1List, ctx.g.ID2List),
                });


            };
            Action<ActionArgs> onTaoYCMH = (ctx) => {

                // Same pattern as onTaoXuatNVL, applied to the S03F_YeuCauMuaHang form through its
                // OnLoadYCMH callback and FromTDM.
                ctx.ShowForm(new S03F_YeuCauMuaHang("", false)
                {
                    OnLoadYCMH = f => f.FromTDM(ctx.g.ID1List, ctx.g.ID2List)
                });
            };

            // Defines the S06F_BK_TinhMRP list from stored procedure S06_GetList_MRP and its
            // filter parameters. TrangThaiCT (empty) and Type (0) are hidden, so they are sent
            // with fixed values. The XuatNVL combo offers the int codes 2, 0 and 1 with the
            // captions listed.
            MenuForms.Of(
                "S06F_BK_TinhMRP"
            ).Report(
            new ReportDef()
            .WithStore("S06_GetList_MRP")
            .WithSystemParam()
            .AddCombo("LoaiCT", "Chọn loại xem", () => PosSanXuats.Cbo_LoaiSX(), SqlDbType.NVarChar)
            .AddHidden("TrangThaiCT", SqlDbType.NVarChar, "")
            .AddLookup("ID1LSX", "Lệnh sản xuất", "LenhSXLookup", null, SqlDbType.NVarChar)
            .AddComboInt("XuatNVL", "Tình trạng xuất NVL", () => DtCodeName("2", "Tất cả", "0", "Chưa tạo phiếu xuất", "1", "Đã tạo phiếu xuất"), SqlDbType.Int)
            .CheckboxHuy()
            .AddHidden("Type", SqlDbType.Int, 0)
            .ComboBoPhan())
            .OnNew(onNew)
            .OnEdit(onChiTiet)
            .OnDelete(liSTHuy)
            .GridOptions(g => {
                // Sets ID1 and ID2 as the grid's key columns (ColID, ColID2).
                g.Options.ColID = "ID1";
                g.Options.ColID = "ID1";
                g.Options.ColID2 = "ID2";
            })
            .Event("Chi tiết tính định mức", onChiTiet)
            .Event("Truy vấn phiếu xuất kho", xTraPhieuXuatKho)
            .Event("Tạo xuất NVL", onTaoXuatNVL)
            .Event("Tạo yêu cầu mua hàng", onTaoYCMH);

        }

        private static void LoadDanhMucSX()
        {


            // Each DMChung.Single call takes a form name, a table and a caption. The default
            // values prefill the creator with empid, MaCNBP with macnbp and Huy with the text
            // False for new rows. The combo editors take their lists from the named lookups.
            DMChung.Single("S06F_ChuyenSX", "S06T_ChuyenSX", "Chuyền sản xuất")
               .WithColID("MaChuyen")
               .WithDfValue("NguoiTao", empid, "MaCNBP", macnbp, "Huy", "False")
               .WithComboEditor("MaXuong", "XuongSXLookup")
               .WithComboEditor("BoPhan", "BoPhanLookup")
               .WithComboEditor("NhomChuyen", "ChuyenSXLookup")
               .WithCombo("LoaiChuyen", cbo => cbo.DataSource = PrineVo.Core.DataFuncs.SysList.GetChuyenSX_Loai());

            // LoaiCD and, below, LoaiXuong also default to the text Chung.
            DMChung.Single("S06F_CongDoanSX", "S06T_CongDoanSX", "Công đoạn sản xuất")
                .WithColID("MaCD")
                .WithDfValue("LoaiCD", "Chung", "NguoiTao", empid, "MaCNBP", macnbp, "Huy", "False")
                .WithComboEditor("NhomCD", "CongDoanSXLookup");

            DMChung.Single("S06F_XuongSX", "S06T_XuongSX", "Xưởng sản xuất")
                .WithColID("MaXuong")
                .WithDfValue("LoaiXuong", "Chung", "NguoiTao", empid, "MaCNBP", macnbp, "Huy", "False");

            

            // The same name is passed as form and table here. The rows actually come from
            // S00T_HangHoa filtered to IsTP = 1, with TenCD aliased from text2. MaHang and
            // TenHang_V are locked in the grid, and only Text1 gets a lookup editor.
            DMChung.Single("S06F_TPCongDoanCuoi", "S06F_TPCongDoanCuoi", "Thành phẩm công đoạn cuối")
                .WithColID("MaHang")
                .WithSQL("select MaHang, TenHang_V, Text1,text2 as TenCD from S00T_HangHoa where IsTP = 1 ")
                .WithUpdateSQL("select MaHang, TenHang_V, Text1,text2 as TenCD from S00T_HangHoa where IsTP = 1")
                .WithComboEditor("Text1", "CongDoanSXLookup")
                .WithLockFieldGv("MaHang", "TenHang_V")
                .WithLockRowGv("Text1", "HT");
        }

        private static void LoadDinhMuc()
        {
            // Copy passes ctx.g.ID1 with true, while New/Edit passes ctx.ID1 with false to the
            // same PosForm factory. The other document loaders repeat this pairing.
            Action<ActionArgs> onCopy = (ctx) => ctx.ShowForm(PosForm.SanXuat_DinhMucSX(ctx.g.ID1, true));
            Action<ActionArgs> onNewEdit = (ctx) => ctx.ShowForm(PosForm.SanXuat_DinhMucSX(ctx.ID1, false));
            // This code is used in three places: as LoaiCT for the approval set-up, as the
            // document type for every Approver call, and as the switch that decides whether those
            // approval events exist at all.
            var code=ModCounter.DMSX.Code;

            Action<ActionArgs> onSetApproval = (ctx) => {
                // Filters S00T_KhaiBaoDuyet to this code and prefills new rows with the target
                // table, key column ID1, CapDuyet 1 and NgayHT. NgayHT is formatted as yyyy-MM-dd
                // HH:mm:ss at the moment the handler runs.
                DMChung.GetSingle("S00F_KhaiBaoDuyet")?.WithSQL($@"
                       select * from S00T_KhaiBaoDuyet where  LoaiCT = '{code}'
                ")
                .WithDfValue(new string[] {"LoaiCT", code, "tblInfo","S06T_DinhMuc_INFO", "fKey", "ID1", "CapDuyet", "1", "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")});
                ctx.ShowForm(DMChung.Show("S00F_KhaiBaoDuyet"));
            };


           
            // m is kept so the approval events below can be appended to the same registration only
            // when they are enabled.
            var m = MenuForms.Of("S06F_BK_DinhMucSX")
                 .Report(
                    new ReportDef()
                    .WithStore("S06S_GetList_DinhMucSX")
                    .WithSystemParam(true)
                     .WithSubTotalCols("SoLuong", "SoLuongCW")
                    .AddCombo("LoaiCT", "Chọn loại xem", () => PosSanXuats.Cbo_LoaiSX(), SqlDbType.NVarChar)
                    .ComboMaTP()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => DtCodeName("0", "Mặc định"), SqlDbType.Int))
                    .OnCoppy(onCopy)
                    .OnNewEdit(onNewEdit)
                    .Event("Khai báo duyệt", onSetApproval)
                    .OnDelete((ctx) => PosBanHangs.DeleteDMSX(ctx.g.ID1List, ctx.g.ID2List));
            // DuyetCT(code) is read once, at Load time. When it is true, four events are added.
            // Two call Approver.Release and two call Approver.Approval, each with its own status
            // string, and each passes btnF6_Click as the callback that reloads the list
            // afterwards.
            if (ThamSoHeThong.DuyetCT(code))
            {
                m
               .Event("Đề nghị duyệt ", ctx =>  Approver.Release(ctx.ID1,code,"3",()=> ctx.btnF6_Click()))
               .Event("Xét duyệt ", ctx => Approver.Approval(ctx.ID1,code,"97", () => ctx.btnF6_Click()))
               .Event("Hủy đề nghị duyệt ", ctx => Approver.Release(ctx.ID1,code,"1", () => ctx.btnF6_Click()))
               .Event("Hủy xét duyệt ", ctx => Approver.Approval(ctx.ID1, code, "99", () => ctx.btnF6_Click()));
            }
        }

        private static void LoadLenhLapRapTD()
        {
            Action<ActionArgs> onCopy = (ctx) => ctx.ShowForm(PosForm.SanXuat_LenhRapLapTD(ctx.g.ID1, true));
            Action<ActionArgs> onNewEdit = (ctx) => ctx.ShowForm(PosForm.SanXuat_LenhRapLapTD(ctx.ID1, false));
            // Same structure as LoadDinhMuc, keyed by ModCounter.LRTD.Code, listing from
            // S06S_GetList_LenhLapRapTD with the LoaiCT combo taken from
            // SysList.GetLapRapTD_LoaiCT.
            var code = ModCounter.LRTD.Code;

            Action<ActionArgs> onSetApproval = (ctx) => {
                DMChung.GetSingle("S00F_KhaiBaoDuyet")?.WithSQL($@"
                       select * from S00T_KhaiBaoDuyet where  LoaiCT = '{code}'
                ")
                .WithDfValue(new string[] { "LoaiCT", code, "tblInfo", "S06T_DinhMuc_INFO", "fKey", "ID1", "CapDuyet", "1", "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
                ctx.ShowForm(DMChung.Show("S00F_KhaiBaoDuyet"));
            };


            // Only SoLuong is subtotalled here, and WithSystemParam(true) is used as in the
            // LoadDinhMuc list.
            var m = MenuForms.Of("S06BK_LenhLapRapTD")
                 .Report(
                    new ReportDef()
                    .WithStore("S06S_GetList_LenhLapRapTD")
                    .WithSystemParam(true)
                     .WithSubTotalCols("SoLuong")
                    .AddCombo("LoaiCT", "Chọn loại xem", () => SysList.GetLapRapTD_LoaiCT(), SqlDbType.NVarChar)
                    .ComboMaTP()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => DtCodeName("0", "Mặc định"), SqlDbType.Int))
                    .OnCoppy(onCopy)
                    .OnNewEdit(onNewEdit)
                    .Event("Khai báo duyệt", onSetApproval)
                    .OnDelete((ctx) => PosBanHangs.DeleteDMSX(ctx.g.ID1List, ctx.g.ID2List));
            // Approval events follow the same four-step pattern as in LoadDinhMuc, driven by the
            // LRTD code.
            if (ThamSoHeThong.DuyetCT(code))
            {
                m
               .Event("Đề nghị duyệt ", ctx => Approver.Release(ctx.ID1, code, "3", () => ctx.btnF6_Click()))
               .Event("Xét duyệt ", ctx => Approver.Approval(ctx.ID1, code, "97", () => ctx.btnF6_Click()))
               .Event("Hủy đề nghị duyệt ", ctx => Approver.Release(ctx.ID1, code, "1", () => ctx.btnF6_Click()))
               .Event("Hủy xét duyệt ", ctx => Approver.Approval(ctx.ID1, code, "99", () => ctx.btnF6_Click()));
            }
        }

        private static void LoadQuyTrinhSX()
        {
            Action<ActionArgs> onCopy = (ctx) => ctx.ShowForm(PosForm.SanXuat_QuyTrinhSX(ctx.g.ID1, true));
            Action<ActionArgs> onNewEdit = (ctx) => ctx.ShowForm(PosForm.SanXuat_QuyTrinhSX(ctx.ID1, false));
            // Keyed by ModCounter.QTSX.Code. The approval defaults point at S06T_QuyTrinhSX_INFO,
            // and deletion goes through PosBanHangs.DeleteQTSX.
            var code = ModCounter.QTSX.Code;

            Action<ActionArgs> onSetApproval = (ctx) => {
                DMChung.GetSingle("S00F_KhaiBaoDuyet")?.WithSQL($@"
                       select * from S00T_KhaiBaoDuyet where  LoaiCT = '{code}'
                ")
                .WithDfValue(new string[] { "LoaiCT", code, "tblInfo", "S06T_QuyTrinhSX_INFO", "fKey", "ID1", "CapDuyet", "1", "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
                ctx.ShowForm(DMChung.Show("S00F_KhaiBaoDuyet"));
            };


            // Unlike the LoadDinhMuc and LoadLenhLapRapTD lists, this one calls WithSystemParam()
            // with no argument.
            var m = MenuForms.Of("S06BK_QuyTrinhSX")
                 .Report(
                    new ReportDef()
                    .WithStore("S06S_GetList_QuyTrinhSX")
                    .WithSystemParam()
                    .AddCombo("LoaiCT", "Chọn loại xem", () => SysList.GetQTSX_Loai(), SqlDbType.NVarChar)
                    .ComboMaTP()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => DtCodeName("0", "Mặc định"), SqlDbType.Int))
                    .OnCoppy(onCopy)
                    .OnNewEdit(onNewEdit)
                    .Event("Khai báo duyệt", onSetApproval)
                    .OnDelete((ctx) => PosBanHangs.DeleteQTSX(ctx.g.ID1List, ctx.g.ID2List));

            // The approval events are added only when DuyetCT is true for the QTSX code.
            if (ThamSoHeThong.DuyetCT(code))
            {
                m
               .Event("Đề nghị duyệt ", ctx => Approver.Release(ctx.ID1, code, "3", () => ctx.btnF6_Click()))
               .Event("Xét duyệt ", ctx => Approver.Approval(ctx.ID1, code, "97", () => ctx.btnF6_Click()))
               .Event("Hủy đề nghị duyệt ", ctx => Approver.Release(ctx.ID1, code, "1", () => ctx.btnF6_Click()))
               .Event("Hủy xét duyệt ", ctx => Approver.Approval(ctx.ID1, code, "99", () => ctx.btnF6_Click()));
            }
        }

        private static void LoadDeNghiSX()
        {
            Action<ActionArgs> onCopy = (ctx) => ctx.ShowForm(PosForm.SanXuat_DeNghiSX(ctx.g.ID1, true));
            Action<ActionArgs> onNewEdit = (ctx) => ctx.ShowForm(PosForm.SanXuat_DeNghiSX(ctx.ID1, false));
            // Keyed by ModCounter.DNSX.Code. The approval defaults target S06T_DeNghiSX_INFO.
            var code = ModCounter.DNSX.Code;

            Action<ActionArgs> onSetApproval = (ctx) => {
                DMChung.GetSingle("S00F_KhaiBaoDuyet")?.WithSQL($@"
                       select * from S00T_KhaiBaoDuyet where  LoaiCT = '{code}'
                ")
                .WithDfValue(new string[] { "LoaiCT", code, "tblInfo", "S06T_DeNghiSX_INFO", "fKey", "ID1", "CapDuyet", "1", "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
                ctx.ShowForm(DMChung.Show("S00F_KhaiBaoDuyet"));
            };


            // This list filters on LoaiSX rather than LoaiCT, and its product combo is bound to
            // the MaHang parameter.
            var m =MenuForms.Of("S06BK_DeNghiSX")
                 .Report(
                    new ReportDef()
                    .WithStore("S06S_GetList_DeNghiSX")
                    .WithSystemParam()
                    .AddCombo("LoaiSX", "Chọn loại xem", () => PosSanXuats.Cbo_LoaiSX(), SqlDbType.NVarChar)
                    .ComboMaTP("MaHang")
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => DtCodeName("0", "Mặc định"), SqlDbType.Int))
                    .OnCoppy(onCopy)
                    .OnNewEdit(onNewEdit)
                    .Event("Khai báo duyệt", onSetApproval)
                    .OnDelete((ctx) => PosBanHangs.DeleteDNSX(ctx.g.ID1List, ctx.g.ID2List));
            // The same conditional approval events, driven by the DNSX code.
            if (ThamSoHeThong.DuyetCT(code))
            {
                m
               .Event("Đề nghị duyệt ", ctx => Approver.Release(ctx.ID1, code, "3", () => ctx.btnF6_Click()))
               .Event("Xét duyệt ", ctx => Approver.Approval(ctx.ID1, code, "97", () => ctx.btnF6_Click()))
               .Event("Hủy đề nghị duyệt ", ctx => Approver.Release(ctx.ID1, code, "1", () => ctx.btnF6_Click()))
               .Event("Hủy xét duyệt ", ctx => Approver.Approval(ctx.ID1, code, "99", () => ctx.btnF6_Click()));
            }

        }

        private static void LoadLenhSanXuat()
        {

            // This loader has no approval events, but adds two actions: one creates a goods
            // receipt and one recalculates SoLuongDaSX.
            Action<ActionArgs> onCopy = (ctx) => ctx.ShowForm(PosForm.SanXuat_LenhSX(ctx.g.ID1, true));
            Action<ActionArgs> onNewEdit = (ctx) => ctx.ShowForm(PosForm.SanXuat_LenhSX(ctx.ID1, false));

            Action<ActionArgs> onTaoChungTu = (ctx) => {
                // Stored procedure S06S_CreateVoucherNX builds the source rows for the receipt
                // from ctx.g.ID1, in the request language, with @type 0.
                DataTable dtbSelect = Db.FetchTable("S06S_CreateVoucherNX", "@ID1", SqlDbType.NVarChar, ctx.g.ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);

                // The lot id is ctx.g.ID2, an underscore, then the current time in the format
                // yyMMdd_hhmmss. The same value is attached to every row under both Idlot and
                // SoLot.
                string IDLot = $"{ctx.g.ID2}_{DateTime.Now.ToString("yyMMdd_hhmmss")}";
                DataUtil.AddColumnDf(dtbSelect, "Idlot", typeof(string), IDLot);
                DataUtil.AddColumnDf(dtbSelect, "SoLot", typeof(string), IDLot);

                // The receipt form is created in NTP mode. Its OnLoadPNK callback calls PTP_LSX
                // with the prepared table, VCTypes.LenhSanXuat and a note text that includes
                // ctx.g.ID2.
                S01F_PhieuNhapKho form = new S01F_PhieuNhapKho("", null, "NTP", false)
                {
                    OnLoadPNK = f => {
                        f.PTP_LSX(dtbSelect, VCTypes.LenhSanXuat, "Tạo từ lệnh sản xuất " + ctx.g.ID2);
                    }
                };
                // The form is opened through MainUI.ShowChungTu instead of ctx.ShowForm, as used
                // elsewhere.
                MainUI.ShowChungTu(form);
            };

            Action<ActionArgs> onUpdate = (ctx) => {
                // Sets SoLuongDaSX to the sum of SoLuong over non-cancelled item rows with loainx
                // = 0 that reference this ID1; for example, rows of 5 and 3 give 8. When no row
                // matches, SUM returns NULL, and that NULL is what gets stored.
                Db.QueryNonQuery("UPDATE dbo.S06T_LenhSX_INFO SET SoLuongDaSX = (SELECT SUM(ISNULL(SoLuong,0)) FROM dbo.S01T_PhieuNXCKho_ITEM with(nolock) WHERE ID1Ref = @ID1 and isnull(huy,0) = 0 and loainx = 0) WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ctx.g.ID1 ?? "");
                // The list is reloaded first, so the grid already shows the new totals when the
                // confirmation message appears.
                ctx.btnF6_Click();
                Msg.Info("Cập nhật số lượng đã sản xuất thành công", "");
                
            };
            // The list subtotals SoLuong and SoLuongDaSX and adds a DinhMucSXLookup filter and a
            // finished-goods warehouse combo bound to MaKhoTP.
            var m = MenuForms.Of("S06F_BK_LenhSX")
                 .Report(
                    new ReportDef()
                    .WithStore("S06S_GetList_LenhSX")
                    .WithSystemParam(true)
                    .WithSubTotalCols( "SoLuong", "SoLuongDaSX")
                    .AddCombo("LoaiCT", "Chọn loại xem", () => SysList.GetListLoaiLenhSX(), SqlDbType.NVarChar)
                    .AddLookup("MaDMSX", "Định mức sản xuất", "DinhMucSXLookup", null, SqlDbType.NVarChar)
                    .ComboKhoHang("MaKhoTP")
                    .ComboMaTP()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddComboInt("Type", "Chọn loại xem", () => DtCodeName("0", "Mặc định"), SqlDbType.Int))
                    .OnNewEdit(onNewEdit)
                    .OnCoppy(onCopy)
                    .Event("Tạo nhập thành phẩm", onTaoChungTu)
                    .Event("Kiểm tra số lượng đã Nhập TP", onUpdate)
                    .OnDelete((ctx) => PosBanHangs.DeleteLenhSX(ctx.g.ID1List, ctx.g.ID2List));
            
        }
        static void RunMRP(string id)
        {
            // The one-row SELECT only seeds the dialog's columns with defaults: today for both
            // dates, empty ID1 and MaTP, and quantity 0. The values the user enters are read back
            // from dt.Rows[0] on save.
            string sql = @"
                                SELECT getdate() as TuNgay,getdate() as DenNgay, '' as ID1,0 as SLSanXuat,'' as MaTP

                            ";
            // Each field is bound to a column of the seed row by name. A key such as ID1 or MaTP
            // must match a column in the SELECT above, or the OnSave handler's dt.Rows[0][...]
            // lookup for that key will not find it.
            DynamicViewDefinition view = DynamicViewDefinition.New("runTinhDinhMuc", "Nhu cầu cấp phát nguyên vật liệu")
                            .WithSqlSelect(sql)
                            .AddCustomDate("TuNgay", "Từ ngày", DateTime.Now)
                            .AddCustomDate("DenNgay", "Đến ngày", DateTime.Now)
                            .AddLookup("ID1", "Lệnh sản xuất", "LenhSXLookup", null, SqlDbType.NVarChar)
                            .ComboMaTP("MaTP", "Mã TP", "")
                            .AddNumber("SLSanXuat", "Số lượng sx", SqlDbType.Int, defaultValue: "")
                            .WithOnSave((parameters, dt) =>
                            {
                                // @ID1 is the order picked in the dialog (empty for none); the
                                // run also takes the date range, product and quantity entered.
                                Db.ProcNonQuery("S06S_TinhDMSX",
                                "@ID1", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["ID1"], ""),
                                "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Fields.ToDateTime(dt.Rows[0]["TuNgay"])),
                                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Fields.ToDateTime(dt.Rows[0]["DenNgay"])),
                                "@MaHang", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["MaTP"], ""),
                                "@SLSanXuat", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["SLSanXuat"], ""),
                                "@UserID", SqlDbType.NVarChar, GlobalRequest.Request.User,
                                "@MaNVLap", SqlDbType.NVarChar, GlobalRequest.Request.EmpID,
                                "@Type", SqlDbType.Int, 0,
                                "@LoaiCT", SqlDbType.NVarChar, "LSX");

                            });

            // Shows the dialog built above. The stored procedure S06S_TinhDMSX runs only from its
            // WithOnSave handler.
            DynamicViewFactory.ShowView(view);

        }


        private static void LoadRef()
        {
            // Registers the cross-reference under S01F_PhieuNhapKho, the key used by
            // xTraPhieuXuatKho. Its title reuses the caption of S01F_BK_PhieuXuatKho.g. Its one
            // item lists the non-cancelled S01T_PhieuNXCKho_INFO rows whose ID1Ref equals the id
            // passed in.
            Refs.Add("S01F_PhieuNhapKho")
                .WithOnTitle(g => I18n.GetFormCaption("S01F_BK_PhieuXuatKho.g"))
                .WithRefs(
                    Refs.RefItem("Danh sách phiếu xuất kho", "S01F_BK_PhieuXuatKho.g", LoadRefs.LoaiCT.XNVL)
                        .WithGetData(id => Db.QueryReturnTable($@"SELECT  a.* FROM dbo.S01T_PhieuNXCKho_INFO a WITH(NOLOCK) WHERE ID1Ref = @ID1 and isnull(a.huy,0) = 0", "@ID1", SqlDbType.NVarChar, id))
                );

        }
    }
}
