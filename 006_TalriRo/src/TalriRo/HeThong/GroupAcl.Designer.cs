using System.ComponentModel;

namespace TalriRo.HeThong
{
    partial class GroupAcl
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            lblLine = new System.Windows.Forms.Label();
            pnlLeftGroup = new System.Windows.Forms.Panel();
            flpGroups = new System.Windows.Forms.FlowLayoutPanel();
            pnlGroupSearch = new System.Windows.Forms.Panel();
            txtSearchGroup = new PrineVo.Controls.ModernSearchBox();
            pnlGroupSearchGap = new System.Windows.Forms.Panel();
            btnRefreshGroup = new FontAwesome.Sharp.SecondaryButton();
            pnlGroupTopHeader = new System.Windows.Forms.Panel();
            btnAddRole = new FontAwesome.Sharp.NormalButton();
            lblGroupHeader = new System.Windows.Forms.Label();
            pnlLeftSep = new System.Windows.Forms.Panel();
            pnlRoleInfo = new System.Windows.Forms.Panel();
            pnlRoleView = new System.Windows.Forms.Panel();
            flpRoleActions = new System.Windows.Forms.FlowLayoutPanel();
            btnDeleteRole = new FontAwesome.Sharp.NormalButton();
            btnCopyRole = new FontAwesome.Sharp.SecondaryButton();
            btnEditRole = new FontAwesome.Sharp.SecondaryButton();
            lblRoleType = new System.Windows.Forms.Label();
            lblRoleBadge = new System.Windows.Forms.Label();
            lblRoleName = new System.Windows.Forms.Label();
            pnlGroupEdit = new System.Windows.Forms.Panel();
            pnlSaveGroupRow = new System.Windows.Forms.FlowLayoutPanel();
            btnSaveRole = new FontAwesome.Sharp.NormalButton();
            btnCancelRole = new FontAwesome.Sharp.SecondaryButton();
            chkGroupTypeAdmin = new PrineVo.AdaCheckBox();
            txtRoleName = new PrineVo.TextEditor();
            lblRoleNameTitle = new System.Windows.Forms.Label();
            tabMain = new PrineVo.Controls.FlatTabControl();
            tabMenus = new System.Windows.Forms.TabPage();
            splitMenuAndControl = new System.Windows.Forms.SplitContainer();
            pnlMenuList = new System.Windows.Forms.FlowLayoutPanel();
            lblModuleOff = new System.Windows.Forms.Label();
            pnlMenuTools = new System.Windows.Forms.Panel();
            txtSearchMenu = new PrineVo.Controls.ModernSearchBox();
            flpMenuActions = new System.Windows.Forms.FlowLayoutPanel();
            btnDeselectAllMenu = new FontAwesome.Sharp.SecondaryButton();
            btnSelectAllMenu = new FontAwesome.Sharp.SecondaryButton();
            pnlMenuHeader = new System.Windows.Forms.Panel();
            pnlModuleSwitch = new System.Windows.Forms.Panel();
            lblModuleAllowed = new System.Windows.Forms.Label();
            chkModuleAllowed = new MetroFramework.Controls.Toggle();
            lblModuleCount = new System.Windows.Forms.Label();
            lblModuleTitle = new System.Windows.Forms.Label();
            pnlControlList = new System.Windows.Forms.FlowLayoutPanel();
            pnlControlListHeader = new System.Windows.Forms.Panel();
            controlHeaderRow = new AclControlRow();
            pnlGap2 = new System.Windows.Forms.Panel();
            segControlKind = new PrineVo.Controls.OverviewSegmentedFilter();
            pnlGap1 = new System.Windows.Forms.Panel();
            pnlFormCardBorder = new System.Windows.Forms.Panel();
            pnlFormCard = new System.Windows.Forms.Panel();
            lblFormAllowed = new System.Windows.Forms.Label();
            chkFormAllowed = new MetroFramework.Controls.Toggle();
            lblFormCode = new System.Windows.Forms.Label();
            lblFormName = new System.Windows.Forms.Label();
            lblDetailCaption = new System.Windows.Forms.Label();
            pnlControlActions = new System.Windows.Forms.Panel();
            btnDeselectAllControls = new FontAwesome.Sharp.SecondaryButton();
            btnSelectAllControls = new FontAwesome.Sharp.SecondaryButton();
            pnlModuleBar = new System.Windows.Forms.Panel();
            flpModules = new System.Windows.Forms.FlowLayoutPanel();
            lblModulesHeader = new System.Windows.Forms.Label();
            pnlModuleSep = new System.Windows.Forms.Panel();
            tabUsers = new System.Windows.Forms.TabPage();
            pnlUserList = new System.Windows.Forms.FlowLayoutPanel();
            userHeaderRow = new AclUserRow();
            lblUserHint = new System.Windows.Forms.Label();
            pnlUsersToolbar = new System.Windows.Forms.Panel();
            lblUserCount = new System.Windows.Forms.Label();
            txtSearchUser = new PrineVo.Controls.ModernSearchBox();
            flpUserActions = new System.Windows.Forms.FlowLayoutPanel();
            btnDeleteUser = new FontAwesome.Sharp.NormalButton();
            btnResetPwd = new FontAwesome.Sharp.SecondaryButton();
            btnEditUser = new FontAwesome.Sharp.SecondaryButton();
            btnAddUser = new FontAwesome.Sharp.NormalButton();
            tabGrids = new System.Windows.Forms.TabPage();
            splitGrids = new System.Windows.Forms.SplitContainer();
            flpGridForms = new System.Windows.Forms.FlowLayoutPanel();
            txtSearchFormGrid = new PrineVo.Controls.ModernSearchBox();
            lblGridFormsHeader = new System.Windows.Forms.Label();
            gGridColumns = new PrineVo.FlatGrid();
            ctmGrid = new PrineVo.Controls.FlatContextMenuStrip(components);
            tlsSetting = new System.Windows.Forms.ToolStripMenuItem();
            tlsSaveGrid = new System.Windows.Forms.ToolStripMenuItem();
            lblGridHint = new System.Windows.Forms.Label();
            pnlGridsToolbar = new System.Windows.Forms.Panel();
            lblGridTitle = new System.Windows.Forms.Label();
            flpGridActions = new System.Windows.Forms.FlowLayoutPanel();
            btnSaveGrid = new FontAwesome.Sharp.NormalButton();
            lblGridDirty = new System.Windows.Forms.Label();
            chkCheckAllAllowEdit = new PrineVo.AdaCheckBox();
            chkCheckAllVisible = new PrineVo.AdaCheckBox();
            ctmAddRole = new PrineVo.Controls.FlatContextMenuStrip(components);
            tlsEditRole = new System.Windows.Forms.ToolStripMenuItem();
            tlsAddFromRole = new System.Windows.Forms.ToolStripMenuItem();
            tlsDeleteRole = new System.Windows.Forms.ToolStripMenuItem();
            timer1 = new System.Windows.Forms.Timer(components);
            toolTipGroup = new System.Windows.Forms.ToolTip(components);
            pnlLeftGroup.SuspendLayout();
            pnlGroupSearch.SuspendLayout();
            pnlGroupTopHeader.SuspendLayout();
            pnlRoleInfo.SuspendLayout();
            pnlRoleView.SuspendLayout();
            flpRoleActions.SuspendLayout();
            pnlGroupEdit.SuspendLayout();
            pnlSaveGroupRow.SuspendLayout();
            tabMain.SuspendLayout();
            tabMenus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitMenuAndControl).BeginInit();
            splitMenuAndControl.Panel1.SuspendLayout();
            splitMenuAndControl.Panel2.SuspendLayout();
            splitMenuAndControl.SuspendLayout();
            pnlMenuTools.SuspendLayout();
            flpMenuActions.SuspendLayout();
            pnlMenuHeader.SuspendLayout();
            pnlModuleSwitch.SuspendLayout();
            pnlControlListHeader.SuspendLayout();
            pnlFormCardBorder.SuspendLayout();
            pnlFormCard.SuspendLayout();
            pnlControlActions.SuspendLayout();
            pnlModuleBar.SuspendLayout();
            tabUsers.SuspendLayout();
            pnlUsersToolbar.SuspendLayout();
            flpUserActions.SuspendLayout();
            tabGrids.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitGrids).BeginInit();
            splitGrids.Panel1.SuspendLayout();
            splitGrids.Panel2.SuspendLayout();
            splitGrids.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gGridColumns).BeginInit();
            ctmGrid.SuspendLayout();
            pnlGridsToolbar.SuspendLayout();
            flpGridActions.SuspendLayout();
            ctmAddRole.SuspendLayout();
            SuspendLayout();
            // 
            // lblLine
            // 
            lblLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblLine.BackColor = System.Drawing.Color.FromArgb(226, 232, 240);
            lblLine.Location = new System.Drawing.Point(0, 36);
            lblLine.Name = "lblLine";
            lblLine.Size = new System.Drawing.Size(1480, 1);
            lblLine.TabIndex = 1;
            // 
            // pnlLeftGroup
            // 
            pnlLeftGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            pnlLeftGroup.BackColor = System.Drawing.Color.White;
            pnlLeftGroup.Controls.Add(flpGroups);
            pnlLeftGroup.Controls.Add(pnlGroupSearch);
            pnlLeftGroup.Controls.Add(pnlGroupTopHeader);
            pnlLeftGroup.Controls.Add(pnlLeftSep);
            pnlLeftGroup.Location = new System.Drawing.Point(0, 37);
            pnlLeftGroup.Name = "pnlLeftGroup";
            pnlLeftGroup.Padding = new System.Windows.Forms.Padding(12, 14, 0, 8);
            pnlLeftGroup.Size = new System.Drawing.Size(260, 703);
            pnlLeftGroup.TabIndex = 2;
            // 
            // flpGroups
            // 
            flpGroups.AutoScroll = true;
            flpGroups.BackColor = System.Drawing.Color.White;
            flpGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            flpGroups.Location = new System.Drawing.Point(12, 92);
            flpGroups.Name = "flpGroups";
            flpGroups.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
            flpGroups.Size = new System.Drawing.Size(235, 603);
            flpGroups.TabIndex = 2;
            flpGroups.Resize += flpGroups_Resize;
            // 
            // pnlGroupSearch
            // 
            pnlGroupSearch.Controls.Add(txtSearchGroup);
            pnlGroupSearch.Controls.Add(pnlGroupSearchGap);
            pnlGroupSearch.Controls.Add(btnRefreshGroup);
            pnlGroupSearch.Dock = System.Windows.Forms.DockStyle.Top;
            pnlGroupSearch.Location = new System.Drawing.Point(12, 52);
            pnlGroupSearch.Name = "pnlGroupSearch";
            pnlGroupSearch.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
            pnlGroupSearch.Size = new System.Drawing.Size(235, 40);
            pnlGroupSearch.TabIndex = 1;
            // 
            // txtSearchGroup
            // 
            txtSearchGroup.BackColor = System.Drawing.Color.White;
            txtSearchGroup.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            txtSearchGroup.BorderRadius = 6;
            txtSearchGroup.BorderThickness = 1F;
            txtSearchGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            txtSearchGroup.FocusBorderColor = System.Drawing.Color.Empty;
            txtSearchGroup.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtSearchGroup.Location = new System.Drawing.Point(0, 0);
            txtSearchGroup.Name = "txtSearchGroup";
            txtSearchGroup.Padding = new System.Windows.Forms.Padding(12, 8, 30, 8);
            txtSearchGroup.PlaceholderText = "Tìm nhóm...";
            txtSearchGroup.Size = new System.Drawing.Size(197, 34);
            txtSearchGroup.TabIndex = 1;
            txtSearchGroup.TextChangedEvent += txtSearchGroup_TextChanged;
            // 
            // pnlGroupSearchGap
            // 
            pnlGroupSearchGap.Dock = System.Windows.Forms.DockStyle.Right;
            pnlGroupSearchGap.Location = new System.Drawing.Point(197, 0);
            pnlGroupSearchGap.Name = "pnlGroupSearchGap";
            pnlGroupSearchGap.Size = new System.Drawing.Size(4, 34);
            pnlGroupSearchGap.TabIndex = 2;
            // 
            // btnRefreshGroup
            // 
            btnRefreshGroup.BackColor = System.Drawing.Color.White;
            btnRefreshGroup.BorderRadius = 6;
            btnRefreshGroup.Dock = System.Windows.Forms.DockStyle.Right;
            btnRefreshGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnRefreshGroup.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnRefreshGroup.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            btnRefreshGroup.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnRefreshGroup.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnRefreshGroup.IconSize = 14;
            btnRefreshGroup.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnRefreshGroup.Location = new System.Drawing.Point(201, 0);
            btnRefreshGroup.Margin = new System.Windows.Forms.Padding(0);
            btnRefreshGroup.Name = "btnRefreshGroup";
            btnRefreshGroup.Padding = new System.Windows.Forms.Padding(1);
            btnRefreshGroup.Size = new System.Drawing.Size(34, 34);
            btnRefreshGroup.TabIndex = 1;
            toolTipGroup.SetToolTip(btnRefreshGroup, "Nạp lại danh sách nhóm");
            btnRefreshGroup.UseThemeColor = true;
            btnRefreshGroup.UseVisualStyleBackColor = false;
            btnRefreshGroup.Click += btnRefreshGroup_Click;
            // 
            // pnlGroupTopHeader
            // 
            pnlGroupTopHeader.Controls.Add(btnAddRole);
            pnlGroupTopHeader.Controls.Add(lblGroupHeader);
            pnlGroupTopHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlGroupTopHeader.Location = new System.Drawing.Point(12, 14);
            pnlGroupTopHeader.Name = "pnlGroupTopHeader";
            pnlGroupTopHeader.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
            pnlGroupTopHeader.Size = new System.Drawing.Size(235, 38);
            pnlGroupTopHeader.TabIndex = 0;
            // 
            // btnAddRole
            // 
            btnAddRole.BackColor = System.Drawing.Color.White;
            btnAddRole.BorderColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnAddRole.BorderRadius = 6;
            btnAddRole.BorderSize = 1;
            btnAddRole.Dock = System.Windows.Forms.DockStyle.Right;
            btnAddRole.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnAddRole.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnAddRole.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnAddRole.IconChar = FontAwesome.Sharp.IconChar.Plus;
            btnAddRole.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnAddRole.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnAddRole.IconSize = 12;
            btnAddRole.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnAddRole.Location = new System.Drawing.Point(129, 0);
            btnAddRole.Margin = new System.Windows.Forms.Padding(0);
            btnAddRole.Name = "btnAddRole";
            btnAddRole.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            btnAddRole.Size = new System.Drawing.Size(106, 32);
            btnAddRole.TabIndex = 1;
            btnAddRole.Text = "Thêm nhóm";
            btnAddRole.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnAddRole.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            toolTipGroup.SetToolTip(btnAddRole, "Thêm nhóm mới (F3)");
            btnAddRole.UseThemeColor = false;
            btnAddRole.UseVisualStyleBackColor = false;
            btnAddRole.Click += btnAddRole_Click;
            // 
            // lblGroupHeader
            // 
            lblGroupHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            lblGroupHeader.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblGroupHeader.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblGroupHeader.Location = new System.Drawing.Point(0, 0);
            lblGroupHeader.Name = "lblGroupHeader";
            lblGroupHeader.Size = new System.Drawing.Size(129, 32);
            lblGroupHeader.TabIndex = 0;
            lblGroupHeader.Text = "NHÓM NGƯỜI DÙNG";
            lblGroupHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlLeftSep
            // 
            pnlLeftSep.BackColor = System.Drawing.Color.FromArgb(226, 232, 240);
            pnlLeftSep.Dock = System.Windows.Forms.DockStyle.Right;
            pnlLeftSep.Location = new System.Drawing.Point(259, 14);
            pnlLeftSep.Name = "pnlLeftSep";
            pnlLeftSep.Size = new System.Drawing.Size(1, 681);
            pnlLeftSep.TabIndex = 3;
            // 
            // pnlRoleInfo
            // 
            pnlRoleInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlRoleInfo.BackColor = System.Drawing.Color.White;
            pnlRoleInfo.Controls.Add(pnlRoleView);
            pnlRoleInfo.Controls.Add(pnlGroupEdit);
            pnlRoleInfo.Location = new System.Drawing.Point(260, 37);
            pnlRoleInfo.Name = "pnlRoleInfo";
            pnlRoleInfo.Padding = new System.Windows.Forms.Padding(20, 12, 16, 2);
            pnlRoleInfo.Size = new System.Drawing.Size(1220, 56);
            pnlRoleInfo.TabIndex = 4;
            // 
            // pnlRoleView
            // 
            pnlRoleView.Controls.Add(flpRoleActions);
            pnlRoleView.Controls.Add(lblRoleType);
            pnlRoleView.Controls.Add(lblRoleBadge);
            pnlRoleView.Controls.Add(lblRoleName);
            pnlRoleView.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlRoleView.Location = new System.Drawing.Point(20, 12);
            pnlRoleView.Name = "pnlRoleView";
            pnlRoleView.Size = new System.Drawing.Size(1184, 42);
            pnlRoleView.TabIndex = 0;
            // 
            // flpRoleActions
            // 
            flpRoleActions.Controls.Add(btnDeleteRole);
            flpRoleActions.Controls.Add(btnCopyRole);
            flpRoleActions.Controls.Add(btnEditRole);
            flpRoleActions.Dock = System.Windows.Forms.DockStyle.Right;
            flpRoleActions.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flpRoleActions.Location = new System.Drawing.Point(724, 0);
            flpRoleActions.Name = "flpRoleActions";
            flpRoleActions.Size = new System.Drawing.Size(460, 42);
            flpRoleActions.TabIndex = 3;
            flpRoleActions.WrapContents = false;
            // 
            // btnDeleteRole
            // 
            btnDeleteRole.BackColor = System.Drawing.Color.White;
            btnDeleteRole.BorderColor = System.Drawing.Color.FromArgb(252, 165, 165);
            btnDeleteRole.BorderRadius = 6;
            btnDeleteRole.BorderSize = 1;
            btnDeleteRole.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDeleteRole.Font = new System.Drawing.Font("Segoe UI", 9F);
            btnDeleteRole.ForeColor = System.Drawing.Color.FromArgb(185, 28, 28);
            btnDeleteRole.IconChar = FontAwesome.Sharp.IconChar.None;
            btnDeleteRole.IconColor = System.Drawing.Color.FromArgb(185, 28, 28);
            btnDeleteRole.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnDeleteRole.Location = new System.Drawing.Point(396, 4);
            btnDeleteRole.Margin = new System.Windows.Forms.Padding(6, 4, 0, 0);
            btnDeleteRole.Name = "btnDeleteRole";
            btnDeleteRole.Size = new System.Drawing.Size(64, 32);
            btnDeleteRole.TabIndex = 2;
            btnDeleteRole.Text = "Xóa";
            btnDeleteRole.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTipGroup.SetToolTip(btnDeleteRole, "Xóa nhóm đang chọn");
            btnDeleteRole.UseThemeColor = false;
            btnDeleteRole.UseVisualStyleBackColor = false;
            btnDeleteRole.Click += tlsDeleteRole_Click;
            // 
            // btnCopyRole
            // 
            btnCopyRole.BackColor = System.Drawing.Color.White;
            btnCopyRole.BorderRadius = 6;
            btnCopyRole.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCopyRole.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnCopyRole.IconChar = FontAwesome.Sharp.IconChar.None;
            btnCopyRole.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnCopyRole.Location = new System.Drawing.Point(206, 4);
            btnCopyRole.Margin = new System.Windows.Forms.Padding(6, 4, 0, 0);
            btnCopyRole.Name = "btnCopyRole";
            btnCopyRole.Size = new System.Drawing.Size(184, 32);
            btnCopyRole.TabIndex = 1;
            btnCopyRole.Text = "Sao chép thành nhóm mới";
            btnCopyRole.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnCopyRole.UseThemeColor = true;
            btnCopyRole.UseVisualStyleBackColor = false;
            btnCopyRole.Click += tlsAddFromRole_Click;
            // 
            // btnEditRole
            // 
            btnEditRole.BackColor = System.Drawing.Color.White;
            btnEditRole.BorderRadius = 6;
            btnEditRole.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnEditRole.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnEditRole.IconChar = FontAwesome.Sharp.IconChar.None;
            btnEditRole.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnEditRole.Location = new System.Drawing.Point(76, 4);
            btnEditRole.Margin = new System.Windows.Forms.Padding(6, 4, 0, 0);
            btnEditRole.Name = "btnEditRole";
            btnEditRole.Size = new System.Drawing.Size(124, 32);
            btnEditRole.TabIndex = 0;
            btnEditRole.Text = "Sửa nhóm (F2)";
            btnEditRole.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnEditRole.UseThemeColor = true;
            btnEditRole.UseVisualStyleBackColor = false;
            btnEditRole.Click += tlsEditRole_Click;
            // 
            // lblRoleType
            // 
            lblRoleType.AutoSize = true;
            lblRoleType.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblRoleType.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblRoleType.Location = new System.Drawing.Point(320, 12);
            lblRoleType.Name = "lblRoleType";
            lblRoleType.Size = new System.Drawing.Size(0, 15);
            lblRoleType.TabIndex = 2;
            // 
            // lblRoleBadge
            // 
            lblRoleBadge.AutoSize = true;
            lblRoleBadge.BackColor = System.Drawing.Color.FromArgb(254, 243, 199);
            lblRoleBadge.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblRoleBadge.ForeColor = System.Drawing.Color.FromArgb(146, 64, 14);
            lblRoleBadge.Location = new System.Drawing.Point(180, 10);
            lblRoleBadge.Name = "lblRoleBadge";
            lblRoleBadge.Padding = new System.Windows.Forms.Padding(8, 2, 8, 2);
            lblRoleBadge.Size = new System.Drawing.Size(122, 17);
            lblRoleBadge.TabIndex = 1;
            lblRoleBadge.Text = "Admin · toàn quyền";
            lblRoleBadge.Visible = false;
            // 
            // lblRoleName
            // 
            lblRoleName.AutoSize = true;
            lblRoleName.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold);
            lblRoleName.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            lblRoleName.Location = new System.Drawing.Point(-3, 4);
            lblRoleName.Name = "lblRoleName";
            lblRoleName.Size = new System.Drawing.Size(170, 25);
            lblRoleName.TabIndex = 0;
            lblRoleName.Text = "Chưa chọn nhóm";
            // 
            // pnlGroupEdit
            // 
            pnlGroupEdit.BackColor = System.Drawing.Color.White;
            pnlGroupEdit.Controls.Add(pnlSaveGroupRow);
            pnlGroupEdit.Controls.Add(chkGroupTypeAdmin);
            pnlGroupEdit.Controls.Add(txtRoleName);
            pnlGroupEdit.Controls.Add(lblRoleNameTitle);
            pnlGroupEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlGroupEdit.Location = new System.Drawing.Point(20, 12);
            pnlGroupEdit.Name = "pnlGroupEdit";
            pnlGroupEdit.Size = new System.Drawing.Size(1184, 42);
            pnlGroupEdit.TabIndex = 3;
            pnlGroupEdit.Visible = false;
            // 
            // pnlSaveGroupRow
            // 
            pnlSaveGroupRow.Controls.Add(btnSaveRole);
            pnlSaveGroupRow.Controls.Add(btnCancelRole);
            pnlSaveGroupRow.Location = new System.Drawing.Point(590, 4);
            pnlSaveGroupRow.Name = "pnlSaveGroupRow";
            pnlSaveGroupRow.Size = new System.Drawing.Size(220, 34);
            pnlSaveGroupRow.TabIndex = 3;
            // 
            // btnSaveRole
            // 
            btnSaveRole.BackColor = System.Drawing.Color.White;
            btnSaveRole.BorderColor = System.Drawing.Color.DodgerBlue;
            btnSaveRole.BorderRadius = 6;
            btnSaveRole.BorderSize = 1;
            btnSaveRole.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSaveRole.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnSaveRole.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnSaveRole.IconChar = FontAwesome.Sharp.IconChar.Check;
            btnSaveRole.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnSaveRole.IconSize = 16;
            btnSaveRole.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnSaveRole.Kind = FontAwesome.Sharp.ButtonKind.Color1;
            btnSaveRole.Location = new System.Drawing.Point(0, 0);
            btnSaveRole.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            btnSaveRole.Name = "btnSaveRole";
            btnSaveRole.Padding = new System.Windows.Forms.Padding(1);
            btnSaveRole.Size = new System.Drawing.Size(100, 32);
            btnSaveRole.TabIndex = 0;
            btnSaveRole.Text = "Lưu";
            btnSaveRole.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSaveRole.UseThemeColor = true;
            btnSaveRole.UseVisualStyleBackColor = false;
            btnSaveRole.Click += btnF4_Click;
            // 
            // btnCancelRole
            // 
            btnCancelRole.BackColor = System.Drawing.Color.White;
            btnCancelRole.BorderRadius = 6;
            btnCancelRole.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCancelRole.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnCancelRole.IconChar = FontAwesome.Sharp.IconChar.None;
            btnCancelRole.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnCancelRole.Location = new System.Drawing.Point(104, 0);
            btnCancelRole.Margin = new System.Windows.Forms.Padding(0);
            btnCancelRole.Name = "btnCancelRole";
            btnCancelRole.Size = new System.Drawing.Size(80, 32);
            btnCancelRole.TabIndex = 1;
            btnCancelRole.Text = "Hủy bỏ";
            btnCancelRole.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnCancelRole.UseThemeColor = true;
            btnCancelRole.UseVisualStyleBackColor = false;
            btnCancelRole.Click += btnCancelRole_Click;
            // 
            // chkGroupTypeAdmin
            // 
            chkGroupTypeAdmin.aaLabel = "Là nhóm Admin (Toàn quyền)";
            chkGroupTypeAdmin.AutoSize = true;
            chkGroupTypeAdmin.BackColor = System.Drawing.Color.White;
            chkGroupTypeAdmin.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            chkGroupTypeAdmin.Label = "Là nhóm Admin (Toàn quyền)";
            chkGroupTypeAdmin.Location = new System.Drawing.Point(394, 11);
            chkGroupTypeAdmin.Margin = new System.Windows.Forms.Padding(4);
            chkGroupTypeAdmin.Name = "chkGroupTypeAdmin";
            chkGroupTypeAdmin.Size = new System.Drawing.Size(185, 19);
            chkGroupTypeAdmin.TabIndex = 2;
            chkGroupTypeAdmin.Text = "Là nhóm Admin (Toàn quyền)";
            chkGroupTypeAdmin.UseCustomBackColor = false;
            chkGroupTypeAdmin.UseCustomForeColor = false;
            chkGroupTypeAdmin.UseSelectable = false;
            chkGroupTypeAdmin.UseStyleColors = false;
            chkGroupTypeAdmin.UseVisualStyleBackColor = true;
            chkGroupTypeAdmin.CheckedChanged += chkGroupTypeAdmin_CheckedChanged;
            // 
            // txtRoleName
            // 
            txtRoleName.aaForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            txtRoleName.aaLabelWidth = 0;
            txtRoleName.aaMultiline = false;
            txtRoleName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtRoleName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtRoleName.BackColor = System.Drawing.Color.White;
            txtRoleName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtRoleName.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            txtRoleName.Label = "";
            txtRoleName.Location = new System.Drawing.Point(120, 7);
            txtRoleName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            txtRoleName.MaxLength = 0;
            txtRoleName.Name = "txtRoleName";
            txtRoleName.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            txtRoleName.PasswordChar = '\0';
            txtRoleName.Size = new System.Drawing.Size(260, 26);
            txtRoleName.TabIndex = 1;
            txtRoleName.aaTextChanged += txtRoleName_TextChanged;
            // 
            // lblRoleNameTitle
            // 
            lblRoleNameTitle.AutoSize = true;
            lblRoleNameTitle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblRoleNameTitle.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblRoleNameTitle.Location = new System.Drawing.Point(0, 12);
            lblRoleNameTitle.Name = "lblRoleNameTitle";
            lblRoleNameTitle.Size = new System.Drawing.Size(65, 15);
            lblRoleNameTitle.TabIndex = 0;
            lblRoleNameTitle.Text = "Tên nhóm:";
            // 
            // tabMain
            // 
            tabMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabMain.BorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            tabMain.Controls.Add(tabMenus);
            tabMain.Controls.Add(tabUsers);
            tabMain.Controls.Add(tabGrids);
            tabMain.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            tabMain.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            tabMain.HoverBackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            tabMain.ItemSize = new System.Drawing.Size(0, 36);
            tabMain.Location = new System.Drawing.Point(260, 93);
            tabMain.Name = "tabMain";
            tabMain.Padding = new System.Drawing.Point(16, 6);
            tabMain.SelectedColor = System.Drawing.Color.FromArgb(15, 108, 189);
            tabMain.SelectedIndex = 0;
            tabMain.Size = new System.Drawing.Size(1220, 647);
            tabMain.TabIndex = 3;
            tabMain.TextColor = System.Drawing.Color.FromArgb(71, 85, 105);
            // 
            // tabMenus
            // 
            tabMenus.BackColor = System.Drawing.Color.White;
            tabMenus.Controls.Add(splitMenuAndControl);
            tabMenus.Controls.Add(pnlModuleBar);
            tabMenus.Location = new System.Drawing.Point(4, 40);
            tabMenus.Name = "tabMenus";
            tabMenus.Size = new System.Drawing.Size(1212, 603);
            tabMenus.TabIndex = 0;
            tabMenus.Text = "Chức năng";
            // 
            // splitMenuAndControl
            // 
            splitMenuAndControl.Dock = System.Windows.Forms.DockStyle.Fill;
            splitMenuAndControl.Location = new System.Drawing.Point(168, 0);
            splitMenuAndControl.Name = "splitMenuAndControl";
            // 
            // splitMenuAndControl.Panel1
            // 
            splitMenuAndControl.Panel1.BackColor = System.Drawing.Color.White;
            splitMenuAndControl.Panel1.Controls.Add(pnlMenuList);
            splitMenuAndControl.Panel1.Controls.Add(lblModuleOff);
            splitMenuAndControl.Panel1.Controls.Add(pnlMenuTools);
            splitMenuAndControl.Panel1.Controls.Add(pnlMenuHeader);
            splitMenuAndControl.Panel1.Padding = new System.Windows.Forms.Padding(20, 16, 12, 0);
            // 
            // splitMenuAndControl.Panel2
            // 
            splitMenuAndControl.Panel2.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            splitMenuAndControl.Panel2.Controls.Add(pnlControlList);
            splitMenuAndControl.Panel2.Controls.Add(pnlControlListHeader);
            splitMenuAndControl.Panel2.Controls.Add(pnlGap2);
            splitMenuAndControl.Panel2.Controls.Add(segControlKind);
            splitMenuAndControl.Panel2.Controls.Add(pnlGap1);
            splitMenuAndControl.Panel2.Controls.Add(pnlFormCardBorder);
            splitMenuAndControl.Panel2.Controls.Add(lblDetailCaption);
            splitMenuAndControl.Panel2.Controls.Add(pnlControlActions);
            splitMenuAndControl.Panel2.Padding = new System.Windows.Forms.Padding(16, 16, 16, 12);
            splitMenuAndControl.Size = new System.Drawing.Size(1044, 603);
            splitMenuAndControl.SplitterDistance = 600;
            splitMenuAndControl.SplitterWidth = 1;
            splitMenuAndControl.TabIndex = 1;
            splitMenuAndControl.Resize += splitMenuAndControl_Resize;
            // 
            // pnlMenuList
            // 
            pnlMenuList.AutoScroll = true;
            pnlMenuList.BackColor = System.Drawing.Color.White;
            pnlMenuList.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMenuList.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            pnlMenuList.Location = new System.Drawing.Point(20, 146);
            pnlMenuList.Name = "pnlMenuList";
            pnlMenuList.Padding = new System.Windows.Forms.Padding(0, 4, 0, 12);
            pnlMenuList.Size = new System.Drawing.Size(678, 457);
            pnlMenuList.TabIndex = 3;
            pnlMenuList.WrapContents = false;
            pnlMenuList.Resize += pnlMenuList_Resize;
            // 
            // lblModuleOff
            // 
            lblModuleOff.BackColor = System.Drawing.Color.FromArgb(255, 247, 237);
            lblModuleOff.Dock = System.Windows.Forms.DockStyle.Top;
            lblModuleOff.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblModuleOff.ForeColor = System.Drawing.Color.FromArgb(154, 52, 18);
            lblModuleOff.Location = new System.Drawing.Point(20, 112);
            lblModuleOff.Name = "lblModuleOff";
            lblModuleOff.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            lblModuleOff.Size = new System.Drawing.Size(678, 34);
            lblModuleOff.TabIndex = 2;
            lblModuleOff.Text = "Phân hệ đang tắt: người dùng của nhóm không thấy phân hệ này, các quyền bên dưới được giữ lại nhưng không có hiệu lực.";
            lblModuleOff.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblModuleOff.Visible = false;
            // 
            // pnlMenuTools
            // 
            pnlMenuTools.Controls.Add(txtSearchMenu);
            pnlMenuTools.Controls.Add(flpMenuActions);
            pnlMenuTools.Dock = System.Windows.Forms.DockStyle.Top;
            pnlMenuTools.Location = new System.Drawing.Point(20, 64);
            pnlMenuTools.Name = "pnlMenuTools";
            pnlMenuTools.Padding = new System.Windows.Forms.Padding(0, 0, 0, 14);
            pnlMenuTools.Size = new System.Drawing.Size(678, 48);
            pnlMenuTools.TabIndex = 1;
            // 
            // txtSearchMenu
            // 
            txtSearchMenu.BackColor = System.Drawing.Color.White;
            txtSearchMenu.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            txtSearchMenu.BorderRadius = 6;
            txtSearchMenu.BorderThickness = 1F;
            txtSearchMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            txtSearchMenu.FocusBorderColor = System.Drawing.Color.Empty;
            txtSearchMenu.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtSearchMenu.Location = new System.Drawing.Point(0, 0);
            txtSearchMenu.Name = "txtSearchMenu";
            txtSearchMenu.Padding = new System.Windows.Forms.Padding(12, 8, 30, 8);
            txtSearchMenu.PlaceholderText = "Tìm chức năng trong phân hệ...";
            txtSearchMenu.Size = new System.Drawing.Size(478, 34);
            txtSearchMenu.TabIndex = 0;
            txtSearchMenu.TextChangedEvent += txtSearchMenu_TextChanged;
            // 
            // flpMenuActions
            // 
            flpMenuActions.Controls.Add(btnDeselectAllMenu);
            flpMenuActions.Controls.Add(btnSelectAllMenu);
            flpMenuActions.Dock = System.Windows.Forms.DockStyle.Right;
            flpMenuActions.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flpMenuActions.Location = new System.Drawing.Point(478, 0);
            flpMenuActions.Name = "flpMenuActions";
            flpMenuActions.Size = new System.Drawing.Size(200, 34);
            flpMenuActions.TabIndex = 1;
            flpMenuActions.WrapContents = false;
            // 
            // btnDeselectAllMenu
            // 
            btnDeselectAllMenu.BackColor = System.Drawing.Color.White;
            btnDeselectAllMenu.BorderRadius = 6;
            btnDeselectAllMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDeselectAllMenu.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnDeselectAllMenu.IconChar = FontAwesome.Sharp.IconChar.None;
            btnDeselectAllMenu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnDeselectAllMenu.Location = new System.Drawing.Point(116, 0);
            btnDeselectAllMenu.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btnDeselectAllMenu.Name = "btnDeselectAllMenu";
            btnDeselectAllMenu.Size = new System.Drawing.Size(84, 34);
            btnDeselectAllMenu.TabIndex = 2;
            btnDeselectAllMenu.Text = "Bỏ chọn";
            btnDeselectAllMenu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnDeselectAllMenu.UseThemeColor = true;
            btnDeselectAllMenu.UseVisualStyleBackColor = false;
            btnDeselectAllMenu.Click += btnDeselectAllMenu_Click;
            // 
            // btnSelectAllMenu
            // 
            btnSelectAllMenu.BackColor = System.Drawing.Color.White;
            btnSelectAllMenu.BorderRadius = 6;
            btnSelectAllMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectAllMenu.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnSelectAllMenu.IconChar = FontAwesome.Sharp.IconChar.None;
            btnSelectAllMenu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnSelectAllMenu.Location = new System.Drawing.Point(16, 0);
            btnSelectAllMenu.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btnSelectAllMenu.Name = "btnSelectAllMenu";
            btnSelectAllMenu.Size = new System.Drawing.Size(92, 34);
            btnSelectAllMenu.TabIndex = 1;
            btnSelectAllMenu.Text = "Chọn tất cả";
            btnSelectAllMenu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnSelectAllMenu.UseThemeColor = true;
            btnSelectAllMenu.UseVisualStyleBackColor = false;
            btnSelectAllMenu.Click += btnSelectAllMenu_Click;
            // 
            // pnlMenuHeader
            // 
            pnlMenuHeader.Controls.Add(pnlModuleSwitch);
            pnlMenuHeader.Controls.Add(lblModuleCount);
            pnlMenuHeader.Controls.Add(lblModuleTitle);
            pnlMenuHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlMenuHeader.Location = new System.Drawing.Point(20, 16);
            pnlMenuHeader.Name = "pnlMenuHeader";
            pnlMenuHeader.Size = new System.Drawing.Size(678, 48);
            pnlMenuHeader.TabIndex = 0;
            // 
            // pnlModuleSwitch
            // 
            pnlModuleSwitch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pnlModuleSwitch.Controls.Add(lblModuleAllowed);
            pnlModuleSwitch.Controls.Add(chkModuleAllowed);
            pnlModuleSwitch.Location = new System.Drawing.Point(448, 4);
            pnlModuleSwitch.Name = "pnlModuleSwitch";
            pnlModuleSwitch.Size = new System.Drawing.Size(230, 30);
            pnlModuleSwitch.TabIndex = 2;
            // 
            // lblModuleAllowed
            // 
            lblModuleAllowed.AutoSize = true;
            lblModuleAllowed.Cursor = System.Windows.Forms.Cursors.Hand;
            lblModuleAllowed.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblModuleAllowed.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            lblModuleAllowed.Location = new System.Drawing.Point(48, 7);
            lblModuleAllowed.Name = "lblModuleAllowed";
            lblModuleAllowed.Size = new System.Drawing.Size(167, 15);
            lblModuleAllowed.TabIndex = 1;
            lblModuleAllowed.Text = "Cho phép truy cập phân hệ";
            lblModuleAllowed.Click += lblModuleAllowed_Click;
            // 
            // chkModuleAllowed
            // 
            chkModuleAllowed.Cursor = System.Windows.Forms.Cursors.Hand;
            chkModuleAllowed.Location = new System.Drawing.Point(0, 4);
            chkModuleAllowed.MinimumSize = new System.Drawing.Size(40, 22);
            chkModuleAllowed.Name = "chkModuleAllowed";
            chkModuleAllowed.OffBackColor = System.Drawing.Color.FromArgb(203, 213, 225);
            chkModuleAllowed.OffToggleColor = System.Drawing.Color.White;
            chkModuleAllowed.OnBackColor = System.Drawing.Color.FromArgb(15, 108, 189);
            chkModuleAllowed.OnToggleColor = System.Drawing.Color.White;
            chkModuleAllowed.Size = new System.Drawing.Size(40, 22);
            chkModuleAllowed.TabIndex = 0;
            chkModuleAllowed.UseVisualStyleBackColor = true;
            chkModuleAllowed.CheckedChanged += chkModuleAllowed_CheckedChanged;
            // 
            // lblModuleCount
            // 
            lblModuleCount.AutoSize = true;
            lblModuleCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblModuleCount.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblModuleCount.Location = new System.Drawing.Point(0, 26);
            lblModuleCount.Name = "lblModuleCount";
            lblModuleCount.Size = new System.Drawing.Size(0, 15);
            lblModuleCount.TabIndex = 1;
            // 
            // lblModuleTitle
            // 
            lblModuleTitle.AutoSize = true;
            lblModuleTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
            lblModuleTitle.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            lblModuleTitle.Location = new System.Drawing.Point(-2, 2);
            lblModuleTitle.Name = "lblModuleTitle";
            lblModuleTitle.Size = new System.Drawing.Size(73, 20);
            lblModuleTitle.TabIndex = 0;
            lblModuleTitle.Text = "PHÂN HỆ";
            // 
            // pnlControlList
            // 
            pnlControlList.AutoScroll = true;
            pnlControlList.BackColor = System.Drawing.Color.White;
            pnlControlList.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlControlList.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            pnlControlList.Location = new System.Drawing.Point(16, 248);
            pnlControlList.Name = "pnlControlList";
            pnlControlList.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            pnlControlList.Size = new System.Drawing.Size(301, 303);
            pnlControlList.TabIndex = 6;
            pnlControlList.WrapContents = false;
            pnlControlList.Resize += pnlControlList_Resize;
            // 
            // pnlControlListHeader
            // 
            pnlControlListHeader.Controls.Add(controlHeaderRow);
            pnlControlListHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlControlListHeader.Location = new System.Drawing.Point(16, 222);
            pnlControlListHeader.Name = "pnlControlListHeader";
            pnlControlListHeader.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            pnlControlListHeader.Size = new System.Drawing.Size(301, 46);
            pnlControlListHeader.TabIndex = 5;
            // 
            // controlHeaderRow
            // 
            controlHeaderRow.Dock = System.Windows.Forms.DockStyle.Fill;
            controlHeaderRow.IsHeader = true;
            controlHeaderRow.Location = new System.Drawing.Point(4, 0);
            controlHeaderRow.Name = "controlHeaderRow";
            controlHeaderRow.Size = new System.Drawing.Size(293, 46);
            controlHeaderRow.TabIndex = 0;
            controlHeaderRow.Text = "THÀNH PHẦN";
            toolTipGroup.SetToolTip(controlHeaderRow, "Công tắc dưới HIỆN / DÙNG: bật hoặc tắt cột đó cho tất cả thành phần");
            controlHeaderRow.ShowClick += controlHeaderRow_ShowClick;
            controlHeaderRow.UseClick += controlHeaderRow_UseClick;
            // 
            // pnlGap2
            // 
            pnlGap2.Dock = System.Windows.Forms.DockStyle.Top;
            pnlGap2.Location = new System.Drawing.Point(16, 212);
            pnlGap2.Name = "pnlGap2";
            pnlGap2.Size = new System.Drawing.Size(301, 10);
            pnlGap2.TabIndex = 4;
            // 
            // segControlKind
            // 
            segControlKind.Dock = System.Windows.Forms.DockStyle.Top;
            segControlKind.Location = new System.Drawing.Point(16, 180);
            segControlKind.Name = "segControlKind";
            segControlKind.Size = new System.Drawing.Size(301, 32);
            segControlKind.TabIndex = 3;
            segControlKind.SelectedKeyChanged += segControlKind_SelectedKeyChanged;
            // 
            // pnlGap1
            // 
            pnlGap1.Dock = System.Windows.Forms.DockStyle.Top;
            pnlGap1.Location = new System.Drawing.Point(16, 168);
            pnlGap1.Name = "pnlGap1";
            pnlGap1.Size = new System.Drawing.Size(301, 12);
            pnlGap1.TabIndex = 2;
            // 
            // pnlFormCardBorder
            // 
            pnlFormCardBorder.BackColor = System.Drawing.Color.FromArgb(226, 232, 240);
            pnlFormCardBorder.Controls.Add(pnlFormCard);
            pnlFormCardBorder.Dock = System.Windows.Forms.DockStyle.Top;
            pnlFormCardBorder.Location = new System.Drawing.Point(16, 44);
            pnlFormCardBorder.Name = "pnlFormCardBorder";
            pnlFormCardBorder.Padding = new System.Windows.Forms.Padding(1);
            pnlFormCardBorder.Size = new System.Drawing.Size(301, 124);
            pnlFormCardBorder.TabIndex = 1;
            // 
            // pnlFormCard
            // 
            pnlFormCard.BackColor = System.Drawing.Color.White;
            pnlFormCard.Controls.Add(lblFormAllowed);
            pnlFormCard.Controls.Add(chkFormAllowed);
            pnlFormCard.Controls.Add(lblFormCode);
            pnlFormCard.Controls.Add(lblFormName);
            pnlFormCard.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlFormCard.Location = new System.Drawing.Point(1, 1);
            pnlFormCard.Name = "pnlFormCard";
            pnlFormCard.Size = new System.Drawing.Size(299, 122);
            pnlFormCard.TabIndex = 0;
            // 
            // lblFormAllowed
            // 
            lblFormAllowed.AutoSize = true;
            lblFormAllowed.Cursor = System.Windows.Forms.Cursors.Hand;
            lblFormAllowed.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblFormAllowed.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            lblFormAllowed.Location = new System.Drawing.Point(62, 85);
            lblFormAllowed.Name = "lblFormAllowed";
            lblFormAllowed.Size = new System.Drawing.Size(132, 15);
            lblFormAllowed.TabIndex = 3;
            lblFormAllowed.Text = "Cho phép mở form này";
            lblFormAllowed.Click += lblFormAllowed_Click;
            // 
            // chkFormAllowed
            // 
            chkFormAllowed.Cursor = System.Windows.Forms.Cursors.Hand;
            chkFormAllowed.Location = new System.Drawing.Point(14, 82);
            chkFormAllowed.MinimumSize = new System.Drawing.Size(40, 22);
            chkFormAllowed.Name = "chkFormAllowed";
            chkFormAllowed.OffBackColor = System.Drawing.Color.FromArgb(203, 213, 225);
            chkFormAllowed.OffToggleColor = System.Drawing.Color.White;
            chkFormAllowed.OnBackColor = System.Drawing.Color.FromArgb(15, 108, 189);
            chkFormAllowed.OnToggleColor = System.Drawing.Color.White;
            chkFormAllowed.Size = new System.Drawing.Size(40, 22);
            chkFormAllowed.TabIndex = 2;
            chkFormAllowed.UseVisualStyleBackColor = true;
            chkFormAllowed.CheckedChanged += chkFormAllowed_CheckedChanged;
            // 
            // lblFormCode
            // 
            lblFormCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblFormCode.AutoEllipsis = true;
            lblFormCode.Font = new System.Drawing.Font("Consolas", 8.5F);
            lblFormCode.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            lblFormCode.Location = new System.Drawing.Point(14, 44);
            lblFormCode.Name = "lblFormCode";
            lblFormCode.Size = new System.Drawing.Size(271, 18);
            lblFormCode.TabIndex = 1;
            // 
            // lblFormName
            // 
            lblFormName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblFormName.AutoEllipsis = true;
            lblFormName.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
            lblFormName.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            lblFormName.Location = new System.Drawing.Point(12, 14);
            lblFormName.Name = "lblFormName";
            lblFormName.Size = new System.Drawing.Size(273, 26);
            lblFormName.TabIndex = 0;
            lblFormName.Text = "Chưa chọn chức năng";
            // 
            // lblDetailCaption
            // 
            lblDetailCaption.Dock = System.Windows.Forms.DockStyle.Top;
            lblDetailCaption.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblDetailCaption.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblDetailCaption.Location = new System.Drawing.Point(16, 16);
            lblDetailCaption.Name = "lblDetailCaption";
            lblDetailCaption.Size = new System.Drawing.Size(301, 28);
            lblDetailCaption.TabIndex = 0;
            lblDetailCaption.Text = "QUYỀN CHI TIẾT TRONG FORM";
            lblDetailCaption.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // pnlControlActions
            // 
            pnlControlActions.Controls.Add(btnDeselectAllControls);
            pnlControlActions.Controls.Add(btnSelectAllControls);
            pnlControlActions.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlControlActions.Location = new System.Drawing.Point(16, 551);
            pnlControlActions.Name = "pnlControlActions";
            pnlControlActions.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            pnlControlActions.Size = new System.Drawing.Size(301, 42);
            pnlControlActions.TabIndex = 7;
            pnlControlActions.Resize += pnlControlActions_Resize;
            // 
            // btnDeselectAllControls
            // 
            btnDeselectAllControls.BackColor = System.Drawing.Color.White;
            btnDeselectAllControls.BorderRadius = 6;
            btnDeselectAllControls.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDeselectAllControls.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnDeselectAllControls.IconChar = FontAwesome.Sharp.IconChar.None;
            btnDeselectAllControls.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnDeselectAllControls.Location = new System.Drawing.Point(154, 10);
            btnDeselectAllControls.Name = "btnDeselectAllControls";
            btnDeselectAllControls.Size = new System.Drawing.Size(147, 32);
            btnDeselectAllControls.TabIndex = 1;
            btnDeselectAllControls.Text = "Tắt tất cả";
            btnDeselectAllControls.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnDeselectAllControls.UseThemeColor = true;
            btnDeselectAllControls.UseVisualStyleBackColor = false;
            btnDeselectAllControls.Click += btnDeselectAllControls_Click;
            // 
            // btnSelectAllControls
            // 
            btnSelectAllControls.BackColor = System.Drawing.Color.White;
            btnSelectAllControls.BorderRadius = 6;
            btnSelectAllControls.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSelectAllControls.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnSelectAllControls.IconChar = FontAwesome.Sharp.IconChar.None;
            btnSelectAllControls.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnSelectAllControls.Location = new System.Drawing.Point(0, 10);
            btnSelectAllControls.Name = "btnSelectAllControls";
            btnSelectAllControls.Size = new System.Drawing.Size(147, 32);
            btnSelectAllControls.TabIndex = 0;
            btnSelectAllControls.Text = "Bật tất cả";
            btnSelectAllControls.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnSelectAllControls.UseThemeColor = true;
            btnSelectAllControls.UseVisualStyleBackColor = false;
            btnSelectAllControls.Click += btnSelectAllControls_Click;
            // 
            // pnlModuleBar
            // 
            pnlModuleBar.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            pnlModuleBar.Controls.Add(flpModules);
            pnlModuleBar.Controls.Add(lblModulesHeader);
            pnlModuleBar.Controls.Add(pnlModuleSep);
            pnlModuleBar.Dock = System.Windows.Forms.DockStyle.Left;
            pnlModuleBar.Location = new System.Drawing.Point(0, 0);
            pnlModuleBar.Name = "pnlModuleBar";
            pnlModuleBar.Padding = new System.Windows.Forms.Padding(6, 12, 0, 8);
            pnlModuleBar.Size = new System.Drawing.Size(168, 603);
            pnlModuleBar.TabIndex = 0;
            // 
            // flpModules
            // 
            flpModules.AutoScroll = true;
            flpModules.BackColor = System.Drawing.Color.Transparent;
            flpModules.Dock = System.Windows.Forms.DockStyle.Fill;
            flpModules.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flpModules.Location = new System.Drawing.Point(6, 40);
            flpModules.Name = "flpModules";
            flpModules.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            flpModules.Size = new System.Drawing.Size(161, 555);
            flpModules.TabIndex = 1;
            flpModules.WrapContents = false;
            flpModules.Resize += flpModules_Resize;
            // 
            // lblModulesHeader
            // 
            lblModulesHeader.Dock = System.Windows.Forms.DockStyle.Top;
            lblModulesHeader.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblModulesHeader.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblModulesHeader.Location = new System.Drawing.Point(6, 12);
            lblModulesHeader.Name = "lblModulesHeader";
            lblModulesHeader.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            lblModulesHeader.Size = new System.Drawing.Size(161, 28);
            lblModulesHeader.TabIndex = 0;
            lblModulesHeader.Text = "PHÂN HỆ";
            lblModulesHeader.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // pnlModuleSep
            // 
            pnlModuleSep.BackColor = System.Drawing.Color.FromArgb(226, 232, 240);
            pnlModuleSep.Dock = System.Windows.Forms.DockStyle.Right;
            pnlModuleSep.Location = new System.Drawing.Point(167, 12);
            pnlModuleSep.Name = "pnlModuleSep";
            pnlModuleSep.Size = new System.Drawing.Size(1, 583);
            pnlModuleSep.TabIndex = 2;
            // 
            // tabUsers
            // 
            tabUsers.BackColor = System.Drawing.Color.White;
            tabUsers.Controls.Add(pnlUserList);
            tabUsers.Controls.Add(userHeaderRow);
            tabUsers.Controls.Add(lblUserHint);
            tabUsers.Controls.Add(pnlUsersToolbar);
            tabUsers.Location = new System.Drawing.Point(4, 40);
            tabUsers.Name = "tabUsers";
            tabUsers.Padding = new System.Windows.Forms.Padding(20, 16, 20, 8);
            tabUsers.Size = new System.Drawing.Size(1212, 603);
            tabUsers.TabIndex = 1;
            tabUsers.Text = "Người dùng";
            // 
            // pnlUserList
            // 
            pnlUserList.AutoScroll = true;
            pnlUserList.BackColor = System.Drawing.Color.White;
            pnlUserList.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlUserList.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            pnlUserList.Location = new System.Drawing.Point(20, 104);
            pnlUserList.Name = "pnlUserList";
            pnlUserList.Size = new System.Drawing.Size(1172, 465);
            pnlUserList.TabIndex = 2;
            pnlUserList.WrapContents = false;
            pnlUserList.Resize += pnlUserList_Resize;
            // 
            // userHeaderRow
            // 
            userHeaderRow.Dock = System.Windows.Forms.DockStyle.Top;
            userHeaderRow.IsHeader = true;
            userHeaderRow.Location = new System.Drawing.Point(20, 68);
            userHeaderRow.Name = "userHeaderRow";
            userHeaderRow.Size = new System.Drawing.Size(1172, 36);
            userHeaderRow.TabIndex = 1;
            // 
            // lblUserHint
            // 
            lblUserHint.Dock = System.Windows.Forms.DockStyle.Bottom;
            lblUserHint.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblUserHint.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            lblUserHint.Location = new System.Drawing.Point(20, 569);
            lblUserHint.Name = "lblUserHint";
            lblUserHint.Size = new System.Drawing.Size(1172, 26);
            lblUserHint.TabIndex = 3;
            lblUserHint.Text = "Nhấp đúp vào một dòng để sửa người dùng.";
            lblUserHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlUsersToolbar
            // 
            pnlUsersToolbar.Controls.Add(lblUserCount);
            pnlUsersToolbar.Controls.Add(txtSearchUser);
            pnlUsersToolbar.Controls.Add(flpUserActions);
            pnlUsersToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            pnlUsersToolbar.Location = new System.Drawing.Point(20, 16);
            pnlUsersToolbar.Name = "pnlUsersToolbar";
            pnlUsersToolbar.Size = new System.Drawing.Size(1172, 52);
            pnlUsersToolbar.TabIndex = 0;
            // 
            // lblUserCount
            // 
            lblUserCount.AutoSize = true;
            lblUserCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblUserCount.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblUserCount.Location = new System.Drawing.Point(312, 10);
            lblUserCount.Name = "lblUserCount";
            lblUserCount.Size = new System.Drawing.Size(0, 15);
            lblUserCount.TabIndex = 2;
            // 
            // txtSearchUser
            // 
            txtSearchUser.BackColor = System.Drawing.Color.White;
            txtSearchUser.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            txtSearchUser.BorderRadius = 6;
            txtSearchUser.BorderThickness = 1F;
            txtSearchUser.FocusBorderColor = System.Drawing.Color.Empty;
            txtSearchUser.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtSearchUser.Location = new System.Drawing.Point(0, 0);
            txtSearchUser.Name = "txtSearchUser";
            txtSearchUser.Padding = new System.Windows.Forms.Padding(12, 8, 30, 8);
            txtSearchUser.PlaceholderText = "Tìm theo tên, tên đăng nhập...";
            txtSearchUser.Size = new System.Drawing.Size(300, 34);
            txtSearchUser.TabIndex = 0;
            txtSearchUser.TextChangedEvent += txtSearchUser_TextChanged;
            // 
            // flpUserActions
            // 
            flpUserActions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            flpUserActions.Controls.Add(btnDeleteUser);
            flpUserActions.Controls.Add(btnResetPwd);
            flpUserActions.Controls.Add(btnEditUser);
            flpUserActions.Controls.Add(btnAddUser);
            flpUserActions.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flpUserActions.Location = new System.Drawing.Point(712, 0);
            flpUserActions.Name = "flpUserActions";
            flpUserActions.Size = new System.Drawing.Size(460, 36);
            flpUserActions.TabIndex = 1;
            flpUserActions.WrapContents = false;
            // 
            // btnDeleteUser
            // 
            btnDeleteUser.BackColor = System.Drawing.Color.White;
            btnDeleteUser.BorderColor = System.Drawing.Color.FromArgb(252, 165, 165);
            btnDeleteUser.BorderRadius = 6;
            btnDeleteUser.BorderSize = 1;
            btnDeleteUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDeleteUser.Font = new System.Drawing.Font("Segoe UI", 9F);
            btnDeleteUser.ForeColor = System.Drawing.Color.FromArgb(185, 28, 28);
            btnDeleteUser.IconChar = FontAwesome.Sharp.IconChar.None;
            btnDeleteUser.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnDeleteUser.Location = new System.Drawing.Point(396, 0);
            btnDeleteUser.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btnDeleteUser.Name = "btnDeleteUser";
            btnDeleteUser.Size = new System.Drawing.Size(64, 34);
            btnDeleteUser.TabIndex = 3;
            btnDeleteUser.Text = "Xóa";
            btnDeleteUser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnDeleteUser.UseThemeColor = false;
            btnDeleteUser.UseVisualStyleBackColor = false;
            btnDeleteUser.Click += btnDeleteUser_Click;
            // 
            // btnResetPwd
            // 
            btnResetPwd.BackColor = System.Drawing.Color.White;
            btnResetPwd.BorderRadius = 6;
            btnResetPwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnResetPwd.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnResetPwd.IconChar = FontAwesome.Sharp.IconChar.None;
            btnResetPwd.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnResetPwd.Location = new System.Drawing.Point(274, 0);
            btnResetPwd.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btnResetPwd.Name = "btnResetPwd";
            btnResetPwd.Size = new System.Drawing.Size(114, 34);
            btnResetPwd.TabIndex = 2;
            btnResetPwd.Text = "Đổi mật khẩu";
            btnResetPwd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnResetPwd.UseThemeColor = true;
            btnResetPwd.UseVisualStyleBackColor = false;
            btnResetPwd.Click += btnResetPwd_Click;
            // 
            // btnEditUser
            // 
            btnEditUser.BackColor = System.Drawing.Color.White;
            btnEditUser.BorderRadius = 6;
            btnEditUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnEditUser.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnEditUser.IconChar = FontAwesome.Sharp.IconChar.None;
            btnEditUser.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnEditUser.Location = new System.Drawing.Point(204, 0);
            btnEditUser.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btnEditUser.Name = "btnEditUser";
            btnEditUser.Size = new System.Drawing.Size(62, 34);
            btnEditUser.TabIndex = 1;
            btnEditUser.Text = "Sửa";
            btnEditUser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnEditUser.UseThemeColor = true;
            btnEditUser.UseVisualStyleBackColor = false;
            btnEditUser.Click += btnEditUser_Click;
            // 
            // btnAddUser
            // 
            btnAddUser.BackColor = System.Drawing.Color.White;
            btnAddUser.BorderColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnAddUser.BorderRadius = 6;
            btnAddUser.BorderSize = 1;
            btnAddUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnAddUser.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnAddUser.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnAddUser.IconChar = FontAwesome.Sharp.IconChar.Plus;
            btnAddUser.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnAddUser.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnAddUser.IconSize = 12;
            btnAddUser.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnAddUser.Location = new System.Drawing.Point(90, 0);
            btnAddUser.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btnAddUser.Name = "btnAddUser";
            btnAddUser.Padding = new System.Windows.Forms.Padding(8, 1, 8, 1);
            btnAddUser.Size = new System.Drawing.Size(106, 34);
            btnAddUser.TabIndex = 0;
            btnAddUser.Text = "Thêm user";
            btnAddUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnAddUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnAddUser.UseThemeColor = false;
            btnAddUser.UseVisualStyleBackColor = false;
            btnAddUser.Click += btnAddUser_Click;
            // 
            // tabGrids
            // 
            tabGrids.BackColor = System.Drawing.Color.White;
            tabGrids.Controls.Add(splitGrids);
            tabGrids.Location = new System.Drawing.Point(4, 40);
            tabGrids.Name = "tabGrids";
            tabGrids.Size = new System.Drawing.Size(1212, 603);
            tabGrids.TabIndex = 2;
            tabGrids.Text = "Cột lưới";
            // 
            // splitGrids
            // 
            splitGrids.Dock = System.Windows.Forms.DockStyle.Fill;
            splitGrids.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            splitGrids.Location = new System.Drawing.Point(0, 0);
            splitGrids.Name = "splitGrids";
            // 
            // splitGrids.Panel1
            // 
            splitGrids.Panel1.BackColor = System.Drawing.Color.White;
            splitGrids.Panel1.Controls.Add(flpGridForms);
            splitGrids.Panel1.Controls.Add(txtSearchFormGrid);
            splitGrids.Panel1.Controls.Add(lblGridFormsHeader);
            splitGrids.Panel1.Padding = new System.Windows.Forms.Padding(12, 16, 12, 8);
            // 
            // splitGrids.Panel2
            // 
            splitGrids.Panel2.BackColor = System.Drawing.Color.White;
            splitGrids.Panel2.Controls.Add(gGridColumns);
            splitGrids.Panel2.Controls.Add(lblGridHint);
            splitGrids.Panel2.Controls.Add(pnlGridsToolbar);
            splitGrids.Panel2.Padding = new System.Windows.Forms.Padding(20, 16, 20, 8);
            splitGrids.Size = new System.Drawing.Size(1212, 603);
            splitGrids.SplitterDistance = 250;
            splitGrids.SplitterWidth = 1;
            splitGrids.TabIndex = 1;
            // 
            // flpGridForms
            // 
            flpGridForms.AutoScroll = true;
            flpGridForms.BackColor = System.Drawing.Color.White;
            flpGridForms.Dock = System.Windows.Forms.DockStyle.Fill;
            flpGridForms.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flpGridForms.Location = new System.Drawing.Point(12, 86);
            flpGridForms.Name = "flpGridForms";
            flpGridForms.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            flpGridForms.Size = new System.Drawing.Size(226, 509);
            flpGridForms.TabIndex = 2;
            flpGridForms.WrapContents = false;
            flpGridForms.Resize += flpGridForms_Resize;
            // 
            // txtSearchFormGrid
            // 
            txtSearchFormGrid.BackColor = System.Drawing.Color.White;
            txtSearchFormGrid.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            txtSearchFormGrid.BorderRadius = 6;
            txtSearchFormGrid.BorderThickness = 1F;
            txtSearchFormGrid.Dock = System.Windows.Forms.DockStyle.Top;
            txtSearchFormGrid.FocusBorderColor = System.Drawing.Color.Empty;
            txtSearchFormGrid.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtSearchFormGrid.Location = new System.Drawing.Point(12, 46);
            txtSearchFormGrid.Name = "txtSearchFormGrid";
            txtSearchFormGrid.Padding = new System.Windows.Forms.Padding(12, 8, 30, 8);
            txtSearchFormGrid.PlaceholderText = "Tìm form...";
            txtSearchFormGrid.Size = new System.Drawing.Size(226, 34);
            txtSearchFormGrid.TabIndex = 1;
            txtSearchFormGrid.TextChangedEvent += txtSearchFormGrid_TextChanged;
            // 
            // lblGridFormsHeader
            // 
            lblGridFormsHeader.AutoEllipsis = true;
            lblGridFormsHeader.Dock = System.Windows.Forms.DockStyle.Top;
            lblGridFormsHeader.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            lblGridFormsHeader.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblGridFormsHeader.Location = new System.Drawing.Point(12, 16);
            lblGridFormsHeader.Name = "lblGridFormsHeader";
            lblGridFormsHeader.Size = new System.Drawing.Size(226, 30);
            lblGridFormsHeader.TabIndex = 0;
            lblGridFormsHeader.Text = "FORM CÓ LƯỚI";
            lblGridFormsHeader.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // gGridColumns
            // 
            gGridColumns.aaColNotNull = "";
            gGridColumns.AllowMerging = PrineVo.FlatMergeMode.None;
            gGridColumns.AllowUserToOrderColumns = true;
            gGridColumns.AllowUserToResizeRows = false;
            gGridColumns.AlternateRowBackColor = System.Drawing.Color.FromArgb(246, 251, 254);
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(246, 251, 254);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            gGridColumns.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            gGridColumns.AutoGenerateColumns = false;
            gGridColumns.BackgroundColor = System.Drawing.Color.White;
            gGridColumns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            gGridColumns.Col = -1;
            gGridColumns.ColColor = null;
            gGridColumns.ColID = "ID1";
            gGridColumns.ColID2 = "ID2";
            gGridColumns.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(245, 251, 254);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(216, 240, 251);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            gGridColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            gGridColumns.ColumnHeadersHeight = 32;
            gGridColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            gGridColumns.ContextMenuStrip = ctmGrid;
            gGridColumns.CustomBadgeEvaluator = null;
            gGridColumns.DeleteRowAction = null;
            gGridColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            gGridColumns.EditorText = null;
            gGridColumns.EnableHeadersVisualStyles = false;
            gGridColumns.Font = new System.Drawing.Font("Segoe UI", 11F);
            gGridColumns.Footer = null;
            gGridColumns.GridColor = System.Drawing.Color.FromArgb(211, 238, 251);
            gGridColumns.GridViewName = null;
            gGridColumns.HideGroupedColumns = true;
            gGridColumns.Location = new System.Drawing.Point(20, 64);
            gGridColumns.Name = "gGridColumns";
            gGridColumns.QuickFilterRowVisible = false;
            gGridColumns.Row = -1;
            gGridColumns.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            gGridColumns.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            gGridColumns.RowHeadersWidth = 36;
            gGridColumns.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gGridColumns.RowNumberOffset = 0;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            gGridColumns.RowsDefaultCellStyle = dataGridViewCellStyle4;
            gGridColumns.ShowCellErrors = false;
            gGridColumns.ShowGroupSubtotalRow = false;
            gGridColumns.ShowTreeLines = true;
            gGridColumns.Size = new System.Drawing.Size(921, 505);
            gGridColumns.SubtotalPosition = PrineVo.FlatSubtotalPosition.None;
            gGridColumns.TabIndex = 1;
            gGridColumns.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            gGridColumns.TreeColumn = null;
            gGridColumns.TreeIndent = 20;
            gGridColumns.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            gGridColumns.StartEdit += gGridColumns_StartEdit;
            // 
            // ctmGrid
            // 
            ctmGrid.FlatMenuButtonOwner = false;
            ctmGrid.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            ctmGrid.UseCustomStyle = false;
            ctmGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tlsSetting,
            tlsSaveGrid});
            ctmGrid.Name = "ctmGrid";
            ctmGrid.Size = new System.Drawing.Size(211, 52);
            // 
            // tlsSetting
            // 
            tlsSetting.Name = "tlsSetting";
            tlsSetting.Size = new System.Drawing.Size(210, 24);
            tlsSetting.Text = "Tùy biến giao diện...";
            tlsSetting.Click += tlsSetting_Click;
            // 
            // tlsSaveGrid
            // 
            tlsSaveGrid.Name = "tlsSaveGrid";
            tlsSaveGrid.Size = new System.Drawing.Size(210, 24);
            tlsSaveGrid.Text = "Lưu định dạng lưới";
            tlsSaveGrid.Click += tlsSaveGrid_Click;
            // 
            // lblGridHint
            // 
            lblGridHint.Dock = System.Windows.Forms.DockStyle.Bottom;
            lblGridHint.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblGridHint.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            lblGridHint.Location = new System.Drawing.Point(20, 569);
            lblGridHint.Name = "lblGridHint";
            lblGridHint.Size = new System.Drawing.Size(921, 26);
            lblGridHint.TabIndex = 2;
            lblGridHint.Text = "Tick Xem / Sửa (có thể sửa tiêu đề, thứ tự cột) rồi bấm \"Lưu thiết lập\".";
            lblGridHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlGridsToolbar
            // 
            pnlGridsToolbar.BackColor = System.Drawing.Color.White;
            pnlGridsToolbar.Controls.Add(lblGridTitle);
            pnlGridsToolbar.Controls.Add(flpGridActions);
            pnlGridsToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            pnlGridsToolbar.Location = new System.Drawing.Point(20, 16);
            pnlGridsToolbar.Name = "pnlGridsToolbar";
            pnlGridsToolbar.Padding = new System.Windows.Forms.Padding(0, 0, 0, 12);
            pnlGridsToolbar.Size = new System.Drawing.Size(921, 48);
            pnlGridsToolbar.TabIndex = 0;
            // 
            // lblGridTitle
            // 
            lblGridTitle.AutoEllipsis = true;
            lblGridTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            lblGridTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
            lblGridTitle.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            lblGridTitle.Location = new System.Drawing.Point(0, 0);
            lblGridTitle.Name = "lblGridTitle";
            lblGridTitle.Size = new System.Drawing.Size(421, 36);
            lblGridTitle.TabIndex = 0;
            lblGridTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flpGridActions
            // 
            flpGridActions.Controls.Add(btnSaveGrid);
            flpGridActions.Controls.Add(lblGridDirty);
            flpGridActions.Controls.Add(chkCheckAllAllowEdit);
            flpGridActions.Controls.Add(chkCheckAllVisible);
            flpGridActions.Dock = System.Windows.Forms.DockStyle.Right;
            flpGridActions.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flpGridActions.Location = new System.Drawing.Point(421, 0);
            flpGridActions.Name = "flpGridActions";
            flpGridActions.Size = new System.Drawing.Size(500, 36);
            flpGridActions.TabIndex = 1;
            flpGridActions.WrapContents = false;
            // 
            // btnSaveGrid
            // 
            btnSaveGrid.BackColor = System.Drawing.Color.White;
            btnSaveGrid.BorderColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnSaveGrid.BorderRadius = 6;
            btnSaveGrid.BorderSize = 1;
            btnSaveGrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSaveGrid.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            btnSaveGrid.ForeColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnSaveGrid.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            btnSaveGrid.IconColor = System.Drawing.Color.FromArgb(15, 108, 189);
            btnSaveGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnSaveGrid.IconSize = 14;
            btnSaveGrid.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnSaveGrid.Location = new System.Drawing.Point(372, 0);
            btnSaveGrid.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btnSaveGrid.Name = "btnSaveGrid";
            btnSaveGrid.Padding = new System.Windows.Forms.Padding(8, 1, 8, 1);
            btnSaveGrid.Size = new System.Drawing.Size(128, 34);
            btnSaveGrid.TabIndex = 0;
            btnSaveGrid.Text = "Lưu thiết lập";
            btnSaveGrid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnSaveGrid.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnSaveGrid.UseThemeColor = false;
            btnSaveGrid.UseVisualStyleBackColor = false;
            btnSaveGrid.Click += btnSaveGrid_Click;
            // 
            // lblGridDirty
            // 
            lblGridDirty.AutoSize = true;
            lblGridDirty.BackColor = System.Drawing.Color.FromArgb(255, 247, 237);
            lblGridDirty.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            lblGridDirty.ForeColor = System.Drawing.Color.FromArgb(154, 52, 18);
            lblGridDirty.Location = new System.Drawing.Point(300, 7);
            lblGridDirty.Margin = new System.Windows.Forms.Padding(8, 7, 0, 0);
            lblGridDirty.Name = "lblGridDirty";
            lblGridDirty.Padding = new System.Windows.Forms.Padding(8, 2, 8, 2);
            lblGridDirty.Size = new System.Drawing.Size(64, 19);
            lblGridDirty.TabIndex = 3;
            lblGridDirty.Text = "Chưa lưu";
            lblGridDirty.Visible = false;
            // 
            // chkCheckAllAllowEdit
            // 
            chkCheckAllAllowEdit.aaLabel = "Chọn hết: Sửa";
            chkCheckAllAllowEdit.AutoSize = true;
            chkCheckAllAllowEdit.BackColor = System.Drawing.Color.White;
            chkCheckAllAllowEdit.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            chkCheckAllAllowEdit.Label = "Chọn hết: Sửa";
            chkCheckAllAllowEdit.Location = new System.Drawing.Point(186, 8);
            chkCheckAllAllowEdit.Margin = new System.Windows.Forms.Padding(12, 8, 0, 0);
            chkCheckAllAllowEdit.Name = "chkCheckAllAllowEdit";
            chkCheckAllAllowEdit.Size = new System.Drawing.Size(100, 19);
            chkCheckAllAllowEdit.TabIndex = 1;
            chkCheckAllAllowEdit.Text = "Chọn hết: Sửa";
            chkCheckAllAllowEdit.UseCustomBackColor = false;
            chkCheckAllAllowEdit.UseCustomForeColor = false;
            chkCheckAllAllowEdit.UseSelectable = false;
            chkCheckAllAllowEdit.UseStyleColors = false;
            chkCheckAllAllowEdit.UseVisualStyleBackColor = true;
            chkCheckAllAllowEdit.CheckedChanged += chkCheckAllAllowEdit_CheckedChanged;
            // 
            // chkCheckAllVisible
            // 
            chkCheckAllVisible.aaLabel = "Chọn hết: Xem";
            chkCheckAllVisible.AutoSize = true;
            chkCheckAllVisible.BackColor = System.Drawing.Color.White;
            chkCheckAllVisible.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            chkCheckAllVisible.Label = "Chọn hết: Xem";
            chkCheckAllVisible.Location = new System.Drawing.Point(69, 8);
            chkCheckAllVisible.Margin = new System.Windows.Forms.Padding(12, 8, 0, 0);
            chkCheckAllVisible.Name = "chkCheckAllVisible";
            chkCheckAllVisible.Size = new System.Drawing.Size(105, 19);
            chkCheckAllVisible.TabIndex = 2;
            chkCheckAllVisible.Text = "Chọn hết: Xem";
            chkCheckAllVisible.UseCustomBackColor = false;
            chkCheckAllVisible.UseCustomForeColor = false;
            chkCheckAllVisible.UseSelectable = false;
            chkCheckAllVisible.UseStyleColors = false;
            chkCheckAllVisible.UseVisualStyleBackColor = true;
            chkCheckAllVisible.CheckedChanged += chkCheckAllVisible_CheckedChanged;
            // 
            // ctmAddRole
            // 
            ctmAddRole.FlatMenuButtonOwner = false;
            ctmAddRole.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            ctmAddRole.UseCustomStyle = false;
            ctmAddRole.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tlsEditRole,
            tlsAddFromRole,
            tlsDeleteRole});
            ctmAddRole.Name = "ctmAddRole";
            ctmAddRole.Size = new System.Drawing.Size(253, 76);
            // 
            // tlsEditRole
            // 
            tlsEditRole.Name = "tlsEditRole";
            tlsEditRole.Size = new System.Drawing.Size(252, 24);
            tlsEditRole.Text = "Sửa nhóm (F2)";
            tlsEditRole.Click += tlsEditRole_Click;
            // 
            // tlsAddFromRole
            // 
            tlsAddFromRole.Name = "tlsAddFromRole";
            tlsAddFromRole.Size = new System.Drawing.Size(252, 24);
            tlsAddFromRole.Text = "Sao chép thành nhóm mới";
            tlsAddFromRole.Click += tlsAddFromRole_Click;
            // 
            // tlsDeleteRole
            // 
            tlsDeleteRole.Name = "tlsDeleteRole";
            tlsDeleteRole.Size = new System.Drawing.Size(252, 24);
            tlsDeleteRole.Text = "Xóa nhóm";
            tlsDeleteRole.Click += tlsDeleteRole_Click;
            // 
            // timer1
            // 
            timer1.Interval = 2000;
            timer1.Tick += timer1_Tick;
            // 
            // GroupAcl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(1480, 740);
            Controls.Add(tabMain);
            Controls.Add(pnlRoleInfo);
            Controls.Add(pnlLeftGroup);
            Controls.Add(lblLine);
            Name = "GroupAcl";
            Text = "Phân quyền nhóm người dùng";
            Load += GroupAclV2_Load;
            pnlLeftGroup.ResumeLayout(false);
            pnlGroupSearch.ResumeLayout(false);
            pnlGroupTopHeader.ResumeLayout(false);
            pnlRoleInfo.ResumeLayout(false);
            flpRoleActions.ResumeLayout(false);
            pnlRoleView.ResumeLayout(false);
            pnlRoleView.PerformLayout();
            pnlGroupEdit.ResumeLayout(false);
            pnlGroupEdit.PerformLayout();
            pnlSaveGroupRow.ResumeLayout(false);
            tabMain.ResumeLayout(false);
            tabMenus.ResumeLayout(false);
            splitMenuAndControl.Panel1.ResumeLayout(false);
            splitMenuAndControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitMenuAndControl).EndInit();
            splitMenuAndControl.ResumeLayout(false);
            pnlMenuTools.ResumeLayout(false);
            flpMenuActions.ResumeLayout(false);
            pnlMenuHeader.ResumeLayout(false);
            pnlMenuHeader.PerformLayout();
            pnlModuleSwitch.ResumeLayout(false);
            pnlModuleSwitch.PerformLayout();
            pnlControlListHeader.ResumeLayout(false);
            pnlFormCard.ResumeLayout(false);
            pnlFormCard.PerformLayout();
            pnlFormCardBorder.ResumeLayout(false);
            pnlControlActions.ResumeLayout(false);
            pnlModuleBar.ResumeLayout(false);
            tabUsers.ResumeLayout(false);
            pnlUsersToolbar.ResumeLayout(false);
            pnlUsersToolbar.PerformLayout();
            flpUserActions.ResumeLayout(false);
            tabGrids.ResumeLayout(false);
            splitGrids.Panel1.ResumeLayout(false);
            splitGrids.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitGrids).EndInit();
            splitGrids.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gGridColumns).EndInit();
            ctmGrid.ResumeLayout(false);
            pnlGridsToolbar.ResumeLayout(false);
            flpGridActions.ResumeLayout(false);
            flpGridActions.PerformLayout();
            ctmAddRole.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
