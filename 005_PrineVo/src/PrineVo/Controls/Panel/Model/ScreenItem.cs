/*
 * Models a screen's actions as three sections, top, bottom and right, each a dictionary of
 * ActionItem keyed by Name, together with a heading for each section and a set of hidden names.
 * Callers build it with the constructor or with the fluent Add, With and Remove methods, each of
 * which returns the same instance. Hiding works in two ways: Remove and RemoveIgnored delete items
 * and record their names, while HideItem only records the name. CheckPermission reads
 * sys_AclModule to hide entries, copies entries between screens registered in ScreenManager, and
 * appends custom report buttons to the right section.
 */
using TalriRo;
using TalriRo.Modules;
using PrineVo.Reports;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo.Controls.Panel.Model
{

    public class ScreenItem
    {
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Default section headings; WithTopTitle, WithBottomTitle and WithRightTitle replace them.
        /// </summary>
        public string TopTitle { get; set; } = "Nhập liệu";
        public string BottomTitle { get; set; } = "Bảng kê";
        public string RightTitle { get; set; } = "Báo cáo";
        
        /// <summary>
        /// Adding an item whose Name already exists in a section replaces the earlier item, because
        /// every add method assigns by key.
        /// </summary>
        public IDictionary<string, ActionItem> TopItems { get; private set; } = new Dictionary<string, ActionItem>();
        public IDictionary<string, ActionItem> BottomItems { get; private set; } = new Dictionary<string, ActionItem>();
        public IDictionary<string, ActionItem> RightItems { get; private set; } = new Dictionary<string, ActionItem>();
        /// <summary>
        /// Supplies the names that RemoveIgnored uses; it stays null until WithHideItem is called.
        /// </summary>
        public Func<List<string>> OnHideItem { get; private set; } = null;
        public bool UseRightStyleForBottom;
        public bool IsDbChecked;

        /// <summary>
        /// Names marked hidden. HideItem and CheckPermission add to this set without touching the
        /// sections, so Contains still returns true for those names.
        /// </summary>
        public ISet<String> HideItems = new HashSet<String>();
        
        /// <summary>
        /// True when Name is null or empty, or when all three sections are empty. For example, Name
        /// "X" with one right item gives false. HideItems has no effect on the result.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(this.Name) || (this.TopItems.Count <= 0 && this.BottomItems.Count <= 0 && this.RightItems.Count <= 0);
            }
        }
        public bool HasTop
        {
            get
            {
                return TopItems.Count > 0;
            }
        }
        public bool HasBottm
        {
            get
            {
                return BottomItems.Count > 0;
            }
        }

        public bool HasRight
        {
            get
            {
                return RightItems.Count > 0;
            }
        }
        
        public static ScreenItem Empty = new ScreenItem();
        public ScreenItem()
        {
        }

        /// <summary>
        /// Merges the three sections in the order top, bottom, right, so a later section overwrites
        /// an earlier one on the same Name. If "A" is in top with Text "t" and in right with Text
        /// "r", the result maps "A" to "r".
        /// </summary>
        public Dictionary<string, string> GetMetaItems()
        {
            var dict = new Dictionary<string, string>();
            foreach (var item in TopItems.Values)
            {
                dict[item.Name] = item.Text;
            }
            foreach (var item in BottomItems.Values)
            {
                dict[item.Name] = item.Text;
            }
            foreach (var item in RightItems.Values)
            {
                dict[item.Name] = item.Text;
            }
            return dict;
        }

        /// <summary>
        /// Sets title for top panel
        /// </summary>
        public ScreenItem WithTopTitle(string title)
        {
            this.TopTitle = title;
            return this;
        }

        /// <summary>
        /// Sets title for bottom panel
        /// </summary>
        public ScreenItem WithBottomTitle(string title, bool useRightStyle = false)
        {
            this.BottomTitle = title;
            this.UseRightStyleForBottom = useRightStyle;
            return this;
        }

        /// <summary>
        /// Sets title for right panel
        /// </summary>
        public ScreenItem WithRightTitle(string title)
        {
            this.RightTitle = title;
            return this;
        }

        /// <summary>
        /// Sets handler for ignored items
        /// </summary>
        public ScreenItem WithHideItem(Func<List<string>> func)
        {
            this.OnHideItem = func;
            return this;
        }

        /// <summary>
        /// A null list leaves its section empty. Within a list, a repeated Name keeps the last
        /// item. Every item needs a non-null Name, because Dictionary rejects null keys.
        /// </summary>
        public ScreenItem(string name, 
            List<ActionItem> topItems, 
            List<ActionItem> bottomItems, 
            List<ActionItem> rightItems)
        {
            this.Name = name;
            if (topItems != null)
            {
                foreach (var act in topItems)
                {
                    this.TopItems[act.Name] = act;
                }
            }
            
            if (bottomItems != null)
            {
                foreach (var act in bottomItems)
                {
                    this.BottomItems[act.Name] = act;
                }
            }
            
            if (rightItems != null)
            {
                foreach (var act in rightItems)
                {
                    this.RightItems[act.Name] = act;
                }
            }
        }

        /// <summary>
        /// A null array returns unchanged and null or empty keys are skipped. Every other key is
        /// removed from all three sections and added to HideItems, even when no section held it.
        /// </summary>
        public ScreenItem Remove(params String[] keys)
        {
            if (keys == null) return this;

            foreach(var key in keys)
            {
                if(!string.IsNullOrEmpty(key))
                {
                    this.TopItems.Remove(key);
                    this.BottomItems.Remove(key);
                    this.RightItems.Remove(key);
                    this.HideItems.Add(key);
                }
            }
            return this;
        }
        /// <summary>
        /// Does nothing when no OnHideItem was set or it returns null; otherwise it treats each
        /// returned name as Remove does.
        /// </summary>
        public ScreenItem RemoveIgnored()
        {
            var ignoreItems = OnHideItem?.Invoke();
            if (ignoreItems == null) return this;
            foreach (var key in ignoreItems)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    this.TopItems.Remove(key);
                    this.BottomItems.Remove(key);
                    this.RightItems.Remove(key);
                    this.HideItems.Add(key);
                }
            }
            return this;
        }

        /// <summary>
        /// Records the name only, so the item stays in its section.
        /// </summary>
        public ScreenItem HideItem(string key)
        {
            if (string.IsNullOrEmpty(key)) return this;
            this.HideItems.Add(key);
            return this;
        }

        public ScreenItem AddTopItems(params ActionItem[] items)
        {
            foreach (var act in items)
            {
                this.TopItems[act.Name] = act;
            }
            return this;
        }

        public ScreenItem AddBottomItems(params ActionItem[] items)
        {
            foreach (var act in items)
            {
                this.BottomItems[act.Name] = act;
            }
            return this;
        }

        public ScreenItem AddRightItems(params ActionItem[] items)
        {
            foreach (var act in items)
            {
                this.RightItems[act.Name] = act;
            }
            return this;
        }

        public ScreenItem AddTopItem(ActionItem item)
        {
            this.TopItems[item.Name] = item;
            return this;
        }
         public ScreenItem AddBottomItem(ActionItem item)
        {
            this.BottomItems[item.Name] = item;
            return this;
        }

        public ScreenItem AddRightItem(ActionItem item)
        {
            this.RightItems[item.Name] = item;
            return this;
        }
        
        /// <summary>
        /// Null or empty keys return false; otherwise it checks every section.
        /// </summary>
        public Boolean Contains(String key)
        {
            if (string.IsNullOrEmpty(key)) return false;
            return this.TopItems.ContainsKey(key) || this.BottomItems.ContainsKey(key) || this.RightItems.ContainsKey(key);
        }

        /// <summary>
        /// Uses each row of sys_AclModule in two independent steps: it hides matching entries on
        /// this screen, and it copies entries from the ParentModule screen to the ParentModule2
        /// screen. After that it adds custom report buttons for ModuleType.
        /// </summary>
        public void CheckPermission(SydaraModType ModuleType)
        {
            var fg = this;
            try
            {
                // Fetched through CacheManager under DbTable.sys_AclModule.
                var dt = CacheManager.FetchTable(DbTable.sys_AclModule, "select * from sys_AclModule");
                var modName = ModuleType.ToString();
                foreach (DataRow row in dt.Rows)
                {
                    // The row counts as hidden only when IsHide reads 1; the default of 0 applies
                    // when the value is missing.
                    var hide = CoreCols.GetInt("IsHide", row, 0) == 1;
                    var value = CoreCols.GetString("ModuleName", row);
                    string ParentModule = CoreCols.GetString("ParentModule", row);
                    string ParentModule2 = CoreCols.GetString("ParentModule2", row);
                    // Hidden only when this screen holds the module, the row is flagged, and
                    // CoreCols.Is matches this screen's module name against ParentModule.
                    if (fg.Contains(value))
                    {
                        if (hide)
                        {
                            if (CoreCols.Is(modName, ParentModule))
                            {
                                fg.HideItem(value);
                            }
                        }
                        
                    }

                    // The copy step depends only on the row and on ScreenManager, not on this
                    // screen, so it can change other ScreenItem instances.
                    if (!string.IsNullOrEmpty(ParentModule2))
                    {
                        var otherFrs = ScreenManager.Get(ParentModule);
                        var pFrs = ScreenManager.Get(ParentModule2);
                        // Skipped when either screen is not registered or the target already
                        // contains the name.
                        if(pFrs!=null && otherFrs!=null && !pFrs.Contains(value))
                        {
                            // Copies the same ActionItem instance into the section of the first
                            // source section that holds it, checking top, then bottom, then right.
                            if (otherFrs.TopItems.ContainsKey(value))
                            {
                                pFrs.AddTopItem(otherFrs.TopItems[value]);
                            }
                            else if (otherFrs.BottomItems.ContainsKey(value))
                            {
                                pFrs.AddBottomItem(otherFrs.BottomItems[value]);
                            }
                            else if (otherFrs.RightItems.ContainsKey(value))
                            {
                                pFrs.AddRightItem(otherFrs.RightItems[value]);
                            }
                        }
                    }

                }
            } catch(Exception ex)
            {
                // An exception ends the scan of the remaining rows. It is logged, and the custom
                // report step below still runs.
                Msg.LogError(ex);
            }

            // Runs only for modules listed in ScreenManager.CustomReports; a failure here is
            // logged as a warning and the right items added so far stay.
            if(ScreenManager.CustomReports.Contains(ModuleType))
            {
                try
                {
                    var reports = SydaraReporter.GetButtonItems(ModuleType);
                    foreach(var item in reports)
                    {
                        // Each report key and title becomes a right item. Clicking it loads a
                        // SydaraFormBaoCao for that key through MainUtil.Load, titled with the
                        // clicked Button's Text, or else with the sender's string form.
                        fg.AddRightItem(new ActionItem
                        {
                            Name = item.Key,
                            Text = item.Value,
                            OnClick = (s) => MainUtil.Load(item.Key, () => new SydaraFormBaoCao(item.Key) { Text = (s as System.Windows.Forms.Button)?.Text ?? s.ToString() }, false)
                        });
                    }
                }
                catch (Exception ex)
                {
                    Msg.LogWarning("Failed to fetch custom report", ex);
                }
            }
        }
    }
}
