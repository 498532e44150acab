/*
 * Carries the range and both titles of one axis stack between an axis control and its callers.
 * CopyTo writes those four values through the interface onto any target, and CloneTo builds a
 * fresh instance and fills it with CopyTo, so the clone's AxisObject is null.
 */
using DisplayInterfaces;

namespace DisplayBaseItems
{
    /// <summary>
    /// Range and titles of one axis stack.  The axis object belongs to the axis
    /// control that draws the stack, so copies and clones leave it behind.
    /// </summary>
    public class AxisUpdateInformation : IAxisUpdateInformation
    {
        private IAxisInterface m_AxisObject;
        /// <summary>
        /// Titles start as empty strings and the range as 0 to 0 until they are set.
        /// </summary>
        private string m_AxisTitleLong = "";
        private string m_AxisTitleShort = "";
        private double m_First;
        private double m_Last;

        /// <summary>
        /// Set by the axis control that draws the stack; the setter accepts null.
        /// </summary>
        public IAxisInterface AxisObject
        {
            get
            {
                return m_AxisObject;
            }
            set
            {
                m_AxisObject = value;
            }
        }

        public string AxisTitleLong
        {
            get
            {
                return m_AxisTitleLong;
            }
            set
            {
                m_AxisTitleLong = value;
            }
        }

        public string AxisTitleShort
        {
            get
            {
                return m_AxisTitleShort;
            }
            set
            {
                m_AxisTitleShort = value;
            }
        }

        public double First
        {
            get
            {
                return m_First;
            }
            set
            {
                m_First = value;
            }
        }

        public double Last
        {
            get
            {
                return m_Last;
            }
            set
            {
                m_Last = value;
            }
        }

        public bool CopyTo(IAxisUpdateInformation AxisInfo)
        {
            // The target's AxisObject is not touched, so it keeps whatever axis it already had; a
            // null AxisInfo throws here.
            AxisInfo.AxisTitleLong = m_AxisTitleLong;
            AxisInfo.AxisTitleShort = m_AxisTitleShort;
            AxisInfo.First = m_First;
            AxisInfo.Last = m_Last;
            // Always true, so CloneTo can return this result directly.
            return true;
        }

        public bool CloneTo(out IAxisUpdateInformation AxisInfo)
        {
            AxisInfo = new AxisUpdateInformation();
            return CopyTo(AxisInfo);
        }
    }
}
