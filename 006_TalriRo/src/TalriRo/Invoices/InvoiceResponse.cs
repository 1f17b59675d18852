namespace TalriRo.Invoices
{
    /// <summary>
    /// Result of an invoice submission, echoing the serial, pattern, number and keys that were
    /// sent.
    /// </summary>
    public class InvoiceResponse
    {
        public InvoiceResponse()
        {
        }

        public string ExtSerial { get; set; }
        public string ExtPattern { get; set; }
        //Mã tra cứu
        public string ExtId { get; set; }
        /// <summary>
        /// Provider-side invoice number, matching ExtNumber in the request.
        /// </summary>
        public int ExtNumber { get; set; }
        //Fkey
        public string Id1 { get; set; }
        //Nbienlai
        public string Id2 { get; set; }
        //Ma_tc
        public string ExtSoBaoMat { get; set; }
        //TTATT_PHAT_HANH
        public string ExtTrangThai { get; set; }
        //trang thái hóa đơn BẢN GỐC HAY BIÊN LAI
        public int TrangThai { get; set; }

    }
}
