/*
 * Sets per-grid behaviour for the document-entry grids, keyed by the grid's GridName. SetupGrid
 * attaches a SoLuong system expression, which runs CalculateSoLuong when a quantity-related column
 * is edited. It also sets column edit permissions from PosThietLap flags read at call time.
 * GetExprs builds, separately, a map from column name to a formula string plus the columns that
 * trigger it. Name groups such as IsKho, IsGridARXuat and IsGridAPNhap decide which rules apply to
 * which grid. AddExpr overwrites by key, so when several helpers set the same column, the last
 * call decides the formula.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls.Grid;
using static TalriRo.CoreCols;
using static PrineVo.ThamSoHeThong;

namespace EvteRo.Modules
{
    public class PosGridProvider
    {
        #region SetupGrid
        public void SetupGrid(AdaGrid g)
        {
            // Every rule below is chosen by this name, so a grid whose GridName is not in any
            // group gets no quantity expression and no edit changes.
            var gridName = g.Options.GridName;

            // Cho phép sử dụng cột ảo Số lượng
            if (IsAllowAddCW(gridName))
            {
                // The callback returns the set of columns it changed, and an empty set when the
                // edited column is not a quantity trigger.
                g.Options.SystemExpression("SoLuong", (row, colName) =>
                {
                    if (!IsSoLuongTriggerOnCol(colName))
                    {
                        return new HashSet<string>();
                    }

                    // Kiểm tra xem có phải là Row hay DataRow
                    if (row is Row c1Row)
                    {
                        // C1FlexGrid Row and DataRow each have their own overload, because the
                        // callback can receive either one.
                        return CalculateSoLuong(c1Row, colName);
                    }
                    return CalculateSoLuong(row as DataRow, colName);
                }, Array.Empty<string>());
            }

            if (IsAllowEditCk(gridName))
            {
                // For sales and purchase grids, ThanhTien and the second discount columns follow
                // the EditTienCK2 setting, while TienVAT is always read-only because it is
                // computed.
                var allowEdit = PosThietLap.EditTienCK2;
                g.Column("ThanhTien").AllowEdit(allowEdit);
                g.Column("TienCK2").AllowEdit(allowEdit);
                g.Column("CK2").AllowEdit(allowEdit);
                g.Column("TienVAT").AllowEdit(false);
            }

            if (IsAllowEditDvt(gridName))
            {
                // With multiple units managed, DVT and MaDVT are locked. MaDVTCW is locked
                // separately whenever catch-weight is on.
                var disAllow = PosThietLap.DMQuanLyMultiDVT;
                g.Column("DVT").AllowEdit(!disAllow);
                g.Column("MaDVT").AllowEdit(!disAllow);
                g.Column("MaDVTCW").AllowEdit(!PosThietLap.IsQLCatchWeight);
            }

            if (IsDisableLotDate(gridName))
            {
                // Expiry date is read-only on the outgoing and quote-like grids listed in
                // IsDisableLotDate.
                g.Column(Cols.HanDung).AllowEdit(false);
            }
        }

        /// <summary>
        /// The same per-grid rules for a FlatGrid, whose rows reach the quantity expression as DataRows.
        /// </summary>
        public void SetupGrid(FlatGrid g)
        {
            // The FlatGrid registration passes no third argument, unlike the AdaGrid one.
            var gridName = g.Options.GridName;

            if (IsAllowAddCW(gridName))
            {
                g.SystemExpression("SoLuong", (row, colName) =>
                {
                    if (!IsSoLuongTriggerOnCol(colName))
                    {
                        return new HashSet<string>();
                    }
                    return CalculateSoLuong(row as DataRow, colName);
                });
            }

            if (IsAllowEditCk(gridName))
            {
                var allowEdit = PosThietLap.EditTienCK2;
                g.Column("ThanhTien").AllowEdit(allowEdit);
                g.Column("TienCK2").AllowEdit(allowEdit);
                g.Column("CK2").AllowEdit(allowEdit);
                g.Column("TienVAT").AllowEdit(false);
            }

            if (IsAllowEditDvt(gridName))
            {
                var disAllow = PosThietLap.DMQuanLyMultiDVT;
                g.Column("DVT").AllowEdit(!disAllow);
                g.Column("MaDVT").AllowEdit(!disAllow);
                g.Column("MaDVTCW").AllowEdit(!PosThietLap.IsQLCatchWeight);
            }

            if (IsDisableLotDate(gridName))
            {
                g.Column(Cols.HanDung).AllowEdit(false);
            }
        }

        #endregion

        #region private functions

        /// <summary>
        /// These seven columns are the only edits that trigger quantity recalculation. Dimensions,
        /// the conversion factor and the formula count too, since the formula path depends on them.
        /// </summary>
        private bool IsSoLuongTriggerOnCol(string colName)
        {
            return
                Cols.SoLuong == colName ||
                Cols.SoLuongCW == colName ||
                "DoDai" == colName ||
                "DoRong" == colName ||
                "DoDay" == colName ||
                "HSQDCW" == colName ||
                "CongThuc" == colName;
        }

        #endregion

        #region GetExprs

        /// <summary>
        /// The if/else chain stops at the first match, and a grid matching no branch gets an empty
        /// dictionary rather than null.
        /// </summary>
        public Dictionary<string, PrineVo.Controls.Grid.ColExpression> GetExprs(string gridName)
        {
            var dic = new Dictionary<string, PrineVo.Controls.Grid.ColExpression>();

            if ("S04F_HoaDonBanLe.g" == gridName)
            {
                AddExpCK(dic);
                AddExpThanhTien(dic);
                // TienHang is added last in this branch and is not overwritten by the discount or
                // total helpers, which never set it.
                AddExpTienHangGiaBan(dic);
            }
            else if ("S04F_DonDatHangBan.g" == gridName)
            {
                AddExpCK(dic);
                AddExpThanhTien(dic);
                // The sales-order grid prices TienHang from DonGia, whereas the retail and
                // wholesale invoices use GiaBan.
                var exp = PosThietLap.IsQLCatchWeight ? "IF(value(MoHinhGia)>=2,SoLuongCW*DonGia,SoLuong*DonGia)" : "SoLuong*DonGia";
                AddExpr(dic, "TienHang", exp);
            }
            else if ("S04F_HoaDonBanSi.g" == gridName)
            {
                if (PosThietLap.AR_GiaBanSauVAT)
                {
                    // With after-VAT pricing on, AddExpCalGiaSauVAT supplies the whole set,
                    // starting by deriving GiaBan from DonGiaNet.
                    AddExpCalGiaSauVAT(dic);
                }
                else
                {
                    AddExpCK(dic);
                    AddExpTienHangGiaBan(dic);
                    AddExpCalGiaSauVAT(dic);
                    // Wholesale totals add Num4 and Num5 on top of the shared ThanhTien formula,
                    // and setting it here replaces any earlier ThanhTien entry.
                    string exp = "TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP+Num4+Num5";
                    AddExpr(dic, "ThanhTien", exp);
                    // GiaTruoc copies GiaBan and is triggered only by edits to GiaBan.
                    AddExpr(dic, "GiaTruoc", "GiaBan", "GiaBan");
                }
            }
            else if ("S04F_PhieuTraHangKH.g" == gridName || "S04F_HoaDonDichVu.g" == gridName || "S04F_HoaDonSuaChua.g" == gridName)
            {
                AddExpCK(dic);
                AddExpThanhTien(dic);
                AddExpTienHangGiaBan(dic);
            }
            else if ("S03F_DonDatHangMua.g" == gridName || "S03F_HoaDonMuaHang.g" == gridName || "S03F_PhieuTraHangNCC.g" == gridName || "S03F_YeuCauMuaHang.g" == gridName || "S06F_LenhLapRapTD.g" == gridName)
            {
                AddExpCK(dic);
                AddExpThanhTien(dic);
                AddExpTienHangMua(dic);
            }
            else if ("S01F_BK_KiemKe.g".Equals(gridName))
            {
                // Stock-count catch-weight quantity is TonTT times HSQDCW, or 0 when the factor is
                // 0. For example, TonTT 10 and HSQDCW 2.5 give 25.
                AddExpr(dic, "TonTTCW", "IF(HSQDCW<>0,(TonTT*HSQDCW),0)");
            }
            else if (IsKho(gridName))
            {
                // Warehouse grids value lines at cost: SoLuong 4 at GiaVon 12.5 gives ThanhTien
                // 50.
                AddExpr(dic, "ThanhTien", "SoLuong*GiaVon");
            }
            else if (IsLg(gridName))
            {
                AddExpLg(dic);
            }

            return dic;
        }

        #endregion

        #region Cột biểu thức dùng chung

        #region private functions

        /// <summary>
        /// The second discount is taken after the first. For example, TienHang 1000 with CK 10
        /// gives TienCK 100, and CK2 5 then gives (1000-100)*5/100 = 45. With TyLeVAT 10 and no GC,
        /// CP or DV amounts, TienVAT is (1000-100-45)*10/100 = 85.5.
        /// </summary>
        private void AddExpCK(Dictionary<string, PrineVo.Controls.Grid.ColExpression> dic)
        {
            AddExpr(dic, "TienCK", "(TienHang*CK)/100");
            AddExpr(dic, "TienCK2", "((TienHang-TienCK)*CK2)/100");
            // When TienCK is edited directly, CK is recomputed from it, and a zero TienHang keeps
            // the current CK so nothing is divided by zero.
            AddExpr(dic, "CK", "IF(TienHang<>0,(TienCK*100)/TienHang,CK)", "TienCK");
            var exp = "((TienHang-TienCK-TienCK2+ThanhTienGC+ThanhTienCP+ThanhTienDV)*TyLeVAT)/100";
            AddExpr(dic, "TienVAT", exp);
        }

        /// <summary>
        /// This does nothing unless AR_GiaBanSauVAT is set. GiaBan is backed out of the
        /// VAT-inclusive DonGiaNet: DonGiaNet 110 at TyLeVAT 10 gives 110/1.1 = 100, and a rate of
        /// 0 or less keeps DonGiaNet as is.
        /// </summary>
        private void AddExpCalGiaSauVAT(Dictionary<string, PrineVo.Controls.Grid.ColExpression> dic)
        {
            if (PosThietLap.AR_GiaBanSauVAT)
            {
                AddExpr(dic, "GiaBan", "IF(TyLeVAT > 0,DonGiaNet / (1 + (TyLeVAT/100)),DonGiaNet)");
                // TienHang must be registered from the derived GiaBan, and the discount, VAT and
                // total chain below all start from TienHang.
                AddExpTienHangGiaBan(dic);
                AddExpr(dic, "TienCK", "(TienHang*CK)/100");
                AddExpr(dic, "TienCK2", "((TienHang-TienCK)*CK2)/100");
                AddExpr(dic, "CK", "IF(TienHang<>0,(TienCK*100)/TienHang,CK)", "TienCK");
                var exp = "((TienHang-TienCK-TienCK2+ThanhTienGC+ThanhTienCP+ThanhTienDV)*TyLeVAT)/100";
                AddExpr(dic, "TienVAT", exp);
                var exp2 = "TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP+Num4+Num5";
                AddExpr(dic, "ThanhTien", exp2);
                AddExpr(dic, "GiaTruoc", "GiaBan", "GiaBan");
            }
        }

        private void AddExpThanhTien(Dictionary<string, PrineVo.Controls.Grid.ColExpression> dic)
        {
            // Net line total. Continuing the AddExpCK example, 1000-100-45+85.5 gives 940.5 when
            // the GC, DV and CP amounts are 0.
            var exp = "TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP";
            AddExpr(dic, "ThanhTien", exp);
        }

        private void AddExpTienHangGiaBan(Dictionary<string, PrineVo.Controls.Grid.ColExpression> dic)
        {
            // With catch-weight on, a MoHinhGia of 2 or more prices by SoLuongCW and any lower
            // value prices by SoLuong.
            var exp = PosThietLap.IsQLCatchWeight ? "IF(value(MoHinhGia)>=2,SoLuongCW*GiaBan,SoLuong*GiaBan)" : "SoLuong*GiaBan";
            AddExpr(dic, "TienHang", exp);
        }

        private void AddExpTienHangMua(Dictionary<string, PrineVo.Controls.Grid.ColExpression> dic)
        {
            var exp = PosThietLap.IsQLCatchWeight ? "IF(value(MoHinhGia)>=2,SoLuongCW*DonGia,SoLuong*DonGia)" : "SoLuong*DonGia";
            AddExpr(dic, "TienHang", exp);
        }

        private void AddExpLg(Dictionary<string, PrineVo.Controls.Grid.ColExpression> dic)
        {
            // Transport grids take discount and VAT from ThanhTienVC, not from TienHang. For
            // example, DonGiaVC 50 and SoLuong 4 give ThanhTienVC 200. With CK 5 and TyLeVAT 8
            // that is TienCK 10 and TienVAT 16, so ThanhTien is 206.
            AddExpr(dic, "TienCK", "(ThanhTienVC*CK)/100");
            AddExpr(dic, "TienVAT", "(ThanhTienVC*TyLeVAT)/100");
            // TienHang here is weight times price and does not feed into ThanhTien.
            AddExpr(dic, "TienHang", "TrongLuong*GiaBan");
            AddExpr(dic, "ThanhTien", "ThanhTienVC + TienVAT - TienCK");
            AddExpr(dic, "ThanhTienTX", "DonGiaTX*SoLuong");
            AddExpr(dic, "ThanhTienXN", "DonGiaXN*SoLuong");
            AddExpr(dic, "ThanhTienVC", "DonGiaVC*SoLuong");
        }

        private bool IsLg(string gridName)
        {
            return "LG_DonHangVC.g" == gridName || "LG_LenhDieuXe.g" == gridName || "LG_QuyetToanVC.g" == gridName || "LG_QuyetToanVC.g" == gridName;
        }
        private bool IsKho(string gridName)
        {
            return "S01F_PhieuChuyenKho.g" == gridName || "S01F_PhieuDeNghiNK.g" == gridName || "S01F_PhieuDeNghiXK.g" == gridName || "S01F_PhieuNhapKho.g" == gridName || "S01F_PhieuNhapKho_NTP.g" == gridName || "S01F_PhieuXuatKho.g" == gridName;
        }


        private bool IsGridARXuat(string gridName)
        {
            return "S04F_DonDatHangBan.g" == gridName || "S04F_HoaDonBanLe.g" == gridName || "S04F_HoaDonBanSi.g" == gridName || "S04F_PhieuTraHangKH.g" == gridName || "S04F_HoaDonDichVu.g" == gridName || "S04F_HoaDonSuaChua.g" == gridName;
        }

        private bool IsGridAPNhap(string gridName)
        {
            return "S03F_DonDatHangMua.g" == gridName || "S03F_HoaDonMuaHang.g" == gridName || "S03F_PhieuTraHangNCC.g" == gridName || "S03F_YeuCauMuaHang.g" == gridName || "S06F_LenhLapRapTD.g" == gridName;
        }

        private bool IsGridSanXuat(string gridName)
        {
            return "S06F_QuyTrinhSX.g" == gridName || "S06F_LenhSanXuat.g" == gridName || "S06F_DinhMuc.g" == gridName || "S06F_DeNghiSX.g" == gridName;
        }

        private bool IsAllowAddCW(string gridName)
        {
            // Grids in any of the sales, purchase, warehouse or production groups get the quantity
            // expression.
            return IsGridAPNhap(gridName) || IsGridARXuat(gridName) || IsKho(gridName) || IsGridSanXuat(gridName) || "S01F_PhieuKiemKe" == gridName;
        }

        private bool IsAllowEditDvt(string gridName)
        {
            return IsGridAPNhap(gridName) || IsGridARXuat(gridName) || IsKho(gridName) || IsGridSanXuat(gridName) || "S06F_LenhLapRapTD.g" == gridName || "S01F_PhieuKiemKe" == gridName;
        }

        private bool IsAllowEditCk(string gridName)
        {
            // Only the sales and purchase grids get the discount and VAT edit rules.
            return IsGridAPNhap(gridName) || IsGridARXuat(gridName);
        }

        private bool IsDisableLotDate(string gridName)
        {
            return "S04F_DonDatHangBan.g" == gridName || "S04F_HoaDonBanSi.g" == gridName || "S04F_HoaDonDichVu.g" == gridName || "S04F_HoaDonSuaChua.g" == gridName || "S08F_PhieuQuyetToan.g" == gridName || "S08F_PhieuXuatKhau.g" == gridName || "S01F_PhieuDeNghiXK.g" == gridName || "S01F_PhieuXuatKho.g" == gridName;
        }

        /// <summary>
        /// A later call for the same column replaces the earlier entry. The trigger columns are
        /// copied into a new list, and calling with no triggers gives an empty list.
        /// </summary>
        private Dictionary<string, PrineVo.Controls.Grid.ColExpression> AddExpr(Dictionary<string, PrineVo.Controls.Grid.ColExpression> dic, string colName, string expr, params string[] triggerOnCols)
        {
            dic[colName] = new PrineVo.Controls.Grid.ColExpression
            {
                Expression = expr,
                ExpressionOnCols = new List<string>(triggerOnCols)
            };
            return dic;
        }

        private HashSet<string> CalculateSoLuong(Row row, string colName)
        {
            var modified = new HashSet<string>();

            // The check is repeated here, so the overload returns an empty set on its own for any
            // non-trigger column.
            if (!IsSoLuongTriggerOnCol(colName))
            {
                return modified;
            }

            // Tính cột số lượng quy đổi
            var hsqdcw = row["HSQDCW"].ToDouble();
            // Editing SoLuong with catch-weight on and NhapSLQuyRaSLCW set fills SoLuongCW as
            // HSQDCW times SoLuong. For example, HSQDCW 2.5 and SoLuong 4 give 10.
            if (Cols.SoLuong.Is(colName) && PosThietLap.IsQLCatchWeight && PosThietLap.NhapSLQuyRaSLCW)
            {
                // 1. Nếu bật cấu hình nhập số lượng quy đổi ra số lượng catchweight
                // Thì tự động tính giá trị số lượng catchweight dựa vào số lượng quy đổi
                row[Cols.SoLuongCW] = (hsqdcw * row["SoLuong"].ToDouble());
                modified.Add(Cols.SoLuongCW);
            }
            else if (Cols.SoLuongCW.Is(colName) && PosThietLap.IsQLCatchWeight && !PosThietLap.NhapSLQuyRaSLCW)
            {
                // 2. Nếu tắt cấu hình nhập số lượng quy đổi ra số lượng catchweight
                // Thì nhập giá trị số lượng catchweight, tính toán lại số lượng quy đổi
                row[Cols.SoLuong] = (hsqdcw * row["SoLuongCW"].ToDouble());
                // This direction applies only when NhapSLQuyRaSLCW is off, so one edit never
                // rewrites both quantity columns.
                modified.Add(Cols.SoLuong);
            }

            var formula = row["CongThuc"].ToText("");
            // The formula runs only when there is no positive conversion factor. Because it runs
            // after the catch-weight step, its SoLuong replaces any value written above.
            if (!string.IsNullOrEmpty(formula) &&
                PosThietLap.IsQLM2 &&
                hsqdcw <= 0)
            {
                // Kiểm tra nếu có công thức động và là ngành gỗ
                // Thì tự động tính các cột số lượng quy đổi, số lượng mét khối.
                var newSoLuong = PosCongThuc.Calculate(formula, row);
                // Both values are stored as strings formatted with the system number formats. Only
                // SoLuong is reported as modified, so SoLuongM2 is not in the returned set.
                row[Cols.SoLuong] = newSoLuong.ToString(FormatNumSoLuong);
                row[Cols.SoLuongM2] = newSoLuong.ToString(FormatNumSoLuongM);
                modified.Add(Cols.SoLuong);
            }

            // Because the set is a HashSet, SoLuong appears once even if both the catch-weight and
            // formula steps wrote it.
            return modified;
        }

        private HashSet<string> CalculateSoLuong(DataRow dr, string colName)
        {
            var modified = new HashSet<string>();

            if (!IsSoLuongTriggerOnCol(colName))
            {
                return modified;
            }

            // Tính cột số lượng quy đổi
            var hsqdcw = dr["HSQDCW"].ToDouble();
            // Same rules as the Row overload, with the catch-weight flag tested once around both
            // directions.
            if (PosThietLap.IsQLCatchWeight)
            {
                if (Cols.SoLuong.Is(colName) && PosThietLap.NhapSLQuyRaSLCW)
                {
                    //1. Nếu bật cấu hình nhập số lượng quy đổi ra số lượng catchweight
                    //    Thì tự động tính giá trị số lượng catchweight dựa vào số lượng quy đổi
                    var soLuong = dr["SoLuong"].ToDouble();
                    dr[Cols.SoLuongCW] = (hsqdcw * soLuong);
                    modified.Add(Cols.SoLuongCW);
                }
                else if (Cols.SoLuongCW.Is(colName) && !PosThietLap.NhapSLQuyRaSLCW)
                {
                    //2. Nếu tắt cấu hình nhập số lượng quy đổi ra số lượng catchweight
                    //    Thì nhập giá trị số lượng catchweight, tính toán lại số lượng quy đổi
                    var soLuongCW = dr["SoLuongCW"].ToDouble();
                    dr[Cols.SoLuong] = (hsqdcw * soLuongCW);
                    modified.Add(Cols.SoLuong);
                }
            }

            // Kiểm tra nếu có công thức động và là ngành gỗ
            var formula = dr["CongThuc"].ToText("");
            // The conditions are reordered from the Row overload, but together they pass for the
            // same rows: IsQLM2 on, HSQDCW at most 0 and a non-empty CongThuc.
            if (PosThietLap.IsQLM2 && hsqdcw <= 0 && !string.IsNullOrEmpty(formula))
            {
                var newSoLuong = PosCongThuc.Calculate(formula, dr);
                dr[Cols.SoLuong] = newSoLuong.ToString(FormatNumSoLuong);
                dr[Cols.SoLuongM2] = newSoLuong.ToString(FormatNumSoLuongM);
                modified.Add(Cols.SoLuong);
            }

            // The grid reads the returned column names as the cells this edit changed.
            return modified;
        }

        #endregion

        #endregion
    }
}
