/*
 * Defines the warehouse-receipt listing screens: a master list of receipt slips, its line-item
 * detail list, and a master list of finished-goods receipts. Each adapter is placed on a menu
 * through MenuForm. Each one describes its filters, stored procedure, subtotal columns and hidden
 * type parameters in a ReportDef, which the BangKeAdapter base uses to query and show rows. Row
 * actions open the shared Kho_NhapKho form with the document code PNK or NTP, and deletions go
 * through PosKhos.DeletePNK. Extra toolbar events either create an issue slip from a receipt or
 * open the material issue slip linked to a finished-goods receipt.
 */
using System;
using System.Windows.Forms;
using System.Data;
using PrineVo.Reports;
using EvteRo.Pos_Kho;
using PrineVo;

using EvteRo.DataSync;
using static PrineVo.Views;

namespace EvteRo.PosKho
{

    [MenuForm("lblS404_BKPhieuNhapKho", "S01F_BK_PhieuNhapKho_PNK")]
    public class BkPhieuNhapKhoAdapter : BangKeAdapter
    {

        public override ReportDef ReportDef
        {
            get
            {
                // A new definition is built on every read of the property. The hidden Type value
                // picks the master-list kind for the shared sp_GetList_Master procedure. The
                // LoaiCT combo offers the PNK and NTP codes, with the empty code labelled as all.
                // That list is passed as a lambda rather than a ready table, so DtCodeName runs
                // only when ReportDef invokes it.
                return new ReportDef()
                    .WithSyncAdapter(typeof(SyncNhapXuatKho))
                    .WithStore("sp_GetList_Master")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("TongSL", "TongTien")
                    .ComboDoiTuong()
                    .ComboNhomKH("NhomKH", "Nhóm KH/NCC/NV")
                    .ComboKhoHang("MaKho", "Kho nhập", "")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboNhanVien("NVKD", "NV Kinh doanh")
                    .ComboChiNhanh()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.NhapKho)
                    .AddComboText("LoaiCT", "Loại chứng từ", () => DbFuncs.DtCodeName(VCTypes.PhieuNhapKho, "Phiếu nhập kho kho", VCTypes.NhapThanhPham, "Phiếu nhập thành phẩm", "", "Tất cả"), SqlDbType.NVarChar);

            }
        }

