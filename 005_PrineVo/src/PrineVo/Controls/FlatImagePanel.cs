/*
 * Shows a background image under a translucent color wash, with a border drawn by FlatGraphics.
 * FlatOpacity keeps a 0 to 100 percentage and derives the alpha byte used in OnPaint. Unless
 * Customizable is set, the wash color is replaced by the global secondary color once the window
 * handle exists.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace PrineVo.Controls
{
	public class FlatImagePanel : System.Windows.Forms.Panel
	{
		private int flatOpacity;
		private int flatAlpha;
		private Color flatBackgroundColor;
		private int flatPadding;
		private bool customizable = false;

		public FlatImagePanel()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			BackgroundImageLayout = ImageLayout.Stretch;
			TabStop = false;
			Size = new Size(250, 250);
			FlatOpacity = 50;
			FlatBackgroundColor = Color.MediumSlateBlue;
		}

		[Category("Sydara")]
		public bool Customizable
		{
			get { return customizable; }
			set { customizable = value; }
		}

		[Category("Sydara")]
		public int FlatOpacity
		{
			get { return flatOpacity; }
			set
			{
				// Values outside 0 to 100 are dropped with no change; 50 gives 0.5 * 255 = 127.5,
				// which Convert.ToInt32 rounds to the even 128.
				if (value < 0 || value > 100) return;
				else
				{
					flatOpacity = value;
					flatAlpha = Convert.ToInt32((flatOpacity / 100.0) * 255);
					// Repaints only in the designer; at run time the new value shows on the next
					// repaint.
					if (DesignMode) Invalidate(false);
				}
			}
		}

		[Category("Sydara")]
		public Color FlatBackgroundColor
		{
			get { return flatBackgroundColor; }
			set
			{
				flatBackgroundColor = value;
				if (DesignMode) Invalidate(false);
			}
		}

		[Category("Sydara")]
		public Image FlatBackgroundImage
		{
			get { return BackgroundImage; }
			set { BackgroundImage = value; }
		}

		[Category("Sydara")]
		public ImageLayout FlatImageLayout
		{
			get { return BackgroundImageLayout; }
			set { BackgroundImageLayout = value; }
		}

		[Category("Sydara")]
		public int FlatPadding
		{
			get { return flatPadding; }
			set
			{
				flatPadding = value;
				Invalidate();
			}
		}

		private void ApplyColor()
		{
			if (customizable) return;

			// Writes the field directly, so no repaint is requested here.
			flatBackgroundColor = FlatGlobalLayout.SecondaryColor;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			ApplyColor();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			var graph = e.Graphics;

			// Fills the whole client area over the base background image, then passes flatPadding
			// to the same border routine the grid uses.
			using (var overlayBrush = new SolidBrush(Color.FromArgb(flatAlpha, flatBackgroundColor)))
			{
				graph.FillRectangle(overlayBrush, ClientRectangle);
				FlatGraphics.DrawBorder(this, flatPadding, graph);
			}
		}
	}
}
