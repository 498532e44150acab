/*
 * Draws one or more axes side by side or stacked in a Windows Forms control, and includes a
 * designer for that control and a factory that supplies the axis drawing objects. Each stack's
 * titles, First/Last range and axis object live in m_AxisList, which the shown code never lets
 * drop below one entry, so the single-value properties can always use index 0. Painting goes
 * through DrawAxis, which splits the control's area into stack slots and calls
 * GetAndFillAxisObjectX or GetAndFillAxisObjectY to create or reuse each stack's axis object, copy
 * the control's settings onto it and let it draw itself. Nothing is drawn until an IAxisFactory is
 * assigned; AxisFactory loads display plugins and hands out copies of the first plugin matching
 * the requested style. AxisControlDesigner clears the control's AxisFactory property when that
 * factory component is deleted from the design surface.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using DisplayInterfaces;


namespace Display2DControls
{
	/// <summary>
	/// Summary description for AxisControl.
	/// </summary>
	[Designer(typeof(AxisControlDesigner))]
	public class AxisControl : System.Windows.Forms.UserControl, IAxisControl, IAxisInterfaceSize, IAxisSigDigits
	{
		#region Private Variables
		/// <summary>
		/// Source of the axis objects for every stack; while it is null DrawAxis draws nothing at
		/// all.
		/// </summary>
		private IAxisFactory m_AxisFactory;
		/// <summary>
		/// One entry per stack, in drawing order (top to bottom or left to right). Entry 0 backs
		/// AxisTitleLong, AxisTitleShort, First and Last, and seeds new stacks in the StackCount
		/// setter.
		/// </summary>
		private List<IAxisUpdateInformation> m_AxisList = new List<IAxisUpdateInformation>();

		/// <summary>
		/// Gap in pixels between neighbouring stacks, filled with BackColor by DrawAxis.
		/// </summary>
		private int m_StackDividerSize = 3;
		/// <summary>
		/// Records the last value given to StackCount; DrawAxis lays out by m_AxisList.Count
		/// instead.
		/// </summary>
		private int m_StackCount = 1;
		/// <summary>
		/// Vertical and RightVertical select the column layout in DrawAxis, Horizontal the row
		/// layout; SigDigits only acts when this is Horizontal.
		/// </summary>
		private DisplayAxisTypes m_AxisType = DisplayAxisTypes.Horizontal;
        /// <summary>
        /// Style asked of the factory; an axis object whose Style no longer matches is replaced on
        /// the next paint.
        /// </summary>
        private DisplayAxisStyles m_AxisStyle = DisplayAxisStyles.Linear;

		private bool m_ShowAxisTitle = true;
		private bool m_ShowAxisValues = true;
		private bool m_ShowMinorTics = true;
		private bool m_ShowMajorTics = true;
		private int m_MinorTicHeight = 1;
		private int m_MajorTicHeight = 1;
		private float m_TicWidth = 1;
		private int m_BarWidth = 1;

		/// <summary>
		/// The left and right margins shape the horizontal stack widths in DrawAxis; all four are
		/// also copied onto each axis object.
		/// </summary>
		private int m_LeftMargin;
		private int m_RightMargin;
		private int m_TopMargin;
		private int m_BottomMargin;

		private Color m_TextColor = Color.Black;
		private Color m_TicColor = Color.Black;
		private Color m_AxisColor = Color.Black;

        /// <summary>
        /// Sample text handed to axis objects that implement IAxisInterfaceSize.
        /// </summary>
        private string m_MaximumSizeText = "10000.00";

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructors, Dispose

        public AxisControl()
		{
			InitializeComponent();

            // UserPaint with Opaque means the control paints no background of its own; DrawAxis
            // and the axis objects cover the area. AllPaintingInWmPaint with DoubleBuffer reduces
            // flicker, and ResizeRedraw repaints after every resize so stack sizes are recomputed.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // Seeds the required first stack with placeholder titles and a 0 to 100 range so the
            // index-0 properties and the design-time preview have data before any update arrives.
            IAxisUpdateInformation tmpInfo = new DisplayBaseItems.AxisUpdateInformation();
            tmpInfo.AxisTitleShort = "Short";
            tmpInfo.AxisTitleLong = "Long";
            tmpInfo.First = 0;
            tmpInfo.Last = 100;

            m_AxisList.Add(tmpInfo);
		}

        #endregion

        #region IAxisControl Members

        /// <summary>
        /// Draws onto a caller's Graphics offset by the control's Location, so the axis lands where
        /// the control sits on that surface; OnPaint instead draws at the origin of the control's
        /// own surface.
        /// </summary>
        public void Draw(Graphics gfx)
        {
            DrawAxis(gfx, Location.X, Location.Y);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            DrawAxis(pe.Graphics, 0, 0);
        }

        /// <summary>
        /// Perform the drawing
        /// </summary>
        /// <param name="Grafx">Graphics object to draw on</param>
        private void DrawAxis(Graphics Grafx, int XPosBase, int YPosBase)
        {
            // The list size, not m_StackCount, decides how many slots are laid out.
            int StackCount = m_AxisList.Count;
            // Fills the divider strips; disposed at the end of the method whatever branch runs.
            Brush backGroundBrush = new SolidBrush(BackColor);

            // Axis types other than the three handled below draw nothing.
            if (StackCount > 0 && m_AxisFactory != null)
            {
                if (m_AxisType == DisplayAxisTypes.Vertical || m_AxisType == DisplayAxisTypes.RightVertical) //We are Drawn vertically.
                {
                    IAxisInterface tmpAxisObject = null;
                    Pen backGroundPen = new Pen(m_TextColor);
                    // Integer division gives every stack but the last the same height, and the
                    // last stack takes the remainder. Example: Height 100, 3 stacks, divider 3:
                    // (100 - 6) / 3 = 31, and the last stack gets 100 - (31 + 3) * 2 = 32, so 31 +
                    // 3 + 31 + 3 + 32 = 100.
                    int CalcedAxisHeight = (Height - ((StackCount - 1) * m_StackDividerSize)) / StackCount;
                    int LastAxisHeight = Height - ((CalcedAxisHeight + m_StackDividerSize) * (StackCount - 1));

                    int currentYPos = YPosBase;

                    for (int iStack = 0; iStack < StackCount; iStack++)
                    {
                        // Only the final stack gets LastAxisHeight so the stacks exactly fill the
                        // control.
                        if (iStack < StackCount - 1)
                            tmpAxisObject = GetAndFillAxisObjectY(iStack, XPosBase, currentYPos, CalcedAxisHeight);
                        else
                            tmpAxisObject = GetAndFillAxisObjectY(iStack, XPosBase, currentYPos, LastAxisHeight);

                        if (tmpAxisObject != null)
                        {
                            tmpAxisObject.Draw(Grafx);

                            // The slot advance uses CalcedAxisHeight; after the last stack nothing
                            // else is placed, so its larger height does not matter here.
                            currentYPos += CalcedAxisHeight;
                            if (iStack < StackCount - 1)
                            {
                                // Divider strip across the full width below the stack just drawn,
                                // skipped after the last stack.
                                Grafx.FillRectangle(backGroundBrush, XPosBase, currentYPos, Width, m_StackDividerSize);
                                // Continues a one-pixel line at the right edge through the divider
                                // in the text colour, so the column edge is unbroken between
                                // stacks.
                                Grafx.DrawLine(backGroundPen, Width - 1, currentYPos, Width - 1, currentYPos + m_StackDividerSize);
                            }
                        }
                        // Steps past the divider whether or not an axis object was available for
                        // this slot.
                        currentYPos += m_StackDividerSize;
                    }
                    backGroundPen.Dispose();

                }
                else if (m_AxisType == DisplayAxisTypes.Horizontal)//We are drawn Horizantally
                {
                    IAxisInterface tmpAxisObject = null;

                    Pen backGroundPen = new Pen(m_TextColor);
                    // Margins are removed before sharing out the width, then added back to the
                    // outer stacks below. Example: Width 200, margins 10 and 10, 2 stacks, divider
                    // 3: (200 - 20 - 3) / 2 = 88 and the last width is 200 - 20 - 91 = 89.
                    int CalcedAxisWidth = (Width - m_LeftMargin - m_RightMargin - ((StackCount - 1) * m_StackDividerSize)) / StackCount;
                    int LastAxisWidth = Width - m_LeftMargin - m_RightMargin - ((CalcedAxisWidth + m_StackDividerSize) * (StackCount - 1));

                    int currentXPos = XPosBase;

                    for (int iStack = 0; iStack < StackCount; iStack++)
                    {
                        // Only the final stack gets LastAxisWidth, which absorbs the rounding
                        // remainder.
                        if (iStack < StackCount - 1)
                            tmpAxisObject = GetAndFillAxisObjectX(iStack, currentXPos, YPosBase, CalcedAxisWidth);
                        else
                            tmpAxisObject = GetAndFillAxisObjectX(iStack, currentXPos, YPosBase, LastAxisWidth);

                        if (tmpAxisObject != null)
                        {
                            // Only the outermost stacks carry the control's margins, and their
                            // Width grows by the margin so the plotting width stays as computed.
                            // Continuing the example: the first stack becomes 88 + 10 = 98 wide,
                            // the last 89 + 10 = 99, and 98 + 3 + 99 = 200.
                            if (iStack == 0)
                            {
                                tmpAxisObject.LeftMargin = m_LeftMargin;
                                tmpAxisObject.Width += m_LeftMargin;
                                // With a single stack it is both first and last, so it carries
                                // both margins.
                                if (StackCount == 1)
                                {
                                    tmpAxisObject.RightMargin = m_RightMargin;
                                    tmpAxisObject.Width += m_RightMargin;
                                }
                                else
                                    tmpAxisObject.RightMargin = 0;
                            }
                            else if (iStack < StackCount - 1)
                            {
                                // Inner stacks sit between dividers and get no margins, overriding
                                // the values GetAndFillAxisObjectX copied in.
                                tmpAxisObject.LeftMargin = 0;
                                tmpAxisObject.RightMargin = 0;
                            }
                            else
                            {
                                tmpAxisObject.LeftMargin = 0;
                                tmpAxisObject.RightMargin = m_RightMargin;
                                tmpAxisObject.Width += m_RightMargin;
                            }

                            tmpAxisObject.Draw(Grafx);

                            // Advances by the axis object's Width after the margin adjustment, so
                            // the next divider starts right after any left margin that was added.
                            currentXPos += tmpAxisObject.Width;
                            if (iStack < StackCount - 1)
                            {
                                // Divider strip over the full height to the right of the stack
                                // just drawn.
                                Grafx.FillRectangle(backGroundBrush, currentXPos, YPosBase, m_StackDividerSize, Height);
                                // One-pixel line along the top edge across the divider in the text
                                // colour, joining the axis lines of neighbouring stacks.
                                Grafx.DrawLine(backGroundPen, currentXPos, YPosBase, currentXPos + m_StackDividerSize, YPosBase);
                            }
                        }
                        currentXPos += m_StackDividerSize;
                    }
                    backGroundPen.Dispose();
                }
            }
            backGroundBrush.Dispose();
        }

        #region DESIGNER

        /// <summary>
        /// Reads and writes stack 0 only; Localizable lets the designer store a value per culture.
        /// </summary>
        [Localizable(true)]
        public string AxisTitleLong
        {
            get
            {
                return m_AxisList[0].AxisTitleLong;
            }
            set
            {
                m_AxisList[0].AxisTitleLong = value;
                UpdateParameters();
            }
        }

        [Localizable(true)]
        public string AxisTitleShort
        {
            get
            {
                return m_AxisList[0].AxisTitleShort;
            }
            set
            {
                m_AxisList[0].AxisTitleShort = value;
                UpdateParameters();
            }
        }

        /// <summary>
        /// Handles the Update event
        /// </summary>
        /// <param name="AxisList">Axis information for each stack</param>
        /// <param name="StackDividerSize">Size of the divider between stacks</param>
        public void AxisUpdateHandler(ArrayList AxisList, int StackDividerSize)
        {
            if (AxisList.Count > 0)
            {
                IAxisUpdateInformation TmpInfo = null;

                // Removing from the front keeps the last entries; their contents are overwritten
                // by CopyTo below anyway.
                while (m_AxisList.Count > AxisList.Count)
                    m_AxisList.RemoveAt(0);

                while (m_AxisList.Count < AxisList.Count)
                {
                    TmpInfo = new DisplayBaseItems.AxisUpdateInformation();
                    m_AxisList.Add(TmpInfo);
                }

                int Index = 0;
                foreach (DisplayBaseItems.AxisUpdateInformation ti in AxisList)
                {
                    TmpInfo = m_AxisList[Index];
                    ti.CopyTo(TmpInfo);
                    Index++;
                }
            }
            else
            {
                while (m_AxisList.Count > 1)
                {
                    m_AxisList.RemoveAt(0);
                }
            }

            // Unlike the property setters, this always schedules a repaint, in design mode or not.
            m_StackDividerSize = StackDividerSize;
            Invalidate();
        }

        /// <summary>
        /// Range start of stack 0; Last is its range end. GetAndFillAxisObjectX widens a nearly
        /// empty range only on the axis object's copy, never here.
        /// </summary>
        public double First
		{
			get
			{
				return m_AxisList[0].First;
			}
			set
			{
				m_AxisList[0].First = value;
                UpdateParameters();
			}
		}

		public double Last
		{
			get
			{
				return m_AxisList[0].Last;
			}
			set
			{
				m_AxisList[0].Last = value;
                UpdateParameters();
            }
		}

        /// <summary>
        /// Refresh repaints at once instead of waiting for the next paint message.
        /// </summary>
        public void RefreshAxis()
        {
            Refresh();
        }

        /// <summary>
        /// Setting null stops all drawing; AxisControlDesigner sets it to null when the factory
        /// component is removed.
        /// </summary>
        public virtual IAxisFactory AxisFactory
        {
            get
            {
                return m_AxisFactory;
            }
            set
            {
                m_AxisFactory = value;
                UpdateParameters();
            }
        }
        
        public DisplayAxisTypes AxisType
        {
            get
            {
                return m_AxisType;
            }
            set
            {
                m_AxisType = value;
                UpdateParameters();
            }
        }

        /// <summary>
        /// Changing the style makes GetAndFillAxisObjectX/Y discard axis objects of another style
        /// on the next paint and request new ones from the factory.
        /// </summary>
        public DisplayAxisStyles AxisStyle
        {
            get
            {
                return m_AxisStyle;
            }
            set
            {
                m_AxisStyle = value;
                UpdateParameters();
            }
        }
        
        /// <summary>
        /// Like every plain setter below, this stores the value and calls UpdateParameters, which
        /// repaints only in design mode; at run time the new value reaches the axis objects only on
        /// the next paint, so callers should Invalidate or call RefreshAxis.
        /// </summary>
        public bool ShowAxisTitle
        {
            get
            {
                return m_ShowAxisTitle;
            }
            set
            {
                m_ShowAxisTitle = value;
                UpdateParameters();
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
                UpdateParameters();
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
                UpdateParameters();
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
                UpdateParameters();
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
                UpdateParameters();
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
                UpdateParameters();
            }
        }
        
        public float TicWidth
        {
            get
            {
                return m_TicWidth;
            }
            set
            {
                m_TicWidth = value;
                UpdateParameters();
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
                UpdateParameters();
            }
        }
        
        /// <summary>
        /// In the horizontal layout this and RightMargin also decide the stack widths in DrawAxis.
        /// </summary>
        public int LeftMargin
        {
            get
            {
                return m_LeftMargin;
            }
            set
            {
                m_LeftMargin = value;
                UpdateParameters();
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
                UpdateParameters();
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
                UpdateParameters();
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
                UpdateParameters();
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
                UpdateParameters();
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
                m_TicColor = value;
                UpdateParameters();
            }
        }
        
        public Color AxisColor
        {
            get
            {
                return m_AxisColor;
            }
            set
            {
                m_AxisColor = value;
                UpdateParameters();
            }
        }

        /// <summary>
        /// Read by DrawAxis on the next paint to size the gaps between stacks.
        /// </summary>
        public int StackDividerSize
        {
            get
            {
                return m_StackDividerSize;
            }
            set
            {
                m_StackDividerSize = value;
                UpdateParameters();
            }
        }
        
        /// <summary>
        /// The setter clamps to at least one, trims entries from the front, then appends copies of
        /// entry 0 so new stacks inherit its titles and range. Example: going from 3 to 1 keeps the
        /// old third entry; going from 1 to 3 adds two clones of the remaining entry.
        /// </summary>
        public int StackCount
        {
            get
            {
                return m_StackCount;
            }
            set
            {
                m_StackCount = value;
                IAxisUpdateInformation TmpInfo = null;
                IAxisUpdateInformation TmpInfo2 = null;

                if (m_StackCount < 1)
                    m_StackCount = 1;

                while (m_AxisList.Count > m_StackCount)
                    m_AxisList.RemoveAt(0);
                
                // Safe because the list is never empty at this point.
                TmpInfo2 = m_AxisList[0];

                while (m_AxisList.Count < m_StackCount)
                {
                    TmpInfo2.CloneTo(out TmpInfo);
                    m_AxisList.Add(TmpInfo);
                }
                UpdateParameters();
            }
        }

        /// <summary>
        /// Describes how much (in pixels) memory should be reserved for the text used
        /// </summary>
        public string MaximumSizeText
        {
            get
            {
                return m_MaximumSizeText;
            }
            set
            {
                m_MaximumSizeText = value;
                foreach(IAxisUpdateInformation iaui in m_AxisList)
                {
                    if(iaui.AxisObject is IAxisInterfaceSize)
                        (iaui.AxisObject as IAxisInterfaceSize).MaximumSizeText = m_MaximumSizeText;
                }
            }
        }

        /// <summary>
        /// Measures through stack 0's axis object, creating it from the factory if needed, after
        /// copying the control's look settings (not size, titles or range) onto it. Returns the
        /// axis object's own answer, or false with both sizes 0 when there is no factory or the
        /// factory returns no object.
        /// </summary>
        public bool GetMinimumSize(out int MinimumWidth, out int MinimumHeight)
        {
            bool FoundText = false;
            
            // Needed because the axis object measures text; disposed before returning on every
            // path.
            Graphics Grafx = this.CreateGraphics();
            MinimumWidth = 0;
            MinimumHeight = 0;

            if (m_AxisFactory != null && m_AxisList.Count >= 1)
            {
                IAxisUpdateInformation tmpAxisUpdate = m_AxisList[0];

                if (tmpAxisUpdate != null)
                {
                    // Unlike the draw path, this does not check an existing object's Style, so an
                    // object of an older style can still be used for measuring.
                    if (tmpAxisUpdate.AxisObject == null)
                        tmpAxisUpdate.AxisObject = m_AxisFactory.GetAxisObject(m_AxisStyle) as IAxisInterface;

                    if (tmpAxisUpdate.AxisObject != null)
                    {
                        if (tmpAxisUpdate.AxisObject is IAxisInterfaceSize)
                            (tmpAxisUpdate.AxisObject as IAxisInterfaceSize).MaximumSizeText = m_MaximumSizeText;

                        tmpAxisUpdate.AxisObject.AxisType = m_AxisType;
                        tmpAxisUpdate.AxisObject.AxisFont = this.Font;

                        tmpAxisUpdate.AxisObject.ShowAxisTitle = m_ShowAxisTitle;
                        tmpAxisUpdate.AxisObject.ShowAxisValues = m_ShowAxisValues;
                        tmpAxisUpdate.AxisObject.ShowMinorTics = m_ShowMinorTics;
                        tmpAxisUpdate.AxisObject.ShowMajorTics = m_ShowMajorTics;
                        tmpAxisUpdate.AxisObject.MinorTicHeight = m_MinorTicHeight;
                        tmpAxisUpdate.AxisObject.MajorTicHeight = m_MajorTicHeight;
                        tmpAxisUpdate.AxisObject.TicWidth = m_TicWidth;
                        tmpAxisUpdate.AxisObject.BarWidth = m_BarWidth;

                        tmpAxisUpdate.AxisObject.TextColor = m_TextColor;
                        tmpAxisUpdate.AxisObject.TicColor = m_TicColor;
                        tmpAxisUpdate.AxisObject.AxisColor = m_AxisColor;
                        FoundText = tmpAxisUpdate.AxisObject.GetMinimumSize(Grafx, out MinimumWidth, out MinimumHeight);
                    }
                }
            }

            if (Grafx != null)
                Grafx.Dispose();

            return (FoundText);
        }
        #endregion

        /// <summary>
        /// Gets the appropriate axis object and fills its info Assumes the grafx object to have its already been
        /// filled at this point.
        /// </summary>
        /// <param name="Index">Graph structure to fill.</param>
        /// <param name="XPos">XPos to draw at</param>
        /// <param name="YPos">YPos to draw at</param>
        /// <param name="AxisHeight">Height of the axis stack area</param>
        private IAxisInterface GetAndFillAxisObjectY(int Index, int XPos, int YPos, int AxisHeight)
        {
            IAxisUpdateInformation tmpAxisUpdate = m_AxisList[Index];
            if (tmpAxisUpdate != null)
            {
                // An object of another style is dropped so the factory call below replaces it.
                if (tmpAxisUpdate.AxisObject != null && tmpAxisUpdate.AxisObject.Style != m_AxisStyle)
                    tmpAxisUpdate.AxisObject = null;

                if (tmpAxisUpdate.AxisObject == null)
                    tmpAxisUpdate.AxisObject = m_AxisFactory.GetAxisObject(m_AxisStyle) as IAxisInterface;

                if (tmpAxisUpdate.AxisObject != null)
                {
                    tmpAxisUpdate.AxisObject.Height = AxisHeight;
                    tmpAxisUpdate.AxisObject.AxisFont = Font;
                    tmpAxisUpdate.AxisObject.BackgroundColor = BackColor;
                    tmpAxisUpdate.AxisObject.Width = Width;
                    // Location is in the target Graphics' coordinates, offset by the base passed
                    // to DrawAxis.
                    tmpAxisUpdate.AxisObject.Location = new Point(XPos, YPos);
                    tmpAxisUpdate.AxisObject.AxisTitleLong = tmpAxisUpdate.AxisTitleLong;
                    tmpAxisUpdate.AxisObject.AxisTitleShort = tmpAxisUpdate.AxisTitleShort;
                    tmpAxisUpdate.AxisObject.First = tmpAxisUpdate.First;
                    tmpAxisUpdate.AxisObject.Last = tmpAxisUpdate.Last;
                    tmpAxisUpdate.AxisObject.AxisType = m_AxisType;
                    tmpAxisUpdate.AxisObject.ShowAxisTitle = m_ShowAxisTitle;
                    tmpAxisUpdate.AxisObject.ShowAxisValues = m_ShowAxisValues;
                    tmpAxisUpdate.AxisObject.ShowMinorTics = m_ShowMinorTics;
                    tmpAxisUpdate.AxisObject.ShowMajorTics = m_ShowMajorTics;
                    tmpAxisUpdate.AxisObject.MinorTicHeight = m_MinorTicHeight;
                    tmpAxisUpdate.AxisObject.MajorTicHeight = m_MajorTicHeight;
                    tmpAxisUpdate.AxisObject.TicWidth = m_TicWidth;
                    tmpAxisUpdate.AxisObject.BarWidth = m_BarWidth;
                    tmpAxisUpdate.AxisObject.LeftMargin = m_LeftMargin;
                    tmpAxisUpdate.AxisObject.RightMargin = m_RightMargin;
                    tmpAxisUpdate.AxisObject.TopMargin = m_TopMargin;
                    tmpAxisUpdate.AxisObject.BottomMargin = m_BottomMargin;
                    tmpAxisUpdate.AxisObject.TextColor = m_TextColor;
                    tmpAxisUpdate.AxisObject.TicColor = m_TicColor;
                    tmpAxisUpdate.AxisObject.AxisColor = m_AxisColor;
                    if (tmpAxisUpdate.AxisObject is IAxisInterfaceSize)
                        (tmpAxisUpdate.AxisObject as IAxisInterfaceSize).MaximumSizeText = m_MaximumSizeText;
                }
            }

            return (tmpAxisUpdate.AxisObject);
        }

        /// <summary>
        /// Gets the appropriate axis object and fills its info Assumes the grafx object to have its already been
        /// filled at this point.
        /// </summary>
        /// <param name="Index">Graph structure to fill.</param>
        /// <param name="XPos">XPos to draw at</param>
        /// <param name="YPos">YPos to draw at</param>
        /// <param name="AxisWidth">Width of the axis stack area</param>
        private IAxisInterface GetAndFillAxisObjectX(int Index, int XPos, int YPos, int AxisWidth)
        {
            IAxisUpdateInformation tmpAxisUpdate = m_AxisList[Index];
            if (tmpAxisUpdate != null)
            {
                if (tmpAxisUpdate.AxisObject != null && tmpAxisUpdate.AxisObject.Style != m_AxisStyle)
                    tmpAxisUpdate.AxisObject = null;

                if (tmpAxisUpdate.AxisObject == null)
                    tmpAxisUpdate.AxisObject = m_AxisFactory.GetAxisObject(m_AxisStyle) as IAxisInterface;

                if (tmpAxisUpdate.AxisObject != null)
                {
                    tmpAxisUpdate.AxisObject.Width = AxisWidth;
                    tmpAxisUpdate.AxisObject.AxisFont = Font;
                    tmpAxisUpdate.AxisObject.BackgroundColor = BackColor;
                    tmpAxisUpdate.AxisObject.Height = Height;
                    tmpAxisUpdate.AxisObject.Location = new Point(XPos, YPos);
                    tmpAxisUpdate.AxisObject.AxisTitleLong = tmpAxisUpdate.AxisTitleLong;
                    tmpAxisUpdate.AxisObject.AxisTitleShort = tmpAxisUpdate.AxisTitleShort;
                    tmpAxisUpdate.AxisObject.First = tmpAxisUpdate.First;
                    tmpAxisUpdate.AxisObject.Last = tmpAxisUpdate.Last;
                    // When First and Last differ by at most 1e-10 the axis would have no span, so
                    // the axis object's copy is widened by 1% of |First| on each side, or by 1
                    // when First is 0. Example: 50 and 50 become 49.5 and 50.5; 0 and 0 become -1
                    // and 1. The stored entry keeps its values.
                    if (tmpAxisUpdate.AxisObject.First - tmpAxisUpdate.AxisObject.Last <= 0.0000000001 && tmpAxisUpdate.AxisObject.First - tmpAxisUpdate.AxisObject.Last >= -0.0000000001)
                    {
                        double Delta = Math.Abs(tmpAxisUpdate.AxisObject.First / 100);
                        if (Delta == 0)
                            Delta = 1;
						tmpAxisUpdate.AxisObject.First -= Delta;
						tmpAxisUpdate.AxisObject.Last += Delta;
					}

                    tmpAxisUpdate.AxisObject.AxisType = m_AxisType;
                    tmpAxisUpdate.AxisObject.ShowAxisTitle = m_ShowAxisTitle;
                    tmpAxisUpdate.AxisObject.ShowAxisValues = m_ShowAxisValues;
                    tmpAxisUpdate.AxisObject.ShowMinorTics = m_ShowMinorTics;
                    tmpAxisUpdate.AxisObject.ShowMajorTics = m_ShowMajorTics;
                    tmpAxisUpdate.AxisObject.MinorTicHeight = m_MinorTicHeight;
                    tmpAxisUpdate.AxisObject.MajorTicHeight = m_MajorTicHeight;
                    tmpAxisUpdate.AxisObject.TicWidth = m_TicWidth;
                    tmpAxisUpdate.AxisObject.BarWidth = m_BarWidth;
                    tmpAxisUpdate.AxisObject.LeftMargin = m_LeftMargin;
                    tmpAxisUpdate.AxisObject.RightMargin = m_RightMargin;
                    tmpAxisUpdate.AxisObject.TopMargin = m_TopMargin;
                    tmpAxisUpdate.AxisObject.BottomMargin = m_BottomMargin;
                    tmpAxisUpdate.AxisObject.TextColor = m_TextColor;
                    tmpAxisUpdate.AxisObject.TicColor = m_TicColor;
                    tmpAxisUpdate.AxisObject.AxisColor = m_AxisColor;
                    if (tmpAxisUpdate.AxisObject is IAxisInterfaceSize)
                        (tmpAxisUpdate.AxisObject as IAxisInterfaceSize).MaximumSizeText = m_MaximumSizeText;
                }
            }

            return (tmpAxisUpdate.AxisObject);
        }

        /// <summary>
        /// Helper function that causes the display to update if we are in design mode
        /// </summary>
        private void UpdateParameters()
        {
            if (DesignMode == true)
                Refresh();
        }

        #region IDisplaySigDigits Members

        /// <summary>
        /// The getter reports stack 0's digits and returns -1 when the type is not Horizontal, no
        /// axis object exists yet or it lacks IAxisSigDigits. The setter applies the value to every
        /// existing horizontal axis object; the control does not keep it, so objects created later,
        /// including replacements after a style change, do not receive it.
        /// </summary>
        public int SigDigits
        {
            get
            {
                int tmpSigDigits = -1;

                if (m_AxisType == DisplayAxisTypes.Horizontal && m_AxisList.Count > 0)
                {
                    IAxisUpdateInformation tmpAxisUpdate = m_AxisList[0];
                    if (tmpAxisUpdate != null && tmpAxisUpdate.AxisObject != null && tmpAxisUpdate.AxisObject is IAxisSigDigits)
                        tmpSigDigits = (tmpAxisUpdate.AxisObject as IAxisSigDigits).SigDigits;
                }

                return tmpSigDigits;
            }
            set
            {
                if (m_AxisType == DisplayAxisTypes.Horizontal)
                {
                    for (int iIndex = 0; iIndex < m_AxisList.Count; iIndex++)
                    {
                        IAxisUpdateInformation tmpAxisUpdate = m_AxisList[iIndex];
                        if (tmpAxisUpdate != null && tmpAxisUpdate.AxisObject != null && tmpAxisUpdate.AxisObject is IAxisSigDigits)
                            (tmpAxisUpdate.AxisObject as IAxisSigDigits).SigDigits = value;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region IDisposable Members

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            // 
            // AxisControl
            // 

            // This statement prevents the insertion of code that screws up the colors.
            this.AutoScaleMode = AutoScaleMode.None;

        }
        #endregion

    }
    
    #region Designer
    public class AxisControlDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        #region Private Variables
        /// <summary>
        /// The control being designed; set in Initialize and used when the factory component is
        /// removed.
        /// </summary>
        AxisControl		        m_AxisControl;
        /// <summary>
        /// Created empty on first use by Verbs.
        /// </summary>
        private System.ComponentModel.Design.DesignerVerbCollection verbs = null;
        #endregion

        #region Constructors, Dispose

        public AxisControlDesigner()
        {
        }

        #endregion
        
        #region Overrides
        /// <summary>
        /// Handle the default action
        /// </summary>
        public override void DoDefaultAction()
        {
        }

        /// <summary>
        /// Initialize the componenet
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(IComponent component)
        {
            // Make sure we are attached to a AxisControl component
            m_AxisControl = component as AxisControl;
            // For any other component, an error is shown and base.Initialize is not called.
            if (m_AxisControl == null) 
            {
                DisplayError(new ArgumentException("Tried to use the AxisControlDesigner with a class that does not inherit from AxisControl.", "component"));
                return;
            }
            base.Initialize (component);

            // get the change service
            IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

            // add event handlers if one is available
            if (changeService != null) 
            {
		        // Lets the designer notice when the factory assigned to the control is deleted, so
		        // the control does not keep a reference to a removed component.
		        changeService.ComponentRemoved += new ComponentEventHandler(ComponentRemoved);
		    }
        }

        /// <summary>
        /// Stop listening to the change service
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                if (changeService != null)
                {
                    // Removing a new delegate instance works because delegates with the same
                    // target and method compare equal.
                    changeService.ComponentRemoved -= new ComponentEventHandler(ComponentRemoved);
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Verbs
        /// <summary>
        /// An empty collection, so the designer adds no extra commands.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (verbs == null) 
                {
                    verbs = new DesignerVerbCollection();
                }

                return verbs;
            }
        }
        #endregion

        #region ComponentEvents
        /// <summary>
        /// Detach the axis factory when it is removed from the designer
        /// </summary>
        private void ComponentRemoved(object sender, ComponentEventArgs cea)
        {
            // Only the removal of the factory currently assigned to this control matters.
            if (cea.Component == m_AxisControl.AxisFactory)
            {
                // Announcing the change before and after clearing the property lets the design
                // environment record it, so serialized code and undo both see AxisFactory become
                // null.
                RaiseComponentChanging(TypeDescriptor.GetProperties(Control)["AxisFactory"]);
                m_AxisControl.AxisFactory = null;

                RaiseComponentChanged(TypeDescriptor.GetProperties(Control)["AxisFactory"], cea.Component, null);
            }
        }
        #endregion
    }
    #endregion

    #region AxisFactory
    /// <summary>
    /// Factory for producing the axis display object
    /// </summary>
    public class AxisFactory : System.ComponentModel.Component, IAxisFactory
    {
        /// <summary>
        /// Registry of display objects, filled from plugin files and then topped up with the
        /// built-in axes.
        /// </summary>
        private DisplayBaseItems.DisplayPluginManager m_DisplayPlugins = new DisplayBaseItems.DisplayPluginManager();
        #region Component Designer generated code

		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AxisFactory()
        {
            InitializeComponent();

            // Plugins in the application's startup folder load first; a built-in axis is added
            // only when no item with its key is present, so a plugin registered under the same key
            // takes its place.
            m_DisplayPlugins.LoadPlugins(Application.StartupPath);

            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.LinearAxis"))
            {
                object TmpAxis = new LinearAxis();
                m_DisplayPlugins.AddPlugin(TmpAxis);
            }

			if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.LogAxis"))
			{
				object TmpAxis = new LogAxis();
				m_DisplayPlugins.AddPlugin(TmpAxis);
			}
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Container">Container this factory sits on</param>
        public AxisFactory(System.ComponentModel.IContainer Container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            Container.Add(this);
            // Same setup as the parameterless constructor, after registering this factory with the
            // container.
            InitializeComponent();

            m_DisplayPlugins.LoadPlugins(Application.StartupPath);

            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.LinearAxis"))
            {
                object TmpAxis = new LinearAxis();
                m_DisplayPlugins.AddPlugin(TmpAxis);
            }

            if (!m_DisplayPlugins.ItemKeyPresent("Display2DControls.LogAxis"))
            {
                object TmpAxis = new LogAxis();
                m_DisplayPlugins.AddPlugin(TmpAxis);
            }
		}

        #region IAxisFactory Members

        /// <summary>
        /// Searches the registered IAxisInterface items in list order and stops at the first whose
        /// Style matches. Returns null when none matches; callers cast the result with as
        /// IAxisInterface.
        /// </summary>
        public object GetAxisObject(DisplayInterfaces.DisplayAxisStyles Style)
        {
			DisplayInterfaces.IAxisInterface returnObject = null;

			// find the first axis plugin with the requested style and return a clone of it
			foreach (DisplayInterfaces.IAxisInterface di in m_DisplayPlugins.InterfaceList("IAxisInterface"))
            {
				if (di.Style == Style)
				{
					di.CloneTo(out returnObject);
					break;
				}
			}

			return returnObject;
        }

		#endregion

		#region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed; the plugin manager is left as is.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		#endregion
	}
	#endregion
}
