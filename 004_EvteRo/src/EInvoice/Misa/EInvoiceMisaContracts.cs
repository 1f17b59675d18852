using System;
using EvteRo.EInvoice;

namespace EvteRo.EInvoice.Misa
{
    public enum MisaApiGroup
    {
        Publish,
        Web,
        /// <summary>Same group as Publish, under the name EInvoiceRepository uses.</summary>
        Publishing = Publish
    }

    public interface IEInvoiceClientStore
    {
        void WriteLog(EInvoiceLogEntry entry);
        /// <summary>
        /// Tokens are saved per API group together with their expiry time.
        /// </summary>
        void SaveToken(MisaApiGroup group, string token, DateTime expiresAt);
    }
}
