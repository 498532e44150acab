using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DataVectorInterfaces;

namespace Display2DControls
{
    /// <summary>
    /// Maps the values of a curve onto the pixel rectangle of the curve and draws them as a line.
    /// The image is turned upside down for data whose peaks point down (PeaksUp false),
    /// and left to right when DrawReversible is set.
    /// </summary>
    public class CurveImageHandler
    {
        /// <summary>
        /// How far, in pixels beside the line, a point still counts as near the curve.
        /// </summary>
        private const int m_NearDistance = 4;
        /// <summary>
        /// Pixels are kept within this range, as the curves keep their positions.
        /// </summary>
        private const float m_PixelOverflow = 30000;

        private List<PointF> m_Points = new List<PointF>();
        private bool m_HasImage;
        private bool m_ImplicitX;
        private double m_LeftValue;
        private double m_RightValue;
        private double m_TopValue;
        private double m_BottomValue;
        private Rectangle m_Area;
        private float m_LineThickness = 1f;
        private bool m_PeaksUp = true;
        private bool m_DrawReversible;

        public float LineThickness
        {
            get
            {
                return m_LineThickness;
            }
            set
            {
                m_LineThickness = value;
            }
        }

        public bool PeaksUp
        {
            get
            {
                return m_PeaksUp;
            }
            set
            {
                m_PeaksUp = value;
            }
        }

        public bool DrawReversible
        {
            get
            {
                return m_DrawReversible;
            }
            set
            {
                m_DrawReversible = value;
            }
        }

        /// <summary>
        /// The top of the pixel rectangle of the curve.
        /// </summary>
        public int LocationY
        {
            get
            {
                return m_Area.Y;
            }
        }

        /// <summary>
        /// Maps a curve whose X values are implicit: evenly spaced from the first to the last of the X axis.
        /// </summary>
        public bool MakeNewImageCont(IVectorAxis XAxis, IVectorAxis YAxis, double Left, double Right,
            double Top, double Bottom, Point Location, int Width, int Height)
        {
            return MakeImage(true, XAxis, YAxis, Left, Right, Top, Bottom, Location, Width, Height);
        }

        /// <summary>
        /// Maps a curve of explicit X and Y value pairs.
        /// </summary>
        public bool MakeNewImage(IVectorAxis XAxis, IVectorAxis YAxis, double Left, double Right,
            double Top, double Bottom, Point Location, int Width, int Height)
        {
            return MakeImage(false, XAxis, YAxis, Left, Right, Top, Bottom, Location, Width, Height);
        }

        /// <summary>
        /// Maps the points added to the data since the last image.
        /// </summary>
        /// <returns>The point from which DrawNewPoints draws the new ones, or -1 if a new image is needed.</returns>
        public int AddPointsToImage(IVectorAxis XAxis, IVectorAxis YAxis)
        {
            if (!m_HasImage || (YAxis.NumPopulatedElements < m_Points.Count))
            {
                return -1;
            }
            int start = Math.Max(m_Points.Count - 1, 0);
            AddPoints(XAxis, YAxis);
            return start;
        }

        public bool DrawImage(Graphics dc, Color CurveColor)
        {
            return DrawNewPoints(dc, CurveColor, 0);
        }

        public bool DrawImage(Graphics dc, Pen CurvePen)
        {
            return DrawPoints(dc, CurvePen, 0);
        }

        public bool DrawNewPoints(Graphics dc, Color CurveColor, int StartingPoint)
        {
            using (Pen pen = new Pen(CurveColor, m_LineThickness))
            {
                return DrawPoints(dc, pen, StartingPoint);
            }
        }

