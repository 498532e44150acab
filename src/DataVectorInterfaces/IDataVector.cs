namespace DataVectorInterfaces
{
    /// <summary>
    /// Unit of a vector axis; it picks the default axis titles and the scale range of the axis.
    /// </summary>
    public enum AxisTypes
    {
        UNKNOWN,
        TIME,
        AMPLITUDE,
    }

    /// <summary>
    /// Role of an axis in a data vector.  VALUE asks for the axis that holds the
    /// vector's values, whichever role it has.
    /// </summary>
    public enum DimensionTypes
    {
        TimeVector,
        AmplitudeVector,
        XAxis,
        YAxis,
        VALUE,
    }

    /// <summary>
    /// Selection state of a data holder.
    /// </summary>
    public enum DataSelectType
    {
        Selected,
        Deselected,
    }

    /// <summary>
    /// Raised when a change of a data vector ends.  ChangeInfo 99 tells that one point was added.
    /// </summary>
    public delegate void EndDataVectorChangeHandler(IDataVector DataVector, object ChangeInfo);

    /// <summary>
    /// A set of measured data, held as axes.
    /// </summary>
    public interface IDataVector
    {
        string Title { get; }
        bool HasChanged { get; }
        ISignatureObjectList SignatureObjectList { get; }
        event EndDataVectorChangeHandler OnEndDataVectorChangeHandler;

        bool GetAxisByType(DimensionTypes AxisType, out IVectorAxis Axis);
    }

    /// <summary>
    /// One axis of a data vector: stored values, or implicit ones spaced evenly from First to Last.
    /// </summary>
    public interface IVectorAxis
    {
        int AxisUnit { get; set; }
        string AxisUnitTextShort { get; set; }
        string AxisUnitTextLong { get; set; }
        bool ImplicitData { get; }
        bool PeaksUp { get; }
        int NumElements { get; }
        int NumPopulatedElements { get; }
        double First { get; }
        double Last { get; }
        double MinValue { get; }
        double MaxValue { get; }

        void CalculateMinMax();
        bool GetMinMaxInRange(int FirstIndex, int LastIndex, out double MinValue, out double MaxValue);
        bool PositionToIndex(double Position, out int Index);
        bool GetData(ref double[] Data);
    }

    /// <summary>
    /// Something that the caller shows, holding a data vector.
    /// </summary>
    public interface IDataHolder
    {
        object Data { get; }
        DataSelectType SelectState { get; set; }
    }

    /// <summary>
    /// Bounds the Y range that a curve of one axis unit may be scaled to.
    /// </summary>
    public interface IScaleRange
    {
        void ValidateRange(ref double Top, ref double Bottom);
    }

    /// <summary>
    /// The signatures of a data vector.
    /// </summary>
    public interface ISignatureObjectList
    {
        int Count { get; }
        SignatureInfo this[int Index] { get; }
    }

    /// <summary>
    /// One signature of a data vector: its status (the title glyph shown for it)
    /// and its meaning (the text shown for it).
    /// </summary>
    public class SignatureInfo
    {
        private int m_Status;
        private string m_Meaning;

        public SignatureInfo(int Status, string Meaning)
        {
            m_Status = Status;
            m_Meaning = Meaning;
        }

        public int Status
        {
            get
            {
                return m_Status;
            }
        }

        public string Meaning
        {
            get
            {
                return m_Meaning;
            }
        }
    }
}
