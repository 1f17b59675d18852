// Stand-in for the outside report engine FastReport (FastReport.Report and its page model).
// A report is its .frx file kept as XML. Prepare lays the pages' bands out one after another:
// title, page header/footer, each data band once per row of its data source (registered DataSet
// tables, or the template's own SQL connection), group headers/footers, summary. Text objects
// show their text with [Table.Column], [Total], [Date] and [Page#] filled in; anything else in
// brackets (script expressions) is printed as written. Prepared pages are drawn with GDI+.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using FastReport.Data;
using FastReport.Export;
using FastReport.Preview;
using FastReport.Utils;

namespace FastReport
{
    [Flags]
    public enum PreviewButtons
    {
        None = 0, Print = 1, Open = 2, Save = 4, Email = 8, Find = 16, Zoom = 32, Outline = 64,
        PageSetup = 128, Edit = 256, Watermark = 512, Navigator = 1024, Close = 2048, Design = 4096,
        CopyPage = 8192, DeletePage = 16384, About = 32768,
        All = Print | Open | Save | Email | Find | Zoom | Outline | PageSetup | Edit | Watermark | Navigator | Close
    }

    [Flags] public enum PreviewClouds { None = 0, All = 1 }
    [Flags] public enum PreviewExports { None = 0, All = 1 }

    /// <summary>Pens, brushes and fonts made while drawing, released together.</summary>
    public class GraphicCache : IDisposable
    {
        /// <summary>
        /// Only fonts are cached here; pens and brushes are made and disposed where they are drawn,
        /// while FastReport's GraphicCache also hands out cached pens and brushes.
        /// </summary>
        private readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        internal Font GetFont(string spec)
        {
            spec = spec ?? "";
            if (!fonts.TryGetValue(spec, out Font f)) fonts[spec] = f = ParseFont(spec);
            return f;
        }

        /// <summary>Parses the .frx font form "Arial, 10pt, style=Bold, Italic".</summary>
        private static Font ParseFont(string spec)
        {
            string[] parts = spec.Split(',').Select(p => p.Trim()).ToArray();
            string family = parts.Length > 0 && parts[0].Length > 0 ? parts[0] : "Arial";
            float size = 10f;
            FontStyle style = FontStyle.Regular;
            foreach (string p in parts.Skip(1))
            {
                string q = p.StartsWith("style=") ? p.Substring(6) : p;
                if (p.EndsWith("pt") && float.TryParse(p.Substring(0, p.Length - 2), NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) size = s;
                else if (Enum.TryParse(q, true, out FontStyle fs)) style |= fs;
            }
            try { return new Font(family, size, style); } catch { return new Font(FontFamily.GenericSansSerif, size, style); }
        }

        public void Dispose()
        {
            foreach (Font f in fonts.Values) f.Dispose();
            fonts.Clear();
        }
    }

    public class PrintSettings
    {
        public string Printer { get; set; } = "";
        public int Copies { get; set; } = 1;
        public bool ShowDialog { get; set; } = true;
        public string PageNumbers { get; set; } = "";
        public int PrintOnSheetRawPaperSize { get; set; }
        public Duplex Duplex { get; set; } = Duplex.Default;

        public void Assign(PrintSettings source)
        {
            Printer = source.Printer; Copies = source.Copies; ShowDialog = source.ShowDialog;
            PageNumbers = source.PageNumbers; PrintOnSheetRawPaperSize = source.PrintOnSheetRawPaperSize;
            Duplex = source.Duplex;
        }
    }

    public class ReportInfo
    {
        public string Name { get; set; } = "";
    }

    /// <summary>One thing drawn on a prepared page, in pixels (96 per inch) from the page corner.</summary>
    internal class RenderItem
    {
        public RectangleF Bounds;
        public string Text;
        public string Font;
        public StringAlignment HAlign = StringAlignment.Near, VAlign = StringAlignment.Near;
        public Color TextColor = Color.Black, Fill = Color.Empty;
        public string Border = "";
        public Image Image;
        public bool Line;
    }

    /// <summary>A page of the template (from the .frx) or, once prepared, a page of output.</summary>
    public class ReportPage
    {
        internal XmlElement Element;
        internal readonly List<RenderItem> Items = new List<RenderItem>();
        internal int PageIndex, PageTotal;

        public string Name { get; set; } = "";

