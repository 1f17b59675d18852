namespace PrineVo.Controls.Panel
{
  partial class SydaraSidebar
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
      this.btnClose = new MetroFramework.Controls.MetroLink();
      this.pnlIems = new System.Windows.Forms.FlowLayoutPanel();
      this.lineTop = new MetroFramework.Controls.MetroTile();
      this.SuspendLayout();
      // 
      // btnClose
      // 
      this.btnClose.BackColor = System.Drawing.Color.FromArgb(0, 53, 92);
      this.btnClose.Dock = System.Windows.Forms.DockStyle.Top;
      this.btnClose.FontSize = MetroFramework.MetroLinkSize.Tall;
      this.btnClose.ForeColor = System.Drawing.Color.White;
      this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnClose.ImageSize = 32;
      this.btnClose.Location = new System.Drawing.Point(0, 0);
      this.btnClose.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(145, 40);
      this.btnClose.Style = (MetroFramework.MetroColorStyle)17;
      this.btnClose.TabIndex = 0;
      this.btnClose.Text = "SYDARA";
      this.btnClose.UseCustomBackColor = true;
      this.btnClose.UseCustomForeColor = true;
      this.btnClose.UseSelectable = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // pnlIems
      // 
      this.pnlIems.AutoScroll = true;
      this.pnlIems.BackColor = System.Drawing.Color.FromArgb(0, 53, 92);
      this.pnlIems.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlIems.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.pnlIems.Location = new System.Drawing.Point(0, 40);
      this.pnlIems.Margin = new System.Windows.Forms.Padding(0);
      this.pnlIems.Name = "pnlIems";
      this.pnlIems.Size = new System.Drawing.Size(145, 597);
      this.pnlIems.TabIndex = 18;
      // 
      // lineTop
      // 
      this.lineTop.ActiveControl = null;
      this.lineTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
      this.lineTop.Location = new System.Drawing.Point(143, 0);
      this.lineTop.Margin = new System.Windows.Forms.Padding(0);
      this.lineTop.Name = "lineTop";
      this.lineTop.Size = new System.Drawing.Size(1, 4000);
      this.lineTop.TabIndex = 19;
      this.lineTop.UseSelectable = true;
      this.lineTop.UseStyleColors = true;
      // 
      // SydaraSidebar
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.FromArgb(0, 53, 92);
      this.Controls.Add(this.lineTop);
      this.Controls.Add(this.pnlIems);
      this.Controls.Add(this.btnClose);
      this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "SydaraSidebar";
      this.Size = new System.Drawing.Size(145, 637);
      this.Style = (MetroFramework.MetroColorStyle)17;
      this.UseCustomBackColor = true;
      this.UseStyleColors = true;
      this.Load += new System.EventHandler(this.SydaraSidebar_Load);
      this.StyleChanged += new System.EventHandler(this.SydaraSidebar_StyleChanged);
      this.ResumeLayout(false);
    }

    protected MetroFramework.Controls.MetroLink btnClose;
    private System.Windows.Forms.FlowLayoutPanel pnlIems;
    private MetroFramework.Controls.MetroTile lineTop;
  }
}
