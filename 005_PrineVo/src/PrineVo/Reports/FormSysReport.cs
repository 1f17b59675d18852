/*
 * Shows every report template with its status in a grid, colors rows whose status is 1 or 2, and
 * fills a detail panel from the template picked by clicking the grid. The download and upload
 * buttons act on grid values read through CoreCols. An upload rebinds the grid through Reload, so
 * statuses are read again. OnLoadData binds ReportFiles.GetAllReportWithStatus, then sets captions
 * and hides helper columns such as Status.
 */
using TalriRo;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Forms;

namespace PrineVo.Reports
{
    public class FormSysReport : SydaraForm
    {
        private AdaGrid g;
        private System.ComponentModel.IContainer components = null;
        private MetroFramework.Controls.MetroGroupBox grpRight;
        private FontAwesome.Sharp.NormalButton btnDownload;
        private FontAwesome.Sharp.NormalButton btnUpload;
        private System.Windows.Forms.Panel pnlSeletedMauIn;
        private SydaraTextBox txtLoaiBaoCao;
        private SydaraTextBox txtFileReport;
        private SydaraTextBox txtTenReport_V;
        private SydaraTextBox txtUpdatedBy;
        private SydaraTextBox txtUpdatedTime;
        private SydaraTextBox txtUpdatedAgent;

        public FormSysReport()
        {
            InitializeComponent();
        }

        private void FormSysReport_Load(object sender, EventArgs e)
        {
            this.g.AllowAddNew = false;
            this.g.AllowEditing = false;
            this.g.AllowDelete = false;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;

            this.g.OwnerDrawCell += this.G_OwnerDrawCell;

            this.SetupCellStyles();
        }

        private void SetupCellStyles()
        {
            // These style names must match the strings passed to SetCellStyle in G_OwnerDrawCell.
            var styleMissing = this.g.Styles.Add("styleMissing");
            styleMissing.BackColor = Color.LightGray; // Màu nền cho hàng thiếu
            styleMissing.ForeColor = Color.Red; // Màu chữ cho hàng thiếu

            var styleOutOfDate = this.g.Styles.Add("styleOutOfDate");
            styleOutOfDate.BackColor = Color.LightGray;
            styleOutOfDate.ForeColor = Color.Orange; // Màu chữ cho hàng sai version
        }

        private void G_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            // Status is read for the row being painted even though its column is hidden, so every
            // cell of a flagged row is colored. Any value other than 1 or 2 leaves the cell's
            // style unchanged.
            var status = CoreCols.GetInt("Status", g, e.Row);

            if (status == 1)
            {
                this.g.SetCellStyle(e.Row, e.Col, "styleMissing");
            }
            else if (status == 2)
            {
                this.g.SetCellStyle(e.Row, e.Col, "styleOutOfDate");
            }
        }

        public override void OnLoadData()
        {
            // Redraw is turned off while the data source is swapped and the columns are renamed,
            // and it is restored in finally even if loading fails.
            this.g.Redraw = false;
            try
            {
                var data = ReportFiles.GetAllReportWithStatus();

                g.DataSource = data;

                // Captions and hidden columns are set after DataSource, so they apply to the
                // columns produced by the new binding.
                g.Column("TenReport_V").Caption("Tên mẫu in");
                g.Column("FileReport").Caption("Mẫu in");
                g.Column("UpdatedTime").Caption("Cập nhật lúc");

                g.Column("LoaiBaoCao").Display(false);
                g.Column("Hash").Display(false);
                g.Column("ID").Display(false);
                g.Column("Status").Display(false);
            }
            finally
            {
                this.g.Redraw = true;
            }
        }

