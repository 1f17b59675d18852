/*
 * A labelled dropdown editor: a button shows the chosen option's Name in its Color, and a context
 * menu lists options built from a DataTable that comes from a delegate, a stored procedure or an
 * SQL string with parameters. Value changes and reloads go through Dispatch. Setting a value
 * before any options exist marks it pending and starts a fetch, and after the fetch the pending
 * value, or the Default option when the value is empty, is bound. BindSelectedItem is the only
 * place selectedItem is assigned and the only place aaItemChanged is raised. The form hooks for
 * new, view, edit and after-save enable the button and load the field's value.
 */
using TalriRo;
using PrineVo.Controls.Dropdown;
using FluentScheduler;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    [DefaultEvent("aaItemChanged")]
    public partial class DropdownEditor : BaseEditor
    {
        /// <summary>
        /// Code the control is trying to show; SetValue writes it, and BindSelectedItem replaces it
        /// with the bound Code or "" when nothing matched.
        /// </summary>
        String CurrentStateValue;
        /// <summary>
        /// True between a SetValue made while Options was empty and the bind after the fetch; it
        /// makes OnDataFetched rebind even when an item is already selected.
        /// </summary>
        Boolean CurrentPendingSetValue;
        Func<DataTable> FetchTable = null;
        DropDownOption selectedItem = null;
        Boolean IsSQL = false;
        int PendingChanges = 0;

        /// <summary>
        /// Options keyed by Code, filled by FillOptions and used for lookups by value.
        /// </summary>
        Dictionary<String, DropDownOption> Options = new Dictionary<string, DropDownOption>();
        private Label lblLabel;
        private FlatContextMenuStrip ctmOptions;
        private FontAwesome.Sharp.IconButton btnSelected;
        ComboAction CurrentState = ComboAction.NA;
        SqlParams sqlParams = new SqlParams();

        Dictionary<String, String> ObsParamsMap = new Dictionary<string, string>();
        public DropdownEditor()
        {
            InitializeComponent();
        }

        public event EventHandler aaItemChanged;

        protected override void OnDispose()
        {
            base.OnDispose();
            if(ObsParamsMap != null)
            {
                ObsParamsMap.Clear();
                ObsParamsMap = null;
            }
            if (FetchTable != null)
            {
                FetchTable = null;
            }
            if (Options != null)
            {
                Options.Clear();
                Options = null;
            }

            if (sqlParams != null)
            {
                sqlParams.Dispose();
            }
        }

        private void ctmOptions_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var tmp = e.ClickedItem.Tag as DropDownOption;
            BindSelectedItem(tmp);
        }

        private void iconButton1_Click(object sender, EventArgs e)
        {
            // Loads synchronously here rather than through Dispatch, so the menu has items before
            // it is shown.
            if(Options.Count <= 0)
            {
                DoLoadData();
            }
            ctmOptions.Show(btnSelected, btnSelected.Location);
        }

        private void DropdownEditor_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void DropdownEditor_KeyUp(object sender, KeyEventArgs e)
        {
            ctmOptions.Show(btnSelected, btnSelected.Location);
        }

        public bool IsEmpty
        {
            get => string.IsNullOrEmpty(SelectedValue);
        }

        public DropDownOption SelectedItem
        {
            get => selectedItem;
        }
        [DefaultValue("")]
        public string SelectedValue
        {
            get
            {
                return selectedItem == null ? "" : selectedItem.Code;
            }
            set
            {
                SetValue(value);
            }
        }
        protected override void OnLabelChanged()
        {
            lblLabel.Text = label;
        }

        protected override void OnSetAllowEdit(Boolean value)
        {
            btnSelected.Enabled = value;
        }


        /// <summary>
        /// Reading gives the displayed Name, but writing goes through SelectedValue, so the text
        /// assigned is looked up as a Code.
        /// </summary>
        public override string Text {
            get => btnSelected.Text;
            set => SelectedValue = value;
        }
        /// <summary>
        /// Empty selection maps to DBNull.Value when aaAllowNull is set, else to "": with no option
        /// bound and aaAllowNull true the result is DBNull.Value, and with option "A" bound it is
        /// "A".
        /// </summary>
        public override Object GetValue()
        {
            
            var tmp = SelectedValue;
            var hasValue = !string.IsNullOrWhiteSpace(tmp) || !string.IsNullOrEmpty(tmp);
            if (hasValue) return tmp;
            if (aaAllowNull) return DBNull.Value;
            return tmp;
        }
        protected override void SetControlLocation()
        {
            lblLabel.Location = new Point(0, 2);
            // Stacked layout puts the button under the label across the full width; side-by-side
            // puts it right of the label at fixed height 25, e.g. Width 285 and _aaLabelWidth 84
            // give a button 200 wide.
            if (LabelHorizontal)
            {
                btnSelected.Location = new Point(0, lblLabel.Bottom);
                btnSelected.Height = this.Height - LabelHeight;
                btnSelected.Width = this.Width - 2;
            }
            else
            {
                btnSelected.Location = new Point(_aaLabelWidth, 0);
                btnSelected.Height = 25;
                btnSelected.Width = this.Width - _aaLabelWidth - 1;
            }
        }
        /// <summary>
        /// Null becomes "", which binds the Default option if a fetch follows, or nothing if
        /// options are already loaded.
        /// </summary>
        public override void SetValue(Object value)
        {
            Dispatch(new ComboActionEventArgs { Action = ComboAction.SetValue, Value = value == null ? "" : value.ToString() });
        }
        public override void OnNewItem(FormEntityEventArgs e)
        {
            EnableControl(true);
            // With no options yet, the fetch ends in OnDataFetched, which picks the Default option
            // when CurrentStateValue is empty.
            if (Options.Count <= 0)
            {
                Dispatch(new ComboActionEventArgs { Action = ComboAction.DataFetching});
            }
            else
            {
                var tmp = Options.Values.Where(o=>o.Default).FirstOrDefault();
                if(tmp != null)
                {
                    BindSelectedItem(tmp);
                }
            }

        }
        public override void OnViewItem(FormEntityEventArgs e)
        {
            EnableControl(false);
            SelectedValue = TalriRo.Fields.ToText(Field.GetValue(e));
           
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            EnableControl(false);
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            EnableControl(true);
            SelectedValue = TalriRo.Fields.ToText(Field.GetValue(e));
        }

        public void EnableControl(Boolean edit)
        {
            // In edit mode the button still stays off if allowEdit is false.
            if (edit)
            {
                btnSelected.Enabled = allowEdit;
            }
            else
            {
                btnSelected.Enabled = false;
            }
        }

        public DropdownEditor AddStore(string strStoreName)
        {
            sqlParams.StoreName = strStoreName;
            return this;
        }

        /// <summary>
        /// The SQL text is kept in StoreName; IsSQL makes DoLoadData run it with QueryReturnTable
        /// instead of FetchTable.
        /// </summary>
        public DropdownEditor AddSQL(string sql)
        {
            sqlParams.StoreName = sql;
            IsSQL = true;
            return this;
        }

        public DropdownEditor WithFetchTable(Func<DataTable> func)
        {
            FetchTable = func;
            return this;
        }

        /// <summary>
        /// Object.Equals makes a repeat of the same value, including null over null, a no-op;
        /// unlike UpdateParam this does not reload.
        /// </summary>
        public DropdownEditor AddParams(String paramName, SqlDbType dbType, Object value)
        {
            var pv = sqlParams.ParamValue(paramName);
            if (Object.Equals(pv, value)) return this;
            sqlParams.Add(paramName, dbType, value);
            PendingChanges++;
            return this;
        }

        /// <summary>
        /// A changed value reloads the options at once, since the parameters feed the query.
        /// </summary>
        public DropdownEditor UpdateParam(string paramName, Object value)
        {
            var pv = sqlParams.ParamValue(paramName);
            if (Object.Equals(pv, value)) return this;
            sqlParams.UpdateParam(paramName, value);
            PendingChanges++;
            Dispatch(new ComboActionEventArgs { Action = ComboAction.DataFetching });
            return this;
        }

        private void Dispatch(ComboActionEventArgs e)
        {
            // Stops work queued before disposal from reaching controls that have already been
            // disposed.
            if (this.IsDisposed) return;
            switch (e.Action)
            {
                case ComboAction.SetValue:
                    OnSetValueAction(e);
                    break;
                case ComboAction.DataFetching:
                    OnDataFetching(e);
                    break;
                case ComboAction.DataFetched:
                    OnDataFetched(e);
                    break;
                case ComboAction.SelectionChange:
                    OnSelectionChanged(e);
                    break;
            }
        }

        /// <summary>
        /// Trace: SetValue("A") with no options sets the pending flag and fetches; OnDataFetched
        /// then finds "A" and binds it. With options loaded the lookup is immediate, and a missing
        /// Code binds null, which clears the button.
        /// </summary>
        private ComboAction OnSetValueAction(ComboActionEventArgs e)
        {
            CurrentStateValue = e.Value;
            CurrentState = e.Action;
            
            if (Options.Count <= 0)
            {
                CurrentPendingSetValue = true;
                Dispatch(new ComboActionEventArgs { Action = ComboAction.DataFetching });
            }
            else
            {
                DropDownOption x;
                Options.TryGetValue(CurrentStateValue, out x);
                BindSelectedItem(x);
            }
            return CurrentState;
        }

        private void OnDataFetching(ComboActionEventArgs e)
        {
            CurrentState = e.Action;
            // The load and the DataFetched dispatch run inside the delegate passed to Utils.Run;
            // the control updates further down check InvokeRequired, so they reach the controls on
            // their owning thread whichever thread runs this.
            Utils.Run(() =>
            {
                DoLoadData(true);
                Dispatch(new ComboActionEventArgs { Action = ComboAction.DataFetched });
            });
        }

        private ComboAction OnDataFetched(ComboActionEventArgs e)
        {
            CurrentState = e.Action;
            // A reload with a selection already bound and nothing pending keeps the existing
            // selectedItem instance.
            if (selectedItem == null || CurrentPendingSetValue)
            {
                DropDownOption x = null;
                if (String.IsNullOrEmpty(CurrentStateValue))
                {
                    x = Options.Values.Where(o => o.Default).FirstOrDefault();
                }
                else
                {
                    Options.TryGetValue(CurrentStateValue, out x);

                }
                BindSelectedItem(x);
            }
            return CurrentState;
        }

        private void BindSelectedItem(DropDownOption sel)
        {
            // Any bind, including one from a menu click, settles a pending SetValue.
            CurrentPendingSetValue = false;
            selectedItem = sel;
            // Clearing resets the text only; ForeColor keeps the last option's colour and
            // aaItemChanged is not raised.
            if (selectedItem == null)
            {
                CurrentStateValue = "";
                if (btnSelected.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => btnSelected.Text = ""));
                    return;
                }
                btnSelected.Text = "";
                return;
            }
            CurrentStateValue = selectedItem.Code;
            if (btnSelected.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    btnSelected.Text = selectedItem.Name;
                    btnSelected.ForeColor = selectedItem.Color;
                    aaItemChanged?.Invoke(this, EventArgs.Empty);
                }));
                return;
            }
            btnSelected.Text = selectedItem.Name;
            btnSelected.ForeColor = selectedItem.Color;
            aaItemChanged?.Invoke(this, EventArgs.Empty);
        }

        private ComboAction OnSelectionChanged(ComboActionEventArgs e)
        {
            CurrentState = e.Action;
            CurrentStateValue = e.Value;
            return CurrentState;
        }

        private void DoLoadData(Boolean force = false)
        {
            DataTable data = null;
            // A FetchTable delegate takes precedence over stored SQL parameters; if it throws, the
            // error is logged and data stays null, so FillOptions leaves an empty menu.
            if (FetchTable != null)
            {
                try
                {
                    data = FetchTable?.Invoke();
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] failed to invoke fetch: {1}", Name, ex.Message);
                }
            }
            else if (!sqlParams.IsEmpty)
            {
                // The current value is passed to ToSqlArgs together with the parameters.
                var pp = sqlParams.ToSqlArgs("", CurrentStateValue).ToArray();
                if (IsSQL)
                {
                    if (force)
                    {
                        data = Db.QueryReturnTable(sqlParams.StoreName, pp);
                    }
                    else
                    {
                        data = Db.QueryReturnTable(sqlParams.StoreName, pp);
                    }
                }
                else
                {
                    if (force)
                    {
                        data = Db.FetchTable(sqlParams.StoreName, pp);
                    }
                    else
                    {
                        data = Db.FetchTable(sqlParams.StoreName, pp);
                    }
                }
            }
            if (btnSelected.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => FillOptions(data)));
                return;
            }
            FillOptions(data);
        }

        private void FillOptions(DataTable data)
        {
            // The menu is rebuilt from scratch on every load.
            ctmOptions.Items.Clear();
            if (data == null) return;
            foreach (DataRow row in data.Rows)
            {
                var colorTxt = CoreCols.GetString("MaMau", row);
                var item = new DropDownOption
                {
                    Code = CoreCols.GetString("Code", row),
                    Name = CoreCols.GetString("Name", row),
                    Color = FlatColors.ParseColor(colorTxt),
                    Default = CoreCols.GetBool("MacDinh", row, false),
                    GhiSo = CoreCols.GetBool("GhiSo", row, false)
                };
                
                // Rows sharing a Code overwrite each other here, so the last one wins the lookup,
                // while each row still gets its own menu item.
                Options[item.Code] = item;
                var menuItem = new ToolStripMenuItem();
                menuItem.Font = FlatGlobalLayout.DefaultTextFont;
                menuItem.ForeColor = item.Color;
                menuItem.Name = Name + "_sub_" + item.Color.ToString();
                menuItem.Size = new Size(155, 24);
                menuItem.Text = item.Name;
                // The Tag carries the option back to ctmOptions_ItemClicked.
                menuItem.Tag = item;
                ctmOptions.Items.Add(menuItem);
            }
        }

        private void DropdownEditor_Load(object sender, EventArgs e)
        {
            if (this.DesignMode) return;
        }

        private void lblLabel_Click(object sender, EventArgs e)
        {

        }
    }

    [Serializable]
    public class DropDownOption
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }

        public Boolean Default { get; set; }

        public Boolean GhiSo { get; set; }


    }
}
