/*
 * Provides a text box with a drop-down list of matching rows. Typing fetches rows through
 * Db.FetchTable, using the procedure name and parameters set by WithStore and WithParm, then
 * filters them by code prefix or name substring and shows them in a grid that floats on the parent
 * form beneath the box. At load the grid is moved onto the form and SetLocationGrid positions it.
 * ResizeGrid sizes and refills it from either the whole loaded table or the last filtered rows,
 * and SetFirstShowGrid opens it. Enter or a click copies the chosen row's code and name into the
 * text through the aaDisplayValue template, and a timer started when the box loses focus hides the
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using PrineVo.Controls.Dropdown;
using PrineVo.Controls;

namespace PrineVo
{
    public partial class AdaAutoCompleteTextBox : BaseEditor
    {
        /// <summary>Older name of Label (the caption beside the editor).</summary>
        [System.ComponentModel.Browsable(false)]
        public string aaLabel { get { return Label; } set { Label = value; } }

        #region "Class Variable"
        private TextBox txt;
        private Timer Timer1;
        /// <summary>
        /// Height in pixels used per list row, matching the RowTemplate height; ResizeGrid sizes
        /// the list from it.
        /// </summary>
        private static readonly int ROW_HEIGHT =24;
        /// <summary>
        /// Created by InitializeComponent but never added to this control's Controls; Load adds it
        /// to the parent form so it can extend past this control's 24-pixel height.
        /// </summary>
        private global::MetroFramework.Controls.MetroGrid g;
        private Label lblLabel;

        /// <summary>
        /// True until aaLoadData is given a table with any non-string column; nothing sets it back
        /// to true, so every later assignment takes the import path.
        /// </summary>
        private bool flagString;

        /// <summary>
        /// Schema-only clone of the loaded table that ResizeGrid empties and refills with the rows
        /// currently shown; the grid is bound to it while the list is open.
        /// </summary>
        private DataTable dtTemp;
        /// <summary>
        /// Result of the last Code/Name filter; null until the first filter runs and set from then
        /// on, so ResizeGrid afterwards lays out these rows rather than the whole table.
        /// </summary>
        private DataRow[] drTemp;
        /// <summary>
        /// Full set of rows last loaded, either through aaLoadData or replaced wholesale by
        /// GetSourceSync.
        /// </summary>
        private DataTable _aaLoadData;
        public delegate void aaKeyDownHandler(object sender, KeyEventArgs e);
        /// <summary>
        /// Raised after a row is chosen with Enter, whether from the open list or from a single
        /// search match.
        /// </summary>
        public event aaKeyDownHandler aaKeyDown;
        public delegate void aaKeyUpHandler(object sender, KeyEventArgs e);
        /// <summary>
        /// Forwarded on every key release in the box, after the Enter-to-next-control handling.
        /// </summary>
        public event aaKeyUpHandler aaKeyUp;
        public delegate string aaPrepareTextSearch(string s);
        /// <summary>
        /// When subscribed, turns the typed text into the search value passed to the fetch; with
        /// several handlers the last one's return value is used.
        /// </summary>
        public event aaPrepareTextSearch PrepareTextSearch;
        /// <summary>
        /// Procedure name and parameters shared by WithStore, WithParm and GetSourceSync.
        /// </summary>
        private SqlParams sqlParams = new SqlParams();
        /// <summary>
        /// Widths of the columns after Name, as strings parsed to integers; an empty list means the
        /// grid keeps its own widths.
        /// </summary>
        public List<string> aaListColWidth { get; set; } = new List<string>();
        #endregion

        #region "Constructor"
        public AdaAutoCompleteTextBox()
        {
            // Hooked before InitializeComponent, so the size set there already lays out the text
            // box, which is created earlier in that method.
            this.Resize += new System.EventHandler(AdaAutoComplateTextBox_Resize);
            InitializeComponent();
            dtTemp = new DataTable();
            _aaLoadData = new DataTable();
            // Defaults: a "code-name" display, at most 8 visible list rows, a 150-pixel code
            // column, a 250-pixel name column, and filtering on every text change.
            aaDisplayValue = "Code-Name";
            aaTopSelect = 8;
            aaColWidth = 150;
            aaValueCode = string.Empty;
            aaValueName = string.Empty;
            aaNameWidth = 250;
            aaAutoFilter = true;
            flagString = true;
            aaField3 = string.Empty;
            // Deferred to Load because FindForm needs this control to already sit on a form.
            this.Load += AdaAutoCompleteTextBox_Load;
        }
        private void AdaAutoCompleteTextBox_Load(object sender, EventArgs e)
        {
            try
            {
                // If the control is not on a form, FindForm returns null and the exception is
                // logged, leaving the list unattached.
                this.FindForm().Controls.Add(g);
                SetLocationGrid();
                g.Visible = false;
                g.BackgroundColor = FlatColors.GridAlternate;
                txt.BackColor = Color.White;
                AdaAutoComplateTextBox_Resize(this, null);
                ResizeGrid();
            }
            catch (Exception ex)
            {
                LogError(ex); 
            }
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// Name of the parameter that carries the typed text to the fetch in GetSourceSync.
        /// </summary>
        [Category("aaSync")]
        public string aaParaNameFilter { get; set; }
        /// <summary>
        /// Code and name of the last chosen row, set on Enter or click; typing alone does not
        /// change them.
        /// </summary>
        public string aaValueCode { get; set; }
        public string aaValueName { get; set; }
        public int aaColWidth { get; set; }
        public int aaNameWidth { get; set; }
        /// <summary>
        /// Template for the text shown after a choice: it is lower-cased, then "code" and "name"
        /// are replaced by the chosen values.
        /// </summary>
        public string aaDisplayValue { get; set; }
        /// <summary>
        /// True when the box has no text, regardless of aaValueCode.
        /// </summary>
        public bool IsEmpty { get { return string.IsNullOrEmpty(this.aaText); } }

        /// <summary>
        /// Text and aaText both read and write the inner box, so assigning either raises
        /// TextChanged and may run a search.
        /// </summary>
        public override string Text
        {
            get { return txt.Text; }
            set { txt.Text = value; }
        }
        public string aaText
        {
            get { return txt.Text; }
            set { txt.Text = value; }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterEqual { get; set; }
        /// <summary>
        /// Maximum list rows shown before the list scrolls; ResizeGrid caps the list height at this
        /// many rows.
        /// </summary>
        public int aaTopSelect { get; set; }
        /// <summary>
        /// Columns passed to the search filters that Enter builds when automatic filtering is off.
        /// </summary>
        private List<string> FilterCols = new List<string>() { "Code", "Name" };
        public DataTable aaLoadData
        {
            get { return _aaLoadData; }
            set
            {
                // Any column whose type is not string switches the control permanently to the
                // import path below; a null value throws here.
                for (int i = 0; i <= value.Columns.Count - 1; i++)
                {
                    if (value.Columns[i].DataType != typeof(System.String))
                    {
                        flagString = false;
                        break;
                    }
                }
                if (!flagString)
                {
                    for (int i = 0; i <= value.Columns.Count - 1; i++)
                    {
                        // Adds only the columns missing by name; existing columns are kept,
                        // including ones absent from the new table.
                        if (_aaLoadData.Columns.IndexOf(value.Columns[i].ColumnName) == -1) DataUtil.AddColumn(_aaLoadData, value.Columns[i].ColumnName);
                    }
                    _aaLoadData.Clear();
                    foreach (DataRow dr in value.Rows)
                    {
                        // ImportRow matches values to columns by name, so the import fills the
                        // columns added above.
                        _aaLoadData.ImportRow(dr);
                    }
                }
                else
                {
                    _aaLoadData.Clear();
                    // All-string tables are copied whole, replacing the table object; the Clear
                    // before it only empties the old instance.
                    _aaLoadData = value.Copy();
                }
                this.g.DataSource = _aaLoadData;
                // dtTemp gets the new schema with no rows, ready for ResizeGrid to fill.
                dtTemp = value.Clone();
                ResizeGrid();
            }
        }
        private bool _hideLabel = true;
        public override int aaLabelWidth
        {
            get { return base.aaLabelWidth; }
            set
            {
                // A width below 5 sets _hideLabel directly, skipping the visibility update done by
                // the HideLabel setter; ResizeGrid and OnLabelChanged apply it later.
                base.aaLabelWidth = value;
                if (value < 5)
                {
                    _hideLabel = true;
                }
                AdaAutoComplateTextBox_Resize(this, null);
            }
        }
        [DefaultValue(true)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool HideLabel
        {
            get { return _hideLabel; }
            set
            {
                // An unchanged value returns early, so no relayout happens.
                if (_hideLabel == value) return;
                _hideLabel = value;
                lblLabel.Visible = !HideLabel && aaLabelWidth > 0;               
                AdaAutoComplateTextBox_Resize(this, null);
                // The list's x position depends on the visible label width, so the list is moved
                // and resized too.
                SetLocationGrid();
                ResizeGrid();
            }
        }

        /// <summary>
        /// Offset of the text box and the list from the control's left edge; zero while the label
        /// is hidden.
        /// </summary>
        int VisibleLabelWidth => HideLabel ? 0 : aaLabelWidth;
        /// <summary>
        /// Declared with new, so code holding a BaseEditor reference reaches the base member, not
        /// this one.
        /// </summary>
        public new Color aaForeColor
        {
            get { return txt.ForeColor; }
            set { txt.ForeColor = value; }
        }
        public new Font aaFont
        {
            get { return txt.Font; }
            set { txt.Font = value; }
        }
        public bool aaAutoFilter { get; set; }
        /// <summary>
        /// Third column of the chosen row, set only when the list has at least three columns.
        /// </summary>
        public string aaField3 { get; protected set; }
        // Older designer properties (aa* names): label colour, select-on-entry, a fresh query for
        // every change of the text, and the extra columns 3 to 5 of the list.
        private bool selectAllFocus;
        /// <summary>
        /// Keeps the Enter handler from being added more than once, however often aaSelectAllFocus
        /// is set to true; setting it to false leaves the handler in place but inert.
        /// </summary>
        private bool selectAllHooked;
        /// <summary>
        /// Visibility of list columns 3, 4 and 5, in that order; index i maps to grid column i + 2.
        /// </summary>
        private readonly bool[] showFields = { true, true, true };

        [Category("Behavior")]
        public Color aaForeColorLabel
        {
            get { return lblLabel.ForeColor; }
            set { lblLabel.ForeColor = value; }
        }

        /// <summary>Entering the box selects its whole text.</summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool aaSelectAllFocus
        {
            get { return selectAllFocus; }
            set
            {
                selectAllFocus = value;
                if (value && !selectAllHooked)
                {
                    selectAllHooked = true;
                    // Deferred, so the mouse click that gave the focus does not undo the selection.
                    txt.Enter += (s, e) => { if (selectAllFocus && IsHandleCreated) BeginInvoke((MethodInvoker)txt.SelectAll); };
                }
            }
        }

        /// <summary>
        /// On: every change of the text while the list is open asks the stored procedure again
        /// (aaParaNameFilter carries the text); off: the rows fetched first are filtered.
        /// </summary>
        [Category("aaSync")]
        [DefaultValue(false)]
        public bool aaFilterSync { get; set; }

        /// <summary>Shows the third column of the list (the value read as aaField3).</summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool aaShowField3 { get { return showFields[0]; } set { showFields[0] = value; } }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool aaShowField4 { get { return showFields[1]; } set { showFields[1] = value; } }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool aaShowField5 { get { return showFields[2]; } set { showFields[2] = value; } }

        /// <summary>Hides the columns 3 to 5 of the list that aaShowField3/4/5 turn off.</summary>
        private void ApplyShowFields()
        {
            // Entries whose column does not exist are skipped, so a two-column list is untouched.
            for (int i = 0; i < showFields.Length; i++)
            {
                if (g.Columns.Count > i + 2) g.Columns[i + 2].Visible = showFields[i];
            }
        }
        #endregion

        #region "MethodParent" 
        private void SetLocationGrid()
        {
            try
            {
                // Adds up the Location of this control and of each parent below the form, giving a
                // position in the form's client area, where the list lives.
                int x = this.Location.X;
                System.Drawing.Point p = this.Location;
                int y = this.Location.Y;
                Control c = this;
                // A control outside any form reaches a null Parent and throws; checked addition
                // throws on overflow. Both are caught and logged, leaving the list where it was.
                while (!(c.Parent is Form))
                {
                    x = checked(x + c.Parent.Location.X);
                    p = c.Parent.Location;
                    y = checked(y + p.Y);
                    c = c.Parent;
                }
                // Places the list just under the box, aligned with it: this control at (10, 20)
                // inside a panel at (100, 50), with the label hidden and a height of 24, gives
                // (110, 94).
                p = new Point(x + VisibleLabelWidth, y + this.Height);
                g.Location = p;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        protected override void OnLabelChanged()
        {
            // label comes from BaseEditor; visibility follows the same rule as in the HideLabel
            // setter.
            this.lblLabel.Text = label;
            lblLabel.Visible = !HideLabel && aaLabelWidth > 0;
        }
        #endregion

        #region "Method"
        /// <summary>
        /// Refills dtTemp and sizes the list from the whole loaded table when no filter has run,
        /// otherwise from the last filter result, and hides the list when that result is empty.
        /// Height is 25 pixels per row (two rows get 52), capped at aaTopSelect rows: with the
        /// default 8, 8 × 24 + 8 = 200. Does nothing until the grid has columns.
        /// </summary>
        private void ResizeGrid()
        {
            try
            {
                lblLabel.Visible = !HideLabel && aaLabelWidth > 0;
                // Emptied first so each call shows only the current rows, never an accumulation.
                dtTemp.Rows.Clear();
                List<string> colWidth = aaListColWidth;
                if (g.Columns.Count > 0)
                {
                    // No filter yet and fewer rows than aaTopSelect: every row fits, so only a
                    // horizontal scroll bar is needed.
                    if (this.drTemp is null & aaLoadData.Rows.Count < aaTopSelect)
                    {
                        g.ScrollBars = ScrollBars.Horizontal;
                        g.Height = Convert.ToInt32(Microsoft.VisualBasic.Interaction.IIf(aaLoadData.Rows.Count == 2, ROW_HEIGHT * aaLoadData.Rows.Count + 4, aaLoadData.Rows.Count * ROW_HEIGHT + aaLoadData.Rows.Count));
                        g.Columns[0].Width = aaColWidth + 3;
                        int ListWidth = 0;
                        for (int i = 2; i < g.Columns.Count; i++)
                        {
                            // Column i from the third column on keeps its current width when the
                            // width list is empty, takes the first entry when there are fewer than
                            // i entries, and otherwise takes entry i - 1. With entries
                            // {"80","90"}, column 2 gets 90 and column 3 gets 80. A non-numeric
                            // entry throws and is logged.
                            int wdt = colWidth.Count == 0 ? g.Columns[i].Width : colWidth.Count < i ? int.Parse(colWidth[0]) : int.Parse(colWidth[i - 1]);
                            g.Columns[i].Width = wdt;
                            ListWidth += wdt;
                        }
                        // Widens Name to aaNameWidth when the space left in the control after the
                        // label, the code column and the extra columns is smaller than that.
                        if (this.Width - VisibleLabelWidth - aaColWidth - ListWidth < aaNameWidth) g.Columns[1].Width = aaNameWidth;
                        for (int i = 0; i <= aaLoadData.Rows.Count - 1; i++)
                        {
                            dtTemp.ImportRow(aaLoadData.Rows[i]);
                        }
                        // Rebinding to dtTemp replaces the full-table binding set by aaLoadData or
                        // GetSourceSync.
                        g.DataSource = dtTemp;
                    }
                    else if (this.drTemp is null & aaLoadData.Rows.Count >= aaTopSelect)
                    {
                        if (aaLoadData.Rows.Count < aaTopSelect) return;
                        g.ScrollBars = ScrollBars.Both;
                        g.Columns[0].Width = aaColWidth + 3;
                        int ListWidth = 0;
                        for (int i = 2; i < g.Columns.Count; i++)
                        {
                            int wdt = colWidth.Count == 0 ? g.Columns[i].Width : colWidth.Count < i ? int.Parse(colWidth[0]) : int.Parse(colWidth[i - 1]);
                            g.Columns[i].Width = wdt;

                            ListWidth += wdt;
                        }
                        if (this.Width - VisibleLabelWidth - aaColWidth - ListWidth < aaNameWidth) g.Columns[1].Width = aaNameWidth;
                        // Scrolling list, capped at aaTopSelect rows.
                        g.Height = ROW_HEIGHT * aaTopSelect + aaTopSelect;
                        for (int i = 0; i <= aaLoadData.Rows.Count - 1; i++)
                        {
                            dtTemp.ImportRow(aaLoadData.Rows[i]);
                        }
                        g.DataSource = dtTemp;
                    }
                    else
                    {
                        // Filtered branch: the same layout rules, applied to the matched rows
                        // only.
                        if (drTemp.Length != 0 && drTemp.Length < aaTopSelect)
                        {
                            this.g.Height = Convert.ToInt32(Microsoft.VisualBasic.Interaction.IIf(drTemp.Length == 2, ROW_HEIGHT * drTemp.Length + 4, ROW_HEIGHT * drTemp.Length + drTemp.Length));
                            g.Columns[0].Width = aaColWidth + 3;

                            int ListWidth = 0;
                            for (int i = 2; i < g.Columns.Count; i++)
                            {
                                int wdt = colWidth.Count == 0 ? g.Columns[i].Width : colWidth.Count < i ? int.Parse(colWidth[0]) : int.Parse(colWidth[i - 1]);
                                g.Columns[i].Width = wdt;
                                ListWidth = ListWidth + wdt;
                            }
                            if (this.Width - VisibleLabelWidth - aaColWidth - ListWidth < aaNameWidth) g.Columns[1].Width = aaNameWidth;
                            this.g.ScrollBars = ScrollBars.Horizontal;
                            for (int i = 0; i <= drTemp.Length - 1; i++)
                            {
                                dtTemp.ImportRow(drTemp[i]);
                            }
                            g.DataSource = dtTemp;
                        }
                        else if ((drTemp.Length != 0 && drTemp.Length >= aaTopSelect))
                        {
                            g.Height = ROW_HEIGHT * aaTopSelect + aaTopSelect;
                            g.Columns[0].Width = aaColWidth + 3;
                            int ListWidth = 0;
                            for (int i = 2; i < g.Columns.Count; i++)
                            {
                                int wdt = colWidth.Count == 0 ? g.Columns[i].Width : colWidth.Count < i ? int.Parse(colWidth[0]) : int.Parse(colWidth[i - 1]);
                                g.Columns[i].Width = wdt;
                                ListWidth = ListWidth + wdt;
                            }
                            if (this.Width - VisibleLabelWidth - aaColWidth - ListWidth < aaNameWidth) g.Columns[1].Width = aaNameWidth;

                            this.g.ScrollBars = ScrollBars.Both;
                            for (int i = 0; i <= drTemp.Length - 1; i++)
                            {
                                dtTemp.ImportRow(drTemp[i]);
                            }
                            g.DataSource = dtTemp;
                        }
                        else if (drTemp.Length == 0)
                        {
                            // No matches: the list is hidden and collapsed to zero height.
                            g.Visible = false;
                            g.Height = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex); 
            }
        }

        /// <summary>
        /// Fixed settings applied before the list is first shown: 24-pixel rows, code and name
        /// widths, no headers, then the column visibility from aaShowField3/4/5. Returns without
        /// changes when nothing is bound or there are no rows.
        /// </summary>
        private void SetupforGrid()
        {
            try
            {
                if (g.DataSource is null || g.Rows.Count == 0) return;
                g.RowTemplate.Height = ROW_HEIGHT;
                g.Columns[0].Width = aaColWidth;

                if (this.Width - VisibleLabelWidth - aaColWidth < aaNameWidth)
                {
                    g.Columns[1].Width = aaNameWidth;
                }
                PrineVo.Controls.Dropdown.SydaraComboDropdown.SetupGrid(g);
                // Later ResizeGrid calls replace this scroll bar setting according to the row
                // count.
                g.ScrollBars = ScrollBars.Vertical;
                g.RowHeadersVisible = false;
                g.ColumnHeadersVisible = false;
                ApplyShowFields();
            }
            catch (Exception ex)
            {
                LogError(ex); 
            }

        }

        private void HideGrid()
        {
            g.Visible = false;
        }

        /// <summary>
        /// Opens the list: setup, placement and column widths, then ResizeGrid to fill the rows;
        /// the list is made visible only after sizing.
        /// </summary>
        private void SetFirstShowGrid()
        {
            try
            {
                if (g.DataSource is null) return;

                SetupforGrid();
                SetLocationGrid();
                g.Columns[0].Width = aaColWidth;
                int ListWidth = 0;

                if (aaListColWidth.Count > 0)
                {
                    for (int i = 2; i < g.Columns.Count; i++)
                    {
                        // Column i takes entry i when it exists, otherwise the first entry;
                        // ResizeGrid, called below, sets these widths again by its own rule.
                        g.Columns[i].Width = Convert.ToInt32(aaListColWidth[Convert.ToInt32(Microsoft.VisualBasic.Interaction.IIf(aaListColWidth.Count > i,i,0))]);
                        ListWidth += g.Columns[i].Width;
                    }
                }

                // Width covers the code, name and extra columns plus 30 pixels; with the defaults
                // and no extra widths, 150 + 250 + 0 + 30 = 430.
                this.g.Width = aaColWidth + aaNameWidth + ListWidth + 30;
                // The list sits among the form's other controls, so it is raised above them.
                this.g.BringToFront();
                ResizeGrid();
                Invalidate();
                this.g.Visible = true;

            }
            catch (Exception ex)
            {
                LogError(ex); 
            }
        }
        #endregion 

        #region "Events"
        /// <summary>
        /// The text box fills the width to the right of the visible label; a multiline box is also
        /// stretched to the control's height and centred vertically, so a height of 40 gives a
        /// 38-pixel box at y 1.
        /// </summary>
        private void AdaAutoComplateTextBox_Resize(object sender, System.EventArgs e)
        {
            txt.Width = Width - VisibleLabelWidth;
            Point lpoint = new Point(VisibleLabelWidth, 1);
            txt.Location = lpoint;
            if (txt.Multiline)
            {
                txt.Height = Height - 2;
                txt.Location = new Point(VisibleLabelWidth + 2, (int)Math.Round(((Height - txt.Height) / 2.0)));
                txt.ScrollBars = ScrollBars.Both;
            }
            Invalidate();
        }
        private void txt_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // SetNextControl runs only for single-line boxes with aaAcceptNextControl set.
            if (e.KeyCode == System.Windows.Forms.Keys.Return && aaAcceptNextControl && !txt.Multiline)
            {
                SetNextControl(this);
            }
            aaKeyUp?.Invoke(sender, e);
        }
        /// <summary>
        /// With aaAutoFilter off, typing only hides an open list when the text is cleared.
        /// Otherwise a closed list is opened by a fresh fetch and filter, and an open list is
        /// filtered again, fetching first when aaFilterSync is set.
        /// </summary>
        private void txt_TextChanged(object sender, System.EventArgs e)
        {
            if (!aaAutoFilter)
            {
                if (g.Visible && string.IsNullOrEmpty(txt.Text)) g.Visible = false;
                return;
            }
            if (!g.Visible)
            {
                if (string.IsNullOrEmpty(txt.Text)) return;
                

                // Stops a pending hide, so the list opened here is not closed by a leftover tick.
                this.Timer1.Enabled = false;
                GetSourceSync();
                if (this._aaLoadData.Rows.Count == 0) return;
                // Code must start with the text and Name may contain it anywhere: typing "ab"
                // gives Code like 'ab%' or Name like '%ab%'. Select throws if the table lacks a
                // Code or a Name column.
                this.drTemp = this.aaLoadData.Select("Code like '" + DbFuncs.ParseQryString(txt.Text).Trim() + "%' or Name like '%" + DbFuncs.ParseQryString(txt.Text).Trim() + "%'");
                // No match leaves the list closed.
                if (this.drTemp.Length == 0) return;
                SetFirstShowGrid();
            }
            else
            {
                if (!g.Visible) return;
                if (string.IsNullOrEmpty(txt.Text)) g.Visible = false;
                else
                {
                    if (aaFilterSync) GetSourceSync();
                    // Without aaFilterSync, the rows fetched when the list opened are filtered
                    // again with no new query.
                    if (!(aaLoadData.Rows.Count > 0)) return;
                    this.drTemp = aaLoadData.Select("Code like '" + DbFuncs.ParseQryString(txt.Text).Trim() + "%' or Name like '%" + DbFuncs.ParseQryString(txt.Text).Trim() + "%'");

                    ResizeGrid();
                }
            }
        }
        /// <summary>
        /// While the list is open, Up and Down move the current row with wrap-around, and Enter
        /// picks the row. While the list is closed and aaAutoFilter is off, Enter runs a search
        /// instead.
        /// </summary>
        private void txt_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (g.Visible)
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Down)
                {
                    if (g.CurrentRow.Index < g.Rows.Count - 1)
                    {
                        g.CurrentCell = g[g.CurrentCell.ColumnIndex, g.CurrentRow.Index + 1];
                    }
                    else if (g.CurrentRow.Index == g.Rows.Count - 1)
                    {
                        g.CurrentCell = g[g.CurrentCell.ColumnIndex, 0];
                    }
                    // Moves the caret to the end of the text; TextBox clamps a position past the
                    // length.
                    txt.SelectionStart = txt.Text.Length + 1;
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.Up)
                {
                    if (g.CurrentCell.RowIndex > 0)
                    {
                        g.CurrentCell = g[g.CurrentCell.ColumnIndex, g.CurrentRow.Index - 1];
                    }
                    else if (g.CurrentRow.Index == 0)
                    {
                        g.CurrentCell = g[g.CurrentCell.ColumnIndex, g.Rows.Count - 1];
                    }
                    txt.SelectionStart = txt.Text.Length + 1;
                }
                else if (e.KeyCode == Keys.Return)
                {
                    if (g.Visible)
                    {
                        try
                        {
                            this.Timer1.Enabled = false;

                            aaValueCode = Convert.ToString(g[(g.Columns[0].Index), g.CurrentRow.Index].Value);
                            aaValueName = Convert.ToString(g[(g.Columns[1].Index), g.CurrentRow.Index].Value);
                            string lowAaDisplayValue = aaDisplayValue.ToLower();
                            // The template is lower-cased first, so with the default "Code-Name",
                            // code "A1" and name "Pen" give "A1-Pen". Only "code" is replaced when
                            // "name" is absent, and only "name" when "code" is absent.
                            string changeText = lowAaDisplayValue.IndexOf("code") != -1 ? lowAaDisplayValue.IndexOf("name") != -1 ? lowAaDisplayValue.Replace("code", aaValueCode).Replace("name", aaValueName) : lowAaDisplayValue.Replace("code", aaValueCode) : lowAaDisplayValue.Replace("name", aaValueName);

                            if (g.Columns.Count >= 3)
                            {
                                aaField3 = Convert.ToString(g[(g.Columns[2].Index), g.CurrentRow.Index].Value);
                            }
                            // Set while the list is still visible, so TextChanged filters again on
                            // this new text before HideGrid closes the list.
                            txt.Text = changeText;
                            HideGrid();
                            // Subscribers see the event after aaValueCode, aaValueName, aaField3
                            // and the text are updated.
                            aaKeyDown?.Invoke(sender, e);
                        }
                        catch (Exception ex)
                        {
                            LogError(ex); 
                        }
                    }
                    else if (!g.Visible)
                    {
                        try
                        {
                            SetFirstShowGrid();
                        }
                        catch (Exception ex)
                        {
                            LogError(ex); 
                        }
                    }
                }
            }
            else if (!g.Visible && !aaAutoFilter)
            {
                // Search on Enter when aaAcceptNextControl is off: fetch, then apply the filter
                // that DbFuncs.BuildEqFilterQuery builds over Code and Name.
                if (e.KeyCode == Keys.Return & !aaAcceptNextControl)
                {
                    this.Timer1.Enabled = false;
                    GetSourceSync();
                    if (this._aaLoadData.Rows.Count == 0) return;

                    string baru = DbFuncs.BuildEqFilterQuery(txt.Text, FilterCols);

                    if (txt.Text.Trim().Length == 0)
                    {
                        g.Visible = false;
                    }
                    else if (aaLoadData.Select(baru).Length == 1)
                    {
                        // A single matching row is chosen at once without opening the list; its
                        // values come from the first three columns in the table's order.
                        this.drTemp = aaLoadData.Select(baru);

                        this.Timer1.Enabled = false;
                        aaValueCode = Convert.ToString(drTemp[0].ItemArray[0]);
                        aaValueName = Convert.ToString(drTemp[0].ItemArray[1]);

                        string lowAaDisplayValue = aaDisplayValue.ToLower();
                        string changeText = lowAaDisplayValue.IndexOf("code") != -1 ? lowAaDisplayValue.IndexOf("name") != -1 ? lowAaDisplayValue.Replace("code", aaValueCode).Replace("name", aaValueName) : lowAaDisplayValue.Replace("code", aaValueCode) : lowAaDisplayValue.Replace("name", aaValueName);

                        if (g.Columns.Count >= 3)
                        {
                            aaField3 = Convert.ToString(drTemp[0].ItemArray[2]);
                        }

                        txt.Text = changeText;

                        aaKeyDown?.Invoke(sender, e);
                    }
                    else
                    {
                        // Otherwise the filter from BuildFilterQuery opens the list on its
                        // matches; no match leaves the list closed.
                        baru = DbFuncs.BuildFilterQuery(txt.Text, FilterCols);
                        this.drTemp = aaLoadData.Select(baru);
                        if (drTemp.Length < 1) return;
                        SetFirstShowGrid();
                        ResizeGrid();
                    }

                }
            }
        }
        #endregion

        /// <summary>
        /// Picks the clicked row like Enter, but always fills both "code" and "name" in the
        /// template, neither reads aaField3 nor raises aaKeyDown, and ignores any exception.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops the hide timer that Leave may have started when focus moved to the list.
                this.Timer1.Enabled = false;

                string changeText = string.Empty;
                aaValueCode = Convert.ToString(g[(g.Columns[0].Index), g.CurrentRow.Index].Value);
                aaValueName = Convert.ToString(g[(g.Columns[1].Index), g.CurrentRow.Index].Value);
                txt.Text = aaDisplayValue.ToLower().Replace("code", aaValueCode).Replace("name", aaValueName);
                HideGrid();
            }
            catch { }

        }     
       
        /// <summary>
        /// Fires 200 ms after the box loses focus, hides an open list and stops. While the list is
        /// already hidden it returns without stopping, so the timer keeps firing until another
        /// handler disables it.
        /// </summary>
        private void Timer1_Tick(object sender, System.EventArgs e)
        {
            if (Timer1.Interval < 200 || !g.Visible) return;
            g.Visible = false;
            Timer1.Enabled = false;      
        }

        private void txt_Leave(object sender, System.EventArgs e)
        {
            // Hides the list through the timer rather than at once, leaving time for a click on
            // the list to be handled.
            Timer1.Enabled = true;
        }
        #region Store Procedure
        /// <summary>
        /// Sets the procedure name and calls Reset on the shared sqlParams; WithParm adds to that
        /// same object, and GetSourceSync reads both.
        /// </summary>
        public void WithStore(string strStoreName)
        {
            sqlParams.StoreName = strStoreName;
            sqlParams.Reset();
        }
        public void WithParm(string ParatmetersName, System.Data.SqlDbType My_sqldbType, object My_ValueColumn)
        {
            sqlParams.Add(ParatmetersName, My_sqldbType,  My_ValueColumn);
        }
        /// <summary>
        /// Fetches a fresh table, passing the typed text, or PrepareTextSearch's result, under
        /// aaParaNameFilter. The result replaces _aaLoadData directly, bypassing the aaLoadData
        /// setter and its ResizeGrid; on failure the exception is logged and the previous rows
        /// stay.
        /// </summary>
        private void GetSourceSync()
        {
            try
            {
                List<object> args = sqlParams.ToSqlArgs(aaParaNameFilter, PrepareTextSearch != null ? PrepareTextSearch.Invoke(txt.Text) : txt.Text);
                _aaLoadData = Db.FetchTable(sqlParams.StoreName, args.ToArray());
                g.DataSource = _aaLoadData;
                // dtTemp takes the new schema so ResizeGrid can copy these rows into it.
                dtTemp = _aaLoadData.Clone();
            }
            catch (Exception ex)
            {
                LogError(ex); 
            }
        }
        #endregion

        #region "BaseEditor Overrides"
        public override void OnNewItem(FormEntityEventArgs e)
        {
            // New items are editable only when AllowEdit is set.
            txt.ReadOnly = !AllowEdit;
        }

        public override void OnViewItem(FormEntityEventArgs e)
        {
            txt.ReadOnly = true;
            string text = TalriRo.Fields.ToText(Field.GetValue(e), "");
            // Automatic filtering is switched off while the stored value is written, so showing an
            // item neither fetches nor opens the list.
            bool autoFilter = aaAutoFilter;
            aaAutoFilter = false;
            txt.Text = text;
            aaAutoFilter = autoFilter;
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            // Returns the box to read-only after a save.
            txt.ReadOnly = true;
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            txt.ReadOnly = !AllowEdit;
            string text = TalriRo.Fields.ToText(Field.GetValue(e), "");
            bool autoFilter = aaAutoFilter;
            aaAutoFilter = false;
            txt.Text = text;
            aaAutoFilter = autoFilter;
        }

        /// <summary>
        /// Returns the displayed text, not aaValueCode.
        /// </summary>
        public override object GetValue()
        {
            return txt.Text;
        }

        public override void SetValue(object value)
        {
            // null becomes an empty string; aaAutoFilter stays on here, so a non-empty value can
            // trigger a fetch.
            txt.Text = value == null ? "" : value.ToString();
        }

        #endregion     
    }
}
