/*
 * A Metro-styled tool strip that collects SydaraToolstripItem definitions by name and turns them
 * into ToolStripButtons when Start is called. AddItem only fills the private dictionary. Start,
 * marshalled to the UI thread when needed, builds one button per entry, preceded by a caption
 * button when the entry has a Label. Each button runs OnClick, opens OnForm through MainUtil.Load,
 * or pops up a context menu of sub-actions and sub-forms. UpdateText later changes the caption of
 * a built item found by name.
 */
using TalriRo;
using PrineVo.Controls.Panel.Model;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static MetroFramework.Drawing.MetroPaint;

namespace PrineVo.Controls.Panel
{
    public class SydaraToolstrip : MetroToolStrip
    {
        public TextImageRelation TextImageRelation { get; set; } = TextImageRelation.ImageAboveText;
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.TopCenter;
        public ToolStripItemImageScaling ImageScaling { get; set; } = ToolStripItemImageScaling.None;
        /// <summary>
        /// Keyed by Name, so a later AddItem with the same name replaces the earlier one. Only the
        /// entries present when Start runs become buttons.
        /// </summary>
        private IDictionary<string, SydaraToolstripItem> ActionItem = new Dictionary<string, SydaraToolstripItem>();
        /// <summary>
        /// UseCustomForeColor is false here, so BuildMenuItem colors button text LightBlue unless
        /// the flag is set later.
        /// </summary>
        public SydaraToolstrip(IContainer Container) : base(Container)
        {
            BackColor = MetroFramework.MetroColors.Blue;
            UseCustomBackColor = false;
            UseCustomForeColor = false;
            UseStyleColors = true;
            Theme = MetroFramework.MetroThemeStyle.Light;
        }

        public void AddItem(SydaraToolstripItem item)
        {
            this.ActionItem[item.Name] = item;
        }

        /// <summary>
        /// Called with three strings, AddItem binds to this overload; with two strings it binds to
        /// the image overload below.
        /// </summary>
        public void AddItem(string name, string label, string text, Action<object> action = null)
        {
            SydaraToolstripItem item = new SydaraToolstripItem { Name = name, Label = label, Text = text, OnClick = action };
            this.ActionItem[name] = item;
        }

        public void AddItem(string name, string text, Image image = null, Action<object> action = null)
        {
            SydaraToolstripItem item = new SydaraToolstripItem { Name = name, Text = text, Image = image, OnClick = action };
            this.ActionItem[name] = item;
        }

