/*
 * Draws a linear numeric axis with GDI+ as a horizontal X axis, a left Y axis or a right Y axis: a
 * solid bar, major and minor tics, numeric labels and an optional title. Property setters store
 * values, rebuild any pen or brush they affect and raise OnAxisComponentChangeHandler. Draw picks
 * one of three draw routines by AxisType. Each routine first runs an interval calculation that
 * chooses a step of 1, 2 or 5 times a power of ten. That calculation writes the first and last
 * label, the minor tic count, the decimals and an optional power-of-ten exponent or mantissa-only
 * mode into shared fields, which the drawing loop then reads. Because the calculation also
 * overwrites m_First and m_Last with the range it was given, it must run before any pixel position
 * is computed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DisplayInterfaces;
using DisplayBaseItems;
using BasicMathOperations;


namespace Display2DControls
{
	//=======================================================================================
	//
	/// <summary>
	/// Linear Axis Class
	/// </summary>
	[DisplayPlugin]
	public class LinearAxis : System.ComponentModel.Component, IAxisInterface, IAxisInterfaceSize, IAxisSigDigits
	{
		/// <summary>
		/// Label and title font; the constructor sets a 10-point regular font, and every text
		/// measurement and label spacing in this class is based on it.
		/// </summary>
		private Font					m_Font;
		/// <summary>
		/// Sample label text that GetMinimumSize measures to reserve room for values; CopyTo passes
		/// it only to targets that also implement IAxisInterfaceSize.
		/// </summary>
		private String					m_MaximumSizeText="10000.00";
		private bool                    m_ShowAxisValues = true;	 
		private bool                    m_ShowAxisTitle = true;
		private bool					m_ShowMinorTics = true;
		private bool					m_ShowMajorTics = true;
		/// <summary>
		/// Number of minor steps per label interval; the interval routines set it to 5 when the
		/// step is 5×10^n and to 4 otherwise.
		/// </summary>
		private int						m_MinorTics=1;
		private int						m_Height;
		private int						m_Width;
		private Color					m_BackgroundColor = Color.White;
		private Color					m_TextColor = Color.Black;
		private Color					m_AxisColor = Color.Gray;
		private Color					m_TicColor = Color.Black;
		private Point					m_Location= new Point(0,0);
		/// <summary>
		/// Tic thickness as a count of one-pixel lines; each tic loop starts at minus half of it so
		/// the tic is centered on its data position.
		/// </summary>
		private int						m_AxisTicWidth=1;
		private int						m_MinorTicHeight = 3;
		private int						m_MajorTicHeight = 6;
		/// <summary>
		/// Pen width for tics; changing TicWidth rebuilds m_TicPen with the new width.
		/// </summary>
		private float					m_TicWidth = 1;
		private int                     m_TopMargin = 1;
		private int                     m_BottomMargin = 1;
		/// <summary>
		/// Number of one-pixel lines in the axis bar: the Y routines draw m_BarWidth+1 lines and
		/// the X routine draws m_BarWidth.
		/// </summary>
		private int						m_BarWidth = 2;
		private int                     m_LeftMargin = 1;
		private int                     m_RightMargin = 1;
		/// <summary>
		/// Power of ten factored out of the labels; the draw routines turn it into yScale, so 3
		/// gives 0.001 and -2 gives 100, and show it next to an "x10" label.
		/// </summary>
		private int						m_Exponent;
		/// <summary>
		/// Digit budget of a label: every format pads to m_TotalDigits+2 characters, and the
		/// computed decimals are capped at this value.
		/// </summary>
		private int						m_TotalDigits = 5;
		/// <summary>
		/// Decimals actually printed, recomputed by each interval calculation from m_SigDigits or
		/// from the step size.
		/// </summary>
		private int						m_ActSigDigits = 2;
		/// <summary>
		/// -1 lets the interval routines derive the decimals from the step; any other value is used
		/// unchanged as the decimal count.
		/// </summary>
		private int						m_SigDigits = -1;
		/// <summary>
		/// Distance in data units between labelled tics; m_MinorInterval below is always
		/// m_LabelInterval divided by m_MinorTics.
		/// </summary>
		private float					m_LabelInterval = 1;
		private float					m_MinorInterval = 1;
		/// <summary>
		/// Set when the labels have too many whole digits for m_TotalDigits but the step is below
		/// 1; labels then show only their fractional part.
		/// </summary>
		private bool					m_MantissaOnly;
		/// <summary>
		/// Highest and lowest label values inside the range, found by the interval routines by
		/// stepping whole intervals from the lower end.
		/// </summary>
		private float					m_LastLabel = 1;
		private float					m_FirstLabel = 1;
		/// <summary>
		/// Axis range ends in data units, in either order; an interval calculation overwrites both
		/// with the range it was handed.
		/// </summary>
		private float					m_First = 100;
		private float					m_Last = 1000;
		/// <summary>
		/// Pixels GetMinimumSize reserves for tics on top of fixed padding.
		/// </summary>
		private int						m_LargeTic = 5;
		/// <summary>
		/// Gap in pixels between the end of a major tic and its label on the Y axes.
		/// </summary>
		private int						m_LabelOffset = 3;
		/// <summary>
		/// Plot width in pixels, set by CalculateXIntervalInfo and used by DrawXAxis to convert
		/// data units to pixels.
		/// </summary>
		private int						m_PixelWidth = 1;
		private Brush					m_BkgBrush;
		private Brush					m_TextBrush;
		private Pen						m_AxisPen;
		private Pen						m_TicPen;
		/// <summary>
		/// Holds both title strings and its own colors, and draws the title when ShowAxisTitle is
		/// set.
		/// </summary>
		private AxisTitle				m_AxisTitle;
		private DisplayAxisTypes		m_AxisType;
		private System.ComponentModel.IContainer components;
		//
		#region Control Services
		public event AxisComponentChangeHandler		OnAxisComponentChangeHandler;
		#endregion
		/// <summary>
		/// Creates the brushes and pens from the default colors so that each color setter can later
		/// dispose and replace them; InitializeComponent then creates the component container.
		/// </summary>
		public LinearAxis()
		{
			m_Location.X = 0;
			m_Location.Y = 0;
			m_Font = null;
			m_BkgBrush = new SolidBrush(m_BackgroundColor);
			m_TextBrush = new SolidBrush(m_TextColor);
			m_AxisTitle = new AxisTitle();
			m_AxisPen = new Pen(m_AxisColor);
			m_TicPen = new Pen(m_TicColor, m_TicWidth);
			m_Font = new Font("Microsoft Sans Serif", 10, FontStyle.Regular, GraphicsUnit.Point, 0);
			InitializeComponent();
		}

		/// <summary>
		/// Adding the axis to the container lets the container dispose it together with its other
		/// components.
		/// </summary>
		public LinearAxis(System.ComponentModel.IContainer container) : this()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
		}

		/// <summary>
		/// Raises the change event with this axis as the argument when a handler is attached; the
		/// result is always true.
		/// </summary>
		private bool NotifyObjectChange()
		{
			if(OnAxisComponentChangeHandler!=null)
			{
				OnAxisComponentChangeHandler(this);
			}
			return true;
		}
		#region IDisplayAxis Members
		/// <summary>
		/// Always reports the linear style, whatever AxisType is set to.
		/// </summary>
		public DisplayAxisStyles Style
		{
			get
			{
				return DisplayAxisStyles.dasLinear;
			}
		}
		/// <summary>
		/// Selects which draw routine Draw runs and which sizing branch GetMinimumSize uses.
		/// </summary>
		public DisplayAxisTypes AxisType
		{
			get
			{
				return m_AxisType;
			}
			set
			{
				m_AxisType = value;
				NotifyObjectChange();
			}
		}

		/// <summary>
		/// Builds a fresh LinearAxis with default settings and copies this axis into it; the result
		/// is whatever CopyTo returns.
		/// </summary>
		public bool CloneTo(out IAxisInterface AxisObject)
		{
			bool retval = false;
			AxisObject = new LinearAxis();
			if(AxisObject!=null)
			{
				retval = CopyTo(AxisObject);
			}
			return retval;
		} 
		/// <summary>
		/// Copies the settings through the target's public properties, so each setter there raises
		/// its own change event; SigDigits and the computed interval fields are not copied, and the
		/// result is always true.
		/// </summary>
		public bool CopyTo(IAxisInterface AxisObject)
		{

			AxisObject.AxisTitleLong = AxisTitleLong;
			AxisObject.AxisTitleShort = AxisTitleShort;
			AxisObject.BackgroundColor = BackgroundColor;
			AxisObject.BottomMargin = BottomMargin;
			AxisObject.First = First;
			AxisObject.Height = Height;
			AxisObject.Last = Last;
			AxisObject.LeftMargin = LeftMargin;
			AxisObject.Location = Location;
			AxisObject.RightMargin = RightMargin;
			AxisObject.ShowAxisTitle = ShowAxisTitle;
			AxisObject.ShowAxisValues = ShowAxisValues;
			AxisObject.TextColor = TextColor;
			AxisObject.TopMargin = TopMargin; 
			AxisObject.Width = Width;
			AxisObject.ShowMinorTics = ShowMinorTics;
			AxisObject.ShowMajorTics = ShowMajorTics; 
			AxisObject.MinorTicHeight = MinorTicHeight;
			AxisObject.MajorTicHeight = MajorTicHeight;
			AxisObject.TicWidth = TicWidth;
			AxisObject.BarWidth = BarWidth; 
			AxisObject.AxisColor = AxisColor;
			AxisObject.TicColor = TicColor;
			AxisObject.AxisType = AxisType;
			AxisObject.AxisFont = AxisFont;
			// MaximumSizeText belongs to the extra size interface, so it is copied only when the
			// target supports it.
			if(AxisObject is IAxisInterfaceSize)
				(AxisObject as IAxisInterfaceSize).MaximumSizeText = MaximumSizeText;
			return true;
		}
		/// <summary>
		/// Returns the smallest rectangle that still fits tics, title and values, measured from
		/// MaximumSizeText. For Y axes the height is the text width, and the width is m_LargeTic+3
		/// plus 1.1 text heights for the title and 1.1 text widths for the values; with a text 50
		/// wide and 15 high and both shown, that gives 8+16+55 = 79. The X axis gets m_LargeTic+4
		/// plus one text height each for title and values, and 20 plus 1.1 text widths across; any
		/// other axis type keeps 20 by 3.
		/// </summary>
		public bool GetMinimumSize(Graphics dc, out int MinimumWidth, out int MinimumHeight)
		{
			bool retval = true;

			MinimumWidth = 20;
			MinimumHeight = 3;
			if(m_AxisType == DisplayAxisTypes.datYLeft || m_AxisType == DisplayAxisTypes.datYRight)
			{
				SizeF stringSizeLocal = dc.MeasureString(m_MaximumSizeText,m_Font);
				MinimumHeight = (int)(stringSizeLocal.Width);
				MinimumWidth = m_LargeTic + 3;
				if(m_ShowAxisTitle)
				{
					MinimumWidth += (int)(stringSizeLocal.Height*1.1);
				}
				if(m_ShowAxisValues)
				{
					MinimumWidth += (int)(stringSizeLocal.Width*1.1);
				}
			}
			if(m_AxisType == DisplayAxisTypes.datX)
			{
				SizeF stringSizeLocal = dc.MeasureString(m_MaximumSizeText,m_Font);
				MinimumHeight = m_LargeTic + 4;
				if(m_ShowAxisTitle)
				{
					MinimumHeight += (int)(stringSizeLocal.Height);
				}
				if(m_ShowAxisValues)
				{
					MinimumHeight += (int)(stringSizeLocal.Height);
				}
				MinimumWidth += (int)(stringSizeLocal.Width*1.1);
			}
			return retval;
		}

		/// <summary>
		/// Dispatches on AxisType and turns the title on its side for the two Y axes only; returns
		/// false for any other axis type.
		/// </summary>
		public bool Draw(Graphics dc)
		{
			bool retval = false;
			if(m_AxisType == DisplayAxisTypes.datYLeft)
			{
				m_AxisTitle.RotateTitle = true;
				retval = DrawYAxis(dc);
			}
			if(m_AxisType == DisplayAxisTypes.datYRight)
			{
				m_AxisTitle.RotateTitle = true;
				retval = DrawYAxisRight(dc);
			}
			if(m_AxisType == DisplayAxisTypes.datX)
			{
				m_AxisTitle.RotateTitle = false;
				retval = DrawXAxis(dc);
			}
			return retval;
		}
		#endregion
		#region Public Properties
		
		/// <summary>
		/// Width, Height and Location set the rectangle that the draw routines fill with the
		/// background and draw inside; each setter raises the change event.
		/// </summary>
		public int Width
		{
			set
			{
				m_Width = value;
				NotifyObjectChange();
			}
			get
			{
				return m_Width;
			}
		}
		public int Height
		{
			set
			{
				m_Height = value;
				NotifyObjectChange();
			}
			get
			{
				return m_Height;
			}
		}

		public Point Location
		{
			set
			{
				m_Location = value;
				NotifyObjectChange();
			}
			get
			{
				return m_Location;
			}
		}
		/// <summary>
		/// Unlike the other setters this raises no change event; the value is read at the next
		/// interval calculation, which runs at the start of every Draw.
		/// </summary>
		public int SigDigits
		{
			get
			{
				return m_SigDigits;
			}
			set
			{
				m_SigDigits = value;
			}
		}
		public int BarWidth
		{
			get
			{
				return m_BarWidth;
			}
			set
			{
				m_BarWidth = value;
				NotifyObjectChange();
			}
		}
		public int MajorTicHeight
		{
			get
			{
				return m_MajorTicHeight;
			}
			set
			{
				m_MajorTicHeight = value;
				NotifyObjectChange();
			}
		}
		public int MinorTicHeight
		{
			get
			{
				return m_MinorTicHeight;
			}
			set
			{
				m_MinorTicHeight = value;
				NotifyObjectChange();
			}
		}
		/// <summary>
		/// The old pen is disposed before the new one is created, since a pen cannot change its
		/// width in place here and holds a GDI+ handle.
		/// </summary>
		public float TicWidth
		{
			get
			{
				return m_TicWidth;
			}
			set
			{
				m_TicWidth = value;
				m_TicPen.Dispose();
				m_TicPen = new Pen(m_TicColor, m_TicWidth);
				NotifyObjectChange();
			}
		}
		public Color TicColor
		{
			get
			{
				return m_TicColor;
			}
			set
			{
				m_TicColor= value;
				m_TicPen.Dispose();
				m_TicPen = new Pen(m_TicColor, m_TicWidth);
				NotifyObjectChange();
			}
		}
		public Color BackgroundColor
		{
			get
			{
				return m_BackgroundColor;
			}
			// Rebuilds the background brush and forwards the color to the title so both use the
			// same background.
			set 
			{
				m_BackgroundColor = value;
				m_BkgBrush.Dispose();
				m_BkgBrush = null;
				m_BkgBrush = new SolidBrush(m_BackgroundColor);
				m_AxisTitle.BackgroundColor = m_BackgroundColor;
				NotifyObjectChange();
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
				// The text brush is rebuilt and the title gets the same color, so values and title
				// stay matched.
				m_TextColor = value;
				m_TextBrush.Dispose();
				m_TextBrush = new SolidBrush(m_TextColor);
				m_AxisTitle.TextColor = m_TextColor;
				NotifyObjectChange();
			}
		}
		
		public  Color AxisColor
		{
			get
			{
				return m_AxisColor;
			}
			set 
			{
				m_AxisColor = value;
				m_AxisPen.Dispose();
				m_AxisPen = new Pen(m_AxisColor);
				NotifyObjectChange();
			}
		}
		/// <summary>
		/// The given font reference is stored as is and used for all measuring and drawing from the
		/// next Draw on.
		/// </summary>
		public Font AxisFont
		{
			get
			{
				return m_Font;
			}
			set 
			{
				m_Font = value;
				NotifyObjectChange();
			}
		}
		public int TopMargin
		{
			get
			{
				return m_TopMargin;
			}
			set
			{
				m_TopMargin = value;
				NotifyObjectChange();
			}
		}
		public int LeftMargin
		{
			get
			{		
				return m_LeftMargin;
			}
			set 
			{
				m_LeftMargin = value;
				NotifyObjectChange();
			}
		}
		public int RightMargin
		{
			get
			{
				return m_RightMargin;
			}
			set 
			{
				m_RightMargin = value;
				NotifyObjectChange();
			}
		}
		public int BottomMargin
		{
			get
			{
				return m_BottomMargin;
			}
			set 
			{
				m_BottomMargin = value;
				NotifyObjectChange();
			}
		}
		public bool ShowMinorTics
		{
			get
			{		
				return m_ShowMinorTics;
			}
			set 
			{
				m_ShowMinorTics = value;
				NotifyObjectChange();
			}
		}
		public bool ShowMajorTics
		{
			get
			{		
				return m_ShowMajorTics;
			}
			set 
			{
				m_ShowMajorTics = value;
				NotifyObjectChange();
			}
		}
		public bool ShowAxisTitle
		{
			get
			{		
				return m_ShowAxisTitle;
			}
			set 
			{
				m_ShowAxisTitle = value;
				NotifyObjectChange();
			}
		}
		public bool ShowAxisValues
		{
			get
			{		
				return m_ShowAxisValues;
			}
			set 
			{
				m_ShowAxisValues = value;
				NotifyObjectChange();
			}
		}
		/// <summary>
		/// Both title strings live in m_AxisTitle; these properties only forward to it and raise
		/// the change event.
		/// </summary>
		public string AxisTitleShort
		{
			get
			{
				return m_AxisTitle.ShortTitle;
			}
			set 
			{
				m_AxisTitle.ShortTitle = value;
				NotifyObjectChange();
			}
		}
		public string AxisTitleLong
		{
			get
			{
				return m_AxisTitle.LongTitle;
			}
			set 
			{
				m_AxisTitle.LongTitle = value;
				NotifyObjectChange();
			}
		}
		/// <summary>
		/// Stored as float, so digits beyond float precision are lost; a Draw call may also replace
		/// this value with the range it actually used.
		/// </summary>
		public double First
		{
			get
			{
				return m_First;
			}
			set 
			{
              m_First = (float)value;
			  NotifyObjectChange();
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
              m_Last = (float)value;
			  NotifyObjectChange();
			}
		}
		public string MaximumSizeText
		{
			get
			{
				return m_MaximumSizeText;
			}
			set 
			{

				m_MaximumSizeText = value;
				NotifyObjectChange();
			}
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Draws a Y axis whose bar is at the right edge of the rectangle, with tics pointing left
		/// and labels right-aligned to the left of them. It calculates intervals first, fills the
		/// background, draws the bar, draws the minor tics below the first label, then steps tI
		/// from m_FirstLabel by m_LabelInterval, drawing a major tic, a label and the following
		/// minor tics. Labels that would overlap the previous one are skipped, except the forced
		/// first or last label.
		/// </summary>
		public  bool DrawYAxis(Graphics dc)
		{
			bool retval = true;
			bool isNegativeValue = false;
			bool firstCond = false;
			bool exponentFlag = false;
			bool tIncAdded = false;
			bool expExtLab = false;
			bool isZero = false;
			bool isFirstInc = true;
			bool trimLabel = true;
			bool lastLabelCondition = false;
			bool ascending = false;
			bool axisLabelFlag = false;
			int prevoiusLabel = 0; 
			int maxyvalue = 0;
			int labelX = 0;
			int	BarX, BarY, BarHalf, i, j;
			int	xpos, ypos;
			int	maxy;
			double yScale = 1.0;
			float	x, yend, delta;
			float	pixelsPerUnit;
			float	tI;
			float	sValue;
			String Format;
			string Format_Exp = "";
			String Format_SignifExp = "";
			double  useTInc = 0;
			int yMinor;
			// Scales the font size by the family's ascent-to-em ratio; half of this value raises
			// the exponent text above its "x10" label.
			float ascent=m_Font.FontFamily.GetCellAscent(m_Font.Style);
		    int fontAscent=(int)(m_Font.Size*ascent/m_Font.FontFamily.GetEmHeight(m_Font.Style)); 
			StringFormat format = StringFormat.GenericTypographic;
			// A NaN or infinite end is replaced by the range 0 to 1, and near-equal ends are
			// widened by one fiftieth of m_First (5 becomes 5 to 5.1) so the interval calculation
			// gets a nonzero span.
			bool	xValueIsVeryClose = BasicMathTools.Compare(m_First, m_Last, 0.0001);
			if(BasicMathTools.IsNanOrInfinity(m_First) || BasicMathTools.IsNanOrInfinity(m_Last))
			{
				CalculateYIntervalInfo(dc, 0, 1);
			}
			else
			{
				//should also work for if end points of axes are not indentical but close
				//if we have two identical points our display bombs
				if(xValueIsVeryClose == true)
				{
					float dv =  (m_First / 50.0f);
					CalculateYIntervalInfo(dc, m_First, (m_First+dv));
				}
				else
				{
					CalculateYIntervalInfo(dc, m_First, m_Last);
				}
			}
			// Clears the whole axis rectangle before drawing, so the bar, tics and labels always
			// start from a blank area.
			dc.FillRectangle(m_BkgBrush,m_Location.X,m_Location.Y,m_Width
				,m_Height);
			Format = "{F}";
			SizeF stringSizeLocal = dc.MeasureString("Typical string",m_Font);
			//
			// Get the half height of a character
			//
			yMinor = m_Font.Height/2;
			maxy = m_Height;
			BarHalf = m_AxisTicWidth/2;
			BarY = m_AxisTicWidth;
			//
			// Draw Bar
			//
			xpos = m_Location.X+ m_Width;
			ypos = m_Location.Y;
			// Draws m_BarWidth+1 vertical lines from the right edge leftward, forming a bar that
			// is thicker than one pixel.
			for (i = 0; i <= m_BarWidth; i++)
			{
				dc.DrawLine(m_AxisPen,xpos,ypos,xpos,m_Location.Y+ m_Height);
				xpos--;
			}
			//
			// Setup the values
			//
			if(m_First < m_Last)
			{
				// Sorts the range so x is the low end and yend the high end; firstCond and
				// ascending record whether m_First was the lower one, which decides which end gets
				// the forced label.
				x = m_First;
				yend = m_Last;
				delta = (float)(m_Last - m_First);
				firstCond = true;
				ascending = true;
			}
			else
			{
				x = m_Last;
				yend = m_First;
				delta = (float)(m_First - m_Last);
				firstCond = false;
				ascending = false;
			}

			// Pixels per data unit over the full height; with a height of 200 and a range of 100
			// to 1000 this is 200/900, about 0.222, and a zero span falls back to 1 to avoid
			// dividing by zero.
			if(delta.CompareTo(0)==0)
				pixelsPerUnit=1;
			else 
				pixelsPerUnit = maxy/delta;
			// For a descending range, maxyvalue is the pixel row of m_LastLabel, which is the
			// bottom-most label here; ordinary labels must end above it.
			if(m_First >= m_Last)
			{
				maxyvalue=maxy-(int)(Math.Abs((m_First-m_LastLabel)*pixelsPerUnit))+m_TopMargin;
			}
			// Turns m_Exponent into a multiplier that brings label values into the printed range,
			// e.g. an exponent of 5 gives 0.00001 so 150000 prints as 1.5.
			yScale = 1.0;
			if(m_Exponent != 0)
			{
				for (i = 0; i < Math.Abs(m_Exponent); i++)
				{
					if(m_Exponent < 0)
						yScale*=10;
					else yScale/=10;
				}
			}
			// Measures the pixel gap of one minor step; when the tic thickness exceeds 40 percent
			// of it, minor tics would run together, so all of them are skipped. With 0.222 px/unit
			// and a minor step of 50, the gap is 33-22 = 11 pixels, 40 percent is 4.4, and a
			// thickness of 1 keeps minor tics on.
			double tmpIter = m_First;
			int firstVal = maxy - (int)Math.Abs(tmpIter * pixelsPerUnit) + m_TopMargin;
			tmpIter += m_MinorInterval;
			int nextVal = maxy - (int)Math.Abs(tmpIter * pixelsPerUnit) + m_TopMargin;
			double settledDistance = (float)Math.Abs((firstVal - nextVal)*.4f);

			if(BarY>settledDistance)
				axisLabelFlag = false;
			else
				axisLabelFlag = true;
			// Draws the minor tics between the low end and the first label, stepping down from one
			// minor step below it for at most m_MinorTics tics.
			tI = (float)(m_FirstLabel - m_MinorInterval);
			i = 0;
			if (axisLabelFlag)
			{
				while (tI > x || tI.CompareTo(x) == 0)
				{
					xpos = m_Location.X+m_Width;
					// Rows count up from the bottom: with m_First = 100, 0.222 px/unit and a top
					// margin of 1, a tic at 200 lands 179 pixels below the top of the rectangle.
					ypos = maxy - (int)Math.Abs((m_First - tI) * pixelsPerUnit) +m_TopMargin
						+ m_Location.Y;
					BarX = BarHalf * -1;
					for (j = 0; j < BarY; j++)
					{
						if (m_ShowMinorTics)
						{
							dc.DrawLine(m_TicPen,xpos,ypos+BarX,xpos-m_MinorTicHeight,ypos+BarX);
						}
						BarX++;
					}
					tI -= m_MinorInterval;
					i++;
					if (i >= m_MinorTics)
						break;
				}
			}
			// Main loop over labelled values from the first label up to the high end inclusive; tI
			// is a float, so the equality test keeps an end label that matches exactly.
			tI = m_FirstLabel;
			//
			int counter = 0;
			while(tI < yend || tI.CompareTo(yend) == 0)
			{
				if(tI < 0)
					isNegativeValue = true;
				xpos = m_Location.X+m_Width;
				ypos = maxy - (int)Math.Abs((m_First - tI) * pixelsPerUnit) +m_TopMargin
					+ m_Location.Y;

				// A tic on the bottom edge row is moved up by one pixel so it stays inside the
				// filled rectangle.
				if(ypos == (m_Location.Y+ m_Height))
				{
					ypos--;
				}

				BarX = BarHalf * -1;
				for (j = 0; j < BarY; j++)
				{
					if (m_ShowMajorTics)
					{
						dc.DrawLine(m_TicPen,xpos,ypos+BarX,xpos-m_MajorTicHeight,ypos+BarX);
					}
					BarX++;
				}
				//
				sValue = (float)(tI*yScale);
				// With an exponent, the lowest label of an ascending range, or the label equal to
				// m_LastLabel otherwise, is replaced by "x10" in bold with the exponent drawn
				// beside it; exponentFlag keeps that text from being reformatted below.
				if(m_Exponent != 0)
				{
					if(firstCond)
					{
						if(isFirstInc)
						{
							expExtLab = true;
							sValue = 10.0f;
							Format_Exp = "x10";
							exponentFlag = true;
							isFirstInc=false;
							trimLabel = true;
							Format_SignifExp = m_Exponent.ToString();
						}
					}
					if(!firstCond && sValue.CompareTo((float)(m_LastLabel*yScale))==0)
	 				{
						expExtLab = true;
						sValue = 10.0f;
						Format_Exp = "x10";
						exponentFlag = true;
						trimLabel = false;
						Format_SignifExp = m_Exponent.ToString();
					}
				}
				// In mantissa-only mode the forced label shows the whole part of the neighbouring
				// label with no decimals, and every other label shows only its fractional part,
				// sign-corrected for negative values.
				if(m_MantissaOnly)
				{
					if(firstCond)
					{
						// isWholeValue tests whether the value has no fractional part at the
						// printed precision; such a value is also printed as a whole number.
						double diff = (double)Math.Round((double)sValue) - System.Math.Round((double)sValue,m_ActSigDigits);
						bool isWholeValue = diff < 1.0E-10 && diff > -1.0E-10;
						if(isFirstInc || isWholeValue)
						{
							sValue = (float)(tI + m_LabelInterval * yScale);
							BasicMathTools.ModF(sValue, out useTInc);
							sValue = (float)useTInc;
							// Produces a composite format such as "{0,7:F0}" for a budget of 5
							// digits: right-aligned in 7 characters with no decimals.
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,0);
							isFirstInc=false;
							trimLabel = false;
							lastLabelCondition = true;
						}
						else
						{
                            sValue = (float)BasicMathTools.ModF(sValue, out useTInc);
							if(isNegativeValue)
								sValue *= -1;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,m_ActSigDigits);
  							tIncAdded = true;
						}
					}
					if(!firstCond)
					{
						if(tI.CompareTo(m_LastLabel)==0)
						{
							sValue = (float)(tI - m_LabelInterval * yScale);
							BasicMathTools.ModF(sValue, out useTInc);
							sValue = (float)useTInc;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,0);
							trimLabel = false;
							lastLabelCondition = true;
						}
						else
						{
							sValue = (float)BasicMathTools.ModF(sValue, out useTInc);
							if(isNegativeValue)
								sValue *= -1;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,m_ActSigDigits);
							tIncAdded = true;
						}
					}
				}
				else if(!expExtLab)
				{
					// Ordinary labels use the computed decimals, e.g. "{0,7:F2}" prints 0.5 as "
					// 0.50"; the first label of an ascending range or the last of a descending one
					// is marked to be drawn regardless of spacing.
					Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits+2,m_ActSigDigits);
					if(firstCond && isFirstInc || (!firstCond && tI.CompareTo(m_LastLabel)==0))
					{
						lastLabelCondition = true;
						isFirstInc = false;
					}
				}
				else
				{
					Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits+2,0);
					lastLabelCondition = true;
				}
				// A zero value is noted so that a "-0" result can lose its sign below.
				if(sValue.CompareTo(0)==0)
					isZero = true;
				if(!exponentFlag)
				{
					Format_Exp = String.Format(Format, sValue);
				}
				// Moves the text up by half a line so it is centered on the tic, then keeps the
				// row inside the axis rectangle.
				ypos = ypos - yMinor;

				if(ypos < m_Location.Y)
				{
					ypos = m_Location.Y;
				}

				if(ypos > m_Location.Y+m_Height)
				{
					ypos = m_Location.Y + m_Height-1;
				}
				//
				//  Strip ending spaces
				//
				if(trimLabel)
				{
		            // TrimEnd with an empty character list removes trailing white space.
		            Format_Exp = Format_Exp.TrimEnd ( new Char[] {} );
				}
				//
				//  Strip leading '+' sign
				//
				if(Format_Exp[0]=='+')
				{
					// Drops a leading plus sign; the next branch likewise drops the minus from a
					// zero value.
					Format_Exp = Format_Exp.Remove(0,1);
				}
				else if(isZero && Format_Exp[0]=='-' )
				{
					Format_Exp = Format_Exp.Remove(0,1);
				}
				if(m_MantissaOnly && tIncAdded)
				{
					// Mantissa labels lose their first two characters.
					Format_Exp = Format_Exp.Remove(0,2);
				}
				// Right-aligns the label against the bar by subtracting its measured width from
				// the bar's x position.
				labelX = xpos - (int)(dc.MeasureString(Format_Exp, m_Font)).Width;
				if(m_ShowAxisValues)
				{
					// Forced labels are always drawn, pulled up far enough that a full line of the
					// font fits inside the rectangle, and in bold when they carry the exponent.
					if(lastLabelCondition)
					{
						Font tmpFont = m_Font;
						if(exponentFlag)
						{
							tmpFont = new Font(m_Font.FontFamily,m_Font.Size,FontStyle.Bold);
						}

						int fHeight = tmpFont.Height;
						if(ypos + fHeight > m_Location.Y + m_Height)
							ypos = m_Location.Y + m_Height - fHeight;
						if(expExtLab)
						{
							// Shifts the "x10" text further left by the width of the exponent
							// string, so the exponent fits between it and the tic.
							labelX -= (int)(dc.MeasureString(Format_SignifExp, tmpFont)).Width;
							dc.DrawString(Format_Exp, tmpFont, m_TextBrush, labelX- m_LabelOffset-m_MajorTicHeight ,ypos, format);
						}
						else
						{
							dc.DrawString(Format_Exp, tmpFont, m_TextBrush, labelX- m_LabelOffset-m_MajorTicHeight ,ypos, format);
						}
						if(exponentFlag)
							tmpFont.Dispose();

						lastLabelCondition = false;
						// For an ascending range, prevoiusLabel becomes the row one line above the
						// label just drawn; the next label is drawn only if it lies above that
						// row.
						if(ascending)
							prevoiusLabel = ypos - (int)stringSizeLocal.Height;
					}
					else if(ascending)
					{
						if(ypos<prevoiusLabel)
						{
							dc.DrawString(Format_Exp, m_Font, m_TextBrush, labelX- m_LabelOffset-m_MajorTicHeight ,ypos, format);
							prevoiusLabel = ypos - (int)stringSizeLocal.Height;
						}
					}
					else
					{
						// Descending labels run downward, so a label is drawn only below the
						// previous one and only if its bottom still ends above the forced last
						// label's row.
						if(ypos > prevoiusLabel && ypos + (int)stringSizeLocal.Height<maxyvalue)
						{
							dc.DrawString(Format_Exp, m_Font, m_TextBrush, labelX- m_LabelOffset-m_MajorTicHeight ,ypos, format);
							prevoiusLabel = ypos + (int)stringSizeLocal.Height;
						}
					}
					// Draws the exponent in a bold font one point smaller, right-aligned like the
					// labels and raised by half the font ascent so it reads as a superscript.
					if(expExtLab)
					{
						Font tmpFont = m_Font;
						if(exponentFlag)
						{
							tmpFont = new Font(m_Font.FontFamily,m_Font.Size-1,FontStyle.Bold);
						}
						labelX = xpos - (int)(dc.MeasureString(Format_SignifExp, tmpFont)).Width;
						dc.DrawString(Format_SignifExp, tmpFont, m_TextBrush, labelX - m_LabelOffset-m_MajorTicHeight, ypos-fontAscent/2, format);
						if(exponentFlag)
							tmpFont.Dispose();
					}

				}
				//
				// Draw minor tics
				//
				float x1 = (float)(tI + m_MinorInterval);
				// Draws the minor tics after this label, at most m_MinorTics-1 of them, and stops
				// before reaching the high end.
				if(x1 < yend)
				{
					if(axisLabelFlag)
					{
						for (i = 1; i < m_MinorTics; i++)
						{
							xpos = m_Location.X+m_Width;
							ypos = maxy - (int)Math.Abs((m_First-x1) * pixelsPerUnit)
								+ m_TopMargin + m_Location.Y;
							BarX = BarHalf * -1;
							for (j = 0; j < BarY; j++)
							{
								if (m_ShowMinorTics)
								{
									dc.DrawLine(m_TicPen,xpos,ypos+BarX,
										xpos-m_MinorTicHeight,ypos+BarX);
								}
								BarX++;
							}
							x1 += m_MinorInterval;
							if(x1 > yend || x1.CompareTo(yend) == 0)
								break;		
						}
					}

				}
				// Per-label flags are cleared before the next step so one label's formatting does
				// not carry into the next.
				isNegativeValue = false;
				tI += m_LabelInterval;
				tIncAdded= false;
				expExtLab = false;
				exponentFlag = false;
				isZero = false;
				trimLabel = true;
				// Caps the loop at Int16.MaxValue steps, which ends it even when adding the step
				// to a large float leaves tI unchanged.
				if(counter++ >= Int16.MaxValue)
					break;
			}
			//
			//   Draw axis title (rotated)
			//
			if (m_ShowAxisTitle)
			{
				// The title is drawn last so it is not covered by the background fill.
				m_AxisTitle.Draw(dc,m_Font,maxy,m_Width,m_TopMargin,m_Location);
			}
			return retval;
		}
		/// <summary>
		/// Draws a Y axis whose bar and tics sit at the left edge with tics pointing right and
		/// labels left-aligned after them. It follows the same steps as DrawYAxis, but passes the
		/// range straight to the interval calculation, draws the exponent label as a formatted "10"
		/// in the normal font, and places the title at the right edge.
		/// </summary>
		public  bool DrawYAxisRight(Graphics dc)
		{
			bool retval = true;
			bool isNegativeValue = false;
			bool firstCond = false;
			bool tIncAdded = false;
			bool expExtLab = false;
			bool isZero = false;
			bool isFirstInc = true;
			bool trimLabel = true;
			bool lastLabelCondition = false;
			bool ascending = false;
			bool axisLabelFlag = false;
			int prevoiusLabel = 0; 
			int maxyvalue = 0;
			int labelX = 0;
			int	BarX, BarY, BarHalf, i, j;
			int	xpos, ypos;
			int	maxy;
			double	yScale = 1.0f;
			float	x, yend, delta;
			float	pixelsPerUnit;
			float	tI;
			float	sValue;
			String Format;
			string Format_Exp = "";
			String Format_SignifExp = "";
			double  useTInc = 0;
			int yMinor;
			StringFormat format = StringFormat.GenericTypographic;
			float ascent=m_Font.FontFamily.GetCellAscent(m_Font.Style);
		    int fontAscent=(int)(m_Font.Size*ascent/m_Font.FontFamily.GetEmHeight(m_Font.Style)); 
		
			// The range is passed on unchecked; a NaN, infinite or equal pair of ends reaches the
			// interval calculation as is.
			CalculateYIntervalInfo(dc, m_First, m_Last);
			dc.FillRectangle(m_BkgBrush,m_Location.X,m_Location.Y,m_Width
				,m_Height);
			Format = "{F}";
			SizeF stringSizeLocal = dc.MeasureString("Typical string",m_Font);
			//
			// Get the half height of a character
			//
			yMinor = m_Font.Height/2;
			maxy = m_Height;
			BarHalf = m_AxisTicWidth/2;
			BarY = m_AxisTicWidth;
			//
			// Draw Bar
			//
			xpos = m_Location.X;
			ypos = m_Location.Y;
			// The bar lines start at the left edge and also step leftward, one line per iteration
			// for m_BarWidth+1 lines.
			for (i = 0; i <= m_BarWidth; i++)
			{
				dc.DrawLine(m_AxisPen,xpos,ypos,xpos,m_Location.Y+ m_Height);
				xpos--;
			}
			//
			// Setup the values
			//
			if(m_First < m_Last)
			{
				x = m_First;
				yend = m_Last;
				delta = (float)(m_Last - m_First);
				firstCond = true;
				ascending = true;
			}
			else
			{
				x = m_Last;
				yend = m_First;
				delta = (float)(m_First - m_Last);
				firstCond = false;
				ascending = false;
			}

			if(delta.CompareTo(0)==0)
				pixelsPerUnit=1;
			else 
				pixelsPerUnit = maxy/delta;
			if(m_First >= m_Last)
			{
				maxyvalue=maxy-(int)(Math.Abs((m_First-m_LastLabel)*pixelsPerUnit))+m_TopMargin;
			}
			yScale = 1.0f;
			if(m_Exponent != 0)
			{
				for (i = 0; i < Math.Abs(m_Exponent); i++)
				{
					if(m_Exponent < 0)
						yScale*=10;
					else yScale/=10;
				}
			}
			double tmpIter = m_First;
			int firstVal = maxy - (int)(Math.Abs(tmpIter * pixelsPerUnit)) + m_TopMargin;
			tmpIter += m_MinorInterval;
			int nextVal = maxy - (int)(Math.Abs(tmpIter * pixelsPerUnit)) + m_TopMargin;
			double settledDistance = (float)Math.Abs((firstVal - nextVal)*.4f);

			if(BarY>settledDistance)
				axisLabelFlag = false;
			else
				axisLabelFlag = true;
			tI = (float)(m_FirstLabel - m_MinorInterval);
			//
			//  Draw minor tics
			//
			i = 0;
			if (axisLabelFlag)
			{
				while (tI > x || tI.CompareTo(x) == 0)
				{
					xpos = m_Location.X;
					ypos = maxy - (int)Math.Abs((m_First - tI) * pixelsPerUnit) + m_TopMargin + m_Location.Y;
					BarX = BarHalf * -1;
					for (j = 0; j < BarY; j++)
					{
						if (m_ShowMinorTics)
						{
							// Tics grow rightward from the bar into the rectangle, the mirror of
							// DrawYAxis.
							dc.DrawLine(m_TicPen,xpos,ypos+BarX,xpos+m_MinorTicHeight,ypos+BarX);
						}
						BarX++;
					}
					tI -= m_MinorInterval;
					i++;
					if (i >= m_MinorTics)
						break;
				}
			}
			//
			//------------------------------
			//
			tI = m_FirstLabel;
			//
			int counter = 0;
			while(tI < yend || tI.CompareTo(yend) == 0)
			{
				if(tI < 0)
					isNegativeValue = true;

				xpos = m_Location.X;
				ypos = maxy - (int)Math.Abs((m_First - tI) * pixelsPerUnit)+m_TopMargin + m_Location.Y;

				if(ypos == (m_Location.Y+ m_Height))
				{
					ypos--;
				}

				BarX = BarHalf * -1;
				for (j = 0; j < BarY; j++)
				{
					if (m_ShowMajorTics)
					{
						dc.DrawLine(m_TicPen,xpos,ypos+BarX,xpos+m_MajorTicHeight,ypos+BarX);
					}
					BarX++;
				}
				//
				sValue = (float)(tI*yScale);
				if(m_Exponent != 0)
				{
					if(firstCond)
					{
						if(isFirstInc)
						{
							expExtLab = true;
							// Here the exponent label is the number 10 itself, formatted with no
							// decimals like any other forced label.
							sValue = 10.0f;
							isFirstInc=false;
							trimLabel = true;
							Format_SignifExp = m_Exponent.ToString();
						}
					}
					if(!firstCond && sValue.CompareTo((float)(m_LastLabel*yScale))==0)
	 				{
						expExtLab = true;
						sValue = 10.0f;
						trimLabel = false;
						Format_SignifExp = m_Exponent.ToString();
					}
				}
				//
				//-------------------
				//
				if(m_MantissaOnly)
				{
					if(firstCond)
					{
						if(isFirstInc)
						{
							sValue = (float)(tI + m_LabelInterval * yScale);
							BasicMathTools.ModF(sValue, out useTInc);
							sValue = (float)useTInc;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,0);
							isFirstInc=false;
							trimLabel = false;
							lastLabelCondition = true;
						}
						else
						{
							sValue = (float)BasicMathTools.ModF(sValue, out useTInc);
							if(isNegativeValue)
								sValue *= -1;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,m_ActSigDigits);
							tIncAdded = true;
						}
					}
					if(!firstCond)
					{
						if(tI.CompareTo(m_LastLabel)==0)
						{
							sValue = (float)(tI - m_LabelInterval * yScale);
							BasicMathTools.ModF(sValue, out useTInc);
							sValue = (float)useTInc;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,0);
							trimLabel = false;
							lastLabelCondition = true;
						}
						else
						{
							sValue = (float)BasicMathTools.ModF(sValue, out useTInc);
							if(isNegativeValue)
								sValue *= -1;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,m_ActSigDigits);
							tIncAdded = true;
						}
					}
				}
				else if(!expExtLab)
				{
					Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,m_ActSigDigits);
					if(firstCond && isFirstInc || (!firstCond && tI.CompareTo(m_LastLabel)==0))
					{
						lastLabelCondition = true;
						isFirstInc = false;
					}
				}
				else
				{
					Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,0);
					lastLabelCondition = true;
				}
				if(sValue.CompareTo(0)==0)
					isZero = true;
				// Every label is formatted here, including the exponent's "10".
				Format_Exp = String.Format(Format, sValue);
				ypos = ypos - yMinor;
				if(ypos < m_Location.Y)
				{
					ypos = m_Location.Y;
				}

				if(ypos > m_Location.Y+m_Height)
				{
					ypos = m_Location.Y + m_Height-1;
				}
				//  Strip ending spaces
				//
				if(trimLabel)
				{
		            Format_Exp = Format_Exp.TrimEnd ( new Char[] {} );
				}
				//
				//  Strip leading '+' sign
				//
				if(Format_Exp[0]=='+')
				{
					Format_Exp = Format_Exp.Remove(0,1);
				}
				else if(isZero && Format_Exp[0]=='-' )
				{
					Format_Exp = Format_Exp.Remove(0,1);
				}
				if(m_MantissaOnly && tIncAdded)
				{
					Format_Exp = Format_Exp.Remove(0,2);
				}
				// Labels are left-aligned just past the tic, so no text measurement is needed for
				// placement.
				labelX = xpos;
				if(m_ShowAxisValues)
				{

					if(lastLabelCondition)
					{
						int fHeight = m_Font.Height;
						if(ypos + fHeight > m_Location.Y + m_Height)
							ypos = m_Location.Y + m_Height - fHeight;
						if(expExtLab)
						{
							dc.DrawString(Format_Exp, m_Font, m_TextBrush, labelX+ m_LabelOffset+m_MajorTicHeight ,ypos, format);
						}
						else
						{
							dc.DrawString(Format_Exp, m_Font, m_TextBrush, labelX+ m_LabelOffset+m_MajorTicHeight ,ypos, format);
						}
						lastLabelCondition = false;
						if(ascending)
							prevoiusLabel = ypos - (int)stringSizeLocal.Height;
					}
					else if(ascending)
					{
						if(ypos<prevoiusLabel)
						{
							dc.DrawString(Format_Exp, m_Font, m_TextBrush, labelX+ m_LabelOffset+m_MajorTicHeight ,ypos, format);
							prevoiusLabel = ypos - (int)stringSizeLocal.Height;
						}
					}
					else
					{
						if(ypos > prevoiusLabel && ypos + (int)stringSizeLocal.Height<maxyvalue)
						{
							dc.DrawString(Format_Exp, m_Font, m_TextBrush, labelX+ m_LabelOffset+m_MajorTicHeight ,ypos, format);
							prevoiusLabel = ypos + (int)stringSizeLocal.Height;
						}
					}
					if(expExtLab)
					{
						// The exponent is placed after the measured width of the "10" text and
						// raised by half the font ascent.
						labelX = xpos + (int)(dc.MeasureString(Format_Exp, m_Font)).Width;
						dc.DrawString(Format_SignifExp, m_Font, m_TextBrush, labelX+ m_LabelOffset+m_MajorTicHeight,ypos-fontAscent/2, format);
	
					}
				}
				//
				// Draw minor tics
				//
				float x1 = (float)(tI + m_MinorInterval);
				if(x1 < yend)
				{
					if(axisLabelFlag)
					{
						for (i = 1; i < m_MinorTics; i++)
						{
							xpos = m_Location.X;
							ypos = maxy - (int)Math.Abs((m_First-x1) * pixelsPerUnit)+m_TopMargin
								+ m_Location.Y;
							BarX = BarHalf * -1;
							for (j = 0; j < BarY; j++)
							{
								if (m_ShowMinorTics)
								{
									dc.DrawLine(m_TicPen,xpos,ypos+BarX,
										xpos+m_MinorTicHeight,ypos+BarX);
								}
								BarX++;
							}
							x1 += m_MinorInterval;
							if(x1 > yend || x1.CompareTo(yend) == 0)
								break;		
						}
					}
				}
				isNegativeValue = false;
				tI += m_LabelInterval;
				tIncAdded= false;
				expExtLab = false;
				isZero = false;
				trimLabel = true;
				if(counter++ >= Int16.MaxValue)
					break;
			}
			//
			//   Draw axis title (rotated)
			//
			if (m_ShowAxisTitle)
			{
				// The rotated title goes at the right edge, one text height plus two pixels in
				// from it, so it sits beyond the labels.
				Point rotatedLocation = new Point(m_Location.X,m_Location.Y);
				rotatedLocation.X = m_Location.X + m_Width - (int)stringSizeLocal.Height - 2;
				m_AxisTitle.Draw(dc,m_Font,maxy,m_Width,m_TopMargin,rotatedLocation);
			}
			return retval;
		}
		/// <summary>
		/// Draws the X axis along the top of the rectangle: the bar, downward tics and centered
		/// labels below them. Positions come from m_PixelWidth set by CalculateXIntervalInfo, with
		/// the low data value at the left margin. Values near a loop boundary are compared by their
		/// fractional parts once they are within 1 of it.
		/// </summary>
		private bool DrawXAxis(Graphics dc)
		{
			bool isFirstInc = false;
			bool flagNegValue = false;
			bool firstCond;
			bool tIncAdded = false;
			bool expExtLab = false;
			bool isZero = false;
			bool Repeat = true; 
			bool didBoundaryCheck = false;
			bool axisLabelFlag;

			int prevoiusLabel = 0; 
			int intYValue = 0; 
			int i, j, x, y, yBarSize, yTick, yOffset, halfExpWidth;
			int barX=0, barY=0; 
			int xpos = 0, ypos=0; 
			int firstValue;
			int counter;
			float pixelsPerUnit;
			float yScale = 1.0f;
			float xStart, xEnd, delta;
			float value2;
			float tI;
			float x1;
			float settledDistance;
			float tIFrac, xEndFrac, lastLabelFrac;
			String Format = "";
			String Format_Exp = "";
			double value2Whole = 0;
			double tIWhole = 0, xStartWhole = 0, xEndWhole = 0, lastLabelWhole = 0;

			//****************************************************
			int locX = m_Location.X;
			// Precomputed edges: the plot runs from the left margin to rightEdge, and minorWidth
			// is its pixel width.
			int locXmaxx = m_Location.X + m_Width;
			int locY = m_Location.Y;
			int locYmaxy = m_Location.Y + m_Height;
			int minorWidth = m_Width - m_RightMargin - m_LeftMargin;
			int rightEdge = locXmaxx - m_RightMargin;
			//****************************************************
			StringFormat format = StringFormat.GenericTypographic;

			// Check for index complications, which happens if either of the values is Nan or Infinity
			if(BasicMathTools.IsNanOrInfinity(m_First) || BasicMathTools.IsNanOrInfinity(m_Last))
			{
				// A NaN or infinite end is replaced by the range 0 to half of double.MaxValue.
				CalculateXIntervalInfo(dc, 0, double.MaxValue / 2);

			}
			else
			{
				if(m_First == m_Last)
				{
					CalculateXIntervalInfo(dc, m_First-4.94E-321,  m_Last+4.94E-321);
				}
				else
				{
					CalculateXIntervalInfo(dc, m_First,  m_Last);
				}
			}
			dc.FillRectangle(m_BkgBrush,m_Location.X,m_Location.Y,m_Width
				,m_Height);
			// With margins wider than the rectangle there is no room to plot, so only the
			// background is drawn.
			if((minorWidth) < 0)
			{
				return true;
			}
			barX = m_AxisTicWidth/2;
			barY = m_AxisTicWidth;
			//
			yTick = m_MinorTicHeight;
			// A minor tic height of zero is raised to 2 pixels so minor tics stay visible.
			if(yTick == 0)
			{
				yTick = 2;
			}
			yBarSize = m_MajorTicHeight;
			//
			x = locX + m_LeftMargin;
			y = locY;
			//

			if(m_LeftMargin != 0)
			{
				// With a left margin, the bar starts m_BarWidth-1 pixels further left.
				x -= m_BarWidth-1;
			}
			// Draws m_BarWidth horizontal lines downward from the top edge to the right margin.
			for(i=0; i < m_BarWidth; i++)
			{
				dc.DrawLine(m_AxisPen,x , y, rightEdge, y);
				y++;
			}//end of the for loop
			// Equal ends count as ascending, so firstCond is true for them.
			if(m_First < m_Last || m_Last.CompareTo(m_First)==0)
			{
				xStart = m_First;
				xEnd   = m_Last;
				delta  = (float)(m_Last - m_First);
				firstCond = true;
			}else
			{
				xStart = m_Last;
				xEnd   = m_First;
				delta  = (float)(m_First - m_Last);
				firstCond = false;
			}
			// Pixels per unit across the plot width; with 100 pixels and a range of 0 to 10 this
			// is 10, and a zero span uses 1.
			if(delta.CompareTo(0f)==0)
				pixelsPerUnit = 1.0f;
			else
				pixelsPerUnit = m_PixelWidth / delta;
			yScale = 1.0f;
			if(m_Exponent != 0)
			{
				for (i = 0; i < Math.Abs(m_Exponent); i++)
				{
					if(m_Exponent < 0)
						yScale*=10;
					else yScale/=10;
				}
			}
			// Same test as on the Y axes: minor tics are kept only when one minor step is at least
			// 2.5 times the tic thickness in pixels.
			float firstLablex = m_First;
			firstValue = (int)(Math.Abs(firstLablex * pixelsPerUnit) + m_LeftMargin);
			int nextValue = (int)(Math.Abs((firstLablex + m_MinorInterval) * pixelsPerUnit) + m_LeftMargin);
			settledDistance = (float)Math.Abs((nextValue - firstValue) * 0.4f);

			if(barY > settledDistance)
				axisLabelFlag = false;
			else
				axisLabelFlag = true;
			tI = (float)(m_FirstLabel - m_MinorInterval);
			didBoundaryCheck = false;
			// When the starting tic is within 1 of the low end, fractional parts are also computed
			// for the boundary comparison.
			if(Math.Abs(tI - xStart) < 1.0f)
			{
				tIFrac = (float)BasicMathTools.ModF(tI, out tIWhole); 
				BasicMathTools.ModF(xStart, out xStartWhole);
				didBoundaryCheck = true;
			}
			else
			{
				tIFrac = tI;
			}
			i = 0;
			//
			// Draw the minor tics in front of the first label
			//
			if (axisLabelFlag)
			{
				counter =0;
				while(tI > xStart || tI.CompareTo(xStart)==0)
				{
					// Pixel column from the distance to m_First; with m_First = 0, 10 px/unit, a
					// left margin of 5 and tI = 4, xpos is 45 pixels right of the rectangle's left
					// edge.
					xpos = (int)(Math.Abs((m_First - tI) * pixelsPerUnit) +
						(m_LeftMargin + m_Location.X));
					ypos = locY;
					yOffset = barX * -1;
					for(j =0; j < barY; j++)
					{
						// Each line of a minor tic is drawn only if it lies between the left of
						// the device area and the right margin.
						if(xpos + yOffset <= rightEdge && m_ShowMinorTics
							&& xpos+yOffset > 0 && xpos <= locXmaxx)
						{
							dc.DrawLine(m_TicPen, xpos+yOffset, ypos,
								xpos+yOffset, ypos+yTick);
						}
						yOffset++;
					}
					tI -= m_MinorInterval;
					i++;
					if (i >= m_MinorTics)
						break;
					if(didBoundaryCheck)
					{
						tIFrac = (float)BasicMathTools.ModF(tI, out tIWhole); 
						BasicMathTools.ModF(xStart, out xStartWhole);
					}
					else
					{
						tIFrac = tI;
					}
					if(counter++ >= Int16.MaxValue)
						break;
				}
			}
			//
			//  Set Axis Labels
			//
			isFirstInc = true;
			didBoundaryCheck = false;
			tI = m_FirstLabel;
			// If the first label is within 1 of the high end, the loop also compares fractional
			// parts.
			if(Math.Abs(tI - xEnd) < 1.0f)
			{
				tIFrac = (float)BasicMathTools.ModF(tI, out tIWhole); 
				xEndFrac = (float)BasicMathTools.ModF(xEnd, out xEndWhole);
				didBoundaryCheck = true;
			}
			else
			{
				tIFrac = tI;
				xEndFrac = xEnd;
			}
			
			//
			counter =0;
			// The high end is padded by one ten-thousandth of itself so a final label that float
			// rounding puts slightly past it is still drawn.
			while(tI < xEnd + xEnd/10000 || tIFrac.CompareTo(xEndFrac+xEndFrac/10000) == 0 )
			{
				if(tI<0)
					flagNegValue = true;
				Repeat = true;
				xpos = (int)(Math.Abs((m_First - tI) * pixelsPerUnit) +
					(m_LeftMargin + m_Location.X));
				ypos = locY;
				yOffset = barX * -1;
				// Records the column of each new tic in prevoiusLabel, unless it is one pixel from
				// the previous one.
				if(prevoiusLabel == xpos + yOffset - 1 || prevoiusLabel == xpos + yOffset + 1)
				{
					intYValue--;
				}
				else
				{
					prevoiusLabel = xpos + yOffset;
				}
				for(j =0; j < barY; j++)
				{
					// A tic past the right margin clears Repeat, which suppresses this label's
					// text.
					if(xpos <= rightEdge)
					{
						if(m_ShowMajorTics && xpos + yOffset >= 0 && xpos <= locXmaxx)
						{
							dc.DrawLine(m_TicPen, xpos + yOffset, ypos,
								xpos + yOffset , ypos+yBarSize);
						}
					}
					else
					{
						Repeat = false; 
					}
					yOffset++;
				}
				// Label value scaled by the exponent multiplier; the lowest label of an ascending
				// range, or the one equal to m_LastLabel otherwise, is replaced by 10 when an
				// exponent is in use.
				value2 = tI*yScale;
				if(m_Exponent != 0)
				{
					if(firstCond)
					{
						if(isFirstInc)
						{
							expExtLab = true;
							value2 = 10.0f;
							isFirstInc=false;
						}
					}
					if(!firstCond && value2.CompareTo((float)(m_LastLabel*yScale))==0)
					{
						expExtLab = true;
						value2 = 10.0f;
					}
				}
				if(m_MantissaOnly)
				{
					if(firstCond)
					{
						if(isFirstInc)
						{
							value2 = (float)(tI + m_LabelInterval * yScale);
							BasicMathTools.ModF(value2, out value2Whole);
							value2 = (float)value2Whole;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,0);
							isFirstInc=false;
						}
						else
						{
							value2 = (float)BasicMathTools.ModF(value2, out value2Whole);
							if(flagNegValue)
							{	
								value2 *= -1;
							}
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,m_ActSigDigits);
							tIncAdded = true;
						}
					}
					if(!firstCond)
					{
						// The last-label test for descending ranges compares fractional parts when
						// tI is within 1 of m_LastLabel.
						if(Math.Abs(tI - m_LastLabel) < 1.0f)
						{
							lastLabelFrac = (float)BasicMathTools.ModF(m_LastLabel, out lastLabelWhole);
						}
						else
						{
							lastLabelFrac = m_LastLabel;
						}
						if(tIFrac.CompareTo(lastLabelFrac)==0)
						{
							value2 = (float)(tI - m_LabelInterval * yScale);
							BasicMathTools.ModF(value2, out value2Whole);
							value2 = (float)value2Whole;
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,0);
						}
						else
						{
							value2 = (float)BasicMathTools.ModF(value2, out value2Whole);
							if(flagNegValue)
							{
								value2 *= -1;
							}
							Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,m_ActSigDigits);
							tIncAdded = true;
						}
					}
				}
				else if(!expExtLab)
				{
					Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,m_ActSigDigits);
				}
				else
				{
					Format = String.Format("{{0,{0}:F{1}}}",m_TotalDigits + 2,0);
				}
				if(value2.CompareTo(0)==0)
					isZero = true;
				Format_Exp = String.Format(Format, value2);
				//
				//  Strip leading '+' sign
				//
				if(Format_Exp[0]=='+')
				{
					Format_Exp = Format_Exp.Remove(0,1);
				}
				else if(isZero && Format_Exp[0]=='-' )
				{
					Format_Exp = Format_Exp.Remove(0,1);
				}
				if(m_MantissaOnly && tIncAdded)
				{
					// Mantissa labels lose one leading character here, then both ends are trimmed
					// of white space, since the label is centered rather than aligned.
					Format_Exp = Format_Exp.Remove(0,1);
				}
				//
				// Strip ending spaces         
				//       
				Format_Exp = Format_Exp.TrimEnd ( new Char[] {} );
				Format_Exp = Format_Exp.TrimStart ( new Char[] {});
				//

				halfExpWidth = (int)(dc.MeasureString(Format_Exp, m_Font).Width/2);
				if(m_ShowAxisValues)
				{
					// A label is drawn only when its centered text fits fully between the
					// rectangle's left and right edges and its tic was inside the margin.
					if((xpos - halfExpWidth > locX && xpos+halfExpWidth < locXmaxx) && Repeat)
					{
						dc.DrawString(Format_Exp, m_Font, m_TextBrush, xpos-halfExpWidth, ypos+yBarSize,format);
					}
					if(expExtLab)
					{
						// The exponent digits are drawn six pixels right of the label's left edge
						// and raised half a line above the label row.
						Format_Exp = m_Exponent.ToString();
						dc.DrawString(Format_Exp, m_Font, m_TextBrush, xpos+6-halfExpWidth, ypos -
							m_Font.Height/2 + 2, format);
					}

				}
				//
				// Draw minor tics
				//
				x1 = (float)(tI + m_MinorInterval);
				if(x1 < xEnd)
				{
					if(axisLabelFlag)
					{
						for (i = 1; i < m_MinorTics; i++)
						{
							xpos = (int)(Math.Abs((m_First-x1) * pixelsPerUnit)+
								(m_LeftMargin + m_Location.X));
							ypos = locY;
							yOffset = barX * -1;
							for (j = 0; j < barY; j++)
							{
								// Trailing minor tics are drawn until they reach the high end or
								// the right margin.
								if(xpos + j <= rightEdge && m_ShowMinorTics)
								{
									dc.DrawLine(m_TicPen, xpos+yOffset, ypos, xpos+yOffset,
										ypos+yTick);
								}
								yOffset++;
							}
							x1 += m_MinorInterval;
							if(x1 > xEnd)
								break;		
						}
					}
				}
				//
				//--------------------------
				//
				tI += m_LabelInterval;
				flagNegValue = false;
				tIncAdded = false;
				expExtLab = false;
				isZero = false;
				// The fractional parts are refreshed after each step when the loop started near
				// the boundary.
				if(didBoundaryCheck)
				{
					tIFrac = (float)BasicMathTools.ModF(tI, out tIWhole); 
					xEndFrac = (float)BasicMathTools.ModF(xEnd, out xEndWhole);
				}
				else
				{
					tIFrac = tI;
					xEndFrac = xEnd;
				}
				if(counter++ >= Int16.MaxValue)
					break;
			}
			//
			//   Draw axis title
			//
			if (m_ShowAxisTitle)
			{
				// The X title gets the plot width, the bottom edge and the left margin to position
				// itself.
				m_AxisTitle.Draw(dc,m_Font,minorWidth,locYmaxy,m_LeftMargin,m_Location);
			}
			return true;
		}
		#endregion
		#region Private Utilities
		/// <summary>
		/// Chooses X label spacing from the plot width. It divides the span by how many labels fit
		/// at 4 character widths each and snaps the resulting step to 1, 2, 5 or 10 times a power
		/// of ten. Then it finds the first and last multiples of that step inside the range, sets
		/// the minor tic count and decimals, and decides on an exponent or mantissa-only labels. It
		/// writes m_PixelWidth, m_First, m_Last, m_FirstLabel, m_LastLabel, m_LabelInterval,
		/// m_MinorTics, m_MinorInterval, m_ActSigDigits, m_MantissaOnly and m_Exponent.
		/// </summary>
		private void CalculateXIntervalInfo(Graphics dc, double nfStart, double nfEnd)
		{
			float lValue1;
			float sigDigits;
			float realWholeDigits;
			float[] nice;
			float residue;
			float WholeDigits;
			float c;
			double anint = 0;
			double tmpDiv = 0;
			int i, j;
			int LogArgInt;
			int count;
			int	maxvalue = 0;
			int labelSpacing;
			int minorTicGap;
			int minorWidth;
			int charWidth;
			float allowableMaximum;
			float signum = 1;
			float span, startval, lowval;
			float valuef, absValue, value1, fixedSigD, yValueNeg, labelMod, ISD, iSD, yValf, logValue;
			float valuefFrac, lowvalFrac, startvalFrac;
			double valuefWhole = 0, lowvalWhole = 0, startvalWhole = 0;
			double yValue = 0;
			bool aboveZero;
			float first, last;
			
			charWidth = (int)dc.MeasureString("W", m_Font).Width;
			nice = new float[4];
			// Base-10 logarithms of the nice mantissas 1, 2, 5 and 10; the fractional log of the
			// raw step is snapped to the nearest of these.
			nice[0] = (float)Math.Log10(1);
			nice[1] = (float)Math.Log10(2);
			nice[2] = (float)Math.Log10(5);
			nice[3] = (float)Math.Log10(10);
			
			minorWidth = m_Width - m_RightMargin - m_LeftMargin;
			
			// The two branches together leave first equal to nfStart and last equal to nfEnd in
			// every case.
			if (nfStart < nfEnd)
			{
				first = (float)nfEnd;
				last = (float)nfStart;
			}
			else
			{
				first = (float)nfStart;
				last = (float)nfEnd;
			}
			if (nfStart < nfEnd)
			{
				float swap = first;
				first = last;
				last = swap;
			}
			// Each label gets four widths of a "W"; if measuring yields 0, 10 pixels are used.
			labelSpacing = 4 * charWidth;
			if(labelSpacing == 0)
			{
				labelSpacing = 10;
			}
			m_PixelWidth = minorWidth;
			minorTicGap = m_MinorTicHeight;
			// Number of labels that fit; with 300 pixels, a minor tic height of 3 and a "W" 10
			// pixels wide, this is (300-6)/40 = 7, with at least 1.
			maxvalue = (m_PixelWidth - 2*minorTicGap)/labelSpacing;
			if(maxvalue <= 0)
				maxvalue = 1;
			if (first > last)
			{
				span = (float)Math.Abs(first - last);
				startval = first;
				lowval = last;
			}
			else
			{
				span = (float)Math.Abs(last - first);
				startval = last;
				lowval = first;
			}
			// Raw step per label; when SigDigits is 0 and more than one label fits, the step is
			// held at 1 or more so labels stay whole numbers.
			c = span/maxvalue;
			if(m_SigDigits == 0 && maxvalue != 1 && c < 1f)
			{
				c = 1f;
			}
			if(c.CompareTo(0f) == 0)
			{
				WholeDigits = 0;
			}
			else
			{
				WholeDigits = (float)Math.Log10(c);
				if(WholeDigits < 0)
					signum = -1;
			}
			// The fractional part of log10(step) chooses the mantissa and the whole part gives the
			// power of ten; signum turns both negative for steps below 1.
			sigDigits = (float)Math.Abs(BasicMathTools.ModF(WholeDigits, out tmpDiv));
			residue = (float)tmpDiv;
			residue = Math.Abs(residue);
			allowableMaximum = 1;
			count = 0;

			for ( i = 0; i < 4; i++)
			{
				absValue = Math.Abs(sigDigits - nice[i]);
				if (absValue < allowableMaximum )
				{
					allowableMaximum = absValue; 
					count = i;
				}
			}

			// Rebuilds the step as 10^(power + nice log); with a raw step of 225, the log is
			// 2.352, 0.301 is the nearest nice log, and the step becomes 200.
			lValue1 = (float)Math.Exp(signum * (residue + nice[count]) * Math.Log(10));
			if(signum == 1)
			{
				// If the snapped step is larger than the whole span, the next smaller mantissa is
				// used so at least one step fits.
				if(lValue1 > span && count != 0)
					lValue1 = (float)Math.Exp(signum * (residue + nice[count-1]) * Math.Log(10));
			}
			else
			{
				if(lValue1 > span && count != 3)
					lValue1 = (float)Math.Exp(signum * (residue + nice[count+1]) * Math.Log(10));
			}
			// A zero step is replaced by 1 so the division below and the label loops can advance.
			if(lValue1.CompareTo(0f) == 0)
			{
				lValue1 = 1;
			}
			// (1 - fractional part of lowval/step)·step + lowval is the first step multiple above
			// lowval; for lowval 100 and step 200 that is 200.
			float ratio = lowval / lValue1;
			realWholeDigits = (float)BasicMathTools.ModF(ratio, out anint);
			WholeDigits = (1 - realWholeDigits) * lValue1 + lowval;
			// When both tests hold, the second requiring that one step past the first label
			// already passes startval, the step is halved and the first label recomputed so more
			// labels fit.
			if(ratio - lValue1 < lowval && WholeDigits + lValue1 > startval)
			{
				lValue1 /= 2;
				realWholeDigits = (float)BasicMathTools.ModF((double)(lowval / lValue1), out anint);
				WholeDigits = (1 - realWholeDigits) * lValue1 + lowval;
			}
			if(WholeDigits.CompareTo(lValue1) == 0)
				valuef = 0;
			else
				valuef = WholeDigits - lValue1;
			// Walks down one step at a time while still at or above lowval, leaving WholeDigits at
			// the lowest multiple not below it; near the boundary the fractional parts are
			// compared too.
			if(Math.Abs(valuef - lowval) < 1.0f && valuef.CompareTo(lowval) != 0)
			{
				valuefFrac = (float)BasicMathTools.ModF(valuef, out valuefWhole);
				lowvalFrac = (float)BasicMathTools.ModF(lowval, out lowvalWhole);
				j = 0;
				while(valuefFrac.CompareTo(lowvalFrac)==0 || valuef > lowval)
				{
					WholeDigits = valuef;
					valuef = WholeDigits - lValue1;
					valuefFrac = (float)BasicMathTools.ModF(valuef, out valuefWhole);
					lowvalFrac = (float)BasicMathTools.ModF(lowval, out lowvalWhole);
					if(j++ >= Int16.MaxValue)
						break;
				}
			}
			else
			{
				j = 0;
				while(valuef.CompareTo(lowval)==0 || valuef > lowval)
				{
					WholeDigits = valuef;
					valuef = WholeDigits - lValue1;
					if(j++ >= Int16.MaxValue)
						break;
				}
			}
			m_First = first;
			m_Last = last;
			m_FirstLabel = WholeDigits;
			//
			// Set Interval Gap between two bar/x label
			//
			m_LabelInterval = lValue1;
			// A step with mantissa 5 gets five minor steps; 1, 2 and 10 get four.
			if(count == 2)// nice[2] = (float)Math.Log10(5);
			{
				m_MinorTics = 5;
			}
			else m_MinorTics = 4;
			m_MinorInterval = lValue1/m_MinorTics;
			valuef = m_FirstLabel;
			// Steps up from the first label past startval, then backs off one step, so m_LastLabel
			// is the highest multiple not above startval; for labels from 200 by 200 up to 1000 it
			// is 1000.
			if(Math.Abs(valuef - startval) < 1.0f)
			{
				valuefFrac = (float)BasicMathTools.ModF(valuef, out valuefWhole);  
				startvalFrac = (float)BasicMathTools.ModF(startval, out startvalWhole);
				j = 0;
				while(valuefFrac.CompareTo(startvalFrac)==0 || valuef < startval)
				{
					valuef += m_LabelInterval;
					valuefFrac = (float)BasicMathTools.ModF(valuef, out valuefWhole);

					if(j++ >= Int16.MaxValue)
						break;
				}	
			}
			else
			{
				j = 0;
				while(valuef < startval || valuef.CompareTo(startval)==0)
				{
					valuef += m_LabelInterval;
					if(j++ >= Int16.MaxValue)
						break;
				}
			}
			valuef -= m_LabelInterval;
			m_LastLabel = valuef;
			// absValue becomes the larger magnitude of the first and last label and decides the
			// exponent and mantissa tests.
			if(Math.Abs(m_FirstLabel) < Math.Abs(valuef))
			{
				absValue = (float)Math.Abs(valuef);
				value1 = (float)Math.Abs(m_FirstLabel);
			}else
			{
				absValue = (float)Math.Abs(m_FirstLabel);
				value1 = (float)Math.Abs(valuef);
			}
			if(absValue.CompareTo(0)!= 0)
			{
				absValue += 4.5E-44f;
				value1 += 4.5E-44f;
			}
			// Automatic decimals count how many divisions by 10 bring 1 down to the step: a step
			// of 0.05 gives 2, a step of 200 gives 0, capped at m_TotalDigits.
			if(m_SigDigits != -1)
			{
				m_ActSigDigits = m_SigDigits;
			}else
			{
				fixedSigD = 1;
				count = 0;
				j = 0;
				while(m_LabelInterval < fixedSigD)
				{
					fixedSigD /= 10;
					count++;
					if(j++ >= Int16.MaxValue)
						break;
				}
				if(count <= m_TotalDigits)
					m_ActSigDigits = count;
				else m_ActSigDigits = m_TotalDigits;
			}

			// yValueNeg is the largest whole number that fits in the digits left after the
			// decimals: with 5 total and 1 decimal it is 9999; labelMod is the smallest printable
			// step, 10^-decimals.
			yValueNeg = 0;
			lValue1 = 1;
			count = 0;
			while(count < m_TotalDigits - m_ActSigDigits)
			{
				yValueNeg += 9 * lValue1;
				lValue1*=10;
				count++;
			}
			labelMod = 1;
			count = 0;
			while(count < m_ActSigDigits)
			{
				labelMod /= 10;
				count++;
			}
			m_MantissaOnly = false;
			m_Exponent = 0;
			BasicMathTools.ModF(absValue, out yValue);
			yValf = (float)yValue;
			// Mantissa-only mode applies when the step is below 1 and the whole part of the
			// largest label exceeds yValueNeg; labels from 12345.1 to 12345.5 by 0.1 qualify,
			// since 12345 > 9999.
			if((m_LabelInterval < 1) && (int)yValf!=0 && yValf > yValueNeg) 
			{
				m_MantissaOnly = true;
			}

			if(!m_MantissaOnly)
			{
				// Labels that fit the digit budget and are not too small keep exponent 0.
				if(absValue < yValueNeg && absValue > labelMod )
				{
					m_Exponent = 0;
					return;
				}
				else
				{
					// Otherwise the largest label is scaled toward the 1-to-10 range by repeated
					// factors of 0.1 or 10, rounding log10 to the nearest whole power, and the
					// step is scaled with it.
					if(absValue> 1)
					{
						ISD = .1f;
						aboveZero = true;
					}else
					{
						ISD = 10;
						aboveZero = false;
					}
					iSD = m_LabelInterval;
					if(absValue.CompareTo(0)!= 0)
					{
						logValue = (float)Math.Log10(absValue);
						if(logValue < 0)
						{
							LogArgInt = -(int)(Math.Abs(logValue)+.5);
						}
						else 
						{
							LogArgInt = (int)(logValue + .5);
						}
					}
					else
					{
						LogArgInt = 0;
					}
					for(int q = 0; q < Math.Abs(LogArgInt); q++)
					{
						iSD *= ISD;
						absValue*= ISD;
					}
					//
					//------------------------------
					//
					if(absValue < 1)
					{
						// If rounding left the value below 1, one more scaling step is applied and
						// the power adjusted.
						iSD *= ISD;
						if(aboveZero)
							LogArgInt--;
						else
							LogArgInt++;
					}
					//
					//------------------------------
					//
					fixedSigD = 1;
					count = 0;
					j = 0;
					// Decimals are recounted from the scaled step, so an exponent of 5 with step
					// 50000 gives a scaled step of 0.5 and one decimal.
					while(iSD < fixedSigD)
					{
						fixedSigD /= 10;
						count++;
						if(j++ >= Int16.MaxValue)
							break;
					}

					if(count <= m_TotalDigits)
						m_ActSigDigits = count;
					else m_ActSigDigits = m_TotalDigits;
					m_Exponent = LogArgInt;
				}
			}
		}
		/// <summary>
		/// Y counterpart of CalculateXIntervalInfo, sized by the rectangle height instead of the
		/// width. It keeps the range in the order given when storing m_First and m_Last, and it
		/// rounds the exponent down rather than to nearest. For 100 to 1000 in a 200-pixel
		/// rectangle with a 16-pixel font and the default margins, 4 labels fit. The raw step 225
		/// snaps to 200, the labels run 200 to 1000, there are 4 minor steps of 50 and no decimals.
		/// </summary>
		private void CalculateYIntervalInfo(Graphics dc, float nfStart, float nfEnd )
		{
			float lValue1;
			float sigDigits;
			float realWholeDigits;
			float[] nice;
			float residue;
			float WholeDigits;
			double anint = 0;
			double tmpDiv = 0;
			int LogArgInt;
			int i, count;
			int labelSpacing=0;
			int	maxvalue = 0;
			float allowableMaximum;
			float signum = 1;
			float absValue, value1, valuef, fixedSigD, yValueNeg, labelMod, ISD, yValf;
			double yValue = 0;
			int minorTicGap;
			
			nice = new float[4];
			nice[0] = (float)Math.Log10(1);
			nice[1] = (float)Math.Log10(2);
			nice[2] = (float)Math.Log10(5);
			nice[3] = (float)Math.Log10(10);

			// Usable height is the rectangle minus both margins and two minor tic heights; the
			// Location.Y terms cancel out.
			maxvalue = m_Location.Y;
			int pixelHeight = m_Location.Y + m_Height;
			minorTicGap = m_MinorTicHeight;
			pixelHeight -= m_TopMargin+ m_BottomMargin + 2*minorTicGap;
			pixelHeight -= maxvalue;

			dc.MeasureString("Something",m_Font);
			int tmpHeight = m_Font.Height;
			// A plot shorter than four lines spaces labels 1.7 lines apart, otherwise 2.5 lines,
			// and never closer than 10 pixels.
			if(pixelHeight < (tmpHeight * 4))
			{
				labelSpacing = (int)(tmpHeight * 1.7);
			}
			else
			{
				labelSpacing = (int)(tmpHeight * 2.5);
			}
			if(labelSpacing < 10)
				labelSpacing = 10;
			//
			maxvalue = pixelHeight/(labelSpacing);
			//
			if(maxvalue <= 0)
				maxvalue = 1;
			float span, startval, lowval;
			if (nfStart > nfEnd)
			{
				span = (float)Math.Abs(nfStart - nfEnd);
				startval = nfStart;
				lowval = nfEnd;
			}
			else
			{
				span = (float)Math.Abs(nfEnd - nfStart);
				startval = nfEnd;
				lowval = nfStart;
			}
			// A zero or negative raw step gives a log of 0, so the step falls back to a mantissa
			// on a power of zero.
			float c = span/maxvalue; 
			if(c > 0)
			{
				WholeDigits = (float)Math.Log10(c);
			}
			else WholeDigits = 0;
			if (WholeDigits < 0)
				signum = -1;
			sigDigits = (float)Math.Abs(BasicMathTools.ModF(WholeDigits, out tmpDiv));
			residue = (float)tmpDiv;
			residue = Math.Abs(residue);
			allowableMaximum = 1;
			count = 0;

			for ( i = 0; i < 4; i++)
			{
				absValue = Math.Abs(sigDigits - nice[i]);
				if (absValue < allowableMaximum )
				{
					allowableMaximum = absValue; 
					count = i;
				}
			}

			lValue1 = (float)Math.Exp(signum * (residue + nice[count]) * Math.Log(10));
			if(signum == 1)
			{
				if(lValue1 > span && count != 0)
					lValue1 = (float)Math.Exp(signum * (residue + nice[count-1]) * Math.Log(10));
			}else
			{
				if(lValue1 > span && count != 3)
					lValue1 = (float)Math.Exp(signum * (residue + nice[count+1]) * Math.Log(10));
			}

			// First multiple of the step above lowval, then walked down to the lowest multiple not
			// below lowval.
			realWholeDigits = (float)BasicMathTools.ModF((double)(lowval/ lValue1), out anint); 
			WholeDigits = (1 - realWholeDigits) * lValue1 + lowval;
			valuef = WholeDigits-lValue1;
			i = 0;
			while(valuef.CompareTo(lowval)==0 || valuef > lowval)
			{
				WholeDigits = valuef;
				valuef = WholeDigits - lValue1;
				if(i++ >= Int16.MaxValue)
					break;
			}
			// The range is stored in the order given, so a descending pair stays descending for
			// the draw routines.
			m_First = nfStart;
			m_Last = nfEnd;
			m_FirstLabel = WholeDigits;
			
			//
			// Set Interval Gap between two bar/x label
			//
			m_LabelInterval = lValue1;
			if(count == 2)// nice[2] = (float)Math.Log10(5);
			{
				m_MinorTics = 5;
			}
			else m_MinorTics = 4;
			m_MinorInterval = lValue1/m_MinorTics;
			valuef = m_FirstLabel;
			i = 0;
			// Steps past startval and backs off one step to get the highest label in the range.
			while(valuef < startval || valuef.CompareTo(startval)==0)
			{
				valuef = (float)(valuef + m_LabelInterval);
				if(i++ >= Int16.MaxValue)
					break;
			}
			valuef = (float)(valuef - m_LabelInterval);
			m_LastLabel = valuef;
			if(Math.Abs(m_FirstLabel) < Math.Abs(valuef))
			{
				absValue = (float)Math.Abs(valuef);
				value1 = (float)Math.Abs(m_FirstLabel);
			}else
			{
				absValue = (float)Math.Abs(m_FirstLabel);
				value1 = (float)Math.Abs(valuef);
			}
			if(absValue.CompareTo(0)!=0)
			{
				absValue+= 4.5E-44f;
				value1+=4.5E-44f;
			}
			if(m_SigDigits != -1)
			{
				m_ActSigDigits = m_SigDigits;
			}else
			{
				fixedSigD = 1;
				count = 0;
				// Same decimal count as for X; this loop has no iteration cap.
				while(m_LabelInterval < fixedSigD)
				{
					fixedSigD /= 10;
					count++;
				}
				if(count <= m_TotalDigits)
					m_ActSigDigits = count;
				else m_ActSigDigits = m_TotalDigits;
			}

			yValueNeg = 0;
			lValue1 = 1;
			count = 0;
			while(count < m_TotalDigits - m_ActSigDigits)
			{
				yValueNeg += 9 * lValue1;
				lValue1*=10;
				count++;
			}
			labelMod = 1;
			count = 0;
			while(count < m_ActSigDigits)
			{
				labelMod /= 10;
				count++;
			}
			m_MantissaOnly = false;
			m_Exponent = 0;
			BasicMathTools.ModF(absValue, out yValue);
			yValf = (float)yValue;
			if((m_LabelInterval < 1) && (int)yValf!=0 && yValf > yValueNeg) 
			{
				m_MantissaOnly = true;
			}

			if(!m_MantissaOnly)
			{
				// An all-zero label range also keeps exponent 0, since it has no log.
				if((absValue < yValueNeg && absValue > labelMod) || (absValue.CompareTo(0)==0))
				{
					m_Exponent = 0;
					return;
				}
				else
				{
					if(absValue> 1)
					{
						ISD = .1f;
					}else
					{
						ISD = 10;
					}
					lValue1 = m_LabelInterval;
					if(absValue.CompareTo(0)!= 0)
					{
						// The power is truncated for values of 1 and above and lowered by one for
						// values below 1; 200000 gives 5, so labels print as multiples of 10^5.
						realWholeDigits = (float)Math.Log10(absValue);
						if(realWholeDigits < 0)
						{
							LogArgInt = (int)(realWholeDigits - 1);
						}
						else 
						{
							LogArgInt = (int)(realWholeDigits);
						}
					}
					else
					{
						LogArgInt = 0;
					}
					for(int q = 0; q < Math.Abs(LogArgInt); q++)
					{
						lValue1 *= ISD;
						absValue*= ISD;
					}
					//
					//------------------------------
					//
					fixedSigD = 1;
					count = 0;
					while(lValue1 < fixedSigD)
					{
						fixedSigD /= 10;
						count++;
					}

					if(count <= m_TotalDigits)
						m_ActSigDigits = count;
					else m_ActSigDigits = m_TotalDigits;
					// The exponent is stored only after the decimals have been recounted for the
					// scaled step, since the draw routines use both.
					m_Exponent = LogArgInt;
				}
			}
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// On explicit disposal releases the designer container and the two pens and two
			// brushes this axis created.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
				m_TicPen.Dispose();
				m_AxisPen.Dispose();
				m_BkgBrush.Dispose();
				m_TextBrush.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Creates the container used by the component designer; called once from the parameterless
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
