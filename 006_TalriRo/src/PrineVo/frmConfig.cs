/*
 * Lets the user edit a SQL Server connection string and save it. Load splits the stored
 * DbConfig.Builder into the controls, and ReadBuilder rebuilds a SqlConnectionStringBuilder from
 * them whenever a list is filled, a test runs or Save is pressed. Slow work such as finding
 * servers, listing databases and testing goes through Run, which disables the form and runs the
 * job on the thread pool. Save writes the profile first, then the settings file, then replaces
 * DbManager.config and raises DbConfigChanged, stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.DbConfiguration;
using TalriRo;
using ToolDatabase;
using WelteRex;
using static PrineVo.Views;

namespace PrineVo
{
    /// <summary>
    /// Connection settings of the database: server, database, authentication, user and password.
    /// Save writes them to Setting.config (DbConfig.WriteSetting) and to the active profile when a
    /// profiles file is in use, then raises DbConfigChanged with the new connection string.
    /// </summary>
    public class frmConfig : Form
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These strings are both the cboAuth items and the values Integrated compares against, so
        /// the two uses must stay in step.
        /// </summary>
        private const string WindowsAuth = "Windows Authentication";
        private const string SqlAuth = "SQL Server Authentication";

        /// <summary>
        /// Raised only after a successful save, with the new connection string.
        /// </summary>
        public event DbConfigChangedEvent DbConfigChanged;

        private ComboBox cboServer;
        private ComboBox cboDatabase;
        private ComboBox cboAuth;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btnTest;
        private Button btnSave;
        private Button btnCancel;
        private Label lblStatus;

        public frmConfig()
        {
            InitializeComponent();
        }

        private void frmConfig_Load(object sender, EventArgs e)
        {
            var builder = DbConfig.Builder;
            cboServer.Text = builder.DataSource;
            cboDatabase.Text = builder.InitialCatalog;
            // A stored connection without a user ID is shown as Windows authentication.
            var integrated = string.IsNullOrEmpty(builder.UserID);
            cboAuth.SelectedItem = integrated ? WindowsAuth : SqlAuth;
            txtUser.Text = builder.UserID;
            txtPassword.Text = builder.Password;
            UpdateLogin();
        }

        /// <summary>
        /// Anything other than the SQL item counts as integrated, including no selection at all.
        /// </summary>
        bool Integrated => SqlAuth != (string)cboAuth.SelectedItem;

        void UpdateLogin()
        {
            txtUser.Enabled = !Integrated;
            txtPassword.Enabled = !Integrated;
        }

        /// <summary>
        /// The stored connection string with the typed settings; its other keys (an attached mdf
        /// file, timeouts) are kept while the server stays the same.
        /// </summary>
        SqlConnectionStringBuilder ReadBuilder()
        {
            var builder = new SqlConnectionStringBuilder(DbConfig.Builder.ConnectionString);
            var server = cboServer.Text.Trim();
            // The comparison ignores case, so retyping the same server in other letters keeps
            // AttachDBFilename; any other server removes it.
            if (!string.Equals(server, builder.DataSource, StringComparison.OrdinalIgnoreCase))
                builder.Remove("AttachDBFilename");
            builder.DataSource = server;
            builder.InitialCatalog = cboDatabase.Text.Trim();
            builder.IntegratedSecurity = Integrated;
            // Under integrated security the user and password are cleared, so no login is stored
            // with the string. The password is not trimmed.
            builder.UserID = Integrated ? "" : txtUser.Text.Trim();
            builder.Password = Integrated ? "" : txtPassword.Text;
            return builder;
        }

        ConnectConfig ReadConfig() => new ConnectConfig(ReadBuilder());

        /// <summary>
        /// Disables the whole form, shows the status text and runs the job on the thread pool. The
        /// job must not touch controls, so callers collect results into lists and add them after
        /// Run returns. A failure is logged, its message is left in lblStatus, and false is
        /// returned; the form is re-enabled in every case.
        /// </summary>
        async Task<bool> Run(string status, Action job)
        {
            Enabled = false;
            lblStatus.Text = status;
            try
            {
                await Task.Run(job);
                return true;
            }
            catch (Exception ex)
            {
                log.Error("{0} {1}", status, ex.Message, ex);
                lblStatus.Text = ex.Message;
                return false;
            }
            finally
            {
                Enabled = true;
            }
        }

        private async void cboServer_DropDown(object sender, EventArgs e)
        {
            // The server search runs only once; later drop-downs reuse the items.
            if (cboServer.Items.Count > 0) return;
            var servers = new List<string>();
            if (await Run("Đang tìm máy chủ...", () =>
            {
                servers.AddRange(DbManager.RetrieveServers().Servers);
                servers.AddRange(SqlLocalFactory.LoadInstances());
            }))
            {
                foreach (var s in servers)
                    if (!cboServer.Items.Contains(s)) cboServer.Items.Add(s);
                lblStatus.Text = "";
            }
        }

        private async void cboDatabase_DropDown(object sender, EventArgs e)
        {
            // Settings are read on the UI thread before the job starts, and the job sees only this
            // copy.
            var config = ReadConfig();
            if (string.IsNullOrEmpty(config.Server)) return;
            var databases = new List<string>();
            if (await Run("Đang đọc danh sách dữ liệu...", () => databases.AddRange(DbManager.RetrieveDatabases(config))))
            {
                // The list is rebuilt on every drop-down, so it follows the server and login typed
                // at that moment.
                cboDatabase.Items.Clear();
                foreach (var db in databases) cboDatabase.Items.Add(db);
                lblStatus.Text = "";
            }
        }

        private void cboAuth_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateLogin();
        }

        private async void btnTest_Click(object sender, EventArgs e)
        {
            var config = ReadConfig();
            var ok = false;
            // Run reports only whether the job threw, while ok carries the test's own answer; both
            // must be true for success.
            if (await Run("Đang kiểm tra kết nối...", () => ok = DbManager.IsConnectionOk(config)) && ok)
            {
                lblStatus.Text = "Kết nối thành công.";
                Msg.Info("Kết nối thành công.", Text);
            }
            else
            {
                // After an exception, lblStatus holds its message.
                Msg.Warning("Không kết nối được: " + lblStatus.Text);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var builder = ReadBuilder();
            // Server and database are required; user and password are not checked.
            if (string.IsNullOrEmpty(builder.DataSource) || string.IsNullOrEmpty(builder.InitialCatalog))
            {
                Msg.Warning("Bạn chưa nhập máy chủ hoặc dữ liệu");
                return;
            }
            var constr = builder.ConnectionString;
            try
            {
                // With a profiles file, the active profile is what DbConfig reads at start.
                if (DbProfileManager.HasProfilesFile)
                {
                    // The active profile is overwritten under its own name, or Default when none
                    // is active, and is then made active.
                    var name = DbProfileManager.GetActiveProfileName() ?? "Default";
                    DbProfileManager.AddOrUpdateProfile(DbProfile.FromConnectionString(name, constr));
                    DbProfileManager.SetActiveProfile(name);
                }
            }
            catch (Exception ex)
            {
                // Returning here leaves Setting.config and DbManager unchanged.
                Msg.Warning("Không lưu được hồ sơ kết nối: " + ex.Message, ex);
                return;
            }
            // WriteSetting reports failure by returning false; any profile written above stays in
            // place in that case.
            if (!DbConfig.WriteSetting(constr))
            {
                Msg.Warning("Không lưu được cấu hình vào " + DbConfig.ConfigFilePath);
                return;
            }
            // DbManager keeps its own copy of the setting, taken when it was first used.
            DbManager.config = new ConnectConfig(builder);

            // Listeners hear of the change only after both writes have succeeded.
            DbConfigChanged?.Invoke(constr);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Inputs are laid out one row per label, 34 pixels apart from y 20, with each label moved
        /// 4 pixels down to line up with its box. cboAuth is a drop-down list, so only the two
        /// authentication strings can be chosen. Enter triggers Save and Esc triggers Cancel
        /// through AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            cboServer = new ComboBox();
            cboDatabase = new ComboBox();
            cboAuth = new ComboBox();
            txtUser = new TextBox();
            txtPassword = new TextBox();
            btnTest = new Button();
            btnSave = new Button();
            btnCancel = new Button();
            lblStatus = new Label();
            SuspendLayout();

            var labels = new[] { "Máy chủ", "Dữ liệu", "Xác thực", "Người dùng", "Mật khẩu" };
            var inputs = new Control[] { cboServer, cboDatabase, cboAuth, txtUser, txtPassword };
            for (int i = 0; i < labels.Length; i++)
            {
                var y = 20 + i * 34;
                Controls.Add(new Label { AutoSize = true, Location = new Point(20, y + 4), Text = labels[i] });
                inputs[i].Location = new Point(120, y);
                inputs[i].Size = new Size(280, 22);
                inputs[i].TabIndex = i;
                Controls.Add(inputs[i]);
            }

            cboServer.Name = "cboServer";
            cboServer.DropDown += cboServer_DropDown;
            cboDatabase.Name = "cboDatabase";
            cboDatabase.DropDown += cboDatabase_DropDown;
            cboAuth.Name = "cboAuth";
            cboAuth.DropDownStyle = ComboBoxStyle.DropDownList;
            cboAuth.Items.AddRange(new object[] { WindowsAuth, SqlAuth });
            cboAuth.SelectedIndexChanged += cboAuth_SelectedIndexChanged;
            txtUser.Name = "txtUser";
            txtPassword.Name = "txtPassword";
            txtPassword.UseSystemPasswordChar = true;

            btnTest.Location = new Point(120, 192);
            btnTest.Name = "btnTest";
            btnTest.Size = new Size(85, 28);
            btnTest.TabIndex = 5;
            btnTest.Text = "Kiểm tra";
            btnTest.Click += btnTest_Click;

            btnSave.Location = new Point(218, 192);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(85, 28);
            btnSave.TabIndex = 6;
            btnSave.Text = "Lưu";
            btnSave.Click += btnSave_Click;

            btnCancel.Location = new Point(315, 192);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(85, 28);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "Đóng";
            btnCancel.Click += btnCancel_Click;

            lblStatus.AutoEllipsis = true;
            lblStatus.ForeColor = Color.DimGray;
            lblStatus.Location = new Point(20, 230);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(380, 18);

            Controls.AddRange(new Control[] { btnTest, btnSave, btnCancel, lblStatus });
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            ClientSize = new Size(424, 260);
            Font = new Font("Microsoft Sans Serif", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmConfig";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Cấu hình kết nối dữ liệu";
            Load += frmConfig_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
