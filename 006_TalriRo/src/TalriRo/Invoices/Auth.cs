/*
 * Registers and reads back e-invoice provider credentials through the app's REST API. Each
 * provider maps to a fixed Register/ or Retrieve/ path. SaveAuth posts a provider-specific
 * credential object and, only on HTTP 200, reports success and records the provider through
 * SaveInvoiceProvider. Retrieve reads the stored credentials and deserializes the JSON into the
 * caller's chosen type. Both use the client and log inherited from BaseInvoiceHandler.
 */
using PrineVo;
using static PrineVo.Views;
using Newtonsoft.Json;
using RestSharp;
using System.Net;

namespace TalriRo.Invoices
{
    /// <summary>
    /// Empty base type that lets SaveAuth take either provider's credential shape. The concrete
    /// object is what is handed to NewApiPostRequest as the body.
    /// </summary>
    public abstract class InvoiceAuthRequest { }

    public class VnptAuthRequest : InvoiceAuthRequest
    {
        public string Tenant { get; set; }
        public string User { get; set; }
        public string Pass { get; set; }
        public string Account { get; set; }
        public string AccountPass { get; set; }
        public string Pattern { get; set; }
        public string Serial { get; set; }
    }

    public class MInvoiceRequest : InvoiceAuthRequest
    {
        public string Tenant { get; set; }
        public string User { get; set; }
        public string Pass { get; set; }
        public string MaDVCS { get; set; }
        public string Serial { get; set; }
    }

    public class InvoiceAuthHandler : BaseInvoiceHandler
    {
        /// <summary>
        /// T must match the JSON the Retrieve endpoint returns. A non-200 status is logged as a
        /// warning and returns default(T), as an empty body does, so callers get null for reference
        /// types instead of an exception.
        /// </summary>
        public T Retrieve<T>(InvoiceProvider provider)
        {
            var request = AppApis.NewApiGetRequest(GetRetrievePath(provider));
            IRestResponse response = client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                log.Warn("[{0}] Retrieve auth error: {1}", provider, response.Content);
                return default(T);
            }
            var json = response.Content;
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Failures are not thrown. A non-200 status is logged as an error and a warning is shown,
        /// and the provider is saved only after a 200 reply.
        /// </summary>
        public void SaveAuth(InvoiceProvider provider, InvoiceAuthRequest request)
        {
            var apiRequest = AppApis.NewApiPostRequest(GetRegisterPath(provider), request);
            var response = client.Execute(apiRequest);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                log.Error("[{0}] Save auth error: {1}", provider, response.Content);
                Msg.Warning("Thông tin kết nối hóa đơn điện tử không hợp lệ");
            }
            else
            {
                Msg.SaveOk();
                SaveInvoiceProvider(provider);
            }
        }

        /// <summary>
        /// A provider without a case gets an empty path rather than an exception.
        /// </summary>
        private string GetRegisterPath(InvoiceProvider provider)
        {
            switch (provider)
            {
                case InvoiceProvider.vnpt:
                    return "Register/vnpt";
                case InvoiceProvider.minv:
                    return "Register/minv";
            }
            return "";
        }

        /// <summary>
        /// Mirrors GetRegisterPath, so a new provider needs a case in both switches.
        /// </summary>
        private string GetRetrievePath(InvoiceProvider provider)
        {
            switch (provider)
            {
                case InvoiceProvider.vnpt:
                    return "Retrieve/vnpt";
                case InvoiceProvider.minv:
                    return "Retrieve/minv";
            }
            return "";
        }
    }

}
