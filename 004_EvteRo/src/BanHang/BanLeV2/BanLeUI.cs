using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace EvteRo.BanHang.BanLeV2
{
  /// <summary>
  /// Control factory for the retail V2 screens (used by the retail form, the payment card and
  /// the dialogs). Labels and buttons take their fonts and colours from BanLeTheme,
  /// so they follow the shared theme.
  /// </summary>
  internal static class BanLeUI
  {
    /// <summary>
    /// A plain label on a transparent background, vertically centred by default.
    /// </summary>
    public static Label Label(string text, Font font, Color color, ContentAlignment align = ContentAlignment.MiddleLeft)
    {
      return new Label
      {
        Text = text,
        Font = font,
        ForeColor = color,
        BackColor = Color.Transparent,
        TextAlign = align,
        AutoSize = false
      };
    }

    /// <summary>
    /// A flat icon button, styled as by StyleButton.
    /// </summary>
    public static IconButton Button(string text, IconChar icon, bool primary = false)
    {
      var btn = new IconButton
      {
        Text = text,
        IconChar = icon,
        IconSize = 18,
        TextImageRelation = TextImageRelation.ImageBeforeText,
        ImageAlign = ContentAlignment.MiddleLeft
      };
      StyleButton(btn, primary);
      return btn;
    }

    /// <summary>
    /// Primary buttons are filled with the theme's primary colour and white text. The others are
    /// drawn on the surface colour with a border; accent (for example Danger) colours their text,
    /// icon and border, and null keeps the normal text colour.
    /// </summary>
    public static void StyleButton(IconButton btn, bool primary = false, Color? accent = null)
    {
      if (btn == null) return;
      btn.FlatStyle = FlatStyle.Flat;
      btn.Cursor = Cursors.Hand;
      btn.UseVisualStyleBackColor = false;
      btn.FlatAppearance.BorderSize = 1;
      if (primary)
      {
        Color back = accent ?? BanLeTheme.Primary;
        btn.BackColor = back;
        btn.ForeColor = Color.White;
        btn.IconColor = Color.White;
        btn.FlatAppearance.BorderColor = back;
        btn.FlatAppearance.MouseOverBackColor = BanLeTheme.Tint(back, 0.85);
        btn.FlatAppearance.MouseDownBackColor = BanLeTheme.Tint(back, 0.7);
        btn.Font = new Font(btn.Font, FontStyle.Bold);
      }
      else
      {
        Color fore = accent ?? BanLeTheme.Text;
        btn.BackColor = BanLeTheme.Surface;
        btn.ForeColor = fore;
        btn.IconColor = fore;
        btn.FlatAppearance.BorderColor = accent ?? BanLeTheme.Border;
        btn.FlatAppearance.MouseOverBackColor = BanLeTheme.PrimarySoft;
        btn.FlatAppearance.MouseDownBackColor = BanLeTheme.Tint(BanLeTheme.Primary, 0.2);
      }
    }
  }
}
