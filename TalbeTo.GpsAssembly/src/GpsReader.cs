/*
 * Turns GPS fixes, from a device or from a recorded track, into position and status events for the
 * rest of the program. Device callbacks store the latest position or device state and then call
 * Invoke on a hidden form, so UpdateData runs on the thread that created the reader. UpdateData
 * builds a status text, works out and smooths a heading, and raises NotifyGpsPosition and
 * NotifyGpsStatus, each on its own time gate. In simulation a Windows Forms timer walks the points
 * of GpsTracker, interpolates between neighbouring points and feeds the result through the same
 * location path.
 */
using System;
using System.Resources;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

using TalbeTo.GMapCF;

using TalbeTo.Utils;
using TalbeTo.GpsAssembly;

namespace TalbeTo.GpsAssembly
{
	/// <summary>
	/// Summary description for GPSReader.
	/// </summary>
	public class GpsReader
	{
		/// <summary>
		/// Raised with the current position, the speed in km/h and the smoothed heading in degrees.
		/// </summary>
		public delegate void GpsUpdatePositionDelegate(object sender, double longitude, double latitude, float speed, float direction);
		public event GpsUpdatePositionDelegate NotifyGpsPosition;
		/// <summary>
		/// Raised with the status text, whether the fix counts as good, and the position (null
		/// before any fix and in simulation).
		/// </summary>
		public delegate void GpsUpdateStatusDelegate(object sender, string status, bool gpsSignalOk, GpsPosition gpsInfo);

		public event GpsUpdateStatusDelegate NotifyGpsStatus;

		/// <summary>
		/// Stores the fix and hands processing to UpdateData on the form's thread; any failure in
		/// Invoke is swallowed.
		/// </summary>
		protected void gps_LocationChanged(object sender, LocationChangedEventArgs args)
		{
			try
			{
				position = args.Position;
				form.Invoke(updateDataHandler);
			}
			catch {}
		}

		protected void gps_DeviceStateChanged(object sender, DeviceStateChangedEventArgs args)
		{
			try
			{
				device = args.DeviceState;
				form.Invoke(updateDataHandler);
			}
			catch {}
		}

		/// <summary>
		/// Defaults to false, so UpdateData does nothing until a caller sets it to true.
		/// </summary>
		public bool	Enabled
		{
			get;set;
		}

