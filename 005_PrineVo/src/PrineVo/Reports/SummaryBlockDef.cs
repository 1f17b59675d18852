/*
 * Describes one summary card on a report form: its title, color, number format, icon and layout,
 * plus a delegate that reads the card's value from the form.
 */
using System;
using PrineVo.Reports;
using FontAwesome.Sharp;

namespace PrineVo.Reports
{
    public class SummaryBlockDef
    {
        public string Title { get; set; }
        public string Color { get; set; }
        public string Format { get; set; }
        public IconChar Icon { get; set; } = IconChar.None;
        public bool ShowIconBackground { get; set; } = false;
        public PrineVo.Controls.CardLayoutMode LayoutMode { get; set; } = PrineVo.Controls.CardLayoutMode.SingleRow;
        /// <summary>
        /// Called with the report form to get the raw value, which Format then shapes, "N0" by
        /// default in WithSummaryBlock.
        /// </summary>
        public Func<SydaraFormBaoCao, object> GetValue { get; set; }
    }
}
