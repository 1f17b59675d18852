/*
 * Draws a CheckBox as a pill-shaped on/off switch with a round knob and a separate label for each
 * state. The colors live in per-state fields. ApplyThemeColors fills them from FlatGlobalLayout's
 * theme each time FlatFillStyle is set, unless FlatUseCustomColor is true; the color properties
 * themselves only store the value and repaint. OnPaint outlines the pill with CreatePillPath, then
 * puts the knob on the right when checked or on the left when unchecked, with that state's label
 * beside it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Controls
{
  public class FlatToggle : CheckBox
  {
    private FlatFillStyle flatFillStyle;
    private string flatOnText;
    private string flatOffLabel;
    /// <summary>
    /// These initial values are overwritten during construction, because the constructor sets
    /// FlatFillStyle while flatUseCustomColor is still false.
    /// </summary>
    private Color flatOnSolidBorderColor = Color.MediumSlateBlue;
    private Color flatOnBackgroundColor = Color.White;
    private Color flatOnTextColor = Color.White;
    private Color flatOffSolidBackColor = Color.LightGray;
    private Color flatOffBackgroundColor = Color.Gray;
    private Color flatOffTextColor = Color.Gray;
    /// <summary>
    /// When true, ApplyThemeColors leaves all six color fields alone. Setting this flag neither
    /// repaints nor reapplies colors.
    /// </summary>
    private bool flatUseCustomColor;
    [Category("Sydara")]
    public string FlatOnLabel
    {
      get => this.flatOnText;
      set
      {
        this.flatOnText = value;
        this.Invalidate();
      }
    }
    [Category("Sydara")]
    public string FlatOffLabel
    {
      get => this.flatOffLabel;
      set
      {
        this.flatOffLabel = value;
        this.Invalidate();
      }
    }
    [Category("Sydara")]
    public FlatFillStyle FlatFillStyle
    {
      get => this.flatFillStyle;
      // Setting the style also reapplies the theme colors, replacing any color set earlier through
      // the color properties unless FlatUseCustomColor is true.
      set
      {
        this.flatFillStyle = value;
        this.ApplyThemeColors();
        this.Invalidate();
      }
    }
    /// <summary>
    /// Passes straight through to Checked, so it raises the same change events.
    /// </summary>
    [Category("Sydara")]
    public bool FlatChecked
    {
      get => this.Checked;
      set => this.Checked = value;
    }
    [Category("Sydara")]
    public bool FlatUseCustomColor
    {
      get => this.flatUseCustomColor;
      set => this.flatUseCustomColor = value;
    }
    [Category("Sydara")]
    public Color FlatOnSolidBorderColor
    {
      get => this.flatOnSolidBorderColor;
      set
      {
        this.flatOnSolidBorderColor = value;
        this.Invalidate();
      }
    }
    [Category("Sydara")]
    public Color FlatOnBackgroundColor
    {
      get => this.flatOnBackgroundColor;
      set
      {
        this.flatOnBackgroundColor = value;
        this.Invalidate();
      }
    }
    [Category("Sydara")]
    public Color FlatOnTextColor
    {
      get => this.flatOnTextColor;
      set
      {
        this.flatOnTextColor = value;
        this.Invalidate();
      }
    }
    [Category("Sydara")]
    public Color FlatOffSolidBackColor
    {
      get => this.flatOffSolidBackColor;
      set
      {
        this.flatOffSolidBackColor = value;
        this.Invalidate();
      }
    }
    [Category("Sydara")]
    public Color FlatOffBackgroundColor
    {
      get => this.flatOffBackgroundColor;
      set
      {
        this.flatOffBackgroundColor = value;
        this.Invalidate();
      }
    }
    [Category("Sydara")]
    public Color FlatOffTextColor
    {
      get => this.flatOffTextColor;
      set
      {
        this.flatOffTextColor = value;
        this.Invalidate();
      }
    }
    [Category("Sydara")]
    public override bool AutoSize
    {
      get => base.AutoSize;
      set => base.AutoSize = value;
    }
    public override string Text
    {
      get => base.Text;
      // Any assigned value is stored as "#". OnPaint draws FlatOnLabel or FlatOffLabel and never
      // draws Text.
      set => base.Text = "#";
    }
    public FlatToggle()
    {
      // With this minimum, OnPaint's 2-pixel inset gives a 46x21 client and a knob about 16.2
      // pixels across.
      this.MinimumSize = new Size(50, 25);
      this.FlatChecked = true;
      // This goes through the property setter, so theme colors replace the field initializers.
      this.FlatFillStyle = FlatFillStyle.Glass;
    }
    /// <summary>
    /// Solid uses a filled track; every other style uses an outlined track, which is why the two
    /// branches pick different on and off colors.
    /// </summary>
    private void ApplyThemeColors()
    {
      if (this.flatUseCustomColor)
        return;
      if (FlatGlobalLayout.Theme == FlatTheme.Light)
      {
        if (this.flatFillStyle == FlatFillStyle.Solid)
        {
          this.flatOnSolidBorderColor = FlatGlobalLayout.SecondaryColor;
          this.flatOnBackgroundColor = Color.White;
          this.flatOnTextColor = Color.WhiteSmoke;
          this.flatOffSolidBackColor = Color.LightGray;
          this.flatOffBackgroundColor = Color.White;
          this.flatOffTextColor = Color.Gray;
        }
        else
        {
          this.flatOnSolidBorderColor = FlatGlobalLayout.SecondaryColor;
          this.flatOnBackgroundColor = FlatGlobalLayout.SecondaryColor;
          this.flatOnTextColor = FlatGlobalLayout.TextColor;
          this.flatOffSolidBackColor = Color.FromArgb(171, 171, 171);
          this.flatOffBackgroundColor = Color.FromArgb(171, 171, 171);
          this.flatOffTextColor = Color.Gray;
        }
      }
      else
      {
        // In the dark theme only the on-state knob and text colors depend on the style. The border
        // and all off-state colors are the same for both.
        this.flatOnSolidBorderColor = FlatGlobalLayout.SecondaryColor;
        if (this.flatFillStyle == FlatFillStyle.Solid)
        {
          this.flatOnBackgroundColor = FlatColors.DarkItemBackground;
          this.flatOnTextColor = Color.Gainsboro;
        }
        else
        {
          this.flatOnBackgroundColor = FlatGlobalLayout.SecondaryColor;
          this.flatOnTextColor = ColorsConverter.gegeagge(FlatGlobalLayout.TextColor, 20);
        }
        this.flatOffSolidBackColor = FlatColors.DarkActiveBackground;
        this.flatOffBackgroundColor = Color.FromArgb(110, 104, 153);
        this.flatOffTextColor = FlatGlobalLayout.TextColor;
      }
    }
    /// <summary>
    /// Joins two half-circles with the track height as their diameter. For a 46x21 rect at (2,2),
    /// the left arc uses square (2,2,21,21) and the right arc uses square (25,2,21,21). CloseFigure
    /// adds the straight top and bottom edges.
    /// </summary>
    private GraphicsPath CreatePillPath(Rectangle rect)
    {
      int height = rect.Height;
      Rectangle rectangle1 = new Rectangle(rect.X, rect.Y, height, height);
      Rectangle rectangle2 = new Rectangle(rect.Width - height, rect.Y, height, height);
      GraphicsPath graphicsPath = new GraphicsPath();
      graphicsPath.StartFigure();
      // Starting at 90 degrees and sweeping 180 draws the left half from bottom to top. The second
      // arc, from 270, draws the right half from top to bottom.
      graphicsPath.AddArc(rectangle1, 90f, 180f);
      graphicsPath.AddArc(rectangle2, 270f, 180f);
      graphicsPath.CloseFigure();
      return graphicsPath;
    }
    protected override void OnPaint(PaintEventArgs pevent)
    {
      Graphics graphics = pevent.Graphics;
      // Insets the track by 2 pixels on every side so the 2-pixel outline is not clipped at the
      // control's edges.
      Rectangle client = Rectangle.Inflate(this.ClientRectangle, -2, -2);
      // Knob diameter is the track height minus 4.8. A 21-pixel track gives 16.2, which leaves a
      // 2.4-pixel margin above and below.
      float height = (float) ((double) client.Height - 4.7999997138977051);
      // Left knob, used when unchecked. With the 46x21 client at (2,2), it sits at (4.4, 4.4).
      RectangleF rectangleF1 = new RectangleF()
      {
        X = (float) (client.X + ((double) client.Height - (double) height) / 2.0),
        Y = (float) (client.Y + ((double) client.Height - (double) height) / 2.0),
        Width = height,
        Height = height
      };
      // Right knob, used when checked. X is client.Width minus the diameter minus the margin: 46 -
      // 16.2 - 2.4 = 27.4.
      RectangleF rectangleF2 = new RectangleF()
      {
        X = (float) ((double) client.Width - (double) height - ((double) client.Height - (double) height) / 2.0),
        Y = (float) (client.Y + ((double) client.Height - (double) height) / 2.0),
        Width = height,
        Height = height
      };
      using (GraphicsPath graphicsPath = this.CreatePillPath(client))
      {
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        // Parent must be set before painting, because its BackColor fills the area outside the
        // pill.
        graphics.Clear(this.Parent.BackColor);
        if (this.Checked)
        {
          // Solid fills the whole pill with the border color. Other styles stroke only a 2-pixel
          // outline.
          if (this.flatFillStyle == FlatFillStyle.Solid)
            graphics.FillPath(new SolidBrush(this.flatOnSolidBorderColor), graphicsPath);
          else
            graphics.DrawPath(new Pen(this.flatOnSolidBorderColor, 2f), graphicsPath);
          graphics.FillEllipse(new SolidBrush(this.flatOnBackgroundColor), rectangleF2);
          if (!(this.flatOnText != "") && this.flatOnText == null)
            return;
          // Centers the on label and then shifts it left by half a knob, away from the right knob.
          // For a 20-pixel-wide text, (48 - 20) / 2 = 14 and 14 - 8.1 = 5.9. Vertical centering
          // uses the full control Height, not the inset client.
          graphics.DrawString(this.flatOnText, this.Font, new SolidBrush(this.flatOnTextColor), (float) ((client.Right - TextRenderer.MeasureText(this.flatOnText, this.Font).Width) / 2) - (float) ((double) height / 2.0), (float) ((this.Height - TextRenderer.MeasureText(this.flatOnText, this.Font).Height) / 2));
        }
        else
        {
          if (this.flatFillStyle == FlatFillStyle.Solid)
            graphics.FillPath(new SolidBrush(this.flatOffSolidBackColor), graphicsPath);
          else
            pevent.Graphics.DrawPath(new Pen(this.flatOffSolidBackColor, 2f), graphicsPath);
          // The unchecked knob is drawn at the left end.
          graphics.FillEllipse(new SolidBrush(this.flatOffBackgroundColor), rectangleF1);
          // The off label is centered and then shifted right by half a knob, so it clears the left
          // knob.
          if (this.flatOffLabel != "" || this.flatOffLabel != null)
            graphics.DrawString(this.flatOffLabel, this.Font, new SolidBrush(this.flatOffTextColor), (float) ((client.Right - TextRenderer.MeasureText(this.flatOffLabel, this.Font).Width) / 2) + (float) ((double) height / 2.0), (float) ((this.Height - TextRenderer.MeasureText(this.flatOffLabel, this.Font).Height) / 2));
        }
      }
    }
  }
}
