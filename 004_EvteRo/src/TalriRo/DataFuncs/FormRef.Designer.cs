namespace TalriRo.DataFuncs
{
    partial class FormRef
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlTop;
        private FontAwesome.Sharp.IconPictureBox picIcon;
        private System.Windows.Forms.Label lblVoucherInfo;
        private System.Windows.Forms.Label lblPartnerInfo;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Label lblCountSummary;
        private System.Windows.Forms.FlowLayoutPanel flpActions;
        private FontAwesome.Sharp.NormalButton btnOpen;
        private FontAwesome.Sharp.SecondaryButton btnRefresh;
        private PrineVo.Controls.FlatButton btnClose;
        private System.Windows.Forms.Panel pnlBody;
        private PrineVo.Controls.FlatTabControl TCMain;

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
            this.pnlTop = new System.Windows.Forms.Panel();
            this.picIcon = new FontAwesome.Sharp.IconPictureBox();
            this.lblVoucherInfo = new System.Windows.Forms.Label();
            this.lblPartnerInfo = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lblCountSummary = new System.Windows.Forms.Label();
            this.flpActions = new System.Windows.Forms.FlowLayoutPanel();
            this.btnClose = new PrineVo.Controls.FlatButton();
            this.btnRefresh = new FontAwesome.Sharp.SecondaryButton();
            this.btnOpen = new FontAwesome.Sharp.NormalButton();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.TCMain = new PrineVo.Controls.FlatTabControl();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.flpActions.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.pnlTop.Controls.Add(this.picIcon);
            this.pnlTop.Controls.Add(this.lblVoucherInfo);
            this.pnlTop.Controls.Add(this.lblPartnerInfo);
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Padding = new System.Windows.Forms.Padding(12, 8, 12, 8);
            this.pnlTop.Size = new System.Drawing.Size(1007, 46);
            this.pnlTop.TabIndex = 18;
            // 
            // picIcon
            // 
            this.picIcon.BackColor = System.Drawing.Color.Transparent;
            this.picIcon.ForeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.picIcon.IconChar = FontAwesome.Sharp.IconChar.Link;
            this.picIcon.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.picIcon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.picIcon.IconSize = 24;
            this.picIcon.Location = new System.Drawing.Point(12, 11);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(24, 24);
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            // 
            // lblVoucherInfo
            // 
            this.lblVoucherInfo.AutoSize = true;
            this.lblVoucherInfo.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVoucherInfo.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.lblVoucherInfo.Location = new System.Drawing.Point(42, 13);
            this.lblVoucherInfo.Name = "lblVoucherInfo";
            this.lblVoucherInfo.Size = new System.Drawing.Size(130, 19);
            this.lblVoucherInfo.TabIndex = 1;
            this.lblVoucherInfo.Text = "Truy vấn chứng từ";
            // 
            // lblPartnerInfo
            // 
            this.lblPartnerInfo.AutoSize = true;
            this.lblPartnerInfo.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPartnerInfo.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblPartnerInfo.Location = new System.Drawing.Point(220, 15);
            this.lblPartnerInfo.Name = "lblPartnerInfo";
            this.lblPartnerInfo.Size = new System.Drawing.Size(0, 17);
            this.lblPartnerInfo.TabIndex = 2;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 13);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Visible = false;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.pnlBottom.Controls.Add(this.lblCountSummary);
            this.pnlBottom.Controls.Add(this.flpActions);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 491);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Padding = new System.Windows.Forms.Padding(12, 6, 12, 6);
            this.pnlBottom.Size = new System.Drawing.Size(1007, 46);
            this.pnlBottom.TabIndex = 19;
            // 
            // lblCountSummary
            // 
            this.lblCountSummary.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblCountSummary.AutoSize = true;
            this.lblCountSummary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCountSummary.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblCountSummary.Location = new System.Drawing.Point(12, 15);
            this.lblCountSummary.Name = "lblCountSummary";
            this.lblCountSummary.Size = new System.Drawing.Size(0, 15);
            this.lblCountSummary.TabIndex = 0;
            // 
            // flpActions
            // 
            this.flpActions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.flpActions.AutoSize = true;
            this.flpActions.Controls.Add(this.btnClose);
            this.flpActions.Controls.Add(this.btnRefresh);
            this.flpActions.Controls.Add(this.btnOpen);
            this.flpActions.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flpActions.Location = new System.Drawing.Point(600, 5);
            this.flpActions.Name = "flpActions";
            this.flpActions.Size = new System.Drawing.Size(395, 36);
            this.flpActions.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.IconChar = FontAwesome.Sharp.IconChar.Xmark;
            this.btnClose.IconColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.btnClose.IconSize = 16;
            this.btnClose.Location = new System.Drawing.Point(300, 1);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(92, 34);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Đóng (ESC)";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnRefresh
            // 
            this.btnRefresh.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            this.btnRefresh.IconColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.btnRefresh.IconSize = 16;
            this.btnRefresh.Location = new System.Drawing.Point(180, 1);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(114, 34);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "Làm mới (F5)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // btnOpen
            // 
            this.btnOpen.IconChar = FontAwesome.Sharp.IconChar.UpRightFromSquare;
            this.btnOpen.IconColor = System.Drawing.Color.White;
            this.btnOpen.IconSize = 16;
            this.btnOpen.Location = new System.Drawing.Point(28, 1);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(146, 34);
            this.btnOpen.TabIndex = 0;
            this.btnOpen.Text = "Mở chứng từ (Enter)";
            this.btnOpen.UseVisualStyleBackColor = true;
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.TCMain);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 46);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(8, 4, 8, 4);
            this.pnlBody.Size = new System.Drawing.Size(1007, 445);
            this.pnlBody.TabIndex = 20;
            // 
            // TCMain
            // 
            this.TCMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TCMain.Location = new System.Drawing.Point(8, 4);
            this.TCMain.Name = "TCMain";
            this.TCMain.Size = new System.Drawing.Size(991, 437);
            this.TCMain.TabIndex = 16;
            this.TCMain.UseSelectable = true;
            // 
            // FormRef
            // 
            this.ClientSize = new System.Drawing.Size(1007, 537);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.KeyPreview = true;
            base.Name = "FormRef";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Truy vấn chứng từ";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.flpActions.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