		protected void UpdateData(object sender, EventArgs args)
		{
			if (Enabled)
			{
				string	status = "No valid GPS signal. Please wait ...";
				try
				{
					// Outside simulation the device must be open; otherwise no events are raised
					// at all.
					if (gps != null && gps.Opened || simulation)
					{
						status = "No valid GPS signal. Please wait ...";
						if (simulation)
							status = "Simulation GPS\n";
						else if (device != null)
							status = device.FriendlyName + " " + device.ServiceState + ", " + device.DeviceState  + "\n";

						// A latitude or longitude of exactly 0 counts as no fix, so the position
						// text and NotifyGpsPosition are both skipped.
						if (position != null && position.Latitude != 0 && position.Longitude != 0)
						{
							// position.LatitudeValid is set to false in some rare occassions
							if (position.LatitudeValid || simulation)
								status += "Latitude:  " + Math.Round(position.LatitudeDouble, 3) + "  ";

							if (position.LongitudeValid || simulation)
								status += "Longitude: " + Math.Round(position.LongitudeDouble, 3) + "\n";
							if ((position.LatitudeValid && position.LongitudeValid) || simulation)
							{
								if (mapLoader != null)
								{
									if (mapLoader.GotoCurPosition)
									{
										if ((NotifyGpsPosition != null))
										{
											// The throttle compares against the time of the last
											// position sent, not the last fix received.
											TimeSpan	diffSpeed = DateTime.UtcNow.Subtract(lastGpsPositionUpdate);
											// At most one position a second. Simulation bypasses
											// the throttle entirely.
											if (diffSpeed.TotalSeconds >= 1 || simulation)
											{
												try
												{
													// Moves of 0.00005 degrees or less on both axes keep
													// the previous heading, so jitter while standing
													// still doesn't turn the heading.
													if (Math.Abs(position.LongitudeDouble - prevLongitude) > 0.00005 ||
														Math.Abs(position.LatitudeDouble - prevLatitude) > 0.00005)
													{
														// calc cur angle
														if (Math.Abs(prevLatitude - position.LatitudeDouble) > 0)
														{
															// For example, with latitude and longitude each
															// 0.001 higher than before, atan(0.001 / -0.001) is
															// -45 degrees, and the longitude did not drop while
															// the latitude rose, so 180 is added to give 135.
															angle = Math.Atan((position.LongitudeDouble - prevLongitude)/
																			  (prevLatitude - position.LatitudeDouble))*180.0/Math.PI;
															if (position.LongitudeDouble < prevLongitude)
															{
																if (position.LatitudeDouble <= prevLatitude)
																	angle += 360;
																else
																	angle += 180;
															}
															else
															{
																if (position.LatitudeDouble > prevLatitude)
																	angle += 180;
															}
															if (angle < 0)
																angle++;
															prevAngle = angle;

															// The reference point moves only when a new heading
															// was computed, so small steps add up until they
															// pass the threshold.
															prevLatitude = position.LatitudeDouble;
															prevLongitude = position.LongitudeDouble;
														}
														else
														{
															angle = prevAngle;
														}
													}
													else
														angle = prevAngle;

													// Headings are averaged only while moving faster
													// than 1 km/h; below that the queue keeps older
													// values. The queue holds at most 6 values after
													// this step (5 after trimming), e.g. 10, 20, 30
													// averages to 20. Each value is taken within 180
													// degrees of the first, so 350 and 10 average to 0,
													// not 180.
													if (position.SpeedKmh > 1.0f)
														angleQueue.Enqueue(angle);

													Object[]	vals = angleQueue.ToArray();
													double		sum = 0;
													for (int i = 0; i < vals.Length; i++)
														sum += (double)vals[i] + Math.Round(((double)vals[0] - (double)vals[i])/360.0)*360.0;

													// With an empty queue the heading just computed is
													// passed on.
													if (vals.Length > 0)
														angle = (sum/vals.Length + 360.0) % 360.0;
													// Trimming after averaging leaves at most 5 headings
													// for the next fix.
													if (angleQueue.Count > 5)
														angleQueue.Dequeue();
												}
												catch {}

												try
												{
													NotifyGpsPosition(this, position.LongitudeDouble,
																		 position.LatitudeDouble,
																		 position.SpeedKmh, (float)angle);
												}
												catch {}
												// Set even when a subscriber throws, because the
												// handler call has its own catch.
												lastGpsPositionUpdate = DateTime.UtcNow;
											}
										}
									}
								}
							}

							if (position.SpeedValid)
								status += "Speed:     " + Math.Round(position.SpeedKmh, 1) + "  ";

							if (simulation)
								status += "Speed:     " + Math.Round(position.SpeedKmh, 1) + "  ";

							if (position.SeaLevelAltitudeValid)
								status += "Altitude:  " + Math.Round(position.SeaLevelAltitude, 1) + "\n";

							if (simulation)
								status += "Altitude:  " + Math.Round(123.45, 1) + "\n";

							if (simulation)
								status += "Time:      " + DateTime.Now.ToString("hh:mm") + "\n";
							else if (position.TimeValid)
							{
								// Kept for LastGpsTime, in UTC as the device reports it; only the
								// display is converted to local time.
								lastGpsTime = position.Time;
								status += "Time:      " + position.Time.ToLocalTime().ToString("hh:mm") + "\n";
							}

							if (simulation)
								status += "Satellite: (3/12)\n";
							else if (position.SatellitesInSolutionValid && position.SatellitesInViewValid && position.SatelliteCountValid)
								status += "Satellite: " + (position.GetSatellitesInSolution()).Length + "/" +
															   (position.GetSatellitesInView()).Length + "/" +
															   position.SatelliteCount + "\n";
						}

						// Outside simulation, status events come only when the Seconds part of the
						// time since the last one is above 2; in simulation a good status is
						// raised on every call.
						if (NotifyGpsStatus != null)
						{
							if (position == null)
							{
								TimeSpan	diffStatus = DateTime.UtcNow.Subtract(lastGpsStatusUpdate);
								if (diffStatus.Seconds > 2)
								{
									try
									{
										NotifyGpsStatus(this, status, false, null);
									}
									catch {}
									lastGpsStatusUpdate = DateTime.UtcNow;
								}
							}
							else if (position.Latitude != 0 && position.Longitude != 0)
							{
								if (simulation)
								{
									try
									{
										NotifyGpsStatus(this, status, true, null);
									}
									catch {}
								}
								else
								{
									// Fewer than 3 satellites always reports the fix as not good,
									// whatever the valid flags say.
									if (position.SatelliteCount >= 3)
									{
										TimeSpan	diffStatus = DateTime.UtcNow.Subtract(lastGpsStatusUpdate);
										if (diffStatus.Seconds > 2)
										{
											try
											{
												NotifyGpsStatus(this, status, position.LatitudeValid && position.LongitudeValid, position);
											}
											catch {}
											lastGpsStatusUpdate = DateTime.UtcNow;
										}
									}
									else
									{
										TimeSpan	diffStatus = DateTime.UtcNow.Subtract(lastGpsStatusUpdate);
										if (diffStatus.Seconds > 2)
										{
											try
											{
												NotifyGpsStatus(this, status, false, position);
											}
											catch {}
											lastGpsStatusUpdate = DateTime.UtcNow;
										}
									}
								}
							}
							else
							{
								// Reached when a position exists but has a zero latitude or
								// longitude.
								TimeSpan	diffStatus = DateTime.UtcNow.Subtract(lastGpsStatusUpdate);
								if (diffStatus.Seconds > 2)
								{
									try
									{
										NotifyGpsStatus(this, status, false, position);
									}
									catch {}
									lastGpsStatusUpdate = DateTime.UtcNow;
								}
							}
						}
					}
				}
				catch (Exception	e)
				{
					// The error is sent as a status text; if no handler is attached, the call
					// fails and the inner catch absorbs it.
					string	txt = "Error in GpsReader.UpdateData\r\n" + e.Message;
					try
					{
						NotifyGpsStatus(this, txt, false, position);
					}
					catch {}
				}
			}
		}

