/*
 * Holds the resolved description of one form field and reads that field's value from a data row. A
 * FieldItem is built from a property and its FieldAttribute. Merge then overlays a stored
 * RowFieldSetting, in which a value of na leaves the attribute's choice in place. RowFieldSetting
 * is the persisted per-control setting, stored as a LiteDB document keyed by ControlID.
 */
using PrineVo.Sync;

using FastMember;

using LiteDB;

using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    [Serializable]
    public class FieldItem
    {
        public string Name { get; set; }
        public string Column { get; set; }

        public FieldKind Kind { get; set; } = FieldKind.text;
        public FieldInputType Input { get; set; } = FieldInputType.text;
        public FieldCategory Category { get; set; } = FieldCategory.topLeft;
        public string Label { get; set; }
        public FieldWidth Width { get; set; } = FieldWidth.half;
        public Type EditorType { get; set; }
        public bool Editable { get; set; }
        public string Query { get; set; }

        /// <summary>
        /// Keeps the initialisers: text input, top-left, half width, and Editable false.
        /// </summary>
        public FieldItem()
        {

        }


        /// <summary>
        /// Every value except Input is copied straight from the property or attribute, so the
        /// property initialisers are all overwritten here.
        /// </summary>
        public FieldItem(PropertyInfo property, FieldAttribute attribute)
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
                // When the attribute leaves the input type at na, it is inferred from the
                // property's CLR type.
                this.Input = FieldBuilder.GetInputType(property.PropertyType);
            }


            this.Category = attribute.Category;
            this.Label = attribute.Label;
            this.Editable = attribute.Editable;
            this.EditorType = attribute.EditorType;
        }


        /// <summary>
        /// Each setting value replaces the current one only when it is not na. Category is also
        /// ignored when it is topLeft, so a stored setting cannot move a field into top-left.
        /// </summary>
        public void Merge(RowFieldSetting setting)
        {
            if (setting.Kind != FieldKind.na) this.Kind = setting.Kind;
            if (setting.Input != FieldInputType.na) this.Input = setting.Input;
            if (setting.Category != FieldCategory.na && setting.Category != FieldCategory.topLeft) this.Category = setting.Category;
            if (setting.Width != FieldWidth.na) this.Width = setting.Width;
        }

        /// <summary>
        /// Returns false when there is no event or no row, rather than throwing.
        /// </summary>
        public bool HasColumn(FormEntityEventArgs e)
        {
            if (e == null || e.drInfo == null) return false;
            return e.drInfo.Table.Columns.Contains(this.Column);
        }

        /// <summary>
        /// Fills Column from the control name only when Column is empty, and returns this for
        /// chaining. Example: "fldtxtName" loses "fld" to give "txtName", then three more
        /// characters to give "Name". "fldAbc" ends as an empty column, because "Abc" is not longer
        /// than three.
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

                this.Column = name.Length > 3 ? name.Substring(3) : "";
            }


            return this;
        }

        /// <summary>
        /// Returns null when the row is missing or its table lacks the column; an empty database
        /// cell comes back as DBNull.Value, not null.
        /// </summary>
        public object GetCellValue(DataRow row)
        {
            if (row == null) return null;  
            if (!row.Table.Columns.Contains(this.Column)) return null;
            return row[this.Column];
        }

        /// <summary>
        /// Returns null when the event carries no row; the event itself must be non-null.
        /// </summary>
        public object GetValue(FormEntityEventArgs e)
        {
            if (e.drInfo == null) return null;
            DataRow dr = e.drInfo;
            if(dr != null)
            {
               return this.GetCellValue(dr);
            }

            return null;
        }


    }

    [Serializable]
    public class RowFieldSetting : IRow
    {
        /// <summary>
        /// ControlID is the LiteDB document id.
        /// </summary>
        [BsonId]
        public long ControlID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }

        public string DefaultValue { get; set; }

        public string Format { get; set; }

        public int BoolValue { get; set; }

        public int ControlWidth { get; set; }
        public int LabelWidth { get; set; }

        public string Headers { get; set; }
        public string SQL { get; set; }

        public int Pos { get; set; }

        public FieldCategory Category { get; set; }
        public FieldWidth Width { get; set; }


        public FieldKind Kind { get; set; }
        public FieldInputType Input { get; set; }

        public string Settings { get; set; }


        /// <summary>
        /// False for both null and empty strings.
        /// </summary>
        public bool HasDefault
        {
            get => !string.IsNullOrEmpty(this.DefaultValue);
        }


        public bool HasFormat
        {
            get => !string.IsNullOrEmpty(this.Format);
        }
    }
}
