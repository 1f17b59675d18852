/*
 * Audit action kinds numbered from 1, so 0 matches neither member.
 */
namespace PrineVo.Module.Audit
{
    public enum AuditAction
    {
        Update = 1,
        Delete = 2
    }
}
