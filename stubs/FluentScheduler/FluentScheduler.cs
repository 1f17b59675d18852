// Stand-in for the FluentScheduler library (job scheduler), written from its callers in this
// code base: Registry with the fluent schedule chain, IJob, Schedule and JobManager with its
// events. Timing is real: one System.Threading.Timer wakes at the earliest next run, due jobs run
// on the thread pool and raise JobStart / JobEnd / JobException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace FluentScheduler
{
    /// <summary>A job that a schedule runs.</summary>
    public interface IJob
    {
        void Execute();
    }

    /// <summary>A set of schedules handed to JobManager.Initialize.</summary>
    public class Registry
    {
        internal readonly List<Schedule> Schedules = new List<Schedule>();
        private bool nonReentrant;

        /// <summary>Schedules made by this registry after this call do not overlap their own runs.</summary>
        public void NonReentrantAsDefault()
        {
            nonReentrant = true;
        }

        public Schedule Schedule(IJob job)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            return Add(new Schedule(job.Execute));
        }

        public Schedule Schedule(Action action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            return Add(new Schedule(action));
        }

        public Schedule Schedule<T>() where T : IJob, new()
        {
            return Add(new Schedule(() => new T().Execute()));
        }

        private Schedule Add(Schedule schedule)
        {
            if (nonReentrant) schedule.NonReentrant();
            Schedules.Add(schedule);
            return schedule;
        }
    }

    /// <summary>One job with its timing; built with the fluent calls.</summary>
    public class Schedule
    {
        internal readonly Action Job;
        internal bool Reentrant = true;
        internal bool RunNow;
        internal DateTime? OnceAt;
        /// <summary>Given a moment, the next run strictly after it; null when the schedule does not repeat.</summary>
        internal Func<DateTime, DateTime> Next;
        internal TimeSpan Delay = TimeSpan.Zero;
        internal int Running;

        internal Schedule(Action job)
        {
            Job = job;
        }

        public string Name { get; private set; }

        /// <summary>When the schedule runs next (in JobManager's clock).</summary>
        public DateTime NextRun { get; internal set; }

        public Schedule WithName(string name)
        {
            Name = name;
            return this;
        }

        /// <summary>A run is skipped while the previous run of this schedule is still going.</summary>
        public Schedule NonReentrant()
        {
            Reentrant = false;
            return this;
        }

        /// <summary>Runs as soon as the schedule is started (after any delay).</summary>
        public SpecificTimeUnit ToRunNow()
        {
            RunNow = true;
            return new SpecificTimeUnit(this);
        }

        /// <summary>Runs once at the given time; a time already past when scheduling happens never runs.</summary>
        public SpecificTimeUnit ToRunOnceAt(DateTime time)
        {
            OnceAt = time;
            return new SpecificTimeUnit(this);
        }

        public SpecificTimeUnit ToRunOnceAt(int hours, int minutes)
        {
            DateTime now = JobManager.Now;
            DateTime at = now.Date.AddHours(hours).AddMinutes(minutes);
            return ToRunOnceAt(at <= now ? at.AddDays(1) : at);
        }

        /// <summary>Repeats every interval of the unit chosen next; the first run is one interval away.</summary>
        public TimeUnit ToRunEvery(int interval)
        {
            return new TimeUnit(this, interval);
        }

        /// <summary>Sets the first run; false when the schedule has nothing left to run.</summary>
        internal bool Prepare(DateTime now)
        {
            DateTime start = now + Delay;
            if (RunNow)
                NextRun = start;
            else if (OnceAt.HasValue)
            {
                if (OnceAt.Value < now) return false;
                NextRun = OnceAt.Value + Delay;
            }
            else if (Next != null)
                NextRun = Next(start);
            else
                NextRun = start; // an interval without a unit: runs once
            return true;
        }

        /// <summary>Moves NextRun past the run that is starting now; false when it does not repeat.</summary>
        internal bool Advance(DateTime now)
        {
            if (Next == null) return false;
            DateTime next = Next(NextRun);
            if (next <= now) next = Next(now);
            NextRun = next;
            return true;
        }
    }

    /// <summary>Follows ToRunNow / ToRunOnceAt: adds a repetition.</summary>
    public class SpecificTimeUnit
    {
        private readonly Schedule schedule;

        internal SpecificTimeUnit(Schedule schedule)
        {
            this.schedule = schedule;
        }

        public TimeUnit AndEvery(int interval)
        {
            return new TimeUnit(schedule, interval);
        }

        public DelayTimeUnit DelayFor(int interval)
        {
            return new DelayTimeUnit(schedule, interval);
        }
    }

    /// <summary>The unit of a repetition interval.</summary>
    public class TimeUnit
    {
        private readonly Schedule schedule;
        private readonly int interval;

        internal TimeUnit(Schedule schedule, int interval)
        {
            if (interval < 1) throw new ArgumentOutOfRangeException(nameof(interval), "The interval must be at least 1.");
            this.schedule = schedule;
            this.interval = interval;
        }

        public SecondUnit Seconds()
        {
            schedule.Next = t => t.AddSeconds(interval);
            return new SecondUnit(schedule);
        }

        public MinuteUnit Minutes()
        {
            schedule.Next = t => t.AddMinutes(interval);
            return new MinuteUnit(schedule);
        }

        public HourUnit Hours()
        {
            schedule.Next = t => t.AddHours(interval);
            return new HourUnit(schedule, interval);
        }

        public DayUnit Days()
        {
            schedule.Next = t => t.AddDays(interval);
            return new DayUnit(schedule, interval);
        }
    }

    public class SecondUnit
    {
        private readonly Schedule schedule;
        internal SecondUnit(Schedule schedule) { this.schedule = schedule; }
        public DelayTimeUnit DelayFor(int interval) { return new DelayTimeUnit(schedule, interval); }
    }

    public class MinuteUnit
    {
        private readonly Schedule schedule;
        internal MinuteUnit(Schedule schedule) { this.schedule = schedule; }
        public DelayTimeUnit DelayFor(int interval) { return new DelayTimeUnit(schedule, interval); }
    }

    public class HourUnit
    {
        private readonly Schedule schedule;
        private readonly int interval;
        internal HourUnit(Schedule schedule, int interval) { this.schedule = schedule; this.interval = interval; }

        /// <summary>Runs at the given minute of the hour.</summary>
        public HourUnit At(int minutes)
        {
            int n = interval;
            schedule.Next = t =>
            {
                DateTime c = new DateTime(t.Year, t.Month, t.Day, t.Hour, 0, 0, t.Kind).AddMinutes(minutes);
                return c <= t ? c.AddHours(n) : c;
            };
            return this;
        }

        public DelayTimeUnit DelayFor(int interval) { return new DelayTimeUnit(schedule, interval); }
    }

    public class DayUnit
    {
        private readonly Schedule schedule;
        private readonly int interval;
        internal DayUnit(Schedule schedule, int interval) { this.schedule = schedule; this.interval = interval; }

        /// <summary>Runs at the given time of day.</summary>
        public DayUnit At(int hours, int minutes)
        {
            int n = interval;
            schedule.Next = t =>
            {
                DateTime c = t.Date.AddHours(hours).AddMinutes(minutes);
                return c <= t ? c.AddDays(n) : c;
            };
            return this;
        }

        public DelayTimeUnit DelayFor(int interval) { return new DelayTimeUnit(schedule, interval); }
    }

    /// <summary>The unit of a delay before the first run.</summary>
    public class DelayTimeUnit
    {
        private readonly Schedule schedule;
        private readonly int interval;
        internal DelayTimeUnit(Schedule schedule, int interval) { this.schedule = schedule; this.interval = interval; }

        public void Seconds() { schedule.Delay = TimeSpan.FromSeconds(interval); }
        public void Minutes() { schedule.Delay = TimeSpan.FromMinutes(interval); }
        public void Hours() { schedule.Delay = TimeSpan.FromHours(interval); }
        public void Days() { schedule.Delay = TimeSpan.FromDays(interval); }
    }

    public class JobStartInfo
    {
        public string Name { get; internal set; }
        public DateTime StartTime { get; internal set; }
    }

    public class JobEndInfo
    {
        public string Name { get; internal set; }
        public DateTime StartTime { get; internal set; }
        public TimeSpan Duration { get; internal set; }
        /// <summary>The schedule's next run; null when it does not run again.</summary>
        public DateTime? NextRun { get; internal set; }
    }

    public class JobExceptionInfo
    {
        public string Name { get; internal set; }
        public Exception Exception { get; internal set; }
    }

    /// <summary>Runs the schedules.</summary>
    public static class JobManager
    {
        private static readonly object sync = new object();
        private static readonly List<Schedule> schedules = new List<Schedule>();
        private static readonly HashSet<Schedule> running = new HashSet<Schedule>();
        private static Timer timer;
        private static bool started;
        private static bool utc;

        /// <summary>Raised when a job throws.</summary>
        public static event Action<JobExceptionInfo> JobException;
        /// <summary>Raised when a job starts.</summary>
        public static event Action<JobStartInfo> JobStart;
        /// <summary>Raised when a job finishes without throwing.</summary>
        public static event Action<JobEndInfo> JobEnd;

        internal static DateTime Now => utc ? DateTime.UtcNow : DateTime.Now;

        /// <summary>Times are computed and reported in UTC.</summary>
        public static void UseUtcTime()
        {
            utc = true;
        }

        public static IEnumerable<Schedule> AllSchedules
        {
            get { lock (sync) return schedules.ToList(); }
        }

        public static IEnumerable<Schedule> RunningSchedules
        {
            get { lock (sync) return running.ToList(); }
        }

        public static Schedule GetSchedule(string name)
        {
            lock (sync) return schedules.FirstOrDefault(s => s.Name == name);
        }

        /// <summary>Adds the registries' schedules and starts the scheduler.</summary>
        public static void Initialize(params Registry[] registries)
        {
            lock (sync)
            {
                DateTime now = Now;
                foreach (Registry registry in registries ?? new Registry[0])
                {
                    if (registry == null) continue;
                    foreach (Schedule schedule in registry.Schedules)
                        if (!schedules.Contains(schedule) && schedule.Prepare(now))
                            schedules.Add(schedule);
                }
                started = true;
                Arm();
            }
        }

        public static void AddJob(IJob job, Action<Schedule> schedule)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            AddJob(job.Execute, schedule);
        }

        public static void AddJob<T>(Action<Schedule> schedule) where T : IJob, new()
        {
            AddJob(() => new T().Execute(), schedule);
        }

        /// <summary>Adds one schedule and starts the scheduler if it is not running.</summary>
        public static void AddJob(Action job, Action<Schedule> schedule)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            if (schedule == null) throw new ArgumentNullException(nameof(schedule));
            var s = new Schedule(job);
            schedule(s);
            lock (sync)
            {
                if (s.Prepare(Now)) schedules.Add(s);
                started = true;
                Arm();
            }
        }

        public static void RemoveJob(string name)
        {
            lock (sync)
            {
                schedules.RemoveAll(s => s.Name == name);
                Arm();
            }
        }

        public static void RemoveAllJobs()
        {
            lock (sync)
            {
                schedules.Clear();
                Arm();
            }
        }

        /// <summary>No further runs start; running jobs go on.</summary>
        public static void Stop()
        {
            lock (sync)
            {
                started = false;
                timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>Stops and waits for running jobs to finish.</summary>
        public static void StopAndBlock()
        {
            Stop();
            while (true)
            {
                lock (sync)
                    if (running.Count == 0) return;
                Thread.Sleep(50);
            }
        }

        /// <summary>Sets the timer to the earliest next run (at most a minute away, so clock changes are caught). Called under the lock.</summary>
        private static void Arm()
        {
            if (!started) return;
            if (timer == null) timer = new Timer(Tick, null, Timeout.Infinite, Timeout.Infinite);
            if (schedules.Count == 0)
            {
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }
            double ms = (schedules.Min(s => s.NextRun) - Now).TotalMilliseconds;
            ms = Math.Max(0, Math.Min(ms, 60000));
            timer.Change((long)ms, Timeout.Infinite);
        }

        private static void Tick(object state)
        {
            var due = new List<Schedule>();
            lock (sync)
            {
                if (!started) return;
                DateTime now = Now;
                foreach (Schedule s in schedules.Where(s => s.NextRun <= now).ToList())
                {
                    if (!s.Advance(now)) schedules.Remove(s);
                    due.Add(s);
                }
                Arm();
            }
            foreach (Schedule s in due) Start(s);
        }

        private static void Start(Schedule s)
        {
            lock (sync)
            {
                if (!s.Reentrant && s.Running > 0) return;
                s.Running++;
                running.Add(s);
            }
            ThreadPool.QueueUserWorkItem(_ => Run(s));
        }

        private static void Run(Schedule s)
        {
            DateTime start = Now;
            bool ok = false;
            Raise(JobStart, new JobStartInfo { Name = s.Name, StartTime = start });
            try
            {
                s.Job();
                ok = true;
            }
            catch (Exception e)
            {
                Raise(JobException, new JobExceptionInfo { Name = s.Name, Exception = e });
            }
            finally
            {
                lock (sync)
                {
                    if (--s.Running == 0) running.Remove(s);
                }
            }
            if (ok)
            {
                DateTime? next;
                lock (sync) next = schedules.Contains(s) ? s.NextRun : (DateTime?)null;
                Raise(JobEnd, new JobEndInfo { Name = s.Name, StartTime = start, Duration = Now - start, NextRun = next });
            }
        }

        /// <summary>A failing handler must not take down the pool thread.</summary>
        private static void Raise<T>(Action<T> handler, T info)
        {
            if (handler == null) return;
            try { handler(info); }
            catch (Exception e) { System.Diagnostics.Trace.WriteLine("FluentScheduler handler failed: " + e); }
        }
    }
}
