using System.Drawing;
using System.Windows.Forms;
using DataVectorInterfaces;

namespace DisplayInterfaces
{
    /// <summary>
    /// A curve display: the host passes its mouse events on through these calls.
    /// </summary>
    public interface ICurveControl
    {
        bool MouseDownEvent(MouseEventArgs e, object CurrentCurve, out bool EventUsed);
        bool MouseMoveEvent(MouseEventArgs e, object CurrentCurve, out bool EventUsed);
        bool MouseUpEvent(MouseEventArgs e, object CurrentCurve, out bool EventUsed);
    }

    /// <summary>
    /// A curve display that can stack its curves, one band a curve.
    /// </summary>
    public interface ICurveControlStack
    {
        bool StackCurves { get; set; }
        int NumShowStackCurves { get; set; }
    }

    /// <summary>
    /// A tool drawn on top of the curves of a display, such as the title legend.
    /// </summary>
    public interface IDrawingToolInterface
    {
        DisplayToolTypes ToolType { get; }
        bool ToolUsesWholeSurface { get; }
        bool ControlActive { get; set; }
        bool HasPendingMouseDown { get; }
        UserControl HostControl { get; set; }
        Color BackgroundColor { get; set; }
        Point Location { get; set; }
        int Width { get; set; }
        int Height { get; set; }

        bool Draw(Graphics dc);
        bool IsPointInTool(int X, int Y);
        bool IsInputKey(Keys keyData);
        bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed);
        bool KeyUpEvent(KeyEventArgs e);
        bool MouseDownEvent(MouseEventArgs e);
        bool MouseMoveEvent(MouseEventArgs e);
        bool MouseUpEvent(MouseEventArgs e);
        void SelectionChanged();
    }

    /// <summary>
    /// A drawing tool that also takes double clicks.
    /// </summary>
    public interface IDisplaySpecialEvents
    {
        void DoubleClickEvent(MouseEventArgs e, Graphics dc);
    }

    /// <summary>
    /// Annotation drawn with each curve.  The caller of the display hands it in;
    /// the display gives each curve its own clone.
    /// </summary>
    public interface IMetaDataControl
    {
        int ControlID { get; }
        bool AllowEdit { get; set; }
        Color BackgroundColor { get; set; }
        UserControl HostControl { get; set; }
        Point Location { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        event ChangeContextMenuHandler OnChangeContextMenuHandler;

        bool CloneTo(ref IMetaDataControl MetaControl);
        void SetData(ICurveDisplayInterface Curve, IDataVector DataVector);
        void UpdateMetaData();
        bool Draw(Graphics dc);
        bool IsPointInMetaData(int X, int Y);
        bool MetaLimits(out double LeftValue, out double RightValue, out double TopValue, out double BottomValue);
        bool MetaLimitsInRange(double LeftValue, double RightValue, out double MetaLeft, out double MetaRight, out double MetaTop, out double MetaBottom);

        void ShowOrHideAnnotation(bool ShowAnnotation);
        void ShowOrHideAnnotation(AnnotationTypes AnnotationType, bool ShowAnnotation);
        void ShowOrHideAnnotation(AnnotationTypes AnnotationType, int StyleClass, bool ShowAnnotation);
        void EnableOrDisableAnnotation(bool EnableAnnotation);
        void EnableOrDisableAnnotation(AnnotationTypes AnnotationType, bool EnableAnnotation);
        void EnableOrDisableAnnotation(AnnotationTypes AnnotationType, int StyleClass, bool EnableAnnotation);

        void MouseDownEvent(MouseEventArgs e, Graphics dc);
        void MouseMoveEvent(MouseEventArgs e, Graphics dc);
        void MouseUpEvent(MouseEventArgs e, Graphics dc);
        void DoubleClickEvent(MouseEventArgs e, Graphics dc);
    }
}
