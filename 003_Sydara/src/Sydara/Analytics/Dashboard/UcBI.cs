/*
 * Runs a dashboard screen: the user picks a dashboard from a combo box, filter editors appear in
 * the top strip, each chart gets a card in the scrolling chart panel, and charts are redrawn on
 * demand. OnLoad calls LoadDashboards, which fills the combo and selects the first entry. The
 * selection handler then calls ShowDashboard, which clears the old editors and cards, builds new
 * ones, sizes them with LayoutCards and ends with RefreshCharts. filterControls and chartViews are
 * the shared state: ShowDashboard fills them, RefreshCharts reads them and ClearDashboard empties
 * them. Load failures and per-chart failures are logged and shown as text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LiveCharts.WinForms;
using PrineVo;
using PrineVo.Forms;
using Sydara.Analytics.Charts;

namespace Sydara.Analytics.Dashboard
{
    /// <summary>
    /// Dashboard screen (BaseViewProvider.ShowDashboard): lists the dashboards of
    /// DashboardProcessor.LoadAll, shows the filter fields of the chosen one and draws each of its
    /// charts with its ChartBuilder. "Xem" passes the filter values to every chart and draws again.
    /// </summary>
    public partial class UcBI : UserControl
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so it is shared by every instance in the process; it is set only after
        /// DashboardProcessor.Start returns without throwing, so a failed start is tried again on
        /// the next load.
        /// </summary>
        private static bool schemaChecked;

        /// <summary>
        /// Runs parallel to cboDashboard.Items: LoadDashboards adds one combo item per entry in the
        /// same order, so combo index i means dashboards[i].
        /// </summary>
        private List<DashboardConfig> dashboards = new List<DashboardConfig>();
        // key: filter name (the chart parameter it sets)
        private readonly Dictionary<string, Control> filterControls = new Dictionary<string, Control>();
        /// <summary>
        /// Holds one entry per card, in the order of dashboard.Charts minus the charts that have no
        /// builder; RefreshCharts walks it in that order.
        /// </summary>
        private readonly List<ChartView> chartViews = new List<ChartView>();

        /// <summary>One drawn chart: its builder, its target control and its card.</summary>
        private class ChartView
        {
            public ChartBuilder Builder;
            /// <summary>
            /// Only the chart field matching the builder's ChartType is set here; see CreateCard.
            /// </summary>
            public ChartRenderContext Context;
            public Panel Card;
            /// <summary>
            /// RefreshCharts reuses this label to show either the chart title or its error text.
            /// </summary>
            public Label Title;
        }

        public UcBI()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In the designer, nothing is loaded, so DashboardProcessor is never called at design
            // time.
            if (DesignMode)
            {
                return;
            }
            LoadDashboards();
        }

        /// <summary>
        /// Checks the schema once per run, then reads every dashboard and shows the first.
        /// </summary>
        private void LoadDashboards()
        {
            try
            {
                if (!schemaChecked)
                {
                    DashboardProcessor.Start();
                    schemaChecked = true;
                }
                dashboards = DashboardProcessor.LoadAll();
            }
            catch (Exception ex)
            {
                // The list is reset to empty so the bounds check in
                // cboDashboard_SelectedIndexChanged turns any leftover combo selection into null
                // instead of reading stale entries.
                log.Error("Failed to load dashboards: {0}", ex.Message);
                dashboards = new List<DashboardConfig>();
                ShowMessage("Không tải được dashboard: " + ex.Message);
                return;
            }

            cboDashboard.BeginUpdate();
            cboDashboard.Items.Clear();
            foreach (var d in dashboards)
            {
                // An untitled dashboard with ID 7 is listed as "Dashboard 7".
                cboDashboard.Items.Add(string.IsNullOrEmpty(d.Title) ? "Dashboard " + d.ID : d.Title);
            }
            cboDashboard.EndUpdate();

            if (dashboards.Count == 0)
            {
                // This clears the previous dashboard's editors and cards, including
                // flpCharts.Controls. That is why the message is added after it: done the other
                // way round, the clear would remove the message.
                ShowDashboard(null);
                ShowMessage("Chưa có dashboard.");
                return;
            }
            // SelectedIndexChanged shows it.
            cboDashboard.SelectedIndex = 0;
        }

        private void cboDashboard_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cboDashboard.SelectedIndex;
            // An index of -1 (no selection) or an index past the list shows an empty screen
            // instead of throwing.
            ShowDashboard(index >= 0 && index < dashboards.Count ? dashboards[index] : null);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshCharts();
        }

        private void flpCharts_Resize(object sender, EventArgs e)
        {
            // Card widths follow the panel width, so resizing can switch between one and two
            // columns.
            LayoutCards();
        }

        /// <summary>
        /// Builds the filter editors and one card per chart of the dashboard, then draws the charts.
        /// A chart type without a builder is left out.
        /// </summary>
        private void ShowDashboard(DashboardConfig dashboard)
        {
            // Layout is suspended while many controls are removed and added, so both panels lay
            // out once, at the resume calls at the end.
            flpTop.SuspendLayout();
            flpCharts.SuspendLayout();
            ClearDashboard();

            if (dashboard != null)
            {
                var renderContext = new FieldRenderContext(FieldCategory.topLeft, this);
                foreach (var field in dashboard.FilterFields ?? new List<FieldItem>())
                {
                    // A field without a name cannot be a dictionary key. For repeated names, the
                    // first field wins.
                    if (string.IsNullOrEmpty(field.Name) || filterControls.ContainsKey(field.Name))
                    {
                        continue;
                    }
                    // A field type with no builder, or a builder that returns no control, is
                    // skipped without an editor.
                    var control = FieldBuilder.GetBuilder(field)?.BuildControl(renderContext, field, null);
                    if (control == null)
                    {
                        continue;
                    }
                    // The field's Label, or else its Name, is filled in only when the editor has
                    // no label of its own.
                    if (control is ITextEditor editor && string.IsNullOrEmpty(editor.Label))
                    {
                        editor.Label = string.IsNullOrEmpty(field.Label) ? field.Name : field.Label;
                    }
                    control.Width = 200;
                    control.Margin = new Padding(3, 3, 9, 3);
                    filterControls[field.Name] = control;
                    flpTop.Controls.Add(control);
                    // Moves the new editor into btnRefresh's slot, which pushes the button one
                    // place back. With label 0, combo 1 and button 2, the first editor lands at 2
                    // and the button at 3; the next editor lands at 3. Editors therefore sit
                    // between the combo and the button, in field order.
                    flpTop.Controls.SetChildIndex(control, flpTop.Controls.GetChildIndex(btnRefresh));
                }

                foreach (var config in dashboard.Charts ?? new List<ChartConfig>())
                {
                    var builder = ChartBuilder.GetBuilder(config);
                    if (builder == null)
                    {
                        log.Warn("No builder for chart {0} of type {1}", config.Title, config.Type);
                        continue;
                    }
                    chartViews.Add(CreateCard(builder));
                }
            }

            // Cards get their size before layout resumes, and RefreshCharts runs last so charts
            // draw into sized cards. For a null dashboard the refresh loop has nothing to draw.
            LayoutCards();
            flpCharts.ResumeLayout(true);
            flpTop.ResumeLayout(true);
            RefreshCharts();
        }

        private ChartView CreateCard(ChartBuilder builder)
        {
            var context = new ChartRenderContext();
            Control chart;
            // Pie charts get a PieChart; every other type gets a CartesianChart.
            if (builder.ChartType == ChartType.Pie)
            {
                context.pieChart = new PieChart();
                chart = context.pieChart;
            }
            else
            {
                context.serieChart = new CartesianChart();
                chart = context.serieChart;
            }
            chart.Dock = DockStyle.Fill;
            chart.BackColor = Color.White;

            var title = new Label
            {
                Dock = DockStyle.Top,
                Height = 28,
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Text = builder.Config.Title,
                AutoEllipsis = true,
            };
            var card = new Panel
            {
                BackColor = Color.White,
                Padding = new Padding(12, 8, 12, 8),
                Margin = new Padding(6),
            };
            // The Fill chart is added before the Top title, so the title docks first along the top
            // and the chart fills only the space left below it.
            card.Controls.Add(chart);
            card.Controls.Add(title);
            flpCharts.Controls.Add(card);

            return new ChartView { Builder = builder, Context = context, Card = card, Title = title };
        }

        /// <summary>
        /// Gives every chart the current filter values, reloads its data and draws it. A chart
        /// whose query fails shows the error in its title; the other charts still draw.
        /// </summary>
        private void RefreshCharts()
        {
            // One context per refresh carries every current filter editor to each chart's
            // OnParametersChanged.
            var context = new DashboardContext { FilterFields = filterControls };
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (var view in chartViews)
                {
                    var config = view.Builder.Config;
                    // Each chart has its own try, so one failing query leaves the remaining charts
                    // drawing.
                    try
                    {
                        config.OnParametersChanged(context);
                        view.Builder.Render(view.Context);
                        // Resetting the text and colour clears an error shown by an earlier failed
                        // refresh.
                        view.Title.Text = config.Title;
                        view.Title.ForeColor = Color.FromArgb(30, 41, 59);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to render chart {0}: {1}", config.Title, ex.Message);
                        view.Title.Text = config.Title + " - lỗi: " + ex.Message;
                        view.Title.ForeColor = Color.Firebrick;
                    }
                }
            }
            finally
            {
                // In finally, so the cursor comes back even if the loop throws outside the
                // per-chart try.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Two cards a row when the screen is wide enough, otherwise one.
        /// </summary>
        private void LayoutCards()
        {
            // The scroll bar width is always reserved, so the scroll bar appearing does not push a
            // second card onto a new row.
            int available = flpCharts.ClientSize.Width - flpCharts.Padding.Horizontal - SystemInformation.VerticalScrollBarWidth;
            int columns = available >= 900 ? 2 : 1;
            // The 12 subtracted matches the card margin of 6 on each side. With a client width of
            // 1000, padding 12 and a scroll bar of 17, available is 971: that gives 2 columns of
            // 971/2 - 12 = 473 px each. At a client width of 700, available is 671, giving one
            // column of 659 px. Width never drops below 300.
            int width = Math.Max(300, available / columns - 12);
            foreach (var view in chartViews)
            {
                // Height is fixed; only the width adapts.
                view.Card.Size = new Size(width, 320);
            }
        }

        private void ClearDashboard()
        {
            // Each editor is removed from the strip and disposed; the dictionary is cleared after
            // the loop so it is not changed while being enumerated.
            foreach (var control in filterControls.Values)
            {
                flpTop.Controls.Remove(control);
                control.Dispose();
            }
            filterControls.Clear();

            foreach (var view in chartViews)
            {
                // Disposing the card also disposes its chart and title label.
                view.Card.Dispose();
            }
            chartViews.Clear();
            // This also removes message labels added by ShowMessage, which are not tracked in
            // chartViews.
            flpCharts.Controls.Clear();
        }

        private void ShowMessage(string text)
        {
            // The label goes after any cards already in the panel and is removed by the next
            // ClearDashboard.
            flpCharts.Controls.Add(new Label
            {
                AutoSize = true,
                Margin = new Padding(12),
                ForeColor = Color.DimGray,
                Text = text,
            });
        }
    }
}
