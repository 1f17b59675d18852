/*
 * Contract exposing a menu name and its form name, both read-only.
 */
namespace PrineVo
{
    public interface IMenuForm
    {
        string MenuName { get; }
        string FormName { get; }
    }
}
