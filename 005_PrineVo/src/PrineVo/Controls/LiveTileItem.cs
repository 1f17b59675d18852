/*
 * Builds a list-style tile from an avatar link and a text tile that highlights on hover and raises
 * a single TileClick event for clicks anywhere on it. Mouse enter and leave handlers on the
 * control and on both children set the control's colours and the text tile's MouseState.
 * OnPaintBackground reads that state to fill the background. ActiveSelected forces the Hover
 * state, which is drawn as a rounded path from RoundedRectangleF. The colour fields are statics,
 * so every tile shares the same selected and normal colours.
 */
using static PrineVo.Views;
using PrineVo.Properties;
using TalriRo;
using MetroSet_UI.Enums;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    [DefaultEvent("TileClick")]
    public partial class LiveTileItem : UserControl
    {
        /// <summary>
        /// Shared by every tile: each construction advances it, and once it reaches the colour map
        /// count it wraps to 1, so with a count of 5 successive tiles get 1, 2, 3, 4, 1; with a
        /// count of 0 or 1 it stays at 1.
        /// </summary>
        static int i=0;
        /// <summary>
        /// Corner radius for the hover shape, fixed at 4 by the constructor.
        /// </summary>
        readonly int radius;
        RoundedRectangleF roundedRect;

        #region Variables
        /// <summary>
        /// These apply to the UserControl itself through DrawEnter and DrawLeave; tileText keeps
        /// its own designer colours for its states.
        /// </summary>
        static Color SelectedBackGroundColor = Color.FromArgb(224, 224, 224);
        static Color SelectedTextColor = Color.FromArgb(29, 29, 41);

        static Color NormalBackGroundColor = Color.White;
        static Color NormalTextColor = Color.FromArgb(51, 51, 51);
        #endregion
        #region Properties

        /// <summary>
        /// Forwards to the text tile, so the label shown is the control's Text.
        /// </summary>
        public override string Text { get => tileText.Text; set => tileText.Text = value; }
        bool _ActiveSelected;
        public MetroFramework.Controls.MetroLink LinkIcon => linkAvatar;
        public MetroSet_UI.Controls.MetroSetTile LinkText => tileText;
        #endregion
        #region Events

        public event EventHandler TileClick;

        #endregion Events

        #region Constructor

        public LiveTileItem()
        {
            // Must run first, because every later line touches linkAvatar or tileText.
            InitializeComponent();
            i++;
            if (!(i < GlobalEnv.Colors.MapColor.Count))
            {
                i = 1;
            }
            linkAvatar.Image = Resources.white_circle_Layout;
            linkAvatar.NoFocusImage = Resources.white_circle_Layout;
            // A failure while turning off the tile border is logged and construction continues.
            try
            {
                tileText.DrawBorder = false;
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }

            radius = 4;

            // Built from the designer size at construction; OnPaintBackground rebuilds it on each
            // paint, so resizing is picked up.
            roundedRect = new RoundedRectangleF(Width, Height, radius, 0, 0);
        }

        #endregion Constructor
        #region Methods

        #region EventControl

        /// <summary>
        /// The control, the avatar and the text tile all route their clicks here; with no
        /// subscribers nothing happens.
        /// </summary>
        protected virtual void OnTileClick()
        {
            TileClick?.Invoke(this, EventArgs.Empty);
        }

        private void TileText_Click(object sender, EventArgs e)
        {
            OnTileClick();
        }

        #endregion EventControl
        #region EventUser

        private void DrawEnter()
        {
            BackColor = SelectedBackGroundColor;
            ForeColor = SelectedTextColor;
        }

        private void DrawLeave()
        {
            // Moving from the control onto one of its children also raises MouseLeave; the bounds
            // checks, in client coordinates, keep the highlight while the pointer is still over a
            // child.
            bool IsInIcon = linkAvatar.Bounds.Contains(PointToClient(Control.MousePosition));
            bool IsinText = tileText.Bounds.Contains(PointToClient(Control.MousePosition));
            if (IsInIcon || IsinText)
            {
                return;
            }

            BackColor = NormalBackGroundColor;
            ForeColor = NormalTextColor;
        }

        public bool ActiveSelected
        {
            get => _ActiveSelected;
            set
            {
                _ActiveSelected = value;

                // OnPaintBackground forces Hover while selected, so deselecting has to put the
                // text tile back to Normal or it would stay highlighted.
                if (!value)
                {
                    tileText.MouseState = MouseMode.Normal;
                }

                // Passing true repaints the children too, so the text tile redraws in its new
                // state.
                Invalidate(true);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics gr = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, Width, Height);

            // Recreated on each paint so the path matches the current Width and Height.
            roundedRect = new RoundedRectangleF(Width, Height, radius, 0, 0);

            // This write persists on tileText, which is why the ActiveSelected setter resets it
            // when cleared.
            if (ActiveSelected)
            {
                tileText.MouseState = MouseMode.Hover;
            }

            switch (tileText.MouseState)
            {
                case MouseMode.Normal:



                    using (SolidBrush br = new SolidBrush(tileText.NormalColor))
                    {
                        gr.FillRectangle(br, rect);
                    }

                    break;

                case MouseMode.Hover:
                    Cursor = Cursors.Hand;

                    // Both gradient stops are the same HoverColor, so this is a flat fill; only
                    // the Hover state uses the rounded path, and the other states fill the whole
                    // rectangle.
                    using (LinearGradientBrush br = new LinearGradientBrush(rect, tileText.HoverColor, tileText.HoverColor, 90))
                    {
                        gr.FillPath(br, roundedRect.Path);
                    }

                    break;

                case MouseMode.Pressed:
                    using (SolidBrush br = new SolidBrush(tileText.PressColor))
                    {
                        gr.FillRectangle(br, rect);
                    }

                    break;

                case MouseMode.Disabled:
                    using (SolidBrush br = new SolidBrush(tileText.DisabledBackColor))
                    {
                        gr.FillRectangle(br, rect);
                    }

                    break;

                default:
                    // Any MouseMode value without a case above ends painting with an exception.
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion EventUser

        #region Mouse
        /// <summary>
        /// Refresh repaints the text tile at once instead of waiting for a queued paint.
        /// </summary>
        private void LiveTileItem_MouseEnter(object sender, EventArgs e)
        {
            DrawEnter();
            tileText.MouseState = MouseMode.Hover;
            tileText.Refresh();
        }

        private void LiveTileItem_MouseLeave(object sender, EventArgs e)
        {
            DrawLeave();
            tileText.MouseState = MouseMode.Normal;
            tileText.Refresh();
        }

        private void TileText_MouseEnter(object sender, EventArgs e)
        {
            DrawEnter();
            Invalidate();
        }

        private void TileText_MouseLeave(object sender, EventArgs e)
        {
            DrawLeave();
            Invalidate();
        }

        /// <summary>
        /// Hovering the avatar changes only the text tile's state; the control's colours stay as
        /// they are.
        /// </summary>
        private void LinkAvatar_MouseEnter(object sender, EventArgs e)
        {
            tileText.MouseState = MouseMode.Hover;
            Invalidate();
        }

        private void LinkAvatar_MouseLeave(object sender, EventArgs e)
        {
            tileText.MouseState = MouseMode.Normal;
            Invalidate();
        }
        #endregion Mouse

        private void LiveTileItem_Click(object sender, EventArgs e)
        {
            OnTileClick();
        }

        private void LinkAvatar_Click(object sender, EventArgs e)
        {
            OnTileClick();
        }
        #endregion Methods
    }

    /// <summary>
    /// Holds a GraphicsPath for a rectangle with rounded corners, built once by the constructor
    /// from the given size, radius and offset.
    /// </summary>
    public class RoundedRectangleF
    {
        #region Fields
        private Point location;
        private float radius;
        private GraphicsPath grPath;

        float x=0;
        float y=0;
        float width;
        float height;
        #endregion

        #region Constructor

        /// <summary>
        /// gets Rounded Rect GraphicsPath
        /// </summary>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        /// <param name="radius">radius of arc</param>
        public RoundedRectangleF(float width, float height, float radius,float x=0, float y=0)
        {
            location = new Point(0, 0);
            this.radius = radius;
            this.x = x;
            this.y = y;
            this.width = width;
            this.height= height;
            grPath = new GraphicsPath();
            

            // A zero or negative radius produces a plain rectangle.
            if (radius <= 0.0F)
            {
                grPath.AddRectangle(new RectangleF(x, y, width, height));
            }
            else
            {
                // Each corner box is 2r square; for a 356×53 tile with radius 4, the top-left box
                // is (0,0,8,8) and the bottom-right box is (347,44,8,8), because 356-8-1=347 and
                // 53-8-1=44.
                RectangleF TopLeftCorner = new RectangleF(x, y, radius * 2, radius * 2);
                RectangleF TopRightCorner = new RectangleF(width - (radius) * 2 - 1, x, radius * 2, radius * 2);
                RectangleF BottomLeftCorner = new RectangleF(x, height - (radius) * 2 - 1, radius * 2, radius * 2);
                RectangleF BottomRightCorner = new RectangleF(width - (radius) * 2 - 1, height - (radius) * 2 - 1, radius * 2, radius * 2);

                // The arcs run clockwise from top-left, each sweeping 90 degrees.
                grPath.AddArc(TopLeftCorner, 180, 90);
                grPath.AddArc(TopRightCorner, 270, 90);
                grPath.AddArc(BottomRightCorner, 0, 90);
                grPath.AddArc(BottomLeftCorner, 90, 90);

                // Closing the figure joins the arcs with straight edges to form the sides.
                grPath.CloseAllFigures();
            }
        }
        /// <summary>
        /// Leaves Path null and Rect zero-sized.
        /// </summary>
        public RoundedRectangleF()
        {
        }

        #endregion Constructor
        #region Properties

        public GraphicsPath Path
        {
            get
            {
                return grPath;
            }
        }

        public RectangleF Rect
        {
            get
            {
                return new RectangleF(x, y, width, height);
            }
        }

        /// <summary>
        /// Setting Radius only stores the value; the Path built by the constructor keeps its
        /// original corners.
        /// </summary>
        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        #endregion Properties
    }


}