        /// <summary>The texts drawn on this prepared page, top to bottom (the preview's search).</summary>
        public IEnumerable<string> Texts
        {
            get
            {
                foreach (RenderItem item in Items)
                    if (!string.IsNullOrEmpty(item.Text)) yield return item.Text;
            }
        }
        /// <summary>
        /// Setting Landscape changes no sizes here: PaperWidth and PaperHeight keep their values,
        /// while FastReport's ReportPage swaps the paper width and height when Landscape changes.
        /// </summary>
        public bool Landscape { get; set; }
        public int RawPaperSize { get; set; }
        public float PaperWidth { get; set; } = 210f;
        public float PaperHeight { get; set; } = 297f;
        public float LeftMargin { get; set; } = 10f;
        public float TopMargin { get; set; } = 10f;
        public float RightMargin { get; set; } = 10f;
        public float BottomMargin { get; set; } = 10f;
        internal bool UnlimitedHeight;

        internal ReportPage() { }

        internal ReportPage(XmlElement e)
        {
            Element = e;
            Name = e.GetAttribute("Name");
            Landscape = Report.Bool(e, "Landscape", false);
            RawPaperSize = (int)Report.Num(e, "RawPaperSize", 0);
            PaperWidth = Report.Num(e, "PaperWidth", 210f);
            PaperHeight = Report.Num(e, "PaperHeight", 297f);
            LeftMargin = Report.Num(e, "LeftMargin", 10f);
            TopMargin = Report.Num(e, "TopMargin", 10f);
            RightMargin = Report.Num(e, "RightMargin", 10f);
            BottomMargin = Report.Num(e, "BottomMargin", 10f);
            UnlimitedHeight = Report.Bool(e, "UnlimitedHeight", false);
        }

        internal ReportPage CloneSettings()
        {
            return new ReportPage
            {
                Name = Name, Landscape = Landscape, RawPaperSize = RawPaperSize, PaperWidth = PaperWidth,
                PaperHeight = PaperHeight, LeftMargin = LeftMargin, TopMargin = TopMargin,
                RightMargin = RightMargin, BottomMargin = BottomMargin, UnlimitedHeight = UnlimitedHeight
            };
        }

        /// <summary>Writes the page settings back to the template's XML (called before preparing).</summary>
        internal void Store()
        {
            // Only orientation, paper kind and paper size are written back, so margins or other
            // page settings changed in code are not saved; FastReport's Save writes every page
            // property.
            if (Element == null) return;
            Element.SetAttribute("Landscape", Landscape ? "true" : "false");
            Element.SetAttribute("RawPaperSize", RawPaperSize.ToString(CultureInfo.InvariantCulture));
            Element.SetAttribute("PaperWidth", PaperWidth.ToString(CultureInfo.InvariantCulture));
            Element.SetAttribute("PaperHeight", PaperHeight.ToString(CultureInfo.InvariantCulture));
        }

        internal SizeF SizePx => new SizeF(PaperWidth * Report.MmToPx, PaperHeight * Report.MmToPx);

        /// <summary>Draws a prepared page: white paper, then its texts, lines and pictures.</summary>
        public void Draw(FRPaintEventArgs e)
        {
            Graphics g = e.Graphics;
            GraphicsState state = g.Save();
            if (g.PageUnit == GraphicsUnit.Pixel)
            {
                // Pixels are drawn as points: Mono's printing places and sizes texts right only in points (in a
                // printer's pixels it drew them too large and off the page).
                g.PageUnit = GraphicsUnit.Point;
                g.MultiplyTransform(new Matrix(72f / g.DpiX, 0, 0, 72f / g.DpiY, 0, 0), MatrixOrder.Append);
            }
            g.ScaleTransform(e.ScaleX, e.ScaleY);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            foreach (RenderItem it in Items)
            {
                RectangleF r = it.Bounds;
                if (it.Line)
                {
                    g.DrawLine(Pens.Black, r.Left, r.Top, r.Right, r.Bottom);
                    continue;
                }
                if (!it.Fill.IsEmpty && it.Fill.A > 0)
                    using (var b = new SolidBrush(it.Fill)) g.FillRectangle(b, r);
                if (it.Image != null) DrawImage(g, it.Image, r);
                if (!string.IsNullOrEmpty(it.Text))
                {
                    string text = it.Text.Replace("[Page#]", (PageIndex + 1).ToString())
                        .Replace("[TotalPages#]", PageTotal.ToString())
                        .Replace("[PageN]", "Page " + (PageIndex + 1))
                        .Replace("[PageNofM]", "Page " + (PageIndex + 1) + " of " + PageTotal);
                    using (var sf = new StringFormat { Alignment = it.HAlign, LineAlignment = it.VAlign, Trimming = StringTrimming.Word })
                    using (var b = new SolidBrush(it.TextColor))
                        g.DrawString(text, e.Cache.GetFont(it.Font), b, new RectangleF(r.X + 2, r.Y + 1, Math.Max(1, r.Width - 4), Math.Max(1, r.Height - 2)), sf);
                }
                string bl = it.Border;
                if (bl.Length > 0 && bl != "None")
                {
                    bool all = bl.Contains("All");
                    if (all || bl.Contains("Left")) g.DrawLine(Pens.Black, r.Left, r.Top, r.Left, r.Bottom);
                    if (all || bl.Contains("Right")) g.DrawLine(Pens.Black, r.Right, r.Top, r.Right, r.Bottom);
                    if (all || bl.Contains("Top")) g.DrawLine(Pens.Black, r.Left, r.Top, r.Right, r.Top);
                    if (all || bl.Contains("Bottom")) g.DrawLine(Pens.Black, r.Left, r.Bottom, r.Right, r.Bottom);
                }
            }
            g.Restore(state);
        }