        /// <summary>
        /// Items.Find searches nested items as well and uses the first match. An unknown name
        /// changes nothing but still repaints. Any exception is logged rather than thrown.
        /// </summary>
        public void UpdateText(string name, string text)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        var item = this.Items.Find(name, true).FirstOrDefault();
                        if (item != null) item.Text = text;
                        this.Invalidate();
                    }));
                }
                else
                {
                    var item = this.Items.Find(name, true).FirstOrDefault();
                    if (item != null)
                    {
                        item.Text = text;
                    }
                    this.Invalidate();
                }
            } 
            catch(Exception ex)
            {
                Views.Msg.LogError(ex);
            }
        }

        /// <summary>
        /// Invoke runs StartInternal on the UI thread, because ToolStrip items must be added there.
        /// </summary>
        public void Start()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.StartInternal();
                }));
            }
            else
            {
                this.StartInternal();
            }
        }

        private void StartInternal()
        {
            // With nothing registered, no layout suspension happens and no buttons are built.
            if (this.ActionItem.Count <= 0) return;


            // Suspends layout so that all the additions lay out once, at ResumeLayout.
            this.SuspendLayout();
            var source = this.FindForm();
            foreach (var item in this.ActionItem.Values)
            {
                try
                {
                    // A failure is logged and only that entry is skipped; if its Label button was
                    // already added, it stays. The returned button is not kept.
                    var btn = this.BuildMenuItem(source, item);
                }
                catch (Exception ex)
                {
                    Views.Msg.LogError(ex);
                }
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Builds the optional Label button and then the main button, and adds both to Items in
        /// that order. form comes from FindForm and supplies the context menu's container.
        /// </summary>
        private ToolStripButton BuildMenuItem(Form form, SydaraToolstripItem item)
        {
            // The back color follows the strip's Metro Style.
            var styleBgColor = GetStyleColor(this.Style);
            var styleFrColor = MetroFramework.MetroColors.LightBlue;
            if (this.UseCustomForeColor) styleFrColor = this.ForeColor;
            //Label
            if (!string.IsNullOrEmpty(item.Label))
            {
                // Named with the suffix _Label so that UpdateText and the menu placement below can
                // tell it apart from the main button.
                var lbl = new ToolStripButton()
                {
                    BackColor = styleBgColor,
                    ForeColor = this.ForeColor,
                    ImageTransparentColor = Color.White,
                    Margin = new Padding(0, 1, 2, 0),
                    MergeAction = MergeAction.Append,
                    Name = item.Name + "_Label",
                    Size = new System.Drawing.Size(98, 24),
                    Text = item.Label
                };

                this.Items.Add(lbl);
            }

            ToolStripButton btn = new ToolStripButton()
            {
                ImageTransparentColor = Color.White,
                Margin = new Padding(5, 0, 10, 0),
                MergeAction = MergeAction.Append,
                Size = new Size(98, 24),
                ImageAlign = ContentAlignment.TopCenter,
                TextAlign = ContentAlignment.MiddleLeft,
                TextImageRelation = this.TextImageRelation,
                ImageScaling = this.ImageScaling,
                BackColor = styleBgColor,
                ForeColor = styleFrColor,
                Name = item.Name,
                Text = item.Text,
            };

            if (btn.Image == null)
            {
                btn.Image = item.Image;
            }
            // When OnClick is set, a non-null OnForm still takes precedence inside the handler. A
            // sub-menu is built only when both OnClick and OnForm are null and at least one
            // sub-entry exists.
            if (item.OnClick != null)
            {
                btn.Click += (s, e) =>
                {
                    if (item.OnForm != null)
                        MainUtil.Load(btn, item.OnForm, false);
                    else
                        item.OnClick?.Invoke(btn);
                };
            }
            else if (item.OnForm != null)
            {
                btn.Click += (ss, ee) => MainUtil.Load(btn, item.OnForm, false);
            }
            else if (item.Actions.Count > 0 || item.ActionForms.Count > 0)
            {
                //Slider
                var ctmAction = new MetroContextMenu(form.Container);
                ctmAction.BackColor = Color.White;
                ctmAction.Size = new Size(190, 42);
                // Sub-actions come first, then sub-forms, each in dictionary order. Each
                // sub-action receives the clicked menu item as its argument.
                foreach (var act in item.Actions)
                {
                    var mnu = new ToolStripMenuItem(act.Key, item.ChildImage, (ss, ee) =>
                    {
                        act.Value?.Invoke(ss);
                    });
                    mnu.ImageScaling = ToolStripItemImageScaling.None;
                    ctmAction.Items.Add(mnu);
                }
                foreach (var act in item.ActionForms)
                {
                    var mnuItem = new ToolStripMenuItem(act.Key, item.ChildImage);
                    mnuItem.Click += (ss, ee) => MainUtil.Load(mnuItem, act.Value, false);
                    mnuItem.ImageScaling = ToolStripItemImageScaling.None;
                    ctmAction.Items.Add(mnuItem);
                }
                ctmAction.Name = item.Name + "_Slider";
                // Places the menu under the button by adding up the widths of the displayed items
                // before it, starting from 1. For example, with a label of width 98 and one
                // earlier button of width 98, xOffset is 197 and the menu opens at screen X plus
                // 177. If no displayed item matches the name, the widths of all of them are
                // summed.
                btn.Click += (s, e) =>
                {
                    var point = new Point(0, btn.Height);
                    var fp = this.PointToScreen(new Point(0, btn.Bounds.Bottom));
                    int xOffset = 1;
                    for (var i = 0; i < this.DisplayedItems.Count; i++)
                    {
                        if (this.DisplayedItems[i].Name.Equals(btn.Name)) break;
                        xOffset += this.DisplayedItems[i].Width;
                    }

                    point = new Point(fp.X + xOffset - 20, fp.Y);
                    ctmAction.Show(point);
                };
            }
            // Added after its Label button, so the caption sits just before the button.
            this.Items.Add(btn);
            return btn;
        }

    }
}
