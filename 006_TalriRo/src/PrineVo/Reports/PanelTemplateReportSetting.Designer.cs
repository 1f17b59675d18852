namespace PrineVo.Reports
{
    partial class PanelTemplateReportSetting
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private PrineVo.FlatGrid g;
        private TalriRo.HeThong.SettingCard crdDanhSach;
        private System.Windows.Forms.Panel pnlGap;
        private PrineVo.TextEditor txtTenReport_V;
        private PrineVo.TextEditor txtFileReport;
        private PrineVo.TextEditor txtLoaiBaoCao;
        private PrineVo.TextEditor txtUpdatedBy;
        private PrineVo.TextEditor txtUpdatedTime;
        private PrineVo.TextEditor txtUpdatedAgent;
        private FontAwesome.Sharp.SecondaryButton btnDownload;
        private FontAwesome.Sharp.NormalButton btnUpload;
        private System.Windows.Forms.Panel pnlMauInActions;
        private PrineVo.Controls.SydaraFieldGrid pnlSeletedMauIn;
        private TalriRo.HeThong.SettingCard crdChiTiet;

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.g = new PrineVo.FlatGrid();
            this.crdDanhSach = new TalriRo.HeThong.SettingCard();
            this.pnlGap = new System.Windows.Forms.Panel();
            this.txtTenReport_V = new PrineVo.TextEditor();
            this.txtFileReport = new PrineVo.TextEditor();
            this.txtLoaiBaoCao = new PrineVo.TextEditor();
            this.txtUpdatedBy = new PrineVo.TextEditor();
            this.txtUpdatedTime = new PrineVo.TextEditor();
            this.txtUpdatedAgent = new PrineVo.TextEditor();
            this.btnDownload = new FontAwesome.Sharp.SecondaryButton();
            this.btnUpload = new FontAwesome.Sharp.NormalButton();
            this.pnlMauInActions = new System.Windows.Forms.Panel();
            this.pnlSeletedMauIn = new PrineVo.Controls.SydaraFieldGrid();
            this.crdChiTiet = new TalriRo.HeThong.SettingCard();
            this.crdDanhSach.SuspendLayout();
            this.pnlGap.SuspendLayout();
            this.pnlMauInActions.SuspendLayout();
            this.pnlSeletedMauIn.SuspendLayout();
            this.crdChiTiet.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.ExtendLastCol = true;
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(400, 400);
            this.g.TabIndex = 1;
            this.g.SelectionChanged += new System.EventHandler(this.g_SelectionChanged);
            // 
            // crdDanhSach
            // 
            this.crdDanhSach.Controls.Add(this.g);
            this.crdDanhSach.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crdDanhSach.Name = "crdDanhSach";
            this.crdDanhSach.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.crdDanhSach.Size = new System.Drawing.Size(300, 500);
            this.crdDanhSach.TabIndex = 2;
            this.crdDanhSach.Title = "Danh sách mẫu in";
            // 
            // pnlGap
            // 
            this.pnlGap.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlGap.Name = "pnlGap";
            this.pnlGap.Size = new System.Drawing.Size(16, 10);
            this.pnlGap.TabIndex = 3;
            // 
            // txtTenReport_V
            // 
            this.txtTenReport_V.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtTenReport_V.aaMultiline = false;
            this.txtTenReport_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenReport_V.AllowEdit = false;
            this.txtTenReport_V.BackColor = System.Drawing.Color.White;
            this.txtTenReport_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenReport_V.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtTenReport_V.Label = "Tên mẫu in";
            this.txtTenReport_V.LabelHorizontal = true;
            this.txtTenReport_V.MaxLength = 0;
            this.txtTenReport_V.Name = "txtTenReport_V";
            this.txtTenReport_V.PasswordChar = '\0';
            this.txtTenReport_V.Size = new System.Drawing.Size(200, 52);
            this.txtTenReport_V.TabIndex = 4;
            // 
            // txtFileReport
            // 
            this.txtFileReport.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtFileReport.aaMultiline = false;
            this.txtFileReport.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFileReport.AllowEdit = false;
            this.txtFileReport.BackColor = System.Drawing.Color.White;
            this.txtFileReport.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtFileReport.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtFileReport.Label = "Tên file";
            this.txtFileReport.LabelHorizontal = true;
            this.txtFileReport.MaxLength = 0;
            this.txtFileReport.Name = "txtFileReport";
            this.txtFileReport.PasswordChar = '\0';
            this.txtFileReport.Size = new System.Drawing.Size(200, 52);
            this.txtFileReport.TabIndex = 5;
            // 
            // txtLoaiBaoCao
            // 
            this.txtLoaiBaoCao.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtLoaiBaoCao.aaMultiline = false;
            this.txtLoaiBaoCao.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiBaoCao.AllowEdit = false;
            this.txtLoaiBaoCao.BackColor = System.Drawing.Color.White;
            this.txtLoaiBaoCao.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLoaiBaoCao.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtLoaiBaoCao.Label = "Loại";
            this.txtLoaiBaoCao.LabelHorizontal = true;
            this.txtLoaiBaoCao.MaxLength = 0;
            this.txtLoaiBaoCao.Name = "txtLoaiBaoCao";
            this.txtLoaiBaoCao.PasswordChar = '\0';
            this.txtLoaiBaoCao.Size = new System.Drawing.Size(200, 52);
            this.txtLoaiBaoCao.TabIndex = 6;
            // 
            // txtUpdatedBy
            // 
            this.txtUpdatedBy.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtUpdatedBy.aaMultiline = false;
            this.txtUpdatedBy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedBy.AllowEdit = false;
            this.txtUpdatedBy.BackColor = System.Drawing.Color.White;
            this.txtUpdatedBy.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUpdatedBy.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtUpdatedBy.Label = "Cập nhật bởi";
            this.txtUpdatedBy.LabelHorizontal = true;
            this.txtUpdatedBy.MaxLength = 0;
            this.txtUpdatedBy.Name = "txtUpdatedBy";
            this.txtUpdatedBy.PasswordChar = '\0';
            this.txtUpdatedBy.Size = new System.Drawing.Size(200, 52);
            this.txtUpdatedBy.TabIndex = 7;
            // 
            // txtUpdatedTime
            // 
            this.txtUpdatedTime.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtUpdatedTime.aaMultiline = false;
            this.txtUpdatedTime.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedTime.AllowEdit = false;
            this.txtUpdatedTime.BackColor = System.Drawing.Color.White;
            this.txtUpdatedTime.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUpdatedTime.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtUpdatedTime.Label = "Cập nhật lúc";
            this.txtUpdatedTime.LabelHorizontal = true;
            this.txtUpdatedTime.MaxLength = 0;
            this.txtUpdatedTime.Name = "txtUpdatedTime";
            this.txtUpdatedTime.PasswordChar = '\0';
            this.txtUpdatedTime.Size = new System.Drawing.Size(200, 52);
            this.txtUpdatedTime.TabIndex = 8;
            // 
            // txtUpdatedAgent
            // 
            this.txtUpdatedAgent.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtUpdatedAgent.aaMultiline = false;
            this.txtUpdatedAgent.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedAgent.AllowEdit = false;
            this.txtUpdatedAgent.BackColor = System.Drawing.Color.White;
            this.txtUpdatedAgent.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUpdatedAgent.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtUpdatedAgent.Label = "Máy";
            this.txtUpdatedAgent.LabelHorizontal = true;
            this.txtUpdatedAgent.MaxLength = 0;
            this.txtUpdatedAgent.Name = "txtUpdatedAgent";
            this.txtUpdatedAgent.PasswordChar = '\0';
            this.txtUpdatedAgent.Size = new System.Drawing.Size(200, 52);
            this.txtUpdatedAgent.TabIndex = 9;
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.BackColor = System.Drawing.Color.White;
            this.btnDownload.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnDownload.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownload.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnDownload.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnDownload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDownload.IconSize = 16;
            this.btnDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDownload.Location = new System.Drawing.Point(60, 4);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnDownload.Size = new System.Drawing.Size(120, 34);
            this.btnDownload.TabIndex = 10;
            this.btnDownload.Text = "Tải xuống";
            this.btnDownload.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDownload.UseVisualStyleBackColor = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpload.BackColor = System.Drawing.Color.White;
            this.btnUpload.BorderRadius = 5;
            this.btnUpload.BorderSize = 1;
            this.btnUpload.FlatAppearance.BorderSize = 0;
            this.btnUpload.Kind = FontAwesome.Sharp.ButtonKind.Primary;
            this.btnUpload.ForeColor = System.Drawing.Color.Gray;
            this.btnUpload.UseThemeColor = true;
            this.btnUpload.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnUpload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpload.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnUpload.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnUpload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnUpload.IconSize = 16;
            this.btnUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUpload.Location = new System.Drawing.Point(186, 4);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnUpload.Size = new System.Drawing.Size(110, 34);
            this.btnUpload.TabIndex = 11;
            this.btnUpload.Text = "Tải lên";
            this.btnUpload.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnUpload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUpload.UseVisualStyleBackColor = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // pnlMauInActions
            // 
            this.pnlMauInActions.Controls.Add(this.btnDownload);
            this.pnlMauInActions.Controls.Add(this.btnUpload);
            this.pnlMauInActions.Name = "pnlMauInActions";
            this.pnlMauInActions.Size = new System.Drawing.Size(300, 42);
            this.pnlMauInActions.TabIndex = 12;
            // 
            // pnlSeletedMauIn
            // 
            this.pnlSeletedMauIn.BackColor = System.Drawing.Color.Transparent;
            this.pnlSeletedMauIn.Controls.Add(this.txtTenReport_V);
            this.pnlSeletedMauIn.Controls.Add(this.txtFileReport);
            this.pnlSeletedMauIn.Controls.Add(this.txtLoaiBaoCao);
            this.pnlSeletedMauIn.Controls.Add(this.txtUpdatedBy);
            this.pnlSeletedMauIn.Controls.Add(this.txtUpdatedTime);
            this.pnlSeletedMauIn.Controls.Add(this.txtUpdatedAgent);
            this.pnlSeletedMauIn.Controls.Add(this.pnlMauInActions);
            this.pnlSeletedMauIn.Columns = 1;
            this.pnlSeletedMauIn.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSeletedMauIn.MinColumnWidth = 120;
            this.pnlSeletedMauIn.Name = "pnlSeletedMauIn";
            this.pnlSeletedMauIn.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlSeletedMauIn.RowGap = 2;
            this.pnlSeletedMauIn.ShowCard = false;
            this.pnlSeletedMauIn.Size = new System.Drawing.Size(300, 200);
            this.pnlSeletedMauIn.TabIndex = 13;

            this.pnlSeletedMauIn.SetBreakBefore(this.pnlMauInActions, true);
            // 
            // crdChiTiet
            // 
            this.crdChiTiet.Controls.Add(this.pnlSeletedMauIn);
            this.crdChiTiet.Dock = System.Windows.Forms.DockStyle.Right;
            this.crdChiTiet.Name = "crdChiTiet";
            this.crdChiTiet.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.crdChiTiet.Size = new System.Drawing.Size(330, 500);
            this.crdChiTiet.TabIndex = 14;
            this.crdChiTiet.Title = "Mẫu in đang chọn";
            // 
            // PanelTemplateReportSetting
            // 
            this.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.Controls.Add(this.crdDanhSach);
            this.Controls.Add(this.pnlGap);
            this.Controls.Add(this.crdChiTiet);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Name = "PanelTemplateReportSetting";
            this.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.Size = new System.Drawing.Size(953, 640);
            this.Load += new System.EventHandler(this.FormSysReport_Load);
            this.crdChiTiet.ResumeLayout(false);
            this.pnlSeletedMauIn.ResumeLayout(false);
            this.pnlMauInActions.ResumeLayout(false);
            this.pnlGap.ResumeLayout(false);
            this.crdDanhSach.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
