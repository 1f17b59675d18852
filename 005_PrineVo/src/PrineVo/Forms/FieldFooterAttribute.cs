using System;

namespace PrineVo.Forms
{
    /// <summary>
    /// Field of the bottom bar of a voucher form (totals, old debt …). It goes to
    /// FieldCategory.footer (right-hand group) or, with Align = FooterAlign.Left, to
    /// FieldCategory.footerLeft; footer number fields get the FooterNumberFieldBuilder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class FieldFooterAttribute : FieldAttribute
    {
        private FooterAlign align = FooterAlign.Right;

        public FieldFooterAttribute(string column) : base(column)
        {
            Category = FieldCategory.footer;
            Width = FieldWidth.full;
        }

        public FieldFooterAttribute(string column, Type type) : base(column, type)
        {
            Category = FieldCategory.footer;
            Width = FieldWidth.full;
        }

        /// <summary>Which end of the bottom bar holds the field; it sets Category.</summary>
        public FooterAlign Align
        {
            get => align;
            set
            {
                align = value;
                Category = value == FooterAlign.Left ? FieldCategory.footerLeft : FieldCategory.footer;
            }
        }
    }
}
