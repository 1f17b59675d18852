/*
 * Button kinds for function keys F2 to F9, Esc and a few row actions; None is 0, the default.
 */
namespace FontAwesome.Sharp
{
    public enum ButtonKind
    {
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
