/*
 * Shows VIP card discount rows in the grid g, lets the user edit or delete them, and writes the
 * whole table back to the database. Load builds the card-type search popup before LoadData runs,
 * because LoadData fills that popup's lookup table. Pressing Enter in the MaLoaiThe column opens
 * the popup, filtered by the text being typed. The selection handler then fills in the code and
 * name, or refuses a card type already in the table. F4 and btnF4_Click save dtInfo, the DataTable
 * bound to the grid, and F5 removes the current row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.Pos_KhuyenMai
{

    [MenuForm("lblS602_KMChietKhau")]
    public partial class S07F_KhaiBaoMucChietKhau : SydaraForm
    {

        System.Data.DataTable dtInfo;
        FormSearch sf;
        public S07F_KhaiBaoMucChietKhau()
        {
            InitializeComponent();
        }
        private void S07F_KhaiBaoMucChietKhau_Load(object sender, EventArgs e)
        {
            sf = new FormSearch();
            sf.aaItemSelected += new FormSearch.aaItemSelectedEventHandler(sf_aaItemSelected);
            sf.WithOption("Tìm loại thẻ VIP", "Mã loại thẻ|Tên loại thẻ", "120|250", "Code|Name");

            LoadData();
        }
         

        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {


            if (e.KeyCode == Keys.F4)
            {
                btnF4Click();
            }


            if (e.KeyCode == Keys.F5)
            {
                if (this.btnF5.Enabled && btnF5.Visible)
                {
                    btnF5_Click(null, null);
                }
            }
        }
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            g.aaDeleteRowNull();
            SaveData();
            Msg.SaveOk();

        }
        private void btnF5_Click(object sender, EventArgs e)
        {
            // Row 0 is skipped, so pressing F5 with the cursor on it does nothing.
            if (g.Row > 0)
            {
                if (Msg.Question("Bạn có chắc muốn xóa:" + g[g.Row, "MaLoaiThe"] + " ?") != DialogResult.Yes) return;
                g.Rows.Remove(g.Row);
            }
        }
        void SaveData()
        {

            Db.ExecTran(db =>
            {
                // Runs inside ExecTran, so every change in dtInfo is written in one transaction.
                db.UpdateTable("SELECT * FROM S07T_KhaiBaoMucChietKhau", dtInfo);

            });
        }

        void LoadData()
        {

            g.Redraw = false;
            dtInfo = PosKhuyenMais.GetDataMucChietKhau();
            g.DataSource = dtInfo;
            g.SetFormatGrid();
            // sf must already exist here, which is why Load creates it before calling LoadData.
            sf.WithTable(PosKhuyenMais.GetCodeName_LoaiTheVip());


        }

        private void S07F_KhaiBaoMucChietKhau_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
        private void g_KeyDownEdit(object sender, KeyEditEventArgs e)
        {
            string ColumNameE = g.Cols[e.Col].Name.ToLower();
            if (e.KeyCode == Keys.Return)
            {

                if (CoreCols.Is("MaLoaiThe", ColumNameE))
                {
                    sf.WithFilter(g.EditorText).ShowDialog();
                    return;
                }
            }
        }

        void sf_aaItemSelected(System.Data.DataRow dr, bool Multi)
        {

            // Doubles any apostrophes so the Select filter stays valid; a code O'Ha becomes
            // 'O''Ha'. A null code is matched as an empty string.
            if (dtInfo.Select("MaLoaiThe='" + (CoreCols.GetString("Code", dr) ?? "").Replace("'", "''") + "'").Length== 0)
            {
                g.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                CoreCols.SetValue("TenLoaiThe", g, CoreCols.GetString("Name", dr));
                g.StartEditing(g.Row, g.Cols["ChietKhau"].Index - 1);
            }
            else
            {
                Msg.Warning("Loại thẻ Vip vừa chọn đã tồn tại trong danh sách.");
                g.EditorText = "";
                // On a duplicate, the code cell is cleared and editing returns to it.
                g.StartEditing(g.Row, g.Cols["MaLoaiThe"].Index - 1);
            }
        }
    }
}
