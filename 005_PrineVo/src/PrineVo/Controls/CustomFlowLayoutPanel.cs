/*
 * Subclasses FlowLayoutPanel so it paints flicker-free: the constructor switches on double
 * buffering and user painting, and the components container made in InitializeComponent is
 * released in Dispose.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrineVo.Controls
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ProvideProperty("FlowBreak", typeof(Control))]
    [DefaultProperty("FlowDirection")]
    [Docking(DockingBehavior.Ask)]
    [Designer(typeof(ParentControlDesigner))]
    public class CustomFlowLayoutPanel : FlowLayoutPanel
    {
        private IContainer components = null;
        public CustomFlowLayoutPanel()
        {
            InitializeComponent();

            this.DoubleBuffered = true;    // Bật double buffer để tránh nhấp nháy
            // AllPaintingInWmPaint skips the separate background erase, and ResizeRedraw repaints
            // the whole panel on every resize.
            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true
            );
            // Applies the changed style bits to a handle that may already exist.
            this.UpdateStyles();
        }
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, never from the
            // finalizer path.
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
