using System;
using System.Drawing;
using System.Drawing.Printing;
using FastReport;

namespace PrineVo.Reports {
    /// <summary>
    /// Tiện ích in báo cáo FastReport trực tiếp tới máy in thương mại (Thermal/Receipt) hoặc giấy tờ khổ lớn (A4/A5)
    /// Hỗ trợ in theo số trang, số bản, chọn khổ giấy theo mã Raw.
    /// </summary>
    public static class ReportPrinter
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// In trực tiếp dữ liệu báo cáo đã chuẩn bị sẵn (Prepared Report)
        /// </summary>
        /// <param name="report">FastReport.Report đã được Prepared/Designed</param>
        /// <param name="printerName">Tên máy in (Null = Máy in mặc định)</param>
        /// <param name="copies">Số bản in</param>
        /// <param name="rawPaperSize">Khổ giấy mã Raw (giá trị âm = giữ khổ giấy mặc định của máy in)</param>
        /// <param name="pageNumbers">Danh sách trang cách nhau bởi dấu phẩy (VD: "1,3-5")</param>
        /// <param name="showDialog">Bật hộp thoại in tiêu chuẩn của Windows</param>
        /// <param name="printFileName">Tên file lưu khi in ra file</param>
        public static void Print(Report report, string printerName = null, int copies = 1, int rawPaperSize = -1, string pageNumbers = null, bool showDialog = false, string printFileName = null) {
            if (report == null) throw new ArgumentNullException(nameof(report));

            // 1. Kiểm tra & Prepare dữ liệu báo cáo nếu chưa
            if (report.PreparedPages == null || report.PreparedPages.Count == 0) {
                if (!report.Prepare()) {
                    throw new InvalidOperationException("Không thể chuẩn bị dữ liệu báo cáo để in.");
                }
            }

            // Prepare can succeed yet produce no pages. In that case nothing is printed and no
            // exception is thrown.
            if (report.PreparedPages.Count == 0) {
                log.Warn("Báo cáo không có trang nào để in.");
                return;
            }

            // 2. Document in native Windows
            using (PrintDocument doc = new PrintDocument()) {
                // Cấu hình máy in
                if (!String.IsNullOrEmpty(printerName)) {
                    doc.PrinterSettings.PrinterName = printerName;
                }
                
                // Cấu hình File in nếu có
                if (!String.IsNullOrEmpty(printFileName)) {
                    doc.PrinterSettings.PrintToFile = true;
                    doc.PrinterSettings.PrintFileName = printFileName;
                }

                // Nếu tên máy in không hợp lệ -> không in
                if (!doc.PrinterSettings.IsValid) {
                    // An unknown printer name only logs a warning and returns, so callers get no
                    // exception.
                    log.Warn("Không tìm thấy máy in hợp lệ trên hệ thống: {0}", printerName ?? "Default");
                    return;
                }

                // A value of zero or less still prints one copy.
                doc.PrinterSettings.Copies = (short)Math.Max(1, copies);

                // 3. Phân tích danh sách trang cần In
                var pagesToPrint = ResolvePageList(pageNumbers, report.PreparedPages.Count);
                if (pagesToPrint.Count == 0) {
                    log.Warn("Không có trang nào khớp với thiết lập trang in [{0}]", pageNumbers);
                    return;
                }

                // This counts positions in pagesToPrint, not report page numbers. The handler
                // captures it, so it advances once per PrintPage call.
                int printIndex = 0;
                doc.QueryPageSettings += (sender, e) => {
                    if (printIndex >= pagesToPrint.Count) return;
                    var qPage = report.PreparedPages.GetPage(pagesToPrint[printIndex]);
                    if (qPage == null) return;

                    // Set khổ giấy theo mã Raw nếu được chỉ định
                    if (rawPaperSize >= 0) {
                        // If no paper size has this raw code, the printer's current paper size
                        // stays in use.
                        foreach (PaperSize ps in doc.PrinterSettings.PaperSizes) {
                            if (ps.RawKind == rawPaperSize) {
                                e.PageSettings.PaperSize = ps;
                                break;
                            }
                        }
                    }

                    e.PageSettings.Landscape = qPage.Landscape;
                };
                doc.PrintPage += (sender, e) => {
                    if (printIndex >= pagesToPrint.Count) {
                        e.HasMorePages = false;
                        return;
                    }

                    int pageNo = pagesToPrint[printIndex];
                    var prPage = report.PreparedPages.GetPage(pageNo);
                    if (prPage == null) {
                        printIndex++;
                        e.HasMorePages = printIndex < pagesToPrint.Count;
                        return;
                    }

                    // Scale đồ họa theo chuẩn DPI
                    // The scale counts the printer's pixels, while its Graphics counts 1/100 inch by default.
                    e.Graphics.PageUnit = GraphicsUnit.Pixel;
                    float dpiScaleX = e.Graphics.DpiX / 96.0f;
                    float dpiScaleY = e.Graphics.DpiY / 96.0f;

                    using (FastReport.GraphicCache cache = new FastReport.GraphicCache()) {
                        FastReport.Utils.FRPaintEventArgs paintArgs = new FastReport.Utils.FRPaintEventArgs(e.Graphics, dpiScaleX, dpiScaleY, cache);
                        prPage.Draw(paintArgs);
                    }

                    printIndex++;
                    e.HasMorePages = printIndex < pagesToPrint.Count;
                };

                // The first page's orientation counts before its PrintPage (Mono takes it only before the print).
                doc.DefaultPageSettings.Landscape = report.PreparedPages.GetPage(pagesToPrint[0])?.Landscape ?? false;

                if (showDialog) {
                    using (System.Windows.Forms.PrintDialog pd = new System.Windows.Forms.PrintDialog()) {
                        pd.Document = doc;
                        pd.UseEXDialog = true;
                        // Cancelling the dialog prints nothing. Settings changed in the dialog
                        // apply to this print.
                        if (pd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                            doc.Print();
                        }
                    }
                } else {
                    doc.Print();
                }
            }
        }

