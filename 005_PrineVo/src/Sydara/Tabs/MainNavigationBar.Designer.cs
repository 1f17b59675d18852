namespace Sydara.Tabs
{
    partial class MainNavigationBar
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.moduleToolStrip = new PrineVo.Controls.Panels.SydaraToolstrip(this.components);
            this.homeButton = new FontAwesome.Sharp.IconDropDownButton();
            this.calculatorButton = new FontAwesome.Sharp.IconToolStripButton();
            this.fileManagerButton = new FontAwesome.Sharp.IconToolStripButton();
            this.moduleToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // moduleToolStrip
            // 
            this.moduleToolStrip.BackColor = System.Drawing.Color.White;
            this.moduleToolStrip.CanOverflow = false;
            this.moduleToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.moduleToolStrip.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.moduleToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.SizeToFit;
            this.moduleToolStrip.IsLoadModule = false;
            this.moduleToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.homeButton,
            this.calculatorButton,
            this.fileManagerButton});
            this.moduleToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.moduleToolStrip.Location = new System.Drawing.Point(0, 0);
            this.moduleToolStrip.Margin = new System.Windows.Forms.Padding(0, 0, 18, 0);
            this.moduleToolStrip.Name = "moduleToolStrip";
            this.moduleToolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.moduleToolStrip.ShowItemToolTips = true;
            this.moduleToolStrip.Size = new System.Drawing.Size(53, 26);
            this.moduleToolStrip.TabIndex = 0;
            this.moduleToolStrip.Tag = "N";
            this.moduleToolStrip.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // homeButton
            // 
            this.homeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.homeButton.IconChar = FontAwesome.Sharp.IconChar.HomeLg;
            this.homeButton.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.homeButton.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.homeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.homeButton.Name = "tlsHome";
            this.homeButton.Size = new System.Drawing.Size(29, 23);
            this.homeButton.Text = "Trang chủ";
            this.homeButton.ToolTipText = "Trang chủ";
            this.homeButton.Click += new System.EventHandler(this.homeButton_Click);
            // 
            // calculatorButton
            // 
            this.calculatorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.calculatorButton.IconChar = FontAwesome.Sharp.IconChar.Calculator;
            this.calculatorButton.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.calculatorButton.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.calculatorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calculatorButton.Name = "tlsCal";
            this.calculatorButton.Size = new System.Drawing.Size(23, 23);
            this.calculatorButton.Text = "Máy tính";
            this.calculatorButton.ToolTipText = "Máy tính";
            this.calculatorButton.Click += new System.EventHandler(this.calculatorButton_Click);
            // 
            // fileManagerButton
            // 
            this.fileManagerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileManagerButton.IconChar = FontAwesome.Sharp.IconChar.FolderOpen;
            this.fileManagerButton.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.fileManagerButton.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.fileManagerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fileManagerButton.Name = "tlsFileManager";
            this.fileManagerButton.Size = new System.Drawing.Size(23, 23);
            this.fileManagerButton.Text = "Quản lý file";
            this.fileManagerButton.ToolTipText = "Quản lý file";
            this.fileManagerButton.Click += new System.EventHandler(this.fileManagerButton_Click);
            // 
            // MainNavigationBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.moduleToolStrip);
            this.Margin = System.Windows.Forms.Padding.Empty;
            this.Name = "MainNavigationBar";
            this.Size = new System.Drawing.Size(53, 26);
            this.moduleToolStrip.ResumeLayout(false);
            this.moduleToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private PrineVo.Controls.Panels.SydaraToolstrip moduleToolStrip;
        private FontAwesome.Sharp.IconDropDownButton homeButton;
        private FontAwesome.Sharp.IconToolStripButton calculatorButton;
        private FontAwesome.Sharp.IconToolStripButton fileManagerButton;
    }
}
