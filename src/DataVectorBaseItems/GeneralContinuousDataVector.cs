using System.Collections.Generic;
using DataVectorInterfaces;

namespace DataVectorBaseItems
{
    /// <summary>
    /// The signatures of a data vector, in the order they were added.
    /// </summary>
    public class SignatureObjectList : List<SignatureInfo>, ISignatureObjectList
    {
    }

    /// <summary>
    /// A data vector of measured values.  Continuous data has an implicit TimeVector axis
    /// and an AmplitudeVector axis with the values; XY data has explicit XAxis and YAxis axes.
    /// A new vector holds no data and shows as an empty curve.
    /// </summary>
    public class GeneralContinuousDataVector : IDataVector
    {
        /// <summary>
        /// The ChangeInfo of a change that added one point.
        /// </summary>
        public const int PointAdded = 99;

        private Dictionary<DimensionTypes, GeneralVectorAxis> m_Axes = new Dictionary<DimensionTypes, GeneralVectorAxis>();
        private SignatureObjectList m_SignatureObjectList = new SignatureObjectList();
        private string m_Title = "";
        private bool m_HasChanged;

        public event EndDataVectorChangeHandler OnEndDataVectorChangeHandler;

        public GeneralContinuousDataVector()
        {
            m_Axes[DimensionTypes.TimeVector] = new GeneralVectorAxis(true, AxisTypes.TIME);
            m_Axes[DimensionTypes.AmplitudeVector] = new GeneralVectorAxis(false, AxisTypes.AMPLITUDE);
        }

        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
            }
        }

        /// <summary>
        /// True once the data has been set or has grown.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return m_HasChanged;
            }
        }

        public SignatureObjectList SignatureObjectList
        {
            get
            {
                return m_SignatureObjectList;
            }
        }

        ISignatureObjectList IDataVector.SignatureObjectList
        {
            get
            {
                return m_SignatureObjectList;
            }
        }

        /// <summary>
        /// The axis of the given role; VALUE is the YAxis of XY data, else the AmplitudeVector.
        /// </summary>
        /// <returns>False, with null, where the vector has no such axis.</returns>
        public bool GetAxisByType(DimensionTypes AxisType, out IVectorAxis Axis)
        {
            if (AxisType == DimensionTypes.VALUE)
            {
                AxisType = m_Axes.ContainsKey(DimensionTypes.YAxis) ? DimensionTypes.YAxis : DimensionTypes.AmplitudeVector;
            }

            GeneralVectorAxis axis;
            m_Axes.TryGetValue(AxisType, out axis);
            Axis = axis;
            return axis != null;
        }

        /// <summary>
        /// Sets continuous data: the values, taken at First and then every Increment along the time axis.
        /// </summary>
        public void SetData(double First, double Increment, double[] Values)
        {
            m_Axes[DimensionTypes.AmplitudeVector].SetValues(Values);
            m_Axes[DimensionTypes.TimeVector].SetImplicit(First, Increment, Values.Length);
            EndChange(null);
        }

        /// <summary>
        /// Sets XY data: the pairs (XValues[i], YValues[i]).
        /// </summary>
        public void SetXYData(double[] XValues, double[] YValues)
        {
            GeneralVectorAxis x = new GeneralVectorAxis(false, AxisTypes.UNKNOWN);
            GeneralVectorAxis y = new GeneralVectorAxis(false, AxisTypes.UNKNOWN);
            x.SetValues(XValues);
            y.SetValues(YValues);
            m_Axes[DimensionTypes.XAxis] = x;
            m_Axes[DimensionTypes.YAxis] = y;
            EndChange(null);
        }

        /// <summary>
        /// Adds one value to continuous data, one step after the last.
        /// </summary>
        public void AppendValue(double Value)
        {
            m_Axes[DimensionTypes.AmplitudeVector].AppendValue(Value);
            m_Axes[DimensionTypes.TimeVector].AppendValue(Value);
            EndChange(PointAdded);
        }

        private void EndChange(object ChangeInfo)
        {
            m_HasChanged = true;
            if (OnEndDataVectorChangeHandler != null)
            {
                OnEndDataVectorChangeHandler(this, ChangeInfo);
            }
        }
    }
}