        /// <summary>
        /// Phân tích chuỗi trang (VD: "1,3-5,8") thành danh sách chỉ số (VD: [0, 2, 3, 4, 7])
        /// </summary>
        private static System.Collections.Generic.List<int> ResolvePageList(string pageNumbers, int totalPages) {
            var pages = new System.Collections.Generic.List<int>();
            if (String.IsNullOrWhiteSpace(pageNumbers)) {
                for (int i = 0; i < totalPages; i++) pages.Add(i);
                return pages;
            }

            // Both comma and semicolon separate entries, and empty entries like "1,,3" are
            // ignored.
            var parts = pageNumbers.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts) {
                var t = part.Trim();
                if (t.Contains("-")) {
                    var range = t.Split('-');
                    // Pieces that do not split into exactly two numbers, such as "-2" or "1-2-3",
                    // are skipped without an error.
                    if (range.Length == 2 && int.TryParse(range[0], out int start) && int.TryParse(range[1], out int end)) {
                        // Reversed ranges are accepted and clamped to the report, so "12-0" on a
                        // 10-page report covers pages 1 to 10, which are indices 0 to 9.
                        int s = Math.Max(1, Math.Min(start, end));
                        int e = Math.Min(totalPages, Math.Max(start, end));
                        for (int i = s; i <= e; i++) {
                            int idx = i - 1;
                            if (!pages.Contains(idx)) pages.Add(idx);
                        }
                    }
                } else if (int.TryParse(t, out int pageNum)) {
                    if (pageNum >= 1 && pageNum <= totalPages) {
                        int idx = pageNum - 1;
                        if (!pages.Contains(idx)) pages.Add(idx);
                    }
                }
            }

            // Input that matches no page, such as "abc" or "99" on a 10-page report, falls back to
            // printing every page rather than nothing.
            if (pages.Count == 0) {
                for (int i = 0; i < totalPages; i++) pages.Add(i);
            }
            // Pages always print in ascending order, whatever order was given, so "5,1" prints
            // page 1 before page 5.
            pages.Sort();
            return pages;
        }
    }
}
