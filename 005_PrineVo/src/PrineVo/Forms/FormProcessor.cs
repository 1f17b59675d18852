/*
 * Binds a WinForms form to its per-menu field settings and sends form-mode changes to its
 * controls. Settings come from FormFieldProvider and controls from UIForms.GetAllControls. Each is
 * fetched once and cached in a dictionary keyed by name, ignoring case. Register matches each
 * control to its setting by control name and applies permissions. FireMode wraps the first row of
 * a DataTable in event args, and HandleEvent passes them to each cached control except labels,
 * group boxes and panels. Render gathers field metadata from the form type and FormExtraField,
 * merges the settings into it, then lays out controls through the base renderer.
 */
namespace PrineVo.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using FastMember;
    using MetroFramework.Controls;
    using NLog;
    using PrineVo.FormExtensions;
    using PrineVo.Sync;

    /// <summary>
    /// The form and menu name passed to the first GetSettings or GetControls call decide what gets
    /// cached, so one instance serves one form and menu.
    /// </summary>
    public class FormProcessor : FormRenderer
    {
        public FormEntity Entity;

        /// <summary>
        /// Filled lazily by GetControls. An empty map counts as not loaded, so a form without
        /// controls is scanned again on every call.
        /// </summary>
        protected IDictionary<string, Control> ControlMap = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Filled lazily by GetSettings. As with ControlMap, an empty result is fetched again on
        /// the next call.
        /// </summary>
        IDictionary<string, RowFieldSetting> Settings { get; set; } = new Dictionary<string, RowFieldSetting>(StringComparer.OrdinalIgnoreCase);

        public FormProcessor() {
        }
        public FormProcessor(FormEntity entity) {
            Entity = entity;
        }

        /// <summary>
        /// The logger is named after the form with a ".p" suffix, e.g. a form named OrderForm logs
        /// as OrderForm.p. The other constructors keep the base logger named FormRenderer.
        /// </summary>
        public FormProcessor(Form form, FormEntity entity) : base(LogManager.GetLogger(form.Name + ".p"))
        {
            Entity = entity;
        }

        public IDictionary<string, RowFieldSetting> GetSettings(Form form, string menuName)
        {
            // After the first call, form and menuName are ignored and the cached dictionary is
            // returned as is.
            if (Settings.Count > 0)
                return Settings;
            Settings = FormFieldProvider.GetFields(form, menuName);
            return Settings;
        }

        public void ApplyPermission(Form form, string menuName)
        {
            UIForms.DoApplyPermission(form, GetControls(form), GetSettings(form, menuName));
        }

        public void Register(Form form, string menuName)
        {
            // Both caches must be filled before the loop, because it reads ControlMap and Settings
            // directly rather than the returned values.
            GetSettings(form, menuName);
            GetControls(form);
            foreach (var x in ControlMap.Values)
            {
                // s stays null when no setting matches the control's name.
                Settings.TryGetValue(x.Name, out var s);
                // Editors always go through SetPermission, even with a null setting. Other
                // controls are touched only when a setting exists.
                if (x is ITextEditor editor) {
                    if (s != null) {
                        editor.Setting = s;
                    }
                    UIForms.SetPermission(s, x);
                }
                else if (s != null) {
                    UIForms.SetPermission(s, x);
                }
            }
        }

        public void FireMode(FormEntityMode mode, DataTable dtInfo)
        {
            // Only the first row is used. A null or empty table gives a null drInfo, which
            // FieldItem.HasColumn and GetValue treat as no data.
            var e = new FormEntityEventArgs {
                Mode = mode,
                drInfo = dtInfo == null || dtInfo.Rows.Count == 0 ? null : dtInfo.Rows[0],
            };
            HandleEvent(e);
        }

        protected void HandleEvent(FormEntityEventArgs e)
        {
            // total times the whole pass, and sw is restarted for each control.
            var total = Stopwatch.StartNew();
            var sw = new Stopwatch();
            var timings = new List<KeyValuePair<string, long>>();
            foreach (var x in ControlMap.Values) {
                sw.Restart();
                if (x is ITextEditor edit) {
                    // Each control's failure is logged and the loop moves on, so one broken
                    // control does not stop the rest from updating.
                    try {
                        edit.OnFormAction(e);
                    } catch (Exception ex) {
                        log.Error("[{0}] Editor {1}", GetType(), ex.Message, ex);
                    }
                }
                else if (x is Label || x is MetroLabel || x is GroupBox || x is Panel)
                    continue;
                else {
                    try {
                        // Non-editors receive their matching setting, which may be null when none
                        // was registered under their name.
                        Settings.TryGetValue(x.Name, out var setting);
                        UIForms.OnFormAction(x, setting, e);
                    } catch (Exception ex) {
                        log.Error("[{0}] OnForm {1}", GetType(), ex.Message, ex);
                    }
                }
                // Skipped labels and panels never reach this line, so they are absent from the
                // timing list and the control count.
                timings.Add(new KeyValuePair<string, long>(x.Name, sw.ElapsedMilliseconds));
            }
            // A pass of 350 ms over 40 controls logs 350 ms, 40 controls and the five slowest as
            // "name ms" pairs. A pass of 299 ms logs nothing.
            if (total.ElapsedMilliseconds >= 300) {
                var top = timings.OrderByDescending(t => t.Value).Take(5)
                    .Select(t => $"{t.Key} {t.Value}");
                log.Info("FireMode {0}: {1} ms, {2} controls, slowest: {3}",
                    e.Mode, total.ElapsedMilliseconds, timings.Count, string.Join(", ", top));
            }
        }

        public IDictionary<string, Control> GetControls(Form form)
        {
            // Cached after the first scan. Controls added to the form later are not picked up.
            if (ControlMap.Count > 0)
                return ControlMap;
            ControlMap = UIForms.GetAllControls(form, new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase));
            return ControlMap;
        }

        public void Render(
            Form form, 
            FieldRenderContext context, 
            string menuName,
            IDictionary<FieldCategory, Control> dicPanels
            )
        {
            // Form properties are added with overwrite on, then FormExtraField only fills names
            // the form did not declare, so the form's own attributes win. Settings are merged
            // after both sets are loaded.
            AddFields(LoadFields(form.GetType()), true);
            AddFields(LoadFields(typeof(FormExtraField)), false);
            ApplySettingsToFields(GetSettings(form, menuName));

            var stw = new Stopwatch();
            stw.Start();
            stw.Stop();
            log.Info("Load form item in {0}", stw.Elapsed);
            stw.Restart();
            try
            {
                DoRenderForm(context, dicPanels);
            }
            finally
            {
                stw.Stop();
                log.Info("Load form in {0}", stw.Elapsed);
            }
        }

        private void ApplySettingsToFields(IDictionary<string, RowFieldSetting> settings)
        {
            // Fields without a matching setting keep their attribute values and a null Setting,
            // which DoRenderForm fills in later.
            foreach (var field in Fields.Values)
            {
                if (!settings.TryGetValue(field.Name, out var setting))
                    continue;
                field.Setting = setting;
                field.Merge(setting);
            }
        }
    }
}
