// Lazada Open Platform calls of the Lazada channel (used by LazadaConfigView and
// LazadaProvider, like HaravanFactory and SendoFactory). Requests are signed as the
// platform documents: HMAC-SHA256 with the app secret over the API path followed by the
// parameters sorted by name (name then value), upper-case hex.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using EvteRo.PosOmni.Service;
using Newtonsoft.Json.Linq;
using PrineVo;
using TalriRo;

namespace EvteRo.PosOmni.Lazada
{
    static class LazadaFactory
    {
        /// <summary>
        /// New providers start enabled. App key, secret and the redirect page come from system
        /// parameters and are empty when unset.
        /// </summary>
        public static LazadaProvider NewItem()
        {
            var appKey = ThamSoHeThong.GetString("Omni_Lazada_AppKey", "");
            var redirect = ThamSoHeThong.GetString("Omni_Lazada_RedirectUrl", "");
            return new LazadaProvider
            {
                RestUrl = "https://api.lazada.vn/rest",
                AuthRestUrl = "https://auth.lazada.com/rest",
                LazadaAppKey = appKey,
                LazadaAppSecret = ThamSoHeThong.GetString("Omni_Lazada_AppSecret", ""),
                LazadaAppAuthUrl = "https://auth.lazada.com/oauth/authorize?response_type=code&force_auth=true"
                    + "&redirect_uri=" + Uri.EscapeDataString(redirect) + "&client_id=" + Uri.EscapeDataString(appKey),
                Enabled = true,
            };
        }

        public static LazadaProvider Parse(string data)
        {
            return StringUtils.Deserialize<LazadaProvider>(data);
        }

        /// <summary>
        /// Exchanges the authorization code for tokens. The code stays on the provider even when
        /// the exchange fails; the earlier tokens are kept then and only the status turns false.
        /// </summary>
        public static LazadaProvider TestConnection(this LazadaProvider provider, string appAuthCode)
        {
            provider.LazadaAppAuthCode = appAuthCode;
            var json = Call(provider, provider.AuthRestUrl, "/auth/token/create", new Dictionary<string, string> { { "code", appAuthCode } }, true);
            var token = (string)json?["access_token"];
            bool connected = !string.IsNullOrEmpty(token);
            provider.ConnectionStatus = connected;
            if (connected)
            {
                provider.LazadaAccessToken = token;
                provider.LazadaRefreshToken = (string)json["refresh_token"];
            }
            return provider;
        }

        /// <summary>
        /// Reads the shop's orders of the last 30 days into sys_OmniOrder (matched by order ID
        /// within this config) and returns a message for the user.
        /// </summary>
        public static string GetOrders(this LazadaProvider provider)
        {
            if (string.IsNullOrEmpty(provider.LazadaAccessToken))
                return "Chưa kết nối tới Lazada";

            var query = new Dictionary<string, string>
            {
                { "access_token", provider.LazadaAccessToken },
                { "created_after", DateTime.Now.AddDays(-30).ToString("yyyy-MM-ddTHH:mm:sszzz") },
                { "sort_by", "created_at" },
                { "sort_direction", "DESC" },
                { "limit", "100" },
            };
            var json = Call(provider, provider.RestUrl, "/orders/get", query, false);
            if (json == null || (string)json["code"] != "0")
                return "Không lấy được đơn hàng Lazada: " + ((string)json?["message"] ?? "");

            var orders = json["data"]?["orders"] as JArray ?? new JArray();
            var table = Db.QueryReturnTable("select * from sys_OmniOrder where OmniConfigID=@ID", "@ID", SqlDbType.BigInt, provider.ID);
            foreach (JObject order in orders)
            {
                string id = (string)order["order_id"] ?? "";
                var row = DataUtil.SelectOne(table, "MaOrder='" + id.Replace("'", "''") + "'");
                if (row == null)
                {
                    row = table.NewRow();
                    table.Rows.Add(row);
                    row["OmniConfigID"] = provider.ID;
                    row["KenhBanHang"] = provider.ProviderType;
                    row["NgayHT"] = DateTime.Now;
                    row["MaOrder"] = id;
                    row["TenOrder"] = (string)order["order_number"];
                    row["NgayTao"] = ToDate(order["created_at"]);
                    row["MaKH"] = "";
                }
                row["NgaySua"] = ToDate(order["updated_at"]);
                row["TenKH"] = ((string)order["customer_first_name"] + " " + (string)order["customer_last_name"]).Trim();
                string status = (order["statuses"] as JArray)?.FirstOrDefault()?.ToString() ?? "";
                row["MaTrangThai"] = status;
                row["TrangThai"] = status;
                string payment = (string)order["payment_method"] ?? "";
                row["MaThanhToan"] = payment;
                row["ThanhToan"] = payment;
                double price = Fields.ToDouble((string)order["price"], 0);
                row["TienCOD"] = string.Equals(payment, "COD", StringComparison.OrdinalIgnoreCase) ? price.ToString() : "";
                row["TongTien"] = price;
                row["ExtData"] = order.ToString(Newtonsoft.Json.Formatting.None);
            }
            Db.QueryUpdateTable("select * from sys_OmniOrder", table);
            return "Đã lấy " + orders.Count + " đơn hàng từ Lazada";
        }

        /// <summary>
        /// Adds app key, timestamp, sign method and signature to the parameters and sends them
        /// (POST form for the auth API, GET query otherwise). Returns null when the answer is not
        /// JSON.
        /// </summary>
        static JObject Call(LazadaProvider provider, string baseUrl, string apiPath, Dictionary<string, string> parameters, bool post)
        {
            var all = new Dictionary<string, string>(parameters)
            {
                ["app_key"] = provider.LazadaAppKey ?? "",
                ["timestamp"] = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString(),
                ["sign_method"] = "sha256",
            };
            all["sign"] = Sign(apiPath, all, provider.LazadaAppSecret ?? "");

            var ws = new WebUtils("application/x-www-form-urlencoded;charset=utf-8");
            string text = post ? ws.DoPost(baseUrl + apiPath, all, null) : ws.DoGet(baseUrl + apiPath, all, null);
            try
            {
                return JObject.Parse(text);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }

        public static string Sign(string apiPath, IDictionary<string, string> parameters, string appSecret)
        {
            var sb = new StringBuilder(apiPath);
            foreach (var kv in parameters.Where(p => p.Key != "sign").OrderBy(p => p.Key, StringComparer.Ordinal))
                sb.Append(kv.Key).Append(kv.Value);

            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(appSecret)))
            {
                byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
                var hex = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    hex.Append(b.ToString("X2"));
                return hex.ToString();
            }
        }

        static object ToDate(JToken token)
        {
            return DateTime.TryParse((string)token, out DateTime d) ? (object)d : DBNull.Value;
        }
    }
}
