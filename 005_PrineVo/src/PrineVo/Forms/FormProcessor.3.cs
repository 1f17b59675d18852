/*
 * Connects a form's controls to stored field settings and broadcasts form mode changes to them.
 * Register loads the settings through FormFieldProvider, collects the form's controls into
 * ControlMap, and hands each ITextEditor the setting keyed by its control name. FireMode wraps a
 * mode and the first row of a table into event args, and HandleEvent passes them to each control;
 * Register must run first, or the map is empty. Render builds field metadata from the form type
 * plus FormExtraField, overlays the same settings by field name, and draws the fields into the
 * given panels.
 */
using PrineVo.FormExtensions;
using PrineVo.Sync;

using FastMember;

using LiteDB;
using NLog;

using SharpCompress.Archives;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public class FormProcessor : FormRenderer
    {
        /// <summary>
        /// Keyed by name: the control name in Register and HandleEvent, and the field name in
        /// ApplySettingsToFields.
        /// </summary>
        private IDictionary<string, RowFieldSetting> Settings { get; set; } = new Dictionary<string, RowFieldSetting>();
        protected IDictionary<string, Control> ControlMap = new Dictionary<string, Control>();
        public FormEntity Entity;

        public FormProcessor()
        {

        }

        public FormProcessor(FormEntity entity)
        {
            this.Entity = entity;
        }


        /// <summary>
        /// The logger is named after the form with a ".p" suffix; the other constructors use the
        /// base "FormRenderer" logger.
        /// </summary>
        public FormProcessor(Form form, FormEntity entity) : base(LogManager.GetLogger(form.Name + ".p"))
        {
            this.Entity = entity;
        }

      

        

        public IDictionary<string, RowFieldSetting> GetSettings(Form form, string menuName)
        {
            // Only a non-empty result is cached; if the provider returns an empty dictionary, the
            // next call looks it up again.
            if (this.Settings.Count > 0) return this.Settings;
            this.Settings = FormFieldProvider.GetFields(form,menuName);
            return Settings;
        }

        public void ApplyPermission(Form form, string menuName)
        {
            
        }

        public void Register(Form form, string menuName)
        {           
            this.GetSettings(form, menuName);
            this.GetControls(form);
           
            var editors = this.ControlMap.Values.Where(c => c is ITextEditor);
            foreach (Control c in editors)
            {
                if (c is ITextEditor textEditor)
                {
                    // Editors without a matching setting keep whatever Setting they already have.
                    this.Settings.TryGetValue(c.Name,out var setting);
                    if(setting != null)
                       textEditor.Setting = setting;
                }
            }


        }

        public void FireMode(FormEntityMode mode,DataTable dtInfo)
        {
            var e = new FormEntityEventArgs();
            e.Mode = mode;
            // Only the first row is used; a null or empty table gives a null row, which
            // FieldItem.GetValue treats as no value.
            e.drInfo = dtInfo != null && dtInfo.Rows.Count > 0 ? dtInfo.Rows[0] : null;
            this.HandleEvent(e);
        }


       protected void HandleEvent(FormEntityEventArgs e)
        {
            // Each control gets its own try block, so a failing control is logged and the rest
            // still receive the event.
            foreach (Control c in this.ControlMap.Values)
            {
                if (c is ITextEditor textEditor)
                {
                    try
                    {
                        textEditor.OnFormAction(e);
                    }
                    catch (Exception x)
                    {
                        log.Error("[{0}] Editor {1}", GetType(), x.Message, x);
                    }
                }
                else
                {                  

                   // Labels and containers are skipped. For other controls, the setting passed on
                   // is null when no entry matches the control name.
                   if (c is Label || c is MetroFramework.Controls.MetroLabel || c is GroupBox || c is Panel)
                        continue;

                    try
                    {
                        this.Settings.TryGetValue(c.Name, out var setting);                      
                        UIForms.OnFormAction(c, setting, e);
                    }
                    catch (Exception x)
                    {
                        log.Error("[{0}] OnForm {1}", GetType(), x.Message, x);
                    }
                }
            }
        }



        public IDictionary<string, Control> GetControls(Form form)
        {
            // Same caching rule as GetSettings: the controls are collected once, unless the form
            // yields none.
            if (this.ControlMap.Count > 0) return this.ControlMap;
            this.ControlMap = UIForms.GetAllControls(form, new Dictionary<string, Control>());            
            return this.ControlMap;
        }


        public void Render(Form form, FieldRenderContext context, string menuName, IDictionary<FieldCategory, Control> dicPanels)
        {
            // FormExtraField is loaded second, so an extra field with the same name replaces the
            // form's own entry in Fields.
            this.AddFields(LoadFields(form.GetType()));
            this.AddFields(LoadFields(typeof(FormExtraField)));          
            // Settings are merged before rendering, so an overridden kind, input, category or
            // width decides which panel and builder each field gets.
            this.ApplySettingsToFields(GetSettings(form, menuName));
            
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            stopwatch.Stop();
            log.Info("Load form item in {0}",stopwatch.Elapsed);

            stopwatch.Restart();
            try
            {
                DoRenderForm(context, dicPanels);
            }
            finally
            {
                stopwatch.Stop();
                log.Info("Load form in {0}", stopwatch.Elapsed);
            }
        }

        private void ApplySettingsToFields(IDictionary<string, RowFieldSetting> settings)
        {
            foreach(FieldItem fi in this.Fields.Values)
            {
                if (settings.TryGetValue(fi.Name, out var setting))
                {
                    fi.Merge(setting);
                }
            }
        }



    }
}
