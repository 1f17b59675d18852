/*
 * Declares an empty internal class that holds no members or behavior.
 */
namespace PrineVo.Forms
{
    internal class FormItemTypes
    {
    }
}
