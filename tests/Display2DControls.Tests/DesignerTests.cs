/*
 * Hosts the controls on a design surface the way a forms designer does. The test checks that a
 * curve control given a curve factory shows one placeholder curve, and that destroying a component
 * clears any references to it in other components.
 */
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using DataVectorBaseItems;
using Xunit;

namespace Display2DControls.Tests
{
    public class DesignerTests
    {
        [Fact]
        public void DesignersGiveAPlaceholderCurveAndDropTheComponentsThatAreRemoved()
        {
            DesignSurface surface = new DesignSurface();
            // Loading a Form root makes the designer host available so it can create components.
            surface.BeginLoad(typeof(Form));
            IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            CurveControl control = (CurveControl)host.CreateComponent(typeof(CurveControl));
            AxisControl xAxis = (AxisControl)host.CreateComponent(typeof(AxisControl));
            AxisControl yAxis = (AxisControl)host.CreateComponent(typeof(AxisControl));
            CurveFactory curveFactory = (CurveFactory)host.CreateComponent(typeof(CurveFactory));
            AxisFactory axisFactory = (AxisFactory)host.CreateComponent(typeof(AxisFactory));
            control.XAxis = xAxis;
            control.YAxis = yAxis;
            yAxis.AxisFactory = axisFactory;

            control.CurveFactory = curveFactory;
            // No data was added, so the single curve is a placeholder holding an empty continuous
            // vector.
            Assert.IsType<GeneralContinuousDataVector>(control.AllCurves.Single().DataVector);

            host.DestroyComponent(xAxis);
            host.DestroyComponent(axisFactory);
            // Destroying one axis clears only the reference that pointed to it, so the other axis
            // stays in place.
            Assert.Null(control.XAxis);
            Assert.Same(yAxis, control.YAxis);
            Assert.Null(yAxis.AxisFactory);

            host.DestroyComponent(curveFactory);
            // Destroying the curve factory also removes the curves it made.
            Assert.Null(control.CurveFactory);
            Assert.Empty(control.AllCurves);
        }
    }
}
