/*
 * Attachment categories, with All as 0 and the three kinds numbered 1 to 3.
 */
namespace PrineVo
{
    public enum AttachmentKind
    {
        All = 0, Task = 1, HangHoa = 2, ChungTu = 3
    }
}
