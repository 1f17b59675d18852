/*
 * Key plugin over a form context, given WinForms key event args.
 */
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public interface IKeyPlugin<TContext>
    {
        bool HandleKey(TContext context, KeyEventArgs e);
    }
}
