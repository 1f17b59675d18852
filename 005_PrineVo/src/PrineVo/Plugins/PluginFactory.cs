/*
 * Keeps process-wide lists of registered menu plugins and turns the document-menu plugins into
 * items of a form's context menu. Plugins are added through the Add methods and stay registered,
 * since nothing here removes them. LoadFChungTuMenuMore adds one IconMenuItem per registered
 * plugin each time it runs, so calling it twice on the same menu adds the items twice.
 */
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Forms;

namespace PrineVo.Plugins
{
    public static class PluginFactory
    {
        public static List<IBKeMenuPlugin> BKeMenuPlugins { get; private set; } = new List<IBKeMenuPlugin>();

        public static List<IFChungTuMenuMorePlugin> FChungTuMenuMorePlugins { get; private set; } = new List<IFChungTuMenuMorePlugin>();

        public static List<IFBCMenuPlugin> BCMenuPlugins { get; private set; } = new List<IFBCMenuPlugin>();

        public static void AddBKePlugin(IBKeMenuPlugin plugin)
        {
            BKeMenuPlugins.Add(plugin);
        }

        public static void AddBCPlugin(IFBCMenuPlugin plugin)
        {
            BCMenuPlugins.Add(plugin);
        }

        public static void AddMenuMorePlugin(IFChungTuMenuMorePlugin plugin)
        {
            FChungTuMenuMorePlugins.Add(plugin);
        }

        public static void LoadFChungTuMenuMore(Form fct, AdaGrid g, ContextMenuStrip ctmMenuMore)
        {
            try
            {
                fct.SuspendLayout();
                ctmMenuMore.SuspendLayout();
                foreach (var plugin in FChungTuMenuMorePlugins)
                {
                    try
                    {
                        IconMenuItem tsmiMenu = new IconMenuItem();
                        tsmiMenu.IconSize = 24;
                        // The item name is built from the button text passed through
                        // StringUtils.RemoveVietnamese, so two plugins with the same text get the
                        // same name.
                        tsmiMenu.Name = $"tlsMenuMore_{StringUtils.RemoveVietnamese(plugin.ButtonText)}";
                        tsmiMenu.Size = new Size(189, 38);
                        tsmiMenu.Text = plugin.ButtonText;
                        // The handler captures the form, the grid and the plugin, and builds a
                        // fresh FormChungTuArgs on every click.
                        tsmiMenu.Click += (_s, _e) =>
                        {
                            plugin.OnChungTuEvent(FormChungTuArgs.New(fct, g));
                        };

                        ctmMenuMore.Items.AddRange(new IconMenuItem[] { tsmiMenu });
                    }
                    catch (Exception ex)
                    {
                        // A plugin that fails while its item is being built is logged and skipped,
                        // and the remaining plugins are still added.
                        Views.Msg.LogError(ex);
                    }
                }
            }
            finally
            {
                ctmMenuMore.ResumeLayout();
                fct.ResumeLayout();
            }
        }
    }
}
