// Part of the FontAwesome.Sharp stand-in: the icon state shared by the WinForms icon controls and
// tool-strip items (IconChar, IconFont, IconColor, IconSize, Rotation). Each change rebuilds the
// image (a blank placeholder) and hands it to the owner; the previous image is disposed.
using System;
using System.Drawing;

namespace FontAwesome.Sharp
{
    internal sealed class IconImageHolder : IDisposable
    {
        private readonly Action<Image> _apply;
        private IconChar _iconChar;
        private IconFont _iconFont = IconFont.Auto;
        private Color _iconColor;
        private int _iconSize;
        private double _rotation;
        private Image _image;

        public IconImageHolder(Action<Image> apply, int iconSize, Color iconColor)
        {
            _apply = apply;
            _iconSize = iconSize;
            _iconColor = iconColor;
        }

        public IconChar IconChar { get => _iconChar; set { if (_iconChar == value) return; _iconChar = value; Update(); } }
        public IconFont IconFont { get => _iconFont; set { if (_iconFont == value) return; _iconFont = value; Update(); } }
        public Color IconColor { get => _iconColor; set { if (_iconColor == value) return; _iconColor = value; Update(); } }
        public int IconSize { get => _iconSize; set { if (_iconSize == value) return; _iconSize = value; Update(); } }
        public double Rotation { get => _rotation; set { if (Math.Abs(_rotation - value) < 0.5) return; _rotation = value; Update(); } }

        public void Update()
        {
            Image old = _image;
            _image = FormsIconHelper.ImageFor((int)_iconChar, _iconSize);
            _apply(_image);
            old?.Dispose();
        }

        public void Dispose()
        {
            _image?.Dispose();
            _image = null;
        }
    }
}
