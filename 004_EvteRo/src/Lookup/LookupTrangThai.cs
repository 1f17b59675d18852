/*
 * Declares a two-column lookup through LookupColumn attributes: Code at width 100 and Name at
 * width 250.
 */
using System.Linq;

using System.Windows.Forms;

using PrineVo;
using C1.Win.C1FlexGrid;

namespace EvteRo.Lookup
{
    [Lookup]
    public class LookupTrangThai
    {
        [LookupColumn("Mã nhóm",100)]
        public string Code { get; set; }
        [LookupColumn("Trạng thái", 250)]
        public string Name { get; set; }
    }
}
