/*
 * Lists the report templates in a grid, shows the selected one's details in the side panel, and
 * lets the user download or upload that template. On Load the grid is made read-only and
 * OnLoadData binds the data, hides helper columns and then refreshes the detail panel through
 * OnSelectMauIn. Later selection changes queue the same refresh. Download reloads the list only
 * when it succeeds, while upload reloads whether it worked or not.
 */
using TalriRo;
using TalriRo.HeThong;
using PrineVo;
using PrineVo.Module.Reports;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    /// <summary>
    /// Cài đặt mẫu in: tải xuống / tải lên mẫu in từ máy chủ.
    /// </summary>
    [ToolboxItem(false)]
    public partial class PanelTemplateReportSetting : UserControl
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public PanelTemplateReportSetting()
        {
            InitializeComponent();
        }

        private void FormSysReport_Load(object sender, EventArgs e)
        {
            // The grid is set read-only and the formatting handler is attached here before the
            // first bind, so OnLoadData already works on a configured grid.
            g.AllowAddNew = false;
            g.AllowEditing = false;
            g.AllowDelete = false;
            g.CellFormatting += G_CellFormatting;

            OnLoadData();
        }

        // Tô dòng theo Status: 1 = đỏ, 2 = cam
        private void G_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Skips the header row (-1) and any index past the current row count.
            if (e.RowIndex < 0 || e.RowIndex >= g.Rows.Count)
                return;

            // The status is read per cell, so every cell in a row gets the same colour; values
            // other than 1 and 2 keep the default style.
            var status = CoreCols.GetInt("Status", g, e.RowIndex);
            if (status == 1)
            {
                e.CellStyle.BackColor = Color.LightGray;
                e.CellStyle.ForeColor = Color.Red;
            }
            else if (status == 2)
            {
                e.CellStyle.BackColor = Color.LightGray;
                e.CellStyle.ForeColor = Color.Orange;
            }
        }

        public void OnLoadData()
        {
            // Redraw stays off during binding and column setup, and the finally block turns it
            // back on even if loading throws.
            g.Redraw = false;
            try
            {
                DataTable allReport = ReportFiles.GetAllReportWithStatus();
                g.DataSource = allReport;

                g.Column("TenReport_V").Caption("Tên mẫu in");
                g.Column("FileReport").Caption("Mẫu in");
                g.Column("UpdatedTime").Caption("Cập nhật lúc");
                // The hidden columns remain in the data source, so the CoreCols reads of ID,
                // LoaiBaoCao and Status still work on them.
                g.Column("LoaiBaoCao").Display(false);
                g.Column("Hash").Display(false);
                g.Column("ID").Display(false);
                g.Column("Status").Display(false);
            }
            catch (Exception ex)
            {
                log.ErrorException("Load danh sách mẫu in", ex);
                Msg.Error("Không tải được danh sách mẫu in: " + ex.Message);
            }
            finally
            {
                g.Redraw = true;
            }

            // This runs after a failed load too, so the detail panel always follows whatever the
            // grid now holds.
            OnSelectMauIn();
        }

        private void Reload()
        {
            OnLoadData();
        }

        // Returns true when the grid has a real selection
        private bool HasCurrent(bool warn)
        {
            // The && chain stops at an empty grid before reading any cell; a row counts only with
            // a positive ID and a non-empty FileReport.
            bool has = g.Rows.Count > 0 &&
                       CoreCols.GetLong("ID", g) > 0 &&
                       !string.IsNullOrEmpty(CoreCols.GetString("FileReport", g));
            if (!has && warn)
                Msg.Warning("Chọn một mẫu in trong danh sách trước.");
            return has;
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (!HasCurrent(true)) return;

            var id = CoreCols.GetLong("ID", g);
            var file = CoreCols.GetString("FileReport", g);
            var name = CoreCols.GetString("TenReport_V", g);

            if (Msg.Question($"Xác nhận tải xuống mẫu in [{name}] {file} ?") != DialogResult.Yes)
                return;

            // A false result shows the warning and skips the reload, so the list keeps its old
            // status colours.
            var ok = ReportFiles.DownloadMauIn(id, ReportFiles.GetReportFile(file));
            if (!ok)
            {
                Msg.Warning("Không tải xuống được: máy chủ chưa có nội dung mẫu in này hoặc không ghi được file.");
                return;
            }
            Msg.Success("Tải xuống mẫu in thành công");
            Reload();
        }

        // ---------- Panel chi tiết theo g ----------

        private void g_SelectionChanged(object sender, EventArgs e)
        {
            // BeginInvoke defers the refresh until the selection change has finished; before the
            // handle exists this is skipped, and the Load path calls OnSelectMauIn directly.
            if (IsHandleCreated)
                BeginInvoke(new Action(OnSelectMauIn));
        }

        /// <summary>
        /// Lấy thông tin mẫu in hiện tại từ dòng đang chọn trong g.
        /// </summary>
        private void OnSelectMauIn()
        {
            try
            {
                // With no valid selection, id 0 is passed; if the query returns no row, a blank
                // row is added so the panel is still filled from a row. Errors are only logged.
                long id = HasCurrent(false) ? CoreCols.GetLong("ID", g) : 0;
                DataTable table = ReportFiles.GetMauIn(id);
                if (table.Rows.Count == 0)
                    table.Rows.Add(table.NewRow());
                UIForms.SetRowToControl(pnlSeletedMauIn, table.Rows[0]);
            }
            catch (Exception ex)
            {
                log.ErrorException("Đọc mẫu in đang chọn", ex);
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (!HasCurrent(true)) return;

            try
            {
                var code = CoreCols.GetString("FileReport", g);
                var name = CoreCols.GetString("TenReport_V", g);
                // FileReport from the current row becomes the item's Code.
                ReportFiles.UploadMauIn(new ReportItem
                {
                    Code = code,
                    Name = name,
                    LoaiBaoCao = CoreCols.GetString("LoaiBaoCao", g),
                    ID = CoreCols.GetLong("ID", g)
                });
            }
            catch (Exception ex)
            {
                log.ErrorException("Tải lên mẫu in", ex);
                Msg.Error("Tải lên mẫu in không thành công. " + ex.Message);
            }
            // This runs after both success and failure, because the catch does not return.
            Reload();
        }
    }
}
