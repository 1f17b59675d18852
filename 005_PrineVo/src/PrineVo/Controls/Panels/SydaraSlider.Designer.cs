namespace PrineVo.Controls.Panels
{
    partial class SydaraSlider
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
            this.btnClose = new FontAwesome.Sharp.NormalButton();
            this.lblBorderLineTop = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnCloseRight = new FontAwesome.Sharp.NormalButton();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnClose.IconSize = 22;
            this.btnClose.Location = new System.Drawing.Point(2, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnClose.Size = new System.Drawing.Size(39, 34);
            this.btnClose.TabIndex = 0;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblBorderLineTop
            // 
            this.lblBorderLineTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBorderLineTop.BackColor = System.Drawing.Color.LightBlue;
            this.lblBorderLineTop.Location = new System.Drawing.Point(0, 39);
            this.lblBorderLineTop.Name = "lblBorderLineTop";
            this.lblBorderLineTop.Size = new System.Drawing.Size(403, 1);
            this.lblBorderLineTop.TabIndex = 17;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lblTitle.Location = new System.Drawing.Point(47, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(245, 34);
            this.lblTitle.TabIndex = 95;
            this.lblTitle.Tag = "s";
            this.lblTitle.Text = "Title";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCloseRight
            // 
            this.btnCloseRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCloseRight.IconChar = FontAwesome.Sharp.IconChar.ArrowRight;
            this.btnCloseRight.IconSize = 22;
            this.btnCloseRight.Location = new System.Drawing.Point(294, 2);
            this.btnCloseRight.Name = "btnCloseRight";
            this.btnCloseRight.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnCloseRight.Size = new System.Drawing.Size(42, 34);
            this.btnCloseRight.TabIndex = 96;
            this.btnCloseRight.Click += new System.EventHandler(this.btnCloseRight_Click);
            // 
            // SydaraSlider
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnCloseRight);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblBorderLineTop);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Segoe UI Light", 9.25F);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SydaraSlider";
            this.Size = new System.Drawing.Size(340, 352);
            this.Style = MetroFramework.MetroColorStyle.Blue;
            this.UseCustomBackColor = true;
            this.UseStyleColors = true;
            this.Load += new System.EventHandler(this.SydaraSlider_Load);
            this.Resize += new System.EventHandler(this.SydaraSlider_Resize);
            this.ResumeLayout(false);

        }

        protected FontAwesome.Sharp.NormalButton btnClose;
        protected System.Windows.Forms.Label lblBorderLineTop;
        public System.Windows.Forms.Label lblTitle;
        protected FontAwesome.Sharp.NormalButton btnCloseRight;
    }
}
