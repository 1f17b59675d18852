// Stand-in for C1.Win.C1FlexGrid (outside grid library): CellStyle and CellStyleCollection.
// A style keeps only what was set on it and asks its base style (by default "Normal") for the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class CellStyle
    {
        internal CellStyleCollection Owner;
        internal CellStyle Base;
        Color? _back, _fore; Font _font; string _format; TextAlignEnum? _align; bool? _wrap;
        Type _type; string _combo; IDictionary _map; string _mask; Image _image; Control _editor;

        internal CellStyle(CellStyleCollection owner, string name, CellStyle baseStyle) { Owner = owner; Name = name; Base = baseStyle; }

        public string Name { get; set; }
        public object UserData { get; set; }
        public CellStyle BaseStyle { get => Base; set => Base = value; }
        public Color BackColor { get => _back ?? Base?.BackColor ?? SystemColors.Window; set { _back = value; Changed(); } }
        public Color ForeColor { get => _fore ?? Base?.ForeColor ?? SystemColors.WindowText; set { _fore = value; Changed(); } }
        public Font Font { get => _font ?? Base?.Font ?? Owner?.Grid?.Font ?? Control.DefaultFont; set { _font = value; Changed(); } }
        public string Format { get => _format ?? Base?.Format ?? ""; set { _format = value; Changed(); } }
        public TextAlignEnum TextAlign { get => _align ?? Base?.TextAlign ?? TextAlignEnum.GeneralCenter; set { _align = value; Changed(); } }
        public bool WordWrap { get => _wrap ?? Base?.WordWrap ?? false; set { _wrap = value; Changed(); } }
        public Type DataType { get => _type ?? Base?.DataType; set { _type = value; Changed(); } }
        public string ComboList { get => _combo ?? Base?.ComboList ?? ""; set { _combo = value; Changed(); } }
        public IDictionary DataMap { get => _map ?? Base?.DataMap; set { _map = value; Changed(); } }
        public string EditMask { get => _mask ?? Base?.EditMask ?? ""; set { _mask = value; Changed(); } }
        public Image BackgroundImage { get => _image ?? Base?.BackgroundImage; set { _image = value; Changed(); } }
        public Control Editor { get => _editor ?? Base?.Editor; set { _editor = value; Changed(); } }

        StringTrimming? _trim; CellBorder _border;
        public StringTrimming Trimming { get => _trim ?? Base?.Trimming ?? StringTrimming.EllipsisCharacter; set { _trim = value; Changed(); } }
        /// <summary>The cell border; a style without its own border uses its base style's.</summary>
        public CellBorder Border { get => _border ?? (_border = new CellBorder(this)); }
        internal CellBorder BorderDisplay => _border != null && _border.IsSet ? _border : Base?.BorderDisplay;
        internal bool HasBackColor => _back.HasValue;
        void Changed() { Owner?.Grid?.Invalidate(); }

        /// <summary>Reads "Key:Value;Key:Value;" as written in the designer's Style/StyleInfo strings.</summary>
        public void ParseString(string s)
        {
            if (string.IsNullOrEmpty(s)) return;
            foreach (var part in s.Split(';'))
            {
                int i = part.IndexOf(':'); if (i <= 0) continue;
                string k = part.Substring(0, i).Trim(), v = part.Substring(i + 1).Trim().Trim('"');
                try
                {
                    // Only these seven keys are read. Keys that C1FlexGrid style strings also
                    // carry, such as Border or Margins, are skipped without notice. A value that
                    // fails to parse is dropped by the empty catch, so the setting stays as it
                    // was.
                    switch (k)
                    {
                        case "TextAlign": TextAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), v); break;
                        case "BackColor": BackColor = ParseColor(v); break;
                        case "ForeColor": ForeColor = ParseColor(v); break;
                        case "Format": Format = v; break;
                        case "WordWrap": WordWrap = bool.Parse(v); break;
                        case "Font": Font = (Font)new FontConverter().ConvertFromInvariantString(v); break;
                        case "ComboList": ComboList = v; break;
                    }
                }
                catch (Exception) { }
            }
        }

        static Color ParseColor(string v)
        {
            var p = v.Split(',');
            if (p.Length >= 3) return p.Length == 4 ? Color.FromArgb(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]), int.Parse(p[3])) : Color.FromArgb(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]));
            return Color.FromName(v);
        }

        /// <summary>
        /// Only alignment, colors, format, word wrap and font are written. Borders, trimming, data
        /// type, combo list, edit mask and the other settings that C1FlexGrid writes into its style
        /// strings are left out here, so they are lost when the string is read back.
        /// </summary>
        public string BuildString()
        {
            var parts = new List<string>();
            if (_align.HasValue) parts.Add("TextAlign:" + _align.Value);
            if (_back.HasValue) parts.Add("BackColor:" + ColorText(_back.Value));
            if (_fore.HasValue) parts.Add("ForeColor:" + ColorText(_fore.Value));
            if (_format != null) parts.Add("Format:" + _format);
            if (_wrap.HasValue) parts.Add("WordWrap:" + _wrap.Value);
            if (_font != null) parts.Add("Font:" + new FontConverter().ConvertToInvariantString(_font));
            return string.Join(";", parts) + (parts.Count > 0 ? ";" : "");
        }

        static string ColorText(Color c) => c.IsNamedColor ? c.Name : c.A + "," + c.R + "," + c.G + "," + c.B;

        public void MergeWith(CellStyle s)
        {
            if (s == null) return;
            if (s._back.HasValue) _back = s._back; if (s._fore.HasValue) _fore = s._fore; if (s._font != null) _font = s._font;
            if (s._format != null) _format = s._format; if (s._align.HasValue) _align = s._align; if (s._wrap.HasValue) _wrap = s._wrap;
            if (s._type != null) _type = s._type; if (s._combo != null) _combo = s._combo; if (s._map != null) _map = s._map;
            if (s._mask != null) _mask = s._mask; if (s._image != null) _image = s._image; if (s._editor != null) _editor = s._editor;
            if (s._trim.HasValue) _trim = s._trim; if (s._border != null && s._border.IsSet) { Border.Style = s._border.Style; Border.Color = s._border.Color; Border.Width = s._border.Width; Border.Direction = s._border.Direction; }
            Changed();
        }

        public void Clear() { _back = _fore = null; _font = null; _format = null; _align = null; _wrap = null; _type = null; _combo = null; _map = null; _mask = null; _image = null; _editor = null; Changed(); }

        /// <summary>A painting copy: merged before it gets its owner, so making it does not repaint the grid.</summary>
        internal CellStyle Copy(CellStyle baseStyle) { var c = new CellStyle(null, Name, baseStyle); c.MergeWith(this); c.Owner = Owner; return c; }

        /// <summary>Formats a value the way this style shows it.</summary>
        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            var map = DataMap;
            if (map != null && map.Contains(value)) return Convert.ToString(map[value]);
            string fmt = Format;
            if (value is bool b) return b ? "True" : "False";
            if (!string.IsNullOrEmpty(fmt) && value is IFormattable f)
            {
                try { return f.ToString(fmt, CultureInfo.CurrentCulture); } catch (FormatException) { }
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        internal StringFormat GetStringFormat(object value)
        {
            var sf = new StringFormat(WordWrap ? 0 : StringFormatFlags.NoWrap) { Trimming = Trimming };
            var a = TextAlign;
            int h = (int)a / 3, v = (int)a % 3;
            if (h == 3) h = value is IConvertible && !(value is string) && !(value is bool) && !(value is DateTime) && !(value is char) ? 2 : 0;
            sf.Alignment = h == 0 ? StringAlignment.Near : h == 1 ? StringAlignment.Center : StringAlignment.Far;
            sf.LineAlignment = v == 0 ? StringAlignment.Near : v == 1 ? StringAlignment.Center : StringAlignment.Far;
            return sf;
        }
    }

    public class CellBorder
    {
        readonly CellStyle _owner;
        BorderStyleEnum _style = BorderStyleEnum.Flat; Color _color = Color.Empty; int _width = 1; BorderDirEnum _dir;
        internal bool IsSet;
        internal CellBorder(CellStyle owner) { _owner = owner; }
        public BorderStyleEnum Style { get => _style; set { _style = value; IsSet = true; _owner.Owner?.Grid?.Invalidate(); } }
        public Color Color { get => _color; set { _color = value; IsSet = true; _owner.Owner?.Grid?.Invalidate(); } }
        public int Width { get => _width; set { _width = value; IsSet = true; _owner.Owner?.Grid?.Invalidate(); } }
        public BorderDirEnum Direction { get => _dir; set { _dir = value; IsSet = true; _owner.Owner?.Grid?.Invalidate(); } }
    }

    public class CellStyleCollection : IEnumerable
    {
        readonly Dictionary<string, CellStyle> _map = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);
        readonly List<CellStyle> _list = new List<CellStyle>();
        internal C1FlexGrid Grid;

        internal CellStyleCollection(C1FlexGrid grid)
        {
            Grid = grid;
            var normal = Add("Normal", (CellStyle)null);
            normal.BackColor = SystemColors.Window; normal.ForeColor = SystemColors.WindowText;
            foreach (CellStyleEnum e in Enum.GetValues(typeof(CellStyleEnum))) if (e != CellStyleEnum.Normal) Add(e.ToString());
            Alternate.Clear();
            Fixed.BackColor = SystemColors.Control; Fixed.ForeColor = SystemColors.ControlText; Fixed.TextAlign = TextAlignEnum.CenterCenter;
            Highlight.BackColor = SystemColors.Highlight; Highlight.ForeColor = SystemColors.HighlightText;
            Focus.BackColor = Color.FromArgb(220, 235, 252); Focus.ForeColor = SystemColors.WindowText;
            NewRow.ForeColor = SystemColors.GrayText; EmptyArea.BackColor = SystemColors.AppWorkspace;
            GrandTotal.BackColor = Color.Black; GrandTotal.ForeColor = Color.White;
            Color[] sub = { Color.DarkGray, Color.Gray, Color.Silver, Color.LightGray, Color.Gainsboro, Color.WhiteSmoke };
            for (int i = 0; i < 6; i++) { this[CellStyleEnum.Subtotal0 + i].BackColor = sub[i]; this[CellStyleEnum.Subtotal0 + i].ForeColor = i < 2 ? Color.White : Color.Black; }
            Frozen.BackColor = Color.FromArgb(235, 235, 235);
            SelectedColumnHeader.BackColor = Color.FromArgb(200, 215, 235); SelectedRowHeader.BackColor = Color.FromArgb(200, 215, 235);
        }

        public int Count => _list.Count;
        public CellStyle this[string name] => name != null && _map.TryGetValue(name, out var s) ? s : null;
        public CellStyle this[CellStyleEnum e] => this[e.ToString()];
        public CellStyle this[int index] => _list[index];
        public bool Contains(string name) => name != null && _map.ContainsKey(name);
        public bool Contains(CellStyle s) => _list.Contains(s);

        public CellStyle Add(string name) => Add(name, Normal);
        public CellStyle Add(string name, CellStyleEnum basedOn) => Add(name, this[basedOn]);
        public CellStyle Add(string name, string basedOn) => Add(name, this[basedOn] ?? Normal);
        public CellStyle Add(string name, CellStyle basedOn)
        {
            if (name != null && _map.TryGetValue(name, out var old)) return old;
            var s = new CellStyle(this, name, basedOn);
            if (name != null) _map[name] = s;
            _list.Add(s);
            return s;
        }

        static bool IsBuiltIn(string n) => Enum.IsDefined(typeof(CellStyleEnum), n ?? "");
        public void Remove(string name) { if (Contains(name)) { _list.Remove(_map[name]); _map.Remove(name); Grid?.Invalidate(); } }
        public void Remove(CellStyle s) { if (s != null) Remove(s.Name); }
        public void Clear() { foreach (var s in _list.ToArray()) if (!IsBuiltIn(s.Name)) Remove(s.Name); }
        public IEnumerator GetEnumerator() => _list.GetEnumerator();

        public CellStyle Normal => this[CellStyleEnum.Normal];
        public CellStyle Alternate => this[CellStyleEnum.Alternate];
        public CellStyle Fixed => this[CellStyleEnum.Fixed];
        public CellStyle Highlight => this[CellStyleEnum.Highlight];
        public CellStyle Focus => this[CellStyleEnum.Focus];
        public CellStyle Editor => this[CellStyleEnum.Editor];
        public CellStyle Search => this[CellStyleEnum.Search];
        public CellStyle Frozen => this[CellStyleEnum.Frozen];
        public CellStyle NewRow => this[CellStyleEnum.NewRow];
        public CellStyle EmptyArea => this[CellStyleEnum.EmptyArea];
        public CellStyle GrandTotal => this[CellStyleEnum.GrandTotal];
        public CellStyle SelectedColumnHeader => this[CellStyleEnum.SelectedColumnHeader];
        public CellStyle SelectedRowHeader => this[CellStyleEnum.SelectedRowHeader];
        public CellStyle Subtotal0 => this[CellStyleEnum.Subtotal0];
        public CellStyle Subtotal1 => this[CellStyleEnum.Subtotal1];
        public CellStyle Subtotal2 => this[CellStyleEnum.Subtotal2];
        public CellStyle Subtotal3 => this[CellStyleEnum.Subtotal3];
        public CellStyle Subtotal4 => this[CellStyleEnum.Subtotal4];
        public CellStyle Subtotal5 => this[CellStyleEnum.Subtotal5];

        /// <summary>"Name{Key:Value;...}" entries separated by tabs (the designer's StyleInfo string).</summary>
        public void ParseString(string s)
        {
            if (string.IsNullOrEmpty(s)) return;
            foreach (var entry in s.Split('\t'))
            {
                int i = entry.IndexOf('{'); if (i <= 0) continue;
                string name = entry.Substring(0, i).Trim(), body = entry.Substring(i + 1).TrimEnd().TrimEnd('}');
                (this[name] ?? Add(name)).ParseString(body);
            }
        }

        public string BuildString()
        {
            var parts = new List<string>();
            foreach (var st in _list) parts.Add(st.Name + "{" + st.BuildString() + "}");
            return string.Join("\t", parts);
        }
    }
}
