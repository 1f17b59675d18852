/*
 * A staff-record list from S13S_ListHoSoNhanSu with no date filters, filtered by department MaBP
 * and by TrangThai. New and edit open S13F_HoSoNhanSu, and records are never deleted from this
 * list.
 */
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
    [MenuForm("NS_ListHoSoNhanSu", "NS_ListHoSoNhanSu")]
    public class NS_ListHoSoNhanSu : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // All four system parameters are off and both date pickers are hidden. The list
            // depends only on department and status.
            report.WithStore("S13S_ListHoSoNhanSu")
                .WithSystemParam(false, false, false, false)
                .WithVisibleFromDate(false)
                .WithVisibleToDate(false)
                .ComboBoPhan("MaBP")
                .AddLookupKey("TrangThai", "Trạng thái", typeof(LookupNsTrangThaiNVLoc));
        }

        /// <summary>
        /// An empty MaNV tells S13F_HoSoNhanSu to start a new record, and editing passes the
        /// selected row's MaNV.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) { return new S13F_HoSoNhanSu(""); }
        protected override Form OnEditForm(ActionArgs ctx) { return new S13F_HoSoNhanSu(CoreCols.GetString("MaNV", ctx.Grid)); }
        protected override Form OnCopyForm(ActionArgs ctx) { return null; }

        /// <summary>
        /// Delete only shows a warning and touches no data.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            // Không xóa hồ sơ nhân sự ở đây — dùng trạng thái "Đã nghỉ việc" để ngừng theo dõi
            Msg.Warning("Hồ sơ nhân sự không xóa ở đây. Chuyển trạng thái \"Đã nghỉ việc\" để ngừng theo dõi nhân viên.");
        }

        /// <summary>
        /// Empty, so this list adds no extra events.
        /// </summary>
        public override void WithEvents()
        {
        }
    }
}
