using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DataVectorInterfaces;
using DisplayInterfaces;

namespace Display2DControls.Tests
{
    /// <summary>
    /// The annotation that a program hands to a curve display: it records its clones,
    /// the calls that reach each clone, and takes the mouse anywhere on its curve.
    /// </summary>
    public class TestMetaControl : IMetaDataControl
    {
        private int m_ControlID;

        /// <summary>
        /// Holds each clone made by CloneTo, in order. A clone starts with empty lists of its own,
        /// so calls made on it land in that clone's Calls, not here.
        /// </summary>
        public List<TestMetaControl> Clones = new List<TestMetaControl>();
        /// <summary>
        /// The word count tells the overloads apart: a call with type 2, style 1 and true gives
        /// "show 2 1 True".
        /// </summary>
        public List<string> Calls = new List<string>();
        /// <summary>
        /// Entries are "down", "move", "up" or "double", in the order the events arrive.
        /// </summary>
        public List<string> MouseCalls = new List<string>();
        public ICurveDisplayInterface Curve;

        public TestMetaControl(int ControlID)
        {
            m_ControlID = ControlID;
        }

        public int ControlID
        {
            get { return m_ControlID; }
        }

        public bool AllowEdit { get; set; }
        public Color BackgroundColor { get; set; }
        public UserControl HostControl { get; set; }
        public Point Location { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public event ChangeContextMenuHandler OnChangeContextMenuHandler;

        public bool CloneTo(ref IMetaDataControl MetaControl)
        {
            // Only the ID and AllowEdit carry over. Location, size and Curve stay at their
            // defaults, so a clone's hit rectangle is empty until it is set.
            TestMetaControl clone = new TestMetaControl(m_ControlID);
            clone.AllowEdit = AllowEdit;
            Clones.Add(clone);
            MetaControl = clone;
            return true;
        }

        public void SetData(ICurveDisplayInterface Curve, IDataVector DataVector)
        {
            // Only the curve is kept; the data vector is dropped.
            this.Curve = Curve;
        }

        public void UpdateMetaData()
        {
        }

        public bool Draw(Graphics dc)
        {
            return true;
        }

        public bool IsPointInMetaData(int X, int Y)
        {
            // The left and top edges count as inside, the right and bottom edges do not. With
            // Location (10,5), Width 20 and Height 8, the point (29,12) hits and (30,12) misses. A
            // zero Width or Height hits nothing.
            return new Rectangle(Location, new Size(Width, Height)).Contains(X, Y);
        }

        public bool MetaLimits(out double LeftValue, out double RightValue, out double TopValue, out double BottomValue)
        {
            LeftValue = RightValue = TopValue = BottomValue = 0;
            // Returning false, with every bound at zero, says the annotation has no limits of its
            // own.
            return false;
        }

        public bool MetaLimitsInRange(double LeftValue, double RightValue, out double MetaLeft, out double MetaRight, out double MetaTop, out double MetaBottom)
        {
            MetaLeft = MetaRight = MetaTop = MetaBottom = 0;
            return false;
        }

        public void ShowOrHideAnnotation(bool ShowAnnotation)
        {
            Calls.Add("show " + ShowAnnotation);
        }

        public void ShowOrHideAnnotation(AnnotationTypes AnnotationType, bool ShowAnnotation)
        {
            // The enum is written as its number, not its name.
            Calls.Add("show " + (int)AnnotationType + " " + ShowAnnotation);
        }

        public void ShowOrHideAnnotation(AnnotationTypes AnnotationType, int StyleClass, bool ShowAnnotation)
        {
            Calls.Add("show " + (int)AnnotationType + " " + StyleClass + " " + ShowAnnotation);
        }

        public void EnableOrDisableAnnotation(bool EnableAnnotation)
        {
            Calls.Add("enable " + EnableAnnotation);
        }

        public void EnableOrDisableAnnotation(AnnotationTypes AnnotationType, bool EnableAnnotation)
        {
            Calls.Add("enable " + (int)AnnotationType + " " + EnableAnnotation);
        }

        public void EnableOrDisableAnnotation(AnnotationTypes AnnotationType, int StyleClass, bool EnableAnnotation)
        {
            Calls.Add("enable " + (int)AnnotationType + " " + StyleClass + " " + EnableAnnotation);
        }

        public void MouseDownEvent(MouseEventArgs e, Graphics dc)
        {
            MouseCalls.Add("down");
        }

        public void MouseMoveEvent(MouseEventArgs e, Graphics dc)
        {
            MouseCalls.Add("move");
        }

        public void MouseUpEvent(MouseEventArgs e, Graphics dc)
        {
            MouseCalls.Add("up");
        }

        public void DoubleClickEvent(MouseEventArgs e, Graphics dc)
        {
            MouseCalls.Add("double");
        }
    }
}
