/*
 * Enums describing an input field: where it is placed, which control it uses, how wide it is and
 * its value kind.
 */
using TalriRo;
using PrineVo.Locks;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public enum FieldCategory
    {
        na, viewOnly, topLeft, topRight, bottomLeft, bottomRight
    }

    public enum FieldInputType
    {
        na, text, number, date, datetime, checkbox,
        dropdown, combobox, multi_combobox, label,
        status, button
    }

    public enum FieldWidth
    {
        na, half, full, oneThird, twoThird,
        custom

    }

    public enum FieldKind
    {
        na, text, datetime, number
    }
}
