using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Display2DControls;
using DisplayInterfaces;
using Xunit;

// The controls share one display connection: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Display2DControls.Tests
{
    /// <summary>
    /// Joins the controls as a program does, and reads the pixels that they draw.
    /// A curve control of 200 x 100 pixels with its default limits (0 to 100, 1 to 0)
    /// puts the value (x, y) at the pixel (2x, 100 - 100y).
    /// </summary>
    public static class TestDisplay
    {
        /// <summary>
        /// With default limits of 0 to 100 across and 1 to 0 down, one x unit is 2 pixels and 0.01
        /// in y is 1 pixel.
        /// </summary>
        public const int Width = 200;
        public const int Height = 100;

        /// <summary>
        /// A curve control, with its factory, on a shown form.
        /// </summary>
        public static KeyedCurveControl NewCurveControl()
        {
            Form form = new Form();
            // The form is 100 pixels larger each way so the whole control fits.
            form.ClientSize = new Size(Width + 100, Height + 100);
            KeyedCurveControl control = new KeyedCurveControl();
            control.Size = new Size(Width, Height);
            form.Controls.Add(control);
            form.Show();
            control.CurveFactory = new CurveFactory();
            return control;
        }

        /// <summary>
        /// Text, tics and axis line get distinct colours on white, so tests can tell each part by
        /// its pixels.
        /// </summary>
        public static AxisControl NewAxis(DisplayAxisTypes Type, DisplayAxisStyles Style, int AxisWidth, int AxisHeight)
        {
            AxisControl axis = new AxisControl();
            axis.AxisFactory = new AxisFactory();
            axis.AxisType = Type;
            axis.AxisStyle = Style;
            axis.Size = new Size(AxisWidth, AxisHeight);
            axis.BackColor = Color.White;
            axis.TextColor = Color.Green;
            axis.TicColor = Color.Red;
            axis.AxisColor = Color.Blue;
            // Different tic heights let minor and major tics be told apart by length.
            axis.MinorTicHeight = 3;
            axis.MajorTicHeight = 6;
            return axis;
        }

        /// <summary>
        /// Continuous data: the values at x = 0, 1, 2, ...
        /// </summary>
        public static GeneralContinuousDataVector Vector(string Title, params double[] Values)
        {
            GeneralContinuousDataVector vector = new GeneralContinuousDataVector();
            vector.Title = Title;
            vector.SetData(0, 1, Values);
            return vector;
        }

        /// <summary>
        /// Continuous data holding one value at x = 0 to 100.
        /// </summary>
        public static GeneralContinuousDataVector Flat(string Title, double Value)
        {
            // The 101 values cover x = 0 to 100 inclusive, so a flat curve spans the full default
            // width.
            double[] values = new double[101];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Value;
            }
            return Vector(Title, values);
        }

        /// <summary>
        /// Adds curves holding 0.2, 0.4, 0.6 ... and returns their vectors.
        /// </summary>
        public static GeneralContinuousDataVector[] AddFlatCurves(CurveControl Control, int Count)
        {
            GeneralContinuousDataVector[] vectors = new GeneralContinuousDataVector[Count];
            for (int i = 0; i < Count; i++)
            {
                // Curve i holds 0.2 * (i + 1). Curve 0 lands on row 100 - 20 = 80 and curve 1 on
                // row 60. A sixth curve, at 1.2, lies above the top.
                vectors[i] = Flat("curve " + i, 0.2 * (i + 1));
                Control.AddData(vectors[i]);
            }
            return vectors;
        }

        public static Bitmap Render(CurveControl Control, bool DrawControls)
        {
            // The image has the fixed test size, not the control's own size.
            Bitmap image = new Bitmap(Width, Height);
            using (Graphics dc = Graphics.FromImage(image))
            {
                dc.Clear(Color.White);
                Control.Draw(dc, true, DrawControls);
            }
            return image;
        }

        public static Bitmap Render(AxisControl Axis)
        {
            Bitmap image = new Bitmap(Axis.Width, Axis.Height);
            using (Graphics dc = Graphics.FromImage(image))
            {
                dc.Clear(Color.White);
                Axis.Draw(dc);
            }
            return image;
        }

        public static bool Same(Color Expected, Color Actual)
        {
            // Color equality also compares names, so a named colour would never equal a pixel read
            // back. ARGB values are compared instead.
            return Expected.ToArgb() == Actual.ToArgb();
        }

        public static void AssertPixel(Color Expected, Bitmap Image, int X, int Y)
        {
            Assert.True(Same(Expected, Image.GetPixel(X, Y)), "pixel " + X + "," + Y + " is " + Image.GetPixel(X, Y) + ", not " + Expected);
        }

        /// <summary>
        /// The positions along a line of pixels at which pixels of the colour start.
        /// </summary>
        public static List<int> Runs(Bitmap Image, Color Wanted, bool AlongRow, int Line)
        {
            List<int> starts = new List<int>();
            int length = AlongRow ? Image.Width : Image.Height;
            bool inside = false;
            // A start is recorded only where a match follows a non-match or the line's start.
            // Matches at 3, 4, 5 and 9 give [3, 9]; no match gives an empty list.
            for (int i = 0; i < length; i++)
            {
                Color pixel = AlongRow ? Image.GetPixel(i, Line) : Image.GetPixel(Line, i);
                bool match = Same(Wanted, pixel);
                if (match && !inside)
                {
                    starts.Add(i);
                }
                inside = match;
            }
            return starts;
        }

        /// <summary>
        /// True if a pixel of the rectangle is near the colour (text is drawn smoothed).
        /// </summary>
        public static bool HasColor(Bitmap Image, Rectangle Area, Color Wanted)
        {
            // The area is clipped to the image, so an area wholly outside gives false.
            for (int x = Math.Max(Area.Left, 0); x < Math.Min(Area.Right, Image.Width); x++)
            {
                for (int y = Math.Max(Area.Top, 0); y < Math.Min(Area.Bottom, Image.Height); y++)
                {
                    Color pixel = Image.GetPixel(x, y);
                    // Channel differences summing under 120 count as near, so smoothed edges still
                    // match; alpha is ignored. Green (0,128,0) against (40,160,40) sums 112.
                    if (Math.Abs(pixel.R - Wanted.R) + Math.Abs(pixel.G - Wanted.G) + Math.Abs(pixel.B - Wanted.B) < 120)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True if the rectangle holds text of the axes' text colour.
        /// </summary>
        public static bool HasText(Bitmap Image, Rectangle Area)
        {
            return HasColor(Image, Area, Color.Green);
        }

        public static MouseEventArgs Mouse(int X, int Y)
        {
            // Left button, one click, no wheel movement.
            return new MouseEventArgs(MouseButtons.Left, 1, X, Y, 0);
        }
    }

    /// <summary>
    /// A program's curve control that takes key presses and double clicks from the test
    /// the way the framework hands them to the control.
    /// </summary>
    public class KeyedCurveControl : CurveControl
    {
        public void Press(Keys Key)
        {
            // OnKeyDown is protected, so only a subclass can pass a key in.
            OnKeyDown(new KeyEventArgs(Key));
        }

        public void DoubleClickAt(int X, int Y)
        {
            bool used;
            // Down and up come before the double click, in the order the framework raises them.
            // Whether the control used them is not checked.
            MouseDownEvent(TestDisplay.Mouse(X, Y), null, out used);
            MouseUpEvent(TestDisplay.Mouse(X, Y), null, out used);
            OnDoubleClick(TestDisplay.Mouse(X, Y));
        }
    }
}
