/*
 * Handles the GPS screen's UI events, timer ticks and teardown. A reroute tap only sets the
 * rerouteRequest flag and shows progress, and a polling timer picks that flag up and calls
 * ReRoute. The map update timer copies shared fields such as track length, speed, progress and
 * reroute visibility into the controls, smooths the speed and scrolls the map panel to the current
 * position. Closing the form releases the native map and location drawing handles.
 */
using System;
using System.Windows.Forms;
using TalbeTo.Utils;
using Microsoft.WindowsCE.Forms;
using System.Drawing;

namespace TalbeTo
{
    /// <summary>
    /// GPS Info
    /// </summary>
    public partial class GpsInfo : Form
    {
        #region GUI Event Handlers

        /// <summary>
        /// Request a new route
        /// </summary>
        private void uxReroutePictureBox_Click(object sender, EventArgs e)
        {
            uxReroutePictureBox.Visible = false;
            rerouteRequest = true;
            // Clearing this property as well stops the next update tick from showing the picture
            // again.
            this.ReroutePictureBoxVisible = false;
            uxRouteDescribtionPanel.SendToBack();
            uxProgressPanel.Visible = true;
            uxProgressPanel.BringToFront();
            uxProgressBar.Value = 0;
            uxProgressBar.Visible = true;
        }

        /// <summary>
        /// Checks if pressed to request a new route.
        /// If so sends off the request.
        /// </summary>
        private void uxCheckIfRerouteIsRequested_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the work runs so that ticks cannot overlap with a slow
            // ReRoute.
            uxCheckIfRerouteIsRequested.Enabled = false;
            try
            {
                if (rerouteRequest)
                {
                    // The flag is cleared before the call, so a ReRoute that throws is not retried
                    // on every tick.
                    rerouteRequest = false;
                    ReRoute();
                }
            }
            catch
            { }
            // Any exception is swallowed above, so the timer is always turned back on.
            uxCheckIfRerouteIsRequested.Enabled = true;
        }

        /// <summary>
        /// Uppdate position
        /// </summary>
        private void uxUpdateMapProgressTimer_Tick(object sender, EventArgs e)
        {
            // dont bother if gps is off
            if (!TalbeTo.GpsAssembly.GpsReader.Instance.GpsDevice.Enabled) return;
            // These fields are filled elsewhere and only copied to the labels here.
            uxTrackLength.Text = trackLenght;
            uxLastUsedMapFile.Text = lastUsedMapFile;

            // einge setzen 
            if (DateTime.UtcNow.Subtract(lastUpdateMapPrograssTimerSpeedUpdateTime).TotalSeconds > 1)
            {
                // Runs at most about once a second. It averages the new sample with the queued
                // ones and stores the result back into speed. With 10 queued values, 11 are
                // averaged and the oldest is then dropped, so the queue holds at most 10 values
                // between ticks.
                speedQueue.Enqueue(this.speed);
                var floatArray = speedQueue.ToArray();
                float total = 0;

                for (int i = 0; i < floatArray.Length; i++)
                {
                    total += floatArray[i];
                }
                this.speed = total / floatArray.Length;
                if (speedQueue.Count > 10)
                {
                    speedQueue.Dequeue();

                }
                // speed label
                if (speed > 100)
                    uxCoords.Text = Math.Round(speed, 0).ToString();
                else if (speed > 10)
                    uxCoords.Text = Math.Round(speed, 1).ToString();
                else
                    uxCoords.Text = Math.Round(speed, 2).ToString();
                uxLon.Text = "lon:" + Math.Round(longitude, 5).ToString();
            
                uxLat.Text = "lat:" + Math.Round(latitude, 5).ToString();

                lastUpdateMapPrograssTimerSpeedUpdateTime = DateTime.UtcNow;
            }
            // Progress visibility and value come from fields, so the panel follows whatever state
            // was set elsewhere.
            uxProgressPanel.Visible = progressPanelVisible;
            if (progressPanelVisible) uxProgressPanel.BringToFront();
            else uxProgressPanel.SendToBack();
            uxProgressBar.Visible = (progressPanelVisible);
            uxProgressBar.Value = progressPanelValue;


            // let the reroute picture be displayed
            uxReroutePictureBox.Visible = ReroutePictureBoxVisible;
            if (uxReroutePictureBox.Visible)
                uxReroutePictureBox.BringToFront();
            else
                uxReroutePictureBox.SendToBack();

            // Each unit of centerX or centerY spans 256 pixels, with the loader offset added for x
            // and subtracted for y. For example, centerX 2, XPos 40 and a 240-wide panel give xPos
            // 552 and scrollX 432, which centers that pixel.
            int xPos = 256 * centerX + mapLoader.XPos;
            int yPos = 256 * centerY - mapLoader.YPos;
            int scrollX = xPos - uxCenterPanel.ClientRectangle.Width / 2;
            int scrollY = yPos - uxCenterPanel.ClientRectangle.Height / 2;
            uxCenterPanel.AutoScrollPosition = new Point(scrollX, scrollY);
        }

        private void uxDrawGrid_CheckStateChanged(object sender, EventArgs e)
        {
            // The flag is flipped rather than read from the checkbox, so it stays correct only
            // while it starts in step with the check state.
            this.drawGridLinesToo = !this.drawGridLinesToo;
        }

        #endregion

        #region cleanup code
        private void GpsInfo_Closed(object sender, EventArgs e)
        {
            // cleanup
            CoreDLL.DeleteDC(hMapDC);
            // Handles are zeroed after deletion so that stale values cannot be passed to GDI
            // again.
            hMapDC = IntPtr.Zero;
            CoreDLL.DeleteDC(hLocationDC);
            hLocationDC = IntPtr.Zero;
            // The bitmaps are deleted after their DCs, because GDI will not delete a bitmap that
            // is still selected into a DC.
            CoreDLL.DeleteObject(hMapBitmap);
            hMapBitmap = IntPtr.Zero;
            CoreDLL.DeleteObject(hLocationBitmap);
            hLocationBitmap = IntPtr.Zero;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
