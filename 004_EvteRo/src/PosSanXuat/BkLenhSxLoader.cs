/*
 * Declares menu-bound loaders for production screens, each building a stored-procedure list or
 * report through the fluent ReportDef and then wiring the base class's new, edit, copy and delete
 * hooks plus named events to forms, SQL statements or dialogs. The order list opens
 * S06F_LenhSanXuat for new, edit and copy, and its events start a finished-goods receipt or
 * recount produced quantities from receipt lines. The second list has no child forms: new and copy
 * open a parameter dialog that runs S06S_TinhDMSX, edit hands off to BkTinhDinhLuongLoader, and
 * its events build issue vouchers or purchase requests from the selected rows. A plain report and
 * a reference loader listing issue vouchers linked by ID1Ref complete the set.
 */
using TalriRo;
using TalriRo.DataFuncs;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo;
using EvteRo.BanHang;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Kho;
using EvteRo.PosKho;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat
{
    [MenuForm("S06BK_LenhSX", "S06F_BK_LenhSX")]
    public class BkLenhSxLoader : BangKeLoader
    {
        // Báo cáo chính ----------------------------------------------------------
        protected override void ReportDef(ReportDef report)
        {
            // Rows come from S06S_GetList_LenhSX with the system date range, language and user;
            // SoLuong and SoLuongDaSX get subtotals, and the Type combo offers the single code 0.
            report.WithStore("S06S_GetList_LenhSX")
                .WithSystemParam(hasFromDate: true, hasToDate: true, hasLang: true, hasUser: true)
                .WithSubTotalCols("SoLuong", "SoLuongDaSX")
                .AddCombo("LoaiCT", "Chọn loại xem", () => SysList.GetListLoaiLenhSX(), dbType: System.Data.SqlDbType.NVarChar)
                .AddLookupKey("MaDMSX", "Định mức sản xuất", typeof(EvteRo.Lookup.Handlers.LookupDinhMucSX))
                .ComboKhoHang("MaKhoTP", "Mã kho", "", true)
                .ComboMaTP("MaTP", "Mã thành phẩm", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
                .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Mặc định"));
        }

        // Form con ---------------------------------------------------------------
        protected override Form OnCopyForm(ActionArgs ctx)
            => new S06F_LenhSanXuat(ctx.ID1, true );

        /// <summary>
        /// Edit and copy open the same form on the focused ID1; the boolean, true for copy and
        /// false here, is the only difference between them.
        /// </summary>
        protected override Form OnEditForm(ActionArgs ctx)
            => new S06F_LenhSanXuat(ctx.ID1, false );

        /// <summary>
        /// New opens the form with an empty ID and false.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx)
            => new S06F_LenhSanXuat("", false);

        //Xóa
        public override void OnDelete(ActionArgs ctx)
        {
            // Passes the lists of selected ID1 and ID2 values; unlike the second list, no posted
            // or linked-voucher check is made here first.
            PosBanHangs.DeleteLenhSX(ctx.ID1List, ctx.ID2List);

        }


        //Event  --------------------------------------

        public override void WithEvents()
        {
            // Events act on the grid's focused or selected rows through ctx (the grid the list hands on).
            Event("Tạo nhập thành phẩm", act_TaoNTP);
            Event("Kiểm tra số lượng đã Nhập TP", act_UpdateSLDaSX);
        }


        private void act_TaoNTP(ActionArgs ctx)
        {
            // Fetches the rows for one finished-goods receipt built from the focused order
            // (ctx.ID1), in the user's language, with type 0.
            var dtbSelect = Db.FetchTable("S06S_CreateVoucherNX", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@lang", SqlDbType.NVarChar, CurrentUser.Language, "@type", SqlDbType.Int, 0);
            // The lot text is the order's ID2, an underscore, then the current time formatted
            // yyMMdd_hhmmss, where hh is the 12-hour clock field.
            var lot = ctx.ID2 + "_" + DateTime.Now.ToString("yyMMdd_hhmmss");
            // Idlot and SoLot are both given the same lot value.
            DataUtil.AddColumnDf(dtbSelect, "Idlot", typeof(string), lot);
            DataUtil.AddColumnDf(dtbSelect, "SoLot", typeof(string), lot);
            
            // The load callback is assigned before the receipt is shown, so the form receives the
            // fetched rows, the LenhSanXuat voucher type and a note naming ID2.
            var phieu = S01F_PhieuNhapKho.NhapThanhPham("", false);
            phieu.OnLoadPNK = f => f.PTP_LSX(dtbSelect, VCTypes.LenhSanXuat, "Tạo từ lệnh sản xuất " + ctx.ID2);
            MainUI.ShowChungTu(phieu, null);
        }

        private void act_UpdateSLDaSX(ActionArgs ctx)
        {
            // SoLuongDaSX becomes the sum of SoLuong over non-cancelled receipt lines with loainx
            // 0 whose ID1Ref is this order; for example, uncancelled lines of 40 and 60 plus a
            // cancelled line of 10 give 100. With no matching lines, SQL SUM yields NULL.
            Db.ExecNonQuery("UPDATE dbo.S06T_LenhSX_INFO SET SoLuongDaSX = (SELECT SUM(ISNULL(SoLuong,0)) FROM dbo.S01T_PhieuNXCKho_ITEM with(nolock) WHERE ID1Ref = @ID1 and isnull(huy,0) = 0 and loainx = 0) WHERE ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, ctx.ID1);
            // The F6 action runs before the confirmation message is shown.
            ctx.btnF6_Click();
            Msg.Info("Cập nhật số lượng đã sản xuất thành công");
        }
    }

    [MenuForm("S06BK_TinhMRP", "S06F_BK_TinhMRP")]
    public class BkTinhMrpLoader : BangKeLoader
    {
        // Báo cáo chính ----------------------------------------------------------
        protected override void ReportDef(ReportDef report)
        {
            // Rows come from S06_GetList_MRP; TrangThaiCT is sent empty and Type as 0 without
            // being shown, and XuatNVL uses 2 for all, 0 for not yet issued and 1 for issued.
            report.WithStore("S06_GetList_MRP")
                .WithSystemParam(hasFromDate: true, hasToDate: true, hasLang: true, hasUser: true)
                .AddLookupKey("LoaiCT", "Chọn loại xem", typeof(EvteRo.Lookup.Handlers.LookupLoaiSX))
                .AddHidden("TrangThaiCT", SqlDbType.NVarChar, "")
                .AddLookupKey("ID1LSX", "Lệnh sản xuất", typeof(EvteRo.Lookup.Handlers.LenhSXLookup))
                .AddComboInt("XuatNVL", "Tình trạng xuất NVL", () => DbFuncs.DtCodeName("2", "Tất cả", "0", "Chưa tạo phiếu xuất", "1", "Đã tạo phiếu xuất"))
                .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
                .AddHidden("Type", SqlDbType.Int, 0)
                .ComboBoPhan("MaBP", "Bộ phận", "");
        }

        //Tạo mới chứng từ từ bảng kê , chỉnh sửa chứng từ , copy chứng từ
        // Form con ---------------------------------------------------------------
        protected override Form OnCopyForm(ActionArgs ctx)
           => null;

        /// <summary>
        /// All three form hooks return null; OnNew, OnEdit and OnCopy are overridden instead.
        /// </summary>
        protected override Form OnEditForm(ActionArgs ctx)
            => null;

        protected override Form OnNewForm(ActionArgs ctx)
            => null;


        // Override các chức năng lệnh -------------------------------------------

        public override void OnNew(ActionArgs ctx)
        {
            // Opens the calculation dialog, then runs the F6 action.
            runTinhDinhMuc(ctx, ctx.ID1);
            ctx.btnF6_Click();
        }

        public override void OnEdit(ActionArgs ctx)
        {
            // Without a focused ID1 nothing opens.
            if (string.IsNullOrEmpty(ctx.ID1))
                return;
            BkTinhDinhLuongLoader.ShowDsTinhDinhLuong(ctx);
        }


        public override void OnCopy(ActionArgs ctx)
        {
            // Copy behaves exactly like new: it opens the blank dialog rather than copying the
            // focused row.
            OnNew(ctx);
        }

        // Trước khi mở rowid được thiết lập
        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "ID1";
            g.Options.ColID = "ID1";
            // Rows are keyed by the ID1 column, with ID2 as the second key.
            g.Options.ColID2 = "ID2";

        }


        //Xóa
        public override void OnDelete(ActionArgs ctx)
        {
            //Nếu đã khóa sổ thì ko dc xóa
            var ghiSo = Fields.ToBool(Db.QueryScalar(@"SELECT isnull(GhiSo,0) GhiSo FROM dbo.S06T_TinhDinhLuong_INFO WHERE ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, ctx.ID), false);
            // A posted record (GhiSo set) cannot be deleted; the scalar is read with false as the
            // ToBool fallback.
            if (ghiSo)
            {
                Msg.Warning("Chứng từ đã ghi sổ vui lòng kiểm tra lại");
                return;
            }

            //Nếu có phát sinh chứng từ liên quan thì ko dc xóa (ở đây là phiếu xuất kho)
            var link = DataUtil.QueryValueList($@"SELECT ID2 FROM dbo.S01T_PhieuNXCKho_INFO WHERE ID1Ref = @ID1 and isnull(Huy,0) = 0 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ctx.ID1);
            // Any non-cancelled issue voucher whose ID1Ref is this record blocks deletion, and its
            // ID2 numbers are shown in the warning.
            if (!string.IsNullOrEmpty(link))
            {
                Msg.Warning("đã tạo phiếu xuất cho định mức này. Số phiếu xuất: " + link);
                return;
            }

            // The row is kept and only flagged Huy = 1, which the list's cancelled-voucher
            // checkbox is there to show.
            Db.ExecNonQuery(@"update dbo.S06T_TinhDinhLuong_INFO set Huy = 1 WHERE ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, ctx.ID);
            Msg.DeleteOk();
        }

        //Event  --------------------------------------

        public override void WithEvents()
        {
            // The event reuses OnEdit, so it also needs a focused ID1.
            Event("Chi tiết tính định mức", OnEdit);
            // Shows the issue vouchers linked to the record through ID1Ref.
            Event("Truy vấn phiếu xuất kho", RefS01F_PhieuNhapKho.Show);
            Event("Tạo xuất NVL", act_TaoPXKNVL);
            Event("Tạo yêu cầu mua hàng", act_TaoYCMH);
        }

        private void runTinhDinhMuc(ActionArgs ctx, string id)
        {
            // Seeds the dialog with one row: today for both dates, empty ID1 and MaTP, and
            // quantity 0.
            var cmd = $@"SELECT getdate() as TuNgay,getdate() as DenNgay, '' as ID1,0 as SLSanXuat,'' as MaTP";

            // On save, the first dialog row is passed to S06S_TinhDMSX. Dates go as SQL text and
            // the quantity goes as text. @ID1 is the order picked in the dialog (empty for none).
            var parameters = DynamicViewDefinition.New("runTinhDinhMuc", "Nhu cầu cấp phát nguyên vật liệu")
            .WithSqlSelect(cmd)
            .AddCustomDate("TuNgay", "Từ ngày", DateTime.Now)
            .AddCustomDate("DenNgay", "Đến ngày", DateTime.Now)
            .AddLookupKey("ID1", "Lệnh sản xuất", typeof(EvteRo.Lookup.Handlers.LenhSXLookup))
            .ComboMaTP("MaTP", "Mã TP", "")
            .AddNumber("SLSanXuat", "Số lượng sx", SqlDbType.Int)
            .WithOnSave((view, dt) => Db.ProcNonQuery("S06S_TinhDMSX",
                            "@ID1", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["ID1"], ""),
                            "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Fields.ToDateTime(dt.Rows[0]["TuNgay"])),
                            "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Fields.ToDateTime(dt.Rows[0]["DenNgay"])),
                            "@MaHang", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["MaTP"], ""),
                            "@SLSanXuat", SqlDbType.NVarChar, Fields.ToText(dt.Rows[0]["SLSanXuat"], ""),
                            "@UserID", SqlDbType.NVarChar, CurrentUser.User,
                            "@MaNVLap", SqlDbType.NVarChar, CurrentUser.EmpID,
                            "@Type", SqlDbType.Int, 0,
                            "@LoaiCT", SqlDbType.NVarChar, "LSX"
                            )
                        );
            // The dialog is owned by ctx.Owner; the stored procedure runs only through its save
            // action.
            DynamicView.ShowView(ctx.Owner, parameters);

        }

        private void act_TaoPXKNVL(ActionArgs ctx)
        {
            var phieu = new S01F_PhieuXuatKho();
            // The callback hands over the ID1 and ID2 lists of all selected rows, so one issue
            // voucher can draw on several calculations.
            phieu.OnLoadPXK = f => f.FromTDM(ctx.ID1List, ctx.ID2List);
            ctx.ShowForm(phieu);
        }
        private void act_TaoYCMH(ActionArgs ctx)
        {

            var phieu = new EvteRo.Pos_MuaHang.S03F_YeuCauMuaHang();
            // Uses the same selected ID1 and ID2 lists as the issue voucher, this time to fill a
            // purchase request.
            phieu.OnLoadYCMH = f => f.FromTDM(ctx.ID1List, ctx.ID2List);
            ctx.ShowForm(phieu);
        }

    }

    [MenuForm("S06R_ChiTietLSX", "S06R_ChiTietLSX")]
    public class BcChiTietLSXLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The production orders' lines in the period, one goods item or all.
            report.WithStore("S06R_ChiTietLSX")
                .WithSystemParam(hasFromDate: true, hasToDate: true, hasLang: true, hasUser: true)
                .ComboMaHang("MaHang", "Mã hàng", "", true);
        }
    }

    /// <summary>
    /// Reference loader titled with the issue-voucher list caption; its single item, typed
    /// LoaiCT.XNVL, loads non-cancelled S01T_PhieuNXCKho_INFO rows whose ID1Ref equals the
    /// requested id.
    /// </summary>
    public class RefS01F_PhieuNhapKho : IRefInfoLoader
    {
        public RefInfo GetInfo()
        => new RefInfo().WithOnTitle(g => I18n.GetFormCaption("S01F_BK_PhieuXuatKho.g"))
                .WithRefs
                (
                    Refs.RefItem("Danh sách phiếu xuất kho", "S01F_BK_PhieuXuatKho.g", TalriRo.DataFuncs.LoadRefs.LoaiCT.XNVL)
                        .WithGetData(id => Db.QueryReturnTable(
                             @"SELECT  a.* FROM dbo.S01T_PhieuNXCKho_INFO a WITH(NOLOCK) WHERE ID1Ref = @ID1 and isnull(a.huy,0) = 0", 
                                "@ID1", SqlDbType.NVarChar, id))
                );

        public static void Show(ActionArgs ctx)
        {
            // A new loader instance is created on each call and passed with ctx to Refs.Show.
            Refs.Show(ctx, new RefS01F_PhieuNhapKho());
        }
    }
}
