namespace TalriRo.Modules
{
    partial class SydaraHomePanel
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
            this.flpBottomLinks = new System.Windows.Forms.FlowLayoutPanel();
            this.webHomeBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // flpBottomLinks
            // 
            this.flpBottomLinks.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flpBottomLinks.Location = new System.Drawing.Point(1, 505);
            this.flpBottomLinks.Name = "flpBottomLinks";
            this.flpBottomLinks.Size = new System.Drawing.Size(896, 30);
            this.flpBottomLinks.TabIndex = 99;
            // 
            // webHomeBrowser
            // 
            this.webHomeBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webHomeBrowser.Location = new System.Drawing.Point(1, 1);
            this.webHomeBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webHomeBrowser.Name = "webHomeBrowser";
            this.webHomeBrowser.ScriptErrorsSuppressed = true;
            this.webHomeBrowser.Size = new System.Drawing.Size(896, 504);
            this.webHomeBrowser.TabIndex = 100;
            this.webHomeBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // SydaraHomePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(177)))), ((int)(((byte)(225)))));
            this.Controls.Add(this.webHomeBrowser);
            this.Controls.Add(this.flpBottomLinks);
            this.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.Name = "SydaraHomePanel";
            this.Size = new System.Drawing.Size(898, 536);
            this.Load += new System.EventHandler(this.SydaraHomePanel_Load);
            this.Controls.SetChildIndex(this.flpBottomLinks, 0);
            this.Controls.SetChildIndex(this.webHomeBrowser, 0);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flpBottomLinks;
        private System.Windows.Forms.WebBrowser webHomeBrowser;
    }
}
