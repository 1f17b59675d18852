/*
 * Report parameter control kinds; Header aliases Report (1), Combo aliases ComboBox (2).
 */
using System;

namespace PrineVo.Reports
{
    public enum ReportParamType
    {
        None, Report, ComboBox, DateTime, Textbox, Checkbox, MultiCombo, Dropdown, Condition, IN,
        Header = Report, Combo = ComboBox
    }
}
