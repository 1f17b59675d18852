using MetroFramework.Controls;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo
{
    partial class SydaraComboBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MetroTextBox txtName;
        private Label lblLabel;
        private MetroTextBox txtCode;
        private FontAwesome.Sharp.IconButton btnDropDown;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ContextMenuStrip ctmTileContextMenu;
        private System.Windows.Forms.ToolStripMenuItem tlsTileMenuRename;
        private System.Windows.Forms.ToolStripMenuItem tlsHideControl;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraComboBox));
            this.txtName = new MetroFramework.Controls.MetroTextBox();
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtCode = new MetroFramework.Controls.MetroTextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.ctmTileContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTileMenuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsHideControl = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDropDown = new FontAwesome.Sharp.IconButton();
            this.ctmTileContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtName.BackColor = System.Drawing.Color.White;
            // 
            // 
            // 
            this.txtName.CustomButton.Image = null;
            this.txtName.CustomButton.Location = new System.Drawing.Point(177, 1);
            this.txtName.CustomButton.Name = "";
            this.txtName.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtName.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtName.CustomButton.TabIndex = 1;
            this.txtName.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtName.CustomButton.UseSelectable = true;
            this.txtName.CustomButton.UseStyleColors = true;
            this.txtName.CustomButton.Visible = false;
            this.txtName.Lines = new string[0];
            this.txtName.Location = new System.Drawing.Point(195, 0);
            this.txtName.Margin = new System.Windows.Forms.Padding(0);
            this.txtName.MaxLength = 32767;
            this.txtName.MinimumSize = new System.Drawing.Size(6, 23);
            this.txtName.Name = "txtName";
            this.txtName.PasswordChar = '\0';
            this.txtName.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtName.SelectedText = "";
            this.txtName.SelectionLength = 0;
            this.txtName.SelectionStart = 0;
            this.txtName.ShortcutsEnabled = true;
            this.txtName.ShowClearButton = true;
            this.txtName.Size = new System.Drawing.Size(201, 25);
            this.txtName.TabIndex = 111;
            this.txtName.TabStop = false;
            this.txtName.UseSelectable = true;
            this.txtName.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtName.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtName.SizeChanged += new System.EventHandler(this.txtName_SizeChanged);
            this.txtName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCode_KeyUp);
            this.txtName.Leave += new System.EventHandler(this.txtCode_Leave);
            // 
            // lblLabel
            // 
            this.lblLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLabel.BackColor = System.Drawing.Color.White;
            this.lblLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblLabel.Location = new System.Drawing.Point(0, 3);
            this.lblLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblLabel.Size = new System.Drawing.Size(85, 21);
            this.lblLabel.TabIndex = 6;
            this.lblLabel.Text = "Label1";
            this.lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCode
            // 
            this.txtCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.txtCode.BackColor = System.Drawing.Color.White;
            // 
            // 
            // 
            this.txtCode.CustomButton.Image = null;
            this.txtCode.CustomButton.Location = new System.Drawing.Point(87, 1);
            this.txtCode.CustomButton.Name = "";
            this.txtCode.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtCode.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtCode.CustomButton.TabIndex = 1;
            this.txtCode.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtCode.CustomButton.UseSelectable = true;
            this.txtCode.CustomButton.UseStyleColors = true;
            this.txtCode.CustomButton.Visible = false;
            this.txtCode.Lines = new string[0];
            this.txtCode.Location = new System.Drawing.Point(85, 0);
            this.txtCode.Margin = new System.Windows.Forms.Padding(0);
            this.txtCode.MaxLength = 32767;
            this.txtCode.MinimumSize = new System.Drawing.Size(5, 23);
            this.txtCode.Name = "txtCode";
            this.txtCode.PasswordChar = '\0';
            this.txtCode.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtCode.SelectedText = "";
            this.txtCode.SelectionLength = 0;
            this.txtCode.SelectionStart = 0;
            this.txtCode.ShortcutsEnabled = true;
            this.txtCode.Size = new System.Drawing.Size(111, 25);
            this.txtCode.TabIndex = 1;
            this.txtCode.UseSelectable = true;
            this.txtCode.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtCode.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtCode.Click += new System.EventHandler(this.txtName_Click);
            this.txtCode.DoubleClick += new System.EventHandler(this.txtCode_DoubleClick);
            this.txtCode.Enter += new System.EventHandler(this.txtCode_Enter);
            this.txtCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCode_KeyUp);
            this.txtCode.Leave += new System.EventHandler(this.txtCode_Leave);
            this.txtCode.Validated += new System.EventHandler(this.txtCode_Validated);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // ctmTileContextMenu
            // 
            this.ctmTileContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmTileContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTileMenuRename,
            this.tlsHideControl});
            this.ctmTileContextMenu.Name = "ctmSettingActions";
            this.ctmTileContextMenu.Size = new System.Drawing.Size(129, 80);
            // 
            // tlsTileMenuRename
            // 
            this.tlsTileMenuRename.BackColor = System.Drawing.Color.White;
            this.tlsTileMenuRename.Image = ((System.Drawing.Image)(resources.GetObject("tlsTileMenuRename.Image")));
            this.tlsTileMenuRename.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTileMenuRename.Name = "tlsTileMenuRename";
            this.tlsTileMenuRename.Size = new System.Drawing.Size(128, 38);
            this.tlsTileMenuRename.Text = "Đổi tên";
            this.tlsTileMenuRename.Click += new System.EventHandler(this.tlsTileMenuRename_Click);
            // 
            // tlsHideControl
            // 
            this.tlsHideControl.BackColor = System.Drawing.Color.White;
            this.tlsHideControl.Image = ((System.Drawing.Image)(resources.GetObject("tlsHideControl.Image")));
            this.tlsHideControl.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsHideControl.Name = "tlsHideControl";
            this.tlsHideControl.Size = new System.Drawing.Size(128, 38);
            this.tlsHideControl.Text = "Ẩn";
            this.tlsHideControl.Click += new System.EventHandler(this.tlsHideControl_Click);
            // 
            // btnDropDown
            // 
            this.btnDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnDropDown.BackColor = System.Drawing.Color.White;
            this.btnDropDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDropDown.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnDropDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDropDown.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.btnDropDown.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnDropDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDropDown.IconSize = 22;
            this.btnDropDown.Location = new System.Drawing.Point(362, 1);
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.Size = new System.Drawing.Size(26, 23);
            this.btnDropDown.TabIndex = 8;
            this.btnDropDown.TabStop = false;
            this.btnDropDown.UseVisualStyleBackColor = false;
            this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
            // 
            // SydaraComboBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ContextMenuStrip = this.ctmTileContextMenu;
            this.Controls.Add(this.btnDropDown);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblLabel);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "SydaraComboBox";
            this.Size = new System.Drawing.Size(395, 25);
            this.BackColorChanged += new System.EventHandler(this.SydaraComboBox_BackColorChanged);
            this.FontChanged += new System.EventHandler(this.SydaraComboBox_FontChanged);
            this.Enter += new System.EventHandler(this.SydaraComboBox_Enter);
            this.Resize += new System.EventHandler(this.MultiColumComboBox_Resize);
            this.ctmTileContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
