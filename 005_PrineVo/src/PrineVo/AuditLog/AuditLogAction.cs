namespace PrineVo.AuditLog
{
    /// <summary>
    /// Action column of the audit log rows; the numbers are those stored (2 is a delete), the same
    /// as AuditAction's Create/Update/Delete.
    /// </summary>
    public enum AuditLogAction
    {
        Add = 0,
        Update = 1,
        Delete = 2
    }
}
