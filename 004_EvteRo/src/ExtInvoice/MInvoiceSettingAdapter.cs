/*
 * Persists the M-Invoice setting as one JSON string under a fixed system-parameter key, and
 * supplies defaults when nothing usable is stored.
 */
using Newtonsoft.Json;
using PrineVo;
using System.Text;

namespace EvteRo.ExtInvoice
{
    public class MInvoiceSettingAdapter : ExtInvoiceAdapter<MInvoiceSetting>
    {
        private static readonly string KEY = "MInvoiceSetting";
        public MInvoiceSetting GetSetting()
        {
            var setting = JsonConvert.DeserializeObject<MInvoiceSetting>(ThamSoHeThong.GetString(KEY, ""));
            // When deserialization yields null, a new setting for the test environment is
            // returned. It is not stored until Save runs.
            if (setting == null)
            {
                setting = new MInvoiceSetting();
                setting.Prod = false;
                setting.ApiGet = MInvoiceSetting.BuildApiGet(false);
                setting.ApiCreate= "https://invoice-tenant.example";
                setting.TokenGet = "YOUR_MINVOICE_GET_TOKEN";
                setting.TokenCreate = "YOUR_MINVOICE_CREATE_TOKEN";
            }

            return setting;
        }
        /// <summary>
        /// Replaces the whole stored value on each call. It always returns true, so failures appear
        /// only as exceptions.
        /// </summary>
        public bool Save(MInvoiceSetting setting)
        {
            string json = JsonConvert.SerializeObject(setting);
            ThamSoHeThong.Update(KEY, json);
            return true;
        }

        public bool Test(MInvoiceSetting setting)
        {
           
            return false;
        }
    }
}
