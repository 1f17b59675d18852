/*
 * Shared delegate and enums for config changes, number formats, form actions, contact kinds, price
 * lists and slide animations.
 */
namespace PrineVo
{
    public delegate void DbConfigChangedEvent(string s);

    public enum AdaTxtFormat
    {
        SoLuong, Tien, Custom
    }

    public enum BKAction
    {
        New, Edit, EditSaved, Loaded, PendingReload
    }

    public enum DoiTuong
    {
        /// <summary>
        /// All is 7, the bitwise union of the other three values.
        /// </summary>
        All = 7,
        NhanVien = 1,
        NhaCungCap = 2,
        KhachHang = 4
    }

    public enum LoaiBangGia
    {
        BGSi = 0,
        BGLe = 1,
        BGMua = 2,
        BGVC = 4
    }

    public enum SlideDirection
    {
        RightToLeft, LeftToRight, Up, Down, Center
    }

    public enum ViewAction
    {
        NA, ShowNotify
    }
}
