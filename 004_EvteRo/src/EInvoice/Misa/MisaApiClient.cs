/*
 * Calls the e-invoice REST service and turns each answer into a MisaResponse. Send first gets the
 * API group's token through GetToken, then runs Execute; on a 401 it forces a new token and sends
 * once more. Execute builds the request, records the status and body, and passes them to
 * ReadEnvelope, which judges success from the HTTP status and the envelope fields. Its finally
 * block hands each attempt to WriteLog, with bodies truncated and secrets masked, even when the
 * request throws. Tokens are written back onto the config object passed in, so this instance
 * reuses them until the stored expiry.
 */
using System;
using System.Diagnostics;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace EvteRo.EInvoice.Misa
{
    /// <summary>
    /// REST client of MISA meInvoice, used by MisaMeInvoiceProvider and the
    /// log viewer. It keeps one bearer token per API group, taken from the stored config while
    /// it is valid and otherwise requested again and saved through the store; every call is
    /// logged through the store with the passwords masked.
    /// </summary>
    public class MisaApiClient
    {
        /// <summary>
        /// Used only to warn when saving a token or writing a log entry fails.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private const string ProviderCode = "MISA_MEINVOICE";
        private const string TokenUrl = "auth/token";
        /// <summary>
        /// Caps each logged body; for example, a 25000-character body is logged as its first 20000
        /// characters plus a length marker.
        /// </summary>
        private const int MaxBodyLog = 20000;
        /// <summary>Tokens are renewed this long before the time they were given for.</summary>
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(12);

        /// <summary>
        /// GetToken writes new tokens and expiry times back into this object.
        /// </summary>
        private readonly EInvoiceConfigDto config;
        /// <summary>
        /// May be null; WriteLog then does nothing, and SaveToken is skipped through the
        /// null-conditional call.
        /// </summary>
        private readonly IEInvoiceClientStore store;

        /// <summary>
        /// Applied to every RestClient built in Execute; 90000 ms is 90 seconds.
        /// </summary>
        public int TimeoutMs { get; set; } = 90000;

        public MisaApiClient(EInvoiceConfigDto config, IEInvoiceClientStore store)
        {
            this.config = config;
            this.store = store;
        }

        /// <summary>
        /// Trims spaces and every trailing slash, then adds one, so relative URLs join with exactly
        /// one slash.
        /// </summary>
        public string BaseUrl { get { return (config.BaseUrl ?? "").Trim().TrimEnd('/') + "/"; } }

        /// <summary>
        /// Returns the group's token; force asks the server for a new one even when the stored one
        /// has not expired.
        /// </summary>
        public string GetToken(MisaApiGroup group, bool force = false)
        {
            // Publish uses the publish token; any other group uses the web token.
            string token = group == MisaApiGroup.Publish ? config.PublishToken : config.WebToken;
            DateTime? expires = group == MisaApiGroup.Publish ? config.PublishTokenExpiresAt : config.WebTokenExpiresAt;
            // The stored token is reused only when the call is not forced, the token is non-empty,
            // and a known expiry lies in the future.
            if (!force && !string.IsNullOrEmpty(token) && expires.HasValue && expires.Value > DateTime.Now)
                return token;

            var body = new JObject
            {
                ["appid"] = config.ClientId,
                ["taxcode"] = config.TaxCode,
                ["username"] = config.Username,
                ["password"] = config.Password,
            };
            // The token request goes straight to Execute with no token, so it is logged like other
            // calls but is never retried on a 401.
            MisaResponse res = Execute("GetToken", Method.POST, TokenUrl, body.ToString(Formatting.None), null, null);
            // Data may be an object holding Token (name matched case-insensitively) or a bare
            // value that is used as text; missing or null Data gives no token.
            token = res.Data == null || res.Data.Type == JTokenType.Null ? null
                  : res.Data.Type == JTokenType.Object ? (string)((JObject)res.Data).GetValue("Token", StringComparison.OrdinalIgnoreCase)
                  : res.Data.ToString();
            // The message falls back from ErrorMessage to ErrorCode to the HTTP status, for
            // example "HTTP 0" when no response arrived.
            if (!res.Success || string.IsNullOrEmpty(token))
                throw new EInvoiceProviderException(res.ErrorCode ?? "InvalidToken",
                    "Không lấy được token meInvoice: " + (res.ErrorMessage ?? res.ErrorCode ?? ("HTTP " + res.HttpStatus)), res.HttpStatus);

            // The expiry comes from the local clock, 12 hours after the fetch, not from the
            // server's answer.
            DateTime expiresAt = DateTime.Now.Add(TokenLifetime);
            if (group == MisaApiGroup.Publish) { config.PublishToken = token; config.PublishTokenExpiresAt = expiresAt; }
            else { config.WebToken = token; config.WebTokenExpiresAt = expiresAt; }
            // If saving fails, only a warning is logged; the token is still kept in config and
            // returned.
            try { store?.SaveToken(group, token, expiresAt); }
            catch (Exception ex) { log.Warn("Không lưu được token meInvoice: " + ex.Message); }
            return token;
        }

        /// <summary>
        /// Sends body (a JSON string as it is, any other object serialized) with the group's token.
        /// A 401 answer renews the token once and sends again.
        /// </summary>
        public MisaResponse Send(MisaApiGroup group, string action, Method method, string url, object body, long? logEInvoiceId = null)
        {
            // GetToken can throw before any request is sent.
            MisaResponse res = Execute(action, method, url, body, GetToken(group), logEInvoiceId);
            // Only a 401 is retried, and the second result is returned whatever it is; both
            // attempts are logged.
            if (res.HttpStatus == (int)HttpStatusCode.Unauthorized)
                res = Execute(action, method, url, body, GetToken(group, true), logEInvoiceId);
            return res;
        }

        /// <summary>Sends without a token; the body carries the credentials itself.</summary>
        public MisaResponse SendAnonymous(string action, Method method, string url, object body)
        {
            return Execute(action, method, url, body, null, null);
        }

        /// <summary>
        /// MISA returns some results as JSON text inside a string. A string that parses as JSON
        /// comes back parsed; anything else comes back as it is.
        /// </summary>
        public static JToken UnwrapJson(JToken token)
        {
            if (token == null || token.Type != JTokenType.String) return token;
            string s = ((string)token ?? "").Trim();
            // Only text starting with { or [ is parsed; "123" stays a string.
            if (s.Length == 0 || (s[0] != '{' && s[0] != '[')) return token;
            try { return JToken.Parse(s); }
            catch (JsonReaderException) { return token; }
        }

        private MisaResponse Execute(string action, Method method, string url, object body, string token, long? logEInvoiceId)
        {
            // This check runs before the try block, so a missing URL writes no log entry.
            if (string.IsNullOrWhiteSpace(config.BaseUrl))
                throw new EInvoiceProviderException("NoUrl", "Chưa nhập địa chỉ API meInvoice (URL).");

            // A null body sends no body, a string is sent unchanged, and any other object is
            // serialized with Json.NET.
            string json = body == null ? null : body as string ?? JsonConvert.SerializeObject(body);
            var res = new MisaResponse();
            var sw = Stopwatch.StartNew();
            try
            {
                // The OR adds TLS 1.2 to the process-wide protocol set and keeps any protocols
                // already enabled.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                var client = new RestClient(BaseUrl) { Timeout = TimeoutMs };
                var request = new RestRequest(url, method);
                request.AddHeader("Accept", "application/json");
                if (!string.IsNullOrEmpty(token))
                    request.AddHeader("Authorization", "Bearer " + token);
                if (json != null)
                    request.AddParameter("application/json", json, ParameterType.RequestBody);

                // Transport failures show up in ResponseStatus instead of as exceptions.
                IRestResponse response = client.Execute(request);
                // StatusCode is 0 when no response arrived; the log then stores a null status.
                res.HttpStatus = (int)response.StatusCode;
                res.RawBody = response.Content;
                // On a transport failure the envelope is not read and the body is kept only for
                // the log.
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    res.ErrorCode = "NetworkError";
                    res.ErrorMessage = response.ErrorMessage ?? response.ResponseStatus.ToString();
                    return res;
                }

                ReadEnvelope(res);
                return res;
            }
            finally
            {
                sw.Stop();
                // The finally block runs on both returns and exceptions, so every attempt that
                // passed the URL check is logged.
                WriteLog(new EInvoiceLogEntry
                {
                    EInvoiceID = logEInvoiceId,
                    ProviderCode = ProviderCode,
                    ActionName = action,
                    HttpMethod = method.ToString(),
                    EndpointUrl = BaseUrl + url,
                    RequestBody = Mask(Truncate(json, MaxBodyLog)),
                    ResponseStatusCode = res.HttpStatus == 0 ? (int?)null : res.HttpStatus,
                    ResponseBody = Mask(Truncate(res.RawBody, MaxBodyLog)),
                    IsSuccess = res.Success,
                    ErrorCode = res.ErrorCode,
                    ErrorMessage = res.ErrorMessage,
                    DurationMs = (int)sw.ElapsedMilliseconds,
                });
            }
        }

        /// <summary>
        /// Reads the {Success, ErrorCode, DescriptionErrorCode, Errors, Data} envelope. A 2xx
        /// answer counts as success unless the envelope says Success = false or carries an
        /// ErrorCode.
        /// </summary>
        private static void ReadEnvelope(MisaResponse res)
        {
            bool http2xx = res.HttpStatus >= 200 && res.HttpStatus < 300;
            JToken parsed = null;
            if (!string.IsNullOrWhiteSpace(res.RawBody))
            {
                // A body that is not JSON is treated as having no parsed value.
                try { parsed = JToken.Parse(res.RawBody); }
                catch (JsonReaderException) { parsed = null; }
            }

            // Root is set only when the body is a JSON object.
            res.Root = parsed as JObject;
            if (res.Root == null)
            {
                // A bare array or value is the data itself.
                res.Data = parsed;
                // For example, a 200 answer with the plain body OK fails to parse, so Success is
                // false and the message is the body, cut to 500 characters.
                res.Success = http2xx && (parsed != null || string.IsNullOrWhiteSpace(res.RawBody));
                if (!res.Success) res.ErrorMessage = string.IsNullOrWhiteSpace(res.RawBody) ? null : Truncate(res.RawBody, 500);
                return;
            }

            // Envelope field names are matched case-insensitively.
            JToken success = res.Root.GetValue("Success", StringComparison.OrdinalIgnoreCase);
            string code = Text(res.Root.GetValue("ErrorCode", StringComparison.OrdinalIgnoreCase));
            res.ErrorCode = code;
            // The first non-empty of the three fields becomes the message.
            res.ErrorMessage = Text(res.Root.GetValue("DescriptionErrorCode", StringComparison.OrdinalIgnoreCase))
                ?? Text(res.Root.GetValue("Errors", StringComparison.OrdinalIgnoreCase))
                ?? Text(res.Root.GetValue("Message", StringComparison.OrdinalIgnoreCase));
            res.Data = UnwrapJson(res.Root.GetValue("Data", StringComparison.OrdinalIgnoreCase));
            // A missing or non-boolean Success counts as true; only an explicit false fails.
            bool flag = success == null || success.Type != JTokenType.Boolean || (bool)success;
            // For example, 200 with {"Success":true,"ErrorCode":"X"} is still a failure.
            res.Success = http2xx && flag && string.IsNullOrEmpty(code);
        }

        private static string Text(JToken t)
        {
            // Null values, empty arrays and blank strings give null; other objects and arrays are
            // returned as compact JSON.
            if (t == null || t.Type == JTokenType.Null) return null;
            if (t.Type == JTokenType.Array && !t.HasValues) return null;
            string s = t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
            return string.IsNullOrWhiteSpace(s) ? null : s;
        }

        private void WriteLog(EInvoiceLogEntry entry)
        {
            if (store == null) return;
            // Logging errors never reach the caller.
            try { store.WriteLog(entry); }
            catch (Exception ex) { log.Warn("Không ghi được log API meInvoice: " + ex.Message); }
        }

        private string Mask(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            // Every occurrence of each non-empty secret is replaced with ***.
            foreach (var secret in new[] { config.Password, config.ClientSecret, config.AccountPassword })
                if (!string.IsNullOrEmpty(secret))
                    text = text.Replace(secret, "***");
            return text;
        }

        private static string Truncate(string s, int max)
        {
            // For example, 25000 characters with max 20000 gives the first 20000 plus "...(25000
            // ký tự)".
            return (s != null && s.Length > max) ? s.Substring(0, max) + "...(" + s.Length + " ký tự)" : s;
        }
    }
}
