/*
 * Runs the first-launch setup window. It collects company details, shows one radio button per
 * available database source, and prepares the chosen database before restarting the application.
 * On load it starts an update check, copies sources over from the legacy folder, downloads the
 * source manifest and begins fetching each source archive in the background. The Save button stays
 * disabled until the manifest step returns. FileMaps holds one AppDbInfo per choice, and that same
 * instance is the radio button's Tag, so the lock in DoDownload serialises the background fetch
 * with the fetch made after Save.
 */
using TalriRo;
using TalriRo.AutoUpdate;
using TalriRo.Check;
using WelteRex;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using ToolDatabase;

namespace PrineVo
{
    public class FrmFirstTime : Form
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private System.Windows.Forms.FlowLayoutPanel flpDatabases;
        private System.Windows.Forms.Label label1;
        private TextEditor txtCompany;
        private TextEditor txtEmail;
        private TextEditor txtAddress;
        private TextEditor txtTel;
        private MetroFramework.Controls.MetroGroupBox metroGroupBox1;
        private MetroFramework.Controls.MetroGroupBox metroGroupBox2;
        private System.Windows.Forms.Label lblStatus;
        private System.ComponentModel.IContainer components;
        private FontAwesome.Sharp.NormalButton btnF4;
        private System.Windows.Forms.PictureBox picLoading;

        /// <summary>
        /// One selectable database source, built from a manifest line or from a loose .mdf file.
        /// LocalZipFile is recomputed from DbName on every read: DbName shop_db gives
        /// DbSourcesDir/shop_db.7z.
        /// </summary>
        private class AppDbInfo
        {
            public string Title { get; set; }
            public string DbName { get; set; }
            public string SoftType { get; set; }
            public string LocalMdfFile { get; set; }
            public string LocalZipFile => Path.Combine(TypeLoader.DbSourcesDir, DbName + ".7z");
        }

        /// <summary>
        /// Keyed by display title and filled by LoadFileMaps. Load reads it on the UI thread only
        /// after that call is awaited. A later manifest line with the same title replaces the
        /// earlier entry.
        /// </summary>
        IDictionary<string, AppDbInfo> FileMaps = new Dictionary<string, AppDbInfo>();

        public FrmFirstTime()
        {
            InitializeComponent();

            DbManager.SetTls();
        }

