/*
 * Builds a FormItem for a form. It takes every property carrying FieldAttribute, first from the
 * form's own type and then from FormExtraField, and turns each into a FieldItem. When the form
 * type has a menu-form attribute, FromType also merges that menu's field settings from
 * FormFieldProvider into the item. Field order comes from FormItem.AddField, not from this loader.
 */
using PrineVo.Forms;
using PrineVo.Sync;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public class FormItemLoader
    {
        private static readonly IDictionary<Type, FormItem> cache = new Dictionary<Type, FormItem>();

        public static FormItem FromType(Form form)
        {
            var type = form.GetType();
            FormItem item;
            if (cache.ContainsKey(type))
            {
                item = cache[type];
            }
            else
            {
                 item = new FormItem();
                // The form's own properties are added first, so they take the lower order numbers.
                // A FormExtraField property with the same name is then dropped.
                item.AddFields(LoadFields(form.GetType()));
                item.AddFields(LoadFields(typeof(FormExtraField)));
            }

            // This runs on every call, including when the item comes from the cache. Settings are
            // therefore laid again onto the same FieldItem objects.
            var menuForm = MenuProcessor.GetMenuFormAttr(type);
            if (menuForm != null)
            {
                var settings = FormFieldProvider.GetFields(form, menuForm.MenuName);
                item.MergeSetting(settings);
            }

            return item;
        }

        /// <summary>
        /// This is a lazy iterator. Each pair from TypeLoader.GetFields is a property together with
        /// its attribute, which is cast to FieldAttribute.
        /// </summary>
        private static IEnumerable<FieldItem> LoadFields(Type type)
        {
            foreach(var entry in TypeLoader.GetFields(type, typeof(FieldAttribute)))
            {
                var field = FromProperty(entry.Key, (FieldAttribute)entry.Value);
                yield return field;
            }
        }

        /// <summary>
        /// Copies the attribute's values onto a new FieldItem; Order is left for AddField to
        /// assign.
        /// </summary>
        private static FieldItem FromProperty(PropertyInfo property, FieldAttribute attribute)
        {
            var fi = new FieldItem();
            fi.Name = property.Name;
            fi.Property = property;
            fi.Column = attribute.Column;
            fi.Width = attribute.Width;
            fi.Kind = attribute.Kind;

            // An explicit Input on the attribute wins; the value na falls back to inferring the
            // input from the property through FieldBuilders.
            if (attribute.Input != FieldInputType.na)
            {
                fi.Input = attribute.Input;
            }
            else
            {
                fi.Input = FieldBuilders.GetInput(property);
            }

            fi.Group = attribute.Group;
            fi.Label = attribute.Label;
            fi.Editable = attribute.Editable;

            return fi;
        }
    }

}
