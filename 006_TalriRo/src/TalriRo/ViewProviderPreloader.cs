using PrineVo;
using PrineVo.Forms;

namespace TalriRo
{
    /// <summary>
    /// Nạp trước ViewProvider đúng một lần, an toàn khi gọi từ nhiều luồng.
    /// </summary>
    internal static class ViewProviderPreloader
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetLogger("StartupLogger");
        private static readonly object SyncRoot = new object();

        // volatile: đọc kiểm tra nhanh ngoài khoá trước khi vào khoá, buộc lần sau thấy ghi.
        private static volatile bool isLoaded;

        public static void EnsureLoaded()
        {
            if (isLoaded)
            {
                return;
            }

            lock (SyncRoot)
            {
                if (isLoaded)
                {
                    return;
                }

                ViewProvider.Instance?.Load();
                // Set only after Load returns, so if Load throws the flag stays false and the next
                // call tries again.
                isLoaded = true;
            }
        }
    }
}
