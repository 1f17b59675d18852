/*
 * Factory contract that creates a Windows Forms form on demand.
 */
using System.Windows.Forms;

namespace PrineVo
{
    public interface IFormLoader
    {
        Form CreateForm();
    }
}
