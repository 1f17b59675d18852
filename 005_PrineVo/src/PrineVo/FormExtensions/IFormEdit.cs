/*
 * Exposes the FormEntity a form edits, read-only to callers.
 */
namespace PrineVo.FormExtensions
{
    public interface IFormEdit
    {
        FormEntity Entity { get; }
    }
}
