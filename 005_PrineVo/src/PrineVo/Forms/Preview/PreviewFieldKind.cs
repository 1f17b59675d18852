/*
 * Field display formats in previews; Text is 0, the default.
 */
namespace PrineVo.Forms.Preview
{
    public enum PreviewFieldKind
    {
        Text,
        Link,
        Date,
        Badge,
        Note
    }
}
