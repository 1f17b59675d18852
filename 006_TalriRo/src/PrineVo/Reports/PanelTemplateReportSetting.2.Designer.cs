namespace PrineVo.Reports {
    partial class PanelTemplateReportSetting {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelTemplateReportSetting));
            this.grpRight = new MetroFramework.Controls.MetroGroupBox();
            this.pnlSeletedMauIn = new System.Windows.Forms.Panel();
            this.txtUpdatedAgent = new PrineVo.SydaraTextBox();
            this.btnDownload = new FontAwesome.Sharp.NormalButton();
            this.txtUpdatedTime = new PrineVo.SydaraTextBox();
            this.btnUpload = new FontAwesome.Sharp.NormalButton();
            this.txtUpdatedBy = new PrineVo.SydaraTextBox();
            this.txtFileReport = new PrineVo.SydaraTextBox();
            this.txtTenReport_V = new PrineVo.SydaraTextBox();
            this.txtLoaiBaoCao = new PrineVo.SydaraTextBox();
            this.g = new PrineVo.AdaGrid();
            this.grpRight.SuspendLayout();
            this.pnlSeletedMauIn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // grpRight
            // 
            this.grpRight.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.grpRight.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Full;
            this.grpRight.Controls.Add(this.pnlSeletedMauIn);
            this.grpRight.DrawBottomLine = false;
            this.grpRight.DrawShadows = false;
            this.grpRight.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpRight.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpRight.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpRight.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.grpRight.Location = new System.Drawing.Point(433, 15);
            this.grpRight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpRight.Name = "grpRight";
            this.grpRight.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpRight.PaintDefault = false;
            this.grpRight.Size = new System.Drawing.Size(516, 356);
            this.grpRight.Style = MetroFramework.MetroColorStyle.Black;
            this.grpRight.StyleManager = null;
            this.grpRight.TabIndex = 1505;
            this.grpRight.TabStop = false;
            this.grpRight.Text = "Mẫu in đang xem";
            this.grpRight.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpRight.UseStyleColors = true;
            // 
            // pnlSeletedMauIn
            // 
            this.pnlSeletedMauIn.Controls.Add(this.txtUpdatedAgent);
            this.pnlSeletedMauIn.Controls.Add(this.btnDownload);
            this.pnlSeletedMauIn.Controls.Add(this.txtUpdatedTime);
            this.pnlSeletedMauIn.Controls.Add(this.btnUpload);
            this.pnlSeletedMauIn.Controls.Add(this.txtUpdatedBy);
            this.pnlSeletedMauIn.Controls.Add(this.txtFileReport);
            this.pnlSeletedMauIn.Controls.Add(this.txtTenReport_V);
            this.pnlSeletedMauIn.Controls.Add(this.txtLoaiBaoCao);
            this.pnlSeletedMauIn.Location = new System.Drawing.Point(5, 33);
            this.pnlSeletedMauIn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pnlSeletedMauIn.Name = "pnlSeletedMauIn";
            this.pnlSeletedMauIn.Size = new System.Drawing.Size(504, 315);
            this.pnlSeletedMauIn.TabIndex = 0;
            // 
            // txtUpdatedAgent
            // 
            this.txtUpdatedAgent.aaForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtUpdatedAgent.aaMultiline = false;
            this.txtUpdatedAgent.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedAgent.AllowEdit = false;
            this.txtUpdatedAgent.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtUpdatedAgent.BackColor = System.Drawing.Color.White;
            this.txtUpdatedAgent.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUpdatedAgent.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUpdatedAgent.Label = "Máy";
            this.txtUpdatedAgent.Location = new System.Drawing.Point(17, 218);
            this.txtUpdatedAgent.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtUpdatedAgent.MaxLength = 0;
            this.txtUpdatedAgent.Name = "txtUpdatedAgent";
            this.txtUpdatedAgent.Size = new System.Drawing.Size(479, 34);
            this.txtUpdatedAgent.TabIndex = 5;
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.BackColor = System.Drawing.Color.White;
            this.btnDownload.BorderRadius = 5;
            this.btnDownload.BorderSize = 1;
            this.btnDownload.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownload.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownload.ForeColor = System.Drawing.Color.Gray;
            this.btnDownload.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnDownload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDownload.IconSize = 22;
            this.btnDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDownload.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnDownload.Location = new System.Drawing.Point(261, 257);
            this.btnDownload.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Padding = new System.Windows.Forms.Padding(1);
            this.btnDownload.Size = new System.Drawing.Size(125, 38);
            this.btnDownload.TabIndex = 1502;
            this.btnDownload.Text = "Tải xuống";
            this.btnDownload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDownload.UseVisualStyleBackColor = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // txtUpdatedTime
            // 
            this.txtUpdatedTime.aaForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtUpdatedTime.aaMultiline = false;
            this.txtUpdatedTime.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedTime.AllowEdit = false;
            this.txtUpdatedTime.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtUpdatedTime.BackColor = System.Drawing.Color.White;
            this.txtUpdatedTime.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUpdatedTime.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUpdatedTime.Label = "Cập nhật";
            this.txtUpdatedTime.Location = new System.Drawing.Point(17, 177);
            this.txtUpdatedTime.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtUpdatedTime.MaxLength = 0;
            this.txtUpdatedTime.Name = "txtUpdatedTime";
            this.txtUpdatedTime.Size = new System.Drawing.Size(479, 33);
            this.txtUpdatedTime.TabIndex = 4;
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpload.BackColor = System.Drawing.Color.White;
            this.btnUpload.BorderRadius = 5;
            this.btnUpload.BorderSize = 1;
            this.btnUpload.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnUpload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpload.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpload.ForeColor = System.Drawing.Color.Gray;
            this.btnUpload.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnUpload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnUpload.IconSize = 22;
            this.btnUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpload.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnUpload.Location = new System.Drawing.Point(118, 257);
            this.btnUpload.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Padding = new System.Windows.Forms.Padding(1);
            this.btnUpload.Size = new System.Drawing.Size(111, 38);
            this.btnUpload.TabIndex = 1503;
            this.btnUpload.Text = "Tải lên";
            this.btnUpload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnUpload.UseVisualStyleBackColor = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // txtUpdatedBy
            // 
            this.txtUpdatedBy.aaForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtUpdatedBy.aaMultiline = false;
            this.txtUpdatedBy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedBy.AllowEdit = false;
            this.txtUpdatedBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtUpdatedBy.BackColor = System.Drawing.Color.White;
            this.txtUpdatedBy.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtUpdatedBy.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUpdatedBy.Label = "Cập nhật bởi";
            this.txtUpdatedBy.Location = new System.Drawing.Point(17, 95);
            this.txtUpdatedBy.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtUpdatedBy.MaxLength = 0;
            this.txtUpdatedBy.Name = "txtUpdatedBy";
            this.txtUpdatedBy.Size = new System.Drawing.Size(479, 33);
            this.txtUpdatedBy.TabIndex = 3;
            // 
            // txtFileReport
            // 
            this.txtFileReport.aaForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtFileReport.aaMultiline = false;
            this.txtFileReport.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFileReport.AllowEdit = false;
            this.txtFileReport.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtFileReport.BackColor = System.Drawing.Color.White;
            this.txtFileReport.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtFileReport.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFileReport.Label = "Tên file";
            this.txtFileReport.Location = new System.Drawing.Point(17, 55);
            this.txtFileReport.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtFileReport.MaxLength = 0;
            this.txtFileReport.Name = "txtFileReport";
            this.txtFileReport.Size = new System.Drawing.Size(479, 33);
            this.txtFileReport.TabIndex = 2;
            // 
            // txtTenReport_V
            // 
            this.txtTenReport_V.aaForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtTenReport_V.aaMultiline = false;
            this.txtTenReport_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenReport_V.AllowEdit = false;
            this.txtTenReport_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenReport_V.BackColor = System.Drawing.Color.White;
            this.txtTenReport_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenReport_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenReport_V.Label = "Tên mẫu in";
            this.txtTenReport_V.Location = new System.Drawing.Point(17, 15);
            this.txtTenReport_V.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtTenReport_V.MaxLength = 0;
            this.txtTenReport_V.Name = "txtTenReport_V";
            this.txtTenReport_V.Size = new System.Drawing.Size(479, 33);
            this.txtTenReport_V.TabIndex = 1;
            // 
            // txtLoaiBaoCao
            // 
            this.txtLoaiBaoCao.aaForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.txtLoaiBaoCao.aaMultiline = false;
            this.txtLoaiBaoCao.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiBaoCao.AllowEdit = false;
            this.txtLoaiBaoCao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiBaoCao.BackColor = System.Drawing.Color.White;
            this.txtLoaiBaoCao.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLoaiBaoCao.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLoaiBaoCao.Label = "Loại";
            this.txtLoaiBaoCao.Location = new System.Drawing.Point(17, 138);
            this.txtLoaiBaoCao.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtLoaiBaoCao.MaxLength = 0;
            this.txtLoaiBaoCao.Name = "txtLoaiBaoCao";
            this.txtLoaiBaoCao.Size = new System.Drawing.Size(479, 33);
            this.txtLoaiBaoCao.TabIndex = 0;
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(9, 15);
            this.g.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisibleFocusCell)));
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.g.Size = new System.Drawing.Size(421, 851);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1504;
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // PanelTemplateReportSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.g);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "PanelTemplateReportSetting";
            this.Size = new System.Drawing.Size(953, 870);
            this.Load += new System.EventHandler(this.FormSysReport_Load);
            this.grpRight.ResumeLayout(false);
            this.pnlSeletedMauIn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }

        private PrineVo.AdaGrid g;
        private MetroFramework.Controls.MetroGroupBox grpRight;
        private FontAwesome.Sharp.NormalButton btnDownload;
        private FontAwesome.Sharp.NormalButton btnUpload;
        private System.Windows.Forms.Panel pnlSeletedMauIn;
        private PrineVo.SydaraTextBox txtLoaiBaoCao;
        private PrineVo.SydaraTextBox txtFileReport;
        private PrineVo.SydaraTextBox txtTenReport_V;
        private PrineVo.SydaraTextBox txtUpdatedBy;
        private PrineVo.SydaraTextBox txtUpdatedTime;
        private PrineVo.SydaraTextBox txtUpdatedAgent;
    }
}
