using System.ComponentModel;

namespace PrineVo
{
    public partial class BaseEditor
    {
        /// <summary>
        /// The form's mode changes (new, edit, view) leave this editor alone: UIForms.IsIgnore
        /// skips it when the form enables or locks its fields.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool IgnoreFormMode { get; set; }
    }
}
