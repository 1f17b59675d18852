using PrineVo.Controls.Grid;
using PrineVo.Reports;
using PrineVo.WF.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    /// <summary>
    /// Interface để app khác implement - cung cấp các màn hình đặc biệt
    /// </summary>
    public abstract class ViewProvider
    {
        /// <summary>
        /// Hàm xử lý sau khi đường truyền đã kết nối tới Web API
        /// </summary>
        public abstract void Load();

        /// <summary>
        /// Hiển thị màn hình home của ứng dụng
        /// </summary>
        public abstract void ShowHome();

        /// <summary>
        /// Handler menu đăng ký nhắc nhở.
        /// </summary>
        public abstract void ShowCalendar();

        /// <summary>
        /// Hiển thị màn hình dashboard của ứng dụng
        /// </summary>
        public abstract void ShowDashboard();

        /// <summary>
        /// Lấy các menu action cho trang Home
        /// </summary>
        public abstract List<MenuActionItem> GetHomeActions();

        /// <summary>
        /// Lấy các menu action cho nút Hỗ trợ
        /// </summary>
        public abstract List<MenuActionItem> GetSupportActions();

        /// <summary>
        /// Menu đầu tiên của ứng dụng
        /// </summary>
        public abstract List<MenuActionItem> GetFirstTopActions();

        /// <summary>
        /// Set by the implementing class; callers read it through Instance without checking, so a
        /// provider that never assigns it leaves lookups null.
        /// </summary>
        public LookupProvider Lookup { get; protected set; }

        public PluginProvider Plugin { get; protected set; }

        /// <summary>
        /// Singleton pattern - ViewProvider chỉ được phép được tồn tại duy nhất 1 instance
        /// </summary>
        public static ViewProvider Instance { get; set; }

        /// <summary>
        /// Optional screen; the base does nothing, so an application without a system settings
        /// screen need not override it.
        /// </summary>
        public virtual void ShowSystemSetting() { }

        /// <summary>
        /// Hiển thị màn hình License
        /// </summary>
        public virtual void OpenLicenseForm()
        {
            // Default license screen shown as a dialog; override only when an application needs
            // its own license check.
            TalriRo.MainUI.ShowDialog(new TalriRo.Check.FrmCheckLicense());
        }

        /// <summary>
        /// Returning null means the application supplies no column expressions for this form's
        /// grid.
        /// </summary>
        public virtual Dictionary<string, ColExpression> GetExprs(Form form, string gridName)
        {
            return null;
        }
        public virtual void SetupGrid(AdaGrid g)
        {
            
        }
        /// <summary>
        /// Returns false when the application does not open this voucher type itself, so callers
        /// can fall back to their own handling.
        /// </summary>
        public virtual bool ShowChungTu(string loaiCT, string id1)
        {
            return false;
        }

        /// <summary>
        /// Null means no combo columns are defined for this grid name.
        /// </summary>
        public virtual List<ColView> GetComboCol(string gridName)
        {
            return null;
        }
    }
    /// <summary>
    /// Maps lookup types and combo names to the form types that serve them; the key variants return
    /// null unless an application overrides them.
    /// </summary>
    public abstract class LookupProvider
    {
        public abstract Type GetLookupType(LookupType lkType);
        public abstract Type GetLookupByComboName(string cboName);
        public virtual Type GetLookupKey(LookupType lkType)
        {
            return null;
        }
        public virtual Type GetLookupKeyByComboName(string cboName)
        {
            return null;
        }
    }
    public abstract class PluginProvider
    {
        /// <summary>
        /// Load các plugin Bảng kê
        /// </summary>
        public abstract List<IBKeMenuPlugin> LoadBangKePlugins();
        /// <summary>
        /// Load các plugin Báo cáo
        /// </summary>
        public abstract List<IFBCMenuPlugin> LoadBaoCaoPlugins();
        /// <summary>
        /// Load các plugin Chứng từ khác
        /// </summary>
        public abstract List<IFChungTuMenuMorePlugin> LoadChungTuPlugins();
        
    }
}
