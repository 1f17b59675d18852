/*
 * Describes one form field: its panel category, width, order, editor type and the data column it
 * binds to. It is built from a property and its FieldAttribute. Merge can then override its layout
 * with a RowFieldSetting. DoRenderForm reads it to order and size controls. At runtime it reads
 * its value by column name from the info row carried by form events.
 */
namespace PrineVo.Forms
{
    using System;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;
    using Controls;
    using FastMember;

    [Serializable]
    public class FieldItem
    {
        public FieldKind Kind { get; set; } = FieldKind.text;
        public FieldInputType Input { get; set; } = FieldInputType.text;
        public FieldCategory Category { get; set; } = FieldCategory.topLeft;
        public FieldWidth Width { get; set; } = FieldWidth.half;
        /// <summary>
        /// int.MaxValue means no explicit order, so EffectiveOrder falls back to the declaration
        /// position.
        /// </summary>
        public int Order { get; set; } = int.MaxValue;
        public FooterStyle FooterStyle { get; set; } = FooterStyle.Input;

        public FieldItem()
        {
        }

        public FieldItem(PropertyInfo property, FieldAttribute attribute)
        {
            Name = property.Name;
            Column = attribute.Column;
            Width = attribute.Width;
            Kind = attribute.Kind;
            // auto means the input type is derived from the property's CLR type by
            // FieldBuilder.GetInputType.
            if (attribute.Input != FieldInputType.auto)
                Input = attribute.Input;
            else
                Input = FieldBuilder.GetInputType(property.PropertyType);

            Category = attribute.Category;
            Label = attribute.Label;
            Editable = attribute.Editable;
            EditorType = attribute.EditorType;
            Order = attribute.Order;
            Required = attribute.Required;
            BeginRow = attribute.BeginRow;
            MinWidth = attribute.MinWidth;
            CustomWidth = attribute.CustomWidth;
            AutoFocus = attribute.AutoFocus;
            LabelColor = attribute.LabelColor;
            ValueColor = attribute.ValueColor;
            BackColor = attribute.BackColor;
            ControlTag = attribute.ControlTag;
            Hidden = attribute.Hidden;
            FooterStyle = attribute.FooterStyle;
        }

        public string Name { get; set; }
        public string Column { get; set; }
        public string Label { get; set; }
        public Type EditorType { get; set; }
        public bool Editable { get; set; }
        // Declaration order, used when no explicit Order is given.
        public int DeclarationOrder { get; set; }
        /// <summary>
        /// Unordered fields get (position + 1) × 10, so declaration 0 → 10 and 1 → 20. An explicit
        /// Order of 15 therefore sorts between them.
        /// </summary>
        public int EffectiveOrder => Order == int.MaxValue ? (DeclarationOrder + 1) * 10 : Order;
        public bool Required { get; set; }
        public bool BeginRow { get; set; }
        public int MinWidth { get; set; }
        public int CustomWidth { get; set; }
        public bool AutoFocus { get; set; }
        public string LabelColor { get; set; }
        public string ValueColor { get; set; }
        public string BackColor { get; set; }
        public string ControlTag { get; set; }
        public bool Hidden { get; set; }
        public RowFieldSetting Setting { get; set; }

        public string Query { get; set; }

        public void Merge(RowFieldSetting setting)
        {
            Setting = setting;
            // Footer fields keep their attribute layout. Setting is still stored before returning,
            // so permissions apply to them too.
            if (Category == FieldCategory.footer || Category == FieldCategory.footerLeft)
                return;
            // Zero or negative values mean "not set" in the setting, so only non-zero values
            // override the attribute.
            if (setting.Pos > 0)
                Order = setting.Pos;
            if (setting.Kind != 0)
                Kind = setting.Kind;
            if (setting.Input != 0)
                Input = setting.Input;
            if (setting.Category != 0)
                Category = setting.Category;
            // When Width is unset, ControlWidth is used only if its number matches a defined
            // FieldWidth value. Any other number leaves Width alone.
            if (setting.Width != 0)
                Width = setting.Width;
            else if (setting.ControlWidth > 0 && Enum.IsDefined(typeof(FieldWidth), setting.ControlWidth))
                Width = (FieldWidth)setting.ControlWidth;
        }

        public bool HasColumn(FormEntityEventArgs e)
        {
            // False for null args, a null row, or a row whose table lacks the column.
            return e != null && e.drInfo != null && e.drInfo.Table.Columns.Contains(Column);
        }

        public FieldItem CurrentControl(Control control)
        {
            // Derives Column from the control name when none is set. "fldtxtCustomer" loses "fld"
            // and then three more characters, giving "Customer". A name of three characters or
            // fewer after the strip gives "".
            if (string.IsNullOrEmpty(Column)) {
                var name = control.Name;
                if (name.StartsWith("fld"))
                    name = name.Substring(3);
                Column = name.Length > 3 ? name.Substring(3) : "";
            }
            return this;
        }

        public object GetCellValue(DataRow row)
        {
            // Null for a missing row or column. A database null cell comes back as DBNull.Value,
            // not null.
            if (row == null)
                return null;
            if (!row.Table.Columns.Contains(Column))
                return null;
            return row[Column];
        }

        public object GetValue(FormEntityEventArgs e)
        {
            // The value is read from the event's info row. No row means null.
            if (e.drInfo == null)
                return null;
            var row = e.drInfo;
            if (row != null)
                return GetCellValue(row);
            var obj = ObjectAccessor.Create(e.drInfo);
            if (!obj.Contains(Column))
                return null;
            return obj[Column];
        }
    }
}
