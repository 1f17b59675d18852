/*
 * Provides a modal dialog that edits a FlatGrid's advanced filter as a list of rule rows joined by
 * AND or OR. On Load it builds the column list from the grid, then recreates one row per existing
 * grid condition, or adds a single default row when there are none. Each row is a
 * FilterRuleControl that turns its combo boxes and text boxes into a FlatFilterCondition through
 * GetCondition. Every edit, add or remove refreshes the summary count. Apply passes only the
 * conditions that pass IsValid to grid.SetAdvancedFilter and closes. Clear resets the grid's
 * filter at once and leaves the dialog open with one fresh row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls.Grid
{
    public class FlatGridAdvancedFilterDialog : Form
    {
        /// <summary>
        /// Column choice shown in a rule's column combo. ToString supplies the combo text:
        /// HeaderText "Price" with Name "colPrice" shows "Price (colPrice)", and an empty header
        /// shows just the Name.
        /// </summary>
        private class ColumnItem
        {
            public string Name { get; set; }
            public string HeaderText { get; set; }
            public Type DataType { get; set; }
            public override string ToString() => string.IsNullOrEmpty(HeaderText) ? Name : $"{HeaderText} ({Name})";
        }

        /// <summary>
        /// Pairs a filter operator with its label; the combo box shows DisplayName through ToString
        /// and code reads Operator back from SelectedItem.
        /// </summary>
        private class OperatorItem
        {
            public FlatFilterOperator Operator { get; set; }
            public string DisplayName { get; set; }
            public override string ToString() => DisplayName;
        }

        /// <summary>
        /// One rule row: column combo, operator combo, one or two value boxes and a remove button.
        /// Edits to the column, operator or either value box raise OnChanged, and the remove button
        /// raises OnRemoveRequested; the row never removes itself.
        /// </summary>
        private class FilterRuleControl : UserControl
        {
            private ComboBox cboColumn;
            private ComboBox cboOperator;
            private TextBox txtValue1;
            private TextBox txtValue2;
            private Label lblAnd;
            private Button btnRemove;
            /// <summary>
            /// The same list instance the dialog fills, shared by every row rather than copied per
            /// row.
            /// </summary>
            private readonly List<ColumnItem> columns;

            public event EventHandler OnRemoveRequested;
            public event EventHandler OnChanged;

            /// <summary>
            /// Controls must exist before BindData fills them. Selection changes made while binding
            /// raise OnChanged, but AddRuleRow subscribes only after construction, so binding does
            /// not trigger summary updates.
            /// </summary>
            public FilterRuleControl(List<ColumnItem> cols, FlatFilterCondition initial)
            {
                this.columns = cols;
                InitializeRuleComponents();
                BindData(initial);
            }

            private void InitializeRuleComponents()
            {
                // Positions fit inside the 640 width: value1 spans 316 to 446, the connector label
                // 450 to 472, value2 476 to 596, and the remove button 604 to 632.
                this.Size = new Size(640, 36);
                this.Margin = new Padding(0, 0, 0, 4);

                cboColumn = new ComboBox
                {
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Location = new Point(4, 5),
                    Size = new Size(160, 24),
                    Font = new Font("Segoe UI", 9F)
                };
                cboColumn.SelectedIndexChanged += (s, e) => OnChanged?.Invoke(this, EventArgs.Empty);

                cboOperator = new ComboBox
                {
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Location = new Point(170, 5),
                    Size = new Size(140, 24),
                    Font = new Font("Segoe UI", 9F)
                };
                cboOperator.SelectedIndexChanged += CboOperator_SelectedIndexChanged;

                txtValue1 = new TextBox
                {
                    Location = new Point(316, 5),
                    Size = new Size(130, 24),
                    Font = new Font("Segoe UI", 9F)
                };
                txtValue1.TextChanged += (s, e) => OnChanged?.Invoke(this, EventArgs.Empty);

                lblAnd = new Label
                {
                    Text = "và",
                    Location = new Point(450, 8),
                    Size = new Size(22, 20),
                    Font = new Font("Segoe UI", 8.5F, FontStyle.Italic),
                    ForeColor = Color.FromArgb(100, 116, 139),
                    Visible = false
                };

                txtValue2 = new TextBox
                {
                    Location = new Point(476, 5),
                    Size = new Size(120, 24),
                    Font = new Font("Segoe UI", 9F),
                    Visible = false
                };
                txtValue2.TextChanged += (s, e) => OnChanged?.Invoke(this, EventArgs.Empty);

                btnRemove = new Button
                {
                    Text = "✕",
                    Location = new Point(604, 5),
                    Size = new Size(28, 25),
                    FlatStyle = FlatStyle.Flat,
                    ForeColor = Color.FromArgb(239, 68, 68),
                    BackColor = Color.FromArgb(254, 242, 242),
                    Cursor = Cursors.Hand,
                    Font = new Font("Segoe UI", 9F, FontStyle.Bold)
                };
                btnRemove.FlatAppearance.BorderColor = Color.FromArgb(254, 202, 202);
                btnRemove.Click += (s, e) => OnRemoveRequested?.Invoke(this, EventArgs.Empty);

                this.Controls.Add(cboColumn);
                this.Controls.Add(cboOperator);
                this.Controls.Add(txtValue1);
                this.Controls.Add(lblAnd);
                this.Controls.Add(txtValue2);
                this.Controls.Add(btnRemove);
            }

            /// <summary>
            /// Restores a condition into the row. The column is matched by name ignoring case, and
            /// falls back to the first column when there is no match. With an empty column list
            /// nothing is selected, so GetCondition later returns a null ColumnName.
            /// </summary>
            private void BindData(FlatFilterCondition initial)
            {
                cboColumn.Items.Clear();
                foreach (var col in columns)
                {
                    cboColumn.Items.Add(col);
                }

                if (initial != null && !string.IsNullOrEmpty(initial.ColumnName))
                {
                    var matched = columns.FirstOrDefault(c => string.Equals(c.Name, initial.ColumnName, StringComparison.OrdinalIgnoreCase));
                    if (matched != null) cboColumn.SelectedItem = matched;
                }
                if (cboColumn.SelectedItem == null && cboColumn.Items.Count > 0)
                {
                    cboColumn.SelectedIndex = 0;
                }

                cboOperator.Items.Clear();
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.Contains, DisplayName = "Chứa (Contains)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.NotContains, DisplayName = "Không chứa (Not Contains)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.Equals, DisplayName = "Bằng (Equals =)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.NotEquals, DisplayName = "Khác (Not Equals <>)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.StartsWith, DisplayName = "Bắt đầu với (Starts with)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.EndsWith, DisplayName = "Kết thúc với (Ends with)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.GreaterThan, DisplayName = "Lớn hơn (>)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.GreaterThanOrEqual, DisplayName = "Lớn hơn hoặc bằng (>=)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.LessThan, DisplayName = "Nhỏ hơn (<)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.LessThanOrEqual, DisplayName = "Nhỏ hơn hoặc bằng (<=)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.Between, DisplayName = "Trong khoảng (Between)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.IsBlank, DisplayName = "Trống / Rỗng (Is Blank)" });
                cboOperator.Items.Add(new OperatorItem { Operator = FlatFilterOperator.IsNotBlank, DisplayName = "Không trống (Is Not Blank)" });

                // If the initial operator is not among the listed items, nothing is selected, and
                // both visibility and GetCondition then treat the row as Contains. Value2 is
                // restored even when the operator hides its box.
                if (initial != null)
                {
                    var opMatched = cboOperator.Items.Cast<OperatorItem>().FirstOrDefault(o => o.Operator == initial.Operator);
                    if (opMatched != null) cboOperator.SelectedItem = opMatched;

                    txtValue1.Text = initial.Value1 ?? string.Empty;
                    txtValue2.Text = initial.Value2 ?? string.Empty;
                }
                else
                {
                    // Index 0 is Contains, the first item added above.
                    cboOperator.SelectedIndex = 0;
                }

                // Called directly because the operator handler may not run when no item gets
                // selected.
                UpdateInputVisibility();
            }

            private void CboOperator_SelectedIndexChanged(object sender, EventArgs e)
            {
                UpdateInputVisibility();
                OnChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// IsBlank and IsNotBlank need no value, so all inputs are hidden. Between shows two
            /// 130/120-wide boxes with the connector label between them. Every other operator
            /// widens value1 to 280 and hides the second box. Hidden boxes keep their text.
            /// </summary>
            private void UpdateInputVisibility()
            {
                var op = (cboOperator.SelectedItem as OperatorItem)?.Operator ?? FlatFilterOperator.Contains;
                if (op == FlatFilterOperator.IsBlank || op == FlatFilterOperator.IsNotBlank)
                {
                    txtValue1.Visible = false;
                    lblAnd.Visible = false;
                    txtValue2.Visible = false;
                }
                else if (op == FlatFilterOperator.Between)
                {
                    txtValue1.Visible = true;
                    txtValue1.Width = 130;
                    lblAnd.Visible = true;
                    txtValue2.Visible = true;
                }
                else
                {
                    txtValue1.Visible = true;
                    txtValue1.Width = 280; // rộng ra
                    lblAnd.Visible = false;
                    txtValue2.Visible = false;
                }
            }

            /// <summary>
            /// Builds a fresh condition from the current control state each time it is called;
            /// nothing is cached. Both values are trimmed and returned even when their boxes are
            /// hidden, so "  5 " becomes "5".
            /// </summary>
            public FlatFilterCondition GetCondition()
            {
                var col = cboColumn.SelectedItem as ColumnItem;
                var op = (cboOperator.SelectedItem as OperatorItem)?.Operator ?? FlatFilterOperator.Contains;
                return new FlatFilterCondition
                {
                    ColumnName = col?.Name,
                    Operator = op,
                    Value1 = txtValue1.Text?.Trim(),
                    Value2 = txtValue2.Text?.Trim()
                };
            }
        }

        /// <summary>
        /// The grid whose filter is read on Load and written by Apply and Clear; null only for
        /// instances created with the parameterless constructor.
        /// </summary>
        private readonly FlatGrid grid;
        /// <summary>
        /// Preferred column for new rows. A hidden grid column with this name still appears in the
        /// column list.
        /// </summary>
        private readonly string defaultColName;
        /// <summary>
        /// Mirrors the rows in pnlRules in the same order; the summary and Apply read this list,
        /// not the panel.
        /// </summary>
        private readonly List<FilterRuleControl> ruleControls = new List<FilterRuleControl>();
        private readonly List<ColumnItem> availableColumns = new List<ColumnItem>();

        /// <summary>
        /// Builds only the designer layout; button and Load handlers are attached solely by the
        /// grid constructor.
        /// </summary>
        public FlatGridAdvancedFilterDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null grid is rejected here, so every handler wired below can use grid without checking
        /// it.
        /// </summary>
        public FlatGridAdvancedFilterDialog(FlatGrid grid, string defaultColName = null) : this()
        {
            this.grid = grid ?? throw new ArgumentNullException(nameof(grid));
            this.defaultColName = defaultColName;

            Load += FlatGridAdvancedFilterDialog_Load;
            btnAddRule.Click += BtnAddRule_Click;
            btnApply.Click += BtnApply_Click;
            btnClear.Click += BtnClear_Click;
            btnCancel.Click += (s, e) => Close();
        }

        /// <summary>
        /// InitAvailableColumns must run before any row is added, because each row binds to that
        /// list when it is created. Stored logic Or selects radOr; any other value selects radAnd.
        /// </summary>
        private void FlatGridAdvancedFilterDialog_Load(object sender, EventArgs e)
        {
            if (grid == null) return;

            InitAvailableColumns();

            if (grid.AdvancedFilterConditions != null && grid.AdvancedFilterConditions.Count > 0)
            {
                if (grid.AdvancedFilterLogic == FlatFilterLogic.Or)
                    radOr.Checked = true;
                else
                    radAnd.Checked = true;

                foreach (var cond in grid.AdvancedFilterConditions)
                {
                    AddRuleRow(cond);
                }
            }
            else
            {
                // When defaultColName is set but not in the column list, the row's BindData falls
                // back to the first column.
                var defaultCond = new FlatFilterCondition
                {
                    ColumnName = !string.IsNullOrEmpty(defaultColName) ? defaultColName : availableColumns.FirstOrDefault()?.Name,
                    Operator = FlatFilterOperator.Contains,
                    Value1 = string.Empty
                };
                AddRuleRow(defaultCond);
            }

            UpdateSummary();
        }

        /// <summary>
        /// Walks the grid's columns in their collection order and skips invisible ones except
        /// defaultColName. The type comes from the matching DataTable column when grid.Table has
        /// one by that name, otherwise string.
        /// </summary>
        private void InitAvailableColumns()
        {
            availableColumns.Clear();
            var table = grid.Table;

            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (!col.Visible && col.Name != defaultColName) continue;

                Type dtType = typeof(string);
                if (table != null && table.Columns.Contains(col.Name))
                {
                    dtType = table.Columns[col.Name].DataType;
                }

                availableColumns.Add(new ColumnItem
                {
                    Name = col.Name,
                    HeaderText = col.HeaderText,
                    DataType = dtType
                });
            }
        }

        /// <summary>
        /// Adds a row with the same defaults as the initial one: the preferred or first column,
        /// Contains and an empty value.
        /// </summary>
        private void BtnAddRule_Click(object sender, EventArgs e)
        {
            var cond = new FlatFilterCondition
            {
                ColumnName = !string.IsNullOrEmpty(defaultColName) ? defaultColName : availableColumns.FirstOrDefault()?.Name,
                Operator = FlatFilterOperator.Contains,
                Value1 = string.Empty
            };
            AddRuleRow(cond);
            UpdateSummary();
        }

        /// <summary>
        /// The remove handler detaches the row from both the panel and ruleControls before
        /// disposing it, so the two stay in step and the summary count stays correct.
        /// </summary>
        private void AddRuleRow(FlatFilterCondition condition)
        {
            var ruleCtrl = new FilterRuleControl(availableColumns, condition);
            ruleCtrl.OnRemoveRequested += (s, ev) =>
            {
                pnlRules.Controls.Remove(ruleCtrl);
                ruleControls.Remove(ruleCtrl);
                ruleCtrl.Dispose();
                UpdateSummary();
            };
            ruleCtrl.OnChanged += (s, ev) =>
            {
                UpdateSummary();
            };

            ruleControls.Add(ruleCtrl);
            pnlRules.Controls.Add(ruleCtrl);
            // Scrolls the new row into view inside the auto-scrolling rules panel.
            pnlRules.ScrollControlIntoView(ruleCtrl);
        }

        /// <summary>
        /// Counts rows whose current condition passes IsValid against all rows; for example 3 rows
        /// with 2 valid gives 2 over 3. GetCondition is rebuilt for every row on each call.
        /// </summary>
        private void UpdateSummary()
        {
            int count = ruleControls.Count(r => r.GetCondition().IsValid());
            lblSummary.Text = $"Đang thiết lập {count} điều kiện hợp lệ / {ruleControls.Count} dòng";
        }

        /// <summary>
        /// Invalid rows are dropped silently, so the grid may receive an empty list. The dialog
        /// closes without setting a DialogResult.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            var terms = ruleControls.Select(r => r.GetCondition()).Where(c => c.IsValid()).ToList();
            var logic = radOr.Checked ? FlatFilterLogic.Or : FlatFilterLogic.And;
            grid.SetAdvancedFilter(terms, logic);
            Close();
        }

        /// <summary>
        /// Clears the grid's filter right away, before Apply, and keeps the dialog open. The AND/OR
        /// choice is left as it is. Old rows are removed from the panel and the list, then one
        /// default row is added.
        /// </summary>
        private void BtnClear_Click(object sender, EventArgs e)
        {
            grid.ClearAdvancedFilter();
            pnlRules.Controls.Clear();
            ruleControls.Clear();

            var defaultCond = new FlatFilterCondition
            {
                ColumnName = !string.IsNullOrEmpty(defaultColName) ? defaultColName : availableColumns.FirstOrDefault()?.Name,
                Operator = FlatFilterOperator.Contains,
                Value1 = string.Empty
            };
            AddRuleRow(defaultCond);
            UpdateSummary();
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblSubtitle;
        private System.Windows.Forms.Panel pnlLogic;
        private System.Windows.Forms.Label lblLogicTitle;
        /// <summary>
        /// Checked in the designer, so AND is the default whenever the grid has no stored
        /// conditions.
        /// </summary>
        private System.Windows.Forms.RadioButton radAnd;
        private System.Windows.Forms.RadioButton radOr;
        private System.Windows.Forms.Panel pnlContent;
        /// <summary>
        /// Docks to fill the content panel, stacks rows top-down without wrapping and scrolls when
        /// they overflow; pnlAddRule stays docked below it.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel pnlRules;
        private System.Windows.Forms.Panel pnlAddRule;
        private System.Windows.Forms.Button btnAddRule;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSummary;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container; child controls, including the rule rows still in
            // pnlRules, are disposed by base.Dispose through the control tree.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.pnlLogic = new System.Windows.Forms.Panel();
            this.lblLogicTitle = new System.Windows.Forms.Label();
            this.radAnd = new System.Windows.Forms.RadioButton();
            this.radOr = new System.Windows.Forms.RadioButton();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.pnlRules = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlAddRule = new System.Windows.Forms.Panel();
            this.btnAddRule = new System.Windows.Forms.Button();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSummary = new System.Windows.Forms.Label();
            this.pnlTop.SuspendLayout();
            this.pnlLogic.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlAddRule.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.pnlTop.Controls.Add(this.lblSubtitle);
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Padding = new System.Windows.Forms.Padding(16, 12, 16, 10);
            this.pnlTop.Size = new System.Drawing.Size(680, 60);
            this.pnlTop.TabIndex = 0;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.lblTitle.Location = new System.Drawing.Point(14, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(275, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Bộ lọc nâng cao (Advance Filter)";
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.AutoSize = true;
            this.lblSubtitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblSubtitle.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblSubtitle.Location = new System.Drawing.Point(15, 33);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(410, 15);
            this.lblSubtitle.TabIndex = 1;
            this.lblSubtitle.Text = "Thiết lập một hoặc nhiều điều kiện kết hợp (Chứa, Bằng, Lớn hơn, Trong khoảng...)";

            // 
            // pnlLogic
            // 
            this.pnlLogic.BackColor = System.Drawing.Color.FromArgb(241, 245, 249);
            this.pnlLogic.Controls.Add(this.radOr);
            this.pnlLogic.Controls.Add(this.radAnd);
            this.pnlLogic.Controls.Add(this.lblLogicTitle);
            this.pnlLogic.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLogic.Location = new System.Drawing.Point(0, 60);
            this.pnlLogic.Name = "pnlLogic";
            this.pnlLogic.Padding = new System.Windows.Forms.Padding(16, 8, 16, 8);
            this.pnlLogic.Size = new System.Drawing.Size(680, 38);
            this.pnlLogic.TabIndex = 1;
            // 
            // lblLogicTitle
            // 
            this.lblLogicTitle.AutoSize = true;
            this.lblLogicTitle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblLogicTitle.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblLogicTitle.Location = new System.Drawing.Point(14, 11);
            this.lblLogicTitle.Name = "lblLogicTitle";
            this.lblLogicTitle.Size = new System.Drawing.Size(116, 15);
            this.lblLogicTitle.TabIndex = 0;
            this.lblLogicTitle.Text = "Phương thức logic:";
            // 
            // radAnd
            // 
            this.radAnd.AutoSize = true;
            this.radAnd.Checked = true;
            this.radAnd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radAnd.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radAnd.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.radAnd.Location = new System.Drawing.Point(145, 9);
            this.radAnd.Name = "radAnd";
            this.radAnd.Size = new System.Drawing.Size(190, 19);
            this.radAnd.TabIndex = 1;
            this.radAnd.TabStop = true;
            this.radAnd.Text = "Thỏa mãn TẤT CẢ điều kiện (AND)";
            this.radAnd.UseVisualStyleBackColor = true;
            // 
            // radOr
            // 
            this.radOr.AutoSize = true;
            this.radOr.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radOr.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radOr.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.radOr.Location = new System.Drawing.Point(355, 9);
            this.radOr.Name = "radOr";
            this.radOr.Size = new System.Drawing.Size(198, 19);
            this.radOr.TabIndex = 2;
            this.radOr.Text = "Thỏa mãn BẤT KỲ điều kiện nào (OR)";
            this.radOr.UseVisualStyleBackColor = true;

            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.pnlRules);
            this.pnlContent.Controls.Add(this.pnlAddRule);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 98);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Padding = new System.Windows.Forms.Padding(12, 8, 12, 8);
            this.pnlContent.Size = new System.Drawing.Size(680, 280);
            this.pnlContent.TabIndex = 2;
            // 
            // pnlRules
            // 
            this.pnlRules.AutoScroll = true;
            this.pnlRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRules.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlRules.Location = new System.Drawing.Point(12, 8);
            this.pnlRules.Name = "pnlRules";
            this.pnlRules.Size = new System.Drawing.Size(656, 226);
            this.pnlRules.TabIndex = 0;
            this.pnlRules.WrapContents = false;
            // 
            // pnlAddRule
            // 
            this.pnlAddRule.Controls.Add(this.btnAddRule);
            this.pnlAddRule.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlAddRule.Location = new System.Drawing.Point(12, 234);
            this.pnlAddRule.Name = "pnlAddRule";
            this.pnlAddRule.Size = new System.Drawing.Size(656, 38);
            this.pnlAddRule.TabIndex = 1;
            // 
            // btnAddRule
            // 
            this.btnAddRule.BackColor = System.Drawing.Color.FromArgb(241, 245, 249);
            this.btnAddRule.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddRule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnAddRule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddRule.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.btnAddRule.ForeColor = System.Drawing.Color.FromArgb(79, 70, 229);
            this.btnAddRule.Location = new System.Drawing.Point(4, 4);
            this.btnAddRule.Name = "btnAddRule";
            this.btnAddRule.Size = new System.Drawing.Size(150, 30);
            this.btnAddRule.TabIndex = 0;
            this.btnAddRule.Text = "+ Thêm điều kiện";
            this.btnAddRule.UseVisualStyleBackColor = false;

            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.pnlBottom.Controls.Add(this.lblSummary);
            this.pnlBottom.Controls.Add(this.btnClear);
            this.pnlBottom.Controls.Add(this.btnApply);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 378);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Padding = new System.Windows.Forms.Padding(16, 8, 16, 8);
            this.pnlBottom.Size = new System.Drawing.Size(680, 52);
            this.pnlBottom.TabIndex = 3;
            // 
            // lblSummary
            // 
            this.lblSummary.AutoSize = true;
            this.lblSummary.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            this.lblSummary.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblSummary.Location = new System.Drawing.Point(14, 18);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(0, 15);
            this.lblSummary.TabIndex = 3;
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.BackColor = System.Drawing.Color.White;
            this.btnClear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClear.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnClear.ForeColor = System.Drawing.Color.FromArgb(220, 38, 38);
            this.btnClear.Location = new System.Drawing.Point(360, 10);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(100, 32);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "Xóa bộ lọc";
            this.btnClear.UseVisualStyleBackColor = false;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.BackColor = System.Drawing.Color.FromArgb(79, 70, 229);
            this.btnApply.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnApply.FlatAppearance.BorderSize = 0;
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApply.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.btnApply.ForeColor = System.Drawing.Color.White;
            this.btnApply.Location = new System.Drawing.Point(470, 10);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(100, 32);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Áp dụng";
            this.btnApply.UseVisualStyleBackColor = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.btnCancel.Location = new System.Drawing.Point(580, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 32);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Đóng";
            this.btnCancel.UseVisualStyleBackColor = false;

            // 
            // FlatGridAdvancedFilterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(680, 430);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlLogic);
            this.Controls.Add(this.pnlTop);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(696, 469);
            this.Name = "FlatGridAdvancedFilterDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bộ lọc nâng cao (Advance Filter)";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlLogic.ResumeLayout(false);
            this.pnlLogic.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.pnlAddRule.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
