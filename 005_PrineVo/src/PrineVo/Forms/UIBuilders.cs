/*
 * Holds the FieldBuilder subclasses for the ordinary input types: text, checkbox, number,
 * dropdown, combobox, date, datetime, label, status and button. Each BuildControl asks
 * FieldRenderContext.FindControl for the control, so one already on the form, found by property or
 * name, is reused and a new one is created only otherwise. The editor builders then set the name,
 * the field, shared layout values such as the context's label width, and the cached
 * RowFieldSetting. The label, status and button builders attach no field or setting and set only
 * text and appearance. The combobox builder also passes the field's query to the control and sets
 * its lookup key in AfterAdd.
 */
using PrineVo.Controls;
using FontAwesome.Sharp;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    // ================================================================
    // TextFieldBuilder
    // ================================================================
    public class TextFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // FindControl may return a control of another type found by name, so only a BaseEditor
            // is configured below.
            var control = context.FindControl(field, property, () => new TextEditor());
            var editor = control as BaseEditor;
            if (editor != null)
            {
                if (!string.IsNullOrEmpty(field.Name)) editor.Name = field.Name;
                editor.Field = field;
                editor.BackColor = Color.White;
                editor.aaLabelWidth = context.LabelWidth;
                editor.LabelHorizontal = false;
                editor.Setting = GetSetting(context, field, property);
                return editor;
            }
            // A control that is not an editor is returned untouched, with no field or setting
            // attached.
            return control;
        }
    }

    // ================================================================
    // CheckBoxFieldBuilder
    // ================================================================
    public class CheckBoxFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            var control = context.FindControl(field, property, () => new AdaCheckBox() );
            var check = control as AdaCheckBox;
            // The name is overwritten only when the field has one, so a reused control otherwise
            // keeps its existing name.
            if (!string.IsNullOrEmpty(field.Name)) check.Name = field.Name;
            check.Field = field;
            check.BackColor = Color.White;
            // The checkbox width comes from the context's label width: 120 pixels by default
            // outside topRight, 95 inside it.
            check.Width = context.LabelWidth;
            // Editing is always allowed here, whatever field.Editable says. Editable still reaches
            // the setting as Enabled through GetSetting.
            check.AllowEdit = true;
            check.Setting = GetSetting(context, field, property);
            return check;
        }
    }

    // ================================================================
    // NumberFieldBuilder
    // ================================================================
    public class NumberFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Configures a LabelNumber for a property of that type. It gets a fixed width, a
        /// right-aligned value and the global default fonts, and its colours and emphasis are taken
        /// from the field.
        /// </summary>
        private Control BuildLabelNumber(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            var control = context.FindControl(field, property, () => new LabelNumber());
            if (!(control is LabelNumber labelNumber))
            {
                throw new InvalidOperationException($"Field {field.Name} is not a LabelNumber.");
            }
            if (!string.IsNullOrEmpty(field.Name))
            {
                labelNumber.Name = field.Name;
            }
            labelNumber.Field = field;
            labelNumber.AutoFitWidth = false;
            labelNumber.LabelHorizontal = false;
            labelNumber.aaLabelWidth = context.LabelWidth;
            labelNumber.ValueAlign = HorizontalAlignment.Right;
            labelNumber.LabelFont = FlatGlobalLayout.DefaultLabelFont;
            labelNumber.ValueFont = FlatGlobalLayout.DefaultTextFont;
            // The caption colour is set first so that it serves as the fallback when LabelColor is
            // empty or cannot be parsed. ValueColor falls back to whatever colour the control
            // already has.
            labelNumber.LabelForeColor = SystemColors.ActiveCaptionText;
            labelNumber.LabelForeColor = ParseColor(field.LabelColor, labelNumber.LabelForeColor);
            labelNumber.ValueForeColor = ParseColor(field.ValueColor, labelNumber.ValueForeColor);
            // Emphasis: only highlight when BackColor is set.
            if (!string.IsNullOrWhiteSpace(field.BackColor))
            {
                // Emphasis stays off unless BackColor is set. A bad colour string keeps the
                // existing EmphasisBackColor.
                labelNumber.Emphasis = true;
                labelNumber.EmphasisBackColor = ParseColor(field.BackColor, labelNumber.EmphasisBackColor);
            }

            ApplyControlTag(field, labelNumber);
            labelNumber.Setting = GetSetting(context, field, property);
            return labelNumber;
        }

        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // Only a LabelNumber-typed property selects the label path. Fields without a property
            // always get a SydaraNumber.
            if (null != property && typeof(LabelNumber).IsAssignableFrom(property.PropertyType))
            {
                return BuildLabelNumber(context, field, property);
            }

            var control = context.FindControl(field, property, () => new SydaraNumber());
            // A control found by name must be a SydaraNumber. The cast is unchecked.
            var number = control as SydaraNumber;
            if (!string.IsNullOrEmpty(field.Name)) number.Name = field.Name;
            number.Field = field;
            number.BackColor = Color.White;
            number.aaLabelWidth = context.LabelWidth;
            number.LabelHorizontal = false;
            number.FormatType = AdaTxtFormat.SoLuong;
            number.aaTextAlign = HorizontalAlignment.Right;
            number.Setting = GetSetting(context, field, property);
            return number;
        }
    }

    // ================================================================
    // DropdownFieldBuilder
    // ================================================================
    public class DropdownFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Configures a DropdownEditor with the context's label width and the global label font.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            var control = context.FindControl(field, property, () => new DropdownEditor());
            var dropdown = control as DropdownEditor;
            if (!string.IsNullOrEmpty(field.Name)) dropdown.Name = field.Name;
            dropdown.Field = field;
            dropdown.BackColor = Color.White;
            dropdown.aaLabelWidth = context.LabelWidth;
            dropdown.Font = FlatGlobalLayout.DefaultLabelFont;
            dropdown.LabelHorizontal = false;
            dropdown.Setting = GetSetting(context, field, property);
            return dropdown;
        }
    }

    // ================================================================
    // ComboboxFieldBuilder
    // ================================================================
    public class ComboboxFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            var control = context.FindControl(field, property, () => new SydaraComboBox());
            // A control found by name must be a SydaraComboBox. The cast is unchecked.
            var combo = control as SydaraComboBox;
            if (!string.IsNullOrEmpty(field.Name)) combo.Name = field.Name;
            combo.Field = field;
            combo.BackColor = Color.White;
            // aaCodeWidth is fixed at 140 for every field, while aaLabelWidth follows the context.
            combo.aaCodeWidth = 140;
            combo.aaLabelWidth = context.LabelWidth;
            combo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            combo.Font = FlatGlobalLayout.DefaultLabelFont;
            combo.LabelHorizontal = false;
            combo.aaInsertRowNull = true;
            combo.Setting = GetSetting(context, field, property);
            // SQL query of the field, if any
            if (!string.IsNullOrEmpty(field.Query))
            {
                // The query is passed to the control as given. An empty or null Query adds
                // nothing.
                combo.AddSQL(field.Query);
            }

            return combo;
        }

        /// <summary>
        /// Reads FieldAttribute from the property only, with inherit false, so an attribute on an
        /// overridden base property is not seen. A field with no property, no attribute or no
        /// EditorType keeps its lookup key unchanged.
        /// </summary>
        public override void AfterAdd(FieldRenderContext context, FieldItem field, PropertyInfo property, Control control)
        {
            SydaraComboBox combo = control as SydaraComboBox;
            // Lookup type from the field attribute's editor type
            if (property != null)
            {
                var attr = property.GetCustomAttribute<FieldAttribute>(inherit: false);
                if (attr != null && attr.EditorType != null)
                {
                    combo.LookupKey = attr.EditorType;
                }
            }

        }
    }

    // ================================================================
    // DateFieldBuilder
    // ================================================================
    public class DateFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// The date and datetime builders differ only in the editor type they create and cast to.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            var control = context.FindControl(field, property, () => new DateEditor());
            var editor = control as DateEditor;
            if (!string.IsNullOrEmpty(field.Name)) editor.Name = field.Name;
            editor.Field = field;
            editor.BackColor = Color.White;
            editor.aaLabelWidth = context.LabelWidth;
            editor.LabelHorizontal = false;
            editor.Setting = GetSetting(context, field, property);
            return editor;
        }
    }

	public class DateTimeFieldBuilder : FieldBuilder
	{
		public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
		{
            var control = context.FindControl(field, property, () => new DateTimeEditor());
            var editor = control as DateTimeEditor;
            if (!string.IsNullOrEmpty(field.Name)) editor.Name = field.Name;
            editor.Field = field;
            editor.BackColor = Color.White;
            editor.aaLabelWidth = context.LabelWidth;
            editor.LabelHorizontal = false;
            editor.Setting = GetSetting(context, field, property);
            return editor;
        }
	}

	// ================================================================
	// LabelFieldBuilder
	// ================================================================
	public class LabelFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // Label controls carry no field or setting. Only the name, the text and a fixed bold
            // orange Arial style are set.
            var control = context.FindControl(field, property, () => new Label());
            var lbl = control as Label;
            if (!string.IsNullOrEmpty(field.Name)) lbl.Name = field.Name;
            lbl.Text = field.Label;
            lbl.AutoSize = true;
            // A new Font object is created on each build.
            lbl.Font = new System.Drawing.Font("Arial", 9.75f, FontStyle.Bold);
            lbl.ForeColor = Color.FromArgb(243, 119, 53);
            return lbl;
        }
    }

    public class StatusFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // Status labels get only the name, the field label as text, and auto-sizing.
            var control = context.FindControl(field, property, () => new PrineVo.Controls.StatusLabel());
            var lbl = control as PrineVo.Controls.StatusLabel;
            if (!string.IsNullOrEmpty(field.Name)) lbl.Name = field.Name;
            lbl.Text = field.Label;
            lbl.AutoSize = true;
            return lbl;
        }
    }

    public class ButtonFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // The factory runs only when neither a form property nor a same-named control supplies
            // the button. In that case the property's declared type decides which class is
            // created.
            var control = context.FindControl(field, property, () => CreateButtonControl(property)) ;
            if (!string.IsNullOrEmpty(field.Name))
            {
                control.Name = field.Name;
            }

            control.Text = field.Label;
            control.BackColor = Color.White;
            // A field that is not editable gives a disabled button.
            control.Enabled = field.Editable;
            if (control is ButtonBase buttonBase)
            {
                buttonBase.Text = field.Label;
                // With AutoSize off, the button's size is not derived from its text.
                buttonBase.AutoSize = false;
            }
            if (control is IconButton iconButton)
            {
                iconButton.Text = field.Label;
                iconButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            return control;
        }

        /// <summary>
        /// Creates an instance of the property's declared type when it is a Control with a public
        /// parameterless constructor; an IconButton property, for example, gets an IconButton. A
        /// null property, a non-control type, or a type without such a constructor gives a
        /// SecondaryButton.
        /// </summary>
        private Control CreateButtonControl(PropertyInfo property)
        {
            var propertyType = property?.PropertyType;
            if (propertyType != null
                && typeof(Control).IsAssignableFrom(propertyType)
                && propertyType.GetConstructor(Type.EmptyTypes) != null)
            {
                return (Control)Activator.CreateInstance(propertyType);
            }
            return new SecondaryButton();
        }
    }
}
