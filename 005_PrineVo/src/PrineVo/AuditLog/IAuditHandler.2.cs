/*
 * Contract for per-entity audit handlers: each reports its EntityType, builds an AuditRow from an
 * event, lists watched header and line fields, and converts migration rows.
 */
using PrineVo.BankQr;
using C1.Win.C1FlexGrid;

namespace PrineVo.AuditLog
{
    public interface IAuditHandler
    {
        EntityTableType EntityType { get; }

        AuditRow GetAuditRow(AuditTable audit);

        System.Collections.Generic.List<string> GetWatchInfoFields();

        System.Collections.Generic.List<string> GetWatchItemFields();

        System.Collections.Generic.List<AuditRow> Migrate(System.Collections.Generic.IEnumerator<EvtAuditRow> iterator);
    }
}
