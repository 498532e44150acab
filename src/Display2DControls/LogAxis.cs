using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using DisplayInterfaces;
using DisplayBaseItems;

namespace Display2DControls
{
	//**********************************************************************************
	//Class: LogAxis
	/// <summary>A class that defines the operation of an Axis in a Display</summary>
	//**********************************************************************************
	[DisplayPlugin]
	public class LogAxis : System.ComponentModel.Component, IAxisInterface, IAxisInterfaceSize
	{
		#region VariableDeclarations
		private System.Drawing.Font m_Font;
		private System.Drawing.Point m_Location;
		private int m_Height;
		private int m_Width;
		private int m_Exponent;
		private bool m_MantissaOnly;
		private Brush m_BkgBrush;
		private Brush m_TextBrush;
		private Pen m_AxisPen;
		private Pen m_TicPen;
		private AxisTitle m_AxisTitle;
		private int m_PixelWidth;

		private DisplayAxisTypes m_AxisType;

		private bool m_ShowAxisValues = true;
		private bool m_ShowAxisTitle  = true;
		private Color m_BackgroundColor = Color.White;
		private Color m_TextColor		= Color.Black;
		private Color m_AxisColor		= Color.Gray;
		private Color m_TicColor        = Color.Black;
		private int   m_AxisTicWidth    = 1;
		private int   m_MinorTicHeight  = 3;
		private int   m_MajorTicHeight  = 6;
		private int   m_TopMargin       = 1;
		private int   m_BottomMargin    = 1;
		private int   m_LeftMargin      = 1;
		private int   m_RightMargin     = 1;
		private int   m_TotalDigits     = 5;
		private int   m_ActSigDigits    = 2;
		private int	  m_SigDigits       = -1;
		private float m_LabelInterval   = 1.0F;
		private float m_MinorInterval   = 1.0F;
		private int	  m_MinorTics       = 1;
		private float m_LastLabel       = 1.0F;
		private float m_FirstLabel      = 1.0F;
		private float m_First           = 100.0F;
		private float m_Last            = 1000.0F;
		private int	  m_LargeTic        = 5;
		private int   m_LabelOffset     = 3;

		int   m_GaugeWidth     = 1;

		private bool  m_ShowMinorTics	= true;
		private bool  m_ShowMajorTics	= true;
		private float m_TicWidth		= 1;
		private int	  m_BarWidth		= 2;

		// THIS VARIABLE IS USED TO CALCULATE MINIMUM SIZE!
		private string m_MaximumSizeText = "10000.00"; 
		
		// Component Designer defined private variables
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		#endregion VariableDeclarations
		//*******************************************************************************
		//Public Constructor: LogAxis()
		/// <summary>
		///		Class constructor - used when component is for Form Design Use.
		/// </summary>
		//*******************************************************************************
		public LogAxis()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			m_Location.X	 = 0;
			m_Location.Y	 = 0;

			m_Font			 = null;
			m_BkgBrush		 = new SolidBrush(m_BackgroundColor);
			m_TextBrush      = new SolidBrush(m_TextColor);
			m_AxisTitle		 = new AxisTitle();

			m_AxisPen		 = new Pen(m_AxisColor);
			m_TicPen         = new Pen(m_TicColor,m_TicWidth);

			m_Font = new Font("Microsoft Sans Serif",10);

