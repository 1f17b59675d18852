/*
 * A FlowLayoutPanel that switches on double buffering and user painting in its constructor, so the
 * panel draws off-screen, repaints whole on resize and paints only in WM_PAINT, which cuts flicker
 * while child controls move. It owns a component container that InitializeComponent creates and
 * Dispose releases.
 */
using PrineVo.Controls;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    [DefaultProperty("FlowDirection")]
    [ProvideProperty("FlowBreak", typeof(Control))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner))]
    [Docking(DockingBehavior.Ask)]
    public class CustomFlowLayoutPanel : FlowLayoutPanel
    {

        private System.ComponentModel.IContainer components = null;

        public CustomFlowLayoutPanel()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer,
            true);
            // UpdateStyles pushes the style bits just set onto the existing window handle, so they
            // apply without waiting for the handle to be recreated.
            UpdateStyles();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
