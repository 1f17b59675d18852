using System.Windows;

namespace FontAwesome.Sharp
{
    /// <summary>
    /// Maps toolbar button kinds to their icons. Kinds not listed get IconChar.None.
    /// </summary>
    public class ButtonKindConverter
    {
        public static IconChar ToIconChar(ButtonKind kind)
        {
            switch (kind)
            {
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
                // Shares the Edit icon with BtnF2, so the two buttons look the same.
                case ButtonKind.BtnDeleteRow:
                    return IconChar.Edit;
                default:
                    return IconChar.None;
            }
        }
    }
}
