/*
 * Declares two enums: twelve file categories ending in Other, and four sort columns.
 */
namespace EvteRo.Crm.QuanLyFile
{
    public enum FileKind
    {
        Folder,
        Word,
        Excel,
        PowerPoint,
        Pdf,
        Image,
        Text,
        Code,
        Archive,
        Audio,
        Video,
        Other
    }

    public enum FileSortColumn
    {
        Name,
        Type,
        Size,
        Modified
    }
}
