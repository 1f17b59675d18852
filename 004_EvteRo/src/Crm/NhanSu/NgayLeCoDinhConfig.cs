/*
 * Holds the yearly fixed-holiday list and converts lunar dates to solar ones. GetConfig reads a
 * JSON list stored under KeyParam through ThamSoHeThong and falls back to GetDefaultConfig's six
 * entries when nothing usable is stored. SaveConfig writes the list back under the same key.
 * LunarCalendarHelper scans one solar year with ChineseLunisolarCalendar to find the day matching
 * a lunar day and month.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PrineVo;
using static PrineVo.Views;
using Newtonsoft.Json;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// One fixed holiday: a day and month, either solar or lunar (LaAmLich), plus a name, a note
    /// and an enabled flag.
    /// </summary>
    public class NgayLeCoDinhItem
    {
        public int Ngay { get; set; }
        public int Thang { get; set; }
        public bool LaAmLich { get; set; }
        public string TenNgayLe { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// Newtonsoft leaves this initializer in place when the stored JSON has no SuDung property,
        /// so such entries load as enabled.
        /// </summary>
        public bool SuDung { get; set; } = true;
    }

    public static class NgayLeCoDinhConfig
    {
        public const string KeyParam = "NS_NgayLeCoDinh";

        /// <summary>
        /// Builds a new list on each call, so callers may change the result without touching later
        /// defaults.
        /// </summary>
        public static List<NgayLeCoDinhItem> GetDefaultConfig()
        {
            return new List<NgayLeCoDinhItem>
            {
                new NgayLeCoDinhItem { Ngay = 1, Thang = 1, LaAmLich = false, TenNgayLe = "Tết Dương lịch", GhiChu = "01/01 Dương lịch", SuDung = true },
                new NgayLeCoDinhItem { Ngay = 10, Thang = 3, LaAmLich = true, TenNgayLe = "Giỗ Tổ Hùng Vương", GhiChu = "10/03 Âm lịch", SuDung = true },
                new NgayLeCoDinhItem { Ngay = 30, Thang = 4, LaAmLich = false, TenNgayLe = "Giải phóng miền Nam", GhiChu = "30/04 Dương lịch", SuDung = true },
                new NgayLeCoDinhItem { Ngay = 1, Thang = 5, LaAmLich = false, TenNgayLe = "Quốc tế Lao động", GhiChu = "01/05 Dương lịch", SuDung = true },
                new NgayLeCoDinhItem { Ngay = 2, Thang = 9, LaAmLich = false, TenNgayLe = "Quốc khánh", GhiChu = "02/09 Dương lịch", SuDung = true },
                new NgayLeCoDinhItem { Ngay = 24, Thang = 11, LaAmLich = false, TenNgayLe = "Ngày nghỉ 24/11", GhiChu = "24/11 Dương lịch", SuDung = true }
            };
        }

        /// <summary>
        /// Any exception, whether from reading the parameter or from malformed JSON, yields the
        /// defaults rather than failing.
        /// </summary>
        public static List<NgayLeCoDinhItem> GetConfig()
        {
            try
            {
                string json = ThamSoHeThong.GetValueDb(KeyParam, "");
                if (string.IsNullOrWhiteSpace(json))
                {
                    return GetDefaultConfig();
                }

                List<NgayLeCoDinhItem> items = JsonConvert.DeserializeObject<List<NgayLeCoDinhItem>>(json);
                // A stored empty array "[]" also falls back to defaults, so saving an empty list
                // does not leave the holiday list empty on the next load.
                if (items == null || items.Count == 0)
                {
                    return GetDefaultConfig();
                }

                return items;
            }
            catch
            {
                return GetDefaultConfig();
            }
        }

        /// <summary>
        /// A null list is stored as an empty JSON array, which GetConfig then reads back as the
        /// defaults.
        /// </summary>
        public static void SaveConfig(List<NgayLeCoDinhItem> items)
        {
            if (items == null) items = new List<NgayLeCoDinhItem>();
            string json = JsonConvert.SerializeObject(items, Formatting.Indented);
            ThamSoHeThong.UpdateDb(KeyParam, json);
        }
    }

    public static class LunarCalendarHelper
    {
        /// <summary>
        /// The calendar instance is shared by all calls and is only read from.
        /// </summary>
        private static readonly ChineseLunisolarCalendar lunisolar = new ChineseLunisolarCalendar();

        /// <summary>
        /// Chuyển đổi ngày/tháng âm lịch sang Dương lịch cho một năm dương lịch cụ thể.
        /// </summary>
        public static DateTime? ConvertLunarToSolarInYear(int lunarDay, int lunarMonth, int solarYear, bool isLeapMonth = false)
        {
            // Years outside 1901–2100 return null without calling the calendar, which supports
            // only that span.
            if (solarYear < 1901 || solarYear > 2100)
            {
                return null;
            }

            try
            {
                DateTime start = new DateTime(solarYear, 1, 1);
                DateTime end = new DateTime(solarYear, 12, 31);

                // Duyệt từng ngày trong năm dương lịch - tìm ngày khớp âm lịch
                for (DateTime d = start; d <= end; d = d.AddDays(1))
                {
                    int lYear = lunisolar.GetYear(d);
                    int lMonth = lunisolar.GetMonth(d);
                    int lDay = lunisolar.GetDayOfMonth(d);
                    int leapMonthOfYear = lunisolar.GetLeapMonth(lYear);

                    // Within a lunar year that has a leap month, GetMonth counts 1 to 13, and
                    // GetLeapMonth gives the index of the repeated month.
                    bool isCurrentDayLeapMonth = (leapMonthOfYear > 0 && lMonth == leapMonthOfYear);
                    
                    int mappedMonth = lMonth;
                    // Maps the 1–13 index back to the month number. With leap index 5, indices 1–4
                    // stay 1–4, index 5 becomes month 4 marked leap, and index 6 becomes 5, up to
                    // 13 becoming 12.
                    if (leapMonthOfYear > 0 && lMonth >= leapMonthOfYear)
                    {
                        if (lMonth == leapMonthOfYear)
                        {
                            mappedMonth = leapMonthOfYear - 1;
                        }
                        else
                        {
                            mappedMonth = lMonth - 1;
                        }
                    }

                    // Returns the first match in the year. A lunar date that occurs twice in one
                    // solar year gives the earlier day, and one that never occurs reaches the null
                    // at the end.
                    if (lDay == lunarDay && mappedMonth == lunarMonth && isLeapMonth == isCurrentDayLeapMonth)
                    {
                        return d;
                    }
                }
            }
            catch
            {
                // Tính trực tiếp nếu việc duyệt ngày gặp lỗi
                try
                {
                    // Fallback when the calendar throws during the scan, for example for a date
                    // before its supported start. It treats solarYear as the lunar year number and
                    // converts in a single call.
                    int leapMonth = lunisolar.GetLeapMonth(solarYear);
                    int targetMonth = lunarMonth;
                    if (leapMonth > 0 && lunarMonth >= leapMonth)
                    {
                        targetMonth = isLeapMonth ? leapMonth : (lunarMonth + 1);
                    }
                    
                    return lunisolar.ToDateTime(solarYear, targetMonth, lunarDay, 0, 0, 0, 0);
                }
                catch
                {
                    return null;
                }
            }

            // Reached when no day of the year matches, such as day 30 in a 29-day lunar month or a
            // leap month the year lacks.
            return null;
        }
    }
}
