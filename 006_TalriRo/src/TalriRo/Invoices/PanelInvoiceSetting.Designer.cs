using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using FontAwesome.Sharp;

namespace TalriRo.Invoices
{
    partial class PanelInvoiceSetting
    {
        private System.ComponentModel.IContainer components = null;

        private PrineVo.TextEditor txtApiKey;
        private SecondaryButton btnCancelApiKey;
        private NormalButton btnCapNhatApiKey;
        private Panel pnlApiKeyActions;
        private SydaraFieldGrid groupBox1;
        private FlatRadioButton radVnpt;
        private FlatRadioButton radMInvoice;
        private Label lblProvider;
        private SydaraFieldGrid grpProvider;
        private SydaraFieldStack stkLeft;

        private TextEditor txtVnptTenant;
        private TextEditor txtVnptUser;
        private TextEditor txtVnptPass;
        private TextEditor txtVnptAccount;
        private TextEditor txtVnptAccountPass;
        private TextEditor txtVnptPattern;
        private TextEditor txtVnptSerial;
        private NormalButton btnSaveVnpt;
        private Panel pnlVnptActions;
        private SydaraFieldGrid grpVnpt;

        private TextEditor txtMInvoiceTenant;
        private TextEditor txtMInvoiceUser;
        private TextEditor txtMInvoicePass;
        private TextEditor txtMInvoiceMaDVCS;
        private TextEditor txtMInvoiceSerial;
        private NormalButton btnSaveMInvoice;
        private Panel pnlMInvoiceActions;
        private SydaraFieldGrid grpMInvoice;
        private SydaraFieldStack stkRight;

