using System.Windows.Forms;
using PrineVo.FormExtensions;

namespace PrineVo
{
    /// <summary>
    /// Members that editor subclasses declared as self-configuring lookups (combo and drop-down
    /// classes in the Lookup folders) override or read: Setup runs once, when the control is
    /// created; Entity is the entity of the edit form that holds the editor; MenuFormList names
    /// the list form of the data shown.
    /// </summary>
    public partial class BaseEditor
    {
        private bool setupDone;

        /// <summary>Entity of the edit form holding this editor; null outside such a form.</summary>
        public FormEntity Entity => (FindForm() as IFormEdit)?.Entity;

        /// <summary>Menu key of the list form that manages the editor's data; none by default.</summary>
        protected virtual string MenuFormList => null;

        /// <summary>Self-configuration of a subclass; runs once when the control is created.</summary>
        public virtual void Setup()
        {
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (setupDone || DesignMode) return;
            setupDone = true;
            Setup();
        }
    }
}
