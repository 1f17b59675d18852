using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo.Forms
{
    /// <summary>
    /// Lets the menu plugins (IBKeMenuPlugin, IFBCMenuPlugin, IFChungTuMenuMorePlugin) run in a PluginHost: the button
    /// text is the menu text, AttachtButton decides CanAttach and OnEvent is the action. The id is
    /// the plugin's type name, so one plugin class gives one menu item.
    /// </summary>
    public static class MenuPluginAdapters
    {
        public static IEnumerable<IFormPlugin<ActionArgs>> AsFormPlugins(this IEnumerable<IBKeMenuPlugin> plugins)
        {
            return plugins?.Where(p => p != null)
                .Select(p => (IFormPlugin<ActionArgs>)new MenuPlugin<ActionArgs>(p.GetType().FullName, () => p.ButtonText, p.AttachtButton, p.OnEvent));
        }

        public static IEnumerable<IFormPlugin<FormBaoCaoArgs>> AsFormPlugins(this IEnumerable<IFBCMenuPlugin> plugins)
        {
            return plugins?.Where(p => p != null)
                .Select(p => (IFormPlugin<FormBaoCaoArgs>)new MenuPlugin<FormBaoCaoArgs>(p.GetType().FullName, () => p.ButtonText, p.AttachtButton, p.OnEvent));
        }

        /// <summary>
        /// Voucher-menu plugins: AttachChungTu decides CanAttach and OnChungTuEvent is the action,
        /// both given the voucher form and its grid.
        /// </summary>
        public static IEnumerable<IFormPlugin<ChungTuPluginContext>> AsFormPlugins(this IEnumerable<IFChungTuMenuMorePlugin> plugins)
        {
            return plugins?.Where(p => p != null)
                .Select(p => (IFormPlugin<ChungTuPluginContext>)new MenuPlugin<ChungTuPluginContext>(p.GetType().FullName, () => p.ButtonText,
                    c => p.AttachChungTu(FormChungTuArgs.New(c.Form, c.Grid as AdaGrid)), c => p.OnChungTuEvent(FormChungTuArgs.New(c.Form, c.Grid as AdaGrid))));
        }

        private sealed class MenuPlugin<TContext> : IFormPlugin<TContext>
        {
            private readonly Func<string> text;
            private readonly Func<TContext, bool> canAttach;
            private readonly Action<TContext> execute;

            public MenuPlugin(string id, Func<string> text, Func<TContext, bool> canAttach, Action<TContext> execute)
            {
                Id = id;
                this.text = text;
                this.canAttach = canAttach;
                this.execute = execute;
            }

            public string Id { get; }

            public string Text => text();

            public bool CanAttach(TContext context) => canAttach(context);

            public void Execute(TContext context) => execute(context);
        }
    }
}
