/*
 * Serializable holder for the M-Invoice endpoints and tokens, which the adapter stores as JSON.
 */
using System;

namespace EvteRo.ExtInvoice
{
    [Serializable]
    public class MInvoiceSetting : ExtInvoiceSetting
    {
        public bool Prod { get; set; }
        public string ApiGet { get; set; }
        public string TokenGet { get; set; }
        public string ApiCreate { get; set; }
        public string TokenCreate { get; set; }
        /// <summary>
        /// Chooses the production or test query host from prod.
        /// </summary>
        public static string BuildApiGet(bool prod)
        {
            return prod ? "https://qlhd.minvoice.com.vn" : "https://test-qlhd.minvoice.com.vn";
        }
    }
}
