// Stand-in for Microsoft SQL Server: the xml type (kept as text) and its methods nodes() and value(),
// read with System.Xml XPath.
//   src.nodes('/a/b') [AS] x(n)   ->  json_each(tsql_xml_nodes(src, '/a/b')) AS x   (one row per element; n is x.value)
//   CROSS/OUTER APPLY t.c.nodes(..) AS x(n)  ->  [LEFT] JOIN json_each(..) AS x ON 1
//   src.value('@a', 'int')        ->  tsql_xml_value(src, '@a', 'int')
// A row of nodes() keeps the element's XML behind a marker, so that paths of value() start at the element.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace SqlServerStandIn
{
    static class XmlMethods
    {
        const string Marker = "<?tsql-node?>";

        /// <summary>Rewrites the nodes() row sources and the value() calls of one statement.</summary>
        public static List<Tok> Rewrite(List<Tok> t)
        {
            if (!t.Any(x => x.Is("nodes") || x.Is("value"))) return t;
            t = new List<Tok>(t);
            var cols = new Dictionary<string, List<Tok>>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i + 1 < t.Count; i++)
            {
                if (!(t[i].Is("nodes") && t[i - 1].Is(".") && t[i + 1].Is("("))) continue;
                int s = SourceStart(t, i - 1); if (s < 0) continue;
                int close = TSql.Close(t, i + 1), e = close;
                if (e < t.Count && t[e].Is("AS")) e++;
                if (!(e + 3 < t.Count && t[e].IsName && t[e + 1].Is("(") && t[e + 2].IsName && t[e + 3].Is(")")))
                    throw new SqlError(102, "Incorrect syntax near 'nodes': the row source needs an alias with one column, AS x(n).", 15);
                var alias = t[e]; var col = t[e + 2];
                int from = s; bool join = false, outer = false;
                if (from >= 2 && t[from - 1].Is("APPLY") && (t[from - 2].Is("CROSS") || t[from - 2].Is("OUTER"))) { outer = t[from - 2].Is("OUTER"); join = true; from -= 2; }
                var rep = new List<Tok>();
                if (join) { if (outer) rep.Add(Tok.W("LEFT")); rep.Add(Tok.W("JOIN")); }
                rep.AddRange(new[] { Tok.W("json_each"), Tok.O("("), Tok.W("tsql_xml_nodes"), Tok.O("(") });
                rep.AddRange(t.GetRange(s, i - 1 - s)); rep.Add(Tok.O(",")); rep.AddRange(t.GetRange(i + 2, close - i - 3));
                rep.AddRange(new[] { Tok.O(")"), Tok.O(")"), Tok.W("AS"), alias });
                if (join) rep.AddRange(new[] { Tok.W("ON"), new Tok(TK.Num, "1") });
                t.RemoveRange(from, e + 4 - from); t.InsertRange(from, rep); i = from + rep.Count - 1;
                cols[col.V] = new List<Tok> { alias, Tok.O("."), new Tok(TK.Ident, "value") };
            }
            for (int i = 2; i + 1 < t.Count; i++)
            {
                if (!(t[i].Is("value") && t[i - 1].Is(".") && t[i + 1].Is("("))) continue;
                int s = SourceStart(t, i - 1); if (s < 0) continue;
                var src = t.GetRange(s, i - 1 - s);
                // the column of a nodes() row source: n or x.n
                var last = src[src.Count - 1];
                if (last.IsName && (src.Count == 1 || src.Count == 3 && src[1].Is(".")) && cols.TryGetValue(last.V, out var r)) src = r;
                int close = TSql.Close(t, i + 1);
                var rep = new List<Tok> { Tok.W("tsql_xml_value"), Tok.O("(") };
                rep.AddRange(src); rep.Add(Tok.O(",")); rep.AddRange(t.GetRange(i + 2, close - i - 3)); rep.Add(Tok.O(")"));
                t.RemoveRange(s, close - s); t.InsertRange(s, rep); i = s + rep.Count - 1;
            }
            return t;
        }

        /// <summary>Start of the xml operand that ends before the dot at t[dot]: @v, [a.]b, or f(...) / (...).</summary>
        static int SourceStart(List<Tok> t, int dot)
        {
            int k = dot - 1; if (k < 0) return -1;
            if (t[k].K == TK.Var) return k;
            if (t[k].Is(")"))
            {
                for (int d = 0; k >= 0; k--) { if (t[k].Is(")")) d++; else if (t[k].Is("(") && --d == 0) break; }
                if (k > 0 && t[k - 1].IsName && !TSql.Keywords.Contains(t[k - 1].V)) k--;
                return k;
            }
            if (!t[k].IsName) return -1;
            if (k >= 2 && t[k - 1].Is(".") && t[k - 2].IsName) k -= 2;
            return k;
        }

        static XPathNavigator Load(string xml)
        {
            var s = xml.TrimStart();
            if (s.StartsWith("<?xml", StringComparison.Ordinal)) { int e = s.IndexOf("?>", StringComparison.Ordinal); if (e > 0) s = s.Substring(e + 2); }
            var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, DtdProcessing = DtdProcessing.Prohibit, IgnoreWhitespace = true };
            try
            {
                using var r = XmlReader.Create(new StringReader(s), settings);
                return new XPathDocument(r).CreateNavigator();
            }
            catch (XmlException ex) { throw new SqlError(9400, $"XML parsing: line {ex.LineNumber}, character {ex.LinePosition}, {ex.Message}", 16); }
        }

        /// <summary>CAST/CONVERT to xml: the text must be well-formed.</summary>
        public static string Check(string xml) { Load(xml); return xml; }

        /// <summary>The context of a path: a row of nodes() starts at its element, an xml value at its document.</summary>
        static XPathNavigator Context(string xml)
        {
            var nav = Load(xml);
            if (xml.StartsWith(Marker, StringComparison.Ordinal) && nav.MoveToFirstChild())
                while (nav.NodeType != XPathNodeType.Element && nav.MoveToNext()) { }
            return nav;
        }

        static XPathExpression Compile(string path, string method)
        {
            try { return XPathExpression.Compile(path ?? ""); }
            catch (XPathException ex) { throw new SqlError(2389, $"XQuery [{method}]: {ex.Message}", 16); }
        }

        /// <summary>nodes(): the matching elements, each as its XML behind the marker, as a JSON array for json_each.</summary>
        public static string Nodes(object xml, string path)
        {
            if (xml == null) return null;
            var it = Context(Values.Text(xml)).Select(Compile(path, "nodes()"));
            var l = new List<string>();
            while (it.MoveNext()) l.Add(Marker + it.Current.OuterXml);
            return System.Text.Json.JsonSerializer.Serialize(l);
        }

        /// <summary>value(): the one node or value the path gives, converted to the SQL type; no node gives NULL.</summary>
        public static object Value(object xml, string path, string type)
        {
            if (xml == null) return null;
            var res = Context(Values.Text(xml)).Evaluate(Compile(path, "value()"));
            string s;
            switch (res)
            {
                case XPathNodeIterator it:
                    if (!it.MoveNext()) return null;
                    s = it.Current.Value;
                    if (it.MoveNext()) throw new SqlError(2389, "XQuery [value()]: 'value()' requires a singleton (or empty sequence), found operand of type 'xdt:untypedAtomic *'", 16);
                    break;
                case double d: s = double.IsNaN(d) ? null : d.ToString("R", Values.Inv); break;
                case bool b: s = b ? "1" : "0"; break;
                default: s = res?.ToString(); break;
            }
            if (s == null) return null;
            if (TSql.TypeBase(type) == "bit" && (s.Trim() == "true" || s.Trim() == "false")) return s.Trim() == "true" ? 1L : 0L;
            return Builtins.Cast(s, type);
        }
    }
}
