/*
 * Opens a customer's list of unpaid invoices from three named document forms, through the menu or
 * Ctrl+N. Both paths search the whole control tree for the cboMaKH combo box, build the same
 * receivables-report procedure call with the selected customer, and show the form made by the
 * loader. A missing or empty combo box stops both paths before any query is built.
 */
using TalriRo;
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Forms;
using EvteRo.CongNo;
using EvteRo.Pos_BaoCao;
using System;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.PosPlugin
{
    public class DsHoaDonConNoPlugin : IKeyPlugin<ChungTuPluginContext>, IFChungTuMenuMorePlugin
    {
        public string Id => "DsHoaDonConNo";
        public string Text => "DS hóa đơn còn nợ";

        public bool CanAttach(ChungTuPluginContext context)
        {
            string fName = context.Form.Name;
            // Names must match exactly, including case; any other form gets no menu entry.
            return fName.Equals("S04F_DonDatHangBan") || fName.Equals("S04F_HoaDonBanSi") || fName.Equals("LG_DonHangVC");
        }

        public void Execute(ChungTuPluginContext context)
        {
            var cbo = context.Form.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;
            if (cbo == null || cbo.IsEmpty) return;
            // The report runs from a fixed start date up to now. Single quotes in the customer
            // value are doubled before it goes into the SQL text, and the current user's language
            // is passed as a parameter.
            string sSQL = $"S10S_BC_CongNoPhaiThu_TheoChungTu '01/01/2001','{DateUtils.SqlValue(DateTime.Now)}','','','{cbo.SelectedValue?.ToString().Replace("'", "''")}',0,{CurrentUser.Language},0";
            TalriRo.MainUI.ShowChungTu(new DmDsHoaDonConNoLoader(sSQL).CreateForm());
        }

        public bool HandleKey(ChungTuPluginContext context, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.N)
            {
                var cbo = context.Form.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;
                // Ctrl+N counts as handled even when no customer is chosen, so the key is consumed
                // either way.
                if (cbo == null || cbo.IsEmpty)
                    return true;
                string sSQL = $"S10S_BC_CongNoPhaiThu_TheoChungTu '01/01/2001','{DateUtils.SqlValue(DateTime.Now)}','','','{cbo.SelectedValue?.ToString().Replace("'", "''")}',0,{CurrentUser.Language},0";
                TalriRo.MainUI.ShowChungTu(new DmDsHoaDonConNoLoader(sSQL).CreateForm());
                return true;
            }
            return false;
        }        
    }
}