        /// <summary>
        /// The pixel Y of the drawn line at a pixel X.
        /// </summary>
        /// <returns>False, with YPos 0, where the line does not pass XPos.</returns>
        public bool GetYPosAtXPos(int XPos, out int YPos)
        {
            YPos = 0;
            for (int i = 1; i < m_Points.Count; i++)
            {
                PointF a = Turn(m_Points[i - 1]);
                PointF b = Turn(m_Points[i]);
                if (IsValid(a) && IsValid(b) && (Math.Min(a.X, b.X) <= XPos) && (XPos <= Math.Max(a.X, b.X)))
                {
                    float part = (a.X == b.X) ? 0 : (XPos - a.X) / (b.X - a.X);
                    YPos = (int)Math.Round(a.Y + part * (b.Y - a.Y));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if the pixel lies within a few pixels of the drawn line.
        /// </summary>
        public bool IsPointNearCurve(int X, int Y)
        {
            double near = m_NearDistance + m_LineThickness / 2;
            for (int i = 0; i < m_Points.Count; i++)
            {
                PointF a = Turn(m_Points[i]);
                PointF b = (i + 1 < m_Points.Count) ? Turn(m_Points[i + 1]) : a;
                if (!IsValid(b))
                {
                    b = a;
                }
                if (IsValid(a) && (DistanceToSegment(X, Y, a, b) <= near))
                {
                    return true;
                }
            }
            return false;
        }

        private bool MakeImage(bool ImplicitX, IVectorAxis XAxis, IVectorAxis YAxis, double Left, double Right,
            double Top, double Bottom, Point Location, int Width, int Height)
        {
            m_ImplicitX = ImplicitX;
            m_LeftValue = Left;
            m_RightValue = Right;
            m_TopValue = Top;
            m_BottomValue = Bottom;
            m_Area = new Rectangle(Location, new Size(Width, Height));
            m_Points.Clear();
            m_HasImage = true;
            AddPoints(XAxis, YAxis);
            return true;
        }

        private void AddPoints(IVectorAxis XAxis, IVectorAxis YAxis)
        {
            double[] xValues = null;
            double[] yValues = null;
            YAxis.GetData(ref yValues);
            int count = Math.Min(YAxis.NumPopulatedElements, yValues.Length);
            double step = 0;
            if (m_ImplicitX)
            {
                count = Math.Min(count, XAxis.NumElements);
                if (XAxis.NumElements > 1)
                {
                    step = (XAxis.Last - XAxis.First) / (XAxis.NumElements - 1);
                }
            }
            else
            {
                XAxis.GetData(ref xValues);
                count = Math.Min(count, Math.Min(XAxis.NumPopulatedElements, xValues.Length));
            }

            for (int i = m_Points.Count; i < count; i++)
            {
                double x = m_ImplicitX ? XAxis.First + i * step : xValues[i];
                m_Points.Add(new PointF(ToPixel(x, m_LeftValue, m_RightValue, m_Area.X, m_Area.Width),
                    ToPixel(yValues[i], m_TopValue, m_BottomValue, m_Area.Y, m_Area.Height)));
            }
        }

        private bool DrawPoints(Graphics dc, Pen CurvePen, int StartingPoint)
        {
            if (!m_HasImage)
            {
                return false;
            }

            // Keep the line within the rectangle of the curve, its edges included.
            GraphicsState state = dc.Save();
            dc.SetClip(new Rectangle(m_Area.X, m_Area.Y, m_Area.Width + 1, m_Area.Height + 1), CombineMode.Intersect);

            // Draw each run of valid points as one line; a NaN value breaks the line.
            List<PointF> run = new List<PointF>();
            for (int i = Math.Max(StartingPoint, 0); i <= m_Points.Count; i++)
            {
                if ((i < m_Points.Count) && IsValid(m_Points[i]))
                {
                    run.Add(Turn(m_Points[i]));
                    continue;
                }
                if (run.Count > 1)
                {
                    dc.DrawLines(CurvePen, run.ToArray());
                }
                run.Clear();
            }

            dc.Restore(state);
            return true;
        }

        private PointF Turn(PointF Pixel)
        {
            if (!m_PeaksUp)
            {
                Pixel.Y = 2 * m_Area.Y + m_Area.Height - Pixel.Y;
            }
            if (m_DrawReversible)
            {
                Pixel.X = 2 * m_Area.X + m_Area.Width - Pixel.X;
            }
            return Pixel;
        }

        private static float ToPixel(double Value, double From, double To, int Start, int Length)
        {
            double pixel = Start;
            if (To != From)
            {
                pixel += (Value - From) * Length / (To - From);
            }
            return (float)Math.Max(Math.Min(pixel, m_PixelOverflow), -m_PixelOverflow);
        }

        private static bool IsValid(PointF Pixel)
        {
            return !float.IsNaN(Pixel.X) && !float.IsNaN(Pixel.Y);
        }

        private static double DistanceToSegment(int X, int Y, PointF A, PointF B)
        {
            double dx = B.X - A.X;
            double dy = B.Y - A.Y;
            double length = dx * dx + dy * dy;
            double part = (length == 0) ? 0 : ((X - A.X) * dx + (Y - A.Y) * dy) / length;
            part = Math.Max(0, Math.Min(1, part));
            double nearX = A.X + part * dx - X;
            double nearY = A.Y + part * dy - Y;
            return Math.Sqrt(nearX * nearX + nearY * nearY);
        }
    }
}
