/*
 * Makes the LED an on/off switch: calcToggleColors stores a dim off shade at index 0 and the
 * chosen color at index 1, and Value picks between them. OnClick flips Value unless ReadOnly; base
 * cycling is switched off so a click changes the index only once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Linear
{
	public class LEDToggle : LEDButton
	{
		private bool val;

		public LEDToggle()
		{
			calcToggleColors(DefaultColor);
			IncrementColorValue = false;
		}

		public Color Color
		{
			get { return DefaultColor; }
			set { calcToggleColors(value); }
		}

		private void calcToggleColors(Color color)
		{
			DefaultColor = color;
			ClearColorValues();
			// Mixes each channel toward gray; LimeGreen (50,205,50) gives (112,143,112).
			int r = (color.R + 512) / 5;
			int g = (color.G + 512) / 5;
			int b = (color.B + 512) / 5;
			AddColorValue(Color.FromArgb(r, g, b));
			AddColorValue(color);
			CurrentColorValue = val ? 1 : 0;
		}

		protected override Color getGradientColor(bool isEnabled)
		{
			return Color.White;
		}

		public bool Value 
		{
			get { return val; }
			set
			{
				val = value;
				CurrentColorValue = val ? 1 : 0;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			if (!ReadOnly)
				Value = !val;
			base.OnClick(e);
		}


	}
}
