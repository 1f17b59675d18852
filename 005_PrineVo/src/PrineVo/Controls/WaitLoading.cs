using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using PrineVo.Properties;

namespace PrineVo.Controls
{
    [ToolboxBitmap(typeof(WaitLoading), "load.gif")]
    public class WaitLoading : Control
    {
        [DefaultValue(false)]
        public bool FixedLocation { get; set; } = false;

        private Control bindControl;

        [DefaultValue(48)]
        public int LoadingSize { get => _LoadingSize; set => _LoadingSize = value; }

        /// <summary>
        /// Chains to alpha 125 with the animation shown, then sets a 60×60 size; the picture was
        /// already sized and placed by the chained constructor.
        /// </summary>
        public WaitLoading():this(125, true)
        {
            Size = new Size(60, 60);
        }

        #region Private Field
        private Color bkColor = Color.White;
        private bool isTransparent = true;
        private int alpha = 125;
        private System.ComponentModel.Container components = new System.ComponentModel.Container();
        private int _LoadingSize = 48;

        #endregion

        #region Constructor
        public WaitLoading(int alpha, bool showLoadingImage)
        {
            // With Opaque set the background is not painted first, so OnPaint's fill is all that
            // is drawn.
            SetStyle(ControlStyles.Opaque | ControlStyles.SupportsTransparentBackColor, true);
            Alpha = alpha;
            // Creates the control immediately, before any task code checks InvokeRequired.
            this.CreateControl();
            if (showLoadingImage)
            {
                PictureBox pictureBox = new PictureBox();
                pictureBox.Anchor = AnchorStyles.None;
                pictureBox.BackColor = Color.Transparent;
                pictureBox.Image = Resources.load;
                pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                // Runs only here, so a later change to LoadingSize or Size does not resize or move
                // the picture.
                SizePic(pictureBox);
                Controls.Add(pictureBox);
            }
            Visible = false;
        }

        void SizePic(PictureBox pictureBox  )
        {
            int k = 2;
            // The picture is LoadingSize minus 2 on each side; with the default 48 it is 46
            // square, and in a 60-wide control at the origin its X is 0+2+(60-46)/2 = 9.
            pictureBox.Size = new Size(LoadingSize-k, LoadingSize-k);
            pictureBox.Location = new Point(Location.X + k +(Width - pictureBox.Width) / 2, Location.Y + k + ((Height - pictureBox.Height) / 2));
        }
        #endregion 

        #region Properties

        public Color BkColor
        {
            get
            {
                return bkColor;
            }
            set
            {
                bkColor = value;
                // Also sets BackColor, so the colour is stored twice.
                this.BackColor = bkColor;
            }
        }

        [Category("WaitLoading")]
        [Description("")]
        public bool IsTransparent
        {
            get
            {
                return isTransparent;
            }
            set
            {
                isTransparent = value;
            }
        }

        [Category("WaitLoading")]
        [Description(" ")]
        public int Alpha
        {
            get
            {
                return alpha;
            }
            set
            {
                alpha = value;
                // Repaints at once; IsTransparent has no such call and takes effect on the next
                // paint.
                this.Invalidate();
            }
        }

        [Category("WaitLoading")]
        [Description(" ")]
        public Control BindControl
        {
            get
            {
                return bindControl;
            }
            set
            {
                bindControl = value;
                if (bindControl == null) return;
                // Adds the overlay to the target's child controls; setting null only clears the
                // field and leaves the overlay on its current parent.
                bindControl.Controls.Add(this);
            }
        }
        #endregion

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds an extended window style bit to the creation parameters before the handle
                // is made.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }



        protected override void OnPaint(PaintEventArgs e)
        {
          
                Pen pen; SolidBrush brush;
                if (isTransparent)
                {
                    // Alpha must be between 0 and 255, or FromArgb throws during paint.
                    Color c = Color.FromArgb(Alpha, BkColor);
                    pen = new Pen(c, 0);
                    brush = new SolidBrush(c);
                }
                else
                {
                    pen = new Pen(BkColor, 0);
                    brush = new SolidBrush(BkColor);
                }
                base.OnPaint(e);
                e.Graphics.DrawRectangle(pen, 0, 0, Width, Height);
                e.Graphics.FillRectangle(brush, 0, 0, Width, Height);
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Thực hiện tác vụ
        /// </summary>
        /// <param name="action"></param>
        public void DoTask(Action action)
        {
            // Steps inside the delegate: show the overlay, find the owning form on the control's
            // thread, then run the action on that form's thread when the form needs invoking,
            // otherwise run it directly.
            TalriRo.Utils.Run(() =>
            {
                try
                {
                    ShowLoad();
                    Form parentForm = null;
                    if (InvokeRequired)
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            parentForm = FindForm();
                        }));
                    }
                    else
                    {
                        parentForm = FindForm();
                    }

                    if(parentForm != null && parentForm.InvokeRequired)
                    {
                        parentForm.Invoke(new MethodInvoker(() =>
                        {
                            action();
                        }));
                    }
                    else
                    {
                        action();
                    }
                }
                finally
                {
                    HideLoad();
                }
            });


        }
        public void DoTaskNoInvoke(Action action)
        {
            TalriRo.Utils.Run(() =>
            {
                try
                {
                    ShowLoad();
                    // Unlike DoTask, the action runs unmarshalled inside the Run delegate, so any
                    // UI access it makes has to do its own invoking.
                    action();
                }
                finally
                {
                    HideLoad();
                }
            });


        }

        public void ShowLoad()
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        if (!FixedLocation)
                        {
                            // Centres the overlay, e.g. a 60×60 overlay in a 400×300 parent goes
                            // to (170,120); the Fill dock just after then makes it cover the whole
                            // parent.
                            Location = new Point((Parent.Width - Width) / 2, (Parent.Height - Height) / 2);//设定位置
                        }

                        BringToFront();
                        Dock = DockStyle.Fill;
                        Visible = true;
                        Form form = FindForm();
                        if (form != null)
                        {
                            form.Cursor = Cursors.WaitCursor;
                        }
                    }));
                }
                else
                {
                    if (!FixedLocation)
                    {
                        Location = new Point((Parent.Width - Width) / 2, (Parent.Height - Height) / 2);//设定位置
                    }

                    BringToFront();
                    Dock = DockStyle.Fill;
                    Visible = true;
                    Form form = FindForm();
                    if (form != null)
                    {
                        form.Cursor = Cursors.WaitCursor;
                    }
                }
            }
            catch { }

        }
        public void HideLoad()
        {
            try
            {
                // After disposal there is nothing to hide, and invoking on a disposed control
                // would throw.
                if (this.IsDisposed)
                {
                    return;
                }

                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        SendToBack();
                        // Undocking restores the size the overlay had before ShowLoad filled the
                        // parent.
                        Dock = DockStyle.None;
                        Visible = false;
                        Form form = FindForm();
                        if (form != null)
                        {
                            form.Cursor = Cursors.Default;
                        }
                    }));
                }
                else
                {
                    SendToBack();
                    Dock = DockStyle.None;
                    Visible = false;
                    Form form = FindForm();
                    if (form != null)
                    {
                        form.Cursor = Cursors.Default;
                    }
                }
            }
            catch { }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.White;
            this.Size = new Size(128, 128);
            this.Tag = "N";
            this.Visible = false;
            this.ResumeLayout(false);
        }
    }
}
