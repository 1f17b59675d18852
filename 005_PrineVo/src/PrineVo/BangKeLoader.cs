/*
 * Abstract base for loaders whose form is built by FlatGridForms.CreateBangKe. A subclass fills in
 * the report definition and supplies the forms for new, edit and copy. The Report and Events
 * properties build their content lazily on first read: Report calls ReportDef once, and Events
 * calls WithEvents. OnNew, OnEdit and OnCopy each ask the matching abstract factory for a form and
 * pass it to ctx.ShowForm.
 */
using PrineVo.Reports;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrineVo
{
    public abstract class BangKeLoader : BaseFormLoader
    {
        /// <summary>
        /// A single definition, filled in place the first time Report is read and then returned on
        /// every later read.
        /// </summary>
        protected readonly ReportDef _report = new ReportDef();
        protected bool loaded = false;
        protected IDictionary<string, ButtonEvent> events = new Dictionary<string, ButtonEvent>();

        public IDictionary<string, ButtonEvent> Events
        {
            get
            {
                // WithEvents runs whenever the dictionary is empty, so a subclass that registers
                // nothing has WithEvents called again on every read.
                if (events.Count <= 0)
                {
                    WithEvents();
                }
                return events;
            }
        }

        public virtual ReportDef Report
        {
            get
            {
                if (!loaded)
                {
                    // WithForm is called before the subclass's ReportDef runs. The default grid
                    // name is applied only if the subclass left it empty, e.g. FormName "X" gives
                    // "X.g".
                    _report.WithForm(FormName);
                    ReportDef(_report);
                    if (string.IsNullOrEmpty(_report.GridName))
                    {
                        _report.WithGrid(FormName + ".g");
                    }
                    // The flag is set only after ReportDef returns, so if ReportDef throws, the
                    // next read runs the whole setup again.
                    loaded = true;
                }
                return _report;
            }
        }

        public virtual bool UseFlatGridForm => false;

        public override System.Windows.Forms.Form CreateForm()
        {
            return PrineVo.Forms.FlatGridForms.CreateBangKe(this);
        }

        public virtual void OnNew(ActionArgs ctx)
        {
            var form = OnNewForm(ctx);
            ctx.ShowForm(form);
        }

        protected abstract void ReportDef(ReportDef report);
        protected abstract Form OnNewForm(ActionArgs ctx);
        protected abstract Form OnEditForm(ActionArgs ctx);
        protected abstract Form OnCopyForm(ActionArgs ctx);      

        public virtual void OnEdit(ActionArgs ctx)
        {
            // If ctx carries an ID1, the TryActivateDocument hook is set and it returns true, the
            // method returns without creating a new edit form.
            if (ctx != null && !string.IsNullOrEmpty(ctx.ID1) && TalriRo.MainUI.TryActivateDocument != null && TalriRo.MainUI.TryActivateDocument(ctx.ID1, ctx.FormBangKe)) return;
            var form = OnEditForm(ctx);
            ctx.ShowForm(form);
        }

        public virtual void OnCopy(ActionArgs ctx)
        {
            var form = OnCopyForm(ctx);
            ctx.ShowForm(form);
        }

        /// <summary>
        /// Empty default; a subclass overrides it to handle delete.
        /// </summary>
        public virtual void OnDelete(ActionArgs ctx)
        {
        }

        public virtual void OnGridOptions(AdaGrid g)
        {
        }

        public virtual void OnFlatGridOptions(FlatGrid g)
        {
        }

        public virtual void OnExport(ActionArgs ctx)
        {
            // Export is delegated to the form held in ctx.FormBangKe.
            ctx.FormBangKe.DoExportExcel();
        }

        public virtual bool IsTrackReportPrint { get; set; } = false;
        public virtual bool IsTrackReportExportItem { get; set; } = false;
        public virtual bool SupportTrackReportPrint() => IsTrackReportPrint;

        public virtual void WithEvents()
        {
        }

        /// <summary>
        /// Events are keyed by display text, so registering the same text twice keeps only the last
        /// action. Name is the text after RemoveVietnamese with its spaces removed.
        /// </summary>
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

    public class BangKeNavContext
    {
        public int Index { get; set; }
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public bool MoveNext { get; set; }
    }
}
