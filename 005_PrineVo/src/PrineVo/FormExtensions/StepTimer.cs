/*
 * Times a run as a series of named steps: the stopwatch starts on construction and each Mark
 * records the milliseconds since the previous Mark. Steps can share a group; Describe lists one
 * group's steps, and ToString summarizes totals per group, the slowest step and free-text notes.
 * Every member that touches the lists locks on one object, so marks and notes may come from
 * several threads.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace PrineVo.FormExtensions
{
    public sealed class StepTimer
    {
        private readonly object sync = new object();
        private readonly Stopwatch sw = Stopwatch.StartNew();
        private long last;
        private readonly List<Step> steps = new List<Step>();
        private readonly List<string> notes = new List<string>();

        public long ElapsedMilliseconds { get { return sw.ElapsedMilliseconds; } }

        public void Mark(string step, string group = null)
        {
            lock (sync)
            {
                long c = sw.ElapsedMilliseconds;
                // Group defaults to the step name. Example: marks at 100 ms and 250 ms record 100
                // and 150.
                steps.Add(new Step { Name = step, Group = group ?? step, Ms = c - last });
                last = c;
            }
        }

        public void Note(string text)
        {
            lock (sync)
            {
                notes.Add(text);
            }
        }

        public string Describe(string group)
        {
            lock (sync)
            {
                return string.Join(", ", steps.Where(s => s.Group == group).Select(s => string.Format("{0} {1}", s.Name, s.Ms)));
            }
        }

        public override string ToString()
        {
            lock (sync)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(sw.ElapsedMilliseconds).Append(" ms");
                var groups = steps
                    .GroupBy(s => s.Group)
                    .Select(g => new { Key = g.Key, Ms = g.Sum(s => s.Ms) })
                    .Where(g => g.Ms > 0)
                    .ToList();
                // A group with a positive total implies at least one step, so First cannot fail;
                // groups summing to zero are left out.
                if (groups.Count > 0)
                {
                    sb.Append(": ").Append(string.Join(", ", groups.Select(g => string.Format("{0} {1}", g.Key, g.Ms))));
                    Step top = steps.OrderByDescending(s => s.Ms).First();
                    sb.Append(" | slowest: ").Append(top.Name).Append(' ').Append(top.Ms);
                }
                if (notes.Count > 0)
                {
                    sb.Append(" | ").Append(string.Join(", ", notes));
                }
                return sb.ToString();
            }
        }

        private sealed class Step
        {
            public string Name;
            public string Group;
            public long Ms;
        }
    }
}
