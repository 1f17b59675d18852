/*
 * Builds payment-QR requests from the first company-info row and passes them to one of two shared
 * provider instances. Any failure is logged and turned into an empty DynamicQrResult. GetDynamicQr
 * goes through the local provider, and GetDynamicApiQr uses the web-service provider. GetBanks
 * asks the local provider for the bank list first and falls back to the web service when that
 * yields empty text. It then flattens the parsed list into a DataTable by reflection over Datum's
 * properties.
 */
using TalriRo;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace PrineVo.BankQr {
    public class BankQrFactory {
        static readonly Logger log = LogManager.GetCurrentClassLogger();
        static QrProvider localQrProvider = new LocalQrProvider();
        static QrProvider apiQrProvider = new ApiQrProvider();

        /// <summary>
        /// Always routes to the local provider. The web-service path is reached only through
        /// GetDynamicApiQr.
        /// </summary>
        public static DynamicQrResult GetDynamicQr(string id2, double thanhTien) {
            return GetDynamicLocalQr(id2, thanhTien);
        }

        public static DynamicQrResult GetDynamicLocalQr(string id2, double thanhTien) {
            try {
                // If the company table has no rows this line throws, so the method returns an
                // empty result whose QrCode is null.
                DataRow rowCompany = DbFuncs.GetCompanyInfo().Rows[0];
                return localQrProvider.GetDynamicQr(BuildRequest(rowCompany, id2, thanhTien));
            } catch(Exception ex) {
                log.Error("GetDynamicLocalQr {0}", ex.Message, ex);
                return new DynamicQrResult();
            }
        }

        public static DynamicQrResult GetDynamicApiQr(string id2, double thanhTien) {
            try {
                DataRow rowCompany = DbFuncs.GetCompanyInfo().Rows[0];
                return apiQrProvider.GetDynamicQr(BuildRequest(rowCompany, id2, thanhTien));
            } catch(Exception ex) {
                log.Error("GetDynamicApiQr {0}", ex.Message, ex);
                return new DynamicQrResult();
            }
        }

        /// <summary>
        /// The note template defaults to "Thanh toan {0}", and dashes and slashes in id2 become
        /// underscores, so id2 "A-12/3" gives AdditionalInfo "Thanh toan A_12_3". A stored template
        /// without {0} leaves the id out. A malformed template makes string.Format throw, and the
        /// calling method catches that.
        /// </summary>
        private static GetDynamicQrRequest BuildRequest(DataRow rowCompany, string id2, double thanhTien) {
            string qrTemplate = CoreCols.GetString("QrTemplate", rowCompany);
            if(string.IsNullOrEmpty(qrTemplate)) {
                qrTemplate = "Thanh toan {0}";
            }

            string noiDung = id2.Replace("-", "_").Replace("/", "_");

            GetDynamicQrRequest request = new GetDynamicQrRequest {
                BankID = CoreCols.GetInt("BankID", rowCompany, 0),
                SoTKNH = CoreCols.GetString("SoTKNH", rowCompany),
                ChuTaiKhoan = StringUtils.RemoveVietnamese(CoreCols.GetString("ChuTaiKhoan", rowCompany)),
                Amount = thanhTien,
                ID2 = id2,
                AdditionalInfo = string.Format(qrTemplate, noiDung)
            };

            return request;
        }

        public static DataTable GetBanks() {
            string json = localQrProvider.GetBanks();
            if(string.IsNullOrEmpty(json)) {
                json = apiQrProvider.GetBanks();
            }
            // If the parsed object or its data list is null, ToDataTable returns an empty table
            // with no columns.
            Bank apiResponse = JsonConvert.DeserializeObject<Bank>(json);
            return ToDataTable(apiResponse?.data);
        }
        /// <summary>
        /// Adds one column per public property of T, unwrapping Nullable&lt;&gt; types because
        /// DataTable columns cannot hold them. Null property values are stored as DBNull.
        /// </summary>
        private static DataTable ToDataTable<T>(IEnumerable<T> items) {
            var tb = new DataTable();
            if(items == null || !items.Any()) return tb;

            PropertyInfo[] props = typeof(T).GetProperties();
            foreach(var prop in props)
                tb.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);

            foreach(var item in items) {
                var values = new object[props.Length];
                for(int i = 0; i < props.Length; i++) {
                    values[i] = props[i].GetValue(item, null) ?? DBNull.Value;
                }
                tb.Rows.Add(values);
            }
            return tb;
        }
    }
    public class Datum {
        public int id { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string bin { get; set; }
        public string shortName { get; set; }
        public string logo { get; set; }
        public int transferSupported { get; set; }
        public int lookupSupported { get; set; }
        public string short_name { get; set; }
        public int support { get; set; }
        public int isTransfer { get; set; }
        public string swift_code { get; set; }

        /// <summary>
        /// Read-only display text: bin "123" and shortName "ABC" give "(123) ABC". ToDataTable
        /// turns it into a column as well.
        /// </summary>
        public string custom_name {
            get {
                return "(" + this.bin + ") " + this.shortName;
            }
        }
    }

    public class Bank {
        public string code { get; set; }
        public string desc { get; set; }
        public IList<Datum> data { get; set; }
    }
}
