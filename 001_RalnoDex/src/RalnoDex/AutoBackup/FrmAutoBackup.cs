/*
 * Settings form for scheduled database backups. On load, InitControl fills the weekday and
 * day-of-month choices, and then LoadConfig reads the stored BackupConfig and parses its cron text
 * to set the radio buttons and pickers. Each schedule radio's CheckedChanged calls
 * RadCheckChanged, so only the inputs of the checked schedule can be edited. Pressing F4 calls
 * SaveConfig, which turns the checked schedule into a cron expression through GetCron. It then
 * writes the config and runs a backup right away unless the database is remote.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;
using static PrineVo.Views;
using PrineVo;
using RalnoDex.Cron;

namespace RalnoDex.AutoBackup
{
    [MenuForm("lblS111_AutoBackup")]
    public partial class FrmAutoBackup : SydaraForm
    {
        /// <summary>
        /// Created in LoadConfig, then changed and written back by SaveConfig; null until the form
        /// has loaded.
        /// </summary>
        private BackupConfig config;
        public FrmAutoBackup()
        {
            InitializeComponent();
        }

        private void FrmAutoBackup_Load(object sender, EventArgs e)
        {
            // InitControl must run first, because LoadConfig sets SelectedValue and SelectedIndex,
            // which need the items and data sources to be in place.
            InitControl();
            LoadConfig();
        }

        private void InitControl()
        {
            // Sunday to Saturday in order, so each item's list index equals (int)DayOfWeek;
            // LoadConfig depends on this when it selects weekdays by index.
            List<object> days = new List<object>
            {
                new
                {
                    value = DayOfWeek.Sunday,
                    name = "Chủ Nhật"
                }
                , new
                {
                    value = DayOfWeek.Monday,
                    name = "Thứ 2"
                }
                , new
                {
                    value = DayOfWeek.Tuesday,
                    name = "Thứ 3"
                }
                , new
                {
                    value = DayOfWeek.Wednesday,
                    name = "Thứ 4"
                }
                , new
                {
                    value = DayOfWeek.Thursday,
                    name = "Thứ 5"
                }
                , new
                {
                    value = DayOfWeek.Friday,
                    name = "Thứ 6"
                }
                , new
                {
                    value = DayOfWeek.Saturday,
                    name = "Thứ 7"
                }
            };
            cboCronWeekly.ValueMember = "value";
            cboCronWeekly.DisplayMember = "name";
            cboCronWeekly.DataSource = days;
            // The multi-select list box gets the items directly rather than through DataSource,
            // and DisplayMember shows each item's name.
            days.ForEach(d => lblCronDaysOfWeek.Items.Add(d));
            lblCronDaysOfWeek.DisplayMember = "name";
            lblCronDaysOfWeek.ValueMember = "value";

            List<object> dayMonth = new List<object>();
            // January 2018 has 31 days, so the choices run from 1 to 31.
            for (var i = 1; i <= DateTime.DaysInMonth(2018, 1); i++)
            {
                dayMonth.Add(new
                {
                    value = i,
                    name = i.ToString()
                });
            }
            cboCronMonthly.ValueMember = "value";
            cboCronMonthly.DisplayMember = "name";
            cboCronMonthly.DataSource = dayMonth;
        }
        private void grCronTab_Enter(object sender, EventArgs e)
        {

        }

        private void radCronDaily_CheckedChanged(object sender, EventArgs e)
        {
            RadCheckChanged();
        }

        private void radCronWeekly_CheckedChanged(object sender, EventArgs e)
        {
            RadCheckChanged();
        }

        private void radCronMonthly_CheckedChanged(object sender, EventArgs e)
        {
            RadCheckChanged();
        }

        private void radCronDaysOfWeek_CheckedChanged(object sender, EventArgs e)
        {
            RadCheckChanged();
        }

        private void RadCheckChanged()
        {
            dtpCronDaily.Enabled = radCronDaily.Checked;

            cboCronWeekly.Enabled = radCronWeekly.Checked;
            dtpCronWeekly.Enabled = radCronWeekly.Checked;

            cboCronMonthly.Enabled = radCronMonthly.Checked;
            dtpCronMonthly.Enabled = radCronMonthly.Checked;

            lblCronDaysOfWeek.Enabled = radCronDaysOfWeek.Checked;
            dtpCronDaysOfWeek.Enabled = radCronDaysOfWeek.Checked;

            dtpCronHours.Enabled = radCronHours.Checked;
        }

        private void btnStorageLocalBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog frm = new FolderBrowserDialog();
            frm.RootFolder = System.Environment.SpecialFolder.MyComputer;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                txtStorageLocalPath.Text = frm.SelectedPath;
            }
            EnableBtn();
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            SaveConfig();
        }

        /// <summary>
        /// The F4 save button is enabled only when the trimmed path is non-empty; a path of only
        /// spaces disables it.
        /// </summary>
        private void EnableBtn()
        {
            bool canSave = true;
            if (string.IsNullOrEmpty(txtStorageLocalPath.Text.Trim()))
            {
                canSave = false;
            }
            btnF4Enabled = canSave;
        }

        private void LoadConfig()
        {
            config = new BackupConfig().LoadConfig();
            // The parsed expression supplies the weekday, month day, hour and minute shown below.
            var cron = CronBuilder.Parse(config.CronTab);
            CronType type = config.Type;
            switch (type)
            {
                case CronType.WEEKLY:
                    radCronWeekly.Checked = true;
                    cboCronWeekly.SelectedValue = cron.FirstDayOfWeek;
                    break;
                case CronType.MONTHLY:
                    radCronMonthly.Checked = true;
                    cboCronMonthly.SelectedValue = cron.FirstDayOfMonth;
                    break;
                case CronType.DAYSOFWEEK:

                    // Each stored weekday number is used as a list index. An index outside 0–6
                    // throws, which is logged, and the loop moves on to the next day.
                    foreach (var item in cron.daysOfWeek)
                    {
                        try
                        {
                            lblCronDaysOfWeek.SelectedIndex = item;
                        }
                        catch (Exception ex)
                        {
                            log.Error("lblCronDaysOfWeek {0}", ex.Message, ex);
                        }
                    }
                    radCronDaysOfWeek.Checked = true;
                    break;
                case CronType.DAILY:
                    radCronDaily.Checked = true;
                    break;
                default:
                    radCronHours.Checked = true;
                    break;
            }
            // Only the hour and minute are read back later; the date is above the pickers' MinDate
            // of 2017-01-01.
            var date = new DateTime(2018, 1, 1, cron.FirstHour, cron.FirstMinute, 0);
            dtpCronDaily.Value = date;
            dtpCronMonthly.Value = date;
            dtpCronWeekly.Value = date;
            dtpCronDaysOfWeek.Value = date;
            dtpCronHours.Value = date;

            txtStorageLocalPath.Text = config.Location ?? BackupConfig.DefaultBackupPath;
            // Any stored value of 2 or less becomes the default. For example, 7 stays 7, while 2
            // or 0 is replaced.
            numMaxFiles.Value = config.MaxFiles <= 2 ? BackupConfig.DefaultSoLuongLuuTru : config.MaxFiles;

            chkEnable.Checked = config.Enable;

            EnableBtn();
        }

        private void SaveConfig()
        {
            // DoEvents lets the wait cursor appear before the save and backup work starts.
            Cursor = Cursors.WaitCursor;
            try
            {
                Application.DoEvents();
                var cron = GetCron();
                if (cron != null)
                {
                    this.Text = cron.CronExpressionString;
                }
                config.Location = txtStorageLocalPath.Text.Trim();
                // The first checked radio in this order decides the type; if none is checked, HOUR
                // is stored.
                config.Type = radCronDaily.Checked ? CronType.DAILY
                              : radCronWeekly.Checked ? CronType.WEEKLY
                              : radCronMonthly.Checked ? CronType.MONTHLY
                              : radCronDaysOfWeek.Checked ? CronType.DAYSOFWEEK
                              : CronType.HOUR;
                config.MaxFiles = (int)numMaxFiles.Value;
                config.CronTab = cron.CronExpressionString;
                
                // With a remote database, Enable is always stored as false and no backup runs.
                // With a local one, a backup runs at once and the success message appears only if
                // it returns true.
                bool isRemote = ToolDatabase.DbManager.IsRemote();

                config.Enable = !isRemote && chkEnable.Checked;

                config.SaveConfig();

                if (!isRemote)
                {
                    bool ok = BackupService.BackupDatabase(true);
                    if (ok)
                    {
                        Msg.SaveOk();
                    }
                } else
                {
                    Msg.Info("Không áp dụng tự động sao lưu khi kết nối tới server dữ liệu khác.");
                }
            } finally
            {
                // Restores the cursor even when saving or the backup throws.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Maps the checked schedule radio to a CronBuilder call using that option's own picker;
        /// returns null if no radio is checked.
        /// </summary>
        private RalnoDex.Cron.CronExpression GetCron()
        {
            RalnoDex.Cron.CronExpression cron = null;
            if (radCronDaily.Checked)
            {
                cron = RalnoDex.Cron.CronBuilder.Daily(dtpCronDaily.Value.Hour, dtpCronDaily.Value.Minute);
            }
            else if (radCronWeekly.Checked)
            {
                // Falls back to Saturday when no weekday is selected.
                DayOfWeek thu = cboCronWeekly.SelectedValue == null ? DayOfWeek.Saturday : (DayOfWeek)cboCronWeekly.SelectedValue;
                cron = RalnoDex.Cron.CronBuilder.Weekly(thu, dtpCronWeekly.Value.Hour, dtpCronWeekly.Value.Minute);
            }
            else if (radCronMonthly.Checked)
            {
                int day;
                // Reads the typed text rather than SelectedValue, so any entry is accepted: "15"
                // gives 15, while "40" or "abc" (parsed as 0) both fall back to 1.
                int.TryParse(cboCronMonthly.Text, out day);
                day = day >= 1 && day <= 31 ? day : 1;
                cron = RalnoDex.Cron.CronBuilder.Monthly(day, dtpCronMonthly.Value.Hour, dtpCronMonthly.Value.Minute);
            }
            else if (radCronDaysOfWeek.Checked)
            {
                var dayOfWeeks = new List<DayOfWeek>();

                // dynamic reads the anonymous item's value at run time; if no day is selected,
                // Saturday is used.
                foreach (dynamic item in lblCronDaysOfWeek.SelectedItems)
                {
                    dayOfWeeks.Add(item.value);
                }
                if (dayOfWeeks.Count <= 0)
                {
                    dayOfWeeks.Add(DayOfWeek.Saturday);
                }
                cron = RalnoDex.Cron.CronBuilder.OnGivenDaysOfWeek(dtpCronDaysOfWeek.Value.Hour, dtpCronDaysOfWeek.Value.Minute, dayOfWeeks.ToArray());
            }
            else if (radCronHours.Checked)
            {
                // The hourly option builds the same daily expression from the hour and minute of
                // its own picker.
                cron = RalnoDex.Cron.CronBuilder.Daily(dtpCronHours.Value.Hour, dtpCronHours.Value.Minute);
            }
            return cron;
        }

        private void cbCronMonthly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Accepts only control keys, digits and '.', and rejects a second '.' when the text
            // already contains one.
            if (!(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || (e.KeyChar == '.'))) e.Handled = true;
            if ((e.KeyChar == '.') && ((sender as Control).Text.IndexOf('.') > -1)) e.Handled = true;
        }
    }

    /// <summary>
    /// The stored number follows declaration order (DAILY 0 to HOUR 4), so reordering the members
    /// changes what saved configs mean.
    /// </summary>
    public enum CronType
    {
        DAILY,
        WEEKLY,
        MONTHLY,
        DAYSOFWEEK,
        HOUR,
        // The same values under the names TalriRo.HeThong.FrmAutoBackup uses (the config
        // file stores the number).
        Daily = DAILY,
        Weekly = WEEKLY,
        Monthly = MONTHLY,
        DaysOfWeek = DAYSOFWEEK,
        Hours = HOUR
    }
}
