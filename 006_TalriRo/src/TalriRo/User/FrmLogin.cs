using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.Check;
using static PrineVo.Views;

namespace TalriRo.User
{
    /// <summary>
    /// Login of the main program. OK checks the connection, brings the database up to date
    /// (DbMigrate) and signs the user in through LoginProcessor, which sets CurrentUser.
    /// </summary>
    public class FrmLogin : Form
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;
        private LinkLabel lnkConfig;
        private Label lblStatus;

        public FrmLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the migration steps in the status line.
        /// </summary>
        class StatusReporter : MigrateReporter
        {
            readonly FrmLogin form;
            public Exception Error { get; private set; }

            public StatusReporter(FrmLogin form)
            {
                this.form = form;
            }

            public override void OnMigrating(int step, string message)
            {
                form.Report("Đang cập nhật dữ liệu (" + step + ")... " + message);
            }

            public override void OnDone(Exception ex)
            {
                Error = ex;
            }
        }

        void Report(string msg)
        {
            if (lblStatus.InvokeRequired)
            {
                if (lblStatus.IsHandleCreated)
                    lblStatus.BeginInvoke((MethodInvoker)(() => { lblStatus.Text = msg; }));
                return;
            }
            lblStatus.Text = msg;
        }

        void SetBusy(bool busy)
        {
            txtUser.Enabled = !busy;
            txtPassword.Enabled = !busy;
            btnOK.Enabled = !busy;
            lnkConfig.Enabled = !busy;
            UseWaitCursor = busy;
        }

        private async void btnOK_Click(object sender, EventArgs e)
        {
            var uid = txtUser.Text.Trim();
            var pwd = txtPassword.Text;
            if (string.IsNullOrEmpty(uid))
            {
                Msg.Warning("Bạn chưa nhập tên đăng nhập");
                txtUser.Focus();
                return;
            }

            SetBusy(true);
            try
            {
                // The migration comes first: a new database gets its tables (CompanyInfo, which the
                // connection check reads, among them) from it.
                var reporter = new StatusReporter(this);
                await Task.Run(() => DbMigrate.DbUpdate(reporter));
                if (reporter.Error != null)
                {
                    Msg.Warning("Cập nhật dữ liệu không thành công: " + reporter.Error.Message, reporter.Error);
                }

                Report("Kiểm tra kết nối dữ liệu...");
                var connect = await Task.Run(() => Checker.CanConnectToDatabase);
                if (!connect.Success || connect.NotConfigured)
                {
                    Report(connect.Message);
                    Msg.Warning(connect.Message);
                    return;
                }

                Report("Đăng nhập...");
                if (LoginProcessor.DoLogin(uid, pwd) != DialogResult.OK)
                {
                    Report("");
                    Msg.Warning("Tên đăng nhập hoặc mật khẩu không đúng");
                    txtPassword.SelectAll();
                    txtPassword.Focus();
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                log.Error("Login {0}", ex.Message, ex);
                Report(ex.Message);
                Msg.Error("Không thể đăng nhập: " + ex.Message, ex);
            }
            finally
            {
                if (!IsDisposed) SetBusy(false);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void lnkConfig_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (var frm = new frmConfig())
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                    Report("Đã lưu cấu hình kết nối.");
            }
        }

        private void InitializeComponent()
        {
            var lblUser = new Label();
            var lblPassword = new Label();
            txtUser = new TextBox();
            txtPassword = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            lnkConfig = new LinkLabel();
            lblStatus = new Label();
            SuspendLayout();

            lblUser.AutoSize = true;
            lblUser.Location = new Point(20, 26);
            lblUser.Text = "Tên đăng nhập";

            txtUser.Location = new Point(130, 22);
            txtUser.Name = "txtUser";
            txtUser.Size = new Size(220, 22);
            txtUser.TabIndex = 0;

            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(20, 60);
            lblPassword.Text = "Mật khẩu";

            txtPassword.Location = new Point(130, 56);
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new Size(220, 22);
            txtPassword.TabIndex = 1;
            txtPassword.UseSystemPasswordChar = true;

            lnkConfig.AutoSize = true;
            lnkConfig.Location = new Point(20, 100);
            lnkConfig.Name = "lnkConfig";
            lnkConfig.TabIndex = 4;
            lnkConfig.Text = "Cấu hình kết nối";
            lnkConfig.LinkClicked += lnkConfig_LinkClicked;

            btnOK.Location = new Point(170, 94);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(85, 28);
            btnOK.TabIndex = 2;
            btnOK.Text = "Đăng nhập";
            btnOK.Click += btnOK_Click;

            btnCancel.Location = new Point(265, 94);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(85, 28);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Thoát";
            btnCancel.Click += btnCancel_Click;

            lblStatus.AutoEllipsis = true;
            lblStatus.ForeColor = Color.DimGray;
            lblStatus.Location = new Point(20, 132);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(330, 18);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(372, 160);
            Controls.AddRange(new Control[] { lblUser, txtUser, lblPassword, txtPassword, lnkConfig, btnOK, btnCancel, lblStatus });
            Font = new Font("Microsoft Sans Serif", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmLogin";
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Đăng nhập";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
