/*
 * Restores the configured SQL Server database from a chosen .bak file and then restarts the
 * application. The text box button opens a file dialog and enables the inputs. Confirming by click
 * or F4 checks that the file exists, then runs DoRestore on a worker thread while the UI thread
 * pumps messages. DoRestore forces other sessions off the database, restores it, reopens it for
 * all users and writes a log entry.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrineVo;
using static PrineVo.Views;
using WelteRex;
using NLog;
using System.Data;


namespace CyreLia
{
    public partial class RestoreDL : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Set from the dialog and tested for emptiness. The restore itself reads txtFileName.Text.
        /// </summary>
        string FileName;
        public RestoreDL()
        {
            InitializeComponent();            
            txtFileName.ButtonClick += new MetroFramework.Controls.MetroTextBox.ButClick(txtFileName_ButtonClick);
        }
        private void txtFileName_ButtonClick(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "Backup files (*.bak)|*.bak|All files (*.*)|*.*",
                RestoreDirectory = false
            };

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            txtFileName.Text = dialog.FileName;
            FileName = txtFileName.Text;
            if (!string.IsNullOrEmpty(FileName))
            {
                EnableEntry(true);
            }
            dialog.Dispose();
            dialog = null;
        }
        void EnableEntry(bool enabled)
        {
            prbProgress.Visible = !enabled;
            txtFileName.Enabled = enabled;
            btnNhan.Enabled = enabled;
            btnESC.Enabled = enabled;
        }
        delegate bool DelRestore(string filename);
        /// <summary>
        /// The steps must run in this order. Switching to master first keeps this connection off
        /// the target database. RESTRICTED_USER and then SINGLE_USER WITH ROLLBACK IMMEDIATE roll
        /// back open transactions and disconnect other sessions, so RESTORE can get exclusive
        /// access. If a step throws, the remaining steps are skipped, including the return to
        /// MULTI_USER.
        /// </summary>
        private bool DoRestore(string filename)
        {
            string dbName = DbConfig.Database;
            string safeDb = "[" + (dbName ?? "").Replace("]", "]]") + "]";
            try
            {
                using (DbExecutor db = new DbExecutor())
                {
                    db.ExecNonQuery("use master ALTER DATABASE " + safeDb + " SET RESTRICTED_USER WITH ROLLBACK IMMEDIATE");//Phải loại bỏ các User đang kết nối
                    db.ExecNonQuery("use master ALTER DATABASE " + safeDb + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE");//Phải loại bỏ các User đang kết nối
                    // WITH REPLACE overwrites the existing database with the file's contents.
                    db.ExecNonQuery("use master restore database " + safeDb + " from disk='" + filename.Replace("'", "''") + "' with replace");
                    db.ExecNonQuery("alter database " + safeDb + " SET MULTI_USER");
                    // Switches the connection into the restored database before the log procedure
                    // is called.
                    db.ExecNonQuery("use " + safeDb + " select 1");
                    db.ExecProc_NonQuery("S_GhiLog_ThanhLyDL", new Object[]{ 
                        "@Type", SqlDbType.NVarChar, 1});
                    Msg.Info("Đã phục hồi","");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Msg.Warning("Lỗi khôi phục dữ liệu", ex);
                return false;
            }
        }
        private void btnNhan_Click(object sender, EventArgs e)
        {
            // The existence check runs on this machine, while RESTORE opens the path on the SQL
            // Server host.
            if (!File.Exists(this.txtFileName.Text))
            {
                Msg.Warning( "File sao lưu không tồn tại.", null );
                return;
            }

            DelRestore wk = new DelRestore(DoRestore);
            IAsyncResult result = wk.BeginInvoke(txtFileName.Text, null, wk);
            EnableEntry(false);
            
            while (!result.IsCompleted)
            {
                Application.DoEvents();
            }
            EnableEntry(true);
            bool bValue = wk.EndInvoke(result);
            wk = null;
            result = null;
            // On success the form closes and the whole application restarts. On failure DoRestore
            // has already shown its own warning, so a second warning follows.
            if (bValue)
            {
                this.Close();
                Application.Restart();
            }
            else
            {
                Msg.Warning("Phục hồi dữ liệu không thành công", null);
            }
        }
        private void Restore_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 works only while btnNhan is enabled, and KeyPreview lets the form see the key
            // first.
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
