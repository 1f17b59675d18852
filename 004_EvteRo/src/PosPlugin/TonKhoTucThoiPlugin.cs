/*
 * Opens the immediate-stock form for the MaHang value read from a grid. It can be reached from
 * document forms through the menu or Ctrl+T, from list-form menus whose grid has a MaHang column,
 * and from report forms. Each Execute warns and stops when the code is blank. Only the
 * document-form path also fills Mahangs with the grid's MaHang column list, using a '|' separator.
 */
using TalriRo;
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo.Pos_BaoCao;
using System.Windows.Forms;

namespace EvteRo.PosPlugin
{
    public class TonKhoTucThoiPlugin : IBKeMenuPlugin, IFChungTuMenuMorePlugin, IFBCMenuPlugin, IKeyPlugin<ChungTuPluginContext>
    {
        public string Id => "TonKhoTucThoi";
        public string Text => "Tồn kho tức thời";

        public bool CanAttach(ChungTuPluginContext context) => true;

        /// <summary>
        /// List-form menus get the entry only when a grid exists and has a MaHang column; document
        /// and report forms always get it.
        /// </summary>
        public bool CanAttach(ActionArgs context) => context.Grid != null && context.Grid.ContainsCol("MaHang");
        public void Execute(ChungTuPluginContext context)
        {
            // A null grid yields a null code, which the check below turns into a warning.
            string? sMaHang = context.Grid is null ? null : CoreCols.GetString("MaHang", context.Grid); ;
            if (string.IsNullOrEmpty(sMaHang) || string.IsNullOrWhiteSpace(sMaHang))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }
            S10F_Onhand frm = new S10F_Onhand();
            frm.MaHH = sMaHang;
            // Grid cannot be null here, because a null grid leaves the code empty and returns
            // above.
            frm.Mahangs = context.Grid.colList("MaHang", "|", false);
            TalriRo.MainUI.Show(frm);
        }

        public bool CanAttach(FormBaoCaoArgs context) => true;

        public void Execute(ActionArgs ctx)
        {
            string? sMaHang = ctx.Grid is null ? null : CoreCols.GetString("MaHang", ctx.Grid); ;
            if (string.IsNullOrEmpty(sMaHang) || string.IsNullOrWhiteSpace(sMaHang))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }
            S10F_Onhand frm = new S10F_Onhand();
            frm.MaHH = sMaHang;
            TalriRo.MainUI.Show(frm);
        }

        public void Execute(FormBaoCaoArgs ctx)
        {
            string? sMaHang = CoreCols.GetString("MaHang", ctx.Grid);
            if (string.IsNullOrEmpty(sMaHang) || string.IsNullOrWhiteSpace(sMaHang))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }
            S10F_Onhand frm = new S10F_Onhand();
            frm.MaHH = CoreCols.GetString("MaHang", ctx.Grid);            
            TalriRo.MainUI.Show(frm);
        }
        public bool HandleKey(ChungTuPluginContext context, KeyEventArgs e)
        {            
            // Ctrl+T runs the document-form Execute and marks the key as handled; any other key is
            // left for other handlers.
            if (e.Control && e.KeyCode == Keys.T)
            {
                Execute(context);
                return true;
            }
            return false;
        }
    }
}
