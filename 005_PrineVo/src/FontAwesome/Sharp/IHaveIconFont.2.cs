/*
 * Marks a type as exposing a readable and writable IconFont.
 */
namespace FontAwesome.Sharp
{
    public interface IHaveIconFont
    {
        IconFont IconFont { get; set; }

    }
}
