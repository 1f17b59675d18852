/*
 * Double-click handlers for the debt report grids. Each one reads the clicked row and, where
 * needed, the date range of the report form hosting the grid, then opens a detail report or a
 * voucher. The two detail handlers build the target report through its loader, copy the date range
 * into its pickers and hand over a callback that fills MaKH, TuNgay and DenNgay. The voucher
 * handlers either resolve the row through S10T_CongNoCT_PhaiThu or read the voucher type and ID
 * straight from the row.
 */
using EvteRo.Pos_BaoCao;
using TalriRo;
using System.Data;
using PrineVo;
using System;
using System.Windows.Forms;
using System.Linq;

namespace EvteRo.CongNo
{
    public class AllBaoCaoCongNoLoaders
    {
        /// <summary>
        /// Wired as the double-click action of the receivable reports; the clicked row must hold
        /// MaKH, and the grid must sit on a SydaraFormBaoCao whose pickers give the range.
        /// </summary>
        public static void OnShowCongNoPhaiThuChiTiet(AdaGrid g)
        {
            var frmBaoCao = g.FindForm() as SydaraFormBaoCao;
            var makh = g.GetString(Cols.MaKH);
            var tuNgay = frmBaoCao.dtpTuNgay.Value;
            var denNgay = frmBaoCao.dtpDenNgay.Value;
            var formLoader = new BcCongNoPhaiThuChiTietLoader();
            var form = formLoader.CreateForm() as SydaraFormBaoCao;
            form.dtpTuNgay.Value = tuNgay;
            form.dtpDenNgay.Value = denNgay;
            // The lambda captures the customer code and the two DateTime values, so later changes
            // to the source form's pickers do not reach the opened report.
            form.SetParamValue = setParam =>
            {
                setParam("MaKH", makh);
                setParam("TuNgay", tuNgay);
                setParam("DenNgay", denNgay);
            };
            MainUI.ShowChungTu(form, null);
        }

        public static void OnShowCongNoPhaiTraChiTiet(AdaGrid g)
        {
            var frmBaoCao = g.FindForm() as SydaraFormBaoCao;
            var makh = g.GetString(Cols.MaKH);
            var tuNgay = frmBaoCao.dtpTuNgay.Value;
            var denNgay = frmBaoCao.dtpDenNgay.Value;
            var formLoader = new BcCongNoPhaiTraChiTietLoader();
            var form = formLoader.CreateForm() as SydaraFormBaoCao;
            form.dtpTuNgay.Value = tuNgay;
            form.dtpDenNgay.Value = denNgay;
            form.SetParamValue = setParam =>
            {
                setParam("MaKH", makh);
                setParam("TuNgay", tuNgay);
                setParam("DenNgay", denNgay);
            };
            MainUI.Show(form);
        }

        public static void OnShowCongNoPhaiThuChiTietDA(AdaGrid g)
        {
            // An empty grid or a row without a customer code opens nothing, while an empty project
            // code is still passed on.
            if (g.IsEmpty)
                return;
            var maKH = g.GetString(Cols.MaKH);
            var maDA = g.GetString(Cols.MaHopDong);
            if (string.IsNullOrEmpty(maKH))
                return;
            var frmBaoCao = g.FindForm() as SydaraFormBaoCao;
            var frmCongNo = new S10F_BC_CongNoPhaiThuChiTietDA(maKH, maDA, frmBaoCao.dtpTuNgay.Value, frmBaoCao.dtpDenNgay.Value);
            MainUI.Show(frmCongNo);
        }
        public static void OnShowChungTuDouble(AdaGrid g)
        {
            if (g.IsEmpty)
                return;
            var id2 = g.GetString("SoPhieuNhap");
            // The row's SoPhieuNhap is matched against ID2. The first match supplies the voucher
            // type and its ID1, which replaces id2, and no match opens nothing.
            var dt = Db.QueryReturnTable($"select top 1 * from S10T_CongNoCT_PhaiThu where ID2='{id2?.Replace("'", "''")}'");
            if (dt.Rows.Count > 0)
            {
                var r = dt.Rows[0];
                var loaiCT = r.ToRowText("LoaiCT");
                id2 = r.ToRowText("ID1");
                var frmBaoCao = g.FindForm() as SydaraFormBaoCao;
                frmBaoCao.ShowChungTu(loaiCT, id2);
            }
        }

        public static void OnShowChungTuDirect(AdaGrid g)
        {
            if (g.IsEmpty)
                return;
            // The row already holds both the voucher ID and its type, so unlike the handler above
            // no lookup is needed.
            var id2 = g.ID1;
            var loaiCT = g.GetString(Cols.LoaiCT);
            var frmBaoCao = g.FindForm() as SydaraFormBaoCao;
            frmBaoCao.ShowChungTu(loaiCT, id2);
        }
    }
}
