/*
 * Builds a FormItem describing a form's attributed fields. It reads the form's own properties and
 * then those of FormExtraField. If the form type carries a menu attribute, it attaches per-menu
 * RowFieldSetting values to the fields with matching names.
 */
using PrineVo.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;


namespace PrineVo.Forms
{
    public class FormItemProcessor
    {
        static readonly IDictionary<Type, FormItem> cache = new Dictionary<Type, FormItem>();

        public static FormItem FromType(Form form)
        {
            var type = form.GetType();
            FormItem formItem;

            // A FormItem found here is shared, and the settings below are written onto its fields
            // in place.
            if (cache.ContainsKey(type))
            {
                formItem = cache[type];
            }
            else
            {
                formItem = new FormItem();
                formItem.AddFields(LoadFields(form.GetType()));
                formItem.AddFields(LoadFields(typeof(FormExtraField)));
            }


            var af = MenuProcessor.GetMenuFormAttr(type);
            if (af != null)
            {
                var fields = FormFieldProvider.GetFields(form, af.MenuName);
                foreach (FieldItem field in formItem.Fields.Values)
                {
                    // Fields with no matching setting keep whatever Setting they already had.
                    fields.TryGetValue(field.Name, out RowFieldSetting setting);
                    if (setting != null)
                    {
                        field.Setting = setting;
                    }
                }
            }


            return formItem;
        }

        static IEnumerable<FieldItem> LoadFields(Type type)
        {
            // Only public instance properties are read, sorted by metadata token to give a stable
            // order. Inherited FieldAttribute is ignored, and results are yielded lazily as
            // AddFields enumerates them.
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(x => x.MetadataToken))
            {
                var attribute = property.GetCustomAttribute<FieldAttribute>(false);

                if (attribute != null)
                {
                    var field = FieldItem.FromProperty(property, attribute);

                    yield return field;
                }
            }
        }
    }
}
