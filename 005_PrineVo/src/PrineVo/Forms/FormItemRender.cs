/*
 * Lays out a form's fields into group panels. RenderFields loads the FormItem description of the
 * form. RenderToPanel then asks FieldBuilders for a builder per field, builds each control and
 * places the controls left to right, starting a new row when the panel width would be exceeded.
 * Layout is suspended on every panel and on the form for the whole pass and resumed in a finally
 * block. The load phase and the render phase are each timed and logged in seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using NLog;

namespace PrineVo.Forms
{
    public class FormItemRender
    {
        public static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <param name="form"></param>
        /// <param name="dicPanels">Dictionary of group and panel</param>
        public static void RenderFields(Form form, IDictionary<FieldGroup, Control> dicPanels)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            var formItem = FormItemLoader.FromType(form);
            watch.Stop();
            log.Info("Load form item in {0}",watch.Elapsed.TotalSeconds);

            // Restart zeroes the elapsed time, so the second log line measures rendering alone,
            // and the finally block logs it even when rendering throws.
            watch.Restart();
            try
            {
                RenderToPanel(form, formItem, dicPanels);
            }
            finally
            {
                watch.Stop();
                log.Info("Load form in {0}", watch.Elapsed.TotalSeconds);
            }
        }

        public static void RenderToPanel(Form form, FormItem formItem, IDictionary<FieldGroup, Control> dicPanels)
        {
            foreach (var ctrl in dicPanels.Values)
            {
                ctrl.SuspendLayout();
                ctrl.BringToFront();
            }

            form.SuspendLayout();
            try
            {
                foreach (var group_panel in dicPanels)
                {
                    var group = group_panel.Key;
                    var context = new FieldRenderContext(group, form);
                    var panel = group_panel.Value;

                    // An exception in one group is logged and stops that group's remaining fields,
                    // but the loop goes on with the next group. A field whose GetBuilder result is
                    // null fails here.
                    try
                    {
                        Control lastRenderedControl = null;
                        // Width is read once per panel, so every wrap decision uses the width the
                        // panel had before any control was added.
                        var totalWidth = panel.Width;
                        var spacing = context.Spacing;                      

                        foreach (var field in formItem.GetByGroup(group))
                        {
                            var builder = FieldBuilders.GetBuilder(field);
                            var ctrl = builder.BuildControl(context, field);


                            ctrl.Width = context.GetWidth(field, totalWidth);
                            ctrl.Visible = true;
                            // Height is fixed at 25, so every row has the same height and the
                            // Bottom of the last control is the bottom of its row.
                            ctrl.Height = 25;
                            ctrl.Margin = context.GetMargin(field);

                            if (lastRenderedControl == null)
                            {
                                ctrl.Location = new Point(0, 0);
                            }
                            else
                            {
                                // check if we can place next ctrl on the right instead of new row
                                var nextPointX = ctrl.Width + ctrl.Margin.Left + ctrl.Margin.Right + lastRenderedControl.Right;
                                // Margins count only in this fit test, not in the position.
                                // Example: a panel 600 wide, the last control ending at 400, and a
                                // next control 150 wide with margins 5 and 5 give 560, so it sits
                                // at X 400 on the same row; at 200 wide the sum is 610 and it
                                // wraps to X 0 below.
                                if (nextPointX > totalWidth)
                                {
                                    ctrl.Location = new Point {
                                        X = 0,
                                        Y = lastRenderedControl.Bottom
                                    };
                                }
                                else
                                {
                                    ctrl.Location = new Point(lastRenderedControl.Right, lastRenderedControl.Top);
                                }
                            }

                            panel.Controls.Add(ctrl);
                            lastRenderedControl = ctrl;
                        }

                    }
                    catch (Exception ex)
                    {
                        log.Error("Render panel: {0}", ex.Message, ex);
                    }
                }
            }
            finally
            {
                foreach (var ctrl in dicPanels.Values)
                {                    
                    // ResumeLayout(false) lifts the suspension without forcing an immediate
                    // layout, and it runs even when rendering threw.
                    ctrl.ResumeLayout(false);
                }
                form.ResumeLayout(false);
            }
        }
    }
}
