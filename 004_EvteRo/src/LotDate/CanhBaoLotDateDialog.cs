/*
 * Shows a list of warning rows about quantities, lots and expiry dates in a grid, colours each row
 * by its status and lets the user answer Yes or No. A caller builds the table with GetTable, fills
 * it through Add, passes it to the constructor and shows the form. On load, each row's description
 * is extended with status-specific text, the table is bound, colour styles are made from the
 * legend swatches, and rows are painted through SetFormatCondition. The PosThietLap flags decide
 * which legend entries and buttons are visible, and the buttons set DialogResult before raising
 * OnOk or OnClose.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using C1.Win.C1FlexGrid;
using MetroFramework.Forms;

namespace EvteRo.LotDate
{
    public partial class CanhBaoLotDateDialog : MetroForm
    {
        /// <summary>
        /// Rows must carry the columns built by GetTable. Load writes DienGiai on these same rows,
        /// so the caller's table also sees the appended text.
        /// </summary>
        public DataTable Table;
        public Label lblLine;
        protected MetroFramework.Controls.MetroLink btnESC;
        public Label label1;
        protected MetroFramework.Controls.MetroLink btnOk;
        private Label lblXuatVuotSLLot;
        private Label lblTextXuatVuotSoLuongTrongLot;
        private GroupBox grpStatus;
        private Label label2;
        private Label lblXuatLotQuaHanDung;
        private Label label4;
        private Label lblHangTonDuoiSLMin;
        private Label label10;
        private Label lblXuatVuotDonHang;
        private AdaGrid g;
        private Label lblyesNo;
        private Label lblCanhBaoDonHangVuotSoLuongKhaDung;
        private Label label3;
        private Label lblCanhBaoTonTheoDVTCoBan1;
        private Label lblCanhBaoTonTheoDVTCoBan;
        private Label lblCanhBaoTonTheoDVTCW1;
        private Label lblCanhBaoTonTheoDVTCW;
        public SydaraSearch txtTimKiem;

        /// <summary>
        /// OnOk is raised after DialogResult is set to Yes. OnClose is raised after Close has
        /// already been called.
        /// </summary>
        public event EventHandler OnOk;
        public event EventHandler OnClose;

        /// <summary>
        /// The table is optional here because the public Table field can still be set before the
        /// form loads.
        /// </summary>
        public CanhBaoLotDateDialog(DataTable table = null)
        {
            InitializeComponent();
            Table = table;
        }

        /// <summary>
        /// KeyPreview is on, so the form gets Escape and Return first. A key only acts when its
        /// button is enabled.
        /// </summary>
        private void SydaraGridDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && btnESC.Enabled)
            {
                btnESC.PerformClick();
            }
            else if (e.KeyCode == Keys.Return && btnOk.Enabled)
            {
                btnOk.PerformClick();
            }
        }

        /// <summary>
        /// The action runs at once on the grid. Load sets DataSource and column captions
        /// afterwards, so column settings made here before loading can be replaced by those calls.
        /// </summary>
        public void SetupGrid(Action<AdaGrid> action)
        {
            action(g);
        }

        private void SydaraGridDialog_Load(object sender, EventArgs e)
        {
            // With no table, nothing is bound, and the legend and buttons keep their designer
            // visibility.
            if (Table == null)
                return;

            // Diễn giải của Grid
            foreach (DataRow dr in Table.Rows)
            {
                // Example: a row added with Add(dt, "A01", 5, 2, CanhBaoLotDate.QuaLotDate) has an
                // empty SoLot, so it gets " Xuất vượt SL trong Lot [], số lượng còn: 2" appended.
                // DuoiSLCW and DuoiSLDVTCB have no case here, so their rows keep their existing
                // text.
                var status = (CanhBaoLotDate)CoreCols.GetInt(Cols.Status, dr);
                var temp = "";
                switch (status)
                {
                    case CanhBaoLotDate.QuaLotDate:
                        temp += $" Xuất vượt SL trong Lot [{dr["SoLot"]}], số lượng còn: {dr["SLCLai"]}";
                        break;
                    case CanhBaoLotDate.QuaHanDung:
                        temp += $" Xuất Lot quá hạn, Lot [{dr["SoLot"]}], hạn dùng: [{dr["HanDung"]}]";
                        break;
                    case CanhBaoLotDate.DuoiSLMin:
                        temp += $" Hàng tồn dưới SL tồn tối thiểu: [{dr["SLCLai"]}]";
                        break;
                    case CanhBaoLotDate.QuaDonHang:
                        temp += $" Xuất vượt số lượng trong đơn hàng";
                        break;
                    case CanhBaoLotDate.DonHangVuotSLKD:
                        temp += $" Đơn hàng vượt số lượng khả dụng, (khả dụng: {dr["SLCLai"]})";
                        break;
                }
                dr["DienGiai"] = $"{dr["DienGiai"].ToText()}{temp}";
            }

            g.Redraw = false;
            g.DataSource = Table;

            g.Column(Cols.MaBienThe).Caption("Mã hàng").Width(300);
            g.Column(Cols.SoLuong).Caption("SL xuất");
            // SLCLai, SoLot, HanDung and IdLot are hidden. Their values reach the user only
            // through the DienGiai text built above.
            g.Column(Cols.SLCLai).Caption("SL còn lại").Display(false);
            g.Column(Cols.SoLot).Caption("Số lot").Display(false);
            g.Column(Cols.HanDung).Caption("Hạn dùng").Display(false);
            g.Column(Cols.IdLot).AllowEdit(false).Display(false);
            g.Column("DienGiai").Caption("Diễn giải").Width(1000);

            g.Redraw = true;

            // Each style takes its label's name and uses the legend swatch's back colour as text
            // colour. Grid rows therefore match the legend, and SetFormatCondition can find a
            // style by label name.
            var style = g.Styles.Add(lblXuatVuotSLLot.Name);
            style.ForeColor = lblXuatVuotSLLot.BackColor;

            var style1 = g.Styles.Add(lblXuatLotQuaHanDung.Name);
            style1.ForeColor = lblXuatLotQuaHanDung.BackColor;

            var style2 = g.Styles.Add(lblHangTonDuoiSLMin.Name);
            style2.ForeColor = lblHangTonDuoiSLMin.BackColor;

            var style3 = g.Styles.Add(lblXuatVuotDonHang.Name);
            style3.ForeColor = lblXuatVuotDonHang.BackColor;

            var style4 = g.Styles.Add(lblCanhBaoDonHangVuotSoLuongKhaDung.Name);
            style4.ForeColor = lblCanhBaoDonHangVuotSoLuongKhaDung.BackColor;

            var style5 = g.Styles.Add(lblCanhBaoTonTheoDVTCW.Name);
            style5.ForeColor = lblCanhBaoTonTheoDVTCW.BackColor;

            var style6 = g.Styles.Add(lblCanhBaoTonTheoDVTCoBan.Name);
            style6.ForeColor = lblCanhBaoTonTheoDVTCoBan.BackColor;

            // This must run after DataSource is set, because it reads the bound Status column and
            // styles each existing cell.
            SetFormatCondition(g, "Status", status =>
            {
                var status1 = (CanhBaoLotDate)status;
                var styleName = "";
                switch (status1)
                {
                    case CanhBaoLotDate.QuaLotDate:
                        styleName = lblXuatVuotSLLot.Name;
                        break;
                    case CanhBaoLotDate.QuaHanDung:
                        styleName = lblXuatLotQuaHanDung.Name;
                        break;
                    case CanhBaoLotDate.DuoiSLMin:
                        styleName = lblHangTonDuoiSLMin.Name;
                        break;
                    case CanhBaoLotDate.QuaDonHang:
                        styleName = lblXuatVuotDonHang.Name;
                        break;
                    case CanhBaoLotDate.DonHangVuotSLKD:
                        styleName = lblCanhBaoDonHangVuotSoLuongKhaDung.Name;
                        break;
                    case CanhBaoLotDate.DuoiSLCW:
                        styleName = lblCanhBaoTonTheoDVTCW.Name;
                        break;
                    case CanhBaoLotDate.DuoiSLDVTCB:
                        styleName = lblCanhBaoTonTheoDVTCoBan.Name;
                        break;
                }

                // Only names of styles added above lead to colouring. Any other status leaves the
                // row unstyled.
                return styleName;
            });

            // A single setting hides or shows the Yes/No hint together with both buttons.
            lblyesNo.Visible = PosThietLap.HienThiYesNoTrenFrmCanhBao;
            btnOk.Visible = PosThietLap.HienThiYesNoTrenFrmCanhBao;
            btnESC.Visible = PosThietLap.HienThiYesNoTrenFrmCanhBao;

            // Each legend swatch and its caption share one setting, so a warning type that is
            // turned off shows neither.
            lblTextXuatVuotSoLuongTrongLot.Visible = PosThietLap.LotDateCanhBaoXuatVuotSLLot;
            lblXuatVuotSLLot.Visible = PosThietLap.LotDateCanhBaoXuatVuotSLLot;

            lblXuatLotQuaHanDung.Visible = PosThietLap.LotDateCanhBaoXuatHetHanDung;
            label2.Visible = PosThietLap.LotDateCanhBaoXuatHetHanDung;

            lblHangTonDuoiSLMin.Visible = PosThietLap.CanhBaoXuatDuoiMin;
            label4.Visible = PosThietLap.CanhBaoXuatDuoiMin;

            lblXuatVuotDonHang.Visible = PosThietLap.CanhBaoXuatVuotDonHang;
            label10.Visible = PosThietLap.CanhBaoXuatVuotDonHang;

            lblCanhBaoDonHangVuotSoLuongKhaDung.Visible = PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung;
            label3.Visible = PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung;

            lblCanhBaoTonTheoDVTCoBan.Visible = PosThietLap.CanhBaoTonTheoDVTCoBan;
            lblCanhBaoTonTheoDVTCoBan1.Visible = PosThietLap.CanhBaoTonTheoDVTCoBan;
            lblCanhBaoTonTheoDVTCW.Visible = PosThietLap.CanhBaoTonTheoDVTCW;
            lblCanhBaoTonTheoDVTCW1.Visible = PosThietLap.CanhBaoTonTheoDVTCW;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Callers checking the result see Yes here, not the OK set on the button in the
            // designer.
            DialogResult = DialogResult.Yes;
            OnOk?.Invoke(sender, e);
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            // Subscribers to OnClose run after the close request, not before it.
            DialogResult = DialogResult.No;
            Close();
            OnClose?.Invoke(sender, e);
        }
        /// <summary>
        /// These columns are the ones Load reads and Add writes. HanDung is typed DateTime and
        /// Status is typed int.
        /// </summary>
        public static DataTable GetTable()
        {
            var table = new DataTable();
            table.AddColumn(Cols.MaBienThe);
            table.AddColumn(Cols.SoLuong, typeof(double));
            table.AddColumn(Cols.SLCLai, typeof(double));
            table.AddColumn(Cols.SoLot);
            table.AddColumn(Cols.HanDung, typeof(DateTime));
            table.AddColumn(Cols.IdLot);
            table.AddColumn(Cols.Status, typeof(int));
            table.AddColumn("DienGiai");

            return table;
        }

        /// <summary>
        /// Walks the data rows from Rows.Fixed to the last row, reads col as an int and asks
        /// getStyle for a style name. When the grid holds a style of that name, it is applied to
        /// every non-fixed column of the row. Redraw is turned off during the loop and turned back
        /// on at the end.
        /// </summary>
        private static void SetFormatCondition(AdaGrid g, string col, Func<int, string> getStyle)
        {
            g.Redraw = false;

            for (var r = g.Rows.Fixed; r <= g.Rows.Count - 1; r++)
            {
                var value1 = g.GetValue(r, col).ToInt();
                var styleName = getStyle(value1);

                if (g.Styles.Contains(styleName))
                {
                    var style = g.Styles[styleName];

                    for (var c = g.Cols.Fixed; c <= g.Cols.Count - 1; c++)
                    {
                        g.SetCellStyle(r, c, style);
                    }
                }
            }

            g.Redraw = true;
        }
        /// <summary>
        /// For warnings without a lot, this passes empty idLot and soLot and DateTime.MinValue as
        /// the expiry date.
        /// </summary>
        public static void Add(DataTable dtWarn, string maBienThe, double slNew, double slConLai, CanhBaoLotDate state, string diengiai = "")
        {
            Add(dtWarn, maBienThe, slNew, slConLai, "", "", DateTime.MinValue, state, diengiai);
        }
        /// <summary>
        /// dtWarn must have the GetTable schema, since every column is written by name. The enum
        /// state is stored in the int Status column.
        /// </summary>
        public static void Add(DataTable dtWarn, string maBienThe, double slNew, double slConLai, string idLot, string soLot, DateTime hanDung, CanhBaoLotDate state, string diengiai = "")
        {
            var row = dtWarn.NewRow();
            row[Cols.MaBienThe] = maBienThe;
            row[Cols.SoLuong] = slNew;
            row[Cols.SLCLai] = slConLai;
            row[Cols.IdLot] = idLot;
            row[Cols.SoLot] = soLot;
            row[Cols.HanDung] = hanDung;
            row[Cols.Status] = state;
            row["DienGiai"] = diengiai;
            dtWarn.Rows.Add(row);
        }
    }
}
