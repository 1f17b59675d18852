/*
 * Builds Haravan admin requests from a provider's shop name and credentials, and fetches the
 * shop's open orders. TestConnection writes the given credentials onto the provider before calling
 * GetOrders, so the request uses them. It then judges the connection from the response body.
 */
using Newtonsoft.Json;
using OfficeOpenXml;
using RestSharp;
using System;

namespace EvteRo.PosOmni.Haravan {
    static class HaravanFactory {

        static string BaseUrl(this HaravanProvider provider) {
            return @"https://" + provider.HaravanAppKey + ":" + provider.HaravanAppSecret + "@" + provider.ShopName + ".myharavan.com/admin";
        }

        public static HaravanProvider NewItem() {
            return new HaravanProvider();
        }

        public static HaravanProvider Parse(string data) {
            return PrineVo.StringUtils.Deserialize<HaravanProvider>(data);
        }

        public static HaravanProvider TestConnection(this HaravanProvider provider, string appKey, string password) {
            provider.HaravanAppKey = appKey;
            provider.HaravanAppSecret = password;

            var str = provider.GetOrders();
            // True whenever the raw body contains the text "orders" anywhere.
            provider.ConnectionStatus = str.Contains("orders");
            return provider;
        }

        public static string GetOrders(this HaravanProvider provider) {
            var url = BaseUrl(provider) + "/orders.json";
            var client = new RestClient(url + "?status=open");
            var request = new RestRequest(Method.GET);
            IRestResponse response = client.Execute(request);
            return response.Content;

        }

    }
}
