/*
 * Declares the seven columns of a lookup list through LookupColumn attributes: MaHang, TenHang,
 * GiaBan, ID2, ID1, NgayLap and ID, each with a header and a width. All properties are strings,
 * and the class holds no logic.
 */
using System.Linq;

using System.Windows.Forms;

using PrineVo;
using C1.Win.C1FlexGrid;

namespace EvteRo.Lookup
{
    [Lookup]
    public class LookupLichSuGiaMua
    {
        [LookupColumn("Mã hàng", 100)]
        public string MaHang { get; set; }
        [LookupColumn("Tên hàng hóa", 180)]
        public string TenHang { get; set; }
        [LookupColumn("Đơn giá", 80)]
        public string GiaBan { get; set; }
        [LookupColumn("Mã phiếu", 100)]
        public string ID2 { get; set; }
        [LookupColumn("Số phiếu", 100)]
        public string ID1 { get; set; }
        [LookupColumn("Ngày lập", 90)]
        public string NgayLap { get; set; }
        [LookupColumn("ID", 50)]
        public string ID { get; set; }

    }
}
