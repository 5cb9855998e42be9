/*
 * Records a GPS track as a list of position points and can also build that track from a route
 * fetched from a routing service. Recorded fixes enter through AddGpsPos, which filters them by
 * distance, speed and heading, fills gaps with interpolated points and updates the cached track
 * length. Route creation fills the list, records the route's settings, reports the request over
 * the network and starts a low-priority thread to pre-fetch other routes.
 * CombineTrackWithDescriptions ties each route step to a track point index, so
 * GetDiscriptionForPosition can later pick the next step for a live position. ReturnXyPointArray
 * turns the track into line segments per map cell, and Save and Load keep the settings and route
 * list in a small XML file.
 */
#region usingNamespace
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using TalbeTo.Utils;
using System.Threading;
using TalbeTo.GMapCF;
using BaseRouteDescriptions = TalbeTo.GMapCF.GoogleMaps.BaseRouteDescriptions;
using BaseRouteStepItem = TalbeTo.GMapCF.GoogleMaps.BaseRouteStepItem;
using TravelingTypeEnum = TalbeTo.GMapCF.GoogleMaps.TravelingTypeEnum;
using RoutingProvidersEnum = TalbeTo.GMapCF.GoogleMaps.RoutingProvidersEnum;
#endregion

namespace TalbeTo.GpsAssembly
{
  /// <summary>
  /// Used as a single shared instance through Instance, because the constructor is private; the
  /// ArrayList base holds GpsManager.GpsInfoBase points, read through the typed indexer below.
  /// </summary>
  public class GpsTracker : ArrayList
      {
#region variables
          /// <summary>
          /// Divisor that turns each segment distance into the unit used by lastCalc and
          /// TrackLength.
          /// </summary>
          private const int chunkSize = 1000;
          public delegate void ProgressDelegate(object sender, int progress);
          public event ProgressDelegate Progress;
          /// <summary>
          /// Cached result of CalcTrackLength; it is refreshed only when a point is added or
          /// RecalcTrackLength is called, not on every read.
          /// </summary>
          private double trackLength;
          /// <summary>
          /// Running sum of segment lengths kept as a decimal. CalcTrackLength adds only the
          /// segments it has not counted yet.
          /// </summary>
          private decimal lastCalc;
          /// <summary>
          /// Index of the first point that CalcTrackLength has not yet added to lastCalc; it is set
          /// to Count after each pass.
          /// </summary>
          private int lastCalcIndex;
          /// <summary>
          /// Set from outside through Speed; AddGpsPos scales its minimum point spacing by it.
          /// </summary>
          private double speed;
          /// <summary>
          /// Track point index where GetDiscriptionForPosition starts its nearest-point search, so
          /// the search moves forward along the track between calls; several resets set it back to
          /// 0.
          /// </summary>
          private int lastDescriptionIndex;
          /// <summary>
          /// Index of the route step chosen by the last call to GetDiscriptionForPosition.
          /// </summary>
          private int descriptionIndex;
          
          
          /// <summary>
          /// The value -1000 marks that no point has been recorded yet; it lies outside any real
          /// coordinate, and the checks in AddGpsPos compare against it.
          /// </summary>
          private double lastLonAdded = -1000;
          private double lastLatAdded = -1000;
          /// <summary>
          /// Starts at -500 so that the first heading compared in AddGpsPos always differs by more
          /// than 5 degrees.
          /// </summary>
          private double previousDirection = -500;
          /// <summary>
          /// Only written to and read from the settings file by Save and Load.
          /// </summary>
          private bool autoReroute;
          private GpsManager.GpsInfoBase thisReturnValue = new GpsManager.GpsInfoBase(0, 0);
          private static GpsTracker instance;
          private bool enabled;
          private TravelingTypeEnum travelingType = TravelingTypeEnum.DrivingUseHighways;
          private RoutingProvidersEnum routingProvider = RoutingProvidersEnum.Google;
          public delegate void PreCreateTrackDelegate(object sender, EventArgs e);
          public delegate void PostCreateTrackDelegate(object sender, EventArgs e);
          public event PreCreateTrackDelegate PreCreateTrackHandler;
          public event PostCreateTrackDelegate PostCreateTrackHandler;
          /// <summary>
          /// Route descriptions from the routing service; CombineTrackWithDescriptions merges them
          /// into the first entry, and GetDiscriptionForPosition reads only that first entry.
          /// </summary>
          public List<BaseRouteDescriptions> routeDescriptions = new List<BaseRouteDescriptions>();

          /// <summary>
          /// The route* strings describe the most recently created route;
          /// CreateNewTrackBetweenOrigAndDest sets them, and Save and Load write and read them as
          /// attributes.
          /// </summary>
          public string routeName = "";
          public string routeOrigLat = "";
          public string routeOrigLng = "";
          public string routeDestLat = "";
          public string routeDestLng = "";
          public string routeTravelType = "";
          public string routeType = "";
          public string routeUrl = "";
          public string routeDiscrUrl = "";
          /// <summary>
          /// Sent as the version parameter in the route report request in
          /// CreateNewTrackBetweenOrigAndDest; the AppVersion setter replaces it.
          /// </summary>
          public string appVersion = "2.1.x.y";

          /// <summary>
          /// Incremented for each stored point, interpolated ones included, and set back to 0 by
          /// Clear.
          /// </summary>
          private int nPoints = 0;
          /// <summary>
          /// One destination per route leg: CreateNewTrackBetweenOrigAndDest appends to these lists
          /// and clears them first when asked to replace the current route.
          /// </summary>
          private List<double> destinationLatitude = new List<double>();
          private List<double> destinationLongitude = new List<double>();
          /// <summary>
          /// Distance to the current step from the previous call of GetDiscriptionForPosition;
          /// 9000000 is the reset value, so the first comparison after a reset never looks like
          /// moving away.
          /// </summary>
          private double lastDistance = 9000000;
          private List<Route> routes = new List<Route>();
          /// <summary>
          /// Handed from CreateNewTrackBetweenOrigAndDest to the background thread; the thread
          /// reads this field when it starts, so it sees whatever the field holds at that moment.
          /// </summary>
          private GetAllAlternativeRoutesThreadArgs getAllAlternativeRoutesThreadArgs;
#endregion

#region constructor

          private GpsTracker()
          {
          }
#endregion

#region properties
          /// <summary>
          /// Creates the instance on first access. Every caller, including
          /// CreateNewTrackBetweenOrigAndDest through Instance.RoutingProvider, shares this one
          /// object.
          /// </summary>
          public static GpsTracker Instance
          {
              get
              {
                  if (instance == null)
                      instance = new GpsTracker();
                  return instance;
              }

          }

