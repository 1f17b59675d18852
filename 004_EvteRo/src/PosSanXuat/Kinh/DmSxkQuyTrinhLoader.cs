using PrineVo;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>DANH MỤC QUY TRÌNH GIA CÔNG KÍNH (bảng S06T_SXK_QuyTrinh). Đặt cờ cho
    /// từng công đoạn (Mài / Khoan / Tôi) -- nếu để trống cờ (NULL) coi như mặc định mài + tôi.</summary>
    [PrineVo.MenuForm("S06F_SXKQuyTrinh", "S06F_SXKQuyTrinh")]
    public class DmSxkQuyTrinhLoader : DmSingleLoader
    {
        /// <summary>
        /// New routines default to grind and temper without drilling. The NULL fallback in
        /// CongDoanTheoQuyTrinh instead infers drilling from the processing name. Rows without STT
        /// sort after numbered ones, then by code.
        /// </summary>
        protected override ActionDMItem Item => Single("S06F_SXKQuyTrinh", "S06T_SXK_QuyTrinh", "Quy trình gia công kính")
            .WithSQL("select * from dbo.S06T_SXK_QuyTrinh order by isnull(STT, 9999), MaQT")
            .WithColID("MaQT").WithColCheckExists("MaQT")
            .WithDfValue("CanMai", "True", "CanKhoan", "False", "CanToi", "True", "SuDung", "True");
    }
}
