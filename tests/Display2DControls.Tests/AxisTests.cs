using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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
            return Values.Select(value => (value - Axis.First) / (Axis.Last - Axis.First) * length)
                .Select(position => vertical ? Math.Min(length - position, length - 1) : position);
        }

        private static void AssertNear(IEnumerable<double> Expected, List<int> Actual)
        {
            Assert.Equal(Expected.Count(), Actual.Count);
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
            unit.AxisUnitTextLong = "Seconds";
            control.AddData(vector);

            control.SetLimits(-5, 5, 2, -2);

            Assert.Equal(new[] { -5.0, 5, -2, 2 }, new[] { xAxis.First, xAxis.Last, yAxis.First, yAxis.Last });
            Assert.Equal("Seconds", xAxis.AxisTitleLong);
            Assert.Equal("Amplitude", yAxis.AxisTitleLong);
            AssertNear(At(xAxis, -4, -2, 0, 2, 4), MajorTics(xAxis));
            Bitmap xImage = TestDisplay.Render(xAxis);
            Assert.True(TestDisplay.HasText(xImage, new Rectangle(95, 8, 10, 14)), "label 0 under its tic");
            Assert.True(TestDisplay.HasText(xImage, new Rectangle(80, 26, 40, 14)), "title under the labels");
            AssertNear(At(yAxis, -2, 0, 2), MajorTics(yAxis));
            Assert.True(TestDisplay.HasText(TestDisplay.Render(yAxis), new Rectangle(0, 30, 12, 40)), "turned title");
        }

        [Fact]
        public void LinearAxisLabelsANegativeToPositiveRangeAtItsValues()
        {
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Vertical, DisplayAxisStyles.Linear, 60, 200);
            axis.First = -5;
            axis.Last = 5;

            AssertNear(At(axis, -4, -2, 0, 2, 4), MajorTics(axis));
            Bitmap image = TestDisplay.Render(axis);
            Assert.True(TestDisplay.HasText(image, new Rectangle(30, 95, 24, 10)), "label 0 beside its tic");
        }

        [Fact]
        public void LogAxisLabelsItsRangeInStepsOfAPowerOfTen()
        {
            AxisControl axis = TestDisplay.NewAxis(DisplayAxisTypes.Vertical, DisplayAxisStyles.Log, 80, 300);
            axis.First = 0;
            axis.Last = 1000;

            AssertNear(At(axis, 0, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000), MajorTics(axis));
        }

        [Fact]
        public void AHorizontalAxisWhoseStyleNoPluginServesDrawsNothing()
        {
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
            axis.GetMinimumSize(out untitledWidth, out height);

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

            int plain = TextPixels(TestDisplay.Render(axis));
            axis.SigDigits = 3;
            int decimals = TextPixels(TestDisplay.Render(axis));

            Assert.Equal(3, axis.SigDigits);
            Assert.True(decimals > plain * 2, plain + " text pixels, then " + decimals);
        }

        private static int TextPixels(Bitmap Image)
        {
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

        [Fact]
        public void TimeAxisReservesRoomForItsLabelsUnderAHorizontalAxis()
        {
            TimeAxis axis = new TimeAxis();
            axis.AxisType = DisplayAxisTypes.Horizontal;
            int width, height;

            using (Graphics dc = Graphics.FromImage(new Bitmap(10, 10)))
            {
                axis.GetMinimumSize(dc, out width, out height);
            }

            Assert.True(height > 20, "minimum height " + height);
        }
    }
}
