/*
 * A VIP card list report that queries a stored procedure with card type, customer name, phone,
 * date range and an in-use flag. The main grid sits beside a preview panel that shows the selected
 * card and its history. Each F6 load fetches two result sets from the same procedure: type 1 holds
 * history rows, which are kept in memory and filtered per card, and type 0 fills the grid. The
 * grid's current-cell changes and preview visibility drive LoadSelectedItem, which uses shownMaThe
 * to avoid rebinding the same card. F5 sets the card's SuDung to 0 rather than removing it, then
 * reloads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using WelteRex;
using ValvaTix;
using EvteRo.Lookup.Handlers;
using EvteRo.Modules;

namespace EvteRo.Pos_KhuyenMai
{
    [MenuForm("lblS606_DSTheVip")]
    public class S07F_BK_TheVip : SydaraBangKe
    {
        /// <summary>
        /// History rows from the last GetList(1) call. It stays null until the first F6 load, so
        /// until then the preview binds a null history.
        /// </summary>
        private DataTable dtFindItem = null;
        /// <summary>
        /// Card code currently bound in the preview. Setting it to null forces the next
        /// LoadSelectedItem to rebind even if the same row is still selected.
        /// </summary>
        private string shownMaThe = null;
        private TheVipPreviewControl previewTheVip;
        /// <summary>
        /// Time the detail form was last opened, used by the 600 ms guard in ShowDetail.
        /// </summary>
        private DateTime lastShowDetail = DateTime.MinValue;
        private IContainer components = null;

        public S07F_BK_TheVip()
        {
            InitializeComponent();
            UseCustomPreview(previewTheVip);
            g.CurrentCellChanged += g_CurrentCellChanged;
            // Open requests from the preview go through the F2 handler, so they get the same
            // empty-code check and repeat guard.
            previewTheVip.OpenRequested += () => btnF2_Click(this, EventArgs.Empty);
            previewTheVip.ExportRequested += ExportHistory;
            previewTheVip.CloseRequested += () => TogglePreview(false);
            previewTheVip.OpenVoucherRequested += OpenVoucher;
        }

        protected override void BuildFilterDefinition(ReportDef report)
        {
            report
                .AddCombo("LoaiThe", "Loại thẻ", cbo => cbo.LookupKey = typeof(LookupLoaiTheVip))
                .AddTextbox("TenKH", "Tên KH", SqlDbType.NVarChar)
                .AddTextbox("DienThoai", "Điện thoại", SqlDbType.NVarChar)
                .AddCheckbox("SuDung", "Sử dụng", 1, SqlDbType.Int);
        }

        private void S07F_BK_TheVip_Load(object sender, EventArgs e)
        {
        }

        private void ShowDetail(string mathe = "")
        {
            //Nếu click lập đi lặp lại nhiều lần thì k xài
            if ((DateTime.Now - lastShowDetail).TotalMilliseconds < 600)
                return;

            // The timestamp only moves when a form actually opens, so ignored clicks do not extend
            // the wait.
            lastShowDetail = DateTime.Now;

            var f = new S07F_TheVip(mathe);
            MainUI.Show(f);
        }

        protected override void btnF2_Click(object sender, EventArgs e)
        {
            string mathe = CoreCols.GetString("MaThe", g);
            if (string.IsNullOrEmpty(mathe))
                return;

            ShowDetail(mathe);
        }

        protected override void btnF3_Click(object sender, EventArgs e)
        {
            ShowDetail("");
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // History is fetched before the grid is rebound, because rebinding raises cell changes
            // that read dtFindItem.
            dtFindItem = GetList(1);

            g.Redraw = false;
            try
            {
                g.DataSource = GetList();
                g.SetFormatGrid();
            }
            finally
            {
                // The finally block restores drawing even if the fetch or binding throws.
                g.Redraw = true;
            }

            // The grid data has changed, so the preview must rebind even for an unchanged card
            // code.
            shownMaThe = null;
            LoadSelectedItem();
            g.Focus();
        }

        DataTable GetList(int type = 0)
        {
            bool sudung = GetFilterValue<bool>("SuDung");

            return Db.FetchTable("S07S_GetList_TheVip_InfoItem",
                  "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                  "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                  "@LoaiThe", SqlDbType.NVarChar, GetFilterString("LoaiThe"),
                  "@TenKH", SqlDbType.NVarChar, GetFilterString("TenKH"),
                  "@DienThoai", SqlDbType.NVarChar, GetFilterString("DienThoai"),
                  "@SuDung", SqlDbType.Bit, sudung ? 1 : 0,
                  "@Type", SqlDbType.Int, type
                  );
        }

        protected override void btnMoRong_Click(object sender, EventArgs e)
        {
            TogglePreview();
        }

        protected override void OnCustomPreviewToggled(bool visible)
        {
            // While the preview is hidden, LoadSelectedItem returns early and leaves it stale, so
            // it is refreshed each time it is shown.
            if (!visible)
                return;

            shownMaThe = null;
            LoadSelectedItem();
        }

        private void g_CurrentCellChanged(object sender, EventArgs e)
        {
            LoadSelectedItem();
        }

        private void LoadSelectedItem()
        {
            if (!IsPreviewVisible)
                return;

            var currentRow = g.CurrentCell == null
                ? null
                : g.GetDataRow(g.CurrentCell.RowIndex);

            string maThe = currentRow == null
                ? string.Empty
                : CoreCols.GetString("MaThe", currentRow);

            // Having no current cell, or a row without a card code, clears the preview.
            if (string.IsNullOrEmpty(maThe))
            {
                shownMaThe = null;
                previewTheVip.ClearView();
                return;
            }

            // Staying on the same card, for example by moving to another column of that row, skips
            // rebinding.
            if (maThe == shownMaThe)
                return;

            shownMaThe = maThe;

            previewTheVip.BindCard(currentRow);

            DataTable dtHistory = null;
            if (dtFindItem != null)
            {
                var dv = new DataView(dtFindItem)
                {
                    RowFilter = string.Format("MaThe = '{0}'", maThe.Replace("'", "''"))
                };
                dtHistory = dv.ToTable();
            }

            previewTheVip.BindHistory(dtHistory);
        }

        private void ExportHistory()
        {
            // Export needs a card bound in the preview, and its code becomes part of the file
            // name.
            if (string.IsNullOrEmpty(previewTheVip.CurrentMaThe))
                return;

            // Sử dụng XlsxExporter để xuất file .xlsx
            XlsxExporter.WithFile("S07F_LichSuTheVip_" + previewTheVip.CurrentMaThe + ".xlsx")
                .ExportBangKe(this, previewTheVip.HistoryGrid);
        }

        private void OpenVoucher(string id1)
        {
            var frm = PosChungTuProvider.BanHang_HDBanLe(id1, false);
            MainUI.Show(frm);
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Xuất toàn bộ lưới chính ra file .xlsx
            XlsxExporter.WithFile("S07F_DSTheVip.xlsx")
                .ExportBangKe(this, g);
        }

        protected override void btnF5_Click(object sender, EventArgs e)

        {
            var mathe = CoreCols.GetString("MaThe", g);
            // The code is read from the current row without an empty check; only a Yes in the
            // confirmation proceeds.
            if (Msg.ConfirmDelete(mathe) != DialogResult.Yes)
                return;

            try
            {
                Db.ExecTranError(db =>
                {
                    // The row is kept with SuDung set to 0, inside a transaction.
                    db.ExecNonQuery("update S07T_TheVip set SuDung = 0 where MaThe=@MaThe",
                         "@MaThe", SqlDbType.NVarChar, mathe);
                });

                Msg.DeleteOk();
                // After success the list is reloaded with the current filters; on an exception
                // only the error message appears and nothing is reloaded.
                btnF6_Click(sender, e);
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
        }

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
            components = new Container();
            previewTheVip = new TheVipPreviewControl();
            ((ISupportInitialize)g).BeginInit();
            splitBangKe.Panel2.SuspendLayout();
            SuspendLayout();
            // 
            // pnlFilter
            // 
            pnlFilter.ShowBorderBottom = true;
            pnlFilter.ShowBorderLeft = true;
            pnlFilter.ShowBorderRight = true;
            pnlFilter.ShowBorderTop = true;
            // 
            // splitBangKe.Panel2
            // 
            splitBangKe.Panel2.Controls.Add(previewTheVip);
            // 
            // previewTheVip
            // 
            previewTheVip.Dock = DockStyle.Fill;
            previewTheVip.Location = new Point(0, 0);
            previewTheVip.Name = "previewTheVip";
            previewTheVip.Size = new Size(453, 491);
            previewTheVip.TabIndex = 1;
            // 
            // S07F_BK_TheVip
            // 
            Name = "S07F_BK_TheVip";
            Text = "S07F_BK_TheVip";
            Load += S07F_BK_TheVip_Load;
            Controls.SetChildIndex(pnlFilter, 0);
            ((ISupportInitialize)g).EndInit();
            splitBangKe.Panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
