/*
 * Draws the map screen of a GPS navigation form and keeps its turn-by-turn text current. PaintMap
 * is the main entry. It starts the background off-route checker once, refreshes the route text at
 * most once a second on the UI thread, and can rebuild an off-screen bitmap from 256-pixel tiles,
 * grid lines, tracks and points. JoinAndPaintMap then stretches part of that bitmap into a shadow
 * DC, draws the scale, position and button icons over it, and copies the finished frame to the
 * control in one blit. UpdateRouteDiscription cleans the tracker's route text for display and
 * speech and sets navigationDirection. uxPictureMap_MouseMove reuses the same bitmap to show
 * panning while the stylus drags.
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
		/// <summary>
		/// Runs on the UI thread because it shows, hides and resizes controls; PaintMap marshals it
		/// with Invoke when needed. It fills distanceText, speakStep, previousDescriptionIndex,
		/// lastNavigationText and navigationDirection, and those fields carry over between calls.
		/// </summary>
		private void UpdateRouteDiscription()
		{
			// A tracker with no points means no route, so the else branch at the end hides the
			// panel.
			if(GpsTracker.Instance.Count > 0) //route in use
			{
				distanceToNextRouteChange = 0;
				// Returns the route text for the current map position and writes the distance to
				// the next route change into the out field. The raw text can hold HTML-like markup
				// and a tab between a distance part and the instruction.
				string des = GpsTracker.Instance.GetDiscriptionForPosition(mapLoader.Longitude, mapLoader.Latitude, out distanceToNextRouteChange);
				// A null text means no instruction applies here. The distance is reset, the panel
				// is hidden when the quick info menu is showing, and the arrow is cleared.
				if(des == null)
				{
					distanceToNextRouteChange = 0;
					if(uxQuickInfoMenu.Visible)
					{
						uxRouteDescribtionPanel.Visible = false;
						uxRouteDescribtionPanel.SendToBack();
					}
					navigationDirection = NavigationEnum.None;
					return;
				}
				// A lowercase copy of the raw text is kept because des is stripped further down.
				// The direction match at the end needs the original wording, such as "turn left".
				string lowDes = des.ToLower();
				// Stays the full raw text unless a tab is found later, so a text without a tab is
				// shown whole.
				string navDes = des;
				if(uxQuickInfoMenu.Visible)
				{
					uxRouteDescribtionPanel.BringToFront();
					uxRouteDescribtionPanel.Visible = true;
					uxRouteDescriptionTextBox.Visible = true;
				}
				//****  calculate distan-to-go-text ***
				if(distanceToNextRouteChange > 2000)
				{
					// Gives whole kilometres, for example 3400 becomes 3 km. For distances up to
					// 5000 the else branch below overwrites distanceText, so this km text only
					// lasts beyond 5000.
					double dist = distanceToNextRouteChange/1000;
					dist = Math.Round(dist,0);
					distanceText = dist.ToString() + " km";
				} //if
				// Beyond 5000 m the panel is shrunk to 1x1 and hidden, unless the reroute picture
				// is showing. Its size is restored when it comes back into range.
				if(distanceToNextRouteChange > 5000) //navigation is to far away
				{
					if(!ReroutePictureBoxVisible)
					{
						// The panel is shrunk as well as hidden, and the else branch restores its
						// width and height.
						uxRouteDescribtionPanel.Height = 1;
						uxRouteDescribtionPanel.Width = 1;
						uxRouteDescribtionPanel.Visible = false;
						uxRouteDescriptionTextBox.Visible = false;

						uxRouteDescribtionPanel.SendToBack();
					}
				}
				else
				{
					uxRouteDescribtionPanel.Visible = true;
					uxRouteDescribtionPanel.BringToFront();

					//***** extract distance and route description
					int i = des.IndexOf("\t");
					// Only a tab at index 1 or later counts, so a text that starts with a tab
					// gives an empty distance.
					if(i >= 1)
					{
						distanceText = des.Substring(0,i);
					}
					else
						distanceText = "";

					// The panel is sized to the full form width and to the text box height, which
					// may have been set by the line-count resize below.
					uxRouteDescribtionPanel.Width = GpsInfoWidth;
					uxRouteDescribtionPanel.Height = uxRouteDescriptionTextBox.Height;

					// Removes short tags of one to three characters between angle brackets, such
					// as <b>, </b> or <br>, before the general loop handles longer tags.
					des = System.Text.RegularExpressions.Regex.Replace(des, "<.{1,3}>", "");

					//floowing also extracts the <b>toto</b>
					try
					{
						// Cuts every remaining '<' through the next '>'. For "a<div x>b", i1 is 1
						// and the '>' lies 6 characters further on, giving "ab". If no '>'
						// follows, or it is the last character, everything from '<' onward is
						// dropped. The catch discards any exception and keeps whatever des held at
						// that point.
						int i1, i2, i3;
						i1 = des.IndexOf('<');
						while (i1 >= 0)
						{
							string a,b;
							a = des.Substring(0, i1);
							b = "";
							i2 = des.Substring(i1).IndexOf('>');
							if (i2 >= 0  &&  i2+i1+1 < des.Length)
							{
								b = des.Substring(i1 + i2 + 1);
							}
							des = a + b;
							i1 = des.IndexOf('<');
						}
						// Slashes become spaces, so closing-tag leftovers and road names joined by
						// '/' read as separate words.
						des = des.Replace("/", " ");

					}
					catch{}

					// Speech is only considered when the cleaned text differs from what the text
					// box shows.
					if(des != uxRouteDescriptionTextBox.Text)
					{

						//:::::::::::::: decide when to speak ::::::::::::::::::
						// find if we are at next turn
						if(previousDescriptionIndex != GpsTracker.Instance.DescriptionIndex)
						{
							// When a new instruction index appears, the first band the distance
							// falls in picks the starting step: under 300 gives 4, under 650 gives
							// 3, under 1200 gives 2, under 2750 gives 1. The index is only stored
							// inside 2750, so a change seen farther away is checked again on later
							// calls, with speakStep 5 meaning silent.
							if(distanceToNextRouteChange < 300.0)
							{
								speakStep = 4;
								previousDescriptionIndex = GpsTracker.Instance.DescriptionIndex;
							}
							else if(distanceToNextRouteChange < 650.0)
							{
								speakStep = 3;
								previousDescriptionIndex = GpsTracker.Instance.DescriptionIndex;
							}
							else if(distanceToNextRouteChange < 1200.0)
							{
								speakStep = 2;
								previousDescriptionIndex = GpsTracker.Instance.DescriptionIndex;
							}
							else if(distanceToNextRouteChange < 2750.0)
							{
								speakStep = 1;
								previousDescriptionIndex = GpsTracker.Instance.DescriptionIndex;
							}
							else
							{
								speakStep = 5;
							}
						}


						// Each step speaks once, when the distance is under its threshold, and
						// then moves to the next band. A new index seen at 1000 gets step 2,
						// speaks at once and becomes 3. It speaks again under 650, once more under
						// 300, and then stays silent at step 5 until the index changes.
						bool willsay = false;
						switch(speakStep)
						{
							case 1:
								if(distanceToNextRouteChange < 2750.0)
								{
									willsay = true;
									speakStep = 2;
								}
								break;
							case 2:
								if(distanceToNextRouteChange < 1200.0)
								{
									willsay = true;
									speakStep = 3;
								}
								break;
							case 3:
								if(distanceToNextRouteChange < 650.0)
								{
									willsay = true;
									speakStep = 4;
								}
								break;
							case 4:
								if(distanceToNextRouteChange < 300.0)
								{
									willsay = true;
									speakStep = 5;
								}
								break;
							default:
								willsay = false;
								break;		
						} // switch

						// Even with voice off, speakStep still advances, so turning voice on later
						// does not replay bands that have passed.
						willsay &= GpsMapFileManager.Instance.VoiceOn; // don't say if voice is Off
						if(willsay)
						{
							// Speaks the cleaned text, which still includes the distance part
							// before the tab, using the sounds folder under the maps path. The
							// distance is passed along as well.
							Sound.TextToSpeach(des, FileSystem.MapsPath+"sounds\\", distanceToNextRouteChange);
						} // if we are to say
						//:::::::::::::: end of decide when to speak ::::::::::::::::::

					} //if text changed
				}


				//now extract the instructions for the text after the '\t'
				int j = des.IndexOf("\t");
				// Takes only the instruction after the first tab. When the distance is over 5000
				// des was never cleaned, so this part can still hold markup.
				if(j >= 1)
					navDes = des.Substring(j+1);

				// The rewrite, resize and direction work below only runs when the instruction text
				// changes, not on every one-second update.
				if(!navDes.Equals(lastNavigationText))
				{
					lastNavigationText = navDes;

					//******** alter navigation text ********
					navDes = navDes.Replace("<b>","");
					// The replacements are case-sensitive and run in order. Longer phrases come
					// first, such as "Slight right to" before "Slight right" and "Turn right at"
					// before "Turn right". Otherwise the shorter match would leave a stray "to" or
					// "at".
					navDes = navDes.Replace("</b>","");
					navDes = navDes.Replace("<wbr/>","");
					navDes = navDes.Replace("<wbr>","");
					navDes = navDes.Replace("</wbr>", "");
					navDes = navDes.Replace("</div>","");
					navDes = navDes.Replace("<div","");

					// These leftovers of div tags with a class attribute are removed after "<div"
					// itself is gone.
					navDes = navDes.Replace("class=\"google_note\">","");
					navDes = navDes.Replace("&nbsp;","");
					navDes = navDes.Replace("class=\"google_impnote\">","");
					navDes = navDes.Replace("\">","");

					// Removes verbs and compass words so that mostly the road or exit name is
					// left. The turn itself is shown by the navigationDirection arrow.
					navDes = navDes.Replace("Head","");
					navDes = navDes.Replace("north","");
					navDes = navDes.Replace("south","");
					navDes = navDes.Replace("west","");
					navDes = navDes.Replace("east","");
					navDes = navDes.Replace("Continue","");
					navDes = navDes.Replace("Merge onto","");
					navDes = navDes.Replace("Take the exit onto","");
					navDes = navDes.Replace("Take the exit toward","");
					navDes = navDes.Replace("Take exit","Exit");

					navDes = navDes.Replace("Slight right to","");
					navDes = navDes.Replace("Slight left to", "");
					navDes = navDes.Replace("Slight right", "");
					navDes = navDes.Replace("Slight left","");

					navDes = navDes.Replace("Turn right at","");
					navDes = navDes.Replace("Turn left at","");
					navDes = navDes.Replace("Turn right to","");
					navDes = navDes.Replace("Turn left to","");
					navDes = navDes.Replace("Turn right","");
					navDes = navDes.Replace("Turn left","");

					// Linking words are replaced with single spaces rather than removed, so
					// neighbouring words stay apart. Trim then removes the outer spaces.
					navDes = navDes.Replace("onto "," ");
					navDes = navDes.Replace(" to "," ");
					navDes = navDes.Replace(" at "," ");
					navDes = navDes.Replace(" on "," ");
					//******** end of alter navigation text ********


					uxRouteDescriptionTextBox.Text = navDes.Trim();

					// If nothing is left after the rewrite, the panel is hidden.
					if(uxRouteDescriptionTextBox.Text.Length == 0)
					{
						uxRouteDescribtionPanel.Visible = false;
					}

					if(uxRouteDescriptionTextBox.Visible)
					{
						//resize height of panel and text
						uxRouteDescriptionTextBox.Capture = true;
						// Setting Capture makes the text box the capture window, so GetCapture
						// returns its native handle. Capture is then released right away.
						IntPtr hWnd = WindowsAPIs.GetCapture();
						uxRouteDescriptionTextBox.Capture = false;

						//send EM_GETLINECOUNT to retriev the line count
						int nNoOfLines = WindowsAPIs.SendMessage(hWnd, WindowsAPIs.EM_GETLINECOUNT, 0, 0);
						// EM_GETLINECOUNT gives the number of wrapped lines. MeasureString is
						// given no width limit, so for text without line breaks its height is one
						// line.
						IntPtr hndl = CoreDLL.GetDC(hWnd);

						Graphics g = Graphics.FromHdc(hndl);
						SizeF sz = g.MeasureString(uxRouteDescriptionTextBox.Text, uxRouteDescriptionTextBox.Font);
						g.Dispose();
						CoreDLL.ReleaseDC(hWnd, hndl);

						// Height is one line height times the line count. For example, 18 px and 3
						// lines give 54 for both the text box and the panel.
						uxRouteDescriptionTextBox.Height = (int) (sz.Height * nNoOfLines);
						uxRouteDescribtionPanel.Height = (int) (sz.Height * nNoOfLines); 
					}
					//###### set the navigation-direction
					des = lowDes.ToLower();
					des = des.Replace("<b>","");
					des = des.Replace("</b>","");
					// Order decides the result. "slight left" is tested before "turn left", and
					// the bare "right" and "left" tests come before u-turn, roundabout, merge and
					// exit. So any text containing "left" or "right" anywhere gets a left or right
					// arrow.
					if(des.Contains("slight left")  ||  des.Contains("slightly left"))
					{
						navigationDirection = NavigationEnum.SlightLeft;
					}
					else if(des.Contains("turn left"))
					{
						navigationDirection = NavigationEnum.Left;
					}
					else if(des.Contains("sharp left"))
					{
						navigationDirection = NavigationEnum.SharpLeft;
					}
					else if(des.Contains("slight right")  ||  des.Contains("slightly right"))
					{
						navigationDirection = NavigationEnum.SlightRight;
					}
					else if(des.Contains("turn right"))
					{
						navigationDirection = NavigationEnum.Right;
					}
					else if(des.Contains("sharp right"))
					{
						navigationDirection = NavigationEnum.SharpRight;
					}
					else if(des.Contains("right"))
					{
						// This catches wording such as "keep right" that missed the turn-right and
						// sharp-right tests above.
						navigationDirection = NavigationEnum.Right;
					}
					else if(des.Contains("left"))
					{
						navigationDirection = NavigationEnum.Left;
					}
					else if(des.Contains("uturn"))
					{
						navigationDirection = NavigationEnum.UTurn;
					}
					else if(des.Contains("roundabout"))
					{
						// Checks the ordinals from 1st to 8th and keeps the first one found. A
						// roundabout with none of them gets RoundaboutEmpty.
						if(des.Contains("1st"))
						{
							navigationDirection = NavigationEnum.Roundabout1;
						}
						else if (des.Contains("2nd"))
						{
							navigationDirection = NavigationEnum.Roundabout2;
						}
						else if (des.Contains("3rd"))
						{
							navigationDirection = NavigationEnum.Roundabout3;
						}
						else if (des.Contains("4th"))
						{
							navigationDirection = NavigationEnum.Roundabout4;
						}
						else if (des.Contains("5th"))
						{
							navigationDirection = NavigationEnum.Roundabout5;
						}
						else if (des.Contains("6th"))
						{
							navigationDirection = NavigationEnum.Roundabout6;
						}
						else if (des.Contains("7th"))
						{
							navigationDirection = NavigationEnum.Roundabout7;
						}
						else if (des.Contains("8th"))
						{
							navigationDirection = NavigationEnum.Roundabout8;
						}
						else
						{
							navigationDirection = NavigationEnum.RoundaboutEmpty;
						}
					}
					else if(des.Contains("merge onto"))
					{
						navigationDirection = NavigationEnum.StraitOn;
					}
					else if(des.Contains("take the exit onto"))
					{
						// All three exit phrasings give the same slight-right arrow.
						navigationDirection = NavigationEnum.SlightRight;
					}
					else if(des.Contains("take the exit toward"))
					{
						navigationDirection = NavigationEnum.SlightRight;
					}
					else if(des.Contains("take exit"))
					{
						navigationDirection = NavigationEnum.SlightRight;
					}
					else if(des.Contains("continue"))
					{
						navigationDirection = NavigationEnum.StraitOn;
					}
					else
					{
						navigationDirection = NavigationEnum.None;
					}
				} // if navigation text changed
				//************ end of navigation-direction acting ************
				
			} // if GpsTracker route is in play
			else
			{
				// Without a route the panel is hidden and sent behind the map.
				uxRouteDescribtionPanel.Visible = false;
				uxRouteDescribtionPanel.SendToBack();
			}
		} // eof update route discription

		/// <summary>
		/// Maps the zoom depth to a scale-bar length in pixels and its label. Depth 0 gives 69 px
		/// labelled "50 m", and depth 7 gives 80 px labelled "7.5 Km". Any depth outside 0 to 14
		/// gets 85 px and "2000 Km". DrawScale and the grid lines in PaintMap both use it, so a
		/// grid square matches the scale bar.
		/// </summary>
		private int GetPixelsScale(out string scaleString)
		{
			int pixels = 0;
			scaleString = "";
			switch(mapLoader.Depth)
			{
				case 0:
					pixels = 69;
					scaleString = "50 m";
					break;
				case 1:
					pixels = 69;
					scaleString = "100 m";
					break;
				case 2:
					pixels = 85;
					scaleString = "250 m";
					break;
				case 3:
					pixels = 85;
					scaleString = "500 m";
					break;
				case 4:
					pixels = 85;
					scaleString = "1 Km";
					break;
				case 5:
					pixels = 85;
					scaleString = "2 Km";
					break;
				case 6:
					pixels = 85;
					scaleString = "4 Km";
					break;
				case 7:
					pixels = 80; // exactly
					scaleString = "7.5 Km";
					break;
				case 8:
					pixels = 80; // exactly
					scaleString = "15 Km";
					break;
				case 9:
					pixels = 80; // exactly
					scaleString = "30 Km";
					break;
				case 10:
					pixels = 67; // exactly
					scaleString = "50 Km";
					break;
				case 11:
					pixels = 67; // exactly
					scaleString = "100 Km";
					break;
				case 12:
					pixels = 67; // exactly
					scaleString = "200 Km";
					break;
				case 13:
					pixels = 83; // exactly
					scaleString = "500 Km";
					break;
				case 14:
					pixels = 85; // exactly
					scaleString = "1000 Km";
					break;
				default:
					pixels = 85; // exactly
					scaleString = "2000 Km";
					break;
			}
			return(pixels);
		}

		/// <summary>
		/// Draws the scale bar and its label into the shadow DC before the icons go on top.
		/// </summary>
		private void DrawScale(Graphics g)
		{
			int pixels = 0;
			string scaleText = "0 Km";
			pixels = GetPixelsScale(out scaleText);
			// Puts the bar 55 px above the quick info menu height, measured from the bottom of the
			// form.
			int y = GpsInfoHeight - hQuickInfoMenu - 55;
			if(useFullScreen)
			{
				// Bar height scales from a 240-pixel-high layout: 4 px at 240 and 8 px at 480.
				g.FillRectangle(scaleBrush, 5, y, pixels, 4*GpsInfoHeight/240);
				g.DrawRectangle(scalePen, 5, y, pixels, 4*GpsInfoHeight/240);
			}
			else
			{
				// In the small window the length scales from a 320-wide layout. The multiply comes
				// before the integer divide so little is lost: 85 at width 480 gives 40800/320,
				// which is 127.
				g.FillRectangle(scaleBrush, 5, y, pixels*GpsInfoWidth/320, 4*GpsInfoHeight/240);
				g.DrawRectangle(scalePen, 5, y, pixels*GpsInfoWidth/320, 4*GpsInfoHeight/240);
			}
			// The label is drawn four times, offset around the final position in the background
			// brush, and then once in scaleBrush. This gives an outline that stays readable over
			// any map colour.
			g.DrawString(scaleText, scaleFont, scaleBackgroundBrush, 5, y + 15);
			g.DrawString(scaleText, scaleFont, scaleBackgroundBrush, 1, y + 15);
			g.DrawString(scaleText, scaleFont, scaleBackgroundBrush, 5, y + 12);
			g.DrawString(scaleText, scaleFont, scaleBackgroundBrush, 1, y + 12);
			g.DrawString(scaleText, scaleFont, scaleBrush, 3, y + 13);
		}

		/// <summary>
		/// Called with recreateMap to rebuild the tile bitmap, and with everySinglePicture to skip
		/// the route text and the track and point overlay.
		/// </summary>
		private void PaintMap(bool recreateMap, bool everySinglePicture)
		{
			// With the GPS device off it only waits half a second, so a caller calling in a loop
			// does not spin.
			if(!GpsReader.Instance.GpsDevice.Enabled)
			{
				Thread.Sleep(500);
			}
			else
			{
				//********* reroute check thread***********
				if(checkIfStillOnRouteThread == null)
				{
					// Started once, the first time painting happens with the GPS on. The field is
					// not cleared here, so no second thread is started.
					checkIfStillOnRouteThread = new Thread(new ThreadStart(CheckIfStillOnRoute));
					checkIfStillOnRouteThread.Start();
				}
				//*****************************************

				if(MapPanelVisible)
				{
					// This DC is released at the end of the visible branch after all drawing into
					// it is done.
					IntPtr dcPictureMap = CoreDLL.GetDC(pictureMapHandle);
					//**** update route descriptions ****
					if(!everySinglePicture  &&
						DateTime.UtcNow.Subtract(lastRouteDiscriptionUpdate).TotalSeconds > 1)
					{
						// At most once a second. Invoke runs the update on the UI thread, and the
						// timestamp is taken after the update finishes.
						if(InvokeRequired)
						{
							Invoke(new ThreadStart(UpdateRouteDiscription));
						}
						else
						{
							UpdateRouteDiscription();
						}
						lastRouteDiscriptionUpdate = DateTime.UtcNow;
					}
					//*****************************

					int x = XPos;
					int y = YPos;

					//************* create the map bitmap **************
					if(recreateMap  &&  initialized)
					{
						//	create srce-bitmap
						int bitmapWidth = nX*256;
						// The bitmap holds nX by nY tiles of 256 px each. When first allocated it
						// is made square on the larger side, so 3 by 2 tiles gives 768 by 768.
						int bitmapHeight = nY*256;


						// The memory DC and bitmap are only made while hMapDC is zero. Later
						// rebuilds draw into the same bitmap.
						if(hMapDC == IntPtr.Zero)
						{
							hMapDC = DeviceContectManager.Instance.ShadowDC; // DeviceContext of screen
							if(bitmapWidth > bitmapHeight)
								bitmapHeight = bitmapWidth;
							if(bitmapHeight>bitmapWidth)
								bitmapWidth = bitmapHeight;
							hMapBitmap = CoreDLL.CreateCompatibleBitmap(dcPictureMap, bitmapWidth, bitmapHeight);
							// Creates a memory DC compatible with the map control to hold the
							// bitmap.
							hMapDC = CoreDLL.CreateCompatibleDC(dcPictureMap); //must be deleted
							// If the memory DC cannot be made, the message is shown only once,
							// guarded by lowResourcesMsg. Drawing then goes straight into the
							// control's DC.
							if(hMapDC == IntPtr.Zero)
							{
								if(!lowResourcesMsg)
								{
									lowResourcesMsg = true;
									MessageBox.Show("Could not create map bitmap. Please reboot your phone to freeup resources");
								}
								hMapDC = dcPictureMap;
							}
							else
								CoreDLL.SelectObject(hMapDC, hMapBitmap); 

						} //if

						Graphics gMapBitmap;
						gMapBitmap = Graphics.FromHdc(hMapDC);

						// Clears to white first, so areas no tile covers stay white.
						gMapBitmap.Clear(Color.White);

						//**************  draw pictures  *******************
						for(int i=0; i<nY; i++)
						{
							// picBox is indexed by column and then row, and tile (j, i) lands at
							// pixel (j*256, i*256).
							for(int j=0; j<nX; j++)
							{
								string des = "";
								try
								{
									// A missing tile gets a light yellow outline and a noImage
									// tile a light green one. Drawing a real tile resets angle to
									// 0, and that angle is later passed to
									// DrawTrackStationsAndPoiList.
									if( picBox[j,i] == null)
									{
										using(Pen pen = new Pen(Color.LightYellow, 2))
											gMapBitmap.DrawRectangle(pen, j*256, i*256, 256, 256);
									}
									else if(picBox[j,i].Equals(noImage))
									{
										using(Pen pen = new Pen(Color.LightGreen, 2))
											gMapBitmap.DrawRectangle(pen, j*256, i*256, 256, 256);
									}
									else
									{
										gMapBitmap.DrawImage(picBox[j,i], j*256, i*256);
										angle = 0;
									}
								}
								catch(Exception e)
								{
									// A failed tile is outlined in red, or in pink if the
									// exception has an empty message. The loop then goes on with
									// the next tile.
									des = e.Message;
									if(des.Length > 0)
									{
										using(Pen pen = new Pen(Color.Red, 2))
											gMapBitmap.DrawRectangle(pen, j*256, i*256, 256, 256);
									}
									else
										using(Pen pen = new Pen(Color.Pink, 2))
											gMapBitmap.DrawRectangle(pen, j*256, i*256, 256, 256);
								}
							} // for j
						} // for i
						//******************  end of draw pictures  **************************

						int pixelsPerTile;
						string scaleString;
						// Both pens are created without using blocks and are disposed after the
						// overlay is drawn.
						Pen penBrown = new Pen(Color.Brown, 2);
						Pen penGray = new Pen(Color.Gray, 1);
						//************** draw grid lines  ************
						if(drawGridLinesToo)
						{
							// Grid spacing equals the scale-bar length for the current depth. The
							// greater-than-zero check keeps the loops from running forever on a
							// zero step.
							pixelsPerTile = GetPixelsScale(out scaleString);
							if(pixelsPerTile > 0)
							{
								// The lines start at 0 and stop before the tiled area's width or
								// height.
								for(int lineY = 0; lineY < this.nY*256; lineY=lineY+pixelsPerTile)
								{
									gMapBitmap.DrawLine(penGray, 0, lineY, nX*256, lineY);
								}
								for(int lineX = 0; lineX < this.nX*256; lineX=lineX+pixelsPerTile)
								{
									gMapBitmap.DrawLine(penGray, lineX, 0, lineX, nY*256);
								}
							}
						}//***************  end of draw grid lines  ***************

						//**************  draw bounderies between tiles ************
						gMapBitmap.DrawLine(penBrown, 0, 0, nX*256, 0);
						// The right and bottom border lines are drawn at size minus one so they
						// fall inside the tiled area.
						gMapBitmap.DrawLine(penBrown, 0, nY*256-1, nX*256, nY*256-1);
						gMapBitmap.DrawLine(penBrown, 0, 0, 0, nY*256);
						gMapBitmap.DrawLine(penBrown, nX*256-1, 0, nX*256-1, nY*256);
						//*************  end of draw bounderies between tiles *******

						if(!everySinglePicture)
						{
							//******** draw tracks and points **********
							GpsManager.GpsInfoArrayList list = ((GpsManager)poiManager).GpsInfoList(lonLatRect, nX, nY, centerX, centerY);
							// Track points come from the tracker for the current depth. Each is
							// passed with the POI list and the centre tile offset in pixels.
							GpsTracker.LineArrayList[,] points = GpsTracker.Instance.ReturnXyPointArray(lonLatRect, mapLoader.Depth, nX, nY, centerX, centerY);
							DrawTrackStationsAndPoiList(gMapBitmap, list, 256*centerX, 256*centerY, points, angle);
							//****** end of draw tracks, points and iphots **********
						}
						penBrown.Dispose();
						penGray.Dispose();
						gMapBitmap.Dispose();
					}//***************** end of create map bitmap **************
		
					//***************** initialize stuff *********

					Graphics mapControlGraphics = Graphics.FromHdc(dcPictureMap);
					
					//******* zoom moves panning (coordinate-system) to center ******
					int panToX = 0; // 0 in normal mode
					int panToY = 0; // 0 in normal mode

					x = XPos;
					y = YPos;
					
					x = x + panToX;
					y = y + panToY;

					double pixelZoom = 0; // calculated value for pixel enlargement at zoom-out-time

					// The small window adds one zoom level, so pixelZoom becomes 2 and half the
					// width and height of the source is stretched over the whole control.
					int depthDiff = 0; 
					if(!useFullScreen) // zoom depth = 1, for small window, map 320x240 (WVGA:s 480x360)
					{
						depthDiff = depthDiff + 1;
					}

					pixelZoom = Math.Pow(2, depthDiff); // calculate pixel zoom factor

					// Centres the source rectangle. At 320 by 240 with pixelZoom 2 this gives x
					// 80, y 60, width 160, height 120. At pixelZoom 1 it gives 0, 0 and the full
					// size. These locals hide the fields of the same name that JoinAndPaintMap
					// uses for the zoom-out button.
					int xZoomOut = (int)(GpsInfoWidth/2.0 - (GpsInfoWidth)/(2.0*pixelZoom));
					int yZoomOut = (int)(GpsInfoHeight/2.0 - (GpsInfoHeight)/(2.0*pixelZoom));
					int zoomOutWidth = (int)(GpsInfoWidth/pixelZoom);
					int zoomOutHeight = (int)(GpsInfoHeight/pixelZoom);
					
					//**** new joinAndPaint in separate method  *******
					JoinAndPaintMap(dcPictureMap, depthDiff, x + xZoomOut, y + yZoomOut, zoomOutWidth, zoomOutHeight);
					
					mapControlGraphics.Dispose();
					CoreDLL.ReleaseDC(pictureMapHandle, dcPictureMap);
				} // if map panel visible
			} // else of gpsdevice enabled
		} // eof Paint


		/// <summary>
		/// Builds each frame in the shared shadow DC and copies it to the target with one BitBlt at
		/// the end, so the control never shows a half-drawn frame. The source rectangle is in
		/// map-bitmap pixels.
		/// </summary>
		private void JoinAndPaintMap(IntPtr hDCPictureMap, double pixelZoom, int x, int y, int width, int height)
		{
			IntPtr dcGdi = DeviceContectManager.Instance.ShadowDC;
			// Stretches the chosen part of the map bitmap over the full form size in the shadow
			// DC.
			CoreDLL.StretchBlt(dcGdi, 0, 0, GpsInfoWidth, GpsInfoHeight, hMapDC, x, y, width, height, CoreDLL.SRCCOPY);
			Graphics gGdi = Graphics.FromHdc(dcGdi);
			//**** draw scale *****
			DrawScale(gGdi);
			//Draw a position marker on the middle of panel
			DrawLocation(gGdi, GpsInfoWidth/2, GpsInfoHeight/2, gpsSignalOk, mapLoader.Direction, 0, 0);

			ImageAttributes imgAttr = new ImageAttributes();
			// White is the transparent colour key, so the white background of the 128 by 128 icon
			// images is not drawn.
			imgAttr.SetColorKey(Color.White, Color.White);
			System.Drawing.Rectangle rect= new Rectangle(0,0,0,0);
			//********************** replaced by imageList *******************
			if(autoZoom == 0)
			{
				// The zoom buttons are only drawn when autoZoom is 0. The xZoomOut and related
				// fields here are button positions.
				rect = new System.Drawing.Rectangle(xZoomIn, yZoomIn, wZoomIn, hZoomIn);
				gGdi.DrawImage(uxZoomInPictureBox.Image, rect, 0, 0, 128, 128, GraphicsUnit.Pixel, imgAttr);

				rect = new System.Drawing.Rectangle(xZoomOut, yZoomOut, wZoomOut, hZoomOut);
				gGdi.DrawImage(uxZoomOutPictureBox.Image, rect, 0, 0, 128, 128, GraphicsUnit.Pixel, imgAttr);
			}
			rect = new System.Drawing.Rectangle(xMakeCall, yMakeCall, wMakeCall, hMakeCall);
			gGdi.DrawImage(uxPhonePictureBox.Image, rect, 0, 0, 128, 128, GraphicsUnit.Pixel, imgAttr);

			rect = new System.Drawing.Rectangle(xGpsMenu, yGpsMenu, wGpsMenu, hGpsMenu);
			gGdi.DrawImage(uxGpsMenuPictureBox.Image, rect, 0, 0, 128, 128, GraphicsUnit.Pixel, imgAttr);

			rect = new System.Drawing.Rectangle(xMinimize, yMinimize, wMinimize, hMinimize);
			gGdi.DrawImage(uxMinimizePictureBox.Image, rect, 0, 0, 128, 128, GraphicsUnit.Pixel, imgAttr);

			rect = new System.Drawing.Rectangle(xMenu, yMenu, wMenu, hMenu);
			gGdi.DrawImage(uxMenuPictureBox.Image, rect, 0, 0, 128, 128, GraphicsUnit.Pixel, imgAttr);
			//********************** replaced by imageList *******************
			if (mouseDownButton == mouseMoveButton)
			{
				// A help balloon shows only while the pointer is over the same button it went down
				// on. An unlisted button leaves the text empty and no balloon is drawn.
				string text = "";
				switch (mouseMoveButton)
				{
					case Buttons.ZoomIn:
						// Shows the zoom value one step on: minus one for zoom in, plus one for
						// zoom out.
						text = "Zoom in: " + (zoom-1).ToString();
						break;
					case Buttons.ZoomOut: 
						text = "Zoom out: " + (zoom+1).ToString();
						break;
					case Buttons.Minimize:
						text = "Hide traveler";
						break;
					
					case Buttons.MakeCall:
						text = "Show dialer";
						break;
					case Buttons.GpsMenu:
						text = "GPS menu";
						break;
					case Buttons.Menu:
						text = "Show menu";
						break;
				} //switch
				if (text.Length > 0)
				{
					SizeF size = gGdi.MeasureString(text, infoFont);
					rect = new System.Drawing.Rectangle(20, 20, 280, 100);
					gGdi.DrawImage(uxInfoBalloon.Image, rect, 0, 0, 280, 100, GraphicsUnit.Pixel, imgAttr);
					gGdi.DrawString(text, infoFont, infoFontBrush, 35, 60); // no shadow
				}
			}
			imgAttr.Dispose();
			gGdi.Dispose();
			// The finished frame goes to the target DC only after the Graphics object on the
			// shadow DC has been disposed.
			CoreDLL.BitBlt(hDCPictureMap, 0, 0, GpsInfoWidth, GpsInfoHeight, dcGdi, 0, 0, CoreDLL.SRCCOPY);
		} // eof JoinAndPaintMap

		/// <summary>
		/// Indicates that we are off the route for 2 consecutive GPS-readings
		/// </summary>
		private void CheckIfStillOnRoute()
		{
			// Registers with NeverEndingThreadControl so shutdown can ask it to quit. It
			// deregisters once QuitRequest ends the loop.
			NeverEndingThreadControl.Instance.AddThread(this);

			while(!NeverEndingThreadControl.Instance.QuitRequest)
			{
				if(GpsReader.Instance.GpsDevice.Enabled)
				{
					try
					{
						// Without a route the reroute picture is hidden. While a reroute is
						// requested or busy, no check is made.
						if(GpsTracker.Instance.Count <= 0)
						{
							ReroutePictureBoxVisible = false;
						}
						else if(!rerouteRequest && !reRouteBusy)
						{
							// Checks only when more than timeBeforeRerouteRequest seconds have
							// passed since the last successful check.
							TimeSpan ts = DateTime.UtcNow.Subtract(lastCheckIfNearEnoughToRouteTime);
							if(ts.TotalSeconds > timeBeforeRerouteRequest)
							{
								int hint = 0;
								// Finds the route point nearest the current position, using 0 as
								// the hint.
								lastNearestPointIndex = GpsTracker.Instance.GetNearestPointIndex(mapLoader.Longitude, 
									mapLoader.Latitude, hint);

								// A negative index is skipped without updating the timestamp, so
								// the next pass tries again.
								if(lastNearestPointIndex >= 0)
								{
									GpsManager.GpsInfoBase g = GpsTracker.Instance[lastNearestPointIndex];
									double dist = GpsUtils.CalcDistance(mapLoader.Longitude, mapLoader.Latitude, 
										g.Longitude, g.Latitude);
									// Shows the reroute picture above 250 and hides it below 200.
									// Between the two the state is kept, so readings near one
									// limit do not make it flicker.
									if(dist > 250.0)
									{
										if(!rerouteRequest && !ReroutePictureBoxVisible)
										{
											ReroutePictureBoxVisible = true;
										}
									}
									else if(dist < 200.0 && ReroutePictureBoxVisible)
									{
										ReroutePictureBoxVisible = false;
									}
									lastCheckIfNearEnoughToRouteTime = DateTime.UtcNow;
								}
							}
						}
					} // try
					catch{} // for a safe exit
				} // if gps
				else
				{
					Thread.Sleep(500);
				}
				// Sleeps about one second in two halves and checks QuitRequest between them, so
				// quitting waits at most half a second. With the GPS off, another 500 ms comes
				// first.
				for(int i = 0; i < 2; i++)
				{
					if(NeverEndingThreadControl.Instance.QuitRequest)
						break;
					Thread.Sleep(500);
				}
			} // while
			NeverEndingThreadControl.Instance.RemoveThread(this);
		} // eof CheckIfStillOnRoute

		/// <summary>
		/// Mouse moves with no button down return at once.
		/// </summary>
		private void uxPictureMap_MouseMove(object sender, MouseEventArgs e)
		{
			// Only a drag pans: a pointer hovering without a button is no stylus on the screen.
			if (e.Button == MouseButtons.None) return;
			// Finds which on-screen button, if any, the pointer is over.
			mouseMoveButton = GetButton(e.X, e.Y);
			IntPtr dcPictureMap = CoreDLL.GetDC(uxPictureMap.Handle);

			// Dragging over the same button that was pressed only redraws the frame so the help
			// balloon shows. Any other drag pans.
			if (mouseMoveButton == mouseDownButton && mouseDownButton != Buttons.NoButton)
			{
				//**************** draw everything again, all but pan-indication ***************

				uxQuickInfoMenu.Visible = false;
				uxRouteDescribtionPanel.Visible = false;
				uxRouteDescribtionPanel.SendToBack();
				// Passes the current position and the form's Width and Height as the source
				// rectangle.
				JoinAndPaintMap(dcPictureMap, 1, XPos, YPos, Width, Height);
			}
			else
			{
				//***************** hide UI *******************
				uxQuickInfoMenu.Visible = false;
				uxRouteDescribtionPanel.Visible = false;
				uxRouteDescribtionPanel.SendToBack();

				//******************************************
				mouseMoveBusy = true;

				if(useSinglePixelResolution)
				{
					//***************** pan pixel-wise *******************
					int dX = mouseMoveStartX - e.X;
					// Drag offsets are start minus current, so dragging right by 10 moves the
					// source x left by 10 and the map follows the stylus.
					int dY = mouseMoveStartY - e.Y;
					int x = XPos;
					int y = YPos;
					x = x + dX;
					y = y + dY;
					Graphics screen = Graphics.FromHdc(dcPictureMap);
					// panRightBy is the screen column where the tiled area ends. With nX of 2,
					// which is 512 px, and x of 300, it is 212. Everything right of it is filled
					// white.
					int panRightBy = nX*256 - x;//shadowWidth;
					int panDownBy = nY*256 - y;//shadowHeight;

					//****** let the drawn pixels move ******
					JoinAndPaintMap(dcPictureMap, 1, x, y, GpsInfoWidth, GpsInfoHeight);
					//****** fill in blank pixels with white UGLY STUFF ******
					if(x < 0) // fill-in-left
					{
						// A negative x means the view starts left of the map, so the first |x|-1
						// columns are filled white. The same logic applies to the top with y.
						screen.FillRectangle(whiteBrush, 0, 0, Math.Abs(x)-1, GpsInfoHeight);
					}
					if(panDownBy < GpsInfoHeight) // fill-in-bottom
					{
						screen.FillRectangle(whiteBrush, 0, panDownBy+1, GpsInfoWidth, GpsInfoHeight-panDownBy);
					}
					if(y < 0) //fill-in-top
					{
						screen.FillRectangle(whiteBrush, 0, 0, GpsInfoWidth, Math.Abs(y)-1);
					}
					if(panRightBy < GpsInfoWidth) // fill-in-right
					{
						screen.FillRectangle(whiteBrush, panRightBy+1, 0, GpsInfoWidth-panRightBy, GpsInfoHeight);
					}
					screen.Dispose();
					//***** end of fill ******
					//************* end of UGLY STUFF *************
				} // if not fast
				else
				{
					//***************** pan pixel-wise *******************
					int dX = mouseMoveStartX - e.X;
					int dY = mouseMoveStartY - e.Y;
					// This mode pans from the shadow position and size instead of XPos and YPos
					// and the form size.
					int x = XPosShadow;
					int y = YPosShadow;
					x = x + dX;
					y = y + dY;
					Graphics screen = Graphics.FromHdc(dcPictureMap);
					int panRightBy = nX*256 - x;//shadowWidth;
					int panDownBy = nY*256 - y;//shadowHeight;
					
					//****** show panning edges first ********
					if(panRightBy < shadowWidth) // fill-in-right
					{ 
						// Black lines mark where the map ends on each side before the white fill
						// of the area outside.
						screen.DrawLine(penBlack, panRightBy, 0, panRightBy, shadowHeight);
					}
					if(x < 0)
					{
						screen.DrawLine(penBlack, Math.Abs(x)-1, 0, Math.Abs(x)-1, shadowHeight);
					}
					if(panDownBy < shadowHeight) // fill-in-bottom
					{
						screen.DrawLine(penBlack, 0, panDownBy, shadowWidth, panDownBy);
					}
					if(y < 0) //fill-in-top
					{
						screen.DrawLine(penBlack, 0, Math.Abs(y)-1, shadowWidth, Math.Abs(y)-1);
					}


					//****** clear outside area ******
					if(panRightBy < shadowWidth) // fill-in-right
					{
						screen.FillRectangle(whiteBrush, panRightBy+1, 0, shadowWidth-panRightBy+1, shadowHeight);
					}
					if(x < 0) // fill-in-left
					{
						screen.FillRectangle(whiteBrush, 0, 0, Math.Abs(x)-1, shadowHeight);
					}
					if(panDownBy < shadowHeight) // fill-in-bottom
					{
						screen.FillRectangle(whiteBrush, 0, panDownBy+1, shadowWidth, shadowHeight-panDownBy);
					}
					if(y < 0) //fill-in-top
					{
						screen.FillRectangle(whiteBrush, 0, 0, shadowWidth, Math.Abs(y)-1);
					}

					//**** draw only UI (not expensive) ****
					CoreDLL.StretchBlt(dcPictureMap, 0, 0, GpsInfoWidth, GpsInfoHeight, hMapDC, x, y, shadowWidth, shadowHeight, CoreDLL.SRCCOPY);
					//******************* move mode ****************
					DrawLocation(screen, GpsInfoWidth/2 - dX, GpsInfoHeight/2 - dY, gpsSignalOk, mapLoader.Direction, 0, 0);
					// The location marker is drawn shifted by the drag offset, so it moves with
					// the map.
					screen.Dispose();
				} //if fast
			} // if mouse move

			// Releases the control's DC on both paths after all drawing.
			CoreDLL.ReleaseDC(uxPictureMap.Handle, dcPictureMap);

		} // eof uxPictureMap_MouseMove
	}
}
