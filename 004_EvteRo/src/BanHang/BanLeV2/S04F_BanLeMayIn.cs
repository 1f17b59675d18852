/*
 * Lets the user choose the retail printer and a copy count of 1 to 10 inside the shared dialog
 * frame. Load fills the combo from the printer list and then applies the saved setting; OnOk
 * validates and saves before the base dialog closes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using NLog;

// Hộp thoại thiết lập máy in của bán lẻ.
namespace EvteRo.BanHang.BanLeV2
{
    internal class S04F_BanLeMayIn : BanLeDialog
    {
        private TableLayoutPanel tlpMayIn;
        private Label lblMayIn;
        private SydaraComboBox cboMayIn;
        private Label lblSoLanIn;
        private SydaraNumber numSoLanIn;

        public S04F_BanLeMayIn()
        {
            InitializeComponent();
        }

        private async void S04F_BanLeMayIn_Load(object sender, EventArgs e)
        {
            try
            {
                DataTable printers = new DataTable();
                printers.Columns.Add("Code");
                printers.Columns.Add("Name");
                // Each printer name serves as both the Code and the Name column.
                foreach (string p in await PrinterSetting.GetListPrinterAsync(false))
                {
                    printers.Rows.Add(p, p);
                }
                cboMayIn.DataSource = printers;

                PrinterSetting mayIn = PrinterSetting.LoadPrinter();
                cboMayIn.SelectedValue = mayIn.MayInBanLe;
                // The saved count is clamped to 1..10, e.g. a stored 0 shows as 1.
                numSoLanIn.NumValue = Math.Max(1, Math.Min(10, mayIn.SoLanInBanLe));
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the dialog stays open with whatever had loaded.
                NLog.LogManager.GetCurrentClassLogger().Warn("Load máy in: {0}", ex.Message);
            }
        }

        protected override bool OnOk()
        {
            int soLan = (int)numSoLanIn.NumValue;
            if (soLan < 1 || soLan > 10)
            {
                Msg.Warning("Số lần in từ 1 đến 10.");
                // Returning false keeps the dialog open so the value can be corrected.
                return false;
            }
            PrinterSetting.SavePrinterBanLe(cboMayIn.SelectedValue, soLan);
            Msg.SaveOk();
            return true;
        }

        private void InitializeComponent()
        {
            tlpMayIn = new TableLayoutPanel();
            lblMayIn = new Label();
            cboMayIn = new SydaraComboBox();
            lblSoLanIn = new Label();
            numSoLanIn = new SydaraNumber();
            Body.SuspendLayout();
            tlpMayIn.SuspendLayout();
            SuspendLayout();
            Body.Controls.Add(tlpMayIn);
            BtnOk.Text = "Lưu";
            tlpMayIn.ColumnCount = 2;
            tlpMayIn.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            tlpMayIn.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpMayIn.Controls.Add(lblMayIn, 0, 0);
            tlpMayIn.Controls.Add(cboMayIn, 1, 0);
            tlpMayIn.Controls.Add(lblSoLanIn, 0, 1);
            tlpMayIn.Controls.Add(numSoLanIn, 1, 1);
            tlpMayIn.Dock = DockStyle.Fill;
            tlpMayIn.Name = "tlpMayIn";
            tlpMayIn.Padding = new Padding(0, 10, 0, 0);
            tlpMayIn.RowCount = 3;
            tlpMayIn.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            tlpMayIn.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            tlpMayIn.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpMayIn.TabIndex = 0;
            lblMayIn.Dock = DockStyle.Fill;
            lblMayIn.Name = "lblMayIn";
            lblMayIn.TabIndex = 0;
            lblMayIn.Text = "Máy in mặc định";
            lblMayIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            cboMayIn.aaLabel = "";
            cboMayIn.aaLabelWidth = 0;
            cboMayIn.Dock = DockStyle.Fill;
            cboMayIn.ShowName = false;
            cboMayIn.Name = "cboMayIn";
            cboMayIn.TabIndex = 1;
            lblSoLanIn.Dock = DockStyle.Fill;
            lblSoLanIn.Name = "lblSoLanIn";
            lblSoLanIn.TabIndex = 2;
            lblSoLanIn.Text = "Số lần in";
            lblSoLanIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            numSoLanIn.aaLabelWidth = 0;
            numSoLanIn.CustomFormat = "#,##0";
            numSoLanIn.FormatType = AdaTxtFormat.FormatNumber;
            numSoLanIn.Label = "";
            numSoLanIn.Name = "numSoLanIn";
            numSoLanIn.Size = new System.Drawing.Size(100, 33);
            numSoLanIn.TabIndex = 3;
            ClientSize = new System.Drawing.Size(480, 280);
            Name = "S04F_BanLeMayIn";
            Title = "Thiết lập máy in";
            Load += new EventHandler(S04F_BanLeMayIn_Load);
            Body.ResumeLayout(false);
            tlpMayIn.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
