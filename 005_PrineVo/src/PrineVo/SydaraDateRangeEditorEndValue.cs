/*
 * Exposes only the end date of a date range picker editor. Reads come from its End, and writes go
 * through SetEndValue, which sets the end picker without clamping Start or raising DateChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TalriRo;

namespace PrineVo
{
    public class SydaraDateRangeEditorEndValue
    {
        protected SydaraDateRangePickerEditor Editor;

        public SydaraDateRangeEditorEndValue(SydaraDateRangePickerEditor editor)
        {
            Editor = editor;
        }

        public DateTime Value
        {
            get { return Editor.End; }
            set { Editor.SetEndValue(value); }
        }

        public DateTime aaValue
        {
            get { return Editor.End; }
            set { Editor.SetEndValue(value); }
        }
        public string SqlValue => Editor.End.SqlValue();
    }
}