          /// <summary>
          /// When false, AddGpsPos ignores incoming fixes; the flag is also saved and loaded.
          /// </summary>
          public bool Enabled
          {
              get { return enabled; }
              set { enabled = value; }
          }

          public TravelingTypeEnum TravelingType
          {
              get{return travelingType;}
              set { travelingType = value; }
          }
          public RoutingProvidersEnum RoutingProvider
          {
              get { return routingProvider; }
              set { routingProvider = value; }
          }

          /// <summary>
          /// Hides ArrayList.Count with the same value, so the loops in this class that use Count
          /// follow the number of stored points.
          /// </summary>
          public int Count
          {
              get { return base.Count; }
          }

          /// <summary>
          /// Adds a point without any filtering and recalculates the track length right away.
          /// </summary>
          public void AddGpsPosAlways(double lon, double lat)
          {
              AddGpsPosAlways(lon, lat, true);
          }

          /// <summary>
          /// Appends the point and moves the last-added position to it. Callers that add many
          /// points at once pass false and recalculate the length once afterwards, as AddGpsPos
          /// does.
          /// </summary>
          public void AddGpsPosAlways(double lon, double lat, bool calcTrackLength)
          {
              nPoints++;
              base.Add(new GpsManager.GpsInfoBase(lon, lat));
              lastLonAdded = lon;
              lastLatAdded = lat;
              if (calcTrackLength)
                  trackLength = CalcTrackLength;

          }

          /// <summary>
          /// Handles a live fix: it is stored only when tracking is enabled and the fix has moved
          /// far enough, given the current speed and heading change.
          /// </summary>
          public void AddGpsPos(double lon, double lat, double direction)
          {
              if (enabled)
              {
                  // Heading difference from the last stored point. The plain absolute difference
                  // is used, so headings of 359 and 1 count as 358 degrees apart.
                  double directionDif = Math.Abs(previousDirection - direction);

                  // add point if another point found
                  double distance = (GpsUtils.CalcDistance(lastLonAdded, lastLatAdded, lon, lat) / 1000.0);
                  // Base spacing of 0.015 (0.015 km, if CalcDistance returns metres as the
                  // division by 1000 above implies), scaled by speed / 10. Example: speed 50 gives
                  // 0.015 × 5 = 0.075 km. With speed 0 the limit is 0, so any movement is stored.
                  double distLimit = 0.015;
                  distLimit *= (speed / 10);
                  // Stores the fix if it is past the limit and the heading changed by more than 5
                  // degrees, or if it is more than four times the limit away regardless of
                  // heading. At speed 50: 0.1 km with a 10 degree turn is stored, and 0.31 km
                  // straight ahead is stored because it exceeds 0.3.
                  if ((distance > distLimit && directionDif > 5) || distance > 4*distLimit)
                  {

                      // Interpolation is skipped for the very first point, because there is no
                      // previous point to fill from.
                      if (lastLatAdded != -1000 && lastLonAdded != -1000)
                      {
                          double distanceH = GpsUtils.CalcDistance(lon, lat, lastLonAdded, lastLatAdded);
                          double distLimitH = 100;
                          // Fills the gap with evenly spaced points about every 100 distance
                          // units. Example: distanceH 350 gives n = (int)3.5 = 3, so i runs 1 and
                          // 2 and adds points at one third and two thirds of the way; the real fix
                          // then follows as the third step. A gap under 200 adds no extra points.
                          for (int i = 1; i < (int)(distanceH / distLimitH); i++)
                          {
                              double nextLonH = i * (lon - lastLonAdded) / ((int)(distanceH / distLimitH)) + (lastLonAdded);
                              double nextLatH = i * (lat - lastLatAdded) / ((int)(distanceH / distLimitH)) + (lastLatAdded);
                              AddGpsPosAlways(nextLonH, nextLatH, false);
                          }
                      }

                      // The track length is not recalculated for each interpolated point; the
                      // single recalculation below counts them all at once.
                      AddGpsPosAlways(lon, lat, false);
                      lastLonAdded = lon;
                      lastLatAdded = lat;
                      trackLength = CalcTrackLength;
                      previousDirection = direction;
                  }

              }
          }

          /// <summary>
          /// Never throws for a bad index: an out-of-range index returns the first point, and an
          /// empty track returns a new point at (0, 0). Callers cannot tell these fallbacks from
          /// real data.
          /// </summary>
          public GpsManager.GpsInfoBase this[int index]
          {

              get
              {
                  GpsManager.GpsInfoBase gpsInfo = null;
                  if (index >= 0 && index < base.Count)
                      gpsInfo = (GpsManager.GpsInfoBase)base[index];
                  else if (base.Count > 0)
                      gpsInfo = (GpsManager.GpsInfoBase)base[0];
                  else
                      gpsInfo = new GpsManager.GpsInfoBase(0f, 0f);
                  return gpsInfo;
              }
          }
          public string AppVersion
          {
              set { appVersion = value; }
          }


          /// <summary>
          /// Scans forward from startIndex and returns the index of the closest point. It stops
          /// early once a point is more than ten times farther away than the best so far, assuming
          /// the track does not come back nearer. Example: with a best distance of 20, a point at
          /// 250 ends the scan. It returns 0 when startIndex is at or past Count.
          /// </summary>
          public int GetNearestPointIndex(double longitude, double latitude, int startIndex)
          {
              int retval = 0;
              double distMin = 1e99;
              for (int i = startIndex; i < this.Count; i++)
              {
                  GpsManager.GpsInfoBase entry = this[i];
                  double currentDist = Math.Abs(GpsUtils.CalcDistance(longitude, latitude,entry.Longitude, entry.Latitude));
                  if (currentDist < distMin)
                  {
                      retval = i;
                      distMin = currentDist;
                  }
                  // break out of loop if  minimum found
                  if (currentDist > 10 * distMin)
                      break;
              }
              return retval;
 
          }

