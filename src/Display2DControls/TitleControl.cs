/*
 * Keeps one entry per curve and paints each entry's title as a row on a host UserControl's
 * Graphics. A row can also show a glyph from an image list, an icon for unsaved changes, and the
 * tooltip text as an indented second line. The host forwards mouse and paint calls through the
 * IDrawingToolInterface methods, and these drive tooltips and selection by click, Shift-range or
 * Ctrl-toggle, raising SelectedIndexChanged. When the rows are taller than Height, DoDraw switches
 * to an overflow mode: only selected titles are painted, shifted right of a toggle button that
 * adds an owner-drawn combo box to the host. Selection and hidden flags live on the items, and
 * UpdateComboBox copies them into the combo box. Hit-testing and opening the combo box use
 * HostControl, so it must be set first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DisplayInterfaces;
using DataVectorInterfaces;
using DataVectorBaseItems;

namespace Display2DControls
{
    public class TitleControl : IDrawingToolInterface
    {
        /// <summary>
        /// One entry per curve. The curve supplies the title, colours and changed flag; the entry
        /// holds the glyph index, selection, tooltip text and hidden flag. Hidden entries are still
        /// painted in the list, in italics, but are left out of the combo box.
        /// </summary>
        private class TitleControlItem
        {
            public ICurveDisplayInterface m_Curve;
            /// <summary>
            /// Index into imageList1, in the order the constructor added the images; AddTitle and
            /// ReplaceTitle always overwrite this default.
            /// </summary>
            public int m_GlyphID = 3;
            public bool m_Selected;
            public string m_ToolTip;
            public bool m_Hidden = false;
            /// <summary>
            /// The curve reference is shared rather than duplicated. String.Clone returns the same
            /// string instance, and it is called on m_ToolTip, so m_ToolTip must not be null here.
            /// </summary>
            public void CopyTo(TitleControlItem newItem)
            {
                newItem.m_Curve = m_Curve;
                newItem.m_GlyphID = m_GlyphID;
                newItem.m_Selected = m_Selected;

                newItem.m_ToolTip = (string)m_ToolTip.Clone();
                newItem.m_Hidden = m_Hidden;
            }
        }
        /// <summary>
        /// How AddTitle, ReplaceTitle and SetSelected treat the existing selection. SelectNew
        /// clears every other flag first, and AddToSelection sets the new item's flag on top of the
        /// others. With DoNotChangeSelection, AddTitle leaves the new item unselected.
        /// </summary>
        public enum SelectMode
        {
            DoNotChangeSelection,
            SelectNew,
            AddToSelection,
        };

        /// <summary>
        /// Pixels added below each row by CalculateTitleSpacing; the combo box also uses three
        /// times this value as extra indent for the tooltip line.
        /// </summary>
        private const int m_Pad = 2;

        bool m_ShowGlyph;
        bool m_ShowSaveGlyph;
        bool m_ShowTooltipAsExtraLine;
        bool m_Sorted;
        bool m_AllowSelection = true;
        bool m_AllowMultiSelection = true;
        Color m_SelectedColor = Color.Red;
        List<TitleControlItem> m_Items = new List<TitleControlItem>();
        /// <summary>
        /// Anchor for Shift-click ranges. A plain click, an arrow key or a combo choice sets it. It
        /// is clamped to Count - 1 when used, because items may have been removed since.
        /// </summary>
        int m_LastClickedIndex;
        System.Windows.Forms.ImageList imageList1;
        System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Row whose tooltip is currently assigned to the host, or -1 for none, so moving within
        /// the same row doesn't assign the tooltip again.
        /// </summary>
        int m_ToolTipIndex = -1;
        bool m_Visible = true;
        /// <summary>
        /// Equals the glyph width (16 pixels); it indents the tooltip line under the title in list
        /// mode and in CalculateItemWidth.
        /// </summary>
        int m_Indent;

        System.Windows.Forms.UserControl m_HostControl = null;
  
        /// <summary>
        /// Minimum vertical step between rows. While it is non-zero, Sorted can't be switched on
        /// and IsPointInTool always returns false.
        /// </summary>
        int m_SpaceBetweenTitles;

        /// <summary>
        /// Tooltip for the toggle button and the combo box, kept apart from toolTip1, which
        /// DoMouseMove assigns to the host surface.
        /// </summary>
        System.Windows.Forms.ToolTip m_ToolTipTitle = new System.Windows.Forms.ToolTip();
        string m_ButtonToolTipOpen = "";
        string m_ButtonToolTipClose = "";

        System.Drawing.Font m_Font;
        int m_Width;
        int m_Height;
        System.Drawing.Point m_Location;
        System.Windows.Forms.ComboBox m_TitleComboBox;
        /// <summary>
        /// Preferred combo width, 200 + 150 + 20 + 10 + 1 = 381 pixels. The Width setter narrows
        /// the combo box only once the available width drops to 386 or less.
        /// </summary>
        int m_TitleWidth = 200 + 150 + 20 + 10 + 1;
        System.Windows.Forms.Button m_ButtonUseCombo;
        /// <summary>
        /// True while UpdateComboBox refills the combo box, so TitleComboBox_SelectedIndexChanged
        /// and SetComboBoxHeightByItem ignore the change events that the refill itself triggers.
        /// </summary>
        bool m_FillingComboBox;
        /// <summary>
        /// Set by DoDraw when the rows overflow Height. While it is set, only selected rows are
        /// painted and clicks on rows are ignored.
        /// </summary>
        bool m_UsingComboBox;
        /// <summary>
        /// Whether the combo box is actually open, toggled by the button. While it is true, DoDraw
        /// paints no rows and UpdateComboBox does its work.
        /// </summary>
        bool m_ComboBoxVisible;
        System.Windows.Forms.ImageList ButtonImageList;
        /// <summary>
        /// When set, DoDraw never enters overflow mode and hides the button and the combo box on
        /// the next draw.
        /// </summary>
        bool m_DoNotAllowComboBox;
        /// <summary>
        /// Row colour precedence in DoDraw: m_UseSingleColor wins over m_UseSelectionColor, and
        /// otherwise each curve's own colour is used.
        /// </summary>
        bool m_UseSelectionColor = true;
        bool m_UseSingleColor;
        Color m_SingleColor = Color.Black;

        /// <summary>
        /// Builds the image lists, the tooltips, the combo box and the toggle button without
        /// attaching any of them to a host. The HostControl setter later adds the button, and
        /// ButtonUseCombo_Click adds or removes the combo box.
        /// </summary>
        public TitleControl()
        {
            m_Location.X = 0;
            m_Location.Y = 0;

            m_Font = Control.DefaultFont;

            this.imageList1 = new System.Windows.Forms.ImageList();
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // The order of these Add calls fixes the glyph IDs that the items refer to; some
            // images pass Magenta as their transparent colour.
            this.imageList1.Images.Add(global::Display2DControls.Properties.Resources.UnsupportedFileTypeSignature, System.Drawing.Color.Magenta);
            this.imageList1.Images.Add(global::Display2DControls.Properties.Resources.NoSignature1);
            this.imageList1.Images.Add(global::Display2DControls.Properties.Resources.GoodSignature1);
            this.imageList1.Images.Add(global::Display2DControls.Properties.Resources.BadSignature1);
            this.imageList1.Images.Add(global::Display2DControls.Properties.Resources.OldSignature, System.Drawing.Color.Magenta);
            this.imageList1.Images.Add(global::Display2DControls.Properties.Resources.DirtySignature, System.Drawing.Color.Magenta);
            this.imageList1.Images.Add(global::Display2DControls.Properties.Resources.NotSavedSignature);

            this.ButtonImageList = new System.Windows.Forms.ImageList();
            this.ButtonImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ButtonImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.ButtonImageList.TransparentColor = System.Drawing.Color.Magenta;
            // Index 0 is shown while the combo box is open and index 1 while it is closed.
            this.ButtonImageList.Images.Add(global::Display2DControls.Properties.Resources.ArrowLeft);
            this.ButtonImageList.Images.Add(global::Display2DControls.Properties.Resources.ArrowRight);

            // m_Indent equals the glyph width, so the tooltip line starts under the title text
            // after one glyph's width.
            m_Indent = imageList1.ImageSize.Width;

            // 
            // toolTip1
            // 
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 0;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.UseFading = true;
            this.toolTip1.UseAnimation = true;

            this.m_TitleComboBox = new System.Windows.Forms.ComboBox();
            this.m_TitleComboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right;
            // OwnerDrawVariable lets TitleComboBox_MeasureItem give each entry its own height, so
            // entries with multi-line tooltips grow taller.
            this.m_TitleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_TitleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_TitleComboBox.FormattingEnabled = true;
            this.m_TitleComboBox.Name = "comboBoxTitles";
            this.m_TitleComboBox.Size = new System.Drawing.Size(this.m_TitleWidth, 150);
            this.m_TitleComboBox.TabIndex = 1;
            // Starting drop-down height; the Height setter replaces it once Height leaves enough
            // room.
            this.m_TitleComboBox.DropDownHeight = 400;
            this.m_TitleComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.TitleComboBox_DrawItem);
            this.m_TitleComboBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.TitleComboBox_MeasureItem);
            this.m_TitleComboBox.SelectedIndexChanged += new System.EventHandler(this.TitleComboBox_SelectedIndexChanged);
            this.m_TitleComboBox.Font = m_Font;
            // The combo box starts hidden and outside any host until the toggle button is pressed.
            this.m_TitleComboBox.Visible = false;

            this.m_ButtonUseCombo = new System.Windows.Forms.Button();

            // The button sits at (1,1) and is 20 pixels wide, so its Right is 21. The combo box is
            // placed at x = 23, and DoDraw shifts titles to the same x in overflow mode.
            this.m_ButtonUseCombo.Location = new System.Drawing.Point(1, 1);
            this.m_ButtonUseCombo.Name = "buttonUseCombo";
            this.m_ButtonUseCombo.Size = new System.Drawing.Size(20, 24);
            this.m_ButtonUseCombo.TabIndex = 4;
            this.m_ButtonUseCombo.Text = "";
            this.m_ButtonUseCombo.UseVisualStyleBackColor = true;
            this.m_ButtonUseCombo.Visible = false;
            this.m_ButtonUseCombo.Click += new System.EventHandler(this.ButtonUseCombo_Click);
            // Starts with the closed-state arrow (index 1).
            this.m_ButtonUseCombo.Image = ButtonImageList.Images[1];

            // The open text is still empty at this point; a value set later through
            // ButtonToolTipOpen is applied on the next toggle, or when DoDraw leaves overflow
            // mode.
            this.m_ToolTipTitle.SetToolTip(this.m_ButtonUseCombo, m_ButtonToolTipOpen);
            // Lets the arrow keys step through the selection while the toggle button has focus.
            this.m_ButtonUseCombo.KeyUp += new KeyEventHandler(m_ButtonUseCombo_KeyUp);

            this.m_TitleComboBox.Location = new System.Drawing.Point(this.m_ButtonUseCombo.Right + 2, 0);
        }

        /// <summary>
        /// Up moves the selection one item up and Down one item down. All selection flags are
        /// cleared first, while the loop remembers the index of the last selected item; with
        /// several selected, the highest index wins. The new index is clamped to 0..Count-1: with 5
        /// items and item 4 selected, Down gives 5, which is clamped back to 4. Nothing is selected
        /// and no event fires when no item was selected.
        /// </summary>
        void m_ButtonUseCombo_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.KeyData == System.Windows.Forms.Keys.Up || e.KeyData == System.Windows.Forms.Keys.Down)
            {
                int inc = 1;
                if(e.KeyData == System.Windows.Forms.Keys.Up)
                    inc = -1;

                int index = -1;
                foreach(var item in m_Items)
                {
                    if(item.m_Selected)
                        index = m_Items.IndexOf(item);

                    item.m_Selected = false;
                }

                if(index >= 0)
                {
                    index += inc;

                    if(index >= m_Items.Count)
                        index = m_Items.Count-1;

                    if(index < 0)
                        index = 0;

                    m_Items[index].m_Selected = true;
                    // Selecting an item un-hides it, so it shows again in the combo box.
                    m_Items[index].m_Hidden = false;
                    m_LastClickedIndex = index;

                    SetComboBoxHeightByItem();

                    if (this.m_ComboBoxVisible)
                    {
                        UpdateComboBox();
                    }

                    Invalidate();

                    if (SelectedIndexChanged != null)
                    {
                        EventArgs a = new EventArgs();
                        SelectedIndexChanged(this, a);
                    }
                }
            }
            // Leaves the key unhandled so it still reaches the button's own processing.
            e.Handled = false;
        }

        /// <summary>
        /// The base entry height is the row step from CalculateTitleSpacing: a 13.4-pixel font
        /// rounds to 13, with glyphs shown this becomes 16, and the pad makes 18. With the tooltip
        /// line shown, CalculateTitleHeight(18, tip) adds 18 plus 18 for each '\r' in the tooltip,
        /// so a one-line tooltip gives 36. Index -1 just doubles the base height.
        /// </summary>
        private void TitleComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Same rounding as DoDraw, so combo entries match the list rows.
            e.ItemHeight = this.CalculateTitleSpacing((int)(this.Font.GetHeight() + 0.5));

            if (m_ShowTooltipAsExtraLine)
            {
                if (e.Index >= 0)
                    e.ItemHeight += this.CalculateTitleHeight(e.ItemHeight, ComboItem(e.Index).m_ToolTip);
                else
                    e.ItemHeight += e.ItemHeight;
            }
            e.ItemWidth = m_TitleComboBox.Width;
        }

        /// <summary>
        /// The entry's colour comes from the curve: its SelectedColor when the entry is selected,
        /// focused or in the edit area, otherwise its CurveColor. The control's own SelectedColor
        /// is not used here. Then the glyph, the save icon, the title and the tooltip line are
        /// drawn from left to right.
        /// </summary>
        private void TitleComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 && e.Index < this.m_Items.Count)
                return;
            // ComboItem maps the combo index onto the non-hidden items, because hidden items have
            // no combo entry.
            TitleControlItem comboItem = ComboItem(e.Index);

            Color color = Color.Black;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected ||
                (e.State & DrawItemState.Focus) == DrawItemState.Focus ||
                (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit)
            {
                color = comboItem.m_Curve.SelectedColor;
            }
            else
            {
                color = comboItem.m_Curve.CurveColor;
            }

            Rectangle rectangle = new Rectangle(e.Bounds.Left, e.Bounds.Top, 
                e.Bounds.Width, e.Bounds.Height);

            e.Graphics.FillRectangle(Brushes.Transparent, rectangle);

            int offset = e.Bounds.X;
            if (m_ShowGlyph)
            {
                imageList1.Draw(e.Graphics, offset, e.Bounds.Top, comboItem.m_GlyphID);
                // Each icon advances the text by its 16-pixel width plus 2 pixels.
                offset += imageList1.ImageSize.Width + 2;
            }

            if (m_ShowSaveGlyph && comboItem.m_Curve.DataVector.HasChanged)
            {
                e.Graphics.DrawImage(global::Display2DControls.Properties.Resources.Floppy__not_saved_v2, offset, e.Bounds.Top, 16, 16);
                offset += imageList1.ImageSize.Width + 2;
            }

            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
            // A null title is skipped, but the tooltip line is still drawn below it.
            if (comboItem.m_Curve.DataVector.Title != null)
                e.Graphics.DrawString(comboItem.m_Curve.DataVector.Title, 
                                           m_TitleComboBox.Font, brush, 
                                           new RectangleF(offset + 2, e.Bounds.Y,
            e.Bounds.Width,
            e.Bounds.Height));

            if (m_ShowTooltipAsExtraLine)
            {
                // The tooltip line starts one font height lower and 2 + 3 × m_Pad = 8 pixels right
                // of the icons.
                e.Graphics.DrawString(comboItem.m_ToolTip, m_TitleComboBox.Font, brush,
                                                                new RectangleF(offset + 2 + m_Pad * 3, e.Bounds.Y + e.Font.Height,
                                                                e.Bounds.Width,
                                                                e.Bounds.Height));
            }
            // The brush is created for each entry, so it is disposed here.
            brush.Dispose();
        }

        /// <summary>
        /// Turns a user's combo choice into a single selection in the list. The combo index is
        /// mapped back to the item's index in m_Items, all other flags are cleared, and the item
        /// becomes the Shift-click anchor and the only selected item before SelectedIndexChanged
        /// fires. Changes made by UpdateComboBox's own refill are ignored through
        /// m_FillingComboBox.
        /// </summary>
        private void TitleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_FillingComboBox)
            {
                int index = m_Items.IndexOf(ComboItem(m_TitleComboBox.SelectedIndex));
                foreach (TitleControlItem item in m_Items)
                {
                    item.m_Selected = false;
                }
                m_Items[index].m_Selected = true;
                m_Items[index].m_Hidden = false;
                m_LastClickedIndex = index;

                SetComboBoxHeightByItem();

                Invalidate();

                if (SelectedIndexChanged != null)
                {
                    EventArgs a = new EventArgs();
                    SelectedIndexChanged(this, a);
                }
            }
        }

        /// <summary>
        /// Sets the combo box's ItemHeight to the row step, or, with the tooltip line shown, to the
        /// row step plus the tooltip height of the entry currently selected in the combo box. For a
        /// step of 18 and a tooltip with one '\r', CalculateTitleHeight gives 36, so the height is
        /// 54. GetItemHeight returns the same step for any index. ItemHeight is written only when
        /// the value differs.
        /// </summary>
        private void SetComboBoxHeightByItem()
        {
            if (!m_FillingComboBox)
            {
                int height = this.GetItemHeight(0);
                int sel = m_TitleComboBox.SelectedIndex;
                if (m_ShowTooltipAsExtraLine && sel >= 0)
                {
                    height = this.CalculateTitleHeight(height, ComboItem(sel).m_ToolTip) + height;
                }
                if (height != m_TitleComboBox.ItemHeight)
                    m_TitleComboBox.ItemHeight = height;
            }
        }

        /// <summary>
        /// Opens or closes the combo box. Closing hides it, removes it from the host and restores
        /// the closed image and tooltip. Opening adds it to the host, fills it, sizes it and shows
        /// it. Both directions use m_HostControl, so HostControl must be set.
        /// </summary>
        private void ButtonUseCombo_Click(object sender, EventArgs e)
        {
            if (m_ComboBoxVisible)
            {
                m_TitleComboBox.Visible = false;
                m_ComboBoxVisible = false;
                m_ButtonUseCombo.Image = ButtonImageList.Images[1];
                m_ToolTipTitle.SetToolTip(m_ButtonUseCombo, m_ButtonToolTipOpen);
                if (m_HostControl.Controls.Contains(this.m_TitleComboBox))
                {
                    m_HostControl.Controls.Remove(this.m_TitleComboBox);
                }
            }
            else
            {
                if (!m_HostControl.Controls.Contains(this.m_TitleComboBox))
                {
                    m_HostControl.Controls.Add(this.m_TitleComboBox);
                }
                // The flag must be set before UpdateComboBox, because UpdateComboBox does nothing
                // while the combo box is closed.
                m_ComboBoxVisible = true;
                UpdateComboBox();
                SetComboBoxHeightByItem();
                m_TitleComboBox.Visible = true;
                m_ButtonUseCombo.Image = ButtonImageList.Images[0];
                m_ToolTipTitle.SetToolTip(m_ButtonUseCombo, m_ButtonToolTipClose);
            }
        }

        #region ITitleControlInterface Members

        /// <summary>
        /// The HostControl setter writes m_Font directly, so only this setter also passes the font
        /// to the combo box.
        /// </summary>
        public Font Font
        {
            get { return this.m_Font; }
            set
            {
                m_Font = value;
                this.m_TitleComboBox.Font = m_Font;
            }
        }

        /// <summary>
        /// Width of the area available to the control. While it exceeds 386 the combo box keeps its
        /// 381-pixel width; otherwise the combo box is 5 pixels narrower than this, so a width of
        /// 300 gives 295. Repeating the same value does nothing.
        /// </summary>
        public int Width
        {
            get { return this.m_Width; }
            set 
            {
                if (m_Width != value)
                {
                    m_Width = value;
                    if (m_TitleComboBox != null)
                    {
                        if (m_Width > m_TitleWidth + 5)
                        {
                            if (m_TitleComboBox.Width != m_TitleWidth)
                            {
                                	m_TitleComboBox.Width = m_TitleWidth;
                            }
                        }
                        else
                        {
                            m_TitleComboBox.Width = m_Width - 5;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DoDraw compares the total row height with this value to decide on overflow mode. The
        /// drop-down gets the room left below the combo box, but only when more than 30 pixels
        /// remain: a height of 500 with a 21-pixel combo box gives 479.
        /// </summary>
        public int Height
        {
            get { return this.m_Height; }
            set 
            {
                m_Height = value;
                if (m_TitleComboBox != null && m_Height > m_TitleComboBox.Height + 30)
                {
                    m_TitleComboBox.DropDownHeight = m_Height - m_TitleComboBox.Height;
                }
            }
        }

        public Point Location
        {
            get { return this.m_Location; }
            set 
            {
                m_Location = value;
            }
        }

        public bool Visible
        {
            get { return this.m_Visible; }
            set { m_Visible = value; }
        }

        private void Invalidate()
        {
        }

        /// <summary>
        /// Returns Graphics from the host, or null when there is no host; callers dispose it.
        /// CalculateItemWidth calls MeasureString on the result, so measuring rows requires a host.
        /// </summary>
        private Graphics CreateGraphics()
        {
            Graphics g = null;
            if (this.m_HostControl != null)
            {
                g = m_HostControl.CreateGraphics();
            }
            return g;
        }

        /// <summary>
        /// Row step: the font height, raised to the glyph height (16) when either icon is shown,
        /// plus m_Pad. A font height of 13 with glyphs gives 16 + 2 = 18, and without glyphs 15.
        /// </summary>
        private int CalculateTitleSpacing(int FontHeight)
        {
            int title_space = FontHeight;
            if (m_ShowGlyph || m_ShowSaveGlyph)
            {
                title_space = Math.Max(title_space, imageList1.ImageSize.Height);
            }
            title_space += m_Pad;
            return title_space;
        }

        /// <summary>
        /// Height of a multi-line text: one FontHeight plus one more for each '\r'. So "a\r\nb"
        /// with 13 gives 26, while a lone '\n' adds nothing. Title must not be null.
        /// </summary>
        private int CalculateTitleHeight(int FontHeight, string Title)
        {
            int title_space = FontHeight;
            for (int index=0; index<Title.Length; index++)
            {
                if (Title[index].Equals('\r'))
                    title_space += FontHeight;
            }

            return title_space;
        }

        public int SpaceBetweenTitles
        {
            get
            {
                return m_SpaceBetweenTitles;
            }
            set
            {
                if (m_SpaceBetweenTitles != value)
                {
                    m_SpaceBetweenTitles = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The setting takes effect at the next DoDraw, which then turns overflow mode and the
        /// combo box off.
        /// </summary>
        public bool DoNotAllowComboBox
        {
            get
            {
                return m_DoNotAllowComboBox;
            }
            set
            {
                m_DoNotAllowComboBox = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Paints the rows, and also decides between list mode and overflow mode each time it
        /// draws. When the control is invisible, the button and the combo box are hidden too. The
        /// row step is the larger of the computed spacing and SpaceBetweenTitles. The total height
        /// of all items is compared against Height to pick the mode. Rows are then painted from y =
        /// 0 downward, unless the combo box is open.
        /// </summary>
        private void DoDraw(Graphics dc)
        {
            if (!this.Visible)
            {
                m_ButtonUseCombo.Visible = false;
                m_TitleComboBox.Visible = false;
                return;
            }

            bool show_save = m_ShowSaveGlyph;

            bool comboNeeded = false;

            int title_offset = 0;

            // Rounds the font height to the nearest pixel: 13.6 becomes 14.
            int font_height = (int)(this.Font.GetHeight() + 0.5) ;

            int title_space = CalculateTitleSpacing(font_height);

            // Adjust title_space if we have been given a specific difference
            title_space = Math.Max(title_space, m_SpaceBetweenTitles);

            int total_height = 0;
            // Every item counts toward the total, even those with empty titles that the painting
            // loop below skips.
            foreach (TitleControlItem item in m_Items)
            {
                total_height += title_space;
                if (m_ShowTooltipAsExtraLine)
                {
                    total_height += this.CalculateTitleHeight(font_height, item.m_ToolTip);
                }
            }

            // Three cases. When the combo box is not allowed, everything is turned off. When the
            // rows overflow, the button is shown and titles move right of it to x = 23, but
            // whether the combo box is open stays with the button. When the rows fit again after
            // an overflow, the button and combo box are reset to their closed state.
            if(m_DoNotAllowComboBox)
            {
                m_ButtonUseCombo.Visible = false;
                m_UsingComboBox = false;
                m_TitleComboBox.Visible = false;
                m_ComboBoxVisible = false;
            }
            else if (total_height > m_Height)
            {
                m_ButtonUseCombo.Visible = true;
                m_UsingComboBox = true;
                title_offset = m_ButtonUseCombo.Right + 2;
                comboNeeded = true;
            }
            else if (m_UsingComboBox)
            {
                m_ButtonUseCombo.Visible = false;
                m_UsingComboBox = false;
                m_TitleComboBox.Visible = false;
                m_ComboBoxVisible = false;
                m_ButtonUseCombo.Image = ButtonImageList.Images[1];
                m_ToolTipTitle.SetToolTip(m_ButtonUseCombo, m_ButtonToolTipOpen);
            }

            // While the combo box is open it shows the titles, so nothing is painted on the
            // surface.
            if (!m_ComboBoxVisible)
            {
                int counter = 0;

                int offsetY = 0;
                int titleOffset = 0;

                Brush brush;
                bool show_row = true;
                foreach (TitleControlItem item in this.m_Items)
                {
                    // Items with a null or empty title take no row, which GetItemRectangle
                    // reproduces.
                    if (item.m_Curve.DataVector.Title != null && item.m_Curve.DataVector.Title.Length > 0)
                    {
                        show_row = true;
                        if (comboNeeded)
                        {
                            // In overflow mode only selected titles are painted, stacked from the
                            // top.
                            show_row = item.m_Selected;
                        }
                        if (show_row)
                        {
                            titleOffset = title_offset;

                            if (m_ShowGlyph)
                            {
                                imageList1.Draw(dc, titleOffset, offsetY, item.m_GlyphID);
                                titleOffset += imageList1.ImageSize.Width + 2;
                            }

                            if (show_save && item.m_Curve.DataVector.HasChanged)
                            {

                                dc.DrawImage(global::Display2DControls.Properties.Resources.Floppy__not_saved_v2, titleOffset, offsetY, 16, 16);
                                titleOffset += imageList1.ImageSize.Width + 2;
                            }
                            if (m_UseSingleColor)
                            {
                                brush = new System.Drawing.SolidBrush(this.m_SingleColor);
                            }
                            else if (m_UseSelectionColor)
                            {
                                if (item.m_Selected)
                                    brush = new System.Drawing.SolidBrush(m_SelectedColor);
                                else
                                    brush = new System.Drawing.SolidBrush(item.m_Curve.CurveColor);

                            }
                            else
                            {
                                brush = new System.Drawing.SolidBrush(item.m_Curve.CurveColor);
                            }
                            // Hidden items are drawn in an italic copy of the font, which is
                            // disposed after use; the shared Font itself is never disposed here.
                            System.Drawing.Font tempFont = this.Font;
                            if (item.m_Hidden)
                            {
                                System.Drawing.FontStyle newStyle = tempFont.Style;
                                newStyle |= System.Drawing.FontStyle.Italic;
                                tempFont = new Font(tempFont, newStyle);
                            }

                            dc.DrawString(item.m_Curve.DataVector.Title, tempFont, brush, titleOffset, offsetY, StringFormat.GenericDefault);
                            if (m_ShowTooltipAsExtraLine)
                            {
                                // The tooltip line is indented by m_Indent and placed one font
                                // height lower. The next row then starts after the tooltip height
                                // plus the row step: with a 14-pixel font, an 18-pixel step and a
                                // one-line tooltip, it starts at 14 + 18 = 32.
                                dc.DrawString(item.m_ToolTip, tempFont, brush, titleOffset + m_Indent, offsetY + font_height, StringFormat.GenericDefault);
                                offsetY += this.CalculateTitleHeight(font_height, item.m_ToolTip);
                            }
                            brush.Dispose();
                            if (item.m_Hidden)
                            {
                                tempFont.Dispose();
                            }
                            counter++;

                            offsetY += title_space;
                        }
                    }
                }
            }
        }

        private void TitleControl_Paint(Object sender, PaintEventArgs e)
        {
            this.DoDraw(e.Graphics);
        }

        /// <summary>
        /// Index of the first item whose title equals the argument ignoring case, or -1 if none
        /// does. String.Compare orders null before any string, so a null title only matches a null
        /// argument.
        /// </summary>
        public int FindTitle(string title)
        {
            int index = -1;
            int counter = 0;
            foreach(TitleControlItem item in m_Items)
            {
                if(String.Compare(title, item.m_Curve.DataVector.Title, true)==0)
                {
                    index = counter;
                    break;
                }
                counter++;
            }
            return index;
        }

        public int GetItemHeight(int index)
        {
            int font_height = (int)(Font.GetHeight() + 0.5);
            
            int title_space = CalculateTitleSpacing(font_height);
            
            return title_space;
        }

        /// <summary>
        /// Width of a row: the larger of the title width and the tooltip width plus m_Indent, plus
        /// 18 for each icon shown. For example, a title 100 wide and a tooltip 90 + 16 = 106 give
        /// 106, and a glyph makes it 124, rounded to the nearest pixel. Grafx must not be null.
        /// </summary>
        private int CalculateItemWidth(Graphics Grafx, int index)
        {
            float w = 0;
            {
                if (m_Items[index].m_Curve.DataVector.Title != null)
                {
                    System.Drawing.SizeF size = Grafx.MeasureString(m_Items[index].m_Curve.DataVector.Title, Font);
                    w = size.Width;
                }

                if (m_ShowTooltipAsExtraLine)
                {
                    w = Math.Max(Grafx.MeasureString(m_Items[index].m_ToolTip, Font).Width + 
                        m_Indent, w);
                }

                if (m_ShowGlyph)
                {
                    w += imageList1.ImageSize.Width + 2;
                }

                if (m_ShowSaveGlyph && m_Items[index].m_Curve.DataVector.HasChanged)
                {
                    w += imageList1.ImageSize.Width + 2;
                }

            }
            return (int)(w + 0.5);
        }

        /// <summary>
        /// Hit-test rectangle of a row in list mode, in host coordinates starting at 0,0. It is
        /// empty for an index out of range or a row with an empty title. The y position follows
        /// DoDraw's list layout. The height covers only the title line, not the tooltip line, and
        /// the width comes from CalculateItemWidth, which needs a host. With an 18-pixel step, no
        /// tooltips and item 1 empty, item 2 starts at y = 18.
        /// </summary>
        public System.Drawing.Rectangle GetItemRectangle(int index)
        {
            Rectangle rc = new Rectangle(0, 0, 0, 0);
            if (index >= 0 && index < m_Items.Count && !String.IsNullOrEmpty(m_Items[index].m_Curve.DataVector.Title))
            {
                rc = new Rectangle(0, 0, 0, 0);

                int font_height = (int)(Font.GetHeight() + 0.5);

                int title_space = CalculateTitleSpacing(font_height);

                // Adjust the row step if we have been given a specific difference
                int row_space = Math.Max(title_space, m_SpaceBetweenTitles);

                // Rows as DoDraw draws them: titles that are empty take none, the tooltip lines add theirs
                for (int row = 0; row < index; row++)
                {
                    if (!String.IsNullOrEmpty(m_Items[row].m_Curve.DataVector.Title))
                    {
                        rc.Y += row_space;
                        if (m_ShowTooltipAsExtraLine)
                            rc.Y += CalculateTitleHeight(font_height, m_Items[row].m_ToolTip);
                    }
                }
                rc.Height = title_space ;

                rc.X = 0 ;
                Graphics grafx = CreateGraphics();
                rc.Width = CalculateItemWidth(grafx, index); // Text length + Image size + indent

                grafx.Dispose();
                grafx = null;
            }
            return rc;
        }

        /// <summary>
        /// Returns false for an index out of range.
        /// </summary>
        public bool GetSelected(int index)
        {
            bool v = false;
            if (index >= 0 && index < m_Items.Count)
            {
                v = m_Items[index].m_Selected;
            }
            return v;
        }

        /// <summary>
        /// DoNotChangeSelection still clears the other flags in the overload below, because only
        /// AddToSelection keeps them; so this makes the item the only selected one, or clears every
        /// selection when value is false.
        /// </summary>
        public void SetSelected(int index, bool value)
        {
            this.SetSelected(index, value, SelectMode.DoNotChangeSelection);
        }

        /// <summary>
        /// Hidden items leave the combo box, so it is refilled; UpdateComboBox acts only while the
        /// combo box is open.
        /// </summary>
        public void SetHidden(int index, bool value)
        {
            if ((index >= 0 && index < m_Items.Count) &&
                (m_Items[index].m_Hidden != value))
            {
                m_Items[index].m_Hidden = value;
                UpdateComboBox();
                Invalidate();
            }
        }

        /// <summary>
        /// Acts when the flag would change, or when selecting an item that is hidden, so that it is
        /// un-hidden. Any mode other than AddToSelection clears all flags first, even when value is
        /// false. Out-of-range indices are ignored, and SelectedIndexChanged is not raised.
        /// </summary>
        public void SetSelected(int index, bool value, SelectMode sm)
        {
            if (index >= 0 && index < m_Items.Count)
            {
                if ((m_Items[index].m_Selected != value) || (value && m_Items[index].m_Hidden))
                {
                    if (sm != SelectMode.AddToSelection)
                        SetSelectAll(false);
                    if (value)
                    {
                        m_Items[index].m_Hidden = false;
                    }
                    m_Items[index].m_Selected = value;
                    if (m_ComboBoxVisible)
                    {
                        UpdateComboBox();
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Clears the flags without un-hiding anything and only repaints the combo box; its
        /// selected entry is left as it was, and no event is raised.
        /// </summary>
        public void DeSelectAll()
        {
            if (m_Items.Count > 0)
            {
                foreach (TitleControlItem item in this.m_Items)
                {
                    item.m_Selected = false;
                }
                if (m_ComboBoxVisible)
                {
                    m_TitleComboBox.Refresh();
                }
            }

        }

        /// <summary>
        /// Copies each curve's own Selected flag into its item, then refills the combo box.
        /// </summary>
        public void SelectFromCurveSelect()
        {
            if (m_Items.Count > 0)
            {
                foreach (TitleControlItem item in m_Items)
                {
                    item.m_Selected = item.m_Curve.Selected;
                }
                UpdateComboBox();
            }
        }

        /// <summary>
        /// Null titles sort before all others; the rest compare ignoring case.
        /// </summary>
        private static int TitleControlItemCompare(TitleControlItem left, TitleControlItem right)
        {
            if (left.m_Curve.DataVector.Title == null &&
                right.m_Curve.DataVector.Title == null)
            {
                return 0;
            }
            else if (right.m_Curve.DataVector.Title == null)
            {
                return 1;
            }
            else if (left.m_Curve.DataVector.Title == null)
            {
                return -1;
            }

            return String.Compare(left.m_Curve.DataVector.Title, right.m_Curve.DataVector.Title, true);
        }

        /// <summary>
        /// Sorts the items in place with TitleControlItemCompare. List.Sort is not stable, so items
        /// with equal titles may change order, and indices handed out earlier may no longer match.
        /// </summary>
        protected void Sort(bool Ascending)
        {
            if (m_Items.Count > 0)
            {
                m_Items.Sort(TitleControlItemCompare);
                UpdateComboBox();
                Invalidate();
            }
        }

        /// <summary>
        /// Raises no event; m_LastClickedIndex is kept and clamped when it is next used.
        /// </summary>
        public void Clear()
        {
            if (m_Items.Count > 0)
            {
                m_Items.Clear();
                UpdateComboBox();
                Invalidate();
            }
        }

        private void SetSelectAll(bool on_off)
        {
            foreach (TitleControlItem item in m_Items)
            {
                item.m_Selected = on_off;
                if (on_off)
                {
                    item.m_Hidden = false;
                }
            }
            if (m_ComboBoxVisible)
            {
                m_TitleComboBox.Refresh();
            }
        }

        /// <summary>
        /// Appends the item, because -1 is never a valid insert position.
        /// </summary>
        public int AddTitle(ICurveDisplayInterface Curve, int GlyphID, string ToolTip, TitleControl.SelectMode sm)
        {
            return this.AddTitle(Curve, GlyphID, ToolTip, sm,-1);
        }

        /// <summary>
        /// Inserts at InsertAtIndex when it lies within 0..Count-1 and appends otherwise. Then the
        /// selection mode is applied, the list is re-sorted when Sorted is on, and the combo box is
        /// refilled. The returned index is looked up after sorting, so it is the item's final
        /// position.
        /// </summary>
        public int AddTitle(ICurveDisplayInterface Curve, int GlyphID, string ToolTip, TitleControl.SelectMode sm,int InsertAtIndex)
        {
            TitleControlItem item = new TitleControlItem();
            item.m_GlyphID = GlyphID;
            item.m_Curve = Curve;
            item.m_ToolTip = ToolTip;

            if (InsertAtIndex >= 0 && InsertAtIndex < m_Items.Count)
            {
                m_Items.Insert(InsertAtIndex, item);
            }
            else
            {
                m_Items.Add(item);
            }

            if (sm == SelectMode.SelectNew)
            {
                SetSelectAll(false);
                item.m_Selected = true;
            }
            else if (sm == SelectMode.AddToSelection)
            {
                item.m_Selected = true;
            }

            if (m_Sorted)
                Sort(true);

            UpdateComboBox();
            Invalidate();
            return m_Items.IndexOf(item);
        }
        /// <summary>
        /// Finds the item whose curve is the same reference, updates its glyph and tooltip, and
        /// applies the selection mode. It returns the position before any re-sort, or -1 when no
        /// item holds the curve.
        /// </summary>
        public int ReplaceTitle(ICurveDisplayInterface Curve, int GlyphID, string ToolTip, TitleControl.SelectMode sm)
        {
            TitleControlItem item = new TitleControlItem();

            int index = -1;
            foreach(var rtitem in m_Items)
            {
                if(rtitem.m_Curve == Curve)
                {
                    rtitem.m_GlyphID = GlyphID;
                    rtitem.m_ToolTip = ToolTip;
                    index = m_Items.IndexOf(rtitem);
                    item = rtitem;
                    break;
                }
            }

            if (sm == SelectMode.SelectNew)
            {
                SetSelectAll(false);
                item.m_Selected = true;
            }
            else if (sm == SelectMode.AddToSelection)
            {
                item.m_Selected = true;
            }

            if (m_Sorted)
                Sort(true);

            UpdateComboBox();
            Invalidate();
            return index;
        }

        /// <summary>
        /// Out-of-range indices are ignored; no event is raised.
        /// </summary>
        public void RemoveAt(int Index)
        {
            if (Index >= 0 && Index < m_Items.Count)
            {
                m_Items.RemoveAt(Index);
                this.UpdateComboBox() ;
                Invalidate();
            }
        }

        /// <summary>
        /// Compares by reference, returning the first matching index or -1.
        /// </summary>
        public int GetIndexByCurve(ICurveDisplayInterface Curve)
        {
            int index = -1;
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (m_Items[i].m_Curve == Curve)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Returns null for an index out of range.
        /// </summary>
        public string GetTitleByIndex(int Index)
        {
            string v = null;
            if (Index >= 0 && Index < m_Items.Count)
            {
                v = m_Items[Index].m_Curve.DataVector.Title;
            }
            return v;
        }

        public ICurveDisplayInterface GetCurveByIndex(int Index)
        {
            ICurveDisplayInterface v = null;
            if (Index >= 0 && Index < m_Items.Count)
            {
                v = m_Items[Index].m_Curve;
            }
            return v;
        }

        /// <summary>
        /// The combo box is not refilled, because the glyph is not part of an entry's text; it
        /// shows on the next repaint.
        /// </summary>
        public void SetGlyph(int Index, int GlyphID)
        {
            if (Index >= 0 && Index < m_Items.Count)
            {
                if (m_Items[Index].m_GlyphID != GlyphID)
                {
                    m_Items[Index].m_GlyphID = GlyphID;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Tooltips are the combo entries' text, so a change refills the combo box.
        /// </summary>
        public void SetTooltip(int Index, string TooltipString)
        {
            if (Index >= 0 && Index < m_Items.Count)
            {
                if (m_Items[Index].m_ToolTip != TooltipString)
                {
                    m_Items[Index].m_ToolTip = TooltipString;
                    this.UpdateComboBox();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The getter returns the first selected index, or -1. The setter adds to the selection
        /// without clearing the others and un-hides the item; out-of-range values are ignored.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                int item = -1;
                for (int i = 0; i < this.m_Items.Count; i++)
                {
                    if (m_Items[i].m_Selected)
                    {
                        item = i;
                        break;
                    }
                }
                return item;
            }
            set
            {
                if (value >= 0 && value < m_Items.Count)
                {
                    m_Items[value].m_Selected = true;
                    m_Items[value].m_Hidden = false;
                    if (m_ComboBoxVisible)
                    {
                        UpdateComboBox();
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Counts the selected items first to size the array, then fills it in ascending index
        /// order.
        /// </summary>
        public int[] SelectedIndices
        {
            get
            {
                int s = 0;
                foreach (TitleControlItem item in m_Items)
                {
                    if (item.m_Selected)
                        s++;
                }

                int[] i = new int[s];
                int j = 0;
                for (int index = 0; index < m_Items.Count; index++)
                {
                    if (m_Items[index].m_Selected == true)
                    {
                        i[j++] = index;
                    }
                }
                return i;
            }
        }

        /// <summary>
        /// When false, DoMouseClick ignores clicks; arrow keys and the combo box still change the
        /// selection.
        /// </summary>
        public bool AllowSelection
        {
            get { return this.m_AllowSelection; }
            set { m_AllowSelection = value; }
        }

        /// <summary>
        /// Enables the Shift-range and Ctrl-toggle branches in DoMouseClick; without it every click
        /// is a single selection.
        /// </summary>
        public bool AllowMultiSelection
        {
            get { return this.m_AllowMultiSelection; }
            set { m_AllowMultiSelection = value; }
        }

        /// <summary>
        /// Changes both the row step and the x position of the text, in the list and in the combo
        /// box.
        /// </summary>
        public bool ShowGlyph
        {
            get { return this.m_ShowGlyph; }
            set 
            {
                if (this.m_ShowGlyph != value)
                {
                    this.m_ShowGlyph = value;
                    if (m_ComboBoxVisible)
                    {
                        m_TitleComboBox.Refresh();
                    }
                    Invalidate();
                }
            }
        }

        public bool ShowSaveGlyph
        {
            get { return this.m_ShowSaveGlyph; }
            set 
            {
                if (this.m_ShowSaveGlyph != value)
                {
                    this.m_ShowSaveGlyph = value;
                    if (m_ComboBoxVisible)
                    {
                        m_TitleComboBox.Refresh();
                    }
                    Invalidate();
                }
            }
        }

        public bool ShowTooltipAsExtraLine
        {
            get { return this.m_ShowTooltipAsExtraLine; }
            set 
            {
                if (this.m_ShowTooltipAsExtraLine != value)
                {
                    this.m_ShowTooltipAsExtraLine = value;
                    if (m_ComboBoxVisible)
                    {
                        m_TitleComboBox.Refresh();
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Tooltip texts for the closed and open button; a new value shows after the next toggle.
        /// </summary>
        public string ButtonToolTipOpen
        {
            get
            {
                return m_ButtonToolTipOpen;
            }
            set
            {
                m_ButtonToolTipOpen = value;
            }
        }

        public string ButtonToolTipClose
        {
            get
            {
                return m_ButtonToolTipClose;
            }
            set
            {
                m_ButtonToolTipClose = value;
            }
        }

        /// <summary>
        /// Switching on is silently refused while SpaceBetweenTitles is non-zero. Switching on
        /// sorts at once, and afterwards AddTitle and ReplaceTitle re-sort; switching off keeps the
        /// current order.
        /// </summary>
        public bool Sorted
        {
            get { return this.m_Sorted; }
            set 
            {
                if (m_SpaceBetweenTitles != 0 && value)
                    return;

                m_Sorted = value;
                if (value)
                {
                    Sort(true);
                }
                UpdateComboBox();
                Invalidate();
            }
        }

        /// <summary>
        /// Title of the first selected item, or null when nothing is selected.
        /// </summary>
        public string Text
        {
            get
            {
                string v = null;

                for (int i = 0; i < m_Items.Count; i++)
                {
                    if (m_Items[i].m_Selected)
                    {
                        v = m_Items[i].m_Curve.DataVector.Title;
                        break;
                    }
                }
                return v;
            }
        }

        /// <summary>
        /// Used in the list for selected rows when UseSelectionColor is on and UseSingleColor is
        /// off; DrawColor and FillColor also return it.
        /// </summary>
        public Color SelectedColor
        {
            get { return this.m_SelectedColor; }
            set 
            { 
                if (value != m_SelectedColor)
                {
                    m_SelectedColor = value;
                    if (m_ComboBoxVisible)
                    {
                        m_TitleComboBox.Refresh();
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// These three colour setters don't repaint; the change shows at the next DoDraw.
        /// </summary>
        public bool UseSelectionColor
        {
            get
            {
                return m_UseSelectionColor;
            }
            set
            {
                m_UseSelectionColor = value;
            }
        }

        public bool UseSingleColor
        {
            get
            {
                return m_UseSingleColor;
            }
            set
            {
                m_UseSingleColor = value;
            }
        }

        public Color SingleColor
        {
            get
            {
                return m_SingleColor;
            }
            set
            {
                m_SingleColor = value;
            }
        }

        /// <summary>
        /// Counts every item, including hidden items and items with empty titles.
        /// </summary>
        public int Count
        {
            get
            {
                return m_Items.Count;
            }
        }

        #endregion

        #region "Mouse events"

        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            this.DoMouseMove(e);
        }

        /// <summary>
        /// Works only in list mode. Each call tests the point, in host coordinates, against every
        /// row's rectangle, which measures text through the host's Graphics. Entering a new row
        /// assigns that row's tooltip to the host and activates it. Staying in the same row keeps
        /// it, and leaving all rows deactivates it.
        /// </summary>
        private void DoMouseMove(MouseEventArgs e)
        {
            if (!m_Visible)
                return;

            if (!m_UsingComboBox)
            {
                bool found = false;
                for (int index = 0; index < m_Items.Count; index++)
                {
                    Rectangle rc = this.GetItemRectangle(index);
                    if (!rc.IsEmpty && rc.Contains(e.X, e.Y))
                    {
                        if (m_ToolTipIndex != index)
                        {
                            this.toolTip1.SetToolTip(this.HostControl, this.m_Items[index].m_ToolTip);
                            this.toolTip1.Active = true;
                            found = true;
                            m_ToolTipIndex = index;
                            break;
                        }
                        else
                        {
                            found = true;
                        }
                    }
                }
                if (!found)
                {
                    this.toolTip1.Active = false;
                    m_ToolTipIndex = -1;
                }
            }
        }

        private void MyMouseClick(object sender, MouseEventArgs e)
        {
            this.DoMouseClick(e);
        }

        /// <summary>
        /// Handles left-button clicks in list mode. Shift selects the inclusive range between the
        /// anchor and the clicked row without moving the anchor: anchor 2 and a click on 5 select
        /// 2..5, and a later click on 0 selects 0..2. Ctrl toggles the clicked row. A plain click
        /// selects only that row and makes it the anchor. SelectedIndexChanged fires whenever a row
        /// is hit, even if nothing changed.
        /// </summary>
        private void DoMouseClick(MouseEventArgs e)
        {
            if (!m_AllowSelection)
                return;

            if (!m_Visible)
                return;

            if (m_UsingComboBox)
                return;

            if (e.Button == MouseButtons.Left)
            {
                bool found = false;
                int index;
                for (index = 0; index < this.m_Items.Count; index++)
                {
                    Rectangle rc = this.GetItemRectangle(index);
                    if (!rc.IsEmpty && rc.Contains(e.X, e.Y))
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    bool selected = m_Items[index].m_Selected;

                    if (m_AllowMultiSelection && (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        this.SetSelectAll(false);

                        m_LastClickedIndex = Math.Min(m_LastClickedIndex, m_Items.Count - 1);
                        int finish = index;
                        int begin = m_LastClickedIndex;
                        if (begin > finish)
                        {
                            begin = index;
                            finish = m_LastClickedIndex;
                        }

                        for (int i = begin; i <= finish; i++)
                        {
                            m_Items[i].m_Selected = true;
                            m_Items[i].m_Hidden = false;
                        }
                    }
					else if (m_AllowMultiSelection && (Control.ModifierKeys & Keys.Control) == Keys.Control)
					{
						m_Items[index].m_Selected = !selected;

						if (m_Items[index].m_Selected)
						{
							m_Items[index].m_Hidden = false;
						}
					}
                    else
                    {
                        foreach (TitleControlItem item in m_Items)
                        {
                            item.m_Selected = false;
                        }
                        m_Items[index].m_Selected = true;
                        m_Items[index].m_Hidden = false;
                        m_LastClickedIndex = index;
                    }
                    Invalidate();
                    if (SelectedIndexChanged != null)
                    {
                        EventArgs a = new EventArgs();
                        SelectedIndexChanged(this, a);
                    }
                }
            }
        }
        #endregion

        #region IDrawingToolInterface Members
        /// <summary>
        /// Raised by clicks, arrow keys and combo choices, never by the programmatic setters.
        /// </summary>
        public event System.EventHandler SelectedIndexChanged;

        /// <summary>
        /// Always transparent; the setter ignores its value.
        /// </summary>
        public System.Drawing.Color BackgroundColor
        {
            get
            {
                return System.Drawing.Color.Transparent;
            }
            set
            {

            }
        }

        /// <summary>
        /// Builds a new control and copies into it, returning false and a null object on any
        /// exception. The clone has no host, and its items share the same curve objects.
        /// </summary>
        public bool CloneTo(out IDrawingToolInterface ToolObject)
        {
            bool bOK = true;
            try
            {
                TitleControl newobj = new TitleControl();
                bOK = CopyTo(newobj);
                ToolObject = newobj;
            }
            catch
            {
                ToolObject = null;
                bOK = false;
            }
            return bOK;
        }

        public bool ControlActive
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        /// <summary>
        /// Copies the display flags and the anchor, then replaces the target's items with copies of
        /// these items. Fields not listed, such as the host, the sizes and the colour modes, keep
        /// the target's values. The items are added directly, so the list is not re-sorted and the
        /// combo box is not refilled. A target that isn't a TitleControl makes the cast yield null,
        /// and the exception returns false.
        /// </summary>
        public bool CopyTo(IDrawingToolInterface ToolObject)
        {
            bool bOK = true;
            try
            {
                TitleControl newobj = ToolObject as TitleControl;

                newobj.m_AllowSelection = this.m_AllowSelection;
                newobj.m_AllowMultiSelection = this.m_AllowMultiSelection;
                newobj.m_ShowGlyph = this.m_ShowGlyph;
                newobj.m_ShowSaveGlyph = this.m_ShowSaveGlyph;
                newobj.m_ShowTooltipAsExtraLine = this.m_ShowTooltipAsExtraLine;
                newobj.m_Sorted = this.m_Sorted;
                newobj.m_SelectedColor = this.m_SelectedColor;
                newobj.m_LastClickedIndex = this.m_LastClickedIndex;

                newobj.Clear();
                foreach (TitleControlItem item in m_Items)
                {
                    TitleControlItem newitem = new TitleControlItem();
                    item.CopyTo(newitem);
                    newobj.m_Items.Add(newitem);
                }
            }
            catch
            {
                bOK = false;
                NorleriaUtilities.Logging.LogException();
            }
            return bOK;
        }

        public bool Draw(System.Drawing.Graphics dc)
        {
            DoDraw(dc);
            return true;
        }

        public Color DrawColor
        {
            get
            {
                return m_SelectedColor;
            }
            set
            {

            }
        }

        public bool Erase(System.Drawing.Graphics dc)
        {
            return true;
        }

        public Color FillColor
        {
            get
            {
                return m_SelectedColor;
            }
            set
            {

            }
        }

        /// <summary>
        /// Takes over the host's font and adds the toggle button to the host once; the combo box is
        /// added only when the button opens it.
        /// </summary>
        public System.Windows.Forms.UserControl HostControl
        {
            get
            {
                return m_HostControl;
            }
            set
            {
                m_HostControl = value;
                if (m_HostControl != null && m_HostControl.Font != null)
                {
                    m_Font = m_HostControl.Font;
                    if (!m_HostControl.Controls.Contains(this.m_ButtonUseCombo))
                    {
                        m_HostControl.Controls.Add(this.m_ButtonUseCombo);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false while invisible or while SpaceBetweenTitles is non-zero. In overflow mode
        /// only the first selected item is tested (item 0 when none is), and only its top line: 0
        /// &lt; Y &lt; font height and 0 &lt; X ≤ its width. In list mode the first row whose
        /// rectangle holds the point is found, and an index equal to Count means no row matched.
        /// </summary>
        public bool IsPointInTool(int X, int Y)
        {
            if (!m_Visible)
                return false;

            if (m_SpaceBetweenTitles != 0)
                return false;

            bool ptinrect = false;
            if (m_UsingComboBox)
            {
                int font_height = (int)(Font.GetHeight() + 0.5);

                Graphics grafx = this.CreateGraphics();

                int index = 0;
                for (int i=0; i<m_Items.Count; i++)
                {
                    if (m_Items[i].m_Selected)
                    {
                        index = i;
                        break;
                    }
                }
                int text_length = CalculateItemWidth(grafx, index);

                if (Y > 0 && Y < font_height && X > 0 && X <= text_length)
                {
                    ptinrect = true;
                }

                grafx.Dispose();
                grafx = null;
            }
            else
            {
                int index;
                for (index = 0; index < m_Items.Count; index++)
                {
                    if (GetItemRectangle(index).Contains(X, Y))
                        break;
                }
                if (index >= 0 && index < m_Items.Count)
                {
                    Graphics grafx = this.CreateGraphics();

                    int text_length = CalculateItemWidth(grafx, index); 

                    if (X >0 && X <= text_length)
                    {
                        ptinrect = true;
                    }
                    grafx.Dispose();
                    grafx = null;
                }
            }
            return ptinrect;
        }

        /// <summary>
        /// Key presses are never consumed or turned into repaints.
        /// </summary>
        public bool KeyDownEvent(KeyEventArgs e, out bool DoInvalidate, out bool EventUsed)
        {
            DoInvalidate = false;
            EventUsed = false;
            return true;
        }

        public bool KeyUpEvent(KeyEventArgs e)
        {
            return false;
        }

        public bool MouseDownEvent(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Mouse moves update the tooltip; the selection is handled on mouse up rather than mouse
        /// down.
        /// </summary>
        public bool MouseMoveEvent(MouseEventArgs e)
        {
            this.DoMouseMove(e);
            return true;
        }

        public bool MouseUpEvent(MouseEventArgs e)
        {
            this.DoMouseClick(e);
            return true;
        }

        public DisplayInterfaces.DisplayToolTypes ToolType
        {
            get
            {
                return DisplayInterfaces.DisplayToolTypes.TitleControlTool;
            }
        }

        public bool ToolUsesWholeSurface
        {
            get
            {
                return false;
            }
        }

        public bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            return false;
        }

        public void SelectionChanged()
        {
        }

        public bool HasPendingMouseDown
        {
            get
            {
                return false;
            }
        }

        public void GetToolRangeForScale(double LeftValue, double RightValue, ref double TopValue, ref double BottomValue)
        {
        }

        #endregion

        #region private functions
        /// <summary>
        /// The item that an entry of the combo box shows: the combo box leaves out the hidden items.
        /// </summary>
        private TitleControlItem ComboItem(int ComboIndex)
        {
            // Builds the filtered list on each call, so combo index i is the i-th non-hidden item
            // in list order; an index outside that list throws ArgumentOutOfRangeException.
            return m_Items.FindAll(item => !item.m_Hidden)[ComboIndex];
        }

        /// <summary>
        /// Refills the combo box only while it is open. Each non-hidden item adds its tooltip text
        /// as an entry, and TitleComboBox_DrawItem draws the curve title over it. The last selected
        /// non-hidden entry becomes the combo's selection, or entry 0 when none is selected.
        /// Clearing and setting SelectedIndex raise SelectedIndexChanged, and m_FillingComboBox
        /// stops that handler from rewriting the list's selection.
        /// </summary>
        private void UpdateComboBox()
        {
            if (m_ComboBoxVisible)
            {
                m_FillingComboBox = true;
                int index = 0;

                m_TitleComboBox.Items.Clear() ;
                foreach (TitleControlItem item in m_Items)
                {
                    if (!item.m_Hidden)
                    {
                        // ComboBox rejects null entries, so tooltips must not be null here.
                        m_TitleComboBox.Items.Add(item.m_ToolTip);
                        if (item.m_Selected)
                        {
                            index = m_TitleComboBox.Items.Count - 1;
                            // The combo's tooltip is the selected item's tooltip plus its combo
                            // index, such as "abc 2".
                            m_ToolTipTitle.SetToolTip(this.m_TitleComboBox, item.m_ToolTip + " " + index);
                        }
                    }
                }
                if (m_TitleComboBox.Items.Count > 0)
                {
                    m_TitleComboBox.SelectedIndex = index;
                }
                m_FillingComboBox = false;
            }
        }
        #endregion
    }
}
