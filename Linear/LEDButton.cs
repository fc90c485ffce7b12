/*
 * Draws a Windows Forms button as a round LED, with a gradient bezel, a colored lens with a ring
 * and glow, a shine highlight and a dotted focus box. The lens base color is DefaultColor while
 * the color values list is empty; otherwise it is the entry at CurrentColorValue. calcColors
 * derives the hover and pushed shades from that base color. sizeControl rebuilds the geometry and
 * gradient objects when the control is created or resized, and OnPaint picks the shade from the
 * press and hover state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Linear
{
	public class LEDButton : Button
	{
		private Brush		bezelBrush;
		private Rectangle	bezelRect;
		private int			currentColorValue;
		private List<Color>	colorValues = new List<Color>();
		private Color		defaultColor = Color.LimeGreen;
		private bool		hover;
		private Color		hoverColor;
		private Color		inactiveColor;
		private bool		isDisposed = false;
		private Color		normalColor;
		private Color		pushedColor;
		private bool		readOnly;
		private Pen			ringPen;
		private RectangleF	ringRect;
		private Brush		shineBrush;
		private RectangleF	shineRect;
		private ButtonState	state;
		private int			width;
		private int			height;

		public LEDButton()
		{
			calcColors(defaultColor);
			InitializeComponent();
			IncrementColorValue = true;
		}

		~LEDButton()
		{
			Dispose(false);
		}

		public int ColorValueCount
		{
			get
			{
				if (colorValues == null)
					return 0;
				return colorValues.Count;
			}
		}

		/// <summary>
		/// Setting 0 on an empty list is ignored, which lets LabelLEDButton's designer code assign
		/// 0 before any values are added; any other index at or beyond the count throws.
		/// </summary>
		public int CurrentColorValue
		{
			get { return currentColorValue; }
			set
			{
				if (value < colorValues.Count)
				{
					currentColorValue = value;
					calcColors(colorValues[value]);
					this.Invalidate();
				}
				else
				{
					if (value == 0)
						return;
					else
						throw new ArgumentOutOfRangeException("Color value (index) greater than number of color values");
				}
			}
		}

		public virtual Color DefaultColor
		{
			get { return defaultColor; }
			// Shades are recomputed only when no color values exist, because otherwise the current
			// list entry decides the color.
			set
			{
				defaultColor = value;
				if (colorValues == null || colorValues.Count == 0)
					calcColors(defaultColor);
			}
		}

		public bool IncrementColorValue { get; set; }

		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				// Resetting state to Normal keeps a control made read-only mid-press from staying
				// drawn as pushed, since OnMouseUp returns early once ReadOnly is set.
				readOnly = value;
				state = ButtonState.Normal;
				this.Invalidate();
			}
		}

		public int AddColorValue(Color color)
		{
			// Add the specified color to the collection of values, and return its index.
			int index = colorValues.Count;
			colorValues.Add(color);
			return index;
		}

		public void ClearColorValues()
		{
			colorValues.Clear();
			calcColors(defaultColor);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Hover and pushed shades take 3/4 of each channel plus an offset; LimeGreen (50,205,50)
		/// gives hover (101,217,101) and pushed (85,201,85), and a 255 channel gives 191+64 = 255,
		/// so values stay in range.
		/// </summary>
		protected void calcColors(Color color)
		{
			normalColor = color;
			hoverColor = Color.FromArgb(255, 3 * normalColor.R / 4 + 64, 3 * normalColor.G / 4 + 64, 3 * normalColor.B / 4 + 64);
			inactiveColor = SystemColors.ControlLight;
			pushedColor = Color.FromArgb(255, 3 * normalColor.R / 4 + 48, 3 * normalColor.G / 4 + 48, 3 * normalColor.B / 4 + 48);
		}

		/// <summary>
		/// The isDisposed flag makes repeated calls return at once; the brushes and pen are
		/// released only on explicit disposal, not from the finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (isDisposed)
				return;
			if (disposing)
			{
				if (bezelBrush != null)
					bezelBrush.Dispose();
				if (ringPen != null)
					ringPen.Dispose();
				if (shineBrush != null)
					shineBrush.Dispose();
			}
			isDisposed = true;
			base.Dispose(disposing);
		}

		protected virtual Color getGradientColor(bool isEnabled)
		{
			return isEnabled ? Color.White : Color.LightGray;
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			// Advances cyclically, so index 2 of 3 wraps to 0; lists with fewer than two entries
			// never change. ReadOnly is not consulted here.
			if (IncrementColorValue && colorValues != null && colorValues.Count > 1)
				CurrentColorValue = (currentColorValue + 1) % colorValues.Count;
			base.OnMouseClick(e);
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			// Read-only mode returns before the base call, so the MouseDown event is not raised
			// either; the enter, leave and up handlers do the same.
			if (ReadOnly)
				return;
			state = ButtonState.Pushed;
			this.Invalidate();
			base.OnMouseDown(mevent);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (ReadOnly)
				return;
			hover = true;
			this.Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (ReadOnly)
				return;
			hover = false;
			this.Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			if (ReadOnly)
				return;
			state = ButtonState.Normal;
			this.Invalidate();
			base.OnMouseUp(mevent);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Color fillColor;

			// Pushed uses pushedColor even when disabled; in Normal, a disabled control shows the
			// inactive shade even while hovered.
			switch (state)
			{
				case ButtonState.Normal:
					if (!this.Enabled)
						fillColor = inactiveColor;
					else if (hover)
						fillColor = hoverColor;
					else
						fillColor = normalColor;
					break;

				case ButtonState.Pushed:
					fillColor = pushedColor;
					break;

				default:
					throw new ArgumentOutOfRangeException("Invalid button state");
			}

			Graphics g = e.Graphics;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			using (SolidBrush fillBrush = new SolidBrush(fillColor))
			{
				// The brushes and pen are null until sizeControl runs; exceptions from these draws
				// are caught, so painting still reaches the focus box.
				try
				{
					g.FillEllipse(bezelBrush, bezelRect);
					g.FillEllipse(fillBrush, ringRect);
					g.DrawEllipse(ringPen, ringRect);
					using (Pen glowPen = new Pen(Color.FromArgb(128, fillColor), 2))
						g.DrawEllipse(glowPen, ringRect);
					g.FillEllipse(shineBrush, shineRect);
				}
				catch (Exception) { }
			}

			if (this.Focused)
			{
				g.SmoothingMode = SmoothingMode.None;
				using (Pen focusPen = new Pen(Color.Black))
				{
					focusPen.DashStyle = DashStyle.Dot;
					Rectangle focusRect = this.ClientRectangle;
					focusRect.Inflate(-1, -1);
					g.DrawRectangle(focusPen, focusRect);
				}
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			sizeControl();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			sizeControl();
		}

		private void sizeControl()
		{
			// Leaves a 1-pixel margin and a minimum of 4. For a 24x24 control, width is 22, the
			// bezel is (1,1,22,22), the ring starts at 3.75 with size 16.5, and the shine is at
			// (8.7,7.05) with size 8.25.
			width = Math.Max(4, this.Width - 2);
			height = Math.Max(4, this.Height - 2);
			bezelRect = new Rectangle(1, 1, width, height);
			ringRect = new RectangleF(1 + width * 0.125f, 1 + height * 0.125f, width * 0.75f, height * 0.75f);
			shineRect = new RectangleF(1 + width * 0.35f, 1 + height * 0.275f, width * 0.375f, height * 0.375f);
			// The previous gradient objects are released before they are replaced, because this
			// runs on every resize.
			bezelBrush?.Dispose();
			ringPen?.Dispose();
			shineBrush?.Dispose();
			bezelBrush = new LinearGradientBrush(bezelRect, Color.DimGray, Color.FromArgb(255, 230, 230, 230), -45.0f);
			using (LinearGradientBrush ringBrush = new LinearGradientBrush(bezelRect, Color.FromArgb(255, 230, 230, 230), Color.DimGray, -45.0f))
				ringPen = new Pen(ringBrush, 2);
			shineBrush = new LinearGradientBrush(shineRect, Color.FromArgb(0, 0, 0, 0), Color.FromArgb(160, Color.White), -45.0f);
			this.Invalidate();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// LEDButton
			//
			this.FlatAppearance.BorderSize = 0;
			this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.UseVisualStyleBackColor = false;
			this.ResumeLayout(false);
		}
	}
}
