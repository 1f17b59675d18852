using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WelteRex;

namespace TalriRo.Home
{
    /// <summary>
    /// Reminder calendar of the home page ("Nhắc nhở"): a month calendar and the reminders due up
    /// to the chosen day, read from the Home_NhacNho procedure that the products' home loaders
    /// use for their calendar.
    /// </summary>
    public class FrmCalendar : UserControl
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private MonthCalendar calendar;
        private DataGridView grid;
        private Label lblTitle;

        public FrmCalendar()
        {
            InitializeComponent();
        }

        private void FrmCalendar_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            LoadReminders(calendar.SelectionStart);
        }

        private void calendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            LoadReminders(e.Start);
        }

        async void LoadReminders(DateTime denNgay)
        {
            lblTitle.Text = "Nhắc nhở đến ngày " + denNgay.ToString("dd/MM/yyyy");
            DataTable table = null;
            try
            {
                await Utils.Run(() =>
                {
                    using (var db = new DbExecutor())
                    {
                        table = db.ExecProc_ReturnTable("Home_NhacNho", "@DenNgay", denNgay.SqlValue());
                    }
                });
            }
            catch (Exception ex)
            {
                log.Error("Load reminders {0}", ex.Message, ex);
            }
            // The answer of an earlier day that arrives late is dropped.
            if (IsDisposed || calendar.SelectionStart.Date != denNgay.Date) return;
            grid.DataSource = table;
        }

        private void InitializeComponent()
        {
            calendar = new MonthCalendar();
            grid = new DataGridView();
            lblTitle = new Label();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            SuspendLayout();

            calendar.Dock = DockStyle.Left;
            calendar.MaxSelectionCount = 1;
            calendar.Name = "calendar";
            calendar.DateSelected += calendar_DateSelected;

            lblTitle.Dock = DockStyle.Top;
            lblTitle.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold);
            lblTitle.Height = 28;
            lblTitle.Name = "lblTitle";
            lblTitle.Padding = new Padding(8, 4, 0, 0);

            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.BackgroundColor = Color.White;
            grid.BorderStyle = BorderStyle.None;
            grid.Dock = DockStyle.Fill;
            grid.Name = "grid";
            grid.ReadOnly = true;
            grid.RowHeadersVisible = false;

            BackColor = Color.White;
            Controls.Add(grid);
            Controls.Add(lblTitle);
            Controls.Add(calendar);
            Name = "FrmCalendar";
            Size = new Size(800, 480);
            Load += FrmCalendar_Load;
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            ResumeLayout(false);
        }
    }
}
