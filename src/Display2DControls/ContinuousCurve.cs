using System.ComponentModel;


using BasicMathOperations;
using DataVectorInterfaces;
using DataVectorResources;
using DisplayInterfaces;
using NorleriaUtilities;
using NorleriaDefines;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Display2DControls
{
	/// <summary>
	/// A continuous curve. This object is used by
	/// the CurveDisplay object to represent a single
	/// curve. 
	///	Properties: 
	///		Location - in pixels. The coordinates of the upper left corner of the bounding rectangle.
	///		Width - integer value. The width of the curve measured in pixels.
	///		Height - integer value. The height of the curve measured in pixels.
	///		LineThickness - the width of the curve.
	///		CurveColor - The color for the curve.
	/// 	Selected - true or false to indicate whether the curve is selected. The SelectedColor sets the color of the curve if Selected=True.
	///		SelectedColor - The color to use if the curve is selected.
	///		DataVector - the IDataVector containing the data for the curve.
	/// </summary>
	[DisplayPlugin()]
	public class ContinuousCurve : Component,
		ICurveDisplayInterface, ICurveDisplayPropertiesInterface
	{
		/// <summary>
		/// Owns the rendered image; drawing, hit tests and pixel lookups along the curve go through
		/// it.
		/// </summary>
		private CurveImageHandler m_CurveHandler = new CurveImageHandler();

		/// <summary>
		/// The width of the curve in pixels
		/// </summary>
		private int m_Width = 0;
		/// <summary>
		/// The height of the curve in pixels
		/// </summary>
		private int m_Height = 0;
		/// <summary>
		/// The right side of the bounding rectangle of the curve in the x-axis coordinates of the parent CurveDisplay.
		/// </summary>
		private double m_RightValue = 0.0;
		/// <summary>
		/// The left side of the bounding rectangle of the curve in the x-axis coordinates of the parent CurveDisplay.
		/// </summary>
		private double m_LeftValue = 0.0;
		/// <summary>
		/// The bottom side of the bounding rectangle of the curve in the y-axis coordinates of the parent CurveDisplay.
		/// </summary>
		private double m_BottomValue = 0.0;
		/// <summary>
		/// The top side of the bounding rectangle of the curve in the y-axis coordinates of the parent CurveDisplay.
		/// </summary>
		private double m_TopValue = 0.0;
		
		private bool m_Selected = false;
		private bool m_DrawFaded = false;
		private bool m_Hidden = false;
		private bool m_Locked = false;
		/// <summary>
		/// m_AutoFullScale is the fitting switch in effect now. m_UseAutoFullScale is the user's
		/// choice, and SetXLimits restores the switch from it.
		/// </summary>
		private bool m_AutoFullScale = false;
		private bool m_UseAutoFullScale = false;

		/// <summary>
		/// The x-axis of the curve.
		/// </summary>
		private IVectorAxis m_XSample;
		/// <summary>
		/// The y-axis of the curve.
		/// </summary>
		private IVectorAxis m_YSample;
		/// <summary>
		/// The IDataVector used to hold the data for the curve.
		/// </summary>
		private IDataVector m_DataVector;
		/// <summary>
		/// The IDataHolder in the DataVector (which designates which data holder exit the data originated in).
		/// </summary>
		private IDataHolder m_DataHolder;
		/// <summary>
		/// The handler called when a change of the DataVector ends.
		/// </summary>
		private EndDataVectorChangeHandler m_Handler = null;
		/// <summary>
		/// A list containing the IMetaDataControl objects of the curve.
		/// </summary>
		private System.Collections.ArrayList m_MetaControlList = new System.Collections.ArrayList();
		/// <summary>
		/// The upper left corner of the bounding rectangle of the curve.
		/// </summary>
		private System.Drawing.Point m_Location = new System.Drawing.Point(0, 0);
		/// <summary>
		/// Specifics about how to update the ySample axis. This will get looked at when the Y-Axis gain is changing and not the gain.
		/// </summary>
		private IAxisUpdateInformation m_YAxisInfo = null;
		private Color m_CurveColor = Color.Blue;
		private Color m_SelectedColor = Color.Red;

		/// <summary>
		/// Null until assigned, and while null ValidateRange leaves fitted values untouched.
		/// </summary>
		private Dictionary<AxisTypes, IScaleRange> m_ScaleRanges;

		/// <summary>
		/// Public fields that are also exposed through TitleLocation and TitleSize; IsPointInTitle
		/// reads them.
		/// </summary>
		public PointF m_TitleLocation;
		public SizeF m_TitleSize;

		private bool m_DynamicRescale = false;

		/// <summary>
		/// Used to cache the value to make this function go faster.
		/// </summary>
		private string m_XShort;
		/// <summary>
		/// Used to cache the value to make this function go faster.
		/// </summary>
		private string m_XLong;
		/// <summary>
		/// Used to cache the value to make this function go faster.
		/// </summary>
		private string m_YShort;
		/// <summary>
		/// Used to cache the value to make this function go faster.
		/// </summary>
		private string m_YLong;

		public ContinuousCurve()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The container must not be null; the curve is added to it before its own components are
		/// created.
		/// </summary>
		public ContinuousCurve(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		#region Color Fading
		private void FadeTheCurrentColor()
		{
			if (m_DrawFaded)
			{
				// Alpha 80 of 255 draws the curve at about a third opacity. The fade is stored in
				// m_CurveColor itself, so the CurveColor getter returns the faded color.
				m_CurveColor = System.Drawing.Color.FromArgb(80, m_CurveColor);
			}
			else
			{
				// Full alpha restores the unfaded color and replaces any alpha the caller gave.
				m_CurveColor = System.Drawing.Color.FromArgb(255, m_CurveColor);
			}
		}
		#endregion


	#region ICurveDisplayInterface Members

		// Get property
		/// <summary>
		/// This function returns the DisplayCurveStyles enumeration that represents the type
		/// of curve drawn.
		///</summary>
		/// <retvalue>The enumerated type.</retvalue>
		public DisplayCurveStyles Style
		{
			get
			{
				// Subclasses such as TrendChart and ControlChart also report Continuous.
				return DisplayCurveStyles.Continuous;
			}
		}

		// IsDataTypeSupported function
		/// <summary>
		/// This function checks to see if the type of data is supported
		///	by this class.
		/// This class supports IDataVectors that contain implicit X-values (arrays)
		///	and explicit Y-values.
		/// </summary>
		/// <param name="NewVector">The IDataVector containing the type of data we wish
		///		to find out about.</param>
		/// <retvalue>True if the class supports the type of data in the IDataVector.</retvalue>
		public bool IsDataTypeSupported(IDataVector NewVector)
		{
			bool Supported = false;
			IVectorAxis tempXAxis = null;
			IVectorAxis tempYAxis = null;

			// Check that the x-axis is implicit and the y-axis is not.
			NewVector.GetAxisByType(DimensionTypes.TimeVector, out tempXAxis);
			NewVector.GetAxisByType(DimensionTypes.AmplitudeVector, out tempYAxis);

			// A vector missing either axis is unsupported. Only an implicit time axis with an
			// explicit amplitude axis qualifies.
			if (tempXAxis != null
				&& tempYAxis != null
				&& tempXAxis.ImplicitData && !tempYAxis.ImplicitData)
			{
				Supported = true;
			}

			return Supported;
		}


		// Copy To function
		/// <summary>
		/// A helper function to copy all of the ICurveDisplayInterface properties into another
		/// object.
		/// </summary>
		/// <param name="CurveObject">The curve to copy into.</param>
		/// <retvalue>True if the operation is successful, will never return false.</retvalue>
		public bool CopyTo(ICurveDisplayInterface CurveObject)
		{
			// Limits come first, in left, right, top, bottom order. The target's own AutoFullScale
			// decides whether top and bottom are kept or refitted.
			CurveObject.SetLimits(this.m_LeftValue, this.m_RightValue, this.m_TopValue, this.m_BottomValue);
			CurveObject.Width = this.m_Width;
			CurveObject.Height = this.m_Height;
			CurveObject.Selected = this.m_Selected;
			CurveObject.SelectedColor = this.m_SelectedColor;
			// A fresh clone has DrawFaded false, so a faded color reaches it at full alpha.
			CurveObject.CurveColor = this.m_CurveColor;
			CurveObject.Location = this.m_Location;

			return true;
		}

		// CloneTo function
		/// <summary>
		/// Create an exact copy of this object
		/// </summary>
		/// <param name="CurveObject">The ICurve interface of the new object to return.</param>
		/// <retvalue>True if the operation is successful.</retvalue>
		public bool CloneTo(out ICurveDisplayInterface CurveObject)
		{
			bool Success = false;

			// The clone gets no DataVector, DataHolder, meta controls or line thickness.
			// DataVector must be set on it before any method that reads the axes.
			CurveObject = new ContinuousCurve();
			if (CurveObject != null)
			{
				Success = CopyTo(CurveObject);
			}

			return Success;
		}

		// DataVector Property
		/// <summary>
		/// The IDataVector that holds the data for the curve display.
		///	If a new IDataVector is placed into this property, the axes of the curve
		///	are obtained again from it.
		/// </summary>
		/// <seealso>IDataVector</seealso>
		public IDataVector DataVector
		{
			set
			{
				// On the first assignment the limits are set to the full extent of the data. Later
				// assignments keep the current limits (the zoom) and only refresh the axes and
				// their min/max. The vector must not be null and must have a time and an amplitude
				// axis, or the axis reads below throw.
				if (m_DataVector == null)
				{
					m_DataVector = value;

					m_DataVector.GetAxisByType(DimensionTypes.TimeVector, out m_XSample);
					m_DataVector.GetAxisByType(DimensionTypes.AmplitudeVector, out m_YSample);

					m_LeftValue = m_XSample.First;
					m_RightValue = m_XSample.Last;

					// MaxValue and MinValue are read only after CalculateMinMax, so they reflect
					// this vector's data.
					m_YSample.CalculateMinMax();

					m_TopValue = m_YSample.MaxValue;
					m_BottomValue = m_YSample.MinValue;
				}
				else
				{
					m_DataVector = value;

					m_DataVector.GetAxisByType(DimensionTypes.TimeVector, out m_XSample);
					m_DataVector.GetAxisByType(DimensionTypes.AmplitudeVector, out m_YSample);

					m_YSample.CalculateMinMax();
				}
			}
			get
			{
				return m_DataVector;
			}
		}

		// DataHolder Property
		/// <summary>
		/// The data holder the data in the curve came from; its select state follows
		/// the Selected property of the curve.
		/// </summary>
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


		// AutoFullScale Property
		/// <summary>
		/// A boolean that, if true, makes SetLimits and SetXLimits fit the top and bottom
		///	values to the data within the range of the left and right values.
		///	Often called when the zoom to fit button is pressed.
		/// </summary>
		public bool AutoFullScale
		{
			set
			{
				// Setting the property turns both the choice and the active switch on or off
				// together.
				m_UseAutoFullScale = value;
				m_AutoFullScale = value;
			}
			get
			{
				return m_UseAutoFullScale;
			}
		}

		public bool DynamicRescale
		{
			set
			{
				m_DynamicRescale = value;
			}
			get
			{
				return m_DynamicRescale;
			}
		}


		// GetAxisTitles function
		/// <summary>
		/// A function to get the x and y axis titles from the display.
		/// </summary>
		/// <param name="XShort">The short title for the x-axis.</param>
		/// <param name="XLong">The long title for the x-axis.</param>
		/// <param name="YShort">The short title for the y-axis.</param>
		/// <param name="YLong">The long title for the y-axis.</param>
		/// <retvalue>True if successful (it can never return false).</retvalue>
		public bool GetAxisTitles(out string XShort, out string XLong, out string YShort, out string YLong)
		{
			// Title lookup order: the axis's own text first, then the cached value, then the
			// resource string for the axis unit. The cache is not reset when DataVector changes;
			// only a miss in GetMetaControlByID clears it. DataVector must be set before calling.
			XShort = m_XSample.AxisUnitTextShort;
			if (XShort == null || XShort.Length == 0)
				XShort = m_XShort;	// check the cached value.
			if (XShort == null || XShort.Length == 0)
			{	// Get the titles from the default resource manager.
				m_XShort = DataVectorStrings.GetShortAxisTitle((AxisTypes)m_XSample.AxisUnit);
				XShort = m_XShort;
			}


			XLong = m_XSample.AxisUnitTextLong;
			if (XLong == null || XLong.Length == 0)
				XLong = m_XLong;	// check the cached value.
			if (XLong == null || XLong.Length == 0)
			{	// Get the titles from the default resource manager.
				m_XLong = DataVectorStrings.GetLongAxisTitle((AxisTypes)m_XSample.AxisUnit);
				XLong = m_XLong;
			}


			YShort = m_YSample.AxisUnitTextShort;
			if (YShort == null || YShort.Length == 0)
				YShort = m_YShort;	// check the cached value.
			if (YShort == null || YShort.Length == 0)
			{	// Get the titles from the default resource manager.
				m_YShort = DataVectorStrings.GetShortAxisTitle((AxisTypes)m_YSample.AxisUnit);
				YShort = m_YShort;
			}

			YLong = m_YSample.AxisUnitTextLong;
			if (YLong == null || YLong.Length == 0)
				YLong = m_YLong;	// check the cached value.
			if (YLong == null || YLong.Length == 0)
			{	// Get the titles from the default resource manager.
				m_YLong = DataVectorStrings.GetLongAxisTitle((AxisTypes)m_YSample.AxisUnit);
				YLong = m_YLong;
			}

			return true;
		}

		// SetLimits function
		/// <summary>
		/// This function changes the limits on the curve. If AutoFullScale is set, the top
		///	and bottom values are fitted to the data within the range of the left and right values.
		/// </summary>
		/// <param name="LeftValue">The left side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="RightValue">The right side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="TopValue">The top side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <param name="BottomValue">The bottom side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <retvalue>True if successful, will never return false.</retvalue>
		/// <seealso>GetLimits</seealso>
		public bool SetLimits(double LeftValue, double RightValue, double TopValue, double BottomValue)
		{
			bool Success = true;

			m_LeftValue = LeftValue;
			m_RightValue = RightValue;
			
			// Left and right are stored first because GetMinMaxInRange reads m_LeftValue and
			// m_RightValue to pick the data range it fits.
			if (m_AutoFullScale == true)
			{
				// The fitted min and max go straight into the fields. ValidateRange may then
				// adjust them to the scale range of the y axis unit.
				GetMinMaxInRange(out m_TopValue, out m_BottomValue);
				ValidateRange(ref m_TopValue, ref m_BottomValue);
			}
			else
			{
				m_BottomValue = BottomValue;
				m_TopValue = TopValue;
			}

			return Success;
		}

		// SetXLimits function
		/// <summary>
		/// This function changes the x-limits on the curve. If AutoFullScale is set, the top
		///	and bottom values are fitted to the data within the range of the left and right values.
		/// </summary>
		/// <param name="LeftValue">The left side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="RightValue">The right side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <retvalue>True if successful, will never return false.</retvalue>
		/// <seealso>GetLimits</seealso>
		public bool SetXLimits(double LeftValue, double RightValue)
		{
			bool Success = true;

			// SetYLimits clears m_AutoFullScale but leaves m_UseAutoFullScale alone. Here fitting
			// comes back for the next x change. SetLimits does not do this, so after SetYLimits it
			// keeps the caller's top and bottom until SetXLimits runs or AutoFullScale is set
			// again.
			m_AutoFullScale = m_UseAutoFullScale;
			m_LeftValue = LeftValue;
			m_RightValue = RightValue;
			
			if (m_AutoFullScale == true)
			{
				GetMinMaxInRange(out m_TopValue, out m_BottomValue);
				ValidateRange(ref m_TopValue, ref m_BottomValue);
			}

			return Success;
		}

		// SetYLimits function
		/// <summary>
		/// This function changes the y-limits on the curve and turns off the automatic
		///	fitting of the top and bottom values.
		/// </summary>
		/// <param name="TopValue">The top side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <param name="BottomValue">The bottom side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <retvalue>True if successful, will never return false.</retvalue>
		/// <seealso>GetLimits</seealso>
		public bool SetYLimits(double TopValue, double BottomValue)
		{
			bool Success = true;

			m_AutoFullScale = false;
			
			if (m_AutoFullScale == false)
			{
				m_BottomValue = BottomValue;
				m_TopValue = TopValue;
			}

			return Success;
		}

		// GetLimits function
		/// <summary>
		/// This function allows a control to get the current limits of the curve on the currently
		///	displayed range.
		/// </summary>
		/// <param name="LeftValue">The left side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="RightValue">The right side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="TopValue">The top side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <param name="BottomValue">The bottom side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <retvalue>True if successful, will never return false.</retvalue>
		public bool GetLimits(out double LeftValue, out double RightValue, out double TopValue, out double BottomValue)
		{
			bool Success = true;

			LeftValue = m_LeftValue;
			RightValue = m_RightValue;
			BottomValue = m_BottomValue;
			TopValue = m_TopValue;

			return Success;
		}

		// InDisplayLimits function
		/// <summary>
		/// Tests to see if the points passed in are in both the x and y display ranges.
		///	Is used to help control how automatic scaling is performed (only scale when
		///	a curve is making changes in the display not the other way around).
		/// </summary>
		/// <param name="x">The x point to check. (In the x Axis' units.)</param>
		/// <param name="y">The y point to check. (In the y Axis' units.)</param>
		/// <retvalue>True if both points are within the display range, else False.</retvalue>
		public bool InDisplayLimits(double x, double y)
		{
			// The test is done by the shared CurveDisplayCommon helper against this curve's
			// limits.
			return CurveDisplayCommon.InDisplayLimits(this, x, y);
		}

		// GetFullLimits function
		/// <summary>
		/// This function allows a control to get the overall size of the curve.
		/// Namely, it allows the control to get the full y-axis limits of the curve.
		///	(You can always get the full x-axis limits from the DataVector).
		/// </summary>
		/// <param name="LeftValue">The left side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="RightValue">The right side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="TopValue">The top side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <param name="BottomValue">The bottom side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <retvalue>True if successful, always returns true.</retvalue>
		public bool GetFullLimits(out double LeftValue, out double RightValue, out double TopValue, out double BottomValue)
		{
			bool	Success = true;
			m_YSample.CalculateMinMax();
			// The full limits keep the orientation of the current view. If left > right, the full
			// x range is returned reversed too. For y, equal top and bottom fall into the inverted
			// branch (top = min).
			if (m_LeftValue > m_RightValue)
			{
				LeftValue = m_XSample.Last;
				RightValue = m_XSample.First;
			}
			else
			{
				LeftValue = m_XSample.First;
				RightValue = m_XSample.Last;
			}

			if (m_TopValue > m_BottomValue)
			{
				BottomValue = m_YSample.MinValue;
				TopValue = m_YSample.MaxValue;
			}
			else
			{
				BottomValue = m_YSample.MaxValue;
				TopValue = m_YSample.MinValue;
			}

			double MetaLeft = 0;
			double MetaRight = 0;
			double MetaTop = 0;
			double MetaBottom = 0;

			// Meta controls can only widen the y range; their left and right values are not used.
			// Every list entry must implement IMetaDataControl, or the cast throws.
			foreach (object MetaControlObject in m_MetaControlList)
			{
				((IMetaDataControl)MetaControlObject).MetaLimits(out MetaLeft, out MetaRight, out MetaTop, out MetaBottom);
				if (MetaTop > TopValue)
				{
					TopValue = MetaTop;
				}
				if (MetaBottom < BottomValue)
				{
					BottomValue = MetaBottom;
				}
			}
			return Success;
		}

		// MakeNewImage function
		/// <summary>
		/// This function will cause the curve to remake the bitmap that contains the curve.
		///	The size and shape of the curve will be based upon the current values of the
		///	LeftValue, RightValue, TopValue, BottomValue, Width, and Height.  If you can
		///	control the number of times this function will be called (i.e. calling after all
		///	properties have been initialized versus calling after each property is changed)
		///	this will help speed the display process.
		/// </summary>
		/// <retvalue>True if the operation succeeds.</retvalue>
		public bool MakeNewImage()
		{
			// The image is built from the current limits, location and size, so set all of them
			// first. Both axes must already exist.
			bool Success = m_CurveHandler.MakeNewImageCont(
				m_XSample,
				m_YSample,
				m_LeftValue, m_RightValue,
				m_TopValue, m_BottomValue,
				m_Location,
				m_Width,
				m_Height
				);
			// PeaksUp is passed on after the image is built.
			m_CurveHandler.PeaksUp = m_YSample.PeaksUp;
			return Success;
		}

		// Draw function
		/// <summary>
		/// This function draws the portion of the curve that lies within the currently set
		///	limits and bounding rectangle (set by the Left, Right, Top, Bottom, Width, and
		///	Height properties).
		/// </summary>
		/// <param name="dc">The drawing surface for the curve.</param>
		/// <retvalue>True if the display is successful, will never return false.</retvalue>
		public bool Draw(	 System.Drawing.Graphics dc)
		{
			Color CurrentColor;

			// The selected color takes precedence and is not faded.
			if (m_Selected)
				CurrentColor = m_SelectedColor;
			else
				CurrentColor = m_CurveColor;

			m_CurveHandler.DrawImage(dc, CurrentColor);

			return true;
		}

		// AddPointsToImage function
		/// <summary>
		/// This function allows for growing curves.  It will add on the curve data
		///	to the current image directly filling in the graph where the old curve 
		///	left off.
		/// </summary>
		/// <retvalue>The size of the new image, in returning 0 a full redraw is necessary.</retvalue>
		public int AddPointsToImage()
		{
			// A return of 0 means the caller must do a full MakeNewImage and Draw.
			return m_CurveHandler.AddPointsToImage(m_XSample, m_YSample);
		}

		// DrawNewPoints function
		/// <summary>
		/// This function allows a static image to be removed from the curve and only
		///	the last area to be drawn.  Useful in conjunction with AddPointsToImage when
		///	curves are growing.
		/// </summary>
		/// <param name="dc">The drawing surface for the curve.</param>
		/// <param name="StartingPoint">The starting point to drawn from in the curve.</param>
		/// <retvalue>True if the operation succeeds.</retvalue>
		public bool DrawNewPoints(System.Drawing.Graphics dc, int StartingPoint)
		{
			Color CurrentColor;

			if (m_Selected)
				CurrentColor = m_SelectedColor;
			else
				CurrentColor = m_CurveColor;

			return m_CurveHandler.DrawNewPoints(dc, CurrentColor, StartingPoint);
		}

		// GetMinMaxInRange function
		/// <summary>
		/// This function returns the minimum and maximum on the y-axis in the current range
		///	that the curve is being displayed in.
		/// </summary>
		/// <param name="TopValue">The maximum on the y-axis in the current range being displayed.</param>
		/// <param name="BottomValue">The minimum on the y-axis in the current range being displayed.</param>
		/// <retvalue>True if successful.</retvalue>
		public bool GetMinMaxInRange(out double TopValue, out double BottomValue)
		{
			bool Success = true;
			int ExactLeft, ExactRight;
			ExactLeft = ExactRight = 0;

			// Indices are clamped into [0, NumElements-1]. With 100 elements, 120 becomes 99 and
			// -5 becomes 0. The upper clamp runs before the lower one, so an empty axis first
			// gives -1 and then ends at 0. A reversed range (left index above right) is passed on
			// unchanged.
			m_XSample.PositionToIndex(m_LeftValue, out ExactLeft);
			m_XSample.PositionToIndex(m_RightValue, out ExactRight);
			if (ExactLeft >= m_XSample.NumElements) ExactLeft = m_XSample.NumElements-1;
			if (ExactRight >= m_XSample.NumElements) ExactRight = m_XSample.NumElements-1;
			if (ExactRight < 0) ExactRight = 0;
			if (ExactLeft < 0) ExactLeft = 0;

			// The out order here is bottom (min) first, then top (max).
			Success = m_YSample.GetMinMaxInRange(ExactLeft, ExactRight, out BottomValue, out TopValue);
			double MetaLeft = 0;
			double MetaRight = 0;
			double MetaTop = 0;
			double MetaBottom = 0;

			foreach (object MetaControlObject in m_MetaControlList)
			{
				// Only controls that report data inside the current x range widen the fitted top
				// and bottom.
				if (((IMetaDataControl)MetaControlObject).MetaLimitsInRange(m_LeftValue, m_RightValue, out MetaLeft, out MetaRight, out MetaTop, out MetaBottom) == true)
				{
					if (MetaTop > TopValue)
					{
						TopValue = MetaTop;
					}
					if (MetaBottom < BottomValue)
					{
						BottomValue = MetaBottom;
					}
				}
			}

			return Success;
		}

		// GetFullDisplayLimits function
		/// <summary>
		/// This function returns the overall minimum and maximums of the displayed curve.
		/// </summary>
		/// <param name="LeftValue">The left side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="RightValue">The right side of the bounding rectangle of the curve in the
		///		x-axis units of the curve.</param>
		/// <param name="TopValue">The top side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <param name="BottomValue">The bottom side of the bounding rectangle of the curve in the
		///		y-axis units of the curve.</param>
		/// <retvalue>True if successful, always returns true.</retvalue>
		public bool GetFullDisplayLimits(out double LeftValue, out double RightValue, out double TopValue, out double BottomValue)
		{
			// Same result as GetFullLimits, including the meta control widening.
			return GetFullLimits(out LeftValue, out RightValue, out TopValue, out BottomValue);
		}


		// GetXValueAtXPos function
		/// <summary>
		/// This function returns the x-axis value (in units of the x-axis) at 
		///	the passed in pixel position.
		/// </summary>
		/// <param name="XPos">The pixel position on the display.</param>
		/// <param name="XValue">The x-axis value at the passed in pixel position.</param>
		/// <retvalue>True if successful.</retvalue>
		public bool GetXValueAtXPos(int XPos, out double XValue)
		{
			bool Success = false;
			XValue = 0;
			if (m_Width > 0)
			{
				// FirstViewableValueIn works out to m_LeftValue, so pixel 0 maps to the left
				// limit. With left 0, right 10 and width 200, each pixel is 0.05, so XPos 40 gives
				// 2.0. XPos is relative to the curve; Location is not subtracted. A reversed axis
				// gives a negative step.
				double DisplayAmplitudeUnitsPerPixel = (m_RightValue - m_LeftValue) / m_Width;
				double FirstViewableValueIn = m_RightValue - DisplayAmplitudeUnitsPerPixel*m_Width;
				XValue = XPos * DisplayAmplitudeUnitsPerPixel + FirstViewableValueIn;
				Success = true;
			}

			return Success;
		}


		// GetYPosAtXPos function
		/// <summary>
		/// This function returns the y pixel position of the curve at the passed in x pixel position.
		/// </summary>
		/// <param name="XPos">The x pixel position.</param>
		/// <param name="YPos">The y pixel position of the curve at the passed in XPos.</param>
		/// <retvalue>True if successful.</retvalue>
		public bool GetYPosAtXPos(int XPos, out int YPos)
		{
			return m_CurveHandler.GetYPosAtXPos(XPos, out YPos);
		}


		public bool GetYPosAtXValue(double XValue, out int YPos)
		{
			bool Success = false;
			YPos = 0;

			int XPos = 0;
			// A value far off screen reaches GetYPosAtXPos as the limited ±30000 position, not its
			// true pixel.
			Success = GetXPosAtXValue(XValue, out XPos);
			if (Success)
			{
				Success = GetYPosAtXPos(XPos, out YPos);
			}

			return Success;
		}

		// GetYValueAtYPos function
		/// <summary>
		/// This function returns the y value (in units of the y-axis) at
		///	the passed in pixel position.
		/// </summary>
		/// <param name="YPos">The pixel position on the display.</param>
		/// <param name="YValue">The y-axis value at the passed in pixel position.</param>
		/// <retvalue>True if successful.</retvalue>
		public bool GetYValueAtYPos(int YPos, out double YValue)
		{
			bool Success = false;
			YValue = 0;

			if (m_Height > 0)
			{
				// BottomValueIn works out to m_TopValue, so pixel 0 is the top and y grows
				// downward. With top 5, bottom -5 and height 100, each pixel is -0.1, so YPos 30
				// gives 2.0.
				double DisplayAmplitudeUnitsPerPixel = (m_BottomValue - m_TopValue) / m_Height;
				double BottomValueIn = m_BottomValue - DisplayAmplitudeUnitsPerPixel*m_Height;
				YValue = YPos * DisplayAmplitudeUnitsPerPixel + BottomValueIn;
				Success = true;
			}

			return Success;
		}

		// GetYPosAtYValue function
		/// <summary>
		/// This function returns the pixel position at the passed in
		///	y value (in units of the y-axis).
		/// </summary>
		/// <param name="YValue">The y-axis value.</param>
		/// <param name="YPos">The pixel position on the display.</param>
		/// <retvalue>True if successful.</retvalue>
		public bool GetYPosAtYValue(double YValue, out int YPos)
		{
			int YPosUncorrected;
			return GetYPosAtYValue(YValue, out YPos, out YPosUncorrected);
		}

		public bool GetYPosAtYValue(double YValue, out int YPos, out int YPosUncorrected)
		{
			bool Success = false;
			YPos = 0;
			YPosUncorrected = 0;

			if (m_Height > 0)
			{
				double DisplayAmplitudeUnitsPerPixel = (m_BottomValue - m_TopValue) / m_Height;
				double BottomValueIn = m_BottomValue - DisplayAmplitudeUnitsPerPixel*m_Height;
				// This is the inverse of GetYValueAtYPos, and the int cast truncates. With top 5,
				// bottom -5 and height 100, value 2 gives 30. Value 8 gives -30, which is clamped
				// to 0 while YPosUncorrected keeps -30. The clamp range [0, m_Height] includes the
				// bottom edge.
				YPos = (int)((YValue - BottomValueIn) / DisplayAmplitudeUnitsPerPixel);
				YPosUncorrected = YPos;
				if (YPos < 0)
				{
					YPos = 0;
				}
				if (YPos > m_Height)
				{
					YPos = m_Height;
				}
				Success = true;
			}

			return Success;
		}

		// GetYValueAtXPos function
		/// <summary>
		/// This function returns the y value of the curve at the passed in x pixel position; the y pixel
		///	position is limited to the area that the curve occupies.
		/// </summary>
		/// <param name="XPos">The pixel position where the mouse was clicked in the control.</param>
		/// <param name="YValue">The y-axis value (in units of the y-axis) that matches the passed in XPos.</param>
		/// <retvalue>True if successful.</retvalue>
		public bool GetYValueAtXPos(int XPos, out double YValue)
		{
			bool Success = false;
			int YPos = 0;

			Success = m_CurveHandler.GetYPosAtXPos(XPos, out YPos);

			// The handler's YPos is in control coordinates. It is clamped to the curve's vertical
			// extent before being turned back into a value.
			if (YPos < m_Location.Y)
				YPos = m_Location.Y;

			if (YPos > m_Location.Y + m_Height)
				YPos = m_Location.Y + m_Height;

			YValue = 0;
			if (m_Height > 0)
			{
				double DisplayAmplitudeUnitsPerPixel = (m_BottomValue - m_TopValue) / m_Height;
				double BottomValueIn = m_BottomValue - DisplayAmplitudeUnitsPerPixel*m_Height;
				// The clamped position is made relative using the handler's LocationY, not
				// m_Location.Y.
				YValue = (YPos - m_CurveHandler.LocationY)*DisplayAmplitudeUnitsPerPixel + BottomValueIn;
				Success = true;
			}

			return Success;
		}

		// GetXPosAtXValue function
		/// <summary>
		/// This function returns the pixel position at the passed in x-value.
		/// </summary>
		/// <param name="XValue">The x-value (in units of the x-axis).</param>
		/// <param name="XPos">The pixel position on the display.</param>
		/// <retvalue>True if successful.</retvalue>
		public bool GetXPosAtXValue(double XValue, out int XPos)
		{
			int XPosUncorrected = 0;
			return GetXPosAtXValue(XValue, out XPos, out XPosUncorrected);
		}
		public bool GetXPosAtXValue(double XValue, out int XPos, out int XPosUncorrected)
		{
			bool Success = false;
			// These limits keep XPos within ±30000 however far off screen the value lies.
			int NegativeOverflow = -30000;
			int PositiveOverflow = 30000;
			XPosUncorrected = 0;

			XPos = 0;
			if (m_Width > 0)
			{
				double DisplayAmplitudeUnitsPerPixel = (m_RightValue - m_LeftValue) / m_Width;
				double FirstViewableAmplitudeIn = m_RightValue - DisplayAmplitudeUnitsPerPixel*m_Width;
				// With left 0, right 10 and width 200, value 2 gives 40 and value 5000 gives
				// 100000, which becomes 30000. XPosUncorrected holds the cast without the limit.
				double CalculatedXPos = (XValue - FirstViewableAmplitudeIn) / DisplayAmplitudeUnitsPerPixel;
				XPosUncorrected = (int)CalculatedXPos;
				if ((CalculatedXPos > NegativeOverflow) && (CalculatedXPos < PositiveOverflow))
				{
					XPos = (int)CalculatedXPos;
				}
				else if (CalculatedXPos < NegativeOverflow)
				{
					XPos = NegativeOverflow;
				}
				else
				{
					XPos = PositiveOverflow;
				}
				Success = true;
			}

			return Success;
		}

		// IsPointInDrawArea function
		/// <summary>
		/// This function is for testing whether a point (specified in pixel coordinates) is contained
		///	within the curves drawing area.
		/// </summary>
		/// <param name="X">The X pixel position.</param>
		/// <param name="Y">The Y pixel position.</param>
		/// <retvalue>True if the point is within the drawing area.</retvalue>
		public bool IsPointInDrawArea(int X, int Y)
		{
			bool Success = false;
			// Both edges are inclusive, so the hit area is Width+1 by Height+1 pixels.
			if (X >= m_Location.X && X <= m_Location.X + m_Width
				&& Y >= m_Location.Y && Y <= m_Location.Y + m_Height)
			{
				Success = true;
			}

			return Success;
		}


		// IsPointNearCurve function
		/// <summary>
		/// This function is for testing whether a point is within the vicinity of the curve.
		///	This function allows for selecting a curve simply by pointing the mouse near its location.
		/// </summary>
		/// <param name="X">The X pixel position.</param>
		/// <param name="Y">The Y pixel position.</param>
		/// <retvalue>True if the point is near the curve.</retvalue>
		public bool IsPointNearCurve(int X, int Y)
		{
			return m_CurveHandler.IsPointNearCurve(X, Y);
		}

		// IsPointInTitle function
		/// <summary>
		/// This function is for testing whether a point is within the curve title area.
		///	This function allows for selecting a curve simply by pointing the mouse at the title.
		/// </summary>
		/// <param name="X">The X pixel position.</param>
		/// <param name="Y">The Y pixel position.</param>
		/// <retvalue>True if the point is in the title.</retvalue>
		public bool IsPointInTitle(int X, int Y)
		{
			bool Success = false;

			float TempX = X;
			float TempY = Y;
			// The left and top edges are exclusive and the right edge is inclusive. The bottom
			// edge is exclusive.
			if (TempX > m_TitleLocation.X && TempX <= m_TitleLocation.X + m_TitleSize.Width
				&& TempY > m_TitleLocation.Y && TempY < m_TitleLocation.Y + m_TitleSize.Height)
			{
				Success = true;
			}

			return Success;
		}

		// GetMetaControlByID function
		/// <summary>
		/// Used to get the meta control of the curve with the given ID.  If none is found,
		///	the cached axis titles are cleared.
		/// </summary>
		/// <param name="ControlID">The ID of the control.</param>
		/// <retvalue>An IMetaDataControl object, null if the control doesn't exist.</retvalue>
		/// <remarks>The IMetaDataControl are controls that aren't visible to the user, but do have
		///		properties that affect the display of the curve and/or the behavior of a CurveDisplay
		///		which contains this curve.</remarks>
		public IMetaDataControl GetMetaControlByID(int ControlID) 
		{
			IMetaDataControl SearchControl = null;
			
			foreach (IMetaDataControl Control in m_MetaControlList)
			{
				if (Control.ControlID == ControlID)
				{
					SearchControl = Control;
					break;
				}
			}

			// A lookup that finds no control also drops the cached axis titles, so the next
			// GetAxisTitles reads them again.
			if (SearchControl == null)
			{
				// Clear the cached data since we are having problems with this function being
				// responsive to say delete control, then a new data file with different axis is added
				// in the same place.
				m_XShort = null;
				m_XLong = null;
				m_YShort = null;
				m_YLong = null;
			}
			return SearchControl;
		}

		/// <summary>
		/// The handler called when a change of the DataVector ends.
		/// </summary>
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

		/// <summary>
		/// The upper left coordinate of the curve (i.e. how far to the right
		///	and down from the corner of the graph to draw).
		/// </summary>
		public System.Drawing.Point Location
		{
			set
			{
				m_Location = value;
			}
			get
			{
				return m_Location;
			}
		}

		/// <summary>
		/// The width of the bounding rectangle of the curve in pixels.
		/// </summary>
		public int Width
		{
			set
			{
				m_Width = value;
			}
			get
			{
				return m_Width;
			}
		}

		/// <summary>
		/// The height of the bounding rectangle of the curve in pixels.
		/// </summary>
		public int Height
		{
			set
			{
				m_Height = value;
			}
			get
			{
				return m_Height;
			}
		}

		/// <summary>
		/// The upper left coordinate of the curve title.
		/// </summary>
		public PointF TitleLocation
		{
			set
			{
				m_TitleLocation = value;
			}
			get
			{
				return m_TitleLocation;
			}
		}

		/// <summary>
		/// The size of the curve title.
		/// </summary>
		public SizeF TitleSize
		{
			set
			{
				m_TitleSize = value;
			}
			get
			{
				return m_TitleSize;
			}
		}

		/// <summary>
		/// The list of IMetaDataControl objects of the curve.
		/// </summary>
		public ArrayList MetaControlList
		{
			get
			{
				return m_MetaControlList;
			}
		}


		/// <summary>
		/// The parent will create an object which contains information for the 
		///	curve.YAxisInfo so it knows how to update itself when the y ScaleChangeHandler
		///	needs to get updated information.
		/// </summary>
		public IAxisUpdateInformation YAxisInfo
		{
			set
			{
				m_YAxisInfo = value;
			}
			get
			{
				return m_YAxisInfo;
			}
		}

		/// <summary>
		/// The thickness of the curve line.
		///	Make sure to MakeNewImage after
		///	changing this variable for right results.
		/// </summary>
		public float LineThickness
		{
			set
			{
				// The thickness is held by the image handler and only takes effect at the next
				// MakeNewImage.
				m_CurveHandler.LineThickness = value;
			}
			get
			{
				return m_CurveHandler.LineThickness;
			}
		}

		/// <summary>
		/// The color for the curve.
		/// </summary>
		public Color CurveColor
		{
			set
			{
				m_CurveColor = value;
				// The fade is reapplied so the alpha always follows DrawFaded, whatever alpha the
				// new color carried.
				FadeTheCurrentColor();
			}
			get
			{
				return m_CurveColor;
			}
		}

		/// <summary>
		/// The color for the curve if selected.
		/// </summary>
		public Color SelectedColor
		{
			set
			{
				m_SelectedColor = value;
			}
			get
			{
				return m_SelectedColor;
			}
		}

		/// <summary>
		/// If true, the curve drawn in the display will
		///	be drawn with the SelectedColor.
		/// </summary>
		public bool Selected
		{
			set
			{
				m_Selected = value;
				// The data holder's select state is pushed only when Selected is set. A holder
				// assigned later is not brought into line.
				if (m_DataHolder != null)
				{
					if (m_Selected)
						m_DataHolder.SelectState = DataSelectType.Selected;
					else
						m_DataHolder.SelectState = DataSelectType.Deselected;
				}
			}
			get
			{
				return m_Selected;
			}
		}

		/// <summary>
		/// Properties to speed up curve drawing for complex curves.
		/// </summary>
		public bool DrawReversible
		{
			set
			{
				m_CurveHandler.DrawReversible = value;
			}
			get
			{
				return m_CurveHandler.DrawReversible;
			}
		}


		/// <summary>
		/// Used to fade the color of the curve.
		/// </summary>
		public bool DrawFaded
		{
			set
			{
				m_DrawFaded = value;
				// Changing DrawFaded reapplies the alpha to the stored curve color right away.
				this.FadeTheCurrentColor();
			}
			get
			{
				return m_DrawFaded;
			}
		}

		/// <summary>
		/// If true, the data in this curve is not settable.
		/// </summary>
		public bool Locked
		{
			set 
			{
				// Only stored here; nothing shown in this class reads it.
				m_Locked = value;
			}
			get
			{
				return m_Locked;
			}
		}

		/// <summary>
		/// If true, the curve will not be drawn.
		/// </summary>
		public bool Hidden
		{
			set 
			{
				// Draw does not read Hidden, so callers must skip hidden curves themselves.
				m_Hidden = value;
			}
			get
			{
				return m_Hidden;
			}
		}

		public bool PeaksUp
		{
			get
			{
				// Without an amplitude axis the curve reports peaks up. The setter ignores its
				// value.
				if (this.m_YSample == null)
					return true;
				return m_YSample.PeaksUp;
			}
			set
			{

			}
		}

		public Dictionary<AxisTypes, IScaleRange> ScaleRanges
		{
			set
			{
				this.m_ScaleRanges = value;
			}
			get
			{
				return this.m_ScaleRanges;
			}
		}


		private void ValidateRange(ref double Top, ref double Bottom)
		{
			// Without scale ranges, or without an entry for this y axis unit, top and bottom stay
			// as they are.
			if (m_YSample != null && m_ScaleRanges != null)
			{
				IScaleRange tmpRange = null;
				if (m_ScaleRanges.TryGetValue((AxisTypes)m_YSample.AxisUnit, out tmpRange))
				{
					tmpRange.ValidateRange(ref Top, ref Bottom);
				}
			}
		}


		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion


	}
}
