using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls.Panels
{
    /// <summary>One command of a ModuleMenuPopup: its group, title, icon and what a click runs.</summary>
    public class ModuleMenuPopupEntry
    {
        /// <summary>Heading the entry is listed under; entries keep their order within a group.</summary>
        public string GroupTitle { get; set; }

        public string Title { get; set; }

        public IconChar Icon { get; set; } = IconChar.None;

        /// <summary>Runs on click, with the clicked menu item as the argument.</summary>
        public Action<object> Action { get; set; }
    }

    /// <summary>
    /// Drop-down menu of a module (or of the home button) on the top toolstrip: the entries under a
    /// bold heading per GroupTitle, in the order of first appearance, with separators between
    /// groups. A click closes the menu and runs the entry's Action.
    /// </summary>
    public class ModuleMenuPopup : ToolStripDropDownMenu
    {
        private static readonly Color IconColor = Color.FromArgb(0, 122, 204);

        public ModuleMenuPopup(IEnumerable<ModuleMenuPopupEntry> entries)
        {
            ShowImageMargin = true;
            Font = new Font("Segoe UI", 9.75f);
            BackColor = Color.White;
            var list = (entries ?? Enumerable.Empty<ModuleMenuPopupEntry>()).Where(e => e != null).ToList();
            Entries = list;

            foreach (var group in list.GroupBy(e => e.GroupTitle ?? string.Empty))
            {
                if (Items.Count > 0) Items.Add(new ToolStripSeparator());
                if (group.Key.Length > 0)
                {
                    Items.Add(new ToolStripLabel(group.Key)
                    {
                        Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold),
                        ForeColor = Color.FromArgb(100, 116, 139),
                        Padding = new Padding(0, 4, 0, 2)
                    });
                }
                foreach (var entry in group)
                {
                    var item = new ToolStripMenuItem(entry.Title ?? string.Empty)
                    {
                        Image = UiPaint.Icon(entry.Icon, IconColor, 16),
                        Tag = entry
                    };
                    var captured = entry;
                    item.Click += (s, e) =>
                    {
                        Close(ToolStripDropDownCloseReason.ItemClicked);
                        captured.Action?.Invoke(s);
                    };
                    Items.Add(item);
                }
            }
        }

        public IReadOnlyList<ModuleMenuPopupEntry> Entries { get; }
    }
}
