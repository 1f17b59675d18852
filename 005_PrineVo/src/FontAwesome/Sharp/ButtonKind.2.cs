/*
 * Defines the button kinds as one enum with implicit values counted up from zero. The function-key
 * and row-action kinds come first, followed by the style and action kinds. Adding or reordering
 * members shifts the numbers of every later member.
 */
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace FontAwesome.Sharp
{
    public enum ButtonKind
    {
        /// <summary>
        /// None is 0, so it is the value of any ButtonKind that was never assigned.
        /// </summary>
        None,
        /// <summary>
        /// BtnF2 through BtnF9 run consecutively from 1 to 8, so BtnF5 is 4.
        /// </summary>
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
        BtnDeleteRow,
        // Style kinds (the designer's own IconChar is kept) and action kinds (own icon,
        // see ButtonKindConverter) used by the forms.
        Normal,
        Default,
        Regular,
        Standard,
        Base,
        Custom,
        Primary,
        Secondary,
        Outline,
        Soft,
        Light,
        Neutral,
        Underline,
        Full,
        Double,
        Color1,
        OriginalPlus,
        Info,
        Success,
        Danger,
        Action,
        Close,
        Cancel,
        Yes,
        Accept,
        Save,
        Search,
        Filter,
        Load,
        LoadData,
        /// <summary>
        /// Refresh is a separate member from BtnRefresh, with value 44 against 10.
        /// </summary>
        Refresh,
        Update,
        Add,
        New,
        Edit,
        Delete,
        Import,
        Export,
        Print
    }
}
