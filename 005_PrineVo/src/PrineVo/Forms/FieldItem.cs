/*
 * Describes one form field and the attributes that declare it. A property on a form class carries
 * a FieldAttribute, or one of the panel-specific subclasses that preset Category, Width and
 * Editable. FromProperty copies that attribute into a FieldItem and fills an unset input type from
 * the property's type. A stored RowFieldSetting can then be merged over it to change order, kind,
 * input, panel and width per menu. At run time a FieldItem reads its value from the DataRow
 * carried by FormEntityEventArgs, matched by Column name.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using Sydara.Lookups;
using PrineVo.Sync;
using FastMember;


namespace PrineVo.Forms
{
    /// <summary>
    /// Marked Serializable, with Property excluded through NonSerialized. The defaults below hold
    /// only for the parameterless constructor, because the attribute constructor overwrites Kind,
    /// Input, Category, Width, Order and FooterStyle from the attribute.
    /// </summary>
    [Serializable]
    public class FieldItem
    {
        public FieldItem()
        {
        }
        /// <summary>
        /// Copies the attribute member by member, so Width comes from the attribute, whose default
        /// is full, not from this class's half default. Property is not set here; FromProperty sets
        /// it.
        /// </summary>
        public FieldItem(PropertyInfo property,FieldAttribute attribute)
        {
            this.Name = property.Name;
            this.Column = attribute.Column;
            this.Width = attribute.Width;
            this.Kind = attribute.Kind;
            if (attribute.Input != FieldInputType.na)
            {
                this.Input = attribute.Input;
            }
            else
            {
                // An attribute left at FieldInputType.na takes its input type from the property's
                // CLR type through FieldBuilder, so an explicit Input on the attribute always
                // wins.
                this.Input = FieldBuilder.GetInputType(property.PropertyType);
            }
            this.Category = attribute.Category;
            this.Label = attribute.Label;
            this.Editable = attribute.Editable;
            this.EditorType = attribute.EditorType;
            this.Order = attribute.Order;
            this.Required = attribute.Required;
            this.BeginRow = attribute.BeginRow;
            this.MinWidth = attribute.MinWidth;
            this.CustomWidth = attribute.CustomWidth;
            this.AutoFocus = attribute.AutoFocus;
            this.LabelColor = attribute.LabelColor;
            this.ValueColor = attribute.ValueColor;
            this.BackColor = attribute.BackColor;
            this.ControlTag = attribute.ControlTag;
            this.Hidden = attribute.Hidden;
            this.FooterStyle = attribute.FooterStyle;
        }
        public string Name { get; set; }
        public string Column { get; set; }
        public string Label { get; set; }
        public Type EditorType { get; set; }
        public bool Editable { get; set; }
        public string Query { get; set; }
        public FieldKind Kind { get; set; } = FieldKind.text;
        public FieldInputType Input { get; set; } = FieldInputType.text;
        public FieldCategory Category { get; set; } = FieldCategory.topLeft;
        public FieldWidth Width { get; set; } = FieldWidth.half;
        public int Order { get; set; } = int.MaxValue;
        public FooterStyle FooterStyle { get; set; } = FooterStyle.Input;
        // Declaration order, used when no explicit Order is given.
        public int DeclarationOrder { get; set; }
        /// <summary>
        /// Fields without an explicit Order sort by declaration position spaced by ten:
        /// DeclarationOrder 0 gives 10, 1 gives 20 and 2 gives 30. An explicit Order of 25
        /// therefore lands between the second and third declared fields, and any explicit value is
        /// used unchanged.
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
        /// <summary>
        /// Overlays a stored per-menu setting on the attribute values. A Pos of 0 or less, and
        /// every member left at na, keeps the current value, so a setting changes only what it
        /// sets. A field already in footer or footerLeft is left whole, but a setting can still
        /// move another field into those categories. A positive Pos replaces Order, which makes
        /// EffectiveOrder use it instead of declaration order.
        /// </summary>
        public void Merge(RowFieldSetting setting)
        {
            // Footer fields keep their attribute values.
            if (Category == FieldCategory.footer || Category == FieldCategory.footerLeft)
                return;
            if (setting.Pos > 0)
                this.Order = setting.Pos;
            if(setting.Kind != FieldKind.na)
            {
                this.Kind = setting.Kind;
            }
            if(setting.Input != FieldInputType.na)
            {
                this.Input = setting.Input;
            }
            if (setting.Category != FieldCategory.na)
            {
                this.Category = setting.Category;
            }
            if (setting.Width != FieldWidth.na)
            {
                this.Width = setting.Width;
            }
        }
    
        /// <summary>
        /// Gives false instead of an exception when the event, its row or the column is absent. The
        /// column test checks the row's table schema, not the cell value.
        /// </summary>
        public bool HasColumn(FormEntityEventArgs e)
        {
            return e != null && e.drInfo != null && e.drInfo.Table.Columns.Contains(this.Column);
        }

        /// <summary>
        /// Fills an empty Column from the control name and returns this for chaining. An optional
        /// fld prefix is removed, then three more characters: fldTxtCustomer gives TxtCustomer and
        /// then Customer, and txtName gives Name. A remaining name of three characters or fewer,
        /// such as fldAbc, leaves Column as an empty string. A Column that is already set is never
        /// changed.
        /// </summary>
        public FieldItem CurrentControl(Control control)
        {
            if (string.IsNullOrEmpty(this.Column))
            {
                string name = control.Name;
                if (name.StartsWith("fld"))
                {
                    name = name.Substring(3);
                }
                this.Column = ((name.Length <= 3) ? "" : name.Substring(3));
            }
            return this;
        }

        /// <summary>
        /// Returns null for a missing row or for a column absent from the row's table, so callers
        /// get null instead of an ArgumentException. A present but empty cell comes back as
        /// DBNull.Value, not null.
        /// </summary>
        public object GetCellValue(DataRow row)
        {
            if (row == null)
            {
                return null;
            }
            if (!row.Table.Columns.Contains(this.Column))
            {
                return null;
            }
            return row[this.Column];
        }
        /// <summary>
        /// Reads through GetCellValue when the event carries a row and returns null when it does
        /// not; e itself must not be null.
        /// </summary>
        public object GetValue(FormEntityEventArgs e)
        {
            if (e.drInfo == null)
            {
                return null;
            }
            DataRow dr = e.drInfo;
            if (dr != null)
            {
                return this.GetCellValue(dr);
            }
            ObjectAccessor accessor = ObjectAccessor.Create(e.drInfo, false);
            if (!accessor.Contains(this.Column))
            {
                return null;
            }
            return accessor[this.Column];
        }

        /// <summary>The declaring property, for the older FormItem renderer.</summary>
        [field: NonSerialized]
        public PropertyInfo Property { get; set; }

        /// <summary>The field's panel under the older FormItem renderer's name: the Category.</summary>
        public FieldGroup Group { get => Category; set => Category = value; }

        /// <summary>
        /// Builds the field as the constructor does and also keeps the declaring PropertyInfo in
        /// Property.
        /// </summary>
        public static FieldItem FromProperty(PropertyInfo property, FieldAttribute attribute) => new FieldItem(property, attribute) { Property = property };
    }

    /// <summary>
    /// Stored in LiteDB with ControlID as the document id. Pos, Category, Width, Kind and Input
    /// feed FieldItem.Merge, where 0 or na means no override.
    /// </summary>
    [Serializable]
    public class RowFieldSetting : IRow
    {
        [LiteDB.BsonId]
        public long ControlID { set; get; }

        public string Name { get; set; }
        public string Title { get; set; }

        public bool Enabled { set; get; }
        /// <summary>
        /// Read-only alias of Enabled; there is no separate edit flag to store.
        /// </summary>
        public bool AllowEdit { get { return this.Enabled; } }
        public bool Visible { set; get; }

        public string DefaultValue { set; get; }
        public string Format { set; get; }

        public int BoolValue { set; get; }

        public int ControlWidth { set; get; }
        public int LabelWidth { set; get; }

        public string Headers { set; get; }
        public string SQL { set; get; }

        public int Pos { set; get; }

        public FieldCategory Category { get; set; }
        public  FieldWidth Width { get; set; }
        public FieldKind Kind { get; set; }
        public FieldInputType Input { get; set; }

        public string Settings { set; get; }

        /// <summary>
        /// A null or empty string counts as no default, so a default of empty text cannot be
        /// expressed.
        /// </summary>
        public bool HasDefault { get { return !string.IsNullOrEmpty(this.DefaultValue); } }
        public bool HasFormat { get { return !string.IsNullOrEmpty(this.Format); } }

    }

    /// <summary>
    /// Declares a form field on a property or field, at most one per member. Its defaults differ
    /// from FieldItem's: Input starts at na so the property type can decide, Width starts at full,
    /// and Editable starts at true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class FieldAttribute : Attribute
    {
        /// <summary>
        /// Sets only Column; EditorType stays null and Label stays unset.
        /// </summary>
        public FieldAttribute(string column)
        {
            this.Column = column;
        }
        public FieldAttribute(Type type):this("",type)
        {
        }
        /// <summary>
        /// A null type throws ArgumentNullException. Only a concrete subclass of LookupDefinition
        /// supplies a Label: the registered definition is used when LookupRegistry has one,
        /// otherwise a new instance is created, non-public constructors included. An empty column
        /// leaves Column null, as the Type-only constructor does.
        /// </summary>
        public FieldAttribute(string column, Type type)
        {
            if (type == null) throw new System.ArgumentNullException("type");
            this.EditorType = type;
            if (typeof(LookupDefinition).IsAssignableFrom(type) &&
                type != typeof(LookupDefinition) &&
                !type.IsAbstract)
            {
                var def = LookupRegistry.GetDefinition(type) ?? (LookupDefinition)Activator.CreateInstance(type, true);
                this.Label = def.Label;
            }
            if (!string.IsNullOrEmpty(column))
            {
                this.Column = column;
            }
        }
        public Type EditorType { get; set; }
        public string Column { get; set; }
        public string Label { get; set; }// need for field type Button

        public FieldInputType Input { get; set; } = FieldInputType.na;
        public FieldWidth Width { get; set; } = FieldWidth.full;
        public FieldCategory Category { get; set; } = FieldCategory.topLeft;
        public FieldKind Kind { get; set; } = FieldKind.text;

        public bool Editable { get; set; } = true;//default editable is true

        /// <summary>
        /// int.MaxValue means no explicit order: the field keeps its declaration order.
        /// </summary>
        public int Order { get; set; } = int.MaxValue;
        public bool Required { get; set; }
        public bool BeginRow { get; set; }
        public int MinWidth { get; set; }
        public int CustomWidth { get; set; }
        public bool AutoFocus { get; set; }
        // Colours as text ("#RRGGBB" or a colour name); empty keeps the builder's colour.
        public string LabelColor { get; set; }
        public string ValueColor { get; set; }
        public string BackColor { get; set; }
        public string ControlTag { get; set; }
        public bool Hidden { get; set; }
        public FooterStyle FooterStyle { get; set; } = FooterStyle.Input;

        /// <summary>The panel under the older FormItem renderer's name: the Category.</summary>
        public FieldGroup Group { get => Category; set => Category = value; }
    }

    /// top left
    public class FieldTLeftAttribute : FieldAttribute
    {
        /// <summary>
        /// Sets topLeft, half width and editable. The Type-only overload chains to the two-argument
        /// one, so both paths end with the same values.
        /// </summary>
        public FieldTLeftAttribute(string Column) : base(Column)
        {
            this.Category = FieldCategory.topLeft;
            this.Width = FieldWidth.half;
            this.Editable = true;
        }

        public FieldTLeftAttribute(Type type) : this("", type)
        {
        }
        public FieldTLeftAttribute(string column, Type type) : base(column, type)
        {
            this.Category = FieldCategory.topLeft;
            this.Width = FieldWidth.half;
            this.Editable = true;
        }
    }
    public class FieldTLeftReadOnlyAttribute : FieldAttribute
    {
        /// <summary>
        /// Same panel and width as FieldTLeft, but every overload sets Editable to false,
        /// overriding the base default of true.
        /// </summary>
        public FieldTLeftReadOnlyAttribute(string Column) : base(Column)
        {
            this.Category = FieldCategory.topLeft;
            this.Width = FieldWidth.half;
            this.Editable = false;
        }
        public FieldTLeftReadOnlyAttribute(Type type) : base(type)
        {
            this.Category = FieldCategory.topLeft;
            this.Width = FieldWidth.half;
            this.Editable = false;
        }
        public FieldTLeftReadOnlyAttribute(string column, Type type) : base(column, type)
        {
            this.Category = FieldCategory.topLeft;
            this.Width = FieldWidth.half;
            this.Editable = false;
        }
    }
    /// top right
    public class FieldTRightAttribute : FieldAttribute
    {
        /// <summary>
        /// Width full repeats the base default; every overload sets it together with topRight.
        /// </summary>
        public FieldTRightAttribute(string Column) : base(Column)
        {
            this.Category = FieldCategory.topRight;
            this.Width = FieldWidth.full;
            this.Editable = true;
        }
        public FieldTRightAttribute(Type type) : base(type)
        {
            this.Category = FieldCategory.topRight;
            this.Width = FieldWidth.full;
            this.Editable = true;
        }
        public FieldTRightAttribute(string column, Type type) : base(column, type)
        {
            this.Category = FieldCategory.topRight;
            this.Width = FieldWidth.full;
            this.Editable = true;
        }
    }
    // bottom left
    public class FieldBLeftAttribute : FieldAttribute
    {
        /// <summary>
        /// Width is not set, so bottom-left fields keep the base default of full.
        /// </summary>
        public FieldBLeftAttribute(string Column) : base(Column)
        {
            this.Category = FieldCategory.bottomLeft;
            this.Editable = true;
        }
        public FieldBLeftAttribute(Type type) : this("", type)
        {
        }
        public FieldBLeftAttribute(string column, Type type) : base(column, type)
        {
            this.Category = FieldCategory.bottomLeft;
            this.Editable = true;
        }

    }
    //bottom right
    public class FieldBRightAttribute : FieldAttribute
    {
        public FieldBRightAttribute(string Column) : base(Column)
        {
            this.Category = FieldCategory.bottomRight;
            this.Width = FieldWidth.full;
            this.Editable = true;
        }
        public FieldBRightAttribute(Type type) : base(type)
        {
            this.Category = FieldCategory.bottomRight;
            this.Width = FieldWidth.full;
            this.Editable = true;
        }
        public FieldBRightAttribute(string column, Type type) : base(column, type)
        {
            this.Category = FieldCategory.bottomRight;
            this.Width = FieldWidth.full;
            this.Editable = true;
        }
    }
    /// <summary>
    /// Read-only counterpart of FieldBRight: every overload sets bottomRight, full width and
    /// Editable false.
    /// </summary>
    public class FieldBRightReadOnlyAttribute : FieldAttribute
    {
        public FieldBRightReadOnlyAttribute(string Column) : base(Column)
        {
            this.Category = FieldCategory.bottomRight;
            this.Width = FieldWidth.full;
            this.Editable = false;
        }
        public FieldBRightReadOnlyAttribute(Type type): base(type)
        {
            this.Category = FieldCategory.bottomRight;
            this.Width = FieldWidth.full;
            this.Editable = false;
        }
        public FieldBRightReadOnlyAttribute(string column, Type type) : base(column, type)
        {
            this.Category = FieldCategory.bottomRight;
            this.Width = FieldWidth.full;
            this.Editable = false;
        }
    }
}
