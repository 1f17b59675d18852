/*
 * Describes one source voucher that SaveRef links to the current voucher.
 */
namespace PrineVo.FormExtensions
{
    public class IDRefItem
    {
        public string FromID1 { get; set; }
        public string FromID2 { get; set; }
        public string FromLoai { get; set; }
        public string GhiChu { get; set; }
    }
}
