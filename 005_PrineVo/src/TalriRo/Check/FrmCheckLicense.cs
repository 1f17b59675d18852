/*
 * Shows the licence details for this machine and lets the user replace the licence file. On load
 * the header gets the app title and version, the machine ID and start date are filled in, and one
 * of three states is chosen: trial, time-limited (under 60 whole months between the start and end
 * dates), or perpetual. Each state sets both the text boxes and the colours and icon of the status
 * panel. The activation tab copies a chosen .licx file into the working directory, and the header
 * button starts an update check.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FontAwesome.Sharp;
using NLog;
using System.Drawing;

namespace TalriRo.Check
{
    [PrineVo.MenuForm("lblS508_DangKyBQ")]
    public partial class FrmCheckLicense : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Shared NLog logger; only import failures are written to it.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public FrmCheckLicense()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs Checker.SendCheck before reading Checker.StartDate and Checker.EndDate a few lines
        /// below.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            Checker.SendCheck();

            lblAppName.Text = AppTypes.AppTitle;
            lblAppVersion.Text = "• Phiên bản: " + AppTypes.Version;
            // The version label sits 8 px right of the app name, measured from the name's
            // PreferredWidth after its new text is set, so titles of any length never overlap it.
            lblAppVersion.Location = new Point(lblAppName.Location.X + lblAppName.PreferredWidth + 8, lblAppName.Location.Y);

            txtID.Text = MachineID.ID();
            
            bool isTrial = PrineVo.CurrentUser.IsTrial;
            DateTime startDate = Checker.StartDate;
            DateTime endDate = Checker.EndDate;

            txtNgayBD.Text = startDate.ToString("dd/MM/yyyy");
            
            if (isTrial)
            {
                txtPhienBan.Text = "Bản dùng thử (Miễn phí)";
                // An end date that is not later than the start date is shown as expired rather
                // than as a date.
                txtNgayKT.Text = endDate > startDate ? endDate.ToString("dd/MM/yyyy") : "Đã hết hạn";
                
                pnlStatus.BackColor = Color.FromArgb(255, 244, 229);
                picStatus.IconChar = IconChar.CircleExclamation;
                picStatus.IconColor = Color.FromArgb(217, 119, 6);
                lblStatusText.ForeColor = Color.FromArgb(146, 64, 14);
                lblStatusText.Text = "Bản dùng thử miễn phí";
            }
            else
            {
                // Whole months drive the choice below: 2024-01-15 to 2029-01-15 gives 60, so that
                // licence is shown as perpetual, while 59 months would be time-limited.
                int totalMonths = GetMonthsBetween(startDate, endDate);
                bool isLimited = totalMonths < 60; // < 5 years
                
                if (isLimited)
                {
                    txtPhienBan.Text = $"Bản quyền theo tháng: {totalMonths} tháng";
                    txtNgayKT.Text = endDate.ToString("dd/MM/yyyy");
                    
                    pnlStatus.BackColor = Color.FromArgb(235, 248, 255);
                    picStatus.IconChar = IconChar.CalendarCheck;
                    picStatus.IconColor = Color.FromArgb(0, 122, 204);
                    lblStatusText.ForeColor = Color.FromArgb(0, 80, 160);
                    lblStatusText.Text = $"Bản quyền có thời hạn ({totalMonths} tháng) - Hết hạn ngày {endDate:dd/MM/yyyy}";
                }
                else
                {
                    txtPhienBan.Text = "Bản quyền vĩnh viễn";
                    txtNgayKT.Text = "Không thời hạn (Vĩnh viễn)";
                    
                    pnlStatus.BackColor = Color.FromArgb(237, 247, 237);
                    picStatus.IconChar = IconChar.CheckCircle;
                    picStatus.IconColor = Color.FromArgb(46, 125, 50);
                    lblStatusText.ForeColor = Color.FromArgb(30, 70, 32);
                    lblStatusText.Text = "Bản quyền vĩnh viễn - Đã kích hoạt đầy đủ tính năng";
                }
            }
        }

        /// <summary>
        /// Counts whole calendar months between two dates, in either order. The month index
        /// difference is reduced by one when the day of the month has not yet been reached:
        /// 2024-01-20 to 2024-03-10 gives an index difference of 2, and since 10 &lt; 20 the result
        /// is 1.
        /// </summary>
        public static int GetMonthsBetween(DateTime from, DateTime to)
        {
            if (from > to) return GetMonthsBetween(to, from);
            int months = Math.Abs((to.Year * 12 + (to.Month - 1)) - (from.Year * 12 + (from.Month - 1)));
            if (from.AddMonths(months) > to || to.Day < from.Day)
            {
                return months - 1;
            }
            return months;
        }

        private void btnCopyID_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtID.Text))
            {
                Clipboard.SetText(txtID.Text);
                btnCopyID.Text = "Đã copy";
                btnCopyID.IconChar = IconChar.Check;
                btnCopyID.ForeColor = Color.FromArgb(46, 125, 50);

                // This is a one-shot timer: the handler stops and disposes it on its first tick,
                // so the button goes back to "Copy" after 2 seconds. Each click makes its own
                // timer.
                Timer timer = new Timer { Interval = 2000 };
                timer.Tick += (s, args) =>
                {
                    btnCopyID.Text = "Copy";
                    btnCopyID.IconChar = IconChar.Copy;
                    btnCopyID.ForeColor = Color.FromArgb(40, 40, 40);
                    timer.Stop();
                    timer.Dispose();
                };
                timer.Start();
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog op = new OpenFileDialog();
            op.Filter = "(*.licx)|*.licx";
            // FileOk fires while the dialog is still open, after the user confirms a .licx file,
            // so the copy in Op_FileOk happens only on confirm.
            op.FileOk += new System.ComponentModel.CancelEventHandler(Op_FileOk);
            op.ShowDialog();
        }

        private void Op_FileOk(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            OpenFileDialog op = (OpenFileDialog)sender;
            try
            {
                // The destination depends on the process's current directory, not the executable's
                // folder.
                string destFile = Path.Combine(Directory.GetCurrentDirectory(), "check.dll");
                if (File.Exists(destFile))
                {
                    // The copied file is made hidden below, and overwriting an existing hidden
                    // file can be refused by Windows, so the old file is removed first.
                    File.Delete(destFile);
                }
                File.Copy(op.FileName, destFile, true);
                File.SetAttributes(destFile, FileAttributes.Hidden);

                lblConsoleImport.ForeColor = Color.FromArgb(46, 125, 50);
                lblConsoleImport.Text = "Kích hoạt bản quyền thành công! Vui lòng khởi động lại phần mềm để áp dụng thay đổi.";
            }
            catch (Exception ex)
            {
                logger.Error("Failed open lic {0}", ex);
                lblConsoleImport.ForeColor = Color.FromArgb(220, 53, 69);
                lblConsoleImport.Text = "Kích hoạt thất bại: " + ex.Message;
            }
        }

        private void btnClose1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FrmCheckLicense_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnCheckUpdate_Click(object sender, EventArgs e)
        {
            PrineVo.UIBlock.Block(this, () =>
            {
                var result = TalriRo.AutoUpdate.AutoUpdateService.AutoUpdater.Check();
                // A null result from Check means no update information was returned, so nothing
                // else is shown.
                if (result != null)
                {
                    TalriRo.AutoUpdate.AutoUpdateService.CheckUpdate(this, result, false);
                }
            }, null);
        }
    }
}
