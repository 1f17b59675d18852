/*
 * Contract for controls that carry a label and respond to form edit actions.
 */
using PrineVo.Forms;

namespace PrineVo
{
    public interface ISydaraControl
    {
        string Label { get; set; }

        void OnFormEditAction(FormEntityEventArgs e);
    }
}
