using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TalbeTo.Utils
{
    public class PhoneScreenResolution
    {
        #region constructor only
        /// <summary>
        /// Pvt - singleton ctor always returns the one instance
        /// </summary>
        private PhoneScreenResolution()
        {
        }
        #endregion
        #region singleton only
        static PhoneScreenResolution instance;

        /// <summary>
        /// Created on first access and shared afterwards, so recorded dimensions and flags are
        /// shared by all forms.
        /// </summary>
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
        #endregion
        #region reference types to same object only
        private Type typeHScrollBar = typeof(HScrollBar);
        private Type typeVScrollBar = typeof(VScrollBar);
        #endregion
        #region primitive types only
        /// <summary>
        /// These start equal to the design size, so every scale factor is 1 until ApplyScaling
        /// reads the screen.
        /// </summary>
        private int height = 240;
        private int width = 320;

        private int designWidth = 320;
        private int designHeight = 240;

        public bool forceApply = false;
        #endregion
        #region Readers
        /// <summary>
        /// Gets the height of the Full Screen Phone
        /// </summary>
        public int Height
        {
            // Returns the screen height from the last applied scaling, not the live value.
            get { return height; }
        }
        /// <summary>
        /// Gets the width of the Full Screen Phone
        /// </summary>
        public int Width
        {
            get { return width; }
        }
        #endregion
        #region top controls for which ApplyScaling was called - logic as seen in ApplyNeeded()
        /// <summary>
        /// These and ApplyNeeded() allow us to know if we have previously scaled the UI for the current resolution.
        /// </summary>
        ArrayList topControl = new ArrayList();
        ArrayList topControlScreenWidth = new ArrayList();
        ArrayList topControlScreenHeight = new ArrayList();
        /// <summary>
        /// For each control we store a ControlDimension object that represents the properties we alter
        /// when scaling - the ControlDimension object has a SetOrigDimensions() method that let us return the control back
        /// to it's original size when a PSR is applied
        /// </summary>
        ArrayList fullControlNames = new ArrayList();
        ArrayList origControlDimension = new ArrayList();
        #endregion
        #region bestGuesses
        private List<Control> controlsForWhichToMaintainAspectRatio = new List<Control>();
        #endregion

        public void AddControlForWhichToMaintainAspectRatio(Control c)
        {
            if (!controlsForWhichToMaintainAspectRatio.Contains(c))
            {
                // Forces the next ApplyScaling on a control seen before to rescale, so the new
                // aspect rule takes effect without a screen change.
                forceApply = true;
                controlsForWhichToMaintainAspectRatio.Add(c);
            }
        }

        private bool MaintainAspectRatio(Control c)
        {
            return controlsForWhichToMaintainAspectRatio.Contains(c);
        }

        /// <summary>
        /// Determine if we need to apply scale-factors for the given control and the current resolution, storing
        /// the current resolution for the control
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private bool ApplyNeeded(Control c)
        {
            bool doApply = false;
            // The first call for a control always returns true. After that, it returns true only
            // when the screen size changed since the last check or forceApply is set.
            int i = topControl.IndexOf(c);
            if (i < 0)
            {
                topControl.Add(c);
                topControlScreenHeight.Add(Screen.PrimaryScreen.Bounds.Height);
                topControlScreenWidth.Add(Screen.PrimaryScreen.Bounds.Width);
                doApply = true;
            }
            else
            {
                if ((int)topControlScreenHeight[i] != Screen.PrimaryScreen.Bounds.Height)
                {
                    topControlScreenHeight[i] = Screen.PrimaryScreen.Bounds.Height;
                    doApply = true;
                }
                if ((int)topControlScreenWidth[i] != Screen.PrimaryScreen.Bounds.Width)
                {
                    topControlScreenWidth[i] = Screen.PrimaryScreen.Bounds.Width;
                    doApply = true;
                }
                // forceApply is only read and cleared for controls seen before; a first-time
                // control leaves it set for the next call.
                if (forceApply)
                {
                    forceApply = false;
                    doApply = true;
                }
            }
            return doApply;
        }
        /// <summary>
        /// Class we use to keep track of the current dimensions and the original dimensions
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
        /// <summary>
        /// Get string which represents the full path to the passed in control return
        /// "Me.dataGrid1.dataGridTableStyle1"
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private string GetName(Control c)
        {
            string s = "";
            if (c.Parent != null)
            {
                s += GetName(c.Parent) + ".";
            }
                s += c.Name != "" || c.Parent == null ? c.Name : "#" + c.Parent.Controls.IndexOf(c);
            return s;
        }
        /// <summary>
        /// Gets from our collection the original dimensions of the given control.  If the control has not been
        /// before recorded in the collection do so
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private ControlDimension GetOriginalControlDimension(Control c)
        {
            ControlDimension cd = null;
            // Original dimensions are keyed by the dotted path of control names (an unnamed control
            // by its place among its parent's), so a control that is built again with the same path
            // reuses the first recorded entry.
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

        private int GetNewHeigth(Control c, int origHeight)
        {
            double bestGuessAspectRatio = 1;
            // Only the exact Button and PictureBox types match here; subclasses never keep their
            // aspect ratio.
            if (c.GetType().Equals(typeof(System.Windows.Forms.Button)) || c.GetType().Equals(typeof(System.Windows.Forms.PictureBox)))
            {
                if (Screen.PrimaryScreen.Bounds.Width < Screen.PrimaryScreen.Bounds.Height)
                {
                    if (MaintainAspectRatio(c))
                    {
                        bestGuessAspectRatio = ((double)Screen.PrimaryScreen.Bounds.Width / Screen.PrimaryScreen.Bounds.Height);
                    }
                }
            }
            // Example: design height 240 on a 240x320 portrait screen. A 40-pixel control becomes
            // 40 * 320 / 240 = 53. A registered Button or PictureBox gets the 0.75 ratio as well:
            // 0.75 * 40 * 320 / 240 = 40.
            return (int)(bestGuessAspectRatio * origHeight * this.height / designHeight);
        }
        private int GetNewWidth(Control c, int origWidth)
        {
            // Multiplying before dividing keeps precision; integer division then truncates.
            // Example: 100 * 240 / 320 = 75.
            return (origWidth * this.width) / designWidth;
        }
        private int GetNewTop(int origTop)
        {
            return (origTop * this.height) / designHeight;
        }
        private int GetNewLeft(int origLeft)
        {
            return (origLeft * this.width) / designWidth;
        }
        private Font GetNewFont(Font origFont)
        {
            // The original font is ignored; every control gets the same fixed font.
            return new Font("MS Mincho", 8, FontStyle.Regular);
        }
        
        private void SetNewControlDimensions(Control c, bool changeFontToo)
        {
            Type t = c.GetType();
            // *** while the scrollbars do respond to Size we want to ignore them for now
            if (t != typeHScrollBar && t != typeVScrollBar)
            {
                // Puts the control back to its first recorded size and position, so the lines
                // below scale from the design values. Without this, each apply would scale values
                // that were already scaled.
                GetOriginalControlDimension(c).SetOrigDimensions(c);
                c.Width = GetNewWidth(c, c.Width);
                c.Height = GetNewHeigth(c, c.Height);
                c.Top = GetNewTop(c.Top);
                c.Left = GetNewLeft(c.Left);
                try
                {
                    // These two controls always keep their current font.
                    if (c.Name != "uxRouteDescriptionTextBox" && c.Name != "uxCoords")
                    {
                        if (changeFontToo)
                        {
                            c.Font = this.GetNewFont(c.Font);
                        }
                    }
                }
                catch
                {   // *** occasional control / message box problems - not sure why
                }
            }
        }
        
        private void SetNewChildControlsDimensions(Control c, bool changeFontToo)
        {
            // Recurses even into scrollbars, whose own size is left alone.
            for (int i = 0; i < c.Controls.Count; i++)
            {
                this.SetNewControlDimensions(c.Controls[i], changeFontToo);
                if (c.Controls[i].Controls.Count > 0)
                {
                    this.SetNewChildControlsDimensions(c.Controls[i], changeFontToo);
                }
            }
        }
        public void ApplyScaling(Control c)
        {
            ApplyScaling(c, true);
        }
        
        public void ApplyScaling(Control c, bool changeFontToo)
        {
            Cursor origCursor = Cursor.Current;
            
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (ApplyNeeded(c))
                {
                    // These fields feed every GetNew* calculation, so they must be set before the
                    // controls are resized.
                    this.height = Screen.PrimaryScreen.Bounds.Height;
                    this.width = Screen.PrimaryScreen.Bounds.Width;
                    this.SetNewControlDimensions(c, changeFontToo);
                    this.SetNewChildControlsDimensions(c, changeFontToo);
                }
            }
            catch
            {   // *** no apply on exception - event no good fail safe action needed
            }
            // Runs after any failure too, because the catch above swallows every exception.
            Cursor.Current = origCursor;
        }
        public int ShadowWidth
        {
            get
            {
                // 320 in landscape, otherwise 240; a square screen counts as portrait.
                int val = 320;
                if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
                {
                    val = 320;
                }
                else
                {
                    val = 240;
                }
                return val;
            }
        }
        public int ShadowHeight
        {
            get
            {
                // 240 in landscape, otherwise 320; a square screen counts as portrait.
                int val = 240;
                if (Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height)
                {
                    val = 240;
                }
                else
                {
                    val = 320;
                }
                return val;
            }
        }
    }
}
