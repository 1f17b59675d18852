// Lazada sales channel (used by LazadaConfigView and OmniManager, like
// the Haravan and Sendo providers): the app credentials, the authorization code the user pastes
// after logging in, and the tokens it is exchanged for.
using System.Windows.Forms;
using EvteRo.PosOmni.Service;
using EvteRo.PosOmni.View;

namespace EvteRo.PosOmni.Lazada
{
    class LazadaProvider : OmniProvider
    {
        public LazadaProvider()
        {
            ProviderType = OmniProviderType.Lazada;
        }

        /// <summary>Base of the shop API, e.g. https://api.lazada.vn/rest (no trailing slash).</summary>
        public string RestUrl { get; set; }
        /// <summary>Base of the authorization API (token create / refresh).</summary>
        public string AuthRestUrl { get; set; }
        public string LazadaAppKey { get; set; }
        public string LazadaAppSecret { get; set; }
        /// <summary>Page the user opens in the browser to authorize the shop.</summary>
        public string LazadaAppAuthUrl { get; set; }
        /// <summary>Code shown after authorizing; exchanged once for the access token.</summary>
        public string LazadaAppAuthCode { get; set; }
        public string LazadaAccessToken { get; set; }
        public string LazadaRefreshToken { get; set; }

        public override void FetchOrders()
        {
            LazadaFactory.GetOrders(this);
        }

        public override IOmniConfigView NewView()
        {
            return new LazadaConfigView { Provider = this };
        }
    }
}
