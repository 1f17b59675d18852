/*
 * Implements a labelled dropdown editor: a flat button shows the chosen option's name, and
 * clicking it or releasing a key pops up a context menu built from a DataTable. The rows come from
 * a supplied delegate, or else from the database through a stored procedure name or SQL text with
 * parameters. Value changes flow through Dispatch as ComboAction steps. Setting a value before any
 * options exist records the requested code and starts a fetch, and the fetched step then binds
 * that code or the default option. BindSelectedItem is the one place that sets the button text and
 * raises aaItemChanged, and it marshals to the UI thread when needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Controls.Dropdown;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static System.Collections.Specialized.BitVector32;


namespace PrineVo.Controls
{
    /// <summary>
    /// Makes aaItemChanged the event the forms designer wires up when the control is
    /// double-clicked.
    /// </summary>
    [DefaultEvent("aaItemChanged")]
    public class DropdownEditor : BaseEditor
    {
        Func<DataTable> FetchTable;
        /// <summary>
        /// Code most recently requested through SetValue or bound by BindSelectedItem. It survives
        /// while options load so OnDataFetched can look it up, and it is reset to "" when nothing
        /// is bound.
        /// </summary>
        String CurrentStateValue = null;
        /// <summary>
        /// Set when a value arrives before options exist. It makes OnDataFetched rebind even if an
        /// item is already selected, and BindSelectedItem clears it.
        /// </summary>
        bool CurrentPendingSetValue = false;
        Dictionary<String, String> ObsParamsMap = new Dictionary<String, String>();
        Dropdown.ComboAction CurrentState = Dropdown.ComboAction.NA;
        /// <summary>
        /// Loaded options keyed by Code. A later row with the same code replaces the earlier entry,
        /// and entries are not removed when the menu is rebuilt.
        /// </summary>
        Dictionary<String, DropDownOption> Options = new Dictionary<string, DropDownOption>();
        const int LabelBoxWidth = 73;
        /// <summary>
        /// Area of the drawn input frame, computed in SetControlLocation. It stays empty until
        /// layout runs, and OnPaint skips the border while its size is zero.
        /// </summary>
        Rectangle editorFrame = Rectangle.Empty;
        SqlParams sqlParams = new SqlParams();
        bool IsSQL = false;
        private FlatContextMenuStrip ctmOptions;
        private FontAwesome.Sharp.IconButton btnSelected;
        private IContainer components = null;

        int PendingChanges = 0;
        DropDownOption selectedItem = null;
        public DropdownEditor()
        {
            InitializeComponent();
            btnSelected.BackColor = Color.Transparent;
            btnSelected.UseVisualStyleBackColor = false;
            btnSelected.FlatAppearance.BorderSize = 0;
            btnSelected.FlatAppearance.BorderColor = Color.White;
            btnSelected.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btnSelected.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btnSelected.IconSize = 16;
            btnSelected.IconColor = EditorFrame.IconColor;
            btnSelected.Padding = new Padding(2, 0, 2, 0);
            // Repaints only the frame area on focus changes, so OnPaint redraws the border in its
            // focused or unfocused colour.
            btnSelected.GotFocus += (s, e) => Invalidate(editorFrame);
            btnSelected.LostFocus += (s, e) => Invalidate(editorFrame);
        }

        // Define the custom event
        public event EventHandler aaItemChanged;

        /// <summary>
        /// Releases the maps and the fetch delegate and sets Options to null. Dispatch checks
        /// IsDisposed so that later steps never dereference it.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (ObsParamsMap != null)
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
            // The menu items carry their option in Tag, set in DoLoadData. An item without one
            // binds null, which clears the selection.
            DropDownOption item = e.ClickedItem.Tag as DropDownOption;
            BindSelectedItem(item); 
        }



        private void iconButton1_Click(object sender, EventArgs e)
        {
            // First click loads options synchronously before the menu shows, so the menu is not
            // empty when no fetch has run yet.
            if (Options.Count <= 0) DoLoadData();
            ctmOptions.Show(btnSelected, btnSelected.Location);
        }

        private void DropdownEditor_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Any key released while the control has focus opens the option menu.
        /// </summary>
        private void DropdownEditor_KeyUp(object sender, KeyEventArgs e)
        {
            ctmOptions.Show(btnSelected, btnSelected.Location);
        }






        public bool IsEmpty => string.IsNullOrEmpty(SelectedValue);

        public DropDownOption SelectedItem => selectedItem;

        [DefaultValue("")]
        public String SelectedValue
        {
            get
            {
                // Returns the bound option's code, or "" when nothing is bound, so IsEmpty is true
                // exactly when no option is selected.
                return selectedItem == null ? "" : selectedItem.Code;
            }
            set { SetValue(value); }
        }

        protected override void OnLabelChanged()
        {
            Invalidate();
        }

        private Rectangle GetLabelBounds()
        {
            // A non-positive configured label width falls back to 73 px. The label box starts 2 px
            // down and spans the rest of the height.
            int labelWidth = _aaLabelWidth > 0 ? _aaLabelWidth : LabelBoxWidth;
            return new Rectangle(0, 2, labelWidth, Math.Max(0, Height - 2));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawEditorLabel(e.Graphics, GetLabelBounds(), TextFormatFlags.Default, Color.Empty);

            // No border is drawn until SetControlLocation has produced a non-empty frame.
            if (editorFrame.Width > 0 && editorFrame.Height > 0)
            {
                Color borderColor = EditorTextBox.FrameBorderColor(btnSelected.Focused);
                EditorFrame.Draw(e.Graphics, editorFrame, Color.White, borderColor, Color.Empty, 1f);
            }
        }
        protected override void OnSetAllowEdit(Boolean value)
        {
            btnSelected.Enabled = value;
        }

        /// <summary>
        /// Reading returns the displayed option name, but writing treats the string as a code and
        /// routes it through SetValue.
        /// </summary>
        public override String Text { get => btnSelected.Text; set => SelectedValue = value; }



        public override object GetValue()
        {
            string val = SelectedValue;
            // Because of the second test, any non-empty string counts, including whitespace. With
            // no selection the result is DBNull.Value when aaAllowNull is set, otherwise "".
            bool has = !string.IsNullOrWhiteSpace(val) || !string.IsNullOrEmpty(val);
            if (has)
            {
                return val;
            }
            else
            {
                if (aaAllowNull)
                {
                    return DBNull.Value;
                }
                return val;
            }
        }

        /// <summary>
        /// Places the frame below the label or to its right and keeps both dimensions at least 20
        /// px. For example, Width 285, Height 25 and label width 84 give a side-by-side frame of
        /// (84,0,200,24), and the button gets (86,0,196,25).
        /// </summary>
        protected override void SetControlLocation()
        {

            Rectangle frame;
            int requiredHeight;
            if (LabelHorizontal)
            {
                int labelBottom = GetLabelBounds().Bottom;
                frame = new Rectangle(
                    0,
                    labelBottom,
                    Math.Max(20, Width - 1),
                    Math.Max(20, Height - labelBottom - 1));
                requiredHeight = Math.Max(frame.Height, Height - labelBottom);
            }
            else
            {
                int frameHeight = Math.Max(20, Height - 1);
                frame = new Rectangle(
                    _aaLabelWidth,
                    0,
                    Math.Max(20, Width - _aaLabelWidth - 1),
                    frameHeight);
                requiredHeight = Math.Max(frame.Height, Height);
            }
            editorFrame = frame;

            // The button is inset 2 px on each side inside the frame, is at least 10 px wide, and
            // takes the full required height.
            btnSelected.SetBounds(
                frame.Left + 2,
                frame.Top,
                Math.Max(10, frame.Width - 4),
                requiredHeight);
            Invalidate();
        }

        public override void SetValue(object value)
        {
            // A null value becomes "", so later dictionary lookups never receive a null key.
            Dispatch(new ComboActionEventArgs { Action = Dropdown.ComboAction.SetValue, Value = value == null ? "" : value.ToString() });
        }
        public override void OnNewItem(FormEntityEventArgs e)
        {

            EnableControl(true);
            // Without options, the fetch step later binds the default because CurrentStateValue is
            // empty or nothing is bound. With options, the default option is bound at once, and if
            // none is marked default the previous selection stays.
            if (Options.Count <= 0)
            {
                Dispatch(new ComboActionEventArgs { Action = Dropdown.ComboAction.DataFetching });
            }
            else
            {
                DropDownOption sel = Options.Values.Where(o => o.Default).FirstOrDefault();
                if (sel != null)
                {
                    BindSelectedItem(sel);
                }
            }

        }

        public override void OnViewItem(FormEntityEventArgs e)
        {
            EnableControl(false);
            // Shows the record's field value read-only. The code goes through SetValue, so it may
            // bind only after a fetch completes.
            String v = Field.GetValue(e).ToText("");
            this.SelectedValue = v;
        }




        public override void OnAfterSave(FormEntityEventArgs e)
        {
            EnableControl(false);
        }
        public override void OnEditItem(FormEntityEventArgs e)
        {
            EnableControl(true);
            String v = Field.GetValue(e).ToText("");
            SelectedValue = v;
        }


        public void EnableControl(Boolean edit)
        {

            // Editing still respects allowEdit, so a read-only editor stays disabled even in edit
            // mode.
            if (edit)
            {
                btnSelected.Enabled = allowEdit;
            }
            else
            {
                btnSelected.Enabled = false;
            }
        }

        public DropdownEditor AddStore(String strStoreName)
        {
            sqlParams.StoreName = strStoreName;
            return this;
        }

        public DropdownEditor AddSQL(String sql)
        {
            // Stores the SQL text in the same StoreName slot. IsSQL then makes DoLoadData run it
            // as a query instead of a stored procedure.
            sqlParams.StoreName = sql;
            IsSQL = true;
            return this;
        }

        public DropdownEditor WithFetchTable(Func<DataTable> func)
        {
            this.FetchTable = func;
            return this;
        }

        public DropdownEditor AddParams(String paramName, SqlDbType dbType, Object value)
        {
            // An unchanged value is ignored. A change is added without refetching, unlike
            // UpdateParam.
            var it = sqlParams.ParamValue(paramName);
            if (Object.Equals(it, value))
            {
                return this;
            }

            sqlParams.Add(paramName, dbType, value);
            PendingChanges++;
            return this;
        }

        public DropdownEditor UpdateParam(String paramName, Object value)
        {
            var it = sqlParams.ParamValue(paramName);
            if (Object.Equals(it, value))
            {
                return this;
            }

            // Updating a parameter to a new value reloads the options immediately through a
            // DataFetching step.
            sqlParams.UpdateParam(paramName, value);
            PendingChanges++;
            Dispatch(new ComboActionEventArgs { Action = Dropdown.ComboAction.DataFetching });
            return this;
        }



        private void Dispatch(ComboActionEventArgs e)
        {
            // Handlers use Options, which OnDispose sets to null, so a step arriving after
            // disposal returns early.
            if (this.IsDisposed)
            {
                return;
            }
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





        private ComboAction OnSetValueAction(ComboActionEventArgs e)
        {
            CurrentStateValue = e.Value;
            CurrentState = e.Action;
            // Before options exist, the value is parked as pending and a fetch is started.
            // OnDataFetched then binds it.
            if (Options.Count <= 0)
            {
                CurrentPendingSetValue = true;
                Dispatch(new ComboActionEventArgs { Action = Dropdown.ComboAction.DataFetching });
                return CurrentState;
            }
            // A code that is not among the options binds null, which clears the button and resets
            // CurrentStateValue.
            Options.TryGetValue(CurrentStateValue, out var sel);
            BindSelectedItem(sel);
            return CurrentState;
        }

        private void OnDataFetching(ComboActionEventArgs e)
        {
            CurrentState = e.Action;

            // Loading and the follow-up DataFetched step run through Utils.Run. The UI updates
            // they cause are marshalled with Invoke when InvokeRequired is true.
            Utils.Run(() =>
            {
                DoLoadData(true);
                Dispatch(new ComboActionEventArgs { Action = Dropdown.ComboAction.DataFetched });

            });



        }

        private ComboAction OnDataFetched(ComboActionEventArgs e)
        {
            CurrentState = e.Action;
            // Rebinds only when nothing is selected or a SetValue is pending. An empty requested
            // code picks the first option marked Default. For example, SetValue("A") before
            // loading leads to a fetch and then binds option "A", or clears the selection if "A"
            // is absent.
            if (selectedItem == null || CurrentPendingSetValue)
            {
                DropDownOption sel = null;
                if (string.IsNullOrEmpty(CurrentStateValue))
                {
                    sel = Options.Values.Where(o => o.Default).FirstOrDefault();
                }
                else
                {
                    Options.TryGetValue(CurrentStateValue, out sel);
                }

                BindSelectedItem(sel);
            }
            return CurrentState;
        }
        private void BindSelectedItem(DropDownOption sel)
        {
            CurrentPendingSetValue = false;
            selectedItem = sel;
            // Clearing the selection updates the text but does not raise aaItemChanged. Only a
            // non-null binding raises it.
            if (selectedItem == null)
            {
                CurrentStateValue = "";
                // Called from the load path as well as the UI, so control updates go through
                // Invoke when off the UI thread.
                if (btnSelected.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => btnSelected.Text = ""));
                }
                else
                {
                    btnSelected.Text = "";
                }
            }
            else
            {
                CurrentStateValue = selectedItem.Code;
                if (btnSelected.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        btnSelected.Text = selectedItem.Name;
                        btnSelected.ForeColor = selectedItem.Color;
                        aaItemChanged?.Invoke(this, EventArgs.Empty);
                    }));
                }
                else
                {
                    btnSelected.Text = selectedItem.Name;
                    btnSelected.ForeColor = selectedItem.Color;
                    aaItemChanged?.Invoke(this, EventArgs.Empty);
                }


            }
        }
        /// <summary>
        /// Only records the action and value. It does not bind an option or touch the button.
        /// </summary>
        private ComboAction OnSelectionChanged(ComboActionEventArgs e)
        {
            CurrentState = e.Action;
            CurrentStateValue = e.Value;

            return CurrentState;
        }






        private void DoLoadData(Boolean force = false)
        {
            DataTable table = null;
            // 1.  first try fetch thru fetchTable.

            if (FetchTable != null)
            {
                // A throwing delegate is logged and leaves table null, so the menu is rebuilt
                // empty.
                try
                {
                    table = FetchTable?.Invoke();
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] failed to invoke fetch: {1}", Name, ex.Message);

                }
            }
            else if (!sqlParams.IsEmpty) //2.  if not define fetch. use sqlParams to fetch locally
            {
                // load from db
                object[] cmdParams = sqlParams.ToSqlArgs("", CurrentStateValue).ToArray();

                // IsSQL chooses between a text query and a stored procedure call on the same
                // StoreName. The parameters come from sqlParams together with the current
                // requested code.
                if (IsSQL)
                {
                    if (force)
                    {
                        table = Db.QueryReturnTable(sqlParams.StoreName, cmdParams);

                    }
                    else
                    {
                        table = Db.QueryReturnTable(sqlParams.StoreName, cmdParams);
                    }
                }
                else
                {
                    if (force)
                    {
                        table = Db.FetchTable(sqlParams.StoreName, cmdParams);
                    }
                    else
                    {
                        table = Db.FetchTable(sqlParams.StoreName, cmdParams);
                    }
                }
            }

            // Rebuilds the menu on the UI thread. With a null table, such as no source or a failed
            // fetch, the menu ends up empty.
            MethodInvoker fill = () =>
            {
            ctmOptions.Items.Clear();

            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Each row maps columns Code, Name, MaMau (parsed as a colour), MacDinh (the
                    // Default flag) and GhiSo into an option.
                    string colorName = CoreCols.GetString("MaMau", row);
                    DropDownOption opt = new DropDownOption
                    {
                        Code = CoreCols.GetString("Code", row),
                        Name = CoreCols.GetString("Name", row),
                        Color = FlatColors.ParseColor(colorName),
                        Default = CoreCols.GetBool("MacDinh", row),
                        GhiSo = CoreCols.GetBool("GhiSo", row)
                    };

                    // Keyed by code so SetValue and OnDataFetched can look up the option.
                    Options[opt.Code] = opt;
                    ToolStripMenuItem item = new ToolStripMenuItem();
                    item.Font = FlatGlobalLayout.DefaultTextFont;
                    item.ForeColor = opt.Color;
                    item.Name = Name + "_sub_" + opt.Color.ToString();
                    item.Size = new Size(155, 24);
                    item.Text = opt.Name;
                    item.Tag = opt;
                    ctmOptions.Items.Add(item);
                }
            }
            };
            // DoLoadData can run through Utils.Run, so the fill is marshalled with Invoke when
            // InvokeRequired is true.
            if (InvokeRequired)
            {
                this.Invoke(fill);
            }
            else
            {
                fill();
            }
        }
        private void DropdownEditor_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {

            }
        }


        /// <summary>
        /// Disposes the designer container, which owns the context menu created in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctmOptions = new FlatContextMenuStrip(this.components);
            this.btnSelected = new FontAwesome.Sharp.IconButton();
            this.SuspendLayout();
            // 
            // ctmOptions
            // 
            this.ctmOptions.BackColor = Color.White;
            this.ctmOptions.FlatMenuButtonOwner = false;
            this.ctmOptions.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctmOptions.UseCustomStyle = true;
            this.ctmOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ctmOptions.Name = "ctmOptions";
            this.ctmOptions.ShowImageMargin = false;
            this.ctmOptions.Size = new System.Drawing.Size(36, 4);
            this.ctmOptions.TabStop = true;
            this.ctmOptions.ItemClicked += new ToolStripItemClickedEventHandler(this.ctmOptions_ItemClicked);
            // 
            // btnSelected
            // 
            this.btnSelected.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.btnSelected.FlatAppearance.BorderColor = Color.FromArgb(153, 153, 153);
            this.btnSelected.FlatAppearance.BorderSize = 1;
            this.btnSelected.FlatStyle = FlatStyle.Flat;
            this.btnSelected.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.btnSelected.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.btnSelected.IconColor = Color.DeepSkyBlue;
            this.btnSelected.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSelected.IconSize = 20;
            this.btnSelected.ImageAlign = ContentAlignment.MiddleRight;
            this.btnSelected.Location = new Point(84, 0);
            this.btnSelected.Margin = new Padding(0);
            this.btnSelected.Name = "btnSelected";
            this.btnSelected.Size = new Size(196, 25);
            this.btnSelected.TabIndex = 6;
            this.btnSelected.TextAlign = ContentAlignment.MiddleLeft;
            this.btnSelected.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnSelected.UseVisualStyleBackColor = true;
            this.btnSelected.Click += new EventHandler(this.iconButton1_Click);
            // 
            // DropdownEditor
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ContextMenuStrip = this.ctmOptions;
            this.Controls.Add(this.btnSelected);
            this.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.MinimumSize = new Size(0, 24);
            this.Name = "DropdownEditor";
            this.Size = new Size(285, 25);
            this.Load += new EventHandler(this.DropdownEditor_Load);
            this.KeyDown += new KeyEventHandler(this.DropdownEditor_KeyDown);
            this.KeyUp += new KeyEventHandler(this.DropdownEditor_KeyUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
    /// <summary>
    /// One selectable row: Code is the key and stored value, Name is the menu and button text,
    /// Color is its fore colour, and Default marks the option bound when no code is requested.
    /// </summary>
    [Serializable]
    public class DropDownOption
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
        public bool Default { get; set; }
        public bool GhiSo { get; set; }
    }
}
