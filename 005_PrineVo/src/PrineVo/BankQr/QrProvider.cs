namespace PrineVo.BankQr
{
    /// <summary>
    /// GetBanks returns one plain string, and reading any structure in it is left to the caller.
    /// </summary>
    public interface QrProvider
    {
        /// <summary>
        /// Hàm GetDynamicQr. Chức năng: Lấy dữ liệu.
        /// </summary>
        /// <param name="request">Tham số request.</param>
        /// <returns>Kết quả trả về là kiểu DynamicQrResult.</returns>
        DynamicQrResult GetDynamicQr(GetDynamicQrRequest request);

        /// <summary>
        /// Hàm GetBanks. Chức năng: Lấy dữ liệu.
        /// </summary>
        /// <returns>Kết quả trả về là kiểu string.</returns>
        string GetBanks();
    }
}
