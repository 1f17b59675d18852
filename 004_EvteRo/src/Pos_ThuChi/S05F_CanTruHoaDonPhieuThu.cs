/*
 * Lists the offset rows tied to one receipt ID in a grid and lets F4 cancel that offset, closing
 * the form afterwards.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrineVo;
using System.Data;
namespace EvteRo.Pos_ThuChi
{
    public partial class S05F_CanTruHoaDonPhieuThu : SydaraForm
    {
        // Khai báo biến ở phạm vi thành viên của lớp
        private FlatGrid g;
        private string ID1;
        public S05F_CanTruHoaDonPhieuThu(string id1 = "")
        {
            InitializeComponent();
            // Reused by the load query and the F4 cancel.
            ID1 = id1;
        }

        private void S05F_CanTruHoaDonPhieuThu_Load(object sender, EventArgs e)
        {
            g.Redraw = false;
            // Lists only rows whose ID1PT equals ID1 with TrangThai 0; Redraw stays off until
            // formatting ends so the grid paints once.
            g.DataSource = Db.QueryReturnTable("select * from S05T_ThuChiTien_CTDC where ID1PT=@ID1 and TrangThai = 0",
                new object[] { "@ID1", SqlDbType.NVarChar, ID1 });
            g.SetFormatGrid("", 0);
            g.Redraw = true;
        }




        private void g_Click(object sender, EventArgs e)
        {

        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                // OnAfterClose runs only when HuyCanTru returns normally; finally closes the form
                // either way.
                PosThuChis.HuyCanTru(ID1);
                this.OnAfterClose();
            }
            catch
            {
            }
            finally
            {

                this.Close();
            }

        }

        private void S05F_CanTruHoaDonPhieuThu_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
    }
}
