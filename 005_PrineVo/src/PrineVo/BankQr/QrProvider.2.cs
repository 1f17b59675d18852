/*
 * Bank QR contract: builds a dynamic QR from a request and returns the banks as a string.
 */
using System.Data.SqlClient;

namespace PrineVo.BankQr
{
    public interface QrProvider
    {
        DynamicQrResult GetDynamicQr(GetDynamicQrRequest request);
        string GetBanks();
    }
}
