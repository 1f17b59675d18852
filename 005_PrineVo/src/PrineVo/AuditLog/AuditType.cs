namespace PrineVo.AuditLog
{
    /// <summary>
    /// ActionType of a sys_Notify row: 0 created, 1 edited, anything else deleted.
    /// </summary>
    public enum AuditType
    {
        Add = 0,
        Edit = 1,
        Delete = 2
    }
}
