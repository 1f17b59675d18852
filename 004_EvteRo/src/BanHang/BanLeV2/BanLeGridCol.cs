/*
 * Plain data holder describing one grid column: name, caption, width, format, fill, editability,
 * bold, and alignment (default left-centre).
 */
using C1.Win.C1FlexGrid;

namespace EvteRo.BanHang.BanLeV2
{
    internal class BanLeGridCol
    {
        public string Name;
        public string Caption;
        public int Width;
        public string Format;
        public bool Fill;
        public bool Editable;
        public bool Bold;
        public TextAlignEnum Align = TextAlignEnum.LeftCenter;
    }
}
