// Stand-in for FontAwesome.Sharp's generic IconButton<TEnum>, the base of the program's vendored
// IconButton. It keeps the icon properties and shows the icon as Button.Image (a blank placeholder:
// the icon font is not available).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FontAwesome.Sharp
{
    public class IconButton<TEnum> : Button
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        private readonly FontFamily _defaultFontFamily;
        private TEnum _iconChar;
        private Color _iconColor = Color.Black;
        private int _iconSize = FormsIconHelper.DefaultSize;
        private double _rotation;
        private Enum _flip;
        private Image _iconImage;

        protected IconButton(FontFamily fontFamily)
        {
            _defaultFontFamily = fontFamily;
            UpdateImage();
        }

        [Category("FontAwesome")]
        [Description("The font awesome icon to display")]
        public TEnum IconChar
        {
            get => _iconChar;
            set
            {
                if (_iconChar.Equals(value)) return;
                _iconChar = value;
                UpdateImage();
            }
        }

        [Category("FontAwesome")]
        public Color IconColor
        {
            get => _iconColor;
            set
            {
                if (_iconColor == value) return;
                _iconColor = value;
                UpdateImage();
            }
        }

        [Category("FontAwesome")]
        public int IconSize
        {
            get => _iconSize;
            set
            {
                if (_iconSize == value) return;
                _iconSize = value;
                UpdateImage();
            }
        }

        [Category("FontAwesome")]
        public double Rotation
        {
            get => _rotation;
            set
            {
                if (Math.Abs(_rotation - value) < 0.5) return;
                _rotation = value;
                UpdateImage();
            }
        }

        /// <summary>The program's FlipOrientation value (this assembly cannot name that type).</summary>
        [Category("FontAwesome")]
        public Enum Flip
        {
            get => _flip;
            set
            {
                if (Equals(_flip, value)) return;
                _flip = value;
                UpdateImage();
            }
        }

        /// <summary>The font family of the current icon; a derived button picks it per icon/style.</summary>
        protected virtual FontFamily FontFor(TEnum icon)
        {
            return _defaultFontFamily;
        }

        /// <summary>The family the current icon is drawn with (null without any font).</summary>
        [Browsable(false)]
        public FontFamily IconFontFamily => FontFor(_iconChar);

        protected void UpdateImage()
        {
            Image old = _iconImage;
            _iconImage = FormsIconHelper.ImageFor(_iconChar.ToInt32(null), _iconSize);
            Image = _iconImage;
            old?.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _iconImage != null)
            {
                if (Image == _iconImage) Image = null;
                _iconImage.Dispose();
                _iconImage = null;
            }
            base.Dispose(disposing);
        }
    }
}
