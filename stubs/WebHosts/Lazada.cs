// Stand-in for the Lazada open platform calls of the program's Lazada channel (written from its caller,
// LazadaFactory): the authorize page that hands out a one-time code, /auth/token/create that trades it
// for tokens, and /orders/get that lists the shop's orders. Every call must carry the app key and the
// HMAC-SHA256 signature the caller computes (API path, then the parameters sorted by name, signed with
// the app secret). Orders are put in by a test or a try: POST /lazada/_orders with one order or an
// array of orders as JSON (order_id, order_number, created_at, updated_at, customer_first_name,
// customer_last_name, statuses, payment_method, price); missing ids and times are filled in.
//   base addresses: RestUrl http://127.0.0.1:PORT/lazada/rest, AuthRestUrl http://127.0.0.1:PORT/lazada/auth
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace WebHostsStandIn
{
    sealed class Lazada
    {
        private readonly Accounts accounts;
        private readonly object sync = new object();
        private readonly HashSet<string> codes = new HashSet<string>();
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly List<JsonObject> orders = new List<JsonObject>();
        private long lastOrderId = 100000;

        public Lazada(Accounts accounts)
        {
            this.accounts = accounts;
        }

        public void Handle(Exchange ex)
        {
            lock (sync)
            {
                if (ex.Path == "_orders" && ex.Method == "POST") { AddOrders(ex); return; }
                if (ex.Path == "auth/oauth/authorize") { Authorize(ex); return; }
                // The signed API path is what follows the base address (.../auth or .../rest).
                int slash = ex.Path.IndexOf('/');
                string apiPath = slash < 0 ? "/" : ex.Path.Substring(slash);
                Dictionary<string, string> p = ex.Method == "POST" ? ex.Form()
                    : ex.QueryAll.AllKeys.Where(k => k != null).ToDictionary(k => k, k => ex.QueryAll[k]);
                if (p.GetValueOrDefault("app_key") != accounts.AppKey)
                    Error(ex, "InvalidApiKey", "Invalid app_key");
                else if (!string.Equals(p.GetValueOrDefault("sign"), Sign(apiPath, p, accounts.AppSecret), StringComparison.OrdinalIgnoreCase))
                    Error(ex, "IncompleteSignature", "The request signature does not conform to platform standards");
                else if (ex.Path == "auth/auth/token/create")
                    CreateToken(ex, p.GetValueOrDefault("code") ?? "");
                else if (ex.Path == "rest/orders/get")
                    GetOrders(ex, p);
                else
                    Error(ex, "InvalidApiPath", "The specified API path is invalid");
            }
        }

        void Authorize(Exchange ex)
        {
            if (ex.Query("client_id") != accounts.AppKey) { ex.Text(400, "text/plain", "unknown client_id"); return; }
            string code = Guid.NewGuid().ToString("N").Substring(0, 16);
            codes.Add(code);
            ex.Text(200, "text/plain", "Authorization code: " + code);
        }

        void CreateToken(Exchange ex, string code)
        {
            if (!codes.Remove(code)) { Error(ex, "InvalidCode", "Invalid authorization code"); return; }
            string token = Guid.NewGuid().ToString("N");
            tokens.Add(token);
            var reply = new JsonObject
            {
                ["code"] = "0", ["access_token"] = token, ["refresh_token"] = Guid.NewGuid().ToString("N"),
                ["expires_in"] = 604800, ["account"] = "shop@" + accounts.AppKey,
            };
            ex.Text(200, "application/json", reply.ToJsonString());
        }

        void GetOrders(Exchange ex, Dictionary<string, string> p)
        {
            if (!tokens.Contains(p.GetValueOrDefault("access_token") ?? "")) { Error(ex, "IllegalAccessToken", "The specified access token is invalid or expired"); return; }
            DateTimeOffset after = DateTimeOffset.TryParse(p.GetValueOrDefault("created_after"), out var a) ? a : DateTimeOffset.MinValue;
            int limit = int.TryParse(p.GetValueOrDefault("limit"), out int l) ? l : 100;
            var list = orders.Where(o => DateTimeOffset.Parse((string)o["created_at"]) >= after)
                .OrderBy(o => DateTimeOffset.Parse((string)o["created_at"])).ToList();
            if (p.GetValueOrDefault("sort_direction") == "DESC") list.Reverse();
            var data = new JsonArray(list.Take(limit).Select(o => (JsonNode)o.DeepClone()).ToArray());
            var reply = new JsonObject { ["code"] = "0", ["data"] = new JsonObject { ["count"] = list.Count, ["orders"] = data } };
            ex.Text(200, "application/json", reply.ToJsonString());
        }

        void AddOrders(Exchange ex)
        {
            JsonNode body = JsonNode.Parse(ex.Body);
            var added = body is JsonArray arr ? arr.OfType<JsonObject>().ToList() : new List<JsonObject> { body.AsObject() };
            string now = DateTimeOffset.Now.ToString("yyyy-MM-dd HH:mm:ss zzz");
            foreach (JsonObject o in added)
            {
                JsonObject order = (JsonObject)o.DeepClone();
                order["order_id"] ??= (++lastOrderId).ToString();
                order["order_number"] ??= (string)order["order_id"];
                order["created_at"] ??= now;
                order["updated_at"] ??= (string)order["created_at"];
                orders.Add(order);
            }
            ex.Text(200, "application/json", new JsonObject { ["added"] = added.Count, ["total"] = orders.Count }.ToJsonString());
        }

        static string Sign(string apiPath, Dictionary<string, string> p, string secret)
        {
            var sb = new StringBuilder(apiPath);
            foreach (var kv in p.Where(kv => kv.Key != "sign").OrderBy(kv => kv.Key, StringComparer.Ordinal))
                sb.Append(kv.Key).Append(kv.Value);
            return Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(sb.ToString())));
        }

        static void Error(Exchange ex, string code, string message) =>
            ex.Text(200, "application/json", new JsonObject { ["code"] = code, ["type"] = "ISV", ["message"] = message }.ToJsonString());
    }
}