          /// <summary>
          /// Builds, for each of the nX × nY map cells, the line segments between consecutive drawn
          /// track points that fall inside that cell. Coordinates are shifted by 256 for each cell
          /// step away from the cell at centerX, centerY.
          /// </summary>
          public LineArrayList[,] ReturnXyPointArray(GpsMapLoader.LatLongRectangle[,] rectangle, int depth, int nX, int nY, int centerX, int centerY)
          {
              LineArrayList[,] lineArray = new LineArrayList[nX, nY];
              for (int i = 0; i < nX; i++)
                  for (int j = 0; j < nY; j++)
                      lineArray[i, j] = new LineArrayList();

              int x, y;
              
              double lastLon = -1000;
              double lastLat = -1000;
              // At depths above 5 only every depth-th point is read: depth 8 reads points 0, 8,
              // 16, and so on. At lower depths every point is read.
              int stepsize = 1;
              if (depth > 5)
                  stepsize = depth;
              for (int i = 0; i < this.Count; i = i + stepsize)
              {
                  try
                  {
                      double lon = this[i].Longitude;
                      double lat = this[i].Latitude;
                      bool mustCalculate = true;
                      // After the first drawn point, a point is drawn only if the centre cell
                      // exists, the point is roughly within that cell, and the point is far enough
                      // from the last drawn point. The distance divided by 2^depth must exceed 5,
                      // so at depth 3 it must be over 40. Skipped points do not move lastLon and
                      // lastLat, so the next drawn segment starts from the last point that was
                      // drawn.
                      if (lastLon != -1000 && lastLat != -1000)
                      {
                          mustCalculate = false;
                          if (rectangle[centerX, centerY] != null)
                              if (rectangle[centerX, centerY].AlmostInRange(lon, lat))
                              {
                                  double distance=GpsUtils.CalcDistance(lon, lat, lastLon, lastLat);
                                  if (distance / (Math.Pow(2,depth)) > 5)
                                      mustCalculate = true;
                              }
                      }

                      if (mustCalculate)
                      {
                          // The point is tested against every cell, so it adds a segment to each
                          // cell whose Inside check accepts it.
                          for (int xi = 0; xi < nX; xi++)
                              for (int yi = 0; yi < nY; yi++)
                              {

                                  if (rectangle[xi,yi] != null)
                                  {
                                      bool inside = rectangle[xi, yi].Inside(
                                        lon, lat, out x, out y);
                                      if (inside)
                                      {
                                          Line lineArrayPoint = new Line();
                                          // x1, y1 is the current point; x2, y2 below is the
                                          // previous drawn point, measured in the same cell.
                                          // Example: a point at x = 10 in cell xi = 2 with centerX
                                          // = 1 gives x1 = 10 + 256 = 266.
                                          lineArrayPoint.x1 = x + (xi - centerX) * 256;
                                          lineArrayPoint.y1 = y + (yi - centerY) * 256;

                                          // The first drawn point only sets lastLon and lastLat;
                                          // it creates a line but does not add it, because there
                                          // is no earlier point to join it to.
                                          if (lastLon != -1000 && lastLat != -1000)
                                          {
                                              // We have an actual track point to end the line
                                              rectangle[xi,yi].Inside(
                                                lastLon, lastLat, out x, out y);
                                              lineArrayPoint.x2 = x + (xi - centerX) * 256;
                                              lineArrayPoint.y2 = y + (yi - centerY) * 256;
                                              lineArray[xi,yi].Add(lineArrayPoint);
                                          }
                                      }
                                  }
                              }
                          lastLon = lon;
                          lastLat = lat;
                      }
                  }
                  catch (Exception err)
                  {
                      // An error shows a message box for that point and the loop continues with
                      // the next point, so one bad point does not stop the rest of the drawing.
                      System.Windows.Forms.MessageBox.Show(
                        "Error in reading GpsTracker.ReturnXyPointArray\n" + err.Message
                        );
                  }
              }

              return lineArray;
          }

          /// <summary>
          /// Gets the recorded track length in km
          /// </summary>
          public double TrackLength
          {
              get { return trackLength; }
          }

          /// <summary>
          /// calulates the track length (without bothering the UI)
          /// </summary>
          public double CalcTrackLength
          {
              // Counts only the points added since the last call, starting from lastCalcIndex, and
              // adds their segments to lastCalc. Example: with points A, B and C, the first call
              // adds 0 (A to itself), |AB| and |BC|, then sets lastCalcIndex to 3. A later point D
              // adds only |CD|, measured from point 2.
              get
              {
                  double trackLength=0;
                  try
                  {
                      decimal segmentLength = 0;
                      if (Count > 0)
                      {

                          // If points were removed without calling Clear, this pulls the start
                          // index back inside the list before it is used to look up the previous
                          // point.
                          if (lastCalcIndex > Count)
                              lastCalcIndex = Count - 1;
                          double previouslon = 0, previouslat = 0;
                          // get last calculated point as start point when exist
                          if (lastCalcIndex == 0)
                          {
                              previouslon = this[0].Longitude;
                              previouslat = this[0].Latitude;
                          }
                          // else fetch last calculated value
                          else
                          {
                              previouslon = this[lastCalcIndex - 1].Longitude;
                              previouslat = this[lastCalcIndex - 1].Latitude;
                          }
                          double lon, lat;
                          // Calculate from the track list
                          for (int index = lastCalcIndex; index < Count; index++)
                          {
                              GpsManager.GpsInfoBase entry = this[index];
                              lon = entry.Longitude;
                              lat = entry.Latitude;
                              segmentLength = (decimal)Math.Abs(GpsUtils.CalcDistance(previouslon, previouslat,
                                lon, lat)) / chunkSize;
                              lastCalc += segmentLength;
                              previouslon = lon;
                              previouslat = lat;
                          }
                          lastCalcIndex = Count;
                          // The track length is returned from lastCalc, not from this pass alone,
                          // so it covers the whole track.
                          trackLength = (double)lastCalc;
                      }
                      else
                      {
                          // An empty track resets the running sum, so the next recorded points
                          // start a new length from zero.
                          lastCalc = 0;
                          lastCalcIndex = 0;
                      }
                  }
                  catch (Exception )
                  {
                      // Any error while calculating returns -1 rather than throwing; callers that
                      // store the result in trackLength will then show -1 as the length.
                      trackLength = -1;
                  }

                  return trackLength;
              }

          }

