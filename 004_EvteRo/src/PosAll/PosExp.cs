/*
 * Registers the calculation formulas for sales, purchase, warehouse and transport document grids,
 * and recalculates quantities when a trigger column changes. Formulas are expression strings that
 * refer to columns by name. LoadDefault attaches them to grids keyed "<form>.g" through
 * SystemExpr, and it reads PosThietLap settings (VAT before discount, catch weight) as it builds
 * the strings, so those values are fixed at load time. RegisterSoLuong hooks one grid's SoLuong
 * expression to CalculateSoLuong, which converts between quantity and catch-weight quantity or
 * derives quantity from a CongThuc formula, and then returns the columns it changed.
 */
using TalriRo;
using TalriRo.Expressions;
using PrineVo;
using PrineVo.Menus;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.PosAll
{
    public class PosExp
    {
        /// <summary>
        /// Edits to any other column make both CalculateSoLuong overloads return an empty set
        /// without touching the row.
        /// </summary>
        private static readonly List<string> triggerOns = new List<string> { Cols.SoLuong, Cols.SoLuongCW, "DoDai", "DoRong", "DoDay", "HSQDCW", "CongThuc" };
        /// <summary>
        /// This back-computes the discount percent from the amount: TienHang 200000 and TienCK
        /// 10000 give 5. A zero TienHang keeps the current CK and avoids dividing by zero.
        /// </summary>
        public static string ExpCK => "IF(TienHang<>0,(TienCK*100)/TienHang,CK)";
        public static string ExpCKHDS => "IF(TienHang<>0,(TienCK*100)/TienHang,CK)";
        public static string ExpTienCK => "(TienHang*CK)/100";
        public static string ExpTienCK2 => "(TienHang*CK2)/100";
        /// <summary>
        /// With VAT before discount the rate applies to gross TienHang. Otherwise it applies to the
        /// amount net of both discounts: TienHang 1000, TienCK 100, TienCK2 0 and TyLeVAT 10 give
        /// 90.
        /// </summary>
        public static string ExpTienVAT(bool vatTruocCK)
        {
            if (vatTruocCK)
                return "(TyLeVAT*TienHang)/100";
            else return "(TyLeVAT*(TienHang-TienCK-TienCK2))/100";
        }
        /// <summary>
        /// This is the inverse of ExpTienVAT over the same base; a negative TienHang yields a rate
        /// of 0.
        /// </summary>
        public static string ExpTyLeVAT(bool vatTruocCK)
        {
            if (vatTruocCK)
                return "IF(TienHang < 0, 0, (TienVAT*100) / TienHang)";
            else return "IF(TienHang < 0, 0, (TienVAT*100) / (TienHang-TienCK-TienCK2))";
        }
        /// <summary>
        /// With catch weight on, rows whose MoHinhGia is 2 or more price by SoLuongCW and the rest
        /// by SoLuong. fDonGia names the price column; for example MoHinhGia 2, SoLuongCW 12.5 and
        /// GiaBan 80 give 1000.
        /// </summary>
        public static string ExpTienHangAr(bool qlCW, string fDonGia)
        {
            if (qlCW)
                return $"IF(value(MoHinhGia)>=2,SoLuongCW*{fDonGia},SoLuong*{fDonGia})";
            else return $"SoLuong*{fDonGia}";
        }
        public static string ExpTienHangAp(bool qlCW)
        {
            if (qlCW)
                return "IF(value(MoHinhGia)>=2,SoLuongCW*DonGia,SoLuong*DonGia)";
            else return "SoLuong*DonGia";
        }
        /// <summary>
        /// This recovers the unit price from the amount; a zero or negative quantity keeps the
        /// price column's own value.
        /// </summary>
        public static string ExpDonGiaAr(string fDonGia)
        {
            return $"IF(SoLuong <= 0, {fDonGia}, TienHang / SoLuong)";
        }
        public static string ExpDonGiaAp => "IF(SoLuong <= 0, DonGia, TienHang / SoLuong)";
        /// <summary>
        /// The wholesale invoice total adds Num4 and Num5 on top of ExpThanhTien.
        /// </summary>
        public static string ExpThanhTienHDSi => "TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP+Num4+Num5";
        public static string ExpThanhTien => $"TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP";
        /// <summary>
        /// This is the net unit price after both discounts plus VAT: TienHang 1000, TienCK 100,
        /// TienVAT 90 and SoLuong 10 give 99. A non-positive quantity gives 0.
        /// </summary>
        public static string ExpDonGiaNet => $"IF(SoLuong <= 0, 0, (TienHang-TienCK-TienCK2+TienVAT) / SoLuong)";
        /// <summary>
        /// Exceptions are logged and not rethrown, so registrations made before a failure stay in
        /// place and the rest are skipped.
        /// </summary>
        public static void Load()
        {
            try
            {
                LoadDefault();
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }
        /// <summary>
        /// The grid key is the form name plus ".g", for example S04F_HoaDonBanSi.g.
        /// </summary>
        static string Grid(string form)
        {
            return form + ".g";
        }
        static void LoadDefault()
        {
            string hdb = Grid("S04F_HoaDonBanSi");
            string hdl = Grid("S04F_HoaDonBanLe");
            string ddh = Grid("S04F_DonDatHangBan");
            string phtkh = Grid("S04F_PhieuTraHangKH");

            List<string> MH_ArCT = new List<string> { ddh, hdl, hdb, phtkh, "S04F_HoaDonDichVu.g", "S04F_HoaDonSuaChua.g" };

            var muaHang = new List<string> { Grid("S03F_DonDatHangMua"), Grid("S03F_HoaDonMuaHang"), Grid("S03F_PhieuTraHangNCC"), Grid("S03F_YeuCauMuaHang"), Grid("S06F_LenhLapRapTD") };

            var vanChuyen = new List<string> { Grid("LG_DonHangVC"), Grid("LG_LenhDieuXe"), Grid("LG_QuyetToanVC"), "LG_QuyetToanVC.g" };

            var muaBan = new List<string>();
            muaBan.AddRange(MH_ArCT);
            muaBan.AddRange(muaHang);

            // Discount and VAT formulas are shared by every sales and purchase grid. TienHang and
            // ThanhTien are set per group below.
            muaBan.SystemExpr("TienCK2", ExpTienCK2);
            muaBan.SystemExpr("TienCK", ExpTienCK);
            muaBan.SystemExpr("TienVAT", ExpTienVAT(PosThietLap.VATTruocCK));
            muaBan.SystemExpr("CK", ExpCK, "TienCK");

            muaHang.SystemExpr("TienHang", ExpTienHangAp(PosThietLap.IsQLCatchWeight));
            muaHang.SystemExpr("ThanhTien", ExpThanhTien);
            muaHang.SystemExpr("DonGiaNet", ExpDonGiaNet);

            // Sales orders compute TienHang from DonGia; the other sales grids use GiaBan.
            ddh.SystemExpr("TienHang", ExpTienHangAr(PosThietLap.IsQLCatchWeight, "DonGia"));
            new List<string> { hdl, hdb, phtkh, "S04F_HoaDonDichVu.g", "S04F_HoaDonSuaChua.g" }.SystemExpr("TienHang", ExpTienHangAr(PosThietLap.IsQLCatchWeight, "GiaBan"));

            hdb.SystemExpr("ThanhTien", ExpThanhTienHDSi);
            hdb.SystemExpr("GiaTruoc", "GiaBan", "GiaBan");

            new List<string> { hdl, ddh, phtkh, "S04F_HoaDonDichVu.g", "S04F_HoaDonSuaChua.g" }.SystemExpr("ThanhTien", ExpThanhTien);
            MH_ArCT.SystemExpr("DonGiaNet", ExpDonGiaNet);            

            // Warehouse vouchers value each line at cost, SoLuong times GiaVon.
            Grid("S01F_PhieuChuyenKho").SystemExpr("ThanhTien", "SoLuong*GiaVon");
            Grid("S01F_PhieuDeNghiNK").SystemExpr("ThanhTien", "SoLuong*GiaVon");
            Grid("S01F_PhieuDeNghiXK").SystemExpr("ThanhTien", "SoLuong*GiaVon");
            Grid("S01F_PhieuNhapKho").SystemExpr("ThanhTien", "SoLuong*GiaVon");
            Grid("S01F_PhieuXuatKho").SystemExpr("ThanhTien", "SoLuong*GiaVon");

            // Counted catch-weight stock is 0 when HSQDCW is zero.
            Grid("S01F_BK_KiemKe").SystemExpr("TonTTCW", $"IF(HSQDCW<>0,(TonTT*HSQDCW),0)");

            Grid("S01F_PhieuKiemKe").SystemExpr("ChenhLech", "TonTT-TonTL");
            Grid("S01F_PhieuKiemKe").SystemExpr("ChenhLechCW", "TonTTCW-TonTLCW");
            Grid("S01F_PhieuKiemKe").SystemExpr("TonTTCW", $"IF(HSQDCW<>0,(TonTT*HSQDCW),0)");



            // On transport grids, discount and VAT are both taken from ThanhTienVC, and TienHang
            // (weight times price) does not enter ThanhTien. For example, DonGiaVC 500000, SoLuong
            // 2, CK 10 and TyLeVAT 8 give 1000000, 100000, 80000 and ThanhTien 980000.
            vanChuyen.SystemExpr("ThanhTienVC", $"DonGiaVC*SoLuong");
            vanChuyen.SystemExpr("TienCK", $"(ThanhTienVC*CK)/100");
            vanChuyen.SystemExpr("TienVAT", $"(ThanhTienVC*TyLeVAT)/100");
            vanChuyen.SystemExpr("TienHang", $"TrongLuong*GiaBan");

            vanChuyen.SystemExpr("ThanhTien", $"ThanhTienVC + TienVAT - TienCK");
            vanChuyen.SystemExpr("ThanhTienTX", $"DonGiaTX*SoLuong");
            vanChuyen.SystemExpr("ThanhTienXN", $"DonGiaXN*SoLuong");




        }

        /// <summary>
        /// The callback receives either a grid Row or a DataRow and calls the matching overload.
        /// </summary>
        public static void RegisterSoLuong(AdaGrid g)
        {
            g.Expr.SystemExpression("SoLuong", (row, colName) =>
            {
                if (!triggerOns.Contains(colName))
                    return new HashSet<string>();
                if (row is Row gridRow)
                    return CalculateSoLuong(gridRow, colName);
                return CalculateSoLuong(row as DataRow, colName);
            });
        }
        
        public static HashSet<string> CalculateSoLuong(Row row, string colName)
        {
            var updateCols = new HashSet<string>();
            if (!triggerOns.Contains(colName))
                return updateCols;

            // HSQDCW is the factor in both directions. With NhapSLQuyRaSLCW on, editing SoLuong
            // sets SoLuongCW to HSQD times SoLuong (2.5 and 4 give 10). With it off, editing
            // SoLuongCW sets SoLuong to HSQD times SoLuongCW.
            double HSQD = row["HSQDCW"].ToDouble();
            if (colName.Is(Cols.SoLuong))
            {
                if (PosThietLap.IsQLCatchWeight && PosThietLap.NhapSLQuyRaSLCW)
                {
                    row[Cols.SoLuongCW] = HSQD * (row["SoLuong"].ToDouble());
                    updateCols.Add(Cols.SoLuongCW);
                }
            }
            else if (colName.Is(Cols.SoLuongCW))
            {
                if (PosThietLap.IsQLCatchWeight && !PosThietLap.NhapSLQuyRaSLCW)
                {
                    row[Cols.SoLuong] = HSQD * (row["SoLuongCW"].ToDouble());
                    updateCols.Add(Cols.SoLuong);
                }
            }

            var congThuc = row["CongThuc"].ToText();
            // With square-metre management on, a CongThuc formula present and no positive HSQDCW,
            // the formula result overwrites SoLuong and SoLuongM2 as formatted strings. This step
            // runs for any trigger column, after the catch-weight step.
            if (!string.IsNullOrEmpty(congThuc) && PosThietLap.IsQLM2 && HSQD <= 0)
            {
                var slm2 = PosCongThuc.Calculate(congThuc, row);
                row[Cols.SoLuong] = slm2.ToString(ThamSoHeThong.FormatNumSoLuong);
                row[Cols.SoLuongM2] = slm2.ToString(ThamSoHeThong.FormatNumSoLuongM);
                updateCols.Add(Cols.SoLuong);
            }

            return updateCols;
        }
        public static HashSet<string> CalculateSoLuong(DataRow dr, string colName)
        {
            var updateCols = new HashSet<string>();
            if (!triggerOns.Contains(colName))
                return updateCols;

            double HSQD = dr["HSQDCW"].ToDouble();
            // In this overload, editing SoLuongCW converts to SoLuong whenever catch weight is on,
            // whatever NhapSLQuyRaSLCW is set to.
            if (PosThietLap.IsQLCatchWeight)
            {
                if (colName.Is(Cols.SoLuong) && PosThietLap.NhapSLQuyRaSLCW)
                {
                    var slm2 = dr["SoLuong"].ToDouble();
                    dr[Cols.SoLuongCW] = HSQD * slm2;
                    updateCols.Add(Cols.SoLuongCW);
                }
                else if (colName.Is(Cols.SoLuongCW))
                {
                    var slm2 = dr["SoLuongCW"].ToDouble();
                    dr[Cols.SoLuong] = HSQD * slm2;
                    updateCols.Add(Cols.SoLuong);
                }
            }            

            var congThuc = dr["CongThuc"].ToText();
            if (PosThietLap.IsQLM2 && HSQD <= 0 && !string.IsNullOrEmpty(congThuc))
            {
                var slm2 = PosCongThuc.Calculate(congThuc, dr);
                dr[Cols.SoLuong] = slm2.ToString(ThamSoHeThong.FormatNumSoLuong);
                dr[Cols.SoLuongM2] = slm2.ToString(ThamSoHeThong.FormatNumSoLuongM);
                updateCols.Add(Cols.SoLuong);
            }

            return updateCols;
        }

        /// <summary>
        /// A new CalcEngine is built per call with the row as data context, so column names in exp
        /// resolve to that row's values. Any exception from parsing or evaluation reaches the
        /// caller.
        /// </summary>
        public static object Evaluate(string exp, DataRow row)
        {
            var calc = new CalcEngine();
            calc.DataContext = row;
            return calc.Parse(exp).Evaluate();
        }
    }
}
