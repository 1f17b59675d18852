/*
 * Holds the descriptive data of one production step as plain settable properties: several text
 * fields, a display color Mau and a ThaoTac list of HuongDanMuc entries, with no behavior of its
 * own.
 */
using System.Collections.Generic;
using System.Drawing;

namespace EvteRo.PosSanXuat.Kinh
{
    public sealed class BuocSXKinh
    {
        public string Ma { get; set; }
        public string Ten { get; set; }
        public string MoTaNgan { get; set; }
        public string MucDich { get; set; }
        public string NoiLam { get; set; }
        public string Menu { get; set; }
        public string MaCongDoan { get; set; }
        public string NutMo { get; set; }
        public string XongKhi { get; set; }
        public Color Mau { get; set; }
        public IList<PrineVo.Controls.HuongDanMuc> ThaoTac { get; set; }
    }
}
