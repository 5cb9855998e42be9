/*
 * Draws the overlays on the GPS form's map and handles its zoom controls. UpdateMap either starts
 * a background map refresh or, when map files are disabled, stores the request until activation.
 * DrawLocation draws the position ring, dot and smoothed heading arrow, then calls
 * DrawDirectionTumbnail for the next turn icon and distance. DrawTrackStationsAndPoiList draws POI
 * markers, labels and track lines per tile, flipping y inside each 256-pixel tile. The quick zoom
 * buttons change only `zoom` and stretch the rendered map in hMapDC as a preview. A timer later
 * applies the net change through the normal zoom handlers and calls RememberOldZoomLevel so that
 * `oldZoom` matches the new depth.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

using TalbeTo.GpsAssembly;
using TalbeTo.Utils;

namespace TalbeTo
{
    public partial class GpsInfo : System.Windows.Forms.Form
    {
        #region Public Methods

        /// <summary>
        /// Refreshes the map on a new thread when map files are enabled. Otherwise the request is
        /// stored: `updateNeeded` is OR-ed in so that a pending `true` survives later `false`
        /// calls, and `updateOnActivation` marks that a refresh is owed.
        /// </summary>
        public void UpdateMap(bool updateNeeded)
        {
            if (GpsMapFileManager.Instance.Enabled)
            {
                // The handle is read here on the calling thread and stored for UpdateMapThread.
                pictureMapHandle = uxPictureMap.Handle;
                // While a refresh thread is flagged as running, the call starts no second thread
                // and its `updateNeeded` argument is not stored. It still clears
                // `updateOnActivation`.
                if (!updateMapThreadRunning)
                {
                    updateMapThreadRunning = true;
                    if (mapLoader != null)
                    {
                        // The auto-zoom setting is copied from mapLoader before the visuals are
                        // updated, and falls back to 0 when no loader exists.
                        autoZoom = mapLoader.AutoZoom;
                    }
                    else
                    {
                        autoZoom = 0;
                    }
                    UpdateAutoZoomVisualSettings();
                    // Stored before the thread starts so that UpdateMapThread can read it.
                    this.updateNeeded = updateNeeded;
                    Thread updateMapThread = new Thread(new ThreadStart(UpdateMapThread));
                    updateMapThread.Start();
                    uxUpdateMapProgressTimer.Enabled = true;
                    if (gpsReader.Simulation)
                    {
                        Thread.Sleep(150);
                    }
                }
                updateOnActivation = false;
            }
            else
            {
                // Accumulated rather than assigned, so a stored `true` is kept until a refresh
                // actually runs.
                this.updateNeeded |= updateNeeded;
                updateOnActivation = true;
            }
        }

        #endregion

        private bool ReroutePictureBoxVisible 
        {
            get
            {
                return this.reroutePictureBoxVisible;
            }
            set
            {
                this.reroutePictureBoxVisible = value;
            }
        }

        /// <summary>
        /// Draws the next-turn icon centred on (x, y) and the distance text above and to the left
        /// of it. `c` scales from a 320 (portrait) or 240 (landscape) screen height, and `d` is the
        /// long-to-short side ratio divided by 5/3. On an 800x480 portrait screen, c = 2.5 and d =
        /// 1.0, so the icon is 100x100 pixels offset by 50. That centres it exactly, and the 50x50
        /// source icon is doubled.
        /// </summary>
        private void DrawDirectionTumbnail(Graphics g, int x, int y, double wf, double hf)
        {
            double c = 1d;
            double d = 1d;
            if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
            {
                c *= Screen.PrimaryScreen.Bounds.Height / 320d;
                d = ((double)(Screen.PrimaryScreen.Bounds.Height)) / ((double)(Screen.PrimaryScreen.Bounds.Width));
            }
            else
            {
                c *= Screen.PrimaryScreen.Bounds.Height / 240d;
                d = ((double)(Screen.PrimaryScreen.Bounds.Width)) / ((double)(Screen.PrimaryScreen.Bounds.Height));
            }
            d /= 1.6666666666666667;
            Image i = null;
            switch (navigationDirection)
            {
                // Straight-on draws nothing and resets the stored direction to None, so later
                // calls also draw no icon until a new direction is set.
                case NavigationEnum.StraitOn:
                    i = null;
                    navigationDirection = NavigationEnum.None;
                    break;
                case NavigationEnum.UTurn:
                    i = DirectionIconsForm.Instance.UTurn;
                    break;
                case NavigationEnum.SharpLeft:
                    i = DirectionIconsForm.Instance.SharpLeft;
                    break;
                case NavigationEnum.Left:
                    i = DirectionIconsForm.Instance.Left;
                    break;
                case NavigationEnum.SlightLeft:
                    i = DirectionIconsForm.Instance.SlightLeft;
                    break;
                case NavigationEnum.SlightRight:
                    i = DirectionIconsForm.Instance.SlightRight;
                    break;
                case NavigationEnum.Right:
                    i = DirectionIconsForm.Instance.Right;
                    break;
                case NavigationEnum.SharpRight:
                    i = DirectionIconsForm.Instance.SharpRight;
                    break;
                case NavigationEnum.Roundabout1:
                    i = DirectionIconsForm.Instance.RoundAbout1;
                    break;
                case NavigationEnum.Roundabout2:
                    i = DirectionIconsForm.Instance.RoundAbout2;
                    break;
                case NavigationEnum.Roundabout3:
                    i = DirectionIconsForm.Instance.RoundAbout3;
                    break;
                case NavigationEnum.Roundabout4:
                    i = DirectionIconsForm.Instance.RoundAbout4;
                    break;
                case NavigationEnum.Roundabout5:
                    i = DirectionIconsForm.Instance.RoundAbout5;
                    break;
                case NavigationEnum.Roundabout6:
                    i = DirectionIconsForm.Instance.RoundAbout6;
                    break;
                case NavigationEnum.Roundabout7:
                    i = DirectionIconsForm.Instance.RoundAbout7;
                    break;
                case NavigationEnum.Roundabout8:
                    i = DirectionIconsForm.Instance.RoundAbout8;
                    break;
                case NavigationEnum.RoundaboutEmpty:
                    i = DirectionIconsForm.Instance.RoundAboutEmpty;
                    break;
                case NavigationEnum.None:
                    i = null;
                    break;
                default:
                    i = DirectionIconsForm.Instance.Unknown;
                    break;
            }
            // Nothing, neither icon nor distance, is drawn while the reroute picture is shown.
            if (!ReroutePictureBoxVisible)
            {
                System.Drawing.Imaging.ImageAttributes ia = new ImageAttributes();
                // White pixels of the icon become transparent, so the map shows through around the
                // arrow.
                ia.SetColorKey(Color.White, Color.White);
                // The icon appears only when the turn is more than 50 and less than 5000 away.
                // DrawLocation uses the same window to decide whether to draw the dot instead.
                if (i != null && distanceToNextRouteChange < 5000 && distanceToNextRouteChange > 50)
                {
                    g.DrawImage(i, new Rectangle(x - (int)((50d * c * d) / 2.5), y - (int)((50d * c * d) / 2.5), (int)((100d * c) / 2.5), (int)((100d * c) / 2.5)), 0, 0, 50, 50, System.Drawing.GraphicsUnit.Pixel, ia);
                }
                if (distanceToNextRouteChange > 0)
                {
                    // With c = 2.5, the text starts 75 pixels left of and 110 pixels above the
                    // icon centre.
                    int x2 = (int)((75d * c) / 2.5);
                    int y2 = (int)((110d * c) / 2.5);

                    // Copies in the background brush, offset by 2 to 3 pixels, form an outline
                    // behind the final copy in `distanceBrush`, so the text stays readable on any
                    // map colour.
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + -3, y - y2 + -3);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + 3, y - y2 + 3);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + -3, y - y2 + -3);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + 3, y - y2 + 3);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + -3, y - y2 + -2);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + 3, y - y2 + 2);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + -2, y - y2 + -3);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + 2, y - y2 + 3);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + -2, y - y2 + -2);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2 + 2, y - y2 + 2);

                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBackgroundBrush, x - x2, y - y2);
                    g.DrawString(distanceText, nextTurnDistanceFont, distanceBrush, x - x2, y - y2);
                }
                ia.Dispose();
            }
        }


        /// <summary>
        /// Draws the current position at (x + xOffset, y + yOffset). It draws a ring whose colour
        /// shows the fix state, a dot or turn icon, and a heading arrow. `angle` is added to a
        /// shared queue, so every call also changes the smoothing state for the next call.
        /// </summary>
        private void DrawLocation(Graphics g, int x, int y, bool valid, double angle, int xOffset, int yOffset)
        {
            // Red marks an invalid fix. A valid fix is green while the map follows the current
            // position and black otherwise.
            Pen p = penRed;
            if (valid)
            {
                // A valid fix records the depth the map was drawn at.
                mapLoader.DepthUsed = mapLoader.Depth;
                if (mapLoader.GotoCurPosition)
                {
                    p = penGreen2;
                }
                else
                {
                    p = penBlack;
                }
            }
            // Marker sizes scale from a 320x240 reference. On a 320x240 landscape screen,
            // resizeWidth is 0.75, wf is 1.0, w is 240 and h is 180. In portrait, w and h are
            // fixed at 320 and 240.
            double resizeWidth = ((double)Screen.PrimaryScreen.Bounds.Height) / (double)Screen.PrimaryScreen.Bounds.Width;
            double wf = (resizeWidth * 640d) / 480d;
            double w = 320d * resizeWidth;
            double h = 240d * resizeWidth;
            if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
            {
                w = 320d;
                h = 240d;
            }

            // With a 320x240 form on a 320x240 landscape screen, xpw = 5 and pw = 10 (4*320/240 =
            // 5.33 is truncated), and yph = 5 and ph = 10. This gives a 10x10 dot centred on the
            // position.
            int xpw = (int)(4d * GpsInfoWidth / w * wf);
            int pw = (int)(8d * GpsInfoWidth / w * wf);
            int yph = (int)(4d * GpsInfoHeight / h);
            int ph = (int)(8d * GpsInfoHeight / h);

            // Only draw the location dot if no turn icon is shown
            if (navigationDirection == NavigationEnum.StraitOn || navigationDirection == NavigationEnum.None ||
                distanceToNextRouteChange <= 50 || distanceToNextRouteChange >= 5000 || ReroutePictureBoxVisible)
            {
                g.FillEllipse(brushDot, (xOffset + x - xpw), (yOffset + y - yph), pw, ph);
            }

            // The ring has a radius of 15 reference units. `gpsInfoWidth` is the field behind
            // GpsInfoWidth, so both forms give the same value.
            g.DrawEllipse(p, (xOffset + x - (int)(15d * gpsInfoWidth / w * wf)),
                (yOffset + y - (int)(15 * GpsInfoHeight / h)),
                (int)(30d * gpsInfoWidth / w * wf),
                (int)(30 * GpsInfoHeight / h));

            // w and h are passed as the last two arguments, which DrawDirectionTumbnail does not
            // read.
            DrawDirectionTumbnail(g, xOffset + x, yOffset + y, w, h);

            // The heading drawn is the mean of the queued headings, taken over their directions so
            // that 358 and 2 give 0, not 180. The queue is trimmed to 5 only after averaging, so
            // each call averages up to 6 values.
            angleQueue.Enqueue(angle);
            double[] arr = angleQueue.ToArray();
            double average = 0;
            double averageCos = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                average += Math.Sin(arr[i] / 180.0 * Math.PI);
                averageCos += Math.Cos(arr[i] / 180.0 * Math.PI);
            }
            angle = Math.Atan2(average, averageCos) * 180.0 / Math.PI;
            if (angleQueue.Count > 5)
            {
                angleQueue.Dequeue();
            }
            // The reader's heading is 180 minus the bearing (north is 180), so X from sine and Y
            // from cosine point the way the position moves, since screen y grows downward.
            double gradientAngle = ((angle) / 180.0) * Math.PI;

            // The arrow runs from 15 to 40 reference units out from the centre along the averaged
            // heading. For a heading of 180, cos is -1 and sin is 0, so the arrow points straight
            // up.
            int X11 = (int)(40d * GpsInfoHeight / h * Math.Cos(gradientAngle));
            int X12 = (int)(wf * 40d * GpsInfoWidth / w * Math.Sin(gradientAngle));

            int X21 = (int)(15d * GpsInfoHeight / h * Math.Cos(gradientAngle));
            int X22 = (int)(wf * 15d * GpsInfoWidth / w * Math.Sin(gradientAngle));

            Point[] point2 = new Point[2];
            point2[0].X = X12 + xOffset + x;
            point2[0].Y = X11 + yOffset + y;
            point2[1].X = X22 + xOffset + x;
            point2[1].Y = X21 + yOffset + y;
            // A two-point polygon draws a single line segment.
            g.DrawPolygon(penArrow, point2);
        }


        /// <summary>
        /// Draws POI markers and names, then every tile's track lines. Coordinates are tile-local,
        /// with y counted upward within 256 pixels, so each y becomes yOffset + 256 - y. `drawBusy`
        /// makes a call that overlaps a running one return without drawing.
        /// </summary>
        private void DrawTrackStationsAndPoiList(Graphics g, GpsManager.GpsInfoArrayList poiList, int xOffset, int yOffset, GpsTracker.LineArrayList[,] trackLines, double angle)
        {
            if (!drawBusy)
            {
                using (SolidBrush brush = new SolidBrush(Color.Red))
                {
                    // Set inside the guard and cleared only at the end of the using block.
                    drawBusy = true;

                    double c = 1d;
                    if (Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width)
                    {
                        // Same scale as in DrawDirectionTumbnail, applied here to the track pen
                        // widths.
                        c *= Screen.PrimaryScreen.Bounds.Height / 320d;
                    }
                    else
                    {
                        c *= Screen.PrimaryScreen.Bounds.Height / 240d;
                    }

                    Pen darkRedPen = new Pen(Color.DarkRed, 4);
                    Pen trackPen = new Pen(Color.Red, (int)(3.5d * c));
                    Pen trackOutlinePen = new Pen(Color.DarkBlue, (int)(6d * c));
                    Pen blackPen3 = new Pen(Color.Black, 4);
                    Pen greenPen2 = new Pen(Color.LightGreen, 4);
                    Pen orangePen = new Pen(Color.DarkOrange);
                    Pen purplePen = new Pen(Color.DarkViolet);
                    SolidBrush greenBrush = new SolidBrush(Color.LightGreen);
                    SolidBrush redBrush = new SolidBrush(Color.LightPink);
                    SolidBrush yellowBrush = new SolidBrush(Color.LightYellow);
                    SolidBrush blueBrush = new SolidBrush(Color.DarkBlue);
                    SolidBrush orangeBrush = new SolidBrush(Color.DarkOrange);
                    SolidBrush purpleBrush = new SolidBrush(Color.DarkViolet);

                    // Label height is 20 pixels per 240 pixels of screen height, for example 40 on
                    // an 800x480 portrait screen... on an 800-tall screen it is 66.
                    int h = 20 * Screen.PrimaryScreen.Bounds.Height / 240;
                    if (poiList != null)
                    {
                        int maxP = 15;
                        // At most 10 - Depth POIs get markers, counted in list order. At Depth 3
                        // the counter runs from 10 down to 4, so 7 POIs are marked. From depth 10
                        // up no markers appear, even though the outer test allows up to 14.
                        if (mapLoader.Depth < maxP)
                        {
                            int maxPoi = 10;
                            foreach (GpsManager.GpsInfo gi in poiList)
                            {
                                if ((maxPoi - mapLoader.Depth) > 0)
                                {
                                    // A 12x12 orange square with a 4x4 purple centre, both centred
                                    // on the POI after the y flip.
                                    g.FillRectangle(orangeBrush, xOffset + gi.X - 6, yOffset + 256 - (gi.Y + 6), 12, 12);
                                    g.FillRectangle(purpleBrush, (xOffset + gi.X - 2), yOffset + 256 - (gi.Y + 2), 4, 4);
                                    maxPoi--;
                                }
                            }
                        }
                        // Names use the same 10 - Depth limit. The final assignment makes every
                        // counted POI get a label, whatever the proximity tests give.
                        if (mapLoader.Depth < 10)
                        {
                            int maxPoi = 10;
                            foreach (GpsManager.GpsInfo gi in poiList)
                            {
                                if ((maxPoi - mapLoader.Depth) > 0)
                                {
                                    bool poiHit = (Math.Abs(gi.X - mapLoader.XPoiPos) < 20 && Math.Abs(gi.Y - mapLoader.YPoiPos) < 20);
                                    poiHit |= (Math.Abs(gi.X - mapLoader.XPos) < 25 && Math.Abs(gi.Y - mapLoader.YPos) < 25);
                                    poiHit = true;
                                    if (poiHit)
                                    {
                                        // About 10 pixels per character on a 320-wide screen,
                                        // scaled by the real screen width.
                                        int strW = Screen.PrimaryScreen.Bounds.Width * 10 * gi.Name.Length / 320;
                                        // Green copies drawn at shifted positions form a halo, and
                                        // the blue copy drawn after them sits on top.
                                        for (int ly = -2; ly < nX; ly++)
                                        {
                                            for (int lz = -2; lz < nY; lz++)
                                            {
                                                Rectangle rs = new Rectangle(xOffset + gi.X + 7 + ly,
                                                    yOffset + 256 - gi.Y + -7 + lz, strW, h);
                                                g.DrawString(gi.Name, poiFont, greenBrush, rs);
                                            }
                                        }
                                        Rectangle r = new Rectangle(xOffset + gi.X + 7, yOffset + 256 - gi.Y + -7, strW, h);
                                        g.DrawString(gi.Name, poiFont, blueBrush, r);
                                        maxPoi--;
                                    }
                                }
                            }
                        }
                    }
                    // Walks every tile of the nX by nY grid. trackLines[i, j] holds that tile's
                    // segments in tile-local pixels.
                    for (int i = 0; i < nX; i++)
                    {
                        for (int j = 0; j < nY; j++)
                        {
                            if (!mapLoader.GotoCurPosition || mapLoader.Depth != prevDepth)
                            {
                                if (mapLoader.AutoZoom == 0)
                                {
                                    int v = 100 * (i * nY + j) / (nX * nY);
                                    if (v > 100)
                                    {
                                        v = 100;
                                    }
                                }
                            }
                            double gradientAngle = (3.1415926535897932384626433832795 * angle) / 180;
                            for (int k = 0; k < trackLines[i, j].Count; k++)
                            {
                                Point[] point2 = new Point[2];
                                int x1 = trackLines[i, j][k].x1 + xOffset;
                                int y1 = yOffset + 256 - trackLines[i, j][k].y1;
                                int x2 = trackLines[i, j][k].x2 + xOffset;
                                int y2 = yOffset + 256 - trackLines[i, j][k].y2;
                                point2[0] = new Point(x1, y1);
                                point2[1] = new Point(x2, y2);
                                // The wider dark blue pen is drawn first and the red pen over it,
                                // so each segment gets a blue border.
                                g.DrawLine(trackOutlinePen, point2[0].X, point2[0].Y, point2[1].X, point2[1].Y);
                                g.DrawLine(trackPen, point2[0].X, point2[0].Y, point2[1].X, point2[1].Y);
                            }
                        }
                    }
                    // Every pen and brush created above is disposed here. The red brush from the
                    // using statement is disposed when the block ends.
                    darkRedPen.Dispose();
                    trackPen.Dispose();
                    trackOutlinePen.Dispose();
                    blackPen3.Dispose();
                    greenPen2.Dispose();
                    orangePen.Dispose();
                    purplePen.Dispose();
                    greenBrush.Dispose();
                    redBrush.Dispose();
                    yellowBrush.Dispose();
                    blueBrush.Dispose();
                    orangeBrush.Dispose();
                    purpleBrush.Dispose();
                    drawBusy = false;
                }
            }
        }


        #region Draw

        /// <summary>
        /// Toggles between the map panel and the control-box panel.
        /// </summary>
        private void uxShowControlBox_Click(object sender, System.EventArgs e)
        {
            if (MapPanelVisible)
            {
                ShowControlBoxPanel();
            }
            else
            {
                ShowMapPanel();
            }
        }
        private void uxQuickOptionsPictureButton_Click(object sender, System.EventArgs e)
        {
            // Also resets the loader's minimum depth to 0 before toggling.
            mapLoader.MinDepth = 0;
            if (MapPanelVisible)
            {
                ShowControlBoxPanel();
            }
            else
            {
                ShowMapPanel();
            }
        }

        /* Zooming is a bit trickier
         * The reason is that we have to track the actual zoom level to manage the display redraw correctly.
         * We can, however, stretch the picture before calling the redraw function.
         * To do so, we first have to detect the delta between the old and new zoom manually!
         * So we are implementing a very special zomm in:
         * 1. If a zoom in event occures, remember that offset and the current depth (that will now be decremented)
         * 2. Then execute the actual zom in function to a depth smaller than the original depth
         *   This function handles the map reloading, wiping and so on for us and is also responsible for restarting the paint job!
         * 3. When the function ends the picture is fully redrawn. 
         * 4. Now we can stretch the picture by norming the resolution difference between the old and new depth settings
         */
        private void RememberOldZoomLevel()
        {
            // Afterwards `oldZoom`, `zoom` and `mapLoader.Depth` are equal. That makes them the
            // baseline from which the quick zoom handlers measure their stretch factor and the
            // timer measures the depth change to apply.
            oldZoom = zoom;
            if (zoom != mapLoader.Depth)
            {
                oldZoom = mapLoader.Depth;
                zoom = mapLoader.Depth;
            }
        }

        /// <summary>
        /// Drops the name table rows and every cached tile image for one depth, so that depth is
        /// reloaded when it is next needed.
        /// </summary>
        private void ClearShadowImages(int depth)
        {
            imageNameTables[depth].Rows.Clear();
            for (int i = 0; i < nX; i++)
            {
                for (int j = 0; j < nY; j++)
                {
                    if (picShadowBox[i,j,depth] != null)
                    {
                        picShadowBox[i, j, depth] = null;
                    }
                }
            }
            // Forces a collection so the released tile bitmaps are reclaimed right away.
            GC.Collect();
        }

        /// <summary>
        /// Moves the loader one depth lower. Nothing more is done when Depth reads back unchanged.
        /// </summary>
        private void uxZoomIn_Click(object sender, System.EventArgs e)
        {
            int oldDepth = mapLoader.Depth;
            mapLoader.Depth = mapLoader.Depth - 1;
            if (oldDepth != mapLoader.Depth)
            {
                uxProgressBar.Visible = true;
                uxProgressPanel.Visible = true;
                uxProgressPanel.BringToFront();
                // The depth above the old one is cleared only when `oldDepth +
                // numberOfShadowDepthToRemember` is still a valid index into imageNameTables.
                if (oldDepth + numberOfShadowDepthToRemember < imageNameTables.Length)
                {
                    ClearShadowImages(oldDepth + 1);
                }
                uxProgressBar.Visible = false;
                uxProgressPanel.Visible = false;
                uxProgressPanel.SendToBack();
            }
        }

        /// <summary>
        /// Mirror of uxZoomIn_Click: one depth higher, clearing the cache of the depth below when
        /// `oldDepth - numberOfShadowDepthToRemember` is not negative.
        /// </summary>
        private void uxZoomOut_Click(object sender, System.EventArgs e)
        {
            int oldDepth = mapLoader.Depth;
            mapLoader.Depth = mapLoader.Depth + 1;
            if (oldDepth != mapLoader.Depth)
            {
                uxProgressBar.Visible = true;
                uxProgressPanel.Visible = true;
                uxProgressPanel.BringToFront();
                if (oldDepth - numberOfShadowDepthToRemember >= 0)
                {
                    ClearShadowImages(oldDepth - 1);
                }
                uxProgressBar.Visible = false;
                uxProgressPanel.Visible = false;
                uxProgressPanel.SendToBack();
            }
        }

        #region Quick zoom in/out

        private int GpsInfoWidth
        {
            get
            {
                return gpsInfoWidth;
            }
            set
            {
                // Setting this also resizes the form itself.
                Width = value;
                gpsInfoWidth = value;
            }
        }
        private int GpsInfoHeight
        {
            get
            {
                return gpsInfoHeight;
            }
            set
            {
                Height = value;
                gpsInfoHeight = value;
            }
        }
        private int XPos
        {
            get
            {
                // Left edge of the view in the tile mosaic: the loader's x inside its tile, plus
                // centerX whole tiles of 256, minus half the view width, so the position ends up
                // centred.
                int x = mapLoader.XPos + centerX * 256 - GpsInfoWidth / 2;
                return x;
            }
        }
        private int YPos
        {
            get
            {
                // Same as XPos for y, with the tile-local y flipped (256 - YPos) because mosaic
                // rows grow downward.
                int y = 256 - mapLoader.YPos + centerY * 256 - GpsInfoHeight / 2;
                return y;
            }
        }

        private int XPosShadow
        {
            get
            {
                // The same centring as XPos and YPos, but for the shadow bitmap's size instead of
                // the view's.
                int x = mapLoader.XPos + centerX * 256 - shadowWidth / 2;
                return x;
            }
        }
        private int YPosShadow
        {
            get
            {
                int y = 256 - mapLoader.YPos + centerY * 256 - shadowHeight / 2;
                return y;
            }
        }

        /// <summary>
        /// Gives an instant zoom-in preview without reloading. It lowers `zoom` (never below 0),
        /// stretches the centre of the rendered map onto the screen, and queues the real depth
        /// change for the timer.
        /// </summary>
        private void uxQuickZoomIn_Click(object sender, System.EventArgs e)
        {
            zoom--;
            if (zoom < 0)
            {
                zoom = 0;
            }

            // The factor is 2 to the number of steps in since the baseline, for example oldZoom 5
            // and zoom 3 give 4. If `zoom` is still above the baseline after earlier zoom-outs,
            // 2^-1 = 0.5 rounds to 0 under to-even rounding and no preview is drawn.
            int zoomFactor = (int)Math.Round(Math.Pow(2.0f, oldZoom - zoom), 0);
            if (zoomFactor > 0)
            {
                IntPtr hdc = CoreDLL.GetDC(uxPictureMap.Handle);

                if (useSinglePixelResolution)
                {
                    int x3 = XPos;
                    int y3 = YPos;

                    // Takes the central 1/zoomFactor of the view. For width 240 and factor 2, xm =
                    // 120 - 60 = 60 and dw = 120, so source columns 60 to 180 fill all 240 screen
                    // columns.
                    int xm = (GpsInfoWidth / 2) - (GpsInfoWidth / 2) / zoomFactor;
                    int ym = (GpsInfoHeight / 2) - (GpsInfoHeight / 2) / zoomFactor;

                    int dw = GpsInfoWidth / zoomFactor;
                    int dh = (GpsInfoHeight / zoomFactor);

                    Graphics g = Graphics.FromHdc(hdc);
                    g.Clear(Color.White);
                    g.Dispose();
                    CoreDLL.StretchBlt(hdc, 0, 0, GpsInfoWidth, GpsInfoHeight, hMapDC, x3 + xm, y3 + ym,
                         dw, dh, CoreDLL.SRCCOPY);
                }
                else
                {
                    {
                        int x3 = XPosShadow;
                        int y3 = YPosShadow;

                        int xm = (shadowWidth / 2) - (shadowWidth / 2) / zoomFactor;
                        int ym = (shadowHeight / 2) - (shadowHeight / 2) / zoomFactor;

                        int dw = shadowWidth / zoomFactor;
                        int dh = (shadowHeight / zoomFactor);

                        CoreDLL.StretchBlt(hdc, 0, 0, GpsInfoWidth, GpsInfoHeight, hMapDC, x3 + xm, y3 + ym,
                             dw, dh, CoreDLL.SRCCOPY);
                        Graphics g = Graphics.FromHdc(hdc);
                        g.Dispose();
                    }
                }

                // The DC from GetDC is released on both branches.
                CoreDLL.ReleaseDC(uxPictureMap.Handle, hdc);
            }

            // Each click restarts the 500 ms wait in zoomInZoomOutCheckTimer_Tick, so quick clicks
            // are combined into one depth change.
            lastZoomInZoomOutRequestTime = DateTime.UtcNow;
            zoomRequest = ZoomInZoomOutRequest.ZoomIn;


        }

        /// <summary>
        /// Zoom-out preview. It raises `zoom` (never above 16), squeezes a larger source area of
        /// the rendered map onto the screen, and queues the real change for the timer.
        /// </summary>
        private void uxQuickZoomOut_Click(object sender, System.EventArgs e)
        {
            zoom++;
            if (zoom > 16)
            {
                zoom = 16;
            }

            // The exponent has 1 subtracted, so the first step out gives factor 1 and the second
            // gives 2. A `zoom` below the baseline gives a fraction that rounds to 0 and skips the
            // preview.
            int zoomFactor = (int)Math.Round(Math.Pow(2.0f, zoom - oldZoom - 1), 0);
            if (zoomFactor > 0)
            {
                IntPtr hdc = CoreDLL.GetDC(uxPictureMap.Handle);

                if (useSinglePixelResolution)
                {
                    int x3 = XPos;
                    int y3 = YPos;

                    Graphics g = Graphics.FromHdc(hdc);
                    g.FillRectangle(whiteBrush, 0, 0, GpsInfoWidth, GpsInfoHeight);

                    // A source area factor times the view size is squeezed into the view, centred
                    // on the view by starting that far before the view position. With width 240
                    // and factor 2, bigShadowW is 480 and endX is -(240 - 120) = -120.
                    int bigShadowW = GpsInfoWidth * zoomFactor;
                    int bigShadowH = GpsInfoHeight * zoomFactor;

                    int endX = -1 * ((bigShadowW / 2) - (bigShadowW / 2) / zoomFactor);
                    int endY = -1 * ((bigShadowH / 2) - (bigShadowH / 2) / zoomFactor);

                    g.Clear(Color.White);
                    g.Dispose();
                    CoreDLL.StretchBlt(hdc, 0, 0, GpsInfoWidth, GpsInfoHeight, hMapDC, x3 + endX, y3 + endY,
                        bigShadowW, bigShadowH, CoreDLL.SRCCOPY);
                }
                else
                {
                    int x3 = XPosShadow;
                    int y3 = YPosShadow;

                    Graphics g = Graphics.FromHdc(hdc);
                    g.FillRectangle(whiteBrush, 0, 0, shadowWidth, shadowHeight);


                    // This branch copies from a fixed origin rather than the view position. With
                    // width 240 and factor 1, the source starts at x = -120 and spans 480 pixels.
                    int startX = 0;
                    int startY = 0;

                    int doubleShadowW = GpsInfoWidth * zoomFactor;
                    int doubleShadowH = GpsInfoHeight * zoomFactor;

                    int endX = -1 * (GpsInfoWidth * zoomFactor * 2 / 4);
                    int endY = -1 * (GpsInfoHeight * zoomFactor * 2 / 4);

                    g.Clear(Color.White);
                    g.Dispose();
                    CoreDLL.StretchBlt(hdc, startX, startY, GpsInfoWidth, GpsInfoHeight, hMapDC, endX, endY,
                        2 * doubleShadowW, 2 * doubleShadowH, CoreDLL.SRCCOPY);
                }
                CoreDLL.ReleaseDC(uxPictureMap.Handle, hdc);
            }

            lastZoomInZoomOutRequestTime = DateTime.UtcNow;
            zoomRequest = ZoomInZoomOutRequest.ZoomOut;
        }

        #endregion



        #region zoomInZoomOutMapCheck

        /// <summary>
        /// Applies the queued quick zoom once the loader is initialized and no zoom button has been
        /// clicked for more than 500 ms. It also handles a pending request to set the clock from
        /// GPS.
        /// </summary>
        private void zoomInZoomOutCheckTimer_Tick(object sender, System.EventArgs e)
        {
            if (uxUseGPSTime.Checked)
            {
                // The box is unchecked first, so the clock is set only once per check.
                uxUseGPSTime.Checked = false;
                DateTime gpsTime = GpsReader.Instance.LastGpsTime;
                SystemTime.SetSystemTime(gpsTime);
            }
            DateTime utcNow = DateTime.UtcNow;
            TimeSpan ts = utcNow.Subtract(lastZoomInZoomOutRequestTime);
            if (mapLoader != null && mapLoader.IsInitialized)
            {
                if (ts.TotalMilliseconds > 500 && zoomRequest != ZoomInZoomOutRequest.None)
                {
                    zoomRequest = ZoomInZoomOutRequest.None;
                    // The net step count is replayed through the normal handlers. Two quick
                    // zoom-ins from 5 leave zoom 3 and oldZoom 5, so uxZoomIn_Click runs twice and
                    // the map is then refreshed.
                    if (oldZoom > zoom)
                    {
                        for (int i = 0; i < (oldZoom - zoom); i++)
                        {
                            uxZoomIn_Click(sender, e);
                        }
                        UpdateMap(true);
                    }
                    else if (oldZoom < zoom)
                    {
                        for (int i = 0; i < zoom - oldZoom; i++)
                        {
                            uxZoomOut_Click(sender, e);
                        }
                        UpdateMap(true);
                    }
                    // Runs even when in and out clicks cancelled each other. That case only
                    // rebuilds the font and resets the baseline.
                    CreateNextTurnDistanceFont();
                    RememberOldZoomLevel();
                }
            }
        }

        #endregion

        /// <summary>
        /// Toggles whether the map follows the current GPS position. Off shows red with black text,
        /// and on shows black with light green text.
        /// </summary>
        private void uxGpsOnOff_Click(object sender, System.EventArgs e)
        {
            if (mapLoader.GotoCurPosition)
            {
                mapLoader.GotoCurPosition = false;
                uxGpsOnOff.BackColor = Color.Red;
                uxGpsOnOff.ForeColor = Color.Black;
            }
            else
            {
                mapLoader.GotoCurPosition = true;
                uxGpsOnOff.BackColor = Color.Black;
                uxGpsOnOff.ForeColor = Color.LightGreen;
                // When following is turned on during simulation, the simulated route restarts from
                // the track point nearest the map's current latitude and longitude.
                if (uxSimulateGps.Enabled)
                {
                    double lat = mapLoader.Latitude;
                    double lon = mapLoader.Longitude;
                    int index = GpsTracker.Instance.GetNearestPointIndex(lon, lat, 0);
                    GpsReader.Instance.ResetSimulationToStartPoint(index);
                }
            }
            // The check box mirrors the new follow state. UpdateMap(false) then redraws without
            // requesting a full update.
            uxUseGps.Checked = mapLoader.GotoCurPosition;
            UpdateMap(false);
        }

        #endregion Draw

        private void uxCoords_ParentChanged(object sender, EventArgs e)
        {

        }
    }



}
