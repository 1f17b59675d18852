/*
 * Lists money vouchers from S05S_GetList_CTTien, with hidden Loai and MaPhieu values and filters
 * for customer, staff, voucher type and HinhThuc. Copy, edit and new all go through GetForm, which
 * chooses the payment or receipt form from the current row's ThuChi value. Delete marks the
 * voucher as cancelled in four tables inside one transaction.
 */
using TalriRo;
using WelteRex;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Modules;
using EvteRo.Pos_ThuChi;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS111_BK_CTTien", "S05F_BK_CTTien")]
    public class BkCTuTienLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S05S_GetList_CTTien")
                .WithSystemParam(true, true, false, false)
                .AddHidden("Loai", SqlDbType.NVarChar, 0)
                .AddHidden("MaPhieu", SqlDbType.NVarChar, "")
                .ComboDoiTuong("MaKH", "Khách hàng")
                .ComboNhanVien("MaNV", "NN lập phiếu")
                .AddCombo("LoaiPhieu", "Loại phiếu", () =>
                    Db.FetchTable("S00S_GetCodeName_LoaiPhieuTC @Language", "@Language", SqlDbType.NVarChar, CurrentUser.Language),
                    SqlDbType.NVarChar)
                .AddLookupKey("HinhThuc", "Hình thức", typeof(LookupHinhThucTT));
        }

        protected override Form OnCopyForm(ActionArgs ctx) => GetForm(ctx, ctx.ID1, true);

        protected override Form OnEditForm(ActionArgs ctx) => GetForm(ctx, ctx.ID1, false);

        protected override Form OnNewForm(ActionArgs ctx) => GetForm(ctx, "", false);

        /// <summary>
        /// Any ThuChi value other than Chi opens a receipt form. New passes an empty id but still
        /// reads HinhThuc and ThuChi from the current row. The flag p is true only for copy.
        /// </summary>
        private Form GetForm(ActionArgs ctx, string id1, bool p)
        {
            // This list passes the row's HinhThuc, as the receipt and payment lists do.
            var ht = CoreCols.GetString("HinhThuc", ctx.Grid);
            if (StringUtils.IsEqual("Chi", ctx.Grid.GetValue("ThuChi").ToText()))
            {
                return PosChungTuProvider.ThuChi_PhieuChi(id1,ht, p);
            }
            else
            {
                return PosChungTuProvider.ThuChi_PhieuThu(id1,ht, p);
            }
        }

        public override void OnDelete(ActionArgs ctx)
        {
            // All four updates share one transaction, so the voucher is flagged Huy=1 in every
            // table or in none. The callbacks report failure or success.
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S05T_ThuChiTien set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar,ctx.ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_CN set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_KH set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_TM set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);

            },ex=>Msg.DeleteError(ex),()=>Msg.DeleteOk());
        }

    }
}
