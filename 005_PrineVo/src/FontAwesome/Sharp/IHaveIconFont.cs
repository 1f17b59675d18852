/*
 * Lets a control expose which IconFont its glyphs come from.
 */
namespace FontAwesome.Sharp
{
    public interface IHaveIconFont
    {
        IconFont IconFont { get; set; }
    }
}
