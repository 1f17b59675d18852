/*
 * Builds Quartz-style cron expressions (fields: seconds, minutes, hours, day of month, month, day
 * of week) for daily, weekly, monthly or chosen-day schedules. It also parses a cron string,
 * falling back to the shared default.
 */
using System;

namespace RalnoDex.Cron
{
    public class CronBuilder
    {
        /// <summary>
        /// <seealso cref="https://www.quartz-scheduler.net/documentation/quartz-3.x/tutorial/crontrigger.html"/>
        /// </summary>
        public static CronExpression Parse(string cron)
        {
            // Any exception from the constructor, such as one from a malformed string, is
            // swallowed, and the default expression is returned instead.
            try
            {
                return new CronExpression(cron); ;
            } catch { }
            return new CronExpression(DefaultCron); // default 2 giờ sáng mỗi ngày 
        }
        public static CronExpression Daily(int hour, int minute)
        {
            // The placeholders are swapped so minute fills the second field and hour the third:
            // Daily(7, 15) gives "0 15 7 ? * *".
            var cron = string.Format("0 {1} {0} ? * *", hour, minute);
            return new CronExpression(cron);
        }
        public static CronExpression OnGivenDaysOfWeek(int hour, int minute, params DayOfWeek[] daysOfWeek)
        {
            if (daysOfWeek == null || daysOfWeek.Length == 0)
                throw new ArgumentException("Phải chọn 1 ngày trong tuần.");
            // Days are written as DayOfWeek integers joined by commas, in the given order and with
            // duplicates kept: Monday and Friday at 8:30 give "0 30 8 ? * 1,5".
            var days = string.Format("0 {1} {0} ? * {2}", hour, minute, (int)daysOfWeek[0]);
            for (int i = 1; i < daysOfWeek.Length; i++)
                days += ("," + (int)daysOfWeek[i]);
            return new CronExpression(days);
        }
        public static CronExpression Weekly(DayOfWeek dayOfWeek, int hour, int minute)
        {
            var dayInWeek = string.Format("0 {1} {0} ? * {2}", hour, minute, (int)dayOfWeek);
            return new CronExpression(dayInWeek);
        }
        public static CronExpression Monthly(int dayOfMonth, int hour, int minute)
        {
            var cron = string.Format("0 {1} {0} {2} * ?", hour, minute, dayOfMonth);
            return new CronExpression(cron);
        }
        public static string DefaultCron = "0 0 2 ? * *"; // default lúc 2 giờ sáng mỗi ngày
    }
}
