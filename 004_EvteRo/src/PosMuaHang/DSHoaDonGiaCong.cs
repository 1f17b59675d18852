/*
 * Defines four purchasing listing screens: master and line-item lists of HDGC purchase invoices,
 * and master and line-item lists of returns to suppliers. Each adapter is placed on a menu by
 * MenuForm and supplies a ReportDef. That definition names the stored procedure, the subtotal
 * columns and the supplier, warehouse, staff and branch filters. Hidden Type and LoaiCT values go
 * to the shared sp_GetList_Master or sp_GetList_Detail procedure. Copy, edit and new open either
 * the purchase invoice form with code HDGC or the supplier return form, and deletes are passed to
 * PosMuaHangs with both ID lists of the selected rows.
 */
using System;
using System.Windows.Forms;
using System.Data;
using PrineVo.Reports;
using EvteRo.Pos_MuaHang;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.PosMuaHang
{
    [MenuForm("lblS305_BKHoaDonGC", "S03F_BK_HoaDonMuaHang_HDGC")]
    public class BkHoaDonGiaCongAdapter : BangKeAdapter
    {

        public override ReportDef ReportDef
        {
            get
            {
                // Subtotals cover goods amount, cost and total. LoaiCT is sent as the hidden value
                // HDGC alongside the HoaDonGiaCong master Type. Unlike the supplier return list
                // below, no sync adapter is attached.
                return new ReportDef()
                    .WithStore("sp_GetList_Master")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("TienHang", "ChiPhi", "TongTien")
                    .ComboNCC()
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp")
                    .ComboKhoHang()
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboNhanVien("NVKD", "NV mua")
                    .ComboChiNhanh()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.HoaDonGiaCong)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDGC");

            }
        }

        #region Form & Event
        /// <summary>
        /// Copy and new pass true as the second argument and edit passes false; new starts from an
        /// empty ID instead of the selected row's ID1.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua(ctx.ID1, true, "HDGC");
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua(ctx.ID1, false, "HDGC");
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua("", true, "HDGC");
        }
        /// <summary>
        /// Both ID lists of the selected rows go to PosMuaHangs.DeleteHoaDonMua in one call, so
        /// every selected row is handed over together.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            PosMuaHangs.DeleteHoaDonMua(ctx.g.ID1List, ctx.g.ID2List);
        }
        public override void WithEvents()
        {
            this.Event("Truy vấn đơn hàng", TruyVanDonHang);
        }
        //Truy vấn đơn hàng
        internal static void TruyVanDonHang(ActionArgs ctx)
        {
            // The purchase order ID is resolved from the invoice's ID1 by
            // PosMuaHangs.GetIDDonHangOfHoaDon and the order form is opened with false. The detail
            // adapter registers this same method, so both lists open the order the same way.
            ctx.ShowForm(PosForm.MuaHang_DonHang(PosMuaHangs.GetIDDonHangOfHoaDon(ctx.ID1), false));
        }
        #endregion
    }

    [MenuForm("lblS305_BKCTHoaDonGC", "S03F_BK_HoaDonMuaHangCT_HDGC")]
    public class BkHoaDonGiaCongCtAdapter : BangKeAdapter
    {
        public override ReportDef ReportDef
        {
            get
            {
                // Reads sp_GetList_Detail with the detail Type and adds item, item group, lot,
                // colour and size filters to the master list's set, keeping the same HDGC code.
                return new ReportDef()
                    .WithStore("sp_GetList_Detail")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("TienHang", "ChiPhi", "TongTien")
                    .ComboNCC()
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp")
                    .ComboMaHang()
                    .ComboNhomHang()
                    .ComboKhoHang("MaKho", "Kho nhập")
                    .ComboNhanVien("NVKD", "Kho xuất")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboLotDate("IdLot", "Số lô")
                    .ComboMauSac()
                    .ComboSize()
                    .ComboChiNhanh()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKDetailType.HoaDonGiaCong)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDGC");

            }
        }

        #region Form & Event
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua(ctx.ID1, true, "HDGC");
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua(ctx.ID1, false, "HDGC");
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_HDMua("", true, "HDGC");
        }
        public override void OnDelete(ActionArgs ctx)
        {
            PosMuaHangs.DeleteHoaDonMua(ctx.g.ID1List, ctx.g.ID2List);
        }
        public override void WithEvents()
        {
            // Reuses the master adapter's handler instead of defining its own, so a change there
            // affects both lists.
            this.Event("Truy vấn đơn hàng", BkHoaDonGiaCongAdapter.TruyVanDonHang);
        }
        #endregion
    }

    [MenuForm("lblS306_BKTraHangNCC", "S03F_BK_PhieuTraHangNCC")]
    public class BkTraHangNccAdapter : BangKeAdapter
    {

        public override ReportDef ReportDef
        {
            get
            {
                // This return list attaches the SyncPhieuTraNCC sync adapter, which the return
                // detail list does not. LoaiCT is sent as an empty string rather than a document
                // code, so the TraHangNCC Type is the only value here that names the document
                // kind.
                return new ReportDef()
                    .WithSyncAdapter(typeof(DataSync.SyncPhieuTraNCC))
                    .WithStore("sp_GetList_Master")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("TienHang", "TongTien")
                    .ComboNCC()
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp")
                    .ComboKhoHang()
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboNhanVien("NVKD", "NV mua")
                    .ComboChiNhanh()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.TraHangNCC)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "");

            }
        }

        #region Form & Event
        /// <summary>
        /// Copy, edit and new all pass false. Copy and edit make the identical call with the
        /// selected row's ID1, and only new differs by passing an empty ID.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_TraHangNCC(ctx.ID1, false);
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_TraHangNCC(ctx.ID1, false);
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_TraHangNCC("", false);
        }
        /// <summary>
        /// Deletion goes to PosMuaHangs.DeleteTraHangNCC rather than the invoice delete, again with
        /// both ID lists of the selected rows.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            PosMuaHangs.DeleteTraHangNCC(ctx.g.ID1List, ctx.g.ID2List);
        }
        /// <summary>
        /// Only defers to the base class, so this adapter adds no events of its own; the detail
        /// adapter below does not override WithEvents at all.
        /// </summary>
        public override void WithEvents()
        {
            base.WithEvents();
        }
        #endregion
    }

    [MenuForm("lblS306_BKCTTraHangNCC", "S03F_BK_PhieuTraHangNCCCT")]
    public class BkTraHangNccCtAdapter : BangKeAdapter
    {
        public override ReportDef ReportDef
        {
            get
            {
                // Uses the same filter set as the HDGC detail list, but with the detail TraHangNCC
                // Type, an empty LoaiCT and no sync adapter.
                return new ReportDef()
                    .WithStore("sp_GetList_Detail")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("TienHang", "TongTien")
                    .ComboNCC()
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp")
                    .ComboMaHang()
                    .ComboNhomHang()
                    .ComboKhoHang("MaKho", "Kho nhập")
                    .ComboNhanVien("NVKD", "Nhân viên KD")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboLotDate("IdLot", "Số lô")
                    .ComboMauSac()
                    .ComboSize()
                    .ComboChiNhanh()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKDetailType.TraHangNCC)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "");

            }
        }

        #region Form & Event
        /// <summary>
        /// Form and delete handlers match the master return adapter, so rows in either list open
        /// and delete the same supplier return form and records.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_TraHangNCC(ctx.ID1, false);
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_TraHangNCC(ctx.ID1, false);
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.MuaHang_TraHangNCC("", false);
        }
        public override void OnDelete(ActionArgs ctx)
        {
            PosMuaHangs.DeleteTraHangNCC(ctx.g.ID1List, ctx.g.ID2List);
        }
        #endregion
    }

}
