/*
 * Builds and runs the filter area of a report form. It moves the form's toolbar buttons into one
 * flow panel and creates a control for each report parameter that has one. Each control goes to
 * one of three places: the toolbar before the date picker, the toolbar before BtnF6, or a
 * drop-down flyout panel opened by BtnDieuKienLoc. SetupControls is the main entry: it tears down
 * the previous report's controls, builds and binds the new ones, replays values stored by
 * SetParameterValue, then calls UpdateToolbarLayout to fix the toolbar order. Callers read and
 * write values by parameter name through FindParameterControl, GetParameterValue and
 * SetParameterValue, which share the name-keyed control maps that setup fills. As an application
 * message filter it closes the flyout on Escape or on a click outside it, and it disposes itself
 * when the owner form closes or is disposed.
 */
using FontAwesome.Sharp;
using PrineVo.Reports;
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace PrineVo
{
    /// <summary>
    /// Holds the filter state for one owner form. A new report is loaded by calling SetupControls
    /// again on the same instance, and Dispose does its work once however many times it is called.
    /// </summary>
    public class ReportFilterManager : IMessageFilter, IDisposable
    {
        /// <summary>
        /// Win32 message codes for a left or right mouse press in the client area, a left press on
        /// the non-client area, and a key press; PreFilterMessage compares raw messages against
        /// them.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_KEYDOWN = 0x0100;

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
        /// Each list holds the controls currently shown in one placement. SetupControls clears and
        /// refills all four on every call, and TotalFilterCount sums them.
        /// </summary>
        private readonly List<Control> _quickFilterControls = new List<Control>();
        private readonly List<Control> _beforeDateRangeControls = new List<Control>();
        private readonly List<Control> _beforeFilterButtonControls = new List<Control>();
        private readonly List<Control> _overflowFilterControls = new List<Control>();
        /// <summary>
        /// Controls moved out of LegacyFilterPanel. They are taken once, kept across setups and
        /// re-added to the flyout each time, and SetupControls never disposes them.
        /// </summary>
        private readonly List<Control> _legacyControls = new List<Control>();
        /// <summary>
        /// Name lookups ignore case. Registered controls are keyed by control name and parameter
        /// controls by parameter name; FindParameterControl checks the parameter map first.
        /// </summary>
        private readonly Dictionary<string, Control> _registeredControls = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Control> _parameterControls = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Values set by name, keyed without a leading '@'. They are kept across setups, so each
        /// SetupControls replays them into the new parameters and controls.
        /// </summary>
        private readonly Dictionary<string, object> _pendingParameterValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Controls this class created for the current report. Only these are disposed when the
        /// next setup, or a failed setup, tears the filter area down.
        /// </summary>
        private readonly HashSet<Control> _dynamicControls = new HashSet<Control>();
        /// <summary>
        /// Controls that already have HandleEnterKeyDown attached, so wiring the same control again
        /// on a later setup adds no second handler.
        /// </summary>
        private readonly HashSet<Control> _wiredControls = new HashSet<Control>();
        /// <summary>
        /// The handler attached to each summary source control, kept so
        /// ClearSelectedFilterSummarySubscriptions can detach the same delegate instance.
        /// </summary>
        private readonly Dictionary<Control, EventHandler> _selectedFilterSummarySubscriptions = new Dictionary<Control, EventHandler>();
        /// <summary>
        /// Toolbar height captured in the constructor; UpdateToolbarHeight snaps the toolbar back
        /// to it.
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
        public bool SingleLine => true;

        public FlowLayoutPanel QuickFilterPanel { get; private set; }
        public FlowLayoutPanel FilterActionPanel { get; private set; }
        public Panel FlyoutPanel { get; private set; }
        public int OverflowCount => _overflowFilterControls.Count;
        public int TotalFilterCount => _quickFilterControls.Count + _beforeDateRangeControls.Count + _beforeFilterButtonControls.Count + _overflowFilterControls.Count;
        public IReadOnlyList<Control> QuickFilterControls => _quickFilterControls.AsReadOnly();
        public IReadOnlyList<Control> BeforeFilterButtonControls => _beforeFilterButtonControls.AsReadOnly();
        public IReadOnlyList<Control> OverflowFilterControls => _overflowFilterControls.AsReadOnly();
        public bool IsFilterPanelVisible => FlyoutPanel != null && FlyoutPanel.Visible;

        /// <summary>
        /// Returns the first required parameter with a control whose value is blank, or null when
        /// there is none or no report is set. A parameter whose control cannot be found counts as
        /// missing. Blank means null, DBNull or whitespace-only text. An empty combo selection,
        /// read back as "", therefore counts as missing, while a checkbox parameter, read as 0 or
        /// 1, never does.
        /// </summary>
        public IReportParam GetMissingRequiredParameter()
        {
            return _report?.Parameters.FirstOrDefault(param =>
            {
                if (!param.IsRequired || !param.HasControl) return false;
                if (FindParameterControl(param.Name) == null) return true;

                var value = GetParameterValue(param.Name);
                return value == null || value == DBNull.Value || string.IsNullOrWhiteSpace(Convert.ToString(value));
            });
        }

        /// <summary>
        /// Opens the flyout first when the control lives there, because a control inside a hidden
        /// panel cannot take focus; toolbar controls are focused directly. A null parameter does
        /// nothing, and an unknown name only skips the focus call.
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
        /// Looks up registered controls first, then the controls taken from the legacy panel,
        /// matching names without regard to case. Returns null for a null or empty name or when
        /// nothing matches.
        /// </summary>
        public Control FindControl(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;

            if (_registeredControls.TryGetValue(name, out var registered))
            {
                return registered;
            }

            return _legacyControls.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Tries three lookups in order: the parameter-name map filled by SetupControls, then a
        /// control whose name equals the parameter name, then the control named by the report
        /// parameter's ControlName. The last step needs a loaded report; with none, only the first
        /// two apply.
        /// </summary>
        public Control FindParameterControl(string paramName)
        {
            if (string.IsNullOrEmpty(paramName)) return null;

            if (_parameterControls.TryGetValue(paramName, out var control))
            {
                return control;
            }

            var byName = FindControl(paramName);
            if (byName != null) return byName;

            var param = _report?.Parameters.FirstOrDefault(p => string.Equals(p.Name, paramName, StringComparison.OrdinalIgnoreCase));
            return param == null ? null : FindControl(param.ControlName);
        }

        /// <summary>
        /// Reads the current value through the first rule that matches. An unbound parameter is
        /// resolved by ReportProcessor, and a checkbox parameter gives 1 or 0. A search combo,
        /// Sydara combo (the control itself or one direct child) or multi combo gives its selected
        /// value or "". After that a non-null Tag wins, and anything else goes through
        /// UIForms.GetValue.
        /// </summary>
        public object GetParameterValue(string paramName)
        {
            if (string.IsNullOrEmpty(paramName)) return null;

            var control = FindParameterControl(paramName);
            var param = _report?.Parameters.FirstOrDefault(p => string.Equals(p.Name, paramName, StringComparison.OrdinalIgnoreCase));

            if (control == null)
            {
                // No control: the value is resolved from the report definition, and an unknown
                // name with no control gives null.
                return param == null ? null : ReportProcessor.ResolveUnboundParameterValue(_report, param);
            }

            if (param is ReportParameterCheckbox && control is CheckBox chk)
            {
                return chk.Checked ? 1 : 0;
            }

            // The combo may be the control itself or a direct child of a wrapper control; deeper
            // nesting is not searched.
            var scb = control as SearchComboBox ?? control.Controls.OfType<SearchComboBox>().FirstOrDefault();
            if (scb != null)
            {
                return scb.SelectedValue ?? "";
            }

            var acb = control as SydaraComboBox ?? control.Controls.OfType<SydaraComboBox>().FirstOrDefault();
            if (acb != null)
            {
                return acb.SelectedValue ?? "";
            }

            if (control is SydaraMultiComboBox amcb)
            {
                return amcb.SelectedValue ?? "";
            }

            // Tag is read before UIForms.GetValue. Controls that keep their value in Tag, such as
            // a button filled by SetDropdownButtonValue, therefore return that stored value rather
            // than their text.
            if (control.Tag != null)
            {
                return control.Tag;
            }

            return UIForms.GetValue(control);
        }

        public Control GetParameterControl(string paramName)
        {
            return FindParameterControl(paramName);
        }

        public bool SetParameterValue(string paramName, object value)
        {
            if (string.IsNullOrWhiteSpace(paramName)) return false;

            var normalizedName = paramName.TrimStart('@');
            var param = _report?.Parameters.FirstOrDefault(p => string.Equals(p.Name?.TrimStart('@'), normalizedName, StringComparison.OrdinalIgnoreCase));
            // When a parameter matches, the control is looked up by the parameter's own Name,
            // which is the key SetupControls used, rather than by the name as passed.
            var control = param == null ? FindParameterControl(paramName) : FindParameterControl(param.Name);

            if (_report == null)
            {
                _pendingParameterValues[normalizedName] = value;
                return true;
            }

            if (param == null && control == null)
            {
                return false;
            }

            // The value is also stored as pending, so a later SetupControls call replays it into
            // the new controls.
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
        /// Returns the display text: for a combo, its selected name, else its value name, else its
        /// text. Other controls give their Text, and an unknown parameter gives "".
        /// </summary>
        public string GetParameterText(string paramName)
        {
            var control = FindParameterControl(paramName);

            var scb = control as SearchComboBox ?? control?.Controls.OfType<SearchComboBox>().FirstOrDefault();
            if (scb != null)
            {
                return scb.SelectedName ?? scb.aaValueName ?? scb.Text;
            }

            var acb = control as SydaraComboBox ?? control?.Controls.OfType<SydaraComboBox>().FirstOrDefault();
            if (acb != null)
            {
                return acb.SelectedName ?? acb.aaValueName ?? acb.Text;
            }

            return control?.Text ?? "";
        }

        /// <summary>
        /// Maps control name to shown text for every toolbar and flyout filter: buttons give their
        /// Text and combos their selected name. Unnamed controls are skipped. When two controls
        /// share a name, the later one in the walk (quick, flyout, before-date, before-BtnF6)
        /// overwrites the earlier.
        /// </summary>
        public IDictionary<string, string> GetSelectedComboNames()
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (var c in _quickFilterControls.Concat(_overflowFilterControls).Concat(_beforeDateRangeControls).Concat(_beforeFilterButtonControls))
            {
                if (c is Button button && !string.IsNullOrEmpty(button.Name))
                {
                    result[button.Name] = button.Text;
                    continue;
                }

                var scb = c as SearchComboBox ?? c.Controls.OfType<SearchComboBox>().FirstOrDefault();
                if (scb != null && !string.IsNullOrEmpty(scb.Name))
                {
                    result[scb.Name] = scb.SelectedName;
                    continue;
                }

                var acb = c as SydaraComboBox ?? c.Controls.OfType<SydaraComboBox>().FirstOrDefault();
                if (acb != null && !string.IsNullOrEmpty(acb.Name))
                {
                    result[acb.Name] = acb.SelectedName;
                }
            }

            return result;
        }

        /// <summary>
        /// Adds a string column per selected name, plus one with the "_Ten" suffix, reusing columns
        /// that already exist. The text is written into the first row only, and a null or empty
        /// table is left unchanged.
        /// </summary>
        public void FillSelectedComboNames(DataTable table)
        {
            if (table == null || table.Rows.Count == 0) return;

            foreach (var item in GetSelectedComboNames())
            {
                if (!table.Columns.Contains(item.Key)) table.Columns.Add(item.Key, typeof(string));
                if (!table.Columns.Contains(item.Key + "_Ten")) table.Columns.Add(item.Key + "_Ten", typeof(string));
                table.Rows[0][item.Key] = item.Value ?? "";
                table.Rows[0][item.Key + "_Ten"] = item.Value ?? "";
            }
        }

        /// <summary>
        /// Null becomes ""; any other value goes through Convert.ToString.
        /// </summary>
        public string GetParameterString(string paramName)
        {
            return Convert.ToString(GetParameterValue(paramName) ?? "");
        }

        /// <summary>
        /// Converts the value to T, unwrapping Nullable&lt;T&gt; first. Booleans also accept
        /// "1"/"0" and "true"/"false" in any case; other text falls through to Convert.ChangeType.
        /// Null, DBNull or any failed conversion yields defaultValue: for example, "abc" read as
        /// int throws FormatException and returns the default.
        /// </summary>
        public T GetParameterValue<T>(string paramName, T defaultValue = default)
        {
            var value = GetParameterValue(paramName);
            if (value == null || value == DBNull.Value) return defaultValue;

            try
            {
                var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (targetType == typeof(bool))
                {
                    if (value is bool flag) return (T)(object)flag;

                    var text = Convert.ToString(value);
                    if (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase)) return (T)(object)true;
                    if (text == "0" || text.Equals("false", StringComparison.OrdinalIgnoreCase)) return (T)(object)false;
                }
                return (T)Convert.ChangeType(value, targetType);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null owner, toolbar, BtnF6 or BtnDieuKienLoc; the
        /// search box, date picker and legacy panel are optional.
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
            // Captured before the toolbar is rebuilt, so later layout passes can restore this
            // height.
            _toolbarSingleRowHeight = Toolbar.Height;

            // Both panels are built here. SetupControls calls InitializeQuickFilterPanel again,
            // but that call returns at once because the panel already exists.
            InitializeQuickFilterPanel();
            InitializeFlyoutPanel();

            // The filter button stays hidden until UpdateToolbarLayout sees at least one flyout
            // control.
            if (BtnDieuKienLoc != null)
            {
                BtnDieuKienLoc.Visible = false;
            }

            // The legacy panel is hidden because SetupControls moves its controls into the flyout.
            // A SydaraPanel also gets a reference back to this manager.
            if (LegacyFilterPanel != null)
            {
                LegacyFilterPanel.Visible = false;
                if (LegacyFilterPanel is SydaraPanel ap)
                {
                    ap.FilterManager = this;
                }
            }

            // From here on the filter sees every message in the application's message loop, so
            // Dispose must remove it. FormClosed and Disposed may both fire; the _isDisposed guard
            // turns the second Dispose into a no-op.
            Application.AddMessageFilter(this);
            Owner.FormClosed += (s, e) => Dispose();
            Owner.Disposed += (s, e) => Dispose();
            // Switching away from the form closes the flyout.
            Owner.Deactivate += (s, e) => CloseFilterPanel();
        }

        /// <summary>
        /// Wraps the toolbar's content in FilterActionPanel, so the toolbar holds one child that
        /// flows left to right without wrapping.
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
            // Adding a control that already sits in the toolbar moves it, since a WinForms control
            // has only one parent. The initial order is filter button, search box, date picker,
            // BtnF6, quick panel.
            Toolbar.Controls.Add(FilterActionPanel);
            FilterActionPanel.Controls.Add(BtnDieuKienLoc);
            if (TxtTimKiem != null) FilterActionPanel.Controls.Add(TxtTimKiem);
            if (DtpNgay != null) FilterActionPanel.Controls.Add(DtpNgay);
            FilterActionPanel.Controls.Add(BtnF6);
            FilterActionPanel.Controls.Add(QuickFilterPanel);

            // Whatever else was in the toolbar is moved after these. ToList takes a snapshot
            // first, because each Add removes the control from Toolbar.Controls while that
            // collection is being walked.
            foreach (var c in Toolbar.Controls.Cast<Control>().Where(c => c != FilterActionPanel).ToList())
            {
                FilterActionPanel.Controls.Add(c);
            }

            // A count of 0 hides the filter button and sets the initial order and height.
            UpdateToolbarLayout(0);
        }

        /// <summary>
        /// Builds the flyout: a header with icon, title and close button, a scrolling body that
        /// SetupControls fills, and a footer with apply and close buttons. It is parented to the
        /// owner form and starts hidden.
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

            _pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 36,
                BackColor = Color.FromArgb(246, 248, 250),
                Padding = new Padding(10, 0, 6, 0)
            };
            // Draws a one-pixel separator along the header's bottom edge.
            _pnlHeader.Paint += (s, e) =>
            {
                using (var pen = new Pen(Color.FromArgb(228, 231, 235), 1))
                {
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
                Text = " " + I18n.Msg.Btn_FilterConditions,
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

            // Docking is laid out from the back of the z-order forward. Bringing the Fill label to
            // the front makes it dock last, so it takes the space left between the icon and the
            // close button.
            _pnlHeader.Controls.Add(_lblTitle);
            _pnlHeader.Controls.Add(_picHeaderIcon);
            _pnlHeader.Controls.Add(_btnCloseX);
            _lblTitle.BringToFront();

            _pnlFooter = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                Height = 42,
                FlowDirection = FlowDirection.RightToLeft,
                Padding = new Padding(8, 6, 8, 6),
                BackColor = Color.FromArgb(248, 249, 250)
            };
            // Draws a one-pixel separator along the footer's top edge.
            _pnlFooter.Paint += (s, e) =>
            {
                using (var pen = new Pen(Color.FromArgb(228, 231, 235), 1))
                {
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
            // Apply closes the flyout first, then clicks BtnF6 only if it is visible and enabled.
            _btnApply.Click += (s, e) =>
            {
                CloseFilterPanel();
                if (BtnF6 != null && BtnF6.Visible && BtnF6.Enabled)
                {
                    if (BtnF6 is Button btn) btn.PerformClick();
                    else if (BtnF6 is IconButton iconBtn) iconBtn.PerformClick();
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

            // The footer flows right to left, so the first-added apply button sits at the far
            // right with the close button to its left.
            _pnlFooter.Controls.Add(_btnApply);
            _pnlFooter.Controls.Add(_btnClose);

            _pnlBody = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.White,
                Padding = new Padding(10, 8, 10, 8)
            };

            // The Fill body is added first, so it ends at the back of the z-order and docks last,
            // filling the space between the header and footer added after it.
            FlyoutPanel.Controls.Add(_pnlBody);
            FlyoutPanel.Controls.Add(_pnlFooter);
            FlyoutPanel.Controls.Add(_pnlHeader);
            // As a child of the owner form, the flyout takes its Location in form client
            // coordinates, which is what ShowFilterPanel computes. BringToFront keeps it above the
            // form's other controls.
            Owner.Controls.Add(FlyoutPanel);
            FlyoutPanel.BringToFront();
        }

        /// <summary>
        /// Rebuilds all filter controls for a report, or only the legacy ones when report is null.
        /// The steps run in order: replay pending values into the parameters; remove and dispose
        /// the previous dynamic controls; create one control per parameter and route it to the
        /// before-date area, the before-BtnF6 area or the flyout; lay out the flyout; bind
        /// parameters to controls; replay pending values into controls; size the flyout and reorder
        /// the toolbar.
        /// </summary>
        public void SetupControls(ReportDef report = null)
        {
            _report = report;

            // Pending keys have no leading '@', so each parameter name is trimmed the same way
            // before the lookup.
            if (_report != null && _pendingParameterValues.Count > 0)
            {
                foreach (var param in _report.Parameters)
                {
                    if (_pendingParameterValues.TryGetValue(param.Name?.TrimStart('@') ?? "", out var value))
                    {
                        param.Value = value;
                    }
                }
            }

            InitializeQuickFilterPanel();

            // Layout is suspended on both hosts while controls are swapped; the finally block
            // resumes it even when setup throws.
            QuickFilterPanel.SuspendLayout();
            _pnlBody.SuspendLayout();
            try
            {
                // Only controls this manager created are disposed; legacy controls are just
                // removed so they can be placed again below.
                foreach (var c in _quickFilterControls)
                {
                    QuickFilterPanel.Controls.Remove(c);
                    if (_dynamicControls.Contains(c)) c.Dispose();
                }
                _quickFilterControls.Clear();

                foreach (var c in _beforeDateRangeControls)
                {
                    FilterActionPanel?.Controls.Remove(c);
                    // A before-date control's context menu is detached and disposed along with it.
                    if (c.ContextMenuStrip != null)
                    {
                        var cm = c.ContextMenuStrip;
                        c.ContextMenuStrip = null;
                        cm.Dispose();
                    }
                    if (_dynamicControls.Contains(c)) c.Dispose();
                }
                _beforeDateRangeControls.Clear();

                foreach (var c in _beforeFilterButtonControls)
                {
                    FilterActionPanel?.Controls.Remove(c);
                    if (_dynamicControls.Contains(c)) c.Dispose();
                }
                _beforeFilterButtonControls.Clear();

                foreach (var c in _overflowFilterControls)
                {
                    _pnlBody.Controls.Remove(c);
                    if (_dynamicControls.Contains(c)) c.Dispose();
                }
                _overflowFilterControls.Clear();
                // All maps are reset, so lookups by name see only the controls of the report being
                // set up.
                _dynamicControls.Clear();
                _registeredControls.Clear();
                _parameterControls.Clear();

                var possibleControls = new List<Control>();

                if (report != null)
                {
                    var reportControls = report.Parameters.Where(p => p.HasControl).ToList();

                    foreach (var param in reportControls)
                    {
                        // Parameters built on ReportParamBase get the owner form before their
                        // control is built.
                        if (param is ReportParamBase rp)
                        {
                            rp.form = Owner;
                        }

                        // Before-date placement takes precedence: a parameter flagged for both
                        // areas goes only before the date picker. A null control skips the
                        // parameter.
                        if (param.ShowBeforeDateRange)
                        {
                            var control = CreateBeforeDateRangeControl(param);
                            if (control == null) continue;

                            _dynamicControls.Add(control);
                            _parameterControls[param.Name] = control;
                            if (!string.IsNullOrEmpty(control.Name))
                            {
                                _registeredControls[control.Name] = control;
                            }
                            SetupBeforeDateRangeControl(control, param);
                            continue;
                        }

                        if (param.ShowBeforeBtnF6)
                        {
                            var control = param.BuildControl(false);
                            if (control == null) continue;

                            control.Name = param.ControlName;
                            control.BackColor = Color.White;

                            _dynamicControls.Add(control);
                            _parameterControls[param.Name] = control;
                            if (!string.IsNullOrEmpty(control.Name))
                            {
                                _registeredControls[control.Name] = control;
                            }
                            SetupBeforeFilterButtonControl(control, param);
                            continue;
                        }

                        // Parameters with neither flag go to the flyout. Their control name is
                        // registered later, in the layout loop.
                        var dynamicControl = param.BuildControl(false);
                        if (dynamicControl == null) continue;

                        dynamicControl.Name = param.ControlName;
                        dynamicControl.BackColor = Color.White;
                        possibleControls.Add(dynamicControl);
                        _dynamicControls.Add(dynamicControl);
                        _parameterControls[param.Name] = dynamicControl;
                    }
                }

                // Legacy panel controls are moved into _legacyControls sorted by tab index, then
                // top, then left, skipping names starting with lblBorderLine. Controls taken on an
                // earlier setup are left out of the scan and re-added from the list, after the
                // report's own controls.
                if (LegacyFilterPanel != null)
                {
                    var legacyControls = LegacyFilterPanel.Controls.Cast<Control>()
                        .Where(c => !c.Name.StartsWith("lblBorderLine") && !_legacyControls.Contains(c))
                        .OrderBy(c => c.TabIndex).ThenBy(c => c.Top).ThenBy(c => c.Left).ToList();

                    foreach (var c in legacyControls)
                    {
                        LegacyFilterPanel.Controls.Remove(c);
                        _legacyControls.Add(c);
                    }

                    foreach (var c in _legacyControls)
                    {
                        if (!possibleControls.Contains(c))
                        {
                            possibleControls.Add(c);
                        }
                    }
                }

                // Only flyout controls are counted; this count drives the filter button's
                // visibility and the flyout size.
                int totalCount = possibleControls.Count;

                QuickFilterPanel.Visible = false;

                // Flyout controls are stacked in one column. The column is the flyout's current
                // width minus 45, but at least 380; with the initial width of 520 that gives 475.
                int currentY = 8;
                int spacing = 14;
                int bodyWidth = Math.Max(380, FlyoutPanel.Width - 45);
                int defaultH = 25;

                for (int i = 0; i < possibleControls.Count; i++)
                {
                    var b = possibleControls[i];
                    b.BackColor = Color.White;
                    b.Location = new Point(spacing, currentY);

                    // Check boxes and radio buttons are indented 80 pixels more than other
                    // controls.
                    if (b is AdaCheckBox || b is CheckBox || b is RadioButton)
                    {
                        b.Location = new Point(spacing + 80, currentY);
                    }

                    // Combo labels get at least 120 pixels and Sydara combo codes at least 100, so
                    // captions line up in the column.
                    if (b is SydaraComboBox acb)
                    {
                        acb.aaLabelWidth = Math.Max(120, acb.aaLabelWidth);
                        acb.aaCodeWidth = Math.Max(100, acb.aaCodeWidth);
                    }
                    else if (b is SearchComboBox scb)
                    {
                        scb.aaLabelWidth = Math.Max(120, scb.aaLabelWidth);
                    }

                    // A height from 1 to 40 is kept and anything else becomes 25; the next row
                    // starts 8 pixels below. Three 25-pixel rows starting at y 8 are placed at 8,
                    // 41 and 74, leaving currentY at 107.
                    int h = (b.Height > 0 && b.Height <= 40) ? b.Height : defaultH;
                    currentY = b.Location.Y + h + 8;

                    b.Size = new Size(bodyWidth, h);
                    b.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    b.Visible = true;

                    // Enter in the control or its direct children runs the search;
                    // WireEnterKeyToBtnF6 excludes combos.
                    WireEnterKeyToBtnF6(b);
                    _pnlBody.Controls.Add(b);
                    _overflowFilterControls.Add(b);
                    if (!string.IsNullOrEmpty(b.Name))
                    {
                        _registeredControls[b.Name] = b;
                    }
                }

                if (report != null)
                {
                    // The parameters receive a copy of the name-to-control map. Every control is
                    // announced through ControlAdded before any BindControl runs, so binding sees
                    // the complete set of controls for the report.
                    var parameterControls = new Dictionary<string, Control>(_parameterControls, StringComparer.OrdinalIgnoreCase);

                    foreach (var param in report.Parameters.OfType<ReportParamBase>().Where(p => p.HasControl))
                    {
                        if (parameterControls.TryGetValue(param.Name, out var control))
                        {
                            param.ControlAdded(control);
                        }
                    }

                    foreach (var param in report.Parameters.OfType<ReportParamBase>().Where(p => p.HasControl))
                    {
                        if (parameterControls.TryGetValue(param.Name, out var control))
                        {
                            param.BindControl(parameterControls, control);
                        }
                    }

                    // Pending values are pushed into the new controls after binding. A dropdown
                    // button gets the value as text, and the parameter then takes whatever the
                    // button reports as selected.
                    foreach (var param in report.Parameters.Where(p => p.HasControl))
                    {
                        if (_pendingParameterValues.TryGetValue(param.Name?.TrimStart('@') ?? "", out var pendingValue) &&
                            _parameterControls.TryGetValue(param.Name, out var control))
                        {
                            if (control is ReportDropdownButton rdb)
                            {
                                rdb.SelectedValue = Convert.ToString(pendingValue);
                                param.Value = rdb.SelectedValue;
                            }
                            else
                            {
                                UIForms.SetFieldToControl(control, pendingValue);
                            }
                        }
                    }

                    SetupSelectedFilterSummary(report);
                }

                // Body height is currentY plus 10, clamped to 60..350. Total height adds the
                // 36-pixel header, the 42-pixel footer and 2 pixels of border, so currentY 107
                // gives a 117-pixel body and a 197-pixel flyout. Width is the owner's client width
                // minus 40, kept within 420..540.
                if (totalCount > 0)
                {
                    int calculatedH = Math.Min(350, Math.Max(60, currentY + 10));
                    _pnlBody.Height = calculatedH;

                    FlyoutPanel.Height = _pnlHeader.Height + calculatedH + _pnlFooter.Height + 2;
                    FlyoutPanel.Width = Math.Min(540, Math.Max(420, Owner.ClientSize.Width - 40));
                }
                else
                {
                    // With no flyout controls, an open flyout is closed.
                    CloseFilterPanel();
                }

                UpdateToolbarLayout(totalCount);
            }
            catch
            {
                // Failure path: detach and dispose every control created so far, empty every list
                // and map, hide the quick panel and flyout, and rethrow so the caller sees the
                // original exception.
                foreach (var c in _dynamicControls)
                {
                    c.Parent?.Controls.Remove(c);
                    c.Dispose();
                }

                _quickFilterControls.Clear();
                foreach (var c in _beforeDateRangeControls)
                {
                    FilterActionPanel?.Controls.Remove(c);
                    if (c.ContextMenuStrip != null)
                    {
                        var cm = c.ContextMenuStrip;
                        c.ContextMenuStrip = null;
                        cm.Dispose();
                    }
                    if (_dynamicControls.Contains(c)) c.Dispose();
                }
                _beforeDateRangeControls.Clear();
                foreach (var c in _beforeFilterButtonControls)
                {
                    FilterActionPanel?.Controls.Remove(c);
                    if (_dynamicControls.Contains(c)) c.Dispose();
                }
                _beforeFilterButtonControls.Clear();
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
        /// Sets a fixed display order through child indexes, which a FlowLayoutPanel follows. The
        /// order is: filter button (only when overflowCount is above 0), search box, before-date
        /// controls, date picker, before-BtnF6 controls, BtnF6, summary label, quick panel.
        /// Children not named here keep their later positions. The filter button's text and icon
        /// are reset each time, and its width is the text width plus 34, at least 115.
        /// </summary>
        public void UpdateToolbarLayout(int overflowCount)
        {
            Toolbar.SuspendLayout();
            try
            {
                Toolbar.WrapContents = false;
                int index = 0;

                if (BtnDieuKienLoc != null && FilterActionPanel.Controls.Contains(BtnDieuKienLoc))
                {
                    if (overflowCount > 0)
                    {
                        BtnDieuKienLoc.Visible = true;
                        BtnDieuKienLoc.Text = I18n.Msg.Btn_FilterConditions;
                        if (BtnDieuKienLoc is IconButton iconBtn)
                        {
                            iconBtn.IconChar = IconChar.Bolt;
                            iconBtn.IconColor = Color.FromArgb(243, 156, 18);
                            iconBtn.IconSize = 14;
                            iconBtn.ImageAlign = ContentAlignment.MiddleLeft;
                            iconBtn.TextAlign = ContentAlignment.MiddleRight;
                            iconBtn.Padding = new Padding(2, 0, 2, 0);
                        }
                        int w = Math.Max(115, TextRenderer.MeasureText(BtnDieuKienLoc.Text, BtnDieuKienLoc.Font).Width + 34);
                        BtnDieuKienLoc.Size = new Size(w, 29);
                        FilterActionPanel.Controls.SetChildIndex(BtnDieuKienLoc, index++);
                    }
                    else
                    {
                        BtnDieuKienLoc.Visible = false;
                    }
                }

                if (TxtTimKiem != null && FilterActionPanel.Controls.Contains(TxtTimKiem))
                {
                    FilterActionPanel.Controls.SetChildIndex(TxtTimKiem, index++);
                }

                foreach (var control in _beforeDateRangeControls)
                {
                    if (FilterActionPanel.Controls.Contains(control))
                    {
                        FilterActionPanel.Controls.SetChildIndex(control, index++);
                    }
                }

                if (DtpNgay != null && FilterActionPanel.Controls.Contains(DtpNgay))
                {
                    FilterActionPanel.Controls.SetChildIndex(DtpNgay, index++);
                }

                foreach (var control in _beforeFilterButtonControls)
                {
                    if (FilterActionPanel.Controls.Contains(control))
                    {
                        FilterActionPanel.Controls.SetChildIndex(control, index++);
                    }
                }

                if (BtnF6 != null && FilterActionPanel.Controls.Contains(BtnF6))
                {
                    FilterActionPanel.Controls.SetChildIndex(BtnF6, index++);
                }

                if (_selectedFilterSummaryLabel != null && FilterActionPanel.Controls.Contains(_selectedFilterSummaryLabel))
                {
                    FilterActionPanel.Controls.SetChildIndex(_selectedFilterSummaryLabel, index++);
                }

                if (QuickFilterPanel != null && FilterActionPanel.Controls.Contains(QuickFilterPanel))
                {
                    QuickFilterPanel.Visible = _quickFilterControls.Count > 0;
                    FilterActionPanel.Controls.SetChildIndex(QuickFilterPanel, index++);
                }

                // FilterActionPanel is kept as the toolbar's first child.
                if (FilterActionPanel != null && Toolbar.Controls.Contains(FilterActionPanel))
                {
                    Toolbar.Controls.SetChildIndex(FilterActionPanel, 0);
                }

                UpdateToolbarHeight(false);
            }
            finally
            {
                Toolbar.ResumeLayout(true);
            }
        }

        public void RefreshFilterButtonVisibility()
        {
            if (BtnDieuKienLoc == null) return;
            if (_overflowFilterControls.Count == 0)
            {
                BtnDieuKienLoc.Visible = false;
            }
        }

        /// <summary>
        /// Restores the toolbar to its captured height and shifts the form's control named g, and
        /// the legacy panel when the owner hosts it, by the same amount. If the toolbar grew from
        /// 35 to 70, delta is -35: g moves up 35 and grows by 35, with its height never below 0.
        /// </summary>
        private void UpdateToolbarHeight(bool showFilterRow = false)
        {
            if (Toolbar.Height == _toolbarSingleRowHeight) return;

            int delta = _toolbarSingleRowHeight - Toolbar.Height;
            Toolbar.Height = _toolbarSingleRowHeight;

            var g = Owner.Controls.Find("g", false).FirstOrDefault();
            if (g != null && delta != 0)
            {
                g.Top += delta;
                g.Height = Math.Max(0, g.Height - delta);
            }

            if (LegacyFilterPanel != null && LegacyFilterPanel.Parent == Owner)
            {
                LegacyFilterPanel.Top += delta;
                // PosTop on a SydaraPanel is kept in step with Top.
                if (LegacyFilterPanel is SydaraPanel lp)
                {
                    lp.PosTop += delta;
                }
            }
        }

        /// <summary>
        /// The previous handlers are removed first, so repeated setups do not stack subscriptions.
        /// The label is created once and reused. Only search combos, Sydara combos and buttons
        /// refresh the summary live; other control types show their value as of this call.
        /// </summary>
        private void SetupSelectedFilterSummary(ReportDef report)
        {
            ClearSelectedFilterSummarySubscriptions();

            // With no summary parameters, the label is hidden and nothing is subscribed.
            var selectedParameters = report?.SelectedFilterSummaryParameters;
            if (selectedParameters == null || selectedParameters.Count == 0)
            {
                if (_selectedFilterSummaryLabel != null)
                {
                    _selectedFilterSummaryLabel.Visible = false;
                }
                return;
            }

            // The label is added to FilterActionPanel; UpdateToolbarLayout later places it right
            // after BtnF6.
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

            // One shared handler rebuilds the whole summary from the report whenever any source
            // control changes.
            EventHandler changed = (sender, args) => RefreshSelectedFilterSummary(report);
            foreach (var name in selectedParameters)
            {
                var control = FindParameterControl(name);
                if (control is SearchComboBox scb)
                {
                    scb.aaItemChanged += changed;
                    _selectedFilterSummarySubscriptions[control] = changed;
                }
                else if (control is SydaraComboBox acb)
                {
                    acb.aaItemChanged += changed;
                    _selectedFilterSummarySubscriptions[control] = changed;
                }
                else if (control is Button button)
                {
                    button.TextChanged += changed;
                    _selectedFilterSummarySubscriptions[control] = changed;
                }
            }

            RefreshSelectedFilterSummary(report);
        }

        /// <summary>
        /// Builds text such as "Store: K01 (Main)  |  Type: A". Each summary parameter with a
        /// non-blank value adds one part, labelled with the parameter's Label or else its name. The
        /// display text appears in parentheses only when it differs from the code, ignoring case.
        /// Parameters match with a leading '@' ignored, and the label hides when no part remains.
        /// </summary>
        private void RefreshSelectedFilterSummary(ReportDef report)
        {
            if (_selectedFilterSummaryLabel == null || report == null)
            {
                return;
            }

            var parts = new List<string>();
            foreach (var parameterName in report.SelectedFilterSummaryParameters)
            {
                var code = GetParameterString(parameterName)?.Trim();
                if (string.IsNullOrEmpty(code))
                {
                    continue;
                }

                var parameter = report.Parameters.FirstOrDefault(item => string.Equals(item.Name?.TrimStart('@'), parameterName.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                var label = string.IsNullOrWhiteSpace(parameter?.Label) ? parameterName : parameter.Label;
                var name = GetParameterText(parameterName)?.Trim();
                var value = string.IsNullOrEmpty(name) || string.Equals(name, code, StringComparison.OrdinalIgnoreCase)
                    ? code
                    : string.Format("{0} ({1})", code, name);
                parts.Add(string.Format("{0}: {1}", label, value));
            }

            _selectedFilterSummaryLabel.Text = string.Join("  |  ", parts);
            _selectedFilterSummaryLabel.Visible = parts.Count > 0;
        }

        /// <summary>
        /// Each control is cast back to the type it was subscribed as, so the handler is removed
        /// from the same event it was added to.
        /// </summary>
        private void ClearSelectedFilterSummarySubscriptions()
        {
            foreach (var item in _selectedFilterSummarySubscriptions)
            {
                if (item.Key is SearchComboBox scb)
                {
                    scb.aaItemChanged -= item.Value;
                }
                else if (item.Key is SydaraComboBox acb)
                {
                    acb.aaItemChanged -= item.Value;
                }
                else if (item.Key is Button button)
                {
                    button.TextChanged -= item.Value;
                }
            }
            _selectedFilterSummarySubscriptions.Clear();
        }

        /// <summary>
        /// Does nothing when there is no flyout or nothing in it.
        /// </summary>
        public void ToggleFilterPanel()
        {
            if (FlyoutPanel == null || _overflowFilterControls.Count == 0) return;
            if (FlyoutPanel.Visible)
                CloseFilterPanel();
            else
                ShowFilterPanel();
        }

        /// <summary>
        /// Places the flyout 2 pixels below the filter button. If it would pass the form's right
        /// edge less 15, it is right-aligned with the button instead, and it never starts left of x
        /// 10. Example: a button at x 700, 115 wide, a 540-wide flyout and a 900-wide client give
        /// 700 + 540 &gt; 885, so x becomes 700 + 115 - 540 = 275.
        /// </summary>
        public void ShowFilterPanel()
        {
            if (FlyoutPanel == null || _overflowFilterControls.Count == 0 || BtnDieuKienLoc == null) return;

            // The button sits inside nested toolbar panels, so its origin is converted to screen
            // coordinates and back to owner client coordinates.
            var btnScreenPos = BtnDieuKienLoc.PointToScreen(Point.Empty);
            var btnPosInForm = Owner.PointToClient(btnScreenPos);

            int x = btnPosInForm.X;
            int y = btnPosInForm.Y + BtnDieuKienLoc.Height + 2;

            if (x + FlyoutPanel.Width > Owner.ClientSize.Width - 15)
            {
                x = Math.Max(10, btnPosInForm.X + BtnDieuKienLoc.Width - FlyoutPanel.Width);
            }
            if (x < 10)
            {
                x = 10;
            }

            FlyoutPanel.Location = new Point(x, y);
            FlyoutPanel.Visible = true;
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
        /// Attaches the Enter handler to the control and its direct children, skipping combos at
        /// both levels; grandchildren are not wired.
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

        /// <summary>
        /// Only an unhandled Enter runs the search, and only while BtnF6 is visible and enabled;
        /// the flyout is closed before the click.
        /// </summary>
        private void HandleEnterKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !e.Handled)
            {
                if (BtnF6 != null && BtnF6.Visible && BtnF6.Enabled)
                {
                    CloseFilterPanel();
                    if (BtnF6 is Button btn) btn.PerformClick();
                    else if (BtnF6 is IconButton iconBtn) iconBtn.PerformClick();
                }
            }
        }

        /// <summary>
        /// Acts only while the flyout is visible. Escape closes it and returns true, so that key
        /// message never reaches any control. Mouse presses are never consumed; they only decide
        /// whether the flyout closes.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (FlyoutPanel == null || !FlyoutPanel.Visible) return false;

            if (m.Msg == WM_KEYDOWN)
            {
                int key = (int)m.WParam;
                if (key == (int)Keys.Escape)
                {
                    CloseFilterPanel();
                    return true;
                }
            }

            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_NCLBUTTONDOWN)
            {
                // A press counts as inside when the window under it, or any parent up the chain,
                // is the flyout, the filter button or a ToolStripDropDown. Picking from a menu or
                // dropdown list opened from the flyout therefore leaves the flyout open.
                Control ctrl = Control.FromChildHandle(m.HWnd) ?? Control.FromHandle(m.HWnd);
                if (ctrl != null)
                {
                    Control current = ctrl;
                    while (current != null)
                    {
                        if (current == FlyoutPanel || current == BtnDieuKienLoc || current is ToolStripDropDown)
                        {
                            return false;
                        }
                        current = current.Parent;
                    }
                }
                else
                {
                    // When no WinForms control wraps the window, the cursor position is tested
                    // against the flyout's screen rectangle instead.
                    if (FlyoutPanel.RectangleToScreen(FlyoutPanel.ClientRectangle).Contains(Cursor.Position))
                    {
                        return false;
                    }
                }

                CloseFilterPanel();
            }

            return false;
        }

        /// <summary>
        /// Clicks BtnF6 only while the owner form is alive and visible and the button is visible
        /// and enabled; before-date controls call this on every change.
        /// </summary>
        private void TriggerSearch()
        {
            if (Owner != null && !Owner.IsDisposed && Owner.Visible)
            {
                if (BtnF6 is Button btn && btn.Visible && btn.Enabled)
                {
                    btn.PerformClick();
                }
                else if (BtnF6 is IconButton iconBtn && iconBtn.Visible && iconBtn.Enabled)
                {
                    iconBtn.PerformClick();
                }
            }
        }

        /// <summary>
        /// Chooses the toolbar control for a before-date parameter. A dropdown parameter builds its
        /// own control, used unchanged. A combo parameter whose source has rows becomes a
        /// ReportDropdownButton, named ControlName or "btn_" plus the parameter name, preselected
        /// from the parameter's value. Anything else, including a combo whose source is empty or
        /// throws, falls back to BuildControl.
        /// </summary>
        private Control CreateBeforeDateRangeControl(IReportParam param)
        {
            if (param is ReportParamDropdown)
            {
                return param.BuildControl(false);
            }

            if (param is ReportParamComboBox reportCombo)
            {
                DataTable source = null;
                try { source = reportCombo.GetSource?.Invoke(); } catch { }

                if (source != null && source.Rows.Count > 0)
                {
                    var dropdown = new PrineVo.Controls.ReportDropdownButton
                    {
                        Name = param.ControlName ?? "btn_" + param.Name
                    };
                    dropdown.SetDataSource(source, param.Value != null ? Convert.ToString(param.Value) : null);
                    // The parameter takes the value the dropdown actually selected, so the two
                    // agree from the start.
                    param.Value = dropdown.SelectedValue;
                    return dropdown;
                }
            }

            var control = param.BuildControl(false);
            if (control != null)
            {
                control.Name = param.ControlName;
                control.BackColor = Color.White;
            }
            return control;
        }

        /// <summary>
        /// Sets a dropdown button's value and copies what it selected back into the parameter; a
        /// null value is ignored.
        /// </summary>
        private void SetDropdownButtonValue(PrineVo.Controls.ReportDropdownButton rdb, IReportParam param, object value)
        {
            if (rdb == null || value == null) return;
            rdb.SetValue(value);
            if (param != null)
            {
                param.Value = rdb.SelectedValue;
            }
        }

        /// <summary>
        /// Checks the menu item whose Tag matches the value as text, ignoring case, and unchecks
        /// the rest. The matching item's Tag and text go to the button, and its Tag to the
        /// parameter. With no match, every item ends unchecked and the button keeps its previous
        /// state.
        /// </summary>
        private void SetDropdownButtonValue(Button btn, ContextMenuStrip ctm, IReportParam param, object value)
        {
            if (btn == null || ctm == null || value == null) return;

            var selectedValue = Convert.ToString(value);
            foreach (ToolStripItem item in ctm.Items)
            {
                if (item is ToolStripMenuItem mi)
                {
                    bool match = string.Equals(Convert.ToString(mi.Tag), selectedValue, StringComparison.OrdinalIgnoreCase);
                    mi.Checked = match;
                    if (match)
                    {
                        btn.Tag = mi.Tag;
                        btn.Text = mi.Text;
                        if (param != null)
                        {
                            param.Value = mi.Tag;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a before-date control and inserts it just before the date picker. Every change
        /// in these controls writes the parameter and runs the search at once.
        /// </summary>
        private void SetupBeforeDateRangeControl(Control ctrl, IReportParam param)
        {
            if (ctrl == null || FilterActionPanel == null) return;

            _beforeDateRangeControls.Add(ctrl);
            if (ctrl is UserControl uc)
            {
                uc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            }
            ctrl.Margin = new Padding(3, 5, 3, 3);

            if (ctrl is PrineVo.Controls.ReportDropdownButton rdb)
            {
                rdb.ValueChanged += (s, e) =>
                {
                    param.Value = rdb.SelectedValue;
                    TriggerSearch();
                };
            }
            else if (ctrl is SydaraComboBox acb)
            {
                // The combo shows only its code field, 165 pixels wide, with no label or name.
                acb.LabelHorizontal = false;
                acb.HideLabel = true;
                acb.aaLabel = "";
                acb.aaLabelWidth = 0;
                acb.ShowName = false;
                acb.aaCodeWidth = 165;
                acb.Size = new Size(165, 28);
                acb.aaItemChanged += (s, e) =>
                {
                    param.Value = acb.SelectedValue;
                    TriggerSearch();
                };
            }
            else if (ctrl is SearchComboBox scb)
            {
                scb.LabelHorizontal = false;
                scb.HideLabel = true;
                scb.aaLabel = "";
                scb.aaLabelWidth = 0;
                scb.Size = new Size(165, 28);
                scb.aaItemChanged += (s, e) =>
                {
                    param.Value = scb.SelectedValue;
                    TriggerSearch();
                };
            }
            else if (!(ctrl is Button))
            {
                // Other non-button controls get the toolbar's 28-pixel height.
                ctrl.Height = 28;
            }

            // Inserting at the date picker's index pushes the picker right, so several controls
            // end up before it in the order they were added. With no date picker, the control is
            // appended.
            int dtpIndex = DtpNgay != null ? FilterActionPanel.Controls.IndexOf(DtpNgay) : -1;
            if (dtpIndex >= 0)
            {
                FilterActionPanel.Controls.Add(ctrl);
                FilterActionPanel.Controls.SetChildIndex(ctrl, dtpIndex);
            }
            else
            {
                FilterActionPanel.Controls.Add(ctrl);
            }
        }

        /// <summary>
        /// Returns 0 for a blank label, otherwise the trimmed text width plus 10, clamped to
        /// 45..130. A 30-pixel label gives 45 and a 200-pixel one gives 130.
        /// </summary>
        private static int MeasureToolbarLabelWidth(string label, Font font)
        {
            if (string.IsNullOrWhiteSpace(label))
            {
                return 0;
            }

            int measured = TextRenderer.MeasureText(label.Trim(), font ?? PrineVo.Controls.FlatGlobalLayout.DefaultLabelFont).Width + 10;
            return Math.Max(45, Math.Min(130, measured));
        }

        /// <summary>
        /// Registers a before-BtnF6 control, sizes it to 28 pixels high and inserts it just before
        /// BtnF6. Unlike before-date controls, a change only updates the parameter; the search runs
        /// through BtnF6 or Enter.
        /// </summary>
        private void SetupBeforeFilterButtonControl(Control ctrl, IReportParam param)
        {
            if (ctrl == null || FilterActionPanel == null) return;

            _beforeFilterButtonControls.Add(ctrl);
            if (ctrl is UserControl uc)
            {
                uc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            }
            ctrl.Margin = new Padding(3, 5, 3, 3);

            // A labelled search combo is the label width plus 200 wide, and an unlabelled one 200
            // wide, unless the parameter sets ToolbarWidth.
            if (ctrl is SearchComboBox scb)
            {
                scb.LabelHorizontal = false;
                if (!string.IsNullOrWhiteSpace(scb.aaLabel))
                {
                    scb.HideLabel = false;
                    scb.aaLabelWidth = MeasureToolbarLabelWidth(scb.aaLabel, scb.Font);
                    int width = param.ToolbarWidth > 0 ? param.ToolbarWidth : scb.aaLabelWidth + 200;
                    scb.Size = new Size(width, 28);
                }
                else
                {
                    scb.HideLabel = true;
                    scb.aaLabelWidth = 0;
                    scb.Size = new Size(param.ToolbarWidth > 0 ? param.ToolbarWidth : 200, 28);
                }
                scb.aaItemChanged += (s, e) =>
                {
                    param.Value = scb.SelectedValue;
                };
            }
            else if (ctrl is SydaraComboBox acb)
            {
                acb.LabelHorizontal = false;
                acb.ShowName = false;
                if (!string.IsNullOrWhiteSpace(acb.aaLabel))
                {
                    acb.HideLabel = false;
                    acb.aaLabelWidth = MeasureToolbarLabelWidth(acb.aaLabel, acb.Font);
                    // The code field takes what ToolbarWidth leaves after the label, at least 80.
                    // ToolbarWidth 200 with a 60-pixel label gives code 140 and total width 200.
                    // ToolbarWidth 100 gives code 80 and width 140, wider than asked. Without
                    // ToolbarWidth the code is 180.
                    int code = param.ToolbarWidth > 0 ? Math.Max(80, param.ToolbarWidth - acb.aaLabelWidth) : 180;
                    acb.aaCodeWidth = code;
                    acb.Size = new Size(acb.aaLabelWidth + code, 28);
                }
                else
                {
                    acb.HideLabel = true;
                    acb.aaLabelWidth = 0;
                    int width = param.ToolbarWidth > 0 ? param.ToolbarWidth : 180;
                    acb.aaCodeWidth = width;
                    acb.Size = new Size(width, 28);
                }
                acb.aaItemChanged += (s, e) =>
                {
                    param.Value = acb.SelectedValue;
                };
            }
            else if (ctrl is PrineVo.Controls.ReportDropdownButton rdb)
            {
                rdb.Margin = new Padding(3, 3, 3, 3);
                rdb.ValueChanged += (s, e) =>
                {
                    param.Value = rdb.SelectedValue;
                };
            }
            else if (ctrl is CheckBox || ctrl is AdaCheckBox || ctrl is RadioButton)
            {
                // Check boxes and radio buttons size themselves to their content and get a 7-pixel
                // top margin instead of 5.
                ctrl.AutoSize = true;
                ctrl.Margin = new Padding(6, 7, 6, 3);
            }
            else if (ctrl is BaseEditor be)
            {
                be.LabelHorizontal = false;
                if (!string.IsNullOrWhiteSpace(be.Label))
                {
                    // Editors get the label width plus 150, or 160 with no label, unless
                    // ToolbarWidth is set.
                    be.aaLabelWidth = MeasureToolbarLabelWidth(be.Label, be.Font);
                    int width = param.ToolbarWidth > 0 ? param.ToolbarWidth : be.aaLabelWidth + 150;
                    be.Size = new Size(width, 28);
                }
                else
                {
                    be.aaLabelWidth = 0;
                    be.Size = new Size(param.ToolbarWidth > 0 ? param.ToolbarWidth : 160, 28);
                }
                WireEnterKeyToBtnF6(ctrl);
            }
            else if (!(ctrl is Button))
            {
                // Other controls use ToolbarWidth, then their own width, then 160.
                int width = param.ToolbarWidth > 0 ? param.ToolbarWidth : ctrl.Width > 0 ? ctrl.Width : 160;
                ctrl.Size = new Size(width, 28);
                WireEnterKeyToBtnF6(ctrl);
            }

            // BtnF6's index is read before the Add, which appends. Moving the new control to that
            // index places it directly before BtnF6; with no BtnF6 in the panel it stays at the
            // end.
            int btnIndex = BtnF6 != null ? FilterActionPanel.Controls.IndexOf(BtnF6) : -1;
            FilterActionPanel.Controls.Add(ctrl);
            if (btnIndex >= 0)
            {
                FilterActionPanel.Controls.SetChildIndex(ctrl, btnIndex);
            }
        }

        /// <summary>
        /// Runs once. Detaches the summary handlers, disposes the toolbar controls with their
        /// context menus, and removes the message filter, ignoring any error from that call.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;

            ClearSelectedFilterSummarySubscriptions();

            foreach (var c in _beforeDateRangeControls)
            {
                if (c != null && c.ContextMenuStrip != null)
                {
                    var cm = c.ContextMenuStrip;
                    c.ContextMenuStrip = null;
                    cm.Dispose();
                }
                c?.Dispose();
            }
            _beforeDateRangeControls.Clear();
            foreach (var c in _beforeFilterButtonControls)
            {
                c?.Dispose();
            }
            _beforeFilterButtonControls.Clear();

            try
            {
                Application.RemoveMessageFilter(this);
            }
            catch
            {
            }
        }
    }
}
