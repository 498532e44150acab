using System.Drawing;

namespace DisplayBaseItems
{
    /// <summary>
    /// The title of an axis: the long title where it fits along the axis, the short one
    /// otherwise, centred along the axis; turned a quarter to the left for vertical axes.
    /// </summary>
    public class AxisTitle
    {
        private string m_LongTitle = "";
        private string m_ShortTitle = "";
        private bool m_RotateTitle;
        private Color m_BackgroundColor = Color.White;
        private Color m_TextColor = Color.Black;

        public string LongTitle
        {
            get
            {
                return m_LongTitle;
            }
            set
            {
                m_LongTitle = value;
            }
        }

        public string ShortTitle
        {
            get
            {
                return m_ShortTitle;
            }
            set
            {
                m_ShortTitle = value;
            }
        }

        public bool RotateTitle
        {
            get
            {
                return m_RotateTitle;
            }
            set
            {
                m_RotateTitle = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return m_BackgroundColor;
            }
            set
            {
                m_BackgroundColor = value;
            }
        }

        public Color TextColor
        {
            get
            {
                return m_TextColor;
            }
            set
            {
                m_TextColor = value;
            }
        }

        /// <summary>
        /// Draws the title.  A horizontal title is centred on the Length pixels that start
        /// Margin pixels right of Location, with its bottom at Extent.  A rotated title is
        /// centred on the Length pixels that start Margin pixels below Location, with its
        /// top (before turning) at Location.X; Extent is then the width of the axis.
        /// </summary>
        /// <returns>False if neither title fits.</returns>
        public bool Draw(Graphics dc, Font TitleFont, int Length, int Extent, int Margin, Point Location)
        {
            string title = m_LongTitle;
            SizeF size = dc.MeasureString(title ?? "", TitleFont);
            if (size.Width > Length)
            {
                title = m_ShortTitle;
                size = dc.MeasureString(title ?? "", TitleFont);
            }
            if (string.IsNullOrEmpty(title) || size.Width > Length)
            {
                return false;
            }

            Brush background = new SolidBrush(m_BackgroundColor);
            Brush text = new SolidBrush(m_TextColor);
            if (m_RotateTitle)
            {
                float along = Location.Y + Margin + (Length + size.Width) / 2;
                System.Drawing.Drawing2D.GraphicsState state = dc.Save();
                dc.TranslateTransform(Location.X, along);
                dc.RotateTransform(-90);
                dc.FillRectangle(background, 0, 0, size.Width, size.Height);
                dc.DrawString(title, TitleFont, text, 0, 0);
                dc.Restore(state);
            }
            else
            {
                float along = Location.X + Margin + (Length - size.Width) / 2;
                dc.FillRectangle(background, along, Extent - size.Height, size.Width, size.Height);
                dc.DrawString(title, TitleFont, text, along, Extent - size.Height);
            }
            background.Dispose();
            text.Dispose();
            return true;
        }
    }
}