          /// <summary>
          /// Merges the steps of every description after the first into the first description's
          /// first route, then removes those extra descriptions. It then links each step to its
          /// nearest track point. Call it after the track and routeDescriptions are filled and
          /// before GetDiscriptionForPosition, which relies on NearestTrackPointIndex.
          /// </summary>
          public void CombineTrackWithDescriptions()
          {
              BaseRouteDescriptions routeDescriptionFirst=null;
              if (routeDescriptions.Count > 1)
              {
                  for (int i = 1; i < routeDescriptions.Count; i++)
                  {
                      for (int j = 0; j < routeDescriptions[i].directions.routes.items[0].steps.items.Count; j++)
                      {
                          BaseRouteStepItem stepItemNew = routeDescriptions[i].directions.routes.items[0].steps.GetItem(j);
                          routeDescriptions[0].directions.routes.items[0].steps.items.Add(stepItemNew);
                      }
                  }
                  // Removes from the end so that earlier indices stay valid while removing; only
                  // the merged first entry remains.
                  for (int i=routeDescriptions.Count-1;i> 0;i--)
                      routeDescriptions.RemoveAt(i);
              }
              if (routeDescriptions.Count > 0)
                  routeDescriptionFirst = routeDescriptions[0];
              // The null and empty checks guard every level of the nested description before any
              // step is read.
              if (routeDescriptionFirst!=null && routeDescriptionFirst.directions != null && routeDescriptionFirst.directions.routes !=null
                  && routeDescriptionFirst.directions.routes.items.Length > 0 &&
                  routeDescriptionFirst.directions.routes.items[0].steps != null && routeDescriptionFirst.directions.routes.items[0].steps.items.Count > 0)
              {
                  // Each search starts at the index found for the previous step, so step indices
                  // never decrease along the route. Example: if step 0 maps to point 12, step 1 is
                  // searched from point 12 onward.
                  int previousFoundPointIndex = 0;
                  for (int i = 0; i < routeDescriptionFirst.directions.routes.items[0].steps.items.Count; i++)
                  {
                      
                      double lon = routeDescriptionFirst.directions.routes.items[0].steps.GetItem(i).point.longitude;
                      double lat = routeDescriptionFirst.directions.routes.items[0].steps.GetItem(i).point.latitude;

                      int nearestTrackPointIndex = GetNearestPointIndex(lon, lat, previousFoundPointIndex);
                      routeDescriptionFirst.directions.routes.items[0].steps.GetItem(i).NearestTrackPointIndex = nearestTrackPointIndex;
                      previousFoundPointIndex = nearestTrackPointIndex;
                  }
              }
              
          }

          /// <summary>
          /// Index of the route step chosen by the last call to GetDiscriptionForPosition.
          /// </summary>
          public int DescriptionIndex
          {
              get { return descriptionIndex; }
          }

          /// <summary>
          /// Returns the instruction text of the next route step ahead of the given position,
          /// prefixed with a rounded distance and a tab, and outputs that distance. It returns null
          /// when no step qualifies. The search state in lastDescriptionIndex and lastDistance
          /// carries over between calls.
          /// </summary>
          public string GetDiscriptionForPosition(double longitude, double latitude, out double distance)
          {
              string retval = null;
              distance = 0;
              double lon = 0, lat = 0;
              // Searches forward from the last matched track index rather than from the start of
              // the track.
              int nearestTrackPointIndex = GetNearestPointIndex(longitude, latitude, lastDescriptionIndex);
              if (routeDescriptions != null && routeDescriptions.Count > 0)
              {

                  bool stopProcesssing = false;
                  BaseRouteDescriptions routeDescriptionFirst = null;
                  if (routeDescriptions.Count > 0)
                  {
                      routeDescriptionFirst = routeDescriptions[0];
                      if (routeDescriptionFirst != null && routeDescriptionFirst.directions != null && routeDescriptionFirst.directions.routes != null
                          && routeDescriptionFirst.directions.routes.items.Length > 0 &&
                          routeDescriptionFirst.directions.routes.items[0].steps != null && routeDescriptionFirst.directions.routes.items[0].steps.items.Count > 0)
                      {
                          // The chosen step is the first one whose linked track point is at or
                          // past the position's nearest track point, which means the next step
                          // still ahead.
                          for (int i = 0; i < routeDescriptionFirst.directions.routes.items[0].steps.items.Count; i++)
                          {
                              int stepTrackPointIndex = routeDescriptionFirst.directions.routes.items[0].steps.GetItem(i).NearestTrackPointIndex;
                              if (stepTrackPointIndex >= nearestTrackPointIndex)
                              {
                                  descriptionIndex = i;
                                  retval = routeDescriptionFirst.directions.routes.items[0].steps.GetItem(i).descriptionHtml;
                                  lon = routeDescriptionFirst.directions.routes.items[0].steps.GetItem(i).point.longitude;
                                  lat = routeDescriptionFirst.directions.routes.items[0].steps.GetItem(i).point.latitude;
                                  distance = GpsUtils.CalcDistance(longitude, latitude, lon, lat);
                                  // While moving forward along the track, a distance that does not
                                  // shrink counts as moving away from the step. The search state
                                  // is then reset to the start of the track, but the step found is
                                  // still returned for this call.
                                  if (nearestTrackPointIndex >= lastDescriptionIndex)
                                  {
                                      if (distance >= lastDistance)
                                      {
                                          lastDescriptionIndex = 0;
                                          lastDistance = 9000000;
                                          stopProcesssing = true;
                                      }
                                      else
                                      {
                                          lastDistance = distance;
                                      }
                                  }
                                  else
                                  {
                                          lastDistance = distance;
                                  }

                                  if (stopProcesssing)
                                      break;
                                  // Remembers where the match was found, so the next call searches
                                  // from this point onward.
                                  lastDescriptionIndex = nearestTrackPointIndex;
                                  break;

                              }
                              else
                              {
                                  // Resets the search when the previously chosen step is the last
                                  // step and this step lies behind the position, so a finished
                                  // route is searched again from the start.
                                  if (descriptionIndex >= routeDescriptionFirst.directions.routes.items[0].steps.items.Count-1)
                                  {
                                      lastDescriptionIndex = 0;
                                      lastDistance = 9000000;
                                  }
                              }
                          }
                      }
                  }
              }
              // No step was found, so the next call searches the whole track again.
              if (retval == null)
              {
                  /// reset description index because no description found
                  nearestTrackPointIndex = 0;
                  lastDescriptionIndex = 0;
                  lastDistance = 9000000;
              }
              else
              {
                  // Math.Round(double) rounds halves to the even neighbour, and the number is
                  // formatted with the current culture, so the decimal separator depends on the
                  // device settings.
                  distance = Math.Round(distance, 0);
                  // Being between 2500 and 5000 away from the step resets the search so the next
                  // call starts from the beginning of the track; the text for this call is built
                  // as usual.
                  if (distance > 2500 && distance < 5000)
                  {
                      lastDescriptionIndex = 0;
                      lastDistance = 9000000;
                  }

                  // From 5000 upward the distance is shown in km with one decimal: 7340 becomes
                  // 7.34, which rounds to 7.3 and gives "7.3 km".
                  if (distance >=5000)
                  {
                      double disKm = distance / 1000;
                      disKm = Math.Round(disKm, 1);
                      retval = disKm.ToString() + " km\t" + retval;
                  }
                  else if (distance > 250)
                  {

                      // 100's meter part of number is decisive
                      if ((distance / 100) == 0)
                          retval = "0 m\t" + retval;
                      else if ((distance / 10) == 0)
                      {
                          double disM = distance / 10;
                          disM = Math.Round(disM, 0);
                          retval = disM.ToString() + "0 m\t" + retval;
                      }
                      else
                      {
                          // Above 250 the distance is rounded to hundreds: 1260 becomes 12.6,
                          // which rounds to 13 and gives "1300 m".
                          double disM = distance / 100;
                          disM = Math.Round(disM, 0);
                          retval = disM.ToString() + "00 m\t" + retval;
                      }
                  }
                  else
                  {
                      // At 250 or less the distance is rounded to tens: 137 gives "140 m", while
                      // 125 gives 12.5, which rounds to 12 and gives "120 m".
                      double disM = distance / 10;
                      disM = Math.Round(disM, 0);
                      retval = disM.ToString() + "0 m\t" + retval;
                  }

              }
              return retval;
          }



