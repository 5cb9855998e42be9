using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Runtime.CompilerServices;
using TalbeTo.GMapCF;

namespace TalbeTo.GpsAssembly {
	/// <summary>
	/// Dynamic map loader. Use Instance only; do not re-instantiate.
	/// </summary>
	public class GpsMapLoader {
		int depth=14,autoZoom;
		string[] postFix={"17","16","15","14","13","12","11","10","9","8","7","6","5","4","3","2","1"};
		string preFix="gm";
		string[] maps=new string[1];
		string[] baseDirs=new string[1];
		int xPos=128,yPos=128,prevXPos=128,prevYPos=128;
		int xPoiPos=128,yPoiPos=128;
		double longitude=139.76608,latitude=35.68138,prevLongitude=0,prevLatitude=0;
		double direction=0,deltaLongitude=0,deltaLatitude=0;
		bool initDone=false;
		bool useCache = true;
		string mapSubDir;
		bool gotoCurPosition=false;
		public event ProgressDelegate NotifyProgress;
		public event ExceptionNotifyDelegate NotifyException;
		private static GpsMapLoader mapLoader;
		private double homeLatitude=0,homeLongitude=0;
		private int minDepth=0;

		private GpsMapLoader() {
		}
		/// <summary>
		/// Returns an instance of GpsMapLoader.
		/// </summary>
		public static GpsMapLoader Instance {
			// Created on first access with no locking, so first use should be from a single
			// thread.
			get {
				if (mapLoader==null) {
					mapLoader=new GpsMapLoader();
				}
				return mapLoader;
			}
		}

