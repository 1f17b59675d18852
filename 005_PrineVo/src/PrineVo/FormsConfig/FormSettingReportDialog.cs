/*
 * Edits the list of print templates (.frx) and Excel templates (.xlsx) registered for one screen,
 * keyed by formName. LoadData reads the rows through ReportUtils.LoadMauIn, derives a LoaiMau
 * column when it is missing and binds the table to the grid. The add buttons append rows locally,
 * and OnSave stamps LoaiBaoCao on each row, writes the table back with ReportUtils.SaveMauIn and
 * reloads. Deleting a saved row, uploading and downloading act at once on the grid's current row,
 * without Save. FormSettinReportFile embeds the same dialog as a borderless child control.
 */
using TalriRo;
using PrineVo.Module.Reports;
using PrineVo.Reports;
using static PrineVo.Views;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.FormsConfig
{
    /// <summary>
    /// Dialog thiết lập mẫu in &amp; mẫu Excel cho một form màn hình.
    /// </summary>
    public class FormSettingReportDialog : Form
    {
        /// <summary>
        /// Screen key passed to every ReportUtils call and written into LoaiBaoCao, with the suffix
        /// "_Excel" for Excel rows; the designer constructor passes an empty string.
        /// </summary>
        private readonly string formName;
        private Panel pnlTop;
        private NormalButton btnAddFrx;
        private NormalButton btnAddExcel;
        private SecondaryButton btnDelete;
        private NormalButton btnUpload;
        private NormalButton btnDownload;
        private NormalButton btnSave;
        private FlatGrid gMauIn;

        public static void ShowDialog(Form owner, string formName, string title = null)
        {
            // The using block disposes the dialog once ShowDialog returns.
            using (var dlg = new FormSettingReportDialog(formName, title))
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                if (owner != null)
                {
                    Rectangle work = Screen.FromControl(owner).WorkingArea;
                    // With an owner, the dialog takes 75% of that screen's working area, e.g.
                    // 1920x1040 gives 1440x780; without one it keeps the designer ClientSize of
                    // 920x520.
                    dlg.Size = new Size((int)(work.Width * 0.75), (int)(work.Height * 0.75));
                    dlg.ShowDialog(owner);
                }
                else
                {
                    dlg.ShowDialog();
                }
            }
        }
        
        /// <summary>
        /// Constructor mặc định cho Designer.
        /// </summary>
        public FormSettingReportDialog() : this(string.Empty, "Thiết lập mẫu in & Excel") { }

        private System.ComponentModel.IContainer components = null;

        public FormSettingReportDialog(string formName, string title = null)
        {
            this.formName = formName;
            InitializeComponent();
            // With no title, the default caption is used, followed by " - " and formName when
            // formName is not empty.
            this.Text = string.IsNullOrEmpty(title) ? "Thiết lập mẫu in & Excel" + (string.IsNullOrEmpty(formName) ? "" : " - " + formName) : title;
        }

        private void FormSettingReportDialog_Load(object sender, EventArgs e)
        {
            btnSave.Enabled = false;
            LoadData();
        }

        void LoadData()
        {
            var cols = new List<ColView>
            {
                ColBuilder.Name("ViTri", "").Title("Vị trí").Size(60).Index(1).Build(),
                ColBuilder.Name("LoaiMau", "").Title("Loại mẫu").Size(140).Index(2).Build(),
                ColBuilder.Name("FileReport", "").Title("Tên file (.frx / .xlsx)").Size(260).Index(3).Build(),
                ColBuilder.Name("TenReport_V", "").Title("Tên báo cáo hiển thị").Size(320).Index(4).Build(),
            };
            DataTable dt = ReportUtils.LoadMauIn(formName);
            // Hiển thị cột "Loại mẫu" từ dữ liệu thực tế (dữ liệu cũ chưa có LoaiMau sẽ tự suy ra từ phần mở rộng file).
            if (dt != null && !dt.Columns.Contains("LoaiMau"))
            {
                dt.Columns.Add("LoaiMau", typeof(string));
                foreach (DataRow row in dt.Rows)
                {
                    string file = (CoreCols.GetString("FileReport", row) ?? "").ToLowerInvariant();
                    string loai = CoreCols.GetString("LoaiBaoCao", row) ?? "";
                    // The file name was lowered, so "A.XLSX" counts as Excel, as does any
                    // LoaiBaoCao ending in "_Excel"; every other row is labelled FastReport.
                    row["LoaiMau"] = (file.EndsWith(".xlsx") || loai.EndsWith("_Excel")) ? "Excel (.xlsx)" : "FastReport (.frx)";
                }
            }

            // Redraw is switched off while the data and columns are rebound, and the finally block
            // turns it back on even if binding throws.
            gMauIn.Redraw = false;
            try
            {
                gMauIn.DataSource = dt;
                gMauIn.Options.WithCols(cols);
                gMauIn.FormatGridView();
            }
            finally
            {
                gMauIn.Redraw = true;
            }
            // Freshly loaded data counts as unchanged, so Save stays disabled until an edit or
            // add.
            btnSave.Enabled = false;
        }

        void OnSave()
        {
            this.gMauIn.aaDeleteRowNull();
            DataTable dt = this.gMauIn.Table;
            // The loop needs the bound table; a null table means nothing is saved and no message
            // is shown.
            if (dt == null) return;
            foreach (DataRow row in dt.Rows)
            {
                // Rows that DataUtil.CanAccess rejects keep whatever LoaiBaoCao they already hold.
                if (!DataUtil.CanAccess(row)) continue;
                string loaiMau = CoreCols.GetString("LoaiMau", row) ?? "";
                string file = CoreCols.GetString("FileReport", row) ?? "";
                // LoaiBaoCao tự động theo loại mẫu: Excel -> <Form>_Excel, còn lại (FastReport .frx) -> <Form>.
                if (loaiMau.IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0 || file.EndsWith(".xlsx"))
                    row["LoaiBaoCao"] = formName + "_Excel";
                else
                    row["LoaiBaoCao"] = formName;
            }
            // After SaveMauIn, LoadData replaces the grid with a fresh read, and the loop above is
            // not run again on those rows.
            ReportUtils.SaveMauIn(formName, dt);
            Msg.SaveOk(null);
            btnSave.Enabled = false;
            LoadData();
        }

        #region Buttons/Toolbar events

        private void btnSave_Click(object sender, EventArgs e)
        {
            OnSave();
        }

        private void btnAddFrx_Click(object sender, EventArgs e)
        {
            AddNewRow("FastReport (.frx)", formName + ".frx", "Mẫu in " + "FastReport");
        }

        private void btnAddExcel_Click(object sender, EventArgs e)
        {
            AddNewRow("Excel (.xlsx)", formName + "_Mau" + ".xlsx", "Mẫu xuất " + "Excel");
        }

        /// <summary>
        /// Thêm dòng mẫu mới với loại mẫu, tên file và tên báo cáo mặc định.
        /// </summary>
        void AddNewRow(string loaiMau, string defaultFile, string defaultTitle)
        {
            DataTable dt = this.gMauIn.Table;
            if (dt == null) return;
            // The new position is one past the largest ViTri, e.g. positions 1 and 3 give 4; an
            // empty table gives 1, and values GetInt cannot read count as 0.
            int maxOrder = 0;
            foreach (DataRow r in dt.Rows)
            {
                int o = CoreCols.GetInt("ViTri", r, 0);
                if (o > maxOrder) maxOrder = o;
            }
            DataRow newRow = dt.NewRow();
            newRow["ViTri"] = maxOrder + 1;
            newRow["LoaiMau"] = loaiMau;
            newRow["FileReport"] = defaultFile;
            newRow["TenReport_V"] = defaultTitle;
            // Same Excel rule as OnSave, so the unsaved row already carries a consistent
            // LoaiBaoCao.
            newRow["LoaiBaoCao"] = loaiMau.IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0
                ? formName + "_Excel" : formName;
            dt.Rows.Add(newRow);
            btnSave.Enabled = true;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // ID and name come from the grid's current row, and an ID of zero or less marks a row
            // that was never saved.
            var  id= CoreCols.GetLong("ID", gMauIn);
            string name = CoreCols.GetString("TenReport_V", gMauIn);
            if (id <= 0)
            {
                gMauIn.DeleteSelectedRows(); // Nếu chưa lưu, xóa thẳng
                btnSave.Enabled = true;
                return;
            }

            // Deleting a saved row hits the server right after confirmation, and the LoadData that
            // follows discards any other unsaved edits in the grid.
            if (Msg.Question("Xác nhận xóa mẫu in / export: " + name, "") == DialogResult.No) return;
            ReportUtils.DeleteMauIn(id);
            LoadData();
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // Upload uses the current row as it stands, even if it is unsaved and its ID is 0;
            // only a file name is required.
            long id = CoreCols.GetLong("ID", gMauIn);
            string title = CoreCols.GetString("TenReport_V", gMauIn);
            string fileReport = CoreCols.GetString("FileReport", gMauIn);
            string loaiBaoCao = CoreCols.GetString("LoaiBaoCao", gMauIn);

            if (string.IsNullOrEmpty(fileReport))
            {
                Msg.Warning("Chưa chọn file mẫu để tải lên", null);
                return;
            }

            var item = new ReportItem { Code = fileReport, Name = title, LoaiBaoCao = loaiBaoCao, ID = id };
            ReportFiles.UploadMauIn(item);
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            long id = CoreCols.GetLong("ID", gMauIn);
            string fileReport = CoreCols.GetString("FileReport", gMauIn);
            string title = CoreCols.GetString("TenReport_V", gMauIn);

            // Download needs a row that has been saved, since the server content is looked up by
            // ID.
            if (id <= 0 || string.IsNullOrEmpty(fileReport))
            {
                Msg.Warning("Chưa lưu hoặc chưa có file mẫu trên hệ thống", null);
                return;
            }

            var res = Msg.Question("Xác nhận tải xuống mẫu [" + title + "] " + fileReport + "?", "");
            if (res != DialogResult.Yes) return;

            // The file is written to the local path that GetReportFile gives for this file name;
            // DownloadMauIn returns false when it cannot fetch or write it.
            string localReports = ReportFiles.GetReportFile(fileReport);
            bool ok = ReportFiles.DownloadMauIn(id, localReports);
            if (!ok)
                Msg.Warning("Không tải xuống được: máy chủ chưa có nội dung mẫu in này hoặc không ghi được file.", null);
            else
                Msg.Success("Tải xuống mẫu thành công", "");
        }

        private void gMauIn_StartEdit(object sender, FlatEditEventArgs e)
        {
            // Starting any cell edit marks the dialog dirty.
            btnSave.Enabled = true;
        }

        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; child controls are released by
            // base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettingReportDialog));
            
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btnAddFrx = new FontAwesome.Sharp.NormalButton();
            this.btnAddExcel = new FontAwesome.Sharp.NormalButton();
            this.btnDelete = new FontAwesome.Sharp.SecondaryButton();
            this.btnUpload = new FontAwesome.Sharp.NormalButton();
            this.btnDownload = new FontAwesome.Sharp.NormalButton();
            this.btnSave = new FontAwesome.Sharp.NormalButton();
            this.gMauIn = new FlatGrid();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            
            // pnlTop
            this.pnlTop.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.pnlTop.Controls.Add(this.btnAddFrx);
            this.pnlTop.Controls.Add(this.btnAddExcel);
            this.pnlTop.Controls.Add(this.btnDelete);
            this.pnlTop.Controls.Add(this.btnUpload);
            this.pnlTop.Controls.Add(this.btnDownload);
            this.pnlTop.Controls.Add(this.btnSave);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Padding = new System.Windows.Forms.Padding(8, 6, 8, 6);
            this.pnlTop.Size = new System.Drawing.Size(920, 46);
            this.pnlTop.TabIndex = 0;
            
            // 
            // btnAddFrx
            // 
            this.btnAddFrx.BackColor = System.Drawing.Color.White;
            this.btnAddFrx.BorderRadius = 4;
            this.btnAddFrx.BorderSize = 1;
            this.btnAddFrx.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnAddFrx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddFrx.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.btnAddFrx.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.btnAddFrx.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnAddFrx.IconColor = System.Drawing.Color.FromArgb(2, 132, 199);
            this.btnAddFrx.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnAddFrx.IconSize = 18;
            this.btnAddFrx.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddFrx.Location = new System.Drawing.Point(8, 7);
            this.btnAddFrx.Name = "btnAddFrx";
            this.btnAddFrx.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnAddFrx.Size = new System.Drawing.Size(145, 32);
            this.btnAddFrx.TabIndex = 0;
            this.btnAddFrx.Text = "Thêm mẫu in .frx";
            this.btnAddFrx.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddFrx.UseVisualStyleBackColor = false;
            this.btnAddFrx.Click += new System.EventHandler(this.btnAddFrx_Click);
            
            // 
            // btnAddExcel
            // 
            this.btnAddExcel.BackColor = System.Drawing.Color.White;
            this.btnAddExcel.BorderRadius = 4;
            this.btnAddExcel.BorderSize = 1;
            this.btnAddExcel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnAddExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddExcel.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.btnAddExcel.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.btnAddExcel.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnAddExcel.IconColor = System.Drawing.Color.FromArgb(22, 163, 74);
            this.btnAddExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnAddExcel.IconSize = 18;
            this.btnAddExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddExcel.Location = new System.Drawing.Point(159, 7);
            this.btnAddExcel.Name = "btnAddExcel";
            this.btnAddExcel.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnAddExcel.Size = new System.Drawing.Size(155, 32);
            this.btnAddExcel.TabIndex = 1;
            this.btnAddExcel.Text = "Thêm mẫu Excel .xlsx";
            this.btnAddExcel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddExcel.UseVisualStyleBackColor = false;
            this.btnAddExcel.Click += new System.EventHandler(this.btnAddExcel_Click);
            
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.White;
            this.btnDelete.BorderRadius = 4;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.btnDelete.ForeColor = System.Drawing.Color.FromArgb(220, 38, 38);
            this.btnDelete.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
            this.btnDelete.IconColor = System.Drawing.Color.FromArgb(220, 38, 38);
            this.btnDelete.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDelete.IconSize = 18;
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.Location = new System.Drawing.Point(320, 7);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnDelete.Size = new System.Drawing.Size(75, 32);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Xóa";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnUpload.BackColor = System.Drawing.Color.White;
            this.btnUpload.BorderRadius = 4;
            this.btnUpload.BorderSize = 1;
            this.btnUpload.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnUpload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpload.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.btnUpload.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.btnUpload.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnUpload.IconColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.btnUpload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnUpload.IconSize = 18;
            this.btnUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpload.Location = new System.Drawing.Point(620, 7);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnUpload.Size = new System.Drawing.Size(90, 32);
            this.btnUpload.TabIndex = 3;
            this.btnUpload.Text = "Tải lên";
            this.btnUpload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnUpload.UseVisualStyleBackColor = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            
            // 
            // btnDownload
            // 
            this.btnDownload.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnDownload.BackColor = System.Drawing.Color.White;
            this.btnDownload.BorderRadius = 4;
            this.btnDownload.BorderSize = 1;
            this.btnDownload.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnDownload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownload.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.btnDownload.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.btnDownload.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnDownload.IconColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.btnDownload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDownload.IconSize = 18;
            this.btnDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDownload.Location = new System.Drawing.Point(716, 7);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.btnDownload.Size = new System.Drawing.Size(90, 32);
            this.btnDownload.TabIndex = 4;
            this.btnDownload.Text = "Tải về";
            this.btnDownload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDownload.UseVisualStyleBackColor = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(2, 132, 199);
            this.btnSave.BorderRadius = 4;
            this.btnSave.BorderSize = 0;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("Segoe UI", 9.25F, System.Drawing.FontStyle.Bold);
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            this.btnSave.IconColor = System.Drawing.Color.White;
            this.btnSave.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSave.IconSize = 18;
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.Location = new System.Drawing.Point(812, 7);
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.btnSave.Size = new System.Drawing.Size(100, 32);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Lưu (F4)";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);

            // 
            // gMauIn
            // 
            this.gMauIn.BackColor = System.Drawing.Color.White;
            this.gMauIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gMauIn.Location = new System.Drawing.Point(0, 46);
            this.gMauIn.Name = "gMauIn";
            this.gMauIn.Size = new System.Drawing.Size(920, 474);
            this.gMauIn.TabIndex = 1;
            this.gMauIn.StartEdit += new System.EventHandler<FlatEditEventArgs>(this.gMauIn_StartEdit);

            // 
            // FormSettingReportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(920, 520);
            this.Controls.Add(this.gMauIn);
            this.Controls.Add(this.pnlTop);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "FormSettingReportDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Thiết lập mẫu in & Excel";
            this.Load += new System.EventHandler(this.FormSettingReportDialog_Load);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// "Mẫu in" panel of the settings screen (FormSetting): the report/Excel template list of
    /// <see cref="FormName"/>, that is the settings dialog above shown inside the panel.
    /// </summary>
    [ToolboxItem(false)]
    public class FormSettinReportFile : UserControl
    {
        public string FormName { get; set; }

        /// <summary>
        /// A new dialog is built on each OnLoad and reads FormName at that moment; a null FormName
        /// becomes an empty string.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // TopLevel must be false before a Form can be added to another control's Controls
            // collection; with no border and Fill docking, it fills the panel.
            var view = new FormSettingReportDialog(FormName ?? string.Empty) { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill };
            Controls.Add(view);
            view.Show();
        }
    }
}
