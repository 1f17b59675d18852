/*
 * Restyles a WinForms DataGridView as a flat grid with fixed header and row styles, and keeps its
 * colors and rounded border in step with the global theme. The constructor builds the cell styles
 * and hooks both built-in scroll bars. At run time each resize re-applies theme colors through the
 * Flat* properties unless Customizable is set. Each paint draws the border over the grid, but only
 * once a scroll has ended. Most Flat* properties forward to the base grid's own style objects, so
 * designer values and ApplyColor write to the same place.
 */
using PrineVo;
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo.Controls
{
	public class FlatDataGridView : DataGridView
	{
		/// <summary>
		/// When true, ApplyColor returns at once, so colors set through the properties are not
		/// overwritten by the theme on resize.
		/// </summary>
		private bool customizable = false;
		/// <summary>
		/// Gates FlatAlternativeRowBackColor: while false its setter is ignored and ApplyColor
		/// takes the non-alternating branch.
		/// </summary>
		private bool flatUseAlternativeRowBackColor = false;
		private int flatBorerRadius;
		/// <summary>
		/// False while a scroll is in progress; OnPaint skips the border then, and the EndScroll
		/// event sets it back and repaints.
		/// </summary>
		private bool endScroll = true;

		public FlatDataGridView()
		{
			// Controls Settings
			AllowUserToResizeRows = false;
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			BackgroundColor = FlatColors.LightItemBackground;
			BorderStyle = BorderStyle.None;
			CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			EnableHeadersVisualStyles = false;
			GridColor = Color.FromArgb(224, 224, 224);
			ReadOnly = false;
			RightToLeft = RightToLeft.No;
			Size = new Size(450, 250);

			//ColumnHeadersDefaultCellStyle
			var ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle();
			ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			ColumnHeadersDefaultCellStyle.BackColor = Color.MediumPurple;
			ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
			ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
			ColumnHeadersDefaultCellStyle.Padding = new Padding(15, 0, 0, 0);
			this.ColumnHeadersDefaultCellStyle = ColumnHeadersDefaultCellStyle;
			ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			ColumnHeadersHeight = 40;

			//RowHeadersDefaultCellStyle
			var RowHeadersDefaultCellStyle = new DataGridViewCellStyle();
			RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			RowHeadersDefaultCellStyle.BackColor = Color.WhiteSmoke;
			RowHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			RowHeadersDefaultCellStyle.ForeColor = Color.White;
			RowHeadersDefaultCellStyle.SelectionBackColor = Color.FromArgb(213, 199, 241);
			RowHeadersDefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
			RowHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
			this.RowHeadersDefaultCellStyle = RowHeadersDefaultCellStyle;
			RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			RowHeadersWidth = 30;
			// Row headers are styled but hidden, so their back and fore colors only show if
			// RowHeadersVisible is turned on.
			RowHeadersVisible = false;

			//RowsDefaultCellStyle
			var RowsDefaultCellStyle = new DataGridViewCellStyle();
			RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			RowsDefaultCellStyle.BackColor = FlatColors.LightItemBackground;
			RowsDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			RowsDefaultCellStyle.ForeColor = Color.Gray;
			RowsDefaultCellStyle.Padding = new Padding(15, 0, 0, 0);
			RowsDefaultCellStyle.SelectionBackColor = Color.FromArgb(232, 225, 247);
			RowsDefaultCellStyle.SelectionForeColor = Color.Gray;
			this.RowsDefaultCellStyle = RowsDefaultCellStyle;

			RowTemplate.Height = 40;

			// Goes through the property so the grid is invalidated and repainted with the new
			// radius.
			FlatBorderRadius = 13;

			// Finds the grid's own scroll bar children; First throws if either kind is absent from
			// Controls.
			HScrollBar hstScrollBar = Controls.OfType<HScrollBar>().First();
			VScrollBar vstScrollBar = Controls.OfType<VScrollBar>().First();
			// Both bars share one handler, so endScroll reflects whichever bar scrolled last.
			hstScrollBar.Scroll += new ScrollEventHandler(OnScrollEvent);
			vstScrollBar.Scroll += new ScrollEventHandler(OnScrollEvent);
		}

		[Category("Sydara")]
		public int FlatHeadersHeight
		{
			get { return ColumnHeadersHeight; }
			set
			{
				// Auto-resize is disabled before the height is set; values under 40 are raised, so
				// 25 becomes 40 while 60 stays 60.
				ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

				if (value < 40) ColumnHeadersHeight = 40;
				else ColumnHeadersHeight = value;
			}
		}

		[Category("Sydara")]
		public DataGridViewAutoSizeColumnsMode FlatAutoSizeColumnsMode
		{
			get { return AutoSizeColumnsMode; }
			set { AutoSizeColumnsMode = value; }
		}

		[Category("Sydara")]
		public bool Customizable
		{
			get { return customizable; }
			set { customizable = value; }
		}

		[Category("Sydara")]
		public Color FlatColumnHeadersBackColor
		{
			get { return ColumnHeadersDefaultCellStyle.BackColor; }
			set { ColumnHeadersDefaultCellStyle.BackColor = value; }
		}

		[Category("Sydara")]
		public Color FlatColumnHeadersForeColor
		{
			get { return ColumnHeadersDefaultCellStyle.ForeColor; }
			set { ColumnHeadersDefaultCellStyle.ForeColor = value; }
		}

		[Category("Sydara")]
		public Font FlatColumnHeadersFont
		{
			get { return ColumnHeadersDefaultCellStyle.Font; }
			set { ColumnHeadersDefaultCellStyle.Font = value; }
		}

		[Category("Sydara")]
		public Color FlatRowHeadersBackColor
		{
			get { return RowHeadersDefaultCellStyle.BackColor; }
			set { RowHeadersDefaultCellStyle.BackColor = value; }
		}

		[Category("Sydara")]
		public Color FlatRowHeadersSelectionBackColor
		{
			get { return RowHeadersDefaultCellStyle.SelectionBackColor; }
			set
			{
				// One color drives both row header and cell selection backgrounds, so ApplyColor's
				// choice here also sets the highlighted row color.
				RowHeadersDefaultCellStyle.SelectionBackColor = value;
				RowsDefaultCellStyle.SelectionBackColor = value;
			}
		}

		[Category("Sydara")]
		public Color FlatDefaultCellBackColor
		{
			get { return RowsDefaultCellStyle.BackColor; }
			set { RowsDefaultCellStyle.BackColor = value; }
		}

		[Category("Sydara")]
		public bool FlatUseAlternativeRowBackColor
		{
			get { return flatUseAlternativeRowBackColor; }
			set
			{
				flatUseAlternativeRowBackColor = value;

				// Turning the option off resets the alternating color to Color.Empty, so rows fall
				// back to the default cell background.
				if (!value) AlternatingRowsDefaultCellStyle.BackColor = Color.Empty;
			}
		}

		[Category("Sydara")]
		public Color FlatAlternativeRowBackColor
		{
			get { return AlternatingRowsDefaultCellStyle.BackColor; }
			set
			{
				// Ignored while FlatUseAlternativeRowBackColor is false; that flag must be set
				// first or the value is lost.
				if (!flatUseAlternativeRowBackColor) return;
				else AlternatingRowsDefaultCellStyle.BackColor = value;
			}
		}

		[Category("Sydara")]
		public Color FlatCellForeColor
		{
			get { return RowsDefaultCellStyle.ForeColor; }
			set { RowsDefaultCellStyle.ForeColor = value; }
		}

		[Category("Sydara")]
		public Color FlatCellSelectionForeColor
		{
			get { return RowsDefaultCellStyle.SelectionForeColor; }
			set { RowsDefaultCellStyle.SelectionForeColor = value; }
		}

		[Category("Sydara")]
		public int FlatRowHeight
		{
			get { return RowTemplate.Height; }
			// Changes the template, which the grid uses for rows added afterwards.
			set { RowTemplate.Height = value; }
		}

		[Category("Sydara")]
		public Color FlatBackgroundColor
		{
			get { return BackgroundColor; }
			set { BackgroundColor = value; }
		}

		[Category("Sydara")]
		public int FlatBorderRadius
		{
			get { return flatBorerRadius; }
			set
			{
				// Stored, then invalidated so OnPaint redraws the border with the new radius.
				flatBorerRadius = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Maps the global theme onto the grid by calling the Flat* setters, so their side effects
		/// apply too, such as one color feeding both selection backgrounds.
		/// </summary>
		private void ApplyColor()
		{
			if (customizable) return;

			// Any theme other than Dark takes the light branch.
			if (FlatGlobalLayout.Theme == FlatTheme.Dark)
			{
				FlatBackgroundColor = FlatColors.DarkItemBackground;
				FlatDefaultCellBackColor = FlatColors.DarkItemBackground;
				FlatColumnHeadersBackColor = FlatColors.DarkActiveBackground;
				FlatColumnHeadersForeColor = Color.Gainsboro;
				FlatCellForeColor = FlatGlobalLayout.PrimaryTextColor;
				GridColor = FlatGlobalLayout.BackgroundColor;

				// With alternating rows, alternate rows get a lightened dark shade and selected
				// text turns white; without, selection uses that shade and keeps the normal text
				// color.
				if (flatUseAlternativeRowBackColor)
				{
					FlatAlternativeRowBackColor = ColorsConverter.Lighten(FlatColors.DarkActiveBackground, 5);
					FlatRowHeadersSelectionBackColor = ColorsConverter.Lighten(FlatGlobalLayout.SecondaryColor, 30);
					FlatCellSelectionForeColor = Color.White;
				}
				else
				{
					FlatRowHeadersSelectionBackColor = ColorsConverter.Lighten(FlatColors.DarkActiveBackground, 5);
					FlatCellSelectionForeColor = FlatGlobalLayout.PrimaryTextColor;
				}
			}
			else
			{
				FlatBackgroundColor = FlatColors.LightItemBackground;
				FlatDefaultCellBackColor = FlatColors.LightItemBackground;
				FlatColumnHeadersBackColor = FlatGlobalLayout.SecondaryColor;
				FlatColumnHeadersForeColor = Color.WhiteSmoke;
				FlatCellForeColor = FlatGlobalLayout.TextColor;
				GridColor = Color.Gainsboro;

				// Light theme derives the alternate row and selection colors from the secondary
				// color, lightened by 80 and 40 through ColorsConverter.Lighten.
				if (flatUseAlternativeRowBackColor)
				{
					FlatAlternativeRowBackColor = ColorsConverter.Lighten(FlatGlobalLayout.SecondaryColor, 80);
					FlatRowHeadersSelectionBackColor = ColorsConverter.Lighten(FlatGlobalLayout.SecondaryColor, 40);
					FlatCellSelectionForeColor = Color.White;
				}
				else
				{
					FlatRowHeadersSelectionBackColor = ColorsConverter.Lighten(FlatGlobalLayout.SecondaryColor, 80);
					FlatCellSelectionForeColor = FlatGlobalLayout.TextColor;
				}
			}
		}

		private void OnScrollEvent(object sender, ScrollEventArgs e)
		{
			// Only the end of a scroll marks it finished and forces a repaint, so the border
			// skipped during scrolling is drawn again.
			if (e.Type == ScrollEventType.EndScroll)
			{
				endScroll = true;
				Invalidate();
			}
			else endScroll = false;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Theme colors are re-applied on every resize at run time but left as set while in the
			// designer.
			if (!DesignMode) ApplyColor();

			// Re-checks the header height floor in case it was lowered after construction, going
			// through the setter that clamps to 40.
			if (ColumnHeadersHeight < 40) FlatHeadersHeight = 40;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// While scrolling, only the base grid is painted; the border returns with the repaint
			// triggered from OnScrollEvent.
			if (!endScroll) return;
			// Drawn after base.OnPaint so the border sits on top of the cells.
			FlatGraphics.DrawBorder(this, flatBorerRadius, e.Graphics);
		}
	}
}
