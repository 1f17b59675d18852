namespace EvteRo.Pos_DanhMuc
{
    partial class SYSF_ApprovalPolicies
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
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.cboFbreakpoint = new PrineVo.SydaraComboBox();
            this.cboTblBreakpoint = new PrineVo.SydaraComboBox();
            this.cboTransType = new PrineVo.SydaraComboBox();
            this.cboTableName = new PrineVo.SydaraComboBox();
            this.chkCustomer = new PrineVo.AdaCheckBox();
            this.chkBreakpoint = new PrineVo.AdaCheckBox();
            this.chkBusinessUnit = new PrineVo.AdaCheckBox();
            this.txtPolicyName = new PrineVo.SydaraTextBox();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.dtpNgayTao = new PrineVo.DateEditor();
            this.dtpStartDate = new PrineVo.DateEditor();
            this.dtpEndDate = new PrineVo.DateEditor();
            this.txtPolicyID = new PrineVo.SydaraTextBox();
            this.cbo = new PrineVo.SydaraComboBox();
            this.txtUserTao = new PrineVo.SydaraTextBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(1, 470);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 212);
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 253);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.cbo);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 211);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cbo, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.txtUserTao);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 211);
            // 
            // g
            // 
            this.g.aaColNotNull = "Approvers";
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1226, 179);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLeft.Controls.Add(this.cboFbreakpoint);
            this.grpLeft.Controls.Add(this.cboTblBreakpoint);
            this.grpLeft.Controls.Add(this.cboTransType);
            this.grpLeft.Controls.Add(this.cboTableName);
            this.grpLeft.Controls.Add(this.chkCustomer);
            this.grpLeft.Controls.Add(this.chkBreakpoint);
            this.grpLeft.Controls.Add(this.chkBusinessUnit);
            this.grpLeft.Location = new System.Drawing.Point(2, 56);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(793, 150);
            this.grpLeft.TabIndex = 1518;
            this.grpLeft.TabStop = false;
            // 
            // cboFbreakpoint
            // 
            this.cboFbreakpoint.aaCodeWidth = 150;
            this.cboFbreakpoint.aaLabel = "Giá trị áp dụng phân đoạn";
            this.cboFbreakpoint.aaLabelWidth = 250;
            this.cboFbreakpoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboFbreakpoint.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboFbreakpoint.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboFbreakpoint.Label = "Giá trị áp dụng phân đoạn";
            this.cboFbreakpoint.Location = new System.Drawing.Point(6, 94);
            this.cboFbreakpoint.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboFbreakpoint.Name = "cboFbreakpoint";
            this.cboFbreakpoint.Size = new System.Drawing.Size(592, 25);
            this.cboFbreakpoint.TabIndex = 1513;
            // 
            // cboTblBreakpoint
            // 
            this.cboTblBreakpoint.aaCodeWidth = 150;
            this.cboTblBreakpoint.aaLabel = "Table lấy giá trị phân đoạn";
            this.cboTblBreakpoint.aaLabelWidth = 250;
            this.cboTblBreakpoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTblBreakpoint.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTblBreakpoint.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTblBreakpoint.Label = "Table lấy giá trị phân đoạn";
            this.cboTblBreakpoint.Location = new System.Drawing.Point(6, 66);
            this.cboTblBreakpoint.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTblBreakpoint.Name = "cboTblBreakpoint";
            this.cboTblBreakpoint.Size = new System.Drawing.Size(592, 25);
            this.cboTblBreakpoint.TabIndex = 1513;
            // 
            // cboTransType
            // 
            this.cboTransType.aaCodeWidth = 150;
            this.cboTransType.aaLabel = "Loại chứng từ xét duyệt";
            this.cboTransType.aaLabelWidth = 250;
            this.cboTransType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTransType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTransType.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTransType.Label = "Loại chứng từ xét duyệt";
            this.cboTransType.Location = new System.Drawing.Point(6, 12);
            this.cboTransType.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTransType.Name = "cboTransType";
            this.cboTransType.Size = new System.Drawing.Size(592, 25);
            this.cboTransType.TabIndex = 167;
            this.cboTransType.Tag = "";
            this.cboTransType.aaItemChanged += new System.EventHandler(this.cboTransType_aaItemChanged);
            // 
            // cboTableName
            // 
            this.cboTableName.aaCodeWidth = 150;
            this.cboTableName.aaLabel = "Table kiểm tra xét duyệt";
            this.cboTableName.aaLabelWidth = 250;
            this.cboTableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTableName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTableName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTableName.Label = "Table kiểm tra xét duyệt";
            this.cboTableName.Location = new System.Drawing.Point(6, 38);
            this.cboTableName.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTableName.Name = "cboTableName";
            this.cboTableName.Size = new System.Drawing.Size(592, 25);
            this.cboTableName.TabIndex = 167;
            this.cboTableName.Tag = "N";
            // 
            // chkCustomer
            // 
            this.chkCustomer.aaLabel = "Duyệt theo khách hàng";
            this.chkCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkCustomer.AutoSize = true;
            this.chkCustomer.BackColor = System.Drawing.Color.White;
            this.chkCustomer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCustomer.Label = "Duyệt theo khách hàng";
            this.chkCustomer.Location = new System.Drawing.Point(584, 41);
            this.chkCustomer.Margin = new System.Windows.Forms.Padding(4);
            this.chkCustomer.Name = "chkCustomer";
            this.chkCustomer.Size = new System.Drawing.Size(202, 24);
            this.chkCustomer.TabIndex = 2;
            this.chkCustomer.Text = "Duyệt theo khách hàng";
            this.chkCustomer.UseCustomBackColor = false;
            this.chkCustomer.UseCustomForeColor = false;
            this.chkCustomer.UseSelectable = false;
            this.chkCustomer.UseStyleColors = false;
            this.chkCustomer.UseVisualStyleBackColor = false;
            this.chkCustomer.CheckedChanged += new System.EventHandler(this.chkUpdateCK_CheckedChanged);
            // 
            // chkBreakpoint
            // 
            this.chkBreakpoint.aaLabel = "Duyệt theo phân đoạn";
            this.chkBreakpoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBreakpoint.AutoSize = true;
            this.chkBreakpoint.BackColor = System.Drawing.Color.White;
            this.chkBreakpoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBreakpoint.Label = "Duyệt theo phân đoạn";
            this.chkBreakpoint.Location = new System.Drawing.Point(587, 66);
            this.chkBreakpoint.Margin = new System.Windows.Forms.Padding(4);
            this.chkBreakpoint.Name = "chkBreakpoint";
            this.chkBreakpoint.Size = new System.Drawing.Size(194, 24);
            this.chkBreakpoint.TabIndex = 2;
            this.chkBreakpoint.Text = "Duyệt theo phân đoạn";
            this.chkBreakpoint.UseCustomBackColor = false;
            this.chkBreakpoint.UseCustomForeColor = false;
            this.chkBreakpoint.UseSelectable = false;
            this.chkBreakpoint.UseStyleColors = false;
            this.chkBreakpoint.UseVisualStyleBackColor = false;
            this.chkBreakpoint.CheckedChanged += new System.EventHandler(this.chkApDungPhanDoan_CheckedChanged);
            // 
            // chkBusinessUnit
            // 
            this.chkBusinessUnit.aaLabel = "Duyệt theo bộ phận";
            this.chkBusinessUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBusinessUnit.AutoSize = true;
            this.chkBusinessUnit.BackColor = System.Drawing.Color.White;
            this.chkBusinessUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBusinessUnit.Label = "Duyệt theo bộ phận";
            this.chkBusinessUnit.Location = new System.Drawing.Point(590, 13);
            this.chkBusinessUnit.Margin = new System.Windows.Forms.Padding(4);
            this.chkBusinessUnit.Name = "chkBusinessUnit";
            this.chkBusinessUnit.Size = new System.Drawing.Size(176, 24);
            this.chkBusinessUnit.TabIndex = 2;
            this.chkBusinessUnit.Text = "Duyệt theo bộ phận";
            this.chkBusinessUnit.UseCustomBackColor = false;
            this.chkBusinessUnit.UseCustomForeColor = false;
            this.chkBusinessUnit.UseSelectable = false;
            this.chkBusinessUnit.UseStyleColors = false;
            this.chkBusinessUnit.UseVisualStyleBackColor = false;
            this.chkBusinessUnit.CheckedChanged += new System.EventHandler(this.chkUpdateGia_CheckedChanged);
            // 
            // txtPolicyName
            // 
            this.txtPolicyName.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPolicyName.aaLabelWidth = 150;
            this.txtPolicyName.AllowEdit = true;
            this.txtPolicyName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtPolicyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPolicyName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtPolicyName.BackColor = System.Drawing.Color.White;
            this.txtPolicyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPolicyName.Label = "Diễn giải";
            this.txtPolicyName.Location = new System.Drawing.Point(11, 37);
            this.txtPolicyName.Name = "txtPolicyName";
            this.txtPolicyName.AllowEdit = true;
            this.txtPolicyName.Size = new System.Drawing.Size(411, 25);
            this.txtPolicyName.TabIndex = 1;
            // 
            // grpRight
            // 
            this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpRight.Controls.Add(this.dtpNgayTao);
            this.grpRight.Controls.Add(this.dtpStartDate);
            this.grpRight.Controls.Add(this.dtpEndDate);
            this.grpRight.Controls.Add(this.txtPolicyID);
            this.grpRight.Controls.Add(this.txtPolicyName);
            this.grpRight.Location = new System.Drawing.Point(801, 56);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(429, 150);
            this.grpRight.TabIndex = 1519;
            this.grpRight.TabStop = false;
            // 
            // dtpNgayTao
            // 
            this.dtpNgayTao.aaLabelWidth = 150;
            this.dtpNgayTao.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayTao.BackColor = System.Drawing.Color.White;
            this.dtpNgayTao.Label = "Ngày lập";
            this.dtpNgayTao.Location = new System.Drawing.Point(11, 62);
            this.dtpNgayTao.Name = "dtpNgayTao";
            this.dtpNgayTao.AllowEdit = true;
            this.dtpNgayTao.Size = new System.Drawing.Size(411, 24);
            this.dtpNgayTao.TabIndex = 2;
            this.dtpNgayTao.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.aaLabelWidth = 150;
            this.dtpStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpStartDate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpStartDate.BackColor = System.Drawing.Color.White;
            this.dtpStartDate.Label = "Ngày bắt đầu";
            this.dtpStartDate.Location = new System.Drawing.Point(11, 87);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.AllowEdit = true;
            this.dtpStartDate.Size = new System.Drawing.Size(411, 24);
            this.dtpStartDate.TabIndex = 2;
            this.dtpStartDate.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.aaLabelWidth = 150;
            this.dtpEndDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpEndDate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpEndDate.BackColor = System.Drawing.Color.White;
            this.dtpEndDate.Label = "Ngày kết thúc";
            this.dtpEndDate.Location = new System.Drawing.Point(11, 112);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.AllowEdit = true;
            this.dtpEndDate.Size = new System.Drawing.Size(411, 24);
            this.dtpEndDate.TabIndex = 3;
            this.dtpEndDate.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtPolicyID
            // 
            this.txtPolicyID.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPolicyID.aaLabelWidth = 150;
            this.txtPolicyID.AllowEdit = true;
            this.txtPolicyID.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtPolicyID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPolicyID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtPolicyID.BackColor = System.Drawing.Color.White;
            this.txtPolicyID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPolicyID.Label = "Chính sách";
            this.txtPolicyID.Location = new System.Drawing.Point(11, 12);
            this.txtPolicyID.Name = "txtPolicyID";
            this.txtPolicyID.AllowEdit = true;
            this.txtPolicyID.Size = new System.Drawing.Size(411, 25);
            this.txtPolicyID.TabIndex = 0;
            // 
            // cbo
            // 
            this.cbo.aaCodeWidth = 160;
            this.cbo.aaLabel = "Label1";
            this.cbo.aaVisibleAddNew = true;
            this.cbo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cbo.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbo.Label = "Label1";
            this.cbo.Location = new System.Drawing.Point(417, 93);
            this.cbo.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cbo.Name = "cbo";
            this.cbo.aaLabelWidth = 0;
            this.cbo.Size = new System.Drawing.Size(395, 25);
            this.cbo.TabIndex = 317;
            this.cbo.Visible = false;
            // 
            // txtUserTao
            // 
            this.txtUserTao.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtUserTao.aaLabelWidth = 150;
            this.txtUserTao.AllowEdit = true;
            this.txtUserTao.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUserTao.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtUserTao.BackColor = System.Drawing.Color.White;
            this.txtUserTao.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUserTao.Label = "User lập";
            this.txtUserTao.Location = new System.Drawing.Point(806, 20);
            this.txtUserTao.Name = "txtUserTao";
            this.txtUserTao.AllowEdit = false;
            this.txtUserTao.Size = new System.Drawing.Size(411, 25);
            this.txtUserTao.TabIndex = 2;
            // 
            // SYSF_ApprovalPolicies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 505);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Name = "SYSF_ApprovalPolicies";
            this.Text = "SYSF_ApprovalPolicies";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpLeft.ResumeLayout(false);
            this.grpLeft.PerformLayout();
            this.grpRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grpLeft;
        private PrineVo.SydaraComboBox cboTransType;
        private PrineVo.SydaraComboBox cboTableName;
        private PrineVo.SydaraTextBox txtPolicyName;
        private System.Windows.Forms.GroupBox grpRight;
        private PrineVo.DateEditor dtpStartDate;
        private PrineVo.DateEditor dtpEndDate;
        private PrineVo.SydaraTextBox txtPolicyID;
        private PrineVo.AdaCheckBox chkCustomer;
        private PrineVo.AdaCheckBox chkBusinessUnit;
        private PrineVo.AdaCheckBox chkBreakpoint;
        private PrineVo.SydaraComboBox cboTblBreakpoint;
        private PrineVo.SydaraComboBox cboFbreakpoint;
        private PrineVo.SydaraComboBox cbo;
        private PrineVo.DateEditor dtpNgayTao;
        private PrineVo.SydaraTextBox txtUserTao;
    }
}
