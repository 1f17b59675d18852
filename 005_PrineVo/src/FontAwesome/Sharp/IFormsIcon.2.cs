/*
 * Describes a disposable icon with a settable glyph, size, color, flip and rotation, whose
 * rendered Image can only be read.
 */
using System;
using System.Drawing;

namespace FontAwesome.Sharp
{
    public interface IFormsIcon<TEnum> : IDisposable where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        TEnum IconChar { get; set; }

        int IconSize { get; set; }

        Color IconColor { get; set; }

        FlipOrientation Flip { get; set; }

        double Rotation { get; set; }

        Image Image { get; }

        /// <summary>
        /// Follows the WinForms designer ShouldSerialize naming pattern for Image.
        /// </summary>
        bool ShouldSerializeImage();
    }
}
