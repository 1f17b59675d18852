/*
 * The contract an electronic-invoice provider implements, named by ProviderCode. It covers a
 * connection test, template listing, creating, querying and deleting drafts, publishing, status by
 * transaction id or ref id, listing portal invoices in a date range, counting certificates,
 * downloading files and sending email.
 */
using System;
using System.Collections.Generic;

namespace EvteRo.EInvoice
{
    public interface IEInvoiceProvider
    {
        string ProviderCode { get; }
        EInvoiceProviderInfo Info { get; }
        void TestConnection();
        List<EInvoiceTemplateDto> GetTemplates();
        /// <summary>
        /// logEInvoiceId is nullable on the create, delete, publish and email calls, so callers can
        /// leave out a log id.
        /// </summary>
        List<EInvoiceSubmitResult> CreateDrafts(IList<EInvoiceInfoDto> invoices, string invoiceTemplateId, long? logEInvoiceId);
        List<EInvoiceRemoteStatus> GetDraftStatus(IList<string> refIds, bool withCode);
        void DeleteDraft(string refId, bool withCode, long? logEInvoiceId);
        List<EInvoiceRemoteStatus> GetPublishedStatus(IList<string> transactionIds, bool withCode, bool cashRegister);
        List<EInvoiceSubmitResult> Publish(IList<EInvoiceInfoDto> invoices, bool cashRegister, long? logEInvoiceId);
        List<EInvoiceRemoteStatus> GetPublishedStatusByRefId(IList<string> refIds, bool withCode, bool cashRegister);
        List<EInvoiceRemoteInvoice> ListPortalInvoices(DateTime fromDate, DateTime toDate, bool withCode, int maxRows, out bool truncated);
        int CountRemoteCertificates();
        List<EInvoiceFile> Download(IList<string> transactionIds, bool xml, bool withCode, bool cashRegister);
        void SendEmail(string transactionId, string receiverName, string receiverEmail, bool withCode, bool cashRegister, long? logEInvoiceId);
    }
}
