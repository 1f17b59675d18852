namespace TalriRo.Check
{
    /// <summary>
    /// Company details read from the CompanyInfo table; Company plus DonViKinhDoanh form the name
    /// sent to the server and matched against the licence.
    /// </summary>
    public class CompanyInfo
    {
        /// <summary>
        /// Doanh nghiep
        /// </summary>
        public string Company { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Tel { get; set; }
        /// <summary>
        /// Đơn vị kinh doanh
        /// </summary>
        public string DonViKinhDoanh { get; set; }
    }
}
