/*
 * Holds the per-group layout state that field builders read, plus a builder for each input kind
 * except multi_combobox. A builder asks FieldRenderContext.FindControl for its control.
 * FindControl reuses one the form already holds, either through the given property or by name, and
 * builds a new one only if neither is found. The builder then copies the field's name, label and
 * setting onto that control. The name-to-control cache is shared by every builder using the same
 * context, and LabelWidth, GetWidth and GetMargin change with the group, with topRight laid out
 * tighter than the rest.
 */
using PrineVo.Controls;
using PrineVo.Core.Misc;
using SYDARAUI.Admin.Controls;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    /// <summary>
    /// Carries only attribute-tagged string properties: five half-width entries with no behavior of
    /// their own.
    /// </summary>
    public class FormExtraField
    {
        [FieldBLeft("Field1", Width = FieldWidth.half)]
        public string txtField1 { get; set; }

        [FieldBLeft("Field2", Width = FieldWidth.half)]
        public string txtField2 { get; set; }

        [FieldBLeft("Field3", Width = FieldWidth.half)]
        public string txtField3 { get; set; }

        [FieldBLeft("Field4", Width = FieldWidth.half)]
        public string txtField4 { get; set; }

        [FieldBLeft("Field5", Width = FieldWidth.half)]
        public string txtField5 { get; set; }
    }

    public class FieldRenderContext
    {
        public FieldCategory Group { get; set; }

        public int Spacing { get; set; } = 2;

        /// <summary>
        /// Filled on the first FindControl call that gets past the property lookup. After that it
        /// grows only by the controls FindControl creates, so controls added to the form later by
        /// other means are not seen.
        /// </summary>
        private IDictionary<string, Control> existingControls;

        public FieldRenderContext(FieldCategory group, Control form)
        {
            Group = group;
            Form = form;

            // topRight gets a label width of 95; every other group gets 120.
            if (group == FieldCategory.topRight)
            {
                LabelWidth = 95;
            }
            else
            {
                LabelWidth = 120;
            }
        }

        public Control Form { get; }

        public int LabelWidth { get; set; }

        /// <summary>
        /// Looks first at the form's property value, then at the name cache, and only then calls
        /// onNew. A new control is written back to the property and cached under the field name, so
        /// a second call for the same field returns it instead of building another. Reflection
        /// errors on reading or writing the property are swallowed, so a property of the wrong type
        /// or without a setter just falls through to the next step.
        /// </summary>
        public Control FindControl(FieldItem fieldItem, PropertyInfo property, Func<Control> onNew)
        {
            if (property != null)
            {
                try
                {
                    // A property holding null or a value that is not a Control is skipped rather
                    // than returned.
                    if (property.GetValue(Form) is Control propControl)
                    {
                        return propControl;
                    }
                }
                catch { }
            }

            if (existingControls == null)
            {
                existingControls = UIForms.GetAllControls(Form, new Dictionary<string, Control>());
            }

            // An empty or null name skips the cache here and when storing below. Such a field gets
            // a new control on every call unless its property already holds one.
            if (!string.IsNullOrEmpty(fieldItem.Name) && existingControls.TryGetValue(fieldItem.Name, out var existingControl))
            {
                return existingControl;
            }

            Control newControl = onNew();
            if (property != null)
            {
                try
                {
                    property.SetValue(Form, newControl);
                }
                catch { }
            }

            if (!string.IsNullOrEmpty(fieldItem.Name))
            {
                // The indexer overwrites, so when two fields share a name the later field's
                // control replaces the earlier one in the cache.
                existingControls[fieldItem.Name] = newControl;
            }

            return newControl;
        }

        /// <summary>
        /// Each width subtracts a fixed gutter after integer division. With a panelWidth of 600,
        /// topRight gives full 585, oneThird 190, twoThird 390 and half 290, while the other groups
        /// give 573, 185, 385 and 285. Any width value not listed, half included, takes the default
        /// branch.
        /// </summary>
        public int GetWidth(FieldItem field, int panelWidth)
        {
            if (FieldCategory.topRight == this.Group)
            {
                switch (field.Width)
                {
                    case FieldWidth.full: return panelWidth - 15;
                    case FieldWidth.oneThird: return panelWidth / 3 - 10;
                    // Dividing before multiplying truncates first: a panelWidth of 100 gives 33 *
                    // 2 = 66, and minus 10 that is 56.
                    case FieldWidth.twoThird: return panelWidth / 3 * 2 - 10;
                    default: return panelWidth / 2 - 10;
                }
            }
            switch (field.Width)
            {
                case FieldWidth.full: return panelWidth - 27;
                case FieldWidth.oneThird: return panelWidth / 3 - 15;
                case FieldWidth.twoThird: return panelWidth / 3 * 2 - 15;
                default: return panelWidth / 2 - 15;
            }
        }

        public Padding GetMargin(FieldItem field)
        {
            // Only topRight adds a bottom margin of 1. topLeft and every other group get 2 on the
            // left and right with no vertical spacing.
            switch (this.Group)
            {
                case FieldCategory.topLeft: return new Padding(2, 0, 2, 0);
                case FieldCategory.topRight: return new Padding(2, 0, 2, 1);
            }
            return new Padding(2, 0, 2, 0);
        }
    }

    public class TextFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Only a BaseEditor gets configured. If the property or the name cache supplies some other
        /// control type, it is returned as is; a newly built control here is a TextEditor.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new TextEditor());
            if (result is BaseEditor txtMetro)
            {
                // Name is copied only when the field has one, so otherwise a reused control keeps
                // its own name. The other builders follow the same rule.
                if (!string.IsNullOrEmpty(field.Name))
                {
                    txtMetro.Name = field.Name;
                }
                txtMetro.Field = field;
                txtMetro.BackColor = System.Drawing.Color.White;
                txtMetro.aaLabelWidth = context.LabelWidth;
                txtMetro.LabelHorizontal = false;
                txtMetro.Setting = GetSetting(context, field, property);
                return txtMetro;
            }
            return result;
        }
    }

    public class CheckBoxFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Sets the control's overall Width to LabelWidth, not a label column width. AllowEdit is
        /// set true whatever field.Editable says; Editable reaches this control only through
        /// Setting.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new AdaCheckBox());
            AdaCheckBox txtMetro = result as AdaCheckBox;

            if (!string.IsNullOrEmpty(field.Name))
            {
                txtMetro.Name = field.Name;
            }
            txtMetro.Field = field;
            txtMetro.BackColor = System.Drawing.Color.White;
            txtMetro.Width = context.LabelWidth;

            txtMetro.AllowEdit = true;
            txtMetro.Setting = GetSetting(context, field, property);

            return txtMetro;
        }
    }

    public class NumberFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Set up like the text editor, but right-aligned and with the SoLuong format type. It
        /// assumes FindControl yields a SydaraNumber.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new SydaraNumber());
            SydaraNumber txtMetro = result as SydaraNumber;

            if (!string.IsNullOrEmpty(field.Name))
            {
                txtMetro.Name = field.Name;
            }
            txtMetro.Field = field;
            txtMetro.BackColor = System.Drawing.Color.White;
            txtMetro.aaLabelWidth = context.LabelWidth;
            txtMetro.LabelHorizontal = false;
            txtMetro.FormatType = AdaTxtFormat.SoLuong;
            txtMetro.aaTextAlign = HorizontalAlignment.Right;
            txtMetro.Setting = GetSetting(context, field, property);

            return txtMetro;
        }
    }

    public class DropdownFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new PrineVo.Controls.DropdownEditor());
            PrineVo.Controls.DropdownEditor txtMetro = result as PrineVo.Controls.DropdownEditor;
            if (!string.IsNullOrEmpty(field.Name))
            {
                txtMetro.Name = field.Name;
            }
            txtMetro.Field = field;
            txtMetro.BackColor = System.Drawing.Color.White;
            txtMetro.aaLabelWidth = context.LabelWidth;
            // Also applies the shared default label font from FlatGlobalLayout, which the text,
            // date and number builders leave unchanged.
            txtMetro.Font = PrineVo.Controls.FlatGlobalLayout.DefaultLabelFont;
            txtMetro.LabelHorizontal = false;
            txtMetro.Setting = GetSetting(context, field, property);
            return txtMetro;
        }
    }

    public class ComboboxFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new SydaraComboBox());
            SydaraComboBox txtLookup = result as SydaraComboBox;
            if (!string.IsNullOrEmpty(field.Name))
            {
                txtLookup.Name = field.Name;
            }
            txtLookup.Field = field;
            txtLookup.BackColor = System.Drawing.Color.White;
            // The code width is fixed at 140 for every context, while the label width follows the
            // group.
            txtLookup.aaCodeWidth = 140;
            txtLookup.aaLabelWidth = context.LabelWidth;
            txtLookup.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtLookup.Font = PrineVo.Controls.FlatGlobalLayout.DefaultLabelFont;
            txtLookup.LabelHorizontal = false;
            txtLookup.aaInsertRowNull = true;
            txtLookup.Setting = GetSetting(context, field, property);
            // With a query, Enabled is forced true after Setting has been assigned, and the SQL
            // goes to AddSQL. Without a query, no SQL is added here.
            if (!string.IsNullOrEmpty(field.Query))
            {
                txtLookup.Enabled = true;
                txtLookup.AddSQL(field.Query);
            }
            return txtLookup;
        }

        /// <summary>
        /// Takes the lookup key only from a FieldAttribute declared directly on the property, not
        /// an inherited one. Without a property, an attribute or an EditorType the key is left as
        /// it was. When an EditorType is present, the control must be a SydaraComboBox.
        /// </summary>
        public override void AfterAdd(FieldRenderContext context, FieldItem field, PropertyInfo property, Control control)
        {
            SydaraComboBox txtLookup = control as SydaraComboBox;

            if (property != null)
            {
                FieldAttribute oFieldAttribute = property.GetCustomAttribute<FieldAttribute>(false);
                if(oFieldAttribute != null)
                {
                    if(oFieldAttribute.EditorType != null)
                    {
                        txtLookup.LookupKey = oFieldAttribute.EditorType;
                    }
                }
            }
        }
    }

    public class DateFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Applies the same configuration as the text editor to the DateEditor that FindControl
        /// yields.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new DateEditor());
            DateEditor txtDate = result as DateEditor;

            if (!string.IsNullOrEmpty(field.Name))
            {
                txtDate.Name = field.Name;
            }
            txtDate.Field = field;
            txtDate.BackColor = System.Drawing.Color.White;
            txtDate.aaLabelWidth = context.LabelWidth;
            txtDate.LabelHorizontal = false;
            txtDate.Setting = GetSetting(context, field, property);
            return txtDate;
        }
    }

    public class DateTimeFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new DateTimeEditor());
            DateTimeEditor txtMetro = result as DateTimeEditor;

            if (!string.IsNullOrEmpty(field.Name))
            {
                txtMetro.Name = field.Name;
            }
            txtMetro.Field = field;
            txtMetro.BackColor = System.Drawing.Color.White;
            txtMetro.aaLabelWidth = context.LabelWidth;
            txtMetro.LabelHorizontal = false;
            txtMetro.Setting = GetSetting(context, field, property);
            return txtMetro;
        }
    }

    public class LabelFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Gets no Field or Setting, so field.Editable never disables it. Its text comes from
        /// field.Label, and its font and color are fixed.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new Label());
            Label label = result as Label;

            if (!string.IsNullOrEmpty(field.Name))
            {
                label.Name = field.Name;
            }
            label.Text = field.Label;
            label.AutoSize = true;
            // A new Font object is created on every build, including builds that reuse a control.
            label.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold);
            label.ForeColor = System.Drawing.Color.FromArgb(243, 119, 53);

            return label;
        }
    }

    public class StatusFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Sets only the name, text and auto-size; any other appearance comes from the StatusLabel
        /// itself.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            Control result = context.FindControl(field, property, () => new PrineVo.Controls.StatusLabel());
            PrineVo.Controls.StatusLabel label = result as PrineVo.Controls.StatusLabel;

            if (!string.IsNullOrEmpty(field.Name))
            {
                label.Name = field.Name;
            }
            label.Text = field.Label;
            label.AutoSize = true;
            return label;
        }
    }

    public class ButtonFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Enabled comes straight from field.Editable, not from a Setting, and the label becomes
        /// Text. ButtonBase controls also have AutoSize turned off, and IconButtons place their
        /// image before the text.
        /// </summary>
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // The factory runs only when neither the property nor the name cache supplies a
            // control, so CreateButtonControl is skipped for reused buttons.
            Control button = context.FindControl(field, property, () => CreateButtonControl(property));

            if (!string.IsNullOrEmpty(field.Name))
            {
                button.Name = field.Name;
            }

            button.Text = field.Label;
            button.BackColor = System.Drawing.Color.White;
            button.Enabled = field.Editable;

            if(button is ButtonBase buttonBase)
            {
                buttonBase.Text = field.Label;
                buttonBase.AutoSize = false;
            }
            if(button is IconButton iconButton)
            {
                iconButton.Text = field.Label;
                iconButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            return button;
        }

        private Control CreateButtonControl(PropertyInfo property)
        {
            // Try to use the property type if it's a control type
            var propertyType = property?.PropertyType;
            // GetConstructor with Type.EmptyTypes finds only a public parameterless constructor. A
            // Control type that needs arguments therefore falls back to SecondaryButton, as a null
            // property does.
            if (propertyType != null && 
                typeof(Control).IsAssignableFrom(propertyType) &&
                propertyType.GetConstructor(Type.EmptyTypes) != null)
            {
                // Property type is a control type with parameterless constructor, use it
                return (Control)Activator.CreateInstance(propertyType);
            }

            // Fall back to SecondaryButton if property type isn't a valid control type
            return new SecondaryButton();
        }
    }
}
