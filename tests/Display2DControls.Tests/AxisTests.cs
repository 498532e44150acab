/*
 * Checks the axis plug-ins by drawing them into bitmaps and reading the pixels back: tics are
 * drawn in red and found as red runs, and text is looked for in chosen rectangles. Expected tic
 * positions come from a linear map of each value between First and Last onto the axis length, and
 * are matched to the measured runs within one pixel. The tests cover the range and titles that a
 * curve control passes to its axes, drawing at an offset Location, zero and very narrow ranges, an
 * unknown style, the title fallback, the minimum size, significant digits and the time axis
 * labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using DataVectorBaseItems;
using DataVectorInterfaces;
using DisplayInterfaces;
using Xunit;

namespace Display2DControls.Tests
{
    public class AxisTests
    {
        /// <summary>
        /// The pixels along the axis at which the major tics (longer than the minor ones) stand.
        /// </summary>
        private static List<int> MajorTics(AxisControl Axis)
        {
            // Horizontal axes are sampled along row 5, and vertical ones along the column five
            // pixels in from the right side, so a tic is counted only if it reaches that line; the
            // test relies on the longer major tics reaching it and the minor ones not.
            Bitmap image = TestDisplay.Render(Axis);
            return Axis.AxisType == DisplayAxisTypes.Horizontal
                ? TestDisplay.Runs(image, Color.Red, true, 5)
                : TestDisplay.Runs(image, Color.Red, false, Axis.Width - 5);
        }

        /// <summary>
        /// Where the values stand along an axis of the given pixel length from First to Last.
        /// </summary>
        private static IEnumerable<double> At(AxisControl Axis, params double[] Values)
        {
            bool vertical = Axis.AxisType != DisplayAxisTypes.Horizontal;
            int length = vertical ? Axis.Height : Axis.Width;
            // This is a linear map from value to pixel: on a 200-pixel horizontal axis from -5 to
            // 5, the value 0 gives (0 + 5) / 10 * 200 = 100. Vertical positions are counted from
            // the top, so they are turned round and the bottom end is clamped onto the last row:
            // on a 100-pixel axis from -2 to 2, the value -2 gives 0, then 100 - 0 = 100, clamped
            // to 99, and the value 2 gives 0.
            return Values.Select(value => (value - Axis.First) / (Axis.Last - Axis.First) * length)
                .Select(position => vertical ? Math.Min(length - position, length - 1) : position);
        }

        private static void AssertNear(IEnumerable<double> Expected, List<int> Actual)
        {
            // Counts are compared first because Zip stops at the shorter list, which would
            // otherwise let extra or missing tics pass.
            Assert.Equal(Expected.Count(), Actual.Count);
            // Expected positions are sorted ascending and paired with Actual in the order it is
            // given, so Actual must already be ascending; each tic may be one pixel off either
            // way.
            foreach (var pair in Expected.OrderBy(position => position).Zip(Actual, (expected, actual) => new { expected, actual }))
            {
                Assert.InRange(pair.actual, pair.expected - 1, pair.expected + 1);
            }
        }

        [Fact]
        public void AxesDrawTheRangeAndTitlesThatTheCurveControlPassesOn()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            AxisControl xAxis = TestDisplay.NewAxis(DisplayAxisTypes.Horizontal, DisplayAxisStyles.Linear, 200, 40);
            AxisControl yAxis = TestDisplay.NewAxis(DisplayAxisTypes.Vertical, DisplayAxisStyles.Linear, 60, 100);
            control.XAxis = xAxis;
            control.YAxis = yAxis;
            GeneralContinuousDataVector vector = TestDisplay.Flat("flat", 0.5);
            IVectorAxis unit;
            vector.GetAxisByType(DimensionTypes.TimeVector, out unit);
            // The X axis title is taken from the long unit text of the vector's time axis, while
            // the Y title "Amplitude" is expected without being set in this test.
            unit.AxisUnitTextLong = "Seconds";
            control.AddData(vector);

            // SetLimits takes left, right, top and bottom, and the Y axis receives the bottom as
            // First and the top as Last, so top 2 and bottom -2 become First -2 and Last 2.
            control.SetLimits(-5, 5, 2, -2);

            Assert.Equal(new[] { -5.0, 5, -2, 2 }, new[] { xAxis.First, xAxis.Last, yAxis.First, yAxis.Last });
            Assert.Equal("Seconds", xAxis.AxisTitleLong);
            Assert.Equal("Amplitude", yAxis.AxisTitleLong);
            AssertNear(At(xAxis, -4, -2, 0, 2, 4), MajorTics(xAxis));
            Bitmap xImage = TestDisplay.Render(xAxis);
            // The value 0 lies at pixel 100 of the 200-pixel axis, so its label is looked for in
            // columns 95 to 104 just below the tics, and the title in the band of rows starting at
            // 26, beneath the labels.
            Assert.True(TestDisplay.HasText(xImage, new Rectangle(95, 8, 10, 14)), "label 0 under its tic");
            Assert.True(TestDisplay.HasText(xImage, new Rectangle(80, 26, 40, 14)), "title under the labels");
            AssertNear(At(yAxis, -2, 0, 2), MajorTics(yAxis));
            Assert.True(TestDisplay.HasText(TestDisplay.Render(yAxis), new Rectangle(0, 30, 12, 40)), "turned title");
        }

        [Fact]
        public void AxesDrawnAwayFromTheOriginKeepTheirTicsLabelsAndTitleInTheirArea()
        {
            AxisControl xAxis = TestDisplay.NewAxis(DisplayAxisTypes.Horizontal, DisplayAxisStyles.Linear, 200, 40);
            xAxis.First = 0;
            xAxis.Last = 10;
            AxisControl rightAxis = TestDisplay.NewAxis(DisplayAxisTypes.RightVertical, DisplayAxisStyles.Linear, 80, 200);
            rightAxis.First = 0;
            rightAxis.Last = 1;
            List<int> tics = MajorTics(xAxis);
            // Tic positions are measured with the axis at the origin first; once Location is moved
            // 100 columns, every tic must fall exactly 100 columns further right, so the axis
            // draws relative to its Location and not to the origin of the Graphics.
            xAxis.Location = new Point(100, 0);
            rightAxis.Location = new Point(100, 0);

            Bitmap image = new Bitmap(300, 200);
            using (Graphics dc = Graphics.FromImage(image))
            {
                dc.Clear(Color.White);
                xAxis.Draw(dc);
            }
            Assert.Equal(tics.Select(x => x + 100), TestDisplay.Runs(image, Color.Red, true, 5));

            using (Graphics dc = Graphics.FromImage(image))
            {
                dc.Clear(Color.White);
                rightAxis.Draw(dc);
            }
            // For a right-hand axis placed at column 100, nothing may appear in columns 0 to 109,
            // the labels must fall in columns 110 to 149, and the title in the band from column
            // 160.
            Assert.False(TestDisplay.HasText(image, new Rectangle(0, 0, 110, 200)), "text left of the axis or over its tics");
            Assert.True(TestDisplay.HasText(image, new Rectangle(110, 0, 40, 200)), "labels right of the tics");
            Assert.True(TestDisplay.HasText(image, new Rectangle(160, 60, 20, 80)), "title along the right edge");
        }

        [Fact]
        public void AnAxisOfOneValueSpreadsAroundIt()
        {
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Horizontal, DisplayAxisStyles.Linear, 200, 40);
            // With First equal to Last the span is zero, yet at least three major tics must still
            // be drawn, spread around that single value.
            axis.First = 0;
            axis.Last = 0;

            Assert.True(MajorTics(axis).Count >= 3);
        }

        [Fact]
        public void AVerticalAxisOverANarrowRangeOfLargeValuesStillDraws()
        {
            foreach (DisplayAxisStyles style in new[] { DisplayAxisStyles.Linear, DisplayAxisStyles.Log })
            {
                foreach (DisplayAxisTypes type in new[] { DisplayAxisTypes.Vertical, DisplayAxisTypes.RightVertical })
                {
                    AxisControl axis = TestDisplay.NewAxis(type, style, 60, 200);
                    // This is a span of 1 on values near ten million, tried for both the linear
                    // and log styles and for both vertical sides.
                    axis.First = 1e7;
                    axis.Last = 1e7 + 1;

                    // Drawing runs on its own thread, so a draw that never returns shows up as a
                    // failed Join after 30 seconds instead of stalling the run; IsBackground keeps
                    // such a thread from holding the process open.
                    Thread drawing = new Thread(() => TestDisplay.Render(axis));
                    drawing.IsBackground = true;
                    drawing.Start();
                    Assert.True(drawing.Join(TimeSpan.FromSeconds(30)), style + " " + type + " axis still drawing");
                }
            }
        }

        [Fact]
        public void AxesMadeInAContainerOrClonedDrawAndMeasureLikeTheOriginal()
        {
            Container container = new Container();
            // Axes built with the Container constructors must draw, and red tic pixels anywhere in
            // the 200 by 40 image prove that each of the three did.
            foreach (IAxisInterface axis in new IAxisInterface[] { new LinearAxis(container), new LogAxis(container), new TimeAxis(container) })
            {
                axis.AxisType = DisplayAxisTypes.Horizontal;
                axis.Width = 200;
                axis.Height = 40;
                axis.First = 0;
                axis.Last = 100;
                axis.TicColor = Color.Red;
                Bitmap image = new Bitmap(200, 40);
                using (Graphics dc = Graphics.FromImage(image))
                {
                    dc.Clear(Color.White);
                    axis.Draw(dc);
                }
                Assert.True(TestDisplay.HasColor(image, new Rectangle(0, 0, 200, 40), Color.Red), axis.GetType().Name);
            }

            // Only the linear and log axes are cloned here; with a 20-point font and a long
            // MaximumSizeText set on the original, the clone must report the same minimum width
            // and height, so CloneTo has to carry both settings over.
            foreach (IAxisInterface axis in new IAxisInterface[] { new LinearAxis(), new LogAxis() })
            {
                axis.AxisType = DisplayAxisTypes.Vertical;
                axis.AxisFont = new Font(FontFamily.GenericSansSerif, 20);
                ((IAxisInterfaceSize)axis).MaximumSizeText = "-1234567890.000";
                IAxisInterface clone;
                axis.CloneTo(out clone);
                int width, height, cloneWidth, cloneHeight;
                using (Graphics dc = Graphics.FromImage(new Bitmap(10, 10)))
                {
                    axis.GetMinimumSize(dc, out width, out height);
                    clone.GetMinimumSize(dc, out cloneWidth, out cloneHeight);
                }
                Assert.Equal(new[] { width, height }, new[] { cloneWidth, cloneHeight });
            }
        }

        [Fact]
        public void LinearAxisLabelsANegativeToPositiveRangeAtItsValues()
        {
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Vertical, DisplayAxisStyles.Linear, 60, 200);
            axis.First = -5;
            axis.Last = 5;

            AssertNear(At(axis, -4, -2, 0, 2, 4), MajorTics(axis));
            Bitmap image = TestDisplay.Render(axis);
            // On a 200-pixel vertical axis from -5 to 5, the value 0 lies at row 100, and its
            // label is looked for left of the tics, in columns 30 to 53 and rows 95 to 104.
            Assert.True(TestDisplay.HasText(image, new Rectangle(30, 95, 24, 10)), "label 0 beside its tic");
        }

        [Fact]
        public void LogAxisLabelsItsRangeInStepsOfAPowerOfTen()
        {
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Vertical, DisplayAxisStyles.Log, 80, 300);
            axis.First = 0;
            axis.Last = 1000;

            // Eleven major tics are expected, one at each hundred from 0 to 1000, placed by the
            // same linear map that At uses: 30 pixels apart on this 300-pixel axis.
            AssertNear(At(axis, 0, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000), MajorTics(axis));
        }

        [Fact]
        public void AHorizontalAxisWhoseStyleNoPluginServesDrawsNothing()
        {
            // Style 99 matches no member of the enum, and the axis must then draw no red at all.
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Horizontal, (DisplayAxisStyles)99, 200, 40);

            Bitmap image = TestDisplay.Render(axis);

            Assert.False(TestDisplay.HasColor(image, new Rectangle(0, 0, 200, 40), Color.Red));
        }

        [Fact]
        public void AxisTitleFallsBackToTheShortTitleWhereTheLongOneDoesNotFit()
        {
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Horizontal, DisplayAxisStyles.Linear, 200, 40);
            axis.AxisTitleShort = "t";
            axis.AxisTitleLong = "A long title that is wider than the axis itself";

            Bitmap image = TestDisplay.Render(axis);

            // The long title is wider than the 200-pixel axis, so only the one-letter short title
            // is expected, centred in columns 95 to 104 of the title band, with nothing in the
            // first 90 columns.
            Assert.True(TestDisplay.HasText(image, new Rectangle(95, 26, 10, 14)));
            Assert.False(TestDisplay.HasText(image, new Rectangle(0, 26, 90, 14)));
        }

        [Fact]
        public void MinimumSizeFollowsTheMaximumSizeTextAndTheTitle()
        {
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Vertical, DisplayAxisStyles.Linear, 60, 200);
            int width, height, longWidth, longHeight, untitledWidth;

            Assert.True(axis.GetMinimumSize(out width, out height));
            axis.MaximumSizeText = "-1234567890.000";
            axis.GetMinimumSize(out longWidth, out longHeight);
            axis.ShowAxisTitle = false;
            // Here height is overwritten by the untitled measurement, so the later check
            // longHeight > height - 1 means that the height with the long text is at least the
            // untitled height.
            axis.GetMinimumSize(out untitledWidth, out height);

            // A longer MaximumSizeText widens a vertical axis, and hiding the title narrows it
            // again.
            Assert.True(longWidth > width);
            Assert.True(longHeight > height - 1);
            Assert.True(untitledWidth < longWidth);
        }

        [Fact]
        public void SigDigitsSetTheDecimalsOfTheLabels()
        {
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Horizontal, DisplayAxisStyles.Linear, 400, 40);
            axis.First = 0;
            axis.Last = 10;
            axis.ShowAxisTitle = false;
            int width, height;
            axis.GetMinimumSize(out width, out height);

            // Text pixels are counted before and after SigDigits is set to 3; the labels from 0 to
            // 10 must more than double their inked area as they gain decimals.
            int plain = TextPixels(TestDisplay.Render(axis));
            axis.SigDigits = 3;
            int decimals = TextPixels(TestDisplay.Render(axis));

            Assert.Equal(3, axis.SigDigits);
            Assert.True(decimals > plain * 2, plain + " text pixels, then " + decimals);
        }

        private static int TextPixels(Bitmap Image)
        {
            // Every pixel is probed as its own 1 by 1 rectangle, so the count is the number of
            // pixels the text probe accepts, at the cost of one call per pixel.
            int count = 0;
            for (int x = 0; x < Image.Width; x++)
            {
                for (int y = 0; y < Image.Height; y++)
                {
                    if (TestDisplay.HasText(Image, new Rectangle(x, y, 1, 1)))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// The widths of the runs of text in a band of rows, where blank gaps of MinimumGap columns part them.
        /// </summary>
        private static List<int> TextRuns(Bitmap Image, int Top, int Bottom, int MinimumGap)
        {
            List<int> widths = new List<int>();
            int start = -1, last = -1;
            for (int x = 0; x < Image.Width; x++)
            {
                if (TestDisplay.HasText(Image, new Rectangle(x, Top, 1, Bottom - Top)))
                {
                    // A new run starts at the first text column, or after a blank stretch longer
                    // than MinimumGap. For example, text in columns 10 to 14 and 30 to 33 with
                    // MinimumGap 12 gives 30 - 14 = 16 > 12, and so widths 5 and 4, while
                    // MinimumGap 20 would give a single width of 24.
                    if (start < 0 || x - last > MinimumGap)
                    {
                        if (start >= 0)
                        {
                            widths.Add(last - start + 1);
                        }
                        start = x;
                    }
                    last = x;
                }
            }
            // The last run is still open after the loop, because no later gap ends it, so it is
            // closed here.
            if (start >= 0)
            {
                widths.Add(last - start + 1);
            }
            return widths;
        }

        [Fact]
        public void TimeAxisLabelsShowTwoDigitMinutesAndPartTheDayFromTheHour()
        {
            TimeAxis axis = new TimeAxis();
            axis.AxisType = DisplayAxisTypes.Horizontal;
            axis.Width = 500;
            axis.Height = 50;
            axis.TextColor = Color.Green;
            axis.BaseTime = new DateTime(2026, 1, 5, 10, 0, 0);
            Bitmap image = new Bitmap(500, 50);

            // The range is fifteen minutes from a whole hour, so the labels from one minute past
            // to thirteen past must differ in width by at most one pixel, which holds only if
            // minutes are always written with two digits.
            axis.Last = 15 * 60;
            using (Graphics dc = Graphics.FromImage(image))
            {
                axis.Draw(dc);
            }
            List<int> labels = TextRuns(image, 6, 22, 12);
            Assert.True(labels.Count > 3);
            Assert.True(labels.Max() - labels.Min() <= 1, "widths of 10:01 ... 10:13: " + string.Join(", ", labels));

            axis.Last = 2 * 24 * 3600;
            using (Graphics dc = Graphics.FromImage(image))
            {
                axis.Draw(dc);
            }
            // Over two days each label has a day part and an hour part; a gap of 5 columns splits
            // them where a gap of 12 keeps them whole, so exactly twice as many runs are expected.
            Assert.Equal(2 * TextRuns(image, 6, 22, 12).Count, TextRuns(image, 6, 22, 5).Count);
        }

        [Fact]
        public void TimeAxisReservesRoomForItsLabelsUnderAHorizontalAxis()
        {
            TimeAxis axis = new TimeAxis();
            axis.AxisType = DisplayAxisTypes.Horizontal;
            int width, height;

            using (Graphics dc = Graphics.FromImage(new Bitmap(10, 10)))
            {
                // With only the type set, a horizontal time axis must ask for more than 20 pixels
                // of height to fit its labels.
                axis.GetMinimumSize(dc, out width, out height);
            }

            Assert.True(height > 20, "minimum height " + height);
        }
    }
}
