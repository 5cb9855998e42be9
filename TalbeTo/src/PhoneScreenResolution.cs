/*
 * Rescales a control tree laid out for a 320 by 240 design surface to the primary screen's current
 * size. ApplyScaling asks ApplyNeeded whether the top control is new, or whether the screen size
 * changed since its last pass. If so, it records the screen size in height and width, then walks
 * the control and all of its descendants. Each control is first put back to the geometry captured
 * on its first visit and then scaled, so repeated passes do not compound. Fonts can be replaced
 * too, and registered buttons and picture boxes keep their proportions on portrait screens.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Resources;

namespace TalbeTo
{
    class PhoneScreenResolution
    {
        /// <summary>
        /// Position and size of a control, captured once and written back before every rescale.
        /// </summary>
        private class ControlDimension
        {
            private int top;
            private int left;
            private int width;
            private int height;

            public ControlDimension(Control c)
            {
                left = c.Left;
                top = c.Top;
                width = c.Width;
                height = c.Height;
            }

            public void SetOrigDimensions(Control c)
            {
                c.Left = left;
                c.Top = top;
                c.Width = width;
                c.Height = height;
            }
        }

        #region private fields

        private static PhoneScreenResolution instance = null;
        private Type typeHScrollBar = typeof(HScrollBar);
        private Type typeVScrollBar = typeof(VScrollBar);

        /// <summary>
        /// Target size for scaling, overwritten in ApplyScaling before any control is resized; each
        /// scaled value is original * current / design.
        /// </summary>
        private int height = 240;              // height of the current screen
        private int width = 320;               // width of the current screen

        private int designWidth = 320;
        private int designHeight = 240;

        /// <summary>
        /// Parallel lists: index i of each holds a top control passed to ApplyScaling and the
        /// screen height and width recorded at its last pass.
        /// </summary>
        private ArrayList topControl = new ArrayList();
        private ArrayList topControlScreenWidth = new ArrayList();
        private ArrayList topControlScreenHeight = new ArrayList();

        /// <summary>
        /// Parallel lists keyed by the dotted full name from GetName, holding the original geometry
        /// for that name; two controls with the same full name share one entry.
        /// </summary>
        private ArrayList fullControlNames = new ArrayList();
        private ArrayList origControlDimension = new ArrayList();

        private List<Control> controlsForWhichToMaintainAspectRatio = new List<Control>();

        #endregion

        #region private methods

        private PhoneScreenResolution()
        {
        }

        #endregion

        #region public properties

        public static PhoneScreenResolution Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PhoneScreenResolution();
                }
                return instance;
            }
        }

        public int Height
        {
            get { return height; }
        }

        public int Width
        {
            get { return width; }
        }

        /// <summary>
        /// Registering a new control sets forceApply, so the next pass on an already-seen top
        /// control rescales even if the screen has not changed. Adding the same control twice does
        /// nothing.
        /// </summary>
        public void AddControlForWhichToMaintainAspectRatio(Control c)
        {
            if (!controlsForWhichToMaintainAspectRatio.Contains(c))
            {
                forceApply = true;
                controlsForWhichToMaintainAspectRatio.Add(c);
            }
        }

        private bool MaintainAspectRatio(Control c)
        {
            return controlsForWhichToMaintainAspectRatio.Contains(c);
        }

        /// <summary>
        /// The extra factor applies only to registered controls whose exact type is Button or
        /// PictureBox, on a portrait screen; subclasses fail the Equals test. Example on 240 x 320:
        /// the factor is 0.75, so a 50-pixel picture box gets 0.75 * 50 * 320 / 240 = 50 high,
        /// while its width becomes 50 * 240 / 320 = 37. Unregistered, its height would be 66.
        /// </summary>
        private int GetNewHeigth(Control c, int origHeight)
        {
            double heightFactor = 1.0;
            if (c.GetType().Equals(typeof(Button))
                ||
                c.GetType().Equals(typeof(PictureBox))) {
                    Rectangle bounds = Screen.PrimaryScreen.Bounds;
                    if ((bounds.Width < Screen.PrimaryScreen.Bounds.Height)
                        &&
                        MaintainAspectRatio(c))
                    {
                        Rectangle bbounds = Screen.PrimaryScreen.Bounds;
                        heightFactor = (double)bbounds.Width / Screen.PrimaryScreen.Bounds.Height;
                    }
            }
            return (int)(heightFactor * origHeight * height / designHeight); 
        }

        private int GetNewWidth (Control c, int origWidth)
        {
            // Integer math multiplies before dividing, so results truncate: a width of 75 on a
            // 240-wide screen becomes 18000 / 320 = 56.
            return origWidth * width / designWidth; 
        }

        private int GetNewTop (int origTop)
        {
            return origTop * height / designHeight;
        }

        private int GetNewLeft (int origLeft)
        {
            return origLeft * width / designWidth;
        }

        /// <summary>
        /// Returns true on the first visit of a top control, which also records the screen size. On
        /// later visits it returns true when the recorded height or width differs, or when
        /// forceApply is set. forceApply is one flag for all top controls and is cleared only on
        /// the later-visit branch, so the first already-seen control that passes through consumes
        /// it.
        /// </summary>
        private bool ApplyNeeded(Control c)
        {
            bool needed = false;

            int tc = topControl.IndexOf(c);

            if (tc < 0)
            {
                topControl.Add(c);
                topControlScreenHeight.Add(Screen.PrimaryScreen.Bounds.Height);
                topControlScreenWidth.Add(Screen.PrimaryScreen.Bounds.Width);

                needed = true;
            }
            else
            {
                if ((int)topControlScreenHeight[tc] != Screen.PrimaryScreen.Bounds.Height)
                {
                    topControlScreenHeight[tc] = Screen.PrimaryScreen.Bounds.Height;
                    needed = true;
                }

                if ((int)topControlScreenWidth[tc] != Screen.PrimaryScreen.Bounds.Width)
                {
                    topControlScreenWidth[tc] = Screen.PrimaryScreen.Bounds.Width;
                    needed = true;
                }

                if (forceApply)
                {
                    forceApply = false;
                    needed = true;
                }
            }

            return needed;
        }

        /// <summary>
        /// Builds a dotted path from the outermost parent down to this control, for example form,
        /// then panel, then control name. This path is the key for stored geometry.
        /// </summary>
        private string GetName(Control c)
        {
            string name = "";

            if (c.Parent != null)
            {
                name = name + GetName(c.Parent) + ".";
            }

            name = name + c.Name;

            return name;
        }

        /// <summary>
        /// The first call for a name captures the control's current geometry, and every later call
        /// returns that same capture.
        /// </summary>
        private ControlDimension GetOriginalControlDimension (Control c)
        {
            ControlDimension cd = null;

            string name = GetName(c);
            int i = fullControlNames.IndexOf(name);

            if (i >= 0)
            {
                cd = (ControlDimension)origControlDimension[i];
            }
            else
            {
                fullControlNames.Add(name);
                cd = new ControlDimension(c);

                origControlDimension.Add(cd);
            }

            return cd;
        }

        /// <summary>
        /// Scroll bars are left untouched. Other controls are reset to their captured geometry
        /// before scaling, so a later pass, such as after rotation, scales from the design layout
        /// rather than from the previous result.
        /// </summary>
        private void SetNewControlDimensions(Control c, bool changeFontToo)
        {
            Type tc = c.GetType();
            if ((tc != typeHScrollBar) && (tc != typeVScrollBar))
            {
                GetOriginalControlDimension(c).SetOrigDimensions(c);

                c.Width = GetNewWidth(c, c.Width);
                c.Height = GetNewHeigth(c, c.Height);
                c.Top = GetNewTop(c.Top);
                c.Left = GetNewLeft(c.Left);

                try
                {
                    // The two named controls keep their font. Any exception from assigning a font
                    // is swallowed, so the geometry already applied stays.
                    if ((c.Name != "uxRouteDescriptionTextBox") && (c.Name != "uxCoords"))
                    {
                        if (changeFontToo)
                        {
                            c.Font = GetNewFont(c.Font);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Depth-first walk: each child is resized, then its own children, so a container gets its
        /// new size before its contents do.
        /// </summary>
        private void SetNewChildControlsDimensions(Control c, bool changeFontToo)
        {
            for (int i=0; i<c.Controls.Count; i++)
            {
                SetNewControlDimensions(c.Controls[i], changeFontToo);

                // visit tree recursively
                if (c.Controls[i].Controls.Count > 0)
                {
                    SetNewChildControlsDimensions(c.Controls[i], changeFontToo);
                }
            }
        }

        /// <summary>
        /// Returns a new fixed 8-point regular font on each call; origFont is not read.
        /// </summary>
        Font GetNewFont(Font origFont)
        {
            return new Font("MS Mincho", 8, FontStyle.Regular);
        }

        #endregion
        public bool forceApply = false;

        #region public methods

        /// <summary>
        /// Auto scale objects placed on a form designed for the phone resolution (240 x 320)
        /// and the form is loaded on a desktop or a pocket pc (480 x 640). This procedure
        /// recursively visits all the objects & containers & re-scales them.
        /// </summary>
        public void ApplyScaling(Control c)
        {
            ApplyScaling(c, true);
        }

        /// <summary>
        /// Auto scale objects placed on a form designed for the phone resolution (240 x 320)
        /// and the form is loaded on a desktop or a pocket pc (480 x 640). This procedure
        /// recursively visits all the objects & containers & re-scales them.
        /// </summary>
        public void ApplyScaling(Control c, bool changeFontToo)
        {
            // The wait cursor shows during the pass. Any exception ends the pass silently, and the
            // previous cursor is restored in either case.
            Cursor orig = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (ApplyNeeded(c))
                {
                    // The screen size is stored before the walk because the Get methods scale
                    // against these fields.
                    height = Screen.PrimaryScreen.Bounds.Height;
                    width = Screen.PrimaryScreen.Bounds.Width;

                    // first apply for the contols on plain surface
                    SetNewControlDimensions(c, changeFontToo);

                    // then visit the child tree
                    SetNewChildControlsDimensions(c, changeFontToo);
                }
            }
            catch
            {
            }

            Cursor.Current = orig;
        }
        #endregion

        /// <summary>
        /// Landscape screens give 320 and portrait or square screens give 240. ShadowHeight below
        /// returns the other side of the same 320 by 240 pair.
        /// </summary>
        public int ShadowWidth 
        {
            get
            {
                int left = 320;

                if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
                {
                    left = 320;
                }
                else
                {
                    left = 240;
                }
                return left;
            }
        }

        public int ShadowHeight
        {
            get
            {
                int top = 240;

                if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
                {
                    top = 240;
                }
                else
                {
                    top = 320;
                }
                return top;
            }
        }
    }
}
