/*
 * Connects a Windows Forms form to its field definitions and stored per-menu settings. Render
 * loads FieldItems from the form type and FormExtraField, merges the settings over them and passes
 * them to DoRenderForm. Register and ApplyPermission push the same settings onto the form's
 * controls, and FireMode then sends a mode change with the current data row to every control.
 * Controls and settings are each fetched once and cached in ControlMap and Settings. HandleEvent
 * reads both caches directly, so GetControls and GetSettings must run first, through Register,
 * ApplyPermission or Render; otherwise FireMode reaches no controls and passes null settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NLog;

namespace PrineVo.Forms
{
    using PrineVo.FormExtensions;
    using PrineVo.Sync;

    public class FormProcessor : FormRenderer
    {
        public FormEntity Entity;
        /// <summary>
        /// Controls keyed by name. GetControls replaces this with the map that UIForms builds,
        /// using a case-insensitive comparer.
        /// </summary>
        protected IDictionary<string, Control> ControlMap=new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
        private IDictionary<string, RowFieldSetting> Settings { get; set; } = new Dictionary<string, RowFieldSetting>(StringComparer.OrdinalIgnoreCase);

        public FormProcessor()
        {
        }
        public FormProcessor(FormEntity entity)
        {
            Entity = entity;
        }
        public FormProcessor(Form form, FormEntity entity) : base(LogManager.GetLogger(form.Name + ".p"))
        {
            Entity = entity;
        }

        /// <summary>
        /// Cached after the first non-empty result, and later calls return it whatever form and
        /// menu they pass. An empty result is not cached, so the provider is asked again on the
        /// next call.
        /// </summary>
        public IDictionary<string, RowFieldSetting> GetSettings(Form form,string menuName)
        {
            if (Settings.Count > 0)
            {
                return Settings;
            }
            Settings = FormFieldProvider.GetFields(form, menuName);
            return Settings;
        }
        public void ApplyPermission(Form form, string menuName)
        {
            UIForms.DoApplyPermission(form,this.GetControls(form), this.GetSettings(form,menuName));
        }
       
        public void Register(Form form, string menuName)
        {
            IDictionary<string,RowFieldSetting> settings = GetSettings(form,menuName);
            IDictionary<string, Control> conMap = this.GetControls(form);

            // Walks ControlMap, which the GetControls call above has filled. Editors get
            // permissions applied even without a matching setting, in which case null is passed;
            // other controls without a setting are skipped.
            foreach (Control control in ControlMap.Values)
            {
                RowFieldSetting _setting;
                settings.TryGetValue(control.Name, out _setting);
                ITextEditor editor = control as ITextEditor;
                if (editor != null)
                {
                    if (_setting != null)
                    {
                        editor.Setting = _setting;
                    }
                    UIForms.SetPermission(_setting, control);
                    continue;
                }
                if (_setting == null)
                {
                    continue;
                }
                UIForms.SetPermission(_setting, control);
            }
        }
        /// <summary>
        /// Only the first row of dtInfo is used. A null or empty table sends a null drInfo, which
        /// FieldItem.GetValue turns into null.
        /// </summary>
        public void FireMode(FormEntityMode mode, DataTable dtInfo)
        {
            var e = new FormEntityEventArgs
            {
                Mode = mode,
                drInfo = (dtInfo != null && dtInfo.Rows.Count > 0) ? dtInfo.Rows[0] : null,
            };
            this.HandleEvent(e);
        }
        /// <summary>
        /// Each control is handled in its own try, so one failure is logged and the rest still run.
        /// ITextEditor controls handle the event themselves; labels, MetroLabels, group boxes and
        /// panels are skipped; every other control goes to UIForms with its setting, or null when
        /// Settings has none.
        /// </summary>
        protected void HandleEvent(FormEntityEventArgs e)
        {
            foreach (Control ctrl in ControlMap.Values)
            {
                ITextEditor editor = ctrl as ITextEditor;
                if (editor != null)
                {
                    try
                    {
                        editor.OnFormAction(e);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        this.log.Error("[{0}] Editor {1}", new object[]
                        {
                            base.GetType(),
                            ex.Message,
                            ex
                        });
                        continue;
                    }
                }
                if (!(ctrl is Label) && !(ctrl is MetroFramework.Controls.MetroLabel) && !(ctrl is GroupBox) && !(ctrl is Panel))
                {
                    try
                    {
                        RowFieldSetting _setting;
                        Settings.TryGetValue(ctrl.Name, out _setting);
                        UIForms.OnFormAction(ctrl, _setting, e);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        this.log.Error("[{0}] OnForm {1}", new object[]
                        {
                            base.GetType(),
                            ex.Message,
                            ex
                        });
                        continue;
                    }
                }
            }
        }
        public IDictionary<string,Control> GetControls(Form form)
        {
            if (ControlMap.Count > 0)
            {
                return ControlMap;
            }
            ControlMap = UIForms.GetAllControls(form,new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase));
            return ControlMap;
        }

        /// <summary>
        /// Fields must be added and merged before DoRenderForm, so the layout sees the order, panel
        /// and width as adjusted by the settings.
        /// </summary>
        public void Render(Form form, FieldRenderContext context, string menuName, IDictionary<FieldCategory, Control> dicPanels)
        {
            this.AddFields(this.LoadFields(form.GetType()));
            this.AddFields(LoadFields(typeof(FormExtraField)), false);
            this.ApplySettingsToFields(this.GetSettings(form, menuName));
            
            Stopwatch _stopwatch = new Stopwatch();
            _stopwatch.Start();
            _stopwatch.Stop();
            this.log.Info("Load form item in {0}", _stopwatch.Elapsed);

            _stopwatch.Restart();
            try
            {
                DoRenderForm(context, dicPanels);
            }
            finally
            {
                _stopwatch.Stop();
                this.log.Info("Load form in {0}", _stopwatch.Elapsed);
            }

        }
        /// <summary>
        /// Settings are matched to fields by field Name; a field without a setting keeps its
        /// attribute values.
        /// </summary>
        private void ApplySettingsToFields(IDictionary<string, RowFieldSetting> settings)
        {
            foreach (FieldItem field in this.Fields.Values)
            {
                RowFieldSetting _setting;
                if (settings.TryGetValue(field.Name, out _setting))
                {
                    field.Merge(_setting);
                }
            }
        }
    }
}
