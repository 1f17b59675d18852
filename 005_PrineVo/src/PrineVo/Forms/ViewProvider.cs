using TalriRo;
using TalriRo.Check;
using PrineVo.Controls.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    /// <summary>
    /// The active implementation is published through the static Instance. Derived classes must
    /// supply the abstract screens and menus, and the virtual members default to doing nothing.
    /// </summary>
    public abstract class ViewProvider
    {
        /// <summary>
        /// Chạy hàm xử lý khởi tạo dữ liệu mong muốn.
        /// </summary>
        public abstract void Load();

        /// <summary>
        /// Hiển thị màn hình Trang chủ.
        /// </summary>
        public abstract void ShowHome();
        /// <summary>
        /// Hiển thị màn hình Lịch.
        /// </summary>
        public abstract void ShowCalendar();
        /// <summary>
        /// Hiển thị màn hình Tổng quan (Dashboard).
        /// </summary>
        public abstract void ShowDashboard();

        /// <summary>
        /// Danh sách menu sẽ xuất hiện trên Trang chủ.
        /// </summary>
        public abstract List<MenuActionItem> GetHomeActions();

        /// <summary>
        /// Danh sách menu sẽ xuất hiện trên Màn hình Hỗ trợ.
        /// </summary>
        public abstract List<MenuActionItem> GetSupportActions();

        /// <summary>
        /// Provider này thực hiện chức năng để lấy <see cref="Type"/> mặc định và <see cref="Type"/> có trả về 2 giá trị.
        /// </summary>
        public LookupProvider Lookup
        {
            get;
            protected set;
        }
        /// <summary>
        /// Provider này thực hiện chức năng load và kiểm tra các plugin được hệ thống hỗ trợ.
        /// </summary>
        public PluginProvider Plugin
        {
            get;
            protected set;
        }

        /// <summary>
        /// Hàm thực thi provider nào.
        /// </summary>
        public static ViewProvider Instance { get; set; }

        /// <summary>
        /// Thực thi hàm này ngay khi login xong.
        /// </summary>
        public virtual void OnLoginSuccess() { }

        /// <summary>
        /// Hiển thị form màn hình cài đặt thông số hệ thống.
        /// </summary>
        public virtual void ShowSystemSetting() { }

        /// <summary>
        /// Hiển thị màn hình kiểm tra thông tin bản quyền.
        /// </summary>
        public virtual void OpenLicenseForm()
        {
            MainUI.ShowDialog(new FrmCheckLicense());
        }

        /// <summary>
        /// Overwrite hàm này khi muốn thêm logic ColInfo vào giữa lưới
        /// Các hàm được gọi trực tiếp khi GridName = TAG và Form.Name == tên Form
        /// </summary>
        public virtual Dictionary<string, ColExpression> GetExprs(Form form, string gridName)
        {
            // Returning null means the form or grid gets no extra expressions.
            return null;
        }

        /// <summary>
        /// Setup thêm các cột mong muốn vào AdaGrid.
        /// </summary>
        public virtual void SetupGrid(AdaGrid g) { }

        /// <summary>
        /// Setup thêm các cột mong muốn vào FlatGrid
        /// </summary>
        public virtual void SetupGrid(FlatGrid g) { }

        /// <summary>
        /// Thực hiện load & show các chứng từ, các thông tin khác của chứng từ đó.
        /// </summary>
        /// <param name="loaiCT">Loại chứng từ là gì</param>
        /// <param name="id1">Khóa ID1</param>
        public virtual bool ShowChungTu(string loaiCT, string id1)
        {
            // Returning false means this provider did not handle the request.
            return false;
        }

        /// <summary>
        /// Thực hiện hiển thị form của một entity dựa trên khóa của entity đó.
        /// Sử dụng với Link trên một số giao diện.
        /// </summary>
        /// <param name="entityKey">KEY của entity, có thể là <see cref="Type.FullName"/> hoặc tên được tự đặt.</param>
        /// <param name="primaryKey">Khóa chọn trên UI.</param>
        public virtual bool ShowGlobalEntity(string entityKey, string primaryKey)
        {
            return false;
        }

        /// <summary>
        /// Trả về danh sách ComboCol cho các cột được define trong ColInfo
        /// </summary>
        public virtual List<ColView> GetComboCol(string gridName)
        {
            return null;
        }
    }

    public abstract class LookupProvider
    {
        /// <summary>
        /// Trả về loại Form Lookup từ <see cref="PrineVo.Reports.LookupType"></see>
        /// </summary>
        public abstract Type GetLookupType(PrineVo.Reports.LookupType lkType);
        /// <summary>
        /// Trả về loại Form Lookup từ tên combobox
        /// </summary>
        public abstract Type GetLookupByComboName(string cboName);

        /// <summary>
        /// Trả về loại Form Lookup có trả về 2 giá trị từ <see cref="PrineVo.Reports.LookupType"></see>
        /// </summary>
        public virtual Type GetLookupKey(PrineVo.Reports.LookupType lkType)
        {
            return null;
        }

        /// <summary>
        /// Trả về loại Form Lookup từ tên combobox
        /// </summary>
        public virtual Type GetLookupKeyByComboName(string cboName)
        {
            return null;
        }
    }

    public abstract class PluginProvider
    {
        public abstract List<IBKeMenuPlugin> LoadBangKePlugins();
        public abstract List<IFBCMenuPlugin> LoadBaoCaoPlugins();
        public abstract List<IFChungTuMenuMorePlugin> LoadChungTuPlugins();
    }

    /// <summary>
    /// Each host attaches plugins to one menu at most once. A failed attach leaves loaded false, so
    /// a later call can retry.
    /// </summary>
    public sealed class PluginHost<TContext>
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private readonly List<IFormPlugin<TContext>> activePlugins = new List<IFormPlugin<TContext>>();
        private bool loaded;
        public IReadOnlyList<IFormPlugin<TContext>> ActivePlugins => activePlugins;

        public IReadOnlyList<IFormPlugin<TContext>> Attach(Control uiOwner, ContextMenuStrip menu, Func<IEnumerable<IFormPlugin<TContext>>> pluginFactory,
            TContext attachContext, Func<TContext> contextFactory, Func<bool> beforeExecute = null, ToolStripItem insertBefore = null)
        {
            // Later calls return the existing list without calling the factory again, even if
            // their arguments differ.
            if (loaded) return ActivePlugins;
            if (uiOwner == null) throw new ArgumentNullException(nameof(uiOwner));
            if (menu == null) throw new ArgumentNullException(nameof(menu));
            if (contextFactory == null) throw new ArgumentNullException(nameof(contextFactory));

            // Menu items must be created on the thread that owns uiOwner. Invoke blocks until the
            // re-entrant call finishes there.
            if (uiOwner.InvokeRequired)
            {
                return (IReadOnlyList<IFormPlugin<TContext>>)uiOwner.Invoke(new Func<IReadOnlyList<IFormPlugin<TContext>>>(() =>
                    Attach(uiOwner, menu, pluginFactory, attachContext, contextFactory, beforeExecute, insertBefore)));
            }

            IEnumerable<IFormPlugin<TContext>> plugins;
            try
            {
                // A null factory means no plugins. If the factory throws, nothing is attached and
                // loaded stays false.
                plugins = pluginFactory?.Invoke() ?? Enumerable.Empty<IFormPlugin<TContext>>();
            }
            catch (Exception ex)
            {
                log.Error<Exception>("Load plugins failed: {0}", ex);
                return ActivePlugins;
            }

            List<IFormPlugin<TContext>> compatible = new List<IFormPlugin<TContext>>();
            HashSet<string> ids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (IFormPlugin<TContext> plugin in plugins.Where(item => item != null))
            {
                // Plugins with a blank Id, or an Id already seen (case-insensitive), are skipped,
                // and the first one wins. The duplicate check runs before CanAttach, so a later
                // duplicate is dropped even when the first one turns out incompatible.
                if (string.IsNullOrWhiteSpace(plugin.Id) || !ids.Add(plugin.Id)) continue;
                try
                {
                    // A CanAttach exception excludes only that plugin.
                    if (plugin.CanAttach(attachContext)) compatible.Add(plugin);
                }
                catch (Exception ex)
                {
                    log.Error<string, Exception>("CanAttach failed for plugin {0}: {1}", plugin.Id, ex);
                }
            }

            List<ToolStripItem> added = new List<ToolStripItem>();
            menu.SuspendLayout();
            try
            {
                foreach (IFormPlugin<TContext> plugin in compatible)
                {
                    ToolStripItem item = CreateMenuItem(plugin, contextFactory, beforeExecute);
                    // The index is looked up again for each item, so plugins A then B inserted
                    // before X end up as A, B, X. If insertBefore is null or not in the menu,
                    // items are appended.
                    int index = insertBefore == null ? -1 : menu.Items.IndexOf(insertBefore);
                    if (index >= 0) menu.Items.Insert(index, item); else menu.Items.Add(item);
                    added.Add(item);
                }
                // The list and flag change only after every item has been added. On failure the
                // partial items are removed and disposed.
                activePlugins.AddRange(compatible);
                loaded = true;
            }
            catch (Exception ex)
            {
                foreach (ToolStripItem item in added) { menu.Items.Remove(item); item.Dispose(); }
                log.Error<Exception>("Build plugin menu failed: {0}", ex);
            }
            finally
            {
                menu.ResumeLayout();
            }
            return ActivePlugins;
        }

        private static ToolStripItem CreateMenuItem(IFormPlugin<TContext> plugin, Func<TContext> contextFactory, Func<bool> beforeExecute)
        {
            FontAwesome.Sharp.IconMenuItem item = new FontAwesome.Sharp.IconMenuItem
            {
                IconSize = 20,
                Font = new System.Drawing.Font("Segoe UI", 9.75F),
                Padding = new Padding(6, 7, 6, 7),
                Name = "plugin_" + SanitizeId(plugin.Id),
                Size = new System.Drawing.Size(189, 38),
                Text = plugin.Text
            };
            // The context is built at click time by contextFactory, not taken from attachContext.
            // beforeExecute returning false cancels the click. Execute exceptions are logged and
            // do not reach the UI.
            item.Click += (sender, e) =>
            {
                if (beforeExecute != null && !beforeExecute()) return;
                try { plugin.Execute(contextFactory()); }
                catch (Exception ex) { log.Error<string, Exception>("Execute failed for plugin {0}: {1}", plugin.Id, ex); }
            };
            return item;
        }

        /// <summary>
        /// For example "my.plugin-1" becomes "my_plugin_1", giving the name "plugin_my_plugin_1".
        /// Id is never blank here because the attach filter skips blank Ids.
        /// </summary>
        private static string SanitizeId(string id)
            => new string(id.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
    }

    public static class FlatGridForms
    {
        /// <summary>
        /// Both conditions are required: the loader must opt in and the current user must be in
        /// debug mode.
        /// </summary>
        public static bool IsEnabled(bool loaderOptIn)
            => loaderOptIn && CurrentUser.IsDebug;

        public static Form CreateBangKe(BangKeLoader loader)
        {
            if (loader == null) throw new ArgumentNullException(nameof(loader));
            // Name and MenuName are set before LoadConfig runs.
            SydaraBangKe form = new SydaraBangKe { Name = loader.FormName, MenuName = loader.MenuName };
            form.LoadConfig(loader);
            return form;
        }

        public static Form CreateBangKe(string menuName)
            => new SydaraBangKe { MenuName = menuName };

        public static Form CreateBaoCao(BaoCaoLoader loader, Action<FormSetParam> setParamValue = null)
        {
            if (loader == null) throw new ArgumentNullException(nameof(loader));
            return new SydaraBaoCao(loader, setParamValue) { Name = loader.FormName, MenuName = loader.MenuName };
        }

        public static Form CreateBaoCao(string reportKey, string title)
        {
            var report = Reports.ReportProcessor.Get(reportKey);
            return new SydaraBaoCao(report, reportKey) { ReportKey = reportKey, Text = title };
        }
    }
}
