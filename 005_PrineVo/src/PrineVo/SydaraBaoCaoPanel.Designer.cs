namespace PrineVo
{
    partial class SydaraBaoCaoPanel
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
            this.flpRightTiles = new System.Windows.Forms.FlowLayoutPanel();
            this.grpTiles = new MetroFramework.Controls.MetroGroupBox();
            this.flpLeftModules = new System.Windows.Forms.FlowLayoutPanel();
            this.grpTiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpRightTiles
            // 
            this.flpRightTiles.AutoScroll = true;
            this.flpRightTiles.BackColor = System.Drawing.Color.White;
            this.flpRightTiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpRightTiles.Location = new System.Drawing.Point(3, 22);
            this.flpRightTiles.Name = "flpRightTiles";
            this.flpRightTiles.Tag = "n";
            this.flpRightTiles.Size = new System.Drawing.Size(798, 453);
            this.flpRightTiles.TabIndex = 103;
            // 
            // grpTiles
            // 
            this.grpTiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTiles.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpTiles.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Shadow;
            this.grpTiles.Controls.Add(this.flpRightTiles);
            this.grpTiles.DrawBottomLine = false;
            this.grpTiles.DrawShadows = false;
            this.grpTiles.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpTiles.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpTiles.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpTiles.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.grpTiles.Location = new System.Drawing.Point(206, 4);
            this.grpTiles.Name = "grpTiles";
            this.grpTiles.PaintDefault = false;
            this.grpTiles.Size = new System.Drawing.Size(726, 478);
            this.grpTiles.Style = MetroFramework.MetroColorStyle.Blue;
            this.grpTiles.StyleManager = null;
            this.grpTiles.TabIndex = 105;
            this.grpTiles.TabStop = false;
            this.grpTiles.Text = "Báo cáo";
            this.grpTiles.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpTiles.UseStyleColors = true;
            // 
            // flpLeftModules
            // 
            this.flpLeftModules.BackColor = System.Drawing.Color.White;
            this.flpLeftModules.Dock = System.Windows.Forms.DockStyle.Left;
            this.flpLeftModules.Location = new System.Drawing.Point(0, 0);
            this.flpLeftModules.Name = "flpLeftModules";
            this.flpLeftModules.Padding = new System.Windows.Forms.Padding(4, 10, 4, 10);
            this.flpLeftModules.Tag = "n";
            this.flpLeftModules.Size = new System.Drawing.Size(200, 492);
            this.flpLeftModules.TabIndex = 104;
            // 
            // SydaraBaoCaoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpTiles);
            this.Controls.Add(this.flpLeftModules);
            this.Name = "SydaraBaoCaoPanel";
            this.Size = new System.Drawing.Size(938, 492);
            this.Load += new System.EventHandler(this.SydaraBaoCaoPanel_Load);
            this.SizeChanged += new System.EventHandler(this.SydaraBaoCaoPanel_SizeChanged);
            this.StyleChanged += new System.EventHandler(this.SydaraBaoCaoPanel_StyleChanged);
            this.Controls.SetChildIndex(this.flpLeftModules, 0);
            this.Controls.SetChildIndex(this.grpTiles, 0);
            this.grpTiles.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flpRightTiles;
        private MetroFramework.Controls.MetroGroupBox grpTiles;
        private System.Windows.Forms.FlowLayoutPanel flpLeftModules;
    }
}
