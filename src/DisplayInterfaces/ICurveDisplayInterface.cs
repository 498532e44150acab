/*
 * Defines the contract for curve plug-ins, a read-and-set view of a shown curve's properties, and
 * a factory that creates plug-ins. A factory creates a plug-in for a data vector and a
 * DisplayCurveStyles value. The display then gives the plug-in its data, scale ranges and
 * rectangle, and calls it to build its image and draw. The query methods return their results
 * through out parameters, and their bool is the call's status.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DataVectorInterfaces;

namespace DisplayInterfaces
{
    /// <summary>
    /// A curve plug-in: maps one data vector onto its rectangle of a curve display and draws it.
    /// </summary>
    public interface ICurveDisplayInterface
    {
        DisplayCurveStyles Style { get; }
        bool IsDataTypeSupported(IDataVector NewVector);
        /// <summary>
        /// The copy comes back through the out parameter, not the return value. The bool reports
        /// only whether cloning worked.
        /// </summary>
        bool CloneTo(out ICurveDisplayInterface CurveObject);

        IDataVector DataVector { get; set; }
        IDataHolder DataHolder { get; set; }
        EndDataVectorChangeHandler Handler { get; set; }
        Dictionary<AxisTypes, IScaleRange> ScaleRanges { get; set; }
        IAxisUpdateInformation YAxisInfo { get; set; }
        /// <summary>
        /// Items are untyped ArrayList entries, so callers must cast them to IMetaDataControl.
        /// GetMetaControlByID takes an id of the kind IMetaDataControl.ControlID exposes.
        /// </summary>
        ArrayList MetaControlList { get; }
        IMetaDataControl GetMetaControlByID(int ControlID);

        Point Location { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        float LineThickness { get; set; }
        Color CurveColor { get; set; }
        Color SelectedColor { get; set; }
        bool Selected { get; set; }
        bool Hidden { get; set; }
        bool Locked { get; set; }
        bool DrawFaded { get; set; }
        bool DrawReversible { get; set; }
        bool PeaksUp { get; set; }
        bool AutoFullScale { get; set; }
        bool DynamicRescale { get; set; }

        bool GetAxisTitles(out string XShort, out string XLong, out string YShort, out string YLong);
        bool SetLimits(double LeftValue, double RightValue, double TopValue, double BottomValue);
        bool SetXLimits(double LeftValue, double RightValue);
        bool SetYLimits(double TopValue, double BottomValue);
        bool GetLimits(out double LeftValue, out double RightValue, out double TopValue, out double BottomValue);
        bool GetFullLimits(out double LeftValue, out double RightValue, out double TopValue, out double BottomValue);
        bool GetMinMaxInRange(out double TopValue, out double BottomValue);

        bool MakeNewImage();
        bool Draw(Graphics dc);
        int AddPointsToImage();
        bool DrawNewPoints(Graphics dc, int StartingPoint);

        /// <summary>
        /// These methods convert between pixel positions inside the curve's rectangle (Location,
        /// Width, Height) and data values, in both directions.
        /// </summary>
        bool GetXValueAtXPos(int XPos, out double XValue);
        bool GetXPosAtXValue(double XValue, out int XPos);
        bool GetYValueAtYPos(int YPos, out double YValue);
        bool GetYPosAtYValue(double YValue, out int YPos);
        bool GetYPosAtXPos(int XPos, out int YPos);
        bool GetYValueAtXPos(int XPos, out double YValue);
        bool IsPointInDrawArea(int X, int Y);
        bool IsPointNearCurve(int X, int Y);
    }

    /// <summary>
    /// The properties of a shown curve that the caller of a curve display reads and sets.
    /// </summary>
    public interface ICurveDisplayPropertiesInterface
    {
        /// <summary>
        /// Read-only here, unlike on the plug-in, so holders of this view can restyle a curve but
        /// cannot swap its data.
        /// </summary>
        IDataVector DataVector { get; }
        Color CurveColor { get; set; }
        float LineThickness { get; set; }
    }

    /// <summary>
    /// Hands out a new curve plug-in of the requested style for a data vector.
    /// </summary>
    public interface ICurveFactory
    {
        /// <summary>
        /// The style picks which plug-in class is returned for the vector.
        /// </summary>
        ICurveDisplayInterface GetCurveObject(IDataVector NewVector, DisplayCurveStyles Style);
    }
}
