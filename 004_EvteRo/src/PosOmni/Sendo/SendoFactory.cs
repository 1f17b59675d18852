/*
 * Models a Sendo shop connection and the helpers that create, parse and test it. NewItem builds a
 * provider from a stored system setting, Parse restores one from serialized text, and
 * TestConnection sets the app key, asks GetToken for an access token and records the outcome on
 * the provider. GetToken posts a password-grant form to the REST URL's authentication path and
 * reads access_token from the JSON reply.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using EvteRo.PosOmni.Service;
using PrineVo;
using TalriRo.Common;

namespace EvteRo.PosOmni.Sendo
{
    class SendoProvider : OmniProvider
    {

        public SendoProvider()
        {
            this.ProviderType = OmniProviderType.Sendo;
        }

        public string RestUrl { get; set; }
        public string SendoAppKey { get; set; }

        public string SendoAppSecret { get; set; } = "YOUR_SENDO_APP_SECRET";
        public string SendoAppAuthUrl { get; set; }

        public string SendoAccessToken { get; set; }

        public override void FetchOrders()
        {
        }

        public override EvteRo.PosOmni.View.IOmniConfigView NewView()
        {
            // The view keeps this instance, so edits made there change this provider directly.
            return new SendoConfigView { Provider = this };
        }
    }

    static class SendoFactory
    {
        public static SendoProvider NewItem()
        {
            // Falls back to an empty key when the setting is absent.
            var sendoAppKey = PrineVo.ThamSoHeThong.GetString("Omni_Sendo_AppKey", "");

            return new SendoProvider
            {
                RestUrl = "https://sapi.sendo.vn/shop",
                SendoAppKey = sendoAppKey,
                SendoAppAuthUrl = "https://ban.sendo.vn/shop#shop/appkey",
                Enabled = true,
            };
        }
        public static SendoProvider Parse(string data)
        {
            SendoProvider provider;
            provider = StringUtils.Deserialize<SendoProvider>(data);
            return provider;
        }

        public static SendoProvider TestConnection(this SendoProvider provider, string appKey)
        {
            provider.SendoAppKey = appKey;
            var token = provider.GetToken();
            // Any non-empty token counts as a successful connection; on failure the previous
            // access token is left unchanged.
            var connected = !string.IsNullOrEmpty(token);
            provider.ConnectionStatus = connected;
            if (connected)
            {
                provider.SendoAccessToken = token;
            }
            // Returns the same instance it changed, so calls can be chained.
            return provider;
        }

        public static string GetToken(this SendoProvider provider)
        {
            var url = provider.RestUrl + "/authentication";
            var formData = new Dictionary<string, string>()
            {
                { "grant_type","password" },
                {"username", provider.SendoAppKey },
                { "password", provider.SendoAppSecret },
            };
            var headers = new Dictionary<string, string>();
            var ws = new WebUtils("application/x-www-form-urlencoded;charset=utf-8");
            var json = ws.DoPost(url, formData, headers);
            var dict = StringUtils.ToDictionary(json);
            // A null dictionary or a missing access_token key yields null, which TestConnection
            // treats as not connected.
            if (dict == null || !dict.TryGetValue("access_token", out var token))
                return null;
            return token?.ToString();

        }

        public static string GetOrders(this SendoProvider provider)
        {
            return "";
        }
    }

}
