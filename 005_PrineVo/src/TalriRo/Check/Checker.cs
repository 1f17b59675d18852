/*
 * Decides whether this installation is licensed by combining signed license tokens saved beside
 * the program, a copy kept in the sys_Client table, and POST calls to a licensing API that has a
 * primary host and an optional fallback host. Every token, whether it comes from disk, the
 * database or an HTTP response, goes through Extract. Extract checks a two-level RSA chain for
 * protocol 2 envelopes, or a single signature for legacy base64 tokens. A verified payload becomes
 * an AppLicense held in _RemoteInfo, or lazily in _localInfo, and the public queries read
 * whichever one is active. When the saved license names a different machine ID than the current
 * one, checks send both IDs plus the saved token; SaveLicense then rewrites both files and the
 * client row and deletes the old row.
 */
using TalriRo;
using PrivoLix;
using System;
using RestSharp;
using Newtonsoft.Json;
using System.IO;
using NLog;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Data;
using C1.Win.C1FlexGrid;
using System.Globalization;
using System.Net;

namespace TalriRo.Check
{
    /// <summary>
    /// Offline-first license framework.
    /// Responsibilities are split into: transport (contact API), trust (verify signatures), storage (read/write check.dll), cache (in-memory license + hot news).
    /// </summary>
    public static class Checker
    {
        /// <summary>
        /// PEM public key used only for legacy tokens: Extract and VerifyLegacyToken check the
        /// first two '|' parts of a decoded token against it.
        /// </summary>
        private const string LegacyPublicKey = "-----BEGIN PUBLIC KEY-----\n" +
"MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAuSJZJOH2emzI3rtEuVjg\n" +
"ho+3yH9z29WxEu3s7eNdBLIZ/TfAPXyDv7/sY5Tm8qljPERWinw0ec6vGLI6zNNe\n" +
"iGEOlo3KxWbUtxf+qX926kHctopDLlQhnPmGn3oXiqXJp8LZPXOhtalrYEjtACtd\n" +
"1jrK2zWMo6BFsgKHsfQsLsmnljMkR9VdNGqOZnfl1eefbzdZNyQWmMGqyrbVRVeR\n" +
"8wRsmVhTd+GaTr1mYZHVG1I0N0s5lB64bo++pZkjRwd2ldfkzxHjWYqJqdLjutL2\n" +
"ieH+cfiUSVWKxD+uDD/sHJ9rSwdPyGRk8Eq6qCE2kWCE5ouPpz/eeMKbE/tUbrhQ\n" +
"AQIDAQAB\n" +
"-----END PUBLIC KEY-----";

        /// <summary>
        /// Root PEM key for protocol 2. It verifies only the embedded certificate of an envelope;
        /// the payload itself is verified with the key that the certificate carries.
        /// </summary>
        private const string RootPublicKeyV2 = "-----BEGIN PUBLIC KEY-----\n" +
"MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEA2Nca7+iZ5RrYYPsh05RB\n" +
"B2HzfW4ywO7qZzjFcmjGA75vzdjnzpFTb+1q8NZlXM6BadWkhrg9tmbI6Mw2YKnm\n" +
"NnwCk5RYmeG6G3q6UoBp4snzBpro1I0ULyYDzKcOxG0Qr5polLV1wUbqXRDTCDKZ\n" +
"e7cc5ktKGU/oH+aFAuU2NeZUa2TJiGB4ZV6hK0HLgLdM81flw7NJycXKtUuFViAq\n" +
"Rf9jqSx4+DwhzL418BVBJGE3pyPRm2XvWLjLDWqLOTDk+otvfAGfQNFvpuzAxF57\n" +
"xpBoTkgFbGXrHM6hH0hrT6cQUWeSyxDhMe4m8k8PDzfyC7N0Co+TVoJ6KZB4K9V0\n" +
"zQIDAQAB\n" +
"-----END PUBLIC KEY-----";

        static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// All three paths are fixed when the type initializes, from the working directory at that
        /// moment, so a later directory change does not move them.
        /// </summary>
        private static readonly string HotLineFile = Path.Combine(Directory.GetCurrentDirectory(), ".partner");
        private static readonly string LicFile = Path.Combine(Directory.GetCurrentDirectory(), "check.dll");
        /// <summary>
        /// Files are read in this order (v2 file first, then check.dll) by ReadSavedLicenseToken,
        /// so a valid v2 file wins over the legacy file.
        /// </summary>
        private static readonly string V2LicFile = Path.Combine(Directory.GetCurrentDirectory(), "check.v2.dll");

        static string CONTENT_TYPE = "Content-Type";
        static string AUTHORIZATION = "Authorization";
        static string CONTENT_JSON = "application/json";

        private static RestClient primaryClient;
        private static RestClient fallbackClient;
        /// <summary>
        /// Volatile because ExecuteApi can replace it from background work started through
        /// Utils.Run; the next request starts from whichever host last answered well.
        /// </summary>
        private static volatile RestClient client;

        /// <summary>
        /// License found locally: saved v2 token first, database record as fallback.
        /// </summary>
        static AppLicense _localInfo;

        /// <summary>
        /// Remote/current validated license cache.
        /// </summary>
        static AppLicense _RemoteInfo = null;

        /// <summary>
        /// The old machine ID detected during the current transfer check.
        /// Client upsert uses this to remove the record of the previous machine ID.
        /// </summary>
        static string _previousLicenseId;
        /// <summary>
        /// Serializes UpdateClientRecord, which can run both on the caller's thread and from the
        /// background save started by SendTrack.
        /// </summary>
        static readonly object clientRecordLock = new object();

        /// <summary>
        /// Empty until Track stores the server's FullUpdateUrl; while empty, UpdateUrl builds a
        /// default address.
        /// </summary>
        static string updateUrl = "";
        /// <summary>
        /// Last HotNews from ServerTrack or Track; when it is set, Track answers from it without a
        /// network call, and Notify prefers its text.
        /// </summary>
        static HotNews cachedData = null;

