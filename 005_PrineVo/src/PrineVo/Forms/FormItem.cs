/*
 * Holds a form's field descriptors keyed by name. Each field gets a running order number when it
 * is added. Callers can fetch one group's fields in that order and lay per-field settings over
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using PrineVo.Forms;
using Newtonsoft.Json;

namespace PrineVo.Forms
{
    [Serializable]
    public class FormItem
    {
        /// <summary>
        /// The key is FieldItem.Name, and the first field added under a name is the one kept.
        /// </summary>
        public Dictionary<string, FieldItem> Fields { get; set; } = new Dictionary<string, FieldItem>();

        /// <summary>
        /// Starts at 0, so the first field added gets Order 1.
        /// </summary>
        private int currentOrder = 0;

        public IEnumerable<FieldItem> GetByGroup(FieldGroup group)
        {
            // The query is deferred, so it reflects Fields at the time it is enumerated, not when
            // it is called.
            return Fields.Values.Where(f => f.Group == group)
                    .OrderBy(f => f.Order);
        }

        public FormItem AddFields(IEnumerable<FieldItem> fieldItems)
        {
            foreach(var f in fieldItems)
            {
                AddField(f);
            }

            return this;
        }

        public FormItem AddFields(params FieldItem[] fields)
        {
            foreach(var f in  fields)
            {
                AddField(f);
            }

            return this;
        }

        public void AddField(FieldItem field)
        {
            // A field whose name is already present is ignored, and the counter does not advance.
            // For example, adding A, B and then A again gives A=1 and B=2, and the second A is
            // dropped.
            if (!Fields.ContainsKey(field.Name))
            {
                Interlocked.Increment(ref currentOrder);
                field.Order = currentOrder;
                Fields[field.Name] = field;
            }
        }

        /// <summary>
        /// A field with no matching key, or with a null entry, keeps its current Setting.
        /// Dictionary keys that match no field are ignored.
        /// </summary>
        public void MergeSetting(Dictionary<string, RowFieldSetting> dicFieldSettings)
        {
            foreach (var f in Fields.Values)
            {
                dicFieldSettings.TryGetValue(f.Name, out var sSetting);

                if (sSetting != null)
                {
                    f.Setting = sSetting;
                }
            }
        }
    }
}
