using System.Collections;
using System.Drawing;

namespace DisplayInterfaces
{
    /// <summary>
    /// An axis plug-in: draws the tics, labels and title of one axis.
    /// </summary>
    public interface IAxisInterface
    {
        DisplayAxisStyles Style { get; }
        DisplayAxisTypes AxisType { get; set; }
        bool CloneTo(out IAxisInterface AxisObject);
        bool GetMinimumSize(Graphics dc, out int MinimumWidth, out int MinimumHeight);
        bool Draw(Graphics dc);

        int Width { get; set; }
        int Height { get; set; }
        Point Location { get; set; }
        int BarWidth { get; set; }
        int MajorTicHeight { get; set; }
        int MinorTicHeight { get; set; }
        float TicWidth { get; set; }
        Color TicColor { get; set; }
        Color BackgroundColor { get; set; }
        Color TextColor { get; set; }
        Color AxisColor { get; set; }
        Font AxisFont { get; set; }
        int TopMargin { get; set; }
        int LeftMargin { get; set; }
        int RightMargin { get; set; }
        int BottomMargin { get; set; }
        bool ShowMinorTics { get; set; }
        bool ShowMajorTics { get; set; }
        bool ShowAxisTitle { get; set; }
        bool ShowAxisValues { get; set; }
        string AxisTitleShort { get; set; }
        string AxisTitleLong { get; set; }
        double First { get; set; }
        double Last { get; set; }
    }

    /// <summary>
    /// The text whose size reserves the room for the axis labels.
    /// </summary>
    public interface IAxisInterfaceSize
    {
        string MaximumSizeText { get; set; }
    }

    /// <summary>
    /// Number of significant digits of the axis labels, -1 for automatic.
    /// </summary>
    public interface IAxisSigDigits
    {
        int SigDigits { get; set; }
    }

    /// <summary>
    /// The axis control that a curve display passes its ranges and titles to.
    /// </summary>
    public interface IAxisControl
    {
        string AxisTitleLong { get; set; }
        string AxisTitleShort { get; set; }
        double First { get; set; }
        double Last { get; set; }
        void AxisUpdateHandler(ArrayList AxisList, int StackDividerSize);
        void RefreshAxis();
    }

    /// <summary>
    /// Hands out a new axis plug-in of the requested style.
    /// </summary>
    public interface IAxisFactory
    {
        object GetAxisObject(DisplayAxisStyles Style);
    }

    /// <summary>
    /// Range and titles of one axis stack, with the axis object that draws it.
    /// </summary>
    public interface IAxisUpdateInformation
    {
        IAxisInterface AxisObject { get; set; }
        string AxisTitleLong { get; set; }
        string AxisTitleShort { get; set; }
        double First { get; set; }
        double Last { get; set; }
        bool CloneTo(out IAxisUpdateInformation AxisInfo);
    }
}
