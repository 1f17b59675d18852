/*
 * Shows the sys_Counter rows in grid g for editing and lets the user add a new counter from a
 * hidden panel. On load, the table combo is filled with the names of user tables, then GetData
 * reloads dtItem and binds it to the grid. F4 writes dtItem back using the same select text.
 * Creating a counter calls sys_CreateAutoNumber with the panel inputs, then hides the panel and
 * reloads.
 */
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Data;
using System.Windows.Forms;
namespace TalriRo
{
    [MenuForm("lblS502_DanhSoChungTu")]
    public partial class fCounter : SydaraForm, IFormAddTap
    {
        public fCounter()
        {
            InitializeComponent();
            // dtItem is created here so the Rows.Clear in the first GetData call has a table to
            // act on.
            dtItem = new DataTable();
        }

        public void GetData()
        {
            dtItem.Rows.Clear();
            string strSQL = "select * from sys_Counter";
            using (DbExecutor db = new DbExecutor())
            {
                dtItem = db.ExecQuery_ReturnTable(strSQL);
            }
            // Redraw stays off while the source is rebound and columns are formatted, so the grid
            // is painted once.
            g.Redraw = false;
            g.DataSource = dtItem;
            FormatGrid();
            g.Redraw = true;
        }
        private void FormatGrid()
        {
            g.SetFormatGrid("fCounter.g", 3);
            g.Cols["MaCongTo"].AllowEditing = false;
            g.Cols["DoiTuong"].AllowEditing = false;
            g.Cols["KyHieuThang"].AllowEditing = false;
            g.Cols["KyHieuNam"].AllowEditing = false;
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            Db.QueryUpdateTable("select * from sys_Counter", dtItem);
            Msg.SaveOk();
        }

        private void fCounter_Load(object sender, EventArgs e)
        {
            cboTable.WithFetchTable(() => Db.QueryReturnTable(@"SELECT Code=name,Name FROM sys.objects WHERE type ='U' 
                        AND is_ms_shipped = 0 ORDER BY name"));
            GetData();
        }

        public DataTable dtItem;

        /// <summary>
        /// ResetThang and ResetNam are kept exclusive on the clicked row. For example, clicking
        /// ResetThang while it reads true sets ResetNam to false; if it reads false, nothing
        /// changes.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            string x = g.Cols[g.Col].Name;
            bool rT = CoreCols.GetBool("ResetThang", g);
            bool rN = CoreCols.GetBool("ResetNam", g);
            if (string.Equals(x, "ResetThang", StringComparison.OrdinalIgnoreCase))
            {
                if (!object.Equals(rT, true)) return;
                g[g.Row, "ResetNam"] = false;
            }
            else if (string.Equals(x, "ResetNam", StringComparison.OrdinalIgnoreCase))
            {
                if (!object.Equals(rN, true)) return;
                g[g.Row, "ResetThang"] = false;
            }
        }

        private void btnTaoSTD_Click(object sender, EventArgs e)
        {
            pnTaoSTD.Visible = !pnTaoSTD.Visible;

        }

        private void btnCreateSTD_Click(object sender, EventArgs e)
        {
            Db.ProcNonQuery("sys_CreateAutoNumber",
                "@TenCongTo", SqlDbType.NVarChar, txtTenSTD.Text,
                "@MaCongTo", SqlDbType.NVarChar, txtMaSTD.Text,
                "@DoiTuong", SqlDbType.NVarChar, cboTable.SelectedValue,
                "@lang", SqlDbType.NVarChar, "v");
            Msg.SaveOk();
            // The panel must be visible to reach this button, so the toggle hides it.
            pnTaoSTD.Visible = !pnTaoSTD.Visible;
            GetData();
        }
    }
}
