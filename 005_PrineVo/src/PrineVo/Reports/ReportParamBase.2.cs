/*
 * Shared base for report filter parameters: it stores the SQL name, type and value, derives the
 * control name from the subclass prefix, and gives default no-op hooks for building, adding and
 * binding a control. Subclasses override those hooks, and BuildParameters turns the state into a
 * name, type and value triple for a SQL call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    public abstract class ReportParamBase : IReportParam
    {
        public Form form;
        public string Name { get; set; }
        public string ControlName { get; protected set; }
        public string Label { get; set; }
        public AdaTxtFormat FormatType { get; set; }
        public object Value { get; set; }
        public SqlDbType DbType { get; set; }
        public bool IsRequired { get; set; }

        /// <summary>
        /// A parameter counts as having a control when its ControlType is anything but None;
        /// WithRequiredSelection relies on this.
        /// </summary>
        public bool HasControl => ControlType != ReportParamType.None;

        public int LabelWidth { get; set; } = 150;

        protected abstract string Prefix { get; }

        public virtual ReportParamType ControlType { get; set; } = ReportParamType.None;

        public ReportParamBase(string name, SqlDbType dbType, object value = null)
        {
            Name = name;
            // Prefix is read here, inside the base constructor, so the subclass override must not
            // depend on subclass fields; for example "cbo" with "Kho" gives "cboKho".
            ControlName = Prefix + name;
            DbType = dbType;
            Value = value;
        }

        public virtual int Index { get; set; }

        public virtual Control BuildControl(bool horizontal = false)
        {
            return null;
        }

        public virtual void ControlAdded(Control ctrl) { }

        public virtual void BindControl(Dictionary<string, Control> allControls, Control ctrl) { }

        /// <summary>
        /// The default triple uses the stored Value rather than reading the control.
        /// </summary>
        public virtual object[] BuildParameters(Control ctrl)
        {
            return new object[] { BuildParamName(this.Name), this.DbType, this.Value };
        }

        protected string BuildParamName(string Name)
        {
            // Adds "@" only when missing, so "TuNgay" becomes "@TuNgay" and "@TuNgay" stays as it
            // is.
            return Name.StartsWith("@") ? Name : "@" + Name;
        }

        public virtual object GetValue(object val)
        {
            // Unique-identifier values are passed as strings, with null becoming ""; other types
            // pass through unchanged.
            return SqlDbType.UniqueIdentifier.Equals(DbType) ? (val?.ToString() ?? "") : val;
        }
    }
}
