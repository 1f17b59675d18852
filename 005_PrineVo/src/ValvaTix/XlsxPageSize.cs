/*
 * Excel page size choice; None is 0, so it is default.
 */
namespace ValvaTix
{
    public enum XlsxPageSize { None, A4, Letter }
}
