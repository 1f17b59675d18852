/*
 * Holds one employee's overview data with no logic of its own: two single rows, a number, a
 * KyHieuCong lookup by string key, a set of dates, a TonPhepKetQua balance and three tables.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace EvteRo.Crm.NhanSu
{
    public sealed class TongQuanNhanVienData
    {
        public DataRow HoSo { get; set; }
        public DataRow BangCong { get; set; }
        public double CongChuan { get; set; }
        public Dictionary<string, KyHieuCong> KyHieu { get; set; }
        public HashSet<DateTime> NgayLe { get; set; }
        public TonPhepKetQua TonPhep { get; set; }
        public DataTable Luong { get; set; }
        public DataTable DonNghi { get; set; }
        public DataTable LichSu { get; set; }
    }
}
