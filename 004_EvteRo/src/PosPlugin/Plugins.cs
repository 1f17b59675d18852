/*
 * Adds menu buttons and shortcut keys to document, list and report forms. Each class decides
 * through its Attach methods whether its button appears. Its handlers then read the current form,
 * grid or row, warn when the needed key value is blank, and otherwise open a new form. One class
 * builds a stored-procedure call for the customer in the form's cboMaKH combo. Another opens
 * S10F_Onhand for the current row's MaHang value. The classes share no state, and the keyboard
 * handlers do their work inside Form.Invoke.
 */
using TalriRo;
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo.CongNo;
using EvteRo.Pos_BaoCao;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.PosPlugin
{
    /// <summary>
    /// Opens a DmDsHoaDonConNoLoader form for the customer chosen on the host form; the menu button
    /// and Ctrl+N build the same call text.
    /// </summary>
    public class DsHoaDonConNoPlugin : IFChungTuMenuMorePlugin
    {
        public string ButtonText => "DS hóa đơn còn nợ";

        public bool AttachChungTu(FormChungTuArgs fct)
        {
            var formName = fct.form.Name;

            // Matching is by exact, case-sensitive form name, so only these three forms get the
            // button.
            if (formName.Equals("S04F_DonDatHangBan") || formName.Equals("S04F_HoaDonBanSi") || formName.Equals("LG_DonHangVC"))
                return true;

            return false;
        }

        public void OnChungTuEvent(FormChungTuArgs ctx)
        {
            var cboMaKH = ctx.form.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;

            // With no customer selected the handler returns without any message.
            if (cboMaKH == null || cboMaKH.IsEmpty)
                return;

            // The text names S10S_BC_CongNoPhaiThu_TheoChungTu and passes these arguments in
            // order: a fixed start date '01/01/2001', today via DateUtils.SqlValue, two empty
            // strings, the customer code, 0, the user's language and 0. Every single quote in the
            // customer code is doubled, so A'B becomes A''B and stays inside its literal.
            var args = "S10S_BC_CongNoPhaiThu_TheoChungTu '01/01/2001','" + DateUtils.SqlValue(DateTime.Now) + "','','','" + Convert.ToString(cboMaKH.SelectedValue).Replace("'", "''") + "',0," + CurrentUser.Language + ",0";
            var frmLoader = new DmDsHoaDonConNoLoader(args);
            var frm = frmLoader.CreateForm();

            MainUI.ShowChungTu(frm, null);
        }

        public void OnKeyDown(Form f, AdaGrid g, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.N)
            {
                // Invoke runs the body on the thread that owns f, as WinForms requires for control
                // access; the body repeats OnChungTuEvent but searches f instead of ctx.form.
                f.Invoke((MethodInvoker)delegate ()
                {
                    var cboMaKH = f.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;

                    if (cboMaKH == null || cboMaKH.IsEmpty)
                        return;

                    var args = "S10S_BC_CongNoPhaiThu_TheoChungTu '01/01/2001','" + DateUtils.SqlValue(DateTime.Now) + "','','','" + Convert.ToString(cboMaKH.SelectedValue).Replace("'", "''") + "',0," + CurrentUser.Language + ",0";
                    var frmLoader = new DmDsHoaDonConNoLoader(args);
                    var frm = frmLoader.CreateForm();

                    MainUI.ShowChungTu(frm, null);
                });
            }
        }
    }

    /// <summary>
    /// AttachtButton always returns true and AttachChungTu always false, so the button goes on list
    /// forms and not on document forms.
    /// </summary>
    public class ChungTuLQPlugin : IBKeMenuPlugin
    {
        public string ButtonText => "Chứng từ liên quan";

        public bool AttachChungTu(FormChungTuArgs fct)
        {
            return false;
        }
        public bool AttachtButton(ActionArgs ctx)
        {
            return true;
        }

        public void OnEvent(ActionArgs ctx)
        {
            var fName = ctx.Owner.Name;

            // A blank owner name is reported as having no data instead of opening the form.
            if (string.IsNullOrEmpty(fName) || string.IsNullOrWhiteSpace(fName))
                Msg.Warning("Không có dữ liệu", null);
            else
            {
                FormChungTuLQ tbChungTuLQ = new FormChungTuLQ();
                tbChungTuLQ.Code = ctx.ID1;
                tbChungTuLQ.Name = ctx.ID2;
                tbChungTuLQ.Owner = ctx.Owner;
                // The IsDisposed check after Start keeps Show from being called on a form that
                // Start has already closed.
                tbChungTuLQ.Start();

                if (!tbChungTuLQ.IsDisposed)
                    tbChungTuLQ.Show();
            }
        }
    }

    public class ReportConfig : IBKeMenuPlugin
    {
        public string ButtonText => "Thiết lập báo cáo";

        public bool AttachChungTu(FormChungTuArgs fct)
        {
            return false;
        }
        public bool AttachtButton(ActionArgs ctx)
        {
            return false;
        }

        public void OnEvent(ActionArgs ctx)
        {
            // Settings are looked up by the name of FormBKe, whereas ChungTuLQPlugin checks the
            // name of ctx.Owner.
            var fName = ctx.FormBKe.Name;

            if (string.IsNullOrEmpty(fName) || string.IsNullOrWhiteSpace(fName))
                Msg.Warning("Không có dữ liệu", null);
            else
                SydaraFormBaoCao.ShowReportConfig(fName);
        }
    }

    /// <summary>
    /// Opens S10F_Onhand for the MaHang of the current row from document forms, list rows and
    /// report grids, and through Ctrl+T on a document grid.
    /// </summary>
    public class TonKhoTucThoiPlugin : IBKeMenuPlugin, IFChungTuMenuMorePlugin, IFBCMenuPlugin
    {
        public string ButtonText => "Tồn kho tức thời";

        public bool AttachChungTu(FormChungTuArgs fct)
        {
            return true;
        }

        public bool AttachtButton(ActionArgs ctx)
        {
            // On list forms the button appears only when the selected row has a MaHang column.
            return ctx.SelectedRow.ContainsCol("MaHang");
        }

        public bool AttachtButton(FormBaoCaoArgs ctx)
        {
            return true;
        }

        public void OnChungTuEvent(FormChungTuArgs ctx)
        {
            var mahang = CoreCols.GetString("MaHang", ctx.g);

            if (string.IsNullOrEmpty(mahang) || string.IsNullOrWhiteSpace(mahang))
                Msg.Warning("Không có mã hàng hóa", null);
            else
            {
                S10F_Onhand frm = new S10F_Onhand();
                frm.MaHH = CoreCols.GetString("MaHang", ctx.g);
                // Mahangs gets every MaHang in the grid joined by '|', for example A01|B02,
                // alongside the current one in MaHH; the list and report paths set only MaHH.
                frm.Mahangs = ctx.g.colList("MaHang", "|", false);
                frm.Owner = ctx.form;
                frm.Show();
            }
        }

        public void OnEvent(ActionArgs ctx)
        {
            var mahang = CoreCols.GetString("MaHang", ctx.SelectedRow);

            if (string.IsNullOrEmpty(mahang) || string.IsNullOrWhiteSpace(mahang))
                Msg.Warning("Không có mã hàng hóa", null);
            else
            {
                S10F_Onhand frm = new S10F_Onhand();
                frm.MaHH = CoreCols.GetString("MaHang", ctx.SelectedRow);
                frm.Owner = ctx.Owner;
                frm.Show();
            }
        }

        public void OnEvent(FormBaoCaoArgs ctx)
        {
            // Uses ctx.Grid and falls back to ctx.g when it is null; the owner likewise prefers
            // OwnerForm over FormBC.
            var mahang = CoreCols.GetString("MaHang", ctx.Grid ?? ctx.g);

            if (string.IsNullOrEmpty(mahang) || string.IsNullOrWhiteSpace(mahang))
                Msg.Warning("Không có mã hàng hóa", null);
            else
            {
                S10F_Onhand frm = new S10F_Onhand();
                frm.MaHH = CoreCols.GetString("MaHang", ctx.Grid ?? ctx.g);
                frm.Owner = ctx.OwnerForm ?? ctx.FormBC;
                frm.Show();
            }
        }

        public void OnKeyDown(Form f, AdaGrid g, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.T)
            {
                {
                    // The grid g supplies both the current code and the full '|' list; f becomes
                    // the owner of the new form.
                    f.Invoke((MethodInvoker)delegate ()
                    {
                        var mahang = CoreCols.GetString("MaHang", g);

                        if (string.IsNullOrEmpty(mahang) || string.IsNullOrWhiteSpace(mahang))
                            Msg.Warning("Không có mã hàng hóa", null);
                        else
                        {
                            S10F_Onhand frm = new S10F_Onhand();
                            frm.MaHH = CoreCols.GetString("MaHang", g);
                            frm.Mahangs = g.colList("MaHang", "|", false);
                            frm.Owner = f;
                            frm.Show();
                        }
                    });
                }
            }
        }
    }
}
