/*
 * Names the three places an Acl menu can be placed: top, bottom or right.
 */
namespace PrineVo.Menus
{
    public enum AclMenuPosition
    {
        Top,
        Bottom,
        Right
    }
}
