/*
 * Holds notice and update settings built from a string-keyed dictionary through the Fields
 * helpers. Text fields other than PublicKey are base64-decoded, and a value that fails to decode
 * becomes an empty string instead of throwing; the whole dictionary is kept in Params for any
 * other keys.
 */
using System.Collections.Generic;
using PrivoLix;


namespace TalriRo.Check
{
    public class HotNews{

        public string Website;
        public string HotLine ;
        public string Notify ;
        public bool AutoUpdate;
        public string Note ;
        /// <summary>
        /// Duong dan de tu dong cap nhat
        /// </summary>
        public string BaseDownloadUrl;
        /// <summary>
        /// Duong dan de thay doi plugin toan bo file
        /// </summary>
        public string FullUpdateUrl;
        public string PublicKey; //Khóa chia sẻ lưu trữ ở server
        /// <summary>
        /// True only with the parameterless constructor; the dictionary constructor overwrites it
        /// from the "Stop" key.
        /// </summary>
        public bool Stop = true;
        /// <summary>
        /// dung de luu tru cac du lieu khac
        /// </summary>
        public IDictionary<string,object> Params;

        public HotNews() { }

        public HotNews(IDictionary<string, object> dic)
        {
            Website = DecodeBase64(Fields.GetText(dic, "Website"));
            HotLine = DecodeBase64(Fields.GetText(dic, "HotLine"));
            Notify = DecodeBase64(Fields.GetText(dic, "Notify"));
            AutoUpdate = Fields.GetBool(dic, "AutoUpdate");
            Note = DecodeBase64(Fields.GetText(dic, "Note"));
            // Stored as received, without base64 decoding.
            PublicKey = Fields.GetText(dic, "PublicKey");
            BaseDownloadUrl = DecodeBase64(Fields.GetText(dic, "BaseDownloadUrl"));
            FullUpdateUrl = DecodeBase64(Fields.GetText(dic, "FullUpdateUrl"));
            Stop = Fields.GetBool(dic,"Stop");
            Params = dic;
        }
      
        /// <summary>
        /// Any decoding failure returns an empty string.
        /// </summary>
        string DecodeBase64(string s)
        {
            try
            {
                return Decryptor.Base64Decode(s);
            }
            catch { return ""; }
        }
    }
}