        private SydaraFieldStack stkMain;
        private Panel pnlBody;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtApiKey = new PrineVo.TextEditor();
            this.btnCancelApiKey = new FontAwesome.Sharp.SecondaryButton();
            this.btnCapNhatApiKey = new FontAwesome.Sharp.NormalButton();
            this.pnlApiKeyActions = new System.Windows.Forms.Panel();
            this.groupBox1 = new PrineVo.Controls.SydaraFieldGrid();
            this.radVnpt = new PrineVo.Controls.FlatRadioButton();
            this.radMInvoice = new PrineVo.Controls.FlatRadioButton();
            this.lblProvider = new System.Windows.Forms.Label();
            this.grpProvider = new PrineVo.Controls.SydaraFieldGrid();
            this.stkLeft = new PrineVo.Controls.SydaraFieldStack();
            this.txtVnptTenant = new PrineVo.TextEditor();
            this.txtVnptUser = new PrineVo.TextEditor();
            this.txtVnptPass = new PrineVo.TextEditor();
            this.txtVnptAccount = new PrineVo.TextEditor();
            this.txtVnptAccountPass = new PrineVo.TextEditor();
            this.txtVnptPattern = new PrineVo.TextEditor();
            this.txtVnptSerial = new PrineVo.TextEditor();
            this.btnSaveVnpt = new FontAwesome.Sharp.NormalButton();
            this.pnlVnptActions = new System.Windows.Forms.Panel();
            this.grpVnpt = new PrineVo.Controls.SydaraFieldGrid();
            this.txtMInvoiceTenant = new PrineVo.TextEditor();
            this.txtMInvoiceUser = new PrineVo.TextEditor();
            this.txtMInvoicePass = new PrineVo.TextEditor();
            this.txtMInvoiceMaDVCS = new PrineVo.TextEditor();
            this.txtMInvoiceSerial = new PrineVo.TextEditor();
            this.btnSaveMInvoice = new FontAwesome.Sharp.NormalButton();
            this.pnlMInvoiceActions = new System.Windows.Forms.Panel();
            this.grpMInvoice = new PrineVo.Controls.SydaraFieldGrid();
            this.stkRight = new PrineVo.Controls.SydaraFieldStack();
            this.stkMain = new PrineVo.Controls.SydaraFieldStack();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.pnlApiKeyActions.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpProvider.SuspendLayout();
            this.stkLeft.SuspendLayout();
            this.pnlVnptActions.SuspendLayout();
            this.grpVnpt.SuspendLayout();
            this.pnlMInvoiceActions.SuspendLayout();
            this.grpMInvoice.SuspendLayout();
            this.stkRight.SuspendLayout();
            this.stkMain.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            //
            // txtApiKey
            //
            this.txtApiKey.Label = "Api Key";
            this.txtApiKey.Name = "txtApiKey";
            this.txtApiKey.Size = new System.Drawing.Size(200, 52);
            this.txtApiKey.TabIndex = 1;
            this.txtApiKey.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtApiKey.aaMultiline = false;
            this.txtApiKey.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtApiKey.BackColor = System.Drawing.Color.White;
            this.txtApiKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtApiKey.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtApiKey.LabelHorizontal = true;
            this.txtApiKey.MaxLength = 0;
            this.txtApiKey.PasswordChar = '\0';
            //
            // btnCancelApiKey
            //
            this.btnCancelApiKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelApiKey.BackColor = System.Drawing.Color.White;
            this.btnCancelApiKey.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancelApiKey.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancelApiKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelApiKey.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnCancelApiKey.IconChar = FontAwesome.Sharp.IconChar.Xmark;
            this.btnCancelApiKey.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCancelApiKey.IconSize = 16;
            this.btnCancelApiKey.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancelApiKey.Location = new System.Drawing.Point(96, 4);
            this.btnCancelApiKey.Name = "btnCancelApiKey";
            this.btnCancelApiKey.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnCancelApiKey.Size = new System.Drawing.Size(90, 34);
            this.btnCancelApiKey.TabIndex = 2;
            this.btnCancelApiKey.Text = "Hủy";
            this.btnCancelApiKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancelApiKey.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancelApiKey.UseVisualStyleBackColor = false;
            this.btnCancelApiKey.Click += new System.EventHandler(this.btnCancelApiKey_Click);
            //
            // btnCapNhatApiKey
            //
            this.btnCapNhatApiKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCapNhatApiKey.BackColor = System.Drawing.Color.White;
            this.btnCapNhatApiKey.BorderRadius = 5;
            this.btnCapNhatApiKey.BorderSize = 1;
            this.btnCapNhatApiKey.FlatAppearance.BorderSize = 0;
            this.btnCapNhatApiKey.Kind = FontAwesome.Sharp.ButtonKind.Outline;
            this.btnCapNhatApiKey.ForeColor = System.Drawing.Color.Gray;
            this.btnCapNhatApiKey.UseThemeColor = true;
            this.btnCapNhatApiKey.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCapNhatApiKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCapNhatApiKey.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnCapNhatApiKey.IconChar = FontAwesome.Sharp.IconChar.Pen;
            this.btnCapNhatApiKey.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCapNhatApiKey.IconSize = 16;
            this.btnCapNhatApiKey.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCapNhatApiKey.Location = new System.Drawing.Point(196, 4);
            this.btnCapNhatApiKey.Name = "btnCapNhatApiKey";
            this.btnCapNhatApiKey.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnCapNhatApiKey.Size = new System.Drawing.Size(100, 34);
            this.btnCapNhatApiKey.TabIndex = 3;
            this.btnCapNhatApiKey.Text = "Sửa";
            this.btnCapNhatApiKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCapNhatApiKey.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCapNhatApiKey.UseVisualStyleBackColor = false;
            this.btnCapNhatApiKey.Click += new System.EventHandler(this.btnCapNhatApiKey_Click);
            //
            // pnlApiKeyActions
            //
            this.pnlApiKeyActions.Controls.Add(this.btnCancelApiKey);
            this.pnlApiKeyActions.Controls.Add(this.btnCapNhatApiKey);
            this.pnlApiKeyActions.Name = "pnlApiKeyActions";
            this.pnlApiKeyActions.Size = new System.Drawing.Size(300, 42);
            this.pnlApiKeyActions.TabIndex = 4;
            //
            // groupBox1
            //
            this.groupBox1.Title = "Sydara API key";
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 200);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Columns = 1;
            this.groupBox1.MinColumnWidth = 120;
            this.groupBox1.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.groupBox1.RowGap = 2;
            this.groupBox1.ShowCard = true;
            this.groupBox1.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.groupBox1.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.groupBox1.Controls.Add(this.txtApiKey);
            this.groupBox1.Controls.Add(this.pnlApiKeyActions);
            //
            // radVnpt
            //
            this.radVnpt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radVnpt.Customizeable = false;
            this.radVnpt.FlatInnerBackColor = System.Drawing.Color.FromArgb(37, 99, 235);
            this.radVnpt.FlatUnCheckedColor = System.Drawing.Color.FromArgb(148, 163, 184);
            this.radVnpt.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radVnpt.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.radVnpt.MinimumSize = new System.Drawing.Size(0, 21);
            this.radVnpt.Name = "radVnpt";
            this.radVnpt.Size = new System.Drawing.Size(150, 30);
            this.radVnpt.TabIndex = 6;
            this.radVnpt.TabStop = true;
            this.radVnpt.Text = "VNPT e-Invoice";
            this.radVnpt.UseVisualStyleBackColor = true;
            this.radVnpt.CheckedChanged += new System.EventHandler(this.radVnpt_CheckedChanged);
            //
            // radMInvoice
            //
            this.radMInvoice.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radMInvoice.Customizeable = false;
            this.radMInvoice.FlatInnerBackColor = System.Drawing.Color.FromArgb(37, 99, 235);
            this.radMInvoice.FlatUnCheckedColor = System.Drawing.Color.FromArgb(148, 163, 184);
            this.radMInvoice.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radMInvoice.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.radMInvoice.MinimumSize = new System.Drawing.Size(0, 21);
            this.radMInvoice.Name = "radMInvoice";
            this.radMInvoice.Size = new System.Drawing.Size(150, 30);
            this.radMInvoice.TabIndex = 7;
            this.radMInvoice.TabStop = true;
            this.radMInvoice.Text = "M-Invoice";
            this.radMInvoice.UseVisualStyleBackColor = true;
            this.radMInvoice.CheckedChanged += new System.EventHandler(this.radMInvoice_CheckedChanged);
            //
            // lblProvider
            //
            this.lblProvider.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblProvider.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblProvider.Name = "lblProvider";
            this.lblProvider.Size = new System.Drawing.Size(200, 24);
            this.lblProvider.TabIndex = 8;
            this.lblProvider.Text = "Chọn nhà cung cấp để nhập tài khoản kết nối.";
            this.lblProvider.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // grpProvider
            //
            this.grpProvider.Title = "Nhà cung cấp";
            this.grpProvider.Name = "grpProvider";
            this.grpProvider.Size = new System.Drawing.Size(300, 200);
            this.grpProvider.TabIndex = 9;
            this.grpProvider.BackColor = System.Drawing.Color.Transparent;
            this.grpProvider.Columns = 2;
            this.grpProvider.MinColumnWidth = 120;
            this.grpProvider.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.grpProvider.RowGap = 2;
            this.grpProvider.ShowCard = true;
            this.grpProvider.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.grpProvider.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpProvider.Controls.Add(this.radVnpt);
            this.grpProvider.Controls.Add(this.radMInvoice);
            this.grpProvider.Controls.Add(this.lblProvider);
            this.grpProvider.SetColumnSpan(this.lblProvider, 2);
            //
            // stkLeft
            //
            this.stkLeft.Name = "stkLeft";
            this.stkLeft.Size = new System.Drawing.Size(340, 600);
            this.stkLeft.TabIndex = 10;
            this.stkLeft.Controls.Add(this.groupBox1);
            this.stkLeft.Controls.Add(this.grpProvider);
            this.stkLeft.MinColumnWidth = 260;
            //
            // txtVnptTenant
            //
            this.txtVnptTenant.Label = "Sub-domain";
            this.txtVnptTenant.Name = "txtVnptTenant";
            this.txtVnptTenant.Size = new System.Drawing.Size(200, 52);
            this.txtVnptTenant.TabIndex = 11;
            this.txtVnptTenant.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptTenant.aaMultiline = false;
            this.txtVnptTenant.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptTenant.BackColor = System.Drawing.Color.White;
            this.txtVnptTenant.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptTenant.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtVnptTenant.LabelHorizontal = true;
            this.txtVnptTenant.MaxLength = 0;
            this.txtVnptTenant.PasswordChar = '\0';
            //
            // txtVnptUser
            //
            this.txtVnptUser.Label = "User";
            this.txtVnptUser.Name = "txtVnptUser";
            this.txtVnptUser.Size = new System.Drawing.Size(200, 52);
            this.txtVnptUser.TabIndex = 12;
            this.txtVnptUser.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptUser.aaMultiline = false;
            this.txtVnptUser.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptUser.BackColor = System.Drawing.Color.White;
            this.txtVnptUser.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptUser.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtVnptUser.LabelHorizontal = true;
            this.txtVnptUser.MaxLength = 0;
            this.txtVnptUser.PasswordChar = '\0';
            //
            // txtVnptPass
            //
            this.txtVnptPass.Label = "Pass";
            this.txtVnptPass.Name = "txtVnptPass";
            this.txtVnptPass.Size = new System.Drawing.Size(200, 52);
            this.txtVnptPass.TabIndex = 13;
            this.txtVnptPass.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptPass.aaMultiline = false;
            this.txtVnptPass.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptPass.BackColor = System.Drawing.Color.White;
            this.txtVnptPass.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptPass.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtVnptPass.LabelHorizontal = true;
            this.txtVnptPass.MaxLength = 0;
            this.txtVnptPass.PasswordChar = '*';
            //
            // txtVnptAccount
            //
            this.txtVnptAccount.Label = "Account";
            this.txtVnptAccount.Name = "txtVnptAccount";
            this.txtVnptAccount.Size = new System.Drawing.Size(200, 52);
            this.txtVnptAccount.TabIndex = 14;
            this.txtVnptAccount.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptAccount.aaMultiline = false;
            this.txtVnptAccount.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptAccount.BackColor = System.Drawing.Color.White;
            this.txtVnptAccount.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptAccount.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtVnptAccount.LabelHorizontal = true;
            this.txtVnptAccount.MaxLength = 0;
            this.txtVnptAccount.PasswordChar = '\0';
            //
            // txtVnptAccountPass
            //
            this.txtVnptAccountPass.Label = "Account pass";
            this.txtVnptAccountPass.Name = "txtVnptAccountPass";
            this.txtVnptAccountPass.Size = new System.Drawing.Size(200, 52);
            this.txtVnptAccountPass.TabIndex = 15;
            this.txtVnptAccountPass.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptAccountPass.aaMultiline = false;
            this.txtVnptAccountPass.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptAccountPass.BackColor = System.Drawing.Color.White;
            this.txtVnptAccountPass.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptAccountPass.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtVnptAccountPass.LabelHorizontal = true;
            this.txtVnptAccountPass.MaxLength = 0;
            this.txtVnptAccountPass.PasswordChar = '*';
            //
            // txtVnptPattern
            //
            this.txtVnptPattern.Label = "Mẫu hóa đơn";
            this.txtVnptPattern.Name = "txtVnptPattern";
            this.txtVnptPattern.Size = new System.Drawing.Size(200, 52);
            this.txtVnptPattern.TabIndex = 16;
            this.txtVnptPattern.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptPattern.aaMultiline = false;
            this.txtVnptPattern.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptPattern.BackColor = System.Drawing.Color.White;
            this.txtVnptPattern.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptPattern.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtVnptPattern.LabelHorizontal = true;
            this.txtVnptPattern.MaxLength = 0;
            this.txtVnptPattern.PasswordChar = '\0';
            //
            // txtVnptSerial
            //
            this.txtVnptSerial.Label = "Ký hiệu hóa đơn";
            this.txtVnptSerial.Name = "txtVnptSerial";
            this.txtVnptSerial.Size = new System.Drawing.Size(200, 52);
            this.txtVnptSerial.TabIndex = 17;
            this.txtVnptSerial.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptSerial.aaMultiline = false;
            this.txtVnptSerial.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptSerial.BackColor = System.Drawing.Color.White;
            this.txtVnptSerial.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptSerial.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtVnptSerial.LabelHorizontal = true;
            this.txtVnptSerial.MaxLength = 0;
            this.txtVnptSerial.PasswordChar = '\0';
            //
            // btnSaveVnpt
            //
            this.btnSaveVnpt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveVnpt.BackColor = System.Drawing.Color.White;
            this.btnSaveVnpt.BorderRadius = 5;
            this.btnSaveVnpt.BorderSize = 1;
            this.btnSaveVnpt.FlatAppearance.BorderSize = 0;
            this.btnSaveVnpt.Kind = FontAwesome.Sharp.ButtonKind.Outline;
            this.btnSaveVnpt.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveVnpt.UseThemeColor = true;
            this.btnSaveVnpt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSaveVnpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveVnpt.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnSaveVnpt.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            this.btnSaveVnpt.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveVnpt.IconSize = 16;
            this.btnSaveVnpt.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSaveVnpt.Location = new System.Drawing.Point(116, 4);
            this.btnSaveVnpt.Name = "btnSaveVnpt";
            this.btnSaveVnpt.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnSaveVnpt.Size = new System.Drawing.Size(180, 34);
            this.btnSaveVnpt.TabIndex = 18;
            this.btnSaveVnpt.Text = "Lưu VNPT e-Invoice";
            this.btnSaveVnpt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSaveVnpt.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSaveVnpt.UseVisualStyleBackColor = false;
            this.btnSaveVnpt.Click += new System.EventHandler(this.btnSaveVnpt_Click);
            //
            // pnlVnptActions
            //
            this.pnlVnptActions.Controls.Add(this.btnSaveVnpt);
            this.pnlVnptActions.Name = "pnlVnptActions";
            this.pnlVnptActions.Size = new System.Drawing.Size(300, 42);
            this.pnlVnptActions.TabIndex = 19;
            //
            // grpVnpt
            //
            this.grpVnpt.Title = "Tài khoản VNPT e-Invoice";
            this.grpVnpt.Name = "grpVnpt";
            this.grpVnpt.Size = new System.Drawing.Size(300, 200);
            this.grpVnpt.TabIndex = 20;
            this.grpVnpt.BackColor = System.Drawing.Color.Transparent;
            this.grpVnpt.Columns = 2;
            this.grpVnpt.MinColumnWidth = 120;
            this.grpVnpt.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.grpVnpt.RowGap = 2;
            this.grpVnpt.ShowCard = true;
            this.grpVnpt.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.grpVnpt.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpVnpt.Controls.Add(this.txtVnptTenant);
            this.grpVnpt.Controls.Add(this.txtVnptUser);
            this.grpVnpt.Controls.Add(this.txtVnptPass);
            this.grpVnpt.Controls.Add(this.txtVnptAccount);
            this.grpVnpt.Controls.Add(this.txtVnptAccountPass);
            this.grpVnpt.Controls.Add(this.txtVnptPattern);
            this.grpVnpt.Controls.Add(this.txtVnptSerial);
            this.grpVnpt.Controls.Add(this.pnlVnptActions);
            this.grpVnpt.SetColumnSpan(this.txtVnptTenant, 2);
            this.grpVnpt.SetColumnSpan(this.pnlVnptActions, 2);
            this.grpVnpt.SetBreakBefore(this.pnlVnptActions, true);
            //
            // txtMInvoiceTenant
            //
            this.txtMInvoiceTenant.Label = "Sub-domain";
            this.txtMInvoiceTenant.Name = "txtMInvoiceTenant";
            this.txtMInvoiceTenant.Size = new System.Drawing.Size(200, 52);
            this.txtMInvoiceTenant.TabIndex = 21;
            this.txtMInvoiceTenant.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoiceTenant.aaMultiline = false;
            this.txtMInvoiceTenant.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoiceTenant.BackColor = System.Drawing.Color.White;
            this.txtMInvoiceTenant.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoiceTenant.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtMInvoiceTenant.LabelHorizontal = true;
            this.txtMInvoiceTenant.MaxLength = 0;
            this.txtMInvoiceTenant.PasswordChar = '\0';
            //
            // txtMInvoiceUser
            //
            this.txtMInvoiceUser.Label = "User";
            this.txtMInvoiceUser.Name = "txtMInvoiceUser";
            this.txtMInvoiceUser.Size = new System.Drawing.Size(200, 52);
            this.txtMInvoiceUser.TabIndex = 22;
            this.txtMInvoiceUser.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoiceUser.aaMultiline = false;
            this.txtMInvoiceUser.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoiceUser.BackColor = System.Drawing.Color.White;
            this.txtMInvoiceUser.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoiceUser.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtMInvoiceUser.LabelHorizontal = true;
            this.txtMInvoiceUser.MaxLength = 0;
            this.txtMInvoiceUser.PasswordChar = '\0';
            //
            // txtMInvoicePass
            //
            this.txtMInvoicePass.Label = "Pass";
            this.txtMInvoicePass.Name = "txtMInvoicePass";
            this.txtMInvoicePass.Size = new System.Drawing.Size(200, 52);
            this.txtMInvoicePass.TabIndex = 23;
            this.txtMInvoicePass.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoicePass.aaMultiline = false;
            this.txtMInvoicePass.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoicePass.BackColor = System.Drawing.Color.White;
            this.txtMInvoicePass.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoicePass.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtMInvoicePass.LabelHorizontal = true;
            this.txtMInvoicePass.MaxLength = 0;
            this.txtMInvoicePass.PasswordChar = '*';
            //
            // txtMInvoiceMaDVCS
            //
            this.txtMInvoiceMaDVCS.Label = "Mã DVCS";
            this.txtMInvoiceMaDVCS.Name = "txtMInvoiceMaDVCS";
            this.txtMInvoiceMaDVCS.Size = new System.Drawing.Size(200, 52);
            this.txtMInvoiceMaDVCS.TabIndex = 24;
            this.txtMInvoiceMaDVCS.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoiceMaDVCS.aaMultiline = false;
            this.txtMInvoiceMaDVCS.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoiceMaDVCS.BackColor = System.Drawing.Color.White;
            this.txtMInvoiceMaDVCS.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoiceMaDVCS.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtMInvoiceMaDVCS.LabelHorizontal = true;
            this.txtMInvoiceMaDVCS.MaxLength = 0;
            this.txtMInvoiceMaDVCS.PasswordChar = '\0';
            //
            // txtMInvoiceSerial
            //
            this.txtMInvoiceSerial.Label = "Ký hiệu hóa đơn";
            this.txtMInvoiceSerial.Name = "txtMInvoiceSerial";
            this.txtMInvoiceSerial.Size = new System.Drawing.Size(200, 52);
            this.txtMInvoiceSerial.TabIndex = 25;
            this.txtMInvoiceSerial.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoiceSerial.aaMultiline = false;
            this.txtMInvoiceSerial.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoiceSerial.BackColor = System.Drawing.Color.White;
            this.txtMInvoiceSerial.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoiceSerial.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtMInvoiceSerial.LabelHorizontal = true;
            this.txtMInvoiceSerial.MaxLength = 0;
            this.txtMInvoiceSerial.PasswordChar = '\0';
            //
            // btnSaveMInvoice
            //
            this.btnSaveMInvoice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveMInvoice.BackColor = System.Drawing.Color.White;
            this.btnSaveMInvoice.BorderRadius = 5;
            this.btnSaveMInvoice.BorderSize = 1;
            this.btnSaveMInvoice.FlatAppearance.BorderSize = 0;
            this.btnSaveMInvoice.Kind = FontAwesome.Sharp.ButtonKind.Outline;
            this.btnSaveMInvoice.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveMInvoice.UseThemeColor = true;
            this.btnSaveMInvoice.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSaveMInvoice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveMInvoice.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnSaveMInvoice.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            this.btnSaveMInvoice.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveMInvoice.IconSize = 16;
            this.btnSaveMInvoice.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSaveMInvoice.Location = new System.Drawing.Point(136, 4);
            this.btnSaveMInvoice.Name = "btnSaveMInvoice";
            this.btnSaveMInvoice.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnSaveMInvoice.Size = new System.Drawing.Size(160, 34);
            this.btnSaveMInvoice.TabIndex = 26;
            this.btnSaveMInvoice.Text = "Lưu M-Invoice";
            this.btnSaveMInvoice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSaveMInvoice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSaveMInvoice.UseVisualStyleBackColor = false;
            this.btnSaveMInvoice.Click += new System.EventHandler(this.btnSaveMInvoice_Click);
            //
            // pnlMInvoiceActions
            //
            this.pnlMInvoiceActions.Controls.Add(this.btnSaveMInvoice);
            this.pnlMInvoiceActions.Name = "pnlMInvoiceActions";
            this.pnlMInvoiceActions.Size = new System.Drawing.Size(300, 42);
            this.pnlMInvoiceActions.TabIndex = 27;
            //
            // grpMInvoice
            //
            this.grpMInvoice.Title = "Tài khoản M-Invoice";
            this.grpMInvoice.Name = "grpMInvoice";
            this.grpMInvoice.Size = new System.Drawing.Size(300, 200);
            this.grpMInvoice.TabIndex = 28;
            this.grpMInvoice.BackColor = System.Drawing.Color.Transparent;
            this.grpMInvoice.Columns = 2;
            this.grpMInvoice.MinColumnWidth = 120;
            this.grpMInvoice.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.grpMInvoice.RowGap = 2;
            this.grpMInvoice.ShowCard = true;
            this.grpMInvoice.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.grpMInvoice.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpMInvoice.Controls.Add(this.txtMInvoiceTenant);
            this.grpMInvoice.Controls.Add(this.txtMInvoiceUser);
            this.grpMInvoice.Controls.Add(this.txtMInvoicePass);
            this.grpMInvoice.Controls.Add(this.txtMInvoiceMaDVCS);
            this.grpMInvoice.Controls.Add(this.txtMInvoiceSerial);
            this.grpMInvoice.Controls.Add(this.pnlMInvoiceActions);
            this.grpMInvoice.SetColumnSpan(this.txtMInvoiceTenant, 2);
            this.grpMInvoice.SetColumnSpan(this.txtMInvoiceSerial, 2);
            this.grpMInvoice.SetColumnSpan(this.pnlMInvoiceActions, 2);
            this.grpMInvoice.SetBreakBefore(this.pnlMInvoiceActions, true);
            //
            // stkRight
            //
            this.stkRight.Name = "stkRight";
            this.stkRight.Size = new System.Drawing.Size(340, 600);
            this.stkRight.TabIndex = 29;
            this.stkRight.Controls.Add(this.grpVnpt);
            this.stkRight.Controls.Add(this.grpMInvoice);
            this.stkRight.MinColumnWidth = 260;
            //
            // stkMain
            //
            this.stkMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.stkMain.Columns = 2;
            this.stkMain.Name = "stkMain";
            this.stkMain.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.stkMain.Size = new System.Drawing.Size(340, 600);
            this.stkMain.TabIndex = 30;
            this.stkMain.MinColumnWidth = 320;
            this.stkMain.Controls.Add(this.stkLeft);
            this.stkMain.Controls.Add(this.stkRight);
            //
            // pnlBody
            //
            this.pnlBody.AutoScroll = true;
            this.pnlBody.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlBody.Controls.Add(this.stkMain);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(920, 640);
            this.pnlBody.TabIndex = 31;
            //
            // PanelInvoiceSetting
            //
            this.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.Controls.Add(this.pnlBody);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Name = "PanelInvoiceSetting";
            this.Size = new System.Drawing.Size(920, 640);
            this.Load += new System.EventHandler(this.PanelInvoiceSetting_Load);
            this.pnlBody.ResumeLayout(false);
            this.stkMain.ResumeLayout(false);
            this.stkRight.ResumeLayout(false);
            this.grpMInvoice.ResumeLayout(false);
            this.pnlMInvoiceActions.ResumeLayout(false);
            this.grpVnpt.ResumeLayout(false);
            this.pnlVnptActions.ResumeLayout(false);
            this.stkLeft.ResumeLayout(false);
            this.grpProvider.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.pnlApiKeyActions.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
