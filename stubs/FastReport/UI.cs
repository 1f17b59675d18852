// Stand-in for the outside report engine FastReport: global settings (FastReport.Utils.Config),
// the preview control, the designer window and the barcode object. The preview shows the
// prepared pages one at a time with print/save/zoom/page buttons; the "designer" is a plain
// window with the .frx XML, which it can save back to the report file or preview.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FastReport.Utils;

namespace FastReport.Utils
{
    public enum UIStyle
    {
        Office2003, Office2007Blue, Office2007Silver, Office2007Black, VisualStudio2005, VisualStudio2010,
        VisualStudio2012Light, VisualStudio2015, VisualStudio2015Light, VistaGlass, Blue, Office2013, System
    }

    public class FRPaintEventArgs
    {
        public FRPaintEventArgs(Graphics g, float scaleX, float scaleY, GraphicCache cache)
        {
            Graphics = g; ScaleX = scaleX; ScaleY = scaleY; Cache = cache;
        }

        public Graphics Graphics { get; }
        public float ScaleX { get; }
        public float ScaleY { get; }
        public GraphicCache Cache { get; }
    }

    /// <summary>A node of the engine's settings tree: named children and string properties.</summary>
    public class XmlItem
    {
        private readonly Dictionary<string, string> props = new Dictionary<string, string>();

        public XmlItem(string name) { Name = name; }

        public string Name { get; }
        public List<XmlItem> Items { get; } = new List<XmlItem>();

        /// <summary>The child of that name, created when missing.</summary>
        public XmlItem FindItem(string name)
        {
            XmlItem item = Items.FirstOrDefault(i => i.Name == name);
            if (item == null) Items.Add(item = new XmlItem(name));
            return item;
        }

        public void SetProp(string name, string value) { props[name] = value; }
        public string GetProp(string name) => props.TryGetValue(name, out string v) ? v : "";
    }

    public class PreviewSettings
    {
        public PreviewButtons Buttons { get; set; } = PreviewButtons.All;
    }

    public class ReportSettings
    {
        public bool ShowProgress { get; set; } = true;
    }

    public static class Config
    {
        public static PreviewSettings PreviewSettings { get; } = new PreviewSettings();
        public static ReportSettings ReportSettings { get; } = new ReportSettings();
        public static bool UseRibbon { get; set; }
        public static XmlItem Root { get; } = new XmlItem("Config");
    }
}

namespace FastReport.Preview
{
    /// <summary>Shows a report's prepared pages, one at a time, with a small toolbar.</summary>
    public class PreviewControl : UserControl
    {
        private readonly ToolStrip bar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        private readonly Panel scroller = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.DarkGray };
        private readonly PageCanvas canvas = new PageCanvas();
        private readonly ToolStripLabel pageLabel = new ToolStripLabel();
        private PreviewButtons buttons = PreviewButtons.All;
        private int pageNo = 1;
        private float zoom = 1f;

        public PreviewControl()
        {
            canvas.Owner = this;
            scroller.Controls.Add(canvas);
            Controls.Add(scroller);
            Controls.Add(bar);
            bar.Dock = DockStyle.Top;
            BuildBar();
        }

        public Report Report { get; private set; }
        /// <summary>
        /// UIStyle is only stored and never read in this stub, so the preview keeps the default
        /// WinForms look, while FastReport restyles its preview with it.
        /// </summary>
        public UIStyle UIStyle { get; set; }
        public PreviewClouds Clouds { get; set; }
        /// <summary>
        /// Clouds and Exports are only stored: Save always offers PDF and Excel. FastReport builds
        /// its save choices from these flags.
        /// </summary>
        public PreviewExports Exports { get; set; }
        public string SaveInitialDirectory { get; set; }
        public Point PageOffset { get; set; } = new Point(10, 10);
        public bool FastScrolling { get; set; }

        public PreviewButtons Buttons
        {
            get { return buttons; }
            set { buttons = value; BuildBar(); }
        }

        public int PageCount => Report?.PreparedPages.Count ?? 0;

        public int PageNo
        {
            get { return pageNo; }
            set { pageNo = Math.Max(1, Math.Min(value, Math.Max(1, PageCount))); ShowPage(); }
        }

        internal void SetReport(Report report)
        {
            Report = report;
            pageNo = 1;
            ShowPage();
        }

        public void Clear()
        {
            Report = null;
            pageNo = 1;
            ShowPage();
        }

        internal ReportPage CurrentPage => Report?.PreparedPages.GetPage(pageNo - 1);
        internal float Zoom => zoom;

