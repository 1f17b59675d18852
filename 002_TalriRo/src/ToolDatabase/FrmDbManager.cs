/*
 * Lets a user pick a SQL Server or LocalDB server, list its databases and run DbManager operations
 * on them while every message lands in the log box. Button handlers copy the form's boxes into the
 * shared DbManager.config with ApplyConfig, then hand the work to RunJob. RunJob runs it on a
 * worker thread with both panels disabled and turns any exception into a log line. Values from
 * controls are read on the UI thread before the job starts, and the results come back through
 * lists that are filled inside the job and read after the await. Most handlers end by reloading
 * the database list.
 */
using TalriRo;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ToolDatabase
{
    /// <summary>
    /// Main window of TalriRo.Db.exe: picks a server (SQL Server services and LocalDB instances),
    /// lists its databases and runs the DbManager operations on them. Every message of DbManager
    /// and SqlLocalFactory goes to the log box.
    /// </summary>
    public partial class FrmDbManager : Form
    {
        /// <summary>
        /// Only RunJob writes to this logger; all other messages go to the log box through Report.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public FrmDbManager()
        {
            InitializeComponent();

            // Both hooks are static, so they point at this form's log box until something else
            // assigns them.
            DbManager.Reporter = Report;
            SqlLocalFactory.Logger = Report;
        }

        /// <summary>
        /// Appends one line to the log box; callers on worker threads are marshalled to the UI
        /// thread.
        /// </summary>
        void Report(string msg)
        {
            // Messages that arrive after the form has closed are dropped.
            if (txtLog.IsDisposed) return;
            if (txtLog.InvokeRequired)
            {
                // BeginInvoke posts the call without waiting, so a worker thread never blocks on
                // the UI. Before the handle exists, the message is lost.
                if (txtLog.IsHandleCreated)
                    txtLog.BeginInvoke((MethodInvoker)(() => Report(msg)));
                return;
            }
            txtLog.AppendText(msg + Environment.NewLine);
        }

        private void FrmDbManager_Load(object sender, EventArgs e)
        {
            var config = DbManager.config;
            cboServer.Text = config.Server;
            txtUser.Text = config.User;
            txtPwd.Text = config.Pwd;
            // A stored setting with no user means Windows authentication. Checking the box raises
            // CheckedChanged, which disables the user and password boxes.
            chkIntegrated.Checked = string.IsNullOrEmpty(config.User);
            txtFolder.Text = DbManager.AttachFolder;

            LoadServers();
        }

        /// <summary>
        /// Runs the work off the UI thread with the buttons disabled; an exception goes to the log.
        /// </summary>
        async Task RunJob(string title, Action job)
        {
            // The clear-log button sits inside pnlButtons, so it is disabled during a job as well.
            pnlButtons.Enabled = false;
            pnlServer.Enabled = false;
            Report("=== " + title + " ===");
            try
            {
                await Task.Run(job);
            }
            catch (Exception ex)
            {
                // Because the exception is swallowed here, the awaiting handler continues, for
                // example to reload the list.
                log.Error("{0} {1}", title, ex.Message, ex);
                Report(title + ": " + ex.Message);
            }
            finally
            {
                pnlButtons.Enabled = true;
                pnlServer.Enabled = true;
            }
        }

        /// <summary>
        /// Copies the server and login boxes into DbManager.config, which every DbManager operation
        /// uses.
        /// </summary>
        void ApplyConfig()
        {
            // DbManager.config is one shared object, so every later operation, including
            // LoadServers and ReloadDatabases, sees these values. The user and password are
            // blanked whenever integrated login is checked.
            var config = DbManager.config;
            config.Server = cboServer.Text.Trim();
            config.Integrated = chkIntegrated.Checked;
            config.User = chkIntegrated.Checked ? "" : txtUser.Text.Trim();
            config.Pwd = chkIntegrated.Checked ? "" : txtPwd.Text;
            config.FileName = null;
        }

        List<string> SelectedDatabases()
        {
            // The cast holds because FillDatabases adds only strings to the list.
            return lstDatabases.CheckedItems.Cast<string>().ToList();
        }

        string Folder
        {
            get
            {
                var folder = txtFolder.Text.Trim();
                // An empty or blank folder box falls back to DbManager.AttachFolder.
                return string.IsNullOrEmpty(folder) ? DbManager.AttachFolder : folder;
            }
        }

        /// <summary>
        /// The job fills servers on the worker thread; the list is read only after the await, back
        /// on the UI thread. If one source throws, the names gathered before it are still shown.
        /// </summary>
        async void LoadServers()
        {
            var servers = new List<string>();
            await RunJob("Servers", () =>
            {
                var res = DbManager.RetrieveServers();
                servers.AddRange(res.Servers);
                foreach (var stopped in res.ServersNotRunning)
                    Report("Service " + stopped + " is not running.");
                servers.AddRange(SqlLocalFactory.LoadInstances());
            });

            // The text typed in the box is kept and written back after the item list is rebuilt.
            var current = cboServer.Text;
            cboServer.Items.Clear();
            // Distinct shows a server found by both sources only once.
            foreach (var server in servers.Distinct())
                cboServer.Items.Add(server);
            cboServer.Text = current;
            Report("Found " + servers.Count + " servers.");
        }

        private void btnServers_Click(object sender, EventArgs e)
        {
            LoadServers();
        }

        private async void btnConnect_Click(object sender, EventArgs e)
        {
            ApplyConfig();
            var config = DbManager.config;
            var databases = new List<string>();
            await RunJob("Connect " + config.Server, () =>
            {
                // A LocalDB instance is started (or created) before connecting to it.
                if (config.Server.StartsWith(@"(localdb)\", StringComparison.OrdinalIgnoreCase))
                {
                    // For example, "(localdb)\v1" gives instance "v1".
                    var instance = config.Server.Substring(@"(localdb)\".Length);
                    if (!SqlLocalFactory.StartInstance(instance))
                        Report("Instance " + instance + " is not running.");
                }

                // The probe carries the server's connection string with its Database emptied, so
                // the test reaches the server rather than a catalog.
                var probe = new ConnectConfig(new SqlConnectionStringBuilder(config.ServerConnectString()));
                probe.Database = "";
                if (DbManager.IsConnectionOk(probe))
                    Report("Connected to server " + config.Server + ".");
                // The list is fetched even when the probe fails. If this throws, RunJob logs it
                // and the list box is cleared to an empty list.
                databases.AddRange(DbManager.RetrieveDatabases(config));
            });
            FillDatabases(databases);
        }

        async Task ReloadDatabases()
        {
            var databases = new List<string>();
            await RunJob("Databases", () => databases.AddRange(DbManager.RetrieveDatabases(DbManager.config)));
            FillDatabases(databases);
        }

        void FillDatabases(List<string> databases)
        {
            lstDatabases.Items.Clear();
            foreach (var db in databases)
                lstDatabases.Items.Add(db);
            Report("Found " + databases.Count + " databases.");
        }

        private void btnFolder_Click(object sender, EventArgs e)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = Folder;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtFolder.Text = dlg.SelectedPath;
            }
        }

        private async void btnAttach_Click(object sender, EventArgs e)
        {
            ApplyConfig();
            // Folder reads a text box, so it is read here on the UI thread and captured, never
            // inside the job.
            var folder = Folder;
            await RunJob("Attach " + folder, () => DbManager.Attach(folder));
            await ReloadDatabases();
        }

        private async void btnDetach_Click(object sender, EventArgs e)
        {
            ApplyConfig();
            var databases = SelectedDatabases();
            if (databases.Count == 0)
            {
                // With nothing checked, every database that has an .mdf in the folder is detached.
                var folder = Folder;
                if (Msg.Question("Detach các dữ liệu có tệp .mdf trong " + folder + "?") != DialogResult.Yes) return;
                await RunJob("Detach " + folder, () => DbManager.Detach(folder));
            }
            else
            {
                if (Msg.Question("Detach " + string.Join(", ", databases) + "?") != DialogResult.Yes) return;
                // ForEach stops at the first database whose detach throws; the rest stay attached.
                await RunJob("Detach", () => databases.ForEach(DbManager.DetachDb));
            }
            await ReloadDatabases();
        }

        private async void btnBackup_Click(object sender, EventArgs e)
        {
            ApplyConfig();
            var databases = SelectedDatabases();
            if (databases.Count == 0)
            {
                Msg.Warning("Chọn dữ liệu cần sao lưu.");
                return;
            }
            // Backup appends the file name straight to the folder, so the folder ends with a
            // separator.
            var folder = DbManager.BackupFolder;
            await RunJob("Backup " + folder, () => DbManager.Backup(folder, databases));
        }

        private async void btnRestore_Click(object sender, EventArgs e)
        {
            ApplyConfig();
            var databaseFolder = Folder;
            var restoreFolder = DbManager.RestoreFolder;
            if (Msg.Question("Phục hồi các tệp .bak trong " + restoreFolder + " vào " + databaseFolder + "?") != DialogResult.Yes) return;
            await RunJob("Restore " + restoreFolder, () =>
            {
                // The target folder is created if missing; CreateDirectory does nothing when it
                // already exists.
                Directory.CreateDirectory(databaseFolder);
                DbManager.Restore(databaseFolder, restoreFolder);
            });
            await ReloadDatabases();
        }

        private async void btnDrop_Click(object sender, EventArgs e)
        {
            ApplyConfig();
            var databases = SelectedDatabases();
            if (databases.Count == 0)
            {
                Msg.Warning("Chọn dữ liệu cần xóa.");
                return;
            }
            if (Msg.ConfirmDelete(string.Join(", ", databases)) != DialogResult.Yes) return;
            // As with Detach, a failure on one database stops the remaining drops.
            await RunJob("Drop", () => databases.ForEach(DbManager.Drop));
            await ReloadDatabases();
        }

        string PickMdf()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "SQL Server database (*.mdf)|*.mdf";
                dlg.InitialDirectory = Folder;
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.FileName : null;
            }
        }

        private async void btnCreate_Click(object sender, EventArgs e)
        {
            // ApplyConfig is not called here, so the boxes on the form do not affect this
            // operation.
            var mdf = PickMdf();
            if (string.IsNullOrEmpty(mdf)) return;
            // CreateDb attaches on the server of the stored setting, under its catalog name (or the
            // file name when the setting has none).
            await RunJob("Create " + mdf, () =>
            {
                DbManager.CreateDb(mdf);
                Report("Database file " + mdf + " attached.");
            });
            await ReloadDatabases();
        }

        private async void btnRename_Click(object sender, EventArgs e)
        {
            ApplyConfig();
            var mdf = PickMdf();
            if (string.IsNullOrEmpty(mdf)) return;
            var name = txtDbName.Text.Trim();
            // With the box empty, "D:\data\shop.mdf" is renamed to "shop".
            if (string.IsNullOrEmpty(name))
                name = Path.GetFileNameWithoutExtension(mdf);

            // The database attached under its file path gets the name in the box.
            var conBuilder = new SqlConnectionStringBuilder(DbManager.config.ServerConnectString())
            {
                AttachDBFilename = mdf,
                InitialCatalog = name
            };
            await RunJob("Rename " + mdf + " => " + name, () =>
            {
                DbManager.Rename(conBuilder);
                // Rename reports no error of its own: the server's list tells whether it was renamed.
                var databases = DbManager.RetrieveDatabases(DbManager.config);
                // Success means the new name is on the server and the file path no longer is.
                Report(databases.Contains(name, StringComparer.OrdinalIgnoreCase) && !databases.Contains(mdf, StringComparer.OrdinalIgnoreCase) ? "Database renamed to " + name + "." : "Database " + mdf + " was not renamed to " + name + ".");
            });
            await ReloadDatabases();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            ApplyConfig();
            var config = DbManager.config;
            // The highlighted row wins over the checked rows; with neither, the warning shows.
            var db = lstDatabases.SelectedItem as string ?? SelectedDatabases().FirstOrDefault();
            if (string.IsNullOrEmpty(db))
            {
                Msg.Warning("Chọn dữ liệu cần dùng.");
                return;
            }
            config.Database = db;
            // Only the connection string of the chosen database is written to the setting; the
            // result decides which line is logged.
            if (WelteRex.DbConfig.WriteSetting(config.DatabaseConnectString()))
                Report("Setting saved: " + config.Server + ", " + db + ".");
            else
                Report("Cannot save setting for " + db + ".");
        }

        private async void btnTryConnect_Click(object sender, EventArgs e)
        {
            TalriRo.Check.ToolDatabase.ConnectResult result = null;
            // result stays null when TryConnect throws, and then only RunJob's error line appears.
            await RunJob("Connect setting", () => result = DbManager.TryConnect());
            if (result != null)
                Report((result.Success ? "Connected " : "Cannot connect ") + WelteRex.DbConfig.Database + ". " + result.Message);
        }

        private async void btnLocalDb_Click(object sender, EventArgs e)
        {
            await RunJob("LocalDB", () => SqlLocalFactory.LoadLocalDbInstances(Report));
        }

        private void chkIntegrated_CheckedChanged(object sender, EventArgs e)
        {
            // The login boxes are editable only without Windows authentication.
            txtUser.Enabled = !chkIntegrated.Checked;
            txtPwd.Enabled = !chkIntegrated.Checked;
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            txtLog.Clear();
        }
    }
}
