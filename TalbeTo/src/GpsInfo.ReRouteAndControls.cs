/*
 * Event handlers and helpers for the main map form, covering map input and painting, the auto-zoom
 * selector, the menu dialogs, multi-leg re-routing, the on-map button layout and the tab where a
 * startup position is typed, looked up by name, saved and loaded. The form's own latitude and
 * longitude fields are kept in step with the shared GpsMapLoader instance, and most actions end by
 * calling ShowMapPanel so the map is shown or reloaded. ReRoute runs ReRouteThread on a worker
 * thread while the UI thread keeps pumping messages, and the worker rebuilds the GpsTracker track
 * leg by leg. The startup position and a list of place names go to StartupLatLng.xml under the
 * maps path, which LoadStartupLatLonAndShowMap reads back in the same element layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalbeTo.GpsAssembly;
using TalbeTo.GMapCF;
using TalbeTo.Utils;
using TalbeTo.TravelerXmlAssembly;
using System.Threading;
using System.Xml;
using System.IO;
using TalbeTo.ControlLibrary;
using System.Globalization;

namespace TalbeTo
{
    public partial class GpsInfo : Form
    {
        private void uxPictureMap_MouseDown(object sender, MouseEventArgs e)
        {
            // GetButton decides whether the press hit one of the on-map buttons; NoButton means
            // the user starts dragging the map, so the start point and the current position are
            // recorded for the move.
            mouseDownButton = GetButton(e.X, e.Y);
            mouseMoveButton = mouseDownButton;
            if (mouseDownButton == Buttons.NoButton)
            {
                // The drag start in client pixels; the move handler can use it to work out how far
                // the map was pulled.
                mouseMoveStartX = e.X;
                mouseMoveStartY = e.Y;
                mapLoader.Longitude = longitude;
                mapLoader.Latitude = latitude;
            }
            else
            {
                // A button was hit: the overlays are hidden and the map is repainted at once
                // through a raw device context.
                uxQuickInfoMenu.Visible = false;
                uxRouteDescribtionPanel.Visible = false;
                uxRouteDescribtionPanel.SendToBack();
                IntPtr hWnd = uxPictureMap.Handle;
                // The device context from GetDC must always be given back with ReleaseDC after
                // painting, as the next lines do.
                IntPtr hDC = CoreDLL.GetDC(hWnd);
                JoinAndPaintMap(hDC, 1, XPos, YPos, Width, Height);
                CoreDLL.ReleaseDC(hWnd, hDC);
            }
        }
        /// <summary>
        /// BeginInvoke queues RepaintMap on the control's thread, so the real drawing runs after
        /// this Paint handler has returned.
        /// </summary>
        private void uxPictureMap_Paint(object sender, PaintEventArgs e)
        {
            ((Control)sender).BeginInvoke(new ThreadStart(RepaintMap));
        }

        public void UpdateAutoZoomVisualSettings()
        {
            // The image is only swapped when the level changed since the last call, which keeps
            // repeated calls cheap.
            if (lastAutoZoomLevel != mapLoader.AutoZoom)
            {
                lastAutoZoomLevel = mapLoader.AutoZoom;
                Image image = null;
                switch (mapLoader.AutoZoom)
                {
                    case 0:
                        image = uxAutoZoom0Picture.Image;
                        break;
                    case 1:
                        image = uxAutoZoom1Picture.Image;
                        break;
                    case 2:
                        image = uxAutoZoom2Picture.Image;
                        break;
                    case 3:
                        image = uxAutoZoom3Picture.Image;
                        break;
                    case 4:
                        image = uxAutoZoom4Picture.Image;
                        break;
                    case 5:
                        image = uxAutoZoom5Picture.Image;
                        break;
                    // A level outside 0 to 5 is reset to 0 in the loader itself, so the stored
                    // level and the shown image agree.
                    default:
                        mapLoader.AutoZoom = 0;
                        image = uxAutoZoom0Picture.Image;
                        break;
                }
                uxPictureBoxAutoZoomLevel.Image = image;
            }
        }
        private void uxPictureBoxAutoZoomLevel_MouseDown(object sender, MouseEventArgs e)
        {
            // The strip is split into six equal parts with the leftmost part as level 5. With a
            // width of 120 each part is 20 pixels wide: a press at x = 45 gives 45 / 20 = 2 and
            // level 3, and a press at x = 119 gives 5 and level 0.
            mapLoader.AutoZoom = 5 - (e.X / (uxPictureBoxAutoZoomLevel.Width / 6));
            UpdateAutoZoomVisualSettings();
        }

        private void uxMoreButton_Click(object sender, EventArgs e)
        {
            // The menu is a shared instance shown modally; its request flags are read after the
            // dialog closes.
            GpsMenu menu = GpsMenu.Instance;
            menu.Owner = this;
            menu.ShowDialog();
            if (menu.LoadMapRequest)
            {
                ShowMapPanel(true);
            }
            if (menu.FullReLoadMapRequest)
            {
                // A full reload request is handled after the normal one, so if both flags are set
                // both ShowMapPanel calls run.
                ShowMapPanel(true, true);
            }
            // The form's position fields are copied back from the loader after the dialog, so they
            // match the loader again.
            this.latitude = mapLoader.Latitude;
            this.longitude = mapLoader.Longitude;
        }

        private void uxAddPOIPictureBox_Click(object sender, EventArgs e)
        {
            // This local shadows the form's mapLoader field but takes the same shared instance.
            GpsMapLoader mapLoader = TalbeTo.GpsAssembly.GpsMapLoader.Instance; 
            // The dialog starts at the loader's current position and works with the file
            // Poi.poixml in PoiDir; the map is reloaded once it closes.
            PoiInfo poiInfo = new PoiInfo(mapLoader.Longitude, mapLoader.Latitude, PoiDir, "Poi.poixml");
            poiInfo.Owner = this;
            poiInfo.ShowDialog();
            ShowMapPanel(true);
        }

        private void ReRouteThread()
        {
            try
            {
                // The routes are copied into reRouteThreadVars, so the loop below walks this copy
                // rather than the tracker's own Routes list.
                reRouteThreadVars.routes.Clear();
                reRouteThreadVars.destLat.Clear();
                reRouteThreadVars.destLng.Clear();
                foreach (GpsTracker.Route route in GpsTracker.Instance.Routes)
                {
                    reRouteThreadVars.routes.Add(new GpsTracker.Route(
                         route.RouteName,
                         route.RouteOrigLat,
                         route.RouteOrigLng,
                         route.RouteDestLat,
                         route.RouteDestLng,
                         route.RouteTravelType));
                }

                foreach (double dLat in GpsTracker.Instance.DestinationLatitude)
                {
                    reRouteThreadVars.destLat.Add(dLat);
                }

                foreach (double dLng in GpsTracker.Instance.DestinationLongitude)
                {
                    reRouteThreadVars.destLng.Add(dLng);
                }

                // first is true only for the first leg; it goes to the track builder and triggers
                // the tracker Clear below.
                bool first = true;
                int i = 0;
                foreach (GpsTracker.Route route in reRouteThreadVars.routes)
                {
                    // The first leg starts at the form's current position; every later leg starts
                    // at the destination of the leg before it, so legs are chained end to start.
                    double startLng = longitude;
                    double startLat = latitude;
                    if (i > 0)
                    {
                        startLng = reRouteThreadVars.destLng[i - 1];
                        startLat = reRouteThreadVars.destLat[i - 1];
                    }
                    GoogleMaps.BaseRouteDescriptions routeDescription;
                    // Clear also empties the saved routes, so it comes before the legs are
                    // recorded again
                    if (first)
                    {
                        GpsTracker.Instance.Clear();
                    }
                    // Each leg ends at the destination with the same index, so there must be at
                    // least as many destinations as routes; otherwise the index throws and the
                    // catch below shows the error text.
                    reRouteThreadVars.route = GpsTracker.Instance.CreateNewTrackFromUsingGoogle(
                                 startLng,
                                 startLat,
                                 out routeDescription,
                                 GpsMapLoader.Instance.UseCache,
                                 out reRouteThreadVars.useCache,
                                 first,
                                 reRouteThreadVars.destLng[i], reRouteThreadVars.destLat[i]);
                    reRouteThreadVars.routeDescription = routeDescription;
                    // A leg that yields no route, or only a single point, adds nothing to the
                    // tracker.
                    if (reRouteThreadVars.route != null && reRouteThreadVars.route.Count > 1)
                    {
                        GpsTracker gpsTracker = GpsTracker.Instance;
                        gpsTracker.routeDescriptions.Add(reRouteThreadVars.routeDescription);

                        // count and runner drive the progress percentage; count is the number of
                        // points in this leg only.
                        long count = reRouteThreadVars.route.Count;
                        long runner = 0;
                        // -1000 is outside any valid coordinate and marks that no earlier point
                        // exists, so the first point of the leg is added without filling in points
                        // before it.
                        double lastLng = -1000;
                        double lastLat = -1000;

                        int oldPercent = 0;
                        int newPercent;
                        foreach (PointLatLng p in reRouteThreadVars.route)
                        {
                            if (lastLng != -1000 && lastLat != 1000)
                            {
                                // determine how many steps needed..
                                double dist = GpsUtils.CalcDistance(p.Lng, p.Lat, lastLng, lastLat);
                                const double ONE_STEP_METER = 100;
                                // The gap to the previous point is cut into n pieces of about
                                // ONE_STEP_METER. With dist 350, n is 3 and j = 1 and 2 add points
                                // at one third and two thirds of the way; p itself is added
                                // further down. With dist under 200, n is 0 or 1 and nothing is
                                // filled in.
                                int n = (int)(dist / ONE_STEP_METER);
                                for (int j = 1; j < n; j++)
                                {
                                    double newLng = (j * (p.Lng - lastLng) / n) + lastLng;
                                    double newLat = (j * (p.Lat - lastLat) / n) + lastLat;
                                    gpsTracker.AddGpsPosAlways(newLng, newLat, false);
                                }
                            }

                            // Progress runs from 0 up to just under 95 per leg: with count 200 and
                            // runner 100 it is 95 * 100 / 200 = 47. ProgressHandler is only called
                            // when the whole percentage changes.
                            newPercent = (int)(95 * runner / count);
                            if (oldPercent != newPercent)
                            {
                                ProgressHandler(this, newPercent);
                                oldPercent = newPercent;
                            }
                            runner++;

                            gpsTracker.AddGpsPosAlways(p.Lng, p.Lat, false);
                            lastLng = p.Lng;
                            lastLat = p.Lat;
                        }
                        // Track length and the link to the directions are recomputed after every
                        // leg that added points, so they also cover the legs added before.
                        gpsTracker.RecalcTrackLength();
                        gpsTracker.CombineTrackWithDescriptions();
                    }
                    first = false;
                    i++;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        private void ReRoute()
        {
            // reRouteBusy stops a second re-route from starting while Application.DoEvents below
            // handles a click that would start one.
            if (!reRouteBusy)
            {
                reRouteBusy = true;
                try
                {
                    bool oldUpdateEvent = uxGpsUpdateTimer.Enabled;
                    // The GPS update timer is paused during routing and set back to its earlier
                    // state afterwards.
                    uxGpsUpdateTimer.Enabled = false;

                    GpsTracker.Instance.Progress += new GpsTracker.ProgressDelegate(RoutingProgressHandler);
                    Thread x = new Thread(new ThreadStart(ReRouteThread));
                    x.Start();
                    // The UI thread waits for the worker in 100 ms steps and pumps messages
                    // between them, so progress updates and repaints still run while the route is
                    // built.
                    while (!x.Join(100))
                    {
                        Application.DoEvents();
                    }
                    // The progress handler is detached and the progress display hidden and reset
                    // before the map is reloaded with the new track.
                    GpsTracker.Instance.Progress -= new GpsTracker.ProgressDelegate(RoutingProgressHandler);
                    uxProgressPanel.Visible = false;
                    uxProgressBar.Visible = false;
                    uxProgressBar.Value = 0;

                    ShowMapPanel(true);
                    uxGpsUpdateTimer.Enabled = oldUpdateEvent;
                }
                catch
                {
                }
                // Reached whether or not the block above threw, because the empty catch swallows
                // any error, so the busy flag is always cleared.
                reRouteBusy = false;
            }
        }

        private void uxSearchAndRouteMenu_Click(object sender, EventArgs e)
        {
            FindAndRoutingMenu menu = FindAndRoutingMenu.Instance;
            menu.Owner = this;
            menu.ShowDialog();
            switch (menu.Action)
            {
                case FindAndRoutingMenu.ActionEnum.GotoPosition:
                    // GotoPosition calls the GPS on/off handler only while the map follows the
                    // current position; Route calls it only while the map does not follow it.
                    if (mapLoader.GotoCurPosition)
                    {
                        uxGpsOnOff_Click(this, e);
                    }
                    ShowMapPanel(true);
                    break;
                case FindAndRoutingMenu.ActionEnum.Route:
                    if (!mapLoader.GotoCurPosition)
                    {
                        uxGpsOnOff_Click(this, e);
                    }
                    ShowMapPanel(true);
                    break;
                case FindAndRoutingMenu.ActionEnum.LoadMapRequest:
                    ShowMapPanel(true);
                    break;
                case FindAndRoutingMenu.ActionEnum.FullReloadMapRequest:
                    ShowMapPanel(true, true);
                    break;
                case FindAndRoutingMenu.ActionEnum.NoAction:
                default:
                    break;

            }
        }

        private void uxCLosePictureBox_Click(object sender, EventArgs e)
        {
            // switch back to normal layout
            mapLoader.GotoCurPosition = uxUseGps.Checked;
            ShowControlBoxPanel();
        }

        private void uxSatStatus8_Click(object sender, EventArgs e)
        {

        }

        private void uxSatStatus9_Click(object sender, EventArgs e)
        {

        }

        private void uxSatStatus10_Click(object sender, EventArgs e)
        {

        }

        private void uxSatStatus11_Click(object sender, EventArgs e)
        {

        }

        private void uxShowMap_Click(object sender, EventArgs e)
        {
            ShowMapPanel();
        }

        private void uxShowGpsStatus_Click(object sender, EventArgs e)
        {
            uxUseGps.Checked = mapLoader.GotoCurPosition;
            ShowGpsStatusPanel();
        }
        private void IncreasePictureBox(object sender, MouseEventArgs e)
        {
            PictureBox picture = (PictureBox)sender;
            // Growing by 6 and moving by 3 keeps the picture centred; DecreasePictureBox undoes
            // exactly this, so the two must be used in pairs or the box drifts in size.
            picture.Width += 6; picture.Height += 6;
            picture.Left -= 3;
            picture.Top -= 3;
        }

        private void DecreasePictureBox(object sender, MouseEventArgs e)
        {
            PictureBox picture = (PictureBox)sender;
            picture.Width -= 6; picture.Height -= 6;
            picture.Left += 3;
            picture.Top += 3;
        }

        private void uxCloseMapPicturebox_Click(object sender, EventArgs e)
        {
            // The timer is stopped and the reader's position and status events are detached before
            // closing, so the reader no longer calls into this form once it is closed.
            uxGpsUpdateTimer.Enabled = false;
            gpsReader.NotifyGpsPosition -= new GpsReader.GpsUpdatePositionDelegate(NotifyGpsPosition);
            gpsReader.NotifyGpsStatus -= new GpsReader.GpsUpdateStatusDelegate(NotifyGpsStatus);
            GC.Collect();
            Close();
        }
        /// <summary>
        /// A press on the zoom strip first sets the level in the MouseDown handler; this Click then
        /// shows the map with that level.
        /// </summary>
        private void uxPictureBoxAutoZoomLevel_Click(object sender, EventArgs e)
        {
            ShowMapPanel();
        }

        /// <summary>
        /// A one-shot timer: it hides the network timeout message and the progress panel, then
        /// turns itself off.
        /// </summary>
        private void uxNetworkLostMessageShownTimer_Tick(object sender, EventArgs e)
        {
            uxProgressPanel.Visible = false;
            uxProgressPanel.SendToBack();
            uxNetworkTimeout.Visible = false;
            uxNetworkTimeout.Text = "";
            uxNetworkLostMessageShownTimer.Enabled = false;
        }

        private void uxSimulateGps_CheckStateChanged(object sender, EventArgs e)
        {
            gpsReader.Simulation = uxSimulateGps.Checked;
        }

        /// <summary>
        /// Tapping the coordinates hides them; the timer below shows them again once and then turns
        /// itself off.
        /// </summary>
        private void uxCoords_Click(object sender, EventArgs e)
        {
            uxCoords.Visible = false;
            uxCoordsMakeVisibleAgainTimer.Enabled = true;
        }

        private void uxCoordsMakeVisibleAgainTimer_Tick(object sender, EventArgs e)
        {
            uxCoords.Visible = true;
            uxCoordsMakeVisibleAgainTimer.Enabled = false;
        }

        private void uxUseCache_CheckStateChanged(object sender, EventArgs e)
        {
            GpsMapLoader.Instance.UseCache = uxUseCache.Checked;
        }

        private void uxUseFullScreen_CheckStateChanged(object sender, EventArgs e)
        {
            // The flag is toggled rather than read from the checkbox, and then the tile grid and
            // the next-turn font are recomputed for the new mode.
            useFullScreen = !useFullScreen;
            UpdateUseOfFullscreenSettings(90);
            CreateNextTurnDistanceFont();
        }

        private void CreateNextTurnDistanceFont()
        {
            double lowResFactor = 0;
            if (!useFullScreen)
            {
                lowResFactor++;
            }

            // Full screen gives a factor of 1 and a font size of 20; otherwise lowResFactor is 1,
            // the factor is 1 / 2 = 0.5 and the size is 10.
            double screenFactor = 1 / Math.Pow(2, lowResFactor);
            nextTurnDistanceFont = new Font(uxCoords.Font.Name, (int)(screenFactor * 20), FontStyle.Bold);
        }

        public void UpdateUseOfFullscreenSettings(int angle)
        {
            // The defaults are a 3 by 3 grid with the centre at index 1; full screen on a side
            // wider than 512 pixels widens that side to 5 with the centre at index 2.
            nX = 3; nY = 3; centerX = 1; centerY = 1;
            if (useFullScreen)
            {
                // Draw on the whole screen
                Rectangle rect = Screen.PrimaryScreen.Bounds;
                if (rect.Width > 512)
                {
                    nX = 5; centerX = 2;
                }
                if (Screen.PrimaryScreen.Bounds.Height > 512)
                {
                    nY = 5; centerY = 2;
                }
            }

        }

        private void uxHideButton_Click(object sender, EventArgs e)
        {
            Hide();
            // The phone's runtime ends the map's ShowDialog when the map is hidden; Mono's does not.
            DialogResult = DialogResult.Cancel;
        }

        private void GpsInfo_Resize(object sender, EventArgs e)
        {
            // Scaling is applied first so that every size read below is already the scaled one.
            PhoneScreenResolution.Instance.ApplyScaling(this);

            // This uses the form's new height, because GpsInfoHeight is only updated on the next
            // lines.
            uxProgressPanel.Top = Height - uxProgressPanel.Height;
            GpsInfoWidth = this.Width;
            GpsInfoHeight = this.Height;

            // The on-map buttons are laid out from the bottom-right corner: ws is the button side,
            // and dcx and dcy are the horizontal and vertical gaps between buttons.
            hQuickInfoMenu = uxQuickInfoMenu.Height;
            int dcx = -12;
            int dcy = -12;
            int ws = uxQuickZoomMenu.Width;
            if (uxQuickZoomMenu.Width < uxQuickZoomMenu.Height)
            {
                // With a taller-than-wide zoom menu the side mixes both sizes: width 40 and height
                // 60 give (52 + 42) / 2 = 47. The gaps scale with the form, so a height of 320
                // gives dcy = 15.
                ws = (int) ( ((1.3 * uxQuickZoomMenu.Width) + 0.7 * uxQuickZoomMenu.Height) / 2 );
                dcx = Width / 240;
                dcy = 15 * Height / 320;
            }
            else
            {
                // With a wide zoom menu its height is the side; a form width of 320 gives dcx =
                // 10, a width of 640 gives 14 * 2 = 28, and a height of 240 gives dcy = 11.
                ws = uxQuickZoomMenu.Height;
                if (Width <= 320)
                {
                    dcx = 10 * Width / 320;
                }
                else
                {
                    dcx = 14 * Width / 320;
                }
                dcy = 11 * Height / 240;
            }
            // The menu button sits 5 pixels in from the bottom-right corner; zoom in is placed
            // above it and zoom out above zoom in.
            xMenu = Width - ws - 5;
            yMenu = Height - ws - 5;
            wMenu = ws;
            hMenu = ws;

            xZoomIn = xMenu;
            yZoomIn = yMenu - ws - dcy;
            wZoomIn = ws;
            hZoomIn = ws;

            xZoomOut = xMenu;
            yZoomOut = yZoomIn - ws - dcy;
            wZoomOut = ws;
            hZoomOut = ws;

            // The GPS menu and then the minimize button are placed in a row to the left of the
            // menu button.
            xGpsMenu = xMenu - wMenu - dcx;
            yGpsMenu = yMenu;
            wGpsMenu = wZoomIn;
            hGpsMenu = hZoomIn;

            xMinimize = xGpsMenu - wGpsMenu - dcx;
            yMinimize = yGpsMenu;
            wMinimize = wZoomIn;
            hMinimize = hZoomIn;

            // In portrait the call button goes above zoom out; in landscape it goes left of
            // minimize in the bottom row.
            if (Height > Width)
            {
                xMakeCall = xZoomOut;
                yMakeCall = yZoomOut - ws - dcy;
                wMakeCall = ws;
                hMakeCall = ws;
            }
            else
            {
                xMakeCall = xMinimize - wMinimize - dcx;
                yMakeCall = yMenu;
                wMakeCall = ws;
                hMakeCall = ws;
            }

            // The tile grid and the map are updated only after every button position above has
            // been set.
            UpdateUseOfFullscreenSettings(90);
            UpdateMap(true);

        }

        private void uxSwitchGpsReceiverOff_CheckStateChanged(object sender, EventArgs e)
        {
            // The Opened checks mean the device is only closed when open and only opened when
            // closed.
            if ( uxSwitchGpsReceiverOff.Checked)
            {
                if (gpsReader.GpsDevice.Opened)
                {
                    gpsReader.GpsDevice.Close();
                }
            }
            else
            {
                if (!gpsReader.GpsDevice.Opened)
                {
                    gpsReader.GpsDevice.Open();
                }
            }
        }

        private void uxGpsInfoTabPage_Click(object sender, EventArgs e)
        {
            uxGpsInfoScreenKeyboad.Visible = false;
        }

        private void GpsInfo_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void uxStartupLongitudeLabel_ParentChanged(object sender, EventArgs e)
        {

        }

        private void uxKeyboardToggle_Click(object sender, EventArgs e)
        {
            uxGpsInfoScreenKeyboad.Visible = !uxGpsInfoScreenKeyboad.Visible; 
        }

        private void uxUsedMapTabPage_Click(object sender, EventArgs e)
        {
            uxGpsInfoScreenKeyboad.Visible = false; 
        }

        private void uxSettingsTabPage_Click(object sender, EventArgs e)
        {
            uxGpsInfoScreenKeyboad.Visible = false; 
        }

        private void uxStartupLatLonTabPage_Click(object sender, EventArgs e) 
        {
            uxGpsInfoScreenKeyboad.Visible = true; 
        }

        private void uxGpsStatusTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab index 3 is the only tab that shows the on-screen keyboard.
            if (uxGpsStatusTabControl.SelectedIndex == 3)
            {
                uxGpsInfoScreenKeyboad.Visible = true;
            }
            else
            {
                uxGpsInfoScreenKeyboad.Visible = false;
            }
        }

        private void uxStartupCountyCity_GotFocus(object sender, EventArgs e)
        {
            // Each focus handler records which box gets keys from the on-screen keyboard and marks
            // that box in light yellow, with the other two in white.
            startupLatLonEntryBox = StartupLatLonEntryBox.CountryCity;
            uxStartupLatitude.BackColor = Color.White;
            uxStartupLongitude.BackColor = Color.White;
            uxStartupCountryCity.BackColor = Color.LightYellow;
        }

        private void uxStartupLatitude_GotFocus(object sender, EventArgs e)
        {
            startupLatLonEntryBox = StartupLatLonEntryBox.Latitude;
            uxStartupLatitude.BackColor = Color.LightYellow;
            uxStartupLongitude.BackColor = Color.White;
            uxStartupCountryCity.BackColor = Color.White;
        }

        private void uxStartupLongitude_GotFocus(object sender, EventArgs e)
        {
            startupLatLonEntryBox = StartupLatLonEntryBox.Longitude;
            uxStartupLatitude.BackColor = Color.White;
            uxStartupLongitude.BackColor = Color.LightYellow;
            uxStartupCountryCity.BackColor = Color.White;
        }

        private void uxGpsInfoScreenKeyboad_KeyPressed(object sender, string key)
        {
            // The key text is added to the end of whichever box last got focus; any other value
            // drops the key.
            switch (startupLatLonEntryBox)
            {
                case StartupLatLonEntryBox.CountryCity:
                    uxStartupCountryCity.Text += key;
                    break;
                case StartupLatLonEntryBox.Latitude:
                    uxStartupLatitude.Text += key;
                    break;
                case StartupLatLonEntryBox.Longitude:
                    uxStartupLongitude.Text += key;
                    break;
                default:
                    break;
            }
        }

        private void uxGpsInfoScreenKeyboad_BackSpace(object sender)
        {
            // The last character of the chosen box is removed; an empty box is left as it is.
            switch (startupLatLonEntryBox)
            {
                case StartupLatLonEntryBox.CountryCity:
                    if (uxStartupCountryCity.Text.Length > 0)
                    {
                        uxStartupCountryCity.Text = uxStartupCountryCity.Text.Substring(0, uxStartupCountryCity.Text.Length - 1);
                    }
                    break;
                case StartupLatLonEntryBox.Latitude:
                    if (uxStartupLatitude.Text.Length > 0)
                    {
                        uxStartupLatitude.Text = uxStartupLatitude.Text.Substring(0, uxStartupLatitude.Text.Length - 1);
                    }
                    break;
                case StartupLatLonEntryBox.Longitude:
                    if (uxStartupLongitude.Text.Length > 0)
                    {
                        uxStartupLongitude.Text = uxStartupLongitude.Text.Substring(0, uxStartupLongitude.Text.Length - 1);
                    }
                    break;
                default:
                    break;
            }
        }

        void SaveStartupLatLonAndShowMap()
        {
            // Following the GPS is turned off so the map stays at the chosen startup position.
            mapLoader.GotoCurPosition = false;
            ShowMapPanel(true);
            if (Utils.DeviceId.RegistrationCorrect)
            {
                // The file is rebuilt and overwritten each time: a StartUpLatLng root with a
                // LatLngStartupPos element holding lat and lng, and a LatLngCountryCityList with
                // one LatLngCountryCity per item in the place list. The numbers use invariant
                // culture so they read back the same on any locale.
                string file = FileSystem.MapsPath + "StartupLatLng.xml";
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateElement("StartUpLatLng"));
                XmlElement position = doc.CreateElement("LatLngStartupPos");
                XmlAttribute lat = doc.CreateAttribute("lat");
                XmlAttribute lng = doc.CreateAttribute("lng");
                lat.Value = mapLoader.Latitude.ToString(CultureInfo.InvariantCulture);
                lng.Value = mapLoader.Longitude.ToString(CultureInfo.InvariantCulture);
                position.Attributes.Append(lat);
                position.Attributes.Append(lng);
                doc.DocumentElement.AppendChild(position);
                // The saved position also becomes the loader's home position.
                TalbeTo.GpsAssembly.GpsMapLoader.Instance.HomeLatitude = mapLoader.Latitude;
                TalbeTo.GpsAssembly.GpsMapLoader.Instance.HomeLongitude = mapLoader.Longitude;

                XmlElement list = doc.CreateElement("LatLngCountryCityList");
                foreach (object item in uxStartupCountryCity.Items)
                {
                    string cc = item.ToString();
                    XmlElement city = doc.CreateElement("LatLngCountryCity");
                    city.InnerText = cc;
                    list.AppendChild(city);
                }
                doc.DocumentElement.AppendChild(list);
                doc.Save(file);
            }
            else
            {
                MessageBox.Show("Sorry saving startup position is not supported in free version. Contact 'sales@shop.example' and buy the product for only 10 euro");
            }
        }
        void LoadStartupLatLonAndShowMap()
        {
            // The file is only read when registration is correct; the handler setup and the map
            // panel below run in either case.
            if (Utils.DeviceId.RegistrationCorrect)
            {
                string file = FileSystem.MapsPath + "StartupLatLng.xml";
                if (File.Exists(file))
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(file);
                        XmlElement root = doc.DocumentElement;
                        // Root children are matched by name and any other element name is skipped.
                        foreach (XmlElement xmlNodeRoot in root.ChildNodes)
                        {
                            switch (xmlNodeRoot.Name)
                            {
                                case "LatLngStartupPos":
                                    XmlAttribute lat = xmlNodeRoot.Attributes["lat"];
                                    XmlAttribute lng = xmlNodeRoot.Attributes["lng"];
                                    if (lat != null && lng != null)
                                    {
                                        try
                                        {
                                            // A value that fails to parse is ignored. If the
                                            // latitude parses but the longitude does not, the new
                                            // latitude is kept next to the old longitude.
                                            latitude = mapLoader.Latitude = double.Parse(lat.Value, CultureInfo.InvariantCulture);
                                            longitude = mapLoader.Longitude = double.Parse(lng.Value, CultureInfo.InvariantCulture);
                                            TalbeTo.GpsAssembly.GpsMapLoader.Instance.HomeLatitude = latitude;
                                            TalbeTo.GpsAssembly.GpsMapLoader.Instance.HomeLongitude = longitude;
                                        }
                                        catch
                                        {
                                            // ignore!!
                                        }
                                    }
                                    break;
                                case "LatLngCountryCityList":
                                    // The place list is replaced, not merged, and each entry is
                                    // trimmed.
                                    uxStartupCountryCity.Items.Clear();
                                    foreach (XmlElement xmlnode in xmlNodeRoot.ChildNodes)
                                    {
                                        if (xmlnode.Name == "LatLngCountryCity")
                                        {
                                            uxStartupCountryCity.Items.Add(xmlnode.InnerText.Trim());
                                        }
                                    }
                                    break;

                            }
                        }
                    }
                    catch
                    {
                        ;//ignore
                    }
                }
            }

            // The flag makes sure the tracker's pre- and post-create handlers are attached only
            // once, however often this method runs.
            if (!preCreateTrackHandlerInstalled)
            {
                TalbeTo.GpsAssembly.GpsTracker.Instance.PreCreateTrackHandler += new TalbeTo.GpsAssembly.GpsTracker.PreCreateTrackDelegate(PreCreateTrackHandler);
                TalbeTo.GpsAssembly.GpsTracker.Instance.PostCreateTrackHandler += new TalbeTo.GpsAssembly.GpsTracker.PostCreateTrackDelegate(PostCreateTrackHandler);
                preCreateTrackHandlerInstalled = true;
            }
            // The map panel shows the start position; the map is drawn once the map list is loaded.
            ShowMapPanel(false);
        }

        private void uxSearchStartupLatLonFromByName_Click(object sender, EventArgs e)
        {
            GoogleMaps googleMaps = new GoogleMaps();
            // Geocoder results go through the loader's cache folder.
            googleMaps.Cache.CacheLocation = TalbeTo.GpsAssembly.GpsMapLoader.Instance.CachePath;
            string city = uxStartupCountryCity.Text.Trim();
            string url = googleMaps.MakeGeocoderUrl(city);

            PointLatLng latlng = PointLatLng.Empty;
            try
            {
                // Any failure in the lookup, including a missing value, leaves latlng as
                // PointLatLng.Empty, which the check below reports as not found.
                latlng = googleMaps.GetLatLngFromGeocoderUrl(url, true).Value;
            }
            catch
            {
            }
            if (latlng == PointLatLng.Empty)
            {
                MessageBox.Show("Sorry, Location not found.", "Navigate route",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else
            {
                // A place that was found is added to the top of the list unless it is already
                // there, so it is stored with the next save.
                if ( ! uxStartupCountryCity.Items.Contains(uxStartupCountryCity.Text.Trim()) )
                {
                    uxStartupCountryCity.Items.Insert(0, uxStartupCountryCity.Text);
                }
                uxStartupLatitude.Text = latlng.Lat.ToString(CultureInfo.InvariantCulture);
                uxStartupLongitude.Text = latlng.Lng.ToString(CultureInfo.InvariantCulture);
                mapLoader.Latitude = latlng.Lat;
                mapLoader.Longitude = latlng.Lng;
                latitude = mapLoader.Latitude;
                longitude = mapLoader.Longitude;
                SaveStartupLatLonAndShowMap();
            }
        }

        private void uxApplyStartupLatLon_Click(object sender, EventArgs e)
        {
            // Each field is parsed on its own; a field that fails is reset to the loader's current
            // value, and the position is only changed and saved when both parse. Invariant culture
            // means a dot is the decimal separator whatever the device locale.
            bool ok = true; 
            double lat = mapLoader.Latitude;
            double lng = mapLoader.Longitude;
            try
            {
                 lat = double.Parse(uxStartupLatitude.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                ok = false;
                uxStartupLatitude.Text = mapLoader.Latitude.ToString(CultureInfo.InvariantCulture);
            }
            try
            {
                 lng = double.Parse(uxStartupLongitude.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                ok = false;
                uxStartupLongitude.Text = mapLoader.Longitude.ToString(CultureInfo.InvariantCulture);
            }
            if (ok)
            {
                latitude = mapLoader.Latitude = lat; 
                longitude = mapLoader.Longitude = lng;
                SaveStartupLatLonAndShowMap();
            }
        }

        private void uxStartupLatitude_TextChanged(object sender, EventArgs e)
        {

        }

        private void uxStartupLatitudeLabel_ParentChanged(object sender, EventArgs e)
        {

        }

        private void uxStartupLatLonCurrentPos_Click(object sender, EventArgs e)
        {
            // The loader's current position is written to both text boxes and then saved as the
            // startup position.
            double lat = mapLoader.Latitude;
            double lng = mapLoader.Longitude;
            uxStartupLatitude.Text = lat.ToString(CultureInfo.InvariantCulture);
            uxStartupLongitude.Text = lng.ToString(CultureInfo.InvariantCulture);
            latitude = mapLoader.Latitude = lat;
            longitude = mapLoader.Longitude = lng;
            SaveStartupLatLonAndShowMap();
        }

        private void uxMakeCall_Click(object sender, EventArgs e)
        {
            try
            {
                telephone.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The map is reloaded after the phone dialog whether it closed normally or threw.
                ShowMapPanel(true);
            }
        }

    }
}
