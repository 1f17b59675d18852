using System.Collections.Generic;
using System.Linq;

namespace PrineVo.Controls
{
    /// <summary>
    /// One section of an in-screen user guide ("Hướng dẫn sử dụng"): a heading and its lines, in
    /// order. Lines starting with "- " are bullet points. A note section (GhiChu) is shown apart
    /// from the numbered steps.
    /// </summary>
    public class HuongDanMuc
    {
        public HuongDanMuc(string tieuDe, IEnumerable<string> dong)
        {
            TieuDe = tieuDe ?? "";
            Dong = (dong ?? Enumerable.Empty<string>()).Where(d => d != null).ToList();
        }

        /// <summary>Heading of the section.</summary>
        public string TieuDe { get; }

        /// <summary>The section's lines, in order.</summary>
        public IList<string> Dong { get; }

        /// <summary>True for a note section (made by GhiChu), false for a step.</summary>
        public bool LaGhiChu { get; private set; }

        /// <summary>A note section: remarks shown after the steps.</summary>
        public static HuongDanMuc GhiChu(string tieuDe, IEnumerable<string> dong)
        {
            return new HuongDanMuc(tieuDe, dong) { LaGhiChu = true };
        }

        /// <summary>Heading and lines as plain text, one line each.</summary>
        public override string ToString()
        {
            return TieuDe + "\r\n" + string.Join("\r\n", Dong);
        }
    }
}