        #region Form & Event
        /// <summary>
        /// Copy and new pass true as the last argument and edit passes false; copy reuses the
        /// selected row's ID1 while new passes an empty ID.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho(ctx.ID1, null, "PNK", true);
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho(ctx.ID1, null, "PNK", false);
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho("", null, "PNK", true);
        }
        /// <summary>
        /// Both the ID1 and ID2 lists of the selected rows are handed to PosKhos.DeletePNK in one
        /// call.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            PosKhos.DeletePNK(ctx.g.ID1List, ctx.g.ID2List);
        }
        public override void WithEvents()
        {
            this.Event("Tạo phiếu xuất kho", TaoPXK);
        }
        /// <summary>
        /// Builds an issue slip from the selected receipt: its items are loaded by ID1 and passed
        /// to PosKhos.Create_PXK with the receipt voucher type and a note quoting the receipt's
        /// ID2. The detail adapter registers this same method.
        /// </summary>
        internal static void TaoPXK(ActionArgs ctx)
        {
            // Single quotes in ID1 are doubled so the value stays inside the SQL string literal,
            // for example O'K becomes O''K; appending "" turns a null ID1 into an empty string
            // before Replace runs.
            DataTable dtData = Db.FetchTable("S01S_GetDataItem_PhieuNhapKho @ID1 = '" + (ctx.g.ID1 + "").Replace("'", "''") + "'");
            PosKhos.Create_PXK(dtData, VCTypes.PhieuNhapKho, "Tạo từ nhập kho " + ctx.g.ID2);
        }
        #endregion
    }


    [MenuForm("lblS404_BKCTPhieuNhapKho", "S01F_BK_PhieuNhapKhoCT_PNK")]
    public class BkPhieuNhapKhoCtAdapter : BangKeAdapter
    {
        public override ReportDef ReportDef
        {
            get
            {
                // Unlike the master list, this one reads sp_GetList_Detail, has no sync adapter,
                // adds item, item group, lot, colour and size filters, and fixes LoaiCT to PNK
                // instead of offering a choice.
                return new ReportDef()
                    .WithStore("sp_GetList_Detail")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("TongSL", "TongTien")
                    .ComboDoiTuong()
                    .ComboNhomKH("NhomKH", "Nhóm KH/NCC/NV")
                    .ComboMaHang()
                    .ComboNhomHang()
                    .ComboKhoHang("MaKho", "Kho nhập", "")
                    .ComboNhanVien("NVKD", "Nhân viên KD")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboLotDate("IdLot", "Số lô")
                    .ComboMauSac()
                    .ComboSize()
                    .ComboChiNhanh()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKDetailType.NhapKho)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "PNK");

            }
        }

        #region Form & Event
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho(ctx.ID1, null, "PNK", true);
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho(ctx.ID1, null, "PNK", false);
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho("", null, "PNK", true);
        }
        public override void OnDelete(ActionArgs ctx)
        {
            PosKhos.DeletePNK(ctx.g.ID1List, ctx.g.ID2List);
        }
        public override void WithEvents()
        {
            this.Event("Tạo phiếu xuất kho", BkPhieuNhapKhoAdapter.TaoPXK);
        }
        #endregion
    }

    [MenuForm("lblS404_BKPhieuNhapTP", "S01F_BK_PhieuNhapKho_NTP")]
    public class BkPhieuNhapKhoThanhPhamAdapter : BangKeAdapter
    {

        public override ReportDef ReportDef
        {
            get
            {
                // Mirrors the PNK master list but sends the finished-goods Type, has no sync
                // adapter, and lists NTP before PNK in the LoaiCT combo.
                return new ReportDef()
                    .WithStore("sp_GetList_Master")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols("TongSL", "TongTien")
                    .ComboDoiTuong()
                    .ComboNhomKH("NhomKH", "Nhóm KH/NCC/NV")
                    .ComboKhoHang("MaKho", "Kho nhập")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboNhanVien("NVKD", "NV Kinh doanh")
                    .ComboChiNhanh()
                    .ComboBoPhan()
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.NhapKhoTP)
                    .AddComboText("LoaiCT", "Loại chứng từ", () => DbFuncs.DtCodeName(VCTypes.NhapThanhPham, "Phiếu nhập thành phẩm", VCTypes.PhieuNhapKho, "Phiếu nhập kho kho", "", "Tất cả"), SqlDbType.NVarChar);

            }
        }

        #region Form & Event
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho(ctx.ID1, null, "NTP", true);
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho(ctx.ID1, null, "NTP", false);
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosForm.Kho_NhapKho("", null, "NTP", false);
        }
        public override void OnDelete(ActionArgs ctx)
        {
            PosKhos.DeletePNK(ctx.g.ID1List, ctx.g.ID2List);
        }
        public override void WithEvents()
        {
            this.Event("Truy vấn phiếu xuất NVL", TruyVanXNVL);
        }
        /// <summary>
        /// Looks up the material issue slip tied to the selected finished-goods receipt. The row's
        /// ID2 is passed together with the names S01T_PhieuNXCKho_INFO, Field2 and ID1 to
        /// DataUtil.getDataColFrmOneField, and the returned string is used as the issue slip ID.
        /// </summary>
        internal static void TruyVanXNVL(ActionArgs ctx)
        {
            string id1 = ctx.ID2;
            string idPXK = DataUtil.getDataColFrmOneField("S01T_PhieuNXCKho_INFO", "Field2", id1, "ID1");
            // A null, empty or blank result shows an information message and returns, so
            // Kho_XuatKho is not opened with an unusable ID.
            if (string.IsNullOrEmpty(idPXK) || string.IsNullOrWhiteSpace(idPXK)) { Msg.Info("Không tìm thấy phiếu xuất NVL cho phiếu NTP này. Vui lòng kiểm tra lại", ""); return; }


            ctx.ShowForm(PosForm.Kho_XuatKho(idPXK, null, false));
        }
        #endregion
    }
}
