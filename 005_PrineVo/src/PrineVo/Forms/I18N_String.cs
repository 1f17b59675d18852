/*
 * Enums describing form fields: quadrant category, input control type, value kind and width. In
 * each of the four, na comes first and has the value zero.
 */
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public enum FieldCategory
    {
        na, viewOnly, topLeft, topRight, bottomLeft, bottomRight
    }
    public enum FieldInputType
    {
        na, text, number, date, datetime, checkbox, dropdown, combobox, multi_combobox, label, status, button
    }
    public enum FieldKind
    {
        na, text, datetime, number
    }
    public enum FieldWidth
    {
        na, half, full, oneThird, twoThird, custom
    }
}
