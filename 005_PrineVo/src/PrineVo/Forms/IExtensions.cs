using PrineVo.Controls;
using PrineVo.Forms;
using System;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    /// <summary>
    /// Same shape as IFBCMenuPlugin, but driven by ActionArgs. The spelling AttachtButton is part
    /// of the contract, so implementers must match it exactly.
    /// </summary>
    public interface IBKeMenuPlugin
    {
        String ButtonText { get; }

        bool AttachtButton(ActionArgs ctx);

        void OnEvent(ActionArgs ctx);
    }

    /// <summary>
    /// Gọi đến form
    /// </summary>
    public interface IFBCMenuPlugin
    {
        /// <summary>
        /// Text của nút
        /// </summary>
        String ButtonText { get; }

        /// <summary>
        /// Đính menu khi mở form
        /// </summary>
        /// <param name="ctx"></param>
        bool AttachtButton(FormBaoCaoArgs ctx);

        /// <summary>
        /// sự kiện bắt từ form menu
        /// </summary>
        /// <param name="ctx"></param>
        void OnEvent(FormBaoCaoArgs ctx);
    }

    /// <summary>
    /// Lets a voucher-menu plugin of the older shape (IFChungTuMenuMorePlugin) run in the plugin
    /// host of the voucher forms: its button text is the menu text, AttachChungTu decides whether
    /// it shows and OnChungTuEvent runs on click.
    /// </summary>
    public sealed class ChungTuMenuPluginAdapter : IFormPlugin<ChungTuPluginContext>
    {
        private readonly IFChungTuMenuMorePlugin plugin;

        public ChungTuMenuPluginAdapter(IFChungTuMenuMorePlugin plugin)
        {
            this.plugin = plugin;
        }

        public string Id => plugin.GetType().FullName;
        public string Text => plugin.ButtonText;
        public bool CanAttach(ChungTuPluginContext context) => plugin.AttachChungTu(Args(context));
        public void Execute(ChungTuPluginContext context) => plugin.OnChungTuEvent(Args(context));

        private static FormChungTuArgs Args(ChungTuPluginContext context) => FormChungTuArgs.New(context.Form, context.Grid as AdaGrid);

        /// <summary>The plugins wrapped for the host; null stays null (no plugins).</summary>
        public static System.Collections.Generic.IEnumerable<IFormPlugin<ChungTuPluginContext>> Wrap(System.Collections.Generic.IEnumerable<IFChungTuMenuMorePlugin> plugins)
        {
            if (plugins == null) return null;
            var list = new System.Collections.Generic.List<IFormPlugin<ChungTuPluginContext>>();
            foreach (var p in plugins)
            {
                if (p != null) list.Add(new ChungTuMenuPluginAdapter(p));
            }
            return list;
        }
    }

    public interface IFChungTuMenuMorePlugin
    {
        String ButtonText { get; }

        /// <summary>
        /// Named AttachChungTu here, not AttachtButton. OnKeyDown also receives the form and its
        /// grid.
        /// </summary>
        bool AttachChungTu(FormChungTuArgs fct);

        void OnChungTuEvent(FormChungTuArgs ctx);

        /// <summary>
        /// Xử lý mã thêm mã
        /// </summary>
        /// <param name="f"></param>
        /// <param name="g"></param>
        /// <param name="e"></param>
        void OnKeyDown(Form f, AdaGrid g, KeyEventArgs e);
    }
}
