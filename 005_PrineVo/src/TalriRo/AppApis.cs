/*
 * Builds authenticated JSON REST requests for a remote API and reads its error replies. The API
 * key is kept in the system parameter store under the "ApiKey" field. Both request builders read
 * the key again each time they are called, so a key saved with SaveApiKey applies to the next
 * request built.
 */
using RestSharp;
using System.Text;

namespace TalriRo
{
    public static class AppApis
    {
        public static readonly string API_KEY_FIELD = "ApiKey";
        private static readonly string APP_JSON = "application/json";


        public static string GetApiKey()
        {
            // Returns an empty string when no key has been stored, so the header then becomes just
            // "ApiKey ".
            return PrineVo.ThamSoHeThong.GetString(API_KEY_FIELD, "");
        }

        public static void SaveApiKey(string newApiKey)
        {
            PrineVo.ThamSoHeThong.Update(API_KEY_FIELD, newApiKey);
        }

        public static RestRequest NewApiPostRequest(string path, object payload)
        {
            var request = new RestRequest(path);
            request.Method = Method.POST;
            request.AddHeader("Accept", APP_JSON);
            // The payload is serialized to JSON and sent as the raw request body, with the content
            // type given as the parameter name.
            request.AddParameter(APP_JSON, Newtonsoft.Json.JsonConvert.SerializeObject(payload), ParameterType.RequestBody);
            request.AddHeader("Authorization", "ApiKey " + GetApiKey());
            return request;
        }

        public static RestRequest NewApiGetRequest(string path)
        {
            var request = new RestRequest(path);
            request.Method = Method.GET;
            request.AddHeader("Accept", APP_JSON);
            request.AddHeader("Authorization", "ApiKey " + GetApiKey());
            return request;
        }

        public static ApiError GetError(string content)
        {
            // Expects a body shaped like {"Error":{"Code":...,"Message":...}} and returns null
            // when the Error property is absent.
            var err = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiErrorResponse>(content);
            return err.Error;
        }

    }

    public class ApiErrorResponse
    {
        public ApiError Error { get; set; }
    }

    public class ApiError
    {
        public string Code { get; set; }

        public string Message { get; set; }
    }
}
