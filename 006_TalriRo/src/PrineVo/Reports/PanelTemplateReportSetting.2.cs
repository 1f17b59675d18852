/*
 * Shows report templates with a status in a read-only grid and lets the user view, download or
 * upload one. Load locks the grid, registers two named styles and binds the data, in that order,
 * so the owner-draw handler can find the styles by name. Clicking the grid fills the detail panel
 * from GetMauIn. The button handlers read ID, FileReport, TenReport_V and LoaiBaoCao from the grid
 * through CoreCols, and upload rebinds the grid afterwards.
 */
using PrineVo.Module.Reports;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Reports {
    [ToolboxItem(false)]
    public partial class PanelTemplateReportSetting : UserControl {
        public PanelTemplateReportSetting() {
            InitializeComponent();
        }

        // === EVENT HANDLERS ===
        private void FormSysReport_Load(object sender, EventArgs e) {
            // Setup Grid
            g.AllowAddNew = false;
            g.AllowEditing = false;
            g.AllowDelete = false;
            g.DrawMode = DrawModeEnum.OwnerDraw;
            // OwnerDrawCell is raised only while DrawMode is OwnerDraw, which is set on the line
            // above.
            g.OwnerDrawCell += G_OwnerDrawCell; // Attach event handler

            // Create cell styles
            SetupCellStyles();

            OnLoadData();
        }


        /// <summary>
        /// G_OwnerDrawCell fetches these styles by name, so they must be added before the grid
        /// paints any rows.
        /// </summary>
        private void SetupCellStyles() {
            // Style for missing files
            CellStyle styleMissing = g.Styles.Add("styleMissing");
            styleMissing.BackColor = Color.LightGray;
            styleMissing.ForeColor = Color.Red;

            // Style for out-of-date files
            CellStyle styleOutOfDate = g.Styles.Add("styleOutOfDate");
            styleOutOfDate.BackColor = Color.LightGray;
            styleOutOfDate.ForeColor = Color.Orange;
        }

        private void G_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e) {
            // The status is read once per drawn cell, so it colours the whole row. For example,
            // Status 1 gives red text on light grey, 2 gives orange on light grey, and any other
            // value keeps the grid's own style.
            int status = TalriRo.CoreCols.GetInt("Status", g, e.Row);

            switch (status) {
                case 1:
                    e.Style = g.Styles["styleMissing"];
                    break;
                case 2:
                    e.Style = g.Styles["styleOutOfDate"];
                    break;
                default:
                    break;
            }
        }

        public void OnLoadData() {
            // Redraw is off while the grid is rebound and its columns are set up; the finally
            // turns it back on even if the query throws.
            g.Redraw = false;
            try {
                DataTable dt = ReportFiles.GetAllReportWithStatus();
                g.DataSource = dt;
                g.Column("TenReport_V").Caption("Tên mẫu in");
                g.Column("FileReport").Caption("Mẫu in");
                g.Column("UpdatedTime").Caption("Cập nhật lúc");
                // These columns are hidden but stay bound, so the handlers and the draw code can
                // still read ID, LoaiBaoCao and Status by name.
                g.Column("LoaiBaoCao").Display(false);
                g.Column("Hash").Display(false);
                g.Column("ID").Display(false);
                g.Column("Status").Display(false);
            } finally {
                g.Redraw = true;
            }
        }

        private void Reload() {
            this.OnLoadData();
            return;
        }

        private void btnDownload_Click(object sender, EventArgs e) {
            long ID = TalriRo.CoreCols.GetLong("ID", g);
            string FileReport = TalriRo.CoreCols.GetString("FileReport", g);
            string TenReport_V = TalriRo.CoreCols.GetString("TenReport_V", g);
            bool confirm = Msg.Question($"Xác nhận tải xuống mẫu in [{TenReport_V}] {FileReport} ?", "") == DialogResult.Yes;
            // Nothing is downloaded unless the user answers Yes.
            if (!confirm) return;

            ReportFiles.DownloadMauIn(ID, ReportFiles.GetReportFile(FileReport));
            Msg.Success($"Tải xuống mẫu in thành công", "");

            return;
        }

        private void g_Click(object sender, EventArgs e) {
            OnSelectMauIn();

            return;
        }

        void OnSelectMauIn() {
            long ID = TalriRo.CoreCols.GetLong("ID", g);
            DataTable dt = ReportFiles.GetMauIn(ID);
            // When no record is found, an empty row is added so that Rows[0] exists for
            // SetRowToControl.
            if (dt.Rows.Count <= 0) {
                dt.Rows.Add(dt.NewRow());
            }

            UIForms.SetRowToControl(pnlSeletedMauIn, dt.Rows[0]);

            return;
        }

        private void btnUpload_Click(object sender, EventArgs e) {
            string TenReport_V = TalriRo.CoreCols.GetString("TenReport_V", g);
            ReportFiles.UploadMauIn(new ReportItem() {
                Code = TalriRo.CoreCols.GetString("FileReport", g),
                Name = TenReport_V,
                LoaiBaoCao = TalriRo.CoreCols.GetString("LoaiBaoCao", g),
                ID = TalriRo.CoreCols.GetLong("ID", g),
            });
            // Rebinding runs the status query again, so row colours and UpdatedTime reflect the
            // upload.
            this.Reload();
            return;
        }
    }
}