		public void WritePlacemarks(string[] placemarks) {
			try {
				if (!Directory.Exists(CachePath)) {
					Directory.CreateDirectory(CachePath);
				}
				// The old file is copied to placemarksOld.xml before deletion. Any failure while
				// writing is swallowed, so callers get no error.
				if (File.Exists(CachePath+@"\placemarks.xml")) {
					File.Copy(CachePath+@"\placemarks.xml",CachePath+@"\placemarksOld.xml",true);
					File.Delete(CachePath+@"\placemarks.xml");
				}
				XmlDocument doc = new XmlDocument();
				// Nodes are created and saved through root, a document built from doc, so doc
				// itself stays empty.
				XmlDocument root = (XmlDocument)doc.CreateNode(XmlNodeType.Document,"placemarks","");
				XmlNode placemarksNode= root.CreateNode(XmlNodeType.Element,"placemarks","");
				root.AppendChild(placemarksNode);
				XmlNode node=null;
				foreach (string placemark in placemarks) {
					node=root.CreateNode(XmlNodeType.Element,"item","");
					node.InnerText=placemark;
					placemarksNode.AppendChild(node);
				}
				root.Save(CachePath+@"\placemarks.xml");
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Returns null when the file is missing or cannot be read. An empty placemarks element
		/// gives an empty array.
		/// </summary>
		public string[] ReadPlacemarks() {
			string[] placemarks=null;
			try {
				XmlDocument xmldoc=new XmlDocument();
				if (File.Exists(CachePath+@"\placemarks.xml")) {
					xmldoc.Load(CachePath+@"\placemarks.xml");
					XmlElement rootElmement=xmldoc.DocumentElement;
					placemarks=new string[rootElmement.ChildNodes.Count];
					for (int i=0;i<rootElmement.ChildNodes.Count;i++) {
						placemarks[i]=rootElmement.ChildNodes[i].InnerText;
					}
				}
			} catch (Exception) {
			}
			return placemarks;
		}

		/// <summary>
		/// Gets or sets whether the cache is used. Default is true.
		/// </summary>
		public bool UseCache { get { return useCache; } set { useCache=value;} }
		/// <summary>
		/// Gets whether or not the map images are ready to be loaded.
		/// </summary>
		public bool IsInitialized { get { return initDone;} }
		/// <summary>
		/// Gets the map name at the given arrayIndex. Use MapCount to determine max possible index.
		/// </summary>
		public string MapName(int index) { return maps[index]; }
		/// <summary>
		/// Gets the number of maps currently loaded (can be less than maps.Length)
		/// </summary>
		public int MapCount {
			// Counts non-null entries only, so null slots in the array passed to Load are skipped.
			get{
				int cnt=0;
				for (int i=0;i<maps.Length;i++) { 
					if (maps[i]!=null) { cnt++; } 
				}
				return cnt;
			}
		}
		/// <summary>
		/// Sets up the given maps and renames any files starting with "Map" to start with "GoogleMap".
		/// </summary>
		/// <param name="mapSubDir">The directory that holds the cache directory</param>
		/// <param name="baseDirs">The array of map base dirs</param>
		/// <param name="mapNames">The array of map name dirs</param>
		public void Load(string mapSubDir,string[] baseDirs,string[] mapNames) {
			// Load resets depth to 14, the least detailed settable level, before maps are set.
			depth=14;
			this.mapSubDir=mapSubDir;
			this.baseDirs=baseDirs;
			maps=mapNames;
			// baseDirs must have at least as many entries as mapNames, since both share index i.
			for (int i=0;i<mapNames.Length;i++) {
				string path=baseDirs[i]+mapNames[i];
				try {
					string[] files=System.IO.Directory.GetFiles(path);
					for (int j=0;j<files.Length;j++) {
						string file=files[j];
						string[] splits=file.Split('\\');
						// Files whose name starts with "Map" get "Google" prepended in the same
						// folder. Failures per file and per folder are ignored so one bad folder
						// does not stop the rest.
						if (splits[splits.Length-1].StartsWith("Map")) {
							string nameToUse="";
							for (int k=0;k<splits.Length-1;k++) {
								nameToUse+=splits[k]+@"\";
							}
							nameToUse+="Google"+splits[splits.Length-1];
							try {
								Directory.Move(files[j],nameToUse);
							} catch {}
						}
					}
				} catch {}
			}
			initDone=true;
		}
		/// <summary>
		/// Calculates the picture name for the given coordinates (at depth) and adjusts x and y accordingly.
		/// </summary>
		/// <param name="depthToUse">The depth level to use with 0 being the most detailed.</param>
		/// <param name="longitude">The longitude to use.</param>
		/// <param name="latitude">The latitude to use.</param>
		/// <param name="x">Use centerX for center, otherwise the tile is shifted by the difference.</param>
		/// <param name="y">Use centerY for center, otherwise the tile is shifted by the difference.</param>
		/// <param name="latLongRectangle">A return parameter that gets the rectangle that the x-y position corresponds to.</param>
		/// <param name="xName">A return parameter that gets the tile x value.</param>
		/// <param name="yName">A return parameter that gets the tile y value.</param>
		/// <returns>Returns pictureName Ex. 14\gm_x_y_14.png</returns>
		public string GetPictureForCoords(int depthToUse,double longitude,double latitude,int x,int y,
				out LatLongRectangle latLongRectangle, out string xName, out string yName, int centerX, int centerY) {
			return CalcPictureForCoords(depthToUse,longitude,latitude,x,y,out latLongRectangle, out xName,out yName,
				GpsMapFileManager.Instance.MapType, centerX, centerY);
		}
		public string CalcPictureForCoords(int depthToUse,double longitude,double latitude,int x,int y,
				out LatLongRectangle latLongRectangle, out string xName, out string yName, TalbeTo.GMapCF.GMapType mapType, int centerX, int centerY) {
			string fileName="";
			GoogleMaps gmaps=new GoogleMaps();
			// Depth 0 is the most detailed and maps to zoom 17, so zoom is 17-depthToUse. Example:
			// depth 3 gives zoom 14.
			Point p=gmaps.FromLatLngToPixel(latitude,longitude,17-depthToUse);
			// Each column away from centerX moves the pixel one 256-pixel tile width sideways
			// before the tile index is taken.
			p.X+=(x-centerX)*256;
			Point tile=gmaps.FromPixelToTileXY(p);
			int curDepth;
			Point curTilePnt,nextTilePnt; 
			PointLatLng llg,nextLatLongs; 
			double leftLng,rightLng,topLat,bottomLat; 
			xName=tile.X.ToString();
			yName=tile.Y.ToString();
			p=gmaps.FromTileXYToPixel(tile);
			curDepth=17-depthToUse;
			curTilePnt=gmaps.FromTileXYToPixel(tile);
			nextTilePnt=new Point(curTilePnt.X,curTilePnt.Y);
			nextTilePnt.X+=256;
			nextTilePnt.Y+=256;
			llg=gmaps.FromPixelToLatLng(curTilePnt,curDepth);
			nextLatLongs=gmaps.FromPixelToLatLng(nextTilePnt,curDepth);
			leftLng=llg.Lng;rightLng=nextLatLongs.Lng;topLat=llg.Lat;bottomLat=nextLatLongs.Lat;
			// The row offset is applied to the rectangle as whole tile heights instead of through
			// pixels, so the rectangle follows the yName shift below.
			latLongRectangle=new LatLongRectangle(leftLng,topLat+(y-centerY)*Math.Abs(topLat-bottomLat),rightLng,bottomLat+(y-centerY)*Math.Abs(topLat-bottomLat));
			int yNameInt=int.Parse(yName);
			yNameInt+=y-centerY;
			string xyName=xName+"_"+yNameInt;
			yName=yNameInt.ToString();
			string extension=".png";
			if (mapType==GMapType.Google_Satellite || mapType==GMapType.Microsoft_Satellite) {
				extension=".jpg";
			}
			// postFix[depthToUse] gives the zoom as text, so depth 0 names folder "17". Example:
			// depth 3, tile 100/200 gives 14\gm_100_200_14.png.
			fileName=postFix[depthToUse]+"\\"+preFix+"_"+xyName+"_"+postFix[depthToUse]+""+extension;
			// Heading, deltas and on-tile position are only updated for the centre tile; neighbour
			// tiles only get a name and rectangle.
			bool centerTile=(x==centerX && y==centerY);
			if (centerTile) { 
			deltaLongitude=Math.Abs(leftLng-rightLng);
			deltaLatitude=Math.Abs(topLat-bottomLat);
				prevXPos=xPos;prevYPos=yPos;
				// Converts the position to 0..255 pixels inside the centre tile, measured from its
				// left and bottom edges. Example: a tile 0.01 degrees wide with the point 0.004
				// east of its left edge gives (0.004*256/0.01) = 102. XPos clamps to 0..255, YPos
				// does not.
				XPos=(int)((longitude-leftLng)*256.0/deltaLongitude);YPos=(int)((latitude-bottomLat)*256.0/deltaLatitude);
				// Fixes closer than 0.000005 degrees to the previous one leave the direction
				// unchanged, so GPS jitter at rest does not spin the heading.
				if (Math.Abs(longitude-prevLongitude)>0.000005 || Math.Abs(latitude-prevLatitude)>0.000005) {
					// When the latitude is unchanged the division would be by zero, so the
					// previous direction is kept and only the quadrant offset below is applied.
					if (Math.Abs(prevLatitude-latitude)>0) {
						direction=(Math.Atan((longitude-prevLongitude)/(prevLatitude-latitude))*180)/Math.PI;
					}
					// Atan only returns -90..90, so the offsets place the heading in the right
					// quadrant using the signs of the longitude and latitude changes.
					if (longitude<prevLongitude) {
						if (latitude<=prevLatitude) {
							direction+=360;
						} else {
							direction+=180;
						}
					} else {
						if (latitude>prevLatitude) {
							direction+=180;
						}
					}
				}
			}
			return fileName;
		}
		public double Longitude { get { return longitude; }
			// prevLongitude moves up only when the stored value differs from it by more than
			// 0.000001, so setting the same value twice does not erase the previous fix used for
			// the heading.
			set { if (Math.Abs(longitude-prevLongitude) >0.000001) {
				prevLongitude=longitude; }
			  longitude=value; } }

		public double Latitude { get { return latitude; } 
			// Same rule as Longitude, keeping prevLatitude as the last distinct latitude.
			set { if (Math.Abs(latitude-prevLatitude) >0.000001) {
				prevLatitude=latitude; }
			latitude=value;}}
		public double HomeLatitude { get { return homeLatitude; } set { homeLatitude=value; } }

		public double HomeLongitude { get { return homeLongitude; } set { homeLongitude=value; } }


		/// <summary>
		/// Negative values are stored as 0.
		/// </summary>
		public int MinDepth { get { return minDepth; } set { minDepth=value; if (minDepth<0) { minDepth=0;} } }

		public int DepthUsed { get; set; }

		/// <summary>
		/// With AutoZoom 0 the stored depth is returned. Modes 1 to 5 pick a depth from GpsTracker
		/// speed, higher modes stepping up at higher speeds, never below MinDepth. The result is
		/// written back to depth, so later path builders use the last value read here.
		/// </summary>
		public int Depth { get {
			int retVal=this.depth;
			int newZoom=0;
			// An AutoZoom value outside 1..5 other than 0 yields depth 0, or MinDepth if higher.
			switch (autoZoom) {
				case 1:
					if (GpsTracker.Instance.Speed<1) { newZoom=0; }
					else if (GpsTracker.Instance.Speed<2) { newZoom=1; }
					else if (GpsTracker.Instance.Speed<3) { newZoom=2; }
					else if (GpsTracker.Instance.Speed<5) { newZoom=3; }
					else if (GpsTracker.Instance.Speed<10) { newZoom=4; }
					else if (GpsTracker.Instance.Speed<15) { newZoom=5; }
					else if (GpsTracker.Instance.Speed<25) { newZoom=6; }
					else if (GpsTracker.Instance.Speed<35) { newZoom=7; }
					else { newZoom=8; }
					break;
				case 2:
					if (GpsTracker.Instance.Speed<2) { newZoom=0; }
					else if (GpsTracker.Instance.Speed<10) { newZoom=1; }
					else if (GpsTracker.Instance.Speed<20) { newZoom=2; }
					else if (GpsTracker.Instance.Speed<40) { newZoom=3; }
					else if (GpsTracker.Instance.Speed<70) { newZoom=4; }
					else if (GpsTracker.Instance.Speed<120) { newZoom=5; }
					else if (GpsTracker.Instance.Speed<150) { newZoom=6; }
					else if (GpsTracker.Instance.Speed<180) { newZoom=7; }
					else { newZoom=8; }
					break;
				case 3:
					if (GpsTracker.Instance.Speed<2) { newZoom=0; }
					else if (GpsTracker.Instance.Speed<10) { newZoom=1; }
					else if (GpsTracker.Instance.Speed<55) { newZoom=2; }
					else if (GpsTracker.Instance.Speed<85) { newZoom=3; }
					else if (GpsTracker.Instance.Speed<130) { newZoom=4; }
					else if (GpsTracker.Instance.Speed<170) { newZoom=5; }
					else if (GpsTracker.Instance.Speed<230) { newZoom=6; }
					else if (GpsTracker.Instance.Speed<300) { newZoom=7; }
					else { newZoom=8; }
					break;
				case 4:
					if (GpsTracker.Instance.Speed<2) { newZoom=0; }
					else if (GpsTracker.Instance.Speed<20) { newZoom=1; }
					else if (GpsTracker.Instance.Speed<85) { newZoom=2; }
					else if (GpsTracker.Instance.Speed<130) { newZoom=3; }
					else if (GpsTracker.Instance.Speed<170) { newZoom=4; }
					else if (GpsTracker.Instance.Speed<230) { newZoom=5; }
					else if (GpsTracker.Instance.Speed<300) { newZoom=6; }
					else if (GpsTracker.Instance.Speed<450) { newZoom=7; }
					else { newZoom=8; }
					break;
				case 5:
					if (GpsTracker.Instance.Speed<20) { newZoom=0; }
					else if (GpsTracker.Instance.Speed<85) { newZoom=1; }
					else if (GpsTracker.Instance.Speed<130) { newZoom=2; }
					else if (GpsTracker.Instance.Speed<170) { newZoom=3; }
					else if (GpsTracker.Instance.Speed<230) { newZoom=4; }
					else if (GpsTracker.Instance.Speed<300) { newZoom=5; }
					else if (GpsTracker.Instance.Speed<450) { newZoom=6; }
					else if (GpsTracker.Instance.Speed<1000) { newZoom=7; }
					else { newZoom=8; }
					break;
			}
			if (autoZoom!=0) {
				// MinDepth sets the most detailed level auto zoom may choose.
				if (newZoom < minDepth) {
					newZoom=minDepth;
				}
				retVal=newZoom;
			}
			depth=retVal;
			return retVal;
		} set { if (value>=0 && value<15) { this.depth=value; } } }
		/// <summary>
		/// Gets the requested AutoZoom (mode primarily used for shifting zooming.
		/// </summary>
		public int AutoZoom { get { return autoZoom; } set { autoZoom=value; } }
		/// <summary>
		/// Gets the current Direction (in degree's).
		/// </summary>
		public double Direction { get { return direction; } set { direction=value; } }
		/// <summary>
		/// Gets whether or not the Goto Current Gps Posistion screen is being displayed.
		/// </summary>
		public bool GotoCurPosition { get { return gotoCurPosition; } set { gotoCurPosition=value; } }
		/// <summary>
		/// Gets the map file indexer name for the given map index.
		/// </summary>
		public string FileNameMapBinaryFileIndexer(int index) {
			string retVal="";
			switch (GpsMapFileManager.Instance.MapType) {
				case GMapType.Google_Map: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\GoogleMap"+postFix[depth]+@"FileIndexer.mapbin";
					break;
				case GMapType.Google_Satellite: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\GoogleSatellite"+postFix[depth]+@"FileIndexer.mapbin";
					break;
				case GMapType.Google_Terrain: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\GoogleTerrain"+postFix[depth]+@"FileIndexer.mapbin";
					break;
				case GMapType.Microsoft_Map: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\MicrosoftMap"+postFix[depth]+@"FileIndexer.mapbin";
					break;
				case GMapType.Microsoft_Satellite: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\MicrosoftSatellite"+postFix[depth]+@"FileIndexer.mapbin";
					break;
				case GMapType.Microsoft_Hybird: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\MicrosoftHybrid"+postFix[depth]+@"FileIndexer.mapbin";
					break;
				case GMapType.OpenMap: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\OpenMap"+postFix[depth]+@"FileIndexer.mapbin";
					break;
			}
			return retVal;
		}
		/// <summary>
		/// Gets the map file name for the given map index.
		/// </summary>
		public string MapFileName(int index) {
			string retVal="";
			switch (GpsMapFileManager.Instance.MapType) {
				case GMapType.Google_Map: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\GoogleMap"+postFix[depth]+@".map";
					break;
				case GMapType.Google_Satellite: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\GoogleSatellite"+postFix[depth]+@".map";
					break;
				case GMapType.Google_Terrain: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\GoogleTerrain"+postFix[depth]+@".map";
					break;
				case GMapType.Microsoft_Map: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\MicrosoftMap"+postFix[depth]+@".map";
					break;
				case GMapType.Microsoft_Satellite: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\MicrosoftSatellite"+postFix[depth]+@".map";
					break;
				case GMapType.Microsoft_Hybird: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\MicrosoftHybrid"+postFix[depth]+@".map";
					break;
				case GMapType.OpenMap: 
					retVal=this.baseDirs[index]+this.maps[index]+@"\OpenMap"+postFix[depth]+@".map";
					break;
			}
			return retVal;
		}
		/// <summary>
		/// Gets the cache path.
		/// </summary>
		public string CachePath { get { return mapSubDir+@"Cache"; } }
		/// <summary>
		/// Gets the delta in longitude to the next subpicture.
		/// </summary>
		public double DeltaLongitude { get { return this.deltaLongitude; } }
		/// <summary>
		/// Gets the delta in latitude to the next subpicture.
		/// </summary>
		public double DeltaLatitude { get { return this.deltaLatitude; } }
		/// <summary>
		/// Gets the x pos of the current picture.
		/// </summary>
		public int XPos { get { return this.xPos; } set { xPos=value;if (xPos<0) { xPos=0;} if (xPos>255) { xPos=255;} } }
		/// <summary>
		/// Gets the y pos of the current picture.
		/// </summary>
		public int YPos { get { return this.yPos; } set { yPos=value; } }
		/// <summary>
		/// Gets the x pos of the current POI picture.
		/// </summary>
		public int XPoiPos { get { return this.xPoiPos; } set { xPoiPos=value; } }
		/// <summary>
		/// Gets the y pos of the current POI picture.
		/// </summary>
		public int YPoiPos { get { return this.yPoiPos; } set { yPoiPos=value; } }
		/// <summary>
		/// Gets the previous x pos of the current picture.
		/// </summary>
		public int PrevXPos { get { return this.prevXPos; } }
		/// <summary>
		/// Gets the previous y pos of the current picture.
		/// </summary>
		public int PrevYPos { get { return this.prevYPos; } }

		/// <summary>
		/// Tile bounds in degrees. Top is the larger latitude, and positions are counted from the
		/// left and bottom edges in 0..255 pixels.
		/// </summary>
		public class LatLongRectangle {
			double leftLongitude,rightLongitude,topLatitude,bottomLatitude,deltaLongitude,deltaLatitude;
			public LatLongRectangle(double leftLongitude,double topLatitude,double rightLongitude, double bottomLatitude) {
				this.leftLongitude=leftLongitude;this.topLatitude=topLatitude;
				this.rightLongitude=rightLongitude;this.bottomLatitude=bottomLatitude;
				deltaLongitude=Math.Abs(rightLongitude-leftLongitude);
				deltaLatitude=Math.Abs(bottomLatitude-topLatitude);
			}
			public bool ExactInide(double longitude, double latitude, out int xPos, out int yPos) {
				bool present=true;
				present&=longitude>=leftLongitude;
				present&=latitude<=topLatitude;
				present&=longitude<=rightLongitude;
				present&=latitude>=bottomLatitude;
				xPos=(int)((longitude-leftLongitude)*256.0/deltaLongitude);yPos=(int)((latitude-bottomLatitude)*256.0/deltaLatitude);
				// Points on the right or top edge compute 256 and are reported outside.
				present&=xPos>=0 && xPos<256; present&=yPos>=0 && yPos<256;
				return present;
			}
			public bool Inside(double longitude, double latitude,out int xPos,out int yPos) {
				bool present=true;
				// The bounds check allows two tile widths of margin, but the pixel check still
				// requires a position inside this tile.
				present&=longitude>=leftLongitude-2*deltaLongitude;
				present&=latitude<=topLatitude+2*deltaLatitude;
				present&=longitude<=rightLongitude+2*deltaLongitude;
				present&=latitude>=bottomLatitude-2*deltaLatitude;
				xPos=(int)((longitude-leftLongitude)*256.0/deltaLongitude);yPos=(int)((latitude-bottomLatitude)*256.0/deltaLatitude);
				present&=xPos>=0 && xPos<256; present&=yPos>=0 && yPos<256;
				return present;
			}
			/// <summary>
			/// True within six tile widths or heights of the tile on every side. No pixel position
			/// is computed.
			/// </summary>
			public bool AlmostInRange(double longitude, double latitude) {
				bool range=longitude>=leftLongitude-6*deltaLongitude;
				if (range) {
					range=latitude<=topLatitude+6*deltaLatitude;
					if (range) {
						range=longitude<=rightLongitude+6*deltaLongitude;
						if (range) {
							range=latitude>=bottomLatitude-6*deltaLatitude;
						}
					}
				}
				return range;
			}
			public double LeftLongitude { get { return leftLongitude; } }
			public double TopLatitude { get { return topLatitude; } }
			public double RightLongitude { get { return rightLongitude; } }
			public double BottomLatitude { get { return bottomLatitude; } }
		}

		public delegate void ExceptionNotifyDelegate(object sender, Exception ex);
		public delegate void ProgressDelegate(object sender,int progress,int lineNum,int totalNumberOfLines);
		
	}
}
