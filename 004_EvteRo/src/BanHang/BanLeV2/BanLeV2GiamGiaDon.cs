/*
 * Holds the order-level discount sources and derives the receipt totals from a sale grid. Set
 * keeps at most one discount other than point redemption, plus one redemption. Recalculate reads
 * grid sums, turns the chosen discounts into a master percent and amount, optionally spreads that
 * amount over the lines, and computes tax and the amount due. LoadSaved restores stored figures
 * for a read-only recalculation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;

namespace EvteRo.BanHang.BanLeV2
{
    internal class GiamGiaDon
    {
        public GiamGiaNguon Nguon { get; set; }
        public bool LaPhanTram { get; set; }
        public double GiaTri { get; set; }
        public string Ma { get; set; }
        public string Ten { get; set; }
        public double SoDiem { get; set; }

        public double SoTien(double tienHang)
        {
            // For example, 10% of 200000 gives 20000; a non-percent item returns GiaTri as a fixed
            // amount.
            return LaPhanTram ? tienHang * GiaTri / 100.0 : GiaTri;
        }
    }

    internal class BanLeV2Totals
    {
        public double TienHang { get; private set; }
        public double TienCKLine { get; private set; }
        public double CK { get; private set; }
        public double TienCKMaster { get; private set; }
        public double ThueSuat { get; set; }
        public double TienThue { get; private set; }
        public double TongTien { get; private set; }
        public double TienKhachDua { get; set; }
        /// <summary>
        /// Zero when no cash has been entered, otherwise the change, which is negative if the
        /// customer paid too little.
        /// </summary>
        public double TienTraLai { get { return TienKhachDua > 0 ? TienKhachDua - TongTien : 0; } }
        public double TongSoLuong { get; private set; }
        public int SoDong { get; private set; }
        public IReadOnlyList<GiamGiaDon> Nguon { get { return nguon; } }
        private readonly List<GiamGiaDon> nguon = new List<GiamGiaDon>();

        public GiamGiaDon Get(GiamGiaNguon loai)
        {
            return nguon.FirstOrDefault(n => n.Nguon == loai);
        }

        /// <summary>
        /// A redemption returns its own value. Any other source reports the master discount minus
        /// the redemption value, floored at 0. With TienCKMaster 50000 and a 20000 redemption, it
        /// returns 30000.
        /// </summary>
        public double SoTien(GiamGiaNguon loai)
        {
            GiamGiaDon item = Get(loai);
            if (item == null) return 0;
            if (item.Nguon == GiamGiaNguon.DoiDiem) return item.GiaTri;

            if (LoaiTruNhau(item.Nguon))
            {
                GiamGiaDon doi = Get(GiamGiaNguon.DoiDiem);
                double giaTriDoi = doi != null ? doi.GiaTri : 0;
                return Math.Max(0, TienCKMaster - giaTriDoi);
            }

            return item.SoTien(TienHang);
        }

        public void Set(GiamGiaDon item)
        {
            // Adding any non-redemption source removes every other non-redemption source. An item
            // with GiaTri of 0 or less only removes its slot.
            nguon.RemoveAll(n => n.Nguon == item.Nguon || (LoaiTruNhau(item.Nguon) && LoaiTruNhau(n.Nguon)));
            if (item.GiaTri > 0) nguon.Add(item);
        }

        private static bool LoaiTruNhau(GiamGiaNguon loai)
        {
            return loai != GiamGiaNguon.DoiDiem;
        }

        public void Remove(GiamGiaNguon loai)
        {
            nguon.RemoveAll(n => n.Nguon == loai);
        }

        public void Clear()
        {
            nguon.Clear();
            ThueSuat = TienCKMaster = CK = TienCKLine = TienThue = TongTien = TienHang = TienKhachDua = TongSoLuong = 0;
            SoDong = 0;
        }

        /// <summary>
        /// Sets nothing if the grid has no TienHang column. SoDong counts rows carrying a variant
        /// or item code.
        /// </summary>
        public void Recalculate(FlatGrid g, bool readOnly)
        {
            if (g == null || g.Cols == null || !g.Cols.Contains("TienHang")) return;
            TienHang = g.SumGrid("TienHang");
            TienCKLine = g.SumGrid("TienCK");
            TongSoLuong = g.SumGrid("SoLuong");
            SoDong = 0;
            for (int i = 0; i < g.Rows.Count; i++)
            {
                if (g.GetDataRow(i) != null && (!string.IsNullOrEmpty(CoreCols.GetString(Cols.MaBienThe, g, i)) || !string.IsNullOrEmpty(CoreCols.GetString(Cols.MaHang, g, i))))
                {
                    SoDong++;
                }
            }

            if (!readOnly)
            {
                // Despite the names, phanTram sums fixed amounts and tien sums percentages.
                double phanTram = nguon.Where(n => !n.LaPhanTram).Sum(n => n.GiaTri);
                double tien = nguon.Where(n => n.LaPhanTram).Sum(n => n.GiaTri);
                double totalPct, totalTien;
                bool tien_;
                // With no fixed amounts the total stays in percent mode. Otherwise everything is
                // converted to money. For example, 10% plus 5000 on TienHang 200000 gives
                // totalTien 25000 and totalPct 12.5.
                if (phanTram <= 0)
                {
                    totalPct = tien;
                    totalTien = TienHang * tien / 100.0;
                    tien_ = true;
                }
                else
                {
                    totalTien = TienHang * tien / 100.0 + phanTram;
                    totalPct = TienHang > 0 ? totalTien * 100.0 / TienHang : 0;
                    tien_ = false;
                }
                // ApplyCKMaster may adjust both figures through ref before they are stored.
                PosUIHelper.ApplyCKMaster(g, tien_, ref totalPct, ref totalTien, TienHang, false);
                CK = totalPct;
                TienCKMaster = totalTien;
                if (!PosThietLap.ApTheoTyLeCKMaster)
                {
                    PhanBoChietKhauDon(g, TienCKMaster);
                }
            }

            double thanhTien = g.SumGrid("ThanhTien");
            TienThue = ThueSuat > 0 ? thanhTien * ThueSuat / 100.0 : 0;
            // Tax is charged on the summed ThanhTien column, and both master and line discounts
            // are subtracted from the goods total.
            TongTien = TienHang + TienThue - TienCKMaster - TienCKLine;
        }

        /// <summary>
        /// Spreads the master amount over coded lines with positive TienHang in proportion to each
        /// line's amount after line discount. Each share is rounded to whole units, and the last
        /// line takes the remainder so the shares add up to the capped total. For example, 10000
        /// over lines of 30000 and 70000 gives 3000 and 7000. Each share is capped at the line's
        /// own amount and at what remains. The share is written to CK2/TienCK2, and ThanhTien is
        /// then re-evaluated.
        /// </summary>
        private static void PhanBoChietKhauDon(FlatGrid g, double tienCKMaster)
        {
            System.Collections.Generic.List<int> rows = new System.Collections.Generic.List<int>();
            double sum = 0;
            for (int i = 0; i < g.Rows.Count; i++)
            {
                if (g.GetDataRow(i) == null) continue;
                double line = CoreCols.GetDouble(Cols.TienHang, g, i);
                if (line <= 0 || (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaBienThe, g, i)) && string.IsNullOrEmpty(CoreCols.GetString(Cols.MaHang, g, i)))) continue;
                rows.Add(i);
                sum += line - CoreCols.GetDouble(Cols.TienCK, g, i);
            }

            if (rows.Count == 0 || sum <= 0) return;
            double remaining = Math.Min(Math.Max(0, tienCKMaster), sum);
            for (int n = 0; n < rows.Count; n++)
            {
                int row = rows[n];
                double vuotQua = CoreCols.GetDouble(Cols.TienHang, g, row) - CoreCols.GetDouble(Cols.TienCK, g, row);
                double tien = n == rows.Count - 1 ? remaining : Math.Round(tienCKMaster * vuotQua / sum, 0);
                tien = Math.Min(Math.Max(0, tien), Math.Max(0, Math.Min(remaining, vuotQua)));
                remaining -= tien;
                CoreCols.SetValue(Cols.CK2, row, g, vuotQua > 0 ? tien * 100.0 / vuotQua : 0);
                CoreCols.SetValue(Cols.TienCK2, row, g, tien);
                g.Eval(g.Rows[row], Cols.ThanhTien);
            }
        }

        /// <summary>
        /// TienHang and the line totals are left unchanged; they come from the next Recalculate.
        /// </summary>
        public void LoadSaved(double ck, double tienCKMaster, double thueSuat, double tienKhachDua)
        {
            CK = ck;
            TienCKMaster = tienCKMaster;
            ThueSuat = thueSuat;
            TienKhachDua = tienKhachDua;
        }
    }
}
