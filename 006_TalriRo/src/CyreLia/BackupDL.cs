/*
 * Lets the user choose where to write a .bak file and then backs up the configured SQL Server
 * database to it. The text box button opens a save dialog, fills in the path and enables the
 * confirm button. Confirming by click or F4 runs DoBackup on a worker thread, while the UI thread
 * keeps pumping messages. EnableEntry switches the controls between input mode and running mode.
 * The form closes after a successful backup.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrineVo;
using static PrineVo.Views;
using WelteRex;
using NLog;
using C1.Win.C1FlexGrid;

namespace CyreLia
{
    [MenuForm("lblS506_LuuTruDL")]
    public partial class BackupDL : MetroFramework.Forms.MetroForm
    {
        public BackupDL()
        {
            InitializeComponent();
            // The designer only sets ShowButton, so the text box button is wired here to open the
            // dialog.
            txtFileName.ButtonClick += new MetroFramework.Controls.MetroTextBox.ButClick(txtFileName_ButtonClick);
        }
        private void txtFileName_ButtonClick(object sender, EventArgs e)
        {
            // The suggested name is the database name, an underscore, a yyMMdd_HHmmss timestamp
            // and ".bak".
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = "Backup files (*.bak)|*.bak|All files (*.*)|*.*",
                FileName = String.Format("{0}_{1}.bak", DbConfig.Database, DateTime.Now.ToString("yyMMdd_HHmmss")),
                RestoreDirectory = false
            };
                
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            txtFileName.Text = dialog.FileName;
            EnableEntry(true);

            dialog.Dispose();
            dialog = null;
        }
        /// <summary>
        /// The progress bar is visible exactly when the inputs are disabled. Disabling btnESC as
        /// well keeps the form from being closed while a backup is running.
        /// </summary>
        void EnableEntry(bool enabled)
        {
            prbProgress.Visible = !enabled;
            txtFileName.Enabled = enabled;
            btnNhan.Enabled = enabled;
            btnESC.Enabled = enabled;
        }
        delegate bool DelBackup(string filename);
        /// <summary>
        /// Runs off the UI thread and returns true on success. On any exception it shows a warning
        /// and returns false.
        /// </summary>
        private bool DoBackup(string filename)
        {
            try
            {
                string dbName = DbConfig.Database;
                string safeName = (dbName ?? "").Replace("]", "]]");
                // Doubling "]" lets the name sit inside brackets, and doubling "'" does the same
                // for the N'...' literal. NOINIT appends the backup to an existing file rather
                // than overwriting it, and STATS = 10 reports progress every 10 percent. The path
                // is opened by the SQL Server service, not by this process.
                string query = @"USE master
                BACKUP DATABASE [" + safeName + "] TO DISK = N'" + filename.Replace("'", "''") + "' WITH NOFORMAT, NOINIT, NAME=[" + safeName + "], SKIP, NOREWIND, NOUNLOAD, STATS = 10";
                using (DbExecutor db = new DbExecutor())
                {
                    // Allows up to 3600 seconds, one hour, for large databases.
                    db.CommandTimeout = 3600;
                    db.ExecNonQuery(query);
                }
                return true;
            }
            catch (Exception ex)
            {
                Msg.Warning( "Không có quyền tạo file backup, vui lòng chọn một thư mục khác." + "\r\n" + ex.Message,null);
                return false;
            }
        }
        private void btnNhan_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only path does nothing.
            string filename = txtFileName.Text.Trim();
            if (String.IsNullOrEmpty(filename))
                return;

            bool bMsg = false;
            // asynchronously backup database
            DelBackup wk = new DelBackup(DoBackup);
            // DoBackup runs on a thread-pool thread, and the delegate is passed as the state
            // object.
            IAsyncResult result = wk.BeginInvoke(filename, null, wk);

            EnableEntry(false);
            // Pumping messages keeps the form repainting and the marquee moving until the worker
            // finishes.
            while (!result.IsCompleted)
            {
                Application.DoEvents();
            }
            EnableEntry(true);
            // EndInvoke returns DoBackup's result. On failure the form stays open so another
            // location can be picked.
            if (wk.EndInvoke(result))
            {
                Msg.Info("Đã tạo bản sao lưu", "");
                bMsg = true;
            }
            wk = null;
            result = null;
            if (bMsg)
                this.Close();
        }
        private void Backup_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 works only while btnNhan is enabled, that is, after a path is chosen and outside
            // a run. KeyPreview lets the form see the key first.
            if ((e.KeyCode == Keys.F4) && (btnNhan.Enabled))
            {
                btnNhan_Click(null, null);
            }
        }
        private void btnESC_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
