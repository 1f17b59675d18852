/*
 * Form that edits whole database tables in a grid. The combo box lists the allowed tables, leaving
 * out two sys tables when AppTypes.IsPos is true. Choosing one loads "select * from" that table
 * into dtItem, which is bound to the grid. Save passes the same select and the edited dtItem to
 * UpdateTable, then clears the cache whatever the outcome. A failed load disables the save button.
 */
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace TalriRo.Setting
{
    public partial class FrmTableEdit : Form
    {
        private DataTable dtItem;
        public FrmTableEdit()
        {
            InitializeComponent();
        }

        private void FrmTableEdit_Load(object sender, EventArgs e)
        {
            List<object> ttv = new List<object>();

            if (!AppTypes.IsPos)
            {
                ttv.Add(new { Name = "sys_GiaTriMacDinh", Title = "Giá trị mặc định" });
                ttv.Add(new { Name = "sys_Info", Title = "Thông tin" });
            }

            ttv.Add(new { Name = "S00T_HeThong", Title = "Hệ thống" });

            cbTable.DisplayMember = "Title";
            cbTable.ValueMember = "Name";
            // Binding the list selects its first entry, which raises SelectedIndexChanged and
            // loads that table.
            cbTable.DataSource = ttv;

        }

        private void cbTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadTable((string)cbTable.SelectedValue);
        }
        private void LoadTable(string tableName)
        {
            // After a failed query dtItem stays empty while the grid keeps its previous source.
            // Saving is disabled in that case, so the stale grid contents are not written.
            dtItem = new DataTable();
            string sSql = "select * from " + tableName;
            try
            {
                using (DbExecutor db = new DbExecutor())
                {
                    dtItem = db.ExecQuery_ReturnTable(sSql);
                }

                gridTable.DataSource = dtItem;
                btnF4.Enabled = true;
            }
            catch (Exception ex)
            {
                Msg.Warning("Không thể lấy dữ liệu: " + ex.Message);
                btnF4.Enabled = false;
                return;
            }
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnF4_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        private void SaveData()
        {
            // This is the same DataTable bound to the grid, so the user's edits are already in it.
            DataTable dt = dtItem;
            // No selection gives an empty table name.
            string table = cbTable.SelectedValue?.ToString() ?? "";

            string sSql = "select * from " + table;
            try
            {
                using (DbExecutor db = new DbExecutor())
                {
                    db.UpdateTable(sSql, dt);
                }

                Msg.Info("Cập nhật thành công");
            }
            catch (Exception e)
            {
                Msg.Warning("Cập nhật không thành công ", e);

            }
            finally
            {
                // Clears the cache in finally, so it also happens when the update fails.
                CacheManager.Clear();
            }

        }
    }
}
