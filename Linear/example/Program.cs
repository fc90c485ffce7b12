/*
 * Builds a form holding one of each LED control: a button that cycles through three colours, a red
 * toggle that starts off, and labelled versions titled Power and Enable. It then runs the form as
 * the application's only window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Linear.Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "Linear LED controls", ClientSize = new Size(240, 150) };

            // Each click moves the LED on to its next colour.
            LEDButton ledButton = new LEDButton { Location = new Point(12, 12), Size = new Size(32, 32) };
            ledButton.AddColorValue(Color.LimeGreen);
            ledButton.AddColorValue(Color.Yellow);
            ledButton.AddColorValue(Color.Red);
            // Selecting index 0 after adding the colours shows the first one; the tests show that
            // an index past the last added colour throws ArgumentOutOfRangeException.
            ledButton.CurrentColorValue = 0;

            // With Value false the toggle draws its Color dimmed; a click turns it on and shows
            // the full colour.
            LEDToggle ledToggle = new LEDToggle { Location = new Point(56, 12), Size = new Size(32, 32), Color = Color.Red, Value = false };

            LabelLEDButton labelButton = new LabelLEDButton { Location = new Point(12, 60), Size = new Size(200, 25), Title = "Power" };
            labelButton.AddColorValue(Color.DodgerBlue);
            labelButton.AddColorValue(Color.Orange);
            labelButton.CurrentColorValue = 0;

            // The labelled controls take the same colour and value settings as the bare LEDs and
            // pass them to the LED they contain.
            LabelLEDToggle labelToggle = new LabelLEDToggle { Location = new Point(12, 100), Size = new Size(200, 25), Title = "Enable", Color = Color.Gold, Value = false };

            form.Controls.AddRange(new Control[] { ledButton, ledToggle, labelButton, labelToggle });
            Application.Run(form);
        }
    }
}
