/*
 * Registers and runs a periodic background job that syncs e-invoices against the configured
 * provider. The job runs only while the predicate passed to Register returns true. Each run loads
 * the active config and builds a service from it. If the provider supports it, the run imports
 * portal invoices for yesterday and today, then syncs invoice statuses and logs short summaries.
 */
using System;
using System.Linq;
using PrineVo;
using NLog;

namespace EvteRo.EInvoice
{
    public static class EInvoiceSyncJob
    {
        public const string JobKey     = "EInvoiceSync";
        public const int    DefaultMinutes = 10;

        public static readonly JobDefinition Definition = new JobDefinition(
            JobKey,
            "EInvoiceSync",
            "Đồng bộ hóa đơn điện tử",
            "Interval",
            "PT" + DefaultMinutes + "M",
            "None",
            120);

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public static void Register()
        {
            SharedJobPlugins.Register(new SharedJobPlugin(Definition, Run, () => TalriRo.AppTypes.IsPos));
        }

        public static void Run()
        {
            try
            {
                var repo = new EInvoiceRepository();
                EInvoiceConfigDto cfg;
                // A config load failure is logged only at Debug level and ends the run quietly.
                try { cfg = repo.GetActiveConfig(); }
                catch (Exception ex) { log.Debug("Bỏ qua đồng bộ HĐĐT: " + ex.Message); return; }
                // AutoSyncMinutes is checked here only for being positive. The schedule itself
                // comes from Definition.
                if (cfg == null || cfg.AutoSyncMinutes <= 0 || string.IsNullOrEmpty(cfg.Password)) return;

                var service = new EInvoiceService(repo, EInvoiceProviderFactory.Create(cfg, repo), cfg);

                if (service.Provider.Info.SupportsPortalImport)
                {
                    // Caps each automatic import at 500 rows.
                    service.PortalImportMaxRows = 500;
                    var imp = service.ImportFromPortal(DateTime.Today.AddDays(-1), DateTime.Today);
                    if (imp.Added > 0 || imp.Errors.Count > 0)
                        log.Info("Lấy hóa đơn portal tự động: thêm {0}, đã có {1}. {2}", imp.Added, imp.AlreadyExists, string.Join(" | ", imp.Errors.Take(5)));
                }

                // Passes null for both arguments. Results are counted, and at most the first five
                // failures are written to the log.
                var results = service.SyncStatus(null, null);
                if (results.Count > 0)
                    log.Info("Đồng bộ HĐĐT tự động: {0} hóa đơn, {1} lỗi. {2}",
                        results.Count,
                        results.Count(r => !r.Success),
                        string.Join(" | ", results.Where(r => !r.Success).Take(5).Select(r => r.RefID + ": " + r.Message)));
            }
            catch (Exception ex)
            {
                log.WarnException("Đồng bộ HĐĐT tự động lỗi", ex);
                // Rethrows after logging so the job runner also sees the failure.
                throw;
            }
        }
    }
}
