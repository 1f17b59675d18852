/*
 * Abstract base for loaders whose form is built by FlatGridForms.CreateBaoCao. A second CreateForm
 * overload passes a setParamValue callback to the form factory. Like BangKeLoader, Report is built
 * once on first read and Events fills itself through WithEvents whenever it is empty. Report
 * differs in that it also sets a report key from MenuName.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrineVo.Reports;

namespace PrineVo
{
    public abstract class BaoCaoLoader : BaseFormLoader
    {
        protected readonly ReportDef _report = new ReportDef();
        protected bool loaded = false;
        protected IDictionary<string, ButtonEvent> events = new Dictionary<string, ButtonEvent>();

        public IDictionary<string, ButtonEvent> Events
        {
            get
            {
                // WithEvents runs again on every read while no event has been registered.
                if (events.Count <= 0)
                {
                    WithEvents();
                }
                return events;
            }
        }

        public virtual bool UseFlatGridForm => false;

        public override System.Windows.Forms.Form CreateForm()
        {
            return PrineVo.Forms.FlatGridForms.CreateBaoCao(this);
        }

        /// <summary>
        /// The callback is handed to CreateBaoCao together with this loader.
        /// </summary>
        public System.Windows.Forms.Form CreateForm(Action<PrineVo.Forms.FormSetParam> setParamValue)
        {
            return PrineVo.Forms.FlatGridForms.CreateBaoCao(this, setParamValue);
        }

        protected abstract void ReportDef(ReportDef report);

        public ReportDef Report
        {
            get
            {
                if (!loaded)
                {
                    _report.WithForm(FormName);
                    // The form name and the report key from MenuName are set before the subclass's
                    // ReportDef, so the override runs on a definition that already carries both.
                    _report.WithReportKey(MenuName);
                    ReportDef(_report);
                    if (string.IsNullOrEmpty(_report.GridName))
                    {
                        // The fallback grid name applies only when ReportDef left GridName empty,
                        // e.g. FormName "R" gives "R.g".
                        _report.WithGrid(FormName + ".g");
                    }                    
                    loaded = true;
                }
                return _report;
            }
        }

        public virtual void WithEvents()
        {
        }

        protected void Event(string name, Action<ActionArgs> action)
        {
            events[name] = new ButtonEvent()
            {
                Name = name.RemoveVietnamese().Replace(" ", ""),
                Text = name,
                Action = action
            };
        }
    }
}
