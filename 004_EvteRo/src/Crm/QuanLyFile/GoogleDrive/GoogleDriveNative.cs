/*
 * Talks to Google's OAuth 2.0 and REST endpoints through raw HttpWebRequest calls. GoogleHttp
 * sends each call and retries network failures and 429/5xx statuses with exponential backoff, up
 * to four attempts. It returns HTTP error statuses as GoogleHttpResponse values instead of
 * throwing. GoogleOAuth runs the desktop loopback sign-in: it listens on a free local port, opens
 * the browser with a PKCE challenge and a random state, accepts the redirect on that port, then
 * exchanges the code for tokens through GoogleHttp.Send. Refresh raises GoogleAuthRevokedException
 * on invalid_grant. GoogleDriveSettings loads the client credentials once, and a JSON file beside
 * the application takes precedence.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Newtonsoft.Json.Linq;

namespace EvteRo.Crm.QuanLyFile.GoogleDrive
{
    /// <summary>Kết quả một lệnh gọi REST Google.</summary>
    public class GoogleHttpResponse
    {
        /// <summary>
        /// The raw status code. Send returns non-2xx responses instead of throwing, so callers
        /// check IsSuccess (200–299) and build a GoogleApiException themselves.
        /// </summary>
        public int Status { get; set; }
        public string Body { get; set; }
        public WebHeaderCollection Headers { get; set; }
        public bool IsSuccess { get { return Status >= 200 && Status < 300; } }
    }

    /// <summary>Lỗi REST Google, đi cùng HTTP status + body.</summary>
    public class GoogleApiException : Exception
    {
        public int Status { get; private set; }
        public string ResponseBody { get; private set; }

        /// <summary>
        /// The message carries the status and at most 500 characters of the body: an 800-character
        /// body appears as its first 500 characters plus an ellipsis, while ResponseBody keeps it
        /// whole.
        /// </summary>
        public GoogleApiException(string message, int status, string body)
            : base(message + " (HTTP " + status + ")" + (string.IsNullOrEmpty(body) ? "" : ": " + Trim(body)))
        {
            Status = status;
            ResponseBody = body;
        }

        private static string Trim(string s) { return s.Length > 500 ? s.Substring(0, 500) + "…" : s; }
    }

    /// <summary>
    /// HttpWebRequest + retry/backoff cho các cuộc gọi REST Google.
    /// </summary>
    internal static class GoogleHttp
    {
        /// <summary>
        /// MaxAttempts counts the first try, so a call gets at most three retries.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private const int MaxAttempts = 4;

        static GoogleHttp()
        {
            // Runs once before GoogleHttp is first used. The OR adds TLS 1.2 to the protocols the
            // process already allows instead of replacing them.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }

        /// <summary>Mã hóa "key=value&key=value" theo chuẩn form (RFC 3986 escape).</summary>
        public static string FormEncode(params string[] pairs)
        {
            // Arguments are read as key, value, key, value. A pair whose value is null is dropped,
            // and a trailing key without a value is ignored: ("a","1","b",null,"c","x y") gives
            // "a=1&c=x%20y". The token requests rely on the null rule to omit client_secret when
            // it is empty.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                if (pairs[i + 1] == null) continue;
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(pairs[i])).Append('=').Append(Uri.EscapeDataString(pairs[i + 1]));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gọi một lần + retry khi 429/5xx hoặc lỗi mạng tạm thời.
        /// </summary>
        public static GoogleHttpResponse Send(string method, string url, string accessToken,
            string contentType, string body, CancellationToken ct, WebHeaderCollection extraHeaders = null)
        {
            // The body is encoded once, outside the loop, so every attempt sends the same bytes. A
            // new HttpWebRequest is built per attempt because a request object cannot be sent
            // twice.
            byte[] payload = body == null ? null : Encoding.UTF8.GetBytes(body);

            for (int attempt = 1; ; attempt++)
            {
                // Cancellation is checked before every attempt, and Wait throws if the token fires
                // during a backoff.
                ct.ThrowIfCancellationRequested();
                GoogleHttpResponse res;
                try
                {
                    HttpWebRequest req = Create(method, url, accessToken, 100000);
                    if (extraHeaders != null)
                    {
                        foreach (string k in extraHeaders.Keys)
                            req.Headers[k] = extraHeaders[k];
                    }
                    if (payload != null)
                    {
                        req.ContentType = contentType;
                        req.ContentLength = payload.Length;
                        using (Stream s = req.GetRequestStream())
                            s.Write(payload, 0, payload.Length);
                    }
                    else if (method != "GET" && method != "DELETE")
                    {
                        req.ContentLength = 0; // POST rỗng vẫn phải có Content-Length
                    }
                    res = Read(req);
                }
                catch (WebException ex) when (ex.Response == null && attempt < MaxAttempts)
                {
                    // Only failures with no HTTP response, such as connection errors or timeouts,
                    // land here, because Read turns HTTP error statuses into a response. On the
                    // fourth attempt the filter is false and the WebException reaches the caller.
                    log.Warn("Lỗi mạng khi gọi " + Shorten(url) + ", thử lại: " + ex.Message);
                    Wait(attempt, ct);
                    continue;
                }

                // A 429 or 5xx on attempts 1 to 3 is retried. On attempt 4 the transient response
                // is returned like any other, and the caller decides how to fail.
                if (IsTransient(res.Status) && attempt < MaxAttempts)
                {
                    log.Warn("Google trả " + res.Status + " cho " + Shorten(url) + ", thử lại lần " + (attempt + 1));
                    Wait(attempt, ct);
                    continue;
                }
                return res;
            }
        }

        public static HttpWebRequest Create(string method, string url, string accessToken, int timeoutMs)
        {
            // The timeout covers both waiting for the response and each stream read or write. The
            // Authorization header is set only for a non-empty token, so the token and revoke
            // calls, which pass null, go out without one.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = method;
            req.Timeout = timeoutMs;
            req.ReadWriteTimeout = timeoutMs;
            req.UserAgent = "Adaline-QuanLyFile/1.0";
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (!string.IsNullOrEmpty(accessToken))
                req.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
            return req;
        }

        public static GoogleHttpResponse Read(HttpWebRequest req)
        {
            // A WebException for an HTTP error status still carries the response, so it is
            // unwrapped and returned as a normal result. Only exceptions without a response are
            // rethrown, and Send's retry filter depends on that.
            HttpWebResponse resp;
            try
            {
                resp = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException ex)
            {
                resp = ex.Response as HttpWebResponse;
                if (resp == null) throw;
            }
            using (resp)
            using (Stream s = resp.GetResponseStream())
            using (StreamReader r = new StreamReader(s ?? Stream.Null, Encoding.UTF8))
            {
                return new GoogleHttpResponse { Status = (int)resp.StatusCode, Body = r.ReadToEnd(), Headers = resp.Headers };
            }
        }

        public static bool IsTransient(int status)
        {
            // Only 429, 500, 502, 503 and 504 count as transient; any other status, including 501,
            // is returned at once.
            return status == 429 || status == 500 || status == 502 || status == 503 || status == 504;
        }

        public static void Wait(int attempt, CancellationToken ct)
        {
            // The delay doubles from one second per attempt, capped at 30 s, plus 0–499 ms of
            // random jitter. Attempt 1 waits 1000–1499 ms, attempt 2 waits 2000–2499 ms and
            // attempt 3 waits 4000–4499 ms.
            int ms = (int)Math.Min(30000, 1000 * Math.Pow(2, attempt - 1)) + new Random().Next(0, 500);
            // Waiting on the token's handle lets cancellation cut the sleep short. WaitOne returns
            // true only when the token is signalled, and the throw then follows.
            if (ct.WaitHandle.WaitOne(ms)) ct.ThrowIfCancellationRequested();
        }

        public static string Shorten(string url)
        {
            // Used only in log lines: it strips the query string, so "/files?a=1" is logged as
            // "/files".
            int q = url.IndexOf('?');
            return q < 0 ? url : url.Substring(0, q);
        }
    }



    /// <summary>OAuth Client ID của Adaline trên Google Cloud Console.</summary>
    public static class GoogleDriveSettings
    {
        /// <summary>
        /// Fallback credentials, used when no override file supplies a ClientId.
        /// </summary>
        private const string DefaultClientId = "YOUR_CLIENT_ID.apps.googleusercontent.com";
        private const string DefaultClientSecret = "YOUR_CLIENT_SECRET";

        /// <summary>File ghi đè Client ID ngay tại <c>AppPath</c>.</summary>
        public const string OverrideFileName = "GoogleDriveOAuth.json";

        public const string Scope = "https://www.googleapis.com/auth/drive.file";
        /// <summary>
        /// Both properties read the same lazily loaded pair, so the override file is read at most
        /// once per process, on first access to either property.
        /// </summary>
        public static string ClientId { get { return client.Value.Item1; } }
        public static string ClientSecret { get { return client.Value.Item2; } }
        public static bool IsConfigured { get { return !string.IsNullOrEmpty(ClientId); } }

        /// <summary>
        /// File nằm cạnh ứng dụng thắng Client ID mặc định. Thiếu/hỏng -> mặc định.
        /// </summary>
        private static Tuple<string, string> Load()
        {
            // Reads the JSON keys ClientId and ClientSecret from the file in TypeLoader.AppPath. A
            // file without a non-empty ClientId, or one that fails to read or parse, falls back to
            // both defaults together. A missing ClientSecret becomes an empty string, which later
            // drops client_secret from the token requests.
            try
            {
                string path = Path.Combine(PrineVo.TypeLoader.AppPath, OverrideFileName);
                if (File.Exists(path))
                {
                    JObject o = JObject.Parse(File.ReadAllText(path, Encoding.UTF8));
                    string id = (string)o["ClientId"];
                    if (!string.IsNullOrEmpty(id))
                        return Tuple.Create(id, (string)o["ClientSecret"] ?? "");
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Warn("Không đọc được " + OverrideFileName + ": " + ex);
            }
            return Tuple.Create(DefaultClientId, DefaultClientSecret);
        }
        private static readonly Lazy<Tuple<string, string>> client = new Lazy<Tuple<string, string>>(Load);
    }


    /// <param name="AccessToken">Token đính vào Google API.</param>
    /// <param name="RefreshToken">Giữ lâu dài; thiếu nó là không truy cập được.</param>
    public class GoogleTokenResult
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        /// <summary>
        /// Set by ParseToken one minute before the expiry Google reports.
        /// </summary>
        public DateTime ExpiresAtUtc { get; set; }
        /// <summary>
        /// Taken from the id_token when present; otherwise ExchangeCode fetches it from Drive
        /// about.
        /// </summary>
        public string Email { get; set; }
        /// <summary>Scope Google THỰC SỰ cấp (dấu cách tách). User có thể hủy tick quyền
        /// Drive trên màn xin phép nhưng vẫn đăng nhập được; Adaline phải phát hiện.</summary>
        public string Scope { get; set; }
    }

    /// <summary>Refresh token đã bị thu hồi: khác với lỗi mạng ở chỗ kết nối phải được dựng lại.</summary>
    public class GoogleAuthRevokedException : Exception
    {
        /// <summary>
        /// Thrown only by Refresh, when the token endpoint answers with invalid_grant.
        /// </summary>
        public GoogleAuthRevokedException(string message) : base(message) { }
    }

    /// <summary>Luồng OAuth 2.0 loopback của Google Drive gốc.</summary>
    public static class GoogleOAuth
    {
        private const string AuthEndpoint = "https://accounts.google.com/o/oauth2/v2/auth";
        private const string TokenEndpoint = "https://oauth2.googleapis.com/token";
        private const string RevokeEndpoint = "https://oauth2.googleapis.com/revoke";
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>Ghi đè khi cần.</summary>
        public static Action<string> OpenBrowser { get; set; } = url =>
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });

        /// <summary>Mở trình duyệt → chờ Google trả mã xác thực → đổi lấy token. Block tới khi xong hoặc hủy.</summary>
        public static GoogleTokenResult Authorize(CancellationToken ct, TimeSpan timeout)
        {
            // Fails before any listener or browser is opened when no ClientId is available.
            if (!GoogleDriveSettings.IsConfigured)
                throw new InvalidOperationException("Chưa cấu hình OAuth Client ID của Google Drive (GoogleDriveOAuth.json).");

            // Port 0 lets the system pick a free port on 127.0.0.1. The redirect URI is built from
            // the port actually bound, so the port is read after Start. The finally block stops
            // the listener on every outcome.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                string redirectUri = "http://127.0.0.1:" + port + "/";

                // PKCE: the verifier is 32 random bytes in base64url (43 characters), and the
                // challenge is the base64url of its SHA-256, sent with method S256. Only
                // ExchangeCode sends the verifier itself. The state is 16 random bytes that the
                // callback must echo back, and HandleClient checks it.
                string verifier = RandomBase64Url(32);
                string challenge;
                using (SHA256 sha = SHA256.Create())
                    challenge = Base64Url(sha.ComputeHash(Encoding.ASCII.GetBytes(verifier)));
                string state = RandomBase64Url(16);

                // access_type=offline together with prompt=consent asks for a refresh token on
                // every sign-in, and ExchangeCode rejects a token response without one.
                string authUrl = AuthEndpoint + "?" + GoogleHttp.FormEncode(
                    "client_id", GoogleDriveSettings.ClientId,
                    "redirect_uri", redirectUri,
                    "response_type", "code",
                    "scope", GoogleDriveSettings.Scope,
                    "code_challenge", challenge,
                    "code_challenge_method", "S256",
                    "state", state,
                    "access_type", "offline",
                    "prompt", "consent select_account");

                // OpenBrowser is a settable delegate; by default it shell-executes the URL.
                OpenBrowser(authUrl);

                // Blocks until a callback with the matching state arrives, the timeout elapses or
                // ct is cancelled.
                Dictionary<string, string> query = WaitForCallback(listener, state, ct, timeout);
                string err;
                // The callback can carry error instead of code, for example access_denied when the
                // user refuses.
                if (query.TryGetValue("error", out err))
                    throw new InvalidOperationException(err == "access_denied"
                        ? "Bạn đã từ chối cấp quyền Google Drive."
                        : "Google trả lỗi đăng nhập: " + err);
                string code;
                if (!query.TryGetValue("code", out code) || string.IsNullOrEmpty(code))
                    throw new InvalidOperationException("Không nhận được mã xác thực từ Google.");

                return ExchangeCode(code, verifier, redirectUri, ct);
            }
            finally
            {
                listener.Stop();
            }
        }

        public static GoogleTokenResult Refresh(string refreshToken, CancellationToken ct)
        {
            // An empty secret is passed as null so FormEncode drops the client_secret pair
            // entirely.
            GoogleHttpResponse res = GoogleHttp.Send("POST", TokenEndpoint, null,
                "application/x-www-form-urlencoded",
                GoogleHttp.FormEncode(
                    "client_id", GoogleDriveSettings.ClientId,
                    "client_secret", string.IsNullOrEmpty(GoogleDriveSettings.ClientSecret) ? null : GoogleDriveSettings.ClientSecret,
                    "refresh_token", refreshToken,
                    "grant_type", "refresh_token"),
                ct);
            if (!res.IsSuccess)
            {
                // Chỉ invalid_grant mới là "mất kết nối", lỗi khác (quota, sai secret) cho thử lại.
                if (res.Body != null && res.Body.Contains("invalid_grant"))
                    throw new GoogleAuthRevokedException("Kết nối Google Drive đã hết hiệu lực hoặc bị thu hồi. Vui lòng kết nối lại.");
                throw new GoogleApiException("Không làm mới được token Google", res.Status, res.Body);
            }
            GoogleTokenResult t = ParseToken(res.Body);
            // A refresh response without refresh_token keeps the token passed in, so callers can
            // store the result as it is.
            if (string.IsNullOrEmpty(t.RefreshToken)) t.RefreshToken = refreshToken;
            return t;
        }

        public static void Revoke(string token)
        {
            try
            {
                // CancellationToken.None means the retries cannot be cut short. The catch below
                // logs every failure and never rethrows.
                GoogleHttpResponse res = GoogleHttp.Send("POST", RevokeEndpoint, null,
                    "application/x-www-form-urlencoded",
                    GoogleHttp.FormEncode("token", token),
                    CancellationToken.None);
                if (!res.IsSuccess) log.Warn("Thu hồi token Google trả " + res.Status + ": " + res.Body);
            }
            catch (Exception ex)
            {
                // Ngắt cục bộ vẫn là mục tiêu chính; thu hồi chỉ là vệ sinh.
                log.Warn("Không thu hồi được token Google: " + ex);
            }
        }

        private static GoogleTokenResult ExchangeCode(string code, string verifier, string redirectUri, CancellationToken ct)
        {
            // The code is exchanged together with the PKCE verifier and the same redirect URI that
            // was sent in the authorization request.
            GoogleHttpResponse res = GoogleHttp.Send("POST", TokenEndpoint, null,
                "application/x-www-form-urlencoded",
                GoogleHttp.FormEncode(
                    "client_id", GoogleDriveSettings.ClientId,
                    "client_secret", string.IsNullOrEmpty(GoogleDriveSettings.ClientSecret) ? null : GoogleDriveSettings.ClientSecret,
                    "code", code,
                    "code_verifier", verifier,
                    "redirect_uri", redirectUri,
                    "grant_type", "authorization_code"),
                ct);
            if (!res.IsSuccess)
                throw new GoogleApiException("Không đổi được mã xác thực Google", res.Status, res.Body);

            GoogleTokenResult result = ParseToken(res.Body);
            // A later Refresh needs this token, so a sign-in without one fails here.
            if (string.IsNullOrEmpty(result.RefreshToken))
                throw new InvalidOperationException(
                    "Google không trả refresh token. Hãy gỡ quyền của ứng dụng trong tài khoản Google rồi kết nối lại.");
            // User có thể bỏ tick quyền Drive trên màn xin phép rồi vẫn bấm
            // Tiếp tục. Không kiểm tra, mọi lô sau chết HTTP 403 im lặng.
            if (result.Scope != null && !result.Scope.Contains("auth/drive"))
            {
                log.Warn("Google không cấp quyền Drive, chỉ cấp: " + result.Scope);
                throw new InvalidOperationException(
                    "Bạn chưa cho phép Adaline truy cập Google Drive. "
                    + "Vui lòng kết nối lại và bấm \"Tiếp tục\" / \"Cho phép\".");
            }
            // The email comes from the id_token when present. Otherwise one Drive about call
            // fetches it, and because that call throws on failure, a sign-in without a readable
            // email fails.
            if (string.IsNullOrEmpty(result.Email))
                result.Email = FetchEmail(result.AccessToken, ct);
            log.Info("Google cấp quyền cho " + result.Email + ": " + result.Scope);
            return result;
        }

        /// <summary>Lấy email tài khoản qua Drive about.</summary>
        private static string FetchEmail(string accessToken, CancellationToken ct)
        {
            // fields=user(emailAddress) limits the response to that one field, which is then read
            // by the path user.emailAddress.
            GoogleHttpResponse res = GoogleHttp.Send(
                "GET", "https://www.googleapis.com/drive/v3/about?fields=user(emailAddress)",
                accessToken, null, null, ct);
            if (!res.IsSuccess)
                throw new GoogleApiException("Không đọc được email tài khoản Google", res.Status, res.Body);
            string email = (string)JObject.Parse(res.Body).SelectToken("user.emailAddress");
            if (string.IsNullOrEmpty(email))
                throw new InvalidOperationException("Google không trả email của tài khoản.");
            return email;
        }

        private static GoogleTokenResult ParseToken(string json)
        {
            JObject o = JObject.Parse(json);
            GoogleTokenResult r = new GoogleTokenResult
            {

                AccessToken = (string)o["access_token"],
                RefreshToken = (string)o["refresh_token"],
                Scope = (string)o["scope"],
                ExpiresAtUtc = DateTime.UtcNow.AddSeconds(((int?)o["expires_in"] ?? 3600) - 60)
            };
            // id_token chỉ để lấy email, không dùng làm danh tính tin cậy.
            string idToken = (string)o["id_token"];
            if (!string.IsNullOrEmpty(idToken))
                r.Email = EmailFromIdToken(idToken);
            return r;
        }

        private static string EmailFromIdToken(string idToken)
        {
            try
            {
                // The claims are the second dot-separated segment, in base64url; the signature is
                // not checked.
                string[] parts = idToken.Split('.');
                if (parts.Length < 2) return null;
                string b64 = parts[1].Replace('-', '+').Replace('_', '/');
                // Pads to a multiple of four: a length of 10 gets two '=' characters, and a length
                // of 12 gets none. Any decode or parse failure is logged and yields null.
                b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
                JObject claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(b64)));
                return (string)claims["email"];
            }
            catch (Exception ex)
            {
                log.Warn("Không đọc được email trong id_token: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Chờ callback đăng nhập; kết nối lạ (preconnect) hoặc sai state được bỏ qua.
        /// </summary>
        private static Dictionary<string, string> WaitForCallback(TcpListener listener, string expectedState,
            CancellationToken ct, TimeSpan timeout)
        {
            DateTime deadline = DateTime.UtcNow + timeout;
            List<Task<Dictionary<string, string>>> pending = new List<Task<Dictionary<string, string>>>();
            // Index 0 of the wait array is always the accept task, and index n ≥ 1 maps to
            // pending[n-1]. Each connection is handled on the thread pool, so an idle or slow one,
            // such as a browser preconnect, cannot hold up the real redirect.
            Task<TcpClient> accept = listener.AcceptTcpClientAsync();
            while (true)
            {
                ct.ThrowIfCancellationRequested();
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("Hết thời gian chờ đăng nhập Google.");

                List<Task> all = new List<Task> { accept };
                all.AddRange(pending);
                // The 500 ms timeout makes WaitAny return -1, so the loop rechecks cancellation
                // and the deadline about twice a second.
                int idx = Task.WaitAny(all.ToArray(), 500);
                if (idx < 0) continue;
                if (idx == 0)
                {
                    TcpClient client;
                    // A failure to accept ends the sign-in with an InvalidOperationException.
                    try { client = accept.Result; }
                    catch (AggregateException ex)
                    { throw new InvalidOperationException("Lỗi nhận kết nối đăng nhập Google: " + ex.GetBaseException().Message); }
                    pending.Add(Task.Run(() => HandleClient(client, expectedState)));
                    // A new accept starts right away, so further connections can arrive while
                    // earlier ones are handled.
                    accept = listener.AcceptTcpClientAsync();
                }
                else
                {
                    Task<Dictionary<string, string>> done = pending[idx - 1];
                    pending.RemoveAt(idx - 1);
                    // Faulted handlers and null results are dropped, and the loop keeps waiting.
                    // Handlers still running when a result is returned are not awaited.
                    if (done.Status == TaskStatus.RanToCompletion && done.Result != null)
                        return done.Result;
                    // Kết nối bị bỏ (preconnect hoặc state sai): tiếp tục chờ.
                }
            }
        }

        /// <summary>Null = kết nối cần bỏ qua, không phải callback thật.</summary>
        private static Dictionary<string, string> HandleClient(TcpClient client, string expectedState)
        {
            using (client)
            {
                try
                {
                    // An idle connection times out after 60 s; the read then throws, and the catch
                    // below turns that into null.
                    client.ReceiveTimeout = 60000;
                    NetworkStream stream = client.GetStream();
                    string requestLine = ReadRequestHead(stream);
                    if (requestLine == null) return null;
                    string[] parts = requestLine.Split(' ');
                    // For a request line such as "GET /?state=…&code=… HTTP/1.1", the second token
                    // is the target, and the query is whatever follows '?'.
                    string target = parts.Length >= 2 ? parts[1] : "/";
                    int q = target.IndexOf('?');
                    Dictionary<string, string> query = ParseQuery(q < 0 ? "" : target.Substring(q + 1));

                    string state;
                    // There are three outcomes. A missing or different state gets a 404 and
                    // returns null, so waiting goes on. A matching state with code gets the
                    // success page. A matching state without code, for example
                    // error=access_denied, gets the failure page, but the query is still returned
                    // so Authorize can report the error.
                    bool stateOk = query.TryGetValue("state", out state) && state == expectedState;
                    bool isFinal = stateOk && query.ContainsKey("code");
                    string msg = !stateOk ? "Adaline"
                        : isFinal ? "Đã kết nối Google Drive với Adaline. Bạn có thể đóng trang này và quay lại ứng dụng."
                        : "Không kết nối được Google Drive. Bạn có thể đóng trang này và quay lại ứng dụng.";
                    WriteResponse(stream, stateOk ? 200 : 404, msg);
                    return stateOk ? query : null;
                }
                catch (Exception ex)
                {
                    log.Debug("Bỏ qua kết nối loopback: " + ex.Message);
                    return null;
                }
            }
        }

        /// <summary>Đọc tới hết header HTTP (CRLF CRLF), vì trình duyệt hay gửi thành nhiều gói.</summary>
        private static string ReadRequestHead(NetworkStream stream)
        {
            // Reads until the blank line that ends the headers, until the 16 KB buffer fills or
            // until the peer closes. It returns only the request line, without its CRLF, or all
            // the text if no CRLF was received. It returns null when the peer sent nothing.
            byte[] buf = new byte[16384];

            int total = 0;
            while (total < buf.Length)
            {
                int n = stream.Read(buf, total, buf.Length - total);
                if (n <= 0) break;
                total += n;
                // The whole received prefix is decoded again after each read, so a CRLFCRLF split
                // across two reads is still found.
                string so = Encoding.ASCII.GetString(buf, 0, total);
                if (so.Contains("\r\n\r\n")) break;
            }
            if (total == 0) return null;
            string all = Encoding.ASCII.GetString(buf, 0, total);
            int eol = all.IndexOf("\r\n", StringComparison.Ordinal);
            return eol < 0 ? all : all.Substring(0, eol);
        }

        private static void WriteResponse(NetworkStream stream, int status, string message)
        {
            string html = "<!doctype html><html><head><meta charset=\"utf-8\"><title>Adaline</title></head>"
                + "<body style=\"font-family:Segoe UI,Arial,sans-serif;padding:40px;color:#1f2933\">"
                + "<h3>" + WebUtilityEncode(message) + "</h3></body></html>";
            // Content-Length is the byte count of the UTF-8 body, not the character count, because
            // the messages contain non-ASCII letters. Connection: close matches the client being
            // disposed right after the write.
            byte[] body = Encoding.UTF8.GetBytes(html);
            string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
                + "Content-Type: text/html; charset=utf-8\r\n"
                + "Content-Length: " + body.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] head8 = Encoding.ASCII.GetBytes(head);
            stream.Write(head8, 0, head8.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        private static string WebUtilityEncode(string s) { return System.Net.WebUtility.HtmlEncode(s); }

        /// <summary>Parse query string, giữ nguyên giá trị đầu tiên khi key lặp.</summary>
        internal static Dictionary<string, string> ParseQuery(string query)
        {
            // Keys compare ordinally, the first value wins on repeats, and a key without '=' maps
            // to "": "a=1&a=2&b" gives a="1" and b="".
            Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = Unescape(eq < 0 ? pair : pair.Substring(0, eq));
                string v = eq < 0 ? "" : Unescape(pair.Substring(eq + 1));
                if (!d.ContainsKey(k)) d[k] = v;
            }
            return d;
        }

        /// <summary>
        /// '+' becomes a space before percent-decoding, so "%2B" still decodes to a literal '+'.
        /// </summary>
        private static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        private static string RandomBase64Url(int bytes)
        {
            byte[] b = new byte[bytes];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(b);
            return Base64Url(b);
        }

        private static string Base64Url(byte[] data)
        {
            // Converts standard base64 to base64url: the '=' padding is removed, '+' becomes '-'
            // and '/' becomes '_'.
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
