using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Date editor: the DateTimeEditor (label, picker, calendar popup, SkipInitValue) showing the
    /// day only. The form builders map it to FieldInputType.date and DateTimeEditor to datetime,
    /// so the two stay separate types. Value keeps the picker's time of day; a form that needs a
    /// time field sets Picker.CustomFormat itself (e.g. "HH:mm").
    /// </summary>
    [DefaultEvent("ValueChanged")]
    public class DateEditor : DateTimeEditor
    {
        public const string DateFormat = "dd/MM/yyyy";

        public DateEditor()
        {
            Picker.Format = DateTimePickerFormat.Custom;
            Picker.CustomFormat = DateFormat;
        }
    }
}
