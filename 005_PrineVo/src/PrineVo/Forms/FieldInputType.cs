/*
 * Field editor kinds, valued na 0 to ngaytt 12; Button aliases button.
 */
namespace PrineVo.Forms
{
    public enum FieldInputType { na, text, number, date, datetime, checkbox, dropdown, combobox, multi_combobox, label, status, button, ngaytt, Button = button }
}
