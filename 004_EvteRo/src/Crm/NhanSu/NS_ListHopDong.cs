/*
 * A labour-contract list from S13S_ListHopDong, filtered by status, contract type, department and
 * employee. Delete does not remove a contract. It cancels one entered by mistake through
 * HopDongRepository.Huy, while lawful termination is done inside the contract form. Two extra
 * events re-sign a contract and create contracts in bulk from staff records. Every action that
 * changes data calls ctx.btnF6_Click only after it succeeds.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Crm;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("NS_ListHopDong", "NS_ListHopDong")]
    public class NS_ListHopDong : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S13S_ListHopDong")
                .WithSystemParam(true, true, false, false)
                .AddLookupKey("TinhTrang", "Tình trạng", typeof(LookupNsTinhTrangHD))
                .AddLookupKey("MaLoai", "Loại hợp đồng", typeof(LookupNsLoaiHopDong))
                .ComboBoPhan("MaBP")
                .ComboNhanVien("MaNV");
        }

        protected override Form OnNewForm(ActionArgs ctx) { return new S13F_HopDongLD(""); }
        /// <summary>
        /// The edit form receives ID as a string, while OnDelete reads the same column as a long.
        /// </summary>
        protected override Form OnEditForm(ActionArgs ctx) { return new S13F_HopDongLD(CoreCols.GetString("ID", ctx.Grid)); }
        protected override Form OnCopyForm(ActionArgs ctx) { return null; }

        public override void OnDelete(ActionArgs ctx)
        {
            long id = CoreCols.GetLong("ID", ctx.Grid);
            string so = CoreCols.GetString("SoHopDong", ctx.Grid);
            // The prompt tells the user this cancels a wrongly created contract, and that proper
            // termination is done by opening it and choosing the termination action.
            if (id <= 0 || Msg.Question("Hủy hợp đồng " + so + " (lập sai)? Kết thúc hợp đồng đúng luật thì mở hợp đồng và chọn Chấm dứt.")
                != DialogResult.Yes) { return; }
            try
            {
                // Huy records CurrentUser.User. An InvalidOperationException it throws becomes a
                // warning, and the list is not reloaded.
                Db.ExecTran(db => HopDongRepository.Huy(db, id, CurrentUser.User));
                ctx.btnF6_Click();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
        }

        public override void WithEvents()
        {
            base.Event("Tái ký hợp đồng", ctx =>
            {
                long id = CoreCols.GetLong("ID", ctx.Grid);
                if (id > 0)
                {
                    // S13F_HopDongLD.TaiKy builds the re-sign form from the selected contract's
                    // ID, and nothing happens when ID is not positive.
                    ctx.ShowForm(S13F_HopDongLD.TaiKy(id));
                }
            });

            // Sinh hợp đồng cho NV có hồ sơ mà chưa có bản HĐ nào.
            base.Event("Tạo hợp đồng từ hồ sơ (NV chưa có HĐ)", ctx =>
            {
                // The list reloads only when TaoTuHoSoHangLoat returns true.
                if (HopDongThaoTac.TaoTuHoSoHangLoat()) { ctx.btnF6_Click(); }
            });
        }
    }
}
