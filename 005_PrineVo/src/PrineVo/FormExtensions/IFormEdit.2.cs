/*
 * Lets an edit form expose its FormEntity.
 */
using System.Windows.Forms;

namespace PrineVo.FormExtensions
{
    public interface IFormEdit
    {
        FormEntity Entity { get; }
    }
}
