/*
 * Plugin contracts for extra menu buttons: each gives its button text, decides from its context
 * whether to attach, and handles its event; the document plugin also receives key presses.
 */
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public interface IBKeMenuPlugin
    {
        string ButtonText { get; }

        bool AttachtButton(ActionArgs ctx);

        void OnEvent(ActionArgs ctx);
    }

    public interface IFBCMenuPlugin
    {
        string ButtonText { get; }

        bool AttachtButton(FormBaoCaoArgs ctx);

        void OnEvent(FormBaoCaoArgs ctx);
    }

    public interface IFChungTuMenuMorePlugin
    {
        string ButtonText { get; }

        bool AttachChungTu(FormChungTuArgs fct);

        void OnChungTuEvent(FormChungTuArgs ctx);

        void OnKeyDown(Form f, AdaGrid g, KeyEventArgs e);
    }
}
