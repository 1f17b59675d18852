/*
 * Carries report date bounds received as Unix-time numbers and exposes them as DateTime values,
 * with fallbacks for missing or unconvertible input.
 */
using TalriRo;
using System;
using System.Diagnostics;

namespace RenneNia.Events
{
    public class ReportRequest
    {
        public object Data;
        public long TuNgay;
        public long DenNgay;

        public DateTime dTuNgay
        {
            // Zero or below, or a value whose conversion throws, yields now minus one day,
            // recomputed on each read; dDenNgay falls back to now the same way.
            get
            {
                if (TuNgay <= 0) return DateTime.Now.AddDays(-1);
                try
                {
                    return UnixDateTimeHelper.FromUnixTime(TuNgay);
                }
                catch (Exception ex)
                {
                    Debug.Print(ex.Message);
                    return DateTime.Now.AddDays(-1);
                }
            }
        }

        public DateTime dDenNgay
        {
            get
            {
                if (DenNgay <= 0) return DateTime.Now;
                try
                {
                    return UnixDateTimeHelper.FromUnixTime(DenNgay);
                }
                catch (Exception ex)
                {
                    Debug.Print(ex.Message);
                    return DateTime.Now;
                }
            }
        }

        public bool IsPos = false;

        /// <summary>
        /// Set once at construction to midnight on day 1 of the current month;
        /// HomeLoader.KetQuaKinhDoanh uses it as its start bound.
        /// </summary>
        public DateTime BeginMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
    }
}
