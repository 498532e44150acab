using System;
using System.Collections.Generic;
using DataVectorInterfaces;

namespace DataVectorBaseItems
{
    /// <summary>
    /// An axis of a general data vector.  An explicit axis stores its values; an implicit
    /// axis stores none, its values run from First in equal steps of Increment.
    /// </summary>
    public class GeneralVectorAxis : IVectorAxis
    {
        private bool m_ImplicitData;
        private List<double> m_Values = new List<double>();
        private double m_First;
        private double m_Increment = 1;
        private int m_NumElements;
        private double m_MinValue;
        private double m_MaxValue;
        private int m_AxisUnit;
        private string m_AxisUnitTextShort = "";
        private string m_AxisUnitTextLong = "";
        private bool m_PeaksUp = true;

        /// <summary>
        /// The kind of axis is fixed here; no member changes it later.
        /// </summary>
        public GeneralVectorAxis(bool ImplicitData, AxisTypes AxisUnit)
        {
            m_ImplicitData = ImplicitData;
            m_AxisUnit = (int)AxisUnit;
        }

        public int AxisUnit
        {
            get
            {
                return m_AxisUnit;
            }
            set
            {
                m_AxisUnit = value;
            }
        }

        public string AxisUnitTextShort
        {
            get
            {
                return m_AxisUnitTextShort;
            }
            set
            {
                m_AxisUnitTextShort = value;
            }
        }

        public string AxisUnitTextLong
        {
            get
            {
                return m_AxisUnitTextLong;
            }
            set
            {
                m_AxisUnitTextLong = value;
            }
        }

        public bool ImplicitData
        {
            get
            {
                return m_ImplicitData;
            }
        }

        /// <summary>
        /// True (the default) where the peaks of the data point up, false where they point down;
        /// the curve of data whose peaks point down is drawn upside down, so they show up.
        /// </summary>
        public bool PeaksUp
        {
            get
            {
                return m_PeaksUp;
            }
            set
            {
                m_PeaksUp = value;
            }
        }

        public int NumElements
        {
            get
            {
                // An implicit axis counts its steps; an explicit one counts its stored values.
                return m_ImplicitData ? m_NumElements : m_Values.Count;
            }
        }

        public int NumPopulatedElements
        {
            get
            {
                return NumElements;
            }
        }

        public double First
        {
            get
            {
                return ValueAt(0);
            }
        }

        public double Last
        {
            get
            {
                // On an empty axis the index is -1, which ValueAt turns into First for an implicit
                // axis and 0 for an explicit one.
                return ValueAt(NumElements - 1);
            }
        }

        public double MinValue
        {
            get
            {
                return m_MinValue;
            }
        }

        public double MaxValue
        {
            get
            {
                return m_MaxValue;
            }
        }

        public void CalculateMinMax()
        {
            double min, max;
            // On an empty or all-NaN axis both limits become 0.
            GetMinMaxInRange(0, NumElements - 1, out min, out max);
            m_MinValue = min;
            m_MaxValue = max;
        }

        /// <summary>
        /// The smallest and largest value between two indices, both included; NaN values are passed over.
        /// </summary>
        /// <returns>False, with zeros, where the range holds no value.</returns>
        public bool GetMinMaxInRange(int FirstIndex, int LastIndex, out double MinValue, out double MaxValue)
        {
            // Indices may come in either order and are clamped to the axis, so (5, 2) on four
            // values scans 2 to 3.
            int from = Math.Max(Math.Min(FirstIndex, LastIndex), 0);
            int to = Math.Min(Math.Max(FirstIndex, LastIndex), NumElements - 1);
            // Starting at the opposite extremes lets the first real value set both limits. If no
            // value is found, MinValue stays above MaxValue, which the test below detects.
            // double.MinValue is the most negative double.
            MinValue = double.MaxValue;
            MaxValue = double.MinValue;
            for (int i = from; i <= to; i++)
            {
                double value = ValueAt(i);
                if (!double.IsNaN(value))
                {
                    MinValue = Math.Min(MinValue, value);
                    MaxValue = Math.Max(MaxValue, value);
                }
            }

            if (MinValue > MaxValue)
            {
                MinValue = 0;
                MaxValue = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The index of the value nearest to a position along the axis.
        /// </summary>
        /// <returns>False where the axis holds no value.</returns>
        public bool PositionToIndex(double Position, out int Index)
        {
            Index = 0;
            if (m_ImplicitData)
            {
                if (m_Increment != 0)
                {
                    // Rounds to the nearest step and clamps to the axis. With First 0 and
                    // Increment 0.02, position 0.035 gives 1.75, so index 2. A zero increment
                    // leaves index 0.
                    Index = Math.Max(0, Math.Min(NumElements - 1, (int)Math.Round((Position - m_First) / m_Increment)));
                }
            }
            else
            {
                // The values need not be sorted; of two equally near values the earlier index
                // wins.
                for (int i = 1; i < m_Values.Count; i++)
                {
                    if (Math.Abs(m_Values[i] - Position) < Math.Abs(m_Values[Index] - Position))
                    {
                        Index = i;
                    }
                }
            }
            return NumElements > 0;
        }

        public bool GetData(ref double[] Data)
        {
            // A new array is always made, empty for an empty axis, and the result is always true.
            Data = new double[NumElements];
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = ValueAt(i);
            }
            return true;
        }

        /// <summary>
        /// Gives the implicit axis NumElements values, from First in steps of Increment.
        /// </summary>
        internal void SetImplicit(double First, double Increment, int NumElements)
        {
            // Only an implicit axis reads these three fields.
            m_First = First;
            m_Increment = Increment;
            m_NumElements = NumElements;
            CalculateMinMax();
        }

        internal void SetValues(double[] Values)
        {
            // The values are copied, so later changes to the caller's array do not reach the axis.
            m_Values = new List<double>(Values);
            CalculateMinMax();
        }

        /// <summary>
        /// Adds one value: this one to an explicit axis, the next step to an implicit one.
        /// </summary>
        internal void AppendValue(double Value)
        {
            if (m_ImplicitData)
            {
                // The passed value is ignored; the new element is the next step, First + old count
                // × Increment.
                m_NumElements++;
            }
            else
            {
                m_Values.Add(Value);
            }
            // Every append rescans the whole axis, so n appends cost on the order of n² reads.
            CalculateMinMax();
        }

        private double ValueAt(int Index)
        {
            if (m_ImplicitData)
            {
                // A negative index gives First here. An explicit axis gives 0 for it and throws
                // past its end.
                return m_First + Math.Max(Index, 0) * m_Increment;
            }
            return (Index >= 0) ? m_Values[Index] : 0;
        }
    }
}
