/*
 * Each test gets a new form at the screen origin. Show adds the control at (20,20), shows the form
 * and pumps its messages, and Mouse sends real pointer events through xdotool at the control's
 * centre in screen coordinates, then pumps again so the control handles them. Drawn renders the
 * control and samples one pixel, so the assertions check both the control's state and what it
 * paints.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Linear;
using Xunit;

// The tests share one X display and these click on it, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shows each control on a form and clicks it with xdotool, as a user does.
public class LinearControlsTests : IDisposable
{
    /// <summary>
    /// A manual start position keeps the form at (0,0) rather than wherever the window system would
    /// place it.
    /// </summary>
    readonly Form form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(200, 60) };

    public void Dispose()
    {
        form.Dispose();
    }

    T Show<T>(T control) where T : Control
    {
        control.Location = new Point(20, 20);
        form.Controls.Add(control);
        form.Show();
        // Pumping lets the form paint and map its window before any pointer events are sent to it.
        Pump();
        return control;
    }

    static void Pump()
    {
        // Twenty rounds of DoEvents with 10 ms sleeps, about 200 ms, let X events arrive and be
        // handled.
        for (int i = 0; i < 20; ++i)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    // Moves the pointer to the control's centre, then does the xdotool actions.
    static void Mouse(Control control, string actions)
    {
        Point centre = control.PointToScreen(new Point(control.Width / 2, control.Height / 2));
        // WaitForExit ensures every xdotool action has been sent before the events are pumped.
        Process.Start("xdotool", "mousemove " + centre.X + " " + centre.Y + " " + actions).WaitForExit();
        Pump();
    }

    static void Click(Control control)
    {
        Mouse(control, "click 1 mousemove 0 0");
    }

    // The colour the LED is filled with, left of its shine.
    static int Drawn(Control led)
    {
        using (Bitmap bitmap = new Bitmap(led.Width, led.Height))
        {
            led.DrawToBitmap(bitmap, new Rectangle(0, 0, led.Width, led.Height));
            // For a 32 by 32 LED this samples pixel (9,16).
            return bitmap.GetPixel(led.Width * 3 / 10, led.Height / 2).ToArgb();
        }
    }

    [Fact]
    public void LEDButtonMovesToTheNextColourValueOnEachClick()
    {
        LEDButton led = Show(new LEDButton { Size = new Size(32, 32) });
        led.AddColorValue(Color.Red);
        led.AddColorValue(Color.Blue);
        led.CurrentColorValue = 0;

        Mouse(led, "mousedown 1");
        // While the button is held, red is drawn as (239,48,48), and the value moves on only on
        // release.
        Assert.Equal(Color.FromArgb(239, 48, 48).ToArgb(), Drawn(led));
        Mouse(led, "mouseup 1");
        Assert.Equal(1, led.CurrentColorValue);
        // With the pointer still over the LED, blue is expected as (64,64,255). Click then moves
        // the pointer to 0,0, so the red that follows is pure.
        Assert.Equal(Color.FromArgb(64, 64, 255).ToArgb(), Drawn(led));
        Click(led);
        // The value wraps from the last colour back to the first.
        Assert.Equal(0, led.CurrentColorValue);
        Assert.Equal(Color.Red.ToArgb(), Drawn(led));
        // With two colours, only indices 0 and 1 are accepted.
        Assert.Throws<ArgumentOutOfRangeException>(() => led.CurrentColorValue = 2);

        led.ReadOnly = true;
        Click(led);
        Assert.Equal(0, led.CurrentColorValue);

        led.ClearColorValues();
        // With no colour values, the LED draws DefaultColor.
        Assert.Equal(led.DefaultColor.ToArgb(), Drawn(led));
    }

    [Fact]
    public void LEDToggleFlipsItsValueAndLightsWhenOn()
    {
        LEDToggle led = Show(new LEDToggle { Size = new Size(32, 32), Color = Color.Red });
        // An off toggle draws red dimmed to (153,102,102).
        int dim = Color.FromArgb(153, 102, 102).ToArgb();
        Assert.Equal(dim, Drawn(led));

        Click(led);
        Assert.True(led.Value);
        Assert.Equal(Color.Red.ToArgb(), Drawn(led));
        Click(led);
        Assert.False(led.Value);
        Assert.Equal(dim, Drawn(led));
    }

    [Fact]
    public void ControlsAreDisposedWithTheirForm()
    {
        // Show moves each control to the same spot; overlap does not matter here.
        Control[] controls = { Show(new LEDButton()), Show(new LEDToggle()), Show(new LabelLEDButton()), Show(new LabelLEDToggle()) };
        form.Dispose();
        // Disposing the form must also dispose the controls inside the LabelLEDButton.
        Assert.All(controls.Concat(controls[2].Controls.Cast<Control>()), control => Assert.True(control.IsDisposed));
    }

    [Fact]
    public void LabelLEDButtonHandsItsPropertiesAndClickToTheLED()
    {
        LabelLEDButton button = Show(new LabelLEDButton { Title = "Power" });
        button.AddColorValue(Color.Red);
        button.AddColorValue(Color.Blue);
        int clicks = 0;
        button.Click += (sender, e) => ++clicks;
        // Single fails the test unless the labelled button holds exactly one LEDButton.
        LEDButton led = button.Controls.OfType<LEDButton>().Single();

        // A click on the inner LED raises the outer control's Click and advances its colour value.
        Click(led);
        Assert.Equal(1, clicks);
        Assert.Equal(1, button.CurrentColorValue);
        Assert.Equal(Color.Blue.ToArgb(), Drawn(led));

        // ReadOnly set on the labelled control must stop the inner LED from advancing.
        button.ReadOnly = true;
        Click(led);
        Assert.Equal(1, button.CurrentColorValue);
    }

    [Fact]
    public void LabelLEDToggleLightsItsLEDWhenClickedOn()
    {
        LabelLEDToggle toggle = Show(new LabelLEDToggle { Title = "Enable", Color = Color.Red, Value = false });
        LEDToggle led = toggle.Controls.OfType<LEDToggle>().Single();

        // Clicking the inner LED must set the outer Value and light the LED.
        Click(led);
        Assert.True(toggle.Value);
        Assert.Equal(Color.Red.ToArgb(), Drawn(led));
    }
}