			InitializeComponent();
		}
		//*******************************************************************************
		//Public Constructor: LogAxis(1)
		/// <summary>
		///		Class constructor - used when component is for container use.
		/// </summary>
		//*******************************************************************************
		public LogAxis(System.ComponentModel.IContainer container) : this()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			container.Add(this);
		}
		#region Axis Component Change Manager
			/************************************************
			 * Component Change State Manager		*
			 ************************************************/
			/// <summary>
			/// The Display Change Handler references methods to be called whenever we need to
			/// alert the container that some change has been made to the graph object.
			/// </summary>
			public event AxisComponentChangeHandler	OnAxisComponentChangeHandler;
			
			/// <summary>
			/// Every setter raises this event so the container can redraw. With no subscribers,
			/// nothing happens.
			/// </summary>
			private bool NotifyObjectChange()
			{
				if(OnAxisComponentChangeHandler != null)
				{
					OnAxisComponentChangeHandler(this);
				}
				return(true);
			}
			#endregion Axis Component Change Manager
		#region Axis Interface Implementation
			/// <summary>
			/// Returns the Style of the represented Axis. This allows the implementor to
			/// determine the formatting provided to a specific instantiation. The Log Axis
			/// is always a "Log" style axis.
			/// </summary>
			public DisplayAxisStyles Style
			{
				get
				{
					return(DisplayAxisStyles.Log);
				}
			}
			/// <summary>
			/// The AxisType gets or sets whether the Axis is a X or Y Axis.
			/// </summary>
			public DisplayAxisTypes AxisType
			{
				get
				{
					return(m_AxisType);
				}
				set
				{
					m_AxisType = value;
					NotifyObjectChange();
				}
			}
			public bool CloneTo(out IAxisInterface	AxisObject)
			{
				bool	bReturn = false;

				AxisObject = new LogAxis();

				if(AxisObject != null)
				{
					// The copy goes through the interface setters, so each one raises a change
					// notification on the target.
					bReturn = CopyTo(AxisObject);
				}

				return(bReturn);
			}
			public bool CopyTo(IAxisInterface	AxisObject)
			{
				AxisObject.AxisTitleLong		= this.AxisTitleLong;
				AxisObject.AxisTitleShort		= this.AxisTitleShort;
				AxisObject.BackgroundColor		= BackgroundColor;
				AxisObject.BottomMargin			= BottomMargin;
				AxisObject.First				= First;
				AxisObject.Height				= Height;
				AxisObject.Last					= Last;
				AxisObject.LeftMargin			= LeftMargin;
				AxisObject.Location				= Location;
				AxisObject.RightMargin			= RightMargin;
				AxisObject.ShowAxisTitle		= ShowAxisTitle;
				AxisObject.ShowAxisValues		= ShowAxisValues;
				AxisObject.TextColor			= TextColor;
				AxisObject.TopMargin			= TopMargin;
				AxisObject.Width				= Width;
				AxisObject.ShowMinorTics		= this.ShowMinorTics;
				AxisObject.ShowMajorTics		= this.ShowMajorTics;
				AxisObject.MinorTicHeight		= this.MinorTicHeight;
				AxisObject.MajorTicHeight		= this.MajorTicHeight;
				AxisObject.TicWidth				= this.TicWidth;
				AxisObject.BarWidth				= this.BarWidth;
				AxisObject.AxisColor			= this.AxisColor;
				AxisObject.TicColor				= this.TicColor;
				AxisObject.AxisType				= this.AxisType;
				AxisObject.AxisFont				= this.AxisFont;
				// MaximumSizeText is copied only when the target also supports sizing.
				if(AxisObject is IAxisInterfaceSize)
					(AxisObject as IAxisInterfaceSize).MaximumSizeText = this.MaximumSizeText;

				return(true);
			}
			/// <summary>
			/// The GetMinimumSize method takes as input the Destination Graphics context and
			/// returns the minimum width and height needed by the represented axis.
			/// </summary>
			public bool GetMinimumSize(System.Drawing.Graphics dc, out int MinimumWidth, out int MinimumHeight)
			{
				bool bRetCode = true;
				SizeF sTextSize;

				// The size is sized for a vertical axis: the sample text's width sets the height,
				// and the width adds tics, the title height and the value width, each with 10%
				// slack. For example, a 60x16 sample with both shown gives 5+3+17+66 = 91.
				sTextSize   = dc.MeasureString(m_MaximumSizeText,m_Font);

				MinimumHeight = (int)sTextSize.Width;
				MinimumWidth  = m_LargeTic + 3;

				if(m_ShowAxisTitle)
				{
					MinimumWidth += (int)(((float)sTextSize.Height) * 1.1);
				}

				if(m_ShowAxisValues)
				{
					MinimumWidth += (int)(((float)sTextSize.Width) * 1.1);
				}

				return(bRetCode);
			}
			/// <summary>
			/// The Draw method takes as input the Destination Graphics context and
			/// draws the represetnted axis.
			/// </summary>
			public bool Draw(System.Drawing.Graphics dc)
			{
				bool bRetCode = false;

				// Only X and Y types draw; any other type returns false. RotateTitle must be set
				// before the draw call reads it.
				if(m_AxisType == DisplayAxisTypes.AXIS_TYPE_Y)
				{
					m_AxisTitle.RotateTitle = true;
					bRetCode = DrawYAxis(dc);
				}
				if(m_AxisType == DisplayAxisTypes.AXIS_TYPE_X)
				{
					m_AxisTitle.RotateTitle = false;
					bRetCode = DrawXAxis(dc);
				}

				return(bRetCode);
			}
			/// <summary>
			/// Set or return the Width of the represented axis. The container is 
			/// responsible for assigning a valid width.
			/// </summary>
			public int Width
			{
				set
				{
					m_Width = value;
					NotifyObjectChange();
				}
				get { return (m_Width); }
			}
			/// <summary>
			/// Set or return the Height of the represented axis.The container is 
			/// responsible for assigning a valid height.
			/// </summary>
			public int Height
			{
				set
				{
					m_Height = value;
					NotifyObjectChange();
				}
				get { return (m_Height); }
			}
			/// <summary>
			/// Set or return the Location point of the represented axis. The container
			/// is responsible for assigning a valid Location within the frame of the 
			/// container. This Location is defined as the Point in the upper-left corner
			/// of the axis.
			/// </summary>
			public Point Location
			{
				set
				{
					m_Location = value;
					NotifyObjectChange();
				}
				get { return (m_Location); }
			}
			/// <summary>
			/// Set or return the Bar Width of the represented axis.
			/// </summary>
			public int BarWidth
			{
				set
				{
					m_BarWidth = value;
					NotifyObjectChange();
				}
				get { return (m_BarWidth); }
			}
			/// <summary>
			/// Set or return the Major tic height of the represented axis. The
			/// Major tics are all of uniform height
			/// </summary>
			public int MajorTicHeight
			{
				set
				{
					m_MajorTicHeight = value;
					NotifyObjectChange();
				}
				get { return (m_MajorTicHeight); }
			}
			/// <summary>
			/// Set or return the Minor tic height of the represented axis. The
			/// Minor tics are all of uniform height
			/// </summary>
			public int MinorTicHeight
			{
				set
				{
					m_MinorTicHeight = value;
					NotifyObjectChange();
				}
				get { return (m_MinorTicHeight); }
			}
			/// <summary>
			/// Set or return the Tic width of the represented axis. The
			/// Minor and Major tics are all of uniform width.
			/// </summary>
			public float TicWidth
			{
				set
				{
					// The pen is built from both width and color, so either setter replaces it and
					// disposes the old one.
					m_TicWidth = value;
					m_TicPen.Dispose();
					m_TicPen = new Pen(m_TicColor,m_TicWidth);
					NotifyObjectChange();
				}
				get { return (m_TicWidth); }
			}
			/// <summary>
			/// Set or return the Tic Color of the represented axis. The
			/// Minor and Major tics are all of uniform color.
			/// </summary>
			public Color TicColor
			{
				set
				{
					m_TicColor = value;
					m_TicPen.Dispose();
					m_TicPen = new Pen(m_TicColor,m_TicWidth);
					NotifyObjectChange();
				}
				get { return (m_TicColor); }
			}
			/// <summary>
			/// Set or return the Background Color of the represented axis. If the
			/// color is changed after initialization, the object will redraw itself
			/// with the new color.
			/// </summary>
			public System.Drawing.Color BackgroundColor
			{
				set
				{
					m_BackgroundColor	= value;
					// The brush is recreated for the new color. The title is given the same color
					// so both draw alike.
					m_BkgBrush.Dispose();
					m_BkgBrush = null;
					m_BkgBrush = new SolidBrush(m_BackgroundColor);
					m_AxisTitle.BackgroundColor = m_BackgroundColor;
					NotifyObjectChange();
				}
				get { return(m_BackgroundColor); }
			}
			/// <summary>
			/// Set or return the Text Color of the represented axis tic marks.  If the
			/// color is changed after initialization, the object will redraw itself
			/// with the new color.
			/// </summary>
			public System.Drawing.Color TextColor
			{
				set
				{
					m_TextColor			= value;
					m_TextBrush.Dispose();
					m_TextBrush      = new SolidBrush(m_TextColor);
					m_AxisTitle.TextColor = m_TextColor;
					NotifyObjectChange();
				}
				get { return (m_TextColor); }
			}
			/// <summary>
			/// Set or return the Axis Color of the represented axis.  If the
			/// color is changed after initialization, the object will redraw itself
			/// with the new color.
			/// </summary>
			public System.Drawing.Color AxisColor
			{
				set
				{
					m_AxisColor = value;
					m_AxisPen.Dispose();
					m_AxisPen  = new Pen(m_AxisColor);
					NotifyObjectChange();
				}
				get { return (m_AxisColor); }
			}
			/// <summary>
			/// Set or return the most current Font used when drawing the axis Labels.
			/// If the font is changed after initialization, the object will redraw itself
			/// with the new font.
			/// </summary>
			public System.Drawing.Font AxisFont
			{
				set
				{
					// The font is stored by reference and is not disposed here or in Dispose, so
					// the caller keeps ownership.
					m_Font = value;
					NotifyObjectChange();
				}
				get { return (m_Font); }
			}
			/// <summary>
			/// Set or return the Top Margin of the represented axis. The Top margin is
			/// the reserved space between the top Axis Marker and the top of the axis.
			/// This value is measured in pixels.
			/// </summary>
			public int TopMargin
			{
				set
				{
					m_TopMargin = value;
					NotifyObjectChange();
				}
				get { return (m_TopMargin); }
			}
			/// <summary>
			/// Set or return the Left Margin of the represented axis. The Left margin is
			/// the reserved space between the left Axis Marker and the left of the axis.
			/// This value is measured in pixels.
			/// </summary>
			public int LeftMargin
			{
				set
				{
					m_LeftMargin = value;
					NotifyObjectChange();
				}
				get { return (m_LeftMargin); }
			}
			/// <summary>
			/// Set or return the Right Margin of the represented axis. The Right margin is
			/// the reserved space between the Right Axis Marker and the right of the axis.
			/// This value is measured in pixels.
			/// </summary>
			public int RightMargin
			{
				set
				{
					m_RightMargin = value;
					NotifyObjectChange();
				}
				get { return (m_RightMargin); }
			}
			/// <summary>
			/// Set or return the Bottom Margin of the represented axis. The Bottom margin is
			/// the reserved space between the Bottom Axis Marker and the Bottom of the axis.
			/// This value is measured in pixels.
			/// </summary>
			public int BottomMargin
			{
				set
				{
					m_BottomMargin = value;
					NotifyObjectChange();
				}
				get { return (m_BottomMargin); }
			}
			/// <summary>
			/// Set or return the ShowMinorTics flag (If true - the represented axis shows
			/// minor Axis Markers, otherwise these markers are hidden).
			/// <returns>True - if the ShowMinorTics flag is set otherwise false.</returns>
			/// </summary>
			public bool ShowMinorTics
			{
				set
				{
					m_ShowMinorTics = value;
					NotifyObjectChange();
				}
				get {return(m_ShowMinorTics);}
			}
			/// <summary>
			/// Set or return the ShowMajorTics flag (If true - the represented axis shows
			/// major Axis Markers, otherwise these markers are hidden).
			/// <returns>True - if the ShowMajorTics flag is set otherwise false.</returns>
			/// </summary>
			public bool ShowMajorTics
			{
				set
				{
					m_ShowMajorTics = value;
					NotifyObjectChange();
				}
				get {return(m_ShowMajorTics);}
			}
			/// <summary>
			/// Set or return the ShowAxisTitle flag (If true - the represented axis shows
			/// the Axis Title, otherwise it is hidden.
			/// </summary>
			/// <returns>True - if the ShowAxisTitle flag is set otherwise false.</returns>
			public bool ShowAxisTitle
			{
				set
				{
					m_ShowAxisTitle = value;
					NotifyObjectChange();
				}
				get {return(m_ShowAxisTitle);}
			}
			/// <summary>
			/// Set or return the ShowAxisValues flag (If true - the represented axis shows
			/// the Axis Value labels, otherwise they are hidden.
			/// </summary>
			/// <returns>True - if the ShowAxisValues flag is set otherwise false.</returns>
			public bool ShowAxisValues
			{
				set
				{
					m_ShowAxisValues = value;
					NotifyObjectChange();
				}
				get {return(m_ShowAxisValues);}
			}
			/// <summary>
			/// Set or return the short title of the represented axis. The mechanisms for
			/// selecting what titles to display in a GUI is left to the client.
			/// </summary>
			public string AxisTitleShort
			{
				set
				{
					m_AxisTitle.ShortTitle = value;
					NotifyObjectChange();
				}
				get {return(m_AxisTitle.ShortTitle);}
			}
			/// <summary>
			/// Set or return the long title of the represented axis. The mechanisms for
			/// selecting what titles to display in a GUI is left to the client.
			/// </summary>
			public string AxisTitleLong
			{
				set
				{
					m_AxisTitle.LongTitle = value;
					NotifyObjectChange();
				}
				get {return(m_AxisTitle.LongTitle);}
			}
			/// <summary>
			/// Set or return the First Data Point of the represented axis.
			/// </summary>
			public double First
			{
				set
				{
					// The value is stored as float, so double precision beyond float range is
					// lost.
					m_First = (float)value;
					NotifyObjectChange();
				}
				get
				{
					return (m_First);
				}
			}
			/// <summary>
			/// Set or return the Last Data Point of the represented axis.
			/// </summary>
			public double Last
			{
				set
				{
					m_Last = (float)value;
					NotifyObjectChange();
				}
				get {return(m_Last);}
			}
		#endregion Axis Interface Implementation
		#region Axis Drawing Drivers
		//*****************************************************************************
		//Routine:     bool DrawYAxis(dc)
		//*****************************************************************************
		public bool DrawYAxis(System.Drawing.Graphics dc)
		{
			bool bReturn = true;
			bool needMantissa    = false;
			bool needExponent    = false;
			bool exponentDrawn   = false;
			bool firstMantissa   = true;
			bool maxExponent     = true;
			bool sizeOfLabelOk   = false;
			bool ascending = false;
			bool minorTicsOk     = false;
			int  xpos = 0;
			int lastMaxPos = 0;
			int lastLabelPos = 0;
			int minPos = 0;
			int halfFont, yoff, halfTicWidth, yStart;
			float fVal, fVal2, fMinor, fYrange, fPixPerUnit;
			float fTemp, fTemp2;
			double dVal;
			string valueFormat, valueStr;
			string exponentStr = "";
			double dTemp = 0.0;
			bool negative = false;
			int n, nLoop;

			int  ticWidth = 0;
			int  ticOffset = 0;

			SizeF stringSize;
			StringFormat format = StringFormat.GenericTypographic;

			int  ascent = m_Font.FontFamily.GetCellAscent(m_Font.Style);
			int  fontAscent = (int)(m_Font.Size * ascent / m_Font.FontFamily.GetEmHeight(m_Font.Style));
			double fExpon = 1.0;

			CalculateYIntervalInfo(dc,m_First, m_Last);
			// Should clear out - then draw top and bottom lines
			dc.FillRectangle(m_BkgBrush,m_Location.X,m_Location.Y,m_Width,m_Height);

			valueFormat = "{F}";
			stringSize = dc.MeasureString("Typical string",m_Font);

			halfFont    = m_Font.Height/2;
			yStart      = m_Height;
			halfTicWidth         = m_AxisTicWidth/2;
			ticWidth  = m_AxisTicWidth;

			xpos = m_Location.X + m_Width;
			yoff = m_Location.Y;

			
			// The bar is m_BarWidth+1 pixels wide, drawn leftward from the right edge of the axis.
			for(n = 0 ; n <= m_BarWidth ; n++)
			{
				dc.DrawLine(m_AxisPen,xpos,yoff,xpos,m_Location.Y + m_Height);
				xpos--;
			}

			if(m_First < m_Last)
			{
				fVal		  = m_First;
				fVal2		  = m_Last;
				fYrange		  = (float)(m_Last - m_First);
				firstMantissa = true;
				ascending = true;
			}
			else
			{
				fVal		  = m_Last;
				fVal2		  = m_First;
				fYrange		  = (float)(m_First - m_Last);
				firstMantissa = false;
				ascending = false;
			}
			if(fYrange.CompareTo(0.0F)==0)
				fPixPerUnit = 1.0f;
			else
				fPixPerUnit = (float)(yStart/fYrange);

			if(m_First >= m_Last)
			{
				// In descending order, this is the pixel row of the last label. Non-forced labels
				// must end above it so they do not collide.
				lastMaxPos = yStart - (int)(Math.Abs(((m_First - m_LastLabel)*fPixPerUnit)))+m_TopMargin;
			}

			fExpon = 1.0;
			// The scale factor is 10^-m_Exponent, so a label times fExpon is the shown mantissa.
			// For example, an exponent of 6 gives 1e-6, and 2e6 is shown as 2.
			if(m_Exponent != 0)
			{
				for(n = 0 ; n < Math.Abs(m_Exponent) ; n++)
				{
					if(m_Exponent < 0)
						fExpon *= 10.0;
					else
						fExpon /= 10.0;
				}
			}

			dVal = m_First;
			int iMajorPos = yStart - (int)(Math.Abs(((double)dVal)*fPixPerUnit))+m_TopMargin;
			dVal += m_MinorInterval;
			int iMinorPos = yStart - (int)(Math.Abs(((double)dVal)*fPixPerUnit))+m_TopMargin;

			// Minor tics are drawn only when their spacing is at least 2.5 times the tic width.
			// For example, 10 pixels between tics allows widths up to 4.
			double fTest = (float)Math.Abs((iMajorPos - iMinorPos)*0.4F);

			if(ticWidth > fTest)
			{
				minorTicsOk = false;
			}
			else
			{	
				minorTicsOk = true;
			}

			fTemp = (float)(m_FirstLabel - m_MinorInterval);
			n = 0;
			if(minorTicsOk)	// draw the minor ticks first
			{
				// Up to m_MinorTics minor tics are drawn below the first label, down to the range
				// minimum.
				while((fTemp > fVal) || (fTemp.CompareTo(fVal) == 0))
				{
					xpos     = m_Location.X + m_Width;
					yoff     = yStart - (int)(Math.Abs(((m_First - fTemp)*fPixPerUnit))) + m_TopMargin + m_Location.Y;
					// Tics are drawn ticWidth pixels thick, centered on the value; width 3 draws
					// offsets -1, 0 and 1.
					ticOffset = halfTicWidth * -1; // make sure we start with even
					for(nLoop = 0 ; nLoop < ticWidth ; nLoop++)
					{
						if(m_ShowMinorTics == true)
							dc.DrawLine(m_TicPen,xpos,yoff+ticOffset,xpos-m_MinorTicHeight,yoff+ticOffset);

						ticOffset++;
					}

					fTemp -= m_MinorInterval;
					n++;
					if(n >= m_MinorTics)
						break;
				}
			}
			fTemp = m_FirstLabel;
			int iCount = 0;
			while((fTemp < fVal2) || (fTemp.CompareTo(fVal2) == 0))
			{
				if(fTemp < 0.0)
					negative = true;

				xpos = m_Location.X + m_Width;
				yoff = yStart - (int)(Math.Abs(((m_First - fTemp)*fPixPerUnit))) + m_TopMargin + m_Location.Y;
				// A tic at exactly the bottom edge is pulled up one pixel so it stays inside the
				// filled area.
				if(yoff == m_Location.Y + m_Height)
					yoff--;
				ticOffset = halfTicWidth * -1;
				for(nLoop = 0 ; nLoop < ticWidth ; nLoop++)
				{
					if(m_ShowMajorTics == true)
						dc.DrawLine(m_TicPen,xpos,yoff+ticOffset,xpos-m_MajorTicHeight,yoff+ticOffset);

					ticOffset++;
				}
				// With an exponent, the first label (ascending) or last label (descending) is
				// replaced by a "10" in F0 format, with the exponent text drawn beside it.
				fTemp2 = (float)(fTemp*fExpon);
				if(m_Exponent != 0)
				{
					if(ascending)
					{
						if(firstMantissa)
						{
							needExponent = true;
							fTemp2 = 10.0f;
							firstMantissa = false;
							maxExponent = true;
							exponentStr = m_Exponent.ToString();
						}
					}
					if((ascending == false) && (fTemp2.CompareTo((float)(m_LastLabel*fExpon)) == 0))
					{
						needExponent = true;
						fTemp2 = 10.0f;
						maxExponent = false;
						exponentStr = m_Exponent.ToString();
					}
				}
				if(m_MantissaOnly)
				{
					if(ascending)
					{
						if(firstMantissa)
						{
							fTemp2 = (float)(fTemp + m_LabelInterval*fExpon);
							BasicMathOperations.BasicMathTools.ModF((double)fTemp2,out dTemp);
							fTemp2 = (float)dTemp;
							StringBuilder tempStr = new StringBuilder();
							// The format string becomes, for example, "{0,7:F2}": right-aligned in
							// m_TotalDigits+2 characters with m_ActSigDigits decimals.
							tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),0);
							valueFormat = tempStr.ToString();

							firstMantissa = false;
							maxExponent   = false;
							sizeOfLabelOk = true;
						}
						else
						{
							// Mantissa-only labels show just the fractional part, with its sign
							// flipped for labels below zero.
							fTemp2 = (float)BasicMathOperations.BasicMathTools.ModF((double)fTemp2,out dTemp);
							if(negative)
								fTemp2 *= -1.0f;
							StringBuilder tempStr = new StringBuilder();
							tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),m_ActSigDigits);
							valueFormat = tempStr.ToString();
							needMantissa = true;
						}
					}
					if(ascending == false)
					{
						if(fTemp.CompareTo(m_LastLabel) == 0)
						{
							fTemp2 = (float)(fTemp - m_LabelInterval*fExpon);
							BasicMathOperations.BasicMathTools.ModF((double)fTemp2,out dTemp);
							fTemp2 = (float)dTemp;
							StringBuilder tempStr = new StringBuilder();
							tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),0);
							valueFormat = tempStr.ToString();
							maxExponent   = false;
							sizeOfLabelOk = true;
						}
						else
						{
							fTemp2 = (float)BasicMathOperations.BasicMathTools.ModF((double)fTemp2,out dTemp);
							if(negative)
								fTemp2 *= -1.0f;
							StringBuilder tempStr = new StringBuilder();
							tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),m_ActSigDigits);
							valueFormat = tempStr.ToString();
							needMantissa = true;
						}
					}
				}
				else
				{
					if(needExponent == false)
					{
						StringBuilder tempStr = new StringBuilder();
						tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),m_ActSigDigits);
						valueFormat = tempStr.ToString();
						if((ascending && firstMantissa) ||
							((ascending == false) && fTemp.CompareTo(m_LastLabel) == 0))
						{
							sizeOfLabelOk = true;
							firstMantissa = false;
						}
					}
					else
					{
						StringBuilder tempStr = new StringBuilder();
						tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),0);
						valueFormat = tempStr.ToString();

						sizeOfLabelOk = true;
					}
				}
				// A zero label is flagged so the minus sign check below can drop it; negative zero
				// then prints without a sign.
				if(fTemp2.CompareTo((float) 0.0) == 0)
					exponentDrawn = true;
				//value
				StringBuilder tempStr2 = new StringBuilder();
				tempStr2.AppendFormat(valueFormat,fTemp2);
				valueStr = tempStr2.ToString();
				// The label is centered on its tic by moving up half a font height and is clamped
				// inside the axis rectangle.
				yoff -= halfFont;
				if(yoff < m_Location.Y)
					yoff = m_Location.Y;
				if(yoff > (m_Location.Y + m_Height))
					yoff = (m_Location.Y + m_Height) - 1;

				if(maxExponent == true)
					valueStr = valueStr.TrimEnd(new char[]{});
				if(valueStr[0]=='+')
					valueStr = valueStr.Remove(0,1);
				else if(exponentDrawn && valueStr[0]=='-')
					valueStr = valueStr.Remove(0,1);
				if(m_MantissaOnly && needMantissa)
					valueStr = valueStr.Remove(0,2);
				minPos = xpos - (int)dc.MeasureString(valueStr,m_Font).Width;

				if(m_ShowAxisValues)
				{
					// Forced labels (first, last or exponent) always draw. Others draw only when
					// clear of the previous label's row, which keeps labels from overlapping.
					if(sizeOfLabelOk)
					{
						if(yoff + m_Font.Height > m_Location.Y + m_Height)
							yoff = (m_Location.Y + m_Height) - m_Font.Height;
						if(needExponent == true)
							minPos -= (int)dc.MeasureString(exponentStr,m_Font).Width;
						dc.DrawString(valueStr,m_Font,m_TextBrush,minPos-(float)m_LabelOffset-m_MajorTicHeight,yoff,format);
						sizeOfLabelOk = false;
						if(ascending == true)
							lastLabelPos = yoff - (int)stringSize.Height;
					}
					else
					{
						if(ascending == true)
						{
							if(yoff < lastLabelPos)
							{
								dc.DrawString(valueStr,m_Font,m_TextBrush,minPos-(float)m_LabelOffset-m_MajorTicHeight,yoff,format);
								lastLabelPos = yoff - (int)stringSize.Height;
							}
						}
						else if((yoff > lastLabelPos) && (yoff+(int)stringSize.Height < lastMaxPos))
						{
							dc.DrawString(valueStr,m_Font,m_TextBrush,minPos-(float)m_LabelOffset-m_MajorTicHeight,yoff,format);
							lastLabelPos = yoff + (int)stringSize.Height;
						}
					}
					if(needExponent == true)
					{
						minPos = xpos - (int)dc.MeasureString(exponentStr,m_Font).Width;
						// The exponent is raised by half the font ascent so it sits above the "10"
						// drawn to its left.
						dc.DrawString(exponentStr,m_Font,m_TextBrush,(float)minPos-m_LabelOffset-m_MajorTicHeight,yoff-(fontAscent/2),format);
					}
				}

				fMinor = (float)(fTemp + m_MinorInterval);
				if(fMinor < fVal2)
				{
					if(minorTicsOk)
					{
						for(n = 1 ; n < m_MinorTics ; n++)
						{
							xpos = m_Location.X + m_Width;
							yoff = yStart - (int)(Math.Abs(((m_First - fMinor)*fPixPerUnit))) + m_TopMargin + m_Location.Y;
							ticOffset = halfTicWidth * -1;
							for(nLoop = 0 ; nLoop < ticWidth ; nLoop++)
							{
								if(m_ShowMinorTics == true)
									dc.DrawLine(m_TicPen,xpos,yoff+ticOffset,xpos-m_MinorTicHeight,yoff+ticOffset);

								ticOffset++;
							}

							fMinor += m_MinorInterval;
							if((fMinor > fVal2) || (fMinor.CompareTo(fVal2) == 0))
								break;
						}
					}
				}
				needMantissa = false;
				fTemp += m_LabelInterval;
				needExponent = false;
				exponentDrawn = false;
				maxExponent = true;
				negative = false;
				// Every float-stepped loop is capped at Int16.MaxValue passes. A step too small to
				// change the value would otherwise never end.
				if(iCount++ >= Int16.MaxValue)
					break;
			}
			if(m_ShowAxisTitle)
			{
				m_AxisTitle.Draw(dc,m_Font,yStart,m_Width,m_TopMargin,m_Location);
			}

			return(bReturn);
		}
		//*****************************************************************************
		//Routine:     bool DrawXAxis(dc)
		//*****************************************************************************
		private bool DrawXAxis(System.Drawing.Graphics dc)
		{
			bool needMantissa    = false;
			bool needExponent    = false;
			bool exponentDrawn   = false;
			bool firstMantissa   = false;
			bool firstLabel      = false;
			bool sizeOfLabelOk   = true;
			bool minorTicsOk;
			bool ascending;

			int xpos = 0;
			int lastMaxPos = 0;
			int minPos = 0;
			int xoff, yoff, halfTicWidth, yStart, majorHeight;
			float fVal, fVal2, fMinor, fx, fScale, fTemp, fTemp2, fLabel, fEnd;
			float fExpon = 1.0F;
			float dVal;
			string valueFormat = "";
			string valueStr;
			double dTemp = 0.0;
			bool negative = false;
			int n, nLoop;

			double fSmallestValue;

			int  ticWidth = 0;
			int  ticOffset = 0;

			int  leftLimit  = m_Location.X;
			int  rightLimit = m_Location.X + m_Width;
			int  topLimit   = m_Location.Y;
			int  botLimit   = m_Location.Y + m_Height;

			StringFormat format = StringFormat.GenericTypographic;

			CalculateXIntervalInfo(dc,m_First, m_Last);
			// Should clear out - then draw top and bottom lines
			dc.FillRectangle(m_BkgBrush,m_Location.X,m_Location.Y,m_Width,m_Height);

			// lastMaxPos is the pixel span given to the title. minPos is the rightmost column
			// where tics may be drawn.
			lastMaxPos = rightLimit - m_RightMargin  - m_LeftMargin;

			minPos = rightLimit - m_RightMargin;

			SizeF stringSize;
			stringSize = dc.MeasureString("Gg",m_Font);

			halfTicWidth             = m_AxisTicWidth/2;
			ticWidth  = m_AxisTicWidth;

			yStart = m_MinorTicHeight;
			// A zero minor tic height is raised to 2 so minor tics stay visible.
			if(yStart == 0)
			{
				yStart = 2;
			}
			majorHeight = m_MajorTicHeight;

			xpos = leftLimit + m_LeftMargin;
			yoff = topLimit;

			if(m_LeftMargin != 0)
			{
			   xpos -= (m_BarWidth - 1);
			}
			for(n = 0 ; n < m_BarWidth ; n++)
			{
				dc.DrawLine(m_AxisPen,xpos,yoff,rightLimit,yoff);
				yoff++;
			}

			yoff = topLimit;

			// The gauge marks the right end of the bar with the tic pen, m_GaugeWidth pixels long.
			for(n = 0 ; n < m_BarWidth ; n++)
			{
				dc.DrawLine(m_TicPen,rightLimit-m_GaugeWidth,yoff,rightLimit,yoff);
				yoff++;
			}

			
			if((m_First < m_Last) || (m_Last.CompareTo(m_First) == 0))
			{
				fVal		  = m_First;
				fVal2		  = m_Last;
				fx			  = (float)(m_Last - m_First);
				ascending = true;
			}
			else
			{
				fVal		  = m_Last;
				fVal2		  = m_First;
				fx			  = (float)(m_First - m_Last);
				ascending = false;
			}
			if(fx.CompareTo(0.0F) == 0)
				fScale = (float)1.0;
			else
				fScale = (float)(m_PixelWidth/fx);

			fExpon = 1.0F;
			if(m_Exponent != 0)
			{
				for(n = 0 ; n < Math.Abs(m_Exponent) ; n++)
				{
					if(m_Exponent < 0)
						fExpon *= 10.0F;
					else
						fExpon /= 10.0F;
				}
			}

			// draw minor ticks
				
			dVal = m_First;
			xpos = (int)(Math.Abs(dVal*fScale) + m_LeftMargin);
			float fTicSpace = (float)Math.Abs(((int)(Math.Abs((dVal + m_MinorInterval)*fScale) + m_LeftMargin) - xpos)*0.4F);
			
			// find out if there is room in the axis to draw the little tics
			if(ticWidth > fTicSpace)
			{
				minorTicsOk = false;
			}
			else
			{	
				minorTicsOk = true;
			}

			fTemp = (float)(m_FirstLabel - m_MinorInterval);
			firstMantissa = false;
			//	CREATE Effective label that accounts for the Resolution of float values.
			if(Math.Abs(fTemp - fVal) < 1.0)
			{
				fLabel = (float)(BasicMathOperations.BasicMathTools.ModF((double)fTemp,out fSmallestValue));
				BasicMathOperations.BasicMathTools.ModF(fVal,out fSmallestValue);
				firstMantissa = true;
			}
			else
				fLabel = fTemp;

			n = 0;
			if(minorTicsOk)
			{
				int iCount2 = 0;
				while((fTemp > fVal) || (fTemp.CompareTo(fVal) == 0))
				{
					xpos     = (int)(Math.Abs((m_First - fTemp)*fScale)) + m_LeftMargin;
					yoff     = topLimit;
					ticOffset = halfTicWidth * -1; // make sure we start with even
					for(nLoop = 0 ; nLoop < ticWidth ; nLoop++)
					{
						if((xpos+ticOffset <= minPos) && (m_ShowMinorTics == true))
							dc.DrawLine(m_TicPen,xpos+ticOffset,yoff,xpos+ticOffset,yoff+yStart);

						ticOffset++;
					}

					fTemp -= m_MinorInterval;
					n++;
					if(n >= m_MinorTics)
						break;
					//	CREATE Effective label that accounts for the Resolution of float values.
					if(firstMantissa == true)
					{
						fLabel = (float)BasicMathOperations.BasicMathTools.ModF((double)fTemp,out fSmallestValue);
						BasicMathOperations.BasicMathTools.ModF(fVal,out fSmallestValue);
					}
					else
					{
						fLabel = fTemp;
					}

					if(iCount2++ >= Int16.MaxValue)
						break;
				}
			}
			firstLabel = true;

			firstMantissa = false;
			fTemp = m_FirstLabel;
			if(Math.Abs(fTemp - fVal2) < 1.0)
			{
				fLabel = (float)(BasicMathOperations.BasicMathTools.ModF((double)fTemp,out fSmallestValue));
				fEnd = (float)(BasicMathOperations.BasicMathTools.ModF((double)fVal2,out fSmallestValue));
				firstMantissa = true;
			}
			else
			{
				fLabel = fTemp;
				fEnd = fVal2;
			}
			int iCount = 0;
			// The walk also continues when the fractional parts match the end, so a final label
			// lost to float rounding is still drawn.
			while((fTemp < fVal2) || (fLabel.CompareTo(fEnd) == 0))
			{
				if(fTemp < 0.0)
					negative = true;

				sizeOfLabelOk = true;
				xpos     = (int)(Math.Abs((m_First - fTemp)*fScale)) + m_LeftMargin;
				yoff     = topLimit;
				ticOffset = halfTicWidth * -1;
				for(nLoop = 0 ; nLoop < ticWidth ; nLoop++)
				{
					if(xpos <= minPos)
					{
						if(m_ShowMajorTics == true)
							dc.DrawLine(m_TicPen,xpos+ticOffset,yoff,xpos+ticOffset,yoff+majorHeight);
					}
					else
					{
						// A tic past the right limit is not drawn, and its label is suppressed as
						// well.
						sizeOfLabelOk = false;
					}
					ticOffset++;
				}

				fTemp2 = fTemp*fExpon;
				if(m_Exponent != 0)
				{
					if(ascending)
					{
						if(firstLabel)
						{
							needExponent = true;
							fTemp2 = 10.0f;
							firstLabel = false;
						}
					}

					if((!ascending) && (fTemp2.CompareTo((float)(m_LastLabel*fExpon)) == 0))
					{
						needExponent = true;
						fTemp2 = 10.0f;
					}
				}
				if(m_MantissaOnly)
				{
					if(ascending)
					{
						if(firstLabel)
						{
							fTemp2 = (float)(fTemp + m_LabelInterval*fExpon);
							BasicMathOperations.BasicMathTools.ModF((double)fTemp2,out dTemp);
							fTemp2 = (float)dTemp;
							StringBuilder tempStr = new StringBuilder();
							tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),0);
							valueFormat = tempStr.ToString();

							firstLabel = false;
						}
						else
						{
							fTemp2 = (float)BasicMathOperations.BasicMathTools.ModF((double)fTemp2,out dTemp);
							if(negative)
								fTemp2 *= -1.0f;
							StringBuilder tempStr = new StringBuilder();
							tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),m_ActSigDigits);
							valueFormat = tempStr.ToString();
							needMantissa = true;
						}
					}
					if(!ascending)
					{
						if(Math.Abs(fTemp - m_LastLabel)<1.0)
						{
							fx = (float)BasicMathOperations.BasicMathTools.ModF(m_LastLabel,out fSmallestValue);
						}

						else
						{
							fx = m_LastLabel;
						}
						if(fLabel.CompareTo(fx) == 0)
						{
							fTemp2 = (float)(fTemp - m_LabelInterval*fExpon);
							BasicMathOperations.BasicMathTools.ModF((double)fTemp2,out dTemp);
							fTemp2 = (float)dTemp;
							StringBuilder tempStr = new StringBuilder();
							tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),0);
							valueFormat = tempStr.ToString();
						}
						else
						{
							fTemp2 = (float)BasicMathOperations.BasicMathTools.ModF((double)fTemp2,out dTemp);
							if(negative)
								fTemp2 *= -1.0f;
							StringBuilder tempStr = new StringBuilder();
							tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),m_ActSigDigits);
							valueFormat = tempStr.ToString();
							needMantissa = true;
						}
					}
				}
				else
				{
					if(needExponent == false)
					{
						StringBuilder tempStr = new StringBuilder();
						tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),m_ActSigDigits);
						valueFormat = tempStr.ToString();
					}
					else
					{
						StringBuilder tempStr = new StringBuilder();
						tempStr.AppendFormat("{{0,{0}:F{1}}}",(m_TotalDigits+2),0);
						valueFormat = tempStr.ToString();
					}
				}
				if(fTemp2.CompareTo((float) 0.0) == 0)
					exponentDrawn = true;
				//value
				StringBuilder tempStr2 = new StringBuilder();
				tempStr2.AppendFormat(valueFormat,fTemp2);
				valueStr = tempStr2.ToString();
				if(valueStr[0]=='+')
					valueStr = valueStr.Remove(0,1);
				else if(exponentDrawn && valueStr[0]=='-')
					valueStr = valueStr.Remove(0,1);
				if(m_MantissaOnly && needMantissa)
					valueStr = valueStr.Remove(0,1);
				// Padding is trimmed from both ends so the measured width centers the text on the
				// tic.
				valueStr = valueStr.TrimEnd(new char[]{});
				valueStr = valueStr.TrimStart(new char[]{});
				xoff = (int)(dc.MeasureString(valueStr,m_Font).Width/2);

				if(m_ShowAxisValues)
				{
					// A label is drawn only when its whole width fits between the left and right
					// limits.
					if((((xpos-xoff) > leftLimit) && ((xpos+xoff) < rightLimit)) && sizeOfLabelOk)
					{
						dc.DrawString(valueStr,m_Font,m_TextBrush,xpos-xoff,yoff+majorHeight,format);
					}
					if(needExponent == true)
					{
						valueStr = m_Exponent.ToString();
						// The exponent is drawn up and to the right of the "10" label.
						dc.DrawString(valueStr,m_Font,m_TextBrush,xpos+6-xoff,yoff-(m_Font.Height/2)+2,format);
					}
				}
				fMinor = (float)(fTemp + m_MinorInterval);
				if(fMinor < fVal2)
				{
					if(minorTicsOk)
					{
						for(n = 1 ; n < m_MinorTics ; n++)
						{
							xpos     = (int)(Math.Abs((m_First - fMinor)*fScale)) + m_LeftMargin;
							yoff     = topLimit;
							ticOffset = halfTicWidth * -1;
							for(nLoop = 0 ; nLoop < ticWidth ; nLoop++)
							{
								if((xpos+nLoop <= minPos) && (m_ShowMinorTics == true))
									dc.DrawLine(m_TicPen,xpos+ticOffset,yoff,xpos+ticOffset,yoff+yStart);

								ticOffset++;
							}

							fMinor += m_MinorInterval;
							if(fMinor > fVal2)
								break;
						}
					}
				}
				needMantissa = false;
				fTemp += m_LabelInterval;
				needExponent = false;
				exponentDrawn = false;
				negative = false;
				if(firstMantissa == true)
				{
					fLabel = (float)(BasicMathOperations.BasicMathTools.ModF((double)fTemp,out fSmallestValue));
					fEnd = (float)(BasicMathOperations.BasicMathTools.ModF((double)fVal2,out fSmallestValue));
				}
				else
				{
					fLabel = fTemp;
					fEnd = fVal2;
				}

				if(iCount++ >= Int16.MaxValue)
					break;
			}
			if(m_ShowAxisTitle)
			{
				m_AxisTitle.Draw(dc,m_Font,lastMaxPos,botLimit,m_LeftMargin,m_Location);
			}
			return(true);
		}
		//*****************************************************************************
		//Routine:     void CalculateXIntervalInfo(dc,nfStart,nfEnd)
		//*****************************************************************************
		private void CalculateXIntervalInfo(System.Drawing.Graphics dc,double nfStart, double nfEnd)
		{
			float Base;
			double dexp;
			double dlog;
			float endflog;
			float inc, dinc, cval;
			float[] clog = new float[4];
			float start, fbase;
			double fsign;
			float start2, end, x, base_start, max, min, diff;
			float pow;
			int minloc, c, d, e;
			float plval = 1.0f;

			double fSmallestValue;

			clog[0] = (float) Math.Log10(1);
			clog[1] = (float) Math.Log10(2);
			clog[2] = (float) Math.Log10(5);
			clog[3] = (float) Math.Log10(10);

			int  lrlim  = m_Location.X + m_Width - m_RightMargin - m_LeftMargin;

			if(nfStart < nfEnd)
			{
				max =  (float)nfEnd;
				min =  (float)nfStart;
			}
			else
			{
				max =  (float)nfStart;
				min =  (float)nfEnd;
			}
			start2 =  max;
			end    =  min;
			
			if(nfStart < nfEnd)
			{
				float ftemp;
				ftemp = start2;
				start2 = end;
				end = ftemp;
			}

			// This is the pixel budget per label, taken from the label field width. With
			// m_TotalDigits 5 it is (5+2)*6*3 = 126 pixels, so a 598-pixel span minus two minor
			// tics allows (598-6)/126 = 4 labels.
			c = (m_TotalDigits + 2) * 6 * 3;

			if(c == 0)
				c = 10;

			m_PixelWidth = 0;

			m_PixelWidth = lrlim;

			// At least one interval is always used, so inc never divides by zero.
			d = (m_PixelWidth - 2*m_MinorTicHeight)/c;
			if(d <= 0)
			{
				d = 1;
			}

			if(start2 > end)
			{
				pow  = (float)Math.Abs(start2 - end);
				diff = start2;
				base_start = end;
			}
			else
			{
				pow = (float)Math.Abs(end - start2);
				diff = end;
				base_start = start2;
			}

			inc = (float)(pow/d);
			
			float		fLog;
			if(inc.CompareTo(0.0F)==0)
				fLog = 0.0F;
			else
				fLog = (float)Math.Log10(inc);

			if(fLog < 0.0)
			{
				plval = -1;
			}

			// The step is picked from 1, 2, 5 or 10 times a power of ten. The return of ModF is
			// used as the fractional part of log10(inc) and its out value as the whole part. For
			// example, inc 225 gives log 2.352 and a fraction of 0.352; the nearest entry is
			// log10(2), so the step becomes 10^2.301 = 200.
			fbase = (float)Math.Abs(BasicMathOperations.BasicMathTools.ModF((double)fLog,out fsign));
			cval  = (float)Math.Abs((float)fsign);

			min = 1.0f;
			minloc = 0;
			for(c = 0 ; c < 4 ; c++)
			{
				dinc =  (float)Math.Abs(fbase - clog[c]);
				if(dinc < min)
				{
					min = dinc;
					minloc = c;
				}
			}

			// When log10(inc) is negative, the fraction is mirrored, so the table maps inversely.
			// For example, inc 0.03 gives a whole part of 1 and a fraction of 0.523; the nearest
			// entry is log10(5), so Base = 10^-(1.699) = 0.02.
			Base = (float)Math.Exp(plval*(cval + clog[minloc])*Math.Log(10));
			if(plval == 1.0)
			{
				// A step wider than the whole range would leave no interval inside it. So the step
				// falls back to the next smaller table entry: the previous entry when the exponent
				// is positive, the next one when it is negative.
				if(Base > pow && minloc != 0)
				{
					Base = (float)Math.Exp(plval*(cval+clog[minloc-1])*Math.Log(10));
				}
			}
			else
			{
				if(Base > pow && minloc != 3)
				{
					Base = (float)Math.Exp(plval*(cval + clog[minloc+1])*Math.Log(10));
				}
			}

			// Base is a divisor just below, so zero is replaced by 1.
			if(Base.CompareTo((float) 0.0) == 0)
				Base = 1.0F;

			// The value is rounded up to a multiple of Base, then stepped down while it stays at
			// or above base_start. The result is the smallest multiple of Base that is not below
			// the range minimum. For example, base_start 100 with Base 200 gives 200, and
			// base_start 200 with Base 200 gives 200.
			pow = (float)(BasicMathOperations.BasicMathTools.ModF((double)(base_start/Base),out dexp));
			start = (float)((1.0F - pow)*Base + base_start);
			if(start.CompareTo(Base) == 0)
			{
				x = 0;
			}
			else
			{
				x = start - Base;
			}

			//	CREATE Effective label that accounts for the Resolution of float values.
			if((Math.Abs(x - base_start)< 1.0) && (x.CompareTo(base_start)!= 0))
			{
				float fTest1 = (float)(BasicMathOperations.BasicMathTools.ModF((double)x,out fSmallestValue));
				float fTest2 = (float)(BasicMathOperations.BasicMathTools.ModF((double)base_start,out fSmallestValue));
				int i2 = 0;
				while((fTest1.CompareTo(fTest2) == 0) || (x > base_start))
				{
					start = x;
					x = start - Base;
					fTest1 = (float)(BasicMathOperations.BasicMathTools.ModF((double)x,out fSmallestValue));
					fTest2 = (float)(BasicMathOperations.BasicMathTools.ModF((double)base_start,out fSmallestValue));
					if(i2++ >= Int16.MaxValue)
						break;
				}
			}
			else
			{
				int i2 = 0;
				while((x.CompareTo(base_start) == 0) || (x > base_start))
				{
					start = x;
					x = start - Base;
					if(i2++ >= Int16.MaxValue)
						break;
				}
			}

			// After the swap above, start2 and end equal nfStart and nfEnd again. The range keeps
			// its direction and is only narrowed to float.
			m_First = start2;
			m_Last  = end;
			m_FirstLabel   = start;
			m_LabelInterval= Base;

			// Steps based on 5 or 10 get 5 minor divisions; steps based on 1 or 2 get 4. For
			// example, Base 200 gives a minor interval of 50.
			if((minloc == 2) || (minloc == 3))
			{
				m_MinorTics = 5;
			}
			else
			{
				m_MinorTics = 4;
			}

			m_MinorInterval = Base/m_MinorTics;

			// The label is walked past max and then stepped back once. This leaves the largest
			// multiple of the step that is not above max; for example, 200 with step 200 and max
			// 1000 ends at 1000.
			start2 = m_FirstLabel;
			//	CREATE Effective label that accounts for the Resolution of float values.
			if(Math.Abs(start2 - max)<1.0)
			{
				pow = (float)(BasicMathOperations.BasicMathTools.ModF((double)start2,out dexp));
				Base = (float)(BasicMathOperations.BasicMathTools.ModF((double)max,out dexp));

				int i2 = 0;
				while((pow.CompareTo(Base) == 0) || (start2 < max))
				{
					start2 += m_LabelInterval;
					pow = (float)(BasicMathOperations.BasicMathTools.ModF((double)start2,out dexp));
					if(i2++ >= Int16.MaxValue)
						break;
				}
			}
			else
			{
				int i2 = 0;
				while((start2 < max) || (start2.CompareTo(max) == 0))
				{
					start2 += m_LabelInterval;
					if(i2++ >= Int16.MaxValue)
						break;
				}
			}

			start2 -= m_LabelInterval;
			m_LastLabel    = start2;

			if(Math.Abs(m_FirstLabel) < Math.Abs(start2))
			{
				base_start  = (float)Math.Abs(start2);
				diff        = (float)Math.Abs(m_FirstLabel);
			}
			else
			{
				base_start  = (float)Math.Abs(m_FirstLabel);
				diff        = (float)Math.Abs(start2);
			}

			if((base_start.CompareTo((float) 0.0) != 0))
			{
				base_start  += float.Epsilon;
				diff        += float.Epsilon;
			}

			// With m_SigDigits at -1, the decimals follow the label step: 0.02 needs 2 decimals
			// and 100 needs 0. The count is capped at m_TotalDigits.
			if(m_SigDigits != -1)
			{
				m_ActSigDigits = m_SigDigits;
			}
			else
			{
				cval = 1.0F;
				c = 0;
				int i2 = 0;
				while(m_LabelInterval < cval)
				{
					cval /= 10.0F;
					c++;
					if(i2++ >= Int16.MaxValue)
						break;
				}
				if(c <= m_TotalDigits)
				{
					m_ActSigDigits = c;
				}
				else
				{
					m_ActSigDigits = m_TotalDigits;
				}
			}
			// fbase becomes the largest whole number that fits in the digits left after the
			// decimals; 5 total digits with 2 decimals gives 999. start becomes the smallest shown
			// value, 10^-decimals, here 0.01.
			fbase   = 0;
			pow     = 1.0f;
			c       = 0;
			for( ; c < (m_TotalDigits - m_ActSigDigits) ; c++)
			{
				fbase += (9.0F*(float)pow);
				pow *= 10.0F;
			}
			start   = 1.0F;
			c       = 0;
			for( ; c < m_ActSigDigits ; c++)
				start /= 10.0F;
			m_MantissaOnly  = false;
			m_Exponent      = 0;

			BasicMathOperations.BasicMathTools.ModF((double)base_start,out dlog);
			endflog = (float)dlog;


			// When the step is fractional but the largest label has more whole digits than fit,
			// only the mantissa is shown.
			if((m_LabelInterval < 1.0) && ((int)endflog != 0) && (endflog > fbase))
			{
				m_MantissaOnly = true;
			}

			if(!m_MantissaOnly)
			{

				// Labels whose largest magnitude lies between the smallest shown value and fbase
				// fit plainly, so no exponent is used.
				if((base_start < fbase) && (base_start > start))
				{
					m_Exponent = 0;
					return;
				}
				/*
					*   Smart shifting of decimal points.
					*   Put smaller number between 1E1 and 1E-1.
					*   Adjust Interval to accomodate.
					*   Kind of confusing O!!...but it works the rent.
					*/
				bool gt;
				if(base_start > 1)
				{
					cval    = (float)(0.1);
					gt      = true;
				}
				else
				{
					cval    = 10;
					gt      = false;
				}

				inc = m_LabelInterval;

				if(base_start.CompareTo((float) 0.0) == 0)
				{
					e = 0;
				}
				else
				{
					// This axis rounds log10 to the nearest integer. For 8e6 that gives 7, so
					// base_start scales to 0.8; the check below then shifts once more and corrects
					// e back to 6.
					fLog = (float)Math.Log10(base_start);

					if(fLog < 0.0)
					{
						e = -(int)(Math.Abs(fLog) + 0.5);
					}
					else
					{
						e = (int)(fLog + 0.5);
					}
				}

				// Both the step and the largest magnitude are scaled by 10^-e, so the decimal
				// count below applies to the scaled labels.
				for(c = 0 ; c < Math.Abs(e) ; c++)
				{
					inc        *= cval;
					base_start *= cval;
				}
				if(base_start < 1)
				{
					inc *= cval;
					if(gt)
					{
						e--;
					}
					else
					{
						e++;
					}
				}

				cval = 1.0F;
				c = 0;
				int i2 = 0;
				while(inc < cval)
				{
					cval /= 10.0F;
					c++;
					if(i2++ >= Int16.MaxValue)
						break;
				}
				if(c <= m_TotalDigits)
				{
					m_ActSigDigits = c;
				}
				else
				{
					m_ActSigDigits = m_TotalDigits;
				}

				m_Exponent = e;
			}
		}
		//*****************************************************************************
		//Routine:     void CalculateYIntervalInfo(dc,nfStart,nfEnd)
		//*****************************************************************************
		private void CalculateYIntervalInfo(System.Drawing.Graphics dc,float nfStart, float nfEnd)
		{
			float Base;
			double dexp;
			double dlog;
			float flog, endflog;
			float inc, dinc, cval;
			float[] clog = new float[4];
			float start, fbase;
			double fsign;
			float start2, x, base_start, max, min, diff;
			float pow;
			int minloc, c, d, e;
			float plval = 1.0F;

			int  ymin    = m_Location.Y;
			int  lrlim   = m_Location.Y + m_Height;

			clog[0] = (float) Math.Log10(1);
			clog[1] = (float) Math.Log10(2);
			clog[2] = (float) Math.Log10(5);
			clog[3] = (float) Math.Log10(10);

			int  tmargin    = m_TopMargin;
			int  bmargin    = m_BottomMargin;
			int  bar_height = m_MinorTicHeight;

			// The span is the height less both margins and two minor tic heights; ymin cancels the
			// Location.Y in lrlim.
			int yrange = lrlim - tmargin - bmargin - 2*bar_height - ymin;

			SizeF sTemp = dc.MeasureString("Something",m_Font);

			if(yrange < m_Font.Height*4)
			{
				c = (int)(m_Font.Height * 1.7);
			}
			else
			{
				c = (int)(m_Font.Height * 2.5);
			}

			if(c < 10)
				c = 10;

			d = yrange/c;

			if(d <= 0)
			{
				d = 1;
			}

			if(nfStart > nfEnd)
			{
				pow = (float)Math.Abs(nfStart - nfEnd);
				max = nfStart;
				min = nfEnd;
			}
			else
			{
				pow = (float)Math.Abs(nfEnd - nfStart);
				max = nfEnd;
				min = nfStart;
			}

			inc = (float)(pow/d);

			if(inc > 0)
				fbase = (float)Math.Log10(inc);
			else
				fbase = 0;

			if(fbase < 0)
			{
				plval = -1.0f;
			}

			fbase = (float)(Math.Abs(BasicMathOperations.BasicMathTools.ModF((double)fbase,out fsign)));
			cval  = (float)fsign;

			cval  = (float)Math.Abs(cval);

			start = 1.0f;
			minloc = 0;
			for(c = 0 ; c < 4 ; c++)
			{
				dinc =  (float)(Math.Abs(fbase - clog[c]));
				if(dinc < start)
				{
					start = dinc;
					minloc = c;
				}
			}

			Base = (float)(Math.Exp(plval*(cval + clog[minloc])*Math.Log(10.0)));
			if(plval == 1.0)
			{
				if(Base > pow && minloc != 0)
				{
					Base = (float)(Math.Exp(plval*(cval+clog[minloc-1])*Math.Log(10.0)));
				}
			}
			else
			{
				if(Base > pow && minloc != 3)
				{
					Base = (float)(Math.Exp(plval*(cval+clog[minloc+1])*Math.Log(10.0)));
				}
			}

			// This is the smallest multiple of Base at or above min. For example, min 100 with
			// Base 100 gives 100, then 100 to 1000 yields labels every 100 with minor tics every
			// 25.
			pow = (float)(BasicMathOperations.BasicMathTools.ModF((double)(min/Base),out dexp));
			start2 = (1.0f - pow)*Base + min;
			x = start2 - Base;
			int i2 = 0;
			while((x.CompareTo(min) == 0) || (x > min))
			{
				start2 = x;
				x = start2 - Base;
				if(i2++ >= Int16.MaxValue)
					break;
			}


			// The range is stored unchanged. Unlike the X version, there is no fractional-part
			// check near the limits.
			m_First = nfStart;
			m_Last  = nfEnd;
			m_FirstLabel   = start2;
			m_LabelInterval= Base;

			if((minloc == 2) || (minloc == 3))
			{
				m_MinorTics = 5;
			}
			else
			{
				m_MinorTics = 4;
			}

			m_MinorInterval = Base/m_MinorTics;

			start = m_FirstLabel;

			i2 = 0;
			while((start < max) || (start.CompareTo(max) == 0))
			{
				start = (float)(start + m_LabelInterval);
				if(i2++ >= Int16.MaxValue)
					break;
			}
			start = (float)(start - m_LabelInterval);

			m_LastLabel    = start;

			if(Math.Abs(m_FirstLabel) < Math.Abs(start))
			{
				base_start  = (float)Math.Abs(start);
				diff        = (float)Math.Abs(m_FirstLabel);
			}
			else
			{
				base_start  = (float)Math.Abs(m_FirstLabel);
				diff        = (float)Math.Abs(start);
			}

			if((base_start.CompareTo((float) 0.0) != 0))
			{
				base_start  += (float)(4.5E-44);
				diff        += (float)(4.5E-44);
			}

			if(m_SigDigits != -1)
			{
				m_ActSigDigits = m_SigDigits;
			}
			else
			{
				cval = 1.0F;
				c = 0;
				while(m_LabelInterval < cval)
				{
					cval /= 10.0F;
					c++;
				}
				if(c <= m_TotalDigits)
				{
					m_ActSigDigits = c;
				}
				else
				{
					m_ActSigDigits = m_TotalDigits;
				}
			}
			fbase   = 0;
			pow     = 1.0f;
			c       = 0;
			for( ; c < (m_TotalDigits - m_ActSigDigits) ; c++)
			{
				fbase += (9.0F*(float)pow);
				pow *= 10.0F;
			}
			start   = 1.0F;
			c       = 0;
			for( ; c < m_ActSigDigits ; c++)
				start /= 10.0F;
			m_MantissaOnly  = false;
			m_Exponent      = 0;

			BasicMathOperations.BasicMathTools.ModF((double)base_start,out dlog);
			endflog = (float)dlog;


			if((m_LabelInterval < 1.0) && ((int)endflog != 0) && (endflog > fbase))
			{
				m_MantissaOnly = true;
			}

			if(!m_MantissaOnly)
			{

				// A zero largest magnitude also skips the exponent, because Log10 of zero cannot
				// be scaled.
				if((base_start < fbase) && (base_start > start) || base_start.CompareTo((float) 0.0) == 0)
				{
					m_Exponent = 0;
					return;
				}
				/*
					*   Smart shifting of decimal points.
					*   Put smaller number between 1E1 and 1E-1.
					*   Adjust Interval to accomodate.
					*   Kind of confusing O!!...but it works the rent.
					*/
				
				if(base_start > 1)
				{
					cval    = (float)(0.1);
				}
				else
				{
					cval    = 10;
				}

				inc = m_LabelInterval;

				if(base_start.CompareTo((float) 0.0) == 0)
				{
					e = 0;
				}
				else
				{
				
					// This axis takes the floor of log10 for negative values. For example, 2e-5
					// has log -4.699, which gives e = -5; the labels are scaled by 1e5, so 2e-5 is
					// shown as 2.
					flog = (float)Math.Log10(base_start);

					if(flog < 0.0)
					{
						e = (int)(flog - 1);
					}
					else
					{
						e = (int)flog;
					}
				}

				for(c = 0 ; c < Math.Abs(e) ; c++)
				{
					inc        *= cval;
					base_start *= cval;
				}

				cval = 1.0F;
				c = 0;
				while(inc < cval)
				{
					cval /= 10.0F;
					c++;
				}
				if(c <= m_TotalDigits)
				{
					m_ActSigDigits = c;
				}
				else
				{
					m_ActSigDigits = m_TotalDigits;
				}

				m_Exponent = e;
			}
		}
		#endregion // Axis Draw Drivers
		#region IAxisInterfaceSize Implementation
		    public string MaximumSizeText
			{
				set
				{
					m_MaximumSizeText = value;
					NotifyObjectChange();
				}
				get
				{
					return(m_MaximumSizeText);
				}
			}
			#endregion IAxisInterfaceSize Implementation
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The pens and brushes are created by this class and released only here.
				m_TicPen.Dispose();
				m_AxisPen.Dispose();
				m_BkgBrush.Dispose();
				m_TextBrush.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// Instantiate components
			//
			components = new System.ComponentModel.Container();

		}
		#endregion Component Designer generated code
	}
}
