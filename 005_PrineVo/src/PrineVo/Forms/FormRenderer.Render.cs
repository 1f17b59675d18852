/*
 * Lays out field controls into the panels for each category. DoRenderForm suspends redraw and
 * layout, then walks six categories in a fixed order. For each field, in EffectiveOrder, it builds
 * a control through the field's FieldBuilder, sizes it, applies permissions and adds it to the
 * panel. A failure on one field or panel is logged and skipped. Non-footer panels then get one
 * shared label width and a row layout from LayoutFieldControls, which packs fields in sixths of a
 * row. A SizeChanged handler repeats that layout on resize. OnFormAction separately pushes a form
 * event to every control of any form.
 */
namespace PrineVo.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using MetroFramework.Controls;
    using PrineVo.Controls;

    public partial class FormRenderer
    {
        /// <summary>
        /// One resize handler per panel, so rendering again detaches the old handler instead of
        /// stacking a second one.
        /// </summary>
        private readonly Dictionary<Control, EventHandler> panelResizeHandlers = new Dictionary<Control, EventHandler>();

        protected void DoRenderForm(FieldRenderContext context, IDictionary<FieldCategory, Control> dicPanels)
        {
            FieldCategory[] groups = { FieldCategory.topLeft, FieldCategory.topRight, FieldCategory.bottomLeft, FieldCategory.bottomRight, FieldCategory.footer, FieldCategory.footerLeft };
            // Redraw stays suspended until draw is disposed in the finally block, after every
            // panel has resumed layout.
            var draw = WinApis.SuspendRedraw(context.Form);

            foreach (var pair in dicPanels) {
                var panel = pair.Value;
                // Layout is suspended on every panel, footers included. Footers are not brought to
                // front or made scrollable.
                panel.SuspendLayout();
                if (IsFooter(pair.Key))
                    continue;
                panel.BringToFront();
                if (panel is FlowLayoutPanel flow)
                    flow.AutoScroll = true;
            }

            try {
                // Tab order starts at 10 and runs across panels in group order, so every topLeft
                // field tabs before every topRight field.
                var tabIndex = 10;
                // The array fixes render order. Categories without a panel in dicPanels are
                // skipped.
                foreach (var group in groups.Where(dicPanels.ContainsKey)) {
                    var panel = dicPanels[group];
                    if (panelResizeHandlers.TryGetValue(panel, out var resizeHandler)) {
                        panel.SizeChanged -= resizeHandler;
                        panelResizeHandlers.Remove(panel);
                    }

                    context.Group = group;
                    var footerGroup = IsFooter(group);
                    try {
                        // Width is read once for the initial build. Later sizes are handled by the
                        // resize handler.
                        var panelWidth = panel.ClientSize.Width;
                        var editors = new List<BaseEditor>();
                        var renderedControls = new Dictionary<Control, FieldItem>();
                        var maxLabelWidth = 0;
                        Control previousControl = null;
                        var orderedFields = Fields.Values
                            .Where(f => f.Category == group)
                            .OrderBy(f => f.EffectiveOrder)
                            .ThenBy(f => f.DeclarationOrder);
                        foreach (var field in orderedFields) {
                            try {
                                var builder = FieldBuilder.GetBuilder(field);
                                // Thrown here so the catch below logs the field by name and
                                // rendering continues with the next field.
                                if (builder == null)
                                    throw new NotSupportedException($"No field builder is registered for {field.Input}.");
                                Properties.TryGetValue(field.Name, out var property);
                                var control = builder.BuildControl(context, field, property);
                                if (control == null)
                                    throw new InvalidOperationException("Builder " + builder.GetType().Name + " returned null for " + field.Name + ".");

                                // Footer controls keep the builder's height, take a width only
                                // from CustomWidth, and put their gap on the right for footerLeft
                                // and on the left otherwise.
                                if (footerGroup)
                                {
                                    if (field.CustomWidth > 0)
                                        control.Width = field.CustomWidth;
                                    var footerGap = FooterNumberFieldBuilder.GetFooterGap(field, control);
                                    control.Margin = group == FieldCategory.footerLeft
                                        ? new Padding(0, 0, footerGap, 0)
                                        : new Padding(footerGap, 0, 0, 0);
                                }
                                else
                                {
                                    // Non-footer controls get a fixed 24 px height, with width and
                                    // margin taken from the context.
                                    control.Height = 24;
                                    control.Width = context.GetWidth(field, panelWidth);
                                    control.Margin = context.GetMargin(field);
                                }

                                if (!footerGroup && field.BeginRow)
                                {
                                    // Flow panels mark the previous control to break after it.
                                    // SydaraFieldGrid marks the new control to break before it. In
                                    // a flow panel, BeginRow on the first field does nothing.
                                    if (previousControl != null && panel is FlowLayoutPanel flowBreak)
                                        flowBreak.SetFlowBreak(previousControl, true);
                                    else if (panel is SydaraFieldGrid grid)
                                        grid.SetBreakBefore(control, true);
                                }

                                // A full-width field spans every grid column.
                                if (!footerGroup && field.Width == FieldWidth.full && panel is SydaraFieldGrid spanGrid)
                                    spanGrid.SetColumnSpan(control, spanGrid.Columns);

                                builder.AfterAdd(context, field, property, control);
                                control.TabIndex = tabIndex++;

                                // Fields with no merged setting get one built from their
                                // attributes: visible, and enabled only if Editable.
                                if (field.Setting == null)
                                    field.Setting = new RowFieldSetting {
                                        Enabled = field.Editable,
                                        Visible = true,
                                        Kind = field.Kind,
                                        Input = field.Input,
                                        Name = field.Name,
                                        Title = field.Label
                                    };
                                UIForms.SetPermission(field.Setting, control);
                                // Applied after SetPermission, so Hidden wins over a setting that
                                // says visible.
                                if (field.Hidden)
                                    control.Visible = false;
                                // A footer number without CustomWidth is as wide as its label plus
                                // max(130, MinWidth), e.g. label 60 and MinWidth 0 → 190.
                                if (footerGroup && field.CustomWidth <= 0 && control is SydaraNumber footerNum) {
                                    footerNum.aaLabelWidth = FooterNumberFieldBuilder.GetLabelWidth(footerNum.Label);
                                    footerNum.Width = footerNum.aaLabelWidth + Math.Max(130, field.MinWidth);
                                }
                                else if (footerGroup && field.CustomWidth <= 0 && control is LabelNumber labelNum)
                                    labelNum.FitWidth();
                                if (field.AutoFocus)
                                    if (context.Form is IChungTuForm chungTuForm)
                                        chungTuForm.RegisterAutoFocusControl(control);

                                panel.Controls.Add(control);
                                renderedControls[control] = field;
                                previousControl = control;

                                if (control is BaseEditor editor) {
                                    // The suffix check keeps a second render from adding a second
                                    // " *".
                                    if (field.Required && !string.IsNullOrEmpty(editor.Label) && !editor.Label.EndsWith(" *"))
                                        editor.Label += " *";
                                    editors.Add(editor);
                                    if (!string.IsNullOrEmpty(editor.Label) && editor.aaLabelWidth > maxLabelWidth)
                                        maxLabelWidth = editor.aaLabelWidth;
                                }
                            } catch (Exception ex) {
                                log.Error("Render field {0} in {1} ({2}): {3}", field.Name, context.Form.Name, group, ex);
                            }
                        }
                        // Footer panels skip label alignment, row layout and resize handling.
                        if (footerGroup)
                            continue;
                        // Every labelled editor shares one width, min(widest label, max(70, panel
                        // width / 3)). With a widest label of 120 on a 300 px panel that is 100.
                        // Unlabelled editors get 0.
                        if (maxLabelWidth > 0)
                            foreach (var editor in editors)
                                editor.aaLabelWidth = string.IsNullOrEmpty(editor.Label) ? 0 : GetPanelLabelWidth(maxLabelWidth, panel);
                        LayoutFieldControls(panel, context, renderedControls);
                        // Guards against re-entry, since relayout changes control sizes and can
                        // raise SizeChanged again while running.
                        var resizing = false;
                        EventHandler resize = (sender, args) => {
                            if (resizing || panel.IsDisposed)
                                return;
                            resizing = true;
                            try
                            {
                                panel.SuspendLayout();
                                try
                                {
                                    // A fresh context for the same group and form, copying spacing
                                    // and label width, so the shared context's Group, changed by
                                    // later groups, is not used.
                                    var relayoutContext = new FieldRenderContext(group, context.Form) {
                                        Spacing = context.Spacing,
                                        LabelWidth = context.LabelWidth,
                                    };
                                    if (maxLabelWidth > 0)
                                    {
                                        var labelWidth = GetPanelLabelWidth(maxLabelWidth, panel);
                                        foreach (var editor in editors)
                                            if (!editor.IsDisposed &&
                                                !string.IsNullOrEmpty(editor.Label) &&
                                                editor.aaLabelWidth != labelWidth)
                                                editor.aaLabelWidth = labelWidth;
                                    }
                                    LayoutFieldControls(panel, relayoutContext, renderedControls);
                                }
                                finally
                                {
                                    panel.ResumeLayout(true);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Resize panel {0} in {1}: {2}", group, context.Form.Name, ex);
                            }
                            finally
                            {
                                resizing = false;
                            }
                        };
                        panel.SizeChanged += resize;
                        panelResizeHandlers[panel] = resize;
                    } catch (Exception ex) {
                        log.Error("Render panel {0} in {1}: {2}", group, context.Form.Name, ex);
                    }
                }
            } finally {
                // Runs even if rendering threw, so no panel is left with layout suspended.
                foreach (var kv in dicPanels.Values)
                    kv.ResumeLayout(true);
                draw.Dispose();
                context.Form.Invalidate(true);
            }
        }

        private static bool IsFooter(FieldCategory category)
        {
            return category == FieldCategory.footer || category == FieldCategory.footerLeft;
        }

        private static int GetPanelLabelWidth(int maxLabelWidth, Control panel)
        {
            return Math.Min(maxLabelWidth, Math.Max(70, panel.ClientSize.Width / 3));
        }

        private void LayoutFieldControls(
            Control panel,
            FieldRenderContext context,
            Dictionary<Control, FieldItem> renderedControls)
        {
            // Nothing to lay out for a missing panel or an empty control map.
            if (panel == null || renderedControls == null || renderedControls.Count == 0)
                return;

            var flow = panel as FlowLayoutPanel;
            var panelWidth = panel.ClientSize.Width;
            var rowUnits = 0;
            var currentRowUsedWidth = 0;
            Control previousControl = null;
            FieldItem previousField = null;

            foreach (var pair in renderedControls
                .OrderBy(e => e.Value.EffectiveOrder)
                .ThenBy(e => e.Value.DeclarationOrder))
            {
                var control = pair.Key;
                var field = pair.Value;
                if (control == null || control.IsDisposed)
                    continue;
                // Skipped controls use no row units. control.Visible is checked only once the form
                // is shown, because WinForms reports children of a hidden form as not visible.
                if (field.Hidden ||
                    (context.Form != null && context.Form.Visible && !control.Visible) ||
                    (field.Setting != null && !field.Setting.Visible))
                    continue;

                var layoutWidth = context.GetWidth(field, panelWidth);
                if (control.Width != layoutWidth)
                    control.Width = layoutWidth;

                var margin = context.GetMargin(field);
                control.Margin = margin;
                // Old breaks are cleared first so each pass, including resizes, recomputes rows
                // from scratch.
                if (flow != null)
                    flow.SetFlowBreak(control, false);

                // In a flow panel, BeginRow breaks after the previous control and starts counting
                // a new row.
                if (field.BeginRow && previousControl != null && flow != null)
                {
                    flow.SetFlowBreak(previousControl, true);
                    rowUnits = 0;
                    currentRowUsedWidth = 0;
                }

                var fieldUnits = GetFieldUnits(field, panelWidth);

                // Units are 1/6 of a row:
                // 6 for full row, 4 for 2/3 row, 2 for 1/3 row
                var remainingUnits = 6 - rowUnits;
                // A field that does not fit ends the row, e.g. 4 units used and a half field (3) →
                // 3 > 2 → break before it.
                if (rowUnits > 0 && fieldUnits > remainingUnits && previousControl != null)
                {
                    if (flow != null)
                        flow.SetFlowBreak(previousControl, true);
                    rowUnits = 0;
                    currentRowUsedWidth = 0;
                }

                // A half field after a 1- or 2-unit field widens the previous control's right
                // margin so it starts at the midpoint. With previous margin right 6, half width
                // 200, this field's left margin 0 and row used 130: footprint 206, occupied 124,
                // missing 82, so the right margin becomes 82.
                if (rowUnits > 0 && rowUnits < 3 && fieldUnits == 3 && previousControl != null)
                {
                    var remainingWidth = context.GetWidth(field, panelWidth);
                    var breakMargin = context.GetMargin(previousField);
                    var footprint = breakMargin.Left + remainingWidth + breakMargin.Right + margin.Left;
                    var occupiedWidth = currentRowUsedWidth - breakMargin.Right;
                    var missingWidth = (footprint - occupiedWidth) - margin.Left;
                    if (missingWidth > breakMargin.Right)
                        previousControl.Margin = new Padding(
                            breakMargin.Left,
                            breakMargin.Top,
                            missingWidth,
                            breakMargin.Bottom);
                    currentRowUsedWidth = footprint - margin.Left;
                    rowUnits = 3;
                }

                rowUnits += fieldUnits;
                // A full row breaks after this control. Otherwise its outer width is added to the
                // row total.
                if (rowUnits >= 6)
                {
                    if (flow != null)
                        flow.SetFlowBreak(control, true);
                    rowUnits = 0;
                    currentRowUsedWidth = 0;
                }
                else
                {
                    currentRowUsedWidth += control.Margin.Left + control.Width + control.Margin.Right;
                }

                previousControl = control;
                previousField = field;
            }
        }

        private static int GetFieldUnits(FieldItem field, int panelWidth)
        {
            // Null fields, half fields and unknown widths count as 3 units.
            if (field == null)
                return 3;
            switch (field.Width) {
                case FieldWidth.full:
                    return 6;
                case FieldWidth.twoThird:
                    return 4;
                case FieldWidth.oneThird:
                    return 2;
                case FieldWidth.custom:
                    if (field.CustomWidth > 0 && panelWidth > 0)
                    {
                        // CustomWidth is converted to sixths of the panel and clamped to 1–6, e.g.
                        // 300 px on 600 → 3. Ties round to even, so 250 px → 2.5 → 2.
                        var units = (int)Math.Round(field.CustomWidth * 6d / panelWidth);
                        return Math.Max(1, Math.Min(6, units));
                    }
                    return 3;
                default:
                    return 3;
            }
        }

        public void OnFormAction(Control form, FormEntityEventArgs ee)
        {
            // The controls are scanned again on every call, unlike FormProcessor's cached map.
            // Editors handle the event themselves, and other controls get a setting that is both
            // visible and enabled.
            var controls = UIForms.GetAllControls(form, new Dictionary<string, Control>());
            foreach (var x in controls.Values) {
                if (x is Label || x is MetroLabel || x is GroupBox || x is Panel)
                    continue;

                if (x is ITextEditor editor) {
                    try {
                        editor.OnFormAction(ee);
                    } catch (Exception ex) {
                        log.Error("[{0}] Editor {1}", GetType(), ex.Message, ex);
                    }
                }
                else
                    try {
                        UIForms.OnFormAction(x, new RowFieldSetting {
                            Visible = true,
                            Enabled = true
                        }, ee);
                    }
                    catch (Exception ex) {
                        log.Error("[{0}] OnForm {1}", GetType(), ex.Message, ex);
                    }
            }
        }

    }
}
