/*
 * Splits an invoice total into a few item lines and appends them to the context's item table.
 * CalculateHoaDon derives a step of about one fifteenth of the total, rounded to thousands. It
 * asks Partition for non-increasing sets of parts that sum to the total, then picks the longest
 * set with between two and MaxItem parts. Each part becomes a line for a randomly chosen product,
 * with quantity and unit price fitted to that part's amount. The last line takes whatever remains,
 * so the lines add up to the total.
 */
using TalriRo;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvteRo.PosAll.AutoFill
{
    /// <summary>
    /// AutoFillFactory - auto-split invoice amount into items
    /// </summary>
    public static class AutoFillFactory
    {
        public static AutoFillContext CalculateHoaDon(AutoFillContext ctx)
        {
            int tongTien = (int)ctx.TongTien;
            var dicNotPartial = new Dictionary<string, double>();
            // Example: a total of 150000 gives 10000, and a total of 100000 gives 6666, which
            // rounds to 7000.
            int avg = tongTien / 15;
            avg = (int)Math.Round((double)(avg / 1000d)) * 1000;
            var all_partitions = Partition(tongTien, avg);

            // Among sets of equal length the first one generated wins, because OrderByDescending
            // keeps input order for ties. If no set has 2 to MaxItem parts, the context is
            // returned unchanged.
            var list = all_partitions.Where(l => (l.Length >= 2) && (l.Length <= ctx.MaxItem))
                .OrderByDescending(l => l.Length).ToList().FirstOrDefault();
            if (list == null)
                return ctx;

            var random = new Random();
            for (int i = 0; i < list.Length; i++)
            {
                DataRow drHH = ctx.dtHangHoa.Rows[random.Next(0, ctx.dtHangHoa.Rows.Count - 1)];
                double giaBanSi = CoreCols.GetDouble("GiaBanSi", drHH);
                int soLuong = 0;
                double thanhTien = 0d;
                // sum starts from the lines already in dtItem, so the check below compares the
                // running total against the total.
                double sum = DataUtil.Sum_Col(ctx.dtItem, "TienHang");
                if (i < list.Length - 1)
                {
                    thanhTien = Math.Round((double)(list[i] / 1000d)) * 1000d;
                    // Below 1000 the quantity is random from 1 to MaxItem minus one, because Next
                    // excludes its upper bound.
                    if (giaBanSi < 1000) soLuong = random.Next(1, ctx.MaxItem);
                    else soLuong = Fields.ToInt(thanhTien / giaBanSi);
                    // A part smaller than one unit becomes a single unit priced at the whole part.
                    if (soLuong < 1 || thanhTien < giaBanSi)
                    {
                        soLuong = 1;
                        giaBanSi = thanhTien;
                    }

                    if (soLuong * giaBanSi != thanhTien) // sai lệch do làm tròn giá bán
                        thanhTien = soLuong * giaBanSi;
                    sum += thanhTien;
                    // Trims an overshoot. With 85000 already on the table, a 20000 line and a
                    // total of 100000, 5000 is cut and 15000 is left. The unit price is then
                    // re-derived from the trimmed amount.
                    if (tongTien < sum)
                    {
                        double outSide = sum - tongTien;
                        thanhTien = thanhTien - outSide;
                        giaBanSi = NumUtils.RoundSoTien(thanhTien / soLuong);
                    }
                }
                else
                {
                    // The last line takes what is left of the total after every line already on
                    // the table, so the TienHang values add up to tongTien whenever that remainder
                    // is positive.
                    thanhTien = tongTien - DataUtil.Sum_Col(ctx.dtItem, "TienHang");
                    soLuong = Fields.ToInt((double)(thanhTien / giaBanSi / 1000d * 1000d));
                    if (soLuong < 1 || thanhTien < giaBanSi)
                    {
                        soLuong = 1;
                        giaBanSi = thanhTien;
                    }

                    // Here the amount is kept and the unit price is adjusted instead, so the
                    // remainder stays exact.
                    if (soLuong * giaBanSi != thanhTien) // sai lệch do làm tròn giá bán
                        giaBanSi = NumUtils.RoundSoTien(thanhTien / soLuong);
                }

                // A zero or negative amount adds no row, for example when earlier lines already
                // reached the total.
                if (thanhTien > 0)
                {
                    DataRow newDr = ctx.dtItem.NewRow();
                    newDr["ID1"] = ctx.ID1;
                    string maHang = CoreCols.GetString("Code", drHH);
                    newDr["MaBarCode"] = maHang;
                    newDr["MaBienThe"] = maHang;
                    newDr["MaHang"] = maHang;
                    newDr["TenHang"] = CoreCols.GetString("Name", drHH);
                    newDr["TenSize"] = CoreCols.GetString("TenSize", drHH);
                    newDr["TenMau"] = CoreCols.GetString("TenMau", drHH);
                    newDr["TenQuyCach"] = CoreCols.GetString("QuiCach", drHH);
                    string MaDVT = CoreCols.GetString("DVT", drHH);
                    CoreCols.SetValue(Cols.MaDVT, newDr, MaDVT);
                    CoreCols.SetValue(Cols.TenDVT, newDr, PosUIHelper.GetTenDVT(MaDVT));
                    CoreCols.SetValue("GiaBan", newDr, giaBanSi);
                    newDr["SoLuong"] = soLuong;
                    // Overwrites the value set just above with the rounded price.
                    newDr["GiaBan"] = NumUtils.RoundSoTien(giaBanSi);
                    newDr["TienCK"] = 0;
                    newDr["TienCK2"] = 0;
                    newDr["ThanhTien"] = thanhTien;
                    newDr["TienHang"] = thanhTien;
                    
                    // The hook sees the source product row and the new line before the line is
                    // added to the table.
                    ctx.FillAction?.Invoke(drHH, newDr);
                    ctx.dtItem.Rows.Add(newDr);
                }
            }
            return ctx;
        }

        /// <summary>
        /// Returns an empty list for n of 1 or less. Otherwise it returns every set the recursion
        /// reaches, in the order they were generated.
        /// </summary>
        public static List<int[]> Partition(int n, int min)
        {
            var partial = new List<int>();
            var partitions = new List<int[]>();

            if (n <= 1)
            {
                partial.Add(n);
                return partitions;
            }

            // min goes into the curIndex slot as the starting step multiplier, and 1 goes into the
            // inner min.
            Partition(n, min, 1, 2, 5, partial, partitions);
            return partitions;
        }

        /// <summary>
        /// Depth-first search. Each candidate part i starts at the remaining n and falls by
        /// curIndex*min. A part is kept only if it does not exceed the previous one, so every set
        /// comes out non-increasing. A set is recorded whenever n reaches zero.
        /// </summary>
        static void Partition(int n, int curIndex, int min, int minRange, int maxRange, List<int> partial, List<int[]> partitions)
        {
            if (n == 0)
            {
                int[] l = toArray(partial);
                partitions.Add(l);
                if (l.Length >= minRange && l.Length <= maxRange)
                {
                    return;
                }
            }
            else
            {
                for (int i = n; i > 0; i -= curIndex * min)
                {
                    if (partial.Count == 0 || partial[partial.Count - 1] >= i)
                    {
                        partial.Add(i);
                        // curIndex is incremented before each recursive call, which also widens
                        // the step for the remaining iterations of this loop. Adding i and then
                        // removing it keeps partial equal to the current path for each sibling
                        // branch.
                        Partition(n - i, ++curIndex, min, minRange, maxRange, partial, partitions);
                        partial.RemoveAt(partial.Count - 1);
                    }
                }
            }
        }

        static int[] toArray(List<int> list)
        {
            int i = 0;
            int[] arr = new int[list.Count];
            foreach (int x in list)
                arr[i++] = x;
            return arr;
        }
    }
}
