/*
 * Builds dynamic bank-transfer QR payloads from the company record and exposes the bank list as a
 * DataTable. GetDynamicQr and GetDynamicApiQr both call GetDynamicLocalQr. That method reads the
 * first company row, maps it through BuildRequest and passes the request to the shared
 * LocalQrProvider. Any failure is logged and yields a result whose QrCode is null. GetBanks
 * flattens the provider's bank JSON through ToDataTable.
 */
using TalriRo;
using LiteDB;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo.BankQr
{
    public class GetDynamicQrRequest
    {

        /// <summary>
        /// The provider rejects anything that is not a six-digit number, including the default 0
        /// that BuildRequest uses when the column is missing.
        /// </summary>
        public int BankID { get; set; }
        public string SoTKNH { get; set; }
        public string ChuTaiKhoan { get; set; }
        public double Amount { get; set; }
        public string ID2 { get; set; }
        public string AdditionalInfo { get; set; }
    }

    public class DynamicQrResult
    {

        public string QrCode { get; set; }
    }

    public class BankQrFactory
    {
        static readonly Logger log = LogManager.GetCurrentClassLogger();
        static readonly QrProvider localQrProvider = new LocalQrProvider();
        public static DynamicQrResult GetDynamicQr(string id2, double thanhTien)
        {
            return GetDynamicLocalQr(id2, thanhTien);
        }

        public static DynamicQrResult GetDynamicLocalQr(string id2, double thanhTien)
        {
            try
            {
                // An empty company table makes Rows[0] throw, and that exception lands in the
                // catch below like any other failure.
                DataRow rowCompany = DbFuncs.GetCompanyInfo().Rows[0];
                return localQrProvider.GetDynamicQr(BuildRequest(rowCompany, id2, thanhTien));
            }
            catch (Exception ex)
            {
                log.Error("GetDynamicLocalQr {0}", ex.Message, ex);
            }
            return new DynamicQrResult();
        }

        public static DynamicQrResult GetDynamicApiQr(string id2, double thanhTien)
        {
            return GetDynamicLocalQr(id2, thanhTien);
        }

        private static GetDynamicQrRequest BuildRequest(DataRow rowCompany, string id2, double thanhTien)
        {
            var qrtemplate = CoreCols.GetString("QrTemplate", rowCompany);
            if (string.IsNullOrEmpty(qrtemplate)) qrtemplate = "Thanh toan {0}";
            // Dashes and slashes become underscores only in the transfer note, while ID2 keeps the
            // raw value. For example, "A-7/B" gives "A_7_B", so the default template yields "Thanh
            // toan A_7_B". A template with placeholders beyond {0} makes string.Format throw.
            var id2Replace = id2.Replace("-", "_").Replace("/", "_");
            var request = new GetDynamicQrRequest
            {
                BankID = CoreCols.GetInt("BankID", rowCompany, 0),
                SoTKNH = CoreCols.GetString("SoTKNH", rowCompany),
                ChuTaiKhoan = StringUtils.RemoveVietnamese(CoreCols.GetString("ChuTaiKhoan", rowCompany)),
                Amount = thanhTien,
                ID2 = id2,
                AdditionalInfo = string.Format(qrtemplate, id2Replace)
            };
            return request;
        }

        public static DataTable GetBanks()
        {
            var json = localQrProvider.GetBanks();
            if (string.IsNullOrEmpty(json))
                throw new System.IO.InvalidDataException("Không đọc được danh mục ngân hàng Banks.json.");
            var oResult = JsonConvert.DeserializeObject<Bank>(json);
            return ToDataTable(oResult.data);
        }

        private static DataTable ToDataTable<T>(IEnumerable<T> items)
        {
            var table = new DataTable();
            // Null or empty input returns a table with no columns at all.
            if (items == null || !items.Any())
                return table;

            var properties = typeof(T).GetProperties();
            // DataTable columns cannot use Nullable<T>, so nullable property types are unwrapped.
            // Null property values are stored as DBNull.
            foreach (var p in properties)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);

            foreach (var item in items)
            {
                var values = new object[properties.Length];
                for (int i = 0; i < properties.Length; i++)
                    values[i] = properties[i].GetValue(item) ?? DBNull.Value;
                table.Rows.Add(values);
            }
            return table;
        }
    }

    public class Bank
    {
        public string code { get; set; }
        public string desc { get; set; }
        public IList<Datum> data { get; set; }
    }
}
