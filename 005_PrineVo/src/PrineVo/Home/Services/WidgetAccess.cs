using System;
using System.Linq;

namespace PrineVo.Home.Services
{
    /// <summary>
    /// Kiểm tra quyền truy cập dùng chung cho mọi widget trên Home — các widget
    /// dựa trên dữ liệu (summary / thống kê) phải dùng cùng một bộ quyền (menu/form)
    /// thay vì tự kiểm tra khác.
    /// </summary>
    public static class WidgetAccess
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Admin (admin group / super) xem được mọi thứ, bỏ qua kiểm tra menu/form.
        /// </summary>
        public static bool IsAdmin
        {
            get { return CurrentUser.IsAdminGroup || CurrentUser.IsSuper; }
        }

        /// <summary>
        /// True nếu admin, hoặc user có quyền truy cập ít nhất một menu trong
        /// danh sách (OR semantics).
        /// </summary>
        public static bool CanOpenAnyMenu(params string[] menus)
        {
            // The admin check runs before the null check, so admins get true even for a null list.
            if (IsAdmin) return true;
            if (menus == null) return false;
            return menus.Any(m => !string.IsNullOrEmpty(m) && PrineVo.Menus.ModuleRegistry.CanAccess(m));
        }

        /// <summary>
        /// Widget chỉ dành cho admin (admin group / super).
        /// </summary>
        public static Func<bool> AdminOnly()
        {
            return () => IsAdmin;
        }

        /// <summary>
        /// Widget chỉ dành cho user có ít nhất một trong các menu này (hoặc admin).
        /// </summary>
        public static Func<bool> Menu(params string[] menus)
        {
            return () => CanOpenAnyMenu(menus);
        }

        /// <summary>
        /// Widget phụ thuộc module: hiện khi ít nhất một module trong danh sách
        /// truy cập được.
        /// </summary>
        public static Func<bool> Module(params ModuleType[] modules)
        {
            // Unlike Menu, this has no admin bypass. Admins see the widget only if a listed module
            // is accessible. A null or empty list gives false.
            return () => modules != null && modules.Any(PrineVo.Menus.ModuleRegistry.IsModuleAccessible);
        }

        /// <summary>
        /// True nếu menu chưa khai báo, hoặc menu không bị ẩn và user mở được
        /// (hoặc là admin).
        /// </summary>
        public static bool CanOpenViewAll(string menu)
        {
            // The hidden check runs before the admin check, so a hidden menu returns false even
            // for admins.
            if (string.IsNullOrEmpty(menu)) return true; // chưa khai báo -> không lọc
            if (PrineVo.Menus.ModuleRegistry.IsMenuHidden(menu)) return false;
            return CanOpenAnyMenu(menu);
        }

        /// <summary>
        /// Đánh giá điều kiện truy cập của widget, bọc try/catch để một widget
        /// lỗi không làm sập toàn bộ Home — lỗi trả về false (ẩn widget) kèm log.
        /// </summary>
        public static bool Evaluate(Func<bool> condition, string context)
        {
            // A null condition means the widget has no restriction. An exception hides the widget
            // instead of propagating.
            if (condition == null) return true;
            try
            {
                return condition();
            }
            catch (Exception ex)
            {
                log.Error("Lỗi kiểm tra quyền widget {0}: {1}", context, ex);
                return false;
            }
        }
    }

    /// <summary>
    /// Ném bởi WidgetSummaryLoader.LoadAsync khi danh sách items không rỗng mà
    /// sau lọc quyền không còn cái nào, để caller phát hiện được thay vì nhận
    /// card trống lặng lẽ.
    /// </summary>
    public class WidgetAccessDeniedException : Exception
    {
        public WidgetAccessDeniedException()
            : base("Không có quyền xem dữ liệu widget.")
        {
        }
    }
}
