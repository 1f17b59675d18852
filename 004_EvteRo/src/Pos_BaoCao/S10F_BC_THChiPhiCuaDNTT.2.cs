/*
 * A cost-summary report form. On load the cost-code lookup gets an empty row. F6 runs the stored
 * procedure S10S_BC_THChiPhiCuaDNTT with the date range, cost code and language, and binds the
 * result to grid g. The F9 override has an empty body, so F9 does nothing on this form.
 */
using TalriRo;
using PrineVo;
using EvteRo.Pos_DanhMuc;
using C1.Win.C1FlexGrid.Util;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao
{
    [MenuForm("lblS704_THChiPhiDoanhNghiepTT")]
    public partial class S10F_BC_THChiPhiCuaDNTT : SydaraFormBaoCao
    {
        public S10F_BC_THChiPhiCuaDNTT()
        {
            InitializeComponent();
        }
        private void S10F_BC_THChiPhiCuaDN_Load(object sender, EventArgs e)
        {
            LoadData();
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
        }
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            DoDLVaoLuoi();
        }
        private void LoadData()
        {
            cboMaPhi.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupChiPhi);
            cboMaPhi.aaInsertRowNull = true;
        }

        private DataTable GetList()
        {
            // All four parameters go as NVarChar, with the dates taken from each picker's
            // SqlValue.
            return Db.FetchTable("S10S_BC_THChiPhiCuaDNTT",
                  "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                  "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                  "@MaPhi", SqlDbType.NVarChar, cboMaPhi.SelectedValue,
                  "@lang", SqlDbType.NVarChar, lg
            );
        }
        private void DoDLVaoLuoi()
        {
            g.Redraw = false;
            g.DataSource = GetList();
            // These grid options are set after binding and before SetFormatGrid, while Redraw is
            // still off, so the grid repaints once.
            g.Options.DisableCache = true;
            g.Options.AutoFormatMonthCol = true;
            g.Options.AutoFormatNumCol = true;
            g.SetFormatGrid("");
            g.Redraw = true;
        }
    }
}
