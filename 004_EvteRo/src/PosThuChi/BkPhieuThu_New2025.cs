/*
 * Three list screens over money vouchers: one for receipts, one for payments and one combined. The
 * receipt and payment lists share the S05T_ThuChiTien sync adapter and the same cache keys. They
 * differ in their store and in the hidden MaPhieu value ("Thu" or "Chi"), and each opens its
 * voucher through PosForm using the current row's HinhThuc. The combined list chooses the receipt
 * or payment form from the row's ThuChi column. Its delete marks the voucher and three related
 * tables with Huy=1 in a single ExecTran call.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using static EvteRo.Pos_ThuChi.PosThuChis;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS105_BKPhieuThuTien", "S05F_BK_PhieuThuTien_TM")]
    public class BkThuTienLoader : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report
                .WithSyncAdapter(PrineVo.EntityTableType.S05T_ThuChiTien)
                // 1. Khai báo cache keys: Thêm ThuChi, TuNgay, DenNgay và NgayLap
                .WithCacheDateRange("TuNgay", "DenNgay", "NgayLap")
                .WithCacheEquals("MaPhieu", "ThuChi")
                .WithStore("S05S_GetList_PhieuThuTien")
                .WithSystemParam(true, true, false, false)
                .AddHidden("MaPhieu", SqlDbType.NVarChar, "Thu")
                .AddComboText("LoaiHT", "Loại hình thức",
                () => PrineVo.Core.DataFuncs.SysList.GetPhanLoaiHinhThuc_ThuChi(), SqlDbType.NVarChar)
                .AddHidden("Loai", SqlDbType.NVarChar, "0")
                .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuThu(), SqlDbType.NVarChar)
                .AddLookupKey("HinhThuc", "Tiền mặt/Ngâng hàng", typeof(LookupHinhThucTT))
                .ComboNhanVien("MaNV", "Nhân viên", "", true)
                .ComboNhanVien("MaNVLap", "NV lập phiếu", "", true)
                .ComboDoiTuong("MaKH", "Khách hàng", "", true)
                .WithSubTotalCols(new[] { "TienThue", "TongThanhToan", "TongTien" })
            ;
        }


        protected override Form OnCopyForm(ActionArgs ctx)
        {
            // The third argument is true only for Copy; Edit passes false, and New passes false
            // with an empty ID.
            return PosForm.ThuChi_PhieuThu(
                ctx.ID1, CoreCols.GetString("HinhThuc", ctx.Grid), true);
        }

        protected override Form OnEditForm(ActionArgs ctx) => PosForm.ThuChi_PhieuThu(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.Grid), false);

        /// <summary>
        /// New still passes the HinhThuc of whichever grid row is selected.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.ThuChi_PhieuThu("", CoreCols.GetString("HinhThuc", ctx.Grid), false);

        /// <summary>
        /// Deletion is handed to DeletePhieuThu with both row IDs, ID1 and ID2.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => DeletePhieuThu(ctx.ID1, ctx.ID2);
    }



    [MenuForm("lblS106_BKPhieuChiTien", "S05F_BK_PhieuChiTien_TM")]
    public class BkChiTienLoader : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report
                .WithSyncAdapter(PrineVo.EntityTableType.S05T_ThuChiTien)
                // 1. Khai báo cache keys: Thêm ThuChi, TuNgay, DenNgay và NgayLap
                .WithCacheDateRange("TuNgay", "DenNgay", "NgayLap")
                .WithCacheEquals("MaPhieu", "ThuChi")
                .WithStore("S05S_GetList_PhieuChiTien")
                .WithSystemParam(true, true, false, false)
                .AddHidden("MaPhieu", SqlDbType.NVarChar, "Chi")
                .AddComboText("LoaiHT", "Loại hình thức", () => 
                PrineVo.Core.DataFuncs.SysList.GetPhanLoaiHinhThuc_ThuChi(), SqlDbType.NVarChar)
                .AddHidden("Loai", SqlDbType.NVarChar, "0")
                .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuChi(), SqlDbType.NVarChar)
                .AddLookupKey("HinhThuc", "Hình thức thanh toán", typeof(LookupHinhThucTT))
                .ComboNhanVien("MaNV", "Nhân viên", "", true)
                .ComboNhanVien("MaNVLap", "NV lập phiếu", "", true)
                .ComboDoiTuong("MaKH", "Mã khách", "", true)
                .WithSubTotalCols(new[] { "TienThue", "TongThanhToan", "TongTien" })
            ;
        }

        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.ThuChi_PhieuChi(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.Grid), true);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.ThuChi_PhieuChi(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.Grid), false);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.ThuChi_PhieuChi("", CoreCols.GetString("HinhThuc", ctx.Grid), false);
        /// <summary>
        /// Uses DeletePhieuChi, the payment counterpart of the receipt list's delete.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => DeletePhieuChi(ctx.ID1, ctx.ID2);


    }


    [MenuForm("lblS111_BK_CTTien", "S05F_BK_CTTien")]
    public class BkCTuTienLoader : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report
                .WithStore("S05S_GetList_CTTien")
                .WithSystemParam(true, true, false, false)
                .AddHidden("Loai", SqlDbType.NVarChar, (0))
                .AddHidden("MaPhieu", SqlDbType.NVarChar, "")
                .ComboDoiTuong("MaKH", "Khách hàng", "", true)
                .ComboNhanVien("MaNV", "NN lập phiếu", "", true)
                .AddCombo("LoaiPhieu", "Loại phiếu", () => 
                Db.FetchTable("S00S_GetCodeName_LoaiPhieuTC @Language", "@Language", SqlDbType.NVarChar, CurrentUser.Language ?? ""), SqlDbType.NVarChar)
                .AddLookupKey("HinhThuc", "Hình thức", typeof(LookupHinhThucTT))
            ;
        }


        protected override Form OnCopyForm(ActionArgs ctx) => GetForm(ctx, ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => GetForm(ctx, ctx.ID1, false);
        protected override Form OnNewForm(ActionArgs ctx) => GetForm(ctx, "", false);

        /// <summary>
        /// Any ThuChi value other than "Chi", including an empty one, opens the receipt form. The
        /// payment method is read from the row's HinhThuc, as in the receipt and payment lists.
        /// </summary>
        private Form GetForm(ActionArgs ctx, string id1, bool p)
        {
            var hinhThuc = CoreCols.GetString("HinhThuc", ctx.Grid);
            if (StringUtils.IsEqual("Chi", ctx.Grid.GetValue("ThuChi").ToText(""))) 
            {
                return PosForm.ThuChi_PhieuChi(id1, hinhThuc, p);
            }
            else
            {
                return PosForm.ThuChi_PhieuThu(id1, hinhThuc, p);
            }
        }

        public override void OnDelete(ActionArgs ctx)
        {
            Db.ExecTran(db =>
            {
                // All four updates use the same ID1 inside one ExecTran call, so the voucher and
                // its _CN, _KH and _TM rows are all marked Huy=1; an error is reported through
                // Msg.DeleteError.
                db.ExecNonQuery("Update S05T_ThuChiTien set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_CN set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_KH set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_TM set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
            },
            ex => Msg.DeleteError(ex),
            () => Msg.DeleteOk());
        }
    }

}
