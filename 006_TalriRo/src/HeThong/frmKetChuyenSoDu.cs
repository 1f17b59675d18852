/*
 * Runs a balance carry-forward as of a chosen date. Four check boxes select which balances are
 * carried forward, and the base form's F4 button sends the date, those flags and the current user
 * to one stored procedure.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using WelteRex;

namespace HeThong
{
    [MenuForm("lbl_KetchuyenSoDu")]
    public partial class frmKetChuyenSoDu : SydaraForm
    {
        public frmKetChuyenSoDu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The date goes as NVarChar from SqlValue, and each check box goes as a bit. The success
        /// message appears whenever ProcNonQuery returns without throwing.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            Db.ProcNonQuery("S00S_ChuyenSoDu_CuoiNam",
                new object[] {
                    "@Ngay", SqlDbType.NVarChar, dtpNgayKC.SqlValue,
                    "@KCPhaiThu", SqlDbType.Bit, chkKCNoPhaiThu.Checked,
                    "@KCPhaiTra", SqlDbType.Bit, chkKCNoPhaiTra.Checked,
                    "@KCKho", SqlDbType.Bit, chkKCTonKho.Checked,
                    "@KCQuy", SqlDbType.Bit, chkKCQuy.Checked,
                    "@User", SqlDbType.NVarChar, CurrentUser.User,
                    "@type", SqlDbType.Int, 0
                });

            Msg.Info("kết chuyển thành công", "");
        }

        /// <summary>
        /// Sets the F4 caption and defaults the date to now. The designer sets AllowEdit to false
        /// on the date editor.
        /// </summary>
        private void frmKetChuyenSoDu_Load(object sender, EventArgs e)
        {
            this.btnF4Text = "Thực hiện kết chuyển";
            this.dtpNgayKC.Value = DateTime.Now;
        }
    }
}
