/*
 * Maps field descriptions to control builders and back. GetBuilder picks a builder from a field's
 * Input kind. Each builder's BuildControl gets or reuses a control through the shared
 * FieldRenderContext, and AfterAdd is a later hook that does nothing unless a builder overrides
 * it. GetInputType goes the other way, from a control type to an input kind. GetSetting gives
 * every builder the same starting setting, built from the field.
 */
using PrineVo.Controls;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public abstract class FieldBuilder
    {
        public abstract Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property);

        /// <summary>
        /// Returns a new builder on each call. multi_combobox and any input kind without a case
        /// give null, so a caller must check the result before calling BuildControl.
        /// </summary>
        public static FieldBuilder GetBuilder(FieldItem field)
        {
            switch (field.Input)
            {
                case FieldInputType.text: return new TextFieldBuilder();
                case FieldInputType.number: return new NumberFieldBuilder();
                case FieldInputType.date: return new DateFieldBuilder();
                case FieldInputType.datetime: return new DateTimeFieldBuilder();
                case FieldInputType.checkbox: return new CheckBoxFieldBuilder();
                case FieldInputType.dropdown: return new DropdownFieldBuilder();
                case FieldInputType.combobox: return new ComboboxFieldBuilder();
                case FieldInputType.multi_combobox: return null;
                case FieldInputType.label: return new LabelFieldBuilder();
                case FieldInputType.status: return new StatusFieldBuilder();
                case FieldInputType.button: return new ButtonFieldBuilder();
            }
            return null;
        }

        public static FieldInputType GetInputType(Type controlType)
        {
            // The checks run in order and most compare exact types, so subclasses are matched only
            // by the two IsAssignableFrom tests for buttons. For example, a custom class derived
            // from Label passes none of the tests and comes back as text, the same default as any
            // unknown type.
            if (controlType == typeof(PrineVo.Controls.StatusLabel)) return FieldInputType.status;
            else if (controlType == typeof(System.Windows.Forms.Label)) return FieldInputType.label;
            else if (typeof(ButtonBase).IsAssignableFrom(controlType)) return FieldInputType.button;
            else if (typeof(IconButton).IsAssignableFrom(controlType)) return FieldInputType.button;
            else if (controlType == typeof(SydaraNumber)) return FieldInputType.number;
            else if (controlType == typeof(DateEditor)) return FieldInputType.date;
            else if (controlType == typeof(DateTimeEditor)) return FieldInputType.datetime;
            else if (controlType == typeof(AdaCheckBox)) return FieldInputType.checkbox;
            else if (controlType == typeof(SydaraTextBox) || controlType == typeof(TextEditor)) return FieldInputType.text;
            else if (controlType == typeof(SydaraComboBox)) return FieldInputType.combobox;
            else if (controlType == typeof(PrineVo.Controls.DropdownEditor)) return FieldInputType.dropdown;
            else if (controlType == typeof(SydaraMultiComboBox)) return FieldInputType.multi_combobox;

            return FieldInputType.text;
        }

        public virtual void AfterAdd(FieldRenderContext context, FieldItem field, PropertyInfo property, Control control) { }

        protected RowFieldSetting GetSetting(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // Visible always starts true and Enabled copies field.Editable. Title comes from
            // field.Label, not from field.Name.
            RowFieldSetting setting = new RowFieldSetting()
            {
                Enabled = field.Editable,
                Visible = true,
                Kind = field.Kind,
                Input = field.Input,
                Name = field.Name,
                Title = field.Label,
            };

            return setting;
        }
    }
}
