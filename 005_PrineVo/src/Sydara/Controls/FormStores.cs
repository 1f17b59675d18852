/*
 * Wires each control of an edit form's entity to that entity's EditAction event. Controls
 * implementing ISydaraControl get their own OnFormEditAction, and the others go through
 * ControlHandlers.Handle. Forms that are not IFormEdit are left unchanged.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using System.Windows.Forms;

namespace Sydara.Controls
{
    public static class FormStores
    {
        public static void AttachControl(Form form)
        {
            if (form is PrineVo.FormExtensions.IFormEdit formEdit)
            {
                var controls = formEdit.Entity.GetControls();

                foreach (var cmp in controls.Values)
                {
                    // Controls that implement ISydaraControl handle the event themselves and
                    // skip the shared ControlHandlers path.
                    if (cmp is ISydaraControl control)
                    {
                        // Each call adds new handlers, so attaching one form twice runs them
                        // twice; the lambdas capture the per-iteration loop variable, so each sees
                        // its own control.
                        formEdit.Entity.EditAction += (sender, ee) =>
                        {
                            control.OnFormEditAction(ee);
                        };
                        continue;
                    }

                    formEdit.Entity.EditAction += (sender, ee) =>
                    {
                        ControlHandlers.Handle(cmp, ee);
                    };
                }
            }
        }
    }
}
