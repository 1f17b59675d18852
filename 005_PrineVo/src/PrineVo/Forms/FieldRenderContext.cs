/*
 * Holds per-group layout values and a control lookup while builders render fields onto one form.
 * FindControl resolves each field to a control in three steps: a form property, then an existing
 * control with the same name, then a newly created one. New controls are recorded so that repeated
 * requests reuse them. GetWidth and GetMargin turn a field's width setting and the current group
 * into pixel sizes. The control cache is filled the first time FindControl runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using PrineVo.Controls;
using NLog;

namespace PrineVo.Forms
{
    public class FieldRenderContext
    {
        private static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();
        private FieldCategory group;
        /// <summary>
        /// Setting the group also resets LabelWidth to 95 for topRight and 120 for any other group.
        /// A custom LabelWidth must therefore be assigned after Group.
        /// </summary>
        public FieldCategory Group
        {
            get => group; set
            {
                group = value;
                LabelWidth = value == FieldCategory.topRight ? 95 : 120;
            }
        }
        public int Spacing { get; set; } = 2;

        /// <summary>
        /// Group is assigned through its setter, so LabelWidth receives its default here.
        /// </summary>
        public FieldRenderContext(FieldCategory group, Control form) { 
            Group = group;
            Form = form;
        }
        public Control Form { get; }
        public int LabelWidth { get; set; }

        /// <summary>
        /// Map from name to control, gathered from the form on the first lookup and then extended
        /// only by FindControl itself.
        /// </summary>
        private IDictionary<string, Control> existingControls;

        public Control FindControl(FieldItem fieldItem, PropertyInfo property, Func<Control> onNew)
        {
            // True when the property is declared on the form's own type or one of its bases, so it
            // can be read and written on Form by reflection.
            var hasStaticProperty = property != null
                && property.DeclaringType != null
                && property.DeclaringType.IsInstanceOfType(Form);
            if (hasStaticProperty)
            {
                try
                {
                    // A null or non-control value does not return here; it falls through to the
                    // name lookup.
                    if (property.GetValue(Form) is Control staticControl)
                    {
                        return staticControl;
                    }
                }
                catch (Exception ex)
                {
                    // A failed read is only logged, and resolution continues with the name lookup.
                    log.Error("Unable to read dynamic field property {0} on {1}. Error: {2}",
                        property.Name, Form.GetType().Name, ex);
                }
            }

            if (existingControls == null)
            {
                // Built once, so a control that other code adds to the form after this point is
                // not found by name.
                existingControls = UIForms.GetAllControls(Form, new Dictionary<string, Control>());
            }
            if (!string.IsNullOrEmpty(fieldItem.Name) && existingControls.TryGetValue(fieldItem.Name, out var control))
            {
                return control;
            }

            // Reached only when both lookups fail. The new control is written back to the form
            // property, so the next call returns it from the first step.
            control = onNew();
            if (hasStaticProperty)
            {
                try
                {
                    property.SetValue(Form, control);
                }
                catch (Exception ex)
                {
                    log.Error("Unable to assign dynamic field property {0} on {1}. Error: {2}",
                        property.Name, Form.GetType().Name, ex);
                }
            }
            if (!string.IsNullOrEmpty(fieldItem.Name))
            {
                // Unnamed fields are never cached, so unless a form property holds them, each
                // lookup calls onNew again.
                existingControls[fieldItem.Name] = control;
            }

            return control;
        }

        /// <summary>
        /// Returns a pixel width that is never below MinWidth, or below 1 when MinWidth is unset.
        /// With panelWidth 300 outside topRight: full gives 273, oneThird 85, twoThird 185 (300 / 3
        /// is taken first, then 100 * 2 - 15), and half 135. In topRight the same cases give 285,
        /// 90, 190 and 140.
        /// </summary>
        public int GetWidth(FieldItem field, int panelWidth)
        {
            int appliedWidth = Math.Max(1, panelWidth - 8);
            // Custom widths ignore the group. With CustomWidth unset, a 300 panel gives (300 - 8)
            // / 2 = 146.
            if (field.Width == FieldWidth.custom) {
                int width = field.CustomWidth > 0
                    ? field.CustomWidth
                    : appliedWidth / 2;
                return Math.Max(field.MinWidth > 0 ? field.MinWidth : 1, width);
            }

            int width1;
            if (FieldCategory.topRight == Group)
            {
                switch (field.Width)
                {
                    case FieldWidth.full: width1 = panelWidth - 15; break;
                    case FieldWidth.oneThird: width1 = panelWidth / 3 - 10; break;
                    case FieldWidth.twoThird: width1 = panelWidth / 3 * 2 - 10; break;
                    // Any width other than full, oneThird or twoThird is treated as half.
                    default: width1 = panelWidth / 2 - 10; break;
                }
            }
            else {
                switch (field.Width)
                {
                    case FieldWidth.full: width1 = panelWidth - 27; break;
                    case FieldWidth.oneThird: width1 = panelWidth / 3 - 15; break;
                    case FieldWidth.twoThird: width1 = panelWidth / 3 * 2 - 15; break;
                    default: width1 = panelWidth / 2 - 15; break;
                }
            }
            return Math.Max(field.MinWidth > 0 ? field.MinWidth : 1, width1);
        }
        /// <summary>
        /// Getting Margin for the each content on the Form.
        /// </summary>
        public Padding GetMargin(FieldItem field)
        {
            // Only topRight differs, adding one pixel of bottom margin. The field argument does
            // not affect the result.
            switch (Group)
            {
                case FieldCategory.topLeft: return new Padding(2, 0, 2, 0);
                case FieldCategory.topRight: return new Padding(2, 0, 2, 1);
            }
            return new Padding(2, 0, 2, 0);
        }
    }
}
