namespace EvteRo.EInvoice
{
    /// <summary>
    /// One provider API call as written to S04T_EInvoice_Log (the VNPT
    /// and MISA clients fill it, EInvoiceRepository.WriteLog stores it).
    /// </summary>
    public class EInvoiceLogEntry
    {
        public long? EInvoiceID { get; set; }
        public string ProviderCode { get; set; }
        public string ActionName { get; set; }
        public string HttpMethod { get; set; }
        public string EndpointUrl { get; set; }
        public string RequestBody { get; set; }
        /// <summary>Null when no HTTP response arrived.</summary>
        public int? ResponseStatusCode { get; set; }
        public string ResponseBody { get; set; }
        public bool IsSuccess { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public int DurationMs { get; set; }
    }
}
