/*
 * Sends one SOAP 1.1 call to a VNPT .asmx service and returns the text of its {op}Result element.
 * It also interprets those result strings. Call builds the envelope from ordered parameters, posts
 * it, and reads the body even on HTTP error statuses. It turns a missing result, a network failure
 * or unreadable XML into EInvoiceProviderException. Its finally block writes one log entry per
 * attempt through the store, with passwords masked and bodies truncated. VnptResult classifies a
 * returned string as OK or ERR, extracts the error code, and maps known codes to Vietnamese
 * messages; Call uses it to set the logged success flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using EvteRo.EInvoice.Misa;

namespace EvteRo.EInvoice.Vnpt
{
    /// <summary>
    /// Client SOAP .asmx của VNPT eInvoice. Trả về chuỗi kết quả của method;
    /// ghi log tham số và response (đã che mật khẩu, cắt bớt nếu quá dài).
    /// </summary>
    public class VnptSoapClient
    {
        /// <summary>
        /// Used only to warn when the log store itself fails.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private const string Ns = "http://tempuri.org/";
        /// <summary>
        /// Character cap for logged request and response bodies.
        /// </summary>
        private const int MaxBodyLog = 20000;

        private readonly EInvoiceConfigDto config;
        private readonly IEInvoiceClientStore store;

        /// <summary>
        /// Applied both to waiting for the response and to each stream read or write.
        /// </summary>
        public int TimeoutMs { get; set; } = 90000;

        public VnptSoapClient(EInvoiceConfigDto config, IEInvoiceClientStore store)
        {
            this.config = config;
            this.store = store;
        }

        /// <summary>
        /// Trimming the trailing slash gives exactly one slash when the URL is joined, so " host/ "
        /// becomes "host" and service svc becomes "host/svc.asmx".
        /// </summary>
        public string BaseUrl => (config.BaseUrl ?? "").Trim().TrimEnd('/');

        /// <summary>Gọi 1 method. Tham số truyền theo thứ tự đã sắp trong parameters.</summary>
        public string Call(string service, string op, IList<KeyValuePair<string, string>> parameters,
                            long? eInvoiceId = null, bool largeResponse = false, bool idempotent = false)
        {
            // Fails before any request or log entry is made when no URL is configured.
            if (string.IsNullOrEmpty(BaseUrl))
                throw new EInvoiceProviderException("NoUrl", "Chưa nhập địa chỉ web service VNPT (URL).");

            string url = BaseUrl + "/" + service + ".asmx";

            // ── dựng envelope SOAP ──
            var opEl = new XElement(XName.Get(op, Ns),
                parameters.Select(p => new XElement(XName.Get(p.Key, Ns), p.Value ?? "")));
            // The operation and its parameters go in the tempuri namespace in list order, because
            // the parameters are written in the order given; a null value becomes an empty
            // element.
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            var env = new XDocument(
                new XDeclaration("1.0", "utf-8", null),
                new XElement(soap + "Envelope",
                    new XAttribute(XNamespace.Xmlns + "soap", soap),
                    new XElement(soap + "Body", opEl)));
            // XDocument.ToString omits the declaration, so it is prepended explicitly.
            string requestString = env.Declaration?.ToString() + env.ToString(SaveOptions.DisableFormatting);

            // These locals hold the outcome for the finally block, which logs it whether the call
            // returns or throws.
            var sw = Stopwatch.StartNew();
            int? statusCode = null;
            string responseString = null;
            string returnValue = null;
            string errorCode = null;
            string errorMessage = null;

            try
            {
                // Adds TLS 1.2 to the process-wide protocol set, keeping protocols already
                // enabled.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "text/xml; charset=utf-8";
                // SOAP 1.1 routes by the quoted SOAPAction header, which must match the operation
                // name.
                req.Headers.Add("SOAPAction", "\"http://tempuri.org/" + op + "\"");
                req.Timeout = TimeoutMs;
                req.ReadWriteTimeout = TimeoutMs;
                byte[] body = Encoding.UTF8.GetBytes(requestString);
                // The body is UTF-8 encoded first, so ContentLength counts bytes, not characters.
                req.ContentLength = body.Length;
                using (var rs = req.GetRequestStream())
                    rs.Write(body, 0, body.Length);

                HttpWebResponse resp;
                try
                {
                    resp = (HttpWebResponse)req.GetResponse();
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse he)
                {
                    resp = he;   // SOAP fault trả về HTTP 500 vẫn có body
                }

                using (resp)
                using (var sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                {
                    // The status is recorded for both success and error responses, so the log and
                    // exception messages can cite it.
                    statusCode = (int)resp.StatusCode;
                    responseString = sr.ReadToEnd();
                }

                // Malformed XML throws XmlException, which is reported below as InvalidResponse.
                var doc = XDocument.Parse(responseString);

                // kết quả: <{op}Result>...</{op}Result>
                var resultEl = doc.Descendants(XName.Get(op + "Result", Ns)).FirstOrDefault();
                // An ERR string is still returned here as the result; the caller must check it,
                // for example with VnptResult.IsOk.
                if (resultEl != null)
                {
                    returnValue = resultEl.Value;
                    return returnValue;
                }

                // không có Result → SOAP Fault
                var fault = doc.Descendants("faultstring").FirstOrDefault();
                errorCode = "SoapFault";
                // Without a faultstring, the message falls back to the HTTP status.
                errorMessage = fault?.Value ?? ("VNPT trả về dữ liệu không đúng định dạng (HTTP " + statusCode + ").");
                throw new EInvoiceProviderException(errorCode, "VNPT: " + errorMessage, statusCode ?? 0);
            }
            catch (WebException ex)
            {
                // Reached only when no HTTP response exists, such as a timeout or a connection
                // failure. The retry passes idempotent as false, so at most two requests go out,
                // and each logs its own entry.
                errorCode = "NetworkError";
                errorMessage = ex.Message;
                // A call that changes nothing on the portal is sent once more before giving up.
                if (idempotent) return Call(service, op, parameters, eInvoiceId, largeResponse, false);
                throw new EInvoiceProviderException("NetworkError", "Không kết nối được VNPT: " + ex.Message);
            }
            catch (XmlException ex)
            {
                // The status is kept so the message shows which HTTP code carried the unreadable
                // body.
                errorCode = "InvalidResponse";
                errorMessage = ex.Message;
                throw new EInvoiceProviderException("InvalidResponse",
                    "VNPT trả về dữ liệu không đọc được (HTTP " + statusCode + ").", statusCode ?? 0);
            }
            finally
            {
                // Logging happens on every path, including the successful return.
                sw.Stop();
                // Success requires both no exception and a result starting with OK; an ERR result
                // is logged as failed, with its code from VnptResult.Code.
                bool okReturn = errorCode == null && VnptResult.IsOk(returnValue);
                // The request is logged as key=value lines rather than as the envelope. For
                // largeResponse calls, the response is cut to 2000 characters.
                WriteLog(new EInvoiceLogEntry
                {
                    EInvoiceID = eInvoiceId,
                    ProviderCode = "VNPT_INVOICE",
                    ActionName = op,
                    HttpMethod = "SOAP",
                    EndpointUrl = url,
                    RequestBody = Mask(Truncate(string.Join("\n",
                        parameters.Select(p => p.Key + "=" + p.Value)), MaxBodyLog)),
                    ResponseStatusCode = statusCode,
                    ResponseBody = Mask(Truncate(returnValue ?? responseString, largeResponse ? 2000 : MaxBodyLog)),
                    IsSuccess = okReturn,
                    ErrorCode = errorCode ?? (okReturn ? null : VnptResult.Code(returnValue)),
                    ErrorMessage = errorMessage,
                    DurationMs = (int)sw.ElapsedMilliseconds,
                });
            }
        }

        private void WriteLog(EInvoiceLogEntry entry)
        {
            // Without a store nothing is logged. Store exceptions are caught and only warned
            // about, so they never replace the call's own result or exception.
            if (store == null) return;
            try { store.WriteLog(entry); }
            catch (Exception ex) { log.Warn("Không ghi được log API VNPT: " + ex.Message); }
        }

        private string Mask(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            // Each configured password is replaced by *** wherever it appears; empty passwords are
            // skipped.
            foreach (var secret in new[] { config.Password, config.AccountPassword })
                if (!string.IsNullOrEmpty(secret))
                    text = text.Replace(secret, "***");
            return text;
        }

        /// <summary>
        /// Text over max keeps its first max characters plus the original length, so 25000
        /// characters with max 20000 keep 20000 and append "...(25000 ký tự)".
        /// </summary>
        private static string Truncate(string s, int max) =>
            (s != null && s.Length > max) ? s.Substring(0, max) + "...(" + s.Length + " ký tự)" : s;
    }

    /// <summary>
    /// VNPT SOAP trả chuỗi có dạng "OK" hoặc "OK:..." hoặc lỗi "ERR:1", "ERR:2"...
    /// Tách cờ OK/ERR và code lỗi để map Message + ErrorCode.
    /// </summary>
    public static class VnptResult
    {
        /// <summary>
        /// Matching ignores case, so "ok" also counts as success.
        /// </summary>
        public static bool IsOk(string result) => result != null && result.StartsWith("OK", StringComparison.OrdinalIgnoreCase);
        public static bool IsErr(string result) => result != null && result.StartsWith("ERR", StringComparison.OrdinalIgnoreCase);

        /// <summary>VD "ERR:1" → "ERR:1". "OK:xml:123" → null.</summary>
        public static string Code(string result)
        {
            // Blank results give "Empty", OK results give null, and anything that is neither OK
            // nor ERR gives "InvalidData".
            if (string.IsNullOrWhiteSpace(result)) return "Empty";
            if (IsOk(result)) return null;
            if (IsErr(result))
            {
                string t = result.Trim();
                // The code ends at the first space, pipe or line break, so "ERR:13 fkey" gives
                // "ERR:13"; text without a separator is returned whole.
                int sep = t.IndexOfAny(new[] { ' ', '|', '\r', '\n' });
                return sep > 0 ? t.Substring(0, sep) : t;
            }
            return "InvalidData";
        }

        public static string Message(string result)
        {
            // Known ERR codes have fixed messages, and other ERR codes fall to the default, for
            // example "VNPT báo lỗi ERR:3.".
            string code = Code(result);
            switch (code)
            {
                case "ERR:1": return "Tài khoản kết nối VNPT không đúng (kiểm tra tài khoản quản trị và user webservice).";
                case "ERR:2": return "VNPT không tìm thấy hóa đơn.";
                case "ERR:4": return "Tham số gửi VNPT không hợp lệ.";
                case "ERR:5": return "VNPT không xử lý được hóa đơn (đã phát hành, không tồn tại hoặc sai mẫu số).";
                case "ERR:12": return "VNPT đang tạo file hóa đơn, thử lại sau ít giây.";
                case "ERR:13": return "Mã hóa đơn (fkey) đã tồn tại trên VNPT.";
                case "Empty": return "VNPT không trả về kết quả.";
                case "InvalidData":
                    // Unrecognized text is shown raw, capped at 500 characters plus an ellipsis.
                    string raw = result.Trim();
                    return "VNPT: " + (raw.Length > 500 ? raw.Substring(0, 500) + "..." : raw);
                default: return "VNPT báo lỗi " + code + ".";
            }
        }

        /// <summary>
        /// Appends the operation name in parentheses so the message shows which call failed.
        /// </summary>
        public static EInvoiceProviderException Error(string op, string result) =>
            new EInvoiceProviderException(Code(result), Message(result) + " (" + op + ")");
    }
}