		private Gps						gps = new Gps();
		/// <summary>
		/// Never shown; it exists only for its window handle, which Invoke needs to reach the UI
		/// thread.
		/// </summary>
		private Form					form = new Form();
		private EventHandler			updateDataHandler;
		DateTime						lastGpsStatusUpdate = DateTime.UtcNow;
		DateTime						lastGpsPositionUpdate = DateTime.UtcNow;
		DateTime						lastGpsTime = DateTime.Now;
		/// <summary>
		/// Holds the recent headings, as boxed doubles, that UpdateData averages.
		/// </summary>
		Queue							angleQueue = new Queue();
		private GpsDeviceState			device;
		private GpsPosition				position;

		private double					angle;
		private	static GpsReader		gpsReader;
		private bool					simulation = false;
		System.Windows.Forms.Timer		timer;
		GpsMapLoader					mapLoader;
		/// <summary>
		/// Last point from which a heading was computed, compared with each new fix.
		/// </summary>
		double							prevLongitude;
		double							prevLatitude;
		double							prevAngle;
		/// <summary>
		/// Index of the next track point in GpsTracker during simulation.
		/// </summary>
		int								trackLineNr;
		/// <summary>
		/// Interpolation step between prevP and the current track point, from 0 up to stepperMax
		/// minus 1.
		/// </summary>
		int								stepper;
		GpsPosition						simulatedPosition = new GpsPosition();
		/// <summary>
		/// Track point the simulation is moving away from; null at the start and after the track
		/// wraps around.
		/// </summary>
		GpsManager.GpsInfoBase			prevP;

