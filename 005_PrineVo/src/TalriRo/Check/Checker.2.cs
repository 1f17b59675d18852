/*
 * Determines the application's license state by posting the machine identifier to a licensing API
 * and checking the signed tokens it returns against two embedded PEM public keys. Verified results
 * are cached in static fields: `_localInfo` is read lazily from encrypted files in the working
 * directory or from the sys_Client table, and `_RemoteInfo` is set by network calls and takes
 * precedence through `license`. When the identifier recorded in a saved token differs from the
 * current one, requests send the old identifier plus the saved token so the server can move the
 * license, and accepted responses are written back to files and the database. Track, register and
 * company calls also cache hotline and company details for display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;

using System.Management;
using Newtonsoft.Json;
using RestSharp;
using System.Net;
using TalriRo;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Threading;
using NLog;


namespace TalriRo.Check
{
    public static class Checker
    {
        /// <summary>
        /// Verifies the older token format, a base64 text of three '|'-separated parts whose first
        /// two are checked here.
        /// </summary>
        private const string LegacyPublicKey = "-----BEGIN PUBLIC KEY-----\r\nMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAuSJZJOH2emzI3rtEuVjg\r\nho+3yH9z29WxEu3s7eNdBLIZ/TfAPXyDv7/sY5Tm8qljPERWinw0ec6vGLI6zNNe\r\niGEOlo3KxWbUtxf+qX926kHctopDLlQhnPmGn3oXiqXJp8LZPXOhtalrYEjtACtd\r\n1jrK2zWMo6BFsgKHsfQsLsmnljMkR9VdNGqOZnfl1eefbzdZNyQWmMGqyrbVRVeR\r\n8wRsmVhTd+GaTr1mYZHVG1I0N0s5lB64bo++pZkjRwd2ldfkzxHjWYqJqdLjutL2\r\nieH+cfiUSVWKxD+uDD/sHJ9rSwdPyGRk8Eq6qCE2kWCE5ouPpz/eeMKbE/tUbrhQ\r\nAQIDAQAB\r\n-----END PUBLIC KEY-----";
        /// <summary>
        /// Verifies only the certificate inside a v2 envelope; that certificate supplies the
        /// per-license public key that then verifies the payload, so this is the only v2 key
        /// embedded.
        /// </summary>
        private const string RootPublicKeyV2 = "-----BEGIN PUBLIC KEY-----\r\nMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEA2Nca7+iZ5RrYYPsh05RB\r\nB2HzfW4ywO7qZzjFcmjGA75vzdjnzpFTb+1q8NZlXM6BadWkhrg9tmbI6Mw2YKnm\r\nNnwCk5RYmeG6G3q6UoBp4snzBpro1I0ULyYDzKcOxG0Qr5polLV1wUbqXRDTCDKZ\r\ne7cc5ktKGU/oH+aFAuU2NeZUa2TJiGB4ZV6hK0HLgLdM81flw7NJycXKtUuFViAq\r\nRf9jqSx4+DwhzL418BVBJGE3pyPRm2XvWLjLDWqLOTDk+otvfAGfQNFvpuzAxF57\r\nxpBoTkgFbGXrHM6hH0hrT6cQUWeSyxDhMe4m8k8PDzfyC7N0Co+TVoJ6KZB4K9V0\r\nzQIDAQAB\r\n-----END PUBLIC KEY-----";

        static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// These paths are resolved once, against the working directory at type initialization.
        /// </summary>
        static readonly string HotLineFile = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), ".partner");
        static readonly string LicFile = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "check.dll");
        /// <summary>
        /// Holds the v2 envelope; ReadSavedLicenseToken tries this file before LicFile, which holds
        /// the legacy token.
        /// </summary>
        static readonly string V2LicFile = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "check.v2.dll");

        static string CONTENT_TYPE = "Content-Type";
        static string AUTHORIZATION = "Authorization";
        static string CONTENT_JSON = "application/json";

        /// <summary>
        /// Shared by every request in this class; LogApiFailure also uses it to rebuild the full
        /// request URI.
        /// </summary>
        static RestClient client = new RestClient(PrineVo.CurrentUser.Api.BASE_API);
        /// <summary>
        /// Cache filled by _LocalInfo from disk or database. RefreshCloudHostBeforeDatabase may
        /// overwrite it after an identifier transfer.
        /// </summary>
        static AppLicense _localInfo = null;
        /// <summary>
        /// Set by each successful network verification; once set it overrides _localInfo in
        /// `license`.
        /// </summary>
        static AppLicense _RemoteInfo = null;

        /// <summary>
        /// Filled from track data; UpdateUrl returns it whenever it is non-empty.
        /// </summary>
        static string updateUrl = "";
        /// <summary>
        /// Result of the background ServerTrack call, reused by Track once available.
        /// </summary>
        static HotNews cachedData = null;


        /// <summary>
        /// True only for a SQL Server configuration with both a catalog and a data source, no
        /// attached file, neither DbConfig flag set, and a host that is not this machine. Example:
        /// "tcp:db01\SQL2019,1433" loses its "tcp:" prefix, yields host "db01", and counts as
        /// remote; "localhost,1433" yields "localhost" and does not.
        /// </summary>
        private static bool HasRemoteDatabase(System.Data.SqlClient.SqlConnectionStringBuilder current)
        {
            if (current == null || string.IsNullOrWhiteSpace(current.InitialCatalog)
                || string.IsNullOrWhiteSpace(current.DataSource) || !string.IsNullOrWhiteSpace(current.AttachDBFilename)
                || WelteRex.DbConfig.IsLocal || WelteRex.DbConfig.IsMdf) return false;
            string dataSource = current.DataSource.Trim();
            if (dataSource.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase)) dataSource = dataSource.Substring(4);
            // Splitting into at most two parts on the first '\' or ',' keeps just the host,
            // dropping an instance name or port.
            string host = dataSource.Split(new char[] { '\\', ',' }, 2)[0].Trim();
            return !(string.Equals(host, "(local)", StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, "127.0.0.1", StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, "::1", StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, "[::1]", StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, System.Environment.MachineName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Prefers the network-verified license; _LocalInfo assigns a new object on every path it
        /// completes, so this yields a license object rather than null when it returns.
        /// </summary>
        static AppLicense license
        {
            get
            {
                return _RemoteInfo != null ? _RemoteInfo : _LocalInfo;
            }
        }
        /// <summary>
        /// Tries the saved file token, then the sys_Client PublicKey for the current identifier,
        /// then an empty license. Both sources must pass v2 verification. The result is cached even
        /// when empty, so a file written later is not re-read here.
        /// </summary>
        static AppLicense _LocalInfo
        {
            get
            {
                if (_localInfo == null)
                {
                    string savedToken = ReadSavedLicenseToken();
                    if (savedToken != null)
                    {
                        var saved = Extract(savedToken, true);
                        if (saved.Ok)
                        {
                            _localInfo = new AppLicense(saved.Decrypted);
                            return _localInfo;
                        }
                    }
                    try
                    {
                        // Database errors are only logged, so a missing table or connection still
                        // ends in the empty-license fallback.
                        var saved = PrineVo.Db.QueryFirst<RowClientInfo>("select top 1 PublicKey from sys_Client where ClientID=@ID",
                            new object[] { "@ID", SqlDbType.NVarChar, MacID });
                        if (saved != null)
                        {
                            var result = Extract(saved.PublicKey, true);
                            if (result.Ok)
                            {
                                _localInfo = new AppLicense(result.Decrypted);
                                return _localInfo;
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        log.Warn("Saved license database lookup failed: {0}", x.Message);
                    }
                    _localInfo = new AppLicense("");
                }
                return _localInfo;
            }
        }

        /// <summary>
        /// Recomputed on every access; nothing here caches the identifier.
        /// </summary>
        static string MacID
        {
            get
            {
                return MachineID.ID();
            }
        }
        /// <summary>
        /// Accepts only a non-blank 32-character identifier. An exception thrown while computing it
        /// is logged and also counts as invalid, so callers skip their network work instead of
        /// failing.
        /// </summary>
        private static bool HasValidMachineId(string operation)
        {
            try
            {
                string id = MacID;
                if (!string.IsNullOrWhiteSpace(id) && id.Length == 32) return true;
                log.Error("{0} skipped: missing or invalid", operation);
            }
            catch (Exception x)
            {
                log.Error("{0} skipped: failed: {1}", operation, x.Message);
            }
            return false;
        }
        /// <summary>
        /// Produces "OS;DOMAIN\USER" and appends ";APPUSER" only when an application user is signed
        /// in.
        /// </summary>
        private static string LicenseOsInfo()
        {
            string os = MachineID.OsName, domain = Environment.UserDomainName + "\\" + Environment.UserName;
            string user = string.IsNullOrWhiteSpace(PrineVo.CurrentUser.User) ? "" : ";" + PrineVo.CurrentUser.User;
            return string.Format("{0};{1}{2}", os, domain, user);
        }
        /// <summary>
        /// Logs the resolved request URI plus HTTP status, transport status and the innermost
        /// exception message; a null response gets a shorter message.
        /// </summary>
        private static void LogApiFailure(string operation, IRestRequest request, IRestResponse response)
        {
            Uri requestUri = client.BuildUri(request);
            if (response == null)
            {
                log.Warn("{0} failed: no HTTP response from {1}", operation, requestUri);
                return;
            }
            log.Warn("{0} failed: URL={1}, ResponseURL={2}, HTTP={3}, Transport={4}, Error={5}, Exception={6}",
                operation, requestUri, response.ResponseUri, (int)response.StatusCode,
                response.ResponseStatus, response.ErrorMessage ?? "(none)",
                response.ErrorException?.GetBaseException().Message ?? "(none)");
        }
        /// <summary>
        /// Meant to run before the database connection. It contacts the server only when the
        /// configured database is remote or the saved license belongs to another identifier. The
        /// response must be a v2 envelope whose payload names the current identifier. If it carries
        /// a cloud host with a timestamp, DbConfig is updated. Every exception is logged and
        /// swallowed, so startup continues with the saved database settings.
        /// </summary>
        public static void RefreshCloudHostBeforeDatabase()
        {
            if (!HasValidMachineId("Cloud check")) return;
            try
            {
                var cfg = WelteRex.DbConfig.Builder;
                bool hasRemote = HasRemoteDatabase(cfg);
                string savedId;
                bool changed = HasLicenseIdChanged(out savedId);
                if (!hasRemote && !changed) return;

                // Timeouts are in milliseconds, capping the startup delay at about five seconds
                // per phase.
                var request = new RestRequest(PrineVo.CurrentUser.Api.API_CHECK_V2, Method.POST)
                { Timeout = 5000, ReadWriteTimeout = 5000 };
                // During a transfer MacAddress carries the old identifier, NewMacAddress the
                // current one, and Proof the saved token. Otherwise only the current identifier is
                // sent.
                request.AddJsonBody(JsonConvert.SerializeObject(new
                {
                    MacAddress = changed ? savedId : MacID,
                    NewMacAddress = changed ? MacID : null,
                    Proof = changed ? ReadSavedLicenseToken() : null,
                    LicenseProtocol = 2,
                    SoftType = AppTypes.Type,
                    Os = LicenseOsInfo(),
                    DatabaseName = hasRemote ? cfg.InitialCatalog : null
                }));
                var response = client.Execute(request);
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                {
                    LogApiFailure("Cloud check", request, response);
                    return;
                }

                var result = Extract(response.Content, true);
                if (!result.Ok)
                {
                    log.Warn("Cloud check returned an invalid v2 license: {0}",
                        result.Exception?.Message ?? "signature or certificate verification failed");
                    return;
                }
                var cloud = JsonConvert.DeserializeObject<CloudHostLookup>(result.Decrypted);
                // After a transfer the server's payload must already name the new identifier, or
                // the response is ignored.
                if (cloud == null || !string.Equals(cloud.MacAddress, MacID, StringComparison.OrdinalIgnoreCase)) return;

                // A failed file write does not undo this assignment, so the in-memory license
                // still reflects the transfer.
                _RemoteInfo = new AppLicense(result.Decrypted);
                if (changed)
                {
                    try
                    {
                        Utils.File.Delete(V2LicFile);
                        Utils.File.GrantAccess(Environment.CurrentDirectory);
                        PrivoLix.Decryptor.WriteBinary(V2LicFile, response.Content);
                        log.Info("ID changed");
                    }
                    catch (Exception x)
                    {
                        log.Warn("Updated could not be saved: {0}", x.Message);
                    }
                    // Keeps _LocalInfo in line with the transferred license so later reads do not
                    // fall back to the cached old one.
                    _localInfo = _RemoteInfo;
                }
                if (!string.IsNullOrWhiteSpace(cloud.CloudHost) && cloud.CloudHostUpdatedAt.HasValue)
                    WelteRex.DbConfig.ApplyCloudHostBeforeConnect(cloud.CloudHost, cloud.CloudHostUpdatedAt.Value);
            }
            catch (Exception x) { log.Warn("Using saved database: {0}", x.Message); }
        }
        /// <summary>
        /// Uses Extract without requiring v2, so a legacy token can also supply the identifier. A
        /// missing file yields a null token, which Extract rejects, so the result is null.
        /// </summary>
        private static string ReadSavedLicenseId()
        {
            try
            {
                string token = ReadSavedLicenseToken();
                var result = Extract(token);
                if (!result.Ok) return null;
                var lookup = JsonConvert.DeserializeObject<CloudHostLookup>(result.Decrypted);
                return lookup == null ? null : lookup.MacAddress;
            }
            catch (Exception x) { log.Warn("ReadSavedId: {0}", x.Message); return null; }
        }
        /// <summary>
        /// The comparison only changes casing: when the two identifiers match ignoring case, the
        /// form produced by MachineID.LegacyID() is returned.
        /// </summary>
        private static string ReadPreviousLicenseId()
        {
            string savedId = ReadSavedLicenseId();
            if (string.IsNullOrWhiteSpace(savedId)) return null;
            string legacyId = MachineID.LegacyID();
            return string.Equals(savedId, legacyId, StringComparison.OrdinalIgnoreCase) ? legacyId : savedId;
        }
        /// <summary>
        /// A first install with no saved license has no saved identifier and so never counts as
        /// changed.
        /// </summary>
        private static bool HasLicenseIdChanged(out string savedId)
        {
            savedId = ReadPreviousLicenseId();
            return !string.IsNullOrWhiteSpace(savedId) && !string.Equals(savedId, MacID, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns the first file whose content verifies in either format, with JSON string quoting
        /// removed. Unreadable or unverifiable files are skipped silently, and null means neither
        /// file qualifies.
        /// </summary>
        private static string ReadSavedLicenseToken()
        {
            foreach (var file in new string[] { V2LicFile, LicFile })
            {
                if (!System.IO.File.Exists(file)) continue;
                try
                {
                    string token = PrivoLix.Decryptor.ReadBinary(file);
                    if (Extract(token).Ok)
                        return token.StartsWith("\"", StringComparison.Ordinal)
                            ? JsonConvert.DeserializeObject<string>(token) : token;
                }
                catch (Exception) { }
            }
            return null;
        }
        /// <summary>
        /// The URL computed here is not stored. Only Track sets updateUrl, so until then every call
        /// rebuilds the URL from the debug and trial flags.
        /// </summary>
        public static string UpdateUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(updateUrl))
                {
                    return updateUrl;
                }
                string url = "";
                if (PrineVo.CurrentUser.IsDebug)
                {
                    url = PrineVo.CurrentUser.Api.BaseDownloadUrl + "/update/trial.json";
                }

                // The debug branch always yields a non-empty URL, so this branch only runs outside
                // debug builds.
                if (string.IsNullOrEmpty(url))
                {
                    url = string.Format("{0}/{1}", PrineVo.CurrentUser.Api.BaseDownloadUrl, PrineVo.CurrentUser.IsTrial ? "update/trial.json" : "update/paid.json");
                }
                return url;
            }
        }

        /// <summary>
        /// A package type of 1 counts as stopped even when the Stop flag is false.
        /// </summary>
        public static bool IsStop()
        {
            return license != null && (license.Stop || license.PackageType == 1);
        }
        public static bool IsAutoUpdate()
        {
            return license != null && license.AutoUpdate;
        }
        public static bool IsTrial
        {
            get
            {
                return license != null && license.PackageType == 0;
            }
        }
        /// <summary>
        /// Falls back to the current local time only when no license object exists.
        /// </summary>
        public static DateTime StartDate
        {
            get
            {
                if (license == null) return DateTime.Now;
                return license.FirstDate;
            }

        }
        public static DateTime EndDate
        {
            get
            {
                if (license == null) return DateTime.Now;
                return license.EndDate;
            }
        }

        /// <summary>
        /// Never throws: exceptions are stored in the result's Exception, and each rejection
        /// returns a fresh VerifyResult. JSON-quoted input is unwrapped first. A '{' then selects
        /// the v2 path, anything else the legacy path. Callers that pass requireVersion2 reject the
        /// legacy path with an explanatory exception.
        /// </summary>
        private static PrivoLix.VerifyResult Extract(string data, bool requireVersion2 = false)
        {
            var result = new PrivoLix.VerifyResult();
            if (string.IsNullOrWhiteSpace(data)) return result;
            try
            {
                if (data.StartsWith("\"", StringComparison.Ordinal))
                {
                    data = JsonConvert.DeserializeObject<string>(data);
                }
                if (data.StartsWith("{", StringComparison.Ordinal))
                {
                    var envelope = JsonConvert.DeserializeObject<LicenseEnvelopeV2>(data);
                    // Only protocol 2 envelopes are accepted; other protocol values are rejected
                    // without an exception.
                    if (envelope == null || envelope.Protocol != 2) return result;
                    var engine = new PrivoLix.RsaCrypto();
                    var certificate = engine.Verify(envelope.Certificate, envelope.CertificateSignature, RootPublicKeyV2);
                    if (!certificate.Ok) return result;
                    var identity = Newtonsoft.Json.Linq.JObject.Parse(certificate.Decrypted);
                    // The certificate must be issued for this application type, carry a positive
                    // LicenseId and supply a non-blank PublicKey before its key is used for the
                    // payload.
                    if (!string.Equals((string)identity["SoftType"], AppTypes.Type, StringComparison.OrdinalIgnoreCase)
                        || (long?)identity["LicenseId"] <= 0 || string.IsNullOrWhiteSpace((string)identity["PublicKey"])) return result;
                    return engine.Verify(envelope.Payload, envelope.Signature, (string)identity["PublicKey"]);
                }
                if (requireVersion2)
                {
                    result.Exception = new System.IO.InvalidDataException("Expected a v2 license envelope; received a legacy token");
                    return result;
                }
                string p = PrivoLix.Decryptor.Base64Decode(data);
                string[] ps = p.Split('|');
                // Exactly three parts are required; the third part is not used in verification.
                if (ps.Length != 3) return result;
                return new PrivoLix.RsaCrypto().Verify(ps[0], ps[1], LegacyPublicKey);
            }
            catch (Exception x)
            {
                result.Exception = x;
                return result;
            }
        }

        /// <summary>
        /// Returns true without any request when the effective license already names this
        /// identifier, compared ignoring case. Otherwise it falls through to a network check,
        /// including when the comparison throws.
        /// </summary>
        public static bool IsRegistered()
        {
            try
            {
                if (license != null && license.MacAddress != null)
                {
                    if (MacID.ToLower().Equals(license.MacAddress.ToLower()))
                    {
                        return true;
                    }
                }
                return SendCheck();
            }
            catch
            {
                return SendCheck();
            }

        }
        /// <summary>
        /// Converts every failure of DoSendCheck into a logged false, so callers never see an
        /// exception.
        /// </summary>
        public static bool SendCheck()
        {
            try
            {
                return DoSendCheck();
            }
            catch (Exception x)
            {
                log.Error("check error: {0}", x.Message, x);
                return false;
            }
        }
        /// <summary>
        /// Sends the check with an Authorization header set to the identifier the server knows,
        /// which is the old one during a transfer. Any verified v2 response replaces _RemoteInfo.
        /// Cloud host, saving and a true result follow only when the payload names the current
        /// identifier.
        /// </summary>
        private static bool DoSendCheck()
        {
            if (!HasValidMachineId("License check")) return false;
            var request = new RestRequest(PrineVo.CurrentUser.Api.API_CHECK_V2, Method.POST);
            string savedId;
            bool changed = HasLicenseIdChanged(out savedId);
            var databaseBuilder = WelteRex.DbConfig.Builder;
            bool hasRemoteDatabase = HasRemoteDatabase(databaseBuilder);
            Dictionary<string, string> body = new Dictionary<string, string>();
            // During a transfer MacAddress carries the old identifier, NewId the current one, and
            // TransferProof the saved token.
            string originalId = changed ? savedId : MacID;
            body["MacAddress"] = originalId;
            body["SoftType"] = AppTypes.Type;
            body["Version"] = AppTypes.Version;
            body["LicenseProtocol"] = "2";
            if (changed)
            {
                body["NewId"] = MacID;
                body["TransferProof"] = ReadSavedLicenseToken();
            }
            if (hasRemoteDatabase) body["DatabaseName"] = databaseBuilder.InitialCatalog;
            body["Os"] = LicenseOsInfo();
            request.AddJsonBody(JsonConvert.SerializeObject(body));
            request.AddHeader(AUTHORIZATION, originalId);
            request.AddHeader(CONTENT_TYPE, CONTENT_JSON);
            var res = client.Execute(request);
            if (res == null)
            {
                LogApiFailure("License check", request, null);
                return false;
            }
            if (res.StatusCode != HttpStatusCode.OK)
            {
                LogApiFailure("License check", request, res);
                return false;
            }
            var license = Extract(res.Content, true);
            if (!license.Ok)
            {
                log.Warn("License check returned an invalid v2 license: {0}",
                    license.Exception?.Message ?? "signature or certificate verification failed");
                return false;
            }
            // This assignment happens before the identifier comparison, so `license` reflects the
            // response even when the method returns false.
            _RemoteInfo = new AppLicense(license.Decrypted);
            if (string.Equals(MacID, _RemoteInfo.MacAddress, StringComparison.OrdinalIgnoreCase))
            {
                var cloud = JsonConvert.DeserializeObject<CloudHostLookup>(license.Decrypted);
                if (cloud != null && !string.IsNullOrWhiteSpace(cloud.CloudHost) && cloud.CloudHostUpdatedAt.HasValue)
                    WelteRex.DbConfig.ApplyCloudHostBeforeConnect(cloud.CloudHost, cloud.CloudHostUpdatedAt.Value);
                // Saving also calls the legacy endpoint and the database on this thread, so the
                // check takes longer than the single request.
                SaveLicense(res.Content);
                if (changed) log.Info("License machine ID changed: {0} -> {1}", savedId, MacID);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the v2 token to its file, then mirrors a legacy token to LicFile and sys_Client.
        /// When LicFile names another identifier, that file keeps a token fetched for the old
        /// identifier. Example: with file identifier A and current identifier B, the file gets A's
        /// token, row B gets B's token, and row A is updated with A's token. If the legacy fetch
        /// for B fails, nothing after the v2 write happens.
        /// </summary>
        private static void SaveLicense(string publicKey)
        {
            try
            {
                Utils.File.GrantAccess(Environment.CurrentDirectory);
                Utils.File.Delete(V2LicFile);
                PrivoLix.Decryptor.WriteBinary(V2LicFile, publicKey);
            }
            catch (Exception x)
            {
                log.Warn("V2 license could not be saved: {0}", x.Message);
            }

            string legacyToken = FetchLegacyLicense(MacID);
            if (legacyToken == null) return;
            string legacyOldId = ReadLegacyFileId();
            // If fetching the old identifier's token fails, legacyToSave is null, so LicFile and
            // the old database row stay unchanged.
            string legacyToSave = !string.IsNullOrWhiteSpace(legacyOldId)
                && !string.Equals(legacyOldId, MacID, StringComparison.OrdinalIgnoreCase)
                ? FetchLegacyLicense(legacyOldId) : legacyToken;
            try
            {
                if (legacyToSave != null)
                {
                    Utils.File.Delete(LicFile);
                    PrivoLix.Decryptor.WriteBinary(LicFile, legacyToSave);
                }
            }
            catch (Exception x)
            {
                log.Warn("Legacy license could not be saved: {0}", x.Message);
            }

            #region legacy database storage
            try
            {
                var data = PrineVo.Db.QueryReturnTable("select * from sys_Client where ClientID=@ID",
                new object[] { "@ID", SqlDbType.NVarChar, MacID });
                // Inserts a row for the current identifier when none exists. QueryUpdateTable then
                // writes the change back, and any database error here is ignored.
                if (data.Rows.Count <= 0) data.Rows.Add(data.NewRow());
                var row = data.Rows[0];
                row["ClientID"] = MacID;
                row["UserDomain"] = Environment.UserDomainName;
                row["SoftType"] = AppTypes.Type;
                row["Version"] = AppTypes.Version;
                row["Os"] = MachineID.OsName;
                row["LastUserName"] = PrineVo.CurrentUser.User;
                row["LastLogin"] = DateTime.Now;
                row["PublicKey"] = legacyToken;
                PrineVo.Db.QueryUpdateTable("select * from sys_Client", data);
            }
            catch { }

            #endregion
            if (legacyToSave != null && !string.IsNullOrWhiteSpace(legacyOldId)
                && !string.Equals(legacyOldId, MacID, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    PrineVo.Db.Execute("update sys_Client set PublicKey=@PublicKey where ClientID=@ID",
                        new { PublicKey = legacyToSave, ID = legacyOldId });
                }
                catch (Exception x) { log.Warn("Legacy database license could not be saved: {0}", x.Message); }
            }
        }
        /// <summary>
        /// Reads only LicFile, accepts either format, and returns the MacAddress from the verified
        /// payload; any failure gives null.
        /// </summary>
        private static string ReadLegacyFileId()
        {
            if (!System.IO.File.Exists(LicFile)) return null;
            try
            {
                string token = PrivoLix.Decryptor.ReadBinary(LicFile);
                if (token.StartsWith("\"", StringComparison.Ordinal))
                    token = JsonConvert.DeserializeObject<string>(token);
                var result = token.StartsWith("{", StringComparison.Ordinal) ? Extract(token, true) : VerifyLegacyToken(token);
                return result.Ok ? (string)Newtonsoft.Json.Linq.JObject.Parse(result.Decrypted)["MacAddress"] : null;
            }
            catch (Exception) { return null; }
        }
        /// <summary>
        /// Posts to the older check endpoint with five-second timeouts. The unwrapped token is
        /// returned only when it verifies against the legacy key and its payload names both the
        /// requested identifier and this application type. Anything else gives null.
        /// </summary>
        private static string FetchLegacyLicense(string macAddress)
        {
            try
            {
                var request = new RestRequest(PrineVo.CurrentUser.Api.API_CHECK, Method.POST)
                { Timeout = 5000, ReadWriteTimeout = 5000 };
                request.AddJsonBody(JsonConvert.SerializeObject(new { MacAddress = macAddress, SoftType = AppTypes.Type }));
                var response = client.Execute(request);
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                {
                    LogApiFailure("Legacy license check", request, response);
                    return null;
                }
                string token = response.Content;
                if (token.StartsWith("\"", StringComparison.Ordinal))
                    token = JsonConvert.DeserializeObject<string>(token);
                var result = VerifyLegacyToken(token);
                if (!result.Ok) return null;
                var license = Newtonsoft.Json.Linq.JObject.Parse(result.Decrypted);
                return string.Equals((string)license["MacAddress"], macAddress, StringComparison.OrdinalIgnoreCase)
                    && string.Equals((string)license["SoftType"], AppTypes.Type, StringComparison.OrdinalIgnoreCase) ? token : null;
            }
            catch (Exception x) { log.Warn("Legacy license check failed: {0}", x.Message); return null; }
        }
        /// <summary>
        /// Same check as the legacy branch of Extract, without JSON unwrapping or exception
        /// capture; any failure gives a fresh result.
        /// </summary>
        private static PrivoLix.VerifyResult VerifyLegacyToken(string token)
        {
            try
            {
                string[] values = PrivoLix.Decryptor.Base64Decode(token).Split('|');
                return values.Length == 3 ? new PrivoLix.RsaCrypto().Verify(values[0], values[1], LegacyPublicKey) : new PrivoLix.VerifyResult();
            }
            catch (Exception) { return new PrivoLix.VerifyResult(); }
        }
        /// <summary>
        /// Starts SendTrack in the background and caches its result. Until it completes, Track
        /// performs its own request.
        /// </summary>
        public static void ServerTrack()
        {
            Utils.Run(() => { cachedData = SendTrack(); }); ;
        }

        /// <summary>
        /// With cached data the callback runs immediately on the caller's thread. Otherwise it runs
        /// on the Utils.Run thread after a fresh request, whose result is not stored in cachedData.
        /// </summary>
        public static void Track(Action<HotNews> action)
        {
            if (cachedData != null)
            {
                updateUrl = cachedData.FullUpdateUrl;
                action(cachedData);
            }
            else
            {
                Utils.Run(() =>
                {
                    var data = SendTrack();
                    updateUrl = data.FullUpdateUrl;
                    action(data);
                });
            }
        }
        public static CompanyInfo Company { get; private set; }
        /// <summary>
        /// Company name and phone are cut to 70 characters before the trial suffix is added.
        /// Example: an 80-character text keeps its first 70 characters plus the suffix.
        /// </summary>
        public static string CompanyLabel
        {
            get
            {
                string str = Company.Company + " - " + Company.Tel;
                str = str.Substring(0, Math.Min(str.Length, 70));
                if (PrineVo.CurrentUser.IsTrial) str += " - miễn phí";
                return str;
            }
        }

        /// <summary>
        /// Reports usage and contact data, then adopts the v2 license in the response's PublicKey.
        /// With an invalid identifier, a non-OK status, a failed verification or an exception, it
        /// returns the saved hotline data instead, with Stop copied from the current license.
        /// </summary>
        static HotNews SendTrack()
        {
            if (!HasValidMachineId("License track")) return LoadHotLine();
            // GetCompany defaults to forcing a database reload, so Company is fresh before its
            // fields are sent.
            GetCompany();
            Dictionary<string, string> body = new Dictionary<string, string>();
            body["MacAddress"] = MacID;
            body["SoftType"] = AppTypes.Type;
            body["LicenseProtocol"] = "2";
            // Debug builds send fixed placeholder contact fields instead of the company record.
            if (PrineVo.CurrentUser.IsDebug)
            {
                body["Company"] = "SydaraDev|" + Company.Company;
                body["Email"] = "dev@vendor.example";
                string os = MachineID.OsName;
                body["Phone"] = "SydaraDev_" + os;
                body["Address"] = "SydaraDev_" + os;
            }
            else
            {
                // Unlike Register, this appends "_" even when DonViKinhDoanh is empty.
                body["Company"] = Company.Company + "_" + Company.DonViKinhDoanh;
                body["Email"] = Company.Email;
                body["Phone"] = Company.Tel;
                body["Address"] = Company.Address;
            }
            body["Version"] = AppTypes.Version;
            body["Os"] = LicenseOsInfo();
            try
            {
                var json = JsonConvert.SerializeObject(body);
                var request = new RestRequest(PrineVo.CurrentUser.Api.API_TRACK_V2, Method.POST);
                request.AddJsonBody(json);
                request.AddHeader(AUTHORIZATION, body["MacAddress"]);
                request.AddHeader(CONTENT_TYPE, CONTENT_JSON);
                var res = client.Execute(request);
                if (res.StatusCode != HttpStatusCode.OK)
                {
                    LogApiFailure("License track", request, res);
                    var cached = LoadHotLine(); cached.Stop = license.Stop;
                    return cached;
                }
                var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(res.Content);
                var trackRes = new HotNews(data);
                var verified = Extract(trackRes.PublicKey, true);
                if (!verified.Ok)
                {
                    log.Warn("License track returned an invalid v2 license: {0}",
                        verified.Exception?.Message ?? "signature or certificate verification failed");
                    var cached = LoadHotLine(); cached.Stop = Checker.license.Stop;
                    return cached;
                }
                _RemoteInfo = new AppLicense(verified.Decrypted);
                trackRes.Stop = Checker.license.Stop;
                // Saving runs off this thread, so the caller gets the result before files and
                // database rows are updated.
                Utils.Run(() =>
                {
                    SaveLicense(trackRes.PublicKey);
                    SaveHotLine(trackRes.Website, trackRes.HotLine);
                });
                return trackRes;
            }
            catch
            {
                var cached = LoadHotLine(); cached.Stop = license.Stop;
                return cached;
            }
        }
        /// <summary>
        /// Reads the Date header of a public web server and passes it to the callback on a
        /// background thread. With AssumeUniversal and no AdjustToUniversal, the parsed GMT time
        /// comes back as local time. On any failure the local clock is used.
        /// </summary>
        public static void GetCurrentTime(Action<DateTime> action)
        {
            Utils.Run(() =>
            {
                try
                {
                    using (var response = WebRequest.Create("https://www.google.com").GetResponse())
                    {
                        var currentTime = DateTime.ParseExact(response.Headers["date"],
                        "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                        System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat,
                        System.Globalization.DateTimeStyles.AssumeUniversal);
                        if (license == null) SendCheck();
                        action(currentTime);
                    }
                }
                catch
                {
                    action(DateTime.Now);
                }
            });
        }


        /// <summary>
        /// Registers with the database company record, then returns the outcome of IsRegistered,
        /// which may make another request.
        /// </summary>
        public static bool Register()
        {
            CompanyInfo ci = GetCompany();
            Register(ci);

            return IsRegistered();
        }

        /// <summary>
        /// Returns true whatever the registration request does, because Register reports nothing
        /// back.
        /// </summary>
        public static bool FirstRegister(string companyName, string addres, string tel, string email)
        {
            CompanyInfo ci = new CompanyInfo();
            ci.Company = companyName;
            ci.Address = addres;
            ci.Tel = tel;
            ci.Email = email;
            Register(ci);
            return true;
        }

        /// <summary>
        /// Sends registration data only. Its response is not parsed for a license, and failures are
        /// logged or swallowed. DonViKinhDoanh is appended after "_" only when it is non-empty.
        /// </summary>
        public static void Register(CompanyInfo company)
        {
            if (!HasValidMachineId("License registration")) return;
            Dictionary<string, string> body = new Dictionary<string, string>();
            body["MacAddress"] = MacID;
            body["SoftType"] = AppTypes.Type;

            body["Company"] = company.Company + (string.IsNullOrEmpty(company.DonViKinhDoanh) ? "" : "_" + company.DonViKinhDoanh);
            body["Email"] = company.Email;
            body["Phone"] = company.Tel;
            body["Address"] = company.Address;
            body["Version"] = AppTypes.Version;
            body["Os"] = LicenseOsInfo();
            body["LicenseProtocol"] = "2";
            var json = JsonConvert.SerializeObject(body);
            var request = new RestRequest(PrineVo.CurrentUser.Api.API_REGISTER_V2, Method.POST);
            request.AddJsonBody(json);
            request.AddHeader(AUTHORIZATION, MacID);
            request.AddHeader(CONTENT_TYPE, CONTENT_JSON);
            try
            {
                var response = client.Execute(request);
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                    LogApiFailure("License registration", request, response);
            }
            catch { }
        }

        /// <summary>
        /// An empty connection string counts as success with NotConfigured set. Otherwise one
        /// CompanyInfo query both tests the connection and caches the company record, and any error
        /// becomes an unsuccessful result carrying its message.
        /// </summary>
        public static ToolDatabase.ConnectResult CanConnectToDatabase
        {
            get
            {
                if (string.IsNullOrEmpty(WelteRex.DbConfig.ConnectionString))
                {
                    return new ToolDatabase.ConnectResult { Success = true, NotConfigured = true, Message = "Vui lòng thiết lập cấu hình dữ liệu" };
                }
                try
                {
                    CompanyInfo ci = PrineVo.Db.QueryFirst<CompanyInfo>("Select top 1 Company,Address,Email,Tel,DonViKinhDoanh from CompanyInfo");
                    Company = ci; LoadedCompany = true;
                    return new ToolDatabase.ConnectResult { Success = true };
                }
                catch (Exception ex)
                {
                    return new ToolDatabase.ConnectResult { Success = false, Message = "Lỗi kết nối tới server dữ liệu, vui lòng kiểm tra: " + ex.Message };
                }
            }
        }

        /// <summary>
        /// True only after a company row has actually been read from the database.
        /// </summary>
        private static bool LoadedCompany = false;

        /// <summary>
        /// With the default force, each call re-queries the database. When no row exists, a
        /// placeholder named after the identifier is returned but not marked as loaded, so the next
        /// call queries again. Query exceptions reach the caller.
        /// </summary>
        public static CompanyInfo GetCompany(bool force = true)
        {
            if (force) LoadFromDb();
            if (Company != null && LoadedCompany) return Company;

            LoadFromDb();
            if (Company == null)
            {
                Company = new CompanyInfo { Company = MacID };
                return Company;
            }
            LoadedCompany = true;
            return Company;
        }

        private static void LoadFromDb()
        {
            Company = PrineVo.Db.QueryFirst<CompanyInfo>("Select top 1 Company,Address,Email,Tel,DonViKinhDoanh from CompanyInfo");
            LoadedCompany = Company != null;
        }

        /// <summary>
        /// Persists only the website and hotline, as base64-encoded JSON; write errors are ignored.
        /// </summary>
        private static void SaveHotLine(string website, string hotline)
        {
            try
            {
                HotNews news = new HotNews();
                news.Website = website;
                news.HotLine = hotline;
                System.IO.File.WriteAllText(HotLineFile, PrivoLix.Decryptor.Base64Encode(JsonConvert.SerializeObject(news)));
            }
            catch { }
        }

        /// <summary>
        /// A missing or unreadable file yields an empty HotNews instead of an exception.
        /// </summary>
        private static HotNews LoadHotLine()
        {
            try
            {
                string txt = PrivoLix.Decryptor.Base64Decode(System.IO.File.ReadAllText(HotLineFile));
                return JsonConvert.DeserializeObject<HotNews>(txt);
            }
            catch
            {
                return new HotNews();
            }
        }

        /// <summary>
        /// Certificate and CertificateSignature are checked with RootPublicKeyV2, then Payload and
        /// Signature with the key named inside the certificate.
        /// </summary>
        private sealed class LicenseEnvelopeV2 { public int Protocol { get; set; } public string Certificate { get; set; } public string CertificateSignature { get; set; } public string Payload { get; set; } public string Signature { get; set; } }
        /// <summary>
        /// The subset of a verified payload used for the identifier check and the cloud-host
        /// update; CloudHost is applied only when CloudHostUpdatedAt is present.
        /// </summary>
        private sealed class CloudHostLookup { public string MacAddress { get; set; } public string CloudHost { get; set; } public DateTime? CloudHostUpdatedAt { get; set; } }
    }
}
