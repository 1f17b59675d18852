/*
 * Contract for bank QR services: build a dynamic QR code and list the banks.
 */
namespace PrineVo.BankQr
{
    #region DynamicQR

    public interface QrProvider
    {
        DynamicQrResult GetDynamicQr(GetDynamicQrRequest request);

        string GetBanks();
    }
    #endregion
}
