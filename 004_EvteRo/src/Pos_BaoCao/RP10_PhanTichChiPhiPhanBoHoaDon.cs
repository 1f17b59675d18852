// "Phân tích chi phí hóa đơn" (RP10_PhanTichChiPhiPhanBoHoaDon), named by the reports menu
// (ModuleBaoCao). Expense lines of payment vouchers are tied to a sales invoice through Field4
// (invoice ID1) and Field5 (invoice number), as S05F_PhieuChiTien_CTK does; this screen lists the
// sales invoices of a date range with the expenses allocated to each and the margin left.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.BaoCao
{
    [MenuForm("RP10_PhanTichChiPhiPhanBoHoaDon", "RP10_PhanTichChiPhiPhanBoHoaDon", "Phân tích chi phí hóa đơn")]
    public class RP10_PhanTichChiPhiPhanBoHoaDon : Form
    {
        private const string Sql = @"
SELECT hd.ID1, hd.ID2 AS SoHoaDon, hd.NgayLap, hd.MaKH, hd.TenKH,
    ISNULL(hd.TongTien,0) AS DoanhThu, ISNULL(cp.ChiPhi,0) AS ChiPhi,
    ISNULL(hd.TongTien,0) - ISNULL(cp.ChiPhi,0) AS LaiLo
FROM dbo.S04T_HOADONBAN_INFO hd WITH (NOLOCK)
OUTER APPLY (
    SELECT SUM(ISNULL(ct.TongTien,0)) AS ChiPhi
    FROM dbo.S05T_ThuChiTien_TM ct WITH (NOLOCK)
    INNER JOIN dbo.S05T_ThuChiTien tc WITH (NOLOCK) ON tc.ID1 = ct.ID1
    WHERE ct.Field4 = hd.ID1 AND ISNULL(tc.Huy,0) = 0
) cp
WHERE @TuNgay <= hd.NgayLap AND hd.NgayLap < @DenNgay AND ISNULL(hd.Huy,0) = 0
    AND (@ChiCoChiPhi = 0 OR ISNULL(cp.ChiPhi,0) <> 0)
ORDER BY hd.NgayLap, hd.ID2";

        private readonly DateTimePicker dtpTuNgay = new DateTimePicker();
        private readonly DateTimePicker dtpDenNgay = new DateTimePicker();
        private readonly CheckBox chkChiCoChiPhi = new CheckBox();
        private readonly Button btnXem = new Button();
        private readonly AdaGrid g = new AdaGrid();

        public RP10_PhanTichChiPhiPhanBoHoaDon()
        {
            Name = "RP10_PhanTichChiPhiPhanBoHoaDon";
            Text = "Phân tích chi phí hóa đơn";
            Size = new Size(1000, 600);

            var pnlFilter = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, Padding = new Padding(4) };
            dtpTuNgay.Format = DateTimePickerFormat.Short;
            dtpDenNgay.Format = DateTimePickerFormat.Short;
            // The range opens on the current month.
            dtpTuNgay.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dtpDenNgay.Value = DateTime.Today;
            chkChiCoChiPhi.Text = "Chỉ hóa đơn có chi phí";
            chkChiCoChiPhi.AutoSize = true;
            btnXem.Text = "Xem (F6)";
            btnXem.Click += (s, e) => LoadData();
            pnlFilter.Controls.Add(new Label { Text = "Từ ngày", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            pnlFilter.Controls.Add(dtpTuNgay);
            pnlFilter.Controls.Add(new Label { Text = "Đến ngày", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            pnlFilter.Controls.Add(dtpDenNgay);
            pnlFilter.Controls.Add(chkChiCoChiPhi);
            pnlFilter.Controls.Add(btnXem);

            g.Name = "RP10_PhanTichChiPhiPhanBoHoaDon.g";
            g.Options.GridName = g.Name;
            g.Dock = DockStyle.Fill;
            g.AllowEditing = false;
            g.DoubleClick += (s, e) => ShowHoaDon();

            Controls.Add(g);
            Controls.Add(pnlFilter);

            KeyPreview = true;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F6) LoadData();
            };
        }

        /// <summary>
        /// The to-date is inclusive: the query runs up to, not including, the day after.
        /// </summary>
        private void LoadData()
        {
            try
            {
                DataTable dt = Db.FetchTable(Sql,
                    "@TuNgay", SqlDbType.DateTime, dtpTuNgay.Value.Date,
                    "@DenNgay", SqlDbType.DateTime, dtpDenNgay.Value.Date.AddDays(1),
                    "@ChiCoChiPhi", SqlDbType.Bit, chkChiCoChiPhi.Checked);
                g.DataSource = dt;
                g.SetFormatGrid(g.Name);
                g.WithSubTotalCols("DoanhThu", "ChiPhi", "LaiLo");
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the sales invoice of the current row.
        /// </summary>
        private void ShowHoaDon()
        {
            if (g.Row < g.Rows.Fixed) return;
            string id1 = g.GetValueString("ID1", "");
            if (string.IsNullOrEmpty(id1)) return;
            EvteRo.Pos_BaoCao.PosDrilldown.LoadChungTu(VCTypes.HoaDonSi, id1);
        }
    }
}
