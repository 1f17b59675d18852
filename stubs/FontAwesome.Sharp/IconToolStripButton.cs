// Stand-in for FontAwesome.Sharp's IconToolStripButton: a ToolStripButton showing a FontAwesome icon as its Image (a blank
// placeholder here: the icon font is not available). All icon properties are kept.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FontAwesome.Sharp
{
    public class IconToolStripButton : ToolStripButton
    {
        private readonly IconImageHolder _icon;

        public IconToolStripButton()
        {
            _icon = new IconImageHolder(img => Image = img, 16, SystemColors.ControlText);
        }

        [Category("FontAwesome")]
        public IconChar IconChar { get => _icon.IconChar; set => _icon.IconChar = value; }

        [Category("FontAwesome")]
        public IconFont IconFont { get => _icon.IconFont; set => _icon.IconFont = value; }

        [Category("FontAwesome")]
        public Color IconColor { get => _icon.IconColor; set => _icon.IconColor = value; }

        [Category("FontAwesome")]
        public int IconSize { get => _icon.IconSize; set => _icon.IconSize = value; }

        [Category("FontAwesome")]
        public double Rotation { get => _icon.Rotation; set => _icon.Rotation = value; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Image = null;
                _icon.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
