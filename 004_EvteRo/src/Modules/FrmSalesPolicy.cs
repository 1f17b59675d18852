/*
 * Edits sales policies and their lines as master and detail grids over two DataTables, each loaded
 * in full. Selecting a policy re-filters the lines' DefaultView to that policy's PolicyID, and a
 * new line row takes the same id, so lines stay with the policy shown. Saving writes both tables
 * in one transaction and accepts their changes only afterwards; IsHasChange reads those changes.
 */
using PrineVo;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using static PrineVo.Views;

namespace EvteRo.Pos_Common.Setting
{
    /// <summary>
    /// Thiết lập chính sách bán hàng (% hoa hồng NVKD) mà báo cáo S10S_DiscountSalesPolicies đọc:
    /// trên là các chính sách (S00T_SalesPolicies), dưới là các dòng của chính sách đang chọn
    /// (S00T_SalesPoliciesLines, nối bằng PolicyID khi bảng dòng có cột đó). F4 ghi cả hai bảng.
    /// </summary>
    public class FrmSalesPolicy : SydaraForm
    {
        private const string KeyCol = "PolicyID";

        private DataGridView gPolicy;
        private DataGridView gLines;
        private DataTable dtPolicy;
        private DataTable dtLines;

        public FrmSalesPolicy()
        {
            Text = "Thiết lập báo cáo % NVKD";
            Size = new Size(900, 640);
            var split = new SplitContainer
            {
                Location = new Point(10, 70),
                Size = new Size(ClientSize.Width - 20, ClientSize.Height - 80),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Orientation = Orientation.Horizontal,
            };
            gPolicy = NewGrid();
            gLines = NewGrid();
            split.Panel1.Controls.Add(gPolicy);
            split.Panel2.Controls.Add(gLines);
            Controls.Add(split);
            gPolicy.SelectionChanged += (s, e) => FilterLines();
            gLines.DefaultValuesNeeded += gLines_DefaultValuesNeeded;
        }

        private static DataGridView NewGrid()
        {
            return new DataGridView
            {
                Dock = DockStyle.Fill,
                BackgroundColor = Color.White,
                RowHeadersWidth = 24,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells,
            };
        }

        public override void OnLoadData()
        {
            dtPolicy = Db.QueryReturnTable("SELECT * FROM dbo.S00T_SalesPolicies");
            dtLines = Db.QueryReturnTable("SELECT * FROM dbo.S00T_SalesPoliciesLines");
            gPolicy.DataSource = dtPolicy;
            // The lines grid is bound to the DefaultView, so RowFilter limits what it shows
            // without removing rows from dtLines.
            gLines.DataSource = dtLines.DefaultView;
            // Applies the filter for whichever policy is current after binding.
            FilterLines();
        }

        private string CurrentPolicyID()
        {
            // Returns null when the policy table has no PolicyID column, no row is current, or the
            // current row is not backed by a DataRowView. Callers then apply no filter and set no
            // default.
            if (!dtPolicy.Columns.Contains(KeyCol) || gPolicy.CurrentRow == null || !(gPolicy.CurrentRow.DataBoundItem is DataRowView r))
                return null;
            return Convert.ToString(r[KeyCol]);
        }

        /// <summary>
        /// Shows only the lines of the selected policy; without a PolicyID column every line shows.
        /// </summary>
        private void FilterLines()
        {
            if (dtLines == null || !dtLines.Columns.Contains(KeyCol))
                return;
            string id = CurrentPolicyID();
            // Single quotes are doubled for the filter literal, so id O'B gives PolicyID = 'O''B'.
            // A null id clears the filter, so every line shows.
            dtLines.DefaultView.RowFilter = id == null ? "" : KeyCol + " = '" + id.Replace("'", "''") + "'";
        }

        /// <summary>
        /// A new line gets the current policy's id, so it joins that policy and stays visible under
        /// the filter.
        /// </summary>
        private void gLines_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            string id = CurrentPolicyID();
            if (id != null && dtLines.Columns.Contains(KeyCol))
                e.Row.Cells[KeyCol].Value = id;
        }

        public override void OnSaveData()
        {
            gPolicy.EndEdit();
            gLines.EndEdit();
            using (var db = new WelteRex.DbExecutor())
            {
                try
                {
                    // One transaction keeps policies and lines from being saved apart: any failure
                    // rolls both tables back.
                    db.BeginTransaction();
                    // Policies are written before their lines.
                    db.UpdateTable("SELECT * FROM dbo.S00T_SalesPolicies", dtPolicy);
                    db.UpdateTable("SELECT * FROM dbo.S00T_SalesPoliciesLines", dtLines);
                    db.Commit();
                }
                catch (Exception ex)
                {
                    // On failure the tables keep their pending changes, because AcceptChanges is
                    // never reached, so the user can correct them and save again.
                    db.Rollback();
                    Msg.Error(ex.Message);
                    return;
                }
            }
            // Changes are accepted only after the commit, so IsHasChange then reports nothing
            // pending.
            dtPolicy.AcceptChanges();
            dtLines.AcceptChanges();
            Msg.SaveOk();
        }

        public override bool IsHasChange()
        {
            // Tables that are still null before the first load count as unchanged.
            return dtPolicy?.GetChanges() != null || dtLines?.GetChanges() != null;
        }
    }
}
