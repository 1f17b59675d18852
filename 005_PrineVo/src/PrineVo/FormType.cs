/*
 * Names three kinds of form; the enum is visible only inside this assembly.
 */
namespace PrineVo
{
    internal enum FormType
    {
        NhapLieu,
        BangKe,
        BaoCao
    }
}
