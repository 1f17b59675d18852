/*
 * Plain data carriers: the request BankQrFactory fills from company settings for a QR provider,
 * and the result holding the returned QR string.
 */
namespace PrineVo.BankQr {
    public class GetDynamicQrRequest {
        public int BankID { get; set; }
        public string SoTKNH { get; set; }
        public string ChuTaiKhoan { get; set; }
        public double Amount { get; set; }
        public string ID2 { get; set; }
        public string AdditionalInfo { get; set; }
    }

    public class DynamicQrResult {
        public string QrCode { get; set; }
    }
}