          /// <summary>
          /// Recalculates the track length
          /// </summary>
          public void RecalcTrackLength()
          {
              // Forces the cached length to update; because the calculation is incremental, it
              // only adds segments for points added since the last pass.
              trackLength = CalcTrackLength;
          }

          public double Speed
          {
              get
              {
                  return speed;
              }
              set
              {
                  speed = value;
              }
          }

          /// <summary>
          /// Empties the track
          /// </summary>
          public void Clear()
          {
              // Resetting lastCalc and lastCalcIndex together with the list keeps the incremental
              // length calculation consistent.
              lastCalc = 0;
              lastCalcIndex = 0;
              trackLength = 0;
              routeDescriptions.Clear();
              lastDescriptionIndex = 0;
              lastDistance = 9000000;
              this.nPoints = 0;
              // The next recorded point starts the track afresh, not joined to the cleared one.
              lastLonAdded = -1000;
              lastLatAdded = -1000;
              routes.Clear();
              base.Clear();
              // Writes the settings right after clearing, so the saved route list is empty. The
              // relative file name is resolved against the process's current directory.
              Save("default.gpsTracker");          
          }
          #endregion

          #region events

          /// <summary>
          /// Forwards progress from the routing code to subscribers of Progress, with this tracker
          /// as the sender.
          /// </summary>
          public void ProgressHandler(object sender, int progress)
          {
              if (Progress != null)
                  Progress(this, progress);
          }
          #endregion

          #region functions

          /// <summary>
          /// Exposes the live list, so callers see later additions and clears.
          /// </summary>
          public List<double> DestinationLatitude
          {
              get 
              {
                  return destinationLatitude;
              }
          }

          public List<double> DestinationLongitude
          {
              get
              {
                  return destinationLongitude;
              }
          }
          /// <summary>
          /// Forwards to CreateNewTrackBetweenOrigAndDest with the destination moved into its
          /// argument order. The routing provider is chosen there from RoutingProvider, whatever
          /// the name of this method suggests.
          /// </summary>
          public List<PointLatLng> CreateNewTrackFromUsingGoogle(double lngOrig, double latOrig, out BaseRouteDescriptions route, bool useCache, out bool fromCache,
              bool deleteCurrentRoute, double destinationLongitude, double destinationLatitude)
          {
              return (CreateNewTrackBetweenOrigAndDest(lngOrig, latOrig, destinationLongitude, destinationLatitude, out route, useCache, out fromCache, deleteCurrentRoute));
          }

          /// <summary>
          /// Shows the route-limit dialog modally. If Invoke is required, it calls itself again
          /// through Invoke, which creates another form.
          /// </summary>
          public void DisplayToManyRoutes()
          {
              ToManyRouteRequestsForm toManyRoutes = new ToManyRouteRequestsForm();
              if (toManyRoutes.InvokeRequired)
              {
                  toManyRoutes.Invoke(new ThreadStart(DisplayToManyRoutes));
              }
              else
              {
                  toManyRoutes.ShowDialog();
              }
          }

