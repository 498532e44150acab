/*
 * Builds curve display objects for a data vector and a display style. Each constructor loads
 * display plugins from the application's startup folder. It then registers the built-in
 * ContinuousCurve, TrendChart, XYPairCurve and ControlChart types under any of their keys that the
 * loaded plugins did not already supply. GetCurveObject searches the registered
 * ICurveDisplayInterface plugins and returns a clone of the first suitable one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using DisplayBaseItems;
using DisplayInterfaces;
using DataVectorInterfaces;

namespace Display2DControls
{
    public class CurveFactory : Component, ICurveFactory
    {
        //---------------------------------------------------
        // Standard controls
        //---------------------------------------------------
        private IContainer components;
        /// <summary>
        /// Registry of curve prototypes, filled in the constructors and read by GetCurveObject.
        /// </summary>
        private DisplayPluginManager m_DisplayPlugins = new DisplayPluginManager();

        //---------------------------------------------------
        // Constructors and destructors
        //---------------------------------------------------
        public CurveFactory() {
            InitializeComponent();
            // Plugins are loaded before the built-in checks. A loaded plugin already registered
            // under one of these keys therefore takes precedence over the built-in type.
            m_DisplayPlugins.LoadPlugins(Application.StartupPath);
            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.ContinuousCurve")) {
                Object Curve = new Display2DControls.ContinuousCurve();
                m_DisplayPlugins.AddPlugin(Curve);
            }
            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.TrendChart")) {
                Object Curve = new Display2DControls.TrendChart();
                m_DisplayPlugins.AddPlugin(Curve);
            }
            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.XYPairCurve")) {
                Object Curve = new Display2DControls.XYPairCurve();
                m_DisplayPlugins.AddPlugin(Curve);
            }
            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.ControlChart")) {
                Object Curve = new Display2DControls.ControlChart();
                m_DisplayPlugins.AddPlugin(Curve);
            }
        }

        public CurveFactory(IContainer container) {
            // Adding to the container lets the container dispose this factory along with its other
            // components.
            container.Add(this);

            InitializeComponent();
            m_DisplayPlugins.LoadPlugins(Application.StartupPath);
            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.ContinuousCurve")) {
                Object Curve = new Display2DControls.ContinuousCurve();
                m_DisplayPlugins.AddPlugin(Curve);
            }
            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.TrendChart")) {
                Object Curve = new Display2DControls.TrendChart();
                m_DisplayPlugins.AddPlugin(Curve);
            }
            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.XYPairCurve")) {
                Object Curve = new Display2DControls.XYPairCurve();
                m_DisplayPlugins.AddPlugin(Curve);
            }
            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.ControlChart")) {
                Object Curve = new Display2DControls.ControlChart();
                m_DisplayPlugins.AddPlugin(Curve);
            }
        }

        //---------------------------------------------------
        // Exposed methods, properties, and events
        //---------------------------------------------------
        public ICurveDisplayInterface GetCurveObject(IDataVector NewVector, DisplayCurveStyles Style) {
            // Plugins are tried in the order InterfaceList returns them. The first one whose Style
            // equals the requested style and that accepts the vector is used, so an earlier plugin
            // shadows a later one for the same combination.
            ReadOnlyCollection<Object> CurveList = this.m_DisplayPlugins.InterfaceList("ICurveDisplayInterface");
            ICurveDisplayInterface TheCurveObj = null;
            foreach (ICurveDisplayInterface TheObj in CurveList) {
                if (TheObj.Style == Style && TheObj.IsDataTypeSupported(NewVector)) {
                    // The caller receives what CloneTo writes out, not the loop variable itself.
                    TheObj.CloneTo(out TheCurveObj);
                    break;
                }
            }
            // Null when no plugin matches both the style and the vector's data type, so callers
            // must handle a missing curve.
            return TheCurveObj;
        }

        //---------------------------------------------------
        // Methods and procedures
        //---------------------------------------------------
        protected override void Dispose(bool disposing) {
            // Only the container made in InitializeComponent is disposed here; the plugin manager
            // is not.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
