/*
 * Icon contract for Windows Forms, generic over the glyph type; the struct, IComparable,
 * IFormattable and IConvertible constraints admit enum types, and implementers must be disposable.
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
        /// Follows the WinForms designer ShouldSerialize pattern for the Image property.
        /// </summary>
        bool ShouldSerializeImage();
        
    }
}