        private void ShowPage()
        {
            ReportPage p = CurrentPage;
            SizeF s = p?.SizePx ?? SizeF.Empty;
            canvas.Visible = p != null;
            canvas.Location = new Point(PageOffset.X + scroller.AutoScrollPosition.X, PageOffset.Y + scroller.AutoScrollPosition.Y);
            canvas.Size = new Size((int)(s.Width * zoom), (int)(s.Height * zoom));
            canvas.Invalidate();
            pageLabel.Text = p == null ? "" : pageNo + " / " + PageCount;
        }

        private void BuildBar()
        {
            bar.Items.Clear();
            if ((buttons & PreviewButtons.Print) != 0) Add("Print", () => Report?.Print());
            if ((buttons & PreviewButtons.Save) != 0)
            {
                Add("PDF", () => SaveAs(new FastReport.Export.Pdf.PDFExport(), "PDF|*.pdf"));
                Add("Excel", () => SaveAs(new FastReport.Export.OoXML.Excel2007Export(), "Excel|*.xlsx"));
            }
            if ((buttons & PreviewButtons.Zoom) != 0)
            {
                Add("+", () => { zoom = Math.Min(4f, zoom * 1.25f); ShowPage(); });
                Add("-", () => { zoom = Math.Max(0.25f, zoom / 1.25f); ShowPage(); });
            }
            if ((buttons & PreviewButtons.Navigator) != 0)
            {
                Add("|<", () => PageNo = 1);
                Add("<", () => PageNo = pageNo - 1);
                bar.Items.Add(pageLabel);
                Add(">", () => PageNo = pageNo + 1);
                Add(">|", () => PageNo = PageCount);
            }
            if ((buttons & PreviewButtons.Edit) != 0) Add("Design", () => { if (Report != null) { Report.Design(); Report.Prepare(); ShowPage(); } });
        }

        private void Add(string text, Action click)
        {
            bar.Items.Add(new ToolStripButton(text, null, (s, e) => click()));
        }

        private void SaveAs(FastReport.Export.ExportBase export, string filter)
        {
            if (Report == null) return;
            using (var dlg = new SaveFileDialog { Filter = filter, InitialDirectory = SaveInitialDirectory ?? "" })
                if (dlg.ShowDialog(this) == DialogResult.OK) Report.Export(export, dlg.FileName);
        }

        private class PageCanvas : Control
        {
            internal PreviewControl Owner;

            public PageCanvas()
            {
                DoubleBuffered = true;
                BackColor = Color.White;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                ReportPage p = Owner.CurrentPage;
                if (p == null) return;
                using (var cache = new GraphicCache()) p.Draw(new FRPaintEventArgs(e.Graphics, Owner.Zoom, Owner.Zoom, cache));
            }
        }
    }
}

namespace FastReport.Design
{
    /// <summary>The plain "designer": the report's .frx XML in an editable text box.</summary>
    public class Designer : UserControl
    {
        private readonly TextBox xml = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
        private Report report;

        public Designer()
        {
            var bar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
            bar.Items.Add(new ToolStripButton("Save", null, (s, e) => SaveReport()));
            bar.Items.Add(new ToolStripButton("Preview", null, (s, e) => { if (Apply()) report.Show(); }));
            Controls.Add(xml);
            Controls.Add(bar);
        }

        /// <summary>
        /// UIStyle is ignored here, so the text-box designer keeps the default look, while
        /// FastReport applies the style to its designer.
        /// </summary>
        public UIStyle UIStyle { get; set; }

        public Report Report
        {
            get { return report; }
            set
            {
                if (report != null) report.Designer = null;
                report = value;
                if (report != null) report.Designer = this;
                ShowReport();
            }
        }

