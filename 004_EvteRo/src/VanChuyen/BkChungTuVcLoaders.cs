// Transport listings named by the transport menu (ModuleVanTai): freight price
// lists, transport orders, dispatch orders, settlements and repair slips. They follow the
// registrations of the same screens in Modules/BKVanChuyen.cs and the sibling loaders
// (BkTuyenGhLoader, BkDinhMucDauXeLoader).
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using EvteRo.Pos_VanChuyen;

namespace EvteRo.VanChuyen
{
    /// <summary>
    /// Freight price lists. Master data, so Huy is a fixed hidden "0" and both dates are hidden.
    /// </summary>
    [MenuForm("lblLG_DMBangGiaVC", "BK_LG_DMBangGiaVC")]
    public class BkDmBangGiaVcLoader : BangKeLoader
    {
        /// <summary>
        /// The price list is master data: it uses one procedure, passes three system-parameter
        /// flags where the document listings pass four, and adds no filters.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LG_GetList_DMBangGiaVC")
                .WithSystemParam(true, true, true)
                .AddHidden("Huy", SqlDbType.NVarChar, "0")
                .WithVisibleFromDate(false)
                .WithVisibleToDate(false);
        }

        /// <summary>
        /// Copy and edit open the same selected ID1 and differ only in the boolean, which is true
        /// for a copy. A new price list opens with an empty ID.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => new LG_BangGiaVC(ctx.ID1, true);

        protected override Form OnEditForm(ActionArgs ctx) => new LG_BangGiaVC(ctx.ID1, false);

        protected override Form OnNewForm(ActionArgs ctx) => new LG_BangGiaVC("", false);

        public override void OnDelete(ActionArgs ctx)
        {
            // Only the single PolicyID key goes to Logistics.DeleteBangGiaVC, unlike the document
            // listings, which also pass ID2. ctx.btnF6_Click is handed over as a callback rather
            // than called here.
            Logistics.DeleteBangGiaVC(ctx.ID1, () => ctx.btnF6_Click());
        }

        /// <summary>
        /// A price list is keyed by PolicyID alone.
        /// </summary>
        public override void OnGridOptions(AdaGrid g)
        {
            // Both key columns point at PolicyID because a price list has no second key; the
            // document listings use separate ID1 and ID2 columns.
            g.Options.ColID = "PolicyID";
            g.Options.ColID2 = "PolicyID";
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            // Kept identical to OnGridOptions so the flat grid reports the same key as the regular
            // grid.
            g.ColID = "PolicyID";
            g.ColID2 = "PolicyID";
        }

        public override void WithEvents()
        {
            // Both extra actions work on ctx.ID1 and open a single-table editor for rows that
            // belong to that price list.
            Event("Chi tiết bảng giá", actionChiTiet);
            Event("Đối tượng áp giá", actionDoiTuong);
        }

        private void actionChiTiet(ActionArgs ctx)
        {
            // With a null or empty ID1 nothing opens, so the editor never loads lines for an empty
            // PolicyID.
            if (string.IsNullOrEmpty(ctx.ID1)) return;
            // Edits S00T_SalesPoliciesLines for one PolicyID. The same ID goes to WithDfValue for
            // PolicyID, and its single quotes are doubled so the value stays inside one quoted SQL
            // literal. MaTuyenGH is the column marked not-null, and routes and vehicle types get
            // lookup combos.
            ActionDMItem di = DmSingleLoader.SingleItem("S00T_SalesPoliciesLines", "S00T_SalesPoliciesLines", "Chi tiết bảng giá vận chuyển")
                .WithColID("ID").WithColNotNull("MaTuyenGH")
                .WithGrid("LG_BangGiaVC.g")
                .WithDfValue("PolicyID", ctx.ID1)
                .WithComboEditor("MaTuyenGH", "LookupGridTuyenGiaoHangGiaVC")
                .WithComboEditor("MaLoaiXe", "LookupLoaiXe")
                .WithSQL("select * from S00T_SalesPoliciesLines where PolicyID='" + ctx.ID1.Replace("'", "''") + "'");
            ctx.ShowDMSingle(di);
        }

