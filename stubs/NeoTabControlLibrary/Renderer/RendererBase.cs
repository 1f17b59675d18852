// Stand-in for NeoTabControlLibrary's renderer base: draws the tab strip of a NeoTabWindow
// (background, one header per page, the close glyph of each header).
using System.Drawing;
using System.Windows.Forms;

namespace NeoTabControlLibrary.Renderer
{
    public abstract class RendererBase
    {
        /// <summary>Height of the tab strip above the pages.</summary>
        public virtual int ItemHeight => 26;

        /// <summary>Horizontal padding around a caption inside its header.</summary>
        public virtual int ItemPadding => 10;

        /// <summary>Width of the close glyph area at the right of each header.</summary>
        public virtual int CloseButtonWidth => 16;

        public virtual Font CaptionFont(Control owner) => owner.Font;

        public abstract void DrawBackground(Graphics g, Rectangle strip, Color backColor);

        public abstract void DrawItem(Graphics g, Control owner, Rectangle bounds, string text,
            bool selected, bool hot, Rectangle closeBounds, bool closeHot);
    }
}
