using System.Data;

namespace PrineVo.Controls.Dropdown
{
    /// <summary>
    /// Provider column cho AdaDropdown.
    /// </summary>
    public interface IComboSettingProvider
    {
        string GridName { get; }

        /// <summary>
        /// Hàm GetSettingColumns. Chức năng: Lấy dữ liệu.
        /// </summary>
        /// <returns>Kết quả trả về là kiểu DataTable.</returns>
        DataTable GetSettingColumns();

        /// <summary>
        /// Returns nothing, so columns after a reload can only be seen through a later
        /// GetSettingColumns call.
        /// </summary>
        void ReloadColumns();
    }
}
