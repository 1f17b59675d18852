/*
 * Builds the purchase-order and purchase-request list screens, each registered as a menu form
 * through `MenuForm`. Each adapter's `ReportDef` chains together a stored procedure, the subtotal
 * columns, the filter combos and hidden parameters. The form hooks open the editing form for the
 * selected row's ID1, and `OnDelete` works from the grid's ID lists. `WithEvents` registers named
 * actions; some are added only when `PosThietLap.AP_CloseOrder` or `Approver.IsApprover` is true
 * when it runs.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using DataFuncs = TalriRo.DataFuncs;

namespace EvteRo.PosMuaHang
{
    #region Debt

    [MenuForm("lblS304_BKDonDathang", "S03F_BK_DonDatHang")]
    public class BkDonHangMuaAdapter : BangKeAdapter
    {
        /// <summary>
        /// `ReportDef` is expression-bodied, so a new definition is built on every read. The hidden
        /// Type value `PosBKMasterType.DonHangMua` selects which master rows the shared
        /// `sp_GetList_Master` store returns, and LoaiCT is passed empty.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithSyncAdapter(typeof(DataSync.SyncDonHangMua)).WithStore("sp_GetList_Master").WithSystemParam().WithSubTotalCols("TienHang", "TienCoc", "TongTien").ComboNCC().ComboNhomKH().ComboKhoHang().ComboNhanVien("NVLP", "NV Lập phiếu").ComboNhanVien("NVKD", "NV mua").ComboChiNhanh().ComboBoPhan().CheckboxHuy()
            .AddHidden("Type", SqlDbType.Int, PosBKMasterType.DonHangMua).AddHidden("LoaiCT", SqlDbType.NVarChar, "");

        /// <summary>
        /// Copy and edit both open the same form on ctx.ID1. Only the copy hook passes true; new
        /// passes an empty ID1 and false.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_DonHang(ctx.ID1, true);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_DonHang(ctx.ID1, false);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_DonHang("", false);
        }

        public override void OnDelete(ActionArgs ctx)
        {
            // Deletion takes ID1List and ID2List from ctx.g rather than the single ctx.ID1 that
            // the form hooks use.
            Pos_MuaHang.PosMuaHangs.DeleteDonHangMua(ctx.g.ID1List, ctx.g.ID2List);
        }

        public override void WithEvents()
        {
            Event("Truy vấn đơn hàng bán", TruyVanDonHangBan);
            Event("Kiểm tra tổng tiền chứng từ", (ctx) => Pos_BanHang.PosBanHangs.UpdateTongTien_Info(4, ""));

            // The close action exists only if this setting is true when `WithEvents` runs. After
            // closing, btnF6_Click is invoked, the same callback the approval actions run when
            // they finish.
            if (PosThietLap.AP_CloseOrder == true)
            {
                Event("Đóng đơn hàng ", (ctx) =>
                {
                    Pos_MuaHang.PosMuaHangs.AP_CloseOrder(ctx.ID1);
                    ctx.btnF6_Click();
                });
            }
        }

        /// <summary>
        /// Internal so the detail adapter below can register it too. It copies the current row's
        /// ID1Ref and ID2Ref into the FormRef's Code and Name, then starts the target form before
        /// showing it.
        /// </summary>
        internal static void TruyVanDonHangBan(ActionArgs ctx)
        {
            DataFuncs.FormRef frm = new DataFuncs.FormRef();
            frm.Code = CoreCols.GetString("ID1Ref", ctx.g);
            frm.Name = CoreCols.GetString("ID2Ref", ctx.g);
            frm.Start(ctx.g, "S04F_DonDatHangBan");
            frm.Show();
        }
    }


    [MenuForm("lblS304_BKCTDonDathang", "S03F_BK_DonDatHangCT")]
    public class BkDonHangMuaCtAdapter : BangKeAdapter
    {
        /// <summary>
        /// Unlike the master adapter, Type is not fixed here: the user picks code 10 or 11 from a
        /// combo, and LoaiCT stays a hidden empty string.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Detail").WithSystemParam().WithSubTotalCols("ThanhTien","SoLuong").ComboNCC().ComboNhomKH().ComboMaHang().ComboNhomHang().ComboKhoHang().ComboNhanVien().ComboNhanVien("NVLP", "NV Lập phiếu").ComboLotDate().ComboMauSac().ComboSize().ComboChiNhanh().ComboBoPhan().CheckboxHuy()
            .AddHidden("LoaiCT", SqlDbType.NVarChar, "").AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("10", "Xem theo ngày nhận hàng", "11", "Xem theo ngày lập đơn hàng"));

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_DonHang(ctx.ID1, true);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_DonHang(ctx.ID1, false);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_DonHang("", false);
        }

        public override void OnDelete(ActionArgs ctx)
        {
        }

        public override void WithEvents()
        {
            // Reuses the master adapter's query action; this list registers no total-check action.
            Event("Truy vấn đơn hàng bán", BkDonHangMuaAdapter.TruyVanDonHangBan);

            if (PosThietLap.AP_CloseOrder == true)
            {
                Event("Đóng đơn hàng ", (ctx) =>
                {
                    Pos_MuaHang.PosMuaHangs.AP_CloseOrder(ctx.ID1);
                    ctx.btnF6_Click();
                });
            }
        }
    }

    #endregion

    #region PO

    [MenuForm("lblS03F_BK_YCMuaHangCT", "S03F_BK_YCMuaHangCT")]
    public class BkYeuCauMuaHangCtAdapter : BangKeAdapter
    {
        /// <summary>
        /// Type is chosen by the user from codes 13 and 14, and LoaiCT is hidden and empty.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Detail").WithSystemParam().WithSubTotalCols("ThanhTien", "SoLuong").AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("13", "Xem theo ngày lập", "14", "Xem theo ngày cần hàng")).ComboNCC().ComboNhomKH().ComboMaHang().ComboNhomHang().ComboKhoHang().ComboNhanVien().ComboNhanVien("NVLP", "NV Lập phiếu").ComboLotDate().ComboMauSac().ComboSize().ComboChiNhanh().ComboBoPhan().CheckboxHuy().AddHidden("LoaiCT", SqlDbType.NVarChar, "");

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            // All three hooks pass "YCMH", the same document code used by the approval calls and
            // by `KhaiBaoDuyet`.
            return PosForm.MuaHang_YCMuaHang(ctx.ID1, true, "YCMH");
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_YCMuaHang(ctx.ID1, false, "YCMH");
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_YCMuaHang("", false, "YCMH");
        }

        public override void OnDelete(ActionArgs ctx)
        {
            // Besides the ID lists, the current row's ApprovalStatus is read as an int and passed
            // to the delete.
            Pos_MuaHang.PosMuaHangs.DeleteYeuCauMuaHang(ctx.g.ID1List, ctx.g.ID2List, CoreCols.GetInt("ApprovalStatus", ctx.g));
        }

        public override void WithEvents()
        {
            Event("Khai báo duyệt", KhaiBaoDuyet);
            Event("Tạo đơn hàng mua", TaoDonHangMua);
            Event("Truy vấn đơn hàng mua", TruyVanDonHangMua);

            // These four actions exist only for approvers. `Release` and `Approval` each get ID1,
            // "YCMH", a status code and a callback that runs btnF6_Click.
            if (Approver.IsApprover)
            {
                Event("Đề nghị duyệt ", (ctx) =>
                {
                    Approver.Release(ctx.ID1, "YCMH", "3", () => ctx.btnF6_Click());
                });
                Event("Xét duyệt ", (ctx) =>
                {
                    Approver.Approval(ctx.ID1, "YCMH", "97", () => ctx.btnF6_Click());
                });
                Event("Hủy đề nghị duyệt ", (ctx) =>
                {
                    Approver.Release(ctx.ID1, "YCMH", "1", () => ctx.btnF6_Click());
                });
                Event("Hủy xét duyệt ", (ctx) =>
                {
                    Approver.Approval(ctx.ID1, "YCMH", "99", () => ctx.btnF6_Click());
                });
            }
        }

        /// <summary>
        /// Same steps as `TruyVanDonHangBan`, but it opens S03F_DonDatHangMua.
        /// </summary>
        private static void TruyVanDonHangMua(ActionArgs ctx)
        {
            DataFuncs.FormRef frm = new DataFuncs.FormRef();
            frm.Code = CoreCols.GetString("ID1Ref", ctx.g);
            frm.Name = CoreCols.GetString("ID2Ref", ctx.g);
            frm.Start(ctx.g, "S03F_DonDatHangMua");
            frm.Show();
        }

        private static void TaoDonHangMua(ActionArgs ctx)
        {
            // ApprovalStatus is read here as a string, whereas `OnDelete` reads it as an int.
            Pos_MuaHang.PosMuaHangs.CreateDHM_FromYCMH(ctx.g.ID1, CoreCols.GetString("ApprovalStatus", ctx.g));
        }

        private static void KhaiBaoDuyet(ActionArgs ctx)
        {
            // If `GetSingle` returns null, `?.` skips the SQL and defaults, but Show still runs.
            // `WithDfValue` takes name/value pairs: LoaiCT, tblInfo, fKey, CapDuyet and NgayHT,
            // the last being the current local time as yyyy-MM-dd HH:mm:ss.
            DMChung.GetSingle("S00F_KhaiBaoDuyet")?.WithSQL(@"
                       select * from S00T_KhaiBaoDuyet where  LoaiCT = 'YCMH'
                ").WithDfValue("LoaiCT", "YCMH", "tblInfo", "S03T_YCMuaHang_INFO", "fKey", "ID1", "CapDuyet", "1", "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ctx.ShowForm(DMChung.Show("S00F_KhaiBaoDuyet"));
        }
    }
    #endregion
}
