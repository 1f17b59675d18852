// Stand-in for MetroFramework (outside WinForms theming library): the HTML tool tip. Here it is a
// plain ToolTip whose text has its HTML tags stripped and its entities decoded.
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MetroFramework.Drawing.Html
{
    public class HtmlToolTip : ToolTip
    {
        public HtmlToolTip() { Draw += DrawTip; }
        public HtmlToolTip(System.ComponentModel.IContainer container) : base(container) { Draw += DrawTip; }

        // With OwnerDraw on, the tip draws its own background, border and (plain) text.
        private static void DrawTip(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            e.DrawText();
        }

        public new void SetToolTip(Control control, string caption) => base.SetToolTip(control, ToPlainText(caption));

        internal static string ToPlainText(string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            string text = Regex.Replace(html, @"<\s*br\s*/?\s*>|</\s*(p|div|li|tr)\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", "");
            return System.Net.WebUtility.HtmlDecode(text).Trim();
        }
    }
}
