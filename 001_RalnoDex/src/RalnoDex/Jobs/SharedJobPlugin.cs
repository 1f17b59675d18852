// SharedJobPlugin and SharedJobPlugins, used by EvteRo.EInvoice.EInvoiceSyncJob.Register,
// RalnoDex.Jobs.PluginLockedJob and JobStore.
using System;
using System.Collections.Generic;

namespace PrineVo
{
    /// <summary>
    /// A background job that a module adds to the shared schedule (dbo.sys_JobSchedule) from outside
    /// the scheduler's built-in list: its definition, the work, and whether this workstation may run it.
    /// </summary>
    public sealed class SharedJobPlugin
    {
        private readonly Action run;

        public JobDefinition Definition { get; }
        public Func<bool> CanRunHere { get; }

        public SharedJobPlugin(JobDefinition definition, Action run, Func<bool> canRunHere = null)
        {
            Definition = definition ?? throw new ArgumentNullException(nameof(definition));
            this.run = run ?? throw new ArgumentNullException(nameof(run));
            CanRunHere = canRunHere ?? (() => true);
        }

        public void Run()
        {
            run();
        }
    }

    /// <summary>
    /// The registered plugins, one per job key (keys compare case-insensitively, like JobStore's);
    /// registering a key again replaces the earlier plugin.
    /// </summary>
    public static class SharedJobPlugins
    {
        private static readonly object sync = new object();
        private static readonly List<SharedJobPlugin> plugins = new List<SharedJobPlugin>();

        public static void Register(SharedJobPlugin plugin)
        {
            if (plugin == null) throw new ArgumentNullException(nameof(plugin));
            lock (sync)
            {
                plugins.RemoveAll(p => string.Equals(p.Definition.Key, plugin.Definition.Key, StringComparison.OrdinalIgnoreCase));
                plugins.Add(plugin);
            }
        }

        /// <summary>A snapshot, safe to enumerate while another thread registers.</summary>
        public static IReadOnlyList<SharedJobPlugin> All
        {
            get { lock (sync) { return plugins.ToArray(); } }
        }
    }
}
