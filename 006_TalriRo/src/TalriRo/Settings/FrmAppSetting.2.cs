/*
 * Settings window that switches between option panels in one container as the side radio buttons
 * change. The constructor builds five panels once, each named "panel_" plus its radio button's
 * name; LoadSection hides every other panel and either re-shows the chosen one or docks and adds
 * it on first use. The form-setup button instead opens a fresh view through MainUI.ShowUC and
 * leaves the container as it was. ThamSoHeThong.ClearCache runs on both load and close.
 */
using System;
using System.Windows.Forms;
using TalriRo;
using TalriRo.HeThong;
using TalriRo.Invoices;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Module.Settings;
using PrineVo.Reports;
using MetroFramework.Controls;

namespace TalriRo.Settings
{
    [MenuForm("lblS514_ThietLap")]
    public partial class FrmAppSetting : SydaraForm, IFormAddTap
    {
        private PanelCommonSetting common;
        private PanelPrintReportSetting report;
        private PanelSysListSetting sysList;
        private PanelTemplateReportSetting templateReport;
        private PanelInvoiceSetting invoiceSetting;

        public FrmAppSetting()
        {
            btnF4Visible = false;
            InitializeComponent();
            // The "panel_" prefix gives each panel a distinct Name, which LoadSection's
            // ContainsKey lookup depends on.
            common = new PanelCommonSetting() { Name = "panel_" + radCommon.Name };
            report = new PanelPrintReportSetting() { Name = "panel_" + radPrintReport.Name };
            sysList = new PanelSysListSetting() { Name = "panel_" + radSysList.Name };
            templateReport = new PanelTemplateReportSetting() { Name = "panel_" + radTemplateReport.Name };
            invoiceSetting = new PanelInvoiceSetting() { Name = "panel_" + radEInvoice.Name };
        }

        private void FrmAppSetting_Load(object sender, EventArgs e)
        {
            ThamSoHeThong.ClearCache();
            // Only admin-group users see the form-setup link.
            btnMenuForm.Visible = CurrentUser.IsAdminGroup;
            // Checking radCommon raises its CheckedChanged, so the common panel is the first one
            // loaded.
            radCommon.Checked = true;
        }

        private void btnMenuForm_Click(object sender, EventArgs e)
        {
        }

        private void FrmAppSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            ThamSoHeThong.ClearCache();
        }

        /// <summary>
        /// Panels stay in pnlContainer once added and are only hidden, so their controls keep their
        /// state while the form is open.
        /// </summary>
        private void LoadSection(Control c)
        {
            // Layout is suspended across all visibility changes, and the finally block resumes it
            // even if adding the control throws.
            pnlContainer.SuspendLayout();
            try
            {
                // Hide other userControl
                foreach (Control item in pnlContainer.Controls)
                {
                    if (item != c)
                        item.Visible = false;
                }

                if (pnlContainer.Controls.ContainsKey(c.Name))
                {
                    c.Visible = true;
                }
                else
                {
                    c.Dock = DockStyle.Fill;
                    pnlContainer.Controls.Add(c);
                }
            }
            finally
            {
                pnlContainer.ResumeLayout();
            }
        }

        private void radCommon_CheckedChanged(object sender, EventArgs e)
        {
            LoadSection(common);
        }

        private void radReport_CheckedChanged(object sender, EventArgs e)
        {
            LoadSection(report);
        }

        private void radSysList_CheckedChanged(object sender, EventArgs e)
        {
            LoadSection(sysList);
        }

        private void radTemplateReport_CheckedChanged(object sender, EventArgs e)
        {
            LoadSection(templateReport);
        }

        /// <summary>
        /// Form setup opens a new view through MainUI each time the button becomes checked.
        /// </summary>
        private void radMenuFormSetting_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when the button is cleared; without this guard, unchecking
            // would open another view.
            if (!radMenuFormSetting.Checked)
                return;
            // Dùng chung giao diện thiết lập MenuForm
            PanelMenuFormSetting ucMenuForm = new PanelMenuFormSetting();
            MainUI.ShowUC(radMenuFormSetting.Text, ucMenuForm);
        }

        private void radEInvoice_CheckedChanged(object sender, EventArgs e)
        {
            LoadSection(invoiceSetting);
        }
    }
}
