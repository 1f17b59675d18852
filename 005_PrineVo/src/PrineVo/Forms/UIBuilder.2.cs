/*
 * Static factory helpers that build styled WinForms controls for the application's forms. The Fn
 * and other named button builders each start from one of two base styles, NewNormalBtn (blue icon)
 * or NewSecondaryBtn (gray icon), and then overwrite position, size and tab index. NewUserMenuItem
 * turns a MenuActionItem into a toolbar item, with an optional caption, translated text and click
 * routing. LoadMenuMore fills a given context menu from ButtonEvent entries. AttachContextMenu
 * finds or creates a named context menu in a component container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Menus;
using FontAwesome.Sharp;

namespace PrineVo.Forms
{
    public class UIBuilder
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each Fn builder overwrites the base Location and Size defaults with its own toolbar
        /// slot; the Anchor it sets is the same as the one the base already applies.
        /// </summary>
        public static IconButton NewBtnF2()
        {
            IconButton kBtn = NewNormalBtn(IconChar.Edit, "btnF2", "Sửa(F2)");
            kBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            kBtn.Location = new Point(696, 12);
            kBtn.Size = new Size(63, 34);
            kBtn.TabIndex = 1523;
            return kBtn;
        }
        public static IconButton NewBtnF3()
        {
            IconButton kBtn = NewNormalBtn(IconChar.Add, "btnF3", "Thêm(F3)");
            kBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            kBtn.Location = new Point(612, 12);
            kBtn.Size = new Size(76, 34);
            kBtn.TabIndex = 1524;
            return kBtn;
        }
        public static IconButton NewBtnF4()
        {
            IconButton kBtn = NewNormalBtn(IconChar.Check, "btnF4", "Lưu(F4)");
            kBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            kBtn.Location = new Point(696, 12);
            kBtn.Size = new Size(63, 34);
            kBtn.TabIndex = 1523;
            return kBtn;
        }

        public static IconButton NewBtnF5()
        {
            IconButton kBtn = NewNormalBtn(IconChar.TrashAlt, "btnF5", "Xóa(F5)");
            kBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            kBtn.Location = new Point(769, 12);
            kBtn.Size = new Size(64, 34);
            kBtn.TabIndex = 1523;
            return kBtn;
        }

        public static IconButton NewBtnF8()
        {
            IconButton kBtn = NewNormalBtn(IconChar.Download, "btnF8", "Export(F8)");
            kBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            kBtn.Location = new Point(853, 12);
            kBtn.Size = new Size(83, 34);
            kBtn.TabIndex = 1523;
            return kBtn;
        }

        public static IconButton NewBtnF9()
        {
            IconButton kBtn = NewNormalBtn(IconChar.Print, "btnF9", "In ấn(F9)");
            kBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            kBtn.Location = new Point(949, 12);
            kBtn.Size = new Size(83, 34);
            kBtn.TabIndex = 1521;
            return kBtn;
        }

        /// <summary>
        /// Replaces the gray icon color set by NewSecondaryBtn with LightSteelBlue; the text stays
        /// gray.
        /// </summary>
        public static IconButton NewBtnCopy()
        {
            IconButton kBtn = NewSecondaryBtn(IconChar.Copy, "btnCoppy", "Sao chép");
            kBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            kBtn.IconColor = Color.LightSteelBlue;
            kBtn.Location = new Point(498, 12);
            kBtn.Size = new Size(104, 34);
            kBtn.TabIndex = 1523;

            return kBtn;
        }

        /// <summary>
        /// This builder and NewBtnMoRong keep the Top|Right anchor from NewSecondaryBtn, so they
        /// stay a fixed distance from the form's right edge.
        /// </summary>
        public static IconButton NewBtnEsc()
        {
            IconButton kBtn = NewSecondaryBtn(IconChar.ArrowLeft, "btnESC", "Đóng");
            kBtn.Location = new Point(1140, 12);
            kBtn.Size = new Size(71, 34);
            kBtn.TabIndex = 1505;

            return kBtn;
        }

        public static IconButton NewBtnMoRong()
        {
            IconButton kBtn = NewSecondaryBtn(IconChar.CaretSquareRight, "btnMoRong", "Mở rộng");
            kBtn.Location = new Point(1043, 12);
            kBtn.Size = new Size(91, 34);
            kBtn.TabIndex = 1519;

            return kBtn;
        }

        /// <summary>
        /// Shared look for primary buttons: a 22-point icon at the bottom left and text at the
        /// middle right, inside a 63x34 button. Callers overwrite the default location and size.
        /// </summary>
        public static IconButton NewNormalBtn(IconChar iconChar, string name, string text)
        {
            IconButton icb = new IconButton();
            icb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            icb.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            icb.ForeColor = Color.Gray;
            icb.IconColor = Color.FromArgb(0, 122, 204);
            icb.IconFont = IconFont.Auto;
            icb.IconSize = 22;
            icb.UseVisualStyleBackColor = true;
            icb.Padding = new Padding(1, 1, 1, 1);
            icb.ImageAlign = ContentAlignment.BottomLeft;
            icb.TextAlign = ContentAlignment.MiddleRight;
            icb.IconChar = iconChar;
            icb.Name = name;
            icb.Text = text;
            icb.Location = new Point(696, 12);
            icb.Size = new Size(63, 34);
            return icb;
        }

        /// <summary>
        /// Same style as NewNormalBtn except that the icon is gray rather than blue (0,122,204).
        /// </summary>
        public static IconButton NewSecondaryBtn(IconChar iconChar, string name, string text)
        {
            IconButton icb = new IconButton();
            icb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            icb.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            icb.ForeColor = Color.Gray;
            icb.IconColor = Color.Gray;
            icb.IconFont = IconFont.Auto;
            icb.Padding = new Padding(1, 1, 1, 1);
            icb.IconSize = 22;
            icb.ImageAlign = ContentAlignment.BottomLeft;
            icb.TextAlign = ContentAlignment.MiddleRight;
            icb.UseVisualStyleBackColor = true;

            icb.IconChar = iconChar;
            icb.Name = name;
            icb.Text = text;
            icb.Size = new Size(63, 34);
            icb.Location = new Point(696, 12);
            return icb;
        }

        /// <summary>
        /// Builds a toolbar item for a MenuActionItem. It returns only btn; when the item has a
        /// Label, a separate caption item is created and later placed through btn's OwnerChanged
        /// event. The form is used only as the container for the optional actions menu.
        /// </summary>
        public static ToolStripMenuItem NewUserMenuItem(Form form, MenuActionItem item)
        {
            IconMenuItem menuLabel = null;
            if (!String.IsNullOrEmpty(item.Label))
            {
                menuLabel = new IconMenuItem();
                menuLabel.ImageTransparentColor = System.Drawing.Color.White;
                menuLabel.Margin = new System.Windows.Forms.Padding(0, 1, 2, 0);
                menuLabel.MergeAction = System.Windows.Forms.MergeAction.Append;
                menuLabel.Name = item.Name + "_Label";
                menuLabel.Size = new System.Drawing.Size(98, 24);
                menuLabel.Text = item.Label;
                menuLabel.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
                menuLabel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.SizeToFit;
                menuLabel.IconSize = Controls.Panels.SydaraToolstrip.TopMenuIconSize;
            }


            IconMenuItem btn = new IconMenuItem();
            btn.ImageTransparentColor = System.Drawing.Color.White;
            btn.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            btn.MergeAction = System.Windows.Forms.MergeAction.Append;
            btn.Size = new System.Drawing.Size(98, 24);
            btn.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            btn.ImageTransparentColor = System.Drawing.Color.White;
            btn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btn.Name = item.Name;
            btn.IconSize = Controls.Panels.SydaraToolstrip.TopMenuIconSize;
            btn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.SizeToFit;
            btn.IconChar = item.Icon;
            btn.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            // The label goes just before btn in the strip that btn is added to, so it sits to its left
            // (Mono sets the owner before btn is in the strip's items: the label is then added first).
            if (menuLabel != null)
                btn.OwnerChanged += (s, e) =>
                {
                    // Skips the step when btn has been removed from a strip, or when the caption
                    // already sits in the same strip, so repeated owner changes do not insert it
                    // twice.
                    if (btn.Owner == null || menuLabel.Owner == btn.Owner) return;
                    // Inserting at btn's own index pushes btn one place right, so if btn is at
                    // index 3 the caption takes index 3 and btn moves to 4.
                    var index = btn.Owner.Items.IndexOf(btn);
                    if (index < 0) btn.Owner.Items.Add(menuLabel); else btn.Owner.Items.Insert(index, menuLabel);
                };

            string text = item.Text;
            // A Text equal to Name counts as untranslated. In that case the key is looked up
            // through I18n, using RefMenu if it is set and Name otherwise, with "" as the default.
            // For example, Name "mnuA", Text "mnuA" and no RefMenu give I18n.Get("mnuA", "").
            if (item.Name.Equals(text))
            {
                if (!String.IsNullOrEmpty(item.RefMenu))
                {
                    text = I18n.Get(item.RefMenu, "");
                }
                else
                {
                    text = I18n.Get(item.Name, "");
                }
            }
            btn.Text = text;

            // Only one of these three click handlers is attached, in this order of priority:
            // RefMenu, then OnClick, then OnForm. With RefMenu set, the registered menu opens only
            // if it exists and is not empty; otherwise OnClick runs, if present.
            if (!String.IsNullOrEmpty(item.RefMenu)) // menu reference to sub menu
            {
                btn.Click += (ss, ee) =>
                {
                    MenuInfo _menuInfo = ModuleRegistry.GetMenu(item.RefMenu);
                    if (_menuInfo != null && !_menuInfo.IsEmpty)
                    {
                        _menuInfo.OpenMenu(btn);
                    }
                    else
                    {
                        item.OnClick?.Invoke(btn);
                    }
                };
            }
            else if (item.OnClick != null)
            {
                btn.Click += (s, e) =>
                {
                    item.OnClick?.Invoke(btn);
                };
            }
            else if (item.OnForm != null)
            {
                btn.Click += (ss, ee) => TalriRo.MainUI.OpenMenu(btn, item.OnForm, false);
            }

            // This handler is added on top of whichever one was attached above, so a click runs
            // that handler first and then shows the actions menu. The strip is created in
            // form.Container when there is one, and is reachable from outside only through
            // item.ContextMenu.
            if (item.Actions.Count > 0)
            {
                ContextMenuStrip ctmAction = form.Container != null ? new ContextMenuStrip(form.Container) : new ContextMenuStrip();
                ctmAction.BackColor = Color.Transparent;
                ctmAction.Size = new Size(190, 42);
                ctmAction.ImageScalingSize = new Size(Controls.Panels.SydaraToolstrip.TopMenuIconSize, Controls.Panels.SydaraToolstrip.TopMenuIconSize);
                item.ContextMenu = ctmAction;
                ctmAction.Name = item.Name + "_Slider";

                btn.Click += (s, e) =>
                {
                    // Takes btn's bottom-left corner in the owner strip's coordinates, moves it 19
                    // pixels left (1 - 20) and converts it to screen coordinates. For example,
                    // Left 100 and Bottom 24 give owner point (81,24). The handler relies on btn
                    // having an Owner when it is clicked.
                    var pt = new System.Drawing.Point(btn.Bounds.Left, btn.Bounds.Bottom);
                    int wwm = 1;
                    Point pos = btn.Owner.PointToScreen(new Point(pt.X + wwm - 20, pt.Y));
                    ctmAction.Show(pos);
                };
            }
            return btn;
        }

        /// <summary>
        /// Here OnClick receives the MenuActionItem itself, whereas NewUserMenuItem passes the
        /// created button.
        /// </summary>
        public static IconMenuItem NewIconMenuItem(MenuActionItem menu)
        {
            IconMenuItem subMenu = new IconMenuItem();
            subMenu.IconChar = menu.Icon;
            subMenu.IconColor = Color.FromArgb(0, 122, 204);
            subMenu.IconFont = IconFont.Auto;
            subMenu.IconSize = 32;
            subMenu.Name = menu.Name;
            subMenu.Size = new Size(188, 30);
            subMenu.Text = menu.Text;
            subMenu.Click += (ss, ee) =>
            {
                menu.OnClick?.Invoke(menu);
            };

            return subMenu;
        }

        /// <summary>
        /// Uses a fixed icon and the menu's Title. On click the menu opens anchored to this item;
        /// newName only sets the control name.
        /// </summary>
        public static IconMenuItem NewIconMenuItem(string newName, PrineVo.Menus.MenuInfo menu)
        {
            IconMenuItem subMenu = new IconMenuItem();
            subMenu.IconChar = FontAwesome.Sharp.IconChar.ArrowUpRightFromSquare;
            subMenu.IconColor = Color.FromArgb(0, 122, 204);
            subMenu.IconFont = IconFont.Auto;
            subMenu.IconSize = 32;
            subMenu.Name = newName;
            subMenu.Size = new Size(188, 30);
            subMenu.Text = menu.Title;
            subMenu.Click += (ss, ee) => menu.OpenMenu(subMenu);

            return subMenu;
        }

        /// <summary>
        /// Appends one item per event to ctmMenuMore and never clears its existing items, so
        /// calling it twice lists each event twice. Layout is suspended for the whole loop and
        /// resumed in the finally block, even if enumerating events throws.
        /// </summary>
        public static void LoadMenuMore(Form f, ContextMenuStrip ctmMenuMore, System.Collections.Generic.ICollection<ButtonEvent> events, Func<ActionArgs> buildArg)
        {
            try
            {
                ctmMenuMore.SuspendLayout();
                ctmMenuMore.ImageScalingSize = new System.Drawing.Size(32, 32);

                foreach (var evt in events)
                {
                    // Errors are caught per event, so a failure is logged and the remaining events
                    // are still added.
                    try
                    {
                        var tsiRecalc = new FontAwesome.Sharp.IconMenuItem();
                        tsiRecalc.IconChar = FontAwesome.Sharp.IconChar.CaretRight;
                        tsiRecalc.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
                        tsiRecalc.Name = "btn" + evt.Name;
                        tsiRecalc.Size = new System.Drawing.Size(189, 38);
                        tsiRecalc.Text = evt.Text;
                        if (evt.Action != null)
                        {
                            tsiRecalc.Click += (ss, ee) =>
                            {
                                // buildArg runs at click time rather than when the menu is built,
                                // so each click gets arguments built from the form's current
                                // state.
                                evt.Action?.Invoke(buildArg.Invoke());
                            };
                        }

                        // ActionBC runs on click, only when f is a SydaraFormBaoCao; it is
                        // ignored on other forms.
                        if (evt.ActionBC != null)
                        {
                            var fBaoCao = f as SydaraFormBaoCao;
                            if (fBaoCao != null)
                            {
                                tsiRecalc.Click += (ss, ee) => evt.ActionBC?.Invoke(FormBaoCaoArgs.Form(fBaoCao).Build());
                            }
                        }
                        ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                           tsiRecalc});
                    }
                    catch (Exception ex)
                    {
                        log.Error("LoadMenuMore {0}", ex.Message, ex);
                    }
                }
            }
            finally
            {
                ctmMenuMore.ResumeLayout();
            }
        }

        /// <summary>
        /// If components already holds a strip with this name (StringUtils.IsEqual) that has items,
        /// that strip is returned unchanged and actions is ignored. A named strip with no items is
        /// not reused: a new strip with the same name is created. When components is null, the
        /// lookup yields null and the new strip has no container.
        /// </summary>
        public static ContextMenuStrip AttachContextMenu(Form form, IContainer components, string name, List<ButtonEvent> actions)
        {
            ContextMenuStrip m;
            try
            {
                m = components?.Components.OfType<ContextMenuStrip>().Where(c => StringUtils.IsEqual(c.Name, name)).FirstOrDefault();
                if (m != null && m.Items.Count > 0) return m;
                form.SuspendLayout();
                m = components != null ? new ContextMenuStrip(components) : new ContextMenuStrip();
                m.Name = name;
                m.Size = new Size(190, 80);

                foreach (ButtonEvent action in actions)
                {
                    IconMenuItem icm = new IconMenuItem();
                    icm.ImageScaling = ToolStripItemImageScaling.None;
                    icm.Size = new Size(189, 38);
                    icm.Name = "tlsCtm_" + action.Name;
                    // A null Text falls back to the action's Name.
                    icm.Text = action.Text ?? action.Name;
                    icm.Click += (ss, ee) =>
                    {
                        try
                        {
                            // Shows the wait cursor while the handler runs. The finally block puts
                            // back the default cursor even if the handler throws. The handler
                            // always gets ButtonEvent.Context(null), so it gets no sender control.
                            form.Cursor = Cursors.WaitCursor;
                            action.Handler?.Invoke(ButtonEvent.Context(null));
                        }
                        finally
                        {
                            form.Cursor = Cursors.Default;
                        }
                    };
                    m.Items.Add(icm);
                }
            }
            finally
            {
                form.ResumeLayout();
            }
            return m;
        }
    }
}
