using MetroFramework.Controls;

namespace PrineVo
{
    partial class SearchComboBox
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
            if (disposing)
            {
                // Unsubscribe from timer event
                _searchDebounceTimer.Stop();
                _searchDebounceTimer.Tick -= SearchDebounceTimer_Tick;
                _searchDebounceTimer.Dispose();

                // Unsubscribe from BindingSource event
                _BindingSource.ListChanged -= BindingSource_ListChanged;

                // Unsubscribe all cascade subscriptions from controls
                foreach (var kvp in cascadeSubscriptions)
                {
                    if (kvp.Key != null && !kvp.Key.IsDisposed)
                    {
                        this.ValueChanged -= kvp.Value;
                    }
                }

                cascadeSubscriptions.Clear();
                _DataSource = null;
                _ownsDataSource = false;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            try
            {
                this.aaClickAddNew = null;
                this.aaItemChanged = null;
                this.ValueChanged = null;
                this.OnSelectedItem = null;
                cancellationToken.Cancel();
                cancellationToken.Dispose();
                if (sqlParams != null)
                {
                    sqlParams.Dispose();
                }
            }
            catch (System.Exception ee)
            {
                LogError(ee);
            }

            try
            {
                if (dropdown != null)
                {
                    dropdown.Dispose();
                    dropdown = null;
                }
            }
            catch (System.Exception ee)
            {
                LogError(ee);
            }

            try
            {
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
            catch (System.Exception ee)
            {
                LogError(ee);
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchComboBox));
            this.txtSearch = new MetroFramework.Controls.MetroTextBox();
            this.lblLabel = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.ctmTileContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTileMenuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsHideControl = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDropDown = new FontAwesome.Sharp.IconButton();
            this.ctmTileContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtSearch.BackColor = System.Drawing.Color.White;
            // 
            // txtSearch.CustomButton
            // 
            this.txtSearch.CustomButton.Image = null;
            this.txtSearch.CustomButton.Location = new System.Drawing.Point(256, 1);
            this.txtSearch.CustomButton.Name = "";
            this.txtSearch.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtSearch.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearch.CustomButton.TabIndex = 1;
            this.txtSearch.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearch.CustomButton.UseSelectable = true;
            this.txtSearch.CustomButton.UseStyleColors = false;
            this.txtSearch.CustomButton.BackColor = System.Drawing.Color.White;
            this.txtSearch.CustomButton.Visible = false;
            this.txtSearch.Lines = new string[0];
            this.txtSearch.Location = new System.Drawing.Point(85, 0);
            this.txtSearch.Margin = new System.Windows.Forms.Padding(0);
            this.txtSearch.MaxLength = 32767;
            this.txtSearch.MinimumSize = new System.Drawing.Size(6, 23);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.PasswordChar = '\0';
            this.txtSearch.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSearch.SelectedText = "";
            this.txtSearch.SelectionLength = 0;
            this.txtSearch.SelectionStart = 0;
            this.txtSearch.ShortcutsEnabled = true;
            this.txtSearch.ShowClearButton = true;
            this.txtSearch.Size = new System.Drawing.Size(280, 25);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.UseSelectable = true;
            this.txtSearch.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtSearch.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtSearch.DoubleClick += new System.EventHandler(this.txtSearch_DoubleClick);
            this.txtSearch.Enter += new System.EventHandler(this.txtSearch_Enter);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            this.txtSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyUp);
            this.txtSearch.Leave += new System.EventHandler(this.txtSearch_Leave);
            this.txtSearch.Validated += new System.EventHandler(this.txtSearch_Validated);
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
            this.lblLabel.Text = "";
            this.lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.tlsTileMenuRename, this.tlsHideControl});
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
            this.btnDropDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnDropDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnDropDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDropDown.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.btnDropDown.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnDropDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDropDown.IconSize = 13;
            this.btnDropDown.Location = new System.Drawing.Point(367, 1);
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.Size = new System.Drawing.Size(26, 23);
            this.btnDropDown.TabIndex = 8;
            this.btnDropDown.TabStop = false;
            this.btnDropDown.UseVisualStyleBackColor = false;
            this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
            // 
            // SearchComboBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ContextMenuStrip = this.ctmTileContextMenu;
            this.Controls.Add(this.btnDropDown);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.lblLabel);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "SearchComboBox";
            this.Size = new System.Drawing.Size(395, 25);
            this.BackColorChanged += new System.EventHandler(this.SearchComboBox_BackColorChanged);
            this.FontChanged += new System.EventHandler(this.SearchComboBox_FontChanged);
            this.Enter += new System.EventHandler(this.SearchComboBox_Enter);
            this.Resize += new System.EventHandler(this.SearchComboBox_Resize);
            this.ctmTileContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private MetroTextBox txtSearch;
        private System.Windows.Forms.Label lblLabel;
        private FontAwesome.Sharp.IconButton btnDropDown;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ContextMenuStrip ctmTileContextMenu;
        private System.Windows.Forms.ToolStripMenuItem tlsTileMenuRename;
        private System.Windows.Forms.ToolStripMenuItem tlsHideControl;

    }
}
