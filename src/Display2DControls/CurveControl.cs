/*
 * Hosts a set of curve display objects, each built by a curve factory from a data vector, and lays
 * them out either overlaid in one frame or stacked in horizontal bands with a scroll bar and lock
 * check boxes for the visible window. m_CurveList holds every curve in order, m_StackList holds
 * only the window shown in stack mode, and m_TitleControl mirrors whichever of these is on screen,
 * so conversions between the three kinds of index recur throughout. Selection lives in each
 * curve's Selected flag; the selected index is that of the first selected curve, and most queries
 * and axis updates follow it. Mouse and key input goes first to editable meta data controls, then
 * to curve selection, then to drawing tools. Data vector change events lead either to a full
 * re-layout or to an incremental append of new points.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DisplayInterfaces;
using DisplayBaseItems;
using DataVectorInterfaces;
using NorleriaDefines;

#endregion

namespace Display2DControls
{
    /// <summary>
    /// Display Component for Time Series Ranges Sample displays.
    /// Events: OnChangeCurveComponentHandler
    /// OnChangeYAxisHandler
    /// OnChangeSelectedCurveHandler
    /// OnParentRedraw
    /// OnChangeContextMenuHandler
    /// </summary>
    [Designer(typeof(CurveControlDesigner))]
    public class CurveControl : System.Windows.Forms.UserControl, ICurveControl, ICurveControlStack
    {
        /// <summary>
        /// Builds curve display objects in AddData; while it is null, AddData returns null and adds
        /// nothing.
        /// </summary>
        private ICurveFactory m_CurveFactory;
        private bool m_UseBackgroundSelectedColor;
        /// <summary>
        /// Light gray pen, m_LinePenSize pixels wide, used by DrawStackedCurves for the separator
        /// lines between stacked bands.
        /// </summary>
        private Pen m_LinePen;
        /// <summary>
        /// Screen Graphics from CreateGraphics, used for immediate drawing outside OnPaint;
        /// RenewGrafx disposes and replaces it before most direct draws, so it is never cached
        /// across a resize.
        /// </summary>
        private Graphics m_Grafx;
        /// <summary>
        /// True in stack mode; decides between m_StackList and m_CurveList in layout, drawing, hit
        /// testing, axis updates and scrolling.
        /// </summary>
        private bool m_Stack;
        private bool m_AutoFullScale;
        /// <summary>
        /// Lock check boxes created by MakeCheckBoxes, one per stack slot; when ScrollBarChange
        /// runs, the box at slot i decides whether m_StackList[i] keeps its place.
        /// </summary>
        private CheckBox[] m_CheckBoxes;
        /// <summary>
        /// Position of the stack window within the unlocked curves; ScrollBarChange does nothing
        /// when asked for this same value, and RemoveData falls back to it as a selection index.
        /// </summary>
        private int m_FirstCurveToShow;
        /// <summary>
        /// Next position in m_ColorList handed out by GetNewColor; reset to 0 by FillColorList and
        /// ClearAllData.
        /// </summary>
        private int m_CurrentColor;
        /// <summary>
        /// Meta data control being edited by the current left-button gesture; set in
        /// MouseDownEvent, fed moves in MouseMoveEvent and cleared in MouseUpEvent.
        /// </summary>
        private IMetaDataControl m_EditMetaDataControl;
        private bool m_SingleSelectMode;
        private bool m_ShowColorWash;
        private bool m_DrawLastColorWash;
        private bool m_DrawReverse;
        /// <summary>
        /// Strikeout copy of the control font, rebuilt in OnFontChanged so it follows the current
        /// Font.
        /// </summary>
        private Font m_HiddenFont;
        private IAxisControl m_YAxisControl;
        private IAxisControl m_XAxisControl;
        private bool m_ShowTooltipAsExtraLine;
        private bool m_ShowSecurityAttributes;
        /// <summary>
        /// Glyph index given to a title when no signature status replaces it in
        /// AddTitleAndSecurity.
        /// </summary>
        private const int m_DefaultGlyphID = 1;
        private double m_DefaultXLeft;
        private double m_DefaultYBottom;
        private bool m_AllowScrollBarSpace;
        /// <summary>
        /// Which of the m_NumBitmaps off-screen bitmaps PaintBitmap draws into next; it wraps to 0
        /// after the last one.
        /// </summary>
        private int m_BitmapIndex;
        /// <summary>
        /// True only between a MouseDownEvent whose click lands on an unselected curve and the end
        /// of the following MouseUpEvent.
        /// </summary>
        private bool m_MouseChangedSelection;
        private bool m_ShowSelectedAnnotationOnly;
        /// <summary>
        /// When this is NONE, the data change handler skips the dynamic Y rescale branch entirely.
        /// </summary>
        private NorleriaDefines.DisplayScaleModes m_DisplayScaleMode;
        private bool m_DynamicRescale;
        /// <summary>
        /// Counts dynamic rescale passes since the last AddData or ReplaceData; the first few
        /// passes fit the Y limits to the changing curve more tightly than later ones.
        /// </summary>
        private int m_PartialUpdates;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.VScrollBar vScrollBarCurves;

        private Color m_SelectedColor = Color.Red;
        private Color m_BackgroundSelectedColor = Color.Cornsilk;
        private List<Color> m_ColorList = new List<Color>();
        /// <summary>
        /// Size of the stack window; having more curves than this turns on the scroll bar and the
        /// lock check boxes.
        /// </summary>
        private int m_NumShowStackCurves = 4;
        /// <summary>
        /// All curves in display order; indices used by the selection properties, GetTrueIndex and
        /// UpdateSelectedCurve refer to this list.
        /// </summary>
        private List<ICurveDisplayInterface> m_CurveList = new List<ICurveDisplayInterface>();
        /// <summary>
        /// Curves in the current stack window, in slot order from top to bottom; rebuilt by
        /// BuildNewStackList and ScrollBarChange and not kept up to date in overlaid mode.
        /// </summary>
        private List<ICurveDisplayInterface> m_StackList = new List<ICurveDisplayInterface>();
        /// <summary>
        /// YAxisInfo objects rebuilt by UpdateAxisList and handed to the Y axis control by
        /// RefreshAxes; one per band in stack mode, at most one in overlaid mode.
        /// </summary>
        private ArrayList m_YAxisList = new ArrayList();
        /// <summary>
        /// Template meta controls; AddMetaObject and AddData give every curve its own clone of each
        /// template, matched by ControlID.
        /// </summary>
        private List<IMetaDataControl> m_MetaDataControlList = new List<IMetaDataControl>();
        /// <summary>
        /// Backing list for SelectedDataList, which clears and refills this same instance on each
        /// get.
        /// </summary>
        private List<object> m_SelectedDataList = new List<object>();
        /// <summary>
        /// Pixel gap between stacked bands and width of the separator pen; also the padding passed
        /// to the Y axis control in stack mode.
        /// </summary>
        private int m_LinePenSize = 3;
        private float m_LineThickness = 1f;
        private bool m_ShowAnnotation = true;
        private bool m_ShowStackLocks = true;
        private bool m_ShowTitle = true;
        private bool m_ShowSaveGlyph = true;
        /// <summary>
        /// Arguments of the last MouseDownEvent; OnDoubleClick reuses their X and Y, since
        /// double-click arguments carry no position.
        /// </summary>
        private MouseEventArgs m_MouseEventArgs = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        /// <summary>
        /// One dictionary handed to every curve created in AddData, so all curves are given the
        /// same instance.
        /// </summary>
        private Dictionary<AxisTypes, IScaleRange> m_ScaleRanges = new Dictionary<AxisTypes, IScaleRange>();
        private double m_DefaultXRight = 100;
        private double m_DefaultYTop = 1;
        private string m_DefaultXTitleShort = "";
        private string m_DefaultXTitleLong = "";
        private string m_DefaultYTitleShort = "";
        private string m_DefaultYTitleLong = "";
        /// <summary>
        /// Chooses off-screen bitmap painting (true) or direct painting with a transparent window
        /// style (false); read by OnPaint, OnSizeChanged, Draw and CreateParams.
        /// </summary>
        private bool m_UseBitmaps = true;
        private Brush m_BkgBrush = new SolidBrush(Color.White);
        private Brush m_BackgroundSelectedBrush = new SolidBrush(Color.Cornsilk);
        private List<Bitmap> m_BitmapList = new List<Bitmap>();
        /// <summary>
        /// Number of off-screen bitmaps PaintBitmap rotates through.
        /// </summary>
        private int m_NumBitmaps = 2;
        private bool m_DrawLeftToRight = true;
        private string m_ChangedDataText = "Unsaved data does not match signed file.";
        /// <summary>
        /// Annotation type and style pairs hidden so far; AddData replays them onto the meta
        /// controls of new curves. A StyleClass of -1 marks an entry made without a style.
        /// </summary>
        private List<AnnotationHideItem> m_AnnotationHideItems = new List<AnnotationHideItem>();
        /// <summary>
        /// Disabled annotation type and style pairs, kept and replayed onto new curves the same way
        /// as the hide list.
        /// </summary>
        private List<AnnotationDisableItem> m_AnnotationDisableItems = new List<AnnotationDisableItem>();
        private bool m_EnableAnnotation = true;
        /// <summary>
        /// Tools hit by the hit-point pass of the last MouseDownEvent; MouseUpEvent sends the
        /// release only to these when the list is not empty.
        /// </summary>
        private List<IDrawingToolInterface> m_DisplayMouseDownItems = new List<IDrawingToolInterface>();
        /// <summary>
        /// Drawing tools layered over the curves, in draw and input order; m_TitleControl is added
        /// first in the constructor and re-added by ClearDisplayTools.
        /// </summary>
        private List<IDrawingToolInterface> m_DisplayTools = new List<IDrawingToolInterface>();
        /// <summary>
        /// Title strip that is also a display tool; its indices follow m_StackList in stack mode
        /// and m_CurveList in overlaid mode, so curve lookups go through GetIndexByCurve rather
        /// than sharing indices.
        /// </summary>
        public TitleControl m_TitleControl = new TitleControl();

        /// <summary>
        /// Class constructor.
        /// </summary>
        public CurveControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // UserPaint with DoubleBuffer lets OnPaint draw the whole surface itself through a
            // buffer.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);

            // The pen is created before any layout because DrawStackedCurves uses it on the first
            // stacked paint.
            m_LinePen = new Pen(Color.LightGray, m_LinePenSize);
            FillColorList();
            MakeCheckBoxes();

            // The scroll bar starts hidden; DrawStackedCurves shows it only when there are more
            // curves than m_NumShowStackCurves.
            vScrollBarCurves.Hide();
            vScrollBarCurves.Minimum = 0;
            vScrollBarCurves.Value = 0;
            vScrollBarCurves.SmallChange = 1;
            // With LargeChange 2, the highest value a user can scroll to is Maximum - 1, which
            // BuildNewStackList makes equal to Count - NumShowStackCurves; for 6 curves and 4
            // shown, Maximum is 3 and the last reachable value is 2, a full window.
            vScrollBarCurves.LargeChange = 2;
            
            m_HiddenFont = new Font(this.Font, FontStyle.Strikeout);

            // Clicks in the title strip feed back into curve selection through this handler.
            m_TitleControl.SelectedIndexChanged += titleControl_SelectedIndexChanged;
            // Registering the title control as a display tool means it is sized, drawn and given
            // mouse and key input like any other tool.
            AddDisplayTool(m_TitleControl);

            // The title control starts with the same glyph settings as this control's fields;
            // later changes go through ShowSecurityAttributes and ShowSaveGlyph.
            m_TitleControl.ShowGlyph = m_ShowSecurityAttributes;
            m_TitleControl.ShowSaveGlyph = m_ShowSaveGlyph;
        }

        /// <summary>
        /// Raised after the axes have been refreshed, so the parent can redraw.
        /// </summary>
        public event ParentRedraw OnParentRedraw;

        /// <summary>
        /// Scale mode consulted by the data change handler; NONE turns off dynamic rescaling even
        /// when DynamicRescale is true.
        /// </summary>
        [Category("Display Frame")]
        public NorleriaDefines.DisplayScaleModes DisplayScaleMode
        {
            get
            {
                return m_DisplayScaleMode;
            }
            set
            {
                m_DisplayScaleMode = value;
            }
        }

        /// <summary>
        /// Mirrors the title strip's selection onto the curves: the first selected title is applied
        /// as a single selection, clearing all other curves, and each later one is added. Title
        /// indices are turned into m_CurveList indices through the curve object, since in stack
        /// mode the titles list only the window.
        /// </summary>
        private void titleControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int[] sel = m_TitleControl.SelectedIndices;
            bool isFirst = true;
            foreach (int i in sel)
            {
                ICurveDisplayInterface cd = m_TitleControl.GetCurveByIndex(i);
                int ci = m_CurveList.IndexOf(cd);
                UpdateSelectedCurve(ci, isFirst);
                isFirst = false;
            }
        }

        /// <summary>
        /// Curve and tool hit testing lives in MouseDownEvent, not here; this override only
        /// forwards to the base class.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // The wrapped arguments let base handlers set Handled and so stop the curve and tool
            // processing below.
            NorleriaEventArgs ea = new NorleriaEventArgs(e);
            base.OnDoubleClick(ea);
            if (ea.Handled)
            {
                return;
            }

            // In stack mode only the curves in the visible window are searched.
            List<ICurveDisplayInterface> curveList = null;
            if (m_Stack == true)
            {
                curveList = m_StackList;
            }
            else
            {
                curveList = m_CurveList;
            }

            // Check if meta data control was hit
            foreach (ICurveDisplayInterface cdi in curveList)
            {
                // Only editable meta controls of selected curves are tested at the last mouse-down
                // point; when several contain it, the last one found is used.
                if (cdi.Selected == true)
                {
                    if (cdi.MetaControlList != null)
                    {
                        foreach (IMetaDataControl cur in cdi.MetaControlList)
                        {
                            if ((cur.AllowEdit == true)
                               && (cur.IsPointInMetaData(m_MouseEventArgs.X, m_MouseEventArgs.Y) == true))
                            {
                                m_EditMetaDataControl = cur;
                            }
                        }
                    }
                }
            }

            // A meta control hit takes the double click; otherwise it goes to every active tool
            // that supports special events and contains the point.
            if (m_EditMetaDataControl != null)
            {
                m_EditMetaDataControl.DoubleClickEvent(m_MouseEventArgs, m_Grafx);
            }

            if (m_EditMetaDataControl == null)
            {
                foreach (IDrawingToolInterface dti in m_DisplayTools)
                {
                    if (dti is IDisplaySpecialEvents)
                    {
                        if ((dti.ControlActive == true) && (dti.IsPointInTool(m_MouseEventArgs.X, m_MouseEventArgs.Y) == true))
                        {
                            (dti as IDisplaySpecialEvents).DoubleClickEvent(m_MouseEventArgs, m_Grafx);
                        }
                    }
                }
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // The screen Graphics is created here, once the handle exists, before any direct
            // drawing needs it.
            RenewGrafx();
            base.OnLoad(e);
        }

        /// <summary>
        /// Disposes the control's Graphics object and makes a new one.
        /// </summary>
        private void RenewGrafx()
        {
            // Disposing first keeps a single live Graphics; callers then use the new one for draws
            // that happen outside OnPaint.
            if (m_Grafx != null)
            {
                m_Grafx.Dispose();
            }
            m_Grafx = this.CreateGraphics();
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
        }

        // Check whether key was arrow so we can process it.
        // Note that this function gets a dialog key message, 
        // that is WM_GETDLGCODE
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only handle arrow keys here, all others go directly from KeyDown to IsInputKey in framework code
            if ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down))
            {
                // Arrow keys move the selection only while a curve is selected; Up goes to the
                // previous curve in m_CurveList and Down to the next, with no wrap at either end.
                if (SelectedDataDisplayItemIndex >= 0)
                {
                    bool DoDraw = false;
                    int index = SelectedDataDisplayItemIndex;
                    if (e.KeyCode == Keys.Up)
                    {
                        index--;
                        DoDraw = true;
                    }
                    else if (e.KeyCode == Keys.Down)
                    {
                        index++;
                        DoDraw = true;
                    }

                    // Only do this much code if the selection is actually going to change.
                    if ((DoDraw == true) && (index >= 0) && (index < m_CurveList.Count) && (m_CurveList.Count > 1))
                    {
                        // When the new index leaves the stack window, the window scrolls by one so
                        // the curve stays visible; for a window starting at 2 with 4 shown, moving
                        // to index 6 scrolls the value to 3.
                        if (vScrollBarCurves.Visible == true)
                        {
                            if (index < vScrollBarCurves.Value)
                            {
                                vScrollBarCurves.Value -= 1;
                                ScrollBarChange(vScrollBarCurves.Value);
                            }
                            else if (index >= (vScrollBarCurves.Value + m_NumShowStackCurves))
                            {
                                vScrollBarCurves.Value += 1;
                                ScrollBarChange(vScrollBarCurves.Value);
                            }
                        }

                        // The title index comes from the curve object, since in stack mode the
                        // titles hold only the window.
                        m_TitleControl.SetSelected(m_TitleControl.GetIndexByCurve(m_CurveList[index]), true, TitleControl.SelectMode.SelectNew);
                        UpdateSelectedCurve(index, true);
                        this.Refresh();
                    }
                }
            }

            else
            {
                // Keys other than Up and Down go to every active tool; the returned used and input
                // flags are not acted on here.
                foreach (IDrawingToolInterface dti in m_DisplayTools)
                {
                    if (dti.ControlActive == true)
                    {
                        bool isInputKey = false;
                        bool eventUsed = false;
                        dti.KeyDownEvent(e, out eventUsed, out isInputKey);
                    }
                }
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Key releases go to every active tool, whatever the key.
            foreach (IDrawingToolInterface dti in m_DisplayTools)
            {
                if (dti.ControlActive == true)
                {
                    dti.KeyUpEvent(e);
                }
            }

            base.OnKeyUp(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Claiming a key as input keeps the form from using it for focus navigation. Up and
            // Down are claimed only while a curve is selected, matching what OnKeyDown acts on.
            bool ret = false;
            if ((keyData == Keys.Up) || (keyData == Keys.Down))
            {
                if (SelectedDataDisplayItemIndex >= 0)
                {
                    ret = true;
                }
            }

            else
            {
                // For other keys, the first active tool that wants the key decides; later tools
                // are not asked.
                foreach (IDrawingToolInterface dti in m_DisplayTools)
                {
                    if (dti.ControlActive == true)
                    {
                        ret = dti.IsInputKey(keyData);
                        if (ret == true)
                        {
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Rebuilt from the new Font so the strikeout copy keeps the same face and size.
            m_HiddenFont = new Font(this.Font, FontStyle.Strikeout);
        }
        
        /// <summary>
        /// Converts an m_CurveList index into a stack slot by matching data vectors; it returns -1
        /// for a curve outside the window or an index past the end, and the input unchanged in
        /// overlaid mode. Example: curves A to F with window C to F turn index 3 (D) into slot 1.
        /// </summary>
        private int GetTrueIndex(int curveListIndex)
        {
            int ret = curveListIndex;
            if (m_Stack == true)
            {
                ret = -1;
                if (curveListIndex < m_CurveList.Count)
                {
                    for (int i = 0; i < m_StackList.Count; i++)
                    {
                        if (m_StackList[i].DataVector == m_CurveList[curveListIndex].DataVector)
                        {
                            ret = i;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// In stack mode the wheel scrolls the window by one curve, positive Delta moving up; in
        /// overlaid mode it moves the selection to the previous or next curve, and does nothing
        /// when no curve is selected.
        /// </summary>
        public void ChangeMouseWheel(MouseEventArgs e)
        {
            RenewGrafx();

            if (m_Stack == true)
            {
                if (vScrollBarCurves.Visible == true)
                {
                    if (e.Delta > 0)
                    {
                        if (vScrollBarCurves.Value > 0)
                        {
                            vScrollBarCurves.Value -= 1;
                            ScrollBarChange(vScrollBarCurves.Value);
                        }
                    }
                    else
                    {
                        // Maximum - 1 is the last value reachable with LargeChange 2, which equals
                        // Count - NumShowStackCurves, so scrolling stops at a full window.
                        if (vScrollBarCurves.Value < (vScrollBarCurves.Maximum - 1))
                        {
                            vScrollBarCurves.Value += 1;
                            ScrollBarChange(vScrollBarCurves.Value);
                        }
                    }
                }
            }

            else
            {
                int index = 0;
                if (SelectedDataDisplayItemIndex >= 0)
                {
                    index = SelectedDataDisplayItemIndex;
                    if (e.Delta > 0)
                    {
                        index--;
                    }
                    else
                    {
                        index++;
                    }

                    if (index >= 0 && index < m_CurveList.Count)
                    {
                        // This branch runs only in overlaid mode, where GetTrueIndex returns the
                        // index unchanged and title indices follow m_CurveList.
                        int titleIndex = GetTrueIndex(index);
                        m_TitleControl.SetSelected(titleIndex, true, TitleControl.SelectMode.SelectNew);

                        UpdateSelectedCurve(index, true);
                        // Setting the index deselects every curve and reselects this one, which
                        // also selects its title.
                        SelectedDataDisplayItemIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces all off-screen bitmaps with new ones at the current size, disposing the old
        /// ones first; a zero width or height leaves the list as it was, since Bitmap rejects zero
        /// dimensions.
        /// </summary>
        private void CreateNewBitmaps()
        {
            // If bitmaps are not big enough, make new ones
            if ((this.Width > 0) && (this.Height > 0))
            {
                foreach (Bitmap old in m_BitmapList)
                {
                    old.Dispose();
                }
                m_BitmapList.Clear();
                Bitmap temp = null;
                for (int i = 0; i < m_NumBitmaps; i++)
                {
                    temp = new Bitmap(this.Width, this.Height);
                    m_BitmapList.Add(temp);
                }
            }
        }

        /// <summary>
        /// Paints the display area of the control as defind by the iCurveDisplay interfaces in the curveList.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Each paint is a full redraw: background fill, then curves, then tools, either
            // straight onto the paint Graphics or through PaintBitmap.
            if (m_UseBitmaps == false)
            {
                // Method A:: This paint method works well for both curve and image, with no flicker.
                // Also this method allows the parent control to get a fast image of the drawn control.
                // HOWEVER, it doesn't work with FastScale, neither DirectX, OpenGL.

                e.Graphics.FillRectangle(m_BkgBrush, 0, 0, Width, Height);
                Draw(e.Graphics, true, true);
            }
            else
            {
                // Method B:: Display using bitmaps.  This allows Fast Scale to work fine, but does
                // not allow the parent to get an image quickly, since this is offscreen.
                PaintBitmap(e.Graphics);
            }
        }

        /// <summary>
        /// Complex method to draw display using bitmaps.
        /// </summary>
        private void PaintBitmap(Graphics Grafx)
        {
            // If no bitmaps, make some now.
            if (m_BitmapList.Count == 0)
            {
                // Reached on the first bitmap paint, or when earlier sizes were zero and no
                // bitmaps exist yet.
                CreateNewBitmaps();
            }

            // If there are some bitmaps, use them!
            if (m_BitmapList.Count > 0)
            {
                // Draw into toss bitmap, which will cycle through different bitmaps
                Graphics tossGrafx = Graphics.FromImage(m_BitmapList[m_BitmapIndex]);
                // The bitmap is cleared to the background brush before the curves and all tools
                // are drawn into it.
                tossGrafx.FillRectangle(m_BkgBrush, 0, 0, Width, Height);
                Draw(tossGrafx, true, true);
                tossGrafx.Dispose();

                // Finally, draw bitmap onto screen, using the display bitmap.
                Grafx.DrawImage(m_BitmapList[m_BitmapIndex], 0, 0);

                // Increment the buffer index, reset to beginning if needed.
                m_BitmapIndex++;
                // With two bitmaps the index alternates 0, 1, 0, so the next paint draws into the
                // bitmap that was not just shown.
                if (m_BitmapIndex >= m_NumBitmaps)
                {
                    m_BitmapIndex = 0;
                }
            }
        }

        /// <summary>
        /// Background erasing is skipped while curves exist, because OnPaint and PaintBitmap fill
        /// the whole client area themselves; with no curves, paint still has something to clear.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // If no curves, just repaint the control.
            if (m_CurveList.Count < 1)
            {
                e.Graphics.FillRectangle(m_BkgBrush, 0, 0, Width, Height);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (m_UseBitmaps == true)
            {
                CreateNewBitmaps();
            }

            // 17 matches the scroll bar width set in InitializeComponent, which pins the bar to
            // the right edge.
            vScrollBarCurves.Left = Width - 17;
            vScrollBarCurves.Height = Height;
            // Layout runs before images are remade so each curve already has its new width and
            // height.
            SetCurveDimensions();
            MakeNewImagesOfCurves();
            if (m_UseBitmaps == false)
            {
                Invalidate();
            }
            else
            {
                // Method B:: Display using bitmaps.  This allows Fast Scale to work fine, but does
                // not allow the parent to get an image quickly, since this is offscreen.
                Graphics Grafx = this.CreateGraphics();
                // In bitmap mode the resized display is painted at once through a temporary
                // Graphics that is disposed right after.
                PaintBitmap(Grafx);
                Grafx.Dispose();
            }
        }

        /// <summary>
        /// Returns parameters used to create a control.  This control sets the ExStyle to
        /// WS_EX_TRANSPARENT (32) in order to draw an overlapping control properly.
        /// If this property is false, it tells windows to application double buffer the
        /// control.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams baseParams = base.CreateParams;

                // The transparent style is added only when m_UseBitmaps is false; with the default
                // of true the base parameters are returned unchanged.
                if (m_UseBitmaps == false)
                {
                    baseParams.ExStyle |= 0x20;
                }
                return baseParams;
            }
        }

        /// <summary>
        /// The live list, not a copy; adding to it directly skips the sizing, background color and
        /// host setup that AddDisplayTool performs.
        /// </summary>
        public List<IDrawingToolInterface> DisplayTools
        {
            get
            {
                return m_DisplayTools;
            }
        }

        /// <summary>
        /// The live list; changes affect later GetNewColor calls, and existing curves only after
        /// UpdateFromColorList runs.
        /// </summary>
        public List<Color> ColorList
        {
            get
            {
                return m_ColorList;
            }
        }

        /// <summary>
        /// Reassigns curve colors by cycling through the list in curve order; with 16 colors the
        /// 17th curve gets the first color again. An empty list makes every curve black. The
        /// GetNewColor position is left as it was.
        /// </summary>
        public void UpdateFromColorList()
        {
            int index = 0;
            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                if (index < m_ColorList.Count)
                {
                    cdi.CurveColor = m_ColorList[index];
                    index++;
                    if (index >= m_ColorList.Count)
                    {
                        index = 0;
                    }
                }

                else
                {
                    cdi.CurveColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Default Limit for display.  Initial value is 0.
        /// </summary>
        public double DefaultXLeft
        {
            // Each Default property setter refreshes the axes immediately, which also raises
            // OnParentRedraw; SetDefaults changes all four limits without that refresh.
            set
            {
                m_DefaultXLeft = value;
                RefreshAxes();
            }
            get
            {
                return m_DefaultXLeft;
            }
        }

        /// <summary>
        /// Default Limit for display.  Initial value is 100.
        /// </summary>
        public double DefaultXRight
        {
            set
            {
                m_DefaultXRight = value;
                RefreshAxes();
            }
            get
            {
                return m_DefaultXRight;
            }
        }

        /// <summary>
        /// Default Limit for display.  Initial value is 1.
        /// </summary>
        public double DefaultYTop
        {
            set
            {
                m_DefaultYTop = value;
                RefreshAxes();
            }
            get
            {
                return m_DefaultYTop;
            }
        }

        /// <summary>
        /// Default Limit for display.  Initial value is 0.
        /// </summary>
        public double DefaultYBottom
        {
            set
            {
                m_DefaultYBottom = value;
                RefreshAxes();
            }
            get
            {
                return m_DefaultYBottom;
            }
        }

        /// <summary>
        /// Default value for X Axis short title.  Initial value is "".
        /// </summary>
        [System.ComponentModel.Localizable(true)]
        public string DefaultXTitleShort
        {
            // Default titles reach the axes only while no curve is selected; otherwise RefreshAxes
            // takes the first selected curve's titles.
            set
            {
                m_DefaultXTitleShort = value;
                RefreshAxes();
            }
            get
            {
                return m_DefaultXTitleShort;
            }
        }

        /// <summary>
        /// Default value for X Axis long title.  Initial value is "".
        /// </summary>
        [System.ComponentModel.Localizable(true)]
        public string DefaultXTitleLong
        {
            set
            {
                m_DefaultXTitleLong = value;
                RefreshAxes();
            }
            get
            {
                return m_DefaultXTitleLong;
            }
        }

        /// <summary>
        /// Default value for Y Axis short title.  Initial value is "".
        /// </summary>
        [System.ComponentModel.Localizable(true)]
        public string DefaultYTitleShort
        {
            set
            {
                m_DefaultYTitleShort = value;
                RefreshAxes();
            }
            get
            {
                return m_DefaultYTitleShort;
            }
        }

        /// <summary>
        /// Default value for Y Axis long title.  Initial value is "".
        /// </summary>
        [System.ComponentModel.Localizable(true)]
        public string DefaultYTitleLong
        {
            set
            {
                m_DefaultYTitleLong = value;
                RefreshAxes();
            }
            get
            {
                return m_DefaultYTitleLong;
            }
        }

        /// <summary>
        /// Sets the thickness of a curve line.
        /// </summary>
        public float LineThickness
        {
            set
            {
                // The thickness is pushed to every existing curve, and AddData copies it onto new
                // ones.
                m_LineThickness = value;
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    cdi.LineThickness = m_LineThickness;
                }
                Invalidate();
            }
            get
            {
                return m_LineThickness;
            }
        }

        /// <summary>
        /// Background color for the display, default White.
        /// </summary>
        public override Color BackColor
        {
            set
            {
                base.BackColor = value;

                // A new brush is created for each change; OnPaint, PaintBitmap and
                // OnPaintBackground use it for the background fill.
                m_BkgBrush = new SolidBrush(BackColor);

                // Meta controls of existing curves take the new color; AddData and AddMetaObject
                // set it on new clones, and display tools keep the color they had when added.
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    if (cdi.MetaControlList != null)
                    {
                        foreach (IMetaDataControl imc in cdi.MetaControlList)
                        {
                            imc.BackgroundColor = BackColor;
                        }
                    }
                }

                // Force a repaint.
                if (this.DesignMode == true)
                {
                    // Only in design mode is a repaint forced here; at run time the new color
                    // shows on the next paint.
                    this.Refresh();
                }
            }
            get
            {
                return base.BackColor;
            }
        }
        
        /// <summary>
        /// Background color for a selected curve, default Cornsilk.
        /// </summary>
        public Color BackgroundSelectedColor
        {
            set
            {
                m_BackgroundSelectedColor = value;
                // DrawStackedCurves fills selected bands with this brush when
                // UseBackgroundSelectedColor is true; overlaid drawing does not use it.
                m_BackgroundSelectedBrush = new SolidBrush(m_BackgroundSelectedColor);
            }
            get
            {
                return m_BackgroundSelectedColor;
            }
        }

        /// <summary>
        /// If true, use selected background color for selected curves, 
        /// which helps see different curves in stack mode.  Default is false.
        /// </summary>
        public bool UseBackgroundSelectedColor
        {
            set
            {
                m_UseBackgroundSelectedColor = value;
            }
            get
            {
                return m_UseBackgroundSelectedColor;
            }
        }

        /// <summary>
        /// Color for a selected curve.  Default Red.
        /// </summary>
        public Color SelectedColor
        {
            set
            {
                // The color is pushed to every existing curve and to the title strip; AddData
                // copies it onto new curves.
                m_SelectedColor = value;
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    cdi.SelectedColor = m_SelectedColor;
                }

                m_TitleControl.SelectedColor = m_SelectedColor;

                Invalidate();
            }
            get
            {
                return m_SelectedColor;
            }
        }

        /// <summary>
        /// Add a display control tool to the main curve display window.
        /// </summary>
        public void AddDisplayTool(IDrawingToolInterface NewControl)
        {
            // The tool first covers the whole control; SetCurveDimensions later moves every tool
            // onto the selected band in stack mode or the full frame in overlaid mode.
            m_DisplayTools.Add(NewControl);

            // Host control will size the new control to fill this control.
            NewControl.Width = this.Width;
            NewControl.Height = this.Height;
            NewControl.Location = new Point(0, 0);
            NewControl.BackgroundColor = BackColor;
            NewControl.HostControl = this;
        }

        /// <summary>
        /// The title control is added back so titles keep being drawn and receiving input; it ends
        /// up as the only tool.
        /// </summary>
        public void ClearDisplayTools()
        {
            m_DisplayTools.Clear();
            m_DisplayTools.Add(m_TitleControl);
        }

        /// <summary>
        /// Gets the curve that is selected in the display.
        /// </summary>
        [Description("Retrieves the CurveInfo for the one selected curve.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public ICurveDisplayPropertiesInterface SelectedCurve
        {
            // The first selected curve, or null when nothing is selected or that curve does not
            // implement the properties interface.
            get
            {
                return this.SelectedDataDisplayItem as ICurveDisplayPropertiesInterface;
            }
        }

        /// <summary>
        /// Gets the CurveInfos in the display.
        /// </summary>
        [Description("Retrieves all curves.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public List<ICurveDisplayInterface> AllCurves
        {
            // The live list; adding or removing through it skips the titles, change handlers and
            // layout that AddData and RemoveData maintain.
            get
            {
                return m_CurveList;
            }
        }

        [Description("String shown when data changed for signature.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Localizable(true)]
        public string ChangedDataText
        {
            set
            {
                m_ChangedDataText = value;
            }
            get
            {
                return m_ChangedDataText;
            }
        }

        /// <summary>
        /// Initialization flag, causes autoscaling for the Y display axis.
        /// </summary>
        [Description("Set to automatically change Y to full range.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool AutoFullScale
        {
            get
            {
                return m_AutoFullScale;
            }
            set
            {
                m_AutoFullScale = value;
                // Only curves in the current mode's list get the flag: in stack mode, curves
                // outside the window keep their old value. AddData copies the field onto new
                // curves.
                if (m_Stack == true)
                {
                    foreach (ICurveDisplayInterface cdi in m_StackList)
                    {
                        cdi.AutoFullScale = m_AutoFullScale;
                    }
                }
                else
                {
                    foreach (ICurveDisplayInterface cdi in m_CurveList)
                    {
                        cdi.AutoFullScale = m_AutoFullScale;
                    }
                }
            }
        }

        /// <summary>
        /// Initialization flag, causes autoscaling for the Y display axis with new data
        /// points in dynamic periods.
        /// </summary>
        [Description("Set to automatically rescale when the data changes.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool DynamicRescale
        {
            get
            {
                return m_DynamicRescale;
            }
            set
            {
                m_DynamicRescale = value;
                // Same scope as AutoFullScale, the window only in stack mode; the field also gates
                // the dynamic rescale branch of the data change handler.
                if (m_Stack == true)
                {
                    foreach (ICurveDisplayInterface cdi in m_StackList)
                    {
                        cdi.DynamicRescale = m_DynamicRescale;
                    }
                }
                else
                {
                    foreach (ICurveDisplayInterface cdi in m_CurveList)
                    {
                        cdi.DynamicRescale = m_DynamicRescale;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an object that implements the meta interfaces to the display.  
        /// Meta controls appear for every sample in the display.
        /// </summary>
        /// <param name="MetaObject">Control object implementing IMetaDataControl.</param>
        public void AddMetaObject(object MetaObject)
        {
            // Objects that are not IMetaDataControl are ignored, and a ControlID already among the
            // templates makes the call a no-op.
            IMetaDataControl newMetaControl = MetaObject as IMetaDataControl;
            if (newMetaControl != null)
            {
                bool addNew = false;
                IMetaDataControl clonedControl = null;

                addNew = true;
                foreach (IMetaDataControl imc in m_MetaDataControlList)
                {
                    if (imc.ControlID == newMetaControl.ControlID)
                    {
                        addNew = false;
                    }
                }

                if (addNew == true)
                {
                    m_MetaDataControlList.Add(newMetaControl);
                    // Every curve gets its own clone unless it already holds a control with this
                    // ID, so repeated calls never give a curve two controls with one ID.
                    foreach (ICurveDisplayInterface cdi in m_CurveList)
                    {
                        addNew = true;
                        foreach (object imc in cdi.MetaControlList)
                        {
                            if (((IMetaDataControl)imc).ControlID == newMetaControl.ControlID)
                            {
                                addNew = false;
                            }
                        }

                        if (addNew == true)
                        {
                            newMetaControl.CloneTo(ref clonedControl);
                            // The clone is bound to this curve and its data, hosted by this
                            // control with editing off, and its context menu requests are relayed
                            // through this control's event.
                            clonedControl.SetData(cdi, cdi.DataVector);
                            clonedControl.HostControl = this;
                            clonedControl.AllowEdit = false;
                            clonedControl.BackgroundColor = BackColor;
                            clonedControl.OnChangeContextMenuHandler += NewMetaData_OnChangeContextMenuHandler;
                            cdi.MetaControlList.Add(clonedControl);
                        }
                    }
                    // Layout reruns so the new controls take their curve's location and size.
                    SetCurveDimensions();
                }
            }
        }

        /// <summary>
        /// Relays a meta control's context menu request to this control's own
        /// OnChangeContextMenuHandler, if anything is subscribed.
        /// </summary>
        void NewMetaData_OnChangeContextMenuHandler(System.Windows.Forms.ContextMenuStrip NewContextMenu, bool UseNewContextMenu)
        {
            if (OnChangeContextMenuHandler != null)
            {
                OnChangeContextMenuHandler(NewContextMenu, UseNewContextMenu);
            }
        }

        /// <summary>
        /// Acts on the first selected curve only; with nothing selected the setter does nothing and
        /// the getter returns false.
        /// </summary>
        public bool DrawReversible
        {
            set
            {
                if (SelectedDataDisplayItemIndex >= 0)
                {
                    m_CurveList[SelectedDataDisplayItemIndex].DrawReversible = value;
                }
            }
            get
            {
                bool ret = false;
                if (SelectedDataDisplayItemIndex >= 0)
                {
                    ret = m_CurveList[SelectedDataDisplayItemIndex].DrawReversible;
                }
                return ret;
            }
        }

        /// <summary>
        /// Makes a new image for each selected curve and draws it.
        /// </summary>
        /// <returns>Always true.</returns>
        public bool DrawSelected()
        {
            // Start at zero and set the total width, leaving room for the scroll bar if needed.
            int index = 0;
            // Draws each selected curve straight to the screen Graphics after giving it the
            // drawable width and remaking its image, without waiting for a paint message.
            int toCount = m_CurveList.Count;
            int totalWidth = 0;
            RenewGrafx();

            // The drawable width leaves room for the scroll bar when it is visible or when
            // AllowScrollBarSpace reserves it; for a 640 wide control and a 17 wide bar that is
            // 623.
            if (vScrollBarCurves.Visible == true)
            {
                totalWidth = this.Width - vScrollBarCurves.Width;
            }
            else if (m_AllowScrollBarSpace == true)
            {
                totalWidth = this.Width - vScrollBarCurves.Width;
            }
            else
            {
                totalWidth = this.Width;
            }

            for (int i = index; i < toCount; i++)
            {
                if (m_CurveList[i].Selected == true)
                {
                    m_CurveList[i].Width = totalWidth;
                    m_CurveList[i].MakeNewImage();
                    m_CurveList[i].Draw(m_Grafx);
                }
            }
            return true;
        }
        
        /// <summary>
        /// Returns true with the first selected curve's rectangle when one is selected; otherwise
        /// false with the whole control, narrowed by the scroll bar width only when
        /// AllowScrollBarSpace is set.
        /// </summary>
        public bool GetDrawArea(out int X, out int Y, out int Width, out int Height)
        {
            bool ret = false;
            X = 0;
            Y = 0;
            if (m_AllowScrollBarSpace == true)
            {
                Width = this.Width - vScrollBarCurves.Width;
            }
            else
            {
                Width = this.Width;
            }
            Height = this.Height;

            int index = SelectedDataDisplayItemIndex;
            if (index >= 0)
            {
                X = m_CurveList[index].Location.X;
                Y = m_CurveList[index].Location.Y;
                Width = m_CurveList[index].Width;
                Height = m_CurveList[index].Height;
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Returns the plot frame limit values.
        /// </summary>
        public bool GetLimits(out double Left, out double Right, out double Top, out double Bottom)
        {
            bool ret = true;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetLimits(out Left, out Right, out Top, out Bottom);
            }

            else if (m_CurveList.Count > 0)
            {
                // With no selection, X is narrowed to the range all curves share, the largest left
                // and the smallest right; lefts 0 and 10 with rights 100 and 80 give 10 to 80. Top
                // and Bottom are overwritten by each curve in turn, so they end as the last
                // curve's. An empty list yields the four defaults and true.
                double left = 0;
                double right = 0;
                ret = m_CurveList[0].GetLimits(out Left, out Right, out Top, out Bottom);
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    cdi.GetLimits(out left, out right, out Top, out Bottom);
                    if (left > Left)
                    {
                        Left = left;
                    }

                    if (right < Right)
                    {
                        Right = right;
                    }
                }
            }
            else
            {
                Left = m_DefaultXLeft;
                Right = m_DefaultXRight;
                Top = m_DefaultYTop;
                Bottom = m_DefaultYBottom;
            }

            return ret;
        }

        /// <summary>
        /// Returns the Y envelope of all curves, the highest top and the lowest bottom, in the
        /// orientation of the first curve's limits. Example: tops 10 and 8 with bottoms 0 and -2
        /// give Top 10 and Bottom -2. With no curves it returns false, Top at MaxValue and Bottom
        /// at MinValue. The result is the status of the first curve's call.
        /// </summary>
        public bool GetYRange(out double Top, out double Bottom)
        {
            bool ret = false;
            Top = double.MaxValue;
            Bottom = double.MinValue;
            if (m_CurveList.Count > 0)
            {
                double left = 0;
                double right = 0;
                double topA = 0, topB = 0;
                double botA = 0, botB = 0;

                // botA receives the first curve's top and topA its bottom; sameScale is true when
                // the top is at or above the bottom, the usual orientation.
                ret = m_CurveList[0].GetLimits(out left, out right, out botA, out topA);
                bool sameScale = botA >= topA;

                // Check for huge scale and Don't use this.
                if ((Math.Abs(topA) > 1e300) || (Math.Abs(botA) > 1e300))
                {
                    // Limits beyond 1e300 are treated as unusable: the envelope starts empty, in
                    // the usual orientation, and is built from the loop alone.
                    botA = double.MinValue;
                    topA = double.MaxValue;
                    sameScale = true;
                }
                else if (sameScale == false)
                {
                    // For an inverted first curve the pair is swapped, so botA holds its bottom
                    // and topA its top before the loop.
                    double temp = botA;
                    botA = topA;
                    topA = temp;
                }

                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    // Reading the limits in swapped order for inverted curves lets the same Max
                    // and Min lines below build the envelope in either orientation; the first
                    // curve is read again here, which leaves the result unchanged.
                    if (sameScale == true)
                    {
                        cdi.GetLimits(out left, out right, out topB, out botB);
                    }
                    else
                    {
                        cdi.GetLimits(out left, out right, out botB, out topB);
                    }

                    // MIN and MAX don't work for doubles.
                    botA = Math.Max(botA, topB);
                    topA = Math.Min(topA, botB);
                }

                if (sameScale == true)
                {
                    Top = botA;
                    Bottom = topA;
                }
                else
                {
                    Top = topA;
                    Bottom = botA;
                }
            }
            return ret;
        }

        /// <summary>
        /// Same envelope, but only over curves whose value axis unit equals yAxisType, and always
        /// starting empty rather than from the first curve. When no curve matches, Top stays at
        /// MinValue and Bottom at MaxValue in the usual orientation.
        /// </summary>
        public bool GetYRange(out double Top, out double Bottom, AxisTypes yAxisType)
        {
            bool ret = false;
            Top = double.MaxValue;
            Bottom = double.MinValue;
            if (m_CurveList.Count > 0)
            {
                double left = 0;
                double right = 0;
                double topA = 0, topB = 0;
                double botA = 0, botB = 0;

                ret = m_CurveList[0].GetLimits(out left, out right, out botA, out topA);
                bool sameScale = botA >= topA;

                // Check for huge scale and Don't use this.
                if ((Math.Abs(topA) > 1e300) || (Math.Abs(botA) > 1e300))
                {
                    sameScale = true;
                }

                // Both branches start from the same empty envelope; only the orientation chosen
                // above changes how the loop reads each curve.
                if (sameScale == true)
                {
                    botA = double.MinValue;
                    topA = double.MaxValue;
                }
                else
                {
                    topA = double.MaxValue;
                    botA = double.MinValue;
                }

                IVectorAxis valueAxis = null;
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    // Curves are grouped by the integer unit of their VALUE axis, compared with
                    // the numeric value of the requested AxisTypes.
                    cdi.DataVector.GetAxisByType(DimensionTypes.VALUE, out valueAxis);
                    if (valueAxis.AxisUnit == (int)yAxisType)
                    {
                        if (sameScale == true)
                        {
                            cdi.GetLimits(out left, out right, out topB, out botB);
                        }
                        else
                        {
                            cdi.GetLimits(out left, out right, out botB, out topB);
                        }

                        // MIN and MAX don't work for doubles.
                        botA = Math.Max(botA, topB);
                        topA = Math.Min(topA, botB);
                    }
                }

                if (sameScale == true)
                {
                    Top = botA;
                    Bottom = topA;
                }
                else
                {
                    Top = topA;
                    Bottom = botA;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the Y axis limit (frame) values for the selected display.  
        /// If more than one display is selected, then it returns default or
        /// empty values.
        /// </summary>
        public bool GetYLimits(out double Top, out double Bottom)
        {
            // Uses the first selected curve, else the first curve; with no curves it returns false
            // with Top 1 and Bottom 10.
            bool ret = false;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                double left = 0, right = 0;
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetLimits(out left, out right, out Top, out Bottom);
            }

            else if (m_CurveList.Count > 0)
            {
                double left = 0, right = 0;
                ret = m_CurveList[0].GetLimits(out left, out right, out Top, out Bottom);
            }
            else
            {
                Top = 1;
                Bottom = 10;
            }

            return ret;
        }

        /// <summary>
        /// Returns value along X Axis at a screen X position for the currently selected display,
        /// taking any scrolled image into account.
        /// </summary>
        public bool GetXValueAtXPos(int XPos, out double XValue)
        {
            bool ret = false;
            XValue = 0;
            // The coordinate conversions in this group all go through the first selected curve;
            // with none selected they return false and leave the output at zero.
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetXValueAtXPos(XPos, out XValue);
            }

            return ret;
        }

        /// <summary>
        /// Returns value along Y Axis at a screen X position for the currently selected display,
        /// taking any scrolled image into account.
        /// </summary>
        public bool GetYPosAtXPos(int XPos, out int YPos)
        {
            bool ret = false;
            YPos = 0;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetYPosAtXPos(XPos, out YPos);
            }

            return ret;
        }

        /// <summary>
        /// Returns value along Y Axis at a screen X position for the currently selected display,
        /// taking any scrolled image into account.
        /// </summary>
        public bool GetYValueAtXPos(int XPos, out double YValue)
        {
            bool ret = false;
            YValue = 0;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetYValueAtXPos(XPos, out YValue);
            }

            return ret;
        }

        /// <summary>
        /// Returns value along X Axis at a screen Y position for the currently selected display,
        /// taking any scrolled image into account.
        /// </summary>
        public bool GetXPosAtXValue(double XValue, out int XPos)
        {
            bool ret = false;
            XPos = 0;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetXPosAtXValue(XValue, out XPos);
            }

            return ret;
        }

        /// <summary>
        /// Returns value along Y Axis at a screen Y position for the currently selected display,
        /// taking any scrolled image into account.
        /// </summary>
        public bool GetYValueAtYPos(int YPos, out double YValue)
        {
            bool ret = false;
            YValue = 0;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetYValueAtYPos(YPos, out YValue);
            }

            return ret;
        }

        /// <summary>
        /// Returns value along Y Axis at a screen Y position for the currently selected display,
        /// taking any scrolled image into account.
        /// </summary>
        public bool GetYPosAtYValue(double YValue, out int YPos)
        {
            bool ret = false;
            YPos = 0;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetYPosAtYValue(YValue, out YPos);
            }

            return ret;
        }

        /// <summary>
        /// Returns value along Y Axis at a screen Y position for the currently selected display,
        /// taking any scrolled image into account.
        /// </summary>
        public bool GetYValueAtYPosMouseOver(int YPos, out double YValue)
        {
            bool ret = false;
            YValue = 0;

            // In stack mode the band under the pointer is found by testing a fixed X of 100 at
            // YPos, and YPos is made relative to that band's top before conversion: for a band at
            // Y 56, a pointer at 80 becomes 24. Overlaid mode passes the raw YPos to the selected
            // curve. No band hit, or no selection, gives false and 0.
            if (m_Stack == true)
            {
                foreach (ICurveDisplayInterface cdi in m_StackList)
                {
                    if (cdi.IsPointInDrawArea(100, YPos) == true)
                    {
                        ret = cdi.GetYValueAtYPos(YPos - cdi.Location.Y, out YValue);
                        break;
                    }
                }
            }

            else if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetYValueAtYPos(YPos, out YValue);
            }

            return ret;
        }

        /// <summary>
        /// Returns the meta data control with the given ID and associated with the selected sample.
        /// </summary>
        public IMetaDataControl GetMetaControlByID(int ControlID)
        {
            IMetaDataControl ret = null;

            // With a selected curve its own clone is returned; otherwise the first template with
            // that ID from m_MetaDataControlList, or null.
            ICurveDisplayInterface curveToProcess = SelectedDataDisplayItem;
            if (curveToProcess != null)
            {
                ret = curveToProcess.GetMetaControlByID(ControlID);
            }
            else
            {
                // This only returns the FIRST meta control that has the same ID in the CurveDisplayList.
                foreach (IMetaDataControl imdc in m_MetaDataControlList)
                {
                    if (imdc.ControlID == ControlID)
                    {
                        ret = imdc;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Updates the display, without refreshing bitmaps.  Issues an invalidate.
        /// </summary>
        /// <returns>True.</returns>
        public bool InvalidateCurve()
        {
            Invalidate();
            return true;
        }

        /// <summary>
        /// Checks whether the curve has been hit in the current active sample.
        /// </summary>
        public bool IsPointInDrawArea(int X, int Y)
        {
            // Tests only the first selected curve; false when nothing is selected.
            bool ret = false;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].IsPointInDrawArea(X, Y);
            }
            return ret;
        }

        /// <summary>
        /// Checks whether the curve has been hit in the current active sample.
        /// </summary>
        public bool IsPointNearCurve(int X, int Y)
        {
            bool ret = false;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].IsPointNearCurve(X, Y);
            }
            return ret;
        }

        public bool PeaksUp
        {
            set
            {
                if (SelectedDataDisplayItemIndex >= 0)
                {
                    m_CurveList[SelectedDataDisplayItemIndex].PeaksUp = value;
                }
            }
            get
            {
                bool ret = false;
                if (SelectedDataDisplayItemIndex >= 0)
                {
                    ret = m_CurveList[SelectedDataDisplayItemIndex].PeaksUp;
                }
                return ret;
            }
        }

        public bool DrawLeftToRight
        {
            set
            {
                m_DrawLeftToRight = value;
            }
            get
            {
                return m_DrawLeftToRight;
            }
        }

        /// <summary>
        /// Adjusts the current image up and down to fit in a given set of limits.
        /// </summary>
        public bool SetLimitsOnSelectedCurve(double LeftValue, double RightValue, double TopValue, double BottomValue)
        {
            // Only the first selected curve gets the new limits, but every shown curve is re-laid
            // out and re-imaged; unlike SetLimits, the axes are not refreshed here.
            bool ret = false;

            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].SetLimits(LeftValue, RightValue, TopValue, BottomValue);
            }
            SetCurveDimensions();
            MakeNewImagesOfCurves();
            return ret;
        }

        /// <summary>
        /// Sets the curve factory for the display.  The ParentDraw happens when OnChangeCurveComponent
        /// is raised.
        /// </summary>
        public virtual ICurveFactory CurveFactory
        {
            set
            {
                // If set to null, make sure all curves are destroyed.  
                m_CurveFactory = value;
                // A null factory tears down all curves, the stack window, the axis list, the meta
                // control templates and the titles; a non-null one leaves existing curves
                // untouched.
                if (m_CurveFactory == null)
                {
                    ClearAllData();
                    m_StackList.Clear();
                    m_YAxisList.Clear();
                    m_MetaDataControlList.Clear();
                    m_TitleControl.Clear();
                }

                // Notify parent that a factory has been set.
                if (OnChangeCurveComponentHandler != null)
                {
                    // Raised for any value, null included, before the control repaints.
                    OnChangeCurveComponentHandler(this);
                }

                // Redraw this display
                this.Refresh();
            }
            get
            {
                return m_CurveFactory;
            }
        }

        /// <summary>
        /// Y Axis display object (IAxisDisplay interface).  When set, updates the Y axis for
        /// the display.
        /// </summary>
        public virtual IAxisControl YAxis
        {
            set
            {
                // The change event fires before the field is replaced, so handlers that read YAxis
                // still see the previous control.
                if (OnChangeYAxisHandler != null)
                {
                    OnChangeYAxisHandler(this);
                }

                m_YAxisControl = value;

                // Default axis setting on the control is an empty range, causing crashes
                // on zero divisions when the control tries to draw itself.
                if (m_YAxisControl != null)
                {
                    RefreshAxes();
                }
            }
            get
            {
                return m_YAxisControl;
            }
        }

        /// <summary>
        /// X Axis display object (IAxisDisplay interface).
        /// </summary>
        public virtual IAxisControl XAxis
        {
            set
            {
                // As with YAxis, listeners run before the new X axis control is stored.
                if (OnChangeXAxisHandler != null)
                {
                    OnChangeXAxisHandler(this);
                }

                m_XAxisControl = value;
                if (m_XAxisControl != null)
                {
                    RefreshAxes();
                }
            }
            get
            {
                return m_XAxisControl;
            }
        }

        /// <summary>
        /// Raised when a curve factory has been set.
        /// </summary>
        public event ChangeCurveComponentHandler OnChangeCurveComponentHandler;

        /// <summary>
        /// Raised when a new Y axis control is being set.
        /// </summary>
        public event ChangeYAxisHandler OnChangeYAxisHandler;

        /// <summary>
        /// Raised when a new X axis control is being set.
        /// </summary>
        public event ChangeXAxisHandler OnChangeXAxisHandler;

        /// <summary>
        /// Raised when the selected curve changes.
        /// </summary>
        public event ChangeSelectedCurveHandler OnChangeSelectedCurveHandler;

        /// <summary>
        /// Raised with the data values at the mouse position.
        /// </summary>
        public event CurrentPositionHandler OnCurrentPositionHandler;

        /// <summary>
        /// Raised when a meta data control asks for a context menu change.
        /// </summary>
        public event ChangeContextMenuHandler OnChangeContextMenuHandler;

        /// <summary>
        /// Renders the display at the current scale.  If the control has not been sized,
        /// the curve scales are irrelevent, and a factor of 2 is needed to fit the content.
        /// Calls standard repaint machinery, so count the repaints.
        /// </summary>
        private void Draw()
        {
            // Display the image
            if (m_Grafx == null)
            {
                // Creates the screen Graphics on first use if OnLoad has not already done so.
                m_Grafx = this.CreateGraphics();
            }

            // Method A:: Non bitmap
            if (m_UseBitmaps == false)
            {
                // MouseMoveEvent calls this while a meta control is being dragged, so the edit
                // shows at once without waiting for a paint message.
                Draw(m_Grafx, true, true);
            }
            else
            {
                // Method B:: Display using bitmaps.  This allows Fast Scale to work fine, but does
                // not allow the parent to get an image quickly, since this is offscreen.
                PaintBitmap(m_Grafx);
            }
        }

        /// <summary>
        /// Call back for curve draw method.  This is called from the framework OnPaint code.
        /// This method first draws the curves, then draws the non-curve controls on top of the curves.
        /// </summary>
        public void Draw(Graphics dc, bool DrawCurves, bool DrawControls)
        {
            // Draw curves in background.  
            if (DrawCurves == true)
            {
                // In stack mode only the window's bands are drawn; in overlaid mode every curve is
                // drawn into the same frame.
                if (m_Stack == true)
                {
                    DrawStackedCurves(dc);
                }
                else
                {
                    DrawOverlaidCurves(dc);
                }
            }

            // Anomaly master tools are drawn with the curves and the other tools with the
            // controls, so a caller can render either layer alone; with both flags true every tool
            // is drawn after the curves, in list order.
            foreach (IDrawingToolInterface dti in m_DisplayTools)
            {
                if ((DrawCurves == true) &&
                    (dti.ToolType == DisplayInterfaces.DisplayToolTypes.ANOMALY_MASTER))
                {
                    dti.Draw(dc);
                }
                else if ((DrawControls == true) &&
                    (dti.ToolType != DisplayInterfaces.DisplayToolTypes.ANOMALY_MASTER))
                {
                    dti.Draw(dc);
                }
            }
        }

        /// <summary>
        /// Sets the dimensions for curves.  Drawing happens later, including handling
        /// when the control is not yet sized.
        /// </summary>
        private void SetCurveDimensions()
        {
            // Sum display areas of all plots
            int width = 0;

            // The curve width leaves room for the scroll bar whenever it is visible or
            // AllowScrollBarSpace reserves it.
            if (vScrollBarCurves.Visible == true)
            {
                width = this.Width - vScrollBarCurves.Width;
            }

            else if (m_AllowScrollBarSpace == true)
            {
                width = this.Width - vScrollBarCurves.Width;
            }

            else
            {
                width = this.Width;
            }

            if (m_Stack == true)
            {
                int numCurves = m_StackList.Count;
                int numShow = m_StackList.Count;

                int curve_xaddress = 0;
                int curve_yaddress = 0;
                if (numShow > 0)
                {
                    // Bands share the height after one pen gap is taken out between each pair, and
                    // the last band takes the rounding leftover. Example: height 222, 4 bands and
                    // pen 3 give 53 pixels each and 54 for the last, at Y 0, 56, 112 and 168,
                    // ending exactly at 222.
                    int avgWidth = (this.Height - (((numShow - 1) * m_LinePenSize))) / numShow;
                    int bottomWidth = this.Height - ((avgWidth + m_LinePenSize) * (numShow - 1));
                    for (int i = 0; i < numCurves; i++)
                    {
                        m_StackList[i].Location = new Point(curve_xaddress, curve_yaddress);
                        m_StackList[i].Width = width;

                        if (i == (numCurves - 1))
                        {
                            m_StackList[i].Height = bottomWidth;
                        }
                        else
                        {
                            m_StackList[i].Height = avgWidth;
                        }

                        // Adjust MetaData
                        if (m_StackList[i].MetaControlList != null)
                        {
                            // Meta controls take their band's rectangle so they draw and hit-test
                            // inside that band.
                            foreach (IMetaDataControl cur in m_StackList[i].MetaControlList)
                            {
                                cur.Width = m_StackList[i].Width;
                                cur.Height = m_StackList[i].Height;
                                cur.Location = new Point(curve_xaddress, curve_yaddress);
                            }
                        }

                        // Adjust Tools
                        if (m_StackList[i].Selected == true)
                        {
                            // Every tool moves onto a selected band; when several bands are
                            // selected the lowest one wins, because later bands overwrite the
                            // earlier placement.
                            foreach (IDrawingToolInterface dti in m_DisplayTools)
                            {
                                dti.Width = m_StackList[i].Width;
                                dti.Height = m_StackList[i].Height;
                                dti.Location = new Point(curve_xaddress, curve_yaddress);
                            }
                        }

                        // The two steps add avgWidth + m_LinePenSize in total, moving past the
                        // band and its separator gap.
                        curve_yaddress += avgWidth + 1;
                        curve_yaddress += m_LinePenSize - 1;
                    }

                    // The title strip spaces its titles one band step apart; overlaid mode sets
                    // this spacing to 0.
                    m_TitleControl.SpaceBetweenTitles = avgWidth + m_LinePenSize;
                }
            }

            else
            {
                // Overlaid mode gives every curve, meta control and tool the same full-frame
                // rectangle at the origin.
                int height = this.Height;
                int numToDraw = m_CurveList.Count;

                int curve_width = width;
                int curve_height = height;
                int curve_xaddress = 0;
                int curve_yaddress = 0;
                for (int i = 0; i < numToDraw; i++)
                {
                    m_CurveList[i].Location = new Point(curve_xaddress, curve_yaddress);
                    m_CurveList[i].Width = curve_width;
                    m_CurveList[i].Height = curve_height;

                    // Adjust MetaData
                    if (m_CurveList[i].MetaControlList != null)
                    {
                        foreach (IMetaDataControl cur in m_CurveList[i].MetaControlList)
                        {
                            cur.Width = curve_width;
                            cur.Height = curve_height;
                            cur.Location = new Point(curve_xaddress, curve_yaddress);
                        }
                    }
                }

                // Adjust Tools
                foreach (IDrawingToolInterface dti in m_DisplayTools)
                {
                    dti.Width = curve_width;
                    dti.Height = curve_height;
                    dti.Location = new Point(curve_xaddress, curve_yaddress);
                }
                m_TitleControl.SpaceBetweenTitles = 0;
            }
        }

        /// <summary>
        /// Creates new images of curves, used in the Draw call.
        /// </summary>
        private void MakeNewImagesOfCurves()
        {
            // Only the curves being shown are re-imaged: the window in stack mode, every curve
            // otherwise.
            if (m_Stack == true)
            {
                if (m_StackList.Count > 0)
                {
                    foreach (ICurveDisplayInterface cdi in m_StackList)
                    {
                        cdi.MakeNewImage();
                    }
                }
            }
            else if (m_CurveList.Count > 0)
            {
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    cdi.MakeNewImage();
                }
            }
        }

        /// <summary>
        /// Draws the Curves in overlaid mode.
        /// </summary>
        /// <param name="dc"></param>
        private void DrawOverlaidCurves(Graphics dc)
        {
            if (m_CurveList.Count > 0)
            {
                // When using color wash, draw annotation now so it doesn't get covered up.
                if (m_ShowAnnotation == true)
                {
                    // Meta controls are drawn first, underneath the curves; with
                    // ShowSelectedAnnotationOnly, only those of selected curves are drawn.
                    foreach (ICurveDisplayInterface cdi in m_CurveList)
                    {
                        if (m_ShowSelectedAnnotationOnly == false)
                        {
                            if (cdi.MetaControlList != null)
                            {
                                foreach (IMetaDataControl mdc in cdi.MetaControlList)
                                {
                                    // Meta controls that are also UserControls are moved to the
                                    // top of this control, matching the Y of 0 that every overlaid
                                    // curve shares.
                                    if (mdc is UserControl)
                                    {
                                        (mdc as UserControl).Top = 0;
                                    }
                                    mdc.Draw(dc);
                                }
                            }
                        }

                        // Selected Only
                        else if (cdi.Selected == true)
                        {
                            if (cdi.MetaControlList != null)
                            {
                                foreach (IMetaDataControl mdc in cdi.MetaControlList)
                                {
                                    if (mdc is UserControl)
                                    {
                                        (mdc as UserControl).Top = 0;
                                    }
                                    mdc.Draw(dc);
                                }
                            }
                        }
                    }
                }

                // Draw unselected, so selected curves are visible.
                // This may mean we don't see all overlapping curves well, but at least 
                // operator can drag selected ones into best visibility spot.
                ICurveDisplayInterface cc = null;

                // The walk starts at the first curve, or at the last when DrawReverse is set, and
                // covers the whole list either way.
                int loopIndex = 0;
                int delta = 1;
                if (m_DrawReverse == true)
                {
                    loopIndex = m_CurveList.Count - 1;
                    delta = -1;
                }

                for (int i = 0; i < m_CurveList.Count; i++)
                {
                    cc = m_CurveList[loopIndex];

                    // Hidden curves are skipped only in this pass; a selected curve is drawn in
                    // the next pass whether hidden or not.
                    if ((cc.Selected == false) && (cc.Hidden == false))
                    {
                        cc.Draw(dc);
                    }
                    loopIndex += delta;
                }

                // Draw selected
                loopIndex = 0;
                delta = 1;
                if (m_DrawReverse == true)
                {
                    loopIndex = m_CurveList.Count - 1;
                    delta = -1;
                }

                // Selected curves are drawn second so they paint over the unselected ones.
                for (int i = 0; i < m_CurveList.Count; i++)
                {
                    cc = m_CurveList[loopIndex];
                    if (cc.Selected == true)
                    {
                        cc.Draw(dc);
                    }
                    loopIndex += delta;
                }

                // Color wash
                if (m_ShowColorWash == true)
                {
                    // minArr holds, for each pixel column, the highest Y filled so far; it starts
                    // at the control's Bottom property.
                    int[] minArr = new int[this.Width];
                    int y = 0;

                    for (int i = 0; i < this.Width; i++)
                    {
                        minArr[i] = this.Bottom;
                    }

                    ICurveDisplayInterface lastCI = null;
                    // With DrawLastColorWash, the curve drawn last in the chosen order is left out
                    // of the wash and drawn again on top at the end: the last curve normally, the
                    // first when DrawReverse is set.
                    if (m_DrawLastColorWash == true)
                    {
                        if (m_DrawReverse == true)
                        {
                            lastCI = m_CurveList[0];
                        }
                        else
                        {
                            lastCI = m_CurveList[m_CurveList.Count - 1];
                        }
                    }

                    loopIndex = 0;
                    delta = 1;
                    if (m_DrawReverse == true)
                    {
                        loopIndex = m_CurveList.Count - 1;
                        delta = -1;
                    }

                    for (int i = 0; i < m_CurveList.Count; i++)
                    {
                        cc = m_CurveList[loopIndex];
                        if (lastCI != cc)
                        {
                            Pen pen = new Pen(cc.CurveColor);
                            // Each column is filled from the curve down to the highest point
                            // already filled, then that mark is raised, so earlier curves fill to
                            // the bottom and later ones only the band above them. Example: a first
                            // curve at Y 150 fills from 150 down; a second at 100 fills 100 to
                            // 150; a third at 120 fills nothing.
                            for (int j = 0; j < cc.Width; j++)
                            {
                                cc.GetYPosAtXPos(j, out y);
                                // The curve's Y at this column is clamped into its own rectangle
                                // before it is compared.
                                if (y < cc.Location.Y)
                                {
                                    y = cc.Location.Y;
                                }

                                if (y > (cc.Location.Y + cc.Height))
                                {
                                    y = cc.Location.Y + cc.Height;
                                }

                                if (y < minArr[j])
                                {
                                    dc.DrawLine(pen, j, y, j, minArr[j]);
                                    minArr[j] = y;
                                }
                            }
                            pen.Dispose();
                        }
                        loopIndex += delta;
                    }

                    // Draw (and fit) Last Color Wash, OVER all of the other stuff.
                    if (lastCI != null)
                    {
                        // Drawn after the wash so the wash does not cover it.
                        lastCI.Draw(dc);
                    }
                }
            }

            // Force old scroll bar out
            vScrollBarCurves.Visible = false;
            vScrollBarCurves.Invalidate();
        }

        /// <summary>
        /// Draws the Curves in stacked mode.
        /// </summary>
        /// <param name="dc"></param>
        private void DrawStackedCurves(Graphics dc)
        {
            int totalToDraw = m_StackList.Count;
            int numDisplayed = 0;

            bool doScrollBar = false;

            if (m_StackList.Count == 0)
            {
                return;
            }

            // The scroll bar and lock boxes appear only when there are more curves than the window
            // holds; with 4 shown, a fifth curve turns them on.
            if (m_CurveList.Count > m_NumShowStackCurves)
            {
                doScrollBar = true;
            }

            int checkBoxIndex = 0;
            int curveCounter = 0;
            int pen_yaddress = 0;
            foreach (ICurveDisplayInterface cdi in m_StackList)
            {
                // Fill an extra bit of background here
                if ((m_UseBackgroundSelectedColor == true) && (cdi.Selected == true))
                {
                    // The highlight is filled before anything else in the band, so meta data and
                    // the curve draw over it.
                    Rectangle rect = new Rectangle(cdi.Location.X, pen_yaddress, cdi.Width, cdi.Height);
                    dc.FillRectangle(m_BackgroundSelectedBrush, rect);
                }

                // Draw Metadata behind the image, so printing works properly.
                if (cdi.MetaControlList != null)
                {
                    foreach (IMetaDataControl imc in cdi.MetaControlList)
                    {
                        // pen_yaddress is this band's top: after a band at 0 with height 53 it
                        // becomes 54 + 2 = 56, the Y that SetCurveDimensions gave the next band.
                        if (imc is UserControl)
                        {
                            (imc as UserControl).Top = pen_yaddress;
                        }
                        imc.Draw(dc);
                    }
                }

                // Draw curve, which includes axis and title.
                cdi.Draw(dc);

                // Fit the check box to the image
                if (doScrollBar == true)
                {
                    // Each band's lock box goes to its top right corner, at the index of its stack
                    // slot, which is the index ScrollBarChange reads.
                    m_CheckBoxes[checkBoxIndex].Left = cdi.Width - m_CheckBoxes[checkBoxIndex].Width;
                    m_CheckBoxes[checkBoxIndex].Top = cdi.Location.Y;
                    if (m_ShowStackLocks == false)
                    {
                        m_CheckBoxes[checkBoxIndex].Hide();
                    }
                    else
                    {
                        m_CheckBoxes[checkBoxIndex].Show();
                    }
                    checkBoxIndex++;
                    numDisplayed++;
                }

                // A separator is drawn one pixel below each band except the last, in the gap
                // SetCurveDimensions left between bands.
                pen_yaddress = cdi.Location.Y + cdi.Height + 1;
                if (curveCounter < (totalToDraw - 1))
                {
                    dc.DrawLine(m_LinePen, 0, pen_yaddress, cdi.Width, pen_yaddress);
                }

                pen_yaddress += m_LinePenSize - 1;

                curveCounter++;
            }

            // Clear all remaining check boxes that are Visible
            if (m_CurveList.Count <= m_NumShowStackCurves)
            {
                checkBoxIndex = 0;
            }

            while (checkBoxIndex < m_CheckBoxes.GetLength(0))
            {
                if (m_CheckBoxes[checkBoxIndex].Visible == true)
                {
                    m_CheckBoxes[checkBoxIndex].Hide();
                }
                checkBoxIndex++;
            }

            // Set Scroll bar visibility, only in Stack mode.
            if (doScrollBar == true)
            {
                vScrollBarCurves.Visible = true;
                vScrollBarCurves.Invalidate();

                // Refresh the check boxes.
                checkBoxIndex = 0;
                while (checkBoxIndex < numDisplayed)
                {
                    m_CheckBoxes[checkBoxIndex].Refresh();
                    checkBoxIndex++;
                }
            }
            else
            {
                vScrollBarCurves.Visible = false;
                vScrollBarCurves.Invalidate();
            }
        }

        /// <summary>
        /// Returns the limits of the full ranges for the Y axis for the selected object, 
        /// or for 1 if no data has been selected.
        /// </summary>
        public bool GetFullLimits(out double Left, out double Right, out double Top, out double Bottom)
        {
            // Zeros and false when nothing is selected.
            bool ret = false;

            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetFullLimits(out Left, out Right, out Top, out Bottom);
            }
            else
            {
                Left = 0;
                Right = 0;
                Top = 0;
                Bottom = 0;
            }

            return ret;
        }

        public bool GetAxisTitles(out string XShort, out string XLong, out string YShort, out string YLong)
        {
            bool ret = false;

            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetAxisTitles(out XShort, out XLong, out YShort, out YLong);
            }
            else
            {
                XShort = "";
                XLong = "";
                YShort = "";
                YLong = "";
            }

            return ret;
        }

        public bool GetMinMaxInRange(out double Top, out double Bottom)
        {
            bool ret = false;

            if (SelectedDataDisplayItemIndex >= 0)
            {
                ret = m_CurveList[SelectedDataDisplayItemIndex].GetMinMaxInRange(out Top, out Bottom);
            }
            else
            {
                Top = 0;
                Bottom = 0;
            }

            return ret;
        }

        public bool GetXMinMax(out double Min, out double Max)
        {
            bool ret = false;

            double curveLeft = 0;
            double curveRight = 0;
            double curveTop = 0;
            double curveBottom = 0;
            bool first = true;

            Min = 0;
            Max = 0;
            // Spans every curve's full X range, taking both left and right because either may be
            // the larger. The first curve always counts, later ones only when their call succeeds,
            // and the result is the last call's status. Example: full ranges 0 to 100 and 120 to
            // 50 give 0 and 120. No curves give 0, 0 and false.
            foreach (ICurveDisplayInterface dvi in m_CurveList)
            {
                if (first == true)
                {
                    ret = dvi.GetFullLimits(out curveLeft, out curveRight, out curveTop, out curveBottom);
                    Min = Math.Min(curveLeft, curveRight);
                    Max = Math.Max(curveLeft, curveRight);
                    first = false;
                }
                else
                {
                    ret = dvi.GetFullLimits(out curveLeft, out curveRight, out curveTop, out curveBottom);
                    if (ret == true)
                    {
                        Min = Math.Min(Min, curveRight);
                        Max = Math.Max(Max, curveRight);

                        Min = Math.Min(Min, curveLeft);
                        Max = Math.Max(Max, curveLeft);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Sets the limits for all curves.
        /// </summary>
        public bool SetLimits(double LeftValue, double RightValue, double TopValue, double BottomValue)
        {
            bool ret = false;

            // Returns the status of the last curve only; an empty list returns false but still
            // refreshes axes and layout.
            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                ret = cdi.SetLimits(LeftValue, RightValue, TopValue, BottomValue);
            }

            RefreshAxes();
            SetCurveDimensions();
            MakeNewImagesOfCurves();

            return ret;
        }

        /// <summary>
        /// Sets the limits for the display.
        /// </summary>
        public bool SetDefaults(double leftValue, double rightValue, double topValue, double bottomValue)
        {
            // Only stores the defaults: unlike the Default properties it neither refreshes the
            // axes nor touches existing curves, which pick the values up through RefreshAxes or
            // AddData later.
            m_DefaultXLeft = leftValue;
            m_DefaultXRight = rightValue;
            m_DefaultYTop = topValue;
            m_DefaultYBottom = bottomValue;
            return true;
        }

        /// <summary>
        /// Sets the X limits for all curves.
        /// </summary>
        public bool SetXLimits(double LeftValue, double RightValue)
        {
            bool ret = false;

            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                ret = cdi.SetXLimits(LeftValue, RightValue);
            }

            RefreshAxes();
            SetCurveDimensions();
            MakeNewImagesOfCurves();

            return ret;
        }

        /// <summary>
        /// Sets the limits for the given dataVector.
        /// </summary>
        public bool SetYLimits(IDataVector DataVector, double TopValue, double BottomValue)
        {
            bool ret = false;

            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                // Only the first curve bound to this vector is changed; false comes back when none
                // is, though axes and layout are refreshed anyway.
                if (cdi.DataVector == DataVector)
                {
                    ret = cdi.SetYLimits(TopValue, BottomValue);
                    break;
                }
            }

            RefreshAxes();
            SetCurveDimensions();
            MakeNewImagesOfCurves();

            return ret;
        }

        /// <summary>
        /// Sets the Y limits for all curves.
        /// </summary>
        public bool SetYLimits(double TopValue, double BottomValue)
        {
            bool ret = false;

            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                ret = cdi.SetYLimits(TopValue, BottomValue);
            }

            RefreshAxes();
            SetCurveDimensions();
            MakeNewImagesOfCurves();

            return ret;
        }

        /// <summary>
        /// Refreshes the axes, curve dimensions and curve images.
        /// </summary>
        public void UpdateFullDisplay()
        {
            // The same three steps, in the same order, that the limit setters run after changing
            // curves: axes, then layout, then images at the new sizes.
            RefreshAxes();
            SetCurveDimensions();
            MakeNewImagesOfCurves();
        }

        /// <summary>
        /// This property is valid only during the MouseDown event.
        /// This MouseDown will cause change if true, not for a META mouse down.
        /// </summary>
        public bool MouseChangedSelection
        {
            // Set in MouseDownEvent when a click lands on an unselected curve and cleared again at
            // the end of MouseUpEvent.
            get
            {
                return m_MouseChangedSelection;
            }
        }

        /// <summary>
        /// Updates the axis limits, and sends a message to clients about a new axis.
        /// </summary>
        public bool RefreshAxes()
        {
            return RefreshAxes(true);
        }

        /// <summary>
        /// Updates the axis limits, and optionally sends a message to clients about a new axis.
        /// </summary>
        public bool RefreshAxes(bool DoRedraw)
        {
            bool status = true;

            // Defaults are used unless a curve is selected, in which case the first selected
            // curve's titles and limits replace them.
            string xs = m_DefaultXTitleShort;
            string xl = m_DefaultXTitleLong;
            string ys = m_DefaultYTitleShort;
            string yl = m_DefaultYTitleLong;

            double left = m_DefaultXLeft;
            double right = m_DefaultXRight;
            double top = m_DefaultYTop;
            double bottom = m_DefaultYBottom;

            if (SelectedDataDisplayItemIndex >= 0)
            {
                status = m_CurveList[SelectedDataDisplayItemIndex].GetAxisTitles(out xs, out xl, out ys, out yl);
                status = m_CurveList[SelectedDataDisplayItemIndex].GetLimits(out left, out right, out top, out bottom);
            }

            // Adjust for the spectra view of controls.  Ymax and Ymin are misnomers.
            if (m_XAxisControl != null)
            {
                m_XAxisControl.First = left;
                m_XAxisControl.Last = right;
                m_XAxisControl.AxisTitleShort = xs;
                m_XAxisControl.AxisTitleLong = xl;
                m_XAxisControl.RefreshAxis();
            }

            if (m_YAxisControl != null)
            {
                // In stack mode the Y axis control gets the pen gap as padding; overlaid mode
                // passes 0.
                int pad = 0;

                if (m_Stack == true)
                {
                    pad = m_LinePenSize;
                }

                // The axis list is rebuilt here so it reflects the current window or selection
                // before the Y axis reads it.
                UpdateAxisList();
                if (m_YAxisList.Count > 0)
                {
                    m_YAxisControl.AxisUpdateHandler(m_YAxisList, pad);
                }
                else
                {
                    // Reached when the axis list is empty, with nothing selected in overlaid mode
                    // or no bands in stack mode; the limits and titles then go straight onto the Y
                    // axis, with no RefreshAxis call on this path.
                    m_YAxisControl.First = bottom;
                    m_YAxisControl.Last = top;
                    m_YAxisControl.AxisTitleShort = ys;
                    m_YAxisControl.AxisTitleLong = yl;
                }
            }

            if ((DoRedraw == true) && (OnParentRedraw != null))
            {
                OnParentRedraw();
            }

            return status;
        }

        /// <summary>
        /// Updates the display limits based on input rectangle dimensions.
        /// </summary>
        public bool UpdateDisplayRange(int Left, int Right, int Top, int Bottom)
        {
            bool status = true;

            double left = 0;
            double right = 0;
            double top = 0;
            double bottom = 0;

            // Turns a pixel rectangle into value limits separately for each curve, so curves with
            // different scales all zoom to the same screen region. Example: if a curve maps pixel
            // 100 to 20.0 and pixel 300 to 60.0, Left 100 and Right 300 give it an X range of 20.0
            // to 60.0.
            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                cdi.GetXValueAtXPos(Left, out left);
                cdi.GetXValueAtXPos(Right, out right);
                cdi.GetYValueAtYPos(Top, out top);
                cdi.GetYValueAtYPos(Bottom, out bottom);
                cdi.SetLimits(left, right, top, bottom);

                // Each curve is re-imaged here and again, with the new layout, by
                // MakeNewImagesOfCurves below.
                cdi.MakeNewImage();
            }

            RefreshAxes();
            SetCurveDimensions();
            MakeNewImagesOfCurves();
            this.Invalidate();

            return status;
        }

        /// <summary>
        /// Checks whether the left mouse button has been clicked.  If so, figure which of
        /// the displays has been hit, and make it active.
        /// </summary>
        public bool MouseDownEvent(MouseEventArgs e, object CurrentCurve, out bool EventUsed)
        {
            // Always returns true; EventUsed reports only whether a meta control took the click.
            EventUsed = false;

            // A new gesture starts: the release list is emptied and the arguments are kept for
            // OnDoubleClick.
            m_DisplayMouseDownItems.Clear();
            m_MouseEventArgs = e;

            // This event is not valid on a right mouse down...
            m_MouseChangedSelection = false;
            // Only the left button edits, selects or reaches tools; other buttons just reset the
            // gesture state above.
            if (e.Button == MouseButtons.Left)
            {
                RenewGrafx();

                // An editable meta control of a selected curve under the pointer takes the whole
                // gesture, and selection and tools are skipped.
                m_EditMetaDataControl = null;
                List<ICurveDisplayInterface> curveList = null;
                if (m_Stack == true)
                {
                    curveList = m_StackList;
                }
                else
                {
                    curveList = m_CurveList;
                }

                // Check if meta data control was hit
                foreach (ICurveDisplayInterface cdi in curveList)
                {
                    if (cdi.Selected == true)
                    {
                        if (cdi.MetaControlList != null)
                        {
                            foreach (IMetaDataControl cur in cdi.MetaControlList)
                            {
                                if ((cur.AllowEdit == true)
                                   && (cur.IsPointInMetaData(e.X, e.Y) == true))
                                {
                                    m_EditMetaDataControl = cur;
                                }
                            }
                        }
                    }
                }

                if (m_EditMetaDataControl != null)
                {
                    m_EditMetaDataControl.MouseDownEvent(e, m_Grafx);
                    EventUsed = true;
                }

                else
                {
                    int count = 0;
                    int hitIndex = -1;
                    int trueHitIndex = -1;
                    bool mouseDown = false;

                    // SingleSelectMode turns off selection by clicking; tools still receive the
                    // click below.
                    if (m_SingleSelectMode == false)
                    {
                        if (m_Stack == true)
                        {
                            count = 0;
                            // Stack mode hits on the band rectangle alone, and the first band
                            // containing the point is used.
                            foreach (ICurveDisplayInterface cur in m_StackList)
                            {
                                if (cur.IsPointInDrawArea(e.X, e.Y) == true)
                                {
                                    mouseDown = true;
                                    hitIndex = count;
                                    if (cur.Selected == true)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        m_MouseChangedSelection = true;
                                        break;
                                    }
                                }
                                count++;
                            }
                            // trueHitIndex keeps the stack slot for the title strip, whose titles
                            // list only the window, while hitIndex becomes the m_CurveList index
                            // for UpdateSelectedCurve. Example: window C to F, a click on slot 1
                            // gives trueHitIndex 1 and hitIndex 3.
                            trueHitIndex = hitIndex;
                            if (hitIndex >= 0)
                            {
                                hitIndex = m_CurveList.IndexOf(m_StackList[hitIndex]);
                            }
                        }
                        else
                        {
                            count = 0;
                            foreach (ICurveDisplayInterface cur in m_CurveList)
                            {
                                // Overlaid curves share one rectangle, so a hit also needs the
                                // point near the curve line; the first such curve in list order is
                                // used.
                                if ((cur.IsPointInDrawArea(e.X, e.Y) == true) &&
                                    (cur.IsPointNearCurve(e.X, e.Y) == true))
                                {
                                    mouseDown = true;
                                    hitIndex = count;
                                    if (cur.Selected == true)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        m_MouseChangedSelection = true;
                                        break;
                                    }
                                }
                                count++;
                            }
                            trueHitIndex = hitIndex;
                        }

                        if ((hitIndex >= 0) && (mouseDown == true))
                        {
                            bool singleSelection = true;
                            bool selectState = true;
                            TitleControl.SelectMode selectMode = TitleControl.SelectMode.SelectNew;

                            // Control alone, with no other modifier, adds the curve to the
                            // selection or removes it if it is already selected; any other click
                            // replaces the selection.
                            if (ModifierKeys == Keys.Control)
                            {
                                singleSelection = false;
                                selectMode = TitleControl.SelectMode.AddToSelection;
                                // A selected item is deselected by a control click.
                                if (m_CurveList[hitIndex].Selected == true)
                                {
                                    selectState = false;
                                }
                            }
                            else
                            {
                                m_TitleControl.SetSelected(trueHitIndex, false);
                            }

                            m_TitleControl.SetSelected(trueHitIndex, selectState, selectMode);

                            UpdateSelectedCurve(hitIndex, singleSelection, selectState);
                        }
                    }

                    // Tools are tried in three passes, each later pass running only if nothing was
                    // hit before: tools with a pending mouse down, then hit-point tools, which are
                    // remembered for the release, then whole-surface tools.
                    bool toolHit = false;

                    // First check all of the tools which use whole surface... and see if the tool
                    // is also in "normal mode".
                    foreach (IDrawingToolInterface dti in m_DisplayTools)
                    {
                        if ((dti.ControlActive == true) &&
                            (dti.HasPendingMouseDown == true) &&
                            (dti.IsPointInTool(e.X, e.Y) == true))
                        {
                            dti.MouseDownEvent(e);
                            toolHit = true;
                        }
                    }

                    // All other tools...
                    if (toolHit == false)
                    {
                        foreach (IDrawingToolInterface dti in m_DisplayTools)
                        {
                            // Only tool 1 uses entire surface... All others are based on hit points.
                            if ((dti.ToolUsesWholeSurface == false) &&
                                 (dti.ControlActive == true) &&
                                 (dti.IsPointInTool(e.X, e.Y) == true))
                            {
                                dti.MouseDownEvent(e);
                                toolHit = true;
                                // Only the tools recorded here receive the matching MouseUpEvent.
                                m_DisplayMouseDownItems.Add(dti);
                            }
                        }
                    }

                    // Special update for CurveControlTool1, which relies on its own MouseOver.
                    if (toolHit == false)
                    {
                        foreach (IDrawingToolInterface dti in m_DisplayTools)
                        {
                            if ((dti.ToolUsesWholeSurface == true) &&
                                (dti.ControlActive == true) &&
                                (dti.IsPointInTool(e.X, e.Y) == true))
                            {
                                dti.MouseDownEvent(e);
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks whether the left mouse button has been clicked and is being dragged...
        /// </summary>
        public bool MouseMoveEvent(MouseEventArgs e, object CurrentCurve, out bool EventUsed)
        {
            // The position report needs a selected curve; X comes from that curve and Y from the
            // band under the pointer in stack mode or from the same curve otherwise.
            if ((OnCurrentPositionHandler != null) && (SelectedDataDisplayItemIndex >= 0))
            {
                double xv = 0;
                double yv = 0;
                GetXValueAtXPos(e.X, out xv);
                GetYValueAtYPosMouseOver(e.Y, out yv);
                OnCurrentPositionHandler(xv, yv);
            }

            EventUsed = false;

            // During a meta control drag the move goes only to that control and the display is
            // redrawn at once through Draw.
            if (m_EditMetaDataControl != null)
            {
                m_EditMetaDataControl.MouseMoveEvent(e, m_Grafx);
                Draw();
                EventUsed = true;
            }
            else
            {
                List<ICurveDisplayInterface> curveList = null;
                if (m_Stack == true)
                {
                    curveList = m_StackList;
                }
                else
                {
                    curveList = m_CurveList;
                }

                // Always set tooltip removed
                if (OnChangeContextMenuHandler != null)
                {
                    OnChangeContextMenuHandler(null, false);
                }

                // Pass the move to meta data controls under the mouse.
                foreach (ICurveDisplayInterface cdi in curveList)
                {
                    // Moves reach editable meta controls under the pointer on every shown curve,
                    // selected or not.
                    foreach (IMetaDataControl cur in cdi.MetaControlList)
                    {
                        if ((cur.AllowEdit == true)
                           && (cur.IsPointInMetaData(e.X, e.Y) == true))
                        {
                            cur.MouseMoveEvent(e, m_Grafx);
                        }
                    }
                }
            }

            // Every tool receives each move, whatever its active state or position.
            foreach (IDrawingToolInterface dti in m_DisplayTools)
            {
                dti.MouseMoveEvent(e);
            }

            return true;
        }

        /// <summary>
        /// Checks whether the left mouse button has been clicked and released.
        /// </summary>
        public bool MouseUpEvent(MouseEventArgs e, object CurrentCurve, out bool EventUsed)
        {
            EventUsed = false;

            // Ends the meta control drag and releases the control.
            if (m_EditMetaDataControl != null)
            {
                m_EditMetaDataControl.MouseUpEvent(e, m_Grafx);
                EventUsed = true;
                m_EditMetaDataControl = null;
            }

            // Tools hit at mouse down get the release exclusively; when none were recorded, every
            // tool receives it.
            if (m_DisplayMouseDownItems.Count > 0)
            {
                foreach (IDrawingToolInterface dti in m_DisplayMouseDownItems)
                {
                    dti.MouseUpEvent(e);
                }
            }
            else
            {
                foreach (IDrawingToolInterface dti in m_DisplayTools)
                {
                    dti.MouseUpEvent(e);
                }
            }
            m_DisplayMouseDownItems.Clear();
            // final step: Clear this flag.
            m_MouseChangedSelection = false;
            return true;
        }

        /// <summary>
        /// Flag for setting display of title area.
        /// </summary>
        public bool ShowTitle
        {
            set
            {
                m_TitleControl.Visible = value;
                m_ShowTitle = value;
            }
            get
            {
                return m_ShowTitle;
            }
        }

        /// <summary>
        /// Flag for showing the tooltip as an extra line in the title area.
        /// </summary>
        public bool ShowTooltipAsExtraLine
        {
            set
            {
                m_TitleControl.ShowTooltipAsExtraLine = value;
                m_ShowTooltipAsExtraLine = value;
            }
            get
            {
                return m_ShowTooltipAsExtraLine;
            }
        }

        /// <summary>
        /// Sets the string used for when a tooltip is a button for opening.
        /// </summary>
        public string ButtonToolTipOpen
        {
            set
            {
                m_TitleControl.ButtonToolTipOpen = value;
            }
            get
            {
                return m_TitleControl.ButtonToolTipOpen;
            }
        }

        /// <summary>
        /// Sets the string used for when a tooltip is a button for closing.
        /// </summary>
        public string ButtonToolTipClose
        {
            set
            {
                m_TitleControl.ButtonToolTipClose = value;
            }
            get
            {
                return m_TitleControl.ButtonToolTipClose;
            }
        }

        /// <summary>
        /// True to allow scroll bar space, false by default.
        /// </summary>
        public bool AllowScrollBarSpace
        {
            set
            {
                // The drawable width changes, so layout and images are redone at once.
                m_AllowScrollBarSpace = value;
                SetCurveDimensions();
                MakeNewImagesOfCurves();
            }
            get
            {
                return m_AllowScrollBarSpace;
            }
        }

        /// <summary>
        /// Property to show attributes
        /// </summary>
        public bool ShowSecurityAttributes
        {
            set
            {
                m_ShowSecurityAttributes = value;
                m_TitleControl.ShowGlyph = value;
            }
            get
            {
                return m_ShowSecurityAttributes;
            }
        }

        /// <summary>
        /// Save glyph controls whether  save icon is drawn on a selected curve which has new data 
        /// since the last save or sign test.
        /// </summary>
        public bool ShowSaveGlyph
        {
            set
            {
                m_ShowSaveGlyph = value;
                m_TitleControl.ShowSaveGlyph = value;
            }
            get
            {
                return m_ShowSaveGlyph;
            }
        }

        public Dictionary<AxisTypes, IScaleRange> ScaleRanges
        {
            // The live dictionary, the same instance handed to each curve in AddData.
            get
            {
                return m_ScaleRanges;
            }
        }
        
        /// <summary>
        /// Gets the status and meaning for a security element from the DataVector.
        /// </summary>
        /// <returns>The first signature, or null.</returns>
        private SignatureInfo GetSecurityAttributes(IDataVector dataVector)
        {
            SignatureInfo ret = null;
            ISignatureObjectList signatureList = dataVector.SignatureObjectList;

            if ((signatureList != null) && (signatureList.Count > 0))
            {
                ret = signatureList[0]; // assume this is the right one.
            }
            return ret;
        }

        /// <summary>
        /// Sets all displays to use annotation or not.  Use this method only
        /// if you don't need to specifically show or no show a specific annotation.
        /// </summary>
        public bool ShowAnnotation
        {
            set
            {
                m_ShowAnnotation = value;

                // Turning annotation on clears the per-type hide list, so new curves show every
                // type; turning it off keeps the list for later.
                if (m_ShowAnnotation == true)
                {
                    m_AnnotationHideItems.Clear();
                }

                // Applies to the existing meta controls of every curve, not just those in the
                // window.
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    foreach (IMetaDataControl mdc in cdi.MetaControlList)
                    {
                        mdc.ShowOrHideAnnotation(m_ShowAnnotation);
                    }
                }
            }
            get
            {
                return m_ShowAnnotation;
            }
        }

        /// <summary>
        /// Read only by DrawOverlaidCurves; stack drawing always draws every meta control of each
        /// band.
        /// </summary>
        [Category("Display Frame")]
        public bool ShowSelectedAnnotationOnly
        {
            get
            {
                return m_ShowSelectedAnnotationOnly;
            }
            set
            {
                m_ShowSelectedAnnotationOnly = value;
            }
        }

        /// <summary>
        /// Sets all displays to use annotation or not.  Use this method only
        /// if you don't need to specifically enable or disable a specific annotation.
        /// </summary>
        public bool EnableAnnotation
        {
            set
            {
                m_EnableAnnotation = value;

                // Enabling clears the per-type disable list; disabling keeps it, and existing meta
                // controls of every curve take the new state.
                if (m_EnableAnnotation == true)
                {
                    m_AnnotationDisableItems.Clear();
                }

                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    foreach (IMetaDataControl mdc in cdi.MetaControlList)
                    {
                        mdc.EnableOrDisableAnnotation(m_EnableAnnotation);
                    }
                }
            }
            get
            {
                return m_EnableAnnotation;
            }
        }
        

        /// <summary>
        /// Sets all displays to have a specific annotation or not.  This sets or clears a flag
        /// in the annotation hide list. 
        /// </summary>
        public void ShowOrHideAnnotation(AnnotationTypes AnnotationType, bool ShowTheAnnotation)
        {
            // The global flag is set to true without clearing the hide list, so per-type hiding
            // works on top of annotation being on.
            m_ShowAnnotation = true;

            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                foreach (IMetaDataControl mdc in cdi.MetaControlList)
                {
                    mdc.ShowOrHideAnnotation(AnnotationType, ShowTheAnnotation);
                }
            }

            AnnotationHideItem ahi = null;
            // The lookup matches the first entry of this type whatever its StyleClass: showing
            // removes that one entry, and hiding adds a -1 entry only when no entry of this type
            // exists yet.
            foreach (AnnotationHideItem item in m_AnnotationHideItems)
            {
                if (item.AnnotationType == AnnotationType)
                {
                    ahi = item;
                    break;
                }
            }

            if (ShowTheAnnotation == true)
            {
                if (ahi != null)
                {
                    m_AnnotationHideItems.Remove(ahi);
                }
            }
            else
            {
                if (ahi == null)
                {
                    AnnotationHideItem item = new AnnotationHideItem(AnnotationType, -1);
                    m_AnnotationHideItems.Add(item);
                }
            }
        }

        public void ShowOrHideAnnotation(AnnotationTypes AnnotationType, int StyleClass, bool ShowTheAnnotation)
        {
            m_ShowAnnotation = true;

            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                foreach (IMetaDataControl mdc in cdi.MetaControlList)
                {
                    mdc.ShowOrHideAnnotation(AnnotationType, StyleClass, ShowTheAnnotation);
                }
            }

            AnnotationHideItem ahi = null;
            // Here the lookup needs both type and StyleClass, so entries for different styles of
            // one type stay separate and the same pair is never added twice.
            foreach (AnnotationHideItem item in m_AnnotationHideItems)
            {
                if ((item.AnnotationType == AnnotationType) &&
                    (item.StyleClass == StyleClass))
                {
                    ahi = item;
                    break;
                }
            }

            if (ShowTheAnnotation == true)
            {
                if (ahi != null)
                {
                    m_AnnotationHideItems.Remove(ahi);
                }
            }
            else
            {
                if (ahi == null)
                {
                    AnnotationHideItem item = new AnnotationHideItem(AnnotationType, StyleClass);
                    m_AnnotationHideItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Sets all displays to have a specific annotation enabled or not.  This sets or clears a flag
        /// in the annotation disable list.
        /// </summary>
        public void EnableOrDisableAnnotation(AnnotationTypes AnnotationType, bool EnableAnnotation)
        {
            // As with ShowOrHideAnnotation, the global flag is forced on and the per-type list is
            // kept, now for enable state.
            m_EnableAnnotation = true;

            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                foreach (IMetaDataControl mdc in cdi.MetaControlList)
                {
                    mdc.EnableOrDisableAnnotation(AnnotationType, EnableAnnotation);
                }
            }

            AnnotationDisableItem ade = null;
            // Matches the first entry of this type whatever its StyleClass, so enabling removes
            // that entry and disabling adds a -1 entry only when the type has none.
            foreach (AnnotationDisableItem item in m_AnnotationDisableItems)
            {
                if (item.AnnotationType == AnnotationType)
                {
                    ade = item;
                    break;
                }
            }

            if (EnableAnnotation == true)
            {
                if (ade != null)
                {
                    m_AnnotationDisableItems.Remove(ade);
                }
            }
            else
            {
                if (ade == null)
                {
                    AnnotationDisableItem item = new AnnotationDisableItem(AnnotationType, -1);
                    m_AnnotationDisableItems.Add(item);
                }
            }
        }

        public void EnableOrDisableAnnotation(AnnotationTypes AnnotationType, int StyleClass, bool EnableAnnotation)
        {
            m_EnableAnnotation = true;

            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                foreach (IMetaDataControl mdc in cdi.MetaControlList)
                {
                    mdc.EnableOrDisableAnnotation(AnnotationType, StyleClass, EnableAnnotation);
                }
            }

            AnnotationDisableItem ade = null;
            foreach (AnnotationDisableItem item in m_AnnotationDisableItems)
            {
                if ((item.AnnotationType == AnnotationType) &&
                    (item.StyleClass == StyleClass))
                {
                    ade = item;
                    break;
                }
            }

            if (EnableAnnotation == true)
            {
                if (ade != null)
                {
                    m_AnnotationDisableItems.Remove(ade);
                }
            }
            else
            {
                if (ade == null)
                {
                    AnnotationDisableItem item = new AnnotationDisableItem(AnnotationType, StyleClass);
                    m_AnnotationDisableItems.Add(item);
                }
            }
        }

        #region SCROLL BAR EVENTS
        #region Scroll Bar Methods
        /// <summary>
        /// Event is raised when the range scroll bar is changed.  The
        /// Range scroll bar changes which curves appear in the pane.
        /// </summary>
        private void vScrollBarCurves_Scroll(object sender, ScrollEventArgs e)
        {
            // The new scroll value becomes the position of the first unlocked curve in the window.
            ScrollBarChange(e.NewValue);
        }

        private void ScrollBarChange(int NewValue)
        {
            // Asking for the current position again does nothing, so repeated scroll events with
            // the same value cost nothing.
            if (m_FirstCurveToShow != NewValue)
            {
                int stackIndex = 0;
                int numToDraw = m_NumShowStackCurves;
                int toDraw = m_CurveList.Count;
                List<ICurveDisplayInterface> curveHolder = new List<ICurveDisplayInterface>();
                List<ICurveDisplayInterface> newCurveList = new List<ICurveDisplayInterface>();
                List<bool> useArray = new List<bool>();

                // Fill up holder and reset display.
                for (stackIndex = 0; stackIndex < numToDraw; stackIndex++)
                {
                    // Snapshot of the window: each slot's curve and whether its lock box is
                    // checked, with the box state written to the curve's Locked flag. Slots past
                    // the current window hold null and count as unlocked.
                    if (stackIndex < m_StackList.Count)
                    {
                        curveHolder.Add(m_StackList[stackIndex]);
                        if (m_CheckBoxes[stackIndex].Checked == true)
                        {
                            m_StackList[stackIndex].Locked = true;
                            useArray.Add(true);
                        }
                        else
                        {
                            useArray.Add(false);
                            m_StackList[stackIndex].Locked = false;
                        }
                    }
                    else
                    {
                        curveHolder.Add(null);
                        useArray.Add(false);
                    }
                }

                toDraw = 0;
                // Unlocked curves, in list order, form the pool that scrolls; locked curves keep
                // their slot and are left out of the pool.
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    if (cdi.Locked == false)
                    {
                        newCurveList.Add(cdi);
                        toDraw++;
                    }
                }

                // Default for stacks, use curve index param to draw subset of curves
                int curvesToDraw = NewValue;
                m_FirstCurveToShow = curvesToDraw;

                m_StackList.Clear();
                m_TitleControl.Clear();

                // Locked slots keep their curve; each other slot takes the next pool curve from
                // NewValue on, and stays empty once the pool runs out. Example: curves A to F,
                // window B to E with C locked in slot 1, and NewValue 2 give D, C, E, F.
                for (stackIndex = 0; stackIndex < numToDraw; stackIndex++)
                {
                    if ((useArray[stackIndex] == true) && (curveHolder[stackIndex] != null))
                    {
                        m_StackList.Add(curveHolder[stackIndex]);
                        AddTitleAndSecurity(curveHolder[stackIndex], TitleControl.SelectMode.DoNotChangeSelection, false);
                    }
                    else
                    {
                        if (curvesToDraw < toDraw)
                        {
                            m_StackList.Add(newCurveList[curvesToDraw]);
                            AddTitleAndSecurity(newCurveList[curvesToDraw], TitleControl.SelectMode.DoNotChangeSelection, false);
                            curvesToDraw++;
                        }
                    }
                }

                // Titles were rebuilt without changing selection, so they now copy the curves'
                // Selected flags.
                m_TitleControl.SelectFromCurveSelect();

                // Axes refresh without raising OnParentRedraw; the parent is invalidated directly
                // at the end instead.
                RefreshAxes(false);
                SetCurveDimensions();
                MakeNewImagesOfCurves();
                this.Invalidate();
                this.Parent.Invalidate();
            }
        }
        #endregion // Scroll Bar Methods
        #endregion // SCROLL BAR EVENTS

        #region Color Methods

        /// <summary>
        /// Makes check boxes used to lock and unlock selections.
        /// </summary>
        private void MakeCheckBoxes()
        {
            // Fifteen boxes cover at most fifteen stack slots; all start hidden at a placeholder
            // position, and DrawStackedCurves moves and shows the ones in use.
            int numCreate = 15;
            m_CheckBoxes = new CheckBox[numCreate];
            for (int i = 0; i < numCreate; i++)
            {
                m_CheckBoxes[i] = new CheckBox();
                m_CheckBoxes[i].Location = new System.Drawing.Point(224, 136);
                m_CheckBoxes[i].Name = "checkBoxSelect";
                m_CheckBoxes[i].Size = new System.Drawing.Size(16, 16);
                this.Controls.Add(m_CheckBoxes[i]);
                m_CheckBoxes[i].Hide();
            }
        }

        /// <summary>
        /// Returns next new color for new curves.
        /// </summary>
        private Color GetNewColor()
        {
            Color newColor = Color.Red;
            // Wraps to the first color after the last; with the 16 defaults, the 17th curve gets
            // Blue again.
            if (m_CurrentColor >= m_ColorList.Count)
            {
                m_CurrentColor = 0;
            }

            newColor = m_ColorList[m_CurrentColor];
            m_CurrentColor++;

            return newColor;
        }

        /// <summary>
        /// Fills the default color list.
        /// </summary>
        private bool FillColorList()
        {
            // Sixteen default colors; the counter is reset so the next new curve gets Blue.
            m_ColorList.Clear();

            m_ColorList.Add(Color.Blue);
            m_ColorList.Add(Color.Green);
            m_ColorList.Add(Color.Chocolate);
            m_ColorList.Add(Color.MediumSpringGreen);
            m_ColorList.Add(Color.Orange);
            m_ColorList.Add(Color.Brown);
            m_ColorList.Add(Color.DarkSlateGray);
            m_ColorList.Add(Color.BurlyWood);
            m_ColorList.Add(Color.Chartreuse);
            m_ColorList.Add(Color.SteelBlue);
            m_ColorList.Add(Color.Plum);
            m_ColorList.Add(Color.Navy);
            m_ColorList.Add(Color.Purple);
            m_ColorList.Add(Color.CadetBlue);
            m_ColorList.Add(Color.DarkKhaki);
            m_ColorList.Add(Color.DeepSkyBlue);

            m_CurrentColor = 0;

            return true;
        }

        #endregion // COLOR METHODS

        #region Axis/Limit Methods

        /// <summary>
        /// Shorthand that always selects, never deselects, the curve.
        /// </summary>
        private void UpdateSelectedCurve(int SelectedCurveIndex, bool SingleSelection)
        {
            UpdateSelectedCurve(SelectedCurveIndex, SingleSelection, true);
        }

        private void UpdateSelectedCurve(int SelectedCurveIndex, bool SingleSelection, bool SelectState)
        {
            // SelectedCurveIndex is an m_CurveList index; a negative value makes the call do
            // nothing beyond renewing the Graphics.
            RenewGrafx();

            if (SelectedCurveIndex >= 0)
            {
                // Only enable one at a time
                if (SingleSelection == true)
                {
                    // Single selection first clears every other curve in the full list and selects
                    // the target. If the target was already selected, the method stops here: it
                    // reports the change only when other curves were deselected, and skips redraw,
                    // axis refresh and tool notification.
                    bool selectNew = false;
                    bool deselecting = false;

                    // use curve list so hidden files don't cause problems in calling indices.
                    int count = m_CurveList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        ICurveDisplayInterface temp = m_CurveList[i];

                        if (temp != null)
                        {
                            // Deselect all but the current curve.
                            if (i != SelectedCurveIndex)
                            {
                                if (temp.Selected == true)
                                {
                                    deselecting = true;
                                    temp.Selected = false;
                                }
                            }

                            // Select the just touched sample.
                            else
                            {
                                if (temp.Selected == true)
                                {
                                    selectNew = true;
                                }
                                else
                                {
                                    temp.Selected = true;
                                }
                            }
                        }
                    }

                    if (selectNew == true)
                    {
                        if (deselecting == true)
                        {
                            if (OnChangeSelectedCurveHandler != null)
                            {
                                IDataVector DataVector = null;
                                if ((m_CurveList.Count > 0) && (SelectedDataDisplayItemIndex >= 0))
                                {
                                    DataVector = m_CurveList[SelectedDataDisplayItemIndex].DataVector;
                                    if (DataVector != null)
                                    {
                                        OnChangeSelectedCurveHandler(DataVector);
                                    }
                                }
                            }
                        }

                        return;
                    }
                }

                List<ICurveDisplayInterface> controlList = null;
                if (m_Stack == true)
                {
                    controlList = m_StackList;
                }
                else
                {
                    controlList = m_CurveList;
                }
                // Drawing walks the shown list, so the index becomes a stack slot; a curve outside
                // the window gets -1 and is neither changed nor drawn in this loop.
                int trueHit = GetTrueIndex(SelectedCurveIndex);

                int count2 = 0;
                foreach (ICurveDisplayInterface temp in controlList)
                {
                    // Redraw the just touched sample.
                    if (count2 == trueHit)
                    {
                        // The touched curve takes the requested state, is unhidden, and is drawn
                        // straight to the screen.
                        temp.Selected = SelectState;

                        temp.Hidden = false;
                        temp.Draw(m_Grafx);
                    }

                    // Deselect all but the current curve
                    else if (SingleSelection == true)
                    {
                        if (temp.Selected == true)
                        {
                            temp.Selected = false;
                            if (m_Stack == true)
                            {
                                foreach (ICurveDisplayInterface cd in m_StackList)
                                {
                                    if (cd == temp)
                                    {
                                        temp.Draw(m_Grafx);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                temp.Draw(m_Grafx);
                            }
                        }
                    }

                    count2++;
                }

                // Don't set index is multi select was used and any select was not with the
                // single select.
                if ((SingleSelection == true) || (SelectedDataDisplayItemIndex < 0))
                {
                    // The setter deselects everything and reselects this curve; it runs for a
                    // single selection or when no curve is selected at this point.
                    SelectedDataDisplayItemIndex = SelectedCurveIndex;
                }

                // Axes follow the new first selected curve before listeners are told of the
                // change.
                RefreshAxes();

                if (OnChangeSelectedCurveHandler != null)
                {
                    IDataVector DataVector = null;
                    if (m_CurveList.Count > 0)
                    {
                        DataVector = m_CurveList[SelectedDataDisplayItemIndex].DataVector;
                    }
                    OnChangeSelectedCurveHandler(DataVector);
                }

                // Active tools are told last, after axes and listeners have been updated.
                foreach (IDrawingToolInterface dti in m_DisplayTools)
                {
                    if (dti.ControlActive == true)
                    {
                        dti.SelectionChanged();
                    }
                }
            }
        }

        public void HideSelectedCurve()
        {
            IDataVector newSelection = null;
            // Hides the first selected curve and moves the selection to the first visible curve;
            // listeners get null when every curve is hidden. No redraw is done here.
            int hideIndex = SelectedDataDisplayItemIndex;
            if (hideIndex >= 0)
            {
                m_CurveList[hideIndex].Hidden = true;
                m_CurveList[hideIndex].Selected = false;
                m_TitleControl.SetHidden(hideIndex, true);
                int index = 0;
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    if (cdi.Hidden == false)
                    {
                        SelectedDataDisplayItemIndex = index;
                        newSelection = cdi.DataVector;
                        m_CurveList[index].Selected = true;
                        m_TitleControl.SetSelected(index, true, TitleControl.SelectMode.SelectNew);
                        break;
                    }
                    index++;
                }
                UpdateAxisList();

                if (OnChangeSelectedCurveHandler != null)
                {
                    OnChangeSelectedCurveHandler(newSelection);
                }
            }
        }

        public void HideAllCurves(bool HideCurve)
        {
            // Marks every curve and its title hidden, or all visible, and rebuilds the axis list
            // without redrawing.
            int index = 0;
            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                cdi.Hidden = HideCurve;
                m_TitleControl.SetHidden(index++, HideCurve);
            }
            UpdateAxisList();
        }

        public void SetFadedForAllCurves(bool DrawFaded)
        {
            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                cdi.DrawFaded = DrawFaded;
            }
        }

        public void DrawCurveFaded(bool DrawFaded, IDataVector ACurve)
        {
            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                if (cdi.DataVector == ACurve)
                {
                    cdi.DrawFaded = DrawFaded;
                    break;
                }
            }
        }

        public void SetStackPositionByDataVector(IDataVector SelectedSample)
        {
            // Find the curve before FirstIndex in the vertical list
            int hit = 0;
            bool found = false;
            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                if (cdi.DataVector == SelectedSample)
                {
                    found = true;
                    break;
                }
                hit++;
            }

            // Scrolls so the curve becomes the top band, clamped to the last full window. Example:
            // 10 curves with 4 shown put a curve at index 8 at value 6. A missing curve, or
            // overlaid mode, does nothing.
            if ((found == true) && (m_Stack == true))
            {
                int value = hit;
                if (value > (m_CurveList.Count - m_NumShowStackCurves))
                {
                    value = m_CurveList.Count - m_NumShowStackCurves;
                }

                if (value < 0)
                {
                    value = 0;
                }

                // The scroll bar value is set explicitly, since ScrollBarChange only rebuilds the
                // window.
                vScrollBarCurves.Value = value;
                ScrollBarChange(value);
            }
        }
        #endregion // Axis/Limit Methods

        #region CURVE SELECTION METHODS

        /// <summary>
        /// Selects the appropriate item in the tab control from the Curve Display selection value.
        /// This method is called in response to a changing sample in the track bar.
        /// </summary>
        /// <remarks>
        /// Does not give feedback that this selection is changing the current selection.
        /// </remarks>
        public void SelectFromCurveSelect()
        {
            m_TitleControl.SelectFromCurveSelect();
        }

        public bool SelectCurveByDataVector(IDataVector SelectedSample, bool SingleSelection)
        {
            // Find Curve with counter
            int count = 0;
            bool found = false;
            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                if (cdi.DataVector == SelectedSample)
                {
                    found = true;
                    break;
                }
                count++;
            }

            // In stack mode a curve outside the window is scrolled into view first, clamped so the
            // window stays full: with 10 curves and 4 shown, index 9 scrolls to 6.
            if (m_Stack == true)
            {
                if ((m_FirstCurveToShow > count) ||
                    (m_FirstCurveToShow + m_NumShowStackCurves) <= count)
                {
                    int value = count;
                    if (value > (m_CurveList.Count - m_NumShowStackCurves))
                    {
                        value = m_CurveList.Count - m_NumShowStackCurves;
                    }
                    vScrollBarCurves.Value = value;
                    ScrollBarChange(value);
                }
            }

            if (found == true)
            {
                // The title index comes from the curve, since in stack mode the titles follow the
                // window rather than m_CurveList.
                int titleIndex = m_TitleControl.GetIndexByCurve(m_CurveList[count]);
                TitleControl.SelectMode selectMode = TitleControl.SelectMode.AddToSelection;
                if (SingleSelection == true)
                {
                    selectMode = TitleControl.SelectMode.SelectNew;
                }
                m_TitleControl.SetSelected(titleIndex, true, selectMode);

                // Update display.
                UpdateSelectedCurve(count, SingleSelection);
            }

            return found;
        }

        public bool SelectCurveByDataVector(IDataVector SelectedSample)
        {
            return SelectCurveByDataVector(SelectedSample, true);
        }

        public void DeleteSelectedCurve()
        {
            IDataVector newSelection = null;
            int hit = SelectedDataDisplayItemIndex;
            if (hit >= 0)
            {
                // The change handler is unhooked first so the removed curve stops reacting to its
                // data vector.
                if (m_CurveList[hit].Handler != null)
                {
                    m_CurveList[hit].DataVector.OnEndDataVectorChangeHandler -= m_CurveList[hit].Handler;
                    m_CurveList[hit].Handler = null;
                }

                int titleIndex = m_TitleControl.GetIndexByCurve(m_CurveList[hit]);
                m_TitleControl.RemoveAt(titleIndex);
                if (m_Stack == true)
                {
                    if (m_StackList.Contains(m_CurveList[hit]) == true)
                    {
                        m_StackList.Remove(m_CurveList[hit]);
                    }
                }
                m_CurveList.RemoveAt(hit);

                // The first visible remaining curve becomes selected through the setter; if all
                // are hidden none is, and listeners get null.
                int index = 0;
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    if (cdi.Hidden == false)
                    {
                        SelectedDataDisplayItemIndex = index;
                        newSelection = cdi.DataVector;
                        titleIndex = m_TitleControl.GetIndexByCurve(m_CurveList[index]);
                        m_TitleControl.SetSelected(titleIndex, true, TitleControl.SelectMode.SelectNew);
                        break;
                    }
                    index++;
                }

                UpdateAxisList();

                if (OnChangeSelectedCurveHandler != null)
                {
                    OnChangeSelectedCurveHandler(newSelection);
                }
            }
        }

        #endregion // CURVE SELECTION METHODS

        #region MULTI CURVE METHODS

        /// <summary>
        /// Regular or Advanced mode flag for single or multi-highlighting on the Display stack from mouse click.
        /// </summary>
        public bool SingleSelectMode
        {
            set
            {
                m_SingleSelectMode = value;
            }
            get
            {
                return m_SingleSelectMode;
            }
        }

        /// <summary>
        /// If true, the area under overlaid curves is filled with the curve colors.
        /// </summary>
        public bool ShowColorWash
        {
            // Read only by DrawOverlaidCurves; stack mode never draws a color wash.
            set
            {
                m_ShowColorWash = value;
            }
            get
            {
                return m_ShowColorWash;
            }
        }

        /// <summary>
        /// If wash is on, flag set true to wash over selected item, false to 
        /// draw selected item on top of all others.
        /// </summary>
        public bool DrawLastColorWash
        {
            set
            {
                m_DrawLastColorWash = value;
            }
            get
            {
                return m_DrawLastColorWash;
            }
        }

        /// <summary>
        /// Sets the draw order of curves when drawing overlaid.  False
        /// (default) causes the display to draw from the first curves to last
        /// curves, TRUE does the opposite.
        /// </summary>
        public bool DrawReverse
        {
            set
            {
                // Also picks which curve DrawLastColorWash treats as last: the first in the list
                // when reversed.
                m_DrawReverse = value;
            }
            get
            {
                return m_DrawReverse;
            }
        }

        /// <summary>
        /// Sets the flag for whether to show a selection lock checkbox or not after 
        /// curves are used to fill up the Stack Mode window (in advanced mode).
        /// </summary>
        public bool ShowStackLocks
        {
            set
            {
                // Read at the next stack draw; the boxes stay hidden while every curve fits in the
                // window.
                m_ShowStackLocks = value;
            }
            get
            {
                return m_ShowStackLocks;
            }
        }

        /// <summary>
        /// Returns the same pad as the vertical scroll bar occupies with its width.
        /// </summary>
        public int CurveIndent
        {
            get
            {
                // Equals the scroll bar width whether or not the bar is visible.
                return vScrollBarCurves.Width;
            }
        }

        /// <summary>
        /// Returns the index of the selected curve or default.
        /// </summary>
        public int SelectedCurveIndex
        {
            get
            {
                // -1 when nothing is selected.
                return SelectedDataDisplayItemIndex;
            }
        }
        #endregion // MULTI CURVE METHODS

        #region AXIS LIST METHODS

        private bool UpdateAxisList()
        {
            // Copies current limits into each shown curve's YAxisInfo, bottom as First and top as
            // Last, and lists them for the Y axis control: every band in stack mode, only the
            // first selected curve in overlaid mode. Always returns true.
            m_YAxisList.Clear();

            if (m_Stack == true)
            {
                double left = 0;
                double right = 0;
                double top = 0;
                double bottom = 0;
                foreach (ICurveDisplayInterface cdi in m_StackList)
                {
                    cdi.GetLimits(out left, out right, out top, out bottom);
                    cdi.YAxisInfo.First = bottom;
                    cdi.YAxisInfo.Last = top;
                    m_YAxisList.Add(cdi.YAxisInfo);
                }
            }

            else
            {
                int index = SelectedDataDisplayItemIndex;
                if (index >= 0)
                {
                    double left = 0;
                    double right = 0;
                    double top = 0;
                    double bottom = 0;
                    m_CurveList[index].GetLimits(out left, out right, out top, out bottom);
                    m_CurveList[index].YAxisInfo.First = bottom;
                    m_CurveList[index].YAxisInfo.Last = top;
                    m_YAxisList.Add(m_CurveList[index].YAxisInfo);
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Runs when a data vector finishes changing, possibly on another thread; BeginInvoke
        /// reposts the same call on the UI thread and returns without waiting, so the work below
        /// only ever runs on the UI thread.
        /// </summary>
        private void NewSample_OnEndDataVectorChangeHandler(IDataVector DataVector, object ChangeInfo)
        {
            // Sync to parent
            if (this.InvokeRequired == true)
            {
                this.BeginInvoke(new EndDataVectorChangeHandler(NewSample_OnEndDataVectorChangeHandler), DataVector, ChangeInfo);
            }

            else
            {
                string xs; string xl; string ys; string yl;

                bool found = false;
                ICurveDisplayInterface dui = null;

                if (DataVector != null)
                {
                    // The curve's Y axis titles are refreshed from its data; a vector not shown by
                    // any curve is ignored.
                    foreach (ICurveDisplayInterface cdi in m_CurveList)
                    {
                        if (cdi.DataVector == DataVector)
                        {
                            cdi.GetAxisTitles(out xs, out xl, out ys, out yl);
                            cdi.YAxisInfo.AxisTitleLong = yl;
                            cdi.YAxisInfo.AxisTitleShort = ys;
                            found = true;
                            dui = cdi;
                            break;
                        }
                    }

                    if (found == true)
                    {

                        // Default type.
                        AxisTypes dataType = AxisTypes.UNKNOWN;
                        IVectorAxis va = null;
                        // The VALUE axis unit decides which curves share a Y range in GetYRange;
                        // UNKNOWN is used when there is no such axis.
                        dui.DataVector.GetAxisByType(DimensionTypes.VALUE, out va);
                        if (va != null)
                        {
                            dataType = (AxisTypes)va.AxisUnit;
                        }

                        // If added a data point, and we have dynamic scale and we are looking at traces.
                        bool doNewImage = false;
                        // Only an Int32 ChangeInfo equal to 99 selects the incremental path; any
                        // other value, or null, forces a full update.
                        if (ChangeInfo != null)
                        {
                            if (ChangeInfo is Int32)
                            {
                                doNewImage = ((int)ChangeInfo == 99);
                            }
                        }
                        
                        // The rescale branch also needs DynamicRescale on and a scale mode other
                        // than NONE.
                        if ((doNewImage == true) && (m_DynamicRescale == true) && 
                            (dui.DataVector != null) && (m_DisplayScaleMode != DisplayScaleModes.NONE))
                        {
                            m_PartialUpdates++;

                            double sampleLeft = 0;
                            double sampleRight = 0;
                            double limitTop = 0;
                            double limitBottom = 0;
                            double limitLeft = 0;
                            double limitRight = 0;
                            // sampleLeft and sampleRight receive the top and bottom of the current
                            // envelope of curves with this unit, before this curve is refitted.
                            this.GetYRange(out sampleLeft, out sampleRight, dataType);
                            dui.GetMinMaxInRange(out limitTop, out limitBottom);
                            // For the first four passes the curve is fitted to its own data range,
                            // and the envelope is read again with that fit included.
                            if (m_PartialUpdates < 5)
                            {
                                dui.SetYLimits(limitTop, limitBottom);
                            }
                            this.GetYRange(out limitLeft, out limitRight, dataType);
                            // A lone curve in its first two passes keeps its own fit and gets a
                            // full redraw.
                            if ((m_CurveList.Count == 1) && (m_PartialUpdates < 3))
                            {
                                limitLeft = limitTop;
                                limitRight = limitBottom;
                                doNewImage = false;
                            }
                            // New scale is outside of all others.
                            else
                                if ((limitTop > sampleLeft) || (limitBottom < sampleRight))
                                {
                                    // When the new data reaches past the old envelope, the limits
                                    // widen to cover both and the display is fully redrawn.
                                    // Example: envelope 10 to 0 with data 12 to 1 gives 12 to 0.
                                    // Otherwise the second envelope is used and the incremental
                                    // path stays chosen.
                                    limitLeft = Math.Max(sampleLeft, limitTop);
                                    limitRight = Math.Min(sampleRight, limitBottom);
                                    doNewImage = false;
                                }

                            // Keeps a nonzero span with the top above the bottom: flat data at 5.0
                            // gives a top of 5.0 + 1e-10.
                            if (limitLeft <= (limitRight + 1E-11))
                            {
                                limitLeft = limitRight + 1E-10;
                            }
                            dui.SetYLimits(limitLeft, limitRight);
                        }


                        // Update if we are not quickdrawing.
                        if (doNewImage == false)
                        {
                            // Full update: axes, the title's glyph and tooltip, layout, images and
                            // the curve's meta data are all refreshed.
                            RefreshAxes();
                            // Glyph 1 and the vector's title are used unless security display
                            // finds a signature, whose status and meaning replace them.
                            int index = 1;
                            string temp = DataVector.Title;
                            if (m_ShowSecurityAttributes == true)
                            {
                                SignatureInfo si = GetSecurityAttributes(DataVector);
                                if (si != null)
                                {
                                    index = si.Status;
                                    temp = si.Meaning;
                                }
                            }
                            int titleIndex = m_TitleControl.GetIndexByCurve(dui);
                            m_TitleControl.SetGlyph(titleIndex, index);
                            m_TitleControl.SetTooltip(titleIndex, temp);
                            SetCurveDimensions();
                            MakeNewImagesOfCurves();
                            UpdateMetaControls(DataVector);
                        }

                        else
                        {
                            // Incremental path: only the new points are added to the curve's image
                            // and drawn straight to the screen; a negative count skips the draw.
                            int adds = dui.AddPointsToImage();
                            if (adds >= 0)
                            {
                                RenewGrafx();
                                dui.DrawNewPoints(m_Grafx, adds);
                            }
                        }
                    }
                }
            }
        }

        private void UpdateMetaControls(IDataVector DataVector)
        {
            // Tells each meta control of the first curve bound to this vector to reload its data;
            // an unknown vector is ignored.
            ICurveDisplayInterface dui = null;

            foreach (ICurveDisplayInterface cdi in m_CurveList)
            {
                if (cdi.DataVector == DataVector)
                {
                    dui = cdi;
                    break;
                }
            }

            if (dui != null)
            {
                foreach (IMetaDataControl imc in dui.MetaControlList)
                {
                    imc.UpdateMetaData();
                }
            }
        }

        #region Create Functions
        // Called when number of sample to display changes.
        private bool BuildNewStackList()
        {
            // The first selected curve is remembered so its title can be selected again after the
            // titles are rebuilt.
            ICurveDisplayInterface oldCurve = null;
            if (SelectedDataDisplayItemIndex >= 0)
            {
                oldCurve = m_CurveList[SelectedDataDisplayItemIndex];
            }
            m_TitleControl.Clear();

            if (m_Stack == true)
            {
                // The window restarts at the first curve and holds up to m_NumShowStackCurves of
                // them.
                int numToDraw = m_NumShowStackCurves;
                if (m_CurveList.Count < m_NumShowStackCurves)
                {
                    numToDraw = m_CurveList.Count;
                }

                m_StackList.Clear();
                for (int i = 0; i < numToDraw; i++)
                {
                    m_StackList.Add(m_CurveList[i]);
                    AddTitleAndSecurity(m_CurveList[i], TitleControl.SelectMode.DoNotChangeSelection, false);
                }

                if (m_CurveList.Count > m_NumShowStackCurves)
                {
                    // Maximum is Count - shown + 1 so that, with LargeChange 2, the last reachable
                    // value leaves a full window: 7 curves with 4 shown give Maximum 4 and a last
                    // value of 3.
                    vScrollBarCurves.Maximum = m_CurveList.Count - m_NumShowStackCurves + 1;
                    vScrollBarCurves.Invalidate();
                }
            }

            // Properties changed, not stacked, show rest of stuff
            else
            {
                // Overlaid mode hides every lock box and lists the title of every curve, marking
                // hidden curves hidden in the title strip.
                for (int i = 0; i < m_CheckBoxes.GetLength(0); i++)
                {
                    m_CheckBoxes[i].Hide();
                }

                for (int i = 0; i < m_CurveList.Count; i++)
                {
                    int titleIndex = AddTitleAndSecurity(m_CurveList[i], TitleControl.SelectMode.DoNotChangeSelection, false);
                    if (m_CurveList[i].Hidden == true)
                    {
                        m_TitleControl.SetHidden(titleIndex, true);
                    }
                }
            }

            // Restore the index/title selection.
            if (oldCurve != null)
            {
                int titleIndex = m_TitleControl.GetIndexByCurve(oldCurve);
                if (titleIndex  >= 0)
                {
                    m_TitleControl.SelectedIndex = titleIndex;
                }
            }

            // Rebuild order: axis list, axes, layout, then images at the new sizes.
            UpdateAxisList();
            RefreshAxes();
            SetCurveDimensions();
            MakeNewImagesOfCurves();

            return true;
        }

        private bool BuildNewStackList(object ObjToSelect)
        {
            bool ret = false;

            // Rebuilds the window from its current first curve when the list exceeds the window,
            // otherwise from the start, and selects ObjToSelect if it falls inside. Returns true
            // only in stack mode when that curve was found and selected.
            if (m_Stack == true)
            {
                ICurveDisplayInterface selected = null;
                if (m_CurveList.Count > m_NumShowStackCurves)
                {
                    vScrollBarCurves.Maximum = m_CurveList.Count - m_NumShowStackCurves + 1;
                    vScrollBarCurves.Invalidate();
                }

                int numToDraw = m_NumShowStackCurves;
                if (m_CurveList.Count < m_NumShowStackCurves)
                {
                    numToDraw = m_CurveList.Count;
                }

                int start = 0;
                // Contains guards this search, so it always finds the old first band and the
                // window keeps its scroll position.
                if ((m_StackList != null) && (m_StackList.Count > 0) &&
                    (m_CurveList.Count > m_NumShowStackCurves) && m_CurveList.Contains(m_StackList[0]))
                {
                    for (; start < m_CurveList.Count; start++)
                    {
                        if (m_CurveList[start].DataVector == m_StackList[0].DataVector)
                        {
                            break;
                        }
                    }
                }
                m_StackList.Clear();
                m_TitleControl.Clear();

                m_FirstCurveToShow = start;
               
                // go through in order... making sure to handle end of curves
                for (int i = 0, started = start; i < numToDraw && started < m_CurveList.Count; i++, started++)
                {
                    // Near the end of the list the window can hold fewer than m_NumShowStackCurves
                    // curves: 6 curves starting at 4 with 4 shown give 2 bands.
                    m_StackList.Add(m_CurveList[started]);
                    AddTitleAndSecurity(m_CurveList[started], TitleControl.SelectMode.DoNotChangeSelection, false);
                    if (ObjToSelect == m_CurveList[started].DataVector)
                    {
                        selected = m_CurveList[started];
                    }
                }

                if (selected != null)
                {
                    int titleIndex = m_TitleControl.GetIndexByCurve(selected);
                    m_TitleControl.SetSelected(titleIndex, true, TitleControl.SelectMode.SelectNew);
                    int newIndex = m_CurveList.IndexOf(selected);
                    if ((newIndex >= 0) && (newIndex < m_CurveList.Count))
                    {
                        // Selecting through the setter also deselects every other curve.
                        SelectedDataDisplayItemIndex = newIndex;
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Method creates new datatype from the sample infos in SampleList
        /// including drawings, and adds a new CurveInfo object to the CurveDisplayList
        /// with associated Sample, before the incremented selected sample.
        /// Note 1. Sample and SpectraDisplay are received as part of the call.
        /// 2. This method also creates axes if something is selected, otherwise
        /// depends on axis being updated later.
        /// </summary>
        /// <param name="DataObject">Data vector or data holder to add.</param>
        public ICurveDisplayInterface AddData(object DataObject)
        {
            return AddData(DataObject, DisplayCurveStyles.TIME_SERIES, -1);
        }

        public ICurveDisplayInterface AddData(object DataObject, DisplayCurveStyles CurveStyle)
        {
            return AddData(DataObject, CurveStyle, -1);
        }

        public ICurveDisplayInterface AddData(object DataObject, DisplayCurveStyles CurveStyle, int InsertAtIndex)
        {
            return AddData(DataObject, CurveStyle, InsertAtIndex, false);
        }

        public ICurveDisplayInterface AddData(object DataObject, DisplayCurveStyles CurveStyle,
            int InsertAtIndex, bool DisableUpdate)
        {
            // Each new curve restarts the dynamic rescale pass count.
            m_PartialUpdates = 0;

            // Ideally, all this work would be done be ICurveDisplay's derived class, but we need to guess the
            // type here, since we are not sure which type of IData interface is connected
            // to OUR requested curve type.
            ICurveDisplayInterface ret = null;
            IDataVector dataVector = null;
            IDataHolder dataHolder = null;

            // A holder contributes its data only when that data is an IDataVector; any other
            // argument leaves dataVector null and nothing is added.
            if (DataObject is IDataHolder)
            {
                dataHolder = DataObject as IDataHolder;
                if ((dataHolder.Data != null) && (dataHolder.Data is IDataVector))
                {
                    dataVector = dataHolder.Data as IDataVector;
                }
            }
            else if (DataObject is IDataVector)
            {
                dataVector = DataObject as IDataVector;
            }

            // Guard for users of this ole control.
            if (m_CurveFactory == null)
            {
                return ret;
            }

            if (dataVector != null)
            {
                // Ask the iCurveFactory to turn this object into one of my curve types.
                ret = m_CurveFactory.GetCurveObject(dataVector, CurveStyle);

                // Create drawable object, which uses the DataVector and DisplayFrame objects to draw
                if (ret != null)
                {
                    ret.Width = this.Width;
                    ret.Height = this.Height;
                    ret.Location = new System.Drawing.Point(0, 0);
                    // Each new curve takes the next color in the cycle, continuing where the
                    // previous AddData stopped.
                    ret.CurveColor = GetNewColor();
                    ret.SelectedColor = m_SelectedColor;
                    ret.LineThickness = m_LineThickness;
                    ret.DataVector = dataVector;
                    ret.DataHolder = dataHolder;

                    // Every curve is given the control's own ScaleRanges dictionary.
                    ret.ScaleRanges = m_ScaleRanges;

                    // Use current values, not default values. Will be overridden for file based curves.
                    // This allows users of the control to start out with a different nonzero default.
                    ret.SetLimits(DefaultXLeft, DefaultXRight, DefaultYTop, DefaultYBottom);
                }

                // The curve's Y axis info starts with its own axis titles; UpdateAxisList fills in
                // the limits later.
                AxisUpdateInformation temp = new AxisUpdateInformation();
                if ((temp != null) && (ret != null))
                {
                    string xs, xl, ys, yl;
                    ret.GetAxisTitles(out xs, out xl, out ys, out yl);
                    temp.AxisTitleLong = yl;
                    temp.AxisTitleShort = ys;
                }

                if ((m_MetaDataControlList.Count > 0) && (ret != null) &&
                    (ret.MetaControlList != null))
                {
                    foreach (object o in m_MetaDataControlList)
                    {
                        if (o is IMetaDataControl)
                        {
                            IMetaDataControl toClone = o as IMetaDataControl;
                            IMetaDataControl controlNew = null;

                            toClone.CloneTo(ref controlNew);
                            if (controlNew != null)
                            {
                                // Hide and disable entries recorded so far are replayed first and
                                // the global flags last, so a new curve shows the same annotation
                                // state as existing ones.
                                foreach (AnnotationHideItem item in m_AnnotationHideItems)
                                {
                                    controlNew.ShowOrHideAnnotation(item.AnnotationType, item.StyleClass, false);
                                }

                                foreach (AnnotationDisableItem item in m_AnnotationDisableItems)
                                {
                                    controlNew.EnableOrDisableAnnotation(item.AnnotationType, item.StyleClass, false);
                                }

                                controlNew.ShowOrHideAnnotation(m_ShowAnnotation);
                                controlNew.EnableOrDisableAnnotation(m_EnableAnnotation);
                                controlNew.HostControl = this;
                                controlNew.SetData(ret, dataVector);
                                controlNew.BackgroundColor = BackColor;
                                controlNew.OnChangeContextMenuHandler += NewMetaData_OnChangeContextMenuHandler;
                                ret.MetaControlList.Add(controlNew);
                            }
                        }
                    }
                }

                if (ret != null)
                {
                    // remove others from "selectedness"...
                    if (DisableUpdate == false)
                    {
                        // Unless updates are disabled, the new curve becomes the only selected
                        // one.
                        foreach (ICurveDisplayInterface cdi in m_CurveList)
                        {
                            if (cdi.Selected == true)
                            {
                                cdi.Selected = false;
                            }
                        }
                    }

                    ret.YAxisInfo = temp;
                    ret.AutoFullScale = m_AutoFullScale;
                    ret.DynamicRescale = m_DynamicRescale;

                    // Add the curve in ordered fashion.
                    if ((InsertAtIndex >= 0) && (InsertAtIndex < m_CurveList.Count))
                    {
                        m_CurveList.Insert(InsertAtIndex, ret);
                    }
                    else
                    {
                        m_CurveList.Add(ret);
                    }
                    // The setter ignores -1 and any other out-of-range index; a valid insert
                    // position deselects all and selects the new curve even with DisableUpdate
                    // set. Appending with InsertAtIndex equal to the old count also selects it
                    // this way, since that index is valid after the add.
                    SelectedDataDisplayItemIndex = InsertAtIndex;
                    if (DisableUpdate == false)
                    {
                        ret.Selected = true;
                    }

                    // Stack mode rebuilds the window and its titles; overlaid mode inserts only
                    // this curve's title, at the same position, and selects it.
                    if (m_Stack == true)
                    {
                        BuildNewStackList(ret.DataVector);
                    }
                    else
                    {
                        AddTitleAndSecurity(ret, TitleControl.SelectMode.SelectNew, false, InsertAtIndex);
                    }
                    // Get notified when spectra data is changed.
                    EndDataVectorChangeHandler ev = new EndDataVectorChangeHandler(NewSample_OnEndDataVectorChangeHandler);
                    // The handler is kept on the curve so DeleteSelectedCurve, ReplaceData,
                    // RemoveData and ClearAllData can unhook it later.
                    dataVector.OnEndDataVectorChangeHandler += ev;
                    ret.Handler = ev;
                }

                // Do the update stuff, and redraw at end.
                if (DisableUpdate == false)
                {
                    // With DisableUpdate set, axes, layout and images stay as they were until a
                    // later call such as UpdateFullDisplay.
                    RefreshAxes();
                    SetCurveDimensions();
                    MakeNewImagesOfCurves();
                }
            }

            return ret;
        }

        public bool ReplaceData(IDataVector ItemToReplaceDataVector, IDataVector NewItemDataVector)
        {
            // Swaps the data behind an existing curve while it keeps its color, selection, meta
            // controls and X limits; false when either vector is null, there are no curves, or no
            // curve shows the old vector.
            bool ret = true;

            m_PartialUpdates = 0;
            // Check for curves, and valid old and new data before doing anything.
            if ((NewItemDataVector == null) ||
                (ItemToReplaceDataVector == null) ||
                (m_CurveList.Count == 0))
            {
                ret = false;
            }

            if (ret == true)
            {
                // Find the curve.
                ICurveDisplayInterface curveToProcess = null;
                for (int i = 0; i < m_CurveList.Count; i++)
                {
                    curveToProcess = m_CurveList[i];
                    // Check for the same data vector.
                    if ((curveToProcess != null) && (curveToProcess.DataVector == ItemToReplaceDataVector))
                    {
                        break;
                    }
                    else
                    {
                        curveToProcess = null;
                    }
                }

                if (curveToProcess != null)
                {
                    // Change notifications move from the old vector to the new one.
                    if (curveToProcess.Handler != null)
                    {
                        curveToProcess.DataVector.OnEndDataVectorChangeHandler -= curveToProcess.Handler;
                        curveToProcess.Handler = null;
                    }

                    EndDataVectorChangeHandler ev = new EndDataVectorChangeHandler(NewSample_OnEndDataVectorChangeHandler);
                    NewItemDataVector.OnEndDataVectorChangeHandler += ev;
                    curveToProcess.Handler = ev;

                    double LeftScale = 0;
                    double RightScale = 0;
                    double TopScale = 0;
                    double BottomScale = 0;
                    // X limits are read before the swap and put back after it, so the X view
                    // survives the new data; Y limits are not restored here.
                    curveToProcess.GetLimits(out LeftScale, out RightScale, out TopScale, out BottomScale);

                    curveToProcess.DataVector = NewItemDataVector;

                    curveToProcess.SetXLimits(LeftScale, RightScale);

                    // Final special updates section.
                    AddTitleAndSecurity(curveToProcess, TitleControl.SelectMode.DoNotChangeSelection, true);
                    // Meta controls are rebound to the same curve with the new vector.
                    foreach (object o in curveToProcess.MetaControlList)
                    {
                        ((IMetaDataControl)o).SetData(curveToProcess, NewItemDataVector);
                    }

                    // Redraw curve preferably, not whole thing
                    RefreshAxes();
                    // Layout is not rerun, since the curve keeps its place and size.
                    MakeNewImagesOfCurves();
                }
                else
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Replaces the data in DataVector.
        /// </summary>
        public bool ReplaceData(IDataHolder ItemToReplaceDataHolder, IDataHolder NewItemDataHolder)
        {
            // Holder version: both holders must carry IDataVector data, and the new holder is
            // stored on the curve as well.
            bool ret = true;
            IDataVector itemToReplaceDataVector = null;
            IDataVector newItemDataVector = null;

            m_PartialUpdates = 0;
            // Check for curves, and valid old and new data before doing anything.
            if ((ItemToReplaceDataHolder != null) && (ItemToReplaceDataHolder.Data != null) &&
                (ItemToReplaceDataHolder.Data is IDataVector))
            {
                itemToReplaceDataVector = ItemToReplaceDataHolder.Data as IDataVector;
            }
            if ((NewItemDataHolder != null) && (NewItemDataHolder.Data != null) &&
                (NewItemDataHolder.Data is IDataVector))
            {
                newItemDataVector = NewItemDataHolder.Data as IDataVector;
            }
            if ((newItemDataVector == null) ||
                (itemToReplaceDataVector == null) ||
                (m_CurveList.Count == 0))
            {
                ret = false;
            }

            if (ret == true)
            {
                // Find the curve.
                ICurveDisplayInterface curveToProcess = null;
                for (int i = 0; i < m_CurveList.Count; i++)
                {
                    curveToProcess = m_CurveList[i];
                    // Check for the same data vector.
                    if ((curveToProcess != null) && (curveToProcess.DataVector == itemToReplaceDataVector))
                    {
                        break;
                    }
                    else
                    {
                        curveToProcess = null;
                    }
                }

                if (curveToProcess != null)
                {
                    if (curveToProcess.Handler != null)
                    {
                        curveToProcess.DataVector.OnEndDataVectorChangeHandler -= curveToProcess.Handler;
                        curveToProcess.Handler = null;
                    }

                    curveToProcess.DataHolder = NewItemDataHolder;

                    EndDataVectorChangeHandler ev = new EndDataVectorChangeHandler(NewSample_OnEndDataVectorChangeHandler);
                    newItemDataVector.OnEndDataVectorChangeHandler += ev;
                    curveToProcess.Handler = ev;

                    double LeftScale = 0;
                    double RightScale = 0;
                    double TopScale = 0;
                    double BottomScale = 0;
                    curveToProcess.GetLimits(out LeftScale, out RightScale, out TopScale, out BottomScale);

                    curveToProcess.DataVector = newItemDataVector;

                    curveToProcess.SetXLimits(LeftScale, RightScale);

                    // Final special updates section.
                    AddTitleAndSecurity(curveToProcess, TitleControl.SelectMode.DoNotChangeSelection, true);
                    foreach (object o in curveToProcess.MetaControlList)
                    {
                        ((IMetaDataControl)o).SetData(curveToProcess, newItemDataVector);
                    }

                    // Redraw curve preferably, not whole thing
                    RefreshAxes();
                    MakeNewImagesOfCurves();
                }
                else
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Method finds the associated Sample in the CurveDisplayList, destroys 
        /// the CurveInfo object created for it, and removes it from the list.
        /// </summary>
        /// <param name="DataObject">Data vector or list of data vectors to remove.</param>
        public void RemoveData(object DataObject)
        {
            // Accepts a single vector or a List of them; any other argument, or an empty display,
            // does nothing.
            List<IDataVector> dataList = null;

            // First Check for null conditions.
            if (DataObject is List<IDataVector>)
            {
                dataList = DataObject as List<IDataVector>;
            }
            else if (DataObject is IDataVector)
            {
                dataList = new List<IDataVector>();
                dataList.Add(DataObject as IDataVector);
            }

            if ((dataList != null) && (dataList.Count > 0) && (m_CurveList.Count > 0))
            {
                int index = 0;
                List<ICurveDisplayInterface> removeThese = new List<ICurveDisplayInterface>();
                // Each vector removes at most one curve, the first bound to it; vectors not shown
                // are skipped.
                foreach (IDataVector shouldRemove in dataList)
                {
                    ICurveDisplayInterface curveToProcess = null;
                    for (index = 0; index < m_CurveList.Count; index++)
                    {
                        curveToProcess = m_CurveList[index];
                        if ((curveToProcess != null) && (curveToProcess.DataVector == shouldRemove))
                        {
                            removeThese.Add(curveToProcess);
                            break;
                        }
                    }
                }

                if (removeThese.Count > 0)
                {
                    ICurveDisplayInterface oldPreferedCurve = null;
                    bool oldIsInStack = false;
                    int titleIndex = -1;
                    int oldCurveIndex = 0;

                    // For each removal the title and change handler go first; the first selected
                    // curve is remembered and reselected by index if it survives, otherwise the
                    // index falls back to m_FirstCurveToShow.
                    foreach (ICurveDisplayInterface removeThis in removeThese)
                    {
                        // Check for Sample memory and remove.
                        titleIndex = m_TitleControl.GetIndexByCurve(removeThis);

                        m_TitleControl.RemoveAt(titleIndex);

                        if (removeThis.Handler != null)
                        {
                            removeThis.DataVector.OnEndDataVectorChangeHandler -= removeThis.Handler;
                            removeThis.Handler = null;
                        }

                        if (SelectedDataDisplayItemIndex >= 0)
                        {
                            oldPreferedCurve = m_CurveList[SelectedDataDisplayItemIndex];
                        }

                        if ((m_Stack == true) && (m_StackList.Contains(removeThis) == true))
                        {
                            oldCurveIndex = GetTrueIndex(m_CurveList.IndexOf(removeThis));
                            oldIsInStack = true;
                        }

                        m_CurveList.Remove(removeThis);

                        if ((oldPreferedCurve != null) && (oldPreferedCurve.DataVector != removeThis.DataVector))
                        {
                            SelectedDataDisplayItemIndex = m_CurveList.IndexOf(oldPreferedCurve);
                        }
                        else
                        {
                            oldPreferedCurve = null;
                            SelectedDataDisplayItemIndex = m_FirstCurveToShow;
                        }
                    }

                    // Rebuild with new selection if we need to
                    if (m_Stack == false)
                    {
                        // If the curve was previously selected, reselect it.
                        if ((oldPreferedCurve == null) && (m_CurveList.Count > 0))
                        {
                            // Overlaid mode keeps the surviving selection, or else the first
                            // curve, then syncs selection, titles and axes.
                            oldPreferedCurve = m_CurveList[0];
                        }

                        SelectedData = oldPreferedCurve;
                        SelectedDataDisplayItemIndex = m_CurveList.IndexOf(oldPreferedCurve);
                        UpdateSelectedCurve(SelectedDataDisplayItemIndex, true);

                        titleIndex = m_TitleControl.GetIndexByCurve(oldPreferedCurve);
                        m_TitleControl.SetSelected(titleIndex, true, TitleControl.SelectMode.SelectNew);
                        RefreshAxes();
                    }

                    else if (oldIsInStack == true)
                    {
                        // If the curve was previously selected, reselect it.
                        IDataVector prefered = null;
                        if (oldPreferedCurve != null)
                        {
                            prefered = oldPreferedCurve.DataVector;
                        }

                        // When a removed curve was in the window, the window is rebuilt with the
                        // surviving selection; if that fails, the band at the removed curve's slot
                        // is selected, or slot 0 when the window shrank past it.
                        if (BuildNewStackList(prefered) == false)
                        {
                            if (m_StackList.Count > 0)
                            {
                                if (m_StackList.Count <= oldCurveIndex)
                                {
                                    oldCurveIndex = 0;
                                }

                                if (oldCurveIndex < 0)
                                {
                                    oldCurveIndex = 0;
                                }

                                SelectedDataDisplayItemIndex = m_CurveList.IndexOf(m_StackList[oldCurveIndex]);
                            }
                        }
                        RefreshAxes();
                        UpdateSelectedCurve(SelectedDataDisplayItemIndex, true);
                        SetCurveDimensions();
                        MakeNewImagesOfCurves();
                    }

                    // Update the scroll bar max.
                    else
                    {
                        if (m_Stack == true)
                        {
                            // A removed curve outside the window only changes the scroll range.
                            vScrollBarCurves.Maximum = m_CurveList.Count - m_NumShowStackCurves + 1;
                        }
                    }

                    // Update the screen and redraw
                    this.Invalidate();
                    if (OnChangeSelectedCurveHandler != null)
                    {
                        IDataVector DataVector = null;
                        if ((m_CurveList.Count > 0) && 
                            (SelectedDataDisplayItemIndex >= 0) &&
                            (SelectedDataDisplayItemIndex < m_CurveList.Count))
                        {
                            DataVector = m_CurveList[SelectedDataDisplayItemIndex].DataVector;
                        }
                        OnChangeSelectedCurveHandler(DataVector);
                    }

                }

            }
        }

        /// <summary>
        /// Gets a list of spectrum items that are currently checked in
        /// the CurveDisplayControl.
        /// </summary>
        public List<object> SelectedDataList
        {
            get
            {
                // The same list instance comes back on every get, cleared and refilled, so a
                // reference kept from an earlier get changes too.
                m_SelectedDataList.Clear();
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    if (cdi.Selected == true)
                    {
                        m_SelectedDataList.Add(cdi.DataVector);
                    }
                }

                return m_SelectedDataList;
            }
        }

        /// <summary>
        /// Returns the selected ICurveDisplayList or null.
        /// </summary>
        public ICurveDisplayInterface SelectedDataDisplayItem
        {
            get
            {
                ICurveDisplayInterface ret = null;
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    if (cdi.Selected == true)
                    {
                        ret = cdi;
                        break;
                    }
                }
                return ret;
            }
        }

        public int SelectedDataDisplayItemIndex
        {
            get
            {
                // Index of the first selected curve, or -1 when none is selected.
                int ret = -1;
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    if (cdi.Selected == true)
                    {
                        ret = m_CurveList.IndexOf(cdi);
                        break;
                    }
                }
                return ret;
            }
            set
            {
                // Out-of-range values, -1 included, are ignored; a valid one makes this the only
                // selected curve and selects its title.
                if ((value >= 0) && (value < m_CurveList.Count))
                {
                    DeSelectAllData();
                    m_CurveList[value].Selected = true;

                    int titleIndex = m_TitleControl.GetIndexByCurve(m_CurveList[value]);
                    m_TitleControl.SetSelected(titleIndex, true, TitleControl.SelectMode.SelectNew);
                }
            }
        }

        /// <summary>
        /// DeSelects all data in the curve total list.
        /// </summary>
        public void DeSelectAllData()
        {
            for (int i = m_CurveList.Count, j = 0; j < i; j++)
            {
                ICurveDisplayInterface cdi = m_CurveList[j];
                if (cdi != null)
                {
                    if (cdi.Selected == true)
                    {
                        cdi.Selected = false;
                    }
                }
            }
            m_TitleControl.DeSelectAll();
        }

        /// <summary>
        /// Sets a specific indexed dataitem to be either deselected or selected.
        /// </summary>
        /// <param name="NewIndex"></param>
        public void SelectByIndex(int NewIndex, bool DeselectAll)
        {
            // Unlike the index setter, this leaves the title strip untouched unless DeselectAll
            // clears it.
            if ((NewIndex >= 0) && (NewIndex < m_CurveList.Count))
            {
                if (DeselectAll == true)
                {
                    DeSelectAllData();
                }
                m_CurveList[NewIndex].Selected = true;
            }
        }
        
        /// <summary>
        /// Selects all data in the curve total list.
        /// </summary>
        public void SelectAllData()
        {
            for (int i = m_CurveList.Count, j = 0; j < i; j++)
            {
                ICurveDisplayInterface cdi = m_CurveList[j];
                if (cdi != null)
                {
                    if (cdi.Selected == false)
                    {
                        cdi.Selected = true;
                    }
                }
                // Title index j is taken to be the same as the curve index.
                m_TitleControl.SetSelected(j, true, TitleControl.SelectMode.AddToSelection);
            }
        }

        /// <summary>
        /// Removes all curves from the display.
        /// </summary>
        public void ClearAllData()
        {
            for (int i = 0; i < m_CurveList.Count; i++)
            {
                // Handlers are unhooked before the lists are cleared so removed curves stop
                // receiving data events.
                if (m_CurveList[i].Handler != null)
                {
                    m_CurveList[i].DataVector.OnEndDataVectorChangeHandler -= m_CurveList[i].Handler;
                    m_CurveList[i].Handler = null;
                }
            }
            m_CurveList.Clear();
            m_StackList.Clear();
            m_TitleControl.Clear();
            // Scroll position and color cycle restart, so the next curve added is Blue again.
            m_FirstCurveToShow = 0;
            m_CurrentColor = 0;

            for (int i = 0; i < m_CheckBoxes.GetLength(0); i++)
            {
                m_CheckBoxes[i].Hide();
            }
            vScrollBarCurves.Hide();
            this.Invalidate();
        }

        /// <summary>
        /// Gets or sets the spectrum associated with the focus curve item.
        /// This method is the simple way of contolling which curve is shown from
        /// a list of all shown curves (multicurve display), or just the focus.
        /// </summary>
        public object SelectedData
        {
            get
            {
                // The loop has no break, so with several selected curves this returns the last
                // one's vector, whereas SelectedDataDisplayItem returns the first.
                object ret = null;
                foreach (ICurveDisplayInterface cdi in m_CurveList)
                {
                    if (cdi.Selected == true)
                    {
                        ret = cdi.DataVector;
                    }
                }
                return ret;
            }
            set
            {
                // Selects every curve bound to the value and deselects all others; the title strip
                // is not updated.
                for (int i = 0; i < m_CurveList.Count; i++)
                {
                    ICurveDisplayInterface cdi = m_CurveList[i];
                    if (cdi != null)
                    {
                        // Check for SelectedCurve.
                        if (cdi.DataVector == value)
                        {
                            cdi.Selected = true;
                        }
                        else if (cdi.Selected == true)
                        {
                            cdi.Selected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a title and a glyph for the curve to the title control.
        /// </summary>
        /// <param name="Curve">Curve in question.</param>
        /// <param name="TitleSelectMode">Selection mode for the title.</param>
        /// <param name="Replace">True to replace an existing title.</param>
        /// <returns>index of title inside controlheader.</returns>
        private int AddTitleAndSecurity(ICurveDisplayInterface Curve,
            TitleControl.SelectMode TitleSelectMode, bool Replace)
        {
            return AddTitleAndSecurity(Curve, TitleSelectMode, Replace, -1);
        }

        /// <summary>
        /// Adds a title and a glyph for the curve to the title control.
        /// </summary>
        /// <param name="Curve">Curve in question.</param>
        /// <param name="TitleSelectMode">Selection mode for the title.</param>
        /// <param name="Replace">True to replace an existing title.</param>
        /// <param name="InsertAtIndex">Insert position, or -1 to append.</param>
        /// <returns>index of title inside controlheader.</returns>
        private int AddTitleAndSecurity(ICurveDisplayInterface Curve, TitleControl.SelectMode TitleSelectMode,
            bool Replace, int InsertAtIndex)
        {
            int ret = 0;
            int index = m_DefaultGlyphID;
            string temp = Curve.DataVector.Title;

            // With security display on and a signature present, glyph and tooltip come from its
            // Status and Meaning; status 2 on changed data becomes glyph 5 with ChangedDataText.
            if (m_ShowSecurityAttributes == true)
            {
                SignatureInfo si = GetSecurityAttributes(Curve.DataVector);
                if (si != null)
                {
                    index = si.Status;
                    temp = si.Meaning;

                    if (index == 2)
                    {
                        // Give priority to having Changed.
                        if (Curve.DataVector.HasChanged == true)
                        {
                            index = 5;
                            temp = m_ChangedDataText;
                        }
                    }
                }
            }
            
            if (Replace == true)
            {
                ret = m_TitleControl.ReplaceTitle(Curve, index, temp, TitleSelectMode);
            }
            else
            {
                ret = m_TitleControl.AddTitle(Curve, index, temp, TitleSelectMode, InsertAtIndex);
            }

            return ret;
        }

        public List<ICurveDisplayInterface> StackCurveList
        {
            get
            {
                return m_StackList;
            }
        }

        /// <summary>
        /// Sets whether to draw curves stacked or not; default is overlaid (false).
        /// </summary>
        public bool StackCurves
        {
            set
            {
                // Switching modes rebuilds titles, window, axes, layout and images; setting the
                // current value again does nothing.
                if (m_Stack != value)
                {
                    m_Stack = value;
                    m_TitleControl.DoNotAllowComboBox = m_Stack;
                    BuildNewStackList();
                }
            }
            get
            {
                return m_Stack;
            }
        }

        public int NumShowStackCurves
        {
            set
            {
                // The rebuild happens only in stack mode; overlaid mode just stores the value for
                // the next switch.
                if (m_NumShowStackCurves != value)
                {
                    m_NumShowStackCurves = value;
                    if (m_Stack == true)
                    {
                        BuildNewStackList();
                    }
                }
            }
            get
            {
                return m_NumShowStackCurves;
            }
        }
        #endregion  // Create Functions

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vScrollBarCurves = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // vScrollBarCurves
            // 
            this.vScrollBarCurves.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.vScrollBarCurves.Location = new System.Drawing.Point(623, 0);
            this.vScrollBarCurves.Name = "vScrollBarCurves";
            this.vScrollBarCurves.Size = new System.Drawing.Size(17, 222);
            this.vScrollBarCurves.TabIndex = 0;
            this.vScrollBarCurves.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarCurves_Scroll);
            // 
            // CurveControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.vScrollBarCurves);
            this.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            this.Name = "CurveControl";
            this.Size = new System.Drawing.Size(640, 222);
            this.ResumeLayout(false);

        }
        #endregion // Component Designer generated code

        /// <summary>
        /// Signature of OnChangeCurveComponentHandler, raised by the CurveFactory setter with this
        /// control.
        /// </summary>
        public delegate void ChangeCurveComponentHandler(CurveControl CurveCtrl);
        /// <summary>
        /// Receives the first selected curve's data vector, or null when removals or hiding leave
        /// no selection.
        /// </summary>
        public delegate void ChangeSelectedCurveHandler(IDataVector DataVector);
        public delegate void ChangeXAxisHandler(CurveControl CurveCtrl);
        public delegate void ChangeYAxisHandler(CurveControl CurveCtrl);
        /// <summary>
        /// Receives the X and Y data values under the pointer from MouseMoveEvent.
        /// </summary>
        public delegate void CurrentPositionHandler(double X, double Y);
        /// <summary>
        /// Raised by RefreshAxes when asked to redraw.
        /// </summary>
        public delegate void ParentRedraw();
    }
}
