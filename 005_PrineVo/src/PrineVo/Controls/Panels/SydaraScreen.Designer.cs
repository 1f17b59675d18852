namespace PrineVo.Controls.Panels
{
    partial class SydaraScreen
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpTopGroup = new MetroFramework.Controls.MetroGroupBox();
            this.flpTop = new System.Windows.Forms.FlowLayoutPanel();
            this.grpBottomGroup = new MetroFramework.Controls.MetroGroupBox();
            this.flpBottom = new System.Windows.Forms.FlowLayoutPanel();
            this.grpRightGroup = new MetroFramework.Controls.MetroGroupBox();
            this.flpRight = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlWorkspace = new System.Windows.Forms.TableLayoutPanel();
            this.tooltip = new MetroFramework.Drawing.Html.HtmlToolTip();
            this.lblBorderLineBottom = new System.Windows.Forms.Label();
            this.grpTopGroup.SuspendLayout();
            this.grpBottomGroup.SuspendLayout();
            this.grpRightGroup.SuspendLayout();
            this.pnlWorkspace.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTopGroup
            // 
            this.grpTopGroup.AutoSize = true;
            this.grpTopGroup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpTopGroup.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Top;
            this.grpTopGroup.Controls.Add(this.flpTop);
            this.grpTopGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpTopGroup.DrawBottomLine = false;
            this.grpTopGroup.DrawShadows = false;
            this.grpTopGroup.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpTopGroup.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpTopGroup.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpTopGroup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.grpTopGroup.Location = new System.Drawing.Point(2, 2);
            this.grpTopGroup.Margin = new System.Windows.Forms.Padding(2);
            this.grpTopGroup.MinimumSize = new System.Drawing.Size(400, 150);
            this.grpTopGroup.Name = "grpTopGroup";
            this.grpTopGroup.Padding = new System.Windows.Forms.Padding(2);
            this.grpTopGroup.PaintDefault = false;
            this.grpTopGroup.Size = new System.Drawing.Size(580, 160);
            this.grpTopGroup.Style = MetroFramework.MetroColorStyle.Blue;
            this.grpTopGroup.StyleManager = null;
            this.grpTopGroup.TabIndex = 0;
            this.grpTopGroup.TabStop = false;
            this.grpTopGroup.Text = "Nhập liệu";
            this.grpTopGroup.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpTopGroup.UseStyleColors = true;
            // 
            // flpTop
            // 
            this.flpTop.AutoScroll = true;
            this.flpTop.BackColor = System.Drawing.Color.White;
            this.flpTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpTop.Location = new System.Drawing.Point(2, 21);
            this.flpTop.Margin = new System.Windows.Forms.Padding(0);
            this.flpTop.Name = "flpTop";
            this.flpTop.Size = new System.Drawing.Size(576, 137);
            this.flpTop.TabIndex = 0;
            // 
            // grpBottomGroup
            // 
            this.grpBottomGroup.AutoSize = true;
            this.grpBottomGroup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpBottomGroup.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Top;
            this.grpBottomGroup.Controls.Add(this.flpBottom);
            this.grpBottomGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBottomGroup.DrawBottomLine = false;
            this.grpBottomGroup.DrawShadows = false;
            this.grpBottomGroup.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpBottomGroup.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpBottomGroup.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpBottomGroup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.grpBottomGroup.Location = new System.Drawing.Point(2, 166);
            this.grpBottomGroup.Margin = new System.Windows.Forms.Padding(2);
            this.grpBottomGroup.MinimumSize = new System.Drawing.Size(400, 150);
            this.grpBottomGroup.Name = "grpBottomGroup";
            this.grpBottomGroup.Padding = new System.Windows.Forms.Padding(2);
            this.grpBottomGroup.PaintDefault = false;
            this.grpBottomGroup.Size = new System.Drawing.Size(580, 244);
            this.grpBottomGroup.Style = MetroFramework.MetroColorStyle.Blue;
            this.grpBottomGroup.StyleManager = null;
            this.grpBottomGroup.TabIndex = 1;
            this.grpBottomGroup.TabStop = false;
            this.grpBottomGroup.Text = "Bảng kê";
            this.grpBottomGroup.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpBottomGroup.UseStyleColors = true;
            // 
            // flpBottom
            // 
            this.flpBottom.AutoScroll = true;
            this.flpBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpBottom.Location = new System.Drawing.Point(2, 21);
            this.flpBottom.Margin = new System.Windows.Forms.Padding(0);
            this.flpBottom.Name = "flpBottom";
            this.flpBottom.Size = new System.Drawing.Size(576, 221);
            this.flpBottom.TabIndex = 1;
            // 
            // grpRightGroup
            // 
            this.grpRightGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpRightGroup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpRightGroup.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Left;
            this.grpRightGroup.Controls.Add(this.flpRight);
            this.grpRightGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpRightGroup.DrawBottomLine = false;
            this.grpRightGroup.DrawShadows = false;
            this.grpRightGroup.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpRightGroup.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpRightGroup.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpRightGroup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.grpRightGroup.Location = new System.Drawing.Point(586, 2);
            this.grpRightGroup.Margin = new System.Windows.Forms.Padding(2);
            this.grpRightGroup.MinimumSize = new System.Drawing.Size(250, 400);
            this.grpRightGroup.Name = "grpRightGroup";
            this.grpRightGroup.Padding = new System.Windows.Forms.Padding(2);
            this.grpRightGroup.PaintDefault = false;
            this.pnlWorkspace.SetRowSpan(this.grpRightGroup, 2);
            this.grpRightGroup.Size = new System.Drawing.Size(311, 408);
            this.grpRightGroup.Style = MetroFramework.MetroColorStyle.Blue;
            this.grpRightGroup.StyleManager = null;
            this.grpRightGroup.TabIndex = 2;
            this.grpRightGroup.TabStop = false;
            this.grpRightGroup.Text = "Báo cáo";
            this.grpRightGroup.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpRightGroup.UseStyleColors = true;
            // 
            // flpRight
            // 
            this.flpRight.AutoScroll = true;
            this.flpRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpRight.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpRight.Location = new System.Drawing.Point(2, 21);
            this.flpRight.MinimumSize = new System.Drawing.Size(250, 400);
            this.flpRight.Name = "flpRight";
            this.flpRight.Padding = new System.Windows.Forms.Padding(2);
            this.flpRight.Size = new System.Drawing.Size(307, 400);
            this.flpRight.TabIndex = 0;
            this.flpRight.WrapContents = false;
            // 
            // pnlWorkspace
            // 
            this.pnlWorkspace.ColumnCount = 2;
            this.pnlWorkspace.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65F));
            this.pnlWorkspace.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.pnlWorkspace.Controls.Add(this.grpBottomGroup, 0, 1);
            this.pnlWorkspace.Controls.Add(this.grpTopGroup, 0, 0);
            this.pnlWorkspace.Controls.Add(this.grpRightGroup, 1, 0);
            this.pnlWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWorkspace.Location = new System.Drawing.Point(0, 0);
            this.pnlWorkspace.Name = "pnlWorkspace";
            this.pnlWorkspace.RowCount = 2;
            this.pnlWorkspace.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.pnlWorkspace.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.pnlWorkspace.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.pnlWorkspace.Size = new System.Drawing.Size(899, 412);
            this.pnlWorkspace.TabIndex = 3;
            // 
            // tooltip
            // 
            this.tooltip.OwnerDraw = true;
            // 
            // lblBorderLineBottom
            // 
            this.lblBorderLineBottom.BackColor = System.Drawing.Color.LightBlue;
            this.lblBorderLineBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblBorderLineBottom.Location = new System.Drawing.Point(0, 411);
            this.lblBorderLineBottom.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblBorderLineBottom.Name = "lblBorderLineBottom";
            this.lblBorderLineBottom.Size = new System.Drawing.Size(899, 1);
            this.lblBorderLineBottom.TabIndex = 18;
            // 
            // SydaraScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblBorderLineBottom);
            this.Controls.Add(this.pnlWorkspace);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.Name = "SydaraScreen";
            this.Size = new System.Drawing.Size(899, 412);
            this.Style = MetroFramework.MetroColorStyle.Blue;
            this.UseCustomBackColor = true;
            this.UseCustomForeColor = true;
            this.UseStyleColors = true;
            this.Load += new System.EventHandler(this.SydaraScreen_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SydaraScreen_KeyDown);
            this.grpTopGroup.ResumeLayout(false);
            this.grpBottomGroup.ResumeLayout(false);
            this.grpRightGroup.ResumeLayout(false);
            this.pnlWorkspace.ResumeLayout(false);
            this.pnlWorkspace.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private MetroFramework.Controls.MetroGroupBox grpTopGroup;
        private System.Windows.Forms.FlowLayoutPanel flpTop;
        private System.Windows.Forms.FlowLayoutPanel flpBottom;
        private MetroFramework.Controls.MetroGroupBox grpBottomGroup;
        private MetroFramework.Controls.MetroGroupBox grpRightGroup;
        private System.Windows.Forms.TableLayoutPanel pnlWorkspace;
        private System.Windows.Forms.FlowLayoutPanel flpRight;
        private MetroFramework.Drawing.Html.HtmlToolTip tooltip;
        private System.Windows.Forms.Label lblBorderLineBottom;
    }
}
