// Stand-in for Xceed.Words.NET's DocX: a minimal reader/writer of .docx files (a zip of XML
// parts, handled with System.IO.Compression): create or load a document, read and add
// paragraphs, replace text, save. Other parts of a loaded file are written back unchanged.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Xceed.Words.NET
{
    /// <summary>A paragraph (w:p) of the document body.</summary>
    public class Paragraph
    {
        internal readonly XElement Element;

        internal Paragraph(XElement element)
        {
            Element = element;
        }

        public string Text => string.Concat(Element.Descendants(DocX.W + "t").Select(t => t.Value));
    }

    /// <summary>A .docx document.</summary>
    public class DocX : IDisposable
    {
        internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private const string DocumentPart = "word/document.xml";

        private readonly Dictionary<string, byte[]> parts;
        private readonly XDocument body;
        private string path;

        private DocX(string path, Dictionary<string, byte[]> parts, XDocument body)
        {
            this.path = path;
            this.parts = parts;
            this.body = body;
        }

        /// <summary>A new empty document that Save writes to fileName.</summary>
        public static DocX Create(string fileName)
        {
            // Only the content types, the package relations and word/document.xml are made,
            // whereas Xceed's Create also writes parts such as styles, so a document made here has
            // none of those.
            var parts = new Dictionary<string, byte[]>
            {
                ["[Content_Types].xml"] = Utf8(
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                    "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/>" +
                    "</Types>"),
                ["_rels/.rels"] = Utf8(
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/>" +
                    "</Relationships>"),
            };
            var body = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"),
                new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName),
                    new XElement(W + "body")));
            return new DocX(fileName, parts, body);
        }

        /// <summary>Reads a .docx file.</summary>
        public static DocX Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                var doc = Load(stream);
                doc.path = fileName;
                return doc;
            }
        }

        public static DocX Load(Stream stream)
        {
            var parts = new Dictionary<string, byte[]>();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read, true))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    using (var s = entry.Open())
                    using (var m = new MemoryStream())
                    {
                        s.CopyTo(m);
                        parts[entry.FullName] = m.ToArray();
                    }
                }
            }
            byte[] main;
            if (!parts.TryGetValue(DocumentPart, out main))
                throw new InvalidDataException("The file is not a Word document: it has no " + DocumentPart + ".");
            XDocument body;
            using (var m = new MemoryStream(main)) body = XDocument.Load(m);
            parts.Remove(DocumentPart);
            return new DocX(null, parts, body);
        }

        private XElement Body => body.Root.Element(W + "body");

        public List<Paragraph> Paragraphs => Body.Descendants(W + "p").Select(p => new Paragraph(p)).ToList();

        /// <summary>The text of all paragraphs, one line each.</summary>
        public string Text => string.Join("\n", Paragraphs.Select(p => p.Text));

        /// <summary>Adds a paragraph with the text at the end of the body.</summary>
        public Paragraph InsertParagraph(string text)
        {
            var p = new XElement(W + "p",
                new XElement(W + "r",
                    new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text ?? "")));
            XElement sectPr = Body.Element(W + "sectPr");
            if (sectPr != null) sectPr.AddBeforeSelf(p); else Body.Add(p);
            return new Paragraph(p);
        }

        /// <summary>
        /// Replaces every occurrence of searchValue in each paragraph. A paragraph that changes
        /// keeps its text in its first text run (text split over runs is found as well).
        /// </summary>
        public void ReplaceText(string searchValue, string newValue)
        {
            if (string.IsNullOrEmpty(searchValue)) return;
            foreach (XElement p in Body.Descendants(W + "p"))
            {
                List<XElement> texts = p.Descendants(W + "t").ToList();
                if (texts.Count == 0) continue;
                string all = string.Concat(texts.Select(t => t.Value));
                // The search is plain text with an ordinal, case-sensitive comparison, whereas
                // Xceed's ReplaceText takes searchValue as a regular expression, so patterns and
                // escaped characters behave differently here.
                if (all.IndexOf(searchValue, StringComparison.Ordinal) < 0) continue;
                texts[0].Value = all.Replace(searchValue, newValue ?? "");
                texts[0].SetAttributeValue(XNamespace.Xml + "space", "preserve");
                foreach (XElement t in texts.Skip(1)) t.Value = "";
            }
        }

        public void Save()
        {
            // Xceed's DocX saves a document loaded from a stream back into that stream; this stub
            // keeps no stream and throws, so a caller that loaded from a stream must use SaveAs.
            if (path == null) throw new InvalidOperationException("The document was loaded from a stream; use SaveAs.");
            SaveAs(path);
        }

        public void SaveAs(string fileName)
        {
            using (var stream = File.Create(fileName)) SaveAs(stream);
            path = fileName;
        }

        public void SaveAs(Stream stream)
        {
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var part in parts)
                {
                    using (var s = zip.CreateEntry(part.Key).Open()) s.Write(part.Value, 0, part.Value.Length);
                }
                using (var s = zip.CreateEntry(DocumentPart).Open()) body.Save(s);
            }
        }

        /// <summary>
        /// Does nothing, unlike Xceed's Dispose, which releases the document's package; here every
        /// part is already held in memory as bytes.
        /// </summary>
        public void Dispose()
        {
        }

        private static byte[] Utf8(string s)
        {
            return new System.Text.UTF8Encoding(false).GetBytes(s);
        }
    }
}
