/*
 * Paints a toolbar button entirely by itself and keeps its colours in the standard Windows Forms
 * properties. Kind, Variant and UseThemeColor setters run RefreshVariant, which goes through
 * ApplyVariantColors and SetColors and writes BackColor, ForeColor, IconColor and
 * FlatAppearance.BorderColor, so colours set by hand are overwritten the next time a variant is
 * applied. ShowShortcut, FitWidthToText, text and font changes run FitWidth, which sizes the
 * button from DisplayText and Image. The mouse handlers keep _hover and _pressed, and OnPaint
 * reads them to shade the background before drawing the rounded body, the inset border and the
 * content laid out by PaintContent and Align. OnHandleCreated applies the theme colours again,
 * because the theme can change before the button is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;

namespace FontAwesome.Sharp
{
    /// <summary>
    /// Common base of the program's toolbar buttons (NormalButton, SecondaryButton): an icon
    /// button painted flat with rounded corners (BorderRadius), a border of BorderSize in
    /// BorderColor (= FlatAppearance.BorderColor), a Kind that picks the icon of the standard
    /// toolbar keys (F2 … F9, Esc …) and a Variant that picks the colours. UseThemeColor makes
    /// the accent follow FlatGlobalLayout.PrimaryColor.
    /// </summary>
    public class IconButtonBase : IconButton
    {
        private ButtonKind _kind = ButtonKind.None;
        private ButtonVariant _variant = ButtonVariant.Classic;
        private int _borderRadius;
        /// <summary>
        /// Width of the border that OnPaint draws itself; the flat border of the base class stays
        /// at zero.
        /// </summary>
        private int _borderSize = 1;
        private bool _useThemeColor;
        private bool _showShortcut;
        private bool _fitWidthToText;
        /// <summary>
        /// Painting state only: the mouse handlers set these and OnPaint reads them to pick the
        /// background shade.
        /// </summary>
        private bool _hover;
        private bool _pressed;

        /// <summary>Fallback accent when UseThemeColor is off.</summary>
        protected static readonly Color DefaultAccent = Color.FromArgb(0, 174, 219);

        public IconButtonBase()
        {
            // UserPaint and AllPaintingInWmPaint hand all drawing to OnPaint, and ResizeRedraw
            // repaints the rounded shape after a resize. SupportsTransparentBackColor is required
            // because the Ghost, Tertiary, Borderless and Plain schemes assign Color.Transparent,
            // which Windows Forms rejects with an exception unless this style is set.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.SupportsTransparentBackColor, true);
            FlatStyle = FlatStyle.Flat;
            // The built-in flat border is switched off; the visible border comes from _borderSize
            // in OnPaint.
            FlatAppearance.BorderSize = 0;
            // Starting border colour, with the same RGB that the Neutral and Secondary schemes and
            // the disabled border use.
            FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// The standard toolbar key this button stands for. Setting a key with an icon
        /// (ButtonKindConverter) replaces IconChar; None and unmapped kinds keep the icon.
        /// </summary>
        [Category("Sydara")]
        [DefaultValue(ButtonKind.None)]
        public ButtonKind Kind
        {
            get => _kind;
            set
            {
                _kind = value;
                // Kinds with no mapped icon give IconChar.None, and then the current IconChar
                // stays.
                var icon = ButtonKindConverter.ToIconChar(value);
                if (icon != FontAwesome.Sharp.IconChar.None)
                    IconChar = icon;
                // Colours are refreshed because an Auto variant takes its scheme from Kind, for
                // example BtnF5 turns Danger.
                RefreshVariant();
            }
        }

        /// <summary>Colour scheme; Classic keeps the colours set on the button.</summary>
        [Category("Sydara")]
        [DefaultValue(ButtonVariant.Classic)]
        public ButtonVariant Variant
        {
            get => _variant;
            set
            {
                _variant = value;
                RefreshVariant();
            }
        }

        /// <summary>Corner radius in pixels; 0 paints square corners.</summary>
        [Category("Sydara")]
        [DefaultValue(0)]
        public int BorderRadius
        {
            get => _borderRadius;
            set
            {
                // Negative values are clamped, so -4 becomes 0. Only a repaint follows, because
                // the radius does not affect any colour.
                _borderRadius = Math.Max(0, value);
                Invalidate();
            }
        }

        /// <summary>Border width in pixels; 0 paints no border.</summary>
        [Category("Sydara")]
        [DefaultValue(1)]
        public int BorderSize
        {
            get => _borderSize;
            set
            {
                _borderSize = Math.Max(0, value);
                Invalidate();
            }
        }

        /// <summary>Border colour; the same value as FlatAppearance.BorderColor.</summary>
        [Category("Sydara")]
        public Color BorderColor
        {
            // No field of its own: it reads and writes FlatAppearance.BorderColor. A later
            // RefreshVariant with an opaque border colour replaces it.
            get => FlatAppearance.BorderColor;
            set
            {
                FlatAppearance.BorderColor = value;
                Invalidate();
            }
        }

        /// <summary>When true the accent (icon, border, filled variants) is FlatGlobalLayout.PrimaryColor.</summary>
        [Category("Sydara")]
        [DefaultValue(false)]
        public bool UseThemeColor
        {
            get => _useThemeColor;
            set
            {
                _useThemeColor = value;
                // On a Classic button, turning the flag off leaves the accent already written to
                // the icon and the border, because the Classic branch only writes colours while
                // the flag is on.
                RefreshVariant();
            }
        }

        /// <summary>When true the key of Kind is shown after the caption, e.g. "Sửa (F2)".</summary>
        [Category("Sydara")]
        [DefaultValue(false)]
        public bool ShowShortcut
        {
            get => _showShortcut;
            set
            {
                _showShortcut = value;
                // The shortcut suffix changes DisplayText, so the width is measured again before
                // the repaint.
                FitWidth();
                Invalidate();
            }
        }

        /// <summary>When true the width follows the icon and the caption.</summary>
        [Category("Sydara")]
        [DefaultValue(false)]
        public bool FitWidthToText
        {
            get => _fitWidthToText;
            set
            {
                _fitWidthToText = value;
                // Turning the flag on resizes at once; turning it off keeps whatever width the
                // button has.
                FitWidth();
            }
        }

        /// <summary>The caption without the shortcut hint (the same as Text).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Caption
        {
            get => Text;
            set => Text = value;
        }

        /// <summary>The accent in use: the theme colour or the fixed blue.</summary>
        protected Color Accent
        {
            get
            {
                if (!_useThemeColor) return DefaultAccent;
                var c = FlatGlobalLayout.PrimaryColor;
                // An empty or fully transparent theme colour falls back to DefaultAccent. Any
                // other colour is made opaque, so a theme colour with alpha 128 is painted with
                // alpha 255.
                return c.IsEmpty || c.A == 0 ? DefaultAccent : Color.FromArgb(255, c);
            }
        }

        /// <summary>The variant actually painted: Auto resolves from Kind.</summary>
        protected ButtonVariant EffectiveVariant
        {
            get
            {
                // Only Auto is resolved; every other variant is painted as set. For example Auto
                // with BtnF4 gives Primary, and Auto with BtnF2 gives Outline.
                if (_variant != ButtonVariant.Auto) return _variant;
                switch (_kind)
                {
                    case ButtonKind.BtnF4: return ButtonVariant.Primary;
                    case ButtonKind.BtnF5:
                    case ButtonKind.BtnDeleteRow: return ButtonVariant.Danger;
                    case ButtonKind.BtnEsc: return ButtonVariant.Neutral;
                    default: return ButtonVariant.Outline;
                }
            }
        }

        /// <summary>
        /// Applies the colours of the current Variant (and the theme colour when UseThemeColor
        /// is on) to BackColor, ForeColor, IconColor and BorderColor, then repaints.
        /// </summary>
        public void RefreshVariant()
        {
            ApplyVariantColors();
            Invalidate();
        }

        /// <summary>Sets the colours of the current variant; a derived button may add its own schemes.</summary>
        protected virtual void ApplyVariantColors()
        {
            // The accent is read once, so every colour of one scheme uses the same theme value.
            // Each case passes back, fore, icon and border to SetColors in that order.
            var accent = Accent;
            switch (EffectiveVariant)
            {
                case ButtonVariant.Primary:
                    SetColors(accent, Color.White, Color.White, accent);
                    break;
                case ButtonVariant.Outline:
                    SetColors(Color.White, SydaraTheme.ReadableOnWhite(accent), accent, accent);
                    break;
                case ButtonVariant.Neutral:
                    SetColors(Color.FromArgb(241, 245, 249), Color.FromArgb(51, 65, 85), Color.FromArgb(71, 85, 105), Color.FromArgb(203, 213, 225));
                    break;
                case ButtonVariant.Danger:
                    SetColors(SydaraTheme.Danger, Color.White, Color.White, SydaraTheme.Danger);
                    break;
                case ButtonVariant.Ghost:
                    // Ghost keeps the current ForeColor, so the text colour set before the variant
                    // stays.
                    SetColors(Color.Transparent, ForeColor, accent, Color.Transparent);
                    break;
                case ButtonVariant.Solid:
                    SetColors(accent, Color.White, Color.White, accent);
                    break;
                case ButtonVariant.Outlined:
                    SetColors(Color.White, SydaraTheme.ReadableOnWhite(accent), accent, accent);
                    break;
                case ButtonVariant.Secondary:
                case ButtonVariant.Normal:
                case ButtonVariant.Default:
                case ButtonVariant.BorderedCopy:
                    SetColors(Color.White, Color.FromArgb(51, 65, 85), Color.FromArgb(71, 85, 105), Color.FromArgb(203, 213, 225));
                    break;
                case ButtonVariant.Tertiary:
                case ButtonVariant.Borderless:
                    SetColors(Color.Transparent, SydaraTheme.ReadableOnWhite(accent), accent, Color.Transparent);
                    break;
                case ButtonVariant.Plain:
                    SetColors(Color.Transparent, Color.FromArgb(51, 65, 85), Color.FromArgb(71, 85, 105), Color.Transparent);
                    break;
                case ButtonVariant.Subtle:
                    SetColors(SydaraTheme.LightHoverBg, Color.FromArgb(51, 65, 85), Color.FromArgb(71, 85, 105), SydaraTheme.LightHoverBg);
                    break;
                case ButtonVariant.Chip:
                case ButtonVariant.Soft:
                case ButtonVariant.TonalFilled:
                case ButtonVariant.Light:
                    // The four soft variants share one scheme: background and border are Tint of
                    // the accent at two strengths, and the text is ReadableOnWhite of the accent.
                    SetColors(SydaraTheme.Tint(accent, 0.12), SydaraTheme.ReadableOnWhite(accent), accent, SydaraTheme.Tint(accent, 0.45));
                    break;
                case ButtonVariant.Mint:
                    SetColors(SydaraTheme.Tint(SydaraTheme.Success, 0.12), SydaraTheme.ReadableOnWhite(SydaraTheme.Success), SydaraTheme.Success, SydaraTheme.Tint(SydaraTheme.Success, 0.45));
                    break;
                case ButtonVariant.WarnSoft:
                    SetColors(SydaraTheme.Tint(SydaraTheme.Warning, 0.12), SydaraTheme.ReadableOnWhite(SydaraTheme.Warning), SydaraTheme.Warning, SydaraTheme.Tint(SydaraTheme.Warning, 0.45));
                    break;
                case ButtonVariant.DangerOutline:
                    SetColors(Color.White, SydaraTheme.Danger, SydaraTheme.Danger, SydaraTheme.Danger);
                    break;
                case ButtonVariant.Info:
                    SetColors(SydaraTheme.Info, Color.White, Color.White, SydaraTheme.Info);
                    break;
                case ButtonVariant.Success:
                    SetColors(SydaraTheme.Success, Color.White, Color.White, SydaraTheme.Success);
                    break;
                case ButtonVariant.Warning:
                    SetColors(SydaraTheme.Warning, Color.White, Color.White, SydaraTheme.Warning);
                    break;
                default:
                    // Classic keeps the button's own colours; the theme only recolours the icon
                    // and the border.
                    if (_useThemeColor)
                        ApplyClassicThemeColor(accent);
                    break;
            }
        }

        /// <summary>What the theme colour recolours on a Classic button: the icon and the border.</summary>
        protected virtual void ApplyClassicThemeColor(Color accent)
        {
            // Writes to FlatAppearance.BorderColor directly, which is also what the BorderColor
            // property returns.
            IconColor = accent;
            FlatAppearance.BorderColor = accent;
        }

        protected void SetColors(Color back, Color fore, Color icon, Color border)
        {
            UseVisualStyleBackColor = false;
            BackColor = back;
            ForeColor = fore;
            IconColor = icon;
            // A flat border cannot be transparent (Windows Forms refuses it): no border then.
            if (border.A == 0) FlatAppearance.BorderSize = 0;
            else FlatAppearance.BorderColor = border;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The theme may have changed between construction and display.
            if (_useThemeColor)
                RefreshVariant();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The fitted width depends on the caption, so every text change measures it again.
            FitWidth();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The measured text width changes with the font.
            FitWidth();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hover = false;
            // Pressed is cleared as well, so dragging off the button with the mouse held drops the
            // pressed shade.
            _pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Only the left button shows the pressed shade. OnMouseUp clears it for any button.
            if (mevent.Button == MouseButtons.Left)
            {
                _pressed = true;
                Invalidate();
            }
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            _pressed = false;
            Invalidate();
            base.OnMouseUp(mevent);
        }

        /// <summary>The key text of Kind ("F2", "Esc"), empty for kinds without a key.</summary>
        protected string ShortcutText
        {
            get
            {
                switch (_kind)
                {
                    case ButtonKind.BtnF2: return "F2";
                    case ButtonKind.BtnF3: return "F3";
                    case ButtonKind.BtnF4: return "F4";
                    case ButtonKind.BtnF5: return "F5";
                    case ButtonKind.BtnF6: return "F6";
                    case ButtonKind.BtnF7: return "F7";
                    case ButtonKind.BtnF8: return "F8";
                    case ButtonKind.BtnF9: return "F9";
                    case ButtonKind.BtnEsc: return "Esc";
                    // Kinds without a key, such as BtnDeleteRow, give an empty string, so
                    // DisplayText adds no suffix.
                    default: return "";
                }
            }
        }

        private string DisplayText
        {
            get
            {
                string key = _showShortcut ? ShortcutText : "";
                // The suffix is added only when there is both a key and a caption. For example,
                // Text "Sửa" with BtnF2 gives "Sửa (F2)", while an empty caption gives "" rather
                // than " (F2)", and a null Text gives "".
                if (key.Length == 0 || string.IsNullOrEmpty(Text)) return Text ?? "";
                return Text + " (" + key + ")";
            }
        }

        private void FitWidth()
        {
            if (!_fitWidthToText) return;
            // Measures without NoPadding, unlike PaintContent, so the fitted width can be a little
            // wider than the drawn text.
            int textWidth = string.IsNullOrEmpty(DisplayText) ? 0 : TextRenderer.MeasureText(DisplayText, Font).Width;
            int imageWidth = Image != null ? Image.Width + (textWidth > 0 ? 6 : 0) : 0;
            // Adds the padding, the image, a 6-pixel gap (only when there is text), the text and
            // 16 pixels of slack. With no padding, a 16-pixel image and 40 pixels of text this
            // gives 0 + 22 + 40 + 16 = 78.
            int width = Padding.Horizontal + imageWidth + textWidth + 16;
            if (width != Width)
                Width = Math.Max(MinimumSize.Width, width);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;
            Color parentBack = Parent != null ? Parent.BackColor : SystemColors.Control;
            // The whole client area is cleared to the parent's colour first, so the corners
            // outside the rounded path match the surface behind the button.
            g.Clear(parentBack);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // One pixel is taken off the width and height so the right and bottom edges of the
            // path fall inside the client area.
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);
            // A transparent BackColor is painted as the parent's colour, which fills the body the
            // same way.
            Color back = BackColor.A == 0 ? parentBack : BackColor;
            // Pressed takes priority over hover, and a disabled button gets neither shade.
            // Explicit MouseDownBackColor and MouseOverBackColor win over the computed shades of
            // 0.14 and 0.07.
            if (Enabled && _pressed)
                back = FlatAppearance.MouseDownBackColor.IsEmpty ? Shade(back, 0.14) : FlatAppearance.MouseDownBackColor;
            else if (Enabled && _hover)
                back = FlatAppearance.MouseOverBackColor.IsEmpty ? Shade(back, 0.07) : FlatAppearance.MouseOverBackColor;

            using (var path = SydaraTheme.RoundedRect(rect, _borderRadius))
            {
                using (var brush = new SolidBrush(back))
                    g.FillPath(brush, path);
                Color border = BorderColorFor(Enabled && _hover);
                // The border is skipped when the size is zero or the colour is empty or fully
                // transparent.
                if (_borderSize > 0 && !border.IsEmpty && border.A > 0)
                {
                    // A disabled button uses a fixed border colour. Inset alignment keeps the pen
                    // inside the path, so a thick border does not spill past the rounded edge.
                    using (var pen = new Pen(Enabled ? border : Color.FromArgb(203, 213, 225), _borderSize))
                    {
                        pen.Alignment = PenAlignment.Inset;
                        g.DrawPath(pen, path);
                    }
                }
            }

            // Disabled text gets a fixed colour instead of ForeColor.
            PaintContent(g, Enabled ? ForeColor : Color.FromArgb(148, 163, 184));
            if (Focused && ShowFocusCues)
            {
                // The focus rectangle sits 3 pixels inside the client area, and only when the
                // system wants focus cues shown.
                var focus = Rectangle.Inflate(ClientRectangle, -3, -3);
                ControlPaint.DrawFocusRectangle(g, focus);
            }
        }

        /// <summary>The border colour to paint, hovered or not.</summary>
        protected virtual Color BorderColorFor(bool hover)
        {
            // The base ignores hover, so a derived button can override this to change the border
            // on hover without touching the stored colour.
            return FlatAppearance.BorderColor;
        }

        /// <summary>Lays out the icon and the caption following TextImageRelation and the alignments.</summary>
        private void PaintContent(Graphics g, Color textColor)
        {
            // The content area sits inside Padding with 2 more pixels on each side horizontally.
            var content = new Rectangle(Padding.Left + 2, Padding.Top, Width - Padding.Horizontal - 4, Height - Padding.Vertical);
            string text = DisplayText;
            Image image = Image;
            // Measured with NoPadding so the size matches the NoPadding flag used when drawing.
            Size textSize = string.IsNullOrEmpty(text) ? Size.Empty : TextRenderer.MeasureText(g, text, Font, Size.Empty, TextFormatFlags.NoPadding);
            Size imageSize = image != null ? image.Size : Size.Empty;
            const int gap = 6;
            Rectangle imageRect = Rectangle.Empty, textRect = Rectangle.Empty;

            // With no image, or with Overlay, the image and the text are each aligned on their
            // own: the image by ImageAlign and the text by TextAlign.
            if (image == null || TextImageRelation == TextImageRelation.Overlay)
            {
                if (image != null) imageRect = Align(content, imageSize, ImageAlign);
                textRect = Align(content, textSize, TextAlign);
            }
            else if (TextImageRelation == TextImageRelation.ImageBeforeText || TextImageRelation == TextImageRelation.TextBeforeImage)
            {
                // Side by side, image, gap and text form one block placed by TextAlign, so
                // ImageAlign has no effect here. Each piece is then centred vertically in the
                // content area. For example, a 16-pixel image and 40 pixels of text make a
                // 62-pixel block, and with ImageBeforeText the text starts 22 pixels after the
                // block's left edge.
                var block = Align(content, new Size(imageSize.Width + gap + textSize.Width, Math.Max(imageSize.Height, textSize.Height)), TextAlign);
                bool imageFirst = TextImageRelation == TextImageRelation.ImageBeforeText;
                int imageX = imageFirst ? block.X : block.Right - imageSize.Width;
                int textX = imageFirst ? block.X + imageSize.Width + gap : block.X;
                imageRect = new Rectangle(imageX, content.Y + (content.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                textRect = new Rectangle(textX, content.Y + (content.Height - textSize.Height) / 2, textSize.Width, textSize.Height);
            }
            else
            {
                // This branch handles ImageAboveText and TextAboveImage with a 2-pixel gap. The
                // aligned block only decides the vertical positions, and both pieces are centred
                // horizontally in the content area.
                var block = Align(content, new Size(Math.Max(imageSize.Width, textSize.Width), imageSize.Height + 2 + textSize.Height), TextAlign);
                bool imageFirst = TextImageRelation == TextImageRelation.ImageAboveText;
                int imageY = imageFirst ? block.Y : block.Bottom - imageSize.Height;
                int textY = imageFirst ? block.Y + imageSize.Height + 2 : block.Y;
                imageRect = new Rectangle(content.X + (content.Width - imageSize.Width) / 2, imageY, imageSize.Width, imageSize.Height);
                textRect = new Rectangle(content.X + (content.Width - textSize.Width) / 2, textY, textSize.Width, textSize.Height);
            }

            if (image != null && !imageRect.IsEmpty)
            {
                if (Enabled) g.DrawImage(image, imageRect);
                else ControlPaint.DrawImageDisabled(g, image, imageRect.X, imageRect.Y, BackColor);
            }
            if (!textRect.IsEmpty)
            {
                // The text box is widened by 2 pixels on each side and clipped to the client area,
                // and EndEllipsis cuts text that still does not fit. NoPrefix is added when
                // UseMnemonic is off, so an "&" is shown as a literal character.
                TextRenderer.DrawText(g, text, Font, Rectangle.Intersect(Rectangle.Inflate(textRect, 2, 0), ClientRectangle), textColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine |
                    TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | (UseMnemonic ? 0 : TextFormatFlags.NoPrefix));
            }
        }

        private static Rectangle Align(Rectangle area, Size size, ContentAlignment align)
        {
            // The size is clamped to the area first, so content 120 pixels wide in a 100-pixel
            // area comes back 100 wide at area.X whatever the alignment.
            int w = Math.Min(size.Width, area.Width), h = Math.Min(size.Height, area.Height);
            int x, y;
            // The horizontal and vertical parts of the alignment are handled by separate switches.
            // Center and Middle values fall through to centring, so MiddleRight gives x =
            // area.Right - w with y centred.
            switch (align)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    x = area.X; break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    x = area.Right - w; break;
                default:
                    x = area.X + (area.Width - w) / 2; break;
            }
            switch (align)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    y = area.Y; break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    y = area.Bottom - h; break;
                default:
                    y = area.Y + (area.Height - h) / 2; break;
            }
            return new Rectangle(x, y, w, h);
        }

        /// <summary>Darkens a light colour (or lightens a dark one) by the amount, for hover/press.</summary>
        private static Color Shade(Color c, double amount)
        {
            // Uses the 0.299, 0.587 and 0.114 luma weights. Light colours are darkened by
            // multiplying each channel by (1 - amount), and dark ones are moved toward 255. For
            // example, white at 0.14 becomes 219 per channel, and black at 0.07 becomes 17. Values
            // are truncated and the alpha is always 255.
            double lum = (0.299 * c.R + 0.587 * c.G + 0.114 * c.B) / 255.0;
            if (lum > 0.5)
                return Color.FromArgb(255, (int)(c.R * (1 - amount)), (int)(c.G * (1 - amount)), (int)(c.B * (1 - amount)));
            return Color.FromArgb(255, (int)(c.R + (255 - c.R) * amount), (int)(c.G + (255 - c.G) * amount), (int)(c.B + (255 - c.B) * amount));
        }
    }
}
