/*
 * Draws a curve from the paired X and Y samples of a data vector and converts between data values
 * and pixel positions inside the rectangle given by Location, Width and Height. Assigning
 * DataVector picks the X and Y axes and sets the limits from their extremes. SetLimits and
 * SetXLimits can then recompute the Y limits from the points inside the X range when auto full
 * scale is on. MakeNewImage and AddPointsToImage pass the samples and limits to a
 * CurveImageHandler that holds the rendered image, and Draw and DrawNewPoints paint it in the
 * colour chosen by the selection state. Meta controls in MetaControlList widen the Y range when
 * limits are computed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using DataVectorInterfaces;
using DisplayInterfaces;
using NorleriaDefines;
using BasicMathOperations;

namespace Display2DControls
{
	[DisplayPlugin]
	public class XYPairCurve : System.ComponentModel.Component, ICurveDisplayInterface, ICurveDisplayPropertiesInterface
	{
		#region Member Variables

		/// <summary>
		/// Holds the rendered image and the line thickness; every pen rebuilt in this class reads
		/// its width from here.
		/// </summary>
		private CurveImageHandler m_CurveHandler = new CurveImageHandler ();

		int m_Width;
		int m_Height;
		double m_LeftValue;
		double m_RightValue;
		double m_TopValue;
		double m_BottomValue;
		bool m_Selected;
		bool m_DrawFaded;
		bool m_Hidden;
		bool m_Locked;
		/// <summary>
		/// Working flag read by SetLimits; SetXLimits reloads it from m_UseAutoFullScale, which
		/// holds the setting exposed by AutoFullScale.
		/// </summary>
		bool m_AutoFullScale;
		bool m_UseAutoFullScale;
		System.Drawing.Point m_Location;
		IVectorAxis m_XSample;
		IVectorAxis m_YSample;
		IDataVector m_DataVector;
		IDataHolder m_DataHolder;
		IAxisUpdateInformation m_YAxisInfo;
		EndDataVectorChangeHandler m_Handler;
		public PointF m_TitleLocation;
		public SizeF m_TitleSize;
		Color m_CurveColor = Color.Gold;
		Color m_SelectedColor = Color.Red;
		System.Collections.Generic.Dictionary< AxisTypes, IScaleRange > m_ScaleRanges;
		bool m_DynamicRescale;
		bool m_PeaksUp = true;
		Pen m_CurveColorPen;
		Pen m_SelectedColorPen;
		ArrayList m_MetaControlList = new ArrayList ();
		string m_XShort;
		string m_XLong;
		string m_YShort;
		string m_YLong;
		/// <summary>
		/// Cleared by MakeNewImage so that the next AddPointsToImage builds a complete image
		/// instead of appending to it.
		/// </summary>
		bool m_CurveHandlerInitialized;

        private System.ComponentModel.IContainer components;
		#endregion

		#region Member Functions

		public XYPairCurve()
		{
			// This call is required by the Windows.Forms Component Designer.
			InitializeComponent();
            m_CurveColorPen = new Pen (m_CurveColor, m_CurveHandler.LineThickness);
            m_SelectedColorPen = new Pen (m_SelectedColor, m_CurveHandler.LineThickness);
		}

		public XYPairCurve(System.ComponentModel.IContainer container)
		{
			// This call is required by the Windows.Forms Component Designer.
			container.Add(this);
			InitializeComponent();
			// Unlike the parameterless constructor, these pens keep the default pen width until
			// LineThickness or a colour is set.
			m_CurveColorPen = new Pen( m_CurveColor );
			m_SelectedColorPen = new Pen( m_SelectedColor );
		}

        /// <summary>
        /// Keeps the RGB part of the curve colour and sets alpha to 32 when faded or 255 otherwise;
        /// the new alpha is stored in m_CurveColor, so the CurveColor getter returns it, and the
        /// curve pen is rebuilt to match.
        /// </summary>
        private void FadeTheCurrentColor() 
        {
            if (m_DrawFaded)
            {
                m_CurveColor = Color.FromArgb(32, m_CurveColor);
            }
            else
            {
                m_CurveColor = Color.FromArgb(255, m_CurveColor);
            }
            m_CurveColorPen.Dispose();
            m_CurveColorPen = new Pen(m_CurveColor, m_CurveHandler.LineThickness);
        }
		#region IDisplayObjectInterface Members

		public DisplayCurveStyles Style
		{
			get
			{
				return DisplayCurveStyles.XYPairs;
			}
		}

		/// <summary>
		/// Accepts a vector only if it has both an X and a Y axis and neither axis has ImplicitData
		/// set, because every point needs an explicit X value for its Y value.
		/// </summary>
		public bool IsDataTypeSupported(IDataVector NewVector)
		{
			bool Supported = false;
			IVectorAxis XAxis = null;
			IVectorAxis YAxis = null;
	
			NewVector.GetAxisByType(DimensionTypes.XAxis, out XAxis);
			NewVector.GetAxisByType(DimensionTypes.YAxis, out YAxis);

			if(XAxis != null && YAxis != null 
				&& XAxis.ImplicitData == false && YAxis.ImplicitData == false)
				Supported = true;
			return Supported;
		}


		/// <summary>
		/// Copies limits, size, location, colours, selection and peak direction; samples, line
		/// thickness, fading, auto scaling and meta controls stay with this instance. SelectedColor
		/// is set before CurveColor, and the target's SetLimits may recompute Y if its own auto
		/// full scale is on.
		/// </summary>
		public bool CopyTo(ICurveDisplayInterface CurveObject)
		{
			CurveObject.SetLimits(m_LeftValue, m_RightValue, m_TopValue, m_BottomValue);
			CurveObject.Width = m_Width;
			CurveObject.Height = m_Height;
			CurveObject.PeaksUp = m_PeaksUp;
			CurveObject.Selected = m_Selected;
			CurveObject.SelectedColor = m_SelectedColor;
			CurveObject.CurveColor = m_CurveColor;
			CurveObject.Location = m_Location;

			return true;
		}

		public bool CloneTo(out ICurveDisplayInterface CurveObject)
		{
			bool Success = false;


			// A new instance starts with auto full scale off, so the SetLimits call in CopyTo
			// stores the Y limits unchanged.
			CurveObject = new XYPairCurve ();

			if(CurveObject != null)
			{
				Success = CopyTo(CurveObject);
			}

			return Success;
		}

		public int Width
		{
			get
			{
				return m_Width;
			}
			set
			{
				m_Width = value;
			}
		}

		public bool GetLimits( out double LeftValue, out double RightValue, out double TopValue, out double BottomValue)
		{
			bool Success = true;

			LeftValue = m_LeftValue;
			RightValue = m_RightValue;
			BottomValue = m_BottomValue;
			TopValue = m_TopValue;
			return Success;
		}

		public bool InDisplayLimits (double x, double y)
		{
			return CurveDisplayCommon.InDisplayLimits(this, x, y);
		}

		/// <summary>
		/// X limits are stored as given. With auto full scale, Y comes from the data in that X
		/// range, and the caller's Top/Bottom are used instead when the result is flat within 1E-10
		/// or inverted. For example, no point in range leaves Top at double.MinValue and Bottom at
		/// double.MaxValue, which is inverted and so falls back.
		/// </summary>
		public bool SetLimits(double LeftValue, double RightValue, double TopValue, double BottomValue)
		{
			m_LeftValue = LeftValue;
			m_RightValue = RightValue;

			if (m_AutoFullScale)
			{
				GetMinMaxInRange (out m_TopValue, out m_BottomValue);
				ValidateRange (ref m_TopValue, ref m_BottomValue);
				if (BasicMathTools.Compare (m_TopValue, m_BottomValue, 1E-10) || m_TopValue < m_BottomValue)
				{
					m_BottomValue = BottomValue;
					m_TopValue = TopValue;
				}
			}
			else
			{
				m_BottomValue = BottomValue;
				m_TopValue = TopValue;
			}

			return true;
		}

		/// <summary>
		/// Reloads the working auto-scale flag from the setting first. When the computed Y range is
		/// inverted, it restores the Y limits held before the call, not values from the caller. A
		/// flat range, such as a single point in range, is kept here, while SetLimits would replace
		/// it.
		/// </summary>
		public bool SetXLimits(double LeftValue, double RightValue)
		{
			bool Success = true;
			m_AutoFullScale = m_UseAutoFullScale;
			m_LeftValue = LeftValue;
			m_RightValue = RightValue;
			if (m_AutoFullScale)
			{
				double TopValue = m_TopValue;
				double BottomValue = m_BottomValue;
				GetMinMaxInRange (out m_TopValue, out m_BottomValue);
				ValidateRange (ref m_TopValue, ref m_BottomValue);
				// No point in the X range: keep the Y range
				if (m_TopValue < m_BottomValue)
				{
					m_BottomValue = BottomValue;
					m_TopValue = TopValue;
				}
			}
			return Success;
		}

		/// <summary>
		/// Stores the Y limits without validation and without changing the auto-scale flags.
		/// </summary>
		public bool SetYLimits(double TopValue, double BottomValue)
		{
			m_TopValue = TopValue;
			m_BottomValue = BottomValue;
			return true;
		}

		/// <summary>
		/// Linear map where M = (Right - Left) / Width and B reduces to Left, so XValue = Left +
		/// XPos * M with XPos measured from the left edge. Example: Left 0, Right 100, Width 200,
		/// XPos 50 gives M 0.5 and XValue 25. A zero or negative width returns false with XValue 0.
		/// </summary>
		public bool GetXValueAtXPos(int XPos, out double XValue)
		{
			bool Success = false;
			XValue = 0.0;
			if(m_Width > 0) 
			{
				double M = (m_RightValue - m_LeftValue) / m_Width;
				double B = m_RightValue - M * m_Width;
				XValue = XPos * M + B;
				Success = true;
			}
			return Success;
		}

		public bool Selected
		{
			get
			{
				return m_Selected;
			}
			set
			{
				m_Selected = value;
			}
		}

		/// <summary>
		/// All four edges are inclusive, so the area spans Width + 1 by Height + 1 pixels.
		/// </summary>
		public bool IsPointInDrawArea(int X, int Y)
		{
			bool Success = false;

			if(X >= m_Location.X
				&& X <= (m_Location.X + m_Width)
				&& Y >= m_Location.Y
				&& Y <= (m_Location.Y + m_Height))
				Success = true;

			return Success;
		}

		/// <summary>
		/// Clamps the handler's pixel into [Location.Y, Location.Y + Height] whether or not the
		/// handler succeeded.
		/// </summary>
		public bool GetYPosAtXPos(int XPos, out int YPos) 
		{
			bool Success =  m_CurveHandler.GetYPosAtXPos(XPos, out YPos);
			if (YPos < m_Location.Y)
				YPos = m_Location.Y;
			if (YPos > m_Location.Y + m_Height)
				YPos = m_Location.Y + m_Height;

			return (Success);
		}

		public bool GetYPosAtXValue(double XValue, out int YPos) 
		{
			bool Success = false;
			YPos = 0;
			int XPos = 0;
			
			// GetXPosAtXValue clamps to the area, so an X value beyond the limits yields the Y at
			// the nearest edge.
			Success = GetXPosAtXValue (XValue, out XPos);
			if (Success)
				Success = GetYPosAtXPos(XPos, out YPos);

			return (Success);
		}	

		/// <summary>
		/// Requires DataVector to have been set, since it reads both sample axes. It returns true
		/// even when no point lies in range; the extremes then stay inverted for callers to detect.
		/// </summary>
		public bool GetMinMaxInRange(out double TopValue, out double BottomValue)
		{
			bool Success = true;
			int NumPoints = 0;
			double [] XPoints = null;
			double [] YPoints = null;
			double LeftValue = 0.0;
			double RightValue = 0.0;

			// The point count comes from the X axis and also indexes the Y data, so the Y array
			// must hold at least that many entries.
			NumPoints = m_XSample.NumPopulatedElements;

			// get pointers to data for more direct access
			m_XSample.GetData( ref XPoints );
			m_YSample.GetData( ref YPoints );
			// Default values in case limit test fails
			BottomValue = double.MaxValue;
			TopValue = double.MinValue;
			// Get Max & Min Values in current range of X Axis
			if(m_LeftValue > m_RightValue)
			{
				RightValue = m_LeftValue;
				LeftValue = m_RightValue;
			}
			else
			{
				RightValue = m_RightValue;
				LeftValue = m_LeftValue;
			}
			for(int i = 0; i < NumPoints; i++)
			{
				if(XPoints[i] >= LeftValue && XPoints[i] <= RightValue)
				{
					// Y values at or beyond half of double.MaxValue in magnitude are skipped and
					// never become an extreme.
					if(YPoints[i] > TopValue && YPoints[i] < double.MaxValue / 2.0)
					{
						TopValue = YPoints[i];
					}
					if(YPoints[i] < BottomValue && YPoints[i] > -double.MaxValue / 2.0)
					{
						BottomValue = YPoints[i];
					}
				}
				
			}
			
			double TempLeftValue;
			double TempRightValue;
			double TempTopValue;
			double TempBottomValue;
			
			TempTopValue = 0.0;
			TempBottomValue = 0.0;

			foreach(IMetaDataControl MetaControl in m_MetaControlList)
			{
				// Meta controls receive the stored, possibly reversed X limits; only those
				// returning true can widen the Y range, and never narrow it.
				if(MetaControl.MetaLimitsInRange(m_LeftValue, m_RightValue, out TempLeftValue, out TempRightValue, out TempTopValue, out TempBottomValue))
				{
					if(TempTopValue > TopValue)
						TopValue = TempTopValue;
					if(TempBottomValue < BottomValue)
						BottomValue = TempBottomValue;
				}
			}

			return Success;
		}

		public bool GetFullDisplayLimits( out double LeftValue, out double RightValue, out double TopValue, out double BottomValue)
		{
			return GetFullLimits (out LeftValue, out RightValue, out TopValue, out BottomValue);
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

		public PointF TitleLocation
		{
			get
			{
				return m_TitleLocation;
			}
			set
			{
				m_TitleLocation = value;
			}
		}

		public SizeF TitleSize
		{
			get
			{
				return m_TitleSize;
			}
			set
			{
				m_TitleSize = value;
			}
		}

		public System.Collections.ArrayList MetaControlList
		{
			get
			{
				return m_MetaControlList;
			}
		}

		public IAxisUpdateInformation YAxisInfo
		{
			get
			{
				return m_YAxisInfo;
			}
			set
			{
				m_YAxisInfo = value;
			}
		}

		public float LineThickness
		{
			get 
			{
				return m_CurveHandler.LineThickness;
			}
			set
			{
				m_CurveHandler.LineThickness = value;
				m_CurveColorPen.Dispose();
				m_SelectedColorPen.Dispose();
				m_CurveColorPen = new Pen (m_CurveColor, m_CurveHandler.LineThickness);
				m_SelectedColorPen = new Pen (m_SelectedColor, m_CurveHandler.LineThickness);
			}
		}

		public Color CurveColor
		{
			get
			{
				return m_CurveColor;
			}
			set
			{
				m_CurveColor = value;
				m_CurveColorPen.Dispose();
				m_CurveColorPen = new Pen (m_CurveColor, m_CurveHandler.LineThickness);
				FadeTheCurrentColor ();
			}
		}

		public Color SelectedColor
		{
			get
			{
				return m_SelectedColor;
			}
			set
			{
				m_SelectedColor = value;
				m_SelectedColorPen.Dispose();
				m_SelectedColorPen = new Pen (m_SelectedColor, m_CurveHandler.LineThickness);
			}
		}

		public int Height
		{
			get 
			{
				return m_Height;
			}
			set 
			{
				m_Height = value;
			}
		}

		public System.Drawing.Point Location
		{
			get 
			{
				return m_Location;
			}
			set 
			{
				m_Location = value;
			}
		}

		/// <summary>
		/// X uses only the first and last X samples, ordered so Left is larger when the current
		/// axis is reversed. Y uses the sample's min and max, swapped when the current Top is below
		/// Bottom. Meta limits then widen Y, and their X limits are not used.
		/// </summary>
		public bool GetFullLimits(out double LeftValue, out double RightValue, out double TopValue, out double BottomValue)
		{
			bool Success = true;

			if (m_LeftValue > m_RightValue)
			{
				LeftValue = Math.Max (m_XSample.Last, m_XSample.First);
				RightValue = Math.Min (m_XSample.Last, m_XSample.First);
			}
			else
			{
				LeftValue = Math.Min (m_XSample.Last, m_XSample.First);
				RightValue = Math.Max (m_XSample.Last, m_XSample.First);
			}

			if (m_TopValue>=m_BottomValue)
			{
				BottomValue = m_YSample.MinValue;
				TopValue = m_YSample.MaxValue;
			}
			else
			{
				BottomValue = m_YSample.MaxValue;
				TopValue = m_YSample.MinValue;
			}


			double XLow;
			double XHigh;
			double YLow;
			double YHigh;

			XLow = 0.0;
			XHigh = 0.0;
			YLow = 0.0;
			YHigh = 0.0;
			foreach(IMetaDataControl MetaControl in m_MetaControlList)
			{
				MetaControl.MetaLimits(out XLow, out XHigh, out YLow, out YHigh);

				if(YHigh > TopValue)
					TopValue = YHigh;
				if(YLow < BottomValue)
					BottomValue = YLow;
			}

			return Success;
		}

		/// <summary>
		/// Same form as the X map: M = (Bottom - Top) / Height and B reduces to Top. Example: Top
		/// 10, Bottom 0, Height 100, YPos 25 gives M -0.1 and YValue 7.5.
		/// </summary>
		public bool GetYValueAtYPos(int YPos, out double YValue)
		{
			bool Success = false;
			YValue = 0.0;
			if(Height > 0) 
			{
				double M = (m_BottomValue - m_TopValue) / m_Height;
				double B = m_BottomValue - M * m_Height;
				YValue = YPos * M + B;
				Success = true;
			}
			return Success;
		}

		public bool GetYPosAtYValue(double YValue, out int YPos)
		{
			int tmp;
			return (GetYPosAtYValue (YValue, out YPos, out tmp));
		}

		/// <summary>
		/// Inverts the Y map and truncates toward zero. Example: Top 10, Bottom 0, Height 100,
		/// YValue 7.5 gives (7.5 - 10) / -0.1 = 25. YPosUncorrected keeps the value before clamping
		/// into [Location.Y, Location.Y + Height].
		/// </summary>
		public bool GetYPosAtYValue(double YValue, out int YPos, out int YPosUncorrected)
		{
			bool Success = false;
			YPos = 0;
			YPosUncorrected = 0;
			if(m_Height > 0) 
			{
				double M = (m_BottomValue - m_TopValue) / m_Height;
				double B = m_BottomValue - M * m_Height;
				YPos = (int) ((YValue - B) / M);
				YPosUncorrected = YPos;
				if (YPos < m_Location.Y)
					YPos = m_Location.Y;
				if (YPos > m_Location.Y + m_Height)
					YPos = m_Location.Y + m_Height;
				Success = true;
			}
			return Success;
		}

		/// <summary>
		/// Gets the curve's pixel from the handler, clamps it to the area, and maps it to a data
		/// value. The returned flag is replaced by the height check, so it is true whenever Height
		/// is positive.
		/// </summary>
		public bool GetYValueAtXPos(int XPos, out double YValue)
		{
			bool Success = false;

			int YPos;

			Success = m_CurveHandler.GetYPosAtXPos(XPos, out YPos);
			if (YPos < m_Location.Y)
				YPos = m_Location.Y;
			if (YPos > m_Location.Y + m_Height)
				YPos = m_Location.Y + m_Height;

			YValue = 0.0;
			if (Height > 0) 
			{
				double M = (m_BottomValue - m_TopValue) / m_Height;
				double B = m_BottomValue - M * m_Height;


				YValue = YPos * M + B;
				Success = true;
			}

			return Success;
		}

		public bool GetXPosAtXValue(double XValue, out int XPos)
		{
			int tmp;
			return (GetXPosAtXValue(XValue, out XPos, out tmp));
		}

		/// <summary>
		/// Inverse of the X map, truncated toward zero. Example: Left 0, Right 100, Width 200,
		/// XValue 25 gives 50. XPosUncorrected keeps the value before clamping into [Location.X,
		/// Location.X + Width].
		/// </summary>
		public bool GetXPosAtXValue(double XValue, out int XPos, out int XPosUncorrected)
		{
			bool Success = false;
			XPos = 0;
			XPosUncorrected = XPos;
			if(m_Width > 0) 
			{
				double M = (m_RightValue - m_LeftValue) / m_Width;
				double B = m_RightValue - M * m_Width;
				XPos = (int) ((XValue - B) / M);
				XPosUncorrected = XPos;
				if (XPos < m_Location.X)
					XPos = m_Location.X;
				if (XPos > m_Location.X + m_Width)
					XPos = m_Location.X + m_Width;
				Success = true;
			}
			return Success;
		}
		#endregion


		#region ICurveDisplayItemInterface Members

		/// <summary>
		/// Copies the Y sample's peak direction to the handler. Clearing the flag makes the next
		/// AddPointsToImage rebuild the image once more instead of appending.
		/// </summary>
		public bool MakeNewImage()
		{//always called after the curve has been resized
			bool Success = m_CurveHandler.MakeNewImage( m_XSample, m_YSample,
				m_LeftValue, m_RightValue, m_TopValue, m_BottomValue,
				m_Location, m_Width, m_Height );
			m_CurveHandler.PeaksUp = m_YSample.PeaksUp;
			m_CurveHandlerInitialized = false;
			return (Success);
		}

		/// <summary>
		/// The vector must provide both axes, as IsDataTypeSupported checks. X starts reversed,
		/// with its maximum at Left and its minimum at Right, while Y starts with its maximum at
		/// Top.
		/// </summary>
		public DataVectorInterfaces.IDataVector DataVector
		{
			set
			{
				m_DataVector = value;
				m_DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.XAxis, out m_XSample);
				m_DataVector.GetAxisByType(DataVectorInterfaces.DimensionTypes.YAxis, out m_YSample); 
				m_PeaksUp = m_YSample.PeaksUp;
				m_XSample.CalculateMinMax();
				m_LeftValue = m_XSample.MaxValue;
				m_RightValue = m_XSample.MinValue;

				m_YSample.CalculateMinMax();
				m_TopValue = m_YSample.MaxValue;
				m_BottomValue = m_YSample.MinValue;

			}
			get
			{
				return m_DataVector;
			}
		}

		public IDataHolder DataHolder
		{
			set
			{
				m_DataHolder = value;
			}
			get
			{
				return m_DataHolder;
			}
		}

		/// <summary>
		/// Sets both the stored setting and the working flag; the getter reports the setting.
		/// </summary>
		public bool AutoFullScale
		{
			get
			{
				return m_UseAutoFullScale;
			}
			set
			{
				m_UseAutoFullScale = value;
				m_AutoFullScale = value;
			}
		}

		public bool DynamicRescale
		{
			get
			{
				return m_DynamicRescale;
			}
			set
			{
				m_DynamicRescale = value;
			}
		}
        /// <summary>
        /// Each title tries the sample's own text, then the cached string, then the resource lookup
        /// by axis unit, which is then cached. GetMetaControlByID clears the cache when an ID is
        /// not found, so the titles are resolved again.
        /// </summary>
        public bool GetAxisTitles(out string XShort, out string XLong, out string YShort, out string YLong)
        {
            XShort = m_XSample.AxisUnitTextShort;
            if (XShort == null || XShort.Length == 0)
                XShort = m_XShort;
            if (XShort == null || XShort.Length == 0)
            {
                m_XShort = DataVectorResources.DataVectorStrings.GetShortAxisTitle((DataVectorInterfaces.AxisTypes)m_XSample.AxisUnit);
                XShort = m_XShort;
            }


            XLong = m_XSample.AxisUnitTextLong;
            if (XLong == null || XLong.Length == 0)
                XLong = m_XLong;
            if (XLong == null || XLong.Length == 0)
            {
                m_XLong = DataVectorResources.DataVectorStrings.GetLongAxisTitle((DataVectorInterfaces.AxisTypes)m_XSample.AxisUnit);
                XLong = m_XLong;
            }

            YShort = m_YSample.AxisUnitTextShort;
            if (YShort == null || YShort.Length == 0)
                YShort = m_YShort;
            if (YShort == null || YShort.Length == 0)
            {
                m_YShort = DataVectorResources.DataVectorStrings.GetShortAxisTitle((DataVectorInterfaces.AxisTypes)m_YSample.AxisUnit);
                YShort = m_YShort;
            }

            YLong = m_YSample.AxisUnitTextLong;
            if (YLong == null || YLong.Length == 0)
                YLong = m_YLong;
            if (YLong == null || YLong.Length == 0)
            {
                m_YLong = DataVectorResources.DataVectorStrings.GetLongAxisTitle((DataVectorInterfaces.AxisTypes)m_YSample.AxisUnit);
                YLong = m_YLong;
            }

            return (true);
        }

        /// <summary>
        /// Fading changes the alpha of the stored curve colour, so the colour read back afterwards
        /// reflects it.
        /// </summary>
        public bool DrawFaded
        {
            get
            {
                return m_DrawFaded;
            }
            set
            {
                m_DrawFaded = value;
                FadeTheCurrentColor();
            }
        }

		public bool Locked
		{
			get
			{
				return m_Locked;
			}
			set
			{
				m_Locked = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return m_Hidden;
			}
			set
			{
				m_Hidden = value;
			}
		}

		public bool DrawReversible
		{
			get
			{
				return m_CurveHandler.DrawReversible;
			}
			set
			{
				m_CurveHandler.DrawReversible = value;
			}
		}

		public bool IsPointNearCurve( int X, int Y )
		{
			return m_CurveHandler.IsPointNearCurve( X, Y );
		}

		/// <summary>
		/// The left and top edges are exclusive, the right edge is inclusive and the bottom edge is
		/// exclusive.
		/// </summary>
		public bool IsPointInTitle(int X, int Y)
		{
			bool InTitle = false;

			float XFloat = X;
			float YFloat = Y;

			if(XFloat > m_TitleLocation.X && (XFloat <= (m_TitleLocation.X + m_TitleSize.Width))
				&& YFloat > m_TitleLocation.Y && YFloat < (m_TitleLocation.Y + m_TitleSize.Height))
				InTitle = true;

			return InTitle;
		}

		/// <summary>
		/// Returns the first control with a matching ID, or null. A miss also clears the cached
		/// axis titles.
		/// </summary>
		public IMetaDataControl GetMetaControlByID(int ControlID)
		{
			IMetaDataControl MetaControlPtr = null;

			foreach(IMetaDataControl MetaControl in m_MetaControlList)
			{
				if(MetaControl.ControlID == ControlID)
				{
					MetaControlPtr = MetaControl;
					break;
				}
			}
			if (MetaControlPtr == null)
			{
				m_XShort = null;
				m_XLong = null;
				m_YShort = null;
				m_YLong = null;
			}

			return (MetaControlPtr);
		}

		#endregion

		#region IDisplayPropertiesInterface Members

		public EndDataVectorChangeHandler Handler
		{
			set
			{
				m_Handler = value;
			}
			get
			{
				return m_Handler;
			}
		}

		#endregion

		#region IDisplayDrawInterface Members

		/// <summary>
		/// The image is painted with the selected pen when the curve is selected and with the curve
		/// pen otherwise.
		/// </summary>
		public bool Draw(System.Drawing.Graphics dc)
		{
			Pen PenToUse = (m_Selected ? m_SelectedColorPen : m_CurveColorPen);

			return (m_CurveHandler.DrawImage( dc, PenToUse ));
		}

		/// <summary>
		/// The first call after MakeNewImage, or ever, builds the full image and returns 1. Later
		/// calls append new points and pass on the handler's result; a negative result triggers a
		/// full rebuild and returns 1 instead.
		/// </summary>
		public int AddPointsToImage()
		{
			int Success = 1;
			
			if (!m_CurveHandlerInitialized)
			{
				m_CurveHandler.MakeNewImage (m_XSample, m_YSample,
					m_LeftValue, m_RightValue, m_TopValue, m_BottomValue,
					m_Location,	m_Width, m_Height);

                m_CurveHandlerInitialized = true;
			}
			else
			{
				Success = m_CurveHandler.AddPointsToImage (m_XSample, m_YSample);

                if (Success < 0)
                {
                    Success = 1;
                    m_CurveHandler.MakeNewImage(m_XSample, m_YSample,
                        m_LeftValue, m_RightValue, m_TopValue, m_BottomValue,
                        m_Location, m_Width, m_Height);
                }
            }

			return (Success);
		}

		/// <summary>
		/// Passes a colour rather than a pen, chosen by the selection state in the same way as
		/// Draw.
		/// </summary>
		public bool DrawNewPoints (System.Drawing.Graphics dc, int StartingPoint)
		{
			Color ColorToUse = m_Selected ? m_SelectedColor : m_CurveColor;

			return m_CurveHandler.DrawNewPoints (dc, ColorToUse, StartingPoint);
		}

		#endregion

		public System.Collections.Generic.Dictionary< AxisTypes, IScaleRange > ScaleRanges
		{
			get
			{
				return m_ScaleRanges;
			}
			set
			{
				m_ScaleRanges = value;
			}
		}

		/// <summary>
		/// Applies the scale range registered for the Y axis unit, which may adjust Top and Bottom;
		/// with no dictionary, no Y sample or no entry, the values are left unchanged.
		/// </summary>
		private void ValidateRange (ref double Top, ref double Bottom)
		{
			if (m_YSample != null && m_ScaleRanges != null)
			{
				IScaleRange Scale = null;

				if (m_ScaleRanges.TryGetValue ((AxisTypes)m_YSample.AxisUnit, out Scale))
				{
					Scale.ValidateRange (ref Top, ref Bottom);
				}
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}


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
				// The pens are released only on an explicit dispose; finalization skips them.
				m_CurveColorPen.Dispose();
				m_SelectedColorPen.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
	}
}