		private GpsReader()
		{
			updateDataHandler = new EventHandler(UpdateData);
			// Invoke needs the hidden form's window; it is made here, on the (UI) thread that first
			// asks for the reader.
			IntPtr formHandle = form.Handle;
			gps.DeviceStateChanged += new DeviceStateChangedEventHandler(gps_DeviceStateChanged);
			gps.LocationChanged += new LocationChangedEventHandler(gps_LocationChanged);
			mapLoader = GpsMapLoader.Instance;
		}

		/// <summary>
		/// Created lazily on first use; there is only one reader for the program.
		/// </summary>
		public	static GpsReader Instance
		{
			get
			{
				if (gpsReader == null)
				{
					gpsReader = new GpsReader();
				}
				return gpsReader;
			}
		}

		public	Gps	GpsDevice
		{
			get
			{
				return gps;
			}
		}

		/// <summary>
		/// An index at or past the track's point count starts over at 0.
		/// </summary>
		public	void	ResetSimulationToStartPoint(int index)
		{
			if (index < GpsTracker.Instance.Count)
				trackLineNr = index;
			else
				trackLineNr = 0;
		}

		public	void	ResetSimulationToStartPoint()
		{
			ResetSimulationToStartPoint(0);
		}

		public bool Simulation
		{
			get
			{
				return simulation;
			}
			// Turning simulation on starts a 100 ms timer once; turning it off stops and drops the
			// timer, so the next start makes a new one.
			set
			{
				simulation = value;
				if (simulation)
				{
					if (timer == null)
					{
						timer = new System.Windows.Forms.Timer();
						timer.Tick += new EventHandler(TimerTickHandler);
						timer.Interval = 100;
						timer.Enabled = true;
					}
				}
				else
				{
					if (timer != null)
					{
						timer.Enabled = false;
						timer = null;
					}
				}

				// Device updates are turned off while simulating, so the device and the timer
				// don't both write the position.
				gps.GpsUpdateNotificationsEnabled = !simulation;
			}
		}

		public	DateTime LastGpsTime
		{
			get
			{
				return lastGpsTime;
			}
		}

