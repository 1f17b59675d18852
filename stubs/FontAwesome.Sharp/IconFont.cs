// Stand-in for FontAwesome.Sharp's IconFont: the font style an icon is drawn with. Auto is 0, the default.
namespace FontAwesome.Sharp
{
    public enum IconFont
    {
        Auto = 0,
        Solid,
        Regular
    }
}
