/*
 * Drives a curve control through its public members and checks the state it reports and the pixels
 * it renders. With the default limits in these tests, the pixel checks map X values 0 to 100 onto
 * 200 columns and Y values 1 to 0 onto 100 rows, so 0.25 lands on row 75 and X 25 on column 50.
 * The tests cover adding vectors as curves, colours and selection, limits and zoom, conversions
 * between pixels and values, mouse hits, stacking, hiding and fading, removing and replacing,
 * growing vectors, annotation clones, double-click handling and printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DataVectorBaseItems;
using DataVectorInterfaces;
using DisplayInterfaces;
using NorleriaDefines;
using Xunit;

namespace Display2DControls.Tests
{
    public class CurveControlTests
    {
        private static void Limits(CurveControl Control, out double Left, out double Right, out double Top, out double Bottom)
        {
            Control.GetLimits(out Left, out Right, out Top, out Bottom);
        }

        [Fact]
        public void AddDataShowsEachVectorAsAContinuousCurveInTheNextColourTheNewestSelected()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector low = TestDisplay.Flat("low", 0.25);
            GeneralContinuousDataVector high = TestDisplay.Flat("high", 0.75);

            control.AddData(low);
            control.AddData(high);

            Assert.All(control.AllCurves, curve => Assert.IsType<ContinuousCurve>(curve));
            // Each curve keeps its palette colour in CurveColor even while it is selected, but the
            // selected curve is drawn in SelectedColor, which is why row 25 is checked for
            // SelectedColor and not for ColorList[1].
            Assert.True(TestDisplay.Same(control.ColorList[0], control.AllCurves[0].CurveColor));
            Assert.True(TestDisplay.Same(control.ColorList[1], control.AllCurves[1].CurveColor));
            Assert.Same(high, control.SelectedData);
            double left, right, top, bottom;
            control.AllCurves[0].GetFullLimits(out left, out right, out top, out bottom);
            // The full limits of a flat vector have equal top and bottom, here both 0.25, over X 0
            // to 100.
            Assert.Equal(new[] { 0.0, 100, 0.25, 0.25 }, new[] { left, right, top, bottom });

            // Rendering with false leaves the legend out, so only curve pixels are compared;
            // columns 1, 100 and 199 show that the line runs across the whole width.
            Bitmap image = TestDisplay.Render(control, false);
            foreach (int x in new[] { 1, 100, 199 })
            {
                TestDisplay.AssertPixel(control.ColorList[0], image, x, 75);
                TestDisplay.AssertPixel(control.SelectedColor, image, x, 25);
            }
        }

        [Fact]
        public void AddDataWithExplicitXAndYShowsAnXYPairCurve()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector pairs = new GeneralContinuousDataVector();
            // The points are (10, 0.5), (90, 0.5) and (90, 0.9): X 50 on the first segment gives
            // column 100 and row 50, Y 0.8 on the vertical segment gives column 180 and row 20,
            // and X 5, before the first point, leaves column 10 white.
            pairs.SetXYData(new double[] { 10, 90, 90 }, new double[] { 0.5, 0.5, 0.9 });

            Assert.IsType<XYPairCurve>(control.AddData(pairs, DisplayCurveStyles.XYPairs));

            Bitmap image = TestDisplay.Render(control, false);
            TestDisplay.AssertPixel(control.SelectedColor, image, 100, 50);
            TestDisplay.AssertPixel(control.SelectedColor, image, 180, 20);
            TestDisplay.AssertPixel(Color.White, image, 10, 50);

            // Its line keeps the thickness that the control gives its curves when its fading changes.
            control.AddData(TestDisplay.Flat("other", 0.1));
            // Adding another vector selects it, so the XY curve is drawn in ColorList[0]; with
            // LineThickness 3, rows 49 to 51 around row 50 must all carry that colour after
            // SetFadedForAllCurves.
            control.LineThickness = 3;
            control.SetFadedForAllCurves(false);
            image = TestDisplay.Render(control, false);
            foreach (int y in new[] { 49, 50, 51 })
            {
                TestDisplay.AssertPixel(control.ColorList[0], image, 100, y);
            }
        }

        [Fact]
        public void ResizingTheControlResizesItsCurves()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            control.AddData(TestDisplay.Flat("flat", 0.5));
            bool resized = false;
            control.SizeChanged += (sender, e) => resized = true;

            // The new size must reach each curve: 0.5 on a curve 60 rows high lands on row 30, and
            // the last column, 119, must still carry the line.
            control.Size = new Size(120, 60);

            Assert.True(resized);
            Assert.Equal(new Size(120, 60), new Size(control.AllCurves[0].Width, control.AllCurves[0].Height));
            TestDisplay.AssertPixel(control.SelectedColor, TestDisplay.Render(control, false), 119, 30);

            // Moving it tells the host and keeps its window.
            bool moved = false;
            control.Move += (sender, e) => moved = true;
            // Reading Handle first makes the window exist, so the comparison after the move is
            // between two real handles.
            IntPtr handle = control.Handle;
            control.Location = new Point(20, 10);
            Assert.True(moved);
            Assert.Equal(handle, control.Handle);
        }

        [Fact]
        public void TheCurveBreaksAtMissingValuesAndTurnsForPeaksDownAndDrawReversible()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            double[] values = Enumerable.Repeat(0.25, 51).ToArray();
            // Index 20 of the 51 values is NaN; on row 75 the test expects the line at column 30
            // and none at columns 40 and 150.
            values[20] = double.NaN;
            GeneralContinuousDataVector vector = TestDisplay.Vector("gap", values);
            control.AddData(vector);

            Bitmap image = TestDisplay.Render(control, false);
            TestDisplay.AssertPixel(control.SelectedColor, image, 30, 75);
            TestDisplay.AssertPixel(Color.White, image, 40, 75);
            TestDisplay.AssertPixel(Color.White, image, 150, 75);

            IVectorAxis amplitude;
            vector.GetAxisByType(DimensionTypes.AmplitudeVector, out amplitude);
            ((GeneralVectorAxis)amplitude).PeaksUp = false;
            control.DrawReversible = true;
            control.UpdateFullDisplay();
            image = TestDisplay.Render(control, false);
            TestDisplay.AssertPixel(control.SelectedColor, image, 170, 25);
            TestDisplay.AssertPixel(Color.White, image, 30, 75);
        }

        [Fact]
        public void LimitsZoomAndUpdateDisplayRangeChangeWhatIsShown()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            control.AddData(TestDisplay.Flat("flat", 0.5));
            double left, right, top, bottom;

            // SetLimits and GetLimits both use the order left, right, top, bottom, and the values
            // come back unchanged even though the data spans only X 0 to 100.
            control.SetLimits(10, 20, 5, -5);
            Limits(control, out left, out right, out top, out bottom);
            Assert.Equal(new[] { 10.0, 20, 5, -5 }, new[] { left, right, top, bottom });

            control.SetXLimits(0, 100);
            control.SetYLimits(1, 0);
            // UpdateDisplayRange takes a pixel rectangle: columns 50 to 150 of the X range 0 to
            // 100 give 25 to 75, and rows 25 to 75 of the Y range 1 to 0 give 0.75 to 0.25.
            control.UpdateDisplayRange(50, 150, 25, 75);
            Limits(control, out left, out right, out top, out bottom);
            Assert.Equal(new[] { 25.0, 75, 0.75, 0.25 }, new[] { left, right, top, bottom });

            // At that zoom the value 0.5 lies halfway down the display.
            TestDisplay.AssertPixel(control.SelectedColor, TestDisplay.Render(control, false), 100, 50);

            // The Y range of an axis unit follows a curve that is turned upside down.
            control.SetYLimits(0, 1);
            // SetYLimits(0, 1) puts 0 at the top, and GetYRange for the amplitude unit returns the
            // pair in that same order.
            control.GetYRange(out top, out bottom, AxisTypes.AMPLITUDE);
            Assert.Equal(new[] { 0.0, 1 }, new[] { top, bottom });
        }

        [Fact]
        public void AutoFullScaleFitsTheYRangeToTheDataInTheXRange()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            control.AddData(TestDisplay.Vector("ramp", 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10));
            double left, right, top, bottom;

            control.SetXLimits(2, 6);
            Limits(control, out left, out right, out top, out bottom);
            // Without AutoFullScale, changing the X range leaves Y at its default of 1 to 0.
            Assert.Equal(new[] { 1.0, 0 }, new[] { top, bottom });

            control.AutoFullScale = true;
            control.SetXLimits(2, 6);
            // With AutoFullScale on, the Y range is fitted to the ramp values inside X 2 to 6,
            // which run from 2 to 6, giving top 6 and bottom 2 after UpdateFullDisplay.
            control.UpdateFullDisplay();
            Limits(control, out left, out right, out top, out bottom);
            Assert.Equal(new[] { 2.0, 6, 6, 2 }, new[] { left, right, top, bottom });
        }

        [Fact]
        public void DefaultLimitsApplyWithNoDataAndReachTheAxes()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            AxisControl xAxis = TestDisplay.NewAxis(DisplayAxisTypes.Horizontal, DisplayAxisStyles.Linear, 200, 40);
            control.XAxis = xAxis;
            double left, right, top, bottom;

            // With no curves, GetLimits reports the default limits, and the X pair also reaches
            // the X axis as First and Last.
            control.DefaultXLeft = -3;
            control.DefaultXRight = 3;
            control.DefaultYTop = 8;
            control.DefaultYBottom = 4;

            Limits(control, out left, out right, out top, out bottom);
            Assert.Equal(new[] { -3.0, 3, 8, 4 }, new[] { left, right, top, bottom });
            Assert.Equal(new[] { -3.0, 3 }, new[] { xAxis.First, xAxis.Last });
        }

        private class CeilingRange : IScaleRange
        {
            public void ValidateRange(ref double Top, ref double Bottom)
            {
                // Only the top is capped, at 10; the bottom is left as it is.
                Top = System.Math.Min(Top, 10);
            }
        }

        [Fact]
        public void ScaleRangeOfTheAxisUnitBoundsTheFittedYRange()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            control.ScaleRanges[AxisTypes.AMPLITUDE] = new CeilingRange();
            GeneralContinuousDataVector other = TestDisplay.Vector("other unit", 0, 50);
            IVectorAxis axis;
            other.GetAxisByType(DimensionTypes.AmplitudeVector, out axis);
            // The UNKNOWN unit on the second vector keeps it out of the AMPLITUDE entry in
            // ScaleRanges.
            axis.AxisUnit = (int)AxisTypes.UNKNOWN;
            control.AddData(TestDisplay.Vector("amplitude", 0, 50));
            control.AddData(other);
            control.AutoFullScale = true;

            // After SetXLimits with AutoFullScale on, CeilingRange cuts the top of the amplitude
            // curve from 50 to 10, while the curve of the other unit keeps 50.
            control.SetXLimits(0, 1);

            double left, right, top, bottom;
            control.AllCurves[0].GetLimits(out left, out right, out top, out bottom);
            Assert.Equal(10, top);
            control.AllCurves[1].GetLimits(out left, out right, out top, out bottom);
            Assert.Equal(50, top);
        }

        [Fact]
        public void PositionReadOutConvertsBetweenPixelsAndValuesAndFollowsTheMouse()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            double[] ramp = new double[101];
            for (int i = 0; i < ramp.Length; i++)
            {
                // The values run from 0 to 1 in steps of 0.01 across the X range 0 to 100.
                ramp[i] = i / 100.0;
            }
            control.AddData(TestDisplay.Vector("ramp", ramp));
            double value;
            int pixel;

            // Column 50 of 200 over X 0 to 100 gives 25, and X 75 gives column 150; row 25 of 100
            // over Y 1 to 0 gives 0.75, and Y 0.25 gives row 75. Column 100 is X 50, where the
            // ramp is 0.5, compared to two decimals.
            Assert.True(control.GetXValueAtXPos(50, out value));
            Assert.Equal(25, value);
            Assert.True(control.GetXPosAtXValue(75, out pixel));
            Assert.Equal(150, pixel);
            Assert.True(control.GetYValueAtYPos(25, out value));
            Assert.Equal(0.75, value);
            Assert.True(control.GetYPosAtYValue(0.25, out pixel));
            Assert.Equal(75, pixel);
            Assert.True(control.GetYValueAtXPos(100, out value));
            Assert.Equal(0.5, value, 2);

            List<double> reported = new List<double>();
            control.OnCurrentPositionHandler += (x, y) => reported.AddRange(new[] { x, y });
            bool used;
            // A mouse move at (50, 25) reports the same converted pair, X then Y, through
            // OnCurrentPositionHandler.
            control.MouseMoveEvent(TestDisplay.Mouse(50, 25), null, out used);
            Assert.Equal(new[] { 25.0, 0.75 }, reported);
        }

        [Fact]
        public void PositionReadOutNeedsASelectedCurve()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            control.AddData(TestDisplay.Flat("flat", 0.5));
            // With nothing selected, both value conversions return false.
            control.DeSelectAllData();
            double value;

            Assert.False(control.GetXValueAtXPos(50, out value));
            Assert.False(control.GetYValueAtYPos(50, out value));
        }

        [Fact]
        public void AClickNearACurveOrOnItsTitleSelectsIt()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector low = TestDisplay.Flat("low", 0.1);
            GeneralContinuousDataVector high = TestDisplay.Flat("high", 0.35);
            control.AddData(low);
            control.AddData(high);
            List<IDataVector> told = new List<IDataVector>();
            control.OnChangeSelectedCurveHandler += vector => told.Add(vector);
            bool used;

            // Two pixels off the line at y = 90 still hits it.
            control.MouseDownEvent(TestDisplay.Mouse(120, 88), null, out used);
            control.MouseUpEvent(TestDisplay.Mouse(120, 88), null, out used);
            // A selection made by a click is also reported, with the chosen vector, through
            // OnChangeSelectedCurveHandler; low at 0.1 lies on row 90 and high at 0.35 on row 65.
            Assert.Same(low, control.SelectedData);
            Assert.Same(low, told.Last());

            // The second title of the legend belongs to the second curve.
            Rectangle title = control.m_TitleControl.GetItemRectangle(1);
            control.MouseDownEvent(TestDisplay.Mouse(title.X + 2, title.Y + 2), null, out used);
            control.MouseUpEvent(TestDisplay.Mouse(title.X + 2, title.Y + 2), null, out used);
            Assert.Same(high, control.SelectedData);
            Assert.Same(high, told.Last());

            // Ten pixels from the nearest line is not near it: nothing changes.
            control.MouseDownEvent(TestDisplay.Mouse(120, 80), null, out used);
            // The hit distance therefore lies between two and ten rows; high, at row 65, is
            // fifteen rows away and is not hit either.
            control.MouseUpEvent(TestDisplay.Mouse(120, 80), null, out used);
            Assert.Same(high, control.SelectedData);
        }

        [Fact]
        public void SelectionByIndexVectorKeysAndAll()
        {
            KeyedCurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector[] vectors = TestDisplay.AddFlatCurves(control, 3);

            // Keys.Down moves the selection to the next curve and Keys.Up to the previous one; the
            // second Up, at the first curve, leaves it selected, so the keys do not wrap round.
            control.SelectByIndex(0, true);
            Assert.Same(vectors[0], control.SelectedData);
            control.Press(Keys.Down);
            Assert.Same(vectors[1], control.SelectedData);
            control.Press(Keys.Up);
            control.Press(Keys.Up);
            Assert.Same(vectors[0], control.SelectedData);

            // SelectCurveByDataVector makes that vector the only selected one, and returns false
            // for a vector that the control does not show.
            Assert.True(control.SelectCurveByDataVector(vectors[2]));
            Assert.Equal(new object[] { vectors[2] }, control.SelectedDataList);
            Assert.False(control.SelectCurveByDataVector(TestDisplay.Flat("not shown", 0)));

            // SelectAllData also marks every legend title as selected, and DeSelectAllData empties
            // the list and leaves SelectedData null.
            control.SelectAllData();
            Assert.Equal(vectors.Cast<object>(), control.SelectedDataList);
            Assert.All(Enumerable.Range(0, 3), i => Assert.True(control.m_TitleControl.GetSelected(i)));
            control.DeSelectAllData();
            Assert.Empty(control.SelectedDataList);
            Assert.Null(control.SelectedData);
        }

        [Fact]
        public void StackedViewGivesEachCurveABandAndScrollsTheRest()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            // Two visible stacks share 200 rows: the bands start at rows 0 and 101 and are 98 and
            // 99 rows high, so rows 98 to 100 belong to neither band.
            control.Size = new Size(TestDisplay.Width, 200);
            AxisControl yAxis = TestDisplay.NewAxis(DisplayAxisTypes.Vertical, DisplayAxisStyles.Linear, 60, 200);
            control.YAxis = yAxis;
            GeneralContinuousDataVector[] vectors = TestDisplay.AddFlatCurves(control, 3);

            control.NumShowStackCurves = 2;
            control.StackCurves = true;

            Assert.Equal(new[] { vectors[0], vectors[1] }, control.StackCurveList.Select(curve => curve.DataVector));
            Assert.Equal(new[] { 0, 101 }, control.StackCurveList.Select(curve => curve.Location.Y));
            Assert.Equal(new[] { 98, 99 }, control.StackCurveList.Select(curve => curve.Height));
            TestDisplay.Render(control, false);
            // With three curves and only two shown, the vertical scroll bar becomes visible after
            // a render.
            Assert.True(control.Controls.OfType<VScrollBar>().Single().Visible);

            // Scrolling so that the third vector shows moves the window on by one, to curves 1 and
            // 2.
            control.SetStackPositionByDataVector(vectors[2]);
            Assert.Equal(new[] { vectors[1], vectors[2] }, control.StackCurveList.Select(curve => curve.DataVector));

            // The Y axis draws one stack a band, each with its title at the middle of its band.
            Bitmap axisImage = TestDisplay.Render(yAxis);
            // The axis shows one title at the middle of each band, in rows 40 to 59 and 140 to
            // 159, and none around row 100, where the bands meet.
            Assert.True(TestDisplay.HasText(axisImage, new Rectangle(0, 40, 10, 20)));
            Assert.True(TestDisplay.HasText(axisImage, new Rectangle(0, 140, 10, 20)));
            Assert.False(TestDisplay.HasText(axisImage, new Rectangle(0, 95, 10, 10)));
        }

        [Fact]
        public void HidingAndFadingCurves()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector[] vectors = TestDisplay.AddFlatCurves(control, 3);

            // The newest curve is the selected one, so HideSelectedCurve hides curve 2 and moves
            // the selection to the first curve.
            control.HideSelectedCurve();
            Assert.True(control.AllCurves[2].Hidden);
            Assert.Same(vectors[0], control.SelectedData);
            TestDisplay.AssertPixel(Color.White, TestDisplay.Render(control, false), 100, 40);

            control.HideAllCurves(true);
            Assert.All(control.AllCurves, curve => Assert.True(curve.Hidden));

            // Fading sets the alpha of CurveColor: 80 for the faded curves and 255 for the one
            // that DrawCurveFaded unfades.
            control.SetFadedForAllCurves(true);
            control.DrawCurveFaded(false, vectors[1]);
            Assert.Equal(new[] { 80, 255, 80 }, control.AllCurves.Select(curve => (int)curve.CurveColor.A));
        }

        [Fact]
        public void DeletingRemovingReplacingAndClearingCurves()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector[] vectors = TestDisplay.AddFlatCurves(control, 3);

            // Deleting the selected, newest curve also removes its legend title and moves the
            // selection to the first curve.
            control.DeleteSelectedCurve();
            Assert.Equal(new[] { vectors[0], vectors[1] }, control.AllCurves.Select(curve => curve.DataVector));
            Assert.Same(vectors[0], control.SelectedData);
            Assert.Equal(2, control.m_TitleControl.Count);

            control.RemoveData(vectors[0]);
            Assert.Equal(new[] { vectors[1] }, control.AllCurves.Select(curve => curve.DataVector));

            GeneralContinuousDataVector replacement = TestDisplay.Flat("d", 0.9);
            control.SetXLimits(20, 40);
            // ReplaceData swaps the vector in place and renames its legend title; for a vector no
            // longer shown, here the removed vectors[0], it returns false.
            Assert.True(control.ReplaceData(vectors[1], replacement));
            Assert.Same(replacement, control.AllCurves[0].DataVector);
            Assert.Equal("d", control.m_TitleControl.GetTitleByIndex(0));
            Assert.False(control.ReplaceData(vectors[0], replacement));

            // ClearAllData empties both the curves and the legend.
            control.ClearAllData();
            Assert.Empty(control.AllCurves);
            Assert.Equal(0, control.m_TitleControl.Count);
        }

        [Fact]
        public void AGrowingVectorDrawsItsNewPoints()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector vector = TestDisplay.Vector("growing", 0.5, 0.5, 0.5);
            control.AddData(vector);
            // Three points leave column 6 blank; after two appends, column 7 carries the line on
            // the next render without any update call, so the control follows the vector's growth
            // by itself.
            TestDisplay.AssertPixel(Color.White, TestDisplay.Render(control, false), 6, 50);

            vector.AppendValue(0.5);
            vector.AppendValue(0.5);

            TestDisplay.AssertPixel(control.SelectedColor, TestDisplay.Render(control, false), 7, 50);
        }

        /// <summary>
        /// Two points of 0.5 start with limits 1 to 0; appending 0.9 refits them to 0.9 and 0.5
        /// only under AUTOSCALE, while NONE keeps 1 and 0.
        /// </summary>
        [Theory]
        [InlineData(DisplayScaleModes.AUTOSCALE, 0.9, 0.5)]
        [InlineData(DisplayScaleModes.NONE, 1.0, 0.0)]
        public void AGrowingVectorRescalesOnlyWithDynamicRescaleAndAScaleMode(DisplayScaleModes Mode, double Top, double Bottom)
        {
            CurveControl control = TestDisplay.NewCurveControl();
            GeneralContinuousDataVector vector = TestDisplay.Vector("growing", 0.5, 0.5);
            control.AddData(vector);
            // DynamicRescale and the mode are set after AddData and before the append, so only the
            // rescale on growth is measured.
            control.DynamicRescale = true;
            control.DisplayScaleMode = Mode;

            vector.AppendValue(0.9);

            double left, right, top, bottom;
            control.AllCurves[0].GetLimits(out left, out right, out top, out bottom);
            Assert.Equal(new[] { Top, Bottom }, new[] { top, bottom });
        }

        [Fact]
        public void AnnotationReachesTheCloneOfEachCurve()
        {
            KeyedCurveControl control = TestDisplay.NewCurveControl();
            control.AddData(TestDisplay.Flat("before", 0.2));
            TestMetaControl meta = new TestMetaControl(7);
            // The meta control is added after one curve exists, so it is cloned for that curve and
            // again for each later curve; AllowEdit, set afterwards on the original, reaches only
            // the clone made later, the second.
            control.AddMetaObject(meta);
            meta.AllowEdit = true;
            // Annotation settings are passed to the existing clone as given, and replayed on later
            // clones through the three-argument overload with style class -1, as the recorded call
            // strings show.
            control.ShowOrHideAnnotation((AnnotationTypes)3, false);
            control.AddData(TestDisplay.Flat("after", 0.4));

            Assert.Equal(2, meta.Clones.Count);
            Assert.Same(control.AllCurves[0], meta.Clones[0].Curve);
            Assert.Same(control.AllCurves[1], meta.Clones[1].Curve);
            // GetMetaControlByID(7) returns the clone of the second curve, which is the selected
            // one.
            Assert.Same(meta.Clones[1], control.GetMetaControlByID(7));
            Assert.Contains("show 3 False", meta.Clones[0].Calls);
            Assert.Contains("show 3 -1 False", meta.Clones[1].Calls);

            // Both ShowAnnotation and EnableOrDisableAnnotation reach every clone.
            control.ShowAnnotation = false;
            control.EnableOrDisableAnnotation((AnnotationTypes)4, 2, false);
            Assert.All(meta.Clones, clone => Assert.Contains("show False", clone.Calls));
            Assert.All(meta.Clones, clone => Assert.Contains("enable 4 2 False", clone.Calls));

            // Mouse events reach the editable clone of the selected curve under the mouse.
            control.DoubleClickAt(30, 30);
            // Only the editable clone of the selected curve gets the mouse down, up and
            // double-click; the first clone is not editable yet and gets none.
            Assert.Equal(new[] { "down", "up", "double" }, meta.Clones[1].MouseCalls);
            Assert.Empty(meta.Clones[0].MouseCalls);

            // With three curves shown, one double-click on the first curve's editable clone reaches it once.
            control.AddData(TestDisplay.Flat("third", 0.6));
            // Now the first clone is editable and its curve is selected, and a single double-click
            // must reach it exactly once, even with three curves and three clones.
            meta.Clones[0].AllowEdit = true;
            control.SelectByIndex(0, true);
            control.DoubleClickAt(150, 50);
            Assert.Equal(new[] { "down", "up", "double" }, meta.Clones[0].MouseCalls);
        }

        [Fact]
        public void ADoubleClickHandlerThatSetsHandledStopsTheControlsOwnHandling()
        {
            KeyedCurveControl control = TestDisplay.NewCurveControl();
            TestMetaControl meta = new TestMetaControl(1);
            meta.AllowEdit = true;
            control.AddMetaObject(meta);
            control.AddData(TestDisplay.Flat("a", 0.2));
            // The DoubleClick event receives NorleriaEventArgs; setting Handled stops the
            // control's own double-click handling, so the clone sees the down and up but no
            // double-click.
            control.DoubleClick += (sender, e) => ((NorleriaEventArgs)e).Handled = true;

            control.DoubleClickAt(30, 30);

            Assert.Equal(new[] { "down", "up" }, meta.Clones[0].MouseCalls);
        }

        [Fact]
        public void DrawPaintsCurvesAndLegendOntoAnyGraphics()
        {
            CurveControl control = TestDisplay.NewCurveControl();
            control.AddData(TestDisplay.Flat("printed", 0.5));

            // Rendering with false draws only the curves, and with true adds the legend, so the
            // first legend title shows the selected colour only in the second image.
            Bitmap curvesOnly = TestDisplay.Render(control, false);
            Bitmap withLegend = TestDisplay.Render(control, true);

            TestDisplay.AssertPixel(control.SelectedColor, curvesOnly, 150, 50);
            Rectangle title = control.m_TitleControl.GetItemRectangle(0);
            Assert.False(TestDisplay.HasColor(curvesOnly, title, control.SelectedColor));
            Assert.True(TestDisplay.HasColor(withLegend, title, control.SelectedColor));
        }
    }
}
