/*
 * Exposes only the start date of a date range picker editor. Reads come from its Start, and writes
 * go through SetValue, which sets the start picker without adjusting End or raising DateChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TalriRo;

namespace PrineVo
{
    public class SydaraDateRangeEditorStartValue
    {
        protected SydaraDateRangePickerEditor Editor;

        public SydaraDateRangeEditorStartValue(SydaraDateRangePickerEditor editor)
        {
            Editor = editor;
        }

        public DateTime Value
        {
            get { return Editor.Start; }
            set { Editor.SetValue(value); }
        }

        public DateTime aaValue
        {
            get { return Editor.Start; }
            set { Editor.SetValue(value); }
        }
        public string SqlValue => Editor.Start.SqlValue();
    }
}
