/*
 * Works out the application's license state and exchanges it with a licensing server over
 * RestSharp. The active license is the last verified server reply, or else one loaded once for
 * this machine ID from sys_Client.PublicKey or from a local file. Both sources go through Extract.
 * IsRegistered trusts a matching MacAddress and otherwise posts a check; a verified matching reply
 * is stored in both the file and the table. The track calls send company details, refresh the
 * license and cache hotline data in a Base64 file for offline use. All state lives in static
 * fields shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using TalriRo.Check.Properties;
using TalriRo.Enum;
using PrivoLix;
using NLog;
using static TalriRo.Utils;
using RestSharp;
using RestSharp.Authenticators;
using Newtonsoft.Json;

namespace TalriRo.Check
{
    /// <summary>
    /// Row shape for the one-column query in _LocalInfo; only PublicKey is mapped.
    /// </summary>
    public class RowClientInfo
    {
        public string PublicKey { get; set; }
    }
    public static class Checker
    {
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Both file paths are fixed from the working directory when the class is first used, so a
        /// later directory change does not move them.
        /// </summary>
        private static readonly string HotLineFile = Path.Combine(Directory.GetCurrentDirectory(), ".partner");

        private static readonly string LicFile = Path.Combine(Directory.GetCurrentDirectory(), "check.dll");
        private static string CONTENT_TYPE = "Content-Type";
        private static string AUTHORIZATION = "Authorization";
        private static string CONTENT_JSON = "application/json";
        private static readonly RestClient client = new RestClient(PrineVo.CurrentUser.Api.BASE_API);

        /// <summary>
        /// A server license wins: once DoSendCheck or SendTrack sets _RemoteInfo, the locally
        /// loaded license is no longer consulted.
        /// </summary>
        static AppLicense license => _RemoteInfo ?? _LocalInfo;
        private static AppLicense _localInfo;
        private static AppLicense _LocalInfo
        {
            get
            {
                // The result is loaded once and cached, even the empty fallback, so a license file
                // written later is not reread by this property; only _RemoteInfo can supersede it.
                if (_localInfo == null)
                {
                    // The database copy, keyed by this machine's ID, is tried before the file.
                    var db = PrineVo.Db.QueryFirst<RowClientInfo>("select top 1 PublicKey from sys_Client where ClientID=@ID", "@ID", SqlDbType.NVarChar, MacID);
                    if (db != null)
                    {
                        var result = Extract(db.PublicKey);
                        if (result.Ok)
                        { //thanh cong
                            _localInfo = new AppLicense(result.Decrypted);
                            return _localInfo;
                        }
                    }
                    if (System.IO.File.Exists(LicFile))
                    {
                        var file = Decryptor.ReadBinary(LicFile);
                        var result = Extract(file);
                        if (result.Ok)
                        { //thanh cong
                            _localInfo = new AppLicense(result.Decrypted);
                            return _localInfo;
                        }
                    }
                    // If neither source verifies, an empty license is cached: its PackageType of 0
                    // makes IsTrial true, and its null MacAddress sends IsRegistered to the
                    // server.
                    _localInfo = new AppLicense("");
                }
                return _localInfo;
            }
        }

        private static AppLicense _RemoteInfo;
        /// <summary>
        /// Computed on first use and then reused; it is sent as both the MacAddress field and the
        /// Authorization header of each request.
        /// </summary>
        private static readonly Lazy<string> lazyMacId = new Lazy<string>(() => MachineID.ID());
        private static string MacID => lazyMacId.Value;
        /// <summary>
        /// Set from whether a CompanyInfo row was read; GetCompany uses it to tell a real row from
        /// its machine-ID placeholder.
        /// </summary>
        private static bool LoadedCompany;

        /// <summary>
        /// Download url for software, 
        /// </summary>
        private static string updateUrl = "";

        /// <summary>
        /// Get url thực tế.
        /// </summary>
        public static string UpdateUrl
        {
            get
            {
                // A URL taken from the last track reply wins over the built one.
                if (!string.IsNullOrEmpty(updateUrl))
                {
                    return updateUrl;
                }

                var url = "";
                // Debug mode always uses the trial manifest; otherwise IsTrial chooses, e.g. a
                // base of X with a paid license gives X/update/paid.json. The built URL is not
                // stored in updateUrl.
                if (PrineVo.CurrentUser.IsDebug)
                {
                    url = PrineVo.CurrentUser.Api.BaseDownloadUrl + "/update/trial.json";
                }
                if (string.IsNullOrEmpty(url))
                {
                    url = string.Format("{0}/{1}", PrineVo.CurrentUser.Api.BaseDownloadUrl, (PrineVo.CurrentUser.IsTrial ? "update/trial.json" : "update/paid.json"));
                }
                return url;
            }
        }

        /// <summary>
        /// Giao dien ngung hoat dong.
        /// </summary>
        /// <returns></returns>
        public static bool IsStop()
        {
            // A PackageType of 1 counts as stopped even when Stop is false.
            return license != null && (license.Stop || license.PackageType == 1);
        }

        /// <summary>
        /// Giao dien tu tai len phien ban moi.
        /// </summary>
        /// <returns></returns>
        public static bool IsAutoUpdate()
        {
            return license != null && license.AutoUpdate;
        }

        /// <summary>
        /// PackageType 0 is also what an unparsed license holds, so a missing license reads as
        /// trial.
        /// </summary>
        public static bool IsTrial => license != null && license.PackageType == 0;

        /// <summary>
        /// Without a license, both dates fall back to the current local time.
        /// </summary>
        public static DateTime StartDate { get { return license == null ? DateTime.Now : license.FirstDate; } }
        public static DateTime EndDate { get { return license == null ? DateTime.Now : license.EndDate; } }

        /// <summary>
        /// Expects Base64 text, optionally wrapped in double quotes, that decodes to
        /// key|iv|payload, where the payload is itself Base64. RsaCrypto.Verify then returns Ok and
        /// the decrypted text. Null or empty input returns a default VerifyResult. Fewer than three
        /// parts throws IndexOutOfRangeException.
        /// </summary>
        static VerifyResult Extract(string data)
        {
            if (string.IsNullOrEmpty(data)) return new VerifyResult() { };
            // The two quote checks are independent; e.g. "QUJD" with its quotes becomes QUJD, and
            // a lone leading quote is also removed.
            data = data.StartsWith("\"") ? data.Substring(1) : data;
            data = data.EndsWith("\"") ? data.Substring(0, data.Length - 1) : data;

            data = Decryptor.Base64Decode(data);
            var arr = data.Split('|');
            var key = arr[0];
            var iv = arr[1];
            var encryptData = Decryptor.Base64Decode(arr[2]);
            var result = new RsaCrypto().Verify(key, iv, encryptData);

            return result;
        }
        public static bool IsRegistered()
        {
            try
            {
                // The IDs are compared case-insensitively. On a mismatch, Delete is called on the
                // license file path and the server decides.
                if (license != null && license.MacAddress != null)
                {
                    var registered = MacID.ToLower().Equals(license.MacAddress.ToLower());
                    if (registered)
                        return true;
                    else
                    {
                        LicFile.Delete();
                    }
                }

                return SendCheck();
            }
            catch
            {
                // Any error during the local comparison also falls back to asking the server.
                return SendCheck();
            }
        }

        /// <summary>
        /// Wraps DoSendCheck so that network, parsing and verification errors are logged and
        /// reported as false.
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
        /// Posts the machine ID, software type and version, plus the user name as Os when set, to
        /// API_CHECK. A 200 reply that passes Extract replaces the remote license before the
        /// machine check, so the new license is active even when this method returns false.
        /// </summary>
        static bool DoSendCheck()
        {
            var request = new RestRequest(PrineVo.CurrentUser.Api.API_CHECK, Method.POST);
            var body = new Dictionary<string, string>();
            body["MacAddress"] = MacID;
            body["SoftType"] = AppTypes.Type;
            body["Version"] = AppTypes.Version;

            if (!string.IsNullOrEmpty(PrineVo.CurrentUser.User))
            {
                body["Os"] = PrineVo.CurrentUser.User;
            }
            
            request.AddJsonBody(JsonConvert.SerializeObject(body));
            request.AddHeader(AUTHORIZATION, MacID);
            request.AddHeader(CONTENT_TYPE, CONTENT_JSON);
            var response = client.Execute(request);
            if (response == null) return false;

            if (response.StatusCode != HttpStatusCode.OK) return false;
            var result = Extract(response.Content);
            if (!result.Ok) return false;
            _RemoteInfo = new AppLicense(result.Decrypted);


            // Only a license issued for this machine is persisted, as the raw encoded reply, so
            // that Extract can verify it again on the next load.
            if (MacID.Equals(license.MacAddress.ToLower()))
            {
                SaveLicense(response.Content);

                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Stores the encoded license in the file and upserts this machine's sys_Client row. Each
        /// store has its own empty catch, so one failure does not stop the other and nothing is
        /// reported.
        /// </summary>
        static void SaveLicense(string publicKey)
        {
            var fullname = Path.Combine(Directory.GetCurrentDirectory(), LicFile);
            fullname.Delete();
            // Access to the working directory is granted before the write is attempted.
            Directory.GetCurrentDirectory().GrantAccess();
            try
            {
                Decryptor.WriteBinary(fullname, publicKey);
            }
            catch
            {
            }

            try
            {
                var dt = PrineVo.Db.QueryReturnTable("select * from sys_Client where ClientID=@ID", "@ID", SqlDbType.NVarChar, MacID);
                // With no row yet for this machine ID, a new row is appended so the table update
                // inserts it.
                if (dt.Rows.Count <= 0)
                {
                    dt.Rows.Add(dt.NewRow());
                }
                var row = dt.Rows[0];
                row["ClientID"] = MacID;
                row["UserDomain"] = Environment.UserDomainName;
                row["SoftType"] = AppTypes.Type;
                row["Version"] = AppTypes.Version;
                row["Os"] = MachineID.OsName;
                row["LastUserName"] = PrineVo.CurrentUser.User;
                row["LastLogin"] = DateTime.Now;
                row["PublicKey"] = publicKey;
                PrineVo.Db.QueryUpdateTable("select * from sys_Client", dt);
            }
            catch { }
        }

        #region Check online
        /// <summary>
        /// Holds the last reply fetched by ServerTrack. Track serves it immediately when present,
        /// and nothing clears it.
        /// </summary>
        static HotNews cachedData = null;
        public static void ServerTrack()
        {
            Utils.Run(() =>
            {
                cachedData = SendTrack();
            });
        }
        /// <summary>
        /// updateUrl takes the reply's FullUpdateUrl before the action runs, so UpdateUrl returns
        /// it afterwards. A fresh SendTrack result is passed on but not stored in cachedData.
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
                    var trackRes = SendTrack();
                    updateUrl = trackRes.FullUpdateUrl;
                    action(trackRes);
                });
            }
        }

        public static CompanyInfo Company { get; private set; }
        public static string CompanyLabel
        {
            get
            {
                // Company must already be set. The name and phone are cut to 70 characters before
                // the trial suffix is added, e.g. a 90-character join becomes 70 characters plus
                // the suffix.
                var ret = Company.Company + " - " + Company.Tel;
                ret = ret.Substring(0, Math.Min(ret.Length, 70));
                if (PrineVo.CurrentUser.IsTrial)
                {
                    ret += " - miễn phí";
                }
                return ret;
            }
        }
        /// <summary>
        /// Reloads company info and posts it with machine details to API_TRACK. A 200 reply is
        /// parsed into HotNews; a verifying PublicKey replaces the remote license and is saved,
        /// along with the hotline, inside a Utils.Run call. A non-200 status or any exception
        /// returns the cached hotline instead.
        /// </summary>
        static HotNews SendTrack()
        {
            GetCompany(true);

            var body = new Dictionary<string, string>();
            body["MacAddress"] = MacID;
            body["SoftType"] = AppTypes.Type;

            // Debug mode sends fixed placeholder contact data tagged with the OS name instead of
            // the real company details.
            if(PrineVo.CurrentUser.IsDebug)
            {                
                body["Company"] = "SydaraDev|" + Company.Company;
                body["Email"] = "dev@company.example";
                string osName = MachineID.OsName;
                body["Phone"] = "SydaraDev_" +osName;
                body["Address"] = "SydaraDev_" + osName;
            }
            else
            {
                // The unit is always appended here, even when empty; e.g. A with no unit sends A_.
                body["Company"] = Company.Company + "_" + Company.DonViKinhDoanh;
                body["Email"] = Company.Email;
                body["Phone"] = Company.Tel;
                body["Address"] = Company.Address;
            }

            body["Version"] = AppTypes.Version;
            body["Os"] = PrineVo.CurrentUser.User;
            try
            {
                var json = JsonConvert.SerializeObject(body);
                var request = new RestRequest(PrineVo.CurrentUser.Api.API_TRACK, Method.POST);
                request.AddJsonBody(json);
                request.AddHeader(AUTHORIZATION, body["MacAddress"]);
                request.AddHeader(CONTENT_TYPE, CONTENT_JSON);

                var response = client.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    var tmp = LoadHotLine();
                    tmp.Stop = license.Stop;
                    return tmp;
                }

                var trackRes = new HotNews(JsonConvert.DeserializeObject<Dictionary<string, object>>(response.Content));

                var result=Extract(trackRes.PublicKey);
                if (result.Ok)
                {
                    _RemoteInfo = new AppLicense(result.Decrypted);
                }
                // Stop is read after the possible replacement above, so it reflects the newest
                // license.
                trackRes.Stop = license.Stop;
                Utils.Run(() =>
                {
                    if (result.Ok)
                    {
                        SaveLicense(trackRes.PublicKey);
                    }
                    SaveHotLine(trackRes.Website, trackRes.HotLine);
                });
                return trackRes;
            }
            catch
            {
                var tmp = LoadHotLine();
                tmp.Stop = license.Stop;
                return tmp;
            }
        }
        /// <summary>
        /// Takes network time from the Date header of an HTTP response, parsed as GMT.
        /// AssumeUniversal yields local time. Any failure passes DateTime.Now to the action
        /// instead.
        /// </summary>
        public static void GetCurrentTime(Action<DateTime> action)
        {
            Utils.Run(() =>
            {
                try
                {
                    using (var response = WebRequest.Create("https://www.google.com").GetResponse())
                    {
                        // It may be difficult depending on how culture info is
                        // set on the device so have to specify invariant culture.
                        var currentTime = DateTime.ParseExact(
                            response.Headers["date"],
                            "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                            System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat,
                            DateTimeStyles.AssumeUniversal);
                        if (license == null)
                        {
                            SendCheck();
                        }
                        action(currentTime);
                    }
                }
                catch
                {
                    action(DateTime.Now);
                }
            });
        }

        /// <returns>true=dang ky thanh cong</returns>
        public static bool Register()
        {
            var company = GetCompany(true);

            Register(company);

            // The registration reply is ignored; the result comes only from IsRegistered, which
            // may post a check.
            return IsRegistered();
        }

        public static bool FirstRegister(string companyName, string addres, string tel, string email)
        {
            var company = new CompanyInfo()
            {
                Company = companyName,
                Address = addres,
                Tel = tel,
                Email = email,
            };
            Register(company);
            // Returns true whatever the server says, because Register swallows errors and ignores
            // the response.
            return true;
        }

        public static void Register(CompanyInfo company)
        {
            var body = new Dictionary<string, string>();
            body["MacAddress"] = MacID;
            body["SoftType"] = AppTypes.Type;
            // The unit is appended only when present, e.g. A and B give A_B, while A with no unit
            // gives A.
            body["Company"] = company.Company + (string.IsNullOrEmpty(company.DonViKinhDoanh) ? "" : "_" + company.DonViKinhDoanh);
            body["Email"] = company.Email;
            body["Phone"] = company.Tel;
            body["Address"] = company.Address;

            body["Version"] = AppTypes.Version;
            body["Os"] = MachineID.OsName;

            var request = new RestRequest(PrineVo.CurrentUser.Api.API_REGISTER, Method.POST);
            request.AddJsonBody(JsonConvert.SerializeObject(body));
            request.AddHeader(AUTHORIZATION, MacID);
            request.AddHeader(CONTENT_TYPE, CONTENT_JSON);

            try
            {
                var response = client.Execute(request);
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Despite being a property, it has side effects: reading CompanyInfo both tests the
        /// connection and stores the row in Company. An empty connection string reports Success
        /// with NotConfigured.
        /// </summary>
        public static ToolDatabase.ConnectResult CanConnectToDatabase
        {
            get
            {
                if (string.IsNullOrEmpty(WelteRex.DbConfig.ConnectionString))
                {
                    return new ToolDatabase.ConnectResult()
                    {
                        Success = true,
                        NotConfigured = true,
                        Message = "Vui lòng thiết lập cấu hình dữ liệu"
                    };
                }

                try
                {
                    var doanhNghiep = PrineVo.Db.QueryFirst<CompanyInfo>("Select top 1 Company,Address,Email,Tel,DonViKinhDoanh from CompanyInfo");
                    Company = doanhNghiep;
                    LoadedCompany = true;
                    return new ToolDatabase.ConnectResult() { Success = true };
                }
                catch (Exception e)
                {
                    return new ToolDatabase.ConnectResult()
                    {
                        Success = false,
                        Message = "Lỗi kết nối tới server dữ liệu, vui lòng kiểm tra: " + e.Message
                    };
                }
            }
        }
        /// <summary>
        /// With force true, the default, the table is read first and a found row is returned at
        /// once. Otherwise, or if nothing was found, it reads again. If still empty, it returns a
        /// placeholder named with the machine ID, and LoadedCompany stays false so later calls
        /// retry.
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
                Company = new CompanyInfo()
                {
                    Company = MacID
                };
                return Company;
            }
            LoadedCompany = true;
            return Company;
        }
        static void LoadFromDb()
        {
            Company = PrineVo.Db.QueryFirst<CompanyInfo>("Select top 1 Company,Address,Email,Tel,DonViKinhDoanh from CompanyInfo"); ;
            LoadedCompany = Company != null;
        }

        /// <summary>
        /// Trial licenses, and licenses without a Company or Version, never count as changed. The
        /// license still matches if its Company equals the name or name_unit, or if its MacAddress
        /// equals the machine ID, e.g. A with unit B matches A_B. An exception while comparing
        /// counts as changed.
        /// </summary>
        public static bool IsChangedCompany()
        {
            var company = GetCompany(true);
            if (company == null || string.IsNullOrEmpty(company.Company) || license == null || string.IsNullOrEmpty(license.Company))
            {
                return false;
            }
            if (license.Version == null || license.PackageType == 0)
            {
                return false;
            }
            try
            {
                var newName = company.Company + "_" + company.DonViKinhDoanh;
                var checkName = company.Company.Is(license.Company) || newName.Is(license.Company) || MacID.Is(license.MacAddress);
                return !checkName;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Write errors are ignored, so the cache may stay stale.
        /// </summary>
        static void SaveHotLine(string website, string hotline)
        {
            try
            {
                var data = new HotNews() { Website = website, HotLine = hotline };
                System.IO.File.WriteAllText(HotLineFile, Decryptor.Base64Encode(JsonConvert.SerializeObject(data)));
            }
            catch
            {
            }
        }
        /// <summary>
        /// A missing or unreadable file gives an empty HotNews instead of an error.
        /// </summary>
        static HotNews LoadHotLine()
        {
            try
            {
                var s = Decryptor.Base64Decode(System.IO.File.ReadAllText(HotLineFile));
                var data = JsonConvert.DeserializeObject<HotNews>(s);
                return data;
            }
            catch
            {
                return new HotNews();
            }
        }
    }
}
