/*
 * Holds one source reference that FormEntity.SaveRef turns into a row of S00T_LinkChungTu.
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
