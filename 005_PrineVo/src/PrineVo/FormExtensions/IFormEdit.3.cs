/*
 * Gives a form access to the FormEntity it edits.
 */
using System.Windows.Forms;

namespace PrineVo.FormExtensions
{
    public interface IFormEdit
    {
        FormEntity Entity { get; }
    }
}
