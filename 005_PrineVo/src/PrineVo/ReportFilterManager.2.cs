/*
 * Manages a report's filter widgets on a WinForms form. It moves the toolbar's existing controls
 * into a single action strip, builds a control for each report parameter, and stacks those
 * controls in a flyout that opens under the filter-conditions button. It also reads and writes
 * parameter values through those controls. SetupControls is the main entry point: it applies
 * values stored before a report was bound, disposes the controls it built on the previous call,
 * lays out new and legacy controls, lets parameters bind to each other, and then reorders the
 * toolbar and the selected-filter summary. The instance registers itself as an application-wide
 * message filter so that Escape or an outside click hides the flyout, and Dispose removes that
 * filter when the owner closes or is disposed.
 */
using PrineVo.I18n;
using PrineVo.Reports;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// ReportFilterManager — Quản lý bộ lọc tìm kiếm trong báo cáo.
    /// 
    /// Cách hoạt động:
    ///   Widget lọc động được khai báo trong ReportDef (ReportParamBase.BuildControl).
    ///   ReportFilterManager quản lý vị trí hiển thị:
    ///   - Filters nằm trong Flyout Panel.
    /// </summary>
    public class ReportFilterManager : IMessageFilter, IDisposable
    {
        /// <summary>
        /// Win32 message ids that PreFilterMessage compares with Message.Msg: left and right button
        /// presses in a client area, a left press in a non-client area such as a title bar, and
        /// key-down.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_KEYDOWN = 0x0100;

        // ── Layout Containers ──
        private Panel _pnlHeader;
        private Panel _pnlBody;
        private FlowLayoutPanel _pnlFooter;
        private IconPictureBox _picHeaderIcon;
        private Label _lblTitle;
        private IconButton _btnCloseX;
        private NormalButton _btnApply;
        private SecondaryButton _btnClose;
        private Label _selectedFilterSummaryLabel;
        /// <summary>
        /// Filters meant for the toolbar strip. SetupControls clears this list and counts it, and
        /// UpdateToolbarLayout shows QuickFilterPanel only while it is non-empty.
        /// </summary>
        private readonly List<Control> _quickFilterControls = new List<Control>();
        /// <summary>
        /// Every control that SetupControls places in the flyout body. When this list is empty,
        /// ShowFilterPanel and ToggleFilterPanel do nothing.
        /// </summary>
        private readonly List<Control> _overflowFilterControls = new List<Control>();
        /// <summary>
        /// Controls taken out of LegacyFilterPanel. SetupControls never clears this list, so these
        /// controls persist across calls and are added to the flyout again on every rebuild.
        /// </summary>
        private readonly List<Control> _legacyControls = new List<Control>();
        /// <summary>
        /// Flyout controls keyed by control Name, case-insensitive. FindControl checks it first,
        /// and SetupControls rebuilds it on every call.
        /// </summary>
        private readonly Dictionary<string, Control> _registeredControls = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Built controls keyed by parameter name. FindParameterControl checks it first, and it is
        /// the map passed to each parameter's BindControl.
        /// </summary>
        private readonly Dictionary<string, Control> _parameterControls = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Values from SetParameterValue, keyed by name without a leading '@'. The dictionary
        /// survives SetupControls, which copies its values into param.Value and into the rebuilt
        /// controls.
        /// </summary>
        private readonly Dictionary<string, object> _pendingParameterValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Only controls built by SetupControls are recorded here. On a rebuild these are disposed,
        /// while legacy controls are removed from the body but kept alive.
        /// </summary>
        private readonly HashSet<Control> _dynamicControls = new HashSet<Control>();
        /// <summary>
        /// Controls whose KeyDown already has HandleEnterKeyDown attached. A repeated wiring on a
        /// later rebuild therefore adds no second handler.
        /// </summary>
        private readonly HashSet<Control> _wiredControls = new HashSet<Control>();
        /// <summary>
        /// Maps each combo to the handler attached to its aaItemChanged, so
        /// ClearSelectedFilterSummarySubscriptions can detach exactly that delegate.
        /// </summary>
        private readonly Dictionary<Control, EventHandler> _selectedFilterSummarySubscriptions = new Dictionary<Control, EventHandler>();

        /// <summary>
        /// Toolbar height captured at construction. UpdateToolbarHeight resets the toolbar to this
        /// value.
        /// </summary>
        private readonly int _toolbarSingleRowHeight;
        private ReportDef _report;
        private bool _isDisposed;

        public Form Owner { get; }
        public FlowLayoutPanel Toolbar { get; }
        public Control BtnF6 { get; }
        public Control BtnDieuKienLoc { get; }
        public Control TxtTimKiem { get; }
        public Control DtpNgay { get; }
        public Control LegacyFilterPanel { get; }
        public bool SingleLine { get => true; }

        /// <summary>Panel containing Quick Filters on Toolbar.</summary>
        public FlowLayoutPanel QuickFilterPanel { get; private set; }

        /// <summary>Panel hiển thị Flyout lọc khi mở rộng.</summary>
        public Panel FlyoutPanel { get; private set; }
        public FlowLayoutPanel FilterActionPanel { get; private set; }

        public int OverflowCount => _overflowFilterControls.Count;
        public int TotalFilterCount => _quickFilterControls.Count + _overflowFilterControls.Count;
        public IReadOnlyList<Control> QuickFilterControls => _quickFilterControls.AsReadOnly();
        public IReadOnlyList<Control> OverflowFilterControls => _overflowFilterControls.AsReadOnly();
        public bool IsFilterPanelVisible => FlyoutPanel != null && FlyoutPanel.Visible;

        /// <summary>
        /// Returns the first required parameter that has a control but no usable value, or null
        /// when no report is bound or all such parameters are filled. A parameter counts as missing
        /// when its control can't be found, or when its value is null, DBNull, or blank text. For
        /// example, a combo with no selection yields "" and counts as missing, while a checkbox
        /// parameter always yields 1 or 0 and never does.
        /// </summary>
        public IReportParam GetMissingRequiredParameter()
        {
            return _report?.Parameters.FirstOrDefault(param =>
            {
                if (!param.IsRequired || !param.HasControl) return false;

                var control = FindParameterControl(param.Name);
                if (control == null) return true;

                var value = GetParameterValue(param.Name);
                return value == null
                    || value == DBNull.Value
                    || string.IsNullOrWhiteSpace(Convert.ToString(value));
            });
        }

        /// <summary>
        /// A flyout control is hidden while the flyout is closed, so the flyout is opened before
        /// Focus is called. A WinForms control that isn't visible can't take focus.
        /// </summary>
        public void ShowRequiredParameter(IReportParam param)
        {
            if (param == null) return;

            var control = FindParameterControl(param.Name);
            if (control != null && _overflowFilterControls.Contains(control))
            {
                ShowFilterPanel();
            }

            control?.Focus();
        }

        /// <summary>
        /// Looks in the flyout registry first and then among legacy controls by Name, both
        /// case-insensitive. Returns null for an empty name or when nothing matches.
        /// </summary>
        public Control FindControl(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;

            if (_registeredControls.TryGetValue(name, out var control)) return control;

            var found = _legacyControls.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            if (found != null) return found;

            return null;
        }

        public Control FindParameterControl(string paramName)
        {
            if (string.IsNullOrEmpty(paramName)) return null;

            if (_parameterControls.TryGetValue(paramName, out var paramControl)) return paramControl;

            var directControl = FindControl(paramName);
            if (directControl != null) return directControl;

            var param = _report?.Parameters.FirstOrDefault(p => string.Equals(p.Name, paramName, StringComparison.OrdinalIgnoreCase));
            return param == null ? null : FindControl(param.ControlName);
        }

        /// <summary>
        /// The order of checks matters. A checkbox parameter yields 1 or 0. A SearchComboBox,
        /// either the control itself or its first direct child, yields its SelectedValue. A
        /// SydaraComboBox is checked next, then SydaraMultiComboBox, and anything else goes through
        /// UIForms.GetValue. Parameter names are matched exactly here, without the '@' trimming
        /// that SetParameterValue uses.
        /// </summary>
        public object GetParameterValue(string paramName)
        {
            if (string.IsNullOrEmpty(paramName)) return null;

            var control = FindParameterControl(paramName);
            if (control != null)
            {
                var targetParam = _report?.Parameters.FirstOrDefault(p => string.Equals(p.Name, paramName, StringComparison.OrdinalIgnoreCase));
                if (targetParam is ReportParameterCheckbox && control is CheckBox chk)
                {
                    return chk.Checked ? 1 : 0;
                }

                // Extract values correctly from Sydara custom controls
                var searchCb = control as SearchComboBox ?? control.Controls.OfType<SearchComboBox>().FirstOrDefault();
                // A missing selection becomes "" rather than null, which
                // GetMissingRequiredParameter treats as an empty required value.
                if (searchCb != null) return searchCb.SelectedValue ?? "";

                var sydaraCb = control as SydaraComboBox ?? control.Controls.OfType<SydaraComboBox>().FirstOrDefault();
                if (sydaraCb != null) return sydaraCb.SelectedValue ?? "";

                if (control is SydaraMultiComboBox multiCb)
                    return multiCb.SelectedValue ?? "";

                return UIForms.GetValue(control);
            }
            else
            {
                // Lazy-evaluate unbound parameters.
                var param = _report?.Parameters.FirstOrDefault(p => string.Equals(p.Name, paramName, StringComparison.OrdinalIgnoreCase));
                // A parameter with no control on the form still gets a value computed from the
                // report, and an unknown name yields null.
                return param == null ? null : ReportProcessor.ResolveUnboundParameterValue(_report, param);
            }
        }

        public Control GetParameterControl(string paramName)
        {
            return FindParameterControl(paramName);
        }

        public bool SetParameterValue(string paramName, object value)
        {
            if (string.IsNullOrWhiteSpace(paramName)) return false;

            var normalizedName = paramName.TrimStart('@');
            var param = _report?.Parameters.FirstOrDefault(p =>
                string.Equals(p.Name?.TrimStart('@'), normalizedName, StringComparison.OrdinalIgnoreCase));
            // When a parameter matched, its own Name is used for the control lookup, so a caller's
            // '@' prefix differing from the parameter's does not break the search.
            var control = param == null ? FindParameterControl(paramName) : FindParameterControl(param.Name);

            if (_report == null)
            {
                // Store as pending if report params aren't bound yet
                _pendingParameterValues[normalizedName] = value;
                return true;
            }

            if (param == null && control == null) return false;

            // Recording the value even after binding lets the next SetupControls call re-apply it
            // to the rebuilt control.
            _pendingParameterValues[normalizedName] = value;
            if (param != null)
            {
                param.Value = value;
            }

            if (control != null)
            {
                UIForms.SetFieldToControl(control, value);
            }

            return true;
        }

        /// <summary>
        /// Display text is chosen in order: SelectedName, then aaValueName, then Text of the combo
        /// found. Other controls return their Text, and "" is returned when no control exists.
        /// </summary>
        public string GetParameterText(string paramName)
        {
            var control = FindParameterControl(paramName);
            var search = control as SearchComboBox ?? control?.Controls.OfType<SearchComboBox>().FirstOrDefault();
            if (search != null) return search.SelectedName ?? search.aaValueName ?? search.Text;

            var sydara = control as SydaraComboBox ?? control?.Controls.OfType<SydaraComboBox>().FirstOrDefault();
            if (sydara != null) return sydara.SelectedName ?? sydara.aaValueName ?? sydara.Text;

            return control?.Text ?? "";
        }

        /// <summary>
        /// Only flyout and quick-filter controls are scanned, so legacy controls appear here only
        /// once SetupControls has moved them into the flyout. Two combos with the same Name leave
        /// the later one's entry, and SelectedName may be null.
        /// </summary>
        public IDictionary<string, string> GetSelectedComboNames()
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var control in _quickFilterControls.Concat(_overflowFilterControls))
            {
                var searchCb = control as SearchComboBox ?? control.Controls.OfType<SearchComboBox>().FirstOrDefault();
                // A SydaraComboBox is checked only when no named SearchComboBox is found.
                // Entries are keyed by the combo's Name, not by the parameter name.
                if (searchCb != null && !string.IsNullOrEmpty(searchCb.Name))
                {
                    result[searchCb.Name] = searchCb.SelectedName;
                }
                else
                {
                    var sydaraCb = control as SydaraComboBox ?? control.Controls.OfType<SydaraComboBox>().FirstOrDefault();
                    if (sydaraCb != null && !string.IsNullOrEmpty(sydaraCb.Name))
                    {
                        result[sydaraCb.Name] = sydaraCb.SelectedName;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes only into the first row and adds any missing string columns. Both the Name column
        /// and the Name + "_Ten" column receive the combo's SelectedName, with null stored as "".
        /// For example, a combo named cboStore fills cboStore and cboStore_Ten. A null or row-less
        /// table is left untouched.
        /// </summary>
        public void FillSelectedComboNames(DataTable table)
        {
            if (table == null || table.Rows.Count == 0) return;

            foreach (var kvp in GetSelectedComboNames())
            {
                if (!table.Columns.Contains(kvp.Key)) table.Columns.Add(kvp.Key, typeof(string));
                if (!table.Columns.Contains(kvp.Key + "_Ten")) table.Columns.Add(kvp.Key + "_Ten", typeof(string));
                
                table.Rows[0][kvp.Key] = kvp.Value ?? "";
                table.Rows[0][kvp.Key + "_Ten"] = kvp.Value ?? "";
            }
        }

        public string GetParameterString(string paramName)
        {
            // Non-string values go through Convert.ToString, so a checkbox parameter reads as "1"
            // or "0".
            return Convert.ToString(GetParameterValue(paramName) ?? "");
        }

        /// <summary>
        /// Any failure returns defaultValue. For bool targets, "1", "0", "true" and "false" are
        /// accepted in any case, and other text falls through to ChangeType. For example,
        /// GetParameterValue&lt;int&gt; on an unselected combo gets "", ChangeType throws a
        /// FormatException, and the caller receives defaultValue.
        /// </summary>
        public T GetParameterValue<T>(string paramName, T defaultValue = default)
        {
            var value = GetParameterValue(paramName);
            if (value == null || value == DBNull.Value) return defaultValue;

            try
            {
                // For a Nullable<T> such as int?, the conversion targets int. The boxed int then
                // unboxes into int? when cast to T.
                var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (targetType == typeof(bool))
                {
                    if (value is bool boolValue) return (T)(object)boolValue;
                    string s = Convert.ToString(value);
                    if (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase)) return (T)(object)true;
                    if (s == "0" || s.Equals("false", StringComparison.OrdinalIgnoreCase)) return (T)(object)false;
                }

                return (T)Convert.ChangeType(value, targetType);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// The four required arguments throw when null. The filter button and legacy panel start
        /// hidden: the button is shown by UpdateToolbarLayout once filters exist, and the legacy
        /// panel's children move into the flyout in SetupControls.
        /// </summary>
        public ReportFilterManager(
            Form owner,
            FlowLayoutPanel toolbar,
            Control btnF6,
            Control btnDieuKienLoc,
            Control txtTimKiem = null,
            Control dtpNgay = null,
            Control legacyFilterPanel = null,
            bool singleLine = true)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));
            Toolbar = toolbar ?? throw new ArgumentNullException(nameof(toolbar));
            BtnF6 = btnF6 ?? throw new ArgumentNullException(nameof(btnF6));
            BtnDieuKienLoc = btnDieuKienLoc ?? throw new ArgumentNullException(nameof(btnDieuKienLoc));
            TxtTimKiem = txtTimKiem;
            DtpNgay = dtpNgay;
            LegacyFilterPanel = legacyFilterPanel;
            // Captured before InitializeQuickFilterPanel reshapes the toolbar, so it records the
            // height that UpdateToolbarHeight restores.
            _toolbarSingleRowHeight = Toolbar.Height;

            InitializeQuickFilterPanel();
            InitializeFlyoutPanel();

            if (BtnDieuKienLoc != null)
            {
                BtnDieuKienLoc.Visible = false;
            }

            if (LegacyFilterPanel != null)
            {
                LegacyFilterPanel.Visible = false;

                if (LegacyFilterPanel is SydaraPanel ap)
                {
                    // Gives the legacy panel a back-reference to this manager.
                    ap.FilterManager = this;
                }
            }

            // From here until Dispose, every message dispatched on this UI thread passes through
            // PreFilterMessage, not just the owner's messages.
            Application.AddMessageFilter(this);
            // FormClosed and Disposed can both fire. The _isDisposed flag makes the second Dispose
            // call return at once.
            Owner.FormClosed += (s, e) => Dispose();
            Owner.Disposed += (s, e) => Dispose();
            Owner.Deactivate += (s, e) => CloseFilterPanel();
        }

        /// <summary>
        /// Runs only once, guarded by the QuickFilterPanel check. Adding a control that already has
        /// a parent moves it, so the fixed buttons and then every other toolbar child are
        /// reparented into FilterActionPanel. The toolbar ends up with that strip as its only
        /// child.
        /// </summary>
        private void InitializeQuickFilterPanel()
        {
            if (QuickFilterPanel != null) return;

            FilterActionPanel = new FlowLayoutPanel
            {
                Name = "pnlFilterAction",
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                Margin = new Padding(0),
                Padding = new Padding(0),
                BackColor = Color.Transparent
            };

            QuickFilterPanel = new FlowLayoutPanel
            {
                Name = "pnlQuickFilter",
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                Margin = new Padding(0),
                Padding = new Padding(0),
                BackColor = Color.Transparent,
                Visible = false
            };

            Toolbar.FlowDirection = FlowDirection.LeftToRight;
            Toolbar.WrapContents = false;
            Toolbar.Controls.Add(FilterActionPanel);

            FilterActionPanel.Controls.Add(BtnDieuKienLoc);
            if (TxtTimKiem != null) FilterActionPanel.Controls.Add(TxtTimKiem);
            if (DtpNgay != null) FilterActionPanel.Controls.Add(DtpNgay);
            FilterActionPanel.Controls.Add(BtnF6);
            FilterActionPanel.Controls.Add(QuickFilterPanel);

            // The snapshot via ToList is required because each Add removes the control from
            // Toolbar.Controls, and changing that collection during enumeration would throw.
            foreach (var control in Toolbar.Controls.Cast<Control>().Where(c => c != FilterActionPanel).ToList())
            {
                FilterActionPanel.Controls.Add(control);
            }

            // With zero filters the filter-conditions button is hidden and the strip is ordered.
            UpdateToolbarLayout(0);
        }

        /// <summary>
        /// Builds a header, body and footer inside a panel that floats on the owner. WinForms docks
        /// controls from the back of the z-order forward, so the header added last docks to the top
        /// first, then the footer to the bottom, and the body added first fills what remains.
        /// </summary>
        private void InitializeFlyoutPanel()
        {
            if (FlyoutPanel != null) return;

            FlyoutPanel = new Panel
            {
                Name = "pnlFilterFlyout",
                BackColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                Visible = false,
                Width = 520,
                Height = 220
            };

            // Header
            _pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 36,
                BackColor = Color.FromArgb(246, 248, 250),
                Padding = new Padding(10, 0, 6, 0)
            };
            _pnlHeader.Paint += (s, e) =>
            {
                using (var pen = new Pen(Color.FromArgb(228, 231, 235), 1))
                {
                    // Draws a one-pixel separator along the header's bottom edge.
                    e.Graphics.DrawLine(pen, 0, _pnlHeader.Height - 1, _pnlHeader.Width, _pnlHeader.Height - 1);
                }
            };

            _picHeaderIcon = new IconPictureBox
            {
                IconChar = IconChar.Bolt,
                IconFont = IconFont.Auto,
                IconSize = 16,
                IconColor = Color.FromArgb(243, 156, 18),
                Dock = DockStyle.Left,
                Width = 22,
                SizeMode = PictureBoxSizeMode.CenterImage,
                BackColor = Color.Transparent
            };

            _lblTitle = new Label
            {
                Text = " " + Msg.Btn_FilterConditions,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(50, 50, 50),
                AutoSize = false,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleLeft
            };

            _btnCloseX = new IconButton
            {
                IconChar = IconChar.Close,
                IconFont = IconFont.Auto,
                IconSize = 14,
                IconColor = Color.Gray,
                Dock = DockStyle.Right,
                Width = 28,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            _btnCloseX.FlatAppearance.BorderSize = 0;
            _btnCloseX.FlatAppearance.MouseOverBackColor = Color.FromArgb(230, 230, 230);
            _btnCloseX.Click += (s, e) => CloseFilterPanel();

            _pnlHeader.Controls.Add(_lblTitle);
            _pnlHeader.Controls.Add(_picHeaderIcon);
            _pnlHeader.Controls.Add(_btnCloseX);
            // The Fill-docked title is brought to the front so it docks last, taking the space
            // between the left icon and the right close button.
            _lblTitle.BringToFront();

            // Footer
            _pnlFooter = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                Height = 42,
                FlowDirection = FlowDirection.RightToLeft,
                Padding = new Padding(8, 6, 8, 6),
                BackColor = Color.FromArgb(248, 249, 250)
            };
            _pnlFooter.Paint += (s, e) =>
            {
                using (var pen = new Pen(Color.FromArgb(228, 231, 235), 1))
                {
                    // Draws a one-pixel separator along the footer's top edge.
                    e.Graphics.DrawLine(pen, 0, 0, _pnlFooter.Width, 0);
                }
            };

            _btnApply = new NormalButton
            {
                Text = "Lọc (F6)",
                IconChar = IconChar.MagnifyingGlass,
                IconSize = 15,
                Size = new Size(105, 29),
                UseVisualStyleBackColor = false,
                Kind = ButtonKind.BtnF6,
                UseThemeColor = true,
                Margin = new Padding(4, 1, 4, 1)
            };
            // The flyout closes first. BtnF6 is then clicked only when visible and enabled, and
            // only if it is a Button or an IconButton.
            _btnApply.Click += (s, e) =>
            {
                CloseFilterPanel();
                if (BtnF6 != null && BtnF6.Visible && BtnF6.Enabled)
                {
                    if (BtnF6 is Button btnStd)
                    {
                        btnStd.PerformClick();
                    }
                    else if (BtnF6 is IconButton btnIcon)
                    {
                        btnIcon.PerformClick();
                    }
                }
            };

            _btnClose = new SecondaryButton
            {
                Text = "Đóng (Esc)",
                IconChar = IconChar.None,
                Size = new Size(95, 29),
                UseVisualStyleBackColor = false,
                Margin = new Padding(4, 1, 4, 1)
            };
            _btnClose.Click += (s, e) => CloseFilterPanel();

            // With RightToLeft flow, the first control added, Apply, sits at the right edge with
            // Close to its left.
            _pnlFooter.Controls.Add(_btnApply);
            _pnlFooter.Controls.Add(_btnClose);

            // Body
            _pnlBody = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.White,
                Padding = new Padding(10, 8, 10, 8)
            };

            FlyoutPanel.Controls.Add(_pnlBody);
            FlyoutPanel.Controls.Add(_pnlFooter);
            FlyoutPanel.Controls.Add(_pnlHeader);

            // Parenting to the owner and bringing the panel to the front lets it overlay the
            // form's other controls.
            Owner.Controls.Add(FlyoutPanel);
            FlyoutPanel.BringToFront();
        }

        /// <summary>
        /// Calling this again with another report, or with null, tears down the previous filters
        /// first. The report's parameters are then bound to new controls, or the filter area is
        /// hidden when there are none.
        /// </summary>
        public void SetupControls(ReportDef report = null)
        {
            _report = report;

            // Pending values reach param.Value before any control is built, including values
            // stored while no report was bound.
            if (_report != null && _pendingParameterValues.Count > 0)
            {
                foreach (var param in _report.Parameters)
                {
                    if (_pendingParameterValues.TryGetValue(param.Name?.TrimStart('@') ?? "", out var val))
                    {
                        param.Value = val;
                    }
                }
            }

            InitializeQuickFilterPanel();

            // Layout stays suspended during the bulk changes and is resumed in finally, even on an
            // early return or an exception.
            QuickFilterPanel.SuspendLayout();
            _pnlBody.SuspendLayout();
            try
            {
                // Previous controls are removed from their panels. Only controls built here are
                // disposed, and legacy controls stay alive for reuse.
                foreach (var control in _quickFilterControls)
                {
                    QuickFilterPanel.Controls.Remove(control);
                    if (_dynamicControls.Contains(control))
                    {
                        control.Dispose();
                    }
                }
                _quickFilterControls.Clear();

                foreach (var control in _overflowFilterControls)
                {
                    _pnlBody.Controls.Remove(control);
                    if (_dynamicControls.Contains(control))
                    {
                        control.Dispose();
                    }
                }
                _overflowFilterControls.Clear();

                // The lookup tables are reset, while _legacyControls and _pendingParameterValues
                // are kept across rebuilds.
                _dynamicControls.Clear();
                _registeredControls.Clear();
                _parameterControls.Clear();

                var dynamicFilterControls = new List<Control>();
                if (report != null)
                {
                    var params_list = report.Parameters.Where(p => p.HasControl).ToList();
                    foreach (var param in params_list)
                    {
                        if (param is ReportParamBase rpb)
                        {
                            rpb.form = Owner;
                        }

                        // A null result means the parameter shows no widget here, so it is skipped
                        // and gets no entry in _parameterControls.
                        Control control = param.BuildControl(false);

                        if (control == null) continue;

                        // Setting Name to ControlName lets FindControl and the control registry
                        // resolve the widget by that name.
                        control.Name = param.ControlName;
                        control.BackColor = Color.White;

                        dynamicFilterControls.Add(control);
                        _dynamicControls.Add(control);
                        _parameterControls[param.Name] = control;
                    }
                }

                if (LegacyFilterPanel != null)
                {
                    // Only children not yet taken are moved, skipping those named with the
                    // lblBorderLine prefix. They are ordered by TabIndex, then Top, then Left,
                    // which fixes their vertical order in the flyout.
                    var existing = LegacyFilterPanel.Controls.Cast<Control>().Where(c => !c.Name.StartsWith("lblBorderLine") && !_legacyControls.Contains(c)).OrderBy(c => c.TabIndex).ThenBy(c => c.Top).ThenBy(c => c.Left).ToList();
                    foreach (var c in existing)
                    {
                        LegacyFilterPanel.Controls.Remove(c);
                        _legacyControls.Add(c);
                    }

                    // Every legacy control, including those taken on earlier calls, is appended
                    // after the built controls, so built filters appear above legacy ones.
                    foreach (var control in _legacyControls)
                    {
                        if (!dynamicFilterControls.Contains(control))
                        {
                            dynamicFilterControls.Add(control);
                        }
                    }
                }

                // With nothing to show, the filter button is hidden and the method returns. The
                // finally block still resumes layout.
                if (dynamicFilterControls.Count == 0)
                {
                    QuickFilterPanel.Visible = false;

                    if (BtnDieuKienLoc != null) BtnDieuKienLoc.Visible = false;
                    UpdateToolbarLayout(0);
                    return;
                }

                int totalFilterCount = dynamicFilterControls.Count;
                QuickFilterPanel.Visible = false;

                // Controls stack from y=8 at x=14, stretched to the flyout width minus 45 but at
                // least 380. For example, the initial 520 wide flyout gives 475.
                int currentY = 8;
                int startX = 14;
                int flyoutWidth = Math.Max(380, FlyoutPanel.Width - 45);
                int minControlHeight = 25;

                for (int i = 0; i < dynamicFilterControls.Count; i++)
                {
                    Control c = dynamicFilterControls[i];
                    c.BackColor = Color.White;

                    c.Location = new Point(startX, currentY);
                    if (c is AdaCheckBox || c is CheckBox || c is RadioButton)
                    {
                        // Checkboxes and radio buttons are shifted 80 px right, to x=94.
                        c.Location = new Point(startX + 80, currentY);
                    }

                    // Widens the combo's label and code parts to at least 120 and 100 px, keeping
                    // any larger values.
                    if (c is SydaraComboBox acb)
                    {
                        acb.aaLabelWidth = Math.Max(120, acb.aaLabelWidth);
                        acb.aaCodeWidth = Math.Max(100, acb.aaCodeWidth);
                    }
                    else if (c is SearchComboBox scb)
                    {
                        scb.aaLabelWidth = Math.Max(120, scb.aaLabelWidth);
                    }

                    // Heights between 1 and 40 are kept, and anything else becomes 25. For
                    // example, three 25 px controls land at y=8, 41 and 74, leaving currentY at
                    // 107.
                    int visualHeight = (c.Height > 0 && c.Height <= 40) ? c.Height : minControlHeight;
                    currentY = c.Location.Y + visualHeight + 8;

                    c.Size = new Size(flyoutWidth, visualHeight);
                    // Anchoring to the right stretches each control when the body width changes.
                    c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    c.Visible = true;

                    WireEnterKeyToBtnF6(c);
                    _pnlBody.Controls.Add(c);
                    _overflowFilterControls.Add(c);

                    if (!string.IsNullOrEmpty(c.Name))
                    {
                        _registeredControls[c.Name] = c;
                    }
                }

                // ControlAdded runs for every parameter before any BindControl. Each BindControl
                // receives a copy of the full parameter-name-to-control map.
                if (report != null)
                {
                    var controlMap = new Dictionary<string, Control>(_parameterControls, StringComparer.OrdinalIgnoreCase);

                    foreach (var param in report.Parameters.OfType<ReportParamBase>().Where(p => p.HasControl))
                    {
                        if (controlMap.TryGetValue(param.Name, out var control))
                        {
                            param.ControlAdded(control);
                        }
                    }

                    foreach (var param in report.Parameters.OfType<ReportParamBase>().Where(p => p.HasControl))
                    {
                        if (controlMap.TryGetValue(param.Name, out var control))
                        {
                            param.BindControl(controlMap, control);
                        }
                    }

                    // Pending values are pushed into the controls last, after binding. Only
                    // parameters that got a built control are updated.
                    foreach (var param in report.Parameters.Where(p => p.HasControl))
                    {
                        if (_pendingParameterValues.TryGetValue(param.Name?.TrimStart('@') ?? "", out var val) && _parameterControls.TryGetValue(param.Name, out var ctrl))
                        {
                            UIForms.SetFieldToControl(ctrl, val);
                        }
                    }

                    SetupSelectedFilterSummary(report);
                }

                if (totalFilterCount > 0)
                {
                    // The body height is currentY + 10, limited to 60..350. For currentY 107 the
                    // body is 117, and the flyout becomes 36 + 117 + 42 + 2 = 197. The width is
                    // the owner's client width minus 40, limited to 420..540.
                    int calculatedBodyHeight = Math.Min(350, Math.Max(60, currentY + 10));
                    _pnlBody.Height = calculatedBodyHeight;
                    FlyoutPanel.Height = _pnlHeader.Height + calculatedBodyHeight + _pnlFooter.Height + 2;
                    FlyoutPanel.Width = Math.Min(540, Math.Max(420, Owner.ClientSize.Width - 40));
                }
                else
                {
                    CloseFilterPanel();
                }

                // Passing the filter count makes UpdateToolbarLayout show the filter-conditions
                // button.
                UpdateToolbarLayout(totalFilterCount);
            }
            catch
            {
                // On failure, built controls are detached and disposed, every lookup is emptied
                // and the flyout is hidden before the exception is rethrown.
                foreach (var control in _dynamicControls)
                {
                    control.Parent?.Controls.Remove(control);
                    control.Dispose();
                }

                _quickFilterControls.Clear();
                _overflowFilterControls.Clear();
                _dynamicControls.Clear();
                _registeredControls.Clear();
                _parameterControls.Clear();
                QuickFilterPanel.Visible = false;
                CloseFilterPanel();
                throw;
            }
            finally
            {
                _pnlBody.ResumeLayout(true);
                QuickFilterPanel.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Reorders the strip's children as follows: filter button (only when overflowCount &gt;
        /// 0), search box, date picker, F6, summary label, quick-filter panel. Each one present
        /// takes the next index, so without a search box the date picker gets index 1. The strip
        /// itself is then moved to the front of the toolbar.
        /// </summary>
        public void UpdateToolbarLayout(int overflowCount)
        {
            Toolbar.SuspendLayout();
            try
            {
                Toolbar.WrapContents = false;
                int insertIndex = 0;
                if (BtnDieuKienLoc != null && FilterActionPanel.Controls.Contains(BtnDieuKienLoc))
                {
                    if (overflowCount > 0)
                    {
                        BtnDieuKienLoc.Visible = true;
                        BtnDieuKienLoc.Text = Msg.Btn_FilterConditions;
                        if (BtnDieuKienLoc is FontAwesome.Sharp.IconButton btnIcon)
                        {
                            btnIcon.IconChar = FontAwesome.Sharp.IconChar.Bolt;
                            btnIcon.IconColor = Color.FromArgb(243, 156, 18);
                            btnIcon.IconSize = 14;
                            btnIcon.ImageAlign = ContentAlignment.MiddleLeft;
                            btnIcon.TextAlign = ContentAlignment.MiddleRight;
                            btnIcon.Padding = new Padding(2, 0, 2, 0);
                        }
                        // The width is the measured caption width plus 34, with a minimum of 115,
                        // at a fixed height of 29.
                        int buttonWidth = Math.Max(115, TextRenderer.MeasureText(BtnDieuKienLoc.Text, BtnDieuKienLoc.Font).Width + 34);
                        BtnDieuKienLoc.Size = new Size(buttonWidth, 29);
                        FilterActionPanel.Controls.SetChildIndex(BtnDieuKienLoc, insertIndex++);
                    }
                    else
                    {
                        BtnDieuKienLoc.Visible = false;
                    }
                }

                if (TxtTimKiem != null && FilterActionPanel.Controls.Contains(TxtTimKiem))
                {
                    FilterActionPanel.Controls.SetChildIndex(TxtTimKiem, insertIndex++);
                }

                if (DtpNgay != null && FilterActionPanel.Controls.Contains(DtpNgay))
                {
                    FilterActionPanel.Controls.SetChildIndex(DtpNgay, insertIndex++);
                }

                if (BtnF6 != null && FilterActionPanel.Controls.Contains(BtnF6))
                {
                    FilterActionPanel.Controls.SetChildIndex(BtnF6, insertIndex++);
                }

                if (_selectedFilterSummaryLabel != null && FilterActionPanel.Controls.Contains(_selectedFilterSummaryLabel))
                {
                    FilterActionPanel.Controls.SetChildIndex(_selectedFilterSummaryLabel, insertIndex++);
                }

                if (QuickFilterPanel != null && FilterActionPanel.Controls.Contains(QuickFilterPanel))
                {
                    // The quick-filter panel is visible only while it holds controls.
                    QuickFilterPanel.Visible = _quickFilterControls.Count > 0;
                    FilterActionPanel.Controls.SetChildIndex(QuickFilterPanel, insertIndex++);
                }

                if (FilterActionPanel != null && Toolbar.Controls.Contains(FilterActionPanel))
                {
                    Toolbar.Controls.SetChildIndex(FilterActionPanel, 0);
                }

                UpdateToolbarHeight();
            }
            finally
            {
                Toolbar.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Acts only when the toolbar height has drifted from the captured one. For example,
        /// captured 40 and current 70 give a delta of -30. The toolbar returns to 40, the owner's
        /// direct child named "g" moves up 30 and grows by 30, and a legacy panel parented to the
        /// owner also moves up 30.
        /// </summary>
        private void UpdateToolbarHeight(bool showFilterRow = false)
        {
            if (Toolbar.Height != _toolbarSingleRowHeight)
            {
                var heightDelta = _toolbarSingleRowHeight - Toolbar.Height;
                Toolbar.Height = _toolbarSingleRowHeight;

                var body = Owner.Controls.Find("g", false).FirstOrDefault();
                if (body != null)
                {
                    if (heightDelta != 0)
                    {
                        body.Top += heightDelta;
                        // The Math.Max floor keeps the height non-negative when a positive delta
                        // moves the control down and shrinks it.
                        body.Height = Math.Max(0, body.Height - heightDelta);
                    }
                }

                if (LegacyFilterPanel != null && LegacyFilterPanel.Parent == Owner)
                {
                    LegacyFilterPanel.Top += heightDelta;

                    if (LegacyFilterPanel is SydaraPanel ap)
                    {
                        // PosTop is shifted by the same delta as Top.
                        ap.PosTop += heightDelta;
                    }
                }
            }
        }

        /// <summary>
        /// Old subscriptions are detached first, so a previous report's handlers stop refreshing
        /// the label. When the report lists no summary parameters, the label is hidden and nothing
        /// is subscribed.
        /// </summary>
        private void SetupSelectedFilterSummary(ReportDef report)
        {
            ClearSelectedFilterSummarySubscriptions();

            var parameterNames = report?.SelectedFilterSummaryParameters;
            if (parameterNames == null || parameterNames.Count == 0)
            {
                if (_selectedFilterSummaryLabel != null)
                {
                    _selectedFilterSummaryLabel.Visible = false;
                }

                return;
            }

            // The label is created once and reused. UpdateToolbarLayout later places it right
            // after F6 in the strip.
            if (_selectedFilterSummaryLabel == null)
            {
                _selectedFilterSummaryLabel = new Label
                {
                    Name = "lblSelectedFilterSummary",
                    AutoSize = true,
                    AutoEllipsis = true,
                    Height = 29,
                    MinimumSize = new Size(0, 29),
                    MaximumSize = new Size(600, 29),
                    Margin = new Padding(10, 0, 0, 0),
                    Padding = new Padding(0, 6, 0, 0),
                    Font = PrineVo.Controls.FlatGlobalLayout.DefaultTextFont,
                    ForeColor = Color.FromArgb(70, 70, 70),
                    TextAlign = ContentAlignment.MiddleLeft
                };
                FilterActionPanel.Controls.Add(_selectedFilterSummaryLabel);
            }

            // One delegate is shared by every tracked combo. It is stored per control so it can be
            // removed later.
            EventHandler updateSummary = (sender, args) => RefreshSelectedFilterSummary(report);
            // Only parameters whose control is itself a SearchComboBox or SydaraComboBox are
            // tracked. Others appear in the summary but do not refresh it when they change.
            foreach (var parameterName in parameterNames)
            {
                var control = FindParameterControl(parameterName);
                if (control is SearchComboBox searchComboBox)
                {
                    searchComboBox.aaItemChanged += updateSummary;
                    _selectedFilterSummarySubscriptions[control] = updateSummary;
                }
                else if (control is SydaraComboBox sydaraComboBox)
                {
                    sydaraComboBox.aaItemChanged += updateSummary;
                    _selectedFilterSummarySubscriptions[control] = updateSummary;
                }
            }

            RefreshSelectedFilterSummary(report);
        }

        /// <summary>
        /// Builds "label: value" for each listed parameter with a non-blank value, skipping blank
        /// ones. The display text is appended when it differs from the value. For example, value
        /// "K01" with text "Main store" and label "Store" gives "Store: K01 (Main store)". Parts
        /// are joined with "  |  ", and the label hides when no part remains.
        /// </summary>
        private void RefreshSelectedFilterSummary(ReportDef report)
        {
            if (_selectedFilterSummaryLabel == null || report == null) return;

            var parts = new List<string>();
            foreach (var parameterName in report.SelectedFilterSummaryParameters)
            {
                var value = GetParameterString(parameterName)?.Trim();
                if (string.IsNullOrEmpty(value)) continue;

                var parameter = report.Parameters.FirstOrDefault(item =>
                    string.Equals(item.Name?.TrimStart('@'), parameterName.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                var label = string.IsNullOrWhiteSpace(parameter?.Label) ? parameterName : parameter.Label;
                var text = GetParameterText(parameterName)?.Trim();
                var selectionText = string.IsNullOrEmpty(text) || string.Equals(text, value, StringComparison.OrdinalIgnoreCase)
                    ? value
                    : $"{value} ({text})";
                parts.Add($"{label}: {selectionText}");
            }

            _selectedFilterSummaryLabel.Text = string.Join("  |  ", parts);
            _selectedFilterSummaryLabel.Visible = parts.Count > 0;
        }

        private void ClearSelectedFilterSummarySubscriptions()
        {
            // Detaches each stored handler from the event it was attached to, then empties the
            // map.
            foreach (var subscription in _selectedFilterSummarySubscriptions)
            {
                if (subscription.Key is SearchComboBox searchComboBox)
                {
                    searchComboBox.aaItemChanged -= subscription.Value;
                }
                else if (subscription.Key is SydaraComboBox sydaraComboBox)
                {
                    sydaraComboBox.aaItemChanged -= subscription.Value;
                }
            }
            _selectedFilterSummarySubscriptions.Clear();
        }

        public void ToggleFilterPanel()
        {
            // Does nothing while the flyout has no controls.
            if (FlyoutPanel == null || _overflowFilterControls.Count == 0) return;
            if (FlyoutPanel.Visible)
            {
                CloseFilterPanel();
            }
            else
            {
                ShowFilterPanel();
            }
        }

        /// <summary>
        /// Places the flyout 2 px below the filter button in owner coordinates. If its right edge
        /// would pass the client width minus 15, it is right-aligned to the button's right edge
        /// instead, never left of x=10. For example, owner width 800 with the button at x=500,
        /// width 115, and a 540 flyout gives x = max(10, 615 - 540) = 75.
        /// </summary>
        public void ShowFilterPanel()
        {
            if (FlyoutPanel == null || _overflowFilterControls.Count == 0) return;
            if (BtnDieuKienLoc == null) return;

            Point btnScreenPos = BtnDieuKienLoc.PointToScreen(Point.Empty);
            Point btnOwnerPos = Owner.PointToClient(btnScreenPos);

            int flyoutX = btnOwnerPos.X;
            int flyoutY = btnOwnerPos.Y + BtnDieuKienLoc.Height + 2;

            if (flyoutX + FlyoutPanel.Width > Owner.ClientSize.Width - 15)
            {
                flyoutX = Math.Max(10, btnOwnerPos.X + BtnDieuKienLoc.Width - FlyoutPanel.Width);
            }

            if (flyoutX < 10)
            {
                flyoutX = 10;
            }

            FlyoutPanel.Location = new Point(flyoutX, flyoutY);
            FlyoutPanel.Visible = true;
            // The flyout is brought to the front again so it overlays controls added after it was
            // created.
            FlyoutPanel.BringToFront();
        }

        public void CloseFilterPanel()
        {
            if (FlyoutPanel != null && FlyoutPanel.Visible)
            {
                FlyoutPanel.Visible = false;
            }
        }

        /// <summary>
        /// Hooks Enter on the control and its direct children only, one level deep. SydaraComboBox
        /// and SearchComboBox are skipped at both levels. HashSet.Add returns false for a control
        /// seen before, so each control gets the handler at most once.
        /// </summary>
        private void WireEnterKeyToBtnF6(Control ctrl)
        {
            if (ctrl == null || ctrl is SydaraComboBox || ctrl is SearchComboBox) return;

            if (_wiredControls.Add(ctrl))
            {
                ctrl.KeyDown += HandleEnterKeyDown;
            }

            foreach (Control child in ctrl.Controls)
            {
                if (child is SydaraComboBox || child is SearchComboBox) continue;

                if (_wiredControls.Add(child))
                {
                    child.KeyDown += HandleEnterKeyDown;
                }
            }
        }

        private void HandleEnterKeyDown(object sender, KeyEventArgs e)
        {
            // Keys.Return is the same value as Keys.Enter. Presses already marked handled by
            // another handler are ignored.
            if (e.KeyCode == Keys.Return && !e.Handled)
            {
                if (BtnF6 != null && BtnF6.Visible && BtnF6.Enabled)
                {
                    CloseFilterPanel();
                    if (BtnF6 is Button btnStd)
                    {
                        btnStd.PerformClick();
                    }
                    else if (BtnF6 is IconButton btnIcon)
                    {
                        btnIcon.PerformClick();
                    }
                }
            }
        }

        /// <summary>
        /// Inspects messages only while the flyout is visible. Escape closes the flyout and returns
        /// true, consuming the key. A mouse press closes the flyout unless it lands inside the
        /// flyout, on the filter button, or inside a ToolStripDropDown. Mouse messages always
        /// return false, so the click still reaches its target.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (FlyoutPanel == null || !FlyoutPanel.Visible) return false;

            if (m.Msg == WM_KEYDOWN)
            {
                var key = (int)m.WParam;
                if (key == (int)Keys.Escape)
                {
                    CloseFilterPanel();
                    return true;
                }
            }

            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_NCLBUTTONDOWN)
            {
                // FromChildHandle also resolves child windows of composite controls to their
                // owning control. The parent walk then checks every ancestor.
                Control ctrl = Control.FromChildHandle(m.HWnd) ?? Control.FromHandle(m.HWnd);
                if (ctrl != null)
                {
                    for (Control p = ctrl; p != null; p = p.Parent)
                    {
                        if (p == FlyoutPanel || p == BtnDieuKienLoc || p is ToolStripDropDown)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // When the handle belongs to no managed control, the cursor's screen position
                    // is tested against the flyout's screen rectangle instead.
                    var screenPos = Cursor.Position;
                    if (FlyoutPanel.RectangleToScreen(FlyoutPanel.ClientRectangle).Contains(screenPos))
                    {
                        return false;
                    }
                }
                CloseFilterPanel();
            }

            return false;
        }

        /// <summary>
        /// Runs once. It detaches summary handlers and unregisters the message filter, ignoring any
        /// exception from the removal. Controls are left to their parents to dispose.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            ClearSelectedFilterSummarySubscriptions();
            try
            {
                Application.RemoveMessageFilter(this);
            }
            catch { }
        }
    }
}
