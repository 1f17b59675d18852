/*
 * Edits payment-term rows from S00T_KeHoacTT whose LoaiKHTT is 'DM', in a grid bound straight to
 * dtInfo. Loading first deletes rows with an empty MaKHTT, then queries and binds the rest. Saving
 * checks each accessible row's MaKHTT, stamps the fixed columns and writes dtInfo back through
 * Db.ExecTran. A new row gets a DotTT one higher than the row above, and F5 removes the current
 * row after a confirmation. IsHasChange reports whether dtInfo holds changes that have not been
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using C1.Win.C1FlexGrid;
using static PrineVo.Views;
using C1.Win.C1FlexGrid.Util;
using PrineVo;

namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lblS012_DieuKhoanTT")]
    public partial class S00F_DieuKhoanTT : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Filled by GetData. Saving, IsHasChange and the grid binding all read it, so LoadData
        /// must run before any of them.
        /// </summary>
        DataTable dtInfo;
        public S00F_DieuKhoanTT()
        {
            InitializeComponent();
            txtTImKiem.g = g;
        }

        private void S00F_DieuKhoanTT_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                g.aaDeleteRowNull();
                string aCols = "";
                // Stops at the first accessible row whose MaKHTT fails ValidateID and shows aCols
                // in the warning, so nothing is saved if any row fails.
                foreach (DataRow dr in dtInfo.Rows)
                {
                    if (DataUtil.CanAccess(dr))
                    {
                        if (!DataUtil.ValidateID(dr["MaKHTT"].ToString(), ref aCols))
                        {
                            Msg.Warning("Mã kế hoạch thanh toán " + aCols);
                            return;
                        }
                    }
                }
                SaveData();
                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
            }
        }

        private void S00F_DieuKhoanTT_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5 && btnF5.Enabled && btnF5.Visible)
            {
                btnF5_Click(null, null);
                return;
            }
        }

        void GetData()
        {
            // Rows with a blank key are purged for every LoaiKHTT before the query, not just for
            // 'DM'.
            Db.ExecNonQuery(@"delete from dbo.S00T_KeHoacTT where MaKHTT is null or MaKHTT = ''");
            dtInfo = Db.QueryReturnTable(@"select * from dbo.S00T_KeHoacTT where LoaiKHTT = 'DM' order by MaKHTT");
        }
        void GetDataForSave()
        {
            foreach (DataRow dr in dtInfo.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    // Forcing LoaiKHTT to 'DM' keeps saved rows inside GetData's filter, and ID is
                    // copied from MaKHTT.
                    dr["LoaiKHTT"] = "DM";
                    dr["Huy"] = 0;
                    dr["ID"] = dr["MaKHTT"];
                }
            }
        }
        void SaveData()
        {
            GetDataForSave();
            Db.ExecTran(aDB =>
            {
                aDB.UpdateTable("SELECT * FROM S00T_KeHoacTT", dtInfo);
            });
        }

        void FormatGrid()
        {
            g.SetFormatGrid("S00F_DieuKhoanTT.g", 3);
        }

        void LoadData()
        {
            GetData();
            // Redraw stays off while the data is bound and the format is applied, so the grid is
            // not repainted halfway through.
            g.Redraw = false;
            g.DataSource = dtInfo;
            FormatGrid();
            g.Redraw = true;
        }
        private void btnF5_Click(object sender, EventArgs e)
        {
            // Row 0 is the header, and a negative row means no row is selected.
            if (g.Row <= 0)
                return;
            try
            {
                if (Msg.ConfirmDelete(CoreCols.GetString("MaKHTT", g)) != DialogResult.Yes)
                    return;
                g.Rows.Remove(g.Row);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        public override bool IsHasChange()
        {
            return dtInfo.GetChanges() != null;
        }

        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                // For the first data row prevDot is 0, so DotTT becomes 1. If the row above holds
                // 3, the new row gets 4. A non-numeric value above counts as 0, and any error is
                // ignored.
                var prevDot = e.Row <= 1 ? 0 : Fields.ToInt(g[e.Row - 1, "DotTT"], 0);
                var nextDot = prevDot + 1;
                BindDotTT(nextDot);
            }
            catch
            {
            }
        }

        private void BindDotTT(int dotTT)
        {
            CoreCols.SetValue("DotTT", g, dotTT);
        }

        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            var colName = g.Cols[e.Col].Name;
            if (CoreCols.Is("DotTT", colName))
            {
                // Writes the parsed integer back into the cell, which normalizes what was typed.
                var dot = CoreCols.GetInt("DotTT", g);
                BindDotTT(dot);
            }
        }

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            var colName = g.Cols[e.Col].Name;
            if (CoreCols.Is("DotTT", colName))
            {
                var dot = CoreCols.GetInt("DotTT", g);
                // Only negative values are rejected, and zero is accepted.
                if (dot < 0)
                {
                    e.Cancel = true;
                    g.FinishEditing(true);
                }
            }
        }
    }
}
