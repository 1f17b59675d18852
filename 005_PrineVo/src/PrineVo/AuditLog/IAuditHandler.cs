using System.Collections.Generic;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// Create is 0, so an unset action reads as Create.
    /// </summary>
    public enum AuditAction
    {
        Create,
        Update,
        Delete
    }

    /// <summary>
    /// Migrate receives an IEnumerator, which is forward-only: rows it has already moved past
    /// cannot be read again.
    /// </summary>
    public interface IAuditHandler
    {
        EntityTableType EntityType { get; }

        /// <summary>
        /// Hàm GetAuditRow. Chức năng: Lấy dữ liệu.
        /// </summary>
        /// <param name="audit">Tham số audit.</param>
        /// <returns>Kết quả trả về là kiểu AuditRow.</returns>
        AuditRow GetAuditRow(AuditTable audit);

        List<string> GetWatchInfoFields();

        List<string> GetWatchItemFields();

        /// <summary>
        /// Hàm Migrate. Chức năng: Xử lý nghiệp vụ phần mềm.
        /// </summary>
        /// <param name="iterator">Tham số iterator.</param>
        /// <returns>Kết quả trả về là kiểu List&lt;AuditRow&gt;.</returns>
        List<AuditRow> Migrate(IEnumerator<EvtAuditRow> iterator);
    }
}