        /// <summary>
        /// True only for a named catalog on a non-local server. Attached files, the DbConfig local
        /// or MDF modes and loopback or own-machine hosts all count as not remote. Callers use the
        /// result to decide whether to contact the API before connecting and whether to send
        /// DatabaseName.
        /// </summary>
        static bool HasRemoteDatabase(System.Data.SqlClient.SqlConnectionStringBuilder current)
        {
            if (current == null || string.IsNullOrWhiteSpace(current.InitialCatalog)
                || string.IsNullOrWhiteSpace(current.DataSource)
                || !string.IsNullOrWhiteSpace(current.AttachDBFilename)
                || WelteRex.DbConfig.IsLocal || WelteRex.DbConfig.IsMdf) return false;
            var host = current.DataSource.Trim();
            // Strips the optional "tcp:" prefix before the host comparison.
            if (host.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase)) host = host.Substring(4);
            // Keeps the text before the first backslash or comma, dropping an instance name or
            // port. Example: "tcp:db1\SQL,1433" becomes "db1\SQL,1433" at the previous step and
            // "db1" here.
            host = host.Split(new char[] { '\\', ',' }, 2)[0].Trim();
            return !string.Equals(host, "(local)", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(host, "127.0.0.1", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(host, "::1", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(host, "[::1]", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Active license: the remote one when available, otherwise the local one.
        /// </summary>
        static AppLicense license => _RemoteInfo ?? _LocalInfo;

        /// <summary>
        /// Loaded once per process. The outcome, including the empty fallback license, stays
        /// cached; only a transfer in RefreshCloudHostBeforeDatabase replaces it.
        /// </summary>
        static AppLicense _LocalInfo
        {
            get
            {
                if (_localInfo == null)
                {
                    // 1) v2 file on disk (protocol 2)
                    var v2file = ReadSavedLicenseToken();
                    if (v2file != null)
                    {
                        // Passing true means a legacy token in either file is rejected here, even
                        // though ReadSavedLicenseToken accepted it.
                        var r = Extract(v2file, true);
                        if (r.Ok) { _localInfo = new AppLicense(r.Decrypted); return _localInfo; }
                    }
                    // 2) v2 license saved in the database for this machine ID.
                    try
                    {
                        // Looks up this machine's row by current ID; an exception such as an
                        // unreachable database is only logged, and the empty license is used.
                        var row = PrineVo.Db.QueryFirst<RowClientInfo>(
                            "select top 1 PublicKey from sys_Client where ClientID=@ID",
                            new object[] { "@ID", SqlDbType.NVarChar, MacID });
                        if (row != null)
                        {
                            var r = Extract(row.PublicKey, true);
                            if (r.Ok) { _localInfo = new AppLicense(r.Decrypted); return _localInfo; }
                        }
                    }
                    catch (Exception ex) { log.Warn("Saved license database lookup failed: {0}", ex.Message); }
                    // An empty-string license is cached so later reads do not repeat the disk and
                    // database lookups.
                    _localInfo = new AppLicense("");
                }
                return _localInfo;
            }
        }

        /// <summary>
        /// The active machine ID.
        /// </summary>
        private static string MacID => MachineID.ID();

        /// <summary>
        /// Guard used before any API call or client-row write. It accepts only a non-blank ID of
        /// exactly 32 characters, and any exception from MachineID.ID counts as invalid. The
        /// operation text only labels the log entry.
        /// </summary>
        private static bool HasValidMachineId(string operation)
        {
            try
            {
                var macId = MacID;
                if (!string.IsNullOrWhiteSpace(macId) && macId.Length == 32) return true;
                log.Error("{0} skipped: missing or invalid", operation);
            }
            catch (Exception ex) { log.Error("{0} skipped: failed: {1}", operation, ex.Message); }
            return false;
        }

        private static string LicenseOsInfo()
        {
            var os = MachineID.OsName;
            var userInfo = Environment.UserDomainName + "\\" + Environment.UserName;
            var user = string.IsNullOrWhiteSpace(PrineVo.CurrentUser.User) ? "" : ";" + PrineVo.CurrentUser.User;
            return string.Format("{0};{1}{2}", os, userInfo, user);
        }

        /// <summary>
        /// Decides whether a response justifies trying the other host. A missing response, a
        /// transport failure, status 0, any 3xx, 404 and any 5xx count as host problems. 2xx and
        /// other 4xx results are returned as they are, because the host answered.
        /// </summary>
        private static bool ShouldTryFallback(IRestResponse response)
        {
            if (response == null) return true;
            if (response.ResponseStatus != ResponseStatus.Completed) return true;
            var statusCode = (int)response.StatusCode;
            if (statusCode == 0 || (statusCode >= 300 && statusCode < 400) || statusCode == 404) return true;
            return statusCode >= 500;
        }

        /// <summary>
        /// Tries the current client first and then the other configured host. Example: while client
        /// is primary, a 503 leads to a retry on the fallback. If that returns 200, client becomes
        /// the fallback for later calls, and the next failure there retries on primary.
        /// </summary>
        private static IRestResponse ExecuteApi(IRestRequest request)
        {
            var first = client;
            // When no fallback is configured and client is primary, second is null, and the first
            // response is returned even if it failed.
            var second = ReferenceEquals(first, primaryClient) ? fallbackClient : primaryClient;
            IRestResponse firstResponse = null;
            try { firstResponse = first.Execute(request); }
            catch (Exception ex) { log.Warn("API {0} failed: {1}", first.BaseUrl, ex.Message); }
            if (!ShouldTryFallback(firstResponse) || second == null) return firstResponse;
            log.Warn("API {0}{1} failed (HTTP={2}, Transport={3}, Error={4}); retrying on {5}",
                first.BaseUrl, request.Resource, firstResponse == null ? 0 : (int)firstResponse.StatusCode,
                firstResponse == null ? "(none)" : (object)firstResponse.ResponseStatus,
                (firstResponse != null ? firstResponse.ErrorMessage : null) ?? "(none)", second.BaseUrl);
            IRestResponse fallbackResponse = null;
            try { fallbackResponse = second.Execute(request); }
            catch (Exception ex) { log.Warn("API {0} failed: {1}", second.BaseUrl, ex.Message); }
            // If both hosts fail, the first response is preferred so the caller logs the primary
            // problem; null comes back only when neither call produced a response.
            if (fallbackResponse == null || ShouldTryFallback(fallbackResponse))
                return firstResponse ?? fallbackResponse;
            client = second;
            log.Info("API host switched to {0}", second.BaseUrl);
            return fallbackResponse;
        }

        private static void LogApiFailure(string operation, IRestRequest request, IRestResponse response)
        {
            // The URI is built against the current client, which ExecuteApi may already have
            // switched, so the logged URL can name the host tried second.
            var url = client.BuildUri(request);
            if (response == null) { log.Warn("{0} failed: no HTTP response from {1}", operation, url); return; }
            log.Warn("{0} failed: URL={1}, ResponseURL={2}, HTTP={3}, Transport={4}, Error={5}, Exception={6}",
                operation, url, response.ResponseUri, (int)response.StatusCode, response.ResponseStatus,
                response.ErrorMessage ?? "(none)",
                response.ErrorException != null ? response.ErrorException.GetBaseException().Message : "(none)");
        }
        static Checker()
        {
            // RestSharp's .NET HTTP stack may not negotiate TLS 1.2 by default on older
            // Windows builds. Add TLS 1.2 without removing system defaults so the
            // authenticated API path still works in that environment.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            // Primary host always exists; the fallback client is created only when a fallback base
            // URL is configured, and calls start on primary.
            primaryClient = new RestClient(PrineVo.CurrentUser.Api.BASE_API);
            fallbackClient = string.IsNullOrWhiteSpace(PrineVo.CurrentUser.Api.BASE_API_FALLBACK)
                ? null : new RestClient(PrineVo.CurrentUser.Api.BASE_API_FALLBACK);
            client = primaryClient;
        }

        /// <summary>Cloud check before connecting: verifies the license and applies an updated database host.</summary>
        public static void RefreshCloudHostBeforeDatabase()
        {
            // Runs before the database connection opens, so it must not throw: every failure is
            // logged and the saved configuration stays in use.
            if (!HasValidMachineId("Cloud check")) return;
            try
            {
                var builder = WelteRex.DbConfig.Builder;
                var hasRemoteDatabase = HasRemoteDatabase(builder);
                string savedId;
                var transferring = HasLicenseIdChanged(out savedId);
                // Skips the network entirely for local databases unless a machine-ID transfer is
                // pending.
                if (!hasRemoteDatabase && !transferring) return;
                // Short 5-second timeouts keep startup from waiting long on an unreachable API.
                var request = new RestRequest(PrineVo.CurrentUser.Api.API_CHECK_V2, Method.POST) { Timeout = 5000, ReadWriteTimeout = 5000 };
                // During a transfer the old ID goes in MacAddress, the new ID in NewId, and the
                // saved token serves as proof. Otherwise only the current ID is sent, and NewId
                // and TransferProof are null.
                request.AddJsonBody(JsonConvert.SerializeObject(new
                {
                    MacAddress = transferring ? savedId : MacID,
                    NewId = transferring ? MacID : null,
                    TransferProof = transferring ? ReadSavedLicenseToken() : null,
                    LicenseProtocol = 2,
                    SoftType = AppTypes.Type,
                    Os = LicenseOsInfo(),
                    DatabaseName = hasRemoteDatabase ? builder.InitialCatalog : null
                }));
                var response = ExecuteApi(request);
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                {
                    LogApiFailure("Cloud check", request, response);
                    return;
                }

                // Only a protocol 2 envelope signed through the root certificate is accepted from
                // this endpoint.
                var result = Extract(response.Content, true);
                if (!result.Ok)
                {
                    log.Warn("Cloud check returned an invalid v2 license: {0}", result.Exception != null ? result.Exception.Message : "signature or certificate verification failed");
                    return;
                }
                
                var lookup = Newtonsoft.Json.JsonConvert.DeserializeObject<CloudHostLookup>(result.Decrypted);
                // The returned license must name the current ID; a license still bound to the old
                // ID is ignored and nothing is applied.
                if (lookup == null || !string.Equals(lookup.MacAddress, MacID, StringComparison.OrdinalIgnoreCase)) return;
                
                _RemoteInfo = new AppLicense(result.Decrypted);
                if (transferring)
                {
                    // Remembered so a later SaveLicense or RecordClientLogin deletes the
                    // sys_Client row under the old ID.
                    _previousLicenseId = savedId;
                    try
                    {
                        // The raw response content is written, not the decrypted payload, so later
                        // reads can verify it again through Extract.
                        Utils.File.Delete(V2LicFile);
                        Utils.File.GrantAccess(Directory.GetCurrentDirectory());
                        PrivoLix.Decryptor.WriteBinary(V2LicFile, response.Content);
                        log.Info("ID changed");
                    }
                    catch (Exception ex) { log.Warn("Updated could not be saved: {0}", ex.Message); }
                    // Runs even if the file write failed, so this session treats the transferred
                    // license as the local one.
                    _localInfo = _RemoteInfo;
                }

                // The database host is changed only when the license carries both a host and its
                // timestamp; DbConfig receives the timestamp with the host.
                if (!string.IsNullOrWhiteSpace(lookup.CloudHost) && lookup.CloudHostUpdatedAt.HasValue)
                {
                    WelteRex.DbConfig.ApplyCloudHostBeforeConnect(lookup.CloudHost, lookup.CloudHostUpdatedAt.Value);
                }
            }
            catch (Exception ex) { log.Warn("Using saved database: {0}", ex.Message); }
        }

        /// <summary>
        /// Returns the MacAddress from the saved license, from either protocol, or null when there
        /// is no file, verification fails or parsing throws.
        /// </summary>
        private static string ReadSavedLicenseId()
        {
            try
            {
                var saved = ReadSavedLicenseToken();
                var result = Extract(saved, false);
                if (!result.Ok) return null;
                var lookup = JsonConvert.DeserializeObject<CloudHostLookup>(result.Decrypted);
                return lookup == null ? null : lookup.MacAddress;
            }
            catch (Exception ex) { log.Warn("ReadSavedId: {0}", ex.Message); return null; }
        }

        private static string ReadPreviousLicenseId()
        {
            var savedId = ReadSavedLicenseId();
            if (string.IsNullOrWhiteSpace(savedId)) return null;
            var legacyId = MachineID.LegacyID();
            // Both branches yield the same ID apart from letter case; on a match, the casing of
            // MachineID.LegacyID is used.
            return string.Equals(savedId, legacyId, StringComparison.OrdinalIgnoreCase) ? legacyId : savedId;
        }

        /// <summary>
        /// A transfer is pending only when a saved license exists and its ID differs from the
        /// current ID, ignoring case; with no saved license the result is false and savedId is
        /// null.
        /// </summary>
        private static bool HasLicenseIdChanged(out string savedId)
        {
            savedId = ReadPreviousLicenseId();
            return !string.IsNullOrWhiteSpace(savedId) && !string.Equals(savedId, MacID, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns verified v2 license JSON saved on disk, or null.
        /// </summary>
        private static string ReadSavedLicenseToken()
        {
            // Checks the v2 file first, then the legacy file. A file that fails to read or verify
            // is skipped silently.
            foreach (var file in new[] { V2LicFile, LicFile })
            {
                if (!System.IO.File.Exists(file)) continue;
                try
                {
                    var token = PrivoLix.Decryptor.ReadBinary(file);
                    // Extract is called with false, so a verified legacy token in either file also
                    // qualifies; a JSON-quoted token is unwrapped before it is returned.
                    if (Extract(token, false).Ok)
                        return token.StartsWith("\"", StringComparison.Ordinal) ? JsonConvert.DeserializeObject<string>(token) : token;
                }
                catch (Exception) { }
            }
            return null;
        }

        /// <summary>
        /// Download URL for update paks.
        /// </summary>
        public static string UpdateUrl
        {
            get
            {
                // The URL that Track stored takes priority over anything built here.
                if (!string.IsNullOrEmpty(updateUrl)) return updateUrl;

                var url = "";
                // Debug builds use the trial manifest whatever the license says.
                if (PrineVo.CurrentUser.IsDebug)
                {
                    url = PrineVo.CurrentUser.Api.BaseDownloadUrl + "/update/trial.json";
                }
                // Outside debug, IsTrial chooses between the trial manifest and the paid manifest.
                if (string.IsNullOrEmpty(url))
                {
                    url = string.Format("{0}/{1}",
                        PrineVo.CurrentUser.Api.BaseDownloadUrl,
                        PrineVo.CurrentUser.IsTrial ? "update/trial.json" : "update/paid.json");
                }
                return url;
            }
        }

        /// <summary>
        /// PackageType 1 counts as stopped just like the Stop flag. Because license falls back to
        /// the cached local license, these properties reflect the remote result once a check has
        /// succeeded.
        /// </summary>
        public static bool IsStop() => license != null && (license.Stop || license.PackageType == 1);

        public static bool IsAutoUpdate() => license != null && license.AutoUpdate;

        /// <summary>
        /// PackageType 0 marks a trial; other values except 1 are neither trial nor stopped.
        /// </summary>
        public static bool IsTrial => license != null && license.PackageType == 0;

        public static DateTime StartDate => license == null ? DateTime.Now : license.FirstDate;

        public static DateTime EndDate => license == null ? DateTime.Now : license.EndDate;

        /// <summary>
        /// Server tracking text wins; the CurrentUser notice is used until ServerTrack or Track has
        /// cached data.
        /// </summary>
        public static string Notify => cachedData?.Notify ?? PrineVo.CurrentUser.Notify;

        /// <summary>
        /// Central verification step. The input may be JSON-quoted. A '{' start means a v2
        /// envelope, which needs Protocol 2, a certificate signed by the root key with matching
        /// SoftType, a positive LicenseId and a PublicKey, and a payload signed by that key.
        /// Anything else is a legacy base64 "data|signature|x" token, unless requireVersion2
        /// rejects it. Failures return the unpopulated result, with the exception attached when one
        /// was thrown.
        /// </summary>
        private static VerifyResult Extract(string data, bool requireVersion2 = false)
        {
            var result = new VerifyResult();
            if (string.IsNullOrWhiteSpace(data)) return result;
            try
            {
                // Responses and files can hold the token as a JSON string literal; this removes
                // the quotes and escapes first.
                if (data.StartsWith("\"", StringComparison.Ordinal))
                    data = JsonConvert.DeserializeObject<string>(data);

                if (data.StartsWith("{", StringComparison.Ordinal))
                {
                    var envelope = JsonConvert.DeserializeObject<LicenseEnvelopeV2>(data);
                    if (envelope == null || envelope.Protocol != 2)
                        return result;
                    var crypto = new RsaCrypto();
                    var rootVerification = crypto.Verify(
                        envelope.Certificate, envelope.CertificateSignature, RootPublicKeyV2);
                    if (!rootVerification.Ok) return result;
                    var certificate = JObject.Parse(rootVerification.Decrypted);
                    if (!string.Equals((string)certificate["SoftType"], AppTypes.Type, StringComparison.OrdinalIgnoreCase) ||
                        (long?)certificate["LicenseId"] <= 0 ||
                        string.IsNullOrWhiteSpace((string)certificate["PublicKey"]))
                    {
                        return result;
                    }
                    return crypto.Verify(envelope.Payload, envelope.Signature, (string)certificate["PublicKey"]);
                }
                if (requireVersion2)
                {
                    result.Exception = new InvalidDataException("Expected a v2 license envelope; received a legacy token");
                    return result;
                }
                var raw = PrivoLix.Decryptor.Base64Decode(data);
                var arr = raw.Split(new char[] { '|' });
                // Legacy tokens must split into exactly three parts; only the first two take part
                // in the check.
                if (arr.Length != 3) return result;
                return new RsaCrypto().Verify(arr[0], arr[1], LegacyPublicKey);
            }
            catch (Exception ex) { result.Exception = ex; return result; }
        }

        /// <summary>
        /// Fast path: the active license already names this machine, ignoring case. Otherwise, or
        /// if the comparison throws, a network check decides.
        /// </summary>
        public static bool IsRegistered()
        {
            try
            {
                if (license != null && license.MacAddress != null)
                {
                    var res = MacID.ToLower().Equals(license.MacAddress.ToLower());
                    if (res) return true;
                }
                return SendCheck();
            }
            catch
            {
                return SendCheck();
            }
        }

        /// <summary>
        /// Wraps DoSendCheck so network, parsing or database errors become false instead of
        /// exceptions.
        /// </summary>
        public static bool SendCheck()
        {
            try
            {
                return DoSendCheck();
            }
            catch (Exception e)
            {
                log.Error("check error: {0}", e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// Sends the license check with the current machine ID. If the machine ID changed
        /// since the saved license, the previous ID is sent together with the new one so
        /// the server can transfer the license to the new ID.
        /// </summary>
        private static bool DoSendCheck()
        {
            // Same transfer protocol as the cloud check, but without short timeouts. The
            // Authorization header carries the ID the request is made for, which is the old ID
            // during a transfer.
            if (!HasValidMachineId("License check")) return false;
            var restRequest = new RestRequest(PrineVo.CurrentUser.Api.API_CHECK_V2, Method.POST);
            string savedId;
            var transferring = HasLicenseIdChanged(out savedId);
            var dbBuilder = WelteRex.DbConfig.Builder;
            var remoteDatabase = HasRemoteDatabase(dbBuilder);
            var data = new Dictionary<string, string>();
            var requestMacId = transferring ? savedId : MacID;
            data["MacAddress"] = requestMacId;
            data["SoftType"] = AppTypes.Type;
            data["Version"] = AppTypes.Version;
            data["LicenseProtocol"] = "2";
            if (transferring)
            {
                data["NewId"] = MacID;
                data["TransferProof"] = ReadSavedLicenseToken();
            }

            if (remoteDatabase)
            {
                // Tell the API which logical database this connection uses.
                data["DatabaseName"] = dbBuilder.InitialCatalog;
            }
            data["Os"] = LicenseOsInfo();

            restRequest.AddJsonBody(JsonConvert.SerializeObject(data));
            restRequest.AddHeader(AUTHORIZATION, requestMacId);
            restRequest.AddHeader(CONTENT_TYPE, CONTENT_JSON);
            var response = ExecuteApi(restRequest);
            if (response == null) { LogApiFailure("License check", restRequest, null); return false; }
            if (response.StatusCode != HttpStatusCode.OK) { LogApiFailure("License check", restRequest, response); return false; }
            // The API response must be a v2 envelope; a legacy token is logged as invalid and the
            // check fails.
            var result = Extract(response.Content, true);
            if (!result.Ok)
            {
                log.Warn("License check returned an invalid v2 license: {0}", result.Exception != null ? result.Exception.Message : "signature or certificate verification failed");
                return false;
            }

            // _RemoteInfo is replaced before the ID comparison, so even a license for another ID
            // becomes the active license while this call returns false.
            _RemoteInfo = new AppLicense(result.Decrypted);
            if (string.Equals(MacID, _RemoteInfo.MacAddress, StringComparison.OrdinalIgnoreCase))
            {
                // The license ID matches the local machine ID: apply the cloud host and save the license.
                var lookup = JsonConvert.DeserializeObject<CloudHostLookup>(result.Decrypted);
                if (lookup != null && !string.IsNullOrWhiteSpace(lookup.CloudHost) && lookup.CloudHostUpdatedAt.HasValue)
                    WelteRex.DbConfig.ApplyCloudHostBeforeConnect(lookup.CloudHost, lookup.CloudHostUpdatedAt.Value);
                // Saving happens only for a license bound to this machine; the previous ID is
                // passed only when a transfer was requested.
                SaveLicense(response.Content, transferring ? savedId : null);
                if (transferring) log.Info("License machine ID changed: {0} -> {1}", savedId, MacID);
                return true;
            }


            return false;
        }

        /// <summary>
        /// Writes the v2 token, then refreshes the legacy check.dll, then upserts the client row.
        /// Each stage catches its own errors, so a failed file write does not stop the database
        /// update.
        /// </summary>
        private static void SaveLicense(string publicKey, string previousId = null)
        {
            try
            {
                Utils.File.GrantAccess(Directory.GetCurrentDirectory());
                Utils.File.Delete(V2LicFile);
                PrivoLix.Decryptor.WriteBinary(V2LicFile, publicKey);
            }
            catch (Exception ex) { log.Warn("V2 license could not be saved: {0}", ex.Message); }

            // The legacy token for the current ID is fetched even when check.dll names another ID;
            // a null result here means check.dll is left unchanged.
            var token = FetchLegacyLicense(MacID);
            var oldFileId = ReadLegacyFileId();
            string tokenToSave = null;
            if (token != null)
            {
                // When check.dll belongs to a different ID, the file gets that ID's legacy token
                // rather than the current one. Example: file ID A, current ID B; the file is
                // rewritten with A's token, and it is skipped if that fetch returns null.
                tokenToSave = !string.IsNullOrWhiteSpace(oldFileId) && !string.Equals(oldFileId, MacID, StringComparison.OrdinalIgnoreCase)
                    ? FetchLegacyLicense(oldFileId)
                    : token;
            }
            try
            {
                if (tokenToSave != null)
                {
                    Utils.File.Delete(LicFile);
                    PrivoLix.Decryptor.WriteBinary(LicFile, tokenToSave);
                }
            }
            catch (Exception ex) { log.Warn("Legacy license could not be saved: {0}", ex.Message); }

            // Update this machine's client record in the database.
            UpdateClientRecord(token, publicKey, previousId ?? _previousLicenseId);
        }

        /// <summary>
        /// Desktop clients call this after a user opens an existing database.
        /// The client record is updated only when a valid saved license matches the current machine ID.
        /// </summary>
        public static void RecordClientLogin(string userName)
        {
            if (!HasValidMachineId("Client login")) return;
            var token = ReadSavedLicenseToken();
            var result = Extract(token, false);
            if (!result.Ok || !string.Equals(new AppLicense(result.Decrypted).MacAddress, MacID, StringComparison.OrdinalIgnoreCase))
            {
                log.Warn("Client login could not update sys_Client: no valid license for the current ID");
                return;
            }
            // The token is passed only as the fallback key, so an existing row keeps its PublicKey
            // and only a newly inserted row gets this token.
            UpdateClientRecord(null, token, _previousLicenseId, userName);
        }

        /// <summary>
        /// Upserts this machine's sys_Client row and removes the row of a previous ID in one
        /// transaction. Any error rolls back and is then logged, never thrown to the caller.
        /// </summary>
        private static void UpdateClientRecord(string legacyPublicKey, string fallbackPublicKey, string previousId, string userName = null)
        {
            lock (clientRecordLock)
            {
                try
            {
                using (var exec = PrineVo.Db.Executor())
                {
                    exec.BeginTransaction();
                    try
                    {
                        var dt = exec.ExecQuery_ReturnTable("select * from sys_Client where ClientID=@ID",
                            new object[] { "@ID", SqlDbType.NVarChar, MacID });
                        // With no existing row, a new one is added so Rows[0] below always exists;
                        // its key is the legacy token when given, otherwise the fallback.
                        if (dt.Rows.Count == 0)
                        {
                            var newRow = dt.NewRow();
                            newRow["PublicKey"] = legacyPublicKey ?? fallbackPublicKey;
                            dt.Rows.Add(newRow);
                        }

                        var row = dt.Rows[0];
                        row["ClientID"] = MacID;
                        row["UserDomain"] = Environment.UserDomainName;
                        row["SoftType"] = AppTypes.Type;
                        row["Version"] = AppTypes.Version;
                        row["Os"] = MachineID.OsName;
                        var activeUser = userName ?? PrineVo.CurrentUser.User;
                        if (!string.IsNullOrWhiteSpace(activeUser))
                            row["LastUserName"] = activeUser;
                        row["LastLogin"] = DateTime.Now;
                        // Refresh PublicKey in DB only when a fresh legacy license is available.
                        if (legacyPublicKey != null)
                            row["PublicKey"] = legacyPublicKey;

                        // Pushes the added or changed row back; the broad select only serves as
                        // the table shape for the update.
                        exec.UpdateTable("select * from sys_Client", dt);
                        // Deletes the old row only when it names a different ID than the current
                        // one, so a plain check never deletes its own row.
                        if (!string.IsNullOrWhiteSpace(previousId) && !string.Equals(previousId, MacID, StringComparison.OrdinalIgnoreCase))
                            exec.Execute("delete from sys_Client where ClientID=@ID", new { ID = previousId });
                        exec.Commit();
                    }
                    catch { exec.Rollback(); throw; }
                }
            }
            catch (Exception ex) { log.Warn("Client record could not be updated: {0}", ex.Message); }
            }
        }

        /// <summary>
        /// Machine ID stored in the legacy check.dll.
        /// </summary>
        private static string ReadLegacyFileId()
        {
            // check.dll can hold either a v2 envelope or a legacy token; the matching verifier is
            // chosen by the first character after unquoting.
            if (!System.IO.File.Exists(LicFile)) return null;
            try
            {
                var enc = PrivoLix.Decryptor.ReadBinary(LicFile);
                if (enc.StartsWith("\"", StringComparison.Ordinal)) enc = JsonConvert.DeserializeObject<string>(enc);
                var result = enc.StartsWith("{", StringComparison.Ordinal) ? Extract(enc, true) : VerifyLegacyToken(enc);
                return result.Ok ? (string)JObject.Parse(result.Decrypted)["MacAddress"] : null;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Asks the legacy API_CHECK endpoint for a token, with 5-second timeouts. A token is
        /// returned only if its signature verifies and its payload names exactly the requested ID
        /// and this SoftType; otherwise null, including on any exception.
        /// </summary>
        private static string FetchLegacyLicense(string macAddress)
        {
            try
            {
                var restRequest = new RestRequest(PrineVo.CurrentUser.Api.API_CHECK, Method.POST) { Timeout = 5000, ReadWriteTimeout = 5000 };
                restRequest.AddJsonBody(JsonConvert.SerializeObject(new { MacAddress = macAddress, SoftType = AppTypes.Type }));
                var response = ExecuteApi(restRequest);
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                {
                    LogApiFailure("Legacy license check", restRequest, response);
                    return null;
                }
                var token = response.Content;
                if (token.StartsWith("\"", StringComparison.Ordinal)) token = JsonConvert.DeserializeObject<string>(token);
                var verified = VerifyLegacyToken(token);
                if (!verified.Ok) return null;
                var info = JObject.Parse(verified.Decrypted);
                return string.Equals((string)info["MacAddress"], macAddress, StringComparison.OrdinalIgnoreCase)
                    && string.Equals((string)info["SoftType"], AppTypes.Type, StringComparison.OrdinalIgnoreCase)
                    ? token : null;
            }
            catch (Exception ex) { log.Warn("Legacy license check failed: {0}", ex.Message); return null; }
        }

        /// <summary>
        /// Any decoding or verification exception becomes the unpopulated result instead of
        /// propagating.
        /// </summary>
        private static VerifyResult VerifyLegacyToken(string token)
        {
            try
            {
                var raw = PrivoLix.Decryptor.Base64Decode(token);
                var arr = raw.Split(new char[] { '|' });
                return arr.Length == 3 ? new RsaCrypto().Verify(arr[0], arr[1], LegacyPublicKey) : new VerifyResult();
            }
            catch (Exception) { return new VerifyResult(); }
        }

        [Obsolete("Only use in Sydara app")]
        public static void ServerTrack()
        {
            // Refreshes cachedData in the background; readers of Notify or Track see the old value
            // until it completes.
            Utils.Run(() => { cachedData = SendTrack(); });
        }

        [Obsolete("Only use in Sydara app")]
        public static void Track(Action<HotNews> action)
        {
            // With cached data, the callback runs synchronously on the caller's thread; otherwise
            // it runs later from the work passed to Utils.Run.
            if (cachedData != null)
            {
                updateUrl = cachedData.FullUpdateUrl;
                action(cachedData);
                return;
            }
            Utils.Run(() =>
            {
                var res = SendTrack();
                // Updates the URL used by UpdateUrl before the callback, so the callback already
                // sees the server's address.
                updateUrl = res.FullUpdateUrl;
                action(res);
            });
        }

        public static CompanyInfo Company { get; private set; }

        public static string CompanyLabel
        {
            get
            {
                // The "company - phone" text is cut to 70 characters before the trial suffix is
                // added, so trial labels can be longer than 70.
                var ret = Company.Company + " - " + Company.Tel;
                ret = ret.Substring(0, Math.Min(ret.Length, 70));
                if (PrineVo.CurrentUser.IsTrial)
                {
                    ret = ret + " - miễn phí";
                }
                return ret;
            }
        }

        /// <summary>
        /// Sends the tracking report and returns news for display. Every failure falls back to the
        /// hotline saved on disk, with Stop copied from the active license.
        /// </summary>
        private static HotNews SendTrack()
        {
            if (!HasValidMachineId("License track"))
            {
                return LoadHotLine();
            }

            // Reloads company details from the database so the report carries current contact
            // data.
            GetCompany(true);
            var data = new Dictionary<string, string>();

            data["MacAddress"] = MacID;
            data["SoftType"] = AppTypes.Type;
            data["LicenseProtocol"] = "2";

            // Debug builds send fixed placeholder contact fields instead of the company's real
            // details.
            if (PrineVo.CurrentUser.IsDebug)
            {
                var os = MachineID.OsName;
                data["Company"] = "SydaraDev|" + Company.Company;
                data["Email"] = "SydaraDev@devmail.example";
                data["Phone"] = "SydaraDev_" + os;
                data["Address"] = "SydaraDev_" + os;
            }
            else
            {
                data["Company"] = Company.Company + "_" + Company.DonViKinhDoanh;
                data["Email"] = Company.Email;
                data["Phone"] = Company.Tel;
                data["Address"] = Company.Address;
            }
            data["Version"] = AppTypes.Version;
            data["Os"] = LicenseOsInfo();
            try
            {
                var jsonData = JsonConvert.SerializeObject(data);
                var restRequest = new RestRequest(PrineVo.CurrentUser.Api.API_TRACK_V2, Method.POST);
                restRequest.AddJsonBody(jsonData);
                restRequest.AddHeader(AUTHORIZATION, data["MacAddress"]);
                restRequest.AddHeader(CONTENT_TYPE, CONTENT_JSON);
                var response = ExecuteApi(restRequest);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    LogApiFailure("License track", restRequest, response);
                    var hotline = LoadHotLine();
                    hotline.Stop = license.Stop;
                    return hotline;
                }
                // The tracking response is a dictionary whose PublicKey entry carries the v2
                // license envelope.
                var ret = new HotNews(JsonConvert.DeserializeObject<Dictionary<string, object>>(response.Content));
                var trackRes = Extract(ret.PublicKey, true);
                if (!trackRes.Ok)
                {
                    log.Warn("License track returned an invalid v2 license: {0}", trackRes.Exception != null ? trackRes.Exception.Message : "signature or certificate verification failed");
                    var hotline = LoadHotLine();
                    hotline.Stop = license.Stop;
                    return hotline;
                }
                // A valid tracked license becomes the active license, and its Stop flag is copied
                // onto the returned news.
                _RemoteInfo = new AppLicense(trackRes.Decrypted);
                ret.Stop = license.Stop;
                // Saving the license (network plus database) and the hotline runs in the
                // background so the caller gets the news without waiting.
                Utils.Run(() =>
                {
                    SaveLicense(ret.PublicKey);
                    SaveHotLine(ret.Website, ret.HotLine);
                });
                return ret;
            }
            catch
            {
                var hotline = LoadHotLine();
                hotline.Stop = license.Stop;
                return hotline;
            }
        }

        /// <summary>
        /// Time comes from the HTTP Date header of a public site. AssumeUniversal makes the GMT
        /// value convert to local time. Any failure falls back to the local clock, and the callback
        /// runs from the Utils.Run work.
        /// </summary>
        public static void GetCurrentTime(Action<DateTime> action)
        {
            Utils.Run(() =>
            {
                try
                {
                    using (var response = System.Net.WebRequest.Create("https://www.google.com").GetResponse())
                    {
                        var cur = DateTime.ParseExact(response.Headers["date"],
                            "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                            CultureInfo.InvariantCulture.DateTimeFormat,
                            DateTimeStyles.AssumeUniversal);
                        // Runs a license check here only if no license is active.
                        if (license == null) SendCheck();
                        action(cur);
                    }
                }
                catch
                {
                    action(DateTime.Now);
                }
            });
        }

        /// <summary>
        /// Reloads company data, posts a registration, then confirms through IsRegistered, which
        /// may make a further license check.
        /// </summary>
        public static bool Register()
        {
            var cur = GetCompany(true);
            Register(cur);
            return IsRegistered();
        }

        /// <summary>
        /// Returns true regardless of whether the registration request succeeded.
        /// </summary>
        public static bool FirstRegister(string companyName, string addres, string tel, string email)
        {
            var cur = new CompanyInfo() { Company = companyName, Address = addres, Tel = tel, Email = email };
            Register(cur);
            return true;
        }

        public static void Register(CompanyInfo company)
        {
            if (!HasValidMachineId("License registration")) return;
            var data = new Dictionary<string, string>();
            data["MacAddress"] = MacID;
            data["SoftType"] = AppTypes.Type;
            // The business-unit suffix is appended only when it is non-empty, as "company_unit".
            data["Company"] = company.Company + ((string.IsNullOrEmpty(company.DonViKinhDoanh)) ? "" : "_" + company.DonViKinhDoanh);
            data["Email"] = company.Email;
            data["Phone"] = company.Tel;
            data["Address"] = company.Address;
            data["Version"] = AppTypes.Version;
            data["Os"] = LicenseOsInfo();
            data["LicenseProtocol"] = "2";
            var jsonData = JsonConvert.SerializeObject(data);
            var restRequest = new RestRequest(PrineVo.CurrentUser.Api.API_REGISTER_V2, Method.POST);
            restRequest.AddJsonBody(jsonData);
            restRequest.AddHeader(AUTHORIZATION, MacID);
            restRequest.AddHeader(CONTENT_TYPE, CONTENT_JSON);
            try
            {
                // The response is only logged on failure; network exceptions are swallowed, so the
                // caller learns nothing here.
                var response = ExecuteApi(restRequest);
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                    LogApiFailure("License registration", restRequest, response);
            }
            catch { }
        }

        public static ToolDatabase.ConnectResult CanConnectToDatabase
        {
            get
            {
                // A missing connection string is reported as success with NotConfigured set, so
                // callers can prompt for setup instead of showing an error.
                if (string.IsNullOrEmpty(WelteRex.DbConfig.ConnectionString))
                {
                    return new ToolDatabase.ConnectResult() { Success = true, NotConfigured = true, Message = "Vui lòng thiết lập cấu hình dữ liệu" };
                }
                try
                {
                    // A successful query also caches the company details for later label and
                    // tracking use.
                    var _company = PrineVo.Db.QueryFirst<CompanyInfo>("Select top 1 Company,Address,Email,Tel,DonViKinhDoanh from CompanyInfo");
                    Company = _company;
                    LoadedCompany = true;
                    return new ToolDatabase.ConnectResult() { Success = true };
                }
                catch (Exception ex)
                {
                    return new ToolDatabase.ConnectResult() { Success = false, Message = "Lỗi kết nối tới server dữ liệu, vui lòng kiểm tra: " + ex.Message };
                }
            }
        }

        static bool LoadedCompany = false;

        /// <summary>
        /// With force set, or when nothing is cached, the company row is reloaded. If no row
        /// exists, a placeholder named with the machine ID is returned; it is not marked loaded, so
        /// the next call queries again. A forced load that finds no row queries twice.
        /// </summary>
        public static CompanyInfo GetCompany(bool force = true)
        {
            if (force)
            {
                LoadFromDb();
            }
            if (Company != null && LoadedCompany)
            {
                return Company;
            }
            LoadFromDb();
            if (Company == null)
            {
                Company = new CompanyInfo() { Company = MacID };
                return Company;
            }
            LoadedCompany = true;
            return Company;
        }

        /// <summary>
        /// LoadedCompany follows whether the query returned a row; a query exception propagates to
        /// the caller.
        /// </summary>
        private static void LoadFromDb()
        {
            Company = PrineVo.Db.QueryFirst<CompanyInfo>("Select top 1 Company,Address,Email,Tel,DonViKinhDoanh from CompanyInfo");
            LoadedCompany = Company != null;
        }

        /// <summary>
        /// Stores only website and hotline as base64-encoded JSON in the .partner file; write
        /// errors are ignored.
        /// </summary>
        private static void SaveHotLine(string website, string hotline)
        {
            try
            {
                var v = new HotNews() { Website = website, HotLine = hotline };
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(v);
                System.IO.File.WriteAllText(HotLineFile, PrivoLix.Decryptor.Base64Encode(json));
            }
            catch { }
        }

        /// <summary>
        /// A missing, unreadable or malformed file yields an empty HotNews, so callers always get
        /// an object.
        /// </summary>
        private static HotNews LoadHotLine()
        {
            try
            {
                var json = PrivoLix.Decryptor.Base64Decode(System.IO.File.ReadAllText(HotLineFile));
                return Newtonsoft.Json.JsonConvert.DeserializeObject<HotNews>(json);
            }
            catch
            {
                return new HotNews();
            }
        }

        /// <summary>
        /// Shape of a protocol 2 token: a certificate signed by the root key, and a payload signed
        /// by the key inside that certificate.
        /// </summary>
        private sealed class LicenseEnvelopeV2
        {
            public int Protocol { get; set; }
            public string Certificate { get; set; }
            public string CertificateSignature { get; set; }
            public string Payload { get; set; }
            public string Signature { get; set; }
        }

        /// <summary>
        /// Subset of the verified license payload that checks read: the bound machine ID and an
        /// optional database host with its update time.
        /// </summary>
        private sealed class CloudHostLookup
        {
            public string MacAddress { get; set; }
            public string CloudHost { get; set; }
            public DateTime? CloudHostUpdatedAt { get; set; }
        }
    }
}
