namespace PrineVo.Controls
{
    partial class LiveTileItem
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.linkAvatar = new MetroFramework.Controls.MetroLink();
            this.tileText = new MetroSet_UI.Controls.MetroSetTile();
            this.SuspendLayout();
            // 
            // linkAvatar
            // 
            this.linkAvatar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(181)))), ((int)(((byte)(248)))));
            this.linkAvatar.Dock = System.Windows.Forms.DockStyle.Left;
            this.linkAvatar.Location = new System.Drawing.Point(7, 7);
            this.linkAvatar.Margin = new System.Windows.Forms.Padding(0);
            this.linkAvatar.Name = "linkAvatar";
            this.linkAvatar.Size = new System.Drawing.Size(39, 39);
            this.linkAvatar.TabIndex = 0;
            this.linkAvatar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkAvatar.UseCustomBackColor = true;
            this.linkAvatar.UseSelectable = true;
            this.linkAvatar.Click += new System.EventHandler(this.LinkAvatar_Click);
            this.linkAvatar.MouseEnter += new System.EventHandler(this.LinkAvatar_MouseEnter);
            this.linkAvatar.MouseLeave += new System.EventHandler(this.LinkAvatar_MouseLeave);
            // 
            // tileText
            // 
            this.tileText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tileText.DisabledBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(247)))));
            this.tileText.DisabledBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(247)))));
            this.tileText.DisabledForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(29)))), ((int)(((byte)(41)))));
            this.tileText.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.tileText.HoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(247)))));
            this.tileText.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.tileText.HoverTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(29)))), ((int)(((byte)(41)))));
            this.tileText.Location = new System.Drawing.Point(47, 7);
            this.tileText.Margin = new System.Windows.Forms.Padding(0);
            this.tileText.MinimumSize = new System.Drawing.Size(0, 20);
            this.tileText.MouseState = MetroSet_UI.Enums.MouseMode.Normal;
            this.tileText.Name = "tileText";
            this.tileText.NormalBorderColor = System.Drawing.Color.White;
            this.tileText.NormalColor = System.Drawing.Color.White;
            this.tileText.NormalTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.tileText.PressBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(247)))));
            this.tileText.PressColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(247)))));
            this.tileText.PressTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(29)))), ((int)(((byte)(41)))));
            this.tileText.Size = new System.Drawing.Size(298, 39);
            this.tileText.Style = MetroSet_UI.Design.Style.Custom;
            this.tileText.StyleManager = null;
            this.tileText.TabIndex = 1;
            this.tileText.Text = "Live Tile Text";
            this.tileText.ThemeAuthor = "Narwin";
            this.tileText.ThemeName = "MetroDark";
            this.tileText.TileAlign = MetroSet_UI.Enums.TileAlign.Topleft;
            this.tileText.Click += new System.EventHandler(this.TileText_Click);
            this.tileText.MouseEnter += new System.EventHandler(this.TileText_MouseEnter);
            this.tileText.MouseLeave += new System.EventHandler(this.TileText_MouseLeave);
            // 
            // LiveTileItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.linkAvatar);
            this.Controls.Add(this.tileText);
            this.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "LiveTileItem";
            this.Padding = new System.Windows.Forms.Padding(7);
            this.Size = new System.Drawing.Size(356, 53);
            this.Click += new System.EventHandler(this.LiveTileItem_Click);
            this.MouseEnter += new System.EventHandler(this.LiveTileItem_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.LiveTileItem_MouseLeave);
            this.ResumeLayout(false);

        }

        #endregion

        private MetroFramework.Controls.MetroLink linkAvatar;
        private MetroSet_UI.Controls.MetroSetTile tileText;
    }
}
