/*
 * Copies the paper and margin settings of each FastReport page into plain objects and writes them
 * back onto pages later. Capture walks a report's pages, skips entries that are not ReportPage and
 * returns an empty list for a null report. ApplyTo restores every captured value except Name,
 * which is kept so a snapshot can be matched to a page by name.
 */
using System.Collections.Generic;
using FastReport;

namespace PrineVo.Reports
{
    /// <summary>Per-page settings snapshot used by a queued print job.</summary>
    internal sealed class PageSetupSnapshot
    {
        public string Name { get; set; }
        public bool Landscape { get; set; }
        /// <summary>
        /// Both the raw paper size and the explicit width and height are stored, and ApplyTo writes
        /// both back.
        /// </summary>
        public int RawPaperSize { get; set; }
        public float PaperWidth { get; set; }
        public float PaperHeight { get; set; }
        public float LeftMargin { get; set; }
        public float TopMargin { get; set; }
        public float RightMargin { get; set; }
        public float BottomMargin { get; set; }

        public static List<PageSetupSnapshot> Capture(Report report)
        {
            var snapshots = new List<PageSetupSnapshot>();
            if (report == null)
                return snapshots;
            foreach (object item in report.Pages)
            {
                var page = item as ReportPage;
                if (page == null)
                    continue;
                snapshots.Add(new PageSetupSnapshot
                {
                    Name = page.Name,
                    Landscape = page.Landscape,
                    RawPaperSize = page.RawPaperSize,
                    PaperWidth = page.PaperWidth,
                    PaperHeight = page.PaperHeight,
                    LeftMargin = page.LeftMargin,
                    TopMargin = page.TopMargin,
                    RightMargin = page.RightMargin,
                    BottomMargin = page.BottomMargin
                });
            }
            return snapshots;
        }

        public void ApplyTo(ReportPage page)
        {
            // Landscape and RawPaperSize are assigned before width and height, so the stored width
            // and height are the last values written to the page.
            page.Landscape = Landscape;
            page.RawPaperSize = RawPaperSize;
            page.PaperWidth = PaperWidth;
            page.PaperHeight = PaperHeight;
            page.LeftMargin = LeftMargin;
            page.TopMargin = TopMargin;
            page.RightMargin = RightMargin;
            page.BottomMargin = BottomMargin;
        }
    }
}
