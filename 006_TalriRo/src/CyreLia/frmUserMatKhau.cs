/*
 * Sets a new password for a login without asking for the old one. The form collects a login, a new
 * password and its confirmation, and checks all three. It then writes the value Decryptor.Sha256
 * returns for the password and a fresh salt into sys_User, along with the salt. F4 or the apply
 * link runs the save, and Escape or the cancel link closes the form; both keys reach
 * Backup_KeyDown because KeyPreview is on. The password boxes are masked only once Load runs.
 */
using TalriRo.Properties;
using PrivoLix;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using MetroFramework.Forms;
namespace CyreLia
{
    public class FrmUserMatKhau : MetroForm
    {
        public FrmUserMatKhau()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Opens with the given user's login already filled in.
        /// </summary>
        public FrmUserMatKhau(string userId) : this()
        {
            this.txtUserId.Text = userId;
        }

        /// <summary>
        /// Every check runs before anything is shown, so one warning lists all problems, one per
        /// line. The password boxes are compared after Trim, so "abc " and "abc" count as matching.
        /// </summary>
        private void btnNhan_Click(object sender, EventArgs e)
        {
            try
            {
                string str = "";
                if (string.IsNullOrEmpty(this.txtUserId.Text.Trim()))
                {
                    str = str + "Tên đăng nhập không được để trống!" + "\r\n";
                }
                if (this.txtNewPassword.Text.Trim().Length == 0)
                {
                    str = str + "Mật khẩu không được để trống!" + "\r\n";
                }
                // Two blank boxes compare equal, so an empty password produces only the
                // empty-password line, not a mismatch as well.
                if (!this.txtNewPassword.Text.Trim().Equals(this.txtConfirmPassword.Text.Trim()))
                {
                    str = str + "Hai mật khẩu không trùng nhau!" + "\r\n";
                }
                if (!string.IsNullOrEmpty(str))
                {
                    Msg.Warning(str);
                }
                else
                {
                    base.Cursor = Cursors.WaitCursor;
                    // A new GUID string is the salt for each change and is stored next to the
                    // hash, so saving the same password twice gives different stored values.
                    string salt = Guid.NewGuid().ToString();
                    // One batch disables every trigger on sys_User, runs the UPDATE, then
                    // re-enables them, so no trigger fires for this change. Parameters are passed
                    // as name, type, value triples.
                    Db.QueryNonQuery("alter table sys_User disable trigger all Update sys_User set Password = @Password,Salt = @Salt where UserID = @UserID alter table sys_User enable trigger all", new object[] { 
                        "@Password", SqlDbType.NVarChar, Decryptor.Sha256(this.txtNewPassword.Text.Trim(), salt), "@Salt", SqlDbType.NVarChar, salt, "@UserID", SqlDbType.NVarChar, this.txtUserId.Text
                     });
                    base.Cursor = Cursors.Default;
                    Msg.Info("Đã đổi mật khẩu thành công!");
                }
            }
            catch (Exception exception)
            {
                // Resetting the cursor here keeps the wait cursor from sticking when the query
                // throws.
                base.Cursor = Cursors.Default;
                Msg.Warning("Có lỗi khi đổi mật khẩu: ", exception);
            }
        }

        private void Backup_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 saves only while btnF4 is enabled. Passing null sender and args works because
            // neither handler reads them.
            if (((e.KeyCode == Keys.F4) && this.btnF4.Enabled))
            {
                this.btnNhan_Click(null, null);
            }
            if (e.KeyCode == Keys.Escape)
            {
                this.btnESC_Click(null, null);
            }
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void txtNewPassword_Click(object sender, EventArgs e)
        {
        }

        private void DoiMatKhau_Load(object sender, EventArgs e)
        {
            // Masking is set here because InitializeComponent leaves PasswordChar as '\0' on both
            // boxes.
            this.txtNewPassword.PasswordChar = Convert.ToChar("*");
            this.txtConfirmPassword.PasswordChar = this.txtNewPassword.PasswordChar;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUserMatKhau));
            this.lblRestore = new MetroFramework.Controls.MetroLabel();
            this.txtUserId = new MetroFramework.Controls.MetroTextBox();
            this.btnF4 = new MetroFramework.Controls.MetroLink();
            this.btnESC = new MetroFramework.Controls.MetroLink();
            this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
            this.txtNewPassword = new MetroFramework.Controls.MetroTextBox();
            this.metroLabel3 = new MetroFramework.Controls.MetroLabel();
            this.txtConfirmPassword = new MetroFramework.Controls.MetroTextBox();
            this.lblLine = new System.Windows.Forms.Label();
            base.SuspendLayout();