        private void actionDoiTuong(ActionArgs ctx)
        {
            if (string.IsNullOrEmpty(ctx.ID1)) return;
            // The same ID1 is matched against MaBG here rather than PolicyID, because
            // S00T_KhachHang_BG names its price-list column MaBG. Quotes are doubled the same way
            // as in actionChiTiet.
            ActionDMItem di = DmSingleLoader.SingleItem("S00T_KhachHang_BG", "S00T_KhachHang_BG", "Đối tượng áp giá")
                .WithColID("ID").WithColNotNull("MaKH")
                .WithGrid("S00T_KhachHang_BG.g")
                .WithDfValue("MaBG", ctx.ID1)
                .WithComboEditor("MaKH", "LookupKhachHangFull")
                .WithSQL("select * from S00T_KhachHang_BG where MaBG='" + ctx.ID1.Replace("'", "''") + "'");
            ctx.ShowDMSingle(di);
        }
    }

    /// <summary>
    /// Transport orders, dispatch orders and settlements share the same filters and subtotal
    /// columns. The hidden Type tells the procedure which kind of list to return.
    /// </summary>
    public abstract class BkChungTuVcLoader : BangKeLoader
    {
        /// <summary>
        /// Supplied by each subclass and read inside ReportDef. StoreName picks the procedure, and
        /// LoaiBangKe is cast to the hidden Type integer, for example LG_BKType.LenhDieuXe for
        /// dispatch orders.
        /// </summary>
        protected abstract string StoreName { get; }
        protected abstract LG_BKType LoaiBangKe { get; }

        protected override void ReportDef(ReportDef report)
        {
            // Document listings pass four system-parameter flags and subtotal the money, quantity
            // and weight columns named here.
            report
                .WithStore(StoreName)
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "ThanhTienVC", "ThanhTien", "SoLuong", "TrongLuong");
            // The employee combo is added twice: once with its defaults and once for NVKD,
            // labelled as the sales employee. The LoaiCT list is always read for
            // LG_DonHangVC_INFO, so dispatch orders and settlements offer the same document types
            // as transport orders.
            report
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
                .AddHidden("Type", SqlDbType.Int, (int)LoaiBangKe)
                .AddCombo("LoaiCT", "Loại C.Từ", () => SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO"), SqlDbType.NVarChar);
        }

        public override void OnGridOptions(AdaGrid g)
        {
            // Document rows carry a two-part key, and each subclass's OnDelete passes both ID1 and
            // ID2 to Logistics.
            g.Options.ColID = "ID1";
            g.Options.ColID2 = "ID2";
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "ID1";
            g.ColID2 = "ID2";
        }
    }

    [MenuForm("BKLG_DonHangVC_INFO", "BK_LG_DonHangVC_INFO")]
    public class BkDonHangVcLoader : BkChungTuVcLoader
    {
        /// <summary>
        /// Only the procedure name, list kind, forms and delete call differ from the shared base.
        /// </summary>
        protected override string StoreName => "LG_GetList_DonHangVC";
        protected override LG_BKType LoaiBangKe => LG_BKType.DonHangVC;

        /// <summary>
        /// A new order opens with an empty ID; edit and copy reuse ID1 and differ only in the
        /// boolean, which is true for a copy.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => new LG_DonHangVC("", false);

        protected override Form OnEditForm(ActionArgs ctx) => new LG_DonHangVC(ctx.ID1, false);

        protected override Form OnCopyForm(ActionArgs ctx) => new LG_DonHangVC(ctx.ID1, true);

        public override void OnDelete(ActionArgs ctx)
        {
            // Both key parts are passed, with ctx.btnF6_Click as the callback, as in the other
            // document listings.
            Logistics.DeleteDonHangVC(ctx.ID1, ctx.ID2, () => ctx.btnF6_Click());
        }
    }

    [MenuForm("BKLG_LenhDieuXe", "BK_LG_LenhDieuXe")]
    public class BkLenDieuXeLoader : BkChungTuVcLoader
    {
        protected override string StoreName => "LG_GetList_LenhDieuXe";
        protected override LG_BKType LoaiBangKe => LG_BKType.LenhDieuXe;

        protected override Form OnNewForm(ActionArgs ctx) => new LG_LenhDieuXe("", false);

        protected override Form OnEditForm(ActionArgs ctx) => new LG_LenhDieuXe(ctx.ID1, false);

        protected override Form OnCopyForm(ActionArgs ctx) => new LG_LenhDieuXe(ctx.ID1, true);

        public override void OnDelete(ActionArgs ctx)
        {
            Logistics.DeleteLenhDieuXe(ctx.ID1, ctx.ID2, () => ctx.btnF6_Click());
        }

        /// <summary>
        /// Adds one action to the inherited ones, and it builds a fresh DmUpdateTinhTrangLenhDieuXe
        /// form every time it runs.
        /// </summary>
        public override void WithEvents()
        {
            // Opens the status screen of dispatch orders, which edits only TrangThaiCT.
            Event("Cập nhật tình trạng LDX", ctx => ctx.ShowForm(new DmUpdateTinhTrangLenhDieuXe().CreateForm()));
        }
    }

    [MenuForm("BKLG_QuyetToanVC", "BK_LG_QuyetToanVC")]
    public class BkQuyetToanVcLoader : BkChungTuVcLoader
    {
        /// <summary>
        /// Filters, subtotals and grid keys come unchanged from BkChungTuVcLoader.
        /// </summary>
        protected override string StoreName => "LG_GetList_QuyetToanVC";
        protected override LG_BKType LoaiBangKe => LG_BKType.QuyetToanVC;

        protected override Form OnNewForm(ActionArgs ctx) => new LG_QuyetToanVC("", false);

        protected override Form OnEditForm(ActionArgs ctx) => new LG_QuyetToanVC(ctx.ID1, false);

        protected override Form OnCopyForm(ActionArgs ctx) => new LG_QuyetToanVC(ctx.ID1, true);

        public override void OnDelete(ActionArgs ctx)
        {
            Logistics.DeleteQuyetToanVC(ctx.ID1, ctx.ID2, () => ctx.btnF6_Click());
        }
    }

    /// <summary>
    /// Repair slips: always Type 0 and document type HDSC.
    /// </summary>
    [MenuForm("BKLG_PhieuSuaChua", "BKLG_PhieuSuaChua")]
    public class BkPhieuSuaChuaVcLoader : BangKeLoader
    {
        /// <summary>
        /// Derives from BangKeLoader directly, so it declares its own filters and repeats the
        /// ID1/ID2 grid keys instead of inheriting them. Its subtotals are the slip's cost columns
        /// rather than freight columns.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LG_GetList_PhieuSuaChua")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("TienHang", "ChiPhi", "TongTien");
            // Here NVKD is labelled as the driver and the vehicle-number combo filters MaXe. The
            // cancelled checkbox uses its default arguments, and LoaiCT is a fixed hidden value
            // rather than a combo.
            report
                .ComboMaKH()
                .ComboNhanVien("NVKD", "Tài xế")
                .ComboSoXe("MaXe", "Số xe")
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien()
                .ComboChiNhanh()
                .ComboBoPhan()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, "0")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDSC");
        }

        /// <summary>
        /// Same form pattern as the other listings: an empty ID for a new slip, and ID1 with false
        /// for edit or true for copy.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => new LG_PhieuSuaChua("", false);

        protected override Form OnEditForm(ActionArgs ctx) => new LG_PhieuSuaChua(ctx.ID1, false);

        protected override Form OnCopyForm(ActionArgs ctx) => new LG_PhieuSuaChua(ctx.ID1, true);

        public override void OnDelete(ActionArgs ctx)
        {
            // Deletes by both key parts and hands over ctx.btnF6_Click as the callback.
            Logistics.DeletePhieuSuaChua(ctx.ID1, ctx.ID2, () => ctx.btnF6_Click());
        }

        public override void OnGridOptions(AdaGrid g)
        {
            // Same two-part key as BkChungTuVcLoader, set here because this class does not inherit
            // from it.
            g.Options.ColID = "ID1";
            g.Options.ColID2 = "ID2";
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "ID1";
            g.ColID2 = "ID2";
        }
    }
}
