using System.Drawing;
using System.Windows.Forms;
using PrineVo.FormsConfig;

  namespace PrineVo.Module.Settings
  {
      public partial class FormSetting
      {
          /// <summary>
          /// Required designer variable.
          /// </summary>
          private System.ComponentModel.IContainer components = null;

          /// <summary>
          /// Clean up any resources being used.
          /// </summary>
          /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
          protected override void Dispose(bool disposing)
          {
              if (disposing && (components != null))
              {
                  components.Dispose();
              }
              base.Dispose(disposing);
          }

          #region Component Designer generated code

          /// <summary>
          /// Required method for Designer support - do not modify
          /// the contents of this method with the code editor.
          /// </summary>
          private void InitializeComponent()
          {
            this.components = new System.ComponentModel.Container();
            this.lblLine = new System.Windows.Forms.Label();
            this.grpFormInfo = new System.Windows.Forms.GroupBox();
            this.btnMoveMenu = new FontAwesome.Sharp.NormalButton();
            this.cboNewModule = new SydaraComboBox();
            this.btnMoveModule = new FontAwesome.Sharp.NormalButton();
            this.btnSaveMenuTitle = new FontAwesome.Sharp.NormalButton();
            this.txtMenuName = new TextEditor();
            this.txtFormName = new TextEditor();
            this.txtMenuTitle = new TextEditor();
            this.tabStrip = new PrineVo.Controls.FlatTabStrip();
            this.tabContent = new System.Windows.Forms.TabControl();
            this.pageControls = new System.Windows.Forms.TabPage();
            this.pageCombos = new System.Windows.Forms.TabPage();
            this.grpFormInfo.SuspendLayout();
            this.tabContent.SuspendLayout();
            this.SuspendLayout();
            //
            // lblLine
            //
            this.lblLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblLine.BackColor = Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(0, 1);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(9913, 4);
            this.lblLine.TabIndex = 9999;
            //
            // grpFormInfo
            //
            this.grpFormInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpFormInfo.BackColor = Color.White;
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
            this.btnMoveMenu.BackColor = Color.White;
            this.btnMoveMenu.BorderRadius = 5;
            this.btnMoveMenu.BorderSize = 1;
            this.btnMoveMenu.Enabled = false;
            this.btnMoveMenu.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnMoveMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoveMenu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMoveMenu.ForeColor = Color.Gray;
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
            this.btnMoveMenu.UseThemeColor = true;
            this.btnMoveMenu.UseVisualStyleBackColor = false;
            this.btnMoveMenu.Visible = false;
            this.btnMoveMenu.Click += new System.EventHandler(this.btnMoveMenu_Click);
            //
            // cboNewModule
            //
            this.cboNewModule.aaCodeWidth = 500;
            this.cboNewModule.aaLabel = "Phân hệ mới";
            this.cboNewModule.aaParaNameFilter = null;
            this.cboNewModule.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNewModule.BackColor = Color.White;
            this.cboNewModule.FetchOnCascade = true;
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
            this.btnMoveModule.BackColor = Color.White;
            this.btnMoveModule.BorderRadius = 5;
            this.btnMoveModule.BorderSize = 1;
            this.btnMoveModule.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnMoveModule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoveModule.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMoveModule.ForeColor = Color.Gray;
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
            this.btnMoveModule.UseThemeColor = true;
            this.btnMoveModule.UseVisualStyleBackColor = false;
            this.btnMoveModule.Visible = false;
            this.btnMoveModule.Click += new System.EventHandler(this.btnMoveModule_Click);
            //
            // btnSaveMenuTitle
            //
            this.btnSaveMenuTitle.BackColor = Color.White;
            this.btnSaveMenuTitle.BorderRadius = 5;
            this.btnSaveMenuTitle.BorderSize = 1;
            this.btnSaveMenuTitle.Enabled = false;
            this.btnSaveMenuTitle.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnSaveMenuTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveMenuTitle.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveMenuTitle.ForeColor = Color.Gray;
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
            this.btnSaveMenuTitle.UseThemeColor = true;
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
            this.txtMenuName.BackColor = Color.White;
            this.txtMenuName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMenuName.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMenuName.Label = "Menu";
            this.txtMenuName.Location = new System.Drawing.Point(565, 11);
            this.txtMenuName.MaxLength = 0;
            this.txtMenuName.Name = "txtMenuName";
            this.txtMenuName.PasswordChar = '\0';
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
            this.txtFormName.BackColor = Color.White;
            this.txtFormName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtFormName.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFormName.Label = "Form";
            this.txtFormName.Location = new System.Drawing.Point(4, 11);
            this.txtFormName.MaxLength = 0;
            this.txtFormName.Name = "txtFormName";
            this.txtFormName.PasswordChar = '\0';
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
            this.txtMenuTitle.BackColor = Color.White;
            this.txtMenuTitle.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMenuTitle.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMenuTitle.Label = "Tên";
            this.txtMenuTitle.Location = new System.Drawing.Point(4, 43);
            this.txtMenuTitle.MaxLength = 0;
            this.txtMenuTitle.Name = "txtMenuTitle";
            this.txtMenuTitle.PasswordChar = '\0';
            this.txtMenuTitle.Size = new System.Drawing.Size(507, 29);
            this.txtMenuTitle.TabIndex = 81;
            this.txtMenuTitle.aaTextChanged += new aaTextChangedEventHandler(this.txtMenuTitle_aaTextChanged);
            //
            // tabStrip
            //
            this.tabStrip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabStrip.BorderColor = Color.FromArgb(226, 232, 240);
            this.tabStrip.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tabStrip.HoverBackColor = Color.FromArgb(248, 250, 252);
            this.tabStrip.Location = new System.Drawing.Point(4, 102);
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.SelectedColor = Color.FromArgb(0, 174, 219);
            this.tabStrip.Size = new System.Drawing.Size(1267, 36);
            this.tabStrip.TabIndex = 10026;
            this.tabStrip.TextColor = Color.FromArgb(71, 85, 105);
            //
            // tabContent
            //
            this.tabContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabContent.Controls.Add(this.pageControls);
            this.tabContent.Controls.Add(this.pageCombos);
            this.tabContent.Location = new System.Drawing.Point(4, 140);
            this.tabContent.Name = "tabContent";
            this.tabContent.SelectedIndex = 0;
            this.tabContent.Size = new System.Drawing.Size(1267, 625);
            this.tabContent.TabIndex = 10030;
            //
            // pageControls
            //
            this.pageControls.BackColor = Color.White;
            this.pageControls.Location = new System.Drawing.Point(4, 22);
            this.pageControls.Name = "pageControls";
            this.pageControls.Size = new System.Drawing.Size(1259, 599);
            this.pageControls.TabIndex = 0;
            this.pageControls.Text = "Controls";
            //
            // pageCombos
            //
            this.pageCombos.BackColor = Color.White;
            this.pageCombos.Location = new System.Drawing.Point(4, 22);
            this.pageCombos.Name = "pageCombos";
            this.pageCombos.Size = new System.Drawing.Size(1259, 599);
            this.pageCombos.TabIndex = 1;
            this.pageCombos.Text = "Lưới combo";
            //
            // FormSetting
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = Color.White;
            this.Controls.Add(this.tabContent);
            this.Controls.Add(this.tabStrip);
            this.Controls.Add(this.grpFormInfo);
            this.Controls.Add(this.lblLine);
            this.Name = "FormSetting";
            this.Size = new System.Drawing.Size(1278, 770);
            this.Load += new System.EventHandler(this.FrmMenuForm_Load);
            this.grpFormInfo.ResumeLayout(false);
            this.tabContent.ResumeLayout(false);
            this.ResumeLayout(false);

          }

        #endregion

        private Label lblLine;
        private GroupBox grpFormInfo;
        private TextEditor txtMenuName;
        private TextEditor txtMenuTitle;
        private TextEditor txtFormName;
        private FontAwesome.Sharp.NormalButton btnSaveMenuTitle;
        private FontAwesome.Sharp.NormalButton btnMoveModule;
        private SydaraComboBox cboNewModule;
        private FontAwesome.Sharp.NormalButton btnMoveMenu;
        private PrineVo.Controls.FlatTabStrip tabStrip;
        private TabControl tabContent;
        private TabPage pageControls;
        private TabPage pageCombos;
        private FormSettingControl pnlFormControls = new FormSettingControl { Name = "pnlFormControls" };
        private FormSettingCombo pnlComboGrids = new FormSettingCombo { Name = "pnlComboGrids" };

    }
}
