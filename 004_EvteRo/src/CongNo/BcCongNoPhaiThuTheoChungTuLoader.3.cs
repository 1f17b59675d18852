/*
 * Builds a receivables report per invoice without a contract filter, and adds three row actions.
 * Offsetting a receipt first runs the automatic offset for the customer. It then loads the
 * customer's open deposit receipts into an editable bulk view. Saving checks the amounts and posts
 * one offset for each ticked receipt that has a positive amount. The other two actions pass the
 * selected row and the customer combo to PosThuChis to create a cash receipt or a bank receipt.
 */
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;
using System;
using System.Data;
using System.Linq;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_ThuChi;
using TalriRo.Dynamics;
using TalriRo;
using static PrineVo.Views;

namespace EvteRo.CongNo
{
    [MenuForm("lblS223_CongNoPThuTheoChungTu", "S10F_BC_CongNoPhaiThuTheoChungTu")]
    public class BcCongNoPhaiThuTheoChungTuLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiThu_TheoChungTu")
                .WithSystemParam()
                .WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDouble)
                .AddHidden("TypeBC", SqlDbType.Int, 0)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .AddTextbox("SoPhieuNhap", "Số chứng từ", SqlDbType.NVarChar, "")
                .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, "")
                .AddComboInt(
                    "HienthiHDdaTT", "Xem theo",
                    0,
                    () => DbFuncs.DtCodeName(
                        "0", "Toàn bộ hóa đơn",
                        "1", "HĐ đã thanh toán xong"
                    ),
                    SqlDbType.Int
                ).WithDefaultValue("HienthiHDdaTT", "0");
        }

        public override void WithEvents()
        {
            // Each caption becomes a row action, and its static handler receives the selected grid
            // row through ActionArgs.
            base.Event("Cấn trừ phiếu thu", evtCanTruPhieuThu);
            base.Event("Tạo phiếu thu tiền mặt", evtTaoPTTienMat);
            base.Event("Tạo phiếu thu ngân hàng", evtTaoPTNganHang);
        }

        public static void evtCanTruPhieuThu(ActionArgs ctx)
        {
            var g = ctx.SelectedRow;
            Form f = g.FindForm();
            // ID1 identifies the invoice. SoPhieuNhap is shown as the invoice number, and
            // ConLaiPhaiThu caps the total that can be offset.
            string ID1 = CoreCols.GetString("ID1", g);
            string MaKH = CoreCols.GetString("MaKH", g);
            string NgayHoaDon = CoreCols.GetString("NgayLap", g);
            string SoHoaDon = CoreCols.GetString("SoPhieuNhap", g);
            double ConLaiPhaiThu = CoreCols.GetDouble("ConLaiPhaiThu", g);

            // An empty ID1 means no invoice row is selected, so nothing runs.
            if(ID1.IsNullOrEmpty())
            {
                Msg.Warning("Bạn chưa chọn hóa đơn để cấn trừ");
                return;
            }

            // The automatic offset runs before the query below, so the receipt balances loaded
            // there already include whatever it posted.
            if(!MaKH.IsNullOrEmpty())
            {
                Db.ProcNonQuery("S05S_CanTruCongNo_Auto", 
                    "@MaKH", SqlDbType.NVarChar, MaKH,
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                    "@type", SqlDbType.SmallInt, 0
                );
            }

            // Loads the customer's deposit receipts of type TTH that are dated up to now, not
            // cleared and still have a balance. They are sorted oldest first, with Chon = 0 and
            // TienCanTruPT = 0 columns for the user to fill in.
            DataTable dtPT = Db.QueryReturnTable( @"
                SELECT a.ID2 AS ID2PT, a.NgayLap AS NgayLapPT, a.TongThanhToan AS TongThanhToanPT
                    , a.ID1Ref AS ID1RefPT, a.ID2Ref AS ID2RefPT,a.ID1 AS ID1PT
                    , a.TienDaTra TienDaCanTruPT, a.TienConNo TienConLaiPT, CONVERT(BIT, 0) Chon,CONVERT(float, 0) as TienCanTruPT
                FROM dbo.S10T_CongNoCT_PhaiThu a
                WHERE a.NgayLap <= GETDATE()
                AND(a.MaKH = @MaKH) AND a.LoaiCT in ('TTH') AND HetNo = 0 AND a.TienConNo > 0 and LaThuCoc = 1
                ORDER BY NgayLapPT ASC
                ", "@MaKH", SqlDbType.NVarChar, MaKH);

            // With no receipts, the view is not shown and UpdateCongNoPhaiThu_HDS is not called.
            if(dtPT.Rows.Count <= 0)
            {
                Msg.Info("Không tìm thấy phiếu thu nào để cấn trừ cho hóa đơn " + SoHoaDon);
                return;
            }
            

            // The "#,###" format shows 1234567 as "1,234,567" and shows 0 as empty text.
            var view = DynamicViewDefinition.New("S10F_BC_CongNoPhaiThuTheoChungTu.gCanTruCN", "Cấn trừ công nợ")
                .WithData(dtPT)
                .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, SoHoaDon)
                .AddTextbox("ConLaiPhaiThu", "Còn lại phải thu", SqlDbType.Float, ConLaiPhaiThu.ToString("#,###"))
                .AddCustomDate("NgayHoaDon", "Ngày hóa đơn", NgayHoaDon)
                .WithOnSave(
                    (definition, dt) => 
                    {
                        // Only ticked rows count, through the filter Chon='True'. For example,
                        // ticks of 300 and 200 against 400 still owed give 500 > 400, so the save
                        // is refused and nothing is posted.
                        double tongCanTru = DataUtil.Sum_Col(dt, "TienCanTruPT", "Chon='True'");
                            if(tongCanTru > ConLaiPhaiThu)
                            {
                                Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn nợ của hóa đơn");
                            }
                            else
                            {
                                // Every row is checked against its remaining balance, ticked or
                                // not, before any offset is posted; one failure posts nothing.
                                foreach(DataRow row in dt.Rows)
                                {
                                    if(CoreCols.GetDouble("TienCanTruPT", row) > CoreCols.GetDouble("TienConLaiPT", row))
                                    {
                                        Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn lại của phiếu thu");
                                        return;
                                    }
                                }
                                // Posting a row needs both a tick and an amount above 0. Each
                                // posting links receipt ID1PT to invoice ID1, with the order and
                                // contract left empty and type 1.
                                foreach(DataRow row in dt.Rows)
                                {
                                    double tienCanTru = CoreCols.GetDouble("TienCanTruPT", row);
                                    double tienConLai = CoreCols.GetDouble("TienConLaiPT", row);
                                    if(tienCanTru > tienConLai)
                                    {
                                        Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn lại của phiếu thu");
                                        return;
                                    }
                                    if(CoreCols.GetBool("Chon", row))
                                    {
                                        if(tienCanTru > 0)
                                        {
                                            Db.ProcNonQuery("S05S_CanTruCongNo",
                                                "@MaKH", SqlDbType.NVarChar, MaKH,
                                                "@ID1PTCoc", SqlDbType.NVarChar, CoreCols.GetString("ID1PT", row),
                                                "@ID1DonHang", SqlDbType.NVarChar, "",
                                                "@ID1HoaDon", SqlDbType.NVarChar, ID1,
                                                "@MaHopDong", SqlDbType.NVarChar, "",
                                                "@TienCanTru", SqlDbType.Float, tienCanTru,
                                                "@type", SqlDbType.Float, 1
                                                );
                                        }
                                    }
                                }
                                // The form's F6 action runs only after the posting loop finishes
                                // without a refusal.
                                ctx.btnF6_Click();
                            }
                    }
                );
            view.BulkMode = true;
            DynamicView.ShowView(f, view);
            // Runs with the invoice's ID1 once ShowView returns, whether or not anything was
            // saved.
            PosBanHangs.UpdateCongNoPhaiThu_HDS(ID1);
        }
        /// <summary>
        /// Finds the report form from the selected row and passes the row and the customer filter
        /// combo on. The cast assumes the form implements IBaoCaoForm.
        /// </summary>
        public static void evtTaoPTTienMat(ActionArgs ctx)
        {
            IBaoCaoForm f = ctx.SelectedRow.FindForm() as IBaoCaoForm;
            SydaraComboBox cbo = f.FindControl("cboMaKH") as SydaraComboBox;
            PosThuChis.TaoPTTienMat_Click(ctx.SelectedRow, cbo);
        }
        /// <summary>
        /// Same path as the cash receipt, but hands the row and the combo to the bank-receipt
        /// routine.
        /// </summary>
        public static void evtTaoPTNganHang(ActionArgs ctx)
        {
            IBaoCaoForm f = ctx.SelectedRow.FindForm() as IBaoCaoForm;
            SydaraComboBox cbo = f.FindControl("cboMaKH") as SydaraComboBox;
            PosThuChis.TaoPTNganHang_Click(ctx.SelectedRow, cbo);
        }
    }
}
