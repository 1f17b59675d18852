/*
 * Fills an item table with generated sale lines whose amounts add up to a given total.
 * CalculateHoaDon splits the total with Partition and keeps the split with the most parts within
 * 2..MaxItem. For each part it picks a random product from dtHangHoa, derives a quantity and
 * price, and adds a row to dtItem. Every line but the last is checked against the running sum in
 * dtItem, and the last takes what remains, so rows must be added in order as they are built.
 * AutoFillContext carries the tables, total and limits in and out.
 */
using TalriRo;
using EvteRo.PosAll;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace EvteRo.PosAll.AutoFill
{
    /// <summary>
    /// Lôi code từ các form version cũ tồn tại nhiều nơi, sửa và gom vào đây để dễ quản lý về sau 
    /// </summary>
    public static class AutoFillFactory
    {
        /// <summary>
        /// Method này sẽ nhẩy vào tùy vào form gọi như NhapHang, TraHang, DieuChuyen, ThuChi, HoaDon
        /// </summary>
        public static AutoFillContext CalculateHoaDon(AutoFillContext ctx)
        {
            // The cast truncates the total to whole units.
            var TongTien = (int)ctx.TongTien;

            Dictionary<string, double> r = new Dictionary<string, double>();

            // The step between candidate parts is a fifteenth of the total rounded to the nearest
            // thousand: 1,000,000 / 15 = 66,666, which becomes 67,000.
            int blockSize = TongTien / 15;
            blockSize = (int)(Math.Round(blockSize / 1000.0) * 1000.0);


            var myPartitions = Partition(TongTien, blockSize);

            // Splits of a single part, or with more parts than MaxItem, are dropped.
            var vListMysize = myPartitions.Where(list => list.Length >= 2
                && !(list.Length > ctx.MaxItem)).ToList();//Chỉ lấy các list Length từ 2 đến 5

            // Ordering by length puts the split with the most parts first; among equal lengths the
            // order from Partition is kept.
            var vListArray = vListMysize.OrderByDescending(list => list.Length).ToList();

            var vList = vListArray.FirstOrDefault();
            // With no usable split, for instance for a total of 1 or less where Partition returns
            // nothing, the context comes back unchanged.
            if (vList == null)
                return ctx;
            
            Random rd = new Random();

            for (int i = 0; i < vList.Length; i++)
            {
                // A random product row is chosen for each line, so the same product may appear
                // more than once.
                var iDongHang = ctx.dtHangHoa.Rows[rd.Next(0, ctx.dtHangHoa.Rows.Count)];

                double Gia = CoreCols.GetDouble("GiaBanSi", iDongHang);
                int SoLuong = 0;
                double TienHang = 0;
                double ChietKhau = 0;

                //Nếu chưa tới Item cuối thì random sl và giá
                if (i < vList.Length - 1)
                {
                    // Each part is rounded to the nearest thousand to serve as this line's amount.
                    TienHang = Math.Round(vList[i] / 1000.0) * 1000.0;
                    // For prices below 1,000 the quantity is random, from 1 up to MaxItem - 1,
                    // since the upper bound of Next is exclusive.
                    if (Gia < 1000)
                        SoLuong = rd.Next(1, ctx.MaxItem);
                    else
                        SoLuong = (TienHang / Gia).ToInt(0);

                    // When the price exceeds the amount or no whole unit fits, the line becomes
                    // one unit priced at the amount.
                    if (SoLuong < 1 || TienHang < Gia)
                    {
                        SoLuong = 1;
                        Gia = TienHang;
                    }
                    // The amount is recomputed as quantity times price, e.g. 2 units at 12,000
                    // give 24,000.
                    if (SoLuong * Gia != TienHang)
                        TienHang = SoLuong * Gia;

                    // ChietKhau holds every TienHang already in dtItem plus this line, so the check
                    // below compares the running sum with the whole total.
                    ChietKhau = ctx.dtItem.Sum_Col("TienHang") + TienHang;

                    // If this line would push the sum past TongTien, the excess is taken off this
                    // line and the unit price is recomputed from the reduced amount.
                    if (TongTien < ChietKhau)
                    {
                        double excess = ChietKhau - TongTien;
                        TienHang -= excess;
                        Gia = (TienHang / SoLuong).RoundSoTien();
                    }
                }
                else
                {
                    // The last line takes what is left of the total after every row already in
                    // dtItem, including rows that were there before this call.
                    TienHang = TongTien - ctx.dtItem.Sum_Col("TienHang");
                    SoLuong = (TienHang / Gia / 1000.0 * 1000.0).ToInt(0);

                    if (SoLuong < 1 || TienHang < Gia)
                    {
                        SoLuong = 1;
                        Gia = TienHang;
                    }

                    // Here the price, not the amount, is adjusted, so the line still equals the
                    // remainder.
                    if (SoLuong * Gia != TienHang)
                        Gia = (TienHang / SoLuong).RoundSoTien();
                }
                // A zero or negative remainder produces no row.
                if (TienHang > 0)
                {
                    #region Them Dòng 
                    var iDong = ctx.dtItem.NewRow();

                    iDong["ID1"] = ctx.ID1;
                    var vMaHang = CoreCols.GetString("Code", iDongHang);
                    // The product code fills the barcode, variant and item code columns alike.
                    iDong["MaBarCode"] = vMaHang;
                    iDong["MaBienThe"] = vMaHang;
                    iDong["MaHang"] = vMaHang;
                    iDong["TenHang"] = CoreCols.GetString("Name", iDongHang);

                    iDong["TenSize"] = CoreCols.GetString("TenSize", iDongHang);
                    iDong["TenMau"] = CoreCols.GetString("TenMau", iDongHang);
                    iDong["TenQuyCach"] = CoreCols.GetString("QuiCach", iDongHang); ;

                    var vDVT = CoreCols.GetString("DVT", iDongHang);
                    CoreCols.SetValue(Cols.MaDVT, iDong, vDVT);
                    CoreCols.SetValue(Cols.TenDVT, iDong, PosUIHelper.GetTenDVT(vDVT));

                    CoreCols.SetValue("GiaBan", iDong, Gia);
                    iDong["SoLuong"] = SoLuong;
                    // Overwrites the value set through CoreCols just above with the rounded price.
                    iDong["GiaBan"] = Gia.RoundSoTien();

                    iDong["TienCK"] = 0;
                    iDong["TienCK2"] = 0;

                    iDong["ThanhTien"] = TienHang;
                    iDong["TienHang"] = TienHang;

                    // FillAction runs before the row joins the table, so the caller can set extra
                    // columns; the row must be added before the next pass, whose running sum reads
                    // dtItem.
                    ctx.FillAction?.Invoke(iDongHang, iDong);

                    ctx.dtItem.Rows.Add(iDong);
                    #endregion
                }
            }
            return ctx;
        }

        /// <summary>
        /// Returns splits of n into non-increasing parts; min becomes the starting step (curIndex)
        /// of the private overload, with multiplier 1 and length range 2 to 5. For n of 1 or less
        /// the list is empty.
        /// </summary>
        public static List<int[]> Partition(int n, int min)
        {
            List<int> list = new List<int>();
            List<int[]> partitions = new List<int[]>();

            if (n <= 1)
            {
                list.Add(n);
                return partitions;
            }
            Partition(n, min, 1, 2, 5, list, partitions);
            return partitions;
        }

        private static void Partition(int n, int curIndex, int min, int minRange, int maxRange, List<int> partial, List<int[]> partitions)
        {
            // A finished split is recorded whatever its length; CalculateHoaDon filters by length.
            if (n == 0)
            {
                var arr = toArray(partial);
                partitions.Add(arr);
                if (arr.Length >= minRange && arr.Length <= maxRange)//Tao bớt partitions trớt rác
                    return;
            }
            // Candidates count down from n by curIndex * min; since curIndex += 1 below also
            // changes this frame's copy, each part tried widens the step by one: with n 1,000,000
            // and step 67,000 the first parts are 1,000,000 and then 932,999.
            for (int i = n; i > 0; i -= curIndex * min)
            {
                // A part is used only if it is not larger than the previous one, which keeps each
                // split non-increasing and avoids the same split in another order.
                if (partial.Count == 0 || partial[partial.Count - 1] >= i)
                {
                    partial.Add(i);
                    Partition(n - i, curIndex += 1, min: min, minRange: minRange, maxRange: maxRange, partial, partitions);
                    // Removing the part after the call restores partial for the next candidate.
                    partial.RemoveAt(partial.Count - 1);
                }
            }
        }//Partition


        /// <summary>
        /// A copy is needed because partial keeps changing as the search backtracks.
        /// </summary>
        private static int[] toArray(List<int> list)
        {
            int i = 0;
            int[] a = new int[list.Count];
            foreach (int e in list)
            {
                a[i++] = e;
            }
            return a;
        }
    }//Class

    /// <summary>
    /// Input and output of CalculateHoaDon: dtItem receives the rows and must have every column
    /// written there, and dtHangHoa supplies products and needs at least one row.
    /// </summary>
    public class AutoFillContext
    {
        public string ID1 { get; set; }
        public DataTable dtInfo { get; set; }
        public DataTable dtItem { get; set; }
        public DataTable dtHangHoa { get; set; }


        public double TongTien { get; set; }

        /// <summary>
        /// Gán thêm data sau khi add thành công một hàng. Ví dụ: FillAction = (iDongHang, iDong) => iDong["GhiChu"] = "123";
        /// </summary>
        public Action<DataRow, DataRow> FillAction { get; set; }
        /// <summary>
        /// Upper limit on the number of generated lines, and the exclusive upper bound for random
        /// quantities.
        /// </summary>
        public int MaxItem { get; set; } = 5;

    }
}
