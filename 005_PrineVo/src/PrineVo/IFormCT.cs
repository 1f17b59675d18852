/*
 * Contract with a single read-write IsCopy flag for implementing types.
 */
namespace PrineVo
{
    public interface IFormCT
    {
        bool IsCopy { get; set; }
    }
}
