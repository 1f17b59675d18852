namespace PrineVo.Module.Settings
{
    partial class FormSetting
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
            this.lblLine = new System.Windows.Forms.Label();
            this.grpFormInfo = new System.Windows.Forms.GroupBox();
            this.btnMoveMenu = new FontAwesome.Sharp.NormalButton();
            this.cboNewModule = new SydaraComboBox();
            this.btnMoveModule = new FontAwesome.Sharp.NormalButton();
            this.btnSaveMenuTitle = new FontAwesome.Sharp.NormalButton();
            this.txtMenuName = new SydaraTextBox();
            this.txtFormName = new SydaraTextBox();
            this.txtMenuTitle = new SydaraTextBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.radComboGrids = new PrineVo.Controls.FlatRadioButton();
            this.radReportFiles = new PrineVo.Controls.FlatRadioButton();
            this.radControls = new PrineVo.Controls.FlatRadioButton();
            this.grpFormInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(0, 1);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(9913, 4);
            this.lblLine.TabIndex = 9999;
            // 
            // grpFormInfo
            // 
            this.grpFormInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFormInfo.BackColor = System.Drawing.Color.White;
            this.grpFormInfo.Controls.Add(this.btnMoveMenu);
            this.grpFormInfo.Controls.Add(this.cboNewModule);
            this.grpFormInfo.Controls.Add(this.btnMoveModule);
            this.grpFormInfo.Controls.Add(this.btnSaveMenuTitle);
            this.grpFormInfo.Controls.Add(this.txtMenuName);
            this.grpFormInfo.Controls.Add(this.txtFormName);
            this.grpFormInfo.Controls.Add(this.txtMenuTitle);
            this.grpFormInfo.Location = new System.Drawing.Point(6, 13);
            this.grpFormInfo.Name = "grpFormInfo";
            this.grpFormInfo.Size = new System.Drawing.Size(1258, 87);
            this.grpFormInfo.TabIndex = 10002;
            this.grpFormInfo.TabStop = false;
            // 
            // btnMoveMenu
            // 
            this.btnMoveMenu.BackColor = System.Drawing.Color.White;
            this.btnMoveMenu.BorderRadius = 5;
            this.btnMoveMenu.BorderSize = 1;
            this.btnMoveMenu.Enabled = false;
            this.btnMoveMenu.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnMoveMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoveMenu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMoveMenu.ForeColor = System.Drawing.Color.Gray;
            this.btnMoveMenu.IconChar = FontAwesome.Sharp.IconChar.ArrowTurnRight;
            this.btnMoveMenu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoveMenu.IconSize = 22;
            this.btnMoveMenu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoveMenu.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnMoveMenu.Location = new System.Drawing.Point(1166, 34);
            this.btnMoveMenu.Name = "btnMoveMenu";
            this.btnMoveMenu.Padding = new System.Windows.Forms.Padding(1);
            this.btnMoveMenu.Size = new System.Drawing.Size(80, 34);
            this.btnMoveMenu.TabIndex = 200;
            this.btnMoveMenu.Text = "OK";
            this.btnMoveMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoveMenu.UseVisualStyleBackColor = false;
            this.btnMoveMenu.Visible = false;
            this.btnMoveMenu.Click += new System.EventHandler(this.btnMoveMenu_Click);
            // 
            // cboNewModule
            // 
            this.cboNewModule.aaCodeWidth = 500;
            this.cboNewModule.aaLabel = "Phân hệ mới";
            this.cboNewModule.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNewModule.BackColor = System.Drawing.Color.White;
            this.cboNewModule.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNewModule.Label = "Phân hệ mới";
            this.cboNewModule.Location = new System.Drawing.Point(546, 43);
            this.cboNewModule.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNewModule.Name = "cboNewModule";
            this.cboNewModule.Size = new System.Drawing.Size(419, 25);
            this.cboNewModule.TabIndex = 199;
            this.cboNewModule.Visible = false;
            // 
            // btnMoveModule
            // 
            this.btnMoveModule.BackColor = System.Drawing.Color.White;
            this.btnMoveModule.BorderRadius = 5;
            this.btnMoveModule.BorderSize = 1;
            this.btnMoveModule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnMoveModule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoveModule.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMoveModule.ForeColor = System.Drawing.Color.Gray;
            this.btnMoveModule.IconChar = FontAwesome.Sharp.IconChar.ShareFromSquare;
            this.btnMoveModule.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoveModule.IconSize = 22;
            this.btnMoveModule.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoveModule.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnMoveModule.Location = new System.Drawing.Point(975, 34);
            this.btnMoveModule.Name = "btnMoveModule";
            this.btnMoveModule.Padding = new System.Windows.Forms.Padding(1);
            this.btnMoveModule.Size = new System.Drawing.Size(185, 34);
            this.btnMoveModule.TabIndex = 198;
            this.btnMoveModule.Text = "Chuyển sang phân hệ khác";
            this.btnMoveModule.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoveModule.UseVisualStyleBackColor = false;
            this.btnMoveModule.Visible = false;
            this.btnMoveModule.Click += new System.EventHandler(this.btnMoveModule_Click);
            // 
            // btnSaveMenuTitle
            // 
            this.btnSaveMenuTitle.BackColor = System.Drawing.Color.White;
            this.btnSaveMenuTitle.BorderRadius = 5;
            this.btnSaveMenuTitle.BorderSize = 1;
            this.btnSaveMenuTitle.Enabled = false;
            this.btnSaveMenuTitle.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSaveMenuTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveMenuTitle.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveMenuTitle.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveMenuTitle.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSaveMenuTitle.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveMenuTitle.IconSize = 22;
            this.btnSaveMenuTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveMenuTitle.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnSaveMenuTitle.Location = new System.Drawing.Point(946, 11);
            this.btnSaveMenuTitle.Name = "btnSaveMenuTitle";
            this.btnSaveMenuTitle.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveMenuTitle.Size = new System.Drawing.Size(30, 26);
            this.btnSaveMenuTitle.TabIndex = 197;
            this.btnSaveMenuTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveMenuTitle.UseVisualStyleBackColor = false;
            this.btnSaveMenuTitle.Click += new System.EventHandler(this.btnSaveMenuTitle_Click);
            // 
            // txtMenuName
            // 
            this.txtMenuName.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMenuName.aaLabelWidth = 80;
            this.txtMenuName.aaMultiline = false;
            this.txtMenuName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMenuName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMenuName.BackColor = System.Drawing.Color.White;
            this.txtMenuName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMenuName.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMenuName.Label = "Menu";
            this.txtMenuName.Location = new System.Drawing.Point(565, 11);
            this.txtMenuName.MaxLength = 0;
            this.txtMenuName.Name = "txtMenuName";
            this.txtMenuName.Size = new System.Drawing.Size(375, 28);
            this.txtMenuName.TabIndex = 80;
            // 
            // txtFormName
            // 
            this.txtFormName.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtFormName.aaLabelWidth = 80;
            this.txtFormName.aaMultiline = false;
            this.txtFormName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFormName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtFormName.BackColor = System.Drawing.Color.White;
            this.txtFormName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtFormName.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFormName.Label = "Form";
            this.txtFormName.Location = new System.Drawing.Point(4, 11);
            this.txtFormName.MaxLength = 0;
            this.txtFormName.Name = "txtFormName";
            this.txtFormName.Size = new System.Drawing.Size(507, 26);
            this.txtFormName.TabIndex = 196;
            // 
            // txtMenuTitle
            // 
            this.txtMenuTitle.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMenuTitle.aaLabelWidth = 80;
            this.txtMenuTitle.aaMultiline = false;
            this.txtMenuTitle.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMenuTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMenuTitle.BackColor = System.Drawing.Color.White;
            this.txtMenuTitle.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMenuTitle.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMenuTitle.Label = "Tên";
            this.txtMenuTitle.Location = new System.Drawing.Point(4, 43);
            this.txtMenuTitle.MaxLength = 0;
            this.txtMenuTitle.Name = "txtMenuTitle";
            this.txtMenuTitle.Size = new System.Drawing.Size(507, 29);
            this.txtMenuTitle.TabIndex = 81;
            this.txtMenuTitle.aaTextChanged += new aaTextChangedEventHandler(this.txtMenuTitle_aaTextChanged);
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Location = new System.Drawing.Point(4, 137);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1267, 628);
            this.pnlMain.TabIndex = 10030;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.LightBlue;
            this.label1.Location = new System.Drawing.Point(0, 132);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(9913, 2);
            this.label1.TabIndex = 10032;
            // 
            // radComboGrids
            // 
            this.radComboGrids.AutoSize = true;
            this.radComboGrids.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radComboGrids.Customizeable = false;
            this.radComboGrids.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radComboGrids.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radComboGrids.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radComboGrids.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radComboGrids.Location = new System.Drawing.Point(165, 104);
            this.radComboGrids.MinimumSize = new System.Drawing.Size(0, 21);
            this.radComboGrids.Name = "radComboGrids";
            this.radComboGrids.Size = new System.Drawing.Size(126, 22);
            this.radComboGrids.TabIndex = 10033;
            this.radComboGrids.Text = "Lưới combo";
            this.radComboGrids.UseVisualStyleBackColor = true;
            this.radComboGrids.CheckedChanged += new System.EventHandler(this.radComboGrids_CheckedChanged);
            // 
            // radReportFiles
            // 
            this.radReportFiles.AutoSize = true;
            this.radReportFiles.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radReportFiles.Customizeable = false;
            this.radReportFiles.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radReportFiles.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radReportFiles.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radReportFiles.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radReportFiles.Location = new System.Drawing.Point(325, 104);
            this.radReportFiles.MinimumSize = new System.Drawing.Size(0, 21);
            this.radReportFiles.Name = "radReportFiles";
            this.radReportFiles.Size = new System.Drawing.Size(86, 22);
            this.radReportFiles.TabIndex = 10031;
            this.radReportFiles.Text = "Mẫu in";
            this.radReportFiles.UseVisualStyleBackColor = true;
            this.radReportFiles.CheckedChanged += new System.EventHandler(this.radReportFiles_CheckedChanged);
            // 
            // radControls
            // 
            this.radControls.AutoSize = true;
            this.radControls.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radControls.Customizeable = false;
            this.radControls.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radControls.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radControls.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radControls.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radControls.Location = new System.Drawing.Point(16, 104);
            this.radControls.MinimumSize = new System.Drawing.Size(0, 21);
            this.radControls.Name = "radControls";
            this.radControls.Size = new System.Drawing.Size(105, 22);
            this.radControls.TabIndex = 10027;
            this.radControls.Text = "Nhập liệu";
            this.radControls.UseVisualStyleBackColor = true;
            this.radControls.CheckedChanged += new System.EventHandler(this.radControls_CheckedChanged);
            // 
            // FormSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.radComboGrids);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radReportFiles);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.radControls);
            this.Controls.Add(this.grpFormInfo);
            this.Controls.Add(this.lblLine);
            this.Name = "FormSetting";
            this.Size = new System.Drawing.Size(1278, 770);
            this.Load += new System.EventHandler(this.FrmMenuForm_Load);
            this.grpFormInfo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.GroupBox grpFormInfo;
        private SydaraTextBox txtMenuName;
        private SydaraTextBox txtMenuTitle;
        private SydaraTextBox txtFormName;
        private FontAwesome.Sharp.NormalButton btnSaveMenuTitle;
        private FontAwesome.Sharp.NormalButton btnMoveModule;
        private SydaraComboBox cboNewModule;
        private FontAwesome.Sharp.NormalButton btnMoveMenu;
        private PrineVo.Controls.FlatRadioButton radControls;
        private System.Windows.Forms.Panel pnlMain;
        private PrineVo.Controls.FlatRadioButton radReportFiles;
        private System.Windows.Forms.Label label1;
        private PrineVo.Controls.FlatRadioButton radComboGrids;
    }
}
