using System;

namespace NorleriaDefines
{
    /// <summary>
    /// How a curve display scales its curves while their data grows.
    /// NONE leaves the scale alone; AUTOSCALE rescales a curve to its new points.
    /// </summary>
    public enum DisplayScaleModes
    {
        NONE,
        AUTOSCALE,
    }

    /// <summary>
    /// Event arguments that a handler marks as handled to stop the control's own handling.
    /// </summary>
    public class NorleriaEventArgs : EventArgs
    {
        private bool m_Handled;

        public NorleriaEventArgs(EventArgs e)
        {
        }

        public bool Handled
        {
            get
            {
                return m_Handled;
            }
            set
            {
                m_Handled = value;
            }
        }
    }
}
