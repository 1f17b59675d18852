/*
 * Adapts a SharedJobPlugin to BaseLockedJob, so the plugin's Run executes under the scheduler lock
 * named by the plugin's definition key.
 */
using System;
using PrineVo;

namespace RalnoDex.Jobs
{
    /// <summary>Bridge chạy một SharedJobPlugin qua khóa chung của scheduler.</summary>
    internal sealed class PluginLockedJob : BaseLockedJob
    {
        private readonly SharedJobPlugin plugin;

        public PluginLockedJob(SharedJobPlugin plugin)
        {
            this.plugin = plugin ?? throw new ArgumentNullException(nameof(plugin));
        }

        /// <summary>
        /// Plugins that share a definition key contend for one lock.
        /// </summary>
        protected override string LockKey => plugin.Definition.Key;

        protected override void ExecuteJob()
        {
            plugin.Run();
        }
    }
}
