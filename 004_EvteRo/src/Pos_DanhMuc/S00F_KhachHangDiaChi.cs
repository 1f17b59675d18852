/*
 * Edits the address list of one customer. The customer combo drives GetData, which loads that
 * customer's rows of S00T_DSDiaChi into dtInfo and binds them to the grid. Saving stamps each row
 * that has an address with objectType and the chosen customer, then writes dtInfo back in a
 * transaction and reloads it. Rows are deleted from the grid by the Xóa button or F5, and
 * IsHasChange reports unsaved edits in dtInfo. The hidden editorMaKH combo writes its chosen
 * customer into the current grid row.
 */
using PrineVo;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MetroFramework.Controls;
using C1.Win.C1FlexGrid;
using WelteRex;
using C1.Win.C1FlexGrid.Util;
using EvteRo.Lookup.Handlers;
namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_KhachHangDiaChi : PrineVo.SydaraForm
    {
        /// <summary>
        /// Table bound to the grid; grid edits land here, and SaveData writes its changes to the
        /// database.
        /// </summary>
        DataTable dtInfo;
        string MaKH;
        /// <summary>
        /// Written into every saved row's ObjectType and used as the ObjectType filter in GetData.
        /// </summary>
        private int objectType = 1;
        /// <summary>
        /// maKH is only stored here; LoadData applies it to the combo when the form loads.
        /// </summary>
        public S00F_KhachHangDiaChi(string maKH = null)
        {
            InitializeComponent();
            this.MaKH = maKH;
            btnF4Visible = true;
        }

        private void S00F_DonViTinh2_Load(object sender, EventArgs e)
        {
            txtTImKiem.g = g;
            LoadData();

            btnF4Visible = true;
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                string MaKH = cboMaKH.SelectedValue;
                g.aaDeleteRowNull();
                foreach (DataRow r in dtInfo.Rows)
                {
                    if (r.CanAccess())
                    {
                        string AdressName = TalriRo.Fields.ToText(r["AdressName"],"");                       
                        // Rows with an empty address are saved as they are. Longer addresses are
                        // cut to 500 characters, so a 620-character address keeps its first 500.
                        if (!string.IsNullOrEmpty(AdressName))
                        {                            
                            r["ObjectType"] = objectType;
                            r["ObjectID"] = cboMaKH.SelectedValue;
                            r["AdressName"] = AdressName.Length > 500 ? AdressName.Substring(0, 500) : AdressName;
                        }
                    }
                }
                // SaveData reloads the grid, so a successful save shows the rows as stored. Any
                // exception goes to Msg.SaveError instead.
                SaveData();
                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
            }
        }

        private void S00F_KhachHangDiaChi_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 deletes only while the delete button is both enabled and visible.
            if (e.KeyCode == Keys.F5 && btnF5.Enabled && btnF5.Visible)
            {
                btnF5_Click(null, null);
                return;
            }
        }

        void GetData()
        {
            //Lấy dữ liệu
            string sql = string.Format(@"SELECT dc.*
                        FROM S00T_DSDiaChi dc
                        WHERE dc.ObjectType = {0} AND dc.ObjectID = '{1}'", objectType, (cboMaKH.SelectedValue ?? "").Replace("'", "''"));
            dtInfo = Db.QueryReturnTable(sql);

            // Redraw is turned off while the grid is rebound and formatted, so it repaints only
            // once.
            g.Redraw = false;
            g.DataSource = dtInfo;
            FormatGrid();
            g.Redraw = true;
            g.Focus();
        }

        void SaveData()
        {            
            Db.ExecTran(db =>
            {
                // GetData runs after this, which replaces dtInfo with a freshly queried table.
                db.UpdateTable(@"SELECT * FROM S00T_DSDiaChi", dtInfo);
            });
            GetData();
        }

        void FormatGrid()
        {
            g.SetFormatGrid();
        }

        private void LoadData()
        {
            editorMaKH.LookupKey = typeof(LookupKhachHang);                     
            cboMaKH.SelectedValue = MaKH;            

            GetData();
        }

        private void btnF5_Click(object sender, EventArgs e)
        {
            // A row index of 0 or below is ignored.
            if (g.Row <= 0)
                return;

            if (Msg.ConfirmDelete(TalriRo.CoreCols.GetString("AdressName", g)) == DialogResult.Yes)
                g.Rows.Remove(g.Row);
        }

        public override bool IsHasChange()
        {
            // GetChanges returns null when no row has been added, modified or deleted.
            return dtInfo.GetChanges() != null;
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            GetData();
        }

        private void g_StartEdit(object sender, RowColEventArgs e)
        {
        }

        private void editorMaKH_Load(object sender, EventArgs e)
        {

        }

        private void editorMaKH_aaItemChanged(object sender, EventArgs e)
        {
            try
            {
                string MaKH = editorMaKH.SelectedValue;
                string TenKH = editorMaKH.aaValueName;

                g.Editor.Text = editorMaKH.SelectedValue;

                string MaKHHienTai = g.GetValueString("ObjectID", "") ?? "";

                // The row's customer and name are overwritten only when the chosen customer
                // differs, and editing then moves to the AdressName cell.
                if (!MaKHHienTai.Equals(MaKH))
                {
                    g[g.Row, "ObjectID"] = MaKH;
                    g[g.Row, "TenKH"] = TenKH;
                }

                g.StartEditing(g.Row, g.Cols["AdressName"].Index);
            }
            catch
            {

            }
        }

        private void g_Click(object sender, EventArgs e)
        {

        }
    }
}