        private static void DrawImage(Graphics g, Image img, RectangleF r)
        {
            float k = Math.Min(r.Width / img.Width, r.Height / img.Height);
            float w = img.Width * k, h = img.Height * k;
            InterpolationMode old = g.InterpolationMode;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.DrawImage(img, r.X + (r.Width - w) / 2, r.Y + (r.Height - h) / 2, w, h);
            g.InterpolationMode = old;
        }
    }

    /// <summary>The pages made by Report.Prepare.</summary>
    public class PreparedPages
    {
        internal readonly List<ReportPage> Pages = new List<ReportPage>();

        public int Count => Pages.Count;

        public ReportPage GetPage(int index) => index >= 0 && index < Pages.Count ? Pages[index] : null;

        /// <summary>Appends a copy of the given prepared page at the end.</summary>
        public void AddPage(ReportPage page)
        {
            ReportPage copy = page.CloneSettings();
            copy.Items.AddRange(page.Items);
            Pages.Add(copy);
            Renumber();
        }

        public void RemovePage(int index)
        {
            Pages.RemoveAt(index);
            Renumber();
        }

        internal void Renumber()
        {
            for (int i = 0; i < Pages.Count; i++) { Pages[i].PageIndex = i; Pages[i].PageTotal = Pages.Count; }
        }
    }

    public class Report : IDisposable
    {
        internal const float MmToPx = 96f / 25.4f;
        private XmlDocument doc = NewDocument();
        private readonly Dictionary<string, TableDataSource> registered = new Dictionary<string, TableDataSource>(StringComparer.OrdinalIgnoreCase);
        private List<ReportPage> pages = new List<ReportPage>();
        internal readonly List<List<string>> PreparedRows = new List<List<string>>();

        public Report()
        {
            Dictionary = new Dictionary(this);
        }

        public string FileName { get; set; } = "";
        public ReportInfo ReportInfo { get; } = new ReportInfo();
        public PrintSettings PrintSettings { get; } = new PrintSettings();
        public PreparedPages PreparedPages { get; } = new PreparedPages();
        public Dictionary Dictionary { get; }
        public PreviewControl Preview { get; set; }
        public System.Collections.IList Pages => pages;
        internal FastReport.Design.Designer Designer;

        public string[] ReferencedAssemblies
        {
            get
            {
                string s = doc.DocumentElement.GetAttribute("ReferencedAssemblies");
                return s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToArray();
            }
            set { doc.DocumentElement.SetAttribute("ReferencedAssemblies", string.Join(",", value ?? new string[0])); }
        }

        private static XmlDocument NewDocument()
        {
            var d = new XmlDocument();
            d.LoadXml("<Report><Dictionary/><ReportPage Name=\"Page1\"/></Report>");
            return d;
        }

        // ---- loading and saving ----

        public void Load(string fileName)
        {
            LoadFromString(File.ReadAllText(fileName));
            FileName = fileName;
        }

        public void LoadFromString(string xml)
        {
            var d = new XmlDocument { PreserveWhitespace = true };
            d.LoadXml(xml);
            if (d.DocumentElement == null || d.DocumentElement.Name != "Report")
                throw new FormatException("Not a report file: the root element is not <Report>.");
            doc = d;
            ReportInfo.Name = doc.DocumentElement.GetAttribute("ReportInfo.Name");
            pages = doc.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "ReportPage").Select(e => new ReportPage(e)).ToList();
            Dictionary.Load(doc.DocumentElement["Dictionary"]);
            PreparedPages.Pages.Clear();
            PreparedRows.Clear();
            Designer?.ShowReport();
        }

