using System;
using System.Windows.Forms;

namespace DisplayInterfaces
{
    /// <summary>
    /// Orientation of an axis.  The files name the same orientation differently,
    /// so the aliases share one value: what one file sets the other reads.
    /// </summary>
    public enum DisplayAxisTypes
    {
        Horizontal,
        datX = Horizontal,
        AXIS_TYPE_X = Horizontal,
        Vertical,
        datYLeft = Vertical,
        AXIS_TYPE_Y = Vertical,
        RightVertical,
        datYRight = RightVertical,
    }

    /// <summary>
    /// Scale of an axis plug-in.  Linear and dasLinear are one style.
    /// </summary>
    public enum DisplayAxisStyles
    {
        Linear,
        dasLinear = Linear,
        Log,
        Time,
    }

    /// <summary>
    /// Kind of curve plug-in.  TIME_SERIES and Continuous are one style.
    /// </summary>
    public enum DisplayCurveStyles
    {
        Continuous,
        TIME_SERIES = Continuous,
        XYPairs,
    }

    /// <summary>
    /// Kinds of annotation.  They are defined by the meta data controls that the
    /// caller hands in; the display only passes them through.
    /// </summary>
    public enum AnnotationTypes
    {
    }

    /// <summary>
    /// Kinds of drawing tool hosted by a curve display.
    /// </summary>
    public enum DisplayToolTypes
    {
        TitleControlTool,
        ANOMALY_MASTER,
    }

    /// <summary>
    /// Raised by an axis plug-in when one of its properties changes.
    /// </summary>
    public delegate void AxisComponentChangeHandler(IAxisInterface AxisObject);

    /// <summary>
    /// Raised when a meta data control asks the host to change its context menu.
    /// </summary>
    public delegate void ChangeContextMenuHandler(ContextMenuStrip NewContextMenu, bool UseNewContextMenu);

    /// <summary>
    /// Marks a class that the plug-in manager creates when it loads a plug-in assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DisplayPluginAttribute : Attribute
    {
    }
}
