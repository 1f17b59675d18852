namespace TalriRo.Invoices
{
    partial class PanelInvoiceSetting
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grpVnpt = new System.Windows.Forms.GroupBox();
            this.lblProvider = new System.Windows.Forms.Label();
            this.grpMInvoice = new System.Windows.Forms.GroupBox();
            this.btnSaveMInvoice = new FontAwesome.Sharp.NormalButton();
            this.txtMInvoiceSerial = new PrineVo.TextEditor();
            this.txtMInvoiceMaDVCS = new PrineVo.TextEditor();
            this.txtMInvoicePass = new PrineVo.TextEditor();
            this.txtMInvoiceUser = new PrineVo.TextEditor();
            this.txtMInvoiceTenant = new PrineVo.TextEditor();
            this.radMInvoice = new PrineVo.Controls.FlatRadioButton();
            this.radVnpt = new PrineVo.Controls.FlatRadioButton();
            this.btnSaveVnpt = new FontAwesome.Sharp.NormalButton();
            this.txtVnptSerial = new PrineVo.TextEditor();
            this.txtVnptPattern = new PrineVo.TextEditor();
            this.txtVnptAccountPass = new PrineVo.TextEditor();
            this.txtVnptAccount = new PrineVo.TextEditor();
            this.txtVnptPass = new PrineVo.TextEditor();
            this.txtVnptUser = new PrineVo.TextEditor();
            this.txtVnptTenant = new PrineVo.TextEditor();
            this.btnCancelApiKey = new FontAwesome.Sharp.SecondaryButton();
            this.btnCapNhatApiKey = new FontAwesome.Sharp.NormalButton();
            this.txtApiKey = new PrineVo.TextEditor();
            this.groupBox1.SuspendLayout();
            this.grpVnpt.SuspendLayout();
            this.grpMInvoice.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnCancelApiKey);
            this.groupBox1.Controls.Add(this.btnCapNhatApiKey);
            this.groupBox1.Controls.Add(this.txtApiKey);
            this.groupBox1.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.groupBox1.Location = new System.Drawing.Point(6, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(561, 57);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Thiết lập Sydara Api Key";
            // 
            // grpVnpt
            // 
            this.grpVnpt.Controls.Add(this.btnSaveVnpt);
            this.grpVnpt.Controls.Add(this.txtVnptSerial);
            this.grpVnpt.Controls.Add(this.txtVnptPattern);
            this.grpVnpt.Controls.Add(this.txtVnptAccountPass);
            this.grpVnpt.Controls.Add(this.txtVnptAccount);
            this.grpVnpt.Controls.Add(this.txtVnptPass);
            this.grpVnpt.Controls.Add(this.txtVnptUser);
            this.grpVnpt.Controls.Add(this.txtVnptTenant);
            this.grpVnpt.Enabled = false;
            this.grpVnpt.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.grpVnpt.Location = new System.Drawing.Point(12, 139);
            this.grpVnpt.Name = "grpVnpt";
            this.grpVnpt.Size = new System.Drawing.Size(333, 453);
            this.grpVnpt.TabIndex = 1;
            this.grpVnpt.TabStop = false;
            this.grpVnpt.Text = "Thiết lập VNPT e-Invoice";
            // 
            // lblProvider
            // 
            this.lblProvider.AutoSize = true;
            this.lblProvider.Location = new System.Drawing.Point(8, 72);
            this.lblProvider.Name = "lblProvider";
            this.lblProvider.Size = new System.Drawing.Size(146, 21);
            this.lblProvider.TabIndex = 2;
            this.lblProvider.Text = "Chọn nhà cung cấp:";
            this.lblProvider.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpMInvoice
            // 
            this.grpMInvoice.Controls.Add(this.btnSaveMInvoice);
            this.grpMInvoice.Controls.Add(this.txtMInvoiceSerial);
            this.grpMInvoice.Controls.Add(this.txtMInvoiceMaDVCS);
            this.grpMInvoice.Controls.Add(this.txtMInvoicePass);
            this.grpMInvoice.Controls.Add(this.txtMInvoiceUser);
            this.grpMInvoice.Controls.Add(this.txtMInvoiceTenant);
            this.grpMInvoice.Enabled = false;
            this.grpMInvoice.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.grpMInvoice.Location = new System.Drawing.Point(363, 139);
            this.grpMInvoice.Name = "grpMInvoice";
            this.grpMInvoice.Size = new System.Drawing.Size(333, 369);
            this.grpMInvoice.TabIndex = 7;
            this.grpMInvoice.TabStop = false;
            this.grpMInvoice.Text = "Thiết lập VNPT e-Invoice";
            // 
            // btnSaveMInvoice
            // 
            this.btnSaveMInvoice.BackColor = System.Drawing.Color.White;
            this.btnSaveMInvoice.BorderRadius = 5;
            this.btnSaveMInvoice.BorderSize = 1;
            this.btnSaveMInvoice.Enabled = false;
            this.btnSaveMInvoice.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnSaveMInvoice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveMInvoice.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveMInvoice.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveMInvoice.IconChar = FontAwesome.Sharp.IconChar.PenToSquare;
            this.btnSaveMInvoice.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveMInvoice.IconSize = 22;
            this.btnSaveMInvoice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveMInvoice.Kind = FontAwesome.Sharp.ButtonKind.Primary;
            this.btnSaveMInvoice.Location = new System.Drawing.Point(82, 314);
            this.btnSaveMInvoice.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnSaveMInvoice.Name = "btnSaveMInvoice";
            this.btnSaveMInvoice.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveMInvoice.Size = new System.Drawing.Size(157, 34);
            this.btnSaveMInvoice.TabIndex = 1505;
            this.btnSaveMInvoice.Text = "Lưu M-Invoice";
            this.btnSaveMInvoice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveMInvoice.UseVisualStyleBackColor = false;
            this.btnSaveMInvoice.Click += new System.EventHandler(this.btnSaveMInvoice_Click);
            // 
            // txtMInvoiceSerial
            // 
            this.txtMInvoiceSerial.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoiceSerial.aaMultiline = false;
            this.txtMInvoiceSerial.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoiceSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMInvoiceSerial.BackColor = System.Drawing.Color.White;
            this.txtMInvoiceSerial.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoiceSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMInvoiceSerial.Label = "Ký hiệu hóa đơn";
            this.txtMInvoiceSerial.LabelHorizontal = true;
            this.txtMInvoiceSerial.Location = new System.Drawing.Point(4, 250);
            this.txtMInvoiceSerial.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMInvoiceSerial.MaxLength = 0;
            this.txtMInvoiceSerial.Name = "txtMInvoiceSerial";
            this.txtMInvoiceSerial.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMInvoiceSerial.PasswordChar = '\0';
            this.txtMInvoiceSerial.Size = new System.Drawing.Size(323, 49);
            this.txtMInvoiceSerial.TabIndex = 6;
            // 
            // txtMInvoiceMaDVCS
            // 
            this.txtMInvoiceMaDVCS.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoiceMaDVCS.aaMultiline = false;
            this.txtMInvoiceMaDVCS.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoiceMaDVCS.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMInvoiceMaDVCS.BackColor = System.Drawing.Color.White;
            this.txtMInvoiceMaDVCS.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoiceMaDVCS.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMInvoiceMaDVCS.Label = "Mã DVCS";
            this.txtMInvoiceMaDVCS.LabelHorizontal = true;
            this.txtMInvoiceMaDVCS.Location = new System.Drawing.Point(4, 197);
            this.txtMInvoiceMaDVCS.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMInvoiceMaDVCS.MaxLength = 0;
            this.txtMInvoiceMaDVCS.Name = "txtMInvoiceMaDVCS";
            this.txtMInvoiceMaDVCS.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMInvoiceMaDVCS.PasswordChar = '\0';
            this.txtMInvoiceMaDVCS.Size = new System.Drawing.Size(323, 49);
            this.txtMInvoiceMaDVCS.TabIndex = 5;
            // 
            // txtMInvoicePass
            // 
            this.txtMInvoicePass.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoicePass.aaMultiline = false;
            this.txtMInvoicePass.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoicePass.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMInvoicePass.BackColor = System.Drawing.Color.White;
            this.txtMInvoicePass.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoicePass.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMInvoicePass.Label = "Pass";
            this.txtMInvoicePass.LabelHorizontal = true;
            this.txtMInvoicePass.Location = new System.Drawing.Point(4, 139);
            this.txtMInvoicePass.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMInvoicePass.MaxLength = 0;
            this.txtMInvoicePass.Name = "txtMInvoicePass";
            this.txtMInvoicePass.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMInvoicePass.PasswordChar = '*';
            this.txtMInvoicePass.Size = new System.Drawing.Size(323, 49);
            this.txtMInvoicePass.TabIndex = 2;
            // 
            // txtMInvoiceUser
            // 
            this.txtMInvoiceUser.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoiceUser.aaMultiline = false;
            this.txtMInvoiceUser.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoiceUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMInvoiceUser.BackColor = System.Drawing.Color.White;
            this.txtMInvoiceUser.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoiceUser.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMInvoiceUser.Label = "User";
            this.txtMInvoiceUser.LabelHorizontal = true;
            this.txtMInvoiceUser.Location = new System.Drawing.Point(4, 81);
            this.txtMInvoiceUser.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMInvoiceUser.MaxLength = 0;
            this.txtMInvoiceUser.Name = "txtMInvoiceUser";
            this.txtMInvoiceUser.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMInvoiceUser.PasswordChar = '\0';
            this.txtMInvoiceUser.Size = new System.Drawing.Size(323, 49);
            this.txtMInvoiceUser.TabIndex = 1;
            // 
            // txtMInvoiceTenant
            // 
            this.txtMInvoiceTenant.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMInvoiceTenant.aaMultiline = false;
            this.txtMInvoiceTenant.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMInvoiceTenant.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMInvoiceTenant.BackColor = System.Drawing.Color.White;
            this.txtMInvoiceTenant.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMInvoiceTenant.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMInvoiceTenant.Label = "Sub-domain";
            this.txtMInvoiceTenant.LabelHorizontal = true;
            this.txtMInvoiceTenant.Location = new System.Drawing.Point(4, 28);
            this.txtMInvoiceTenant.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMInvoiceTenant.MaxLength = 0;
            this.txtMInvoiceTenant.Name = "txtMInvoiceTenant";
            this.txtMInvoiceTenant.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMInvoiceTenant.PasswordChar = '\0';
            this.txtMInvoiceTenant.Size = new System.Drawing.Size(323, 49);
            this.txtMInvoiceTenant.TabIndex = 0;
            // 
            // radMInvoice
            // 
            this.radMInvoice.AutoSize = true;
            this.radMInvoice.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radMInvoice.Customizeable = false;
            this.radMInvoice.FlatInnerBackColor = System.Drawing.Color.FromArgb(83, 97, 212);
            this.radMInvoice.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            this.radMInvoice.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radMInvoice.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            this.radMInvoice.Location = new System.Drawing.Point(397, 103);
            this.radMInvoice.MinimumSize = new System.Drawing.Size(0, 21);
            this.radMInvoice.Name = "radMInvoice";
            this.radMInvoice.Size = new System.Drawing.Size(111, 22);
            this.radMInvoice.TabIndex = 4;
            this.radMInvoice.TabStop = true;
            this.radMInvoice.Text = "M-Invoice";
            this.radMInvoice.UseVisualStyleBackColor = true;
            this.radMInvoice.CheckedChanged += new System.EventHandler(this.radMInvoice_CheckedChanged);
            // 
            // radVnpt
            // 
            this.radVnpt.AutoSize = true;
            this.radVnpt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radVnpt.Customizeable = false;
            this.radVnpt.FlatInnerBackColor = System.Drawing.Color.FromArgb(83, 97, 212);
            this.radVnpt.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            this.radVnpt.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radVnpt.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            this.radVnpt.Location = new System.Drawing.Point(13, 103);
            this.radVnpt.MinimumSize = new System.Drawing.Size(0, 21);
            this.radVnpt.Name = "radVnpt";
            this.radVnpt.Size = new System.Drawing.Size(151, 22);
            this.radVnpt.TabIndex = 3;
            this.radVnpt.TabStop = true;
            this.radVnpt.Text = "VNPT e-Invoice";
            this.radVnpt.UseVisualStyleBackColor = true;
            this.radVnpt.CheckedChanged += new System.EventHandler(this.radVnpt_CheckedChanged);
            // 
            // btnSaveVnpt
            // 
            this.btnSaveVnpt.BackColor = System.Drawing.Color.White;
            this.btnSaveVnpt.BorderRadius = 5;
            this.btnSaveVnpt.BorderSize = 1;
            this.btnSaveVnpt.Enabled = false;
            this.btnSaveVnpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnSaveVnpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveVnpt.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveVnpt.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveVnpt.IconChar = FontAwesome.Sharp.IconChar.PenToSquare;
            this.btnSaveVnpt.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveVnpt.IconSize = 22;
            this.btnSaveVnpt.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveVnpt.Kind = FontAwesome.Sharp.ButtonKind.Primary;
            this.btnSaveVnpt.Location = new System.Drawing.Point(87, 410);
            this.btnSaveVnpt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnSaveVnpt.Name = "btnSaveVnpt";
            this.btnSaveVnpt.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveVnpt.Size = new System.Drawing.Size(157, 34);
            this.btnSaveVnpt.TabIndex = 1504;
            this.btnSaveVnpt.Text = "Lưu VNPT e-Invoice";
            this.btnSaveVnpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveVnpt.UseVisualStyleBackColor = false;
            this.btnSaveVnpt.Click += new System.EventHandler(this.btnSaveVnpt_Click);
            // 
            // txtVnptSerial
            // 
            this.txtVnptSerial.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptSerial.aaMultiline = false;
            this.txtVnptSerial.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtVnptSerial.BackColor = System.Drawing.Color.White;
            this.txtVnptSerial.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVnptSerial.Label = "Ký hiệu hóa đơn";
            this.txtVnptSerial.LabelHorizontal = true;
            this.txtVnptSerial.Location = new System.Drawing.Point(4, 348);
            this.txtVnptSerial.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtVnptSerial.MaxLength = 0;
            this.txtVnptSerial.Name = "txtVnptSerial";
            this.txtVnptSerial.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtVnptSerial.PasswordChar = '\0';
            this.txtVnptSerial.Size = new System.Drawing.Size(323, 49);
            this.txtVnptSerial.TabIndex = 6;
            // 
            // txtVnptPattern
            // 
            this.txtVnptPattern.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptPattern.aaMultiline = false;
            this.txtVnptPattern.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptPattern.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtVnptPattern.BackColor = System.Drawing.Color.White;
            this.txtVnptPattern.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptPattern.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVnptPattern.Label = "Mẫu hóa đơn";
            this.txtVnptPattern.LabelHorizontal = true;
            this.txtVnptPattern.Location = new System.Drawing.Point(4, 299);
            this.txtVnptPattern.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtVnptPattern.MaxLength = 0;
            this.txtVnptPattern.Name = "txtVnptPattern";
            this.txtVnptPattern.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtVnptPattern.PasswordChar = '\0';
            this.txtVnptPattern.Size = new System.Drawing.Size(323, 49);
            this.txtVnptPattern.TabIndex = 5;
            // 
            // txtVnptAccountPass
            // 
            this.txtVnptAccountPass.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptAccountPass.aaMultiline = false;
            this.txtVnptAccountPass.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptAccountPass.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtVnptAccountPass.BackColor = System.Drawing.Color.White;
            this.txtVnptAccountPass.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptAccountPass.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVnptAccountPass.Label = "Account pass";
            this.txtVnptAccountPass.LabelHorizontal = true;
            this.txtVnptAccountPass.Location = new System.Drawing.Point(4, 246);
            this.txtVnptAccountPass.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtVnptAccountPass.MaxLength = 0;
            this.txtVnptAccountPass.Name = "txtVnptAccountPass";
            this.txtVnptAccountPass.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtVnptAccountPass.PasswordChar = '*';
            this.txtVnptAccountPass.Size = new System.Drawing.Size(323, 49);
            this.txtVnptAccountPass.TabIndex = 4;
            // 
            // txtVnptAccount
            // 
            this.txtVnptAccount.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptAccount.aaMultiline = false;
            this.txtVnptAccount.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptAccount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtVnptAccount.BackColor = System.Drawing.Color.White;
            this.txtVnptAccount.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptAccount.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVnptAccount.Label = "Account";
            this.txtVnptAccount.LabelHorizontal = true;
            this.txtVnptAccount.Location = new System.Drawing.Point(4, 197);
            this.txtVnptAccount.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtVnptAccount.MaxLength = 0;
            this.txtVnptAccount.Name = "txtVnptAccount";
            this.txtVnptAccount.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtVnptAccount.PasswordChar = '\0';
            this.txtVnptAccount.Size = new System.Drawing.Size(323, 49);
            this.txtVnptAccount.TabIndex = 3;
            // 
            // txtVnptPass
            // 
            this.txtVnptPass.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptPass.aaMultiline = false;
            this.txtVnptPass.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptPass.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtVnptPass.BackColor = System.Drawing.Color.White;
            this.txtVnptPass.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptPass.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVnptPass.Label = "Pass";
            this.txtVnptPass.LabelHorizontal = true;
            this.txtVnptPass.Location = new System.Drawing.Point(4, 139);
            this.txtVnptPass.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtVnptPass.MaxLength = 0;
            this.txtVnptPass.Name = "txtVnptPass";
            this.txtVnptPass.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtVnptPass.PasswordChar = '*';
            this.txtVnptPass.Size = new System.Drawing.Size(323, 49);
            this.txtVnptPass.TabIndex = 2;
            // 
            // txtVnptUser
            // 
            this.txtVnptUser.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptUser.aaMultiline = false;
            this.txtVnptUser.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptUser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtVnptUser.BackColor = System.Drawing.Color.White;
            this.txtVnptUser.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptUser.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVnptUser.Label = "User";
            this.txtVnptUser.LabelHorizontal = true;
            this.txtVnptUser.Location = new System.Drawing.Point(4, 81);
            this.txtVnptUser.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtVnptUser.MaxLength = 0;
            this.txtVnptUser.Name = "txtVnptUser";
            this.txtVnptUser.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtVnptUser.PasswordChar = '\0';
            this.txtVnptUser.Size = new System.Drawing.Size(323, 49);
            this.txtVnptUser.TabIndex = 1;
            // 
            // txtVnptTenant
            // 
            this.txtVnptTenant.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtVnptTenant.aaMultiline = false;
            this.txtVnptTenant.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtVnptTenant.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtVnptTenant.BackColor = System.Drawing.Color.White;
            this.txtVnptTenant.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtVnptTenant.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVnptTenant.Label = "Sub-domain";
            this.txtVnptTenant.LabelHorizontal = true;
            this.txtVnptTenant.Location = new System.Drawing.Point(4, 28);
            this.txtVnptTenant.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtVnptTenant.MaxLength = 0;
            this.txtVnptTenant.Name = "txtVnptTenant";
            this.txtVnptTenant.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtVnptTenant.PasswordChar = '\0';
            this.txtVnptTenant.Size = new System.Drawing.Size(323, 49);
            this.txtVnptTenant.TabIndex = 0;
            // 
            // btnCancelApiKey
            // 
            this.btnCancelApiKey.BackColor = System.Drawing.Color.White;
            this.btnCancelApiKey.BorderRadius = 5;
            this.btnCancelApiKey.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnCancelApiKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelApiKey.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnCancelApiKey.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancelApiKey.IconChar = FontAwesome.Sharp.IconChar.X;
            this.btnCancelApiKey.IconColor = System.Drawing.Color.DarkGray;
            this.btnCancelApiKey.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCancelApiKey.IconSize = 22;
            this.btnCancelApiKey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancelApiKey.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnCancelApiKey.Location = new System.Drawing.Point(476, 18);
            this.btnCancelApiKey.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.btnCancelApiKey.Name = "btnCancelApiKey";
            this.btnCancelApiKey.Padding = new System.Windows.Forms.Padding(1);
            this.btnCancelApiKey.Size = new System.Drawing.Size(75, 34);
            this.btnCancelApiKey.TabIndex = 1504;
            this.btnCancelApiKey.Text = "Hủy";
            this.btnCancelApiKey.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancelApiKey.UseVisualStyleBackColor = false;
            this.btnCancelApiKey.Visible = false;
            this.btnCancelApiKey.Click += new System.EventHandler(this.btnCancelApiKey_Click);
            // 
            // btnCapNhatApiKey
            // 
            this.btnCapNhatApiKey.BackColor = System.Drawing.Color.White;
            this.btnCapNhatApiKey.BorderRadius = 5;
            this.btnCapNhatApiKey.BorderSize = 1;
            this.btnCapNhatApiKey.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnCapNhatApiKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCapNhatApiKey.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCapNhatApiKey.ForeColor = System.Drawing.Color.Gray;
            this.btnCapNhatApiKey.IconChar = FontAwesome.Sharp.IconChar.PenToSquare;
            this.btnCapNhatApiKey.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCapNhatApiKey.IconSize = 22;
            this.btnCapNhatApiKey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCapNhatApiKey.Kind = FontAwesome.Sharp.ButtonKind.Primary;
            this.btnCapNhatApiKey.Location = new System.Drawing.Point(391, 18);
            this.btnCapNhatApiKey.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnCapNhatApiKey.Name = "btnCapNhatApiKey";
            this.btnCapNhatApiKey.Padding = new System.Windows.Forms.Padding(1);
            this.btnCapNhatApiKey.Size = new System.Drawing.Size(76, 34);
            this.btnCapNhatApiKey.TabIndex = 1503;
            this.btnCapNhatApiKey.Text = "Sửa";
            this.btnCapNhatApiKey.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCapNhatApiKey.UseVisualStyleBackColor = false;
            this.btnCapNhatApiKey.Click += new System.EventHandler(this.btnCapNhatApiKey_Click);
            // 
            // txtApiKey
            // 
            this.txtApiKey.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtApiKey.aaMultiline = false;
            this.txtApiKey.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtApiKey.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtApiKey.BackColor = System.Drawing.Color.White;
            this.txtApiKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtApiKey.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtApiKey.Label = "Api Key";
            this.txtApiKey.Location = new System.Drawing.Point(7, 24);
            this.txtApiKey.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtApiKey.MaxLength = 0;
            this.txtApiKey.Name = "txtApiKey";
            this.txtApiKey.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtApiKey.PasswordChar = '\0';
            this.txtApiKey.Size = new System.Drawing.Size(371, 26);
            this.txtApiKey.TabIndex = 0;
            // 
            // PanelInvoiceSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.grpMInvoice);
            this.Controls.Add(this.radMInvoice);
            this.Controls.Add(this.radVnpt);
            this.Controls.Add(this.lblProvider);
            this.Controls.Add(this.grpVnpt);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.Name = "PanelInvoiceSetting";
            this.Size = new System.Drawing.Size(730, 627);
            this.Load += new System.EventHandler(this.PanelInvoiceSetting_Load);
            this.groupBox1.ResumeLayout(false);
            this.grpVnpt.ResumeLayout(false);
            this.grpMInvoice.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private PrineVo.TextEditor txtApiKey;
        private FontAwesome.Sharp.SecondaryButton btnCancelApiKey;
        private FontAwesome.Sharp.NormalButton btnCapNhatApiKey;
        private System.Windows.Forms.GroupBox grpVnpt;
        private System.Windows.Forms.Label lblProvider;
        private PrineVo.Controls.FlatRadioButton radVnpt;
        private PrineVo.Controls.FlatRadioButton radMInvoice;
        private PrineVo.TextEditor txtVnptTenant;
        private PrineVo.TextEditor txtVnptUser;
        private PrineVo.TextEditor txtVnptSerial;
        private PrineVo.TextEditor txtVnptPattern;
        private PrineVo.TextEditor txtVnptAccountPass;
        private PrineVo.TextEditor txtVnptAccount;
        private PrineVo.TextEditor txtVnptPass;
        private System.Windows.Forms.GroupBox grpMInvoice;
        private PrineVo.TextEditor txtMInvoiceSerial;
        private PrineVo.TextEditor txtMInvoiceMaDVCS;
        private PrineVo.TextEditor txtMInvoicePass;
        private PrineVo.TextEditor txtMInvoiceUser;
        private PrineVo.TextEditor txtMInvoiceTenant;
        private FontAwesome.Sharp.NormalButton btnSaveVnpt;
        private FontAwesome.Sharp.NormalButton btnSaveMInvoice;
    }
}
