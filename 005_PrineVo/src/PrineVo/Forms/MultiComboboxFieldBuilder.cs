/*
 * Builds the multi-select combobox for a field, reusing a same-named form control when one exists.
 * It copies the field, its cached setting, its label and its edit permission onto the control.
 */
using PrineVo.Controls;
using MetroFramework.Controls;
using Newtonsoft.Json;
using System;
using System.Reflection;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Forms
{
    // ================================================================
    // MultiComboboxFieldBuilder
    // ================================================================
    public class MultiComboboxFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // A form control already using the field's name must be a SydaraMultiComboBox, or
            // this throws.
            var control = context.FindControl(field, property, () => new SydaraMultiComboBox());
            if (!(control is SydaraMultiComboBox mc))
            {
                throw new InvalidOperationException($"Field {field.Name} is not an SydaraMultiComboBox.");
            }

            // Unlike the other builders, the name is assigned even when field.Name is empty.
            mc.Name = field.Name;
            mc.Field = field;
            mc.Setting = GetSetting(context, field, property);
            // Required fields get " *" appended, so "Customer" becomes "Customer *". An empty
            // label stays as it is.
            mc.Label = field.Required && !string.IsNullOrEmpty(field.Label) ? field.Label + " *" : field.Label;
            mc.LabelWidth = context.LabelWidth;
            mc.AllowEdit = field.Editable;
            return mc;
        }
    }
}
