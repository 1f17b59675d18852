/*
 * A MetroUserControl panel whose title bar holds two arrow buttons that both call Toggle. Toggle
 * passes SlideDirection, IsCollapsed, 500 and KeepLocation to the SlideTo extension, stores the
 * returned flag as IsCollapsed and raises BeforeClose when it is true. The Resize handler keeps
 * the header row sized to the panel's width.
 */
using FontAwesome.Sharp;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls.Panels
{
    [Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner))]
    public partial class SydaraSlider : MetroUserControl
    {
        public SydaraSlider()
        {
            InitializeComponent();

            // The panel starts hidden and behind its siblings; it appears only through a later
            // SlideTo call.
            Visible = false;
            SendToBack();

        }

        public string Title
        {
            get
            {
                return lblTitle.Text;
            }
            set
            {
                lblTitle.Text = value;
                this.Invalidate();
            }
        }
        [DefaultValue(false)]
        public bool HideButtonLeft { get; set; } = false;
        [DefaultValue(false)]
        public bool HideButtonRight { get; set; } = false;
       

        [DefaultValue(false)]
        public bool KeepLocation { get; set; } = false;

        [DefaultValue(SlideDirection.LeftToRight)]
        public SlideDirection SlideDirection { get; set; } = SlideDirection.LeftToRight;

        [DefaultValue(true)]
        public bool IsCollapsed { get; set; } = true;

        /// <summary>
        /// The Hide flags only ever hide the buttons here; a false flag never shows a button again.
        /// </summary>
        public void Toggle()
        {
            if (HideButtonLeft) { btnClose.Visible = !HideButtonLeft; }
            if (HideButtonRight) { btnCloseRight.Visible = !HideButtonRight; }
            IsCollapsed = this.SlideTo(SlideDirection, IsCollapsed, 500, KeepLocation);
            // BeforeClose is raised after the slide has already run, and with null event args.
            if (IsCollapsed) { BeforeClose?.Invoke(this, null); }
        }
        /// <summary>
        /// Runs the same slide as Toggle but only returns the flag, leaving IsCollapsed,
        /// BeforeClose and button visibility as they were.
        /// </summary>
        public bool hide()
        {
            return this.SlideTo(SlideDirection, IsCollapsed, 500, KeepLocation);
        }
        public event EventHandler BeforeClose;

        public List<MetroLink> Items
        {
            get
            {
                // find a flow layout panel in the main control

                var pnlName = "flpMainActionPanel";

                // find flow layout panels
                var pnls = this.Controls.OfType<FlowLayoutPanel>();

                // exclude the flow layout panels whose name isn't pnlName and get the first element
                var pnl = pnls.Where(c => pnlName.Equals(c.Name)).FirstOrDefault();

                // Only direct children are searched, so a panel nested deeper is not found and the
                // result is empty.
                if (pnl == null)
                {
                    return new List<MetroLink>();
                }

                return pnl.Controls.OfType<MetroLink>().ToList();


            }
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            Toggle();
        }

        private void SydaraSlider_Load(object sender, EventArgs e)
        {

        }

        private void btnCloseRight_Click(object sender, EventArgs e)
        {
            Toggle();
        }

        /// <summary>
        /// With Width 340, btnCloseRight (42 wide) moves to X 298 and lblTitle gets 340 - 39 - 42 =
        /// 259, while its X stays at 47.
        /// </summary>
        private void SydaraSlider_Resize(object sender, EventArgs e)
        {
            // change the location of btnCloseRight based on resize event
            btnCloseRight.Location = new System.Drawing.Point(this.Width - btnCloseRight.Width, btnClose.Location.Y);

            // change lblTitle width
            lblTitle.Width = this.Width - btnClose.Width - btnCloseRight.Width;

            // change the width of lblBorderLineTop
            lblBorderLineTop.Width = this.Width;

            // call invalidate to repaint the control
            this.Invalidate();

        }
    }
}
