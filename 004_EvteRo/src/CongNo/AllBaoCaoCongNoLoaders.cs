/*
 * Holds the drill-down handlers that report grids and actions attach. Each grid handler reads the
 * current row and finds the IBaoCaoForm that hosts the grid, so it can copy that form's
 * TuNgay/DenNgay range. It then either builds a detail report form through a loader's CreateForm,
 * passing parameters by name, or asks the host form to open a voucher. Every grid-based handler
 * returns without action when the grid is not inside a report form. Three of them also skip rows
 * that are not data rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.CongNo
{
    public class AllBaoCaoCongNoLoaders
    {
        /// <summary>
        /// Shows the detail report for the row's MaKH over the host form's date range. Rows are not
        /// checked with IsDataRow, so whatever MaKH CoreCols.GetString reads from the current row
        /// is passed on.
        /// </summary>
        public static void OnShowCongNoPhaiThuChiTiet(IGridData g)
        {
            var form = g.FindForm() as IBaoCaoForm; //form Kê công nợ phải thu | Báo cáo công nợ phải thu chi tiết
            if (form == null)
            {
                return;
            }
            var makh = CoreCols.GetString(Cols.MaKH, g);
            var tuNgay = form.TuNgay;
            var denNgay = form.DenNgay;
            var loader = new BcCongNoPhaiThuChiTietLoader();
            // The callback receives setParam and names each value: MaKH through nameof, and the
            // dates as the literal names TuNgay and DenNgay.
            var frm = loader.CreateForm((setParam) =>
            {
                setParam.Invoke(nameof(Cols.MaKH), makh);
                setParam.Invoke("TuNgay", tuNgay);
                setParam.Invoke("DenNgay", denNgay);
            });
            MainUI.ShowChungTu(frm);
        }

        /// <summary>
        /// Same flow for the payable detail report, except that it is shown with MainUI.Show
        /// instead of MainUI.ShowChungTu.
        /// </summary>
        public static void OnShowCongNoPhaiTraChiTiet(IGridData g)
        {
            var form = g.FindForm() as IBaoCaoForm; //form Kê công nợ phải trả | Báo cáo công nợ phải trả chi tiết
            if (form == null)
            {
                return;
            }
            var makh = CoreCols.GetString(Cols.MaKH, g);
            var tuNgay = form.TuNgay;
            var denNgay = form.DenNgay;
            var loader = new BcCongNoPhaiTraChiTietLoader();
            var frm = loader.CreateForm((setParam) =>
            {
                setParam.Invoke(nameof(Cols.MaKH), makh);
                setParam.Invoke("TuNgay", tuNgay);
                setParam.Invoke("DenNgay", denNgay);
            });
            MainUI.Show(frm);
        }

        public static void OnShowCongNoPhaiThuChiTietDA(IGridData g)
        {
            if (!g.IsDataRow(g.Row))
            {
                return;
            }
            var makh = CoreCols.GetString(Cols.MaKH, g);
            var mahopdong = CoreCols.GetString(Cols.MaHopDong, g);
            // A blank MaKH stops here, but an empty MaHopDong is still passed on.
            if (string.IsNullOrEmpty(makh))
            {
                return;
            }
            var form = g.FindForm() as IBaoCaoForm; //form Kê công nợ phải thu | Báo cáo công nợ phải thu chi tiết theo công trình
            if (form == null)
            {
                return;
            }
            var tuNgay = form.TuNgay;
            var denNgay = form.DenNgay;
            ShowCongNoPhaiThuChiTietDA(makh, mahopdong, tuNgay, denNgay);
        }

        /// <summary>
        /// Public so this report can be opened with explicit values and no grid. MaHopDong is
        /// passed as a fourth parameter next to MaKH and the two dates.
        /// </summary>
        public static void ShowCongNoPhaiThuChiTietDA(string makh, string mahopdong, DateTime tuNgay, DateTime denNgay)
        {
            var loader = new BcCongNoPhaiThuCTDALoader();
            var frm = loader.CreateForm((setParam) =>
            {
                setParam.Invoke(nameof(Cols.MaKH), makh);
                setParam.Invoke(nameof(Cols.MaHopDong), mahopdong);
                setParam.Invoke("TuNgay", tuNgay);
                setParam.Invoke("DenNgay", denNgay);
            });
            MainUI.Show(frm);
        }

        public static void OnShowChungTuDouble(IGridData g) //dblClick
        {
            if (!g.IsDataRow(g.Row))
            {
                return;
            }
            var form = g.FindForm() as IBaoCaoForm; //form Kê Báo cáo công nợ phải thu chi tiết
            if (form == null)
            {
                return;
            }
            // The row's SoPhieuNhap is looked up as ID2 in S10T_CongNoCT_PhaiThu through a
            // parameterized query. The first match supplies LoaiCT and ID1, and ID1 replaces id2
            // as the key handed to ShowChungTu. When nothing matches, no voucher opens.
            var id2 = CoreCols.GetString("SoPhieuNhap", g);
            var tbLoaiCT = Db.FetchTable("select top 1 LoaiCT, ID1 from S10T_CongNoCT_PhaiThu where ID2 = @ID2", "@ID2", SqlDbType.NVarChar, id2);
            if (tbLoaiCT != null && tbLoaiCT.Rows.Count > 0)
            {
                var drLoaiCT = tbLoaiCT.Rows[0];
                var loaiCT = drLoaiCT.ToRowText("LoaiCT");
                id2 = drLoaiCT.ToRowText("ID1");
                form.ShowChungTu(loaiCT, id2);
            }
        }

        public static void OnShowChungTuDirect(IGridData g) //dblClick
        {
            if (!g.IsDataRow(g.Row))
            {
                return;
            }
            var form = g.FindForm() as IBaoCaoForm; //form Kê Báo cáo công nợ phải thu chi tiết
            if (form == null)
            {
                return;
            }
            // Unlike OnShowChungTuDouble, the voucher type and key come straight from the row,
            // with no database lookup.
            var id1 = g.ID1;
            var loaict = CoreCols.GetString("LoaiCT", g);
            form.ShowChungTu(loaict, id1);
        }

        public static void OnShowChiTietKhachHang(ActionArgs ctx)
        {
            // A null Grid yields null through the ?. operator, and the blank check below catches
            // that.
            string maKh = ctx.Grid?.GetValueString("MaKH", "");

            if (string.IsNullOrWhiteSpace(maKh))
            {
                Msg.Warning("Vui lòng chọn khách hàng cần xem tổng quan.");
                return;
            }

            DateTime? tuNgay = null;
            DateTime? denNgay = null;
            // The dates stay null when the owner is not a report form, so the overview opens
            // without a range.
            if (ctx.Owner is IBaoCaoForm baoCao)
            {
                tuNgay = baoCao.TuNgay;
                denNgay = baoCao.DenNgay;
            }

            ctx.ShowForm(new CongNoKhachHangOverview.FrmCongNoKhachHangOverview(maKh, tuNgay, denNgay));
        }
    }
}
