// Small HTTP helper of the sales-channel providers (used by SendoFactory.GetToken):
// posts a form with extra headers and returns the response body as text.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace EvteRo.PosOmni.Service
{
    internal class WebUtils
    {
        private readonly string contentType;

        public int Timeout { get; set; } = 30000;

        public WebUtils(string contentType)
        {
            this.contentType = contentType;
        }

        /// <summary>
        /// Sends the fields url-encoded as the body. An HTTP error still returns the body the
        /// server sent, so callers can read its error message.
        /// </summary>
        public string DoPost(string url, IDictionary<string, string> formData, IDictionary<string, string> headers)
        {
            byte[] body = Encoding.UTF8.GetBytes(BuildQuery(formData));
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            request.Timeout = Timeout;
            request.ContentLength = body.Length;
            if (headers != null)
            {
                foreach (var h in headers)
                    request.Headers[h.Key] = h.Value;
            }
            using (Stream rs = request.GetRequestStream())
                rs.Write(body, 0, body.Length);
            return ReadResponse(request);
        }

        /// <summary>GET with the fields appended to the URL as a query string.</summary>
        public string DoGet(string url, IDictionary<string, string> query, IDictionary<string, string> headers)
        {
            string q = BuildQuery(query);
            if (q.Length > 0)
                url += (url.Contains("?") ? "&" : "?") + q;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.Timeout = Timeout;
            if (headers != null)
            {
                foreach (var h in headers)
                    request.Headers[h.Key] = h.Value;
            }
            return ReadResponse(request);
        }

        public static string BuildQuery(IDictionary<string, string> fields)
        {
            if (fields == null) return "";
            var sb = new StringBuilder();
            foreach (var kv in fields)
            {
                if (string.IsNullOrEmpty(kv.Key)) continue;
                if (sb.Length > 0) sb.Append('&');
                sb.Append(WebUtility.UrlEncode(kv.Key)).Append('=').Append(WebUtility.UrlEncode(kv.Value ?? ""));
            }
            return sb.ToString();
        }

        private static string ReadResponse(HttpWebRequest request)
        {
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
