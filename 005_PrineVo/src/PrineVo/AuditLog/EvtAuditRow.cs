namespace PrineVo.AuditLog
{
    /// <summary>
    /// Missing class of the program, written from its one use (IAuditHandler.Migrate): one row of
    /// the older audit log that a handler reads, forward only, and turns into AuditRow rows.
    /// No caller reads a member of it yet.
    /// </summary>
    public class EvtAuditRow
    {
    }
}
