/*
 * Shows and edits the saved SMTP sending settings in a fixed-size dialog. On load the stored
 * settings fill the fields, with fallbacks for an empty host, a non-positive port and an empty
 * sender name. GetData validates the fields and builds a new settings object. Save and the test
 * send both go through GetData, so they share the same checks. Saving persists the object and
 * closes the dialog with OK, while the test send mails the unsaved settings to the sender address.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;

namespace PrineVo.Reports
{
    /// <summary>
    /// Form cấu hình tài khoản gửi email SMTP (host, cổng, bảo mật, tài khoản).
    /// </summary>
    public class S00F_ThietLapEmail : SydaraForm
    {
        /// <summary>
        /// Holds the settings read at Load and is replaced after a successful save. GetData copies
        /// UseDefaultCredentials, To and CC from it, so Load must run before GetData. It is
        /// non-null from Load onward.
        /// </summary>
        private TalriRo.EmailSetting current;
        /// <summary>
        /// Sender text as of the previous change event. It is compared with the username to tell
        /// whether the username is still following the sender address.
        /// </summary>
        private string lastFromAddress;

        private const int DefaultPort = 587;

        private GroupBox grpEmailConfig;
        private Label lblStatus;
        private FontAwesome.Sharp.NormalButton btnTest;
        private LinkLabel lnkAppPassword;
        private Label lblPasswordHint;
        private AdaCheckBox chkShowPassword;
        private TextEditor txtEmailPassword;
        private TextEditor txtEmailUsername;
        private TextEditor txtEmailFromName;
        private TextEditor txtEmailFromAddress;
        private RadioButton radEmailProtocolNone;
        private RadioButton radEmailProtocolTLS;
        private RadioButton radEmailProtocolSSL;
        private Label lblProtocol;
        private TextEditor txtEmailPort;
        private TextEditor txtEmailHost;
        private System.ComponentModel.IContainer components = null;

        public S00F_ThietLapEmail()
        {
            this.InitializeComponent();
        }

        private void S00F_ThietLapEmail_Load(object sender, EventArgs e)
        {
            // The configured flag is computed before the fallback object is created, so a fallback
            // never hides the not-configured warning.
            this.current = TalriRo.EmailSetting.LoadCurrent();
            bool isConfigured = this.current != null && !string.IsNullOrEmpty(this.current.Host);
            this.lblStatus.Visible = !isConfigured;

            if (this.current == null)
                this.current = new TalriRo.EmailSetting() { FromName = "Phần mềm Sydara", Protocol = TalriRo.MailProtocol.SSL };

            this.txtEmailHost.Text = string.IsNullOrEmpty(this.current.Host) ? "smtp.gmail.com" : this.current.Host;
            // For example, a stored Port of 0 displays "587".
            this.txtEmailPort.Text = (this.current.Port > 0 ? this.current.Port : DefaultPort).ToString();
            // If Protocol matches none of the three values, every radio ends unchecked, and
            // GetData then reads the choice as SSL.
            this.radEmailProtocolSSL.Checked = this.current.Protocol == TalriRo.MailProtocol.SSL;
            this.radEmailProtocolTLS.Checked = this.current.Protocol == TalriRo.MailProtocol.TLS;
            this.radEmailProtocolNone.Checked = this.current.Protocol == TalriRo.MailProtocol.NONE;
            // Set before the address text is assigned, so a change event raised by that assignment
            // sees the stored address as the old one. The username is assigned afterwards and
            // overrides anything that handler copied.
            this.lastFromAddress = this.current.From ?? "";
            this.txtEmailFromAddress.Text = this.current.From ?? "";
            this.txtEmailFromName.Text = string.IsNullOrEmpty(this.current.FromName) ? "Phần mềm Sydara" : this.current.FromName;
            this.txtEmailUsername.Text = this.current.Username ?? "";
            this.txtEmailPassword.Text = this.current.Password ?? "";
        }

        /// <summary>
        /// Checks run in order: host, port, sender, then credentials. The first failure shows a
        /// warning and returns null, and callers treat null as abort. Host, sender and username are
        /// trimmed, but the password is kept exactly as typed.
        /// </summary>
        private TalriRo.EmailSetting GetData()
        {
            string host = this.txtEmailHost.Text.Trim();
            string fromAddress = this.txtEmailFromAddress.Text.Trim();
            string username = this.txtEmailUsername.Text.Trim();
            if (host == "")
            {
                Views.Msg.Warning("Vui lòng nhập máy chủ SMTP (Host).");
                return null;
            }
            // Text such as "abc", "0" or "70000" is rejected here.
            if (!int.TryParse(this.txtEmailPort.Text.Trim(), out int port) || port <= 0 || port > 65535)
            {
                Views.Msg.Warning("Cổng SMTP không hợp lệ (1 - 65535).");
                return null;
            }
            if (fromAddress == "")
            {
                Views.Msg.Warning("Vui lòng nhập email gửi.");
                return null;
            }
            if (username == "" || this.txtEmailPassword.Text == "")
            {
                Views.Msg.Warning("Vui lòng nhập tên đăng nhập và mật khẩu ứng dụng.");
                return null;
            }
            return new TalriRo.EmailSetting
            {
                Host = host,
                Port = port,
                Protocol = this.radEmailProtocolTLS.Checked ? TalriRo.MailProtocol.TLS : (this.radEmailProtocolNone.Checked ? TalriRo.MailProtocol.NONE : TalriRo.MailProtocol.SSL),
                UseDefaultCredentials = this.current.UseDefaultCredentials,
                From = fromAddress,
                FromName = this.txtEmailFromName.Text.Trim(),
                Username = username,
                Password = this.txtEmailPassword.Text,
                // To/CC không còn hiện ở UI: giữ nguyên theo thiết lập đã lưu
                To = this.current.To,
                CC = this.current.CC
            };
        }

        /// <summary>
        /// If saving fails, the dialog stays open and current is unchanged. Only a successful save
        /// replaces current and sets DialogResult OK, which closes a modal dialog.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            TalriRo.EmailSetting data = this.GetData();
            if (data == null) return;
            if (!TalriRo.EmailSetting.SaveCurrent(data))
            {
                Views.Msg.Error("Không lưu được thiết lập email.");
                return;
            }
            this.current = data;
            this.lblStatus.Visible = false;
            Views.Msg.SaveOk();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Sends with the settings as they are on screen, without saving them. The send runs on a
        /// worker thread to keep the window responsive. The button is disabled meanwhile so a
        /// second send cannot start.
        /// </summary>
        private async void btnTest_Click(object sender, EventArgs e)
        {
            TalriRo.EmailSetting setting = this.GetData();
            if (setting == null) return;
            // Gửi thử cho chính mình
            setting.To = setting.From;
            setting.CC = "";
            this.btnTest.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                    TalriRo.Mailer.SendMail(setting, "Kiểm tra gửi email - Phần mềm Sydara",
                        "Thiết lập email gửi báo cáo hoạt động bình thường."));
                Views.Msg.Info("Gửi email thử thành công tới " + setting.From, "");
            }
            catch (Exception ex)
            {
                SydaraForm.log.Warn("Test send email failed: {0}", ex.Message);
                Views.Msg.Error("Gửi email thử không thành công: " + ex.Message);
            }
            finally
            {
                // The form may be closed while the send is awaited, so its controls are touched
                // only if it still exists.
                if (!this.IsDisposed)
                {
                    this.btnTest.Enabled = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void chkShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            // '\0' shows the password as plain text, and '*' masks it again.
            this.txtEmailPassword.PasswordChar = this.chkShowPassword.Checked ? '\0' : '*';
        }

        // Mặc định Tên đăng nhập = Email gửi; sửa Email gửi còn Tên đăng nhập đang trùng email cũ thì theo email mới
        private void txtEmailFromAddress_TextChanged(object sender, EventArgs e)
        {
            string oldAddress = this.lastFromAddress;
            this.lastFromAddress = this.txtEmailFromAddress.Text;
            // For example, if the username is "a@x" and the sender changes from "a@x" to "a@y",
            // the username becomes "a@y". A username "b" would stay unchanged.
            if (string.IsNullOrEmpty(this.txtEmailUsername.Text) || this.txtEmailUsername.Text == oldAddress)
                this.txtEmailUsername.Text = this.txtEmailFromAddress.Text;
        }

        private void lnkAppPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://myaccount.google.com/apppasswords");
            }
            catch (Exception ex)
            {
                // A failure to open the page is reported to the user instead of propagating from
                // the event handler.
                Views.Msg.Error("Không thể mở liên kết: " + ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check is what applies
            // here.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires five handlers: Load, the test click, the link click, the
        /// show-password toggle and the sender text change. The protocol radios have no handlers
        /// and are read only by GetData. SSL starts checked, but Load overrides it.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpEmailConfig = new GroupBox();
            this.lblStatus = new Label();
            this.btnTest = new FontAwesome.Sharp.NormalButton();
            this.lnkAppPassword = new LinkLabel();
            this.lblPasswordHint = new Label();
            this.chkShowPassword = new AdaCheckBox();
            this.txtEmailPassword = new TextEditor();
            this.txtEmailUsername = new TextEditor();
            this.txtEmailFromName = new TextEditor();
            this.txtEmailFromAddress = new TextEditor();
            this.radEmailProtocolNone = new RadioButton();
            this.radEmailProtocolTLS = new RadioButton();
            this.radEmailProtocolSSL = new RadioButton();
            this.lblProtocol = new Label();
            this.txtEmailPort = new TextEditor();
            this.txtEmailHost = new TextEditor();
            this.grpEmailConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpEmailConfig
            // 
            this.grpEmailConfig.Controls.Add(this.lblStatus);
            this.grpEmailConfig.Controls.Add(this.btnTest);
            this.grpEmailConfig.Controls.Add(this.lnkAppPassword);
            this.grpEmailConfig.Controls.Add(this.lblPasswordHint);
            this.grpEmailConfig.Controls.Add(this.chkShowPassword);
            this.grpEmailConfig.Controls.Add(this.txtEmailPassword);
            this.grpEmailConfig.Controls.Add(this.txtEmailUsername);
            this.grpEmailConfig.Controls.Add(this.txtEmailFromName);
            this.grpEmailConfig.Controls.Add(this.txtEmailFromAddress);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolNone);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolTLS);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolSSL);
            this.grpEmailConfig.Controls.Add(this.lblProtocol);
            this.grpEmailConfig.Controls.Add(this.txtEmailPort);
            this.grpEmailConfig.Controls.Add(this.txtEmailHost);
            this.grpEmailConfig.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.grpEmailConfig.Location = new Point(15, 52);
            this.grpEmailConfig.Name = "grpEmailConfig";
            this.grpEmailConfig.Size = new Size(490, 520);
            this.grpEmailConfig.TabIndex = 0;
            this.grpEmailConfig.TabStop = false;
            this.grpEmailConfig.Text = "Tài khoản gửi email (SMTP)";
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new Font("Segoe UI", 9F, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.lblStatus.ForeColor = Color.FromArgb(237, 156, 40);
            this.lblStatus.Location = new Point(14, 22);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(462, 36);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Chưa cấu hình: phần mềm đang gửi email bằng tài khoản mặc định.";
            // 
            // btnTest
            // 
            this.btnTest.BackColor = Color.White;
            this.btnTest.BorderRadius = 4;
            this.btnTest.BorderSize = 1;
            this.btnTest.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnTest.FlatStyle = FlatStyle.Flat;
            this.btnTest.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnTest.ForeColor = Color.FromArgb(47, 168, 210);
            this.btnTest.IconChar = FontAwesome.Sharp.IconChar.PaperPlane;
            this.btnTest.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTest.IconSize = 18;
            this.btnTest.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnTest.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnTest.Location = new Point(14, 466);
            this.btnTest.Name = "btnTest";
            this.btnTest.Padding = new Padding(10, 0, 10, 0);
            this.btnTest.Size = new Size(175, 40);
            this.btnTest.TabIndex = 15;
            this.btnTest.Text = "Gửi email thử";
            this.btnTest.TextAlign = ContentAlignment.MiddleRight;
            this.btnTest.UseVisualStyleBackColor = false;
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            // 
            // lnkAppPassword
            // 
            this.lnkAppPassword.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lnkAppPassword.Location = new Point(14, 432);
            this.lnkAppPassword.Name = "lnkAppPassword";
            this.lnkAppPassword.Size = new Size(462, 24);
            this.lnkAppPassword.TabIndex = 14;
            this.lnkAppPassword.TabStop = true;
            this.lnkAppPassword.Text = "Tạo Mật khẩu ứng dụng Google (App Password)...";
            this.lnkAppPassword.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkAppPassword_LinkClicked);
            // 
            // lblPasswordHint
            // 
            this.lblPasswordHint.Font = new Font("Segoe UI", 8.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblPasswordHint.ForeColor = Color.DimGray;
            this.lblPasswordHint.Location = new Point(14, 386);
            this.lblPasswordHint.Name = "lblPasswordHint";
            this.lblPasswordHint.Size = new Size(462, 42);
            this.lblPasswordHint.TabIndex = 13;
            this.lblPasswordHint.Text = "Lưu ý đối với Gmail: bật Xác minh 2 bước trên tài khoản Google và tạo Mật khẩu ứng dụng (App Password 16 ký tự) để sử dụng.";
            // 
            // chkShowPassword
            // 
            this.chkShowPassword.AutoSize = true;
            this.chkShowPassword.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkShowPassword.Location = new Point(415, 350);
            this.chkShowPassword.Name = "chkShowPassword";
            this.chkShowPassword.Size = new Size(54, 21);
            this.chkShowPassword.TabIndex = 12;
            this.chkShowPassword.Text = "Hiện";
            this.chkShowPassword.UseVisualStyleBackColor = true;
            this.chkShowPassword.CheckedChanged += new EventHandler(this.chkShowPassword_CheckedChanged);
            // 
            // txtEmailPassword
            // 
            this.txtEmailPassword.aaForeColor = SystemColors.ControlText;
            this.txtEmailPassword.aaMultiline = false;
            this.txtEmailPassword.aaTextAlign = HorizontalAlignment.Left;
            this.txtEmailPassword.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtEmailPassword.BackColor = Color.White;
            this.txtEmailPassword.CharacterCasing = CharacterCasing.Normal;
            this.txtEmailPassword.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtEmailPassword.Label = "Mật khẩu ứng dụng";
            this.txtEmailPassword.LabelHorizontal = true;
            this.txtEmailPassword.Location = new Point(14, 330);
            this.txtEmailPassword.Margin = new Padding(3, 0, 0, 0);
            this.txtEmailPassword.MaxLength = 0;
            this.txtEmailPassword.Name = "txtEmailPassword";
            this.txtEmailPassword.Padding = new Padding(5, 0, 0, 0);
            this.txtEmailPassword.PasswordChar = '*';
            this.txtEmailPassword.Size = new Size(395, 48);
            this.txtEmailPassword.TabIndex = 11;
            this.txtEmailPassword.Tag = "n";
            // 
            // txtEmailUsername
            // 
            this.txtEmailUsername.aaForeColor = SystemColors.ControlText;
            this.txtEmailUsername.aaMultiline = false;
            this.txtEmailUsername.aaTextAlign = HorizontalAlignment.Left;
            this.txtEmailUsername.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtEmailUsername.BackColor = Color.White;
            this.txtEmailUsername.CharacterCasing = CharacterCasing.Normal;
            this.txtEmailUsername.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtEmailUsername.Label = "Tên đăng nhập (Username)";
            this.txtEmailUsername.LabelHorizontal = true;
            this.txtEmailUsername.Location = new Point(14, 276);
            this.txtEmailUsername.Margin = new Padding(3, 0, 0, 0);
            this.txtEmailUsername.MaxLength = 0;
            this.txtEmailUsername.Name = "txtEmailUsername";
            this.txtEmailUsername.Padding = new Padding(5, 0, 0, 0);
            this.txtEmailUsername.PasswordChar = '\0';
            this.txtEmailUsername.Size = new Size(462, 48);
            this.txtEmailUsername.TabIndex = 10;
            this.txtEmailUsername.Tag = "n";
            // 
            // txtEmailFromName
            // 
            this.txtEmailFromName.aaForeColor = SystemColors.ControlText;
            this.txtEmailFromName.aaMultiline = false;
            this.txtEmailFromName.aaTextAlign = HorizontalAlignment.Left;
            this.txtEmailFromName.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtEmailFromName.BackColor = Color.White;
            this.txtEmailFromName.CharacterCasing = CharacterCasing.Normal;
            this.txtEmailFromName.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtEmailFromName.Label = "Tên hiển thị người gửi";
            this.txtEmailFromName.LabelHorizontal = true;
            this.txtEmailFromName.Location = new Point(14, 222);
            this.txtEmailFromName.Margin = new Padding(3, 0, 0, 0);
            this.txtEmailFromName.MaxLength = 0;
            this.txtEmailFromName.Name = "txtEmailFromName";
            this.txtEmailFromName.Padding = new Padding(5, 0, 0, 0);
            this.txtEmailFromName.PasswordChar = '\0';
            this.txtEmailFromName.Size = new Size(462, 48);
            this.txtEmailFromName.TabIndex = 9;
            this.txtEmailFromName.Tag = "n";
            // 
            // txtEmailFromAddress
            // 
            this.txtEmailFromAddress.aaForeColor = SystemColors.ControlText;
            this.txtEmailFromAddress.aaMultiline = false;
            this.txtEmailFromAddress.aaTextAlign = HorizontalAlignment.Left;
            this.txtEmailFromAddress.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtEmailFromAddress.BackColor = Color.White;
            this.txtEmailFromAddress.CharacterCasing = CharacterCasing.Normal;
            this.txtEmailFromAddress.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtEmailFromAddress.Label = "Gửi từ email";
            this.txtEmailFromAddress.LabelHorizontal = true;
            this.txtEmailFromAddress.Location = new Point(14, 168);
            this.txtEmailFromAddress.Margin = new Padding(3, 0, 0, 0);
            this.txtEmailFromAddress.MaxLength = 0;
            this.txtEmailFromAddress.Name = "txtEmailFromAddress";
            this.txtEmailFromAddress.Padding = new Padding(5, 0, 0, 0);
            this.txtEmailFromAddress.PasswordChar = '\0';
            this.txtEmailFromAddress.Size = new Size(462, 48);
            this.txtEmailFromAddress.TabIndex = 8;
            this.txtEmailFromAddress.Tag = "n";
            this.txtEmailFromAddress.aaTextChanged += new aaTextChangedEventHandler(this.txtEmailFromAddress_TextChanged);
            // 
            // radEmailProtocolNone
            // 
            this.radEmailProtocolNone.AutoSize = true;
            this.radEmailProtocolNone.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radEmailProtocolNone.Location = new Point(328, 136);
            this.radEmailProtocolNone.Name = "radEmailProtocolNone";
            this.radEmailProtocolNone.Size = new Size(58, 21);
            this.radEmailProtocolNone.TabIndex = 7;
            this.radEmailProtocolNone.Text = "None";
            this.radEmailProtocolNone.UseVisualStyleBackColor = true;
            // 
            // radEmailProtocolTLS
            // 
            this.radEmailProtocolTLS.AutoSize = true;
            this.radEmailProtocolTLS.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radEmailProtocolTLS.Location = new Point(268, 136);
            this.radEmailProtocolTLS.Name = "radEmailProtocolTLS";
            this.radEmailProtocolTLS.Size = new Size(47, 21);
            this.radEmailProtocolTLS.TabIndex = 6;
            this.radEmailProtocolTLS.Text = "TLS";
            this.radEmailProtocolTLS.UseVisualStyleBackColor = true;
            // 
            // radEmailProtocolSSL
            // 
            this.radEmailProtocolSSL.AutoSize = true;
            this.radEmailProtocolSSL.Checked = true;
            this.radEmailProtocolSSL.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radEmailProtocolSSL.Location = new Point(208, 136);
            this.radEmailProtocolSSL.Name = "radEmailProtocolSSL";
            this.radEmailProtocolSSL.Size = new Size(48, 21);
            this.radEmailProtocolSSL.TabIndex = 5;
            this.radEmailProtocolSSL.TabStop = true;
            this.radEmailProtocolSSL.Text = "SSL";
            this.radEmailProtocolSSL.UseVisualStyleBackColor = true;
            // 
            // lblProtocol
            // 
            this.lblProtocol.AutoSize = true;
            this.lblProtocol.Font = new Font("Segoe UI", 9.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblProtocol.Location = new Point(145, 137);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Size = new Size(59, 17);
            this.lblProtocol.TabIndex = 4;
            this.lblProtocol.Text = "Bảo mật:";
            // 
            // txtEmailPort
            // 
            this.txtEmailPort.aaForeColor = SystemColors.ControlText;
            this.txtEmailPort.aaMultiline = false;
            this.txtEmailPort.aaTextAlign = HorizontalAlignment.Left;
            this.txtEmailPort.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtEmailPort.BackColor = Color.White;
            this.txtEmailPort.CharacterCasing = CharacterCasing.Normal;
            this.txtEmailPort.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtEmailPort.Label = "Cổng";
            this.txtEmailPort.LabelHorizontal = true;
            this.txtEmailPort.Location = new Point(14, 114);
            this.txtEmailPort.Margin = new Padding(3, 0, 0, 0);
            this.txtEmailPort.MaxLength = 5;
            this.txtEmailPort.Name = "txtEmailPort";
            this.txtEmailPort.Padding = new Padding(5, 0, 0, 0);
            this.txtEmailPort.PasswordChar = '\0';
            this.txtEmailPort.Size = new Size(115, 48);
            this.txtEmailPort.TabIndex = 3;
            this.txtEmailPort.Tag = "n";
            // 
            // txtEmailHost
            // 
            this.txtEmailHost.aaForeColor = SystemColors.ControlText;
            this.txtEmailHost.aaMultiline = false;
            this.txtEmailHost.aaTextAlign = HorizontalAlignment.Left;
            this.txtEmailHost.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtEmailHost.BackColor = Color.White;
            this.txtEmailHost.CharacterCasing = CharacterCasing.Normal;
            this.txtEmailHost.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtEmailHost.Label = "Máy chủ SMTP (Host)";
            this.txtEmailHost.LabelHorizontal = true;
            this.txtEmailHost.Location = new Point(14, 60);
            this.txtEmailHost.Margin = new Padding(3, 0, 0, 0);
            this.txtEmailHost.MaxLength = 0;
            this.txtEmailHost.Name = "txtEmailHost";
            this.txtEmailHost.Padding = new Padding(5, 0, 0, 0);
            this.txtEmailHost.PasswordChar = '\0';
            this.txtEmailHost.Size = new Size(462, 48);
            this.txtEmailHost.TabIndex = 2;
            this.txtEmailHost.Tag = "n";
            // 
            // S00F_ThietLapEmail
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(520, 586);
            this.Controls.Add(this.grpEmailConfig);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "S00F_ThietLapEmail";
            this.Padding = new Padding(12, 50, 12, 12);
            this.Resizable = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Thiết lập email";
            this.Load += new EventHandler(this.S00F_ThietLapEmail_Load);
            this.grpEmailConfig.ResumeLayout(false);
            this.grpEmailConfig.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
