/*
 * Checks that a backup schedule written by CronBuilder reads back the same hour, minute and days,
 * and that text which does not parse falls back to the default schedule.
 */
using System;
using RalnoDex.Cron;
using Xunit;

namespace AppManager.Tests
{
    // The automatic backup's schedule: the settings window builds a cron string, the job reads it back.
    public class BackupScheduleTests
    {
        [Fact]
        public void DaysOfWeekScheduleReadsBackItsTimeAndDays()
        {
            // Hour 8 and minute 5 land after a zero seconds field, with ? for the day of month;
            // the days field holds DayOfWeek numbers, Monday 1 and Friday 5, so Sunday's 0 must be
            // absent.
            var cron = CronBuilder.OnGivenDaysOfWeek(8, 5, DayOfWeek.Monday, DayOfWeek.Friday);
            Assert.Equal("0 5 8 ? * 1,5", cron.CronExpressionString);
            Assert.Equal(8, cron.FirstHour);
            Assert.Equal(5, cron.FirstMinute);
            Assert.Contains(1, cron.daysOfWeek);
            Assert.Contains(5, cron.daysOfWeek);
            Assert.DoesNotContain(0, cron.daysOfWeek);
        }

        [Fact]
        public void MonthlyScheduleKeepsItsDay()
        {
            Assert.Equal(15, CronBuilder.Monthly(15, 9, 0).FirstDayOfMonth);
        }

        [Fact]
        public void AnUnreadableScheduleFallsBackToTwoInTheMorning()
        {
            var cron = CronBuilder.Parse("not a cron");
            Assert.Equal(CronBuilder.DefaultCron, cron.CronExpressionString);
            Assert.Equal(2, cron.FirstHour);
            Assert.Throws<ArgumentException>(() => CronBuilder.OnGivenDaysOfWeek(8, 0));
        }
    }
}
