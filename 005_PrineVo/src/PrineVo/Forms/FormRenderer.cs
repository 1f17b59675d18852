/*
 * Collects field metadata for a renderer by reflection. Fields and Properties are keyed by
 * property name and come from public instance properties carrying FieldAttribute. LoadFields
 * yields them in metadata-token order, and AddFields stamps each with a running DeclarationOrder
 * that breaks layout ties. RenderForm loads the form's own fields and hands them to DoRenderForm,
 * logging elapsed seconds.
 */
namespace PrineVo.Forms {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using MetroFramework.Controls;
    using NLog;

    public partial class FormRenderer
    {
        protected Logger log;
        /// <summary>
        /// Never reset, so fields from a second AddFields call are numbered after those from the
        /// first.
        /// </summary>
        private int declarationOrder;

        protected IDictionary<string, FieldItem> Fields { get; set; } = new Dictionary<string, FieldItem>();
        protected IDictionary<string, PropertyInfo> Properties { get; set; } = new Dictionary<string, PropertyInfo>();

        public FormRenderer()
        {
            log = LogManager.GetLogger("FormRenderer");
        }

        public FormRenderer(Logger log)
        {
            this.log = log;
        }

        protected IEnumerable<PropertyInfo> LoadFields(Type type)
        {
            // Sorting by MetadataToken gives a stable order, where GetProperties alone returns
            // properties in no specified order.
            foreach (var x in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(p => p.MetadataToken))
            {
                // Attributes are looked up without inheritance, so only attributes declared on the
                // property itself count.
                var a = x.GetCustomAttribute<FieldAttribute>(false);
                if (a != null)
                    yield return x;
            }
        }

        public void AddFields(IEnumerable<PropertyInfo> properties, bool overwrite = true)
        {
            foreach (var x in properties)
            {
                var a = x.GetCustomAttribute<FieldAttribute>(false);
                var fld = new FieldItem(x, a);
                // A name that is already present is kept and uses no declaration number.
                if (!overwrite)
                    if (Fields.ContainsKey(fld.Name)) continue;
                fld.DeclarationOrder = declarationOrder++;
                Fields[fld.Name] = fld;
                Properties[fld.Name] = x;
            }
        }

        public void AddField(params FieldItem[] fields)
        {
            // Fields added this way keep DeclarationOrder 0 and get no Properties entry, so
            // builders receive no PropertyInfo for them.
            foreach (var fld in fields)
                Fields[fld.Name] = fld;
        }

        public virtual void RenderForm(FieldRenderContext ctx, IDictionary<FieldCategory, Control> dicPanels)
        {
            // Only the form's own attributes are loaded here. Unlike FormProcessor.Render, it adds
            // no FormExtraField fields and merges no settings.
            AddFields(LoadFields(ctx.Form.GetType()), true);

            var stw = new Stopwatch();
            stw.Start();
            stw.Stop();
            log.Info("Load form {0}", stw.Elapsed.TotalSeconds);
            stw.Restart();
            try
            {
                DoRenderForm(ctx, dicPanels);
            }
            finally
            {
                stw.Stop();
                log.Info("Load form {0}", stw.Elapsed.TotalSeconds);
            }
        }
    }
}