        public string SaveToString()
        {
            foreach (ReportPage p in pages) p.Store();
            Dictionary.Store(doc);
            using (var sw = new StringWriter())
            {
                doc.Save(sw);
                return sw.ToString();
            }
        }

        public void Save(string fileName)
        {
            File.WriteAllText(fileName, SaveToString(), new System.Text.UTF8Encoding(false));
            FileName = fileName;
        }

        // ---- data ----

        /// <summary>Registers every table of the data set under its table name (disabled, as the engine does).</summary>
        public void RegisterData(DataSet data)
        {
            foreach (DataTable t in data.Tables)
                registered[t.TableName] = new TableDataSource { Name = t.TableName, Alias = t.TableName, Table = t };
        }

        /// <summary>The registered data source of that name, or null.</summary>
        public DataSourceBase GetDataSource(string alias)
        {
            if (alias != null && registered.TryGetValue(alias, out TableDataSource s)) return s;
            return Dictionary.FindTemplateSource(alias);
        }

        /// <summary>The rows behind a data source name of the template: registered data first, then the template's own SQL.</summary>
        internal DataTable ResolveTable(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string refName = Dictionary.ReferenceNameOf(name);
            foreach (string key in new[] { name, refName })
                if (key != null && registered.TryGetValue(key, out TableDataSource s)) return s.Table;
            TableDataSource own = Dictionary.FindTemplateSource(name);
            return own?.GetTable(Dictionary.ConnectionOf(own));
        }

        // ---- preparing ----

        public bool Prepare()
        {
            PreparedPages.Pages.Clear();
            PreparedRows.Clear();
            foreach (ReportPage page in pages) new Engine(this, page).Run();
            PreparedPages.Renumber();
            return PreparedPages.Count > 0;
        }

        // ---- output ----

        public void Show()
        {
            Prepare();
            if (Preview != null)
            {
                Preview.SetReport(this);
                return;
            }
            using (var form = new Form { Text = string.IsNullOrEmpty(ReportInfo.Name) ? "Preview" : ReportInfo.Name, Width = 900, Height = 700, StartPosition = FormStartPosition.CenterScreen })
            {
                var pc = new PreviewControl { Dock = DockStyle.Fill, Buttons = Config.PreviewSettings.Buttons };
                form.Controls.Add(pc);
                pc.SetReport(this);
                form.ShowDialog();
            }
        }

        public void Print()
        {
            if (PreparedPages.Count == 0) Prepare();
            using (var doc = new PrintDocument())
            {
                if (!string.IsNullOrEmpty(PrintSettings.Printer)) doc.PrinterSettings.PrinterName = PrintSettings.Printer;
                doc.PrinterSettings.Copies = (short)Math.Max(1, PrintSettings.Copies);
                if (PrintSettings.ShowDialog)
                    using (var dlg = new PrintDialog { Document = doc, UseEXDialog = true })
                        if (dlg.ShowDialog() != DialogResult.OK) return;
                PrintPrepared(doc.PrinterSettings);
            }
        }

        /// <summary>Prints the prepared pages with the given printer settings and PrintSettings.PageNumbers.</summary>
        public void PrintPrepared(PrinterSettings printerSettings)
        {
            if (PreparedPages.Count == 0) Prepare();
            List<int> list = PageList(PrintSettings.PageNumbers, PreparedPages.Count);
            if (list.Count == 0) return;
            using (var doc = new PrintDocument { PrinterSettings = printerSettings, DocumentName = string.IsNullOrEmpty(ReportInfo.Name) ? "Report" : ReportInfo.Name })
            {
                if (PrintSettings.Duplex != Duplex.Default && printerSettings.CanDuplex) printerSettings.Duplex = PrintSettings.Duplex;
                int raw = PrintSettings.PrintOnSheetRawPaperSize;
                int next = 0;
                doc.QueryPageSettings += (s, e) =>
                {
                    ReportPage p = PreparedPages.GetPage(list[next]);
                    e.PageSettings.Landscape = p.Landscape;
                    int want = raw > 0 ? raw : p.RawPaperSize;
                    foreach (PaperSize ps in printerSettings.PaperSizes)
                        if (want > 0 && ps.RawKind == want) { e.PageSettings.PaperSize = ps; break; }
                };
                doc.DefaultPageSettings.Landscape = PreparedPages.GetPage(list[0]).Landscape; // Mono takes no later one
                doc.PrintPage += (s, e) =>
                {
                    using (var cache = new GraphicCache())
                    {
                        // The printer graphics count in points (the hard margins in 1/100 inch); the page is laid
                        // out at 96 per inch. In 1/100 inch units Mono's printing draws text half a line low, clipped.
                        e.Graphics.PageUnit = GraphicsUnit.Point;
                        e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX * 0.72f, -e.PageSettings.HardMarginY * 0.72f);
                        PreparedPages.GetPage(list[next]).Draw(new FRPaintEventArgs(e.Graphics, 72f / 96f, 72f / 96f, cache));
                    }
                    next++;
                    e.HasMorePages = next < list.Count;
                };
                doc.Print();
            }
        }