        internal void ShowReport()
        {
            xml.Text = report == null ? "" : report.SaveToString().Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        /// <summary>Loads the edited XML into the report; false (with a message) when it is not valid.</summary>
        private bool Apply()
        {
            if (report == null) return false;
            try
            {
                string file = report.FileName;
                report.LoadFromString(xml.Text);
                report.FileName = file;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Report", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        private void SaveReport()
        {
            if (!Apply()) return;
            string file = report.FileName;
            if (string.IsNullOrEmpty(file))
                using (var dlg = new SaveFileDialog { Filter = "Report|*.frx" })
                {
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                    file = dlg.FileName;
                }
            report.Save(file);
        }
    }
}

namespace FastReport.Design.StandardDesigner
{
    public class DesignerForm : Form
    {
        public DesignerForm()
        {
            Text = "Report designer";
            Width = 900;
            Height = 700;
            Designer = new FastReport.Design.Designer { Dock = DockStyle.Fill };
            Controls.Add(Designer);
        }

        public FastReport.Design.Designer Designer { get; }
    }
}

namespace FastReport.Barcode
{
    public abstract class BarcodeBase
    {
        internal abstract string Kind { get; }
    }

    public class BarcodeQR : BarcodeBase
    {
        internal override string Kind => "QR Code";
    }

    public class Barcode128 : BarcodeBase
    {
        internal override string Kind => "Code128";
    }

    public class BarcodeObject
    {
        public BarcodeBase Barcode { get; set; } = new Barcode128();
        public bool ShowText { get; set; } = true;
        /// <summary>
        /// AutoSize is only stored in this stub. Draw always stretches the code to Width and
        /// Height, while FastReport resizes an auto-sized barcode object to fit its code.
        /// </summary>
        public bool AutoSize { get; set; } = true;
        public string Text { get; set; } = "";
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public void Draw(FRPaintEventArgs e)
        {
            using (Bitmap bmp = Render(Barcode.Kind, Text, ShowText))
            {
                if (bmp == null) return;
                var old = e.Graphics.InterpolationMode;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                e.Graphics.DrawImage(bmp, Left * e.ScaleX, Top * e.ScaleY, Width * e.ScaleX, Height * e.ScaleY);
                e.Graphics.InterpolationMode = old;
            }
        }

        /// <summary>The code drawn black on white (ZXing encoder), with its text under linear codes.</summary>
        internal static Bitmap Render(string kind, string text, bool showText)
        {
            if (string.IsNullOrEmpty(text)) return null;
            kind = (kind ?? "").Replace(" ", "").ToUpperInvariant();
            // This stub maps only a few kinds onto ZXing formats, and any other kind is drawn as
            // Code 128, while FastReport encodes each of its barcode types itself.
            ZXing.BarcodeFormat format =
                kind.StartsWith("QR") ? ZXing.BarcodeFormat.QR_CODE :
                kind == "EAN13" ? ZXing.BarcodeFormat.EAN_13 :
                kind == "EAN8" ? ZXing.BarcodeFormat.EAN_8 :
                kind.StartsWith("CODE39") ? ZXing.BarcodeFormat.CODE_39 :
                kind.StartsWith("UPC") ? ZXing.BarcodeFormat.UPC_A :
                kind.Contains("DATAMATRIX") ? ZXing.BarcodeFormat.DATA_MATRIX :
                kind.Contains("PDF417") ? ZXing.BarcodeFormat.PDF_417 : ZXing.BarcodeFormat.CODE_128;
            bool twoD = format == ZXing.BarcodeFormat.QR_CODE || format == ZXing.BarcodeFormat.DATA_MATRIX || format == ZXing.BarcodeFormat.PDF_417;
            ZXing.Common.BitMatrix m;
            try
            {
                var hints = new Dictionary<ZXing.EncodeHintType, object> { { ZXing.EncodeHintType.CHARACTER_SET, "UTF-8" }, { ZXing.EncodeHintType.MARGIN, 1 } };
                m = new ZXing.MultiFormatWriter().encode(text, format, 0, 0, hints);
            }
            catch (Exception) { return null; }
            int textRows = !twoD && showText ? 12 : 0;
            int barH = twoD ? m.Height : 40;
            var bmp = new Bitmap(m.Width, barH + textRows);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                for (int x = 0; x < m.Width; x++)
                    for (int y = 0; y < (twoD ? m.Height : 1); y++)
                        if (m[x, y]) g.FillRectangle(Brushes.Black, x, y, 1, twoD ? 1 : barH);
                if (textRows > 0)
                    using (var f = new Font(FontFamily.GenericSansSerif, 7f, GraphicsUnit.Pixel))
                    using (var sf = new StringFormat { Alignment = StringAlignment.Center })
                        g.DrawString(text, f, Brushes.Black, new RectangleF(0, barH, m.Width, textRows), sf);
            }
            return bmp;
        }
    }
}

namespace FastReport.Table
{
    /// <summary>Table objects of a template are read from its XML by the page layout.</summary>
    internal static class TableLayout { }
}

namespace FastReport.TypeConverters
{
    internal static class Converters { }
}

namespace FastReport.Barcode.Code128
{
    internal static class Code128Tables { }
}

namespace FastReport.DevComponents.DotNetBar.Controls
{
    internal static class Controls { }
}
