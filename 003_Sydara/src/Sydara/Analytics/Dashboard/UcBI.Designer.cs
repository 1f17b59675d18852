namespace Sydara.Analytics.Dashboard
{
    partial class UcBI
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
            this.flpTop = new System.Windows.Forms.FlowLayoutPanel();
            this.lblDashboard = new System.Windows.Forms.Label();
            this.cboDashboard = new System.Windows.Forms.ComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.flpCharts = new System.Windows.Forms.FlowLayoutPanel();
            this.flpTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpTop
            // 
            this.flpTop.AutoSize = true;
            this.flpTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpTop.BackColor = System.Drawing.Color.White;
            this.flpTop.Controls.Add(this.lblDashboard);
            this.flpTop.Controls.Add(this.cboDashboard);
            this.flpTop.Controls.Add(this.btnRefresh);
            this.flpTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpTop.Name = "flpTop";
            this.flpTop.Padding = new System.Windows.Forms.Padding(8, 6, 8, 6);
            this.flpTop.TabIndex = 0;
            // 
            // lblDashboard
            // 
            this.lblDashboard.AutoSize = true;
            this.lblDashboard.Margin = new System.Windows.Forms.Padding(3, 9, 3, 3);
            this.lblDashboard.Name = "lblDashboard";
            this.lblDashboard.Text = "Dashboard";
            // 
            // cboDashboard
            // 
            this.cboDashboard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDashboard.Margin = new System.Windows.Forms.Padding(3, 6, 12, 3);
            this.cboDashboard.Name = "cboDashboard";
            this.cboDashboard.Size = new System.Drawing.Size(240, 23);
            this.cboDashboard.TabIndex = 1;
            this.cboDashboard.SelectedIndexChanged += new System.EventHandler(this.cboDashboard_SelectedIndexChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 26);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Xem";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // flpCharts
            // 
            this.flpCharts.AutoScroll = true;
            this.flpCharts.BackColor = System.Drawing.Color.FromArgb(241, 245, 249);
            this.flpCharts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpCharts.Name = "flpCharts";
            this.flpCharts.Padding = new System.Windows.Forms.Padding(6);
            this.flpCharts.TabIndex = 3;
            this.flpCharts.Resize += new System.EventHandler(this.flpCharts_Resize);
            // 
            // UcBI
            // 
            this.Controls.Add(this.flpCharts);
            this.Controls.Add(this.flpTop);
            this.Name = "UcBI";
            this.Size = new System.Drawing.Size(1000, 640);
            this.flpTop.ResumeLayout(false);
            this.flpTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flpTop;
        private System.Windows.Forms.Label lblDashboard;
        private System.Windows.Forms.ComboBox cboDashboard;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.FlowLayoutPanel flpCharts;
    }
}
