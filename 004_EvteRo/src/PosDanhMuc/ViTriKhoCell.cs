/*
 * Shows a single stock position from a DataRow as a name label next to a progress bar of how full
 * it is. The name is TenViTri_V, or TenViTri when that is empty, and the fill is SLTon against
 * SLTonToiDa. Load reads Row, so Row must be assigned before the control is shown. A click on
 * either part queries stock for the position through a stored procedure and lists the result in a
 * dynamic view.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosDanhMuc
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ViTriKhoCell : UserControl
    {
        // Info lưu trữ vị trí kho
        public DataRow Row { get; set; }

        public ViTriKhoCell()
        {
            InitializeComponent();
        }

        private ToolTip tooltip1;

        // Tính toán thông tin % sử dụng và tạo ToolTip
        private void setTooltip()
        {
            if (tooltip1 == null)
            {
                tooltip1 = new ToolTip();
            }
            // Delays are reset on each call, since the same ToolTip is reused between calls.
            tooltip1.InitialDelay = 500;
            tooltip1.ReshowDelay = 100;
            tooltip1.AutoPopDelay = 5000;

            string tenVitri = (StringUtils.IsNullOrEmpty(CoreCols.GetString("TenViTri_V", Row))) ? CoreCols.GetString("TenViTri", Row) : CoreCols.GetString("TenViTri_V", Row);
            // "#,###.00" turns 1234.5 into "1,234.50"; zero gives ".00".
            string slChua = CoreCols.GetDouble("SLTonToiDa", Row).ToString("#,###.00");
            string slTon = CoreCols.GetDouble("SLTon", Row).ToString("#,###.00");
            string info = "Vị trí : " + tenVitri + "\r\n" +
                       "Số lượng có thể chứa:  " + slChua + "\r\n" +
                       "Số lượng tồn hiện tại:  " + slTon + "\r\n" +
                       "                                  ";
            tooltip1.SetToolTip(this.pgbPhanTram, info);
            tooltip1.SetToolTip(this.lblViTri, info);
        }



        private void btnViewton_vitri(string MaViTri)
        {
            // The cut-off date is one day after now; only @ViTriKho carries a value, and every
            // other filter is passed as an empty string.
            DateTime ngayConSoDu = DateTime.Now.AddDays(1);
            var dt = Db.FetchTable("S10S_LayTonKhoDauKy_New", "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(ngayConSoDu), "@MaHang", SqlDbType.NVarChar, "", "@MaKho", SqlDbType.NVarChar, "", "@Type", SqlDbType.NVarChar, "", "@MaBP", SqlDbType.NVarChar, "", "@User", SqlDbType.NVarChar, "", "@ViTriKho", SqlDbType.NVarChar, MaViTri, "@MaXe", SqlDbType.NVarChar, "");

            if (dt.Rows.Count <= 0 || dt == null)
            {
                Msg.Warning("không có hàng hóa");
                return;
            }

            // The view name selects the grid layout; BulkMode allows selecting several rows.
            TalriRo.Dynamics.DynamicViewDefinition def = TalriRo.Dynamics.DynamicViewDefinition.New("S10S_TonTheoViTri.g", "Tồn theo vị trí");
            def.Data = dt;
            def.BulkMode = true;//multi row select
            TalriRo.Dynamics.DynamicView.ShowView(this.FindForm(), def);
        }



        private void flatLabel1_Click(object sender, EventArgs e)
        {
            btnViewton_vitri(CoreCols.GetString("MaViTri", Row));
        }

        private void pgbPhanTram_Click(object sender, EventArgs e)
        {
            btnViewton_vitri(CoreCols.GetString("MaViTri", Row));
        }

        private void ViTriKhoCell_Load(object sender, EventArgs e)
        {
            if (Row != null)
            {
                string tenVitri = (StringUtils.IsNullOrEmpty(CoreCols.GetString("TenViTri_V", Row)))
                                                ? CoreCols.GetString("TenViTri", Row)
                                                : CoreCols.GetString("TenViTri_V", Row);
                this.lblViTri.Text = tenVitri;
                double slChua = CoreCols.GetDouble("SLTonToiDa", Row);
                // Stock is read as an int while capacity stays a double, so e.g. 45 of 60 gives
                // 75%, and 90 of 60 gives 150, clamped to 100.
                int slTon = CoreCols.GetInt("SLTon", Row, 0);
                if (slChua > 0)
                {
                    pgbPhanTram.Value = (int)Math.Min(100, Math.Max(0, slTon * 100 / slChua));
                }
                else
                {
                    pgbPhanTram.Value = 0;
                }

                setTooltip();
            }
        }

        private void ViTriKhoCell_MouseHover(object sender, EventArgs e)
        {
            setTooltip();
        }
    }
}