          /// <summary>
          /// Builds a route from origin to destination with the selected provider and returns its
          /// points, or null when the route report answers with allow=false. PreCreateTrackHandler
          /// fires first and PostCreateTrackHandler last. An exception thrown by the routing calls
          /// skips the Post event.
          /// </summary>
          public List<PointLatLng> CreateNewTrackBetweenOrigAndDest(double lngOrig, double latOrig, double LngDest, double LatDest,
              out BaseRouteDescriptions route, bool useCache, out bool fromCache,
              bool deleteCurrentRoute)
          {
              if (PreCreateTrackHandler != null)
                  PreCreateTrackHandler(this, new EventArgs());
              List<PointLatLng> retval = null;
              route = null;
              fromCache = false;
              GoogleMaps gm = new GoogleMaps();
              gm.Cache.CacheLocation = GpsMapLoader.Instance.CachePath;
              // Progress from this request is forwarded until the handler is removed near the end
              // of the method.
              gm.Progress += new GoogleMaps.ProgressDelegate(ProgressHandler);
              PointLatLng origin = new PointLatLng(latOrig, lngOrig);
              PointLatLng dest = new PointLatLng(LatDest, LngDest);

              // Builds a key of the form "origLat_origLng-destLat_destLng_TravelType" using
              // invariant-culture numbers, so decimal points do not depend on device settings.
              // Example: 52.1, 4.3 to 52.4, 4.9 gives "52.1_4.3-52.4_4.9_DrivingUseHighways". The
              // key is passed to the routing calls with the useCache flag.
              string routeNameLL = origin.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                  origin.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-" +
                  dest.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                  dest.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                  this.travelingType.ToString();
              routeName = routeNameLL;
              routeOrigLat = origin.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture);
              routeOrigLng = origin.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture);
              routeDestLat = dest.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture);
              routeDestLng = dest.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture);
              routeTravelType = this.travelingType.ToString();

              // With deleteCurrentRoute false, the new leg is appended after the existing legs
              // instead of replacing them.
              if (deleteCurrentRoute)
              {
                  routes.Clear();
                  destinationLatitude.Clear();
                  destinationLongitude.Clear();
              }

              destinationLatitude.Add(LatDest);
              destinationLongitude.Add(LngDest); 
              routes.Add(new Route(routeName, routeOrigLat, routeOrigLng, routeDestLat, routeDestLng, routeTravelType));

                string url = "";
                string urlDescription = "";

              // Reads the provider through Instance, which is this same object because the
              // constructor is private.
              switch (Instance.RoutingProvider)
              {
                  case RoutingProvidersEnum.Cloudmade:
                      urlDescription = gm.MakeCloudmadeRoutingServiceUrl(origin, dest, "us", this.travelingType);
                      route = gm.GetCloudmadeRouteDescription(urlDescription, 17, routeNameLL, useCache, out fromCache);
                      retval = new List<PointLatLng>();
                      // Only this branch builds the point list itself, from the description's
                      // track. Progress is reported only when the whole percentage changes: with
                      // 200 points it rises by one every two points. If there is no track, an
                      // empty list is returned.
                      if (route != null && route.track != null)
                      {
                          int count = route.track.items.Length;
                          int percentage = 0;
                          int newPercentage = 0;
                          for (int i = 0; i < count; i++)
                          {
                              retval.Add(new PointLatLng(route.track.items[i].latitude, route.track.items[i].longitude));
                              newPercentage = 100*i/count;
                              if (newPercentage != percentage)
                              {
                              percentage = newPercentage;
                              ProgressHandler(this, newPercentage);

                          }
                          }
                      }
                      // This branch leaves routeUrl empty because only the description URL was
                      // used.
                      routeType = Instance.RoutingProvider.ToString();
                      routeUrl = "";
                      routeDiscrUrl = urlDescription;
                      break;
                  case RoutingProvidersEnum.Google:
                      url = gm.MakeRouteUrl(origin, dest, "us", travelingType);
                      urlDescription = gm.MakeRouteDescriptionUrl(origin, dest, "us", travelingType);
                      // For this provider, fromCache comes only from the description request on
                      // the next line.
                      retval = gm.GetRouteBetweenPointsUrl(url, 17, routeNameLL, useCache, false);

                      route = gm.GetGoogleRouteDescription(urlDescription, 17, routeNameLL, useCache, out fromCache);
                      routeType = Instance.RoutingProvider.ToString();
                      routeUrl = url;
                      routeDiscrUrl = urlDescription;
                      break;

              }

              //now inform our server that a route is made
              if (!fromCache)
              {
                  try
                  {
                      bool hasContact = false;
                      string informLocationServerURL = "http://www.talbeto.nl/RouteInform.php?device=" +
                      DeviceId.GetDeviceID() + "&blat=" + origin.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    + "&blng=" + origin.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                    "&elat=" + dest.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&elng=" + dest.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                    "&iso8601=" + DateTime.UtcNow.ToString("s") + "&version=" + appVersion;
                      string resu = Network.DoWebRequest(new Uri(informLocationServerURL), out hasContact);
                      // The answer is compared in lower case, so "Allow=False" also blocks. A
                      // blocked route returns null and shows the dialog on this call.
                      if (resu.ToLower().Contains("allow=false"))
                      {
                          // To many routes
                          retval = null;
                          DisplayToManyRoutes();
                      }
                  }
                  catch
                  {
                  }
              }

              // Pre-load all other routes
              getAllAlternativeRoutesThreadArgs = new GetAllAlternativeRoutesThreadArgs();
              getAllAlternativeRoutesThreadArgs.manager = gm;
              getAllAlternativeRoutesThreadArgs.lngOrig = lngOrig;
              getAllAlternativeRoutesThreadArgs.latOrig = latOrig;
              getAllAlternativeRoutesThreadArgs.LngDest = LngDest;
              getAllAlternativeRoutesThreadArgs.LatDest = LatDest;
              Thread getAllAlternativeRoutesThread = new Thread(GetAllAlternativeRoutesThread);
              // Runs at lowest priority so that pre-fetching competes as little as possible with
              // the rest of the application.
              getAllAlternativeRoutesThread.Priority = ThreadPriority.Lowest;
              getAllAlternativeRoutesThread.Start();
              // Removing a new delegate instance that wraps the same method detaches the earlier
              // subscription, since delegates with the same target and method are equal.
              gm.Progress -= new TalbeTo.GMapCF.GoogleMaps.ProgressDelegate(ProgressHandler);
              GpsReader.Instance.ResetSimulationToStartPoint();

              if (PostCreateTrackHandler != null)
                  PostCreateTrackHandler(this, new EventArgs());
              
              return retval;
          }

          /// <summary>
          /// Holds the origin, destination and routing object that GetAllAlternativeRoutesThread
          /// reads when it starts.
          /// </summary>
          private class GetAllAlternativeRoutesThreadArgs
          {
              public double lngOrig;
              public double latOrig;
              public double LngDest;
              public double LatDest;
              public GoogleMaps manager;
          }

          /// <summary>
          /// Runs on a background thread. For every travel type from Walking through
          /// DrivingUseHighways, it requests the route and its description first from destination
          /// to origin, then from origin to destination, with the cache enabled. The results are
          /// not returned; only the requests are made.
          /// </summary>
          public void GetAllAlternativeRoutesThread()
          {
              try
              {
                  GoogleMaps manager = getAllAlternativeRoutesThreadArgs.manager;
                  double lngOrig = getAllAlternativeRoutesThreadArgs.lngOrig;
                  double latOrig = getAllAlternativeRoutesThreadArgs.latOrig;
                  double LngDest = getAllAlternativeRoutesThreadArgs.LngDest;
                  double LatDest = getAllAlternativeRoutesThreadArgs.LatDest;
                  PointLatLng origin = new PointLatLng(latOrig, lngOrig);
                  PointLatLng dest = new PointLatLng(LatDest, LngDest);
                  string routeNameLL;

                  bool fromCache=false;
                  // Stepping the enum with ++ assumes its values are consecutive and ordered from
                  // Walking to DrivingUseHighways.
                  for (TravelingTypeEnum travelType = TravelingTypeEnum.Walking; travelType <= TravelingTypeEnum.DrivingUseHighways; travelType++)
                  {
                      // Same key format as in CreateNewTrackBetweenOrigAndDest, but with the ends
                      // swapped to match the reversed request.
                      routeNameLL = dest.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                    dest.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-" +
                    origin.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                    origin.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                    travelType.ToString();
                      string url = manager.MakeRouteUrl(dest, origin, "us", travelType);
                      string urlDescription = manager.MakeRouteDescriptionUrl(dest, origin, "us", travelType);
                      // These calls always use the URL builders from the Google branch, whatever
                      // RoutingProvider is set to.
                      manager.GetRouteBetweenPointsUrl(url, 17, routeNameLL, true, true);
                      manager.GetGoogleRouteDescription(urlDescription, 17, routeNameLL, true, out fromCache);
                  }
                  for (TravelingTypeEnum travelType = TravelingTypeEnum.Walking; travelType <= TravelingTypeEnum.DrivingUseHighways; travelType++)
                  {
                      routeNameLL = origin.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                        origin.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-" +
                        dest.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                        dest.Lng.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" +
                        travelType.ToString();
                      string url = manager.MakeRouteUrl(origin, dest, "us", travelType);
                      string urlDescription = manager.MakeRouteDescriptionUrl(origin, dest, "us", travelType);
                      manager.GetRouteBetweenPointsUrl(url, 17, routeNameLL, true, true);
                      manager.GetGoogleRouteDescription(urlDescription, 17, routeNameLL, true, out fromCache);
                  }
              }
              catch (Exception err)
              {
                  // A failure stops the remaining requests and is shown in a message box from this
                  // background thread.
                  MessageBox.Show(err.Message);
              }
          }

          /// <summary>
          /// The route legs list; Save writes it and Load replaces its contents.
          /// </summary>
          public List<Route> Routes
          { 
              get 
              {
                  return routes;
              }
          }

          /// <summary>
          /// Saves the standard settings
          /// </summary>
          public void Save(string fileName)
          {
              /// Now save settings
              StringBuilder fileContent = new StringBuilder();
              fileContent.Append("<GpsTracker\r\n");
              fileContent.Append("\tautoReroute = '" + this.autoReroute + "'\r\n");
              fileContent.Append("\tvoiceOn = '" + GpsMapFileManager.Instance.VoiceOn + "'\r\n");
              fileContent.Append("\tenabled = '" + this.Enabled + "'\r\n");
              fileContent.Append("\ttravelType = '" + this.travelingType + "'\r\n");
              fileContent.Append("\troutingProvider = '" + this.routingProvider + "'\r\n");
              fileContent.Append("\tmapType = '" + GpsMapFileManager.Instance.MapType.ToString() + "'\r\n");
              fileContent.Append("\trouteName = '" + this.routeName + "'\r\n");
              fileContent.Append("\trouteOrigLat = '" + this.routeOrigLat + "'\r\n");
              fileContent.Append("\trouteOrigLng = '" + this.routeOrigLng + "'\r\n");
              fileContent.Append("\trouteDestLat = '" + this.routeDestLat + "'\r\n");
              fileContent.Append("\trouteDestLng = '" + this.routeDestLng + "'\r\n");
              fileContent.Append("\trouteTravelType = '" + this.routeTravelType + "'\r\n");
              fileContent.Append("\tautoZoom = '" + GpsMapLoader.Instance.AutoZoom + "'\r\n");
              fileContent.Append("\trouteType = '" + this.routeType + "'\r\n");
              fileContent.Append("\trouteUrl = '" + this.routeUrl.Replace("&", "&amp;") + "'\r\n");
              fileContent.Append("\trouteDiscrUrl = '" + this.routeDiscrUrl.Replace("&", "&amp;") + "'>\r\n");

              fileContent.Append("\t<Routes>\r\n");
              // One Route element per leg inside the Routes element; Load rebuilds the routes list
              // from these.
              foreach (Route route in this.routes)
              {
                  fileContent.Append("\t<Route\r\n");
                  fileContent.Append("\t\trouteName = '" + route.RouteName + "'\r\n");
                  fileContent.Append("\t\trouteOrigLat = '" + route.RouteOrigLat + "'\r\n");
                  fileContent.Append("\t\trouteOrigLng = '" + route.RouteOrigLng + "'\r\n");
                  fileContent.Append("\t\trouteDestLat = '" + route.RouteDestLat + "'\r\n");
                  fileContent.Append("\t\trouteDestLng = '" + route.RouteDestLng + "'\r\n");
                  fileContent.Append("\t\trouteTravelType = '" + route.RouteTravelType + "'\r\n");
                  fileContent.Append("\t/>\r\n");
              }
              fileContent.Append("\t</Routes>\r\n");

              fileContent.Append("</GpsTracker>\r\n");

              System.IO.TextWriter apSettingsFile = System.IO.File.CreateText(fileName);
              apSettingsFile.Write(fileContent.ToString());
              apSettingsFile.Close();

          }

          public TravelingTypeEnum GetTravelTypeFromString(string travelTypeString)
          {
              // Every case assigns a value, so unrecognised text, including null, ends up as
              // DrivingUseHighways through the default case rather than the initial value.
              TravelingTypeEnum retval = TravelingTypeEnum.DrivingAvoidHighways;
              switch (travelTypeString)
              {
                  case "Walking":
                      retval = TravelingTypeEnum.Walking;
                      break;
                  case "Bicycle":
                      retval = TravelingTypeEnum.Bicycle;
                      break;
                  case "DrivingAvoidHighways":
                      retval = TravelingTypeEnum.DrivingAvoidHighways;
                      break;
                  case "DrivingUseHighways":
                      retval = TravelingTypeEnum.DrivingUseHighways;
                      break;
                  default:
                      retval = TravelingTypeEnum.DrivingUseHighways;
                      break;

              };
              return retval;
          }
          /// <summary>
          /// Loads the default standard settings
          /// </summary>
          public void Load(string fileName)
          {
              try
              {
                  XmlDocument xmlDoc = new XmlDocument();
                  // With no resolver, the document loads without fetching external resources such
                  // as a DTD.
                  xmlDoc.XmlResolver = null;
                  xmlDoc.Load(fileName);
                  XmlElement trackEl = xmlDoc.DocumentElement;
                  if (trackEl.HasAttribute("autoReroute"))
                  {
                      string autoReroute = trackEl.GetAttribute("autoReroute");
                      this.autoReroute = Boolean.Parse(autoReroute);
                  }
                  if (trackEl.HasAttribute("voiceOn"))
                  {
                      string voiceOn = trackEl.GetAttribute("voiceOn");
                      GpsMapFileManager.Instance.VoiceOn = Boolean.Parse(voiceOn);
                  }
                  if (trackEl.HasAttribute("enabled"))
                  {
                      string enabled = trackEl.GetAttribute("enabled");
                      this.enabled = Boolean.Parse(enabled);
                  }
                  if (trackEl.HasAttribute("autoZoom"))
                      GpsMapLoader.Instance.AutoZoom = Int32.Parse(trackEl.GetAttribute("autoZoom"));
                  if (trackEl.HasAttribute("travelType"))
                  {
                      string travelType = trackEl.GetAttribute("travelType");
                      this.travelingType = GetTravelTypeFromString(travelType);
                  }
                  if (trackEl.HasAttribute("routingProvider"))
                  {
                      string routingProvider = trackEl.GetAttribute("routingProvider");
                      // Unrecognised provider text falls back to Google.
                      switch (routingProvider)
                      {
                          case "Cloudmade":
                              this.RoutingProvider = RoutingProvidersEnum.Cloudmade;
                              break;
                          case "Google":
                          default:
                              this.RoutingProvider = RoutingProvidersEnum.Google;
                              break;
                      };

                  }
                  if (trackEl.HasAttribute("mapType"))
                  {
                      string mapType = trackEl.GetAttribute("mapType");
                      switch (mapType)
                      {
                          // Each text maps to a map type, and any unrecognised text falls back to
                          // GoogleMap. The text "GoogleSatelliteAndLabels" selects GoogleHybrid.
                          case "GoogleLabels":
                              GpsMapFileManager.Instance.MapType = GMapType.GoogleLabels;
                              break;
                          case "GoogleSatellite":
                              GpsMapFileManager.Instance.MapType = GMapType.GoogleSatellite;
                              break;
                          case "GoogleSatelliteAndLabels":
                              GpsMapFileManager.Instance.MapType = GMapType.GoogleHybrid;
                              break;
                          case "GoogleTerrain":
                              GpsMapFileManager.Instance.MapType = GMapType.GoogleTerrain;
                              break;
                          case "MicrosoftHybrid":
                              GpsMapFileManager.Instance.MapType = GMapType.MicrosoftHybrid;
                              break;
                          case "MicrosoftMap":
                              GpsMapFileManager.Instance.MapType = GMapType.MicrosoftMap;
                              break;
                          case "MicrosoftSatellite":
                              GpsMapFileManager.Instance.MapType = GMapType.MicrosoftSatellite;
                              break;
                          case "OpenMap":
                              GpsMapFileManager.Instance.MapType = GMapType.OpenMap;
                              break;
                          case "GoogleMap":
                          default:
                              GpsMapFileManager.Instance.MapType = GMapType.GoogleMap;
                              break;

                      };
                  }
                  if (trackEl.HasAttribute("routeName"))
                  {
                      string routeName = trackEl.GetAttribute("routeName");
                      this.routeName = routeName;
                  }
                  if (trackEl.HasAttribute("routeOrigLat"))
                  {
                      string routeOrigLat = trackEl.GetAttribute("routeOrigLat");
                      this.routeOrigLat = routeOrigLat;
                  }
                  if (trackEl.HasAttribute("routeOrigLng"))
                  {
                      string routeOrigLng = trackEl.GetAttribute("routeOrigLng");
                      this.routeOrigLng = routeOrigLng;
                  }
                  if (trackEl.HasAttribute("routeDestLat"))
                  {
                      string routeDestLat = trackEl.GetAttribute("routeDestLat");
                      this.routeDestLat = routeDestLat;
                  }
                  if (trackEl.HasAttribute("routeDestLng"))
                  {
                      string routeDestLng = trackEl.GetAttribute("routeDestLng");
                      this.routeDestLng = routeDestLng;
                  }
                  if (trackEl.HasAttribute("routeTravelType"))
                  {
                      string routeTravelType = trackEl.GetAttribute("routeTravelType");
                      this.routeTravelType = routeTravelType;
                  }
                  if (trackEl.HasAttribute("routeType"))
                  {
                      string routeType = trackEl.GetAttribute("routeType");
                      this.routeType = routeType;
                  }
                  if (trackEl.HasAttribute("routeUrl"))
                  {
                      string routeUrl = trackEl.GetAttribute("routeUrl");
                      this.routeUrl = routeUrl;
                  }
                  if (trackEl.HasAttribute("routeDiscrUrl"))
                  {
                      string routeDiscrUrl = trackEl.GetAttribute("routeDiscrUrl");
                      this.routeDiscrUrl = routeDiscrUrl;
                  }

                  // Only the Routes child is read; a Track child is accepted but ignored, and
                  // other names are skipped.
                  for (int i = 0; i < trackEl.ChildNodes.Count; i++)
                  {
                      XmlNode childNode = trackEl.ChildNodes[i];
                      switch (childNode.Name.ToString())
                      {
                          case "Track":
                              break;
                          case "Routes":
                              // The saved list replaces the current route legs instead of adding
                              // to them.
                              this.routes.Clear();
                              for (int j = 0; j < childNode.ChildNodes.Count; j++)
                              {
                                  try
                                  {
                                      // A Route element missing any attribute makes GetNamedItem
                                      // return null. The exception is caught here, so only that
                                      // entry is skipped and the rest still load.
                                      XmlNode recordNode = childNode.ChildNodes[j];
                                      routeName = recordNode.Attributes.GetNamedItem("routeName").Value;
                                      routeOrigLat = recordNode.Attributes.GetNamedItem("routeOrigLat").Value;
                                      routeOrigLng = recordNode.Attributes.GetNamedItem("routeOrigLng").Value;
                                      routeDestLat = recordNode.Attributes.GetNamedItem("routeDestLat").Value;
                                      routeDestLng = recordNode.Attributes.GetNamedItem("routeDestLng").Value;
                                      routeTravelType = recordNode.Attributes.GetNamedItem("routeTravelType").Value;
                                      this.routes.Add(new Route(routeName, routeOrigLat, routeOrigLng, routeDestLat, routeDestLng, routeTravelType));
                                   }
                                  catch
                                  {
                                  }
                              }
                              break;
                      }

                  }
              }
              catch (Exception err)
              {
                  MessageBox.Show(err.Message, "TalbeTo.GpsAssembly.GpsTracker.Load",
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Warning,
                      MessageBoxDefaultButton.Button1);
              }
          }
          #endregion

          /// <summary>
          /// One segment in cell-relative coordinates produced by ReturnXyPointArray, running from
          /// x1, y1 (the current point) to x2, y2 (the previous drawn point).
          /// </summary>
          public class Line
          {
              public int x1;
              public int y1;
              public int x2;
              public int y2;
              public Line()
              {
              }
          };

          /// <summary>
          /// A list of Line objects for one map cell, with a typed indexer.
          /// </summary>
          public class LineArrayList : ArrayList
          {
              /// <summary>
              /// Like the tracker's own indexer, an out-of-range index returns the first line, and
              /// an empty list returns a new line with all coordinates 0.
              /// </summary>
              public Line this[int index]
              {
                  get
                  {
                      Line line = null;
                      if (index >= 0 && index < base.Count)
                          line = (Line)base[index];
                      else if (base.Count > 0)
                          line = (Line)base[0];
                      else
                          line = new Line();
                      return line;
                  }				/* get */
              }	/* this */
          };

          /// <summary>
          /// One route leg as stored in routes and in the saved file, with every value kept as text
          /// in the same invariant-culture form that CreateNewTrackBetweenOrigAndDest writes.
          /// </summary>
          public class Route
          {
              public Route(string routeName, string routeOrigLat, string routeOrigLng, string routeDestLat, string routeDestLng, string routeTravelType)
              {
                  RouteName = routeName;
                  RouteOrigLat = routeOrigLat;
                  RouteOrigLng = routeOrigLng;
                  RouteDestLat = routeDestLat;
                  RouteDestLng = routeDestLng;
                  RouteTravelType = routeTravelType;

              }

              public string RouteName { get; set; }

              public string RouteOrigLat { get; set; }
              public string RouteOrigLng { get; set; }
              public string RouteDestLat { get; set; }
              public string RouteDestLng { get; set; }
              public string RouteTravelType { get; set; }


          }
      }
}
