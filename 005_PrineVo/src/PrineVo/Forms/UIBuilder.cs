/*
 * Static factories that build the styled WinForms controls forms share. One group makes
 * FontAwesome IconButtons for the F-key toolbar at fixed top-right positions. Another turns
 * MenuActionItem and MenuInfo entries into menu items with click routing. A third turns
 * ButtonEvent lists into context-menu items or toolbar buttons. The builders return or fill
 * controls the caller owns, and they register click handlers. Argument objects for the handlers
 * are built at click time, through the buildArg delegates or ButtonEvent.Context, so they reflect
 * the form's state when the user clicks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PrineVo.Controls;
using PrineVo.Controls.Panels;
using PrineVo.Menus;

using FontAwesome.Sharp;

using NLog;

namespace PrineVo.Forms
{
    /// <summary>
    /// Tạo giao diện
    /// </summary>
    public class UIBuilder
    {
        #region IconButton

        /// <summary>
        /// Tạo IconButton mặc định F2
        /// </summary>
        public static IconButton NewBtnF2()
        {
            // F2 gets the same location (696, 12), size and TabIndex 1523 as F4. The Top|Right
            // anchor keeps its distance from the right edge fixed as the form resizes.
            var btn = NewNormalBtn(IconChar.Edit, "btnF2", "Sửa(F2)");
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn.Location = new System.Drawing.Point(696, 12);
            btn.Size = new Size(63, 34);
            btn.TabIndex = 1523;

            return btn;
        }

        /// <summary>
        /// Tạo IconButton mặc định F3
        /// </summary>
        public static IconButton NewBtnF3()
        {
            // F3 spans x 612 to 688, which leaves an 8-pixel gap before the F2/F4 slot at 696.
            var btn = NewNormalBtn(IconChar.Add, "btnF3", "Thêm(F3)");
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn.Location = new System.Drawing.Point(612, 12);
            btn.Size = new Size(76, 34);
            btn.TabIndex = 1524;
            return btn;
        }

        /// <summary>
        /// Tạo IconButton mặc định F4
        /// </summary>
        public static IconButton NewBtnF4()
        {
            // F4 has exactly the geometry of F2, so the two occupy the same slot.
            var btn = NewNormalBtn(IconChar.Check, "btnF4", "Lưu(F4)");
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn.Location = new System.Drawing.Point(696, 12);
            btn.Size = new Size(63, 34);
            btn.TabIndex = 1523;
            return btn;
        }

        /// <summary>
        /// Tạo IconButton mặc định F5
        /// </summary>
        public static IconButton NewBtnF5()
        {
            // F5 starts at 769, 10 pixels after the F2/F4 slot ends at 696 + 63 = 759.
            var btn = NewNormalBtn(IconChar.TrashAlt, "btnF5", "Xóa(F5)");
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn.Location = new System.Drawing.Point(769, 12);
            btn.Size = new Size(64, 34);
            btn.TabIndex = 1523;
            return btn;
        }

        /// <summary>
        /// Tạo IconButton mặc định export excel F8
        /// </summary>
        public static IconButton NewBtnF8()
        {
            // F8 starts at 853, 20 pixels after F5 ends at 769 + 64 = 833.
            var btn = NewNormalBtn(IconChar.Download, "btnF8", "Export(F8)");
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn.Location = new System.Drawing.Point(853, 12);
            btn.Size = new Size(83, 34);
            btn.TabIndex = 1523;
            return btn;
        }

        /// <summary>
        /// Tạo IconButton IconChar mặc định in ấn F9
        /// </summary>
        public static IconButton NewBtnF9()
        {
            // F9 starts at 949, 13 pixels after F8 ends at 853 + 83 = 936, and uses TabIndex 1521.
            var btn = NewNormalBtn(IconChar.Print, "btnF9", "In ấn(F9)");
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn.Location = new System.Drawing.Point(949, 12);
            btn.Size = new Size(83, 34);
            btn.TabIndex = 1521;
            return btn;
        }

        /// <summary>
        /// Tạo IconButton IconChar mặc định sao chép
        /// </summary>
        public static IconButton NewBtnCopy()
        {
            // Secondary style, with the icon color overridden to LightSteelBlue. It spans 498 to
            // 602, 10 pixels before F3 at 612.
            var btn = NewSecondaryBtn(IconChar.Copy, "btnCoppy", "Sao chép");
            btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn.IconColor = Color.LightSteelBlue;
            btn.Location = new System.Drawing.Point(498, 12);
            btn.Size = new Size(104, 34);
            btn.TabIndex = 1523;
            return btn;
        }

        /// <summary>
        /// Tạo IconButton IconChar mặc định Thoát
        /// </summary>
        public static IconButton NewBtnEsc()
        {
            // No Anchor is set here, so the button keeps the Top|Right anchor from
            // NewSecondaryBtn. It spans 1140 to 1211.
            var btn = NewSecondaryBtn(IconChar.ArrowLeft, "btnESC", "Đóng");
            btn.Location = new System.Drawing.Point(1140, 12);
            btn.Size = new Size(71, 34);
            btn.TabIndex = 1505;
            return btn;
        }

        /// <summary>
        /// Tạo IconButton IconChar mặc định mở rộng
        /// </summary>
        public static IconButton NewBtnMoRong()
        {
            // Spans 1043 to 1134, between F9 (ending 1032) and the close button at 1140.
            var btn = NewSecondaryBtn(IconChar.CaretSquareRight, "btnMoRong", "Mở rộng");
            btn.Location = new System.Drawing.Point(1043, 12);
            btn.Size = new Size(91, 34);
            btn.TabIndex = 1519;
            return btn;
        }

        /// <summary>
        /// Tạo mới IconButton với IconChar
        /// </summary>
        /// <param name="iconChar">IconChar</param>
        public static IconButton NewNormalBtn(IconChar iconChar, string name, string text)
        {
            // Sets the shared style: blue (0,122,204) icon, gray text, icon at bottom-left, text
            // at middle-right. It also gives a default location and size that the NewBtnF* callers
            // overwrite.
            var btn = new IconButton();
            btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btn.ForeColor = System.Drawing.Color.Gray;
            btn.IconColor = Color.FromArgb(0, 122, 204);
            btn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btn.IconSize = 22;
            btn.UseVisualStyleBackColor = true;
            btn.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            btn.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            btn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btn.IconChar = iconChar;
            btn.Name = name;
            btn.Text = text;
            btn.Location = new System.Drawing.Point(696, 12);
            btn.Size = new Size(63, 34);
            return btn;
        }

        /// <summary>
        /// Tạo mới IconButton với IconChar
        /// </summary>
        /// <param name="iconChar">IconChar</param>
        public static IconButton NewSecondaryBtn(IconChar iconChar, string name, string text)
        {
            // Same as NewNormalBtn except that the icon is gray rather than blue.
            var btn = new IconButton();
            btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btn.ForeColor = System.Drawing.Color.Gray;
            btn.IconColor = System.Drawing.Color.Gray;
            btn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btn.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            btn.IconSize = 22;
            btn.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            btn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btn.UseVisualStyleBackColor = true;
            btn.IconChar = iconChar;
            btn.Name = name;
            btn.Text = text;
            btn.Size = new Size(63, 34);
            btn.Location = new System.Drawing.Point(696, 12);
            return btn;
        }

        /// <summary>
        /// Used only by LoadMenuMore, to log an event entry that failed to build.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        #endregion IconButton

        #region ToolStripMenuItem

        /// <summary>
        /// Gắn menu vào dÙng ứng
        /// </summary>
        /// <param name="form">Form</param>
        /// <param name="item">MenuItem</param>
        public static ToolStripMenuItem NewUserMenuItem(Form form, MenuActionItem item)
        {
            // A separate label item, named item.Name + "_Label", is created only when item.Label
            // is non-empty. It is placed in a strip only through the OwnerChanged handler below.
            FontAwesome.Sharp.IconMenuItem label = null;
            if (!string.IsNullOrEmpty(item.Label))
            {
                label = new FontAwesome.Sharp.IconMenuItem()
                {
                    ImageTransparentColor = Color.White,
                    Margin = new Padding(0, 1, 2, 0),
                    MergeAction = MergeAction.Append,
                    Name = item.Name + "_Label",
                    Size = new Size(98, 24),
                    Text = item.Label,
                    IconColor = Color.FromArgb(0, 122, 204),
                    ImageScaling = ToolStripItemImageScaling.SizeToFit,
                    IconSize = SydaraToolstrip.TopMenuIconSize
                };
            }

            // The item is not added to any strip here; the caller adds it.
            var btn = new FontAwesome.Sharp.IconMenuItem();
            btn.ImageTransparentColor = Color.White;
            btn.Margin = new Padding(1, 0, 1, 0);
            btn.MergeAction = MergeAction.Append;
            btn.Size = new Size(98, 24);
            btn.ImageAlign = ContentAlignment.TopCenter;
            btn.ImageTransparentColor = Color.White;
            btn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btn.Name = item.Name;
            btn.IconSize = SydaraToolstrip.TopMenuIconSize;
            btn.ImageScaling = ToolStripItemImageScaling.SizeToFit;
            btn.IconChar = item.Icon;
            btn.IconColor = Color.FromArgb(0, 122, 204);
            // The label goes just before btn in the strip that btn is added to, so it sits to its left
            // (Mono sets the owner before btn is in the strip's items: the label is then added first).
            if (label != null)
                btn.OwnerChanged += (s, e) =>
                {
                    // Returns when btn has left its strip, or when the label is already in the
                    // same strip, so repeated owner changes do not add the label twice. IndexOf
                    // gives -1 when the owner is set before btn is in Items.
                    if (btn.Owner == null || label.Owner == btn.Owner) return;
                    var index = btn.Owner.Items.IndexOf(btn);
                    if (index < 0) btn.Owner.Items.Add(label); else btn.Owner.Items.Insert(index, label);
                };
            // The display text is looked up through I18n only when item.Text equals item.Name. The
            // key is RefMenu when set, otherwise Name. Example: Name "mnuA", Text "mnuA", RefMenu
            // "mnuB" gives I18n.Get("mnuB").
            var text = item.Text;
            if (item.Name.Equals(text))
            {
                if (!string.IsNullOrEmpty(item.RefMenu))
                {
                    text = I18n.Get(item.RefMenu);
                }
                else
                {
                    text = I18n.Get(item.Name);
                }
            }
            btn.Text = text;

            // Only one click route is wired, checked in order: RefMenu, then OnClick, then OnForm.
            // With RefMenu, the registry is read on each click. OnClick is the fallback when the
            // registered menu is missing or empty.
            if (!string.IsNullOrEmpty(item.RefMenu))
            {
                // If a ModuleRegistry menu is referenced, use it
                btn.Click += (ss, ee) =>
                {
                    MenuInfo registeredMenu = ModuleRegistry.GetMenu(item.RefMenu);
                    if (registeredMenu != null && !registeredMenu.IsEmpty)
                        registeredMenu.OpenMenu(btn);
                    else
                        item.OnClick?.Invoke(btn);
                };
            }
            else if (item.OnClick != null)
            {
                // If an OnClick handler is provided, use it directly
                btn.Click += (s, e) => item.OnClick?.Invoke(btn);
            }
            else if (item.OnForm != null)
            {
                btn.Click += (ss, ee) => TalriRo.MainUI.OpenMenu(btn, item.OnForm);
            }

            // When Actions is non-empty, a dropdown strip is shown on every click, in addition to
            // any route wired above. This method adds no items to it; it is handed out through
            // item.ContextMenu. Passing form.Container registers the strip there when the form has
            // one.
            if (item.Actions.Count > 0)
            {
                var ctmAction = form.Container != null ? new ContextMenuStrip(form.Container) : new ContextMenuStrip();
                ctmAction.BackColor = Color.Transparent;
                ctmAction.Size = new Size(190, 42);
                ctmAction.ImageScalingSize = new Size(Controls.Panels.SydaraToolstrip.TopMenuIconSize, Controls.Panels.SydaraToolstrip.TopMenuIconSize);
                item.ContextMenu = ctmAction;
                ctmAction.Name = item.Name + "_Slider";
                btn.Click += (s, e) =>
                {
                    // The popup is anchored at btn's bottom-left in owner coordinates, shifted by
                    // 1 - 20 = -19 pixels, then converted to screen coordinates. Example: Left
                    // 100, Bottom 24 gives (81, 24) in the strip's coordinates.
                    var ptBottomLeft = new Point(btn.Bounds.Left, btn.Bounds.Bottom);
                    var changePaddingX = 1;
                    ptBottomLeft = btn.Owner.PointToScreen(new Point(ptBottomLeft.X + changePaddingX - 20, ptBottomLeft.Y));
                    ctmAction.Show(ptBottomLeft);
                };
            }

            return btn;
        }

        /// <summary>
        /// Tạo menu con từ MenuActionItem
        /// </summary>
        /// <param name="menu">MenuItem</param>
        public static IconMenuItem NewIconMenuItem(MenuActionItem menu)
        {
            // Here OnClick receives the MenuActionItem itself, whereas NewUserMenuItem passes the
            // created button.
            var menuItem = new IconMenuItem();
            menuItem.IconChar = menu.Icon;
            menuItem.IconColor = Color.FromArgb(0, 122, 204);
            menuItem.IconFont = FontAwesome.Sharp.IconFont.Auto;
            menuItem.IconSize = 32;
            menuItem.Name = menu.Name;
            menuItem.Size = new Size(188, 30);
            menuItem.Text = menu.Text;
            menuItem.Click += (ss, ee) =>
            {
                menu.OnClick?.Invoke(menu);
            };

            return menuItem;
        }

        /// <summary>
        /// Tạo menu con mở một menu đã đăng ký
        /// </summary>
        /// <param name="newName">Tên menu con</param>
        /// <param name="menu">MenuInfo</param>
        public static IconMenuItem NewIconMenuItem(String newName, MenuInfo menu)
        {
            // Builds an item with a fixed icon that shows menu.Title. A click opens the registered
            // menu, with this item passed as the source.
            var child = new IconMenuItem();
            child.IconChar = IconChar.ArrowUpRightFromSquare;
            child.IconColor = Color.FromArgb(0, 122, 204);
            child.IconFont = FontAwesome.Sharp.IconFont.Auto;
            child.IconSize = 32;
            child.Name = newName;
            child.Size = new Size(188, 30);
            child.Text = menu.Title;
            child.Click += (ss, ee) => menu.OpenMenu(child);

            return child;
        }

        #endregion ToolStripMenuItem

        #region LoadOnForm Tool

        /// <summary>
        /// Xử lý event vào menu And button
        /// </summary>
        /// <param name="f">Form control button</param>
        /// <param name="ctmMenuMore">Sự kiện add vào menu</param>
        /// <param name="events">Các Sự kiện gắn vào menu</param>
        /// <param name="buildArg">Hàm để tạo ra Args trong sự kiện trên</param>
        public static void LoadMenuMore(Form f, ContextMenuStrip ctmMenuMore, ICollection<ButtonEvent> events, Func<ActionArgs> buildArg)
        {
            // Appends one 38-pixel-high item per event to ctmMenuMore. Existing items are not
            // checked, so a second call adds the same entries again, unlike LoadToolbarButtons.
            try
            {
                ctmMenuMore.SuspendLayout();
                ctmMenuMore.ImageScalingSize = new System.Drawing.Size(32, 32);

                foreach (var evt in events)
                {
                    // Each entry has its own try, so a failing event is logged and skipped while
                    // the remaining events are still added.
                    try
                    {
                        var btn = new IconMenuItem();
                        btn.IconChar = FontAwesome.Sharp.IconChar.CaretRight;
                        btn.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
                        btn.IconSize = 20;
                        btn.Name = "btn" + evt.Name;
                        btn.Font = new Font("Segoe UI", 9.75f);
                        btn.Padding = new Padding(6, 7, 6, 7);
                        btn.Size = new Size(189, 38);
                        btn.Text = evt.Text;
                        if (evt.Action != null)
                        {
                            // buildArg runs on each click rather than once, so the handler sees
                            // the form's state at click time.
                            btn.Click += (ss, ee) =>
                            {
                                var e = buildArg();

                                evt.Action?.Invoke(e);
                            };
                        }
                        // The report handler is wired only when f implements IBaoCaoForm. An item
                        // can carry both handlers, and on a click Action runs before ActionBC
                        // because they were subscribed in that order.
                        if (evt.ActionBC != null && f is IBaoCaoForm ibc)
                        {
                            btn.Click += (ss, ee) =>
                            {
                                var e = FormBaoCaoArgs.Form(ibc).Build();

                                evt.ActionBC?.Invoke(e);
                            };
                        }

                        ctmMenuMore.Items.AddRange(new ToolStripItem[] { btn });
                    }
                    catch (Exception ex)
                    {
                        log.Error("LoadMenuMore {0}", ex.Message, ex);
                    }
                }
            }
            finally
            {
                // Runs in finally, so layout resumes even when setting up the strip itself throws.
                ctmMenuMore.ResumeLayout();
            }
        }

        /// <summary>
        /// Sinh nút chức năng an toàn cho form, chỉ thêm phần còn thiếu.
        /// </summary>
        /// <param name="container">Panel hoặc header chứa nút chức năng</param>
        /// <param name="buttons">Định nghĩa nút và sự kiện</param>
        /// <param name="buildArgs">Hàm tạo ActionArgs theo thời điểm click</param>
        public static void LoadToolbarButtons(Control container, IEnumerable<ButtonEvent> buttons, Func<ActionArgs> buildArgs)
        {
            // A null container or button list adds nothing.
            if (container == null || buttons == null)
                return;

            container.SuspendLayout();
            try
            {
                foreach (var definition in buttons)
                {
                    // Entries that are null or have a blank Name are skipped. A button is named
                    // "btnReport_" + Name and is skipped when the container already holds a
                    // control with that name. Repeated calls therefore add only the missing
                    // buttons.
                    if (definition == null || string.IsNullOrWhiteSpace(definition.Name))
                        continue;

                    var name = "btnReport_" + definition.Name;
                    if (container.Controls.ContainsKey(name))
                        continue;

                    var button = NewToolbarButton(definition, name);
                    // When Action is null, the null-conditional call skips the invocation
                    // entirely, so buildArgs is not evaluated either.
                    button.Click += (_, __) =>
                    {
                        definition.Action?.Invoke(buildArgs());
                    };

                    // ConfigureButton runs after the default styling and the click wiring, and
                    // before the button is added, so it can override any property.
                    definition.ConfigureButton?.Invoke(button);
                    container.Controls.Add(button);
                }
            }
            finally
            {
                // ResumeLayout(true) forces a layout pass so the new buttons are arranged at once.
                container.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Tạo nút chức năng chuẩn cho toolbar của các báo cáo.
        /// </summary>
        /// <param name="definition">Định nghĩa nút chức năng</param>
        /// <param name="name">Tên control</param>
        public static NormalButton NewToolbarButton(ButtonEvent definition, string name)
        {
            // The width is the text width measured in SystemFonts.MessageBoxFont plus 44, but at
            // least 105. A text measuring 80 pixels gives 124; one measuring 50 gives 105. The
            // button itself draws in Segoe UI 9, not in the font used for measuring.
            var button = new NormalButton
            {
                BackColor = Color.White,
                BorderRadius = 5,
                BorderSize = 1,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9f),
                ForeColor = Color.FromArgb(30, 41, 59),
                IconChar = definition.IconChar,
                IconColor = Color.FromArgb(37, 99, 235),
                IconFont = FontAwesome.Sharp.IconFont.Auto,
                IconSize = 18,
                ImageAlign = ContentAlignment.MiddleLeft,
                Kind = ButtonKind.None,
                Margin = new Padding(3, 3, 3, 0),
                Name = name,
                Padding = new Padding(3, 0, 3, 0),
                Size = new Size(Math.Max(105, TextRenderer.MeasureText(definition.Text, SystemFonts.MessageBoxFont).Width + 44), 29),
                Text = definition.Text,
                TextAlign = ContentAlignment.MiddleRight,
                UseThemeColor = true,
                UseVisualStyleBackColor = false
            };
            // FlatAppearance is a sub-object, so its border color is set after the initializer.
            button.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            return button;
        }

        #endregion LoadOnForm Tool

        #region ContextMenu

        /// <summary>
        /// Gắn sự kiện vào ContextMenu
        /// </summary>
        /// <param name="form">Form đang hiển thị</param>
        /// <param name="components">IContainer</param>
        /// <param name="name">Tên ToolStrip</param>
        /// <param name="actions">Danh sách event</param>
        /// <returns>ToolStrip được tạo</returns>
        public static ContextMenuStrip AttachContextMenu(Form form, System.ComponentModel.IContainer components, string name, List<ButtonEvent> actions)
        {
            try
            {
                // Looks for a ContextMenuStrip in components whose name matches through IsEqual.
                // It is returned as-is only when it already has items. Otherwise a new strip is
                // built, even if an empty one with that name exists.
                var ctmStrip = components?.Components?.OfType<ContextMenuStrip>()?.Where(c => c.Name.IsEqual(name))?.FirstOrDefault();
                if (ctmStrip?.Items?.Count > 0)
                {
                    return ctmStrip;
                }

                form.SuspendLayout();
                // With a container, the new strip is registered in it and disposed along with it.
                ctmStrip = components != null ? new ContextMenuStrip(components) : new ContextMenuStrip();
                ctmStrip.Name = name;
                ctmStrip.Size = new Size(190, 80);
                foreach (var action in actions)
                {
                    // The item text falls back to action.Name when action.Text is null.
                    var mni = new IconMenuItem()
                    {
                        ImageScaling = ToolStripItemImageScaling.None,
                        Size = new Size(189, 38),
                        Name = "tlsCtm_" + action.Name,
                        Text = action.Text ?? action.Name,
                    };

                    mni.Click += (ss, ee) =>
                    {
                        // The wait cursor shows while Handler runs. The finally block restores the
                        // default cursor even when Handler throws. Handler receives
                        // ButtonEvent.Context() rather than an argument built from the form.
                        try
                        {
                            form.Cursor = Cursors.WaitCursor;
                            action.Handler?.Invoke(ButtonEvent.Context());
                        }
                        finally
                        {
                            form.Cursor = Cursors.Default;
                        }
                    };

                    ctmStrip.Items.Add(mni);
                }

                return ctmStrip;
            }
            finally
            {
                form.ResumeLayout();
            }
        }

        #endregion ContextMenu
    }
}
