/*
 * Gives a Label its font and colour from a named preset and, optionally, a link look. Every preset
 * change, and turning the link look off, runs ApplyStyle. ApplyStyle builds a new font from
 * FlatGlobalLayout's font name and size and, when the label is linkable, applies the accent colour
 * last. The mouse-enter and mouse-leave overrides swap in an underlined copy of the current font
 * and back, keeping the plain font in a field between the two calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Label with the flat text presets (FlatLabelStyle: Normal, Description, Subtitle, Title …
    /// set the font and colour from FlatGlobalLayout; Custom keeps what was set) and an optional
    /// link look (FlatLinkable: accent colour, hand cursor, underlined while hovered).
    /// </summary>
    public class FlatLabel : Label
    {
        private FlatLabelStyles flatLabelStyle = FlatLabelStyles.Normal;
        private bool flatLinkable;
        private Font normalFont;

        public FlatLabel()
        {
            // A new label starts with the Normal preset, so it picks up the layout font instead of
            // the inherited default.
            ApplyStyle();
        }

        [Category("Sydara")]
        [DefaultValue(FlatLabelStyles.Normal)]
        public FlatLabelStyles FlatLabelStyle
        {
            get => flatLabelStyle;
            set
            {
                flatLabelStyle = value;
                ApplyStyle();
                Invalidate();
            }
        }

        [Category("Sydara")]
        [DefaultValue(false)]
        public bool FlatLinkable
        {
            get => flatLinkable;
            set
            {
                flatLinkable = value;
                Cursor = value ? Cursors.Hand : Cursors.Default;
                // Turning the link look off re-runs the preset to restore its colour.
                if (value)
                    ForeColor = FlatGlobalLayout.PrimaryColor;
                else
                    ApplyStyle();
                Invalidate();
            }
        }

        /// <summary>Font and colour of the preset; Custom changes nothing.</summary>
        private void ApplyStyle()
        {
            string family = FlatGlobalLayout.FontName;
            float size = FlatGlobalLayout.FontSize;
            // Sizes are offsets from the layout size. With a FontSize of 10, Description is 9,
            // Subtitle 11.5, Title2 12.25 and Title 14.5 points.
            switch (flatLabelStyle)
            {
                case FlatLabelStyles.Normal:
                    Font = new Font(family, size, FontStyle.Regular);
                    ForeColor = FlatGlobalLayout.TextColor;
                    break;
                case FlatLabelStyles.Description:
                    Font = new Font(family, size - 1f, FontStyle.Regular);
                    ForeColor = Color.Gray;
                    break;
                case FlatLabelStyles.Subtitle:
                    Font = new Font(family, size + 1.5f, FontStyle.Regular);
                    ForeColor = FlatGlobalLayout.PrimaryTextColor;
                    break;
                case FlatLabelStyles.Title:
                    Font = new Font(family, size + 4.5f, FontStyle.Bold);
                    ForeColor = FlatGlobalLayout.PrimaryTextColor;
                    break;
                case FlatLabelStyles.Title2:
                    Font = new Font(family, size + 2.25f, FontStyle.Bold);
                    ForeColor = FlatGlobalLayout.PrimaryColor;
                    break;
                case FlatLabelStyles.BarCaption:
                    Font = new Font(family, size, FontStyle.Bold);
                    ForeColor = FlatGlobalLayout.PrimaryColor;
                    break;
                case FlatLabelStyles.BarText:
                    Font = new Font(family, size, FontStyle.Regular);
                    ForeColor = FlatGlobalLayout.TextColor;
                    break;
                default:
                    // Custom, or any unlisted value, returns here, so the font, the colour and the
                    // link colour are all left untouched.
                    return;
            }
            // Applied after the preset so that a linkable label keeps the accent colour whatever
            // the preset's own colour is.
            if (flatLinkable)
                ForeColor = FlatGlobalLayout.PrimaryColor;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // The underline check stops a second enter from stacking another copy or overwriting
            // the stored plain font with an underlined one.
            if (flatLinkable && !Font.Underline)
            {
                normalFont = Font;
                Font = new Font(Font, Font.Style | FontStyle.Underline);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Restores the font only if enter stored one, then clears it so a repeated leave does
            // nothing.
            if (normalFont != null)
            {
                Font = normalFont;
                normalFont = null;
            }
        }
    }
}
