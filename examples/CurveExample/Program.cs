/*
 * Opens a window with two curves, each sampled from a formula over 0 to 10 s, drawn in a
 * CurveControl. The curve area sits beside a vertical and a horizontal AxisControl, which share
 * one AxisFactory. The form forwards mouse events and redraw requests to the curve control. It
 * then adds both vectors and sets the visible range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataVectorBaseItems;
using DataVectorInterfaces;
using Display2DControls;
using DisplayInterfaces;

namespace CurveExample
{
    /// <summary>
    /// A form that shows two computed curves in a CurveControl with an X and a Y axis.
    /// </summary>
    public class ExampleForm : Form
    {
        private CurveControl m_Curves = new CurveControl();
        private AxisControl m_XAxis = new AxisControl();
        private AxisControl m_YAxis = new AxisControl();

        public ExampleForm()
        {
            Text = "Display2DControls example";
            ClientSize = new Size(720, 420);

            AxisFactory axisFactory = new AxisFactory();
            m_YAxis.AxisFactory = axisFactory;
            m_YAxis.AxisType = DisplayAxisTypes.Vertical;
            // The Y axis takes the left 80 pixels and the X axis the bottom 50 pixels, so the
            // curve area is 640 by 370 and the three fill the 720 by 420 client area; the anchors
            // keep that split when the form is resized.
            m_YAxis.SetBounds(0, 0, 80, 370);
            m_YAxis.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            m_XAxis.AxisFactory = axisFactory;
            m_XAxis.AxisType = DisplayAxisTypes.Horizontal;
            m_XAxis.SetBounds(80, 370, 640, 50);
            m_XAxis.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_Curves.SetBounds(80, 0, 640, 370);
            m_Curves.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.AddRange(new Control[] { m_Curves, m_XAxis, m_YAxis });

            m_Curves.CurveFactory = new CurveFactory();
            m_Curves.XAxis = m_XAxis;
            m_Curves.YAxis = m_YAxis;

            // The control leaves the mouse and its repaint to its host, which passes the events on.
            bool used;
            m_Curves.MouseDown += (sender, e) => m_Curves.MouseDownEvent(e, null, out used);
            m_Curves.MouseMove += (sender, e) => m_Curves.MouseMoveEvent(e, null, out used);
            m_Curves.MouseUp += (sender, e) => m_Curves.MouseUpEvent(e, null, out used);
            m_Curves.OnParentRedraw += m_Curves.Invalidate;

            m_Curves.AddData(MakeVector("Damped oscillation", t => 1.5 * Math.Exp(-t / 4) * Math.Cos(3 * t)));
            m_Curves.AddData(MakeVector("Two peaks", t => Math.Exp(-(t - 3) * (t - 3)) + 0.6 * Math.Exp(-(t - 7) * (t - 7) * 4)));
            // The range 0 to 10 covers the sampled time span, and 1.6 to -1.2 spans both curves:
            // the oscillation starts at 1.5 and reaches its lowest value, about -1.16, near t =
            // 1.02.
            m_Curves.SetLimits(0, 10, 1.6, -1.2);
        }

        /// <summary>
        /// A vector of 501 values of the function, at every 0.02 s from 0 to 10 s.
        /// </summary>
        private static GeneralContinuousDataVector MakeVector(string Title, Func<double, double> Function)
        {
            // 501 values cover the 500 steps of 0.02 from 0 to 10 with both ends included.
            double[] values = new double[501];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Function(i * 0.02);
            }

            GeneralContinuousDataVector vector = new GeneralContinuousDataVector();
            vector.Title = Title;
            // The time axis gets no stored values; it runs from 0 in steps of 0.02 for
            // Values.Length points, and the vector raises its change event.
            vector.SetData(0, 0.02, values);
            IVectorAxis axis;
            vector.GetAxisByType(DimensionTypes.TimeVector, out axis);
            axis.AxisUnitTextLong = "Time (s)";
            vector.GetAxisByType(DimensionTypes.AmplitudeVector, out axis);
            axis.AxisUnitTextLong = "Signal (V)";
            return vector;
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new ExampleForm());
        }
    }
}
