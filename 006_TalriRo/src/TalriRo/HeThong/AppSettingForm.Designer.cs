namespace TalriRo.HeThong
{
    partial class AppSettingForm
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
            this.flpMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // flpMenu
            // 
            this.flpMenu.Location = new System.Drawing.Point(8, 51);
            this.flpMenu.Name = "flpMenu";
            this.flpMenu.Size = new System.Drawing.Size(194, 653);
            this.flpMenu.TabIndex = 1504;
            // 
            // pnlContent
            // 
            this.pnlContent.Location = new System.Drawing.Point(202, 52);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(1202, 654);
            this.pnlContent.TabIndex = 1505;
            // 
            // AppSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1408, 713);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.flpMenu);
            this.Name = "AppSettingForm";
            this.Text = "AppSettingForm";
            this.Load += new System.EventHandler(this.AppSettingForm_Load);
            this.Controls.SetChildIndex(this.flpMenu, 0);
            this.Controls.SetChildIndex(this.pnlContent, 0);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flpMenu;
        private System.Windows.Forms.Panel pnlContent;
    }
}
