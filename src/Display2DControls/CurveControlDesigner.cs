/*
 * Gives CurveControl its behaviour in the Windows Forms designer. Initialize binds the designer to
 * the control and subscribes to the control's change events and to the host's ComponentRemoved
 * notification; Dispose removes those same subscriptions. When a component the control uses as its
 * CurveFactory, XAxis or YAxis is deleted, that property is cleared through the change service.
 * Giving a control with no curves a factory adds one empty continuous data vector.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Display2DControls
{
    public class CurveControlDesigner : ControlDesigner
    {
        /// <summary>
        /// Set only in Initialize; if the component is not a CurveControl it stays null and no
        /// events are hooked.
        /// </summary>
        private CurveControl m_CurveControl;
        private DesignerVerbCollection verbs = null;

        public CurveControlDesigner() : base() {
        }

        public override void DoDefaultAction() {
        }

        public override void Initialize(System.ComponentModel.IComponent component) {
            m_CurveControl = component as CurveControl;

            // For the wrong component type the error is shown and base.Initialize is skipped, so
            // the designer stays unbound and Dispose's null check keeps it away from the events.
            if (m_CurveControl == null) {
                DisplayError(new ArgumentException("Tried to use the CurveControlDesigner with a class that does not inherit from CurveControl.", "component"));
                return;
            }
            base.Initialize(component);

            m_CurveControl.OnChangeCurveComponentHandler += new CurveControl.ChangeCurveComponentHandler(m_CurveControl_OnChangeCurveComponentHandler);
            m_CurveControl.OnChangeXAxisHandler += new CurveControl.ChangeXAxisHandler(m_CurveControl_OnChangeXAxisHandler);
            m_CurveControl.OnChangeYAxisHandler += new CurveControl.ChangeYAxisHandler(m_CurveControl_OnChangeYAxisHandler);

            IComponentChangeService iCchangeSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (iCchangeSvc != null) {
                iCchangeSvc.ComponentRemoved += new ComponentEventHandler(ComponentRemoved);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && m_CurveControl != null) {
                // Removing with fresh delegate instances works because delegates compare equal by
                // target and method, matching the ones added in Initialize.
                m_CurveControl.OnChangeCurveComponentHandler -= new CurveControl.ChangeCurveComponentHandler(m_CurveControl_OnChangeCurveComponentHandler);
                m_CurveControl.OnChangeXAxisHandler -= new CurveControl.ChangeXAxisHandler(m_CurveControl_OnChangeXAxisHandler);
                m_CurveControl.OnChangeYAxisHandler -= new CurveControl.ChangeYAxisHandler(m_CurveControl_OnChangeYAxisHandler);

                IComponentChangeService iCchangeSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                if (iCchangeSvc != null) {
                    iCchangeSvc.ComponentRemoved -= new ComponentEventHandler(ComponentRemoved);
                }
            }
            base.Dispose(disposing);
        }

        public override DesignerVerbCollection Verbs {
            get {
                // Created on first use and left empty, so the control offers no custom designer
                // verbs.
                if (verbs == null) {
                    verbs = new DesignerVerbCollection();
                }
                return verbs;
            }
        }

        /// <summary>
        /// Called for any component removed from the design surface. The three checks are
        /// independent, so a removed component that fills several roles has each of them cleared.
        /// </summary>
        void ComponentRemoved(object sender, ComponentEventArgs cea) {
            if (cea.Component == m_CurveControl.CurveFactory) {
                // Wrapping the assignment in RaiseComponentChanging and RaiseComponentChanged
                // reports the old value and null to the change service, so serialization and undo
                // see the cleared reference.
                this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["CurveFactory"]);
                this.m_CurveControl.CurveFactory = null;
                this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["CurveFactory"], cea.Component, null);
            }
            if (cea.Component == m_CurveControl.XAxis) {
                this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["XAxis"]);
                this.m_CurveControl.XAxis = null;
                this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["XAxis"], cea.Component, null);
            }
            if (cea.Component == m_CurveControl.YAxis) {
                this.RaiseComponentChanging(TypeDescriptor.GetProperties(this.Control)["YAxis"]);
                this.m_CurveControl.YAxis = null;
                this.RaiseComponentChanged(TypeDescriptor.GetProperties(this.Control)["YAxis"], cea.Component, null);
            }
        }

        private void m_CurveControl_OnChangeCurveComponentHandler(CurveControl CurveCtrl) {
            // A vector is added only when a factory is present and AllCurves is empty, so repeated
            // changes do not stack extra vectors.
            if ((CurveCtrl.CurveFactory != null) && (CurveCtrl.AllCurves.Count == 0)) {
                DataVectorBaseItems.GeneralContinuousDataVector vec = new DataVectorBaseItems.GeneralContinuousDataVector();
                CurveCtrl.AddData(vec);
            }
        }
        private void m_CurveControl_OnChangeXAxisHandler(CurveControl CurveCtrl) {
        }
        private void m_CurveControl_OnChangeYAxisHandler(CurveControl CurveCtrl) {
        }
    }
}
