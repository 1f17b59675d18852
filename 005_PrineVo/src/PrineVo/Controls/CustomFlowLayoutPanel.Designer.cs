using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Represents a Layout Panel, which dynamically arranges its contents horizontally or vertically.
    /// </summary>
    [ProvideProperty( "FlowBreak", typeof( Control ) )]
    [DefaultProperty( "FlowDirection" )]
    [Docking( DockingBehavior.Ask )]
    [Designer( typeof( System.Windows.Forms.Design.ParentControlDesigner ) ), ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class CustomFlowLayoutPanel : FlowLayoutPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public CustomFlowLayoutPanel()
        {
            InitializeComponent();

            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
