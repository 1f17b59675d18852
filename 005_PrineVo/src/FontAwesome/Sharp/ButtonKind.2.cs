using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace FontAwesome.Sharp
{
    public enum ButtonKind
    {
        /// <summary>
        /// None is zero and is what an unassigned ButtonKind holds.
        /// </summary>
        None,
        BtnF2,
        BtnF3,
        BtnF4,
        BtnF5,
        BtnF6,
        BtnF7,
        BtnF8,
        BtnF9,
        BtnEsc,
        BtnRefresh,
        BtnCopy,
        BtnMore,
        BtnDeleteRow
    }
}
