/*
 * Builds the date editor for a field, reusing a control the context finds or creating a
 * SydaraNgayTT, then setting its name, field, white background, stacked label and permission
 * setting.
 */
namespace PrineVo.Forms
{
    using System.Reflection;
    using System.Windows.Forms;
    using PrineVo.Controls;

    public class NgayTTFieldBuilder : FieldBuilder
    {
        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            // Returning anything other than a SydaraNgayTT falls through to null, and
            // DoRenderForm then logs the field and skips it.
            var control = context.FindControl(field, property, () => new SydaraNgayTT());
            if (control is SydaraNgayTT editor)
            {
                // A found control keeps its existing name. The field name is used only when the
                // name is empty.
                if (string.IsNullOrEmpty(editor.Name)) editor.Name = field.Name;
                editor.Field = field;
                editor.BackColor = System.Drawing.Color.White;
                editor.LabelHorizontal = false;
                // Unlabelled fields get no label width. DoRenderForm may later replace this width
                // when aligning labels across the panel.
                editor.aaLabelWidth = string.IsNullOrEmpty(field.Label) ? 0 : context.LabelWidth;
                editor.Setting = GetSetting(context, field, property);
                return editor;
            }
            return null;
        }
    }
}
