namespace PrineVo.Home.Controls
{
    partial class UcModuleMenuSelector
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
            this.pnlSidebar = new System.Windows.Forms.Panel();
            this.flpModules = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlSidebarHeader = new System.Windows.Forms.Panel();
            this.iconSidebarHeader = new FontAwesome.Sharp.IconPictureBox();
            this.lblSidebarTitle = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.pnlRightSection = new System.Windows.Forms.Panel();
            this.flpRight = new System.Windows.Forms.FlowLayoutPanel();
            this.lblRightTitle = new System.Windows.Forms.Label();
            this.iconRight = new FontAwesome.Sharp.IconPictureBox();
            this.pnlBottomSection = new System.Windows.Forms.Panel();
            this.flpBottom = new System.Windows.Forms.FlowLayoutPanel();
            this.lblBottomTitle = new System.Windows.Forms.Label();
            this.iconBottom = new FontAwesome.Sharp.IconPictureBox();
            this.pnlTopSection = new System.Windows.Forms.Panel();
            this.flpTop = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTopTitle = new System.Windows.Forms.Label();
            this.iconTop = new FontAwesome.Sharp.IconPictureBox();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.btnDeselectAllModule = new System.Windows.Forms.Button();
            this.btnSelectAllModule = new System.Windows.Forms.Button();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.lblSearchIcon = new FontAwesome.Sharp.IconPictureBox();
            this.lblModuleTitle = new System.Windows.Forms.Label();
            this.pnlTopHeader = new System.Windows.Forms.Panel();
            this.pnlBottomHeader = new System.Windows.Forms.Panel();
            this.pnlRightHeader = new System.Windows.Forms.Panel();
            this.pnlSpacer1 = new System.Windows.Forms.Panel();
            this.pnlSpacer2 = new System.Windows.Forms.Panel();
            this.pnlSpacer3 = new System.Windows.Forms.Panel();
            this.pnlSidebar.SuspendLayout();
            this.pnlSidebarHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconSidebarHeader)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlRightSection.SuspendLayout();
            this.pnlRightHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconRight)).BeginInit();
            this.pnlBottomSection.SuspendLayout();
            this.pnlBottomHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconBottom)).BeginInit();
            this.pnlTopSection.SuspendLayout();
            this.pnlTopHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconTop)).BeginInit();
            this.pnlToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblSearchIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSidebar
            // 
            this.pnlSidebar.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.pnlSidebar.Controls.Add(this.flpModules);
            this.pnlSidebar.Controls.Add(this.pnlSidebarHeader);
            this.pnlSidebar.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlSidebar.Location = new System.Drawing.Point(0, 0);
            this.pnlSidebar.Name = "pnlSidebar";
            this.pnlSidebar.Size = new System.Drawing.Size(210, 600);
            this.pnlSidebar.TabIndex = 0;
            // 
            // flpModules
            // 
            this.flpModules.AutoScroll = true;
            this.flpModules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpModules.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpModules.Location = new System.Drawing.Point(0, 48);
            this.flpModules.Name = "flpModules";
            this.flpModules.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.flpModules.Size = new System.Drawing.Size(210, 552);
            this.flpModules.TabIndex = 1;
            this.flpModules.WrapContents = false;
            // 
            // pnlSidebarHeader
            // 
            this.pnlSidebarHeader.BackColor = System.Drawing.Color.FromArgb(241, 245, 249);
            this.pnlSidebarHeader.Controls.Add(this.iconSidebarHeader);
            this.pnlSidebarHeader.Controls.Add(this.lblSidebarTitle);
            this.pnlSidebarHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSidebarHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlSidebarHeader.Name = "pnlSidebarHeader";
            this.pnlSidebarHeader.Size = new System.Drawing.Size(210, 48);
            this.pnlSidebarHeader.TabIndex = 0;
            // 
            // iconSidebarHeader
            // 
            this.iconSidebarHeader.BackColor = System.Drawing.Color.Transparent;
            this.iconSidebarHeader.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconSidebarHeader.IconChar = FontAwesome.Sharp.IconChar.LayerGroup;
            this.iconSidebarHeader.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconSidebarHeader.IconSize = 20;
            this.iconSidebarHeader.Location = new System.Drawing.Point(12, 14);
            this.iconSidebarHeader.Name = "iconSidebarHeader";
            this.iconSidebarHeader.Size = new System.Drawing.Size(20, 20);
            this.iconSidebarHeader.TabIndex = 1;
            this.iconSidebarHeader.TabStop = false;
            // 
            // lblSidebarTitle
            // 
            this.lblSidebarTitle.AutoSize = true;
            this.lblSidebarTitle.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.lblSidebarTitle.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblSidebarTitle.Location = new System.Drawing.Point(38, 15);
            this.lblSidebarTitle.Name = "lblSidebarTitle";
            this.lblSidebarTitle.Size = new System.Drawing.Size(155, 17);
            this.lblSidebarTitle.TabIndex = 0;
            this.lblSidebarTitle.Text = "PHÂN HỆ CHỨC NĂNG";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlMain.Controls.Add(this.pnlContent);
            this.pnlMain.Controls.Add(this.pnlToolbar);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(210, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(790, 600);
            this.pnlMain.TabIndex = 1;
            // 
            // pnlContent
            // 
            this.pnlContent.AutoScroll = true;
            this.pnlContent.Controls.Add(this.pnlSpacer3);
            this.pnlContent.Controls.Add(this.pnlRightSection);
            this.pnlContent.Controls.Add(this.pnlSpacer2);
            this.pnlContent.Controls.Add(this.pnlBottomSection);
            this.pnlContent.Controls.Add(this.pnlSpacer1);
            this.pnlContent.Controls.Add(this.pnlTopSection);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 52);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Padding = new System.Windows.Forms.Padding(16, 12, 16, 16);
            this.pnlContent.Size = new System.Drawing.Size(790, 548);
            this.pnlContent.TabIndex = 1;
            // 
            // pnlTopSection
            // 
            this.pnlTopSection.BackColor = System.Drawing.Color.White;
            this.pnlTopSection.Controls.Add(this.flpTop);
            this.pnlTopSection.Controls.Add(this.pnlTopHeader);
            this.pnlTopSection.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopSection.Location = new System.Drawing.Point(16, 12);
            this.pnlTopSection.Name = "pnlTopSection";
            this.pnlTopSection.Padding = new System.Windows.Forms.Padding(16, 12, 16, 12);
            this.pnlTopSection.Size = new System.Drawing.Size(758, 140);
            this.pnlTopSection.TabIndex = 0;
            // 
            // pnlTopHeader
            // 
            this.pnlTopHeader.Controls.Add(this.lblTopTitle);
            this.pnlTopHeader.Controls.Add(this.iconTop);
            this.pnlTopHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopHeader.Location = new System.Drawing.Point(16, 12);
            this.pnlTopHeader.Name = "pnlTopHeader";
            this.pnlTopHeader.Size = new System.Drawing.Size(726, 30);
            this.pnlTopHeader.TabIndex = 0;
            // 
            // flpTop
            // 
            this.flpTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpTop.Location = new System.Drawing.Point(16, 42);
            this.flpTop.Name = "flpTop";
            this.flpTop.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this.flpTop.Size = new System.Drawing.Size(726, 80);
            this.flpTop.TabIndex = 1;
            // 
            // iconTop
            // 
            this.iconTop.BackColor = System.Drawing.Color.Transparent;
            this.iconTop.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconTop.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.iconTop.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconTop.IconSize = 20;
            this.iconTop.Location = new System.Drawing.Point(0, 4);
            this.iconTop.Name = "iconTop";
            this.iconTop.Size = new System.Drawing.Size(20, 20);
            this.iconTop.TabIndex = 0;
            this.iconTop.TabStop = false;
            // 
            // lblTopTitle
            // 
            this.lblTopTitle.AutoSize = true;
            this.lblTopTitle.Font = new System.Drawing.Font("Segoe UI", 11.5F, System.Drawing.FontStyle.Bold);
            this.lblTopTitle.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.lblTopTitle.Location = new System.Drawing.Point(26, 4);
            this.lblTopTitle.Name = "lblTopTitle";
            this.lblTopTitle.Size = new System.Drawing.Size(92, 21);
            this.lblTopTitle.TabIndex = 1;
            this.lblTopTitle.Text = "NHẬP LIỆU";
            // 
            // pnlSpacer1
            // 
            this.pnlSpacer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSpacer1.Location = new System.Drawing.Point(16, 152);
            this.pnlSpacer1.Name = "pnlSpacer1";
            this.pnlSpacer1.Size = new System.Drawing.Size(758, 14);
            this.pnlSpacer1.TabIndex = 1;
            // 
            // pnlBottomSection
            // 
            this.pnlBottomSection.BackColor = System.Drawing.Color.White;
            this.pnlBottomSection.Controls.Add(this.flpBottom);
            this.pnlBottomSection.Controls.Add(this.pnlBottomHeader);
            this.pnlBottomSection.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlBottomSection.Location = new System.Drawing.Point(16, 166);
            this.pnlBottomSection.Name = "pnlBottomSection";
            this.pnlBottomSection.Padding = new System.Windows.Forms.Padding(16, 12, 16, 12);
            this.pnlBottomSection.Size = new System.Drawing.Size(758, 140);
            this.pnlBottomSection.TabIndex = 2;
            // 
            // pnlBottomHeader
            // 
            this.pnlBottomHeader.Controls.Add(this.lblBottomTitle);
            this.pnlBottomHeader.Controls.Add(this.iconBottom);
            this.pnlBottomHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlBottomHeader.Location = new System.Drawing.Point(16, 12);
            this.pnlBottomHeader.Name = "pnlBottomHeader";
            this.pnlBottomHeader.Size = new System.Drawing.Size(726, 30);
            this.pnlBottomHeader.TabIndex = 0;
            // 
            // flpBottom
            // 
            this.flpBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpBottom.Location = new System.Drawing.Point(16, 42);
            this.flpBottom.Name = "flpBottom";
            this.flpBottom.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this.flpBottom.Size = new System.Drawing.Size(726, 80);
            this.flpBottom.TabIndex = 1;
            // 
            // iconBottom
            // 
            this.iconBottom.BackColor = System.Drawing.Color.Transparent;
            this.iconBottom.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconBottom.IconChar = FontAwesome.Sharp.IconChar.ListDots;
            this.iconBottom.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconBottom.IconSize = 20;
            this.iconBottom.Location = new System.Drawing.Point(0, 4);
            this.iconBottom.Name = "iconBottom";
            this.iconBottom.Size = new System.Drawing.Size(20, 20);
            this.iconBottom.TabIndex = 0;
            this.iconBottom.TabStop = false;
            // 
            // lblBottomTitle
            // 
            this.lblBottomTitle.AutoSize = true;
            this.lblBottomTitle.Font = new System.Drawing.Font("Segoe UI", 11.5F, System.Drawing.FontStyle.Bold);
            this.lblBottomTitle.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.lblBottomTitle.Location = new System.Drawing.Point(26, 4);
            this.lblBottomTitle.Name = "lblBottomTitle";
            this.lblBottomTitle.Size = new System.Drawing.Size(80, 21);
            this.lblBottomTitle.TabIndex = 1;
            this.lblBottomTitle.Text = "BẢNG KÊ";
            // 
            // pnlSpacer2
            // 
            this.pnlSpacer2.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSpacer2.Location = new System.Drawing.Point(16, 306);
            this.pnlSpacer2.Name = "pnlSpacer2";
            this.pnlSpacer2.Size = new System.Drawing.Size(758, 14);
            this.pnlSpacer2.TabIndex = 3;
            // 
            // pnlRightSection
            // 
            this.pnlRightSection.BackColor = System.Drawing.Color.White;
            this.pnlRightSection.Controls.Add(this.flpRight);
            this.pnlRightSection.Controls.Add(this.pnlRightHeader);
            this.pnlRightSection.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlRightSection.Location = new System.Drawing.Point(16, 320);
            this.pnlRightSection.Name = "pnlRightSection";
            this.pnlRightSection.Padding = new System.Windows.Forms.Padding(16, 12, 16, 12);
            this.pnlRightSection.Size = new System.Drawing.Size(758, 140);
            this.pnlRightSection.TabIndex = 4;
            // 
            // pnlRightHeader
            // 
            this.pnlRightHeader.Controls.Add(this.lblRightTitle);
            this.pnlRightHeader.Controls.Add(this.iconRight);
            this.pnlRightHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlRightHeader.Location = new System.Drawing.Point(16, 12);
            this.pnlRightHeader.Name = "pnlRightHeader";
            this.pnlRightHeader.Size = new System.Drawing.Size(726, 30);
            this.pnlRightHeader.TabIndex = 0;
            // 
            // flpRight
            // 
            this.flpRight.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpRight.Location = new System.Drawing.Point(16, 42);
            this.flpRight.Name = "flpRight";
            this.flpRight.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this.flpRight.Size = new System.Drawing.Size(726, 80);
            this.flpRight.TabIndex = 1;
            // 
            // iconRight
            // 
            this.iconRight.BackColor = System.Drawing.Color.Transparent;
            this.iconRight.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconRight.IconChar = FontAwesome.Sharp.IconChar.ChartSimple;
            this.iconRight.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconRight.IconSize = 20;
            this.iconRight.Location = new System.Drawing.Point(0, 4);
            this.iconRight.Name = "iconRight";
            this.iconRight.Size = new System.Drawing.Size(20, 20);
            this.iconRight.TabIndex = 0;
            this.iconRight.TabStop = false;
            // 
            // lblRightTitle
            // 
            this.lblRightTitle.AutoSize = true;
            this.lblRightTitle.Font = new System.Drawing.Font("Segoe UI", 11.5F, System.Drawing.FontStyle.Bold);
            this.lblRightTitle.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.lblRightTitle.Location = new System.Drawing.Point(26, 4);
            this.lblRightTitle.Name = "lblRightTitle";
            this.lblRightTitle.Size = new System.Drawing.Size(81, 21);
            this.lblRightTitle.TabIndex = 1;
            this.lblRightTitle.Text = "BÁO CÁO";
            // 
            // pnlSpacer3
            // 
            this.pnlSpacer3.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSpacer3.Location = new System.Drawing.Point(16, 460);
            this.pnlSpacer3.Name = "pnlSpacer3";
            this.pnlSpacer3.Size = new System.Drawing.Size(758, 20);
            this.pnlSpacer3.TabIndex = 5;
            // 
            // iconTop
            // 
            this.iconTop.BackColor = System.Drawing.Color.Transparent;
            this.iconTop.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconTop.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.iconTop.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            this.iconTop.IconSize = 22;
            this.iconTop.Location = new System.Drawing.Point(16, 14);
            this.iconTop.Name = "iconTop";
            this.iconTop.Size = new System.Drawing.Size(22, 22);
            this.iconTop.TabIndex = 0;
            this.iconTop.TabStop = false;
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.BackColor = System.Drawing.Color.White;
            this.pnlToolbar.Controls.Add(this.btnDeselectAllModule);
            this.pnlToolbar.Controls.Add(this.btnSelectAllModule);
            this.pnlToolbar.Controls.Add(this.txtSearch);
            this.pnlToolbar.Controls.Add(this.lblSearchIcon);
            this.pnlToolbar.Controls.Add(this.lblModuleTitle);
            this.pnlToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolbar.Location = new System.Drawing.Point(0, 0);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Padding = new System.Windows.Forms.Padding(16, 10, 16, 10);
            this.pnlToolbar.Size = new System.Drawing.Size(790, 52);
            this.pnlToolbar.TabIndex = 0;
            // 
            // btnDeselectAllModule
            // 
            this.btnDeselectAllModule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeselectAllModule.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDeselectAllModule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnDeselectAllModule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeselectAllModule.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnDeselectAllModule.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.btnDeselectAllModule.Location = new System.Drawing.Point(678, 11);
            this.btnDeselectAllModule.Name = "btnDeselectAllModule";
            this.btnDeselectAllModule.Size = new System.Drawing.Size(96, 30);
            this.btnDeselectAllModule.TabIndex = 4;
            this.btnDeselectAllModule.Text = "Bỏ chọn phân hệ";
            this.btnDeselectAllModule.UseVisualStyleBackColor = true;
            this.btnDeselectAllModule.Click += new System.EventHandler(this.BtnDeselectAllModule_Click);
            // 
            // btnSelectAllModule
            // 
            this.btnSelectAllModule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectAllModule.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectAllModule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnSelectAllModule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectAllModule.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnSelectAllModule.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.btnSelectAllModule.Location = new System.Drawing.Point(576, 11);
            this.btnSelectAllModule.Name = "btnSelectAllModule";
            this.btnSelectAllModule.Size = new System.Drawing.Size(96, 30);
            this.btnSelectAllModule.TabIndex = 3;
            this.btnSelectAllModule.Text = "Chọn hết phân hệ";
            this.btnSelectAllModule.UseVisualStyleBackColor = true;
            this.btnSelectAllModule.Click += new System.EventHandler(this.BtnSelectAllModule_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearch.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtSearch.Location = new System.Drawing.Point(344, 14);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(220, 24);
            this.txtSearch.TabIndex = 2;
            this.txtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
            // 
            // lblSearchIcon
            // 
            this.lblSearchIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSearchIcon.BackColor = System.Drawing.Color.Transparent;
            this.lblSearchIcon.ForeColor = System.Drawing.Color.FromArgb(148, 163, 184);
            this.lblSearchIcon.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.lblSearchIcon.IconColor = System.Drawing.Color.FromArgb(148, 163, 184);
            this.lblSearchIcon.IconSize = 18;
            this.lblSearchIcon.Location = new System.Drawing.Point(320, 17);
            this.lblSearchIcon.Name = "lblSearchIcon";
            this.lblSearchIcon.Size = new System.Drawing.Size(18, 18);
            this.lblSearchIcon.TabIndex = 1;
            this.lblSearchIcon.TabStop = false;
            // 
            // lblModuleTitle
            // 
            this.lblModuleTitle.AutoSize = true;
            this.lblModuleTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.lblModuleTitle.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.lblModuleTitle.Location = new System.Drawing.Point(12, 15);
            this.lblModuleTitle.Name = "lblModuleTitle";
            this.lblModuleTitle.Size = new System.Drawing.Size(148, 21);
            this.lblModuleTitle.TabIndex = 0;
            this.lblModuleTitle.Text = "PHÂN HỆ: TẤT CẢ";
            // 
            // UcModuleMenuSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlSidebar);
            this.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.Name = "UcModuleMenuSelector";
            this.Size = new System.Drawing.Size(1000, 600);
            this.Load += new System.EventHandler(this.UcModuleMenuSelector_Load);
            this.pnlSidebar.ResumeLayout(false);
            this.pnlSidebarHeader.ResumeLayout(false);
            this.pnlSidebarHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconSidebarHeader)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlRightSection.ResumeLayout(false);
            this.pnlRightHeader.ResumeLayout(false);
            this.pnlRightHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconRight)).EndInit();
            this.pnlBottomSection.ResumeLayout(false);
            this.pnlBottomHeader.ResumeLayout(false);
            this.pnlBottomHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconBottom)).EndInit();
            this.pnlTopSection.ResumeLayout(false);
            this.pnlTopHeader.ResumeLayout(false);
            this.pnlTopHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconTop)).EndInit();
            this.pnlToolbar.ResumeLayout(false);
            this.pnlToolbar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblSearchIcon)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlSidebar;
        private System.Windows.Forms.FlowLayoutPanel flpModules;
        private System.Windows.Forms.Panel pnlSidebarHeader;
        private FontAwesome.Sharp.IconPictureBox iconSidebarHeader;
        private System.Windows.Forms.Label lblSidebarTitle;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlToolbar;
        private System.Windows.Forms.Label lblModuleTitle;
        private FontAwesome.Sharp.IconPictureBox lblSearchIcon;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Button btnSelectAllModule;
        private System.Windows.Forms.Button btnDeselectAllModule;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Panel pnlTopSection;
        private System.Windows.Forms.Panel pnlTopHeader;
        private FontAwesome.Sharp.IconPictureBox iconTop;
        private System.Windows.Forms.Label lblTopTitle;
        private System.Windows.Forms.FlowLayoutPanel flpTop;
        private System.Windows.Forms.Panel pnlSpacer1;
        private System.Windows.Forms.Panel pnlBottomSection;
        private System.Windows.Forms.Panel pnlBottomHeader;
        private FontAwesome.Sharp.IconPictureBox iconBottom;
        private System.Windows.Forms.Label lblBottomTitle;
        private System.Windows.Forms.FlowLayoutPanel flpBottom;
        private System.Windows.Forms.Panel pnlSpacer2;
        private System.Windows.Forms.Panel pnlRightSection;
        private System.Windows.Forms.Panel pnlRightHeader;
        private FontAwesome.Sharp.IconPictureBox iconRight;
        private System.Windows.Forms.Label lblRightTitle;
        private System.Windows.Forms.FlowLayoutPanel flpRight;
        private System.Windows.Forms.Panel pnlSpacer3;
    }
}
