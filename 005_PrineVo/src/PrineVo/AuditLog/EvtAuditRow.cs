namespace PrineVo.AuditLog
{
    /// <summary>
    /// One row of the older audit log that a handler reads in IAuditHandler.Migrate, forward only,
    /// and turns into AuditRow rows.
    /// No caller reads a member of it yet.
    /// </summary>
    public class EvtAuditRow
    {
    }
}
