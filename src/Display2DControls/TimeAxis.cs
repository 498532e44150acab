/*
 * Draws a horizontal time axis with tick marks and date or time labels onto a Graphics surface, as
 * a plugin component that implements the axis interfaces. The visible range runs from BaseTime to
 * BaseTime plus Last seconds. Every property setter stores its value and raises
 * OnAxisComponentChangeHandler so a host can redraw. Draw calls DrawTimeAxis, which measures a
 * reference character, paints the background and bar, and asks TimeInterval for a label format and
 * a tick step taken from the constructor's table. It then walks along the axis placing minor tics,
 * major tics and labels built by IntlDateString. Pens and brushes are recreated whenever their
 * color or width changes, and Dispose releases them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DisplayBaseItems;
using DisplayInterfaces;

namespace Display2DControls
{
    [DisplayPlugin]
    public class TimeAxis : Component, IAxisInterface, IAxisInterfaceSize
    {
        /// <summary>
        /// Label styles that TimeInterval picks from the length of the visible span; IntlDateString
        /// and the label loop in DrawTimeAxis branch on them.
        /// </summary>
        private enum AxisTimeFormats
        {
            Minute,
            Hour_Minute,
            Date_Time,
            Date_Day,
            Date_Mon,
            Date_Year
        };
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Start of the visible range; DrawTimeAxis uses it as the time at the left edge, and the
        /// right edge is this plus m_Last seconds.
        /// </summary>
        private DateTime m_BaseTime = DateTime.Now;
        private DisplayAxisTypes m_AxisType;
        private String m_ShortTitle = "";
        private String m_LongTitle = "";
        private Font m_Font;
        private AxisTitle m_AxisTitle;
        private int m_Height;
        private int m_Width;
        private int m_BarWidth = 2;
        private float m_TicWidth = 1;
        private int m_MinorTicHeight = 3;
        private int m_MajorTicHeight = 6;
        /// <summary>
        /// Tic height used only by GetMinimumSize; the drawn tics use m_MinorTicHeight and
        /// m_MajorTicHeight instead.
        /// </summary>
        private int m_LargeTic = 5;
        private Pen m_TicPen;
        private Brush m_BkgBrush;
        private Brush m_TextBrush;
        private Pen m_AxisPen;
        private Color m_TicColor = Color.Black;
        private Color m_BackgroundColor = Color.White;
        private Color m_TextColor = Color.Black;
        private Color m_AxisColor = Color.Gray;
        /// <summary>
        /// Sample text that GetMinimumSize measures to reserve room for one label.
        /// </summary>
        private String m_MaximumSizeText = "10000.00";
        private int m_TopMargin = 1;
        private int m_BottomMargin = 1;
        private int m_LeftMargin = 1;
        private int m_RightMargin = 1;
        private bool m_ShowMinorTics = true;
        private bool m_ShowMajorTics = true;
        private bool m_ShowAxisTitle = true;
        private bool m_ShowAxisValues = true;
        private Point m_Location = new Point( 0, 0 );
        private float m_First = 100;
        /// <summary>
        /// Seconds from m_BaseTime to the right edge of the axis; DrawTimeAxis reads this, not
        /// m_First.
        /// </summary>
        private float m_Last = 1000;
        /// <summary>
        /// Size of one "S" in the current font, measured at the start of each DrawTimeAxis call;
        /// ColumnWidth and RowHeight multiply it.
        /// </summary>
        private SizeF m_TextSize = new SizeF( 0, 0 );
        /// <summary>
        /// Number of rows in the two step tables filled by the constructor.
        /// </summary>
        private int MAX_NUM_TIME_INT = 21;
        /// <summary>
        /// Parallel tables, one row per candidate step: m_SpanInSeconds is the minor tick interval
        /// and m_SpanDivider is how many minor tics make one major tic.
        /// </summary>
        private int[] m_SpanInSeconds;
        private int[] m_SpanDivider;
        /// <summary>
        /// Creates the pens, brushes, title object and default font, then fills the 21 step rows in
        /// order of growing interval, from 10 seconds up to 365 days.
        /// </summary>
        public TimeAxis()
        {
            m_Location.X = 0;
            m_Location.Y = 0;
            m_Font = null;
            m_BkgBrush = new SolidBrush( m_BackgroundColor );
            m_TextBrush = new SolidBrush( m_TextColor );
            m_AxisTitle = new AxisTitle();
            m_AxisPen = new Pen(m_AxisColor);
            m_TicPen = new Pen( m_TicColor, m_TicWidth );
            m_Font = new Font( "Microsoft Sans Serif", 10, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0 );
            InitializeComponent();

            m_SpanInSeconds = new int[MAX_NUM_TIME_INT];
            m_SpanDivider   = new int[MAX_NUM_TIME_INT];
            
            // Each row sets an interval and its divider. For example, row 2 is 60 seconds with
            // divider 10, which puts a major tic every 10 minutes. TimeInterval scans the rows
            // from the top and stops at the first one that is wide enough, so they must stay in
            // ascending order.
            int n = 0;
            m_SpanInSeconds[n] = 10;
            m_SpanDivider[n] = 6;
            n++; m_SpanInSeconds[n] = 15;
            m_SpanDivider[n] = 8;
            n++; m_SpanInSeconds[n] = 60;
            m_SpanDivider[n] = 10;
            n++; m_SpanInSeconds[n] = 2 * 60;
            m_SpanDivider[n] = 15;
            n++; m_SpanInSeconds[n] = 10 * 60;
            m_SpanDivider[n] = 6;
            n++; m_SpanInSeconds[n] = 15 * 60;
            m_SpanDivider[n] = 8;
            n++; m_SpanInSeconds[n] = 30 * 60;
            m_SpanDivider[n] = 8;
            n++; m_SpanInSeconds[n] = 60 * 60;
            m_SpanDivider[n] = 8;
            n++; m_SpanInSeconds[n] = 2 * 60 * 60;
            m_SpanDivider[n] = 6;
            n++; m_SpanInSeconds[n] = 4 * 60 * 60;
            m_SpanDivider[n] = 6;
            n++; m_SpanInSeconds[n] = 12 * 60 * 60;
            m_SpanDivider[n] = 4;
            n++; m_SpanInSeconds[n] = 1 * 24 * 60 * 60;
            m_SpanDivider[n] = 7;
            n++; m_SpanInSeconds[n] = 2 * 24 * 60 * 60;
            m_SpanDivider[n] = 7;
            n++; m_SpanInSeconds[n] = 3 * 24 * 60 * 60;
            m_SpanDivider[n] = 7;
            n++; m_SpanInSeconds[n] = 7 * 24 * 60 * 60;
            m_SpanDivider[n] = 4;
            n++; m_SpanInSeconds[n] = 14 * 24 * 60 * 60;
            m_SpanDivider[n] = 8;
            n++; m_SpanInSeconds[n] = 21 * 24 * 60 * 60;
            m_SpanDivider[n] = 12;
            n++; m_SpanInSeconds[n] = 28 * 24 * 60 * 60;
            m_SpanDivider[n] = 12;
            n++; m_SpanInSeconds[n] = 90 * 24 * 60 * 60;
            m_SpanDivider[n] = 8;
            n++; m_SpanInSeconds[n] = 180 * 24 * 60 * 60;
            m_SpanDivider[n] = 8;
            n++; m_SpanInSeconds[n] = 365 * 24 * 60 * 60;
            m_SpanDivider[n] = 10;
        }

        /// <summary>
        /// Registers the axis with a designer container, which can then dispose it together with
        /// the other components.
        /// </summary>
        public TimeAxis( IContainer container ) : this()
        {
            container.Add( this );
        }

        /// <summary>
        /// Raises the change event with this axis as the sender when there are subscribers. It
        /// returns true in every case, and every setter calls it after storing its value.
        /// </summary>
        private bool NotifyObjectChange()
        {
            if ( this.OnAxisComponentChangeHandler != null )
            {
                this.OnAxisComponentChangeHandler( this );
            }
            return true;
        }

        /// <summary>
        /// Setting this raises no change event, unlike the interface properties.
        /// </summary>
        public DateTime BaseTime 
        { 
            set 
            { 
                m_BaseTime = value; 
            } 
            get 
            { 
                return m_BaseTime; 
            } 
        }

        #region IAxisInterface
        public event AxisComponentChangeHandler OnAxisComponentChangeHandler;

        public DisplayAxisStyles Style
        {
            get { return DisplayAxisStyles.Time; }
        }

        public DisplayAxisTypes AxisType
        {
            get {  return m_AxisType; }
            set 
            { m_AxisType = value;  NotifyObjectChange(); }
        }

        /// <summary>
        /// Builds a new TimeAxis and fills it through CopyTo, so the result carries the settings
        /// that CopyTo transfers.
        /// </summary>
        public bool CloneTo( out IAxisInterface AxisObject )
        {
            bool status = false;
            AxisObject = new TimeAxis();
            if ( AxisObject != null )
            {
                status = CopyTo( AxisObject );
            }
            return status;
        }

        /// <summary>
        /// Copies each setting through the target's public setters, so a target of this class
        /// raises its change event once per property and rebuilds its pens and brushes. BaseTime is
        /// not an interface member and is not among the copied values.
        /// </summary>
        public bool CopyTo( IAxisInterface AxisObject )
        {
            AxisObject.AxisTitleLong = this.AxisTitleLong;
            AxisObject.AxisTitleShort = this.AxisTitleShort;
            AxisObject.BackgroundColor = this.BackgroundColor;
            AxisObject.BottomMargin = this.BottomMargin;
            AxisObject.First = this.First;
            AxisObject.Height = this.Height;
            AxisObject.Last = this.Last;
            AxisObject.LeftMargin = this.LeftMargin;
            AxisObject.Location = this.Location;
            AxisObject.RightMargin = this.RightMargin;
            AxisObject.ShowAxisTitle = this.ShowAxisTitle;
            AxisObject.ShowAxisValues = this.ShowAxisValues;
            AxisObject.TextColor = this.TextColor;
            AxisObject.TopMargin = this.TopMargin;
            AxisObject.Width = this.Width;
            AxisObject.ShowMinorTics = this.ShowMinorTics;
            AxisObject.ShowMajorTics = this.ShowMajorTics;
            AxisObject.MinorTicHeight = this.MinorTicHeight;
            AxisObject.MajorTicHeight = this.MajorTicHeight;
            AxisObject.TicWidth = this.TicWidth;
            AxisObject.BarWidth = this.BarWidth;
            AxisObject.AxisColor = this.AxisColor;
            AxisObject.TicColor = this.TicColor;
            AxisObject.AxisType = this.AxisType;
            AxisObject.AxisFont = this.AxisFont;
            // MaximumSizeText belongs to the second interface, so it is copied only when the
            // target also implements that interface.
            if ( AxisObject is IAxisInterfaceSize )
            {
                ( (IAxisInterfaceSize) AxisObject ).MaximumSizeText = this.MaximumSizeText;
            }
            return true;
        }
        
        #endregion

        #region IAxisInterfaceSize
        /// <summary>
        /// Vertical axes get the default 20 by 3. A horizontal axis needs room for the tics plus
        /// one text row each for the title and the values. For example, with text 16 pixels high
        /// and both rows shown, the height is 5 + 4 + 16 + 16 = 41. The width is 20 plus 110
        /// percent of the sample text's width. The method always returns true.
        /// </summary>
        public bool GetMinimumSize( System.Drawing.Graphics dc, out int MinimumWidth, out int MinimumHeight )
        {
            bool status = true;
            MinimumWidth = 20;
            MinimumHeight = 3;
            if ( m_AxisType == DisplayAxisTypes.Horizontal )
            {
                SizeF text = dc.MeasureString( m_MaximumSizeText, m_Font );
                MinimumHeight = m_LargeTic +  4;
                if ( m_ShowAxisTitle )
                {
                    MinimumHeight += (int) text.Height;
                }
                if ( this.m_ShowAxisValues )
                {
                    MinimumHeight += (int) text.Height;
                }
                MinimumWidth += (int) (text.Width * 1.1 );
            }
            return status;
        }

        /// <summary>
        /// A time axis is drawn horizontally, so the title is set to unrotated before each draw.
        /// </summary>
        public bool Draw( System.Drawing.Graphics dc )
        {
            m_AxisTitle.RotateTitle = false;
            return DrawTimeAxis( dc );
        }
        #endregion

        #region IAxisParameters

        public int Width
        {
            get { return m_Width; }
            set 
            { m_Width = value;  NotifyObjectChange(); }
        }

        public int Height
        {
            get { return m_Height; }
            set 
            { m_Height = value;  NotifyObjectChange(); }
        }

        public Point Location
        {
            get { return m_Location; }
            set { m_Location = value; NotifyObjectChange();}
        }

        public int BarWidth
        {
            get { return m_BarWidth; }
            set { m_BarWidth = value; NotifyObjectChange();}
        }

        public int MajorTicHeight
        {
            get { return m_MajorTicHeight; }
            set { m_MajorTicHeight = value; NotifyObjectChange();}
        }

        public int MinorTicHeight
        {
            get { return m_MinorTicHeight; }
            set { m_MinorTicHeight = value; NotifyObjectChange();}
        }

        /// <summary>
        /// The pen is rebuilt from both the width and the color, so TicWidth and TicColor each keep
        /// the other's current value.
        /// </summary>
        public float TicWidth
        {
            get { return m_TicWidth; }
            set 
            {
                m_TicWidth = value;
                m_TicPen.Dispose();
                m_TicPen = new Pen( m_TicColor, m_TicWidth );
                NotifyObjectChange();
            }
        }

        public Color TicColor
        {
            get { return m_TicColor; }
            set 
            {
                m_TicColor = value;
                m_TicPen.Dispose();
                m_TicPen = new Pen( m_TicColor, m_TicWidth );
                NotifyObjectChange();
            }
        }

        /// <summary>
        /// The title object receives the new color too, so the title matches the axis background.
        /// </summary>
        public Color BackgroundColor
        {
            get { return m_BackgroundColor;}
            set 
            {
                m_BackgroundColor = value;
                m_BkgBrush.Dispose();
                m_BkgBrush = null;
                m_BkgBrush = new SolidBrush( m_BackgroundColor );
                m_AxisTitle.BackgroundColor = m_BackgroundColor;
                NotifyObjectChange();
            }
        }

        public Color TextColor
        {
            get { return m_TextColor;}
            set 
            {
                m_TextColor = value;
                m_TextBrush.Dispose();
                m_TextBrush = new SolidBrush( m_TextColor );
                m_AxisTitle.TextColor = m_TextColor;
                NotifyObjectChange();
            }
        }

        public Color AxisColor
        {
            get { return m_AxisColor; }
            set 
            {
                m_AxisColor = value;
                m_AxisPen.Dispose();
                m_AxisPen = new Pen(m_AxisColor);
                NotifyObjectChange();
            }
        }

        /// <summary>
        /// Stores the caller's Font object itself; the axis uses it for measuring and drawing but
        /// does not dispose it.
        /// </summary>
        public Font AxisFont
        {
            get { return m_Font; }
            set 
            {
                m_Font = value;
                NotifyObjectChange();
            }
        }

        public int TopMargin
        {
            get { return m_TopMargin; }
            set { m_TopMargin = value; NotifyObjectChange();}
        }

        public int LeftMargin
        {
            get { return m_LeftMargin; }
            set { m_LeftMargin = value; NotifyObjectChange();}
        }

        public int RightMargin
        {
            get { return m_RightMargin; }
            set { m_RightMargin = value; NotifyObjectChange();}
        }

        public int BottomMargin
        {
            get { return m_BottomMargin; }
            set { m_BottomMargin = value; NotifyObjectChange();}
        }

        public bool ShowMinorTics
        {
            get { return m_ShowMinorTics; }
            set { m_ShowMinorTics = value; NotifyObjectChange();}
        }

        public bool ShowMajorTics
        {
            get { return m_ShowMajorTics; }
            set { m_ShowMajorTics = value; NotifyObjectChange();}
        }

        public bool ShowAxisTitle
        {
            get { return m_ShowAxisTitle; }
            set { m_ShowAxisTitle = value; NotifyObjectChange();}
        }

        public bool ShowAxisValues
        {
            get { return m_ShowAxisValues; }
            set { m_ShowAxisValues = value; NotifyObjectChange();}
        }

        public String AxisTitleShort
        {
            get { return m_ShortTitle; }
            set
            {
                m_ShortTitle = value;
                NotifyObjectChange();
            }
        }

        public String AxisTitleLong
        {
            get { return m_LongTitle; }
            set
            {
                m_LongTitle = value;
                NotifyObjectChange();
            }
        }

        /// <summary>
        /// Stored as a float, so second counts above 2^24 (16,777,216, about 194 days) are rounded
        /// to the nearest representable float value.
        /// </summary>
        public double First
        {
            get { return m_First; }
            set 
            { 
                m_First = (float)value;
                NotifyObjectChange();
            }
        }

        /// <summary>
        /// Also stored as a float; DrawTimeAxis adds this many seconds to BaseTime to find the
        /// right edge.
        /// </summary>
        public double Last
        {
            get { return m_Last; }
            set 
            { 
                m_Last = (float)value;
                NotifyObjectChange();
            }
        }

        public String MaximumSizeText
        {
            get { return m_MaximumSizeText; }
            set 
            {
                m_MaximumSizeText = value;
                NotifyObjectChange();
            }
        }
        #endregion

        /// <summary>
        /// Width in pixels of the given number of text columns
        /// </summary>
        private int ColumnWidth( int NumColumns )
        {
            return NumColumns * (int) this.m_TextSize.Width;
        }
        /// <summary>
        /// Pixel height of the given number of text rows; it is valid only after DrawTimeAxis has
        /// measured m_TextSize.
        /// </summary>
        private int RowHeight( int NumRows )
        {
            return NumRows * (int) this.m_TextSize.Height;
        }

        /// <summary>
        /// Chooses the label format and the minimum pixel spacing between labels, then picks the
        /// first row of the step table whose major interval is at least that spacing wide on
        /// screen. It returns the minor tick interval in seconds, and MajorIndex returns the number
        /// of minor tics per major tic. ColumnWidth depends on m_TextSize, so this must run after
        /// DrawTimeAxis has measured the font.
        /// </summary>
        private double TimeInterval( Graphics dc, DateTime FirstTime, DateTime LastTime, int AxisWidth, out int MajorIndex, out AxisTimeFormats TimeFormat, out int Spacing )
        {
            // Each format branch needs a short span and, for the finer formats, the same hour, day
            // or year at both ends. For example, 30 minutes from 10:05 to 10:35 gives Minute
            // format, while 10:45 to 11:15 falls through to Hour_Minute.
            TimeSpan Span = LastTime - FirstTime;
            if ( ( Span.TotalSeconds < 3600 ) && ( ( FirstTime.Hour == LastTime.Hour ) ) )
            {
                TimeFormat = AxisTimeFormats.Minute;
                Spacing = ColumnWidth( 7 );
            }    
            else if ( ( Span.TotalSeconds < 4 * 3600 ) && ( ( FirstTime.Day == LastTime.Day ) ) )
            {
                TimeFormat = AxisTimeFormats.Hour_Minute;
                Spacing = ColumnWidth( 7 );
            }    
            else if ( ( Span.TotalSeconds < 5 * 24 * 3600 ) )
            {
                TimeFormat = AxisTimeFormats.Date_Time;
                Spacing = ColumnWidth( 12 );
            }    
            else if ( ( Span.TotalSeconds < 65 * 24 * 3600 ) && ( FirstTime.Year == LastTime.Year ) )
            {
                TimeFormat = AxisTimeFormats.Date_Mon;
                Spacing = ColumnWidth( 7 );
            }    
            else
            {
                TimeFormat = AxisTimeFormats.Date_Year;
                Spacing = ColumnWidth( 12 );
            }   
            int n = 0;
            int MaxNumItems = m_SpanInSeconds.Length;
            // The condition computes the pixel width of one major interval: axis width divided by
            // the number of major intervals in the span. For example, with a 1800 second span, a
            // 600 pixel axis and a 70 pixel spacing, row 0 (60 s major) gives 20 px and row 1 (120
            // s) gives 40 px, but row 2 (600 s) gives 200 px, so the search stops at row 2.
            while ( (int) ( AxisWidth / ( Span.TotalSeconds / ( m_SpanDivider[n] * m_SpanInSeconds[n] ) ) ) < Spacing )
            {
                n++;
                // The search stops at the last row even when that row is still too narrow, so the
                // index never runs past the table.
                if ( n == MaxNumItems - 1 )
                {
                    break;
                }
            }
            MajorIndex = m_SpanDivider[n];
            return ( m_SpanInSeconds[n] );
        }

        /// <summary>
        /// Builds the label for one tick. Minute and Hour_Minute give hour:minute on a 24 hour
        /// clock, for example 14:05. The date formats give month/day, with the year added for
        /// Date_Year, because RegionalModel is fixed at 0 here.
        /// </summary>
        private void IntlDateString( DateTime ItemDate, AxisTimeFormats TimeFormat, out String DateText )
        {
            int RegionalModel = 0;
            String DateSeparator = "/";
            String TimeSeparator = ":";
            
            DateText = "";
            if ( ( TimeFormat == AxisTimeFormats.Hour_Minute ) || ( TimeFormat == AxisTimeFormats.Minute ) )
            {
                DateText = ItemDate.Hour.ToString() + TimeSeparator + ItemDate.Minute.ToString( "00" );
                return;
            }

            if ( RegionalModel == 0 )
            {
                if ( TimeFormat == AxisTimeFormats.Date_Year )
                {
                    DateText = ItemDate.Month.ToString() + DateSeparator + ItemDate.Day.ToString() + DateSeparator + ItemDate.Year.ToString(); 
                }
                else
                {
                    DateText = ItemDate.Month.ToString() + DateSeparator + ItemDate.Day.ToString(); 
                }
            }
            else if ( RegionalModel == 1 )
            {
                if ( TimeFormat == AxisTimeFormats.Date_Year )
                {
                    DateText = ItemDate.Day.ToString() + DateSeparator + ItemDate.Month.ToString() + DateSeparator + ItemDate.Year.ToString(); 
                }
                else
                {
                    DateText = ItemDate.Day.ToString() + DateSeparator + ItemDate.Month.ToString(); 
                }
            }
            else if ( RegionalModel == 2 )
            {
                if ( TimeFormat == AxisTimeFormats.Date_Year )
                {
                    DateText = ItemDate.Year.ToString() + DateSeparator + ItemDate.Month.ToString() + DateSeparator + ItemDate.Day.ToString(); 
                }
                else
                {
                    DateText = ItemDate.Month.ToString() + DateSeparator + ItemDate.Day.ToString(); 
                }
            }
            // Date_Time labels get a 12 hour suffix: hour 0 becomes 12am, 12 becomes 12pm, and 14
            // becomes 2pm, so 3 March at 14:00 reads 3/3 2pm.
            if ( TimeFormat == AxisTimeFormats.Date_Time )
            {
                DateText += " ";
                if ( ItemDate.Hour == 0 )
                {
                    DateText += "12am";
                }
                else if ( ItemDate.Hour == 12 )
                {
                    DateText += "12pm";
                }
                else if ( ItemDate.Hour > 12 )
                {
                    DateText += ( ItemDate.Hour - 12 ).ToString() + "pm";
                }
                else
                {
                    DateText += ItemDate.Hour.ToString() + "am";
                }
            }
        }
        
        /// <summary>
        /// Paints the axis inside the rectangle defined by Location, Width and Height, with the bar
        /// and tics hanging down from the top edge. It returns false when the span is zero and true
        /// once drawing has finished.
        /// </summary>
        private bool DrawTimeAxis( Graphics dc )
        {
            int xmin = m_Location.X + m_LeftMargin;
            int xmax = m_Location.X + m_Width - m_RightMargin;
            int ymin = m_Location.Y;
            int ymax = m_Location.Y + m_Height;
            int HorzSpan = m_Width - m_LeftMargin - m_RightMargin;
            DateTime FirstTime = m_BaseTime;
            DateTime LastTime = m_BaseTime.AddSeconds( m_Last );
            TimeSpan ViewSpan = LastTime - FirstTime;
            // A zero span would divide by zero in the tick spacing and position math, so the
            // method returns before painting anything.
            if ( ViewSpan.TotalSeconds == 0 )
            {
                return false;
            }
            // This must come before TimeInterval, which sizes the label spacing from this
            // measurement.
            m_TextSize = dc.MeasureString( "S", m_Font );

            dc.FillRectangle( m_BkgBrush, m_Location.X, m_Location.Y, m_Width, m_Height );

            // Margins wider than the axis leave only the background painted, and the method still
            // returns true.
            if ( HorzSpan < 0 )
            {
                return true;
            }
            int x = xmin;
            int y = ymin;
            // With a left margin the bar starts BarWidth - 1 pixels further left, so it joins
            // whatever sits in the margin.
            if ( m_LeftMargin != 0 )
            {
                x -= m_BarWidth - 1;
            }

            // The bar is drawn as BarWidth one-pixel lines, each one row lower than the last.
            for ( int i=0; i<m_BarWidth; i++ )
            {
                dc.DrawLine( m_AxisPen, x, y, xmax, y );
                y++;
            }

            int MajorTicInterval = 0;
            int MajorTickCtr = 0;
            int TextWidth = 0;
            int OldTickCtr = 0;
            DateTime ItemTime = FirstTime;
            AxisTimeFormats TimeFormat = AxisTimeFormats.Minute;
            double TickInterval = TimeInterval( dc, FirstTime, LastTime, HorzSpan, out MajorTicInterval, out TimeFormat, out TextWidth );
            if ( TickInterval == 0 )
            {
                return false;
            }

            // Counts minor steps from the start until the field that the format labels by (minute,
            // hour, day or month) first changes, but stops before a quarter of the view span.
            // Major tics are counted from that step, so they fall on the first boundary crossing
            // instead of the left edge.
            int n = 0;
            int ItemIndex = 0;
            OldTickCtr = 0;
            if ( TimeFormat == AxisTimeFormats.Minute )
            {
                OldTickCtr = ItemTime.Minute;
                while ( ( n * TickInterval < ViewSpan.TotalSeconds / 4 ) && ( ItemTime.Minute == OldTickCtr ) )
                {
			        ItemTime = FirstTime.AddSeconds( ++n * TickInterval );
                }
            }
            else if ( ( TimeFormat == AxisTimeFormats.Hour_Minute ) || ( TimeFormat == AxisTimeFormats.Date_Time ) )
            {
                OldTickCtr = ItemTime.Hour;
                while ( ( n * TickInterval < ViewSpan.TotalSeconds / 4 ) && ( ItemTime.Hour == OldTickCtr ) )
                {
			        ItemTime = FirstTime.AddSeconds( ++n * TickInterval );
                }
            }
            else if ( TimeFormat == AxisTimeFormats.Date_Day )
            {
                OldTickCtr = ItemTime.Day;
                while ( ( n * TickInterval < ViewSpan.TotalSeconds / 4 ) && ( ItemTime.Day == OldTickCtr ) )
                {
			        ItemTime = FirstTime.AddSeconds( ++n * TickInterval );
                }
            }
            else if ( ( TimeFormat == AxisTimeFormats.Date_Mon ) || ( TimeFormat == AxisTimeFormats.Date_Year ) )
            {
                OldTickCtr = ItemTime.Month;
                while ( ( n * TickInterval < ViewSpan.TotalSeconds / 4 ) && ( ItemTime.Month == OldTickCtr ) )
                {
			        ItemTime = FirstTime.AddSeconds( ++n * TickInterval );
                }
                // The month labels below compare days: no day has a label yet
                OldTickCtr = 0;
            }

            // This is the step index that the major tic test below measures distances from.
            MajorTickCtr = n;

            String DateText = "";
            String TempText = "";
            // The title gets the context that the labels leave out: the full date for time-of-day
            // labels, and the year for the day and month formats. Date_Year labels already contain
            // the year, so nothing is added.
            if ( ( TimeFormat == AxisTimeFormats.Hour_Minute ) || ( TimeFormat == AxisTimeFormats.Minute ) )
            {
                DateText = DateText + " ";
                IntlDateString( ItemTime, AxisTimeFormats.Date_Year, out TempText );
                DateText = DateText + TempText;
            }    
            else if ( ( TimeFormat == AxisTimeFormats.Date_Time ) || ( TimeFormat == AxisTimeFormats.Date_Day ) || ( TimeFormat == AxisTimeFormats.Date_Mon ) )
            {
                TempText = " " + ItemTime.Year.ToString();
                DateText = DateText + TempText;
            }    
            
            // The date suffix is built from the first boundary time found above, not from
            // BaseTime.
            if ( m_ShowAxisTitle )
            {
                m_AxisTitle.LongTitle = m_LongTitle + " " + DateText;
                m_AxisTitle.ShortTitle = m_ShortTitle + " " + DateText;
                m_AxisTitle.Draw( dc, m_Font, HorzSpan, ymax, m_LeftMargin, m_Location );
            }

            ItemIndex = 1;
            // Maps a step index to a pixel: elapsed seconds, less the start time's seconds, as a
            // fraction of the span times the axis width. For example, with a 60 s step, a start at
            // :30, a 1800 s span and 600 pixels, step 1 lands 10 pixels right of xmin.
            int xpos = (int) ( ( (double) ( ItemIndex * TickInterval ) - FirstTime.Second ) / ViewSpan.TotalSeconds * HorzSpan );
            xpos = xpos + xmin;
            // Starts the label spacing check as if a label stood half a spacing left of the axis.
            // With a 70 pixel spacing, the first label can appear only at a tick at least 38
            // pixels right of xmin.
            int LastTextPosition = xmin - TextWidth / 2 + 3;
            // A minor tic always marks the left edge, because the loop starts at step 1.
            if ( m_ShowMinorTics )
            {
                dc.DrawLine( m_TicPen, xmin, ymin, xmin, ymin + m_MinorTicHeight );
            }
            while ( xpos <= xmax )
            {
                if ( m_ShowMinorTics )
                {
                    dc.DrawLine( m_TicPen, xpos, ymin, xpos, ymin + m_MinorTicHeight );
                }
                ItemTime = FirstTime.AddSeconds( ItemIndex * TickInterval );
                // A step is major when its distance from the first boundary step is a whole
                // multiple of the divider, counting both before and after that step; the divider
                // comes from the table and is never zero.
                if ( Math.Abs( ItemIndex - MajorTickCtr ) % MajorTicInterval == 0)
                {
                    if ( m_ShowMajorTics )
                    {
                        dc.DrawLine( m_TicPen, xpos, ymin, xpos, ymin + m_MajorTicHeight );
                    }
                }
                // Labels go only on major steps that are at least one label spacing past the last
                // label drawn, so crowded major tics stay unlabeled.
                if ( ( Math.Abs( ItemIndex - MajorTickCtr ) % MajorTicInterval == 0 ) && ( xpos - LastTextPosition >= TextWidth ) )
                {
                    // Day and month labels are built only when the day differs from the last
                    // labeled day; otherwise the text is left empty and nothing is drawn at this
                    // tick.
                    if ( ( TimeFormat == AxisTimeFormats.Date_Mon ) || ( TimeFormat == AxisTimeFormats.Date_Day ) )
                    {
                        DateText = "";
                        if ( ItemTime.Day != OldTickCtr )
                        {
                            IntlDateString( ItemTime, TimeFormat, out DateText );
                            OldTickCtr = ItemTime.Day;
                        }
                    }
                    else
                    {
                        IntlDateString( ItemTime, TimeFormat, out DateText );
                    }
               
                    SizeF DateTextSize = dc.MeasureString( DateText, m_Font );
                    float xs = xpos - DateTextSize.Width / 2;
                    float ys = ymin + m_MajorTicHeight;
                    // The label is centered on the tic just below the major tic height. It is
                    // placed only when it fits fully between xmin and xmax and one text row fits
                    // above the bottom edge.
                    if ( ( DateText.Length > 0 ) && ( xs >= xmin ) && ( xs + DateTextSize.Width <= xmax ) && ( ys + RowHeight( 1 ) <= ymax ) )
                    {
                        if ( m_ShowAxisValues )
                        {
                            dc.DrawString( DateText, m_Font, m_TextBrush, xs, ys );
                        }
                        // The position is recorded even when values are hidden, so hiding labels
                        // does not change which ticks would carry them.
                        LastTextPosition = xpos;
                    }
                }
                ItemIndex++;
                xpos = (int) ( ( (double) ( ItemIndex * TickInterval ) - FirstTime.Second ) / ViewSpan.TotalSeconds * HorzSpan );
                xpos = xpos + xmin;
            }
            return true;
        }

        /// <summary>
        /// Pens and brushes are released only on an explicit dispose, and only when the container
        /// created in InitializeComponent exists.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
                m_TicPen.Dispose();
                m_AxisPen.Dispose();
                m_BkgBrush.Dispose();
                m_TextBrush.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
