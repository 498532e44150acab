/*
 * Tests the continuous data vector and the math helpers through their public calls. A vector is
 * filled by SetData, extended by AppendValue, refilled by SetXYData, then searched by axis role
 * and asked for value ranges and index positions. Each test builds its own vectors, so no state is
 * shared between tests.
 */
using System.Collections.Generic;
using BasicMathOperations;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Xunit;

namespace Display2DControls.Tests
{
    public class DataModelTests
    {
        [Fact]
        public void VectorFindsItsAxesByRoleAndTellsEachChange()
        {
            GeneralContinuousDataVector vector = new GeneralContinuousDataVector();
            List<object> changes = new List<object>();
            // The handler keeps the info argument of each end-of-change event, so the list holds
            // one entry per finished change, in the order the changes happened.
            vector.OnEndDataVectorChangeHandler += (changed, info) => changes.Add(info);
            IVectorAxis time, amplitude, value, x;

            Assert.False(vector.HasChanged);
            vector.SetData(10, 0.5, new double[] { 3, 1, 2 });
            vector.AppendValue(7);

            // SetData is expected to finish with null info and AppendValue with 99.
            Assert.Equal(new object[] { null, 99 }, changes);
            Assert.True(vector.HasChanged);
            Assert.True(vector.GetAxisByType(DimensionTypes.TimeVector, out time));
            Assert.True(vector.GetAxisByType(DimensionTypes.VALUE, out value));
            vector.GetAxisByType(DimensionTypes.AmplitudeVector, out amplitude);
            // The amplitude role and the VALUE role give the same axis object.
            Assert.Same(amplitude, value);
            Assert.False(vector.GetAxisByType(DimensionTypes.XAxis, out x));
            Assert.Null(x);
            // Start 10 and step 0.5 over three values plus one appended value give 4 elements, and
            // the last position is 10 + 3 * 0.5 = 11.5.
            Assert.Equal(new[] { 10.0, 11.5, 4 }, new[] { time.First, time.Last, time.NumElements });
            // The appended 7 is part of the range: 3, 1, 2 and 7 give a minimum of 1 and a maximum
            // of 7.
            Assert.Equal(new[] { 1.0, 7 }, new[] { amplitude.MinValue, amplitude.MaxValue });

            vector.SetXYData(new double[] { 1, 2 }, new double[] { 5, 6 });
            vector.GetAxisByType(DimensionTypes.VALUE, out value);
            Assert.Equal(new[] { 5.0, 6 }, new[] { value.First, value.Last });
        }

        [Fact]
        public void AxisRangesAndPositionsComeFromItsValues()
        {
            GeneralContinuousDataVector vector = new GeneralContinuousDataVector();
            // NaN sits at index 1, so the range checks below show whether it is skipped.
            vector.SetData(0, 2, new[] { 4, double.NaN, -1, 9, 5 });
            IVectorAxis time, amplitude;
            vector.GetAxisByType(DimensionTypes.TimeVector, out time);
            vector.GetAxisByType(DimensionTypes.AmplitudeVector, out amplitude);
            double min, max;
            int index;

            // The bounds are given in reverse order. Indices 0 to 2 hold 4, NaN and -1, which give
            // -1 and 4.
            Assert.True(amplitude.GetMinMaxInRange(2, 0, out min, out max));
            Assert.Equal(new[] { -1.0, 4 }, new[] { min, max });
            // An end of 10 runs past the last index 4, so the range covers 9 and 5.
            Assert.True(amplitude.GetMinMaxInRange(3, 10, out min, out max));
            Assert.Equal(new[] { 5.0, 9 }, new[] { min, max });
            // Index 1 holds only NaN, so no range is found.
            Assert.False(amplitude.GetMinMaxInRange(1, 1, out min, out max));

            // On the time axis (start 0, step 2), 4.9 lies between positions 4 and 6 and gives
            // index 2. Positions before the start or past the end give the first or last index.
            Assert.True(time.PositionToIndex(4.9, out index));
            Assert.Equal(2, index);
            time.PositionToIndex(-3, out index);
            Assert.Equal(0, index);
            time.PositionToIndex(100, out index);
            Assert.Equal(4, index);
            // Of the values 4, NaN, -1, 9 and 5, the one nearest 6 is the 5 at index 4.
            Assert.True(amplitude.PositionToIndex(6, out index));
            Assert.Equal(4, index);
            // An empty vector still hands out an amplitude axis, but that axis cannot map a
            // position to an index.
            new GeneralContinuousDataVector().GetAxisByType(DimensionTypes.AmplitudeVector, out amplitude);
            Assert.False(amplitude.PositionToIndex(1, out index));
        }

        [Fact]
        public void MathToolsSplitAndCompareValues()
        {
            double whole;

            // Both parts keep the sign of the input, and the whole part is cut toward zero: -2.5
            // gives -2 and -0.5.
            Assert.Equal(0.25, BasicMathTools.ModF(3.25, out whole));
            Assert.Equal(3, whole);
            Assert.Equal(-0.5, BasicMathTools.ModF(-2.5, out whole));
            Assert.Equal(-2, whole);
            // A difference of 0.00005 is inside the tolerance 0.0001, while 0.0002 is outside it.
            Assert.True(BasicMathTools.Compare(1.0, 1.00005, 0.0001));
            Assert.False(BasicMathTools.Compare(1.0, 1.0002, 0.0001));
            Assert.True(BasicMathTools.IsNanOrInfinity(double.NegativeInfinity));
            Assert.False(BasicMathTools.IsNanOrInfinity(double.MaxValue));
        }
    }
}