        /// <summary>"1,3-5" to 0-based page indexes; empty means every page.</summary>
        internal static List<int> PageList(string spec, int count)
        {
            var list = new List<int>();
            if (string.IsNullOrWhiteSpace(spec)) return Enumerable.Range(0, count).ToList();
            foreach (string part in spec.Split(','))
            {
                string[] ab = part.Split('-');
                if (!int.TryParse(ab[0].Trim(), out int a)) continue;
                int b = a;
                if (ab.Length > 1 && !int.TryParse(ab[1].Trim(), out b)) b = count;
                for (int i = a; i <= b; i++) if (i >= 1 && i <= count && !list.Contains(i - 1)) list.Add(i - 1);
            }
            return list;
        }

        public void Export(ExportBase export, Stream stream)
        {
            if (PreparedPages.Count == 0) Prepare();
            export.Write(this, stream);
        }

        public void Export(ExportBase export, string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write)) Export(export, fs);
        }

        /// <summary>Opens the template in the plain designer window (or refreshes the designer it is attached to).</summary>
        public bool Design()
        {
            if (Designer != null)
            {
                Designer.ShowReport();
                return true;
            }
            using (var form = new FastReport.Design.StandardDesigner.DesignerForm())
            {
                form.Designer.Report = this;
                form.ShowDialog();
            }
            return true;
        }

        public void Dispose()
        {
            PreparedPages.Pages.Clear();
            if (Preview != null && Preview.Report == this) Preview.Clear();
        }

        // ---- attribute helpers ----

        internal static float Num(XmlElement e, string name, float dflt)
        {
            string s = e.GetAttribute(name);
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : dflt;
        }

        internal static bool Bool(XmlElement e, string name, bool dflt)
        {
            string s = e.GetAttribute(name);
            return s.Length == 0 ? dflt : s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Lays out one template page into prepared pages.</summary>
        private class Engine
        {
            private readonly Report report;
            private readonly ReportPage template;
            private ReportPage page;
            private float y, bottom, footerHeight;
            private readonly Dictionary<string, DataRow> current = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
            private readonly Dictionary<string, IList<DataRow>> scope = new Dictionary<string, IList<DataRow>>(StringComparer.OrdinalIgnoreCase);
            private static readonly Regex Expr = new Regex(@"\[([^\[\]]+)\]");

            public Engine(Report report, ReportPage template) { this.report = report; this.template = template; }

            private IEnumerable<XmlElement> Children(XmlElement e, string name = null) =>
                e.ChildNodes.OfType<XmlElement>().Where(c => (name == null || c.Name == name) && Bool(c, "Visible", true));

            public void Run()
            {
                XmlElement p = template.Element;
                NewPage(true);
                foreach (XmlElement b in Children(p))
                    if (b.Name == "DataBand") DataBand(b);
                    else if (b.Name == "GroupHeaderBand") Group(b);
                foreach (XmlElement b in Children(p, "ReportSummaryBand")) Band(b);
                Footer();
            }

            private void NewPage(bool first = false)
            {
                if (page != null) Footer();
                page = template.CloneSettings();
                report.PreparedPages.Pages.Add(page);
                y = template.TopMargin * MmToPx;
                bottom = template.UnlimitedHeight ? float.MaxValue : (template.PaperHeight - template.BottomMargin) * MmToPx;
                footerHeight = Children(template.Element, "PageFooterBand").Sum(b => Num(b, "Height", 0));
                if (first) foreach (XmlElement b in Children(template.Element, "ReportTitleBand")) Band(b, false);
                foreach (XmlElement b in Children(template.Element, "PageHeaderBand")) Band(b, false);
                foreach (XmlElement b in Children(template.Element, "ColumnHeaderBand")) Band(b, false);
            }

            private void Footer()
            {
                if (template.UnlimitedHeight)
                {
                    foreach (XmlElement b in Children(template.Element, "PageFooterBand")) Band(b, false);
                    page.PaperHeight = Math.Max(y / MmToPx + template.BottomMargin, 20f);
                    return;
                }
                y = bottom - footerHeight;
                foreach (XmlElement b in Children(template.Element, "PageFooterBand")) Band(b, false);
            }

            private void DataBand(XmlElement band)
            {
                // A band's Filter and Sort are not applied, so rows print in the table's own
                // order, while FastReport filters and sorts the rows of a data band first.
                DataTable t = report.ResolveTable(band.GetAttribute("DataSource"));
                IList<DataRow> rows = t != null ? (IList<DataRow>)t.Rows.Cast<DataRow>().ToList() : null;
                DataRows(band, rows, t);
            }

            private void DataRows(XmlElement band, IList<DataRow> rows, DataTable t)
            {
                if (rows != null && rows.Count == 0 && !Bool(band, "PrintIfDatasourceEmpty", false)) return;
                string alias = band.GetAttribute("DataSource");
                scope[band.GetAttribute("Name")] = rows ?? new DataRow[0];
                foreach (XmlElement b in Children(band, "DataHeaderBand")) Band(b);
                int count = rows?.Count ?? (int)Num(band, "RowCount", 1);
                for (int i = 0; i < count; i++)
                {
                    if (rows != null) current[alias] = rows[i];
                    Band(band);
                    // A nested data band prints every row of its own source under each master row,
                    // since DataBand looks the table up by name alone; FastReport limits a detail
                    // band to the rows related to the current master row.
                    foreach (XmlElement c in Children(band))
                        if (c.Name == "DataBand") DataBand(c);
                        else if (c.Name == "GroupHeaderBand") Group(c);
                }
                foreach (XmlElement b in Children(band, "DataFooterBand")) Band(b);
            }

            /// <summary>A group header over its data band: a header and footer each time the condition's value changes.</summary>
            private void Group(XmlElement group)
            {
                XmlElement data = Children(group, "DataBand").FirstOrDefault();
                // A group header whose data band sits inside a nested group header finds no
                // DataBand child here and prints once on its own, while FastReport runs groups
                // nested that way.
                if (data == null) { Band(group); return; }
                string alias = data.GetAttribute("DataSource");
                DataTable t = report.ResolveTable(alias);
                if (t == null) return;
                string cond = group.GetAttribute("Condition");
                var groups = new List<List<DataRow>>();
                string last = null;
                // Rows are grouped in table order, so equal keys that are not next to each other
                // make separate groups; FastReport sorts the rows by the group condition first,
                // ascending by default.
                foreach (DataRow r in t.Rows)
                {
                    current[alias] = r;
                    string key = Eval(cond, null);
                    if (groups.Count == 0 || key != last) groups.Add(new List<DataRow>());
                    groups[groups.Count - 1].Add(r);
                    last = key;
                }
                foreach (List<DataRow> rows in groups)
                {
                    current[alias] = rows[0];
                    scope[data.GetAttribute("Name")] = rows;
                    Band(group);
                    DataRows(data, rows, t);
                    current[alias] = rows[rows.Count - 1];
                    scope[data.GetAttribute("Name")] = rows;
                    foreach (XmlElement f in Children(group, "GroupFooterBand")) Band(f);
                }
            }

            /// <summary>Places one band instance (and its child band) at the current height.</summary>
            private void Band(XmlElement band, bool mayBreak = true)
            {
                // A band always takes its Height, however long its texts are, and text that does
                // not fit its box is cut off; FastReport grows or shrinks bands and objects marked
                // CanGrow or CanShrink.
                float h = Num(band, "Height", 0);
                if (mayBreak && y + h > bottom - footerHeight && y > template.TopMargin * MmToPx + 1) NewPage();
                float x0 = template.LeftMargin * MmToPx;
                var rowTexts = new List<KeyValuePair<float, string>>();
                foreach (XmlElement o in Children(band)) PlaceObject(o, x0, y, rowTexts);
                if (rowTexts.Count > 0) report.PreparedRows.Add(rowTexts.OrderBy(k => k.Key).Select(k => k.Value).ToList());
                y += h;
                foreach (XmlElement c in Children(band, "ChildBand")) Band(c, mayBreak);
            }

            private void PlaceObject(XmlElement o, float x0, float y0, List<KeyValuePair<float, string>> rowTexts)
            {
                var r = new RectangleF(x0 + Num(o, "Left", 0), y0 + Num(o, "Top", 0), Num(o, "Width", 0), Num(o, "Height", 0));
                // Objects of any other kind, such as check boxes, matrices or subreports, are not
                // drawn at all, while FastReport renders each of them.
                switch (o.Name)
                {
                    case "TextObject":
                    // RichObject and HtmlObject texts are drawn as plain text, markup and all,
                    // while FastReport renders the RTF or HTML they hold.
                    case "RichObject":
                    case "HtmlObject":
                    case "TableCell":
                        RenderItem it = TextItem(o, r);
                        page.Items.Add(it);
                        rowTexts.Add(new KeyValuePair<float, string>(r.X, it.Text));
                        break;
                    case "PictureObject":
                        page.Items.Add(new RenderItem { Bounds = r, Image = Picture(o), Border = o.GetAttribute("Border.Lines") });
                        break;
                    case "BarcodeObject":
                        string code = o.HasAttribute("DataColumn") ? Value(o.GetAttribute("DataColumn"), out _) : Eval(o.GetAttribute("Text"), null);
                        page.Items.Add(new RenderItem { Bounds = r, Image = FastReport.Barcode.BarcodeObject.Render(o.GetAttribute("Barcode"), code, Bool(o, "ShowText", true)) });
                        break;
                    case "LineObject":
                        page.Items.Add(new RenderItem { Bounds = r, Line = true });
                        break;
                    case "ShapeObject":
                        page.Items.Add(new RenderItem { Bounds = r, Border = "All", Fill = ColorOf(o, "Fill.Color", Color.Empty) });
                        break;
                    case "TableObject":
                        float[] widths = Children(o, "TableColumn").Select(c => Num(c, "Width", 0)).ToArray();
                        float ty = r.Y;
                        foreach (XmlElement row in Children(o, "TableRow"))
                        {
                            float tx = r.X, rh = Num(row, "Height", 0);
                            int i = 0;
                            foreach (XmlElement cell in Children(row, "TableCell"))
                            {
                                float w = i < widths.Length ? widths[i] : 0;
                                int span = (int)Num(cell, "ColSpan", 1);
                                for (int k = 1; k < span && i + k < widths.Length; k++) w += widths[i + k];
                                RenderItem ci = TextItem(cell, new RectangleF(tx, ty, w, rh * Math.Max(1, Num(cell, "RowSpan", 1))));
                                page.Items.Add(ci);
                                rowTexts.Add(new KeyValuePair<float, string>(tx, ci.Text));
                                tx += w; i++;
                            }
                            ty += rh;
                        }
                        break;
                }
            }

            private RenderItem TextItem(XmlElement o, RectangleF r)
            {
                string h = o.GetAttribute("HorzAlign"), v = o.GetAttribute("VertAlign");
                return new RenderItem
                {
                    Bounds = r,
                    Text = Eval(o.GetAttribute("Text"), o),
                    Font = o.HasAttribute("Font") ? o.GetAttribute("Font") : "Arial, 10pt",
                    HAlign = h == "Center" ? StringAlignment.Center : h == "Right" ? StringAlignment.Far : StringAlignment.Near,
                    VAlign = v == "Center" ? StringAlignment.Center : v == "Bottom" ? StringAlignment.Far : StringAlignment.Near,
                    Border = o.GetAttribute("Border.Lines"),
                    Fill = ColorOf(o, "Fill.Color", Color.Empty),
                    TextColor = ColorOf(o, "TextColor", Color.Black)
                };
            }

            private static Color ColorOf(XmlElement o, string attr, Color dflt)
            {
                string s = o.GetAttribute(attr);
                if (s.Length == 0) return dflt;
                if (s.Contains(','))
                {
                    int[] n = s.Split(',').Select(p => int.TryParse(p.Trim(), out int v) ? v : 0).ToArray();
                    return n.Length == 3 ? Color.FromArgb(n[0], n[1], n[2]) : n.Length == 4 ? Color.FromArgb(n[0], n[1], n[2], n[3]) : dflt;
                }
                try { return ColorTranslator.FromHtml(s); } catch { return dflt; }
            }

            private Image Picture(XmlElement o)
            {
                try
                {
                    byte[] data = null;
                    if (o.HasAttribute("DataColumn") && CurrentValue(o.GetAttribute("DataColumn")) is byte[] b) data = b;
                    else if (o.GetAttribute("Image").Length > 0) data = Convert.FromBase64String(o.GetAttribute("Image"));
                    else if (File.Exists(o.GetAttribute("ImageLocation"))) data = File.ReadAllBytes(o.GetAttribute("ImageLocation"));
                    return data == null ? null : Image.FromStream(new MemoryStream(data));
                }
                catch { return null; }
            }

            /// <summary>Fills every [expression] of a text: data columns, totals, [Date]; others stay as written.</summary>
            private string Eval(string text, XmlElement fmt)
            {
                if (string.IsNullOrEmpty(text)) return "";
                return Expr.Replace(text, m =>
                {
                    string v = Value(m.Groups[1].Value.Trim(), out object raw, fmt);
                    return v ?? m.Value;
                });
            }

            private object CurrentValue(string expr)
            {
                Value(expr, out object raw);
                return raw;
            }

            /// <summary>The formatted value of one expression, or null when it cannot be worked out here.</summary>
            private string Value(string expr, out object raw, XmlElement fmt = null)
            {
                raw = null;
                if (expr.StartsWith("[") && expr.EndsWith("]")) expr = expr.Substring(1, expr.Length - 2);
                // [Row#] and [AbsRow#] give null and so stay in the text as written, while
                // FastReport prints the current row number of the band there.
                if (expr == "Date") raw = DateTime.Now;
                else if (expr == "Row#" || expr == "AbsRow#") return null;
                else if (report.Dictionary.Totals.TryGetValue(expr, out XmlElement total)) raw = Total(total);
                else
                {
                    int dot = expr.IndexOf('.');
                    if (dot <= 0) return null;
                    string alias = expr.Substring(0, dot), col = expr.Substring(dot + 1);
                    if (!current.TryGetValue(alias, out DataRow row))
                    {
                        DataTable t = report.ResolveTable(alias);
                        if (t == null) return null;
                        row = t.Rows.Count > 0 ? t.Rows[0] : null;
                    }
                    if (row == null) return "";
                    if (!row.Table.Columns.Contains(col)) return null;
                    raw = row[col];
                }
                return Format(raw, fmt);
            }

            private object Total(XmlElement total)
            {
                // The total's EvaluateCondition, ResetAfterPrint and other options are not read:
                // it covers all rows in its evaluator's scope, or the whole table when the band
                // has no scope yet, while FastReport applies those options as it prints.
                string expr = total.GetAttribute("Expression").Trim();
                string kind = total.GetAttribute("TotalType");
                string band = total.GetAttribute("Evaluator");
                if (!scope.TryGetValue(band, out IList<DataRow> rows))
                {
                    XmlElement b = report.doc.SelectNodes("//DataBand").OfType<XmlElement>().FirstOrDefault(e => e.GetAttribute("Name") == band);
                    DataTable t = b == null ? null : report.ResolveTable(b.GetAttribute("DataSource"));
                    rows = t?.Rows.Cast<DataRow>().ToList() ?? new List<DataRow>();
                }
                if (kind == "Count") return rows.Count;
                var values = new List<decimal>();
                string alias = Regex.Match(expr, @"^\[?([^.\[\]]+)\.").Groups[1].Value;
                current.TryGetValue(alias, out DataRow saved);
                foreach (DataRow r in rows)
                {
                    current[alias] = r;
                    Value(expr, out object v);
                    if (v != null && v != DBNull.Value)
                        try { values.Add(Convert.ToDecimal(v, CultureInfo.InvariantCulture)); } catch { }
                }
                if (saved != null) current[alias] = saved; else current.Remove(alias);
                if (values.Count == 0) return 0m;
                return kind == "Min" ? values.Min() : kind == "Max" ? values.Max() : kind == "Avg" ? values.Average() : values.Sum();
            }

            private static string Format(object v, XmlElement o)
            {
                if (v == null || v == DBNull.Value) return "";
                string kind = o?.GetAttribute("Format") ?? "";
                bool number = v is decimal || v is double || v is float || v is int || v is long || v is short;
                if (o != null && Bool(o, "HideZeros", false) && number && Convert.ToDecimal(v) == 0m) return "";
                string pattern = o?.GetAttribute("Format.Format") ?? "";
                int digits = (int)(o == null ? 2 : Num(o, "Format.DecimalDigits", 2));
                try
                {
                    // Currency is formatted as a plain number with no currency symbol, while
                    // FastReport's currency format shows the culture's symbol.
                    if ((kind == "Number" || kind == "Currency") && number) return Convert.ToDecimal(v).ToString("N" + digits, CultureInfo.CurrentCulture);
                    if (kind == "Percent" && number) return Convert.ToDecimal(v).ToString("P" + digits, CultureInfo.CurrentCulture);
                    if ((kind == "Date" || kind == "Time" || kind == "Custom") && pattern.Length > 0 && v is IFormattable f) return f.ToString(pattern, CultureInfo.CurrentCulture);
                    if (kind == "Date" && v is DateTime d) return d.ToShortDateString();
                }
                catch (FormatException) { }
                return Convert.ToString(v, CultureInfo.CurrentCulture);
            }
        }
    }
}
