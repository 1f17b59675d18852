using System;
using System.Collections.Generic;

namespace PrineVo.Controls
{
    /// <summary>
    /// One section of an in-screen user guide (SydaraHuongDanView / SydaraHuongDanDrawer): a title
    /// and its lines. A line starting with "- " is drawn as a bullet. Sections made with GhiChu are
    /// notes: drawn in a tinted box and not numbered.
    /// </summary>
    public class HuongDanMuc
    {
        public HuongDanMuc(string tieuDe, IEnumerable<string> dong)
        {
            TieuDe = tieuDe ?? string.Empty;
            Dong = new List<string>(dong ?? Array.Empty<string>());
        }

        public string TieuDe { get; }

        public IList<string> Dong { get; }

        /// <summary>True for a note section (see GhiChu).</summary>
        public bool LaGhiChu { get; private set; }

        public static HuongDanMuc GhiChu(string tieuDe, IEnumerable<string> dong)
        {
            return new HuongDanMuc(tieuDe, dong) { LaGhiChu = true };
        }
    }
}
