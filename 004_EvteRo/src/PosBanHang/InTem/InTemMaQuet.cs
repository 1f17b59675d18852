namespace EvteRo.PosBanHang.InTem
{
    // Chế độ mã quét in lên tem.
    public static class InTemMaQuet
    {
        /// <summary>
        /// Upper-case string codes, not enum numbers.
        /// </summary>
        public const string Key = "KEY";
        public const string MaHang = "MAHANG";
        public const string SoCT = "SOCT";
        public const string KichThuoc = "KICHTHUOC";
    }
}
