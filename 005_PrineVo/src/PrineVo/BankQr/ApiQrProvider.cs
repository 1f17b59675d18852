/*
 * Talks to a public bank-QR web service. GetBanks downloads the bank list as raw JSON text.
 * GetDynamicQr posts the account, amount and payment note, and returns the QR string from the
 * reply. GetBanks logs any failure and returns an empty string, while GetDynamicQr lets network or
 * parsing exceptions pass to its caller, where BankQrFactory catches them.
 */
using RestSharp;
using Newtonsoft.Json;
using System;
using NLog;
using System.Net;
using System.Text;
using TalriRo;
using System.Data;

namespace PrineVo.BankQr {
    internal class ApiQrProvider : QrProvider {
        static readonly Logger log = LogManager.GetCurrentClassLogger();
        const string urlapi = "https://api.vietqr.io/v2/generate";
        /// <summary>
        /// Returns the response body decoded as UTF-8. On any failure it logs the message and
        /// returns an empty string instead of throwing.
        /// </summary>
        public string GetBanks() {
            try {
                using(var webClient = new WebClient()) {
                    var data = webClient.DownloadData("https://api.vietqr.io/v2/banks");
                    return Encoding.UTF8.GetString(data);
                }
            } catch(Exception ex) {
                log.Error("GetBanks {0}", ex.Message, ex);
                return "";
            }
        }

        public DynamicQrResult GetDynamicQr(GetDynamicQrRequest request) {
            ApiVietQRRequest req = new ApiVietQRRequest();
            req.acqId = request.BankID;
            req.accountNo = request.SoTKNH;
            req.accountName = StringUtils.RemoveVietnamese(request.ChuTaiKhoan);
            req.amount = request.Amount;
            req.format = "text";
            req.addInfo = request.AdditionalInfo;
            req.template = "qr_only";

            // Newtonsoft uses the property names of ApiVietQRRequest as the JSON keys unchanged,
            // so renaming a property changes the body that is sent.
            var json = JsonConvert.SerializeObject(req);
            var client = new RestClient(urlapi);
            var apirequest = new RestRequest();
            apirequest.Method = Method.POST;
            apirequest.AddHeader("Accept", "application/json");
            apirequest.AddParameter("application/json", json, ParameterType.RequestBody);

            var response = client.Execute(apirequest);
            string responseContent = response.Content;

            // Only data.qrCode is taken from the reply; code, desc and qrDataURL are not used.
            var apiResponse = JsonConvert.DeserializeObject<ApiVietQRResponse>(responseContent);

            DynamicQrResult rs = new DynamicQrResult();
            rs.QrCode = apiResponse.data.qrCode;
            return rs;
        }
    }

    /// <summary>
    /// Shape of the JSON body posted to the generate endpoint. acqId carries the company's BankID.
    /// </summary>
    public class ApiVietQRRequest {
        public string accountNo { get; set; }
        public string accountName { get; set; }
        public int acqId { get; set; }
        public double amount { get; set; }
        public string addInfo { get; set; }
        public string format { get; set; }
        public string template { get; set; }
    }

    public class Data {
        public int acpId { get; set; }
        public string accountName { get; set; }
        public string qrCode { get; set; }
        public string qrDataURL { get; set; }
    }

    public class ApiVietQRResponse {
        public string code { get; set; }
        public string desc { get; set; }
        public Data data { get; set; }
    }
}