            ((System.Windows.Forms.Control)this.lblRestore).AutoSize = true;
            ((System.Windows.Forms.Control)this.lblRestore).Location = new System.Drawing.Point(0x25, 0x43);
            ((System.Windows.Forms.Control)this.lblRestore).Name = "lblRestore";
            ((System.Windows.Forms.Control)this.lblRestore).Size = new System.Drawing.Size(0x62, 0x13);
            ((System.Windows.Forms.Control)this.lblRestore).TabIndex = 11;
            ((System.Windows.Forms.Control)this.lblRestore).Text = "Tên đăng nhập:";


            this.txtUserId.CustomButton.Image = (Image)resources.GetObject("resource.Image");
            ((System.Windows.Forms.Control)this.txtUserId.CustomButton).Location = new System.Drawing.Point(0x18f, 1);
            ((System.Windows.Forms.Control)this.txtUserId.CustomButton).Name = "";
            ((System.Windows.Forms.Control)this.txtUserId.CustomButton).Size = new System.Drawing.Size(0x17, 0x17);
            this.txtUserId.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            ((System.Windows.Forms.Control)this.txtUserId.CustomButton).TabIndex = 1;
            this.txtUserId.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtUserId.CustomButton.UseSelectable = true;
            ((System.Windows.Forms.Control)this.txtUserId.CustomButton).Visible = false;
            this.txtUserId.DisplayIcon = true;
            this.txtUserId.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtUserId.Icon = Resources.txUsername_Icon;
            this.txtUserId.Lines = new string[0];
            ((System.Windows.Forms.Control)this.txtUserId).Location = new System.Drawing.Point(40, 0x58);
            this.txtUserId.MaxLength = 0x7fff;
            ((System.Windows.Forms.Control)this.txtUserId).Name = "txtUserId";
            this.txtUserId.PasswordChar = '\0';
            this.txtUserId.WaterMark = "Nhập tên đăng nhập";
            this.txtUserId.ScrollBars = ScrollBars.None;
            this.txtUserId.SelectedText = "";
            this.txtUserId.SelectionLength = 0;
            this.txtUserId.SelectionStart = 0;
            this.txtUserId.ShortcutsEnabled = true;
            ((System.Windows.Forms.Control)this.txtUserId).Size = new System.Drawing.Size(0x1a7, 0x19);
            ((System.Windows.Forms.Control)this.txtUserId).TabIndex = 1;
            this.txtUserId.UseSelectable = true;
            this.txtUserId.UseStyleColors = true;
            this.txtUserId.WaterMark = "Nhập tên đăng nhập";
            this.txtUserId.WaterMarkColor = Color.FromArgb(0x6d, 0x6d, 0x6d);
            this.txtUserId.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12f, FontStyle.Italic, GraphicsUnit.Pixel);
            this.btnF4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnF4.FontSize = MetroFramework.MetroLinkSize.Medium;
            this.btnF4.FontWeight = MetroFramework.MetroLinkWeight.Light;
            this.btnF4.Image = PrineVo.Properties.Resources.btnApply;
            this.btnF4.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnF4.ImageSize = 0;
            ((System.Windows.Forms.Control)this.btnF4).Location = new System.Drawing.Point(424, 9);
            ((System.Windows.Forms.Control)this.btnF4).Name = "btnF4";
            this.btnF4.NoFocusImage = PrineVo.Properties.Resources.btnApply_NoFocus;
            ((System.Windows.Forms.Control)this.btnF4).Size = new System.Drawing.Size(0x20, 0x23);
            ((System.Windows.Forms.Control)this.btnF4).TabIndex = 4;
            this.btnF4.TextAlign = ContentAlignment.MiddleRight;
            this.btnF4.UseSelectable = true;
            ((Control)(object)this.btnF4).Click += new EventHandler(this.btnNhan_Click);
            this.btnESC.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ((Button)this.btnESC).DialogResult = DialogResult.OK;
            this.btnESC.FontSize = MetroFramework.MetroLinkSize.Medium;
            this.btnESC.FontWeight = MetroFramework.MetroLinkWeight.Light;
            this.btnESC.Image = PrineVo.Properties.Resources.btnESC;
            this.btnESC.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnESC.ImageSize = 0;
            ((System.Windows.Forms.Control)this.btnESC).Location = new System.Drawing.Point(0x1cd, 8);
            ((System.Windows.Forms.Control)this.btnESC).Name = "btnESC";
            this.btnESC.NoFocusImage = PrineVo.Properties.Resources.btnESC_NoFocus;
            ((System.Windows.Forms.Control)this.btnESC).Size = new System.Drawing.Size(0x20, 0x23);
            ((System.Windows.Forms.Control)this.btnESC).TabIndex = 5;
            this.btnESC.TextAlign = ContentAlignment.MiddleRight;
            this.btnESC.UseSelectable = true;
            ((Control)(object)this.btnESC).Click += new EventHandler(this.btnESC_Click);
            ((System.Windows.Forms.Control)this.metroLabel2).AutoSize = true;
            ((System.Windows.Forms.Control)this.metroLabel2).Location = new System.Drawing.Point(0x25, 0x7c);
            ((System.Windows.Forms.Control)this.metroLabel2).Name = "metroLabel2";
            ((System.Windows.Forms.Control)this.metroLabel2).Size = new System.Drawing.Size(0x5d, 0x13);
            ((System.Windows.Forms.Control)this.metroLabel2).TabIndex = 12;
            ((System.Windows.Forms.Control)this.metroLabel2).Text = "Mật khẩu mới:";
            this.txtNewPassword.CustomButton.Image = (Image)resources.GetObject("resource.Image1");
            ((System.Windows.Forms.Control)this.txtNewPassword.CustomButton).Location = new System.Drawing.Point(0x18f, 1);
            ((System.Windows.Forms.Control)this.txtNewPassword.CustomButton).Name = "";
            ((System.Windows.Forms.Control)this.txtNewPassword.CustomButton).Size = new System.Drawing.Size(0x17, 0x17);
            this.txtNewPassword.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            ((System.Windows.Forms.Control)this.txtNewPassword.CustomButton).TabIndex = 1;
            this.txtNewPassword.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtNewPassword.CustomButton.UseSelectable = true;
            ((System.Windows.Forms.Control)this.txtNewPassword.CustomButton).Visible = false;
            this.txtNewPassword.DisplayIcon = true;
            this.txtNewPassword.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtNewPassword.Icon = Resources.txtPassword_Icon;
            this.txtNewPassword.Lines = new string[0];
            ((System.Windows.Forms.Control)this.txtNewPassword).Location = new System.Drawing.Point(40, 0x91);
            this.txtNewPassword.MaxLength = 0x7fff;
            ((System.Windows.Forms.Control)this.txtNewPassword).Name = "txtNewPassword";
            this.txtNewPassword.PasswordChar = '\0';
            this.txtNewPassword.PromptText = "Nhập mật khẩu mới";
            this.txtNewPassword.ScrollBars = ScrollBars.None;
            this.txtNewPassword.SelectedText = "";
            this.txtNewPassword.SelectionLength = 0;
            this.txtNewPassword.SelectionStart = 0;
            this.txtNewPassword.ShortcutsEnabled = true;
            ((System.Windows.Forms.Control)this.txtNewPassword).Size = new System.Drawing.Size(0x1a7, 0x19);
            ((System.Windows.Forms.Control)this.txtNewPassword).TabIndex = 2;
            this.txtNewPassword.UseSelectable = true;
            this.txtNewPassword.UseStyleColors = true;
            this.txtNewPassword.WaterMark = "Nhập mật khẩu mới";
            this.txtNewPassword.WaterMarkColor = Color.FromArgb(0x6d, 0x6d, 0x6d);
            this.txtNewPassword.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12f, FontStyle.Italic, GraphicsUnit.Pixel);
            ((Control)(object)this.txtNewPassword).Click += new EventHandler(this.txtNewPassword_Click);
            ((System.Windows.Forms.Control)this.metroLabel3).AutoSize = true;
            ((System.Windows.Forms.Control)this.metroLabel3).Location = new System.Drawing.Point(0x25, 0xb4);
            ((System.Windows.Forms.Control)this.metroLabel3).Name = "metroLabel3";
            ((System.Windows.Forms.Control)this.metroLabel3).Size = new System.Drawing.Size(0x96, 0x13);
            ((System.Windows.Forms.Control)this.metroLabel3).TabIndex = 13;
            ((System.Windows.Forms.Control)this.metroLabel3).Text = "Xác nhận mật khẩu mới:";
            this.txtConfirmPassword.CustomButton.Image = (Image)resources.GetObject("resource.Image2");
            ((System.Windows.Forms.Control)this.txtConfirmPassword.CustomButton).Location = new System.Drawing.Point(0x18f, 1);
            ((System.Windows.Forms.Control)this.txtConfirmPassword.CustomButton).Name = "";
            ((System.Windows.Forms.Control)this.txtConfirmPassword.CustomButton).Size = new System.Drawing.Size(0x17, 0x17);
            this.txtConfirmPassword.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            ((System.Windows.Forms.Control)this.txtConfirmPassword.CustomButton).TabIndex = 1;
            this.txtConfirmPassword.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtConfirmPassword.CustomButton.UseSelectable = true;
            ((System.Windows.Forms.Control)this.txtConfirmPassword.CustomButton).Visible = false;
            this.txtConfirmPassword.DisplayIcon = true;
            this.txtConfirmPassword.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtConfirmPassword.Icon = Resources.txtPassword_Icon;
            this.txtConfirmPassword.Lines = new string[0];
            ((System.Windows.Forms.Control)this.txtConfirmPassword).Location = new System.Drawing.Point(40, 0xc9);
            this.txtConfirmPassword.MaxLength = 0x7fff;
            ((System.Windows.Forms.Control)this.txtConfirmPassword).Name = "txtConfirmPassword";
            this.txtConfirmPassword.PasswordChar = '\0';
            this.txtConfirmPassword.PromptText = "Nhập lại mật khẩu mới";
            this.txtConfirmPassword.ScrollBars = ScrollBars.None;
            this.txtConfirmPassword.SelectedText = "";
            this.txtConfirmPassword.SelectionLength = 0;
            this.txtConfirmPassword.SelectionStart = 0;
            this.txtConfirmPassword.ShortcutsEnabled = true;
            ((System.Windows.Forms.Control)this.txtConfirmPassword).Size = new System.Drawing.Size(0x1a7, 0x19);
            ((System.Windows.Forms.Control)this.txtConfirmPassword).TabIndex = 3;
            this.txtConfirmPassword.UseSelectable = true;
            this.txtConfirmPassword.UseStyleColors = true;
            this.txtConfirmPassword.WaterMark = "Nhập lại mật khẩu mới";
            this.txtConfirmPassword.WaterMarkColor = Color.FromArgb(0x6d, 0x6d, 0x6d);
            this.txtConfirmPassword.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12f, FontStyle.Italic, GraphicsUnit.Pixel);
            this.lblLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblLine.BackColor = Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(-42, 0x2e);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(0x246, 1);
            this.lblLine.TabIndex = 0x10;
            base.AcceptButton = this.btnF4;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btnESC;
            base.ClientSize = new System.Drawing.Size(0x1f3, 0x101);
            base.ControlBox = false;
            base.Controls.Add(this.lblLine);
            base.Controls.Add(this.metroLabel3);
            base.Controls.Add(this.txtConfirmPassword);
            base.Controls.Add(this.metroLabel2);
            base.Controls.Add(this.txtNewPassword);
            base.Controls.Add(this.lblRestore);
            base.Controls.Add(this.txtUserId);
            base.Controls.Add(this.btnF4);
            base.Controls.Add(this.btnESC);
            base.KeyPreview = true;
            base.Name = "FrmUserMatKhau";
            this.Text = "Đổi Mật Khẩu Người Dùng";

            base.Load += new EventHandler(this.DoiMatKhau_Load);

            base.KeyDown += (new KeyEventHandler(this.Backup_KeyDown));
            base.ResumeLayout(false);
            base.PerformLayout(); 
        }

        private MetroFramework.Controls.MetroLink btnF4;
        private MetroFramework.Controls.MetroLink btnESC;
        private MetroFramework.Controls.MetroLabel lblRestore;
        private MetroFramework.Controls.MetroTextBox txtUserId;
        private MetroFramework.Controls.MetroLabel metroLabel2;
        private MetroFramework.Controls.MetroTextBox txtNewPassword;
        private MetroFramework.Controls.MetroLabel metroLabel3;
        private MetroFramework.Controls.MetroTextBox txtConfirmPassword;
        public Label lblLine;
        /// <summary>
        /// InitializeComponent never assigns this, so Dispose skips it and only the base disposal
        /// runs.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
