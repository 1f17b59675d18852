/*
 * Holds three exchange-rate kind keys, for buying, selling and transfer, as read-only strings.
 */
namespace EvteRo
{
    public static class LoaiTyGia
    {
        public static readonly string Mua = "TyGiaMua";
        public static readonly string Ban = "TyGiaBan";
        public static readonly string Chuyen = "TyGiaChuyen";
    }
}
