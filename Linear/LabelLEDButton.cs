/*
 * Pairs an LEDButton with a Label to its right and forwards the LED's color, read-only and click
 * members. Click handlers are attached to the LED itself, so clicks on the label do not reach
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Linear
{
	public class LabelLEDButton : UserControl
	{
		private bool isDisposed = false;
		private System.ComponentModel.IContainer components = null;
		private LEDButton led;
		private Label label;

		public LabelLEDButton()
		{
			this.Font = SystemFonts.MessageBoxFont;
			InitializeComponent();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~LabelLEDButton()
		{
			Dispose(false);
		}

		/// <summary>
		/// Base disposal of Controls reaches led a second time, and its own isDisposed flag makes
		/// that call return at once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (isDisposed)
				return;
			if (disposing)
				led.Dispose();
			isDisposed = true;
			base.Dispose(disposing);
		}

		public event EventHandler Click
		{
			add { led.Click += value; }
			remove { led.Click -= value; }
		}

		public string Title
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		public int ColorValueCount
		{
			get { return led.ColorValueCount; }
		}

		public int CurrentColorValue
		{
			get { return led.CurrentColorValue; }
			set { led.CurrentColorValue = value; }
		}

		public Color DefaultColor
		{
			get { return led.DefaultColor; }
			set { led.DefaultColor = value; }
		}

		public bool IncrementColorValue
		{
			get { return led.IncrementColorValue; }
			set { led.IncrementColorValue = value; }
		}

		public bool ReadOnly
		{
			get { return led.ReadOnly; }
			set { led.ReadOnly = value; }
		}

		public int AddColorValue(Color color)
		{
			return led.AddColorValue(color);
		}

		public void ClearColorValues()
		{
			led.ClearColorValues();
		}

		/// <summary>
		/// Keeps the LED square at full height and centers the label 3 pixels to its right; at
		/// height 25 with a 13-pixel label, the LED is 25x25 and the label sits at (28,6).
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			led.Size = new Size(Height, Height);
			label.Location = new Point(Height + 3, (Height - label.Height) / 2);
		}

		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.led = new Linear.LEDButton();
			this.SuspendLayout();
			//
			// label
			//
			this.label.AutoSize = true;
			this.label.Location = new System.Drawing.Point(27, 6);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(91, 13);
			this.label.TabIndex = 1;
			this.label.Text = "LabelLEDButton1";
			//
			// led
			//
			this.led.CurrentColorValue = 0;
			this.led.DefaultColor = System.Drawing.Color.LimeGreen;
			this.led.FlatAppearance.BorderSize = 0;
			this.led.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.led.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.led.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.led.IncrementColorValue = true;
			this.led.Location = new System.Drawing.Point(0, 0);
			this.led.Name = "led";
			this.led.ReadOnly = false;
			this.led.Size = new System.Drawing.Size(24, 24);
			this.led.TabIndex = 0;
			this.led.Text = "ledButton1";
			this.led.UseVisualStyleBackColor = false;
			//
			// LabelLEDButton
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label);
			this.Controls.Add(this.led);
			this.Name = "LabelLEDButton";
			this.Size = new System.Drawing.Size(120, 25);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
