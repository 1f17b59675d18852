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
