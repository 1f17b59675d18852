/*
 * Reads the configured invoice provider from the system setting "InvoiceProvider" and maps the
 * text "vnpt" or "minv" to an InvoiceProvider value. It returns null for an empty or unrecognised
 * setting. ActiveProvider, CurrentProvider and IsValidProvider re-read the setting on every
 * access. Derived handlers share the logger and the REST client declared here.
 */
using PrineVo;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static TalriRo.Utils;

namespace TalriRo.Invoices
{
    public abstract class BaseInvoiceHandler
    {
        protected static readonly Logger log = LogManager.GetLogger("[eInvoice]");
        public static InvoiceProvider? GetInvoiceKind()
        {

            var kind = ThamSoHeThong.GetString("InvoiceProvider", "");
            if (string.IsNullOrEmpty(kind))
            {
                return null;
            }
            // Matching is case-sensitive, so a stored "VNPT" yields null.
            switch (kind)
            {
                case "vnpt": return InvoiceProvider.vnpt;
                case "minv": return InvoiceProvider.minv;
            }
            return null;
        }

        public InvoiceProvider? ActiveProvider => GetInvoiceKind();

        /// <summary>
        /// Same mapping as GetInvoiceKind, applied to a caller-supplied string instead of the
        /// stored setting.
        /// </summary>
        public InvoiceProvider? GetProvider(string kind)
        {
            if (string.IsNullOrEmpty(kind))
            {
                return null;
            }
            switch (kind)
            {
                case "vnpt": return InvoiceProvider.vnpt;
                case "minv": return InvoiceProvider.minv;
            }
            return null;
        }

        public InvoiceProvider? CurrentProvider => GetInvoiceKind();

        public bool IsValidProvider => GetInvoiceKind() != null;

        // Method to save the active provider
        protected void SaveInvoiceProvider(InvoiceProvider provider)
        {
            ThamSoHeThong.Update("InvoiceProvider", provider);
        }

        protected RestClient client = new RestClient("https://api.vendor.example/Services/Invoices");
    }
}
