/*
 * Defines the receivables-by-document report and adds three toolbar actions. The offset action
 * takes the selected invoice row and first runs an automatic offset for its customer. It then
 * lists that customer's open deposit receipts in an editable view, where the user ticks receipts
 * and enters amounts. Saving validates the amounts, calls the offset procedure once per ticked
 * receipt and refreshes the report. The two receipt actions hand the grid and the current customer
 * filter to PosThuChis.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using PrineVo.Utils;
using static PrineVo.Views;
using EvteRo.Pos_BanHang;
using FontAwesome.Sharp;
using System;
using System.Data;

namespace EvteRo.CongNo
{
    [MenuForm("lblS223_CongNoPThuTheoChungTu", "S10F_BC_CongNoPhaiThuTheoChungTu")]
    public class BcCongNoPhaiThuTheoChungTuLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_CongNoPhaiThu_TheoChungTu")
                .WithSystemParam()
                .WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
                .AddHidden("TypeBC", SqlDbType.Int, 0)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .AddTextbox("SoPhieuNhap", "Số chứng từ", SqlDbType.NVarChar)
                .AddTextbox("SoHoaDon", "Số hóa đơn",SqlDbType.NVarChar)
                .AddComboInt("HienthiHDdaTT", "Xem theo", 0, () =>
                {
                    return DbFuncs.DtCodeName("0", "Toàn bộ hóa đơn", "1", "HĐ đã thanh toán xong");
                }).WithDefaultValue("HienthiHDdaTT", "0")
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDouble);
        }

        /// <summary>
        /// Each action is registered under its caption; the handlers read the grid and the owner
        /// form from the ActionArgs they receive.
        /// </summary>
        public override void WithEvents()
        {
            Event("Cấn trừ phiếu thu", evtCanTruPhieuThu);

            Event("Tạo phiếu thu tiền mặt", evtTaoPTTienMat);
            Event("Tạo phiếu thu ngân hàng", evtTaoPTNganHang);
        }

        /// <summary>
        /// Works on the grid's current row: ID1 identifies the invoice, and the row's customer,
        /// date, number and remaining amount ConLaiPhaiThu seed the offset dialog.
        /// </summary>
        public static void evtCanTruPhieuThu(ActionArgs ctx)
        {
            var grid = ctx.Grid;

            if (grid == null)
            {
                return;
            }

            IBaoCaoForm frm = grid.FindForm() as IBaoCaoForm;
           
            string id1 = CoreCols.GetString("ID1", grid);
            string makh = CoreCols.GetString("MaKH", grid);
            string NgayLap = CoreCols.GetString("NgayLap", grid);
            string SoPhieuNhap = CoreCols.GetString("SoPhieuNhap", grid);
            double tienCL = CoreCols.GetDouble("ConLaiPhaiThu", grid);

            // Without an invoice id there is nothing to offset against, so the action stops before
            // touching the database.
            if (StringUtils.IsNullOrEmpty(id1))
            {
                Msg.Warning("Bạn chưa chọn hóa đơn để cấn trừ");
                return;
            }

            // The automatic offset with type 0 runs before the query, so the receipt list below
            // reflects whatever it already settled.
            if (!StringUtils.IsNullOrEmpty(makh))
            {
                Db.ProcNonQuery("S05S_CanTruCongNo_Auto",
                    "@MaKH", SqlDbType.NVarChar, makh
                    , "@lang", SqlDbType.NVarChar, CurrentUser.Language
                    , "@type", SqlDbType.SmallInt, 0
                );
            }

            // Candidate receipts are this customer's TTH entries dated up to now, not marked
            // settled, with a positive remaining balance and LaThuCoc = 1, listed oldest first.
            // Chon and TienCanTruPT start as false and 0 for the user to fill in.
            DataTable dtCanTru = Db.QueryReturnTable(@"
                SELECT a.ID2 AS ID2PT, a.NgayLap AS NgayLapPT, a.TongThanhToan AS TongThanhToanPT
                    , a.ID1Ref AS ID1RefPT, a.ID2Ref AS ID2RefPT,a.ID1 AS ID1PT
                    , a.TienDaTra TienDaCanTruPT, a.TienConNo TienConLaiPT, CONVERT(BIT, 0) Chon,CONVERT(float, 0) as TienCanTruPT
                FROM dbo.S10T_CongNoCT_PhaiThu a
                WHERE a.NgayLap <= GETDATE()
                AND(a.MaKH = @MaKH) AND a.LoaiCT in ('TTH') AND HetNo = 0 AND a.TienConNo > 0 and LaThuCoc = 1
                ORDER BY NgayLapPT ASC
                ", "@MaKH", SqlDbType.NVarChar, makh);

            if(dtCanTru.Rows.Count < 1)
            {
                Msg.Info("Không tìm thấy phiếu thu nào để cấn trừ cho hóa đơn " + SoPhieuNhap,"");
                return ;
            }

            // The view shows the invoice number, remaining amount and date as header fields;
            // "#,###" renders 1234567 as 1,234,567 with the current culture's separator and
            // renders 0 as an empty string.
            var view = DynamicViewDefinition.New("S10F_BC_CongNoPhaiThuTheoChungTu.gCanTruCN", "Cấn trừ công nợ")
                .WithData(dtCanTru)
                .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, SoPhieuNhap)
                .AddTextbox("ConLaiPhaiThu", "Còn lại phải thu", SqlDbType.Float, tienCL.ToString("#,###"))
                .AddCustomDate("NgayHoaDon", "Ngày hóa đơn", NgayLap)
                .WithOnSave((definition, dt) => {

                    // Only ticked rows count toward the total: with 5,000,000 left on the invoice,
                    // ticking receipts for 3,000,000 and 2,500,000 gives 5,500,000, and the save
                    // is refused.
                    double sum = DataUtil.Sum_Col(dt, "TienCanTruPT", "Chon='True'");

                    if (sum > tienCL)
                    {
                        Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn nợ của hóa đơn");
                        return;
                    }

                    // This pass checks every row, ticked or not, before any procedure runs, so a
                    // refused save writes nothing.
                    foreach (DataRow chk in dt.Rows)
                    {
                        if (CoreCols.GetDouble("TienCanTruPT", chk) > CoreCols.GetDouble("TienConLaiPT", chk))
                        {
                            Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn lại của phiếu thu");
                            return;
                        }
                    }

                    foreach (DataRow row in dt.Rows)
                    {
                        double tienCT = CoreCols.GetDouble("TienCanTruPT", row);
                        double tienConLaiPT = CoreCols.GetDouble("TienConLaiPT", row);

                        if (tienCT > tienConLaiPT)
                        {
                            Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn lại của phiếu thu");
                            return;
                        }

                        // Rows that are unticked or have a zero amount are skipped; each other row
                        // offsets its receipt ID1PT against invoice id1 with type 1.
                        if (CoreCols.GetBool("Chon", row, false) && tienCT > 0)
                        {
                            Db.ProcNonQuery("S05S_CanTruCongNo",
                                "@MaKH", SqlDbType.NVarChar, makh,
                                "@ID1PTCoc", SqlDbType.NVarChar, CoreCols.GetString("ID1PT", row),
                                "@ID1DonHang", SqlDbType.NVarChar, "",
                                "@ID1HoaDon", SqlDbType.NVarChar, id1,
                                "@MaHopDong", SqlDbType.NVarChar, "",
                                "@TienCanTru", SqlDbType.Float, tienCT
                                , "@type", SqlDbType.Float, 1
                            );
                        }
                    }

                    // Re-runs the report query so the grid shows the new balances.
                    ctx.btnF6_Click();
                });

            view.BulkMode = true;

            DynamicView.ShowView(frm as System.Windows.Forms.Form, view);
            
            // The invoice's receivable record is updated by its id once ShowView returns.
            PosBanHangs.UpdateCongNoPhaiThu_HDS(id1);
        }

        public static void evtTaoPTTienMat(ActionArgs ctx)
        {
            // The customer comes from the owner form's filter and is empty when the owner is not
            // an IBaoCaoForm.
            IBaoCaoForm frm = ctx.Owner as IBaoCaoForm;
            string maKH = frm?.GetFilterString("MaKH") ?? "";
            Pos_ThuChi.PosThuChis.TaoPTTienMat_Click(ctx.Grid, maKH);
        }

        public static void evtTaoPTNganHang(ActionArgs ctx)
        {
            IBaoCaoForm frm = ctx.Owner as IBaoCaoForm;
            string maKH = frm?.GetFilterString("MaKH") ?? "";
            Pos_ThuChi.PosThuChis.TaoPTNganHang_Click(ctx.Grid, maKH);
        }
    }
}
