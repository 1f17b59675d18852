/*
 * Maps a property's control type to a FieldInputType, and that input type to the FieldBuilder that
 * creates its control, so a form renderer can call GetBuilder for each field. Both tables are
 * static and filled once, so each builder is one shared instance used for every field of its kind.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using PrineVo.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Forms
{
    public static class FieldBuilders
    {
        static Dictionary<FieldInputType, FieldBuilder> dicInputBuilder = new Dictionary<FieldInputType, FieldBuilder> {
            {FieldInputType.text, new TextFieldBuilder()},
            {FieldInputType.dropdown, new DropdownFieldBuilder()},
            {FieldInputType.combobox, new ComboboxFieldBuilder()},
            {FieldInputType.number, new NumberFieldBuilder()},
            {FieldInputType.date, new DateFieldBuilder()},
            {FieldInputType.checkbox, new CheckBoxFieldBuilder()},
            {FieldInputType.datetime, new DateTimeFieldBuilder()},
        };

        static Dictionary<Type, FieldInputType> dicControlInputType = new Dictionary<Type, FieldInputType> {
            {typeof(SydaraNumber), FieldInputType.number},
            {typeof(DateEditor), FieldInputType.date},
            {typeof(DateTimeEditor), FieldInputType.datetime},
            {typeof(AdaCheckBox), FieldInputType.checkbox},
            {typeof(SydaraTextBox), FieldInputType.text},
            {typeof(TextEditor), FieldInputType.text},
            {typeof(SydaraComboBox), FieldInputType.combobox},
            {typeof(PrineVo.Controls.DropdownEditor), FieldInputType.dropdown},
            {typeof(SydaraMultiComboBox), FieldInputType.multi_combobox},
        };

        public static FieldInputType GetInput(PropertyInfo property)
        {
            // Looks up the exact property type first, then only its direct base type. A subclass
            // of SydaraTextBox resolves to text, but a class two levels below it does not and
            // yields na.
            bool isFounded = dicControlInputType.TryGetValue(property.PropertyType, out var input);
            if (!isFounded)
                isFounded = dicControlInputType.TryGetValue(property.PropertyType.BaseType, out input);
            
            return isFounded ? input : FieldInputType.na;
        }

        public static FieldBuilder GetBuilder(FieldItem field)
        {
            // multi_combobox and na have no entry here, so fields with those inputs get null.
            dicInputBuilder.TryGetValue(field.Input, out var buider);
            return buider;
        }

    }
}
