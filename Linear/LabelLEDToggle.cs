/*
 * Uses the same layout and disposal as LabelLEDButton, but wraps an LEDToggle and exposes its
 * Color and Value, with Click handlers attached to the LED.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Linear
{
	public class LabelLEDToggle : UserControl
	{
		private bool isDisposed = false;
		private System.ComponentModel.IContainer components = null;
		private LEDToggle led;
		private Label label;

		public LabelLEDToggle()
		{
			this.Font = SystemFonts.MessageBoxFont;
			InitializeComponent();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~LabelLEDToggle()
		{
			Dispose(false);
		}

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

		public Color Color
		{
			get { return led.Color; }
			set { led.Color = value; }
		}

		public bool Value
		{
			get { return led.Value; }
			set { led.Value = value; }
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			led.Size = new Size(Height, Height);
			label.Location = new Point(Height + 3, (Height - label.Height) / 2);
		}

		/// <summary>
		/// Setting led.DefaultColor after Color only stores the value, since the list already holds
		/// two entries; Value = false then selects the off shade. led and label exist before Size
		/// is set, because setting Size calls OnResize, which positions them.
		/// </summary>
		private void InitializeComponent()
		{
			this.led = new Linear.LEDToggle();
			this.label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// led
			//
			this.led.Color = System.Drawing.Color.LimeGreen;
			this.led.CurrentColorValue = 0;
			this.led.DefaultColor = System.Drawing.Color.LimeGreen;
			this.led.FlatAppearance.BorderSize = 0;
			this.led.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.led.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.led.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.led.IncrementColorValue = false;
			this.led.Location = new System.Drawing.Point(0, 0);
			this.led.Name = "led";
			this.led.ReadOnly = false;
			this.led.Size = new System.Drawing.Size(24, 24);
			this.led.TabIndex = 0;
			this.led.Text = "ledButton1";
			this.led.UseVisualStyleBackColor = false;
			this.led.Value = false;
			//
			// label
			//
			this.label.AutoSize = true;
			this.label.Location = new System.Drawing.Point(27, 6);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(93, 13);
			this.label.TabIndex = 1;
			this.label.Text = "LabelLEDToggle1";
			//
			// LabelLEDToggle
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label);
			this.Controls.Add(this.led);
			this.Name = "LabelLEDToggle";
			this.Size = new System.Drawing.Size(120, 25);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
