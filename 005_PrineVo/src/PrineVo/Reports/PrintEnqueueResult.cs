namespace PrineVo.Reports
{
    /// <summary>
    /// Kết quả enqueue vào <see cref="PrintQueue"/>.
    /// </summary>
    internal enum PrintEnqueueResult
    {
        /// <summary>
        /// Accepted is 0, so a default value reads as accepted.
        /// </summary>
        Accepted,    // đã chấp nhận, sẽ được xử lý
        Duplicate,   // trùng key với job đang active
        QueueFull,   // queue đầy (>= QueueCapacity)
        Stopped      // queue đã dừng
    }
}
