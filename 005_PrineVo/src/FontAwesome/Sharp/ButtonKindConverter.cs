/*
 * Maps a ButtonKind to the IconChar drawn on a button with one static switch and no state.
 * Function-key kinds get fixed glyphs, several action kinds share a glyph, and any kind without a
 * case yields IconChar.None.
 */
using System.Windows;

namespace FontAwesome.Sharp
{
    public class ButtonKindConverter
    {
        /// <summary>
        /// Pure lookup. A value added to ButtonKind without a case here returns None rather than
        /// failing, so the icon silently disappears.
        /// </summary>
        public static IconChar ToIconChar(ButtonKind kind)
        {
            switch (kind)
            {
                // BtnF2 to BtnF9 follow the function keys in order. The two enum families are not
                // interchangeable: BtnF3 gives Add while the Add kind further down gives Plus.
                case ButtonKind.BtnF2:
                    return IconChar.Edit;
                case ButtonKind.BtnF3:
                    return IconChar.Add;
                case ButtonKind.BtnF4:
                    return IconChar.Check;
                case ButtonKind.BtnF5:
                    return IconChar.TrashAlt;
                case ButtonKind.BtnF6:
                    return IconChar.MagnifyingGlass;
                case ButtonKind.BtnF7:
                    return IconChar.Upload;
                case ButtonKind.BtnF8:
                    return IconChar.Download;
                case ButtonKind.BtnF9:
                    return IconChar.Print;
                case ButtonKind.BtnEsc:
                    return IconChar.ArrowLeft;
                case ButtonKind.BtnRefresh:
                    return IconChar.Rotate;
                case ButtonKind.BtnCopy:
                    return IconChar.Copy;
                case ButtonKind.BtnMore:
                    return IconChar.CaretSquareRight;
                case ButtonKind.BtnDeleteRow:
                    return IconChar.Edit;
                // Action kinds carry the icon of the matching toolbar key; style kinds
                // (Normal, Default, Primary ...) fall to default and keep the button's icon.
                case ButtonKind.Close:
                    return IconChar.ArrowLeft;
                case ButtonKind.Cancel:
                    return IconChar.Xmark;
                // Stacked labels share one return, so Yes, Accept and Save all yield Check;
                // likewise Search, Load and LoadData all yield MagnifyingGlass.
                case ButtonKind.Yes:
                case ButtonKind.Accept:
                case ButtonKind.Save:
                    return IconChar.Check;
                case ButtonKind.Search:
                case ButtonKind.Load:
                case ButtonKind.LoadData:
                    return IconChar.MagnifyingGlass;
                case ButtonKind.Filter:
                    return IconChar.Filter;
                case ButtonKind.Refresh:
                case ButtonKind.Update:
                    return IconChar.Rotate;
                case ButtonKind.Add:
                case ButtonKind.New:
                    return IconChar.Plus;
                case ButtonKind.Edit:
                    return IconChar.Edit;
                case ButtonKind.Delete:
                    return IconChar.TrashAlt;
                case ButtonKind.Import:
                    return IconChar.Upload;
                case ButtonKind.Export:
                    return IconChar.Download;
                case ButtonKind.Print:
                    return IconChar.Print;
                default:
                    return IconChar.None;
            }
        }
    }
}
