/*
 * Renders a scrollable, touch-driven list of text rows, each with an optional icon and optional
 * HTML detail text, into one offscreen GDI bitmap shared by every instance, then copies the
 * visible slice to a picture box. Add, Clear and the mouse handlers change the item lists and the
 * scroll fields and call PaintIt, which re-renders the bitmap only when the item count changed or
 * redrawNeeded is set and otherwise only blits from it. Dragging moves heightOffset for fast
 * blits, and mouse up commits the offset, springs back past either end and re-renders the band
 * around the new position. A marquee timer scrolls the selected row's text, a long-press timer
 * raises LongMouseDown, and tapping the right edge while the selected row has HTML opens a modal
 * browser popup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TalbeTo.Utils;

namespace TalbeTo.ControlLibrary
{
    /// <summary>
    /// Holds three parallel lists, items, images and htmlInfos, which every Add and Clear keeps at
    /// the same length, since PaintIt indexes all three by the same row.
    /// </summary>
    public class DropdownList : UserControl
    {
        /// <summary>
        /// Each of these delegates passes the current value of index as selectedIndex.
        /// </summary>
        public delegate void SelectionChangedDelegate(object sender, int selectedIndex);
        public delegate void ClickDelegate(object sender, int selectedIndex);
        public delegate void ClosedDelegate(object sender, int selectedIndex);
        public delegate void LongMouseDownDelegate(object sender, int selectedIndex);

        /// <summary>
        /// Raised on every mouse down that does not open the HTML popup, even when the same row is
        /// tapped again.
        /// </summary>
        public event SelectionChangedDelegate SelectionChanged;
        /// <summary>
        /// Raised on mouse up when the pointer never moved more than 25 pixels vertically from
        /// where it went down.
        /// </summary>
        public event ClickDelegate Click;
        public event ClosedDelegate Closed;
        /// <summary>
        /// Raised by uxLongPressTimer about 1.5 s after a mouse down, unless mouse up or a drag
        /// disables the timer first.
        /// </summary>
        public event LongMouseDownDelegate LongMouseDown;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox uxPictureBox;
        /// <summary>
        /// Stays hidden; PaintIt only reads its Font to measure and draw row text.
        /// </summary>
        private System.Windows.Forms.Label uxLabel;
        private System.Windows.Forms.Timer uxMarqueeTimer;
        private System.Windows.Forms.Timer uxLongPressTimer;
        private System.Windows.Forms.PictureBox uxInfoPictureButton;

        /// <summary>
        /// Selected row, or -1 after Clear; Add sets it back to 0.
        /// </summary>
        private int index;
        /// <summary>
        /// Content y, in pixels, shown at the top of the control; PaintIt copies from the bitmap
        /// starting at heightOffset - prevHeightStart.
        /// </summary>
        private int heightOffset;
        /// <summary>
        /// Committed scroll offset minus screenHeight, updated on mouse up; MouseMove adds the drag
        /// distance plus screenHeight back to it to get heightOffset.
        /// </summary>
        private int prevHeightOffset;
        /// <summary>
        /// Content y drawn at row 0 of the shared bitmap; it starts at -screenHeight, so one screen
        /// height of blank space lies above the first row for overscroll.
        /// </summary>
        private int prevHeightStart;
        /// <summary>
        /// Character position the marquee draws the selected row from; it may go negative while the
        /// marquee runs back.
        /// </summary>
        private int lastTimerTickStartIndex;
        /// <summary>
        /// Set by the marquee tick so the next render draws the selected row from
        /// lastTimerTickStartIndex; PaintIt clears it after each render.
        /// </summary>
        private bool timerTickRedraw;
        /// <summary>
        /// Maps white to transparent when the info button image is drawn.
        /// </summary>
        private System.Drawing.Imaging.ImageAttributes imAttr;
        private bool enablePainting;
        private System.Windows.Forms.Form form;
        /// <summary>
        /// Item count at the last render; a change forces PaintIt to re-render the bitmap.
        /// </summary>
        private int lastCount;
        private bool redrawNeeded;
        private bool resourceMsgDone;
        public int lastX;
        public int lastY;
        /// <summary>
        /// Set once a drag passes 25 pixels, which suppresses Click on the following mouse up.
        /// </summary>
        private bool moveMode;

        private List<string> items = new List<string>();
        private List<System.Drawing.Image> images = new List<System.Drawing.Image>();
        private List<string> htmlInfos = new List<string>();
        /// <summary>
        /// Row pitch and painted background height; the constructor overwrites both by screen
        /// width, and the difference leaves a strip between rows that shows the bitmap's white
        /// clear.
        /// </summary>
        private int selectionItemHeight = 52;
        private int backgroundSelectionItemHeight = 46;
        /// <summary>
        /// Pixels by which icons, info buttons and text are shifted up within a row.
        /// </summary>
        private int heightFontOffset = 8;
        /// <summary>
        /// Marquee step in characters per tick: positive scrolls forward, 0 pauses, negative runs
        /// back.
        /// </summary>
        private int timerTickDirection = 1;
        private int proportionalScrollFactor = 1;
        /// <summary>
        /// Static fields shared by all instances: screenHeight and maxHeightScrollArea size the
        /// offscreen bitmap held in hMapBitmap and selected into hMapDC. Both sizes start at -1
        /// until the first constructor sets them.
        /// </summary>
        private static int screenHeight = -1;
        private static int maxHeightScrollArea = -1;
        private static IntPtr hMapDC = IntPtr.Zero;
        private static IntPtr hMapBitmap = IntPtr.Zero;
        /// <summary>
        /// Time of the last Add; PaintIt skips drawing until more than a second has passed unless
        /// EnablePainting is true.
        /// </summary>
        private DateTime dateTimeLastAdd = DateTime.UtcNow;

        /// <summary>
        /// Picks row sizes from the screen width and, while no shared bitmap DC exists, sets
        /// screenHeight to the longer screen side and the bitmap height to three of those, so a
        /// 240x320 screen gives 320 and 960.
        /// </summary>
        public DropdownList()
        {
            imAttr = new System.Drawing.Imaging.ImageAttributes();
            imAttr.SetColorKey(Color.White, Color.White);

            // Widths of 320 or 240 take the small row metrics; every other width takes the large
            // ones.
            if ((Screen.PrimaryScreen.Bounds.Width == 320) || (Screen.PrimaryScreen.Bounds.Width == 240))
            {
                selectionItemHeight = 30;
                backgroundSelectionItemHeight = 26;
                heightFontOffset = 4;
            }
            else
            {
                selectionItemHeight = 60;
                backgroundSelectionItemHeight = 52;
                heightFontOffset = 8;
            }

            if (hMapDC == IntPtr.Zero)
            {
                if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
                {
                    screenHeight = Screen.PrimaryScreen.Bounds.Height;
                    maxHeightScrollArea = 3 * screenHeight;
                }
                else
                {
                    screenHeight = Screen.PrimaryScreen.Bounds.Width;
                    maxHeightScrollArea = 3 * screenHeight;
                }
            }

            // Places the bitmap window one screen above the first row, so the top-overscroll area
            // is already rendered.
            prevHeightOffset = -screenHeight;
            prevHeightStart = -screenHeight;
            InitializeComponent();
        }

        ~DropdownList()
        {
        }

        /// <summary>
        /// Releases designer components only; the shared bitmap and DC stay until CleanUp.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and wires the picture box mouse, paint and resize events; the
        /// control's own Resize also routes to uxPictureBox_Resize so the picture box keeps filling
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropdownList));
            this.uxPictureBox = new System.Windows.Forms.PictureBox();
            this.uxLabel = new System.Windows.Forms.Label();
            this.uxMarqueeTimer = new System.Windows.Forms.Timer();
            this.uxLongPressTimer = new System.Windows.Forms.Timer();
            this.uxInfoPictureButton = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // uxPictureBox
            // 
            this.uxPictureBox.BackColor = System.Drawing.Color.White;
            this.uxPictureBox.Location = new System.Drawing.Point(0, 0);
            this.uxPictureBox.Name = "uxPictureBox";
            this.uxPictureBox.Size = new System.Drawing.Size(320, 240);
            this.uxPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.uxPictureBox_MouseMove);
            this.uxPictureBox.Click += new System.EventHandler(this.uxPictureBox_Click);
            this.uxPictureBox.Resize += new System.EventHandler(this.uxPictureBox_Resize);
            this.Resize += new System.EventHandler(this.uxPictureBox_Resize);
            this.uxPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.uxPictureBox_MouseDown);
            this.uxPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.uxPictureBox_Paint);
            this.uxPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.uxPictureBox_MouseUp);
            // 
            // uxLabel
            // 
            this.uxLabel.BackColor = System.Drawing.Color.White;
            this.uxLabel.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.uxLabel.Location = new System.Drawing.Point(24, 26);
            this.uxLabel.Name = "uxLabel";
            this.uxLabel.Size = new System.Drawing.Size(157, 31);
            this.uxLabel.Text = "Font that is used";
            this.uxLabel.Visible = false;
            // 
            // uxMarqueeTimer
            // 
            this.uxMarqueeTimer.Enabled = true;
            this.uxMarqueeTimer.Tick += new System.EventHandler(this.uxMarqueeTimer_Tick);
            // 
            // uxLongPressTimer
            // 
            this.uxLongPressTimer.Tick += new System.EventHandler(this.uxLongPressTimer_Tick);
            // 
            // uxInfoPictureButton
            // 
            this.uxInfoPictureButton.Image = ((System.Drawing.Image)(resources.GetObject("uxInfoPictureButton.Image")));
            this.uxInfoPictureButton.Location = new System.Drawing.Point(203, 140);
            this.uxInfoPictureButton.Name = "uxInfoPictureButton";
            this.uxInfoPictureButton.Size = new System.Drawing.Size(64, 64);
            this.uxInfoPictureButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxInfoPictureButton.Visible = false;
            // 
            // DropdownList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.uxInfoPictureButton);
            this.Controls.Add(this.uxPictureBox);
            this.Controls.Add(this.uxLabel);
            this.Name = "DropdownList";
            this.Size = new System.Drawing.Size(320, 240);
            this.LostFocus += new System.EventHandler(this.DropdownList_LostFocus);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Deletes the shared memory DC and bitmap used by every instance; the next PaintIt that
        /// re-renders creates them again, and a constructor run after this recomputes screenHeight
        /// from the screen.
        /// </summary>
        public static void CleanUp()
        {
            if (hMapDC != IntPtr.Zero)
            {
                CoreDLL.DeleteDC(hMapDC);
                hMapDC = IntPtr.Zero;
            }
            if (hMapBitmap != IntPtr.Zero)
            {
                CoreDLL.DeleteObject(hMapBitmap);
                hMapBitmap = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Stops the marquee; the next mouse up turns it back on.
        /// </summary>
        public void DisableTimer()
        {
            uxMarqueeTimer.Enabled = false;
        }

        /// <summary>
        /// The getter clamps the index into range, so with three items -1 reads item 0 and 7 reads
        /// item 2, and it returns an empty string when the list is empty; the setter does not clamp
        /// and triggers no redraw.
        /// </summary>
        public string this[int index]
        {
            get
            {
                string returnValue = "";
                if (index >= items.Count)
                    index = items.Count - 1;
                if (index < 0)
                    index = 0;
                if (items.Count != 0)
                {
                    returnValue = items[index];
                }
                return returnValue;
            }

            set
            {
                items[index] = value;
            }
        }

        /// <summary>
        /// Each shorter overload forwards to the three-argument Add with null for the missing icon
        /// or HTML.
        /// </summary>
        public void Add(string item)
        {
            Add(item, null, null);
        }

        public void Add(string item, System.Drawing.Image image)
        {
            Add(item, image, null);
        }

        public void Add(string item, string htmlInfo)
        {
            Add(item, null, htmlInfo);
        }

        /// <summary>
        /// Appends one row to all three lists and selects row 0 again. Setting EnablePainting to
        /// false and stamping dateTimeLastAdd make PaintIt skip paint requests for a second, so a
        /// burst of adds does not draw after each one; set EnablePainting to true to paint at once.
        /// </summary>
        public void Add(string item, System.Drawing.Image image, string htmlInfo)
        {
            EnablePainting = false;
            items.Add(item);
            images.Add(image);
            htmlInfos.Add(htmlInfo);
            if (items.Count > 0)
                index = 0; 
            // The marquee starts again on the newly selected row 0.
            lastTimerTickStartIndex = 0;
            timerTickDirection = 1;
            redrawNeeded = true;
            dateTimeLastAdd = DateTime.UtcNow;
        } 

        /// <summary>
        /// Setting true paints immediately through PaintIt and lifts the one-second hold after Add;
        /// setting false only records the flag.
        /// </summary>
        public bool EnablePainting
        {
            get { return enablePainting; }
            set
            {
                enablePainting = value;
                if (enablePainting)
                    PaintIt();
            }
        }

        /// <summary>
        /// Shows a modal form over the working area: the top half renders htmlInfos[index] wrapped
        /// in a minimal HTML body, the bottom half loads a fixed remote page. ShowDialog blocks the
        /// mouse-down handler until the form closes.
        /// </summary>
        private void DisplayHTMLBrowserPopup(int index)
        {
            string htmlFirstPart = "<html><head></head><body>";
            string html = htmlFirstPart + htmlInfos[index]  + "</body><html>";

            string adsenseUri = "http://www.ads-host.example/AdsenseKMLAdd.php";

            WebBrowser adBrowser = new WebBrowser();
            WebBrowser detailsBrowser = new WebBrowser();

            adBrowser.Navigate(new Uri(adsenseUri)); 
            detailsBrowser.DocumentText = html; 

            form = new System.Windows.Forms.Form();


            form.ControlBox = true;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.WindowState = FormWindowState.Normal;

            form.Controls.Add(adBrowser);
            form.Controls.Add(detailsBrowser);


            form.Top = 0;
            form.Left = 0;
            form.Width = Screen.PrimaryScreen.WorkingArea.Width;
            form.Height = Screen.PrimaryScreen.WorkingArea.Height;
            // The lower browser starts 5 pixels below the middle and is 5 pixels shorter, so the
            // two halves do not overlap.
            adBrowser.Top = form.ClientSize.Height /2 + 5;
            adBrowser.Left = 0;
            adBrowser.Width = form.ClientSize.Width;
            adBrowser.Height = form.ClientSize.Height /2 - 5;

            detailsBrowser.Width = form.ClientSize.Width;
            detailsBrowser.Height = form.ClientSize.Height / 2;
            detailsBrowser.Top = 0;
            detailsBrowser.Left = 0;

            form.ShowDialog();
        }

        public bool Contains(string item)
        {
            return items.Contains(item);
        }
        
        /// <summary>
        /// Empties all three lists, deselects, and scrolls back to the top with the bitmap window
        /// one screen above row 0, then repaints synchronously with a full re-render.
        /// </summary>
        public void Clear()
        {
            redrawNeeded = true;
            items.Clear();
            images.Clear();
            htmlInfos.Clear();
            index = -1;
            redrawNeeded = true;
            lastX = 0;
            lastY = 0;
            heightOffset = 0;
            prevHeightOffset = -screenHeight;
            prevHeightStart = -screenHeight;
            Redraw();
        }
        
        /// <summary>
        /// Invalidate followed by Refresh makes the picture box repaint now, which reaches PaintIt
        /// through uxPictureBox_Paint.
        /// </summary>
        public void Redraw()
        {
            uxPictureBox.Invalidate();
            uxPictureBox.Refresh();
        }

        private void uxPictureBox_Paint(object sender, PaintEventArgs e)
        {
            PaintIt();
        }

        /// <summary>
        /// Draws through the native window DC rather than the PaintEventArgs graphics. Rows are
        /// re-rendered into the shared bitmap only when needed, then the visible slice is blitted,
        /// so a drag that only changes heightOffset costs one blit per move.
        /// </summary>
        private void PaintIt()
        {
            IntPtr hDCDropdown = IntPtr.Zero;
            try
            {
                if ((DateTime.UtcNow.Subtract(dateTimeLastAdd).TotalSeconds > 1.0) || EnablePainting)
                {
                    hDCDropdown = CoreDLL.GetDC(uxPictureBox.Handle);
                    int offsetx = this.Width;
                    int totalheightArea = this.items.Count * selectionItemHeight - prevHeightStart;
                    if (totalheightArea > maxHeightScrollArea)
                        totalheightArea = maxHeightScrollArea;
                    // A new item count, a selection change, a marquee tick, a resize or a
                    // committed scroll sets one of these and forces a full re-render.
                    if ((lastCount != items.Count) || redrawNeeded)
                    {
                        lastCount = items.Count;
                        redrawNeeded = false;
                        Graphics g = null;
                        if (hMapBitmap == IntPtr.Zero)
                        {
                            int bitmapWidth = 0;
                            int maxLocalHeightScrollArea = 0;
                            // Tries bitmap sizes from maxHeightScrollArea downward in
                            // quarter-screen steps until creation succeeds; with screenHeight 320
                            // the tries are 320x960, then 293x879, 266x798 and so on, stopping
                            // before the height reaches 320.
                            for (int localScreenHeight = maxHeightScrollArea;
                                localScreenHeight > screenHeight &&
                                hMapBitmap == IntPtr.Zero;
                                localScreenHeight -= screenHeight / 4)
                            {
                                bitmapWidth = localScreenHeight / 3;
                                maxLocalHeightScrollArea = bitmapWidth * 3;

                                hMapBitmap = CoreDLL.CreateCompatibleBitmap(hDCDropdown, bitmapWidth, maxLocalHeightScrollArea);
                            }
                            // screenHeight and maxHeightScrollArea take the last tried width and
                            // height, so after this they describe the bitmap for every instance.
                            screenHeight = bitmapWidth;
                            maxHeightScrollArea = maxLocalHeightScrollArea;
                        }
                        // Without a bitmap the rows are drawn straight onto the window and no blit
                        // happens below.
                        if (hMapBitmap == IntPtr.Zero)
                            g = Graphics.FromHdc(hDCDropdown);
                        else
                        {
                            // The memory DC is created once and keeps the bitmap selected; both
                            // stay until CleanUp.
                            if (hMapDC == IntPtr.Zero)
                            {
                                hMapDC = CoreDLL.CreateCompatibleDC(hDCDropdown);
                                if (hMapDC != IntPtr.Zero)
                                    CoreDLL.SelectObject(hMapDC, hMapBitmap);
                            }
                            g = Graphics.FromHdc(hMapDC);
                        }

                        this.uxLabel.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
                        System.Drawing.Font font = this.uxLabel.Font;
                        System.Drawing.Brush tbEven = new SolidBrush(Color.Black);
                        System.Drawing.Brush tbOdd = new SolidBrush(Color.Black);
                        System.Drawing.Brush tbSelected = new System.Drawing.SolidBrush(Color.LightYellow);

                        System.Drawing.Brush brushEven = new SolidBrush(System.Drawing.Color.White);
                        System.Drawing.Color blueWhite = System.Drawing.Color.FromArgb(233, 233, 255);
                        System.Drawing.Brush brushOdd = new SolidBrush(blueWhite);
                        System.Drawing.Brush brushFocused = new SolidBrush(System.Drawing.Color.Blue);
                        System.Drawing.Brush brushSelected = new SolidBrush(System.Drawing.Color.White);
                        System.Drawing.Pen p = new Pen(Color.White);

                        // The white clear also shows through between rows, where
                        // backgroundSelectionItemHeight is smaller than selectionItemHeight.
                        g.Clear(Color.White);

                        for (int i = 0; i < this.items.Count; i++)
                        {
                            // Only rows whose bottom edge falls inside the bitmap band are drawn;
                            // with prevHeightStart -320, row pitch 60 and band 960, rows 0 through
                            // 9 are drawn.
                            if ((((i + 1) * selectionItemHeight - prevHeightStart) > 0) && (((i + 1) * selectionItemHeight - prevHeightStart) < maxHeightScrollArea))
                            {
                                System.Drawing.Brush backGroundColor = null;
                                System.Drawing.Brush textBrush = null;
                                System.Drawing.SizeF sizef;

                                // The selected row is blue with light yellow text; the others
                                // alternate white and pale blue by index.
                                if (i == index)
                                {
                                    backGroundColor = brushFocused;
                                    textBrush = tbSelected;
                                }
                                else if (i % 2 == 0)
                                {
                                    backGroundColor = brushSelected;
                                    textBrush = tbEven;
                                }
                                else
                                {
                                    backGroundColor = brushOdd;
                                    textBrush = tbOdd;
                                }

                                sizef = g.MeasureString(items[i], font);

                                // Row i sits at bitmap y i * selectionItemHeight -
                                // prevHeightStart, so bitmap coordinates are content coordinates
                                // shifted by prevHeightStart.
                                g.FillRectangle(backGroundColor, 0, i * selectionItemHeight - prevHeightStart, offsetx, backgroundSelectionItemHeight);
                                g.DrawLine(p, 0, i * selectionItemHeight - prevHeightStart, offsetx, i * selectionItemHeight - prevHeightStart);
                                int extraOffset = 10;
                                int extraWidthOffset = 0;
                                // An icon fills a square of row-pitch side on the left and the
                                // text starts just after it; without one the text starts 10 pixels
                                // in.
                                if (images[i] != null)
                                {
                                    extraOffset = selectionItemHeight + 2;
                                    g.DrawImage(images[i], new Rectangle(0, i * selectionItemHeight - heightFontOffset - prevHeightStart, selectionItemHeight, selectionItemHeight),
                                         new Rectangle(0, 0, images[i].Width, images[i].Height), System.Drawing.GraphicsUnit.Pixel);
                                    extraWidthOffset += selectionItemHeight;
                                }

                                // A row with HTML gets the info button in its rightmost square,
                                // and mouse down treats that same strip as the popup trigger.
                                if (htmlInfos[i] != null)
                                {
                                    g.DrawImage(uxInfoPictureButton.Image, new Rectangle(offsetx - selectionItemHeight, i * selectionItemHeight - heightFontOffset - prevHeightStart, selectionItemHeight, selectionItemHeight), 
                                        0, 0, uxInfoPictureButton.Image.Width, uxInfoPictureButton.Image.Height, System.Drawing.GraphicsUnit.Pixel, imAttr);


                                    extraWidthOffset += selectionItemHeight;
                                }

                                // On a marquee render only the selected row is drawn from
                                // lastTimerTickStartIndex; other rows, and every row on other
                                // renders, are drawn whole.
                                if (timerTickRedraw)
                                {
                                    if (i == index)
                                    {
                                        int strIndex = lastTimerTickStartIndex;
                                        // A negative start means the marquee ran back past the
                                        // first character: each tick raises the direction by one
                                        // and draws from one character later, until the direction
                                        // turns forward again.
                                        if (strIndex < 0)
                                        {
                                            timerTickDirection++;
                                            strIndex++;
                                        }
                                        else
                                        {
                                            // Once the rest of the text from strIndex fits beside
                                            // the icon and info button, the direction drops by one
                                            // per tick: from 1 it reaches 0 for a one-second
                                            // pause, then goes negative and the start runs back
                                            // toward the first character.
                                            System.Drawing.SizeF sizefMeasure = g.MeasureString(items[i].Substring(strIndex), font);
                                            // extraWidthOffset holds the width taken by the icon
                                            // and the info button on this row, not a height.
                                            if (sizefMeasure.Width < Width - extraWidthOffset)
                                                timerTickDirection--;
                                        }
                                        // Keeps the start on the last character so Substring stays
                                        // in range, or at 0 for an empty string.
                                        if (strIndex >= items[i].Length - 1)
                                            strIndex = Math.Max(items[i].Length - 1, 0);

                                        // With direction 1 on overflowing text the start moves one
                                        // character per 100 ms; direction 0 holds the frame for a
                                        // second.
                                        if (timerTickDirection == 0)
                                            uxMarqueeTimer.Interval = 1000;
                                        else
                                            uxMarqueeTimer.Interval = 100;
                                        lastTimerTickStartIndex += timerTickDirection;
                                        System.Drawing.Rectangle textRectangle = new System.Drawing.Rectangle(extraOffset, i * selectionItemHeight - heightFontOffset - prevHeightStart,
                                        this.Width - extraWidthOffset - extraOffset, selectionItemHeight);
                                        System.Drawing.StringFormat noWrapFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
                                        g.DrawString(items[i].Substring(strIndex), font, textBrush, textRectangle, noWrapFormat);
                                        noWrapFormat.Dispose();
                                    }
                                    else
                                    {
                                        System.Drawing.Rectangle textRectangle = new System.Drawing.Rectangle(extraOffset, i * selectionItemHeight - heightFontOffset - prevHeightStart,
                                            this.Width - extraWidthOffset - extraOffset, selectionItemHeight);
                                        System.Drawing.StringFormat noWrapFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
                                        g.DrawString(items[i], font, textBrush, textRectangle, noWrapFormat);
                                        noWrapFormat.Dispose();
                                    }
                                }
                                else
                                {
                                    System.Drawing.Rectangle textRectangle = new System.Drawing.Rectangle(extraOffset, i * selectionItemHeight - heightFontOffset - prevHeightStart,
                                    this.Width - extraWidthOffset - extraOffset, selectionItemHeight);
                                    System.Drawing.StringFormat noWrapFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
                                    g.DrawString(items[i], font, textBrush, textRectangle, noWrapFormat);
                                    noWrapFormat.Dispose();
                                }
                            }
                        }
                        this.timerTickRedraw = false;
                        g.Dispose();
                        tbEven.Dispose(); tbOdd.Dispose(); tbSelected.Dispose(); brushEven.Dispose();
                        brushOdd.Dispose(); brushFocused.Dispose(); brushSelected.Dispose(); p.Dispose();
                    }
                    // Copies the control-sized slice starting at content y heightOffset; at rest
                    // after mouse up that is bitmap y screenHeight, just below the overscroll
                    // margin.
                    if (hMapDC != IntPtr.Zero)
                        CoreDLL.BitBlt(hDCDropdown, 0, 0, this.Width, this.Height, hMapDC, 0, heightOffset - prevHeightStart, CoreDLL.SRCCOPY);
                    CoreDLL.ReleaseDC(uxPictureBox.Handle, hDCDropdown);
                }
            }
            catch
            {
                // Any painting failure stops uxMarqueeTimer, so the marquee tick does not keep repeating
                // it.
                uxMarqueeTimer.Enabled = false;
                if (hDCDropdown != IntPtr.Zero)
                    CoreDLL.ReleaseDC(uxPictureBox.Handle, hDCDropdown);
            }
        }

        /// <summary>
        /// Keeps the picture box filling the control and forces a full re-render at the new size;
        /// any error here is swallowed.
        /// </summary>
        private void uxPictureBox_Resize(object sender, EventArgs e)
        {
            try
            {
                uxPictureBox.Left = 0;
                uxPictureBox.Top = 0;
                uxPictureBox.Width = Width;
                uxPictureBox.Height = Height;
                redrawNeeded = true;
                Redraw();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects the row under the pointer and starts the long-press timer, unless the tap opened
        /// the HTML popup.
        /// </summary>
        private void uxPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Stops the marquee and resets it so the newly tapped row scrolls from its first
            // character. uxMarqueeTimer restarts on mouse up.
            uxMarqueeTimer.Enabled = false;
            this.timerTickRedraw = false;
            this.lastTimerTickStartIndex = 0;
            this.timerTickDirection = 1;
            // Converts the pointer y to content y and divides by the row pitch: with pitch 60 and
            // heightOffset 120, a tap at y 75 gives 195 / 60 = row 3.
            int newIndex = (e.Y + heightOffset) / selectionItemHeight;
            // Integer division truncates toward zero, so this branch needs a content y at least
            // one row pitch above the top.
            if (newIndex < 0)
            {
                newIndex = 0;
                this.heightOffset = 0;
            }
            else if (newIndex >= items.Count)
            {
                // A tap below the last row selects the last row and scrolls it to the top; with an
                // empty list this makes newIndex -1 and heightOffset minus one pitch.
                newIndex = items.Count - 1;
                heightOffset = newIndex * selectionItemHeight;
            }
            bool skipEvents = false;
            // The popup check reads index before it is updated below, so it applies to the row
            // already selected when the tap lands in the rightmost row-pitch strip.
            if ((index >= 0) && (index < htmlInfos.Count) && (htmlInfos[index] != null) && (e.X >= Width - selectionItemHeight) && (e.X<=Width))
            {
                DisplayHTMLBrowserPopup(index);
                skipEvents = true;
            }

            if (index != newIndex)
            {
                index = newIndex;
                redrawNeeded = true;
            }
            // Repaints at once so the new highlight shows before the handlers run; without a
            // selection change this is only a blit.
            PaintIt();
            // lastY anchors the drag distance used by MouseMove and MouseUp.
            lastY = e.Y;
            if (skipEvents == false)
            {
                if (SelectionChanged != null)
                    SelectionChanged(this, index);

                // Long press fires after 1.5 s unless mouse up or a drag stops uxLongPressTimer first.
                this.uxLongPressTimer.Interval = 1500;
                uxLongPressTimer.Enabled = true;
            }
        }

        public int SelectedIndex
        {
            get { return index; }
        }

        /// <summary>
        /// Scrolls by blitting only: heightOffset is the committed offset plus the drag distance,
        /// so a committed offset of 0 and a finger moved up 50 pixels gives 50; offsets above the
        /// top stop at minus one screen height.
        /// </summary>
        private void uxPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a drag scrolls: a pointer hovering without a button is no finger on the screen.
            if (e.Button == MouseButtons.None) return;
            // A move of more than 25 pixels from the press point counts as a drag: it cancels the
            // long press and suppresses Click.
            if (Math.Abs(lastY - e.Y) > 25)
            {
                this.uxLongPressTimer.Enabled = false;
                moveMode = true;
            }

            heightOffset = prevHeightOffset + proportionalScrollFactor * (lastY - e.Y + screenHeight);
            if (heightOffset < -screenHeight)
                heightOffset = -screenHeight;

            PaintIt();
        }

        /// <summary>
        /// Commits the drag into prevHeightOffset, animates a spring-back when the view was pulled
        /// past either end, re-renders the bitmap band around the final position and restarts the
        /// marquee.
        /// </summary>
        private void uxPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            this.uxLongPressTimer.Enabled = false;
            prevHeightOffset += proportionalScrollFactor * (lastY - e.Y);
            // Past the top, heightOffset steps back toward 0 by half a row per 10 ms frame, then
            // every scroll field resets to the top.
            if (prevHeightOffset < -screenHeight)
            {
                for (int localheightOffset = prevHeightOffset; localheightOffset < -screenHeight; localheightOffset += this.selectionItemHeight/2)
                {
                    heightOffset = localheightOffset + screenHeight;
                    PaintIt();
                    System.Threading.Thread.Sleep(10);
                }
                this.heightOffset = 0;
                this.prevHeightOffset = -screenHeight;
                this.prevHeightStart = this.prevHeightOffset;
            }
            else
            {
                // The scroll range uses the content height or the control height, whichever is
                // larger: 10 rows of 60 in a 240-high control allow offsets 0 to 360, and a
                // release at 400 animates 400 and 370 before settling on 360.
                int totalHeight = Math.Max(this.selectionItemHeight * this.items.Count, this.Height);
                int extra = totalHeight % screenHeight;
                if (heightOffset > totalHeight - this.Height)
                {
                    for (int localheightOffset = heightOffset; localheightOffset > totalHeight - this.Height; localheightOffset -= this.selectionItemHeight/2)
                    {
                        heightOffset = localheightOffset;
                        PaintIt();
                        System.Threading.Thread.Sleep(10);
                    }
                    heightOffset = totalHeight - this.Height;
                    // prevHeightOffset keeps its one-screen lag behind heightOffset, so the next
                    // drag starts from 360.
                    this.prevHeightOffset = totalHeight - this.Height - screenHeight ;
                    this.prevHeightStart = this.prevHeightOffset;
                }
                else
                {
                    // Inside the range the bitmap band moves to start one screen above the
                    // committed offset before the re-render below.
                    prevHeightStart = prevHeightOffset;
                }
            }
            // Re-renders because the band or the selection may have moved.
            redrawNeeded = true;
            PaintIt();
            uxMarqueeTimer.Enabled = true;
            // Click is not raised after a drag; moveMode is cleared for the next press.
            if ((moveMode == false) && (Click != null))
                Click(this, index);
            moveMode = false;
        }

        
        private void uxPictureBox_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Each tick while visible forces a full re-render that advances the marquee by one step;
        /// PaintIt switches this timer's interval between 100 ms and 1 s.
        /// </summary>
        private void uxMarqueeTimer_Tick(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                timerTickRedraw = true;
                redrawNeeded = true;
                PaintIt();
            }
        }

        private void DropdownList_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fires once per press: the handler disables the timer after raising LongMouseDown.
        /// </summary>
        private void uxLongPressTimer_Tick(object sender, EventArgs e)
        {
            if (LongMouseDown != null)
                LongMouseDown(this, index);
            this.uxLongPressTimer.Enabled = false;
        }
    }
}
