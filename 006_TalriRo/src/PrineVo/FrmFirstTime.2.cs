/*
 * A first-run setup form: it offers the user a list of starter databases and turns the chosen one
 * into the program's working database. Loading the form starts an update check in the background
 * and then builds the list. LoadFileMaps downloads a config of entries, starts fetching each
 * entry's archive, and adds any loose local .mdf files; the UI thread then turns the map into
 * radio buttons. The confirm button registers the company details and runs ProcessData, which
 * copies the chosen .mdf into place and creates the database before the app restarts. DoDownload
 * is shared by the prefetch and ProcessData and locks on the entry so the two do not clash.
 */
using TalriRo;
using TalriRo.Check;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using static PrineVo.Views;
using ToolDatabase;
using TalriRo.AutoUpdate;

namespace PrineVo
{
    public partial class FrmFirstTime : Form
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keyed by display title and filled on a worker thread in LoadFileMaps; the UI thread
        /// reads it only after LoadFileMaps has returned.
        /// </summary>
        private IDictionary<string, AppDbInfo> FileMaps = new Dictionary<string, AppDbInfo>();

        public FrmFirstTime()
        {
            InitializeComponent();

            // Runs once in the constructor, before the Load handler starts any download.
            DbManager.SetTls();
        }

        /// <summary>
        /// Can be called from any thread: from a worker it marshals the label update through
        /// Invoke, and on the UI thread it sets the label directly.
        /// </summary>
        private void Report(string msg)
        {
            Application.DoEvents();
            if(lblStatus.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { lblStatus.Text = msg; }));
            }
            else
            {
                lblStatus.Text = msg;
            }
        }

        private void FrmFirstTime_Load(object sender, EventArgs e)
        {
            MainUI.Init(this);
            Show();
            Application.DoEvents();

            // Stays disabled until the radio buttons exist, so a click cannot find an empty list.
            btnF4.Enabled = false;

            Utils.Run(TryDownloadUpdate);

            try
            {
                OnShowLoading(true);
                // Access to the sources folder is granted before LoadFileMaps writes the config
                // and archives into it.
                Utils.File.GrantAccess(TypeLoader.DbSourcesDir);
                Utils.Run(() =>
                {
                    LoadFileMaps();
                    // The radio buttons are created on the UI thread because WinForms controls
                    // belong to the thread that owns the form.
                    Invoke(new MethodInvoker(() =>
                    {
                        foreach (var file in FileMaps)
                        {
                            RadioButton rd = new RadioButton();
                            rd.Text = file.Key;
                            // The Tag carries the AppDbInfo that btnF4_Click reads back from the
                            // checked button.
                            rd.Tag = file.Value;
                            rd.AutoSize = true;
                            rd.Refresh();

                            flpDatabases.Controls.Add(rd);
                        }

                        btnF4.Enabled = true;
                    }));
                });
            }
            catch(Exception ex)
            {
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
        /// Runs on a worker thread and logs every exception, so a failed update check never stops
        /// the setup. EndCheckUpdate is called only when the downloaded file checks out as a
        /// success.
        /// </summary>
        private void TryDownloadUpdate()
        {
            try
            {
                AutoUpdateService service = AutoUpdateService.AutoUpdater;
                CheckUpdateResult result = service.Check();

                if (result.NeedUpdate)
                {
                    log.Info("Downloading update {0}", result.Version);
                    service.Download(result.Url, result.FileName, false);
                    // Blocks this worker thread until the service reports that the download has
                    // completed.
                    while (!service.IsCompleted) { }
                    bool success = service.IsSuccess(result.FileName);
                    log.Info("Downloaded update {0}, success {1}", result.Version, success);

                    if(success)
                    {
                        service.EndCheckUpdate(result.FileName);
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
        /// A synchronous download that sends the current user's default credentials to both the
        /// system proxy and the server, and overwrites localFile. Errors propagate to the caller.
        /// </summary>
        private string DownloadFile(string url, string localFile)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Proxy = WebRequest.DefaultWebProxy;
                client.Proxy.Credentials = CredentialCache.DefaultCredentials;
                client.Credentials = CredentialCache.DefaultCredentials;
                client.DownloadFile(url, localFile);
            }
            return localFile;
        }

        private class AppDbInfo
        {
            public string Title { get; set; }
            public string DbName { get; set; }
            public string SoftType { get; set; }
            public string LocalMdfFile { get; set; }
            /// <summary>
            /// Derived from DbName: for DbName "shop01" it is DbSourcesDir\shop01.7z.
            /// </summary>
            public string LocalZipFile { get { return Path.Combine(TypeLoader.DbSourcesDir, DbName + ".7z"); } }
        }

        private void LoadFileMaps()
        {
            try
            {
                // The server path depends on the app type, so POS and bill installs get different
                // database lists.
                string DbJsonFile = AppTypes.IsPos ? @"pos/pos_db.json" : "bill/bill_db.json";
                string url = CurrentUser.Api.BaseDownloadUrl + @"/dbsources/" + DbJsonFile;
                string localDbConfig = Path.Combine(Directory.GetCurrentDirectory(), "DbSources", "db.config");
                DownloadFile(url, localDbConfig);

                // A failed download throws into the outer catch; this check only covers a file
                // that is still missing afterwards.
                if (!File.Exists(localDbConfig)) { return; }

                var lines = File.ReadAllLines(localDbConfig);
                var loadedFileNames = new SortedSet<string>();

                foreach (var item in lines)
                {
                    var row = item.Trim();
                    // The comment test uses the trimmed row, but the split below uses the raw
                    // line. Trimming each part makes up for that.
                    if (row.StartsWith("#")) { continue; }

                    try
                    {
                        // Example: "Shop = shop01|Sales" gives title "Shop", fileName "shop01" and
                        // type "Sales". Any text after a second '=' is ignored.
                        var parts = item.Split('=');
                        if (parts.Length < 2) { continue; }
                        var title = parts[0].Trim();
                        var value = parts[1].Trim();

                        if(string.IsNullOrEmpty(value))
                        { continue; }

                        var valueParts = value.Split('|');
                        var fileName = valueParts[0];
                        var type = valueParts.Length > 1 ? valueParts[1] : "";

                        // The name is used for .mdf and .7z files in DbSourcesDir and bare in
                        // DatabaseDir, so all three must stay inside their folders. A name such as
                        // "..\x" is rejected.
                        if (!IsInsideDir(TypeLoader.DbSourcesDir, fileName + ".mdf")
                            || !IsInsideDir(TypeLoader.DbSourcesDir, fileName + ".7z")
                            || !IsInsideDir(TypeLoader.DatabaseDir, fileName))
                        {
                            log.Warn("Skip db entry with invalid file name {0}", fileName);
                            continue;
                        }

                        // Remembered so the later scan of local .mdf files does not add this
                        // database a second time.
                        loadedFileNames.Add(fileName);

                        AppDbInfo dbInfo = new AppDbInfo
                        {
                            Title = string.IsNullOrEmpty(title) ? fileName : title,
                            DbName = fileName,
                            SoftType = type,
                            LocalMdfFile = Path.Combine(TypeLoader.DbSourcesDir, fileName + ".mdf")
                        };

                        // A duplicate title replaces the earlier entry. An empty title falls back
                        // to the file name.
                        FileMaps[dbInfo.Title] = dbInfo;

                        // Starts fetching the archive at once. ProcessData later passes this same
                        // instance, so DoDownload's lock keeps the two calls on the same database
                        // from overlapping.
                        Utils.Run(() =>
                        {
                            DoDownload(dbInfo);
                        });
                    }
                    catch(Exception ex)
                    {
                        log.Error("Error load app dbs: {0}", ex.Message);
                    }
                }

                // Local .mdf files that no config line claims are still offered, titled by their
                // file name with SoftType "Sales". Because they are keyed by file name, one whose
                // name equals an earlier title replaces that entry.
                var localMdfFiles = Directory.GetFiles(TypeLoader.DbSourcesDir, "*.mdf");
                foreach(var localMdfFile in localMdfFiles)
                {
                    var pureFileName = Path.GetFileNameWithoutExtension(localMdfFile);
                    if(!loadedFileNames.Contains(pureFileName))
                    {
                        FileMaps[pureFileName] = new AppDbInfo
                        {
                            DbName = pureFileName,
                            Title = pureFileName,
                            LocalMdfFile = localMdfFile,
                            SoftType = "Sales"
                        };

                        loadedFileNames.Add(pureFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error load file: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Both paths are resolved to full paths, and the root gets exactly one trailing separator.
        /// For baseDir C:\D, "a.mdf" gives C:\D\a.mdf (true), "..\a.mdf" gives C:\a.mdf (false),
        /// and "." gives C:\D, which is shorter than the root (false). A null baseDir resolves
        /// against the current directory.
        /// </summary>
        private static bool IsInsideDir(string baseDir, string relativePath)
        {
            string root = Path.GetFullPath(Path.Combine(baseDir ?? "", "."));
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(baseDir ?? "", relativePath));
            return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private async void btnF4_Click(object sender, EventArgs e)
        {
            // Only company and email are required; address and phone may be empty.
            if (txtCompany.IsEmpty)
            {
                Msg.Warning("Bạn chưa nhập thông tin công ty");
                return;
            }

            if (txtEmail.IsEmpty)
            {
                Msg.Warning("Bạn chưa nhập thông tin email");
                return;
            }

            try
            {
                var dbInfo = "";
                AppDbInfo pDbInfo = null;
                // Every control in the panel is cast to RadioButton. Buttons in one container
                // exclude each other, so at most one is checked.
                foreach (RadioButton cb in flpDatabases.Controls)
                {
                    if (cb.Checked)
                    {
                        pDbInfo = (AppDbInfo)cb.Tag;
                        dbInfo = cb.Text;
                    }
                }

                if (pDbInfo == null)
                {
                    Msg.Warning("Bạn phải chọn một ngành hàng để bắt đầu phần mềm.");
                    return;
                }

                string title = "Xác nhận sử dụng phầm mềm quản lý Sydara cho " + dbInfo + "?";

                if (Msg.Question(title) != DialogResult.Yes) { return; }

                OnShowLoading(true);

                // The work runs off the UI thread, and an exception thrown inside it comes out at
                // the await into the catch below.
                await Utils.Run(() =>
                {
                    Report("Kiểm tra kết nối dữ liệu...");
                    Checker.FirstRegister(txtCompany.Text, txtAddress.Text, txtTel.Text, txtEmail.Text);

                    ProcessData(pDbInfo);

                    // SoftType is saved only when AppTypes accepts it, so entries with an unknown
                    // or empty type keep the current setting.
                    if (AppTypes.IsValid(pDbInfo.SoftType))
                    {
                        XmlHelper.SaveSettingValue("SoftType", pDbInfo.SoftType);
                    }

                    Report("Đã thiết lập ngành hàng thành công, vui lòng đợi kiểm tra phiên bản...");
                    // The app restarts so that the new database name and settings are loaded from
                    // the start.
                    Application.ExitThread();
                    Application.Restart();
                });
            }
            catch(Exception ex)
            {
                log.Error("Save type: {0}", ex.Message);
                Msg.Warning("Thiết lập ngành hàng không thành công, vui lòng liên hệ Sydara hỗ trợ.\r\nChi tiết: " + ex.Message);
                Report("Lỗi: " + ex.Message);
            }
            finally
            {
                OnShowLoading(false);
            }
        }

        /// <summary>
        /// The steps run in this order: fetch and unpack, back up any existing file, copy, record
        /// the name, start the LocalDB instance, then create the database. Any exception aborts the
        /// rest and reaches btnF4_Click's catch.
        /// </summary>
        private void ProcessData(AppDbInfo app)
        {
            Utils.File.GrantAccess(TypeLoader.DatabaseDir);

            Report("Đang tải " + app.DbName + "...");
            DoDownload(app);

            // DbName is used as the file name with no extension added, for example
            // DatabaseDir\shop01.
            var localMdfPath = Path.Combine(TypeLoader.DatabaseDir, app.DbName);

            //Make backup file name
            if (File.Exists(localMdfPath))
            {
                // The old file is renamed with ".bak." and a yyyyMMddHHmmss timestamp appended, so
                // the copy below never overwrites it.
                File.Move(localMdfPath, localMdfPath + ".bak." + DateTime.Now.ToString("yyyyMMddHHmmss"));
            }

            File.Copy(app.LocalMdfFile, localMdfPath, true);

            Report("Đang thiết lập cấu hình...");
            DbManager.UpdateDbName(localMdfPath);

            SqlConnectionStringBuilder builder = WelteRex.DbConfig.Builder;
            // Strips the "(localdb)\" prefix to leave the bare instance name: "(localdb)\Inst"
            // becomes "Inst". The match is case-sensitive.
            string instance = builder.DataSource.Replace(@"(localdb)\", "");

            SqlLocalFactory.StartInstance(instance);
            Report("Đang tạo dữ liệu " + app.Title + "...");
            DbManager.CreateDb(localMdfPath);
            Report("Đã khởi tạo xong dữ liệu ." + app.Title + "..");
        }

        /// <summary>
        /// Downloads the archive only if it is not already on disk, and unpacks it only if the .mdf
        /// is missing. A failed unpack is only logged, so a still-missing .mdf surfaces later when
        /// ProcessData copies it.
        /// </summary>
        private void DoDownload(AppDbInfo app)
        {
            lock (app)
            {
                string localZipPath = app.LocalZipFile;
                if (!File.Exists(localZipPath))
                {
                    string dbType = AppTypes.IsPos ? "pos" : "bill";
                    string url = CurrentUser.Api.BaseDownloadUrl + @"/dbsources/" + dbType + "/" + app.DbName + ".7z";
                    DownloadFile(url, localZipPath);
                }

                if (!File.Exists(app.LocalMdfFile))
                {
                    try
                    {
                        ZipUtils.Unzip(localZipPath, null);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error unzip {0}", ex.Message);
                    }
                }
            }
        }
    }
}
