/*
 * Lets the user choose a backup schedule, a storage folder, how many backup files to keep and an
 * on/off flag, and saves them into a BackupConfig. On Load, InitControl first fills the weekday
 * and day-of-month lists, then LoadConfig reads the stored config, parses its cron string, checks
 * the matching schedule radio and fills the pickers. Each schedule radio's CheckedChanged goes to
 * RadCheckChanged, which enables only the inputs of the checked schedule. Pressing F4 runs
 * SaveConfig: GetCron builds a CronExpression from the checked radio, the values go back into the
 * shared config field, and the config is saved on a worker thread before a manual background
 * backup may start.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using RalnoDex.AutoBackup;
using RalnoDex.Cron;

namespace TalriRo.HeThong
{
    // Form Thiết Lập Sao Lưu Dữ Liệu
    [MenuForm("lblS111_AutoBackup")]
    public partial class FrmAutoBackup : SydaraForm
    {
        /// <summary>
        /// Set by LoadConfig and updated by SaveConfig, so the form's Load event must have run
        /// before any save.
        /// </summary>
        private BackupConfig config;

        public FrmAutoBackup()
        {
            this.InitializeComponent();
        }

        private void FrmAutoBackup_Load(object sender, EventArgs e)
        {
            // Must run before LoadConfig, because LoadConfig sets SelectedValue and SelectedIndex
            // on lists that InitControl fills.
            this.InitControl();
            this.LoadConfig();
            
        }

        // khởi tạo các giá trị mặc định cho CronTab
        private void InitControl()
        {
            // ValueMember and DisplayMember below refer to the anonymous properties "value" and
            // "name" by string, so renaming them breaks the binding and the dynamic read in
            // GetCron.
            var daysOfWeek = new List<object>()
            {
                new { value = DayOfWeek.Sunday, name = "Chủ Nhật" },
                new { value = DayOfWeek.Monday, name = "Thứ 2" },
                new { value = DayOfWeek.Tuesday, name = "Thứ 3" },
                new { value = DayOfWeek.Wednesday, name = "Thứ 4" },
                new { value = DayOfWeek.Thursday, name = "Thứ 5" },
                new { value = DayOfWeek.Friday, name = "Thứ 6" },
                new { value = DayOfWeek.Saturday, name = "Thứ 7" }
            };
            this.cboCronWeekly.ValueMember = "value";
            this.cboCronWeekly.DisplayMember = "name";
            this.cboCronWeekly.DataSource = daysOfWeek;
            // Added in Sunday-first order, so each list index equals (int)DayOfWeek (Sunday 0 to
            // Saturday 6); LoadConfig relies on this when it selects days by index.
            daysOfWeek.ForEach(d => this.lblCronDaysOfWeek.Items.Add(d));
            this.lblCronDaysOfWeek.DisplayMember = "name";
            this.lblCronDaysOfWeek.ValueMember = "value";

            var dayOfMonths = new List<object>();
            // January has 31 days, so this always yields 1 to 31, whatever the current month.
            for (int d = 1; d <= DateTime.DaysInMonth(2018, 1); d++)
            {
                dayOfMonths.Add(new { value = d, name = d.ToString() });
            }
            this.cboCronMonthly.ValueMember = "value";
            this.cboCronMonthly.DisplayMember = "name";
            this.cboCronMonthly.DataSource = dayOfMonths;

        }

        // sự kiện chọn các loại rad Cron
        private void grCronTab_Enter(object sender, EventArgs e)
        {

        }
        private void radCronDaily_CheckedChanged(object sender, EventArgs e)
        {
            this.RadCheckChanged();
        }
        private void radCronWeekly_CheckedChanged(object sender, EventArgs e)
        {
            this.RadCheckChanged();
        }
        private void radCronMonthly_CheckedChanged(object sender, EventArgs e)
        {
            this.RadCheckChanged();
        }
        private void radCronDaysOfWeek_CheckedChanged(object sender, EventArgs e)
        {
            this.RadCheckChanged();
        }
        /// <summary>
        /// Called from every schedule radio's CheckedChanged; it recomputes the state of all inputs
        /// from all radios, so handling both the unchecked and the newly checked radio gives the
        /// same result.
        /// </summary>
        private void RadCheckChanged()
        {
            // cron tab
            this.dtpCronDaily.Enabled = radCronDaily.Checked;

            this.cboCronWeekly.Enabled = radCronWeekly.Checked;
            this.dtpCronWeekly.Enabled = radCronWeekly.Checked;

            this.cboCronMonthly.Enabled = radCronMonthly.Checked;
            this.dtpCronMonthly.Enabled = radCronMonthly.Checked;

            this.lblCronDaysOfWeek.Enabled = radCronDaysOfWeek.Checked;
            this.dtpCronDaysOfWeek.Enabled = radCronDaysOfWeek.Checked;

            this.dtpCronHours.Enabled = this.radCronHours.Checked;
        }
        // sự kiện chọn tab nơi lưu trữ
        private void btnStorageLocalBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folder = new FolderBrowserDialog();
            // Browsing starts at the computer root.
            folder.RootFolder = Environment.SpecialFolder.MyComputer;

            if (folder.ShowDialog() == DialogResult.OK)
            {
                this.txtStorageLocalPath.Text = folder.SelectedPath;
            }
            // Runs even when the dialog is cancelled, so the save button follows whatever text the
            // path box now holds.
            this.EnableBtn();
        }

        // sự kiện nút lưu 
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            this.SaveConfig();
        }

        private void EnableBtn()
        {
            bool enable = true;
            // Trim makes a whitespace-only path count as empty, which disables save; the path is
            // not checked for existence here.
            if (string.IsNullOrEmpty(this.txtStorageLocalPath.Text.Trim()))
            {
                enable = false;
            }
            this.btnF4Enabled = enable;
        }

        // xử lý load config và lưu config
        private void LoadConfig()
        {
            config = new BackupConfig().LoadConfig();

            // Parsed once; its hour and minute fill every time picker below, whichever schedule
            // type is stored.
            CronExpression cron = CronBuilder.Parse(config.CronTab);

            // thiết lập cron tab
            switch (config.Type)
            {
                case CronType.Weekly:
                    radCronWeekly.Checked = true;
                    this.cboCronWeekly.SelectedValue = cron.FirstDayOfWeek;
                    break;
                case CronType.Monthly:
                    this.radCronMonthly.Checked = true;
                    this.cboCronMonthly.SelectedValue = cron.FirstDayOfMonth;
                    break;
                case CronType.DaysOfWeek:
                    // The list box is MultiSimple, so each SelectedIndex assignment adds to the
                    // selection instead of replacing it; an index outside 0 to 6 throws, is
                    // logged, and the other days still load.
                    foreach (int i in cron.daysOfWeek)
                    {
                        try
                        {
                            this.lblCronDaysOfWeek.SelectedIndex = i;
                        }
                        catch (Exception ex)
                        {
                            log.Error("lblCronDaysOfWeek {0}", ex.Message, ex);
                        }
                    }
                    this.radCronDaysOfWeek.Checked = true;
                    break;
                case CronType.Daily:
                    this.radCronDaily.Checked = true;
                    break;
                // Covers CronType.Hours and any other stored type.
                default:
                    this.radCronHours.Checked = true;
                    break;
            }
            // Only the hour and minute matter, since GetCron reads back nothing else; 2018-01-01
            // also lies above the pickers' MinDate.
            var dateTimeDefault = new DateTime(2018, 1, 1, cron.FirstHour, cron.FirstMinute, 0);
            this.dtpCronDaily.Value = dateTimeDefault;
            this.dtpCronMonthly.Value = dateTimeDefault;
            this.dtpCronWeekly.Value = dateTimeDefault;
            this.dtpCronDaysOfWeek.Value = dateTimeDefault;
            this.dtpCronHours.Value = dateTimeDefault;

            // thiết lập lưu trữ 
            this.txtStorageLocalPath.Text = config.Location ?? BackupConfig.DefaultBackupPath;
            // NumericUpDown throws when Value is below its Minimum of 2, so stored values up to 2
            // are replaced: stored 1 or 2 gives the default, stored 7 stays 7.
            this.numMaxFiles.Value = (config.MaxFiles <= 2 ? BackupConfig.DefaultSoLuongLuuTru : config.MaxFiles);
            this.chkEnable.Checked = config.Enable;
            this.EnableBtn();
        }

        private async void SaveConfig()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                CronExpression cron = this.GetCron(); 
                if (cron != null)
                {
                    // Shows the built cron string in the form's title.
                    this.Text = cron.CronExpressionString;
                }
                config.Location = this.txtStorageLocalPath.Text.Trim();
                // Checked in order Daily, Weekly, Monthly, DaysOfWeek; if none of these is checked
                // the type is Hours.
                config.Type = radCronDaily.Checked ? CronType.Daily
                    : (radCronWeekly.Checked ? CronType.Weekly
                    : (radCronMonthly.Checked ? CronType.Monthly
                    : (radCronDaysOfWeek.Checked ? CronType.DaysOfWeek
                    : CronType.Hours)));
                config.MaxFiles = (int)numMaxFiles.Value;
                config.CronTab = cron.CronExpressionString;
                // Nếu DB đang là REMOTE thì tắt tự động sao lưu
                bool enableBackup = chkEnable.Checked;
                // Blocks a second save while the worker runs; the finally block turns it back on
                // through EnableBtn.
                this.btnF4Enabled = false;
                // The checkbox is read on the UI thread before this point because the worker must
                // not touch controls; when the database is remote, Enable is saved as false
                // whatever the checkbox shows.
                bool isRemote = await System.Threading.Tasks.Task.Run(() =>
                {
                    bool remote = ToolDatabase.DbManager.IsRemote();
                    config.Enable = !remote && enableBackup;
                    config.SaveConfig();
                    return remote;
                });
                // After the await, execution is back on the UI thread, so the messages and
                // controls below can be used.
                if (isRemote == false)
                {
                    // The settings are already saved; only the extra manual backup is skipped when
                    // another backup is running.
                    if (BackupService.IsBackupRunning())
                    {
                        Msg.Info("Đã lưu thiết lập. Đang có tiến trình sao lưu dữ liệu khác chạy, chưa tạo bản sao lưu mới."); // "Backup already running, skipping manual backup."
                    }
                    else
                    {
                        BackupService.RunInBackground("-manual");
                        Msg.Info("Đã lưu thiết lập. Đang sao lưu dữ liệu ngầm, phần mềm sẽ thông báo khi hoàn tất."); // "Đã lưu thiết lập. Đang sao lưu dữ liệu ngầm, phần mềm sẽ thông báo khi hoàn tất."
                    }
                }
                else
                {
                    Msg.Info("Không áp dụng tự động sao lưu khi kết nối tới server dữ liệu khác.");
                }
            }
            finally
            {
                // Runs even if saving throws, restoring the cursor and the save button state.
                this.Cursor = Cursors.Default;
                this.EnableBtn();
            }
        }

        /// <summary>
        /// Returns null when no schedule radio is checked.
        /// </summary>
        private CronExpression GetCron()
        {
            CronExpression result = null;
            if (radCronDaily.Checked)
            {
                result = CronBuilder.Daily(dtpCronDaily.Value.Hour, dtpCronDaily.Value.Minute);
            }
            else if (radCronWeekly.Checked)
            {
                // A null SelectedValue falls back to Saturday; otherwise it holds the DayOfWeek
                // from the bound anonymous item.
                DayOfWeek week = this.cboCronWeekly.SelectedValue == null ? DayOfWeek.Saturday : (DayOfWeek)this.cboCronWeekly.SelectedValue;
                result = CronBuilder.Weekly(week, dtpCronWeekly.Value.Hour, dtpCronWeekly.Value.Minute);
            }
            else if (radCronMonthly.Checked)
            {
                int d;
                // Uses the typed text, not SelectedValue; a failed parse leaves d at 0.
                int.TryParse(cboCronMonthly.Text, out d);
                // Example: "15" stays 15; "", "0" or "40" become 1.
                d = (d >= 1 && d <= 31) ? d : 1;
                result = CronBuilder.Monthly(d, dtpCronMonthly.Value.Hour, dtpCronMonthly.Value.Minute);

            }
            else if (radCronDaysOfWeek.Checked)
            {
                List<DayOfWeek> weeks = new List<DayOfWeek>();
                // The items are anonymous objects, so dynamic is used to read their value property
                // as a DayOfWeek.
                foreach (dynamic d in lblCronDaysOfWeek.SelectedItems)
                {
                    weeks.Add(d.value);
                }
                // With no day selected, Saturday is used so the schedule is never empty.
                if (weeks.Count <= 0)
                {
                    weeks.Add(DayOfWeek.Saturday);
                }
                result = CronBuilder.OnGivenDaysOfWeek(dtpCronDaysOfWeek.Value.Hour, dtpCronDaysOfWeek.Value.Minute, weeks.ToArray());
            }
            else if (radCronHours.Checked)
            {
                result = CronBuilder.Daily(dtpCronHours.Value.Hour, dtpCronHours.Value.Minute);
            }
            return result;
        }

        // thiêt lập lịch cron: chỉ cho nhập 1 đến 31
        private void cbCronMonthly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through control keys such as Backspace, digits and '.', and blocks all other
            // characters; the 1 to 31 range is applied later in GetCron.
            if (!char.IsControl(e.KeyChar)
                && !char.IsDigit(e.KeyChar)
                && (e.KeyChar != '.'))
            {
                e.Handled = true;
            }

            // only allow one decimal point
            if ((e.KeyChar == '.')
                && (sender is Control)
                && ((sender as Control).Text.IndexOf('.') > -1))
            {
                e.Handled = true;
            }
        }
    }
}
