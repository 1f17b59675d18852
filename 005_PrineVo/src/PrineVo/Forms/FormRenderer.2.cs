/*
 * Turns properties tagged with FieldAttribute into controls laid out on a set of panels, one panel
 * per FieldCategory. Fields and their source properties are kept in two dictionaries keyed by
 * member name. LoadFields finds the tagged properties, and AddFields or AddField store them.
 * DoRenderForm asks FieldBuilder for a builder per field, sizes each control, assigns tab order,
 * and aligns editor label widths within each panel. OnFormAction separately walks every control of
 * a form and forwards a form event to it with visibility forced on.
 */
using FastMember;

using System;
using LiteDB;
using MetroFramework.Controls;
using NLog;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;




namespace PrineVo.Forms
{
   

    public class FormRenderer
    {
        /// <summary>
        /// A later entry with the same name replaces an earlier one, in both dictionaries.
        /// </summary>
        protected IDictionary<string, FieldItem> Fields { get; set; } = new Dictionary<string, FieldItem>();
        protected IDictionary<string, PropertyInfo> Properties { get; set; } = new Dictionary<string, PropertyInfo>();
        protected Logger log;

        public FormRenderer()
        {
            log = LogManager.GetLogger("FormRenderer");
        }

        public FormRenderer(Logger log)
        {
            this.log = log;
        }


        /// <summary>
        /// Lazy: the type is scanned only when the result is enumerated. Sorting by metadata token
        /// gives an order that does not depend on what GetProperties returns. The false flag means
        /// only attributes declared directly on each property are considered.
        /// </summary>
        protected IEnumerable<PropertyInfo> LoadFields(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(x => x.MetadataToken))
            {
                var attribute = property.GetCustomAttribute<FieldAttribute>(false);
                if (attribute != null)
                {
                    yield return property;
                }
            }
        }

        public void AddFields(IEnumerable<PropertyInfo> properties)
        {
            foreach (PropertyInfo property in properties)
            {

                // The attribute is read again here, because the enumerable carries only the
                // PropertyInfo.
                FieldAttribute attribute = property.GetCustomAttribute<FieldAttribute>(false);

                var item = new FieldItem(property, attribute);

                this.Fields[item.Name] = item;
                this.Properties[item.Name] = property;
            }
        }

        /// <summary>
        /// Stores prebuilt items without a PropertyInfo, so their builders receive a null property
        /// during rendering.
        /// </summary>
        public void AddField(params FieldItem[] fields)
        {
            foreach (var f in fields)
            {
                this.Fields[f.Name] = f;
            }
        }



        /// <summary>
        /// Unlike FormProcessor.Render, this loads only the form's own fields and merges no stored
        /// settings.
        /// </summary>
        public virtual void RenderForm(FieldRenderContext ctx, IDictionary<FieldCategory, Control> dicPanels)
        {
            this.AddFields(LoadFields(ctx.Form.GetType()));

            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            stopwatch.Stop();
            log.Info("Load form {0}", stopwatch.Elapsed.TotalSeconds);

            stopwatch.Restart();
            try
            {
                DoRenderForm(ctx, dicPanels);
            }
            finally
            {
                stopwatch.Stop();
                log.Info("Load form {0}", stopwatch.Elapsed.TotalSeconds);
            }
        }


        protected void DoRenderForm(FieldRenderContext context, IDictionary<FieldCategory, Control> dicPanels)
        {
            // Layout is suspended on every panel before any control is added, and the finally
            // block resumes it even if rendering fails.
            foreach (Control c in dicPanels.Values)
            {
                c.SuspendLayout();
                c.BringToFront();
            }
            try
            {
                // One counter spans all panels, so tab order follows panel enumeration order and
                // then field order, starting at 10.
                int tabIndex = 10;
                foreach (var kv in dicPanels)
                {
                    var group = kv.Key;
                    var panel = kv.Value;
                    context.Group = group;
                    try
                    {
                        var top = 0;
                        int pWidth = panel.Width;
                        int spacing = context.Spacing;

                        var editors = new List<BaseEditor>();
                        int maxLabelW = 0;

                        // Within a panel, field order follows the enumeration order of the Fields
                        // dictionary.
                        var fields = this.Fields.Values.Where(f => f.Category == group);

                        foreach (FieldItem f in fields)
                        {
                            var builder = FieldBuilder.GetBuilder(f);
                            PropertyInfo pi;
                            this.Properties.TryGetValue(f.Name, out pi);

                            var control = builder.BuildControl(context, f, pi);

                            control.Location = new Point(top, spacing);
                            control.Visible = true;
                            // Every control gets a fixed height of 24 and is enabled only when the
                            // field is editable; the builder's AfterAdd runs after these values
                            // are set.
                            control.Height = 24;
                            control.Enabled = f.Editable;

                            control.Width = context.GetWidth(f, pWidth);

                            control.Margin = context.GetMargin(f);                           
                            builder.AfterAdd(context, f, pi, control);

                            control.TabIndex = tabIndex++;

                            panel.Controls.Add(control);

                            // top grows by each control's height plus spacing: with a spacing of
                            // 6, three controls give 3 × (24 + 6) = 90.
                            top += control.Height + spacing;

                            if (control is BaseEditor be)                            
                            {
                                editors.Add(be);
                                // Only editors with a label count toward the widest label width.
                                if(!string.IsNullOrEmpty(be.Label) && be.aaLabelWidth > maxLabelW) maxLabelW = be.aaLabelWidth;
                            }


                        }

                        // Example: labelled editors measuring 60 and 85 both become 85, and
                        // unlabelled ones get 0; with no labelled editor, nothing is changed.
                        if (maxLabelW > 0)
                        {
                            foreach (var be in editors)
                            {
                                if (!string.IsNullOrEmpty(be.Label))
                                    be.aaLabelWidth = maxLabelW;
                                else
                                    be.aaLabelWidth = 0;
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        // A failing panel is logged, and the loop moves on to the next panel.
                        log.Error("Render panel: {0}", x.Message, x);
                    }
                }
            }
            finally
            {
                foreach (Control c in dicPanels.Values)
                {
                    c.ResumeLayout(true);
                }

                // Invalidate(true) repaints the form and all of its child controls.
                context.Form.Invalidate(true);
            }
        }

       


       


        /// <summary>
        /// Controls are collected afresh on each call, not taken from a cached map.
        /// </summary>
        public void OnFormAction(Control form, FormEntityEventArgs ee)
        {
            var allCtrl = UIForms.GetAllControls(form, new Dictionary<string, Control>());

            foreach (Control c in allCtrl.Values)
            {
                if (c is Label || c is MetroLabel || c is GroupBox || c is Panel)
                {
                }
                else if (c is ITextEditor textEditor)
                {
                    try
                    {
                        // Forcing Visible changes the editor's Setting object itself, which may be
                        // the instance Register took from the settings dictionary.
                        textEditor.Setting.Visible = true;                       
                        textEditor.OnFormAction(ee);

                       
                        
                    }
                    catch (Exception x)
                    {
                        log.Error("[{0}] Editor {1}", GetType(), x.Message, x);
                    }
                }
                else
                {
                    try
                    {
                        // Other controls get a new setting with Visible and Enabled true, so
                        // stored settings play no part here.
                        UIForms.OnFormAction(c, new RowFieldSetting() { Visible = true, Enabled = true }, ee);
                    }
                    catch (Exception x)
                    {
                        log.Error("[{0}] OnForm {1}", GetType(), x.Message, x);
                    }
                }
            }
        }
    }
}
