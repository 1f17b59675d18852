namespace PrineVo.Reports
{
    /// <summary>
    /// Loại editor cho 1 cột grid trong report (Report.cs + ADSForm.cs — param fields).
    /// </summary>
    public enum QuickEditType
    {
        /// <summary>
        /// Explicit values 0 to 3 keep stored numbers stable if members are reordered.
        /// </summary>
        Text = 0,
        Number = 1,
        Date = 2,
        Bool = 3
    }
}