        /// <summary>
        /// Rebinds the data through OnLoadData, so captions and hidden columns are reapplied.
        /// </summary>
        void Reload()
        {
            try
            {
                // OnLoadData restores Redraw itself, so the grid is already redrawing by the time
                // this finally block runs.
                this.g.Redraw = false;
                this.OnLoadData();
            }
            finally
            {
                this.g.Redraw = true;
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            var id = CoreCols.GetLong("ID", this.g);
            var fileReport = CoreCols.GetString("FileReport", this.g);
            var tenReport = CoreCols.GetString("TenReport_V", this.g);

            // Any answer other than Yes cancels before the file is looked up or downloaded.
            if (Views.Msg.Question($"Xác nhận tải xuống mẫu in [{tenReport}] {fileReport} ?") != DialogResult.Yes)
                return;

            var reportFile = ReportFiles.GetReportFile(fileReport);
            // The record ID and the file resolved from FileReport are both passed. The success
            // message shows only if DownloadMauIn returns without throwing.
            ReportFiles.DownloadMauIn(id, reportFile);
            Views.Msg.Success("Tải xuống mẫu in thành công");
        }

        private void g_Click(object sender, EventArgs e)
        {
            OnSelectMauIn();
        }

        private void OnSelectMauIn()
        {
            var id = CoreCols.GetLong("ID", this.g);
            var dt = ReportFiles.GetMauIn(id);

            // If no record exists for the ID, a blank row is added so that Rows[0] exists and the
            // panel is filled from empty values.
            if (!(dt.Rows.Count > 0))
                dt.Rows.Add(dt.NewRow());

            UIForms.SetRowToControl(this.pnlSeletedMauIn, dt.Rows[0]);
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            var tenReport = CoreCols.GetString("TenReport_V", this.g);
            ReportFiles.UploadMauIn(new Module.Reports.ReportItem
            {
                Code = CoreCols.GetString("FileReport", this.g),
                Name = tenReport,
                LoaiBaoCao = CoreCols.GetString("LoaiBaoCao", this.g),
                ID = CoreCols.GetLong("ID", this.g)
            });

            // Reload rebinds the whole grid, so the uploaded template's status is read again.
            this.Reload();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is set in InitializeComponent. Managed parts are released only when
            // disposing is true, as on an explicit Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSysReport));
            this.g = new PrineVo.AdaGrid();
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
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpRight.SuspendLayout();
            this.pnlSeletedMauIn.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(8, 80);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.FilteredOnly;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Numbers;
            this.g.Size = new System.Drawing.Size(656, 617);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1504;
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // grpRight
            // 
            this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grpRight.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Line;
            this.grpRight.Controls.Add(this.pnlSeletedMauIn);
            this.grpRight.DrawBottomLine = false;
            this.grpRight.DrawShadows = false;
            this.grpRight.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpRight.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpRight.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpRight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.grpRight.Location = new System.Drawing.Point(670, 80);
            this.grpRight.Name = "grpRight";
            this.grpRight.PaintDefault = false;
            this.grpRight.Size = new System.Drawing.Size(695, 613);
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
            this.pnlSeletedMauIn.Location = new System.Drawing.Point(4, 27);
            this.pnlSeletedMauIn.Name = "pnlSeletedMauIn";
            this.pnlSeletedMauIn.Size = new System.Drawing.Size(687, 143);
            this.pnlSeletedMauIn.TabIndex = 0;
            // 
            // txtUpdatedAgent
            // 
            this.txtUpdatedAgent.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtUpdatedAgent.aaLabelWidth = 70;
            this.txtUpdatedAgent.AllowEdit = true;
            this.txtUpdatedAgent.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedAgent.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtUpdatedAgent.BackColor = System.Drawing.Color.White;
            this.txtUpdatedAgent.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtUpdatedAgent.Label = "Máy";
            this.txtUpdatedAgent.Location = new System.Drawing.Point(372, 74);
            this.txtUpdatedAgent.Name = "txtUpdatedAgent";
            this.txtUpdatedAgent.AllowEdit = false;
            this.txtUpdatedAgent.Size = new System.Drawing.Size(311, 25);
            this.txtUpdatedAgent.TabIndex = 5;
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownload.BackColor = System.Drawing.Color.White;
            this.btnDownload.BorderRadius = 5;
            this.btnDownload.BorderSize = 1;
            this.btnDownload.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownload.ForeColor = System.Drawing.Color.Gray;
            this.btnDownload.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnDownload.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnDownload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDownload.IconSize = 22;
            this.btnDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDownload.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnDownload.Location = new System.Drawing.Point(272, 102);
            this.btnDownload.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Padding = new System.Windows.Forms.Padding(1);
            this.btnDownload.Size = new System.Drawing.Size(100, 34);
            this.btnDownload.TabIndex = 1502;
            this.btnDownload.Text = "Tải xuống";
            this.btnDownload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDownload.UseVisualStyleBackColor = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // txtUpdatedTime
            // 
            this.txtUpdatedTime.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtUpdatedTime.aaLabelWidth = 70;
            this.txtUpdatedTime.AllowEdit = true;
            this.txtUpdatedTime.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedTime.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtUpdatedTime.BackColor = System.Drawing.Color.White;
            this.txtUpdatedTime.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtUpdatedTime.Label = "Cập nhật";
            this.txtUpdatedTime.Location = new System.Drawing.Point(372, 43);
            this.txtUpdatedTime.Name = "txtUpdatedTime";
            this.txtUpdatedTime.AllowEdit = false;
            this.txtUpdatedTime.Size = new System.Drawing.Size(311, 25);
            this.txtUpdatedTime.TabIndex = 4;
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpload.BackColor = System.Drawing.Color.White;
            this.btnUpload.BorderRadius = 5;
            this.btnUpload.BorderSize = 1;
            this.btnUpload.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnUpload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpload.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpload.ForeColor = System.Drawing.Color.Gray;
            this.btnUpload.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnUpload.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnUpload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnUpload.IconSize = 22;
            this.btnUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpload.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnUpload.Location = new System.Drawing.Point(112, 102);
            this.btnUpload.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Padding = new System.Windows.Forms.Padding(1);
            this.btnUpload.Size = new System.Drawing.Size(91, 34);
            this.btnUpload.TabIndex = 1503;
            this.btnUpload.Text = "Tải lên";
            this.btnUpload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnUpload.UseVisualStyleBackColor = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // txtUpdatedBy
            // 
            this.txtUpdatedBy.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtUpdatedBy.AllowEdit = true;
            this.txtUpdatedBy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtUpdatedBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtUpdatedBy.BackColor = System.Drawing.Color.White;
            this.txtUpdatedBy.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtUpdatedBy.Label = "Cập nhật bởi";
            this.txtUpdatedBy.Location = new System.Drawing.Point(13, 74);
            this.txtUpdatedBy.Name = "txtUpdatedBy";
            this.txtUpdatedBy.AllowEdit = false;
            this.txtUpdatedBy.Size = new System.Drawing.Size(359, 25);
            this.txtUpdatedBy.TabIndex = 3;
            // 
            // txtFileReport
            // 
            this.txtFileReport.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtFileReport.AllowEdit = true;
            this.txtFileReport.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFileReport.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtFileReport.BackColor = System.Drawing.Color.White;
            this.txtFileReport.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtFileReport.Label = "Tên file";
            this.txtFileReport.Location = new System.Drawing.Point(13, 43);
            this.txtFileReport.Name = "txtFileReport";
            this.txtFileReport.AllowEdit = false;
            this.txtFileReport.Size = new System.Drawing.Size(359, 25);
            this.txtFileReport.TabIndex = 2;
            // 
            // txtTenReport_V
            // 
            this.txtTenReport_V.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtTenReport_V.AllowEdit = true;
            this.txtTenReport_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenReport_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenReport_V.BackColor = System.Drawing.Color.White;
            this.txtTenReport_V.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtTenReport_V.Label = "Tên mẫu in";
            this.txtTenReport_V.Location = new System.Drawing.Point(13, 12);
            this.txtTenReport_V.Name = "txtTenReport_V";
            this.txtTenReport_V.AllowEdit = false;
            this.txtTenReport_V.Size = new System.Drawing.Size(359, 25);
            this.txtTenReport_V.TabIndex = 1;
            // 
            // txtLoaiBaoCao
            // 
            this.txtLoaiBaoCao.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtLoaiBaoCao.aaLabelWidth = 70;
            this.txtLoaiBaoCao.AllowEdit = true;
            this.txtLoaiBaoCao.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiBaoCao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiBaoCao.BackColor = System.Drawing.Color.White;
            this.txtLoaiBaoCao.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtLoaiBaoCao.Label = "Loại";
            this.txtLoaiBaoCao.Location = new System.Drawing.Point(372, 12);
            this.txtLoaiBaoCao.Name = "txtLoaiBaoCao";
            this.txtLoaiBaoCao.AllowEdit = false;
            this.txtLoaiBaoCao.Size = new System.Drawing.Size(311, 25);
            this.txtLoaiBaoCao.TabIndex = 0;
            // 
            // FormSysReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1370, 706);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.g);
            this.Name = "FormSysReport";
            this.Text = "FormSysReport";
            this.Load += new System.EventHandler(this.FormSysReport_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpRight.ResumeLayout(false);
            this.pnlSeletedMauIn.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
