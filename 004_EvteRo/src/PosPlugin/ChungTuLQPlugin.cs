/*
 * Adds a menu action, offered for every context, that opens a related-documents form for the
 * current list form using the action's two IDs, owner and grid.
 */
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using System.Windows.Forms;

namespace EvteRo.PosPlugin
{
    public class ChungTuLQPlugin : IBKeMenuPlugin
    {
        public string Id => "ChungTuLienQuan";
        public string Text => "Chứng từ liên quan";

        public bool CanAttach(ActionArgs context) => true;

        public void Execute(ActionArgs ctx)
        {
            string? fName = ctx.FormBangKe?.Name;
            // A missing list form or a blank or whitespace-only name ends with a warning, and no
            // form is built.
            if (string.IsNullOrEmpty(fName) || string.IsNullOrWhiteSpace(fName))
            {
                Msg.Warning("Không có dữ liệu");
                return;
            }
            var frm = new FormRef();
            frm.Code = ctx.ID1;
            frm.Name = ctx.ID2;
            frm.Owner = ctx.Owner;            
            // Start gets the grid and the default document-link info; Show is skipped when the
            // form is already disposed by the time Start returns.
            frm.Start(ctx.Grid, RefDataService.DefaultLinkChungTuInfo());            
            if (!frm.IsDisposed)
            {
                frm.Show();
            }
        }
    }
}
