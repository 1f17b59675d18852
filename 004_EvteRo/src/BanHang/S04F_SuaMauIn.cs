/*
 * Lets the user choose the default retail printer and print count, and opens the retail invoice
 * report in the FastReport designer, bound to the DataSet that the caller passes in. On load it
 * can add a company-info table to that DataSet, fills the printer list and restores the saved
 * settings. The F4 handler saves the chosen printer and count.
 */
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using FastReport;
using System;
using System.Data;
using System.Windows.Forms;


namespace EvteRo.BanHang
{

    public partial class S04F_SuaMauIn : PrineVo.SydaraForm
    {

        private DataSet ds;

        public bool HasCompany { get; set; }=true;
        public string TableCompany { get; set; } = "dtCompany";
        private Form FrmParent;
        public S04F_SuaMauIn(Form f, DataSet dset)

        {
            InitializeComponent();
            ds = dset;
            FrmParent = f;
           
       
        }


        private void S04F_SuaMauIn_Load(object sender, EventArgs e)
        {
            setupform();
        }

        private void setupform()
        {
           

            if(HasCompany)
            {
                DataTable dt = DbFuncs.GetCompanyInfo();
                // The table name is set before Add so that the report can later look the table up
                // by TableCompany.
                dt.TableName = TableCompany;
                ds.Tables.Add(dt);
            }

            cboMayIn.DataSource = PrinterSetting.GetListPrinter();

            PrinterSetting setting = PrinterSetting.LoadPrinter();
            cboMayIn.Text = setting.MayInBanLe;
            // A saved count outside the control's 1 to 10 range makes the NumericUpDown throw, and
            // the empty catch then keeps the default of 1.
            try
            {
                numSoLanIn.Value = setting.SoLanInBanLe;
            }
            catch
            {

            }
        }

        private void btnSuaMauIn_Click(object sender, EventArgs e)
        {
            Report rpt = new Report();
            string s = PrineVo.Reports.ReportFiles.GetReportFile("rptHoaDonBanLe.frx");
            rpt.Load(s);
            rpt.RegisterData(ds);
            // Tables registered with FastReport start out disabled, so each one is enabled by name
            // for the designer to show it.
            for (int i= 0;i<=ds.Tables.Count-1; i++)
            {
                rpt.GetDataSource(ds.Tables[i].TableName).Enabled = true;
            }

            rpt.Design();
        }


        protected override void btnF4_Click(object sender, EventArgs e)
        {
            PrinterSetting.SavePrinterBanLe(cboMayIn.Text, (int)numSoLanIn.Value);
            Msg.SaveOk();

        }
    }
}
