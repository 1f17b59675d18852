using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Data;

namespace TalriRo.Check
{
    /// <summary>
    /// Licence terms read from the JSON text that RsaCrypto.Verify returns in Decrypted.
    /// </summary>
    public class AppLicense
    {
        public string Decrypted; //Chuỗi dữ liệu đã giải mã
        public string Company { get; set; } //Tên Công ty sử dụng
        public string MacAddress { get; set; } //Địa chỉ MAC máy sử dụng
        public string Version { get; set; } //Phiên bản phần mềm
        public DateTime FirstDate { get; set; } //Ngày sử dụng đầu
        public DateTime EndDate { get; set; } //Ngày kết thúc
        public bool Stop { get; set; } //Ngừng sử dụng 
        public int PackageType { get; set; } //1:single, 2: doulbe
        public bool AutoUpdate { get; set; } //Cho phép Autoupdate hay không

        /// <summary>
        /// Invalid JSON is logged and not rethrown, leaving every field at its default: null
        /// strings, DateTime.MinValue, false and 0.
        /// </summary>
        public AppLicense(string decrypted)
        {
            Dictionary<string, object> obj = null;
            try
            {
                // Set before parsing, so the raw text is kept even when parsing fails.
                this.Decrypted = decrypted; //Lưu giá trị đã giải mã vào thuộc tính
                obj = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(decrypted);
            }
            catch (Exception ex)
            {
                Msg.LogError(ex.Message);
            }

            // An empty JSON object also leaves every field at its default.
            if (obj != null && obj.Keys.Count > 0)
            {
                this.Company = Fields.GetText(obj, "Company");
                this.MacAddress = Fields.GetText(obj, "MacAddress");
                this.Version = Fields.GetText(obj, "Version");
                this.FirstDate = Fields.GetDateTime(obj, "FirstDate");
                this.EndDate = Fields.GetDateTime(obj, "EndDate");
                this.Stop = Fields.GetBool(obj, "Stop");
                this.PackageType = Fields.GetInteger(obj, "PackageType");
                this.AutoUpdate = Fields.GetBool(obj, "AutoUpdate");
            }
        }
    }
}
