/*
 * Lists the icon flip choices, with Normal as the zero default.
 */
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace FontAwesome.Sharp
{
    public enum FlipOrientation
    {
        Normal,
        Horizontal,
        Vertical
    }
}
