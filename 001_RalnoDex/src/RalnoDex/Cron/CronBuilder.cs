/*
 * Turns hour, minute, weekday and day-of-month values into six-field cron strings and wraps them
 * in CronExpression. Each builder puts the minute in the second field and the hour in the third,
 * and sets one of the two day fields to "?".
 */
using System;

namespace RalnoDex.Cron
{
    public class CronBuilder
    {
        /// <summary>
        /// Fallback for Parse. By the builders' field layout it means 02:00 every day.
        /// </summary>
        public static string DefaultCron = "0 0 2 ? * *";

        /// <summary>
        /// Parse string cron, return default if error
        /// </summary>
        public static CronExpression Parse(string cron)
        {
            try
            {
                return new CronExpression(cron);
            }
            catch
            {
                return new CronExpression(DefaultCron);
            }
        }

        public static CronExpression Daily(int hour, int minute)
        {
            string cron = string.Format("0 {0} {1} ? * *", minute, hour);
            return new CronExpression(cron);
        }

        public static CronExpression OnGivenDaysOfWeek(int hour, int minute, params DayOfWeek[] daysOfWeek)
        {
            if (daysOfWeek == null || daysOfWeek.Length == 0)
            {
                throw new ArgumentException("Phải chọn 1 ngày trong tuần.");
            }

            // DayOfWeek casts to 0 for Sunday through 6 for Saturday, so 8:00 on Monday and Friday
            // gives "0 0 8 ? * 1,5". Duplicate days are kept as given.
            string cron = string.Format("0 {0} {1} ? * {2}", minute, hour, (int)daysOfWeek[0]);
            for (int i = 1; i < daysOfWeek.Length; i++)
            {
                cron += "," + ((int)daysOfWeek[i]).ToString();
            }

            return new CronExpression(cron);
        }

        public static CronExpression Weekly(DayOfWeek dayOfWeek, int hour, int minute)
        {
            string cron = string.Format("0 {0} {1} ? * {2}", minute, hour, (int)dayOfWeek);
            return new CronExpression(cron);
        }

        public static CronExpression Monthly(int dayOfMonth, int hour, int minute)
        {
            string cron = string.Format("0 {0} {1} {2} * ?", minute, hour, dayOfMonth);
            return new CronExpression(cron);
        }
    }
}