        /// <summary>
        /// Worker code such as ProcessData calls this off the UI thread, so the label update is
        /// posted with BeginInvoke. That post is asynchronous, so the caller does not wait for the
        /// text to change.
        /// </summary>
        void Report(string msg)
        {
            if (lblStatus.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => { lblStatus.Text = msg; }));
            }
            else
            {
                lblStatus.Text = msg;
            }
        }

        private async void FrmFirstTime_Load(object sender, EventArgs e)
        {
            MainUI.Init(this);
            // The form is shown before the yield so the window and the loading image can paint
            // before the slower work starts.
            Show();

            // Freeze UI
            await Task.Yield();
            // The update check started next is not awaited here, unlike the manifest load, so
            // source loading does not wait for it.
            btnF4.Enabled = false;

            // Try download update on startup.
            Utils.Run(new Action(TryDownloadUpdate));

            try
            {
                OnShowLoading(true);

                Directory.CreateDirectory(TypeLoader.DbSourcesDir);

                // Download & Load datasource configs
                await Utils.Run(new Action(LoadFileMaps));

                // Create UI options from AppDbInfo configs
                foreach (var mdf in FileMaps)
                {
                    var rad = new RadioButton();
                    rad.Text = mdf.Key;
                    rad.Tag = mdf.Value;
                    rad.AutoSize = true;
                    rad.Refresh();
                    flpDatabases.Controls.Add(rad);
                }

                // DB sources are ready, can use Form
                btnF4.Enabled = true;
            }
            catch (Exception ex)
            {
                // LoadFileMaps logs and swallows its own errors, so this catch covers folder
                // creation and the UI loop. When it fires, the Save button stays disabled.
                log.Error("Error load {0}", ex.Message);
            }
            finally
            {
                OnShowLoading(false);
            }
        }

        private void OnShowLoading(bool loading)
        {
            picLoading.Visible = loading;
        }

        /// <summary>
        /// Asks the updater whether a newer version exists and, if so, downloads it, validates the
        /// file and hands it to EndCheckUpdate. Every failure is only logged, so setup continues on
        /// the current version.
        /// </summary>
        void TryDownloadUpdate()
        {
            try
            {
                var updater = AutoUpdateService.AutoUpdater;
                var result = updater.Check();

                if (result.NeedUpdate)
                {
                    log.Info("Downloading update {0}", result.Version);

                    updater.Download(result.Url, result.FileName, false);

                    // Waits by polling IsCompleted until the updater reports the download
                    // finished, then validates the file.
                    while (!updater.IsCompleted)
                    {
                    }

                    // Ending and validate update
                    var success = updater.IsSuccess(result.FileName);
                    log.Info("Downloaded update {0}, success {1}", result.Version, success);

                    if (success)
                    {
                        // Clear downloaded files and run new version
                        updater.EndCheckUpdate(result.FileName);
                    }
                    else
                    {
                        log.Warn("Done download update file, but empty file " + result.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error download update {0}", ex.Message);
            }
        }

        /// <summary>
        /// Downloads url to localFile through a temporary file, so an interrupted or empty transfer
        /// never takes the final name. Failures are thrown to the caller, and the path it was given
        /// is returned.
        /// </summary>
        private string DownloadFile(string url, string localFile)
        {
            string folder = Path.GetDirectoryName(localFile);
            Directory.CreateDirectory(folder);

            // The temporary file sits in the target folder, so the later Replace or Move stays on
            // the same volume.
            string temporaryFile = Path.Combine(folder, Path.GetRandomFileName() + ".download");

            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Proxy = WebRequest.DefaultWebProxy;
                    client.Proxy.Credentials = CredentialCache.DefaultCredentials;
                    client.Credentials = CredentialCache.DefaultCredentials;
                    client.DownloadFile(url, temporaryFile);
                }

                // A zero-byte response is an error. The throw skips the rename, and the finally
                // block removes the partial file.
                if (new FileInfo(temporaryFile).Length == 0)
                {
                    throw new IOException("Downloaded database source is empty: " + url);
                }

                // File.Replace needs an existing target, so a first download uses Move instead. A
                // null backup name keeps no copy of the old file.
                if (File.Exists(localFile))
                {
                    File.Replace(temporaryFile, localFile, null);
                }
                else
                {
                    File.Move(temporaryFile, localFile);
                }
            }
            finally
            {
                // After a successful rename the temporary path no longer exists, so this only
                // deletes leftovers from failed attempts.
                if (File.Exists(temporaryFile))
                {
                    File.Delete(temporaryFile);
                }
            }

            return localFile;
        }

        /// <summary>
        /// Builds FileMaps from the downloaded manifest plus any .mdf files already in
        /// DbSourcesDir. Each listed source also starts its own background DoDownload.
        /// </summary>
        void LoadFileMaps()
        {
            try
            {
                // Legacy app folder -> DbSourcesDir.
                MigrateDbSources();

                // Phân biệt giữa Bill và Pos
                string productType = (AppTypes.IsPos) ? "pos/pos_db.json" : "bill/bill_db.json";

                // Tải danh sách DB
                string dbFileUrl = CurrentUser.Api.BaseDownloadUrl + "/dbsources/" + productType;
                string localFile = Path.Combine(TypeLoader.DbSourcesDir, "db.config");

                // If the refresh fails but an older db.config exists, that copy is parsed. With no
                // copy, the rethrow reaches the outer catch and FileMaps stays empty.
                try
                {
                    DownloadFile(dbFileUrl, localFile);
                }
                catch (Exception ex)
                {
                    // A stale local manifest is safer than disabling every product choice.
                    if (!File.Exists(localFile)) throw;
                    log.Warn("Could not refresh database source list; using local copy: {0}", ex.Message);
                }

                if (!File.Exists(localFile))
                {
                    return;
                }

                // Each line reads Title = DbName|SoftType. For example, "Retail = shop_db|Sales"
                // gives title Retail, name shop_db, type Sales and file DbSourcesDir/shop_db.mdf.
                // A line "= shop_db" uses shop_db as its title.
                var scriptLines = File.ReadAllLines(localFile);
                var lstFiles = new SortedSet<string>();
                foreach (var l in scriptLines)
                {
                    var line = l.Trim();

                    // DisplayName = MDF|Type
                    if (line.StartsWith("#"))
                        continue;
                    try
                    {
                        var kv = l.Split('=');
                        if (kv.Length < 2)
                            continue;

                        var key = kv[0].Trim();
                        var val = kv[1].Trim();
                        if (string.IsNullOrEmpty(val)) continue;

                        var v = val.Split('|');

                        var mdfFile = v[0];
                        if (!IsPlainFileName(mdfFile))
                        {
                            log.Warn("Skip database source with invalid name: {0}", mdfFile);
                            continue;
                        }
                        // A value without a pipe leaves SoftType empty, and btnF4_Click then skips
                        // saving the setting.
                        var type = v.Length > 1 ? v[1] : "";
                        lstFiles.Add(mdfFile);

                        AppDbInfo app = new AppDbInfo()
                        {
                            Title = (string.IsNullOrEmpty(key) ? mdfFile : key),
                            DbName = mdfFile,
                            SoftType = type,
                            LocalMdfFile = Path.Combine(TypeLoader.DbSourcesDir, mdfFile + ".mdf")
                        };

                        FileMaps[app.Title] = app;

                        // The returned task is not kept, so download errors never stop parsing of
                        // the remaining lines.
                        Utils.Run(() =>
                        {
                            DoDownload(app);
                        });
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error load app dbs: {0}", ex.Message);
                    }
                }

                // Loose .mdf files not named in the manifest still become choices, titled by file
                // name and given SoftType Sales.
                foreach (var mdf in Directory.GetFiles(TypeLoader.DbSourcesDir, "*.mdf"))
                {
                    var name = Path.GetFileNameWithoutExtension(mdf);
                    if (!lstFiles.Contains(name))
                    {
                        FileMaps[name] = new AppDbInfo() { DbName = name, Title = name, LocalMdfFile = mdf, SoftType = "Sales" };
                        lstFiles.Add(name);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error load file: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Rejects blanks, "." and "..", and any character Path.GetInvalidFileNameChars lists,
        /// which includes the directory separators. A name like "../x" is therefore refused, so
        /// combining it with DbSourcesDir stays inside that folder.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "." && name != "..";
        }

        /// <summary>
        /// Copies top-level files from the legacy DbSources folder into DbSourcesDir once. The
        /// marker file records that this has finished.
        /// </summary>
        private static void MigrateDbSources()
        {
            var legacy = Path.Combine(TypeLoader.AppPath, "DbSources");
            if (!Directory.Exists(legacy)) return;

            var current = TypeLoader.DbSourcesDir;
            Directory.CreateDirectory(current);

            var marker = Path.Combine(current, ".legacy-copied");
            if (File.Exists(marker)) return;

            bool complete = true;
            foreach (var source in Directory.EnumerateFiles(legacy))
            {
                var destination = Path.Combine(current, Path.GetFileName(source));
                // Files already present are never overwritten, so rerunning after a partial
                // migration copies only what is missing.
                if (File.Exists(destination)) continue;

                var temporaryDestination = Path.Combine(current, Path.GetRandomFileName() + ".migrating");
                try
                {
                    File.Copy(source, temporaryDestination, false);
                    // The copy goes to a temporary name and is length-checked before the rename,
                    // so a truncated copy never appears under the real name.
                    if (new FileInfo(source).Length != new FileInfo(temporaryDestination).Length)
                        throw new IOException("Database source copy was incomplete: " + source);
                    File.Move(temporaryDestination, destination);
                }
                catch (Exception ex)
                {
                    complete = false;
                    log.Warn("Could not copy old database source {0}: {1}", source, ex.Message);
                }
                finally
                {
                    if (File.Exists(temporaryDestination)) File.Delete(temporaryDestination);
                }
            }

            // The marker is written only when every file was copied or already present, so a
            // failed copy is retried on the next start.
            if (complete) File.WriteAllText(marker, string.Empty);
        }

        /// <summary>
        /// Validates the form, confirms the chosen source, then on a worker registers the company,
        /// installs the database, saves the soft type and restarts. Errors reaching the catch are
        /// logged, shown in a warning and written to the status label.
        /// </summary>
        private async void btnF4_Click(object sender, EventArgs e)
        {
            if (txtCompany.IsEmpty)
            {
                Views.Msg.Warning($"Bạn chưa nhập thông tin công ty");
                return;
            }
            if (txtEmail.IsEmpty)
            {
                Views.Msg.Warning($"Bạn chưa nhập thông tin email");
                return;
            }

            try
            {
                string type = "";
                AppDbInfo selected = null;
                // Every control in the panel is a radio button added at load. Buttons in one
                // container exclude each other, so at most one is checked.
                foreach (RadioButton r in flpDatabases.Controls)
                {
                    if (!r.Checked) continue;

                    selected = (AppDbInfo)r.Tag;
                    type = r.Text;
                }
                if (selected == null)
                {
                    Views.Msg.Warning("Bạn phải chọn một ngành hàng để bắt đầu phần mềm.");
                    return;
                }

                var confirm = "Xác nhận sử dụng phầm mềm quản lý Sydara cho " + type + "?";
                // Any answer other than Yes cancels before the loading image is shown.
                if (Views.Msg.Question(confirm) != DialogResult.Yes) return;

                OnShowLoading(true);

                await Utils.Run(() =>
                {
                    Report("Kiểm tra kết nối dữ liệu...");
                    Checker.FirstRegister(
                        txtCompany.Text,
                        txtAddress.Text,
                        txtTel.Text,
                        txtEmail.Text
                    );

                    this.ProcessData(selected);

                    // Only a type that AppTypes accepts is saved, so a blank or unknown manifest
                    // type leaves the current setting unchanged.
                    if (AppTypes.IsValid(selected.SoftType))
                    {
                        XmlHelper.SaveSettingValue("SoftType", selected.SoftType);
                    }

                    Report("Đã thiết lập ngành hàng thành công, vui lòng đợi kiểm tra phiên bản...");
                    Application.ExitThread();
                    Application.Restart();
                });
            }
            catch (Exception ex)
            {
                log.Error("Save type: {0}", ex.Message);
                Views.Msg.Warning("Thiết lập ngành hàng không thành công, vui lòng liên hệ Sydara hỗ trợ.\r\nChi tiết: " + ex.Message);

                Report("Lỗi: " + ex.Message);
            }
            finally
            {
                OnShowLoading(false);
            }
        }

        /// <summary>
        /// Makes sure the source .mdf is present, moves any existing database of the same name
        /// aside, copies the source in, points the configuration at it, starts the instance and
        /// creates the database.
        /// </summary>
        private void ProcessData(AppDbInfo app)
        {
            Utils.File.GrantAccess(TypeLoader.DatabaseDir);

            Report("Đang tải " + app.DbName + "...");
            DoDownload(app);

            // Vì mới cài đặt nên có thể lỗi không tạo được structure
            var localMdf = Path.Combine(TypeLoader.DatabaseDir, app.DbName);
            // The old file is renamed, not overwritten, by adding .bak. and the current time in
            // yyyyMMddHHmmss form.
            if (File.Exists(localMdf))
            {
                File.Move(localMdf, localMdf + ".bak." + DateTime.Now.ToString("yyyyMMddHHmmss"));
            }
            // If unzipping failed in DoDownload, the source file is missing here. The copy then
            // throws, and that error reaches the Save handler's catch.
            File.Copy(app.LocalMdfFile, localMdf, true);

            Report("Đang thiết lập cấu hình...");
            DbManager.UpdateDbName(localMdf);

            SqlConnectionStringBuilder builder = DbConfig.Builder;
            // The instance name is DataSource without the (localdb)\ prefix:
            // "(localdb)\MSSQLLocalDB" gives "MSSQLLocalDB". Other data sources pass through
            // unchanged.
            var instanceName = builder.DataSource.Replace("(localdb)\\", "");

            // Needs when db file not exist, server not running
            SqlLocalFactory.StartInstance(instanceName);

            Report("Đang tạo dữ liệu " + app.Title + "...");
            DbManager.CreateDb(localMdf);

            Report("Đã khởi tạo xong dữ liệu ." + app.Title + "..");
        }

        /// <summary>
        /// Fetches the .7z archive if it is absent and extracts it if the .mdf is absent. Existing
        /// files are reused, so repeated calls do no extra work.
        /// </summary>
        void DoDownload(AppDbInfo app)
        {
            // The lock is on the shared AppDbInfo instance, so the background call from
            // LoadFileMaps and the call from ProcessData cannot download or unzip the same source
            // at once.
            lock (app)
            {
                string localFile = app.LocalZipFile;
                if (!File.Exists(localFile))
                {
                    var db = (AppTypes.IsPos) ? "pos" : "bill";
                    string dbZipUrl = CurrentUser.Api.BaseDownloadUrl + "/dbsources/" + db + "/" + app.DbName + ".7z";
                    DownloadFile(dbZipUrl, localFile);
                }

                if (!File.Exists(app.LocalMdfFile))
                {
                    // Okay, giải nén
                    try
                    {
                        // Unzip errors are only logged. A missing .mdf shows up later when
                        // ProcessData copies it.
                        ZipUtils.Unzip(localFile, null);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error unzip {0}", ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the layout and wires the Load and Click handlers that drive the setup flow.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFirstTime));
            this.flpDatabases = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCompany = new TextEditor();
            this.txtEmail = new TextEditor();
            this.txtAddress = new TextEditor();
            this.txtTel = new TextEditor();
            this.metroGroupBox1 = new MetroFramework.Controls.MetroGroupBox();
            this.metroGroupBox2 = new MetroFramework.Controls.MetroGroupBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picLoading = new System.Windows.Forms.PictureBox();
            this.btnF4 = new FontAwesome.Sharp.NormalButton();
            this.metroGroupBox1.SuspendLayout();
            this.metroGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // flpDatabases
            // 
            this.flpDatabases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpDatabases.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpDatabases.Location = new System.Drawing.Point(3, 22);
            this.flpDatabases.Name = "flpDatabases";
            this.flpDatabases.Padding = new System.Windows.Forms.Padding(11);
            this.flpDatabases.Size = new System.Drawing.Size(751, 339);
            this.flpDatabases.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.label1.Location = new System.Drawing.Point(0, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(768, 49);
            this.label1.TabIndex = 71;
            this.label1.Text = "Phần mềm quản lý Sydara";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtCompany
            // 
            this.txtCompany.aaAllowNull = false;
            this.txtCompany.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtCompany.aaLabelWidth = 90;
            this.txtCompany.AllowEdit = true;
            this.txtCompany.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtCompany.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.txtCompany.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtCompany.BackColor = System.Drawing.Color.White;
            this.txtCompany.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.txtCompany.Label = "Tên công ty";
            this.txtCompany.Location = new System.Drawing.Point(5, 36);
            this.txtCompany.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.AllowEdit = true;
            this.txtCompany.Size = new System.Drawing.Size(753, 28);
            this.txtCompany.TabIndex = 0;
            // 
            // txtEmail
            // 
            this.txtEmail.aaAllowNull = false;
            this.txtEmail.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtEmail.aaLabelWidth = 90;
            this.txtEmail.AllowEdit = true;
            this.txtEmail.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.txtEmail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtEmail.BackColor = System.Drawing.Color.White;
            this.txtEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.txtEmail.Label = "Email";
            this.txtEmail.Location = new System.Drawing.Point(5, 97);
            this.txtEmail.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.AllowEdit = true;
            this.txtEmail.Size = new System.Drawing.Size(399, 27);
            this.txtEmail.TabIndex = 2;
            // 
            // txtAddress
            // 
            this.txtAddress.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtAddress.aaLabelWidth = 90;
            this.txtAddress.AllowEdit = true;
            this.txtAddress.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.txtAddress.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtAddress.BackColor = System.Drawing.Color.White;
            this.txtAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.txtAddress.Label = "Địa chỉ";
            this.txtAddress.Location = new System.Drawing.Point(5, 67);
            this.txtAddress.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.AllowEdit = true;
            this.txtAddress.Size = new System.Drawing.Size(753, 28);
            this.txtAddress.TabIndex = 1;
            // 
            // txtTel
            // 
            this.txtTel.aaAllowNull = false;
            this.txtTel.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTel.aaLabelWidth = 70;
            this.txtTel.AllowEdit = true;
            this.txtTel.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.txtTel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTel.BackColor = System.Drawing.Color.White;
            this.txtTel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.txtTel.Label = "Điện thoại";
            this.txtTel.Location = new System.Drawing.Point(406, 96);
            this.txtTel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtTel.Name = "txtTel";
            this.txtTel.AllowEdit = true;
            this.txtTel.Size = new System.Drawing.Size(352, 28);
            this.txtTel.TabIndex = 3;
            // 
            // metroGroupBox1
            // 
            this.metroGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.metroGroupBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.metroGroupBox1.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Round;
            this.metroGroupBox1.Controls.Add(this.txtCompany);
            this.metroGroupBox1.Controls.Add(this.txtEmail);
            this.metroGroupBox1.Controls.Add(this.txtTel);
            this.metroGroupBox1.Controls.Add(this.txtAddress);
            this.metroGroupBox1.DrawBottomLine = false;
            this.metroGroupBox1.DrawShadows = false;
            this.metroGroupBox1.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.metroGroupBox1.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.metroGroupBox1.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.metroGroupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.metroGroupBox1.Location = new System.Drawing.Point(3, 52);
            this.metroGroupBox1.Name = "metroGroupBox1";
            this.metroGroupBox1.PaintDefault = false;
            this.metroGroupBox1.Size = new System.Drawing.Size(761, 131);
            this.metroGroupBox1.Style = MetroFramework.MetroColorStyle.Blue;
            this.metroGroupBox1.StyleManager = null;
            this.metroGroupBox1.TabIndex = 1502;
            this.metroGroupBox1.TabStop = false;
            this.metroGroupBox1.Text = "Thông tin công ty";
            this.metroGroupBox1.Theme = MetroFramework.MetroThemeStyle.Light;
            this.metroGroupBox1.UseStyleColors = true;
            // 
            // metroGroupBox2
            // 
            this.metroGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.metroGroupBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.metroGroupBox2.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Rectangle;
            this.metroGroupBox2.Controls.Add(this.flpDatabases);
            this.metroGroupBox2.DrawBottomLine = true;
            this.metroGroupBox2.DrawShadows = true;
            this.metroGroupBox2.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.metroGroupBox2.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.metroGroupBox2.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.metroGroupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.metroGroupBox2.Location = new System.Drawing.Point(6, 190);
            this.metroGroupBox2.Name = "metroGroupBox2";
            this.metroGroupBox2.PaintDefault = false;
            this.metroGroupBox2.Size = new System.Drawing.Size(757, 364);
            this.metroGroupBox2.Style = MetroFramework.MetroColorStyle.Blue;
            this.metroGroupBox2.StyleManager = null;
            this.metroGroupBox2.TabIndex = 1503;
            this.metroGroupBox2.TabStop = false;
            this.metroGroupBox2.Text = "Chọn ngành hàng bạn muốn quản lý";
            this.metroGroupBox2.Theme = MetroFramework.MetroThemeStyle.Light;
            this.metroGroupBox2.UseStyleColors = true;
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblStatus.Location = new System.Drawing.Point(15, 563);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(644, 29);
            this.lblStatus.TabIndex = 1504;
            // 
            // picLoading
            // 
            this.picLoading.BackgroundImage = global::TalriRo.Properties.Resources.loading_new;
            this.picLoading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picLoading.ErrorImage = null;
            this.picLoading.InitialImage = null;
            this.picLoading.Location = new System.Drawing.Point(375, 350);
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new System.Drawing.Size(48, 38);
            this.picLoading.TabIndex = 1506;
            this.picLoading.TabStop = false;
            this.picLoading.Visible = false;
            // 
            // btnF4
            // 
            this.btnF4.BackColor = System.Drawing.Color.White;
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnF4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnF4.ForeColor = System.Drawing.Color.Gray;
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnF4.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 22;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF4.Kind = FontAwesome.Sharp.ButtonKind.Success;
            this.btnF4.Location = new System.Drawing.Point(664, 560);
            this.btnF4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnF4.Name = "btnF4";
            this.btnF4.Padding = new System.Windows.Forms.Padding(1);
            this.btnF4.Size = new System.Drawing.Size(79, 34);
            this.btnF4.TabIndex = 1505;
            this.btnF4.Text = "Lưu";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // FrmFirstTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(767, 601);
            this.Controls.Add(this.picLoading);
            this.Controls.Add(this.btnF4);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.metroGroupBox2);
            this.Controls.Add(this.metroGroupBox1);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 11F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFirstTime";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmFirstTime_Load);
            this.metroGroupBox1.ResumeLayout(false);
            this.metroGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