		/// <summary>
		/// The timer stays off while the tick runs and is turned on again at the end, so a slow
		/// tick can't overlap the next one.
		/// </summary>
		public void TimerTickHandler(object sender, EventArgs e)
		{
			timer.Enabled = false;
			if (GpsMapLoader.Instance.GotoCurPosition)
			{
				if (GpsTracker.Instance.Count > 1)
				{
					if (trackLineNr >= GpsTracker.Instance.Count)
						trackLineNr = GpsTracker.Instance.Count - 1;

					GpsManager.GpsInfoBase	p = GpsTracker.Instance[trackLineNr];

					// On the first tick speed and heading start at zero, and prevP becomes p, so
					// the walk begins at that point.
					if (prevP == null)
					{
						simulatedPosition.SpeedKmh = 0.0f;
						simulatedPosition.Heading = 0.0f;
					}
					else
					{
						double	dist = GpsUtils.CalcDistance(p.Longitude, p.Latitude, prevP.Longitude, prevP.Latitude);
						// For example, a distance of 1000 at Depth 1 gives 1000/500*3600/2 = 3600,
						// and dividing by 1.5 gives 2400 before weighting and smoothing.
						double	nwSpeed = Math.Abs((dist/500.0)*3600.0/(mapLoader.Depth+1));
						nwSpeed /= 1.5;		// 4-way grid != square

						double	nwDir = simulatedPosition.Heading;
						// If the latitudes are equal, the old heading is kept, but the quadrant
						// offsets below are still added to it.
						if (Math.Abs(prevP.Latitude - p.Latitude) > 0)
						{
							nwDir = Math.Atan((p.Longitude - prevP.Longitude)/(prevP.Latitude - p.Latitude))*180.0/Math.PI;
						}
						if (p.Longitude < prevP.Longitude)
						{
							if (p.Latitude <= prevP.Latitude)
								nwDir = nwDir + 360;
							else
								nwDir = nwDir + 180;
						}
						else
						{
							if (p.Latitude > prevP.Latitude)
								nwDir = nwDir + 180;
						}

						float	curSpeed = simulatedPosition.SpeedKmh;
						float	curDir = simulatedPosition.Heading;

						// The speed is scaled down by how far the heading turns: a 180 degree
						// change gives a weight of 0.5, no change gives 1.
						double	weight = Math.Abs(1-Math.Abs((curDir - nwDir)/360.0));
						nwSpeed *= weight;

						// Each tick moves a tenth of the way to the target, for example from 0
						// toward 100 gives 10.
						nwSpeed = (9*curSpeed + (float)nwSpeed)/10.0f;
						simulatedPosition.SpeedKmh = (float)nwSpeed;
						if (simulatedPosition.SpeedKmh > 200.0f)
							simulatedPosition.SpeedKmh = 200.0f;
						simulatedPosition.Heading = (float)nwDir;
					}
					if (prevP == null)
						prevP = p;

					int					stepperMax;
					int					skip;

					// At low depths a track segment is split into many steps; from depth 6 on
					// every step is a whole segment and track points are skipped instead.
					switch (mapLoader.DepthUsed)
					{
						case 0:
						stepperMax = 20;
						skip = 1;
						break;
						case 1:
						stepperMax = 15;
						skip = 1;
						break;
						case 2:
						stepperMax = 8;
						skip = 1;
						break;
						case 3:
						stepperMax = 4;
						skip = 1;
						break;
						case 4:
						stepperMax = 2;
						skip = 1;
						break;
						case 5:
						stepperMax = 1;
						skip = 1;
						break;
						case 6:
						stepperMax = 1;
						skip = 2;
						break;
						case 7:
						stepperMax = 1;
						skip = 4;
						break;
						case 8:
						stepperMax = 1;
						skip = 6;
						break;
						case 9:
						stepperMax = 1;
						skip = 7;
						break;
						case 10:
						stepperMax = 1;
						skip = 9;
						break;
						case 11:
						stepperMax = 1;
						skip = 10;
						break;
						case 12:
						stepperMax = 1;
						skip = 12;
						break;
						default:
						stepperMax = 1;
						skip = 14;
						break;
					}
					// With stepperMax 4, successive ticks place the point 0, 1/4, 1/2 and 3/4 of
					// the way from prevP to p; at 100 ms a tick, depth 0 takes 2 seconds per
					// segment.
					simulatedPosition.LongitudeDouble = ((stepper * p.Longitude  +
											(stepperMax-stepper) * prevP.Longitude)/stepperMax);
					simulatedPosition.LatitudeDouble = ((stepper * p.Latitude +
											(stepperMax-stepper) * prevP.Latitude)/stepperMax);
					++stepper;
					// When a segment is finished, p becomes the start of the next one and the
					// index moves on by skip points.
					if (stepper >= stepperMax)
					{
						prevP = p;
						stepper = 0;
						trackLineNr += skip;
					}

					// After the last point the walk starts again from the first, after a
					// one-second pause and with speed and heading reset.
					if (trackLineNr >= GpsTracker.Instance.Count)
					{
						trackLineNr = 0;
						timer.Interval = 1000;
						prevP = null;
						simulatedPosition = new GpsPosition();
					}
					else
						timer.Interval = 100;
				}

				// Runs even when the track has fewer than two points, which resends the unchanged
				// simulated position.
				gps_LocationChanged(this, new LocationChangedEventArgs(simulatedPosition));
			}
			timer.Enabled = true;
		}
	} // end of class GPSReader
} // end of namespace
