/*
 * Contract for per-entity audit handlers: AuditLogs finds one by EntityType and inserts the row
 * that GetAuditRow builds.
 */
using System.Collections.Generic;

namespace PrineVo.AuditLog
{
    public interface IAuditHandler
    {
        EntityTableType EntityType { get; }

        AuditRow GetAuditRow(AuditTable audit);

        List<string> GetWatchInfoFields();

        List<string> GetWatchItemFields();

        List<AuditRow> Migrate(IEnumerator<EvtAuditRow> iterator);
    }
}
