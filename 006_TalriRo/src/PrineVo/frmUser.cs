/*
 * Creates a login account in sys_User or edits an existing one, inside a WinForms dialog. The
 * constructor picks add or edit mode from whether a user id was given. The Load handler fills the
 * combo boxes from database queries and sets which controls are editable and visible. It then
 * copies the stored row into the controls. The save override validates the input, builds or
 * changes a single sys_User row, passes it to Db.QueryUpdateTable and raises AfterUpdateUser.
 * isAddNew and UserID are shared by these steps, and a successful save switches the form to edit
 * mode on the saved user.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrivoLix;
using static PrineVo.Views;

namespace PrineVo
{
public class frmUser : SydaraForm
    {
        private string lang => CurrentUser.Language;

        #region EVENT
        public delegate void AfterUpdateUserEventHandler(string userId);
        /// <summary>
        /// Raised after each successful save with the trimmed user name.
        /// </summary>
        public event AfterUpdateUserEventHandler AfterUpdateUser;
        #endregion


        private GroupBox GroupBox1;
        private Label Label1;
        private Label Label2;
        private TextBox txtUserName;
        private TextBox txtPassword;
        private FontAwesome.Sharp.NormalButton btnNew;
        private SydaraComboBox cboGroupID;
        private SydaraComboBox cboNhanVien;
        private SydaraComboBox cboMaCNBP;
        private System.Windows.Forms.Label lblLaQLBoPhan;
        private MetroFramework.Controls.Toggle togLaQuanLy;
        private SydaraMultiComboBox cboQLBoPhan;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblPQKho;
        private MetroFramework.Controls.Toggle togPQKho;
        private SydaraMultiComboBox cboKhoQL;
        private SydaraMultiComboBox cboKhoNX;
        private System.ComponentModel.IContainer components;

        #region VARIABLE
        /// <summary>
        /// Decides whether saving inserts a new row with a hashed password or changes the loaded
        /// row.
        /// </summary>
        bool isAddNew;
        string UserID;
        /// <summary>
        /// Group id from the caller, selected in cboGroupID only in edit mode.
        /// </summary>
        int curGroupId;
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.lblPQKho = new System.Windows.Forms.Label();
            this.lblLaQLBoPhan = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.togPQKho = new MetroFramework.Controls.Toggle();
            this.togLaQuanLy = new MetroFramework.Controls.Toggle();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.cboMaCNBP = new PrineVo.SydaraComboBox();
            this.cboNhanVien = new PrineVo.SydaraComboBox();
            this.cboGroupID = new PrineVo.SydaraComboBox();
            this.btnNew = new FontAwesome.Sharp.NormalButton();
            this.cboQLBoPhan = new SydaraMultiComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cboKhoQL = new SydaraMultiComboBox();
            this.cboKhoNX = new SydaraMultiComboBox();
            this.GroupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.lblPQKho);
            this.GroupBox1.Controls.Add(this.lblLaQLBoPhan);
            this.GroupBox1.Controls.Add(this.Label1);
            this.GroupBox1.Controls.Add(this.Label2);
            this.GroupBox1.Controls.Add(this.togPQKho);
            this.GroupBox1.Controls.Add(this.togLaQuanLy);
            this.GroupBox1.Controls.Add(this.txtUserName);
            this.GroupBox1.Controls.Add(this.txtPassword);
            this.GroupBox1.Location = new System.Drawing.Point(7, 52);
            this.GroupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GroupBox1.Size = new System.Drawing.Size(396, 267);
            this.GroupBox1.TabIndex = 0;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "Thông tin đăng nhập";
            // 
            // lblPQKho
            // 
            this.lblPQKho.AutoSize = true;
            this.lblPQKho.BackColor = System.Drawing.Color.Transparent;
            this.lblPQKho.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPQKho.Location = new System.Drawing.Point(155, 117);
            this.lblPQKho.Name = "lblPQKho";
            this.lblPQKho.Size = new System.Drawing.Size(174, 23);
            this.lblPQKho.TabIndex = 1507;
            this.lblPQKho.Text = "Phân quyền theo kho";
            // 
            // lblLaQLBoPhan
            // 
            this.lblLaQLBoPhan.AutoSize = true;
            this.lblLaQLBoPhan.BackColor = System.Drawing.Color.Transparent;
            this.lblLaQLBoPhan.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLaQLBoPhan.Location = new System.Drawing.Point(155, 85);
            this.lblLaQLBoPhan.Name = "lblLaQLBoPhan";
            this.lblLaQLBoPhan.Size = new System.Drawing.Size(157, 23);
            this.lblLaQLBoPhan.TabIndex = 1507;
            this.lblLaQLBoPhan.Text = "Là quản lý bộ phận";
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(16, 28);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(124, 19);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "Tên đăng nhập:";
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(16, 57);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(80, 19);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "Mật khẩu:";
            // 
            // togPQKho
            // 
            this.togPQKho.AutoSize = true;
            this.togPQKho.Location = new System.Drawing.Point(305, 118);
            this.togPQKho.Name = "togPQKho";
            this.togPQKho.Size = new System.Drawing.Size(40, 22);
            this.togPQKho.TabIndex = 1506;
            this.togPQKho.CheckedChanged += new System.EventHandler(this.togPQKho_CheckedChanged);
            // 
            // togLaQuanLy
            // 
            this.togLaQuanLy.AutoSize = true;
            this.togLaQuanLy.Location = new System.Drawing.Point(305, 86);
            this.togLaQuanLy.Name = "togLaQuanLy";
            this.togLaQuanLy.Size = new System.Drawing.Size(40, 22);
            this.togLaQuanLy.TabIndex = 1506;
            this.togLaQuanLy.CheckedChanged += new System.EventHandler(this.togLaQuanLy_CheckedChanged);
            // 
            // txtUserName
            // 
            this.txtUserName.Font = new System.Drawing.Font("Arial", 10.75F);
            this.txtUserName.Location = new System.Drawing.Point(158, 25);
            this.txtUserName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(227, 28);
            this.txtUserName.TabIndex = 1;
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font("Arial", 10.75F);
            this.txtPassword.Location = new System.Drawing.Point(158, 54);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(227, 28);
            this.txtPassword.TabIndex = 3;
            // 
            // cboMaCNBP
            // 
            this.cboMaCNBP.aaCodeWidth = 100;
            this.cboMaCNBP.aaLabel = "Bộ phận";
            this.cboMaCNBP.aaLabelWidth = 100;
            this.cboMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaCNBP.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaCNBP.Label = "Bộ phận";
            this.cboMaCNBP.Location = new System.Drawing.Point(6, 112);
            this.cboMaCNBP.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaCNBP.Name = "cboMaCNBP";
            this.cboMaCNBP.Size = new System.Drawing.Size(472, 26);
            this.cboMaCNBP.TabIndex = 1504;
            // 
            // cboNhanVien
            // 
            this.cboNhanVien.aaCodeWidth = 100;
            this.cboNhanVien.aaLabel = "Nhân viên";
            this.cboNhanVien.aaLabelWidth = 100;
            this.cboNhanVien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNhanVien.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboNhanVien.Label = "Nhân viên";
            this.cboNhanVien.Location = new System.Drawing.Point(6, 84);
            this.cboNhanVien.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNhanVien.Name = "cboNhanVien";
            this.cboNhanVien.Size = new System.Drawing.Size(472, 27);
            this.cboNhanVien.TabIndex = 1503;
            this.cboNhanVien.aaItemChanged += new System.EventHandler(this.cboNhanVien_aaItemChanged);
            // 
            // cboGroupID
            // 
            this.cboGroupID.aaCodeWidth = 100;
            this.cboGroupID.aaLabel = "Nhóm user";
            this.cboGroupID.aaLabelWidth = 100;
            this.cboGroupID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboGroupID.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboGroupID.Label = "Nhóm user";
            this.cboGroupID.Location = new System.Drawing.Point(6, 56);
            this.cboGroupID.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboGroupID.Name = "cboGroupID";
            this.cboGroupID.Size = new System.Drawing.Size(472, 27);
            this.cboGroupID.TabIndex = 1502;
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.Enabled = false;
            this.btnNew.ForeColor = System.Drawing.Color.Gray;
            this.btnNew.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnNew.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnNew.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnNew.IconSize = 22;
            this.btnNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNew.Kind = FontAwesome.Sharp.ButtonKind.Underline;
            this.btnNew.Location = new System.Drawing.Point(618, 8);
            this.btnNew.Name = "btnNew";
            this.btnNew.Padding = new System.Windows.Forms.Padding(1);
            this.btnNew.Size = new System.Drawing.Size(79, 35);
            this.btnNew.TabIndex = 68;
            this.btnNew.Text = "Thêm";
            this.btnNew.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // cboQLBoPhan
            // 
            this.cboQLBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboQLBoPhan.BackColor = System.Drawing.Color.White;
            this.cboQLBoPhan.DataSource = null;
            this.cboQLBoPhan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.cboQLBoPhan.Label = "Bp quản lý";
            this.cboQLBoPhan.LabelWidth = 101;
            this.cboQLBoPhan.Location = new System.Drawing.Point(5, 27);
            this.cboQLBoPhan.MaxDropDownItems = 10;
            this.cboQLBoPhan.MinimumSize = new System.Drawing.Size(100, 25);
            this.cboQLBoPhan.Name = "cboQLBoPhan";
            this.cboQLBoPhan.SelectAll = false;
            this.cboQLBoPhan.SelectedValue = "";
            this.cboQLBoPhan.Size = new System.Drawing.Size(472, 28);
            this.cboQLBoPhan.TabIndex = 1508;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cboKhoQL);
            this.groupBox2.Controls.Add(this.cboKhoNX);
            this.groupBox2.Controls.Add(this.cboQLBoPhan);
            this.groupBox2.Controls.Add(this.cboGroupID);
            this.groupBox2.Controls.Add(this.cboNhanVien);
            this.groupBox2.Controls.Add(this.cboMaCNBP);
            this.groupBox2.Location = new System.Drawing.Point(404, 52);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(484, 267);
            this.groupBox2.TabIndex = 1501;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Thông tin quản lý";
            // 
            // cboKhoQL
            // 
            this.cboKhoQL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKhoQL.BackColor = System.Drawing.Color.White;
            this.cboKhoQL.DataSource = null;
            this.cboKhoQL.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.cboKhoQL.Label = "Kho Q.Lý";
            this.cboKhoQL.LabelWidth = 101;
            this.cboKhoQL.Location = new System.Drawing.Point(5, 180);
            this.cboKhoQL.MaxDropDownItems = 10;
            this.cboKhoQL.MinimumSize = new System.Drawing.Size(100, 25);
            this.cboKhoQL.Name = "cboKhoQL";
            this.cboKhoQL.SelectAll = false;
            this.cboKhoQL.SelectedValue = "";
            this.cboKhoQL.Size = new System.Drawing.Size(472, 28);
            this.cboKhoQL.TabIndex = 1508;
            // 
            // cboKhoNX
            // 
            this.cboKhoNX.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKhoNX.BackColor = System.Drawing.Color.White;
            this.cboKhoNX.DataSource = null;
            this.cboKhoNX.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.cboKhoNX.Label = "Kho NX";
            this.cboKhoNX.LabelWidth = 101;
            this.cboKhoNX.Location = new System.Drawing.Point(5, 146);
            this.cboKhoNX.MaxDropDownItems = 10;
            this.cboKhoNX.MinimumSize = new System.Drawing.Size(100, 25);
            this.cboKhoNX.Name = "cboKhoNX";
            this.cboKhoNX.SelectAll = false;
            this.cboKhoNX.SelectedValue = "";
            this.cboKhoNX.Size = new System.Drawing.Size(472, 28);
            this.cboKhoNX.TabIndex = 1508;
            // 
            // frmUser
            // 
            this.ClientSize = new System.Drawing.Size(899, 335);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.GroupBox1);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUser";
            this.Padding = new System.Windows.Forms.Padding(12, 62, 12, 12);
            this.Text = "User";
            this.Load += new System.EventHandler(this.frmUser_Load_1);
            this.Controls.SetChildIndex(this.GroupBox1, 0);
            this.Controls.SetChildIndex(this.btnNew, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public frmUser(string userId = "", int groupId = 0)
        {
            InitializeComponent();
            // This handler does the setup; the designer-wired frmUser_Load_1 is empty.
            this.Load += frmUser_Load;
            // A null or empty id means add mode.
            isAddNew = string.IsNullOrEmpty(userId);
            UserID = userId;
            curGroupId = groupId;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            this.txtUserName.Text = "";
            this.txtPassword.Text = "";
            isAddNew = true;
            SetEnable_Control(true);
            SetEnable_Button(true, true, true);
            this.txtUserName.Focus();
        }

        /// <summary>
        /// Every failed check appends to strErr, so all problems appear together in one warning.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            string strErr = "";

            // ----- Kiem tra du lieu truoc khi cap nhat
            var txtUser = txtUserName.Text.Trim();
            if (string.IsNullOrEmpty(txtUser)) { strErr = "Tên đăng nhập không hợp lệ !" + "\r\n"; }
            if (string.IsNullOrEmpty(txtPassword.Text.Trim())) { strErr += "Mật khẩu không hợp lệ !"; }

            // A matching row blocks saving only in add mode, because an edited user always finds
            // its own row.
            var listUser = Db.Query<string>("SELECT UserID FROM dbo.sys_User where UserID = @UserID", new { UserID = txtUser });
            if (listUser.Contains(txtUser) && isAddNew)
            {
                strErr += "User đã tồn tại vui lòng kiểm tra lại !";
            }

            // Kiểm tra nhóm user phải lớn hơn 0
            int grId = cboGroupID.SelectedValue.ToInt();
            // Group ids of zero or below are rejected.
            if (grId <= 0) { strErr += "Vui lòng chọn nhóm người dùng"; }

            if (!string.IsNullOrEmpty(strErr))
            {
                Msg.Warning(strErr);
                return;
            }

            // ------- Update sang sys_User
            DataTable curTable = GetItemDataUser(UserID);
            DataRow curRow;
            if (isAddNew)
            {
                curRow = curTable.NewRow();
                curRow["UserID"] = txtUserName.Text.Trim();
                // Each new user gets a fresh GUID salt stored next to the SHA-256 hash. Edit mode
                // never writes Password, so editing keeps the stored password.
                string salt = Guid.NewGuid().ToString();
                curRow["Salt"] = salt;
                // Mã hóa mật khẩu trước khi lưu vào db
                curRow["Password"] = Decryptor.Sha256(txtPassword.Text.Trim(), salt);
                curTable.Rows.Add(curRow);
            }
            else
            {
                curRow = curTable.Rows[0];
            }
            curRow["GroupID"] = grId;
            curRow["EmpID"] = cboNhanVien.SelectedValue;
            curRow["MaCNBP"] = cboMaCNBP.SelectedValue;
            curRow["QLBoPhan"] = cboQLBoPhan.SelectedValue;
            curRow["LaQuanLy"] = togLaQuanLy.Checked;
            curRow["PQKho"] = togPQKho.Checked;
            curRow["KhoNX"] = cboKhoNX.SelectedValue;
            curRow["KhoQL"] = cboKhoQL.SelectedValue;

            Db.QueryUpdateTable("Select * from sys_User", curTable);
            Msg.SaveOk();

            // When the saved user is the logged-in one, the session's employee is updated to match
            // the new EmpID.
            if (CurrentUser.User.Equals(txtUser))
            {
                CurrentUser.SetEmpID(cboNhanVien.SelectedValue, cboNhanVien.SelectedName);
            }           
            AfterUpdateUser?.Invoke(txtUser);
            // The form stays on the saved user in edit mode, so a second save updates the row
            // instead of inserting it again.
            UserID = txtUser;
            isAddNew = false;
        }

        private DataTable GetItemDataUser(string ID)
        {
            return Db.QueryReturnTable("Select * from sys_User where UserID=@UserID", "@UserID", SqlDbType.NVarChar, ID);
        }

        /// <summary>
        /// The edit argument is not applied; only the new button and the save button change.
        /// </summary>
        private void SetEnable_Button(bool add, bool edit, bool save)
        {
            btnNew.Enabled = add;
            btnF4Enabled = save;
        }

        private void SetEnable_Control(bool isEnable)
        {
            this.txtUserName.ReadOnly = !isEnable;
            this.txtPassword.ReadOnly = !isEnable;
            this.cboNhanVien.AllowEdit = isEnable;
            this.cboGroupID.AllowEdit = isEnable;
        }

        /// <summary>
        /// Switches to edit mode and unlocks the controls, with saving allowed.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            isAddNew = false;
            SetEnable_Control(true);
            SetEnable_Button(true, false, true);
        }

        private void btnThoat_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void frmUser_Load(object sender, EventArgs e)
        {
            Setupform();
        }

        private void Setupform()
        {
            // The list is filled before a group is selected: add mode takes the first item and
            // edit mode takes curGroupId.
            cboGroupID.AddSQL("Select Code=GroupID,Name=GroupName from sys_GroupUser");          
            if (isAddNew)
                cboGroupID.SelectFirstItem();
            else
                cboGroupID.SelectedValue = $"{curGroupId}";

            SetEnable_Control(true);

            // Only departments that no other row names as BPCha are offered, meaning those with no
            // child departments.
            cboMaCNBP.AddSQL("SELECT 'Code' = MaBoPhan,'Name' = TenBoPhan_V " +
                                 "FROM dbo.S00T_BoPhan WHERE MaBoPhan NOT IN " +
                                 " (SELECT DISTINCT BPCha " +
                                 " FROM dbo.S00T_BoPhan WHERE ISNULL(BPCha,'')<>'')");

            cboKhoNX.DataSource = Db.FetchTable("S00S_GetCodeName_KhoHang 'v','','2'");
            cboKhoQL.DataSource = Db.FetchTable("S00S_GetCodeName_KhoHang 'v','','2'");

            cboQLBoPhan.DataSource = Db.FetchTable("S00S_GetCodeNhame_BoPhan",
                "@lang", SqlDbType.NVarChar, lang);

            // These lines override SetEnable_Control(true) above, so the name and password are
            // editable only when adding.
            txtPassword.ReadOnly = !isAddNew;
            txtUserName.ReadOnly = !isAddNew;

            // The starting state follows the toggles; the CheckedChanged handlers keep it in sync
            // afterwards.
            cboKhoQL.Enabled = togPQKho.Checked;
            cboKhoNX.Enabled = togPQKho.Checked;
            cboQLBoPhan.Enabled = togLaQuanLy.Checked;


            // When the PQDataKho system setting is off, the warehouse toggle and its two combos
            // are hidden.
            cboKhoQL.Visible = ThamSoHeThong.PQDataKho;
            lblPQKho.Visible = ThamSoHeThong.PQDataKho;
            cboKhoNX.Visible = ThamSoHeThong.PQDataKho;
            togPQKho.Visible = ThamSoHeThong.PQDataKho;

            // In add mode, btnNew_Click clears the name and password and enables the controls
            // before the row is loaded.
            if (isAddNew)
                btnNew_Click(null,null);

            // Runs last so stored values replace defaults such as the first group chosen above.
            LoadUser();
        }

        private void LoadUser()
        {
            var dt = GetItemDataUser(UserID);
            // When the lookup does not return exactly one row, the controls keep their current
            // values.
            if(dt.Rows.Count != 1)
            {
                return;
            }
            DataRow row = dt.Rows[0];
            txtUserName.Text = CoreCols.GetString("UserID", row);
            // Đọc lên sẽ là giá trị mã hóa, cho value là admin vào txtPassword
            txtPassword.Text = "admin";
            cboGroupID.SelectedValue = CoreCols.GetString("GroupID", row);
            cboNhanVien.SelectedValue = CoreCols.GetString("EmpID", row);
            cboMaCNBP.SelectedValue = CoreCols.GetString("MaCNBP", row);
            cboQLBoPhan.SelectedValue = CoreCols.GetString("QLBoPhan", row);
            togLaQuanLy.Checked = CoreCols.GetBool("LaQuanLy", row, false);
            togPQKho.Checked = CoreCols.GetBool("PQKho", row, false);
            cboKhoNX.SelectedValue = CoreCols.GetString("KhoNX", row);
            cboKhoQL.SelectedValue = CoreCols.GetString("KhoQL", row);
        }

        private void cboNhanVien_aaItemChanged(object sender, EventArgs e)
        {
            // Looks up the selected employee's department in S00T_KhachHang, with a null selection
            // matched as ''. When no row matches, FirstOrDefault gives null and that is what
            // cboMaCNBP receives.
            string bp = Db.Query<string>("SELECT TOP(1) ISNULL(a.MaBoPhan,'') FROM dbo.S00T_KhachHang a " +
                                            "WHERE ISNULL(a.MaKH,'') = @MaKH ", new { MaKH = cboNhanVien.SelectedValue ?? "" }).FirstOrDefault();
            cboMaCNBP.SelectedValue = bp;
        }

        private void frmUser_Load_1(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The warehouse combos can be used only while warehouse permission is on.
        /// </summary>
        private void togPQKho_CheckedChanged(object sender, EventArgs e)
        {
            cboKhoQL.Enabled = togPQKho.Checked;
            cboKhoNX.Enabled = togPQKho.Checked;
        }

        /// <summary>
        /// The managed-departments combo can be used only while the user is marked as a manager.
        /// </summary>
        private void togLaQuanLy_CheckedChanged(object sender, EventArgs e)
        {
            cboQLBoPhan.Enabled = togLaQuanLy.Checked;
        }
    }
}
