/*
 * Loads an XML travel file through a lazily created shared Reader and selects one top-level
 * element as the travel type. When that element is named "train", it is parsed into train lines
 * and their stations. Parsing runs in phases inside TrainInfo.Parse: first it counts and builds
 * the lines, and each line builds its stations. Next, each station looks up same-named stations on
 * other lines to find transfers and borrow their photos. Last, each line gathers its distinct
 * transfer lines. Progress from 0 to 100 goes out through the static ParseProgress event, and the
 * calls must run in the order Load, SetTravelType, IsTravelTypeTrain, then Train.
 */
using System;
using System.Xml;
using System.Data;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Timers;


namespace TalbeTo.TravelerXmlAssembly
{
	public class Reader
	{
		/// <summary>
		/// Shared instance, created on the first read of Instance and set back to null by the
		/// finalizer.
		/// </summary>
		static Reader instance = null;
		public delegate void ParseProgressDelegate(object sender, double progres);
		/// <summary>
		/// Static backing delegate, so the handlers are shared by every TrainInfo and stay attached
		/// across parses.
		/// </summary>
		static ParseProgressDelegate drawControlProgressHandler;

		// Note that declaring an event in the following way makes this class 
		// a multicast event source.
		public static event ParseProgressDelegate ParseProgress
		{
			// Synchronized on a static accessor locks on the type, so concurrent add and remove
			// calls cannot lose a handler while combining.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				drawControlProgressHandler = (ParseProgressDelegate)System.Delegate.Combine(drawControlProgressHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				drawControlProgressHandler = (ParseProgressDelegate)System.Delegate.Remove(drawControlProgressHandler, value);
			}
		}

		/// <summary>
		/// Holds every parsed train line, a name-to-index table for lookups by name, and a sorted
		/// list of station display strings built after all phases finish.
		/// </summary>
		public class TrainInfo
		{
			private TrainLineInfo[] trainLineInfo;
			/// <summary>
			/// Keys look like "station (line)" and values like "station : jp (line)"; the keys are
			/// kept in sorted order, and Add throws when a key repeats.
			/// </summary>
			private System.Collections.SortedList trainStationInfo = null;

			/// <summary>
			/// Integer part of the last reported value; an event fires only when the truncated
			/// value changes, so 4.2 followed by 4.9 reports once.
			/// </summary>
			private int lastProgress = 0;
			private void UpdateProgress(double progress)
			{
				if((int)progress != lastProgress)
				{
					// Copied to a local so that a handler removed between the null check and the
					// call cannot leave a null delegate to invoke.
					ParseProgressDelegate handler = drawControlProgressHandler;
					if(handler != null)
						handler(this, progress);
				}

				lastProgress = (int)progress;
			}

			/// <summary>
			/// Maps each line name to its index in trainLineInfo; name is the primary key, so
			/// Rows.Find works and a repeated line name makes Rows.Add throw.
			/// </summary>
			DataTable dt = new DataTable();

			public TrainInfo()
			{
				DataColumn nameColumn = new DataColumn("name", System.Type.GetType("System.String"));
				dt.Columns.Add(nameColumn);
				DataColumn indexColumn = new DataColumn("index", System.Type.GetType("System.Int32"));
				dt.Columns.Add(indexColumn);

				DataColumn[] key = new DataColumn[1];
				key[0] = nameColumn;
				dt.PrimaryKey = key;
			}


			/// <summary>
			/// The progress budget is split by phase: 0–5 for counting, 5–15 for building lines,
			/// 15–80 for station transfers, and 80–100 for line transfers. With 20 children, child
			/// 10 in the counting loop reports 0+10*5/20 = 2.5.
			/// </summary>
			internal void Parse(XmlNode travelTrainTypeNode)
			{
				int count = travelTrainTypeNode.ChildNodes.Count;
				int n = 0;
				for(int i=0; i<count; i++)
				{
					if(travelTrainTypeNode.ChildNodes[i].NodeType == XmlNodeType.Element
						&& travelTrainTypeNode.ChildNodes[i].Name.Equals("TrainLine"))
					{
						n++;
					}
					UpdateProgress(0.0+i*5.0/(1.0*count));
				}

				// Sized to the TrainLine elements only; comments, text and other elements are
				// skipped in both passes.
				trainLineInfo = new TrainLineInfo[n];

				n = 0;
				for(int i=0; i<count; i++)
				{
					if(travelTrainTypeNode.ChildNodes[i].NodeType == XmlNodeType.Element
						&& travelTrainTypeNode.ChildNodes[i].Name.Equals("TrainLine"))
					{
						trainLineInfo[n] = new TrainLineInfo();
						// The child index i is passed as the line number, so LineNumber counts
						// every child node, while dt stores n, the position in the array.
						trainLineInfo[n].ParsePhase1(travelTrainTypeNode.ChildNodes[i], i);

						object[] row = {trainLineInfo[n].Name, n};
						dt.Rows.Add(row);

						n++;
						UpdateProgress(0.0+5.0+i*10.0/(1.0*count));
					}
				}

				// Each station's ParsePhase2 looks up stations by name in every other line, so it
				// can only start after every line has finished ParsePhase1.
				for(int i=0; i<trainLineInfo.Length; i++)
				{
					for(int j=0; j<trainLineInfo[i].StationCount; j++)
					{
						trainLineInfo[i].TrainStation(j).ParsePhase2(this);
					}
					UpdateProgress(0.0+15.0+i*65.0/(1.0*trainLineInfo.Length));
				}

		
				// Line ParsePhase2 reads the transfer lists that the station phase just filled, so
				// the two loops must run in this order.
				for(int i=0; i<trainLineInfo.Length; i++)
				{
					trainLineInfo[i].ParsePhase2();
					UpdateProgress(0.0+80.0+i*20.0/(1.0*trainLineInfo.Length));
				}

				{
					trainStationInfo = new System.Collections.SortedList();
				// n equals trainLineInfo.Length here, because the second loop counted exactly the
				// lines it stored.
				for(int i=0; i<n; i++)
				{
					for(int j=0; j<trainLineInfo[i].StationCount; j++)
					{
						string stationName = trainLineInfo[i].TrainStation(j).Name+" ("+trainLineInfo[i].Name+")";
						string stationJpName = trainLineInfo[i].TrainStation(j).Name+" : "+trainLineInfo[i].TrainStation(j).JpName+" ("+trainLineInfo[i].Name+")";
						trainStationInfo.Add(stationName, stationJpName);
					}
				}
				}

				
				travelTrainTypeNode = null; 
				System.GC.Collect();
			}

			public Int32  TrainLineCount
			{
				get
				{
					return trainLineInfo.Length;
				}
			}

			public TrainLineInfo TrainLine(int i)
			{
				return trainLineInfo[i];
			}
			/// <summary>
			/// Returns null when no line has that name; otherwise it resolves the stored array
			/// index.
			/// </summary>
			public TrainLineInfo TrainLine(string name)
			{
				TrainLineInfo trainLineInfo = null;

				DataRow row = dt.Rows.Find(name); 
				if(row != null)
				{
					int index = (int)row.ItemArray[1];
					trainLineInfo = TrainLine(index);
				}

				return trainLineInfo;
			}
			/// <summary>
			/// Returns the array index of the named line, or -1 when it is absent.
			/// </summary>
			public int TrainLineNumber(string name)
			{
				int index = -1;

				DataRow row = dt.Rows.Find(name); 
				if(row != null)
				{
					index = (int)row.ItemArray[1];
				}

				return index;
			}

			public Int32 StationCount
			{
				get
				{
					return trainStationInfo.Count;
				}
			}

			/// <summary>
			/// i indexes the sorted key order, and the value string for that key is returned.
			/// </summary>
			public string TrainStation(int i)
			{
				return (string)trainStationInfo.GetByIndex(i);
			}

		}

		/// <summary>
		/// Pairs a line reached by transfer with the station where the transfer happens.
		/// </summary>
		public class Transfer
		{
			TrainLineInfo trainLineInfo;
			TrainStationInfo trainStationInfo;

			public Transfer(string trainLineInfo, TrainStationInfo trainStationInfo)
			{
				// The line is resolved by name through the shared Reader, so parsing must already
				// be complete; an unknown name leaves TrainLine null.
				this.trainLineInfo = Reader.Instance.Train.TrainLine(trainLineInfo);
				this.trainStationInfo = trainStationInfo;
			}

			public TrainLineInfo TrainLine
			{
				get
				{
					return trainLineInfo;
				}
			}

			public TrainStationInfo TrainStation
			{
				get
				{
					return trainStationInfo;
				}
			}

		}

		/// <summary>
		/// One train line: its stations in document order, a station-name index, and the distinct
		/// lines reachable by transfer from any of its stations.
		/// </summary>
		public class TrainLineInfo
		{
			private TrainStationInfo[] trainStationInfo;
			private int lineNumber; 

			DataTable dtStations = new DataTable();
			/// <summary>
			/// Distinct transfer line names mapped to their line index; it is filled by
			/// ParsePhase2.
			/// </summary>
			DataTable dtTransferLines = new DataTable();
			
			string name = "";
			string jpName = "";

			public TrainLineInfo()
			{
				DataColumn nameColumn = new DataColumn("name", System.Type.GetType("System.String"));
				dtStations.Columns.Add(nameColumn);
				DataColumn indexColumn = new DataColumn("index", System.Type.GetType("System.Int32"));
				dtStations.Columns.Add(indexColumn);

				DataColumn[] key = new DataColumn[1];
				key[0] = nameColumn;
				dtStations.PrimaryKey = key;



				DataColumn transferLineNameColumn = new DataColumn("line name", System.Type.GetType("System.String"));
				dtTransferLines.Columns.Add(transferLineNameColumn);
				DataColumn transferLineIndexColumn = new DataColumn("index", System.Type.GetType("System.Int32"));
				dtTransferLines.Columns.Add(transferLineIndexColumn);

				DataColumn[] key2 = new DataColumn[1];
				key2[0] = transferLineNameColumn;
				dtTransferLines.PrimaryKey = key2;
			}

			internal void ParsePhase1(XmlNode trainLineInfoNode, int lineNumber)
			{
				this.lineNumber = lineNumber;

				// A missing name attribute makes GetNamedItem return null, so the Value access
				// throws; jp is optional and stays empty.
				name = trainLineInfoNode.Attributes.GetNamedItem("name").Value.ToString();
				if(trainLineInfoNode.Attributes.GetNamedItem("jp") != null)
					jpName = trainLineInfoNode.Attributes.GetNamedItem("jp").Value.ToString();

				int count = 0;
				for(int i=0; i<trainLineInfoNode.ChildNodes.Count; i++)
				{
					if(trainLineInfoNode.ChildNodes[i].NodeType == XmlNodeType.Element
						&& trainLineInfoNode.ChildNodes[i].Name.Equals("Station"))
					{
						count++;
					}
				}

				trainStationInfo = new TrainStationInfo[count];

				count = 0;
				for(int i=0; i<trainLineInfoNode.ChildNodes.Count; i++)
				{
					if(trainLineInfoNode.ChildNodes[i].NodeType == XmlNodeType.Element
						&& trainLineInfoNode.ChildNodes[i].Name.Equals("Station"))
					{
						trainStationInfo[count] = new TrainStationInfo();
						trainStationInfo[count].ParsePhase1(trainLineInfoNode.ChildNodes[i], this);

						// Station names are the primary key, so a repeated station name on one
						// line makes Rows.Add throw.
						object[] row = {trainStationInfo[count].Name, count};
						dtStations.Rows.Add(row);

						count++;
					}
				}
			}

			/// <summary>
			/// Merges the transfer lists of all stations, keeping the first entry for each line
			/// name.
			/// </summary>
			internal void ParsePhase2()
			{
				for(int i=0; i<trainStationInfo.Length; i++)
				{
					TrainStationInfo thisStation = trainStationInfo[i];

					for(int j=0; j<thisStation.TransferCount; j++)
					{
						string name = thisStation.TransferLineName(j);
						if(dtTransferLines.Rows.Find(name) == null)
						{
							object[] row = {name, thisStation.TransferLineNumber(j)};
							dtTransferLines.Rows.Add(row);
						}
					}

				}
			}

			public Int32 StationCount
			{
				get
				{
					return trainStationInfo.Length;
				}
			}

			public string Name
			{
				get
				{
					return name;
				}
			}

			public int LineNumber
			{
				get
				{
					return lineNumber;
				}
			}
			/// <summary>
			/// Appends 線 when the name is non-empty and does not already end with it; an empty name
			/// stays empty.
			/// </summary>
			public string JpName
			{
				get
				{
					string str = jpName;
					if(jpName.Length >0 && jpName.Substring(jpName.Length -1).Equals("線")==false) 
						str += "線";

					return str;
				}
			}

			public TrainStationInfo TrainStation(int i)
			{
				return trainStationInfo[i];
			}

			/// <summary>
			/// Returns null when this line has no station of that name.
			/// </summary>
			public TrainStationInfo TrainStation(string name)
			{
				TrainStationInfo trainStationInfo = null;

				DataRow row = dtStations.Rows.Find(name); 
				if(row != null)
				{
					int index = (int)row.ItemArray[1];
					trainStationInfo = TrainStation(index);
				}

				return trainStationInfo;
			}

			/// <summary>
			/// Returns the station's position on this line, or -1 when it is absent.
			/// </summary>
			public int TrainStationNumber(string name)
			{
				int index = -1;

				DataRow row = dtStations.Rows.Find(name); 
				if(row != null)
				{
					index = (int)row.ItemArray[1];
				}

				return index;
			}

			public bool TrainStationExists(string name)
			{
				return (dtStations.Rows.Find(name) != null);
			}



			public bool IsLineInTransferList(string lineName)
			{
				return (dtTransferLines.Rows.Find(lineName) != null);
			}

			/// <summary>
			/// Builds one Transfer for each station of this line that lists lineName as a transfer;
			/// the Transfer's line is the other line, and its station is the one on this line.
			/// </summary>
			public System.Collections.ArrayList LineInTransferList(string lineName)
			{
				System.Collections.ArrayList lineInTransferList = new System.Collections.ArrayList();

				for(int i=0; i<trainStationInfo.Length; i++)
				{
					TrainStationInfo thisStation = trainStationInfo[i];

					for(int j=0; j<thisStation.TransferCount; j++)
					{
						string transferLineName = thisStation.TransferLineName(j);
						if(transferLineName.Equals(lineName))
						{
							Transfer transfer = new Transfer(lineName, thisStation);
							lineInTransferList.Add(transfer);
						}
					}

				}
				return lineInTransferList;
			}

		}

		public class GpsPoint
		{
			public double longitude;
			public double latitude;
		}

		public class GpsArea
		{
			public GpsPoint GpsPoint1 = new GpsPoint();
			public GpsPoint GpsPoint2 = new GpsPoint();
		}

		public class GpsAreaMap
		{
			public string picture = "";
			public GpsArea gpsArea = new GpsArea();
		}
		// Custom Type declared from the ArrayList class.
		public class GpsAreaMapArrayList : System.Collections.ArrayList
		{
			// This method replaces the Item property of ArrayList.
			new public GpsAreaMap this[int index] 
			{
				get 
				{
					// Cast the value contained in the Item property 
					// of the ArrayList to be an instance of type GpsAreaMap.
					return (GpsAreaMap)base[index];
				}
			}
		}

		/// <summary>
		/// One station on a line, with its distance value, an optional GPS point, photo names, and
		/// the other lines that share its name.
		/// </summary>
		public class TrainStationInfo
		{
			private TrainLineInfo trainLine;
			private string name="";
			private string jpName="";
			private double km;
			private GpsPoint gps = null;
			private System.Collections.ArrayList photos = new System.Collections.ArrayList();
			private System.Collections.ArrayList transferLineNames;
			private System.Collections.ArrayList transferLineNumbers;
			GpsAreaMapArrayList gpsAreaCollection = new GpsAreaMapArrayList();

			internal void ParsePhase1(XmlNode trainStationNode, TrainLineInfo trainLine)
			{
				// Any exception below is caught by the outer handler, which shows a message and
				// returns; the caller still stores and indexes the partly filled station.
				try
				{
				gps = null;
				this.trainLine = trainLine;

				name = trainStationNode.Attributes.GetNamedItem("name").Value.ToString();
				if(trainStationNode.Attributes.GetNamedItem("jp") != null)
					jpName = trainStationNode.Attributes.GetNamedItem("jp").Value.ToString();

				try
				{
					// Parsed with en-US formatting, so the decimal separator is "."; a missing or
					// unparsable km becomes 9999.
					km = System.Double.Parse(trainStationNode.Attributes.GetNamedItem("km").Value.ToString(), (new System.Globalization.CultureInfo("en-US", false)).NumberFormat);
				}
				catch
				{
					km = 9999;
				}

				if(trainStationNode.Attributes.GetNamedItem("gps") != null
					&& trainStationNode.Attributes.GetNamedItem("gps").Value.Length >0)
				{
					string gpsStr = trainStationNode.Attributes.GetNamedItem("gps").Value;
					// Expects "longitude:latitude" split at the first colon, so "139.7:35.6" gives
					// longitude 139.7 and latitude 35.6; without a colon a message is shown and
					// gps stays null.
					int index = gpsStr.IndexOf(':');
					if(index <0)
					{
						MessageBox.Show("'"+trainLine.Name+","+name+"'", "wrong gps attribute");
					}
					else
					{
						string longitudeStr = gpsStr.Substring(0, index);
						string latitudeStr = gpsStr.Substring(index+1, gpsStr.Length - index -1);
						gps = new GpsPoint();

						try
						{
							gps.longitude = double.Parse(longitudeStr, (new System.Globalization.CultureInfo("en-US", false)).NumberFormat);
						}
						catch (Exception e)
						{
							MessageBox.Show(longitudeStr, "Not an US format double");

							// Rethrown to the outer catch, which shows a second message and ends
							// this station's parse before its photos are read.
							throw e;
						}

						try
						{
							gps.latitude = double.Parse(latitudeStr, (new System.Globalization.CultureInfo("en-US", false)).NumberFormat);
						}
						catch (Exception e)
						{
							MessageBox.Show(latitudeStr, "Not an US format double");

							throw e;
						}
					}
				}


				GpsAreaMap gpsAreaMap;
				// Child names are matched case-insensitively as "photo", and each one needs a name
				// attribute; its area corners stay at zero.
				for(int i=0; i<trainStationNode.ChildNodes.Count; i++)
				{
					if(trainStationNode.ChildNodes[i].Name.ToLower().Equals("photo"))
					{
						gpsAreaMap = new GpsAreaMap();
						gpsAreaMap.gpsArea.GpsPoint1.latitude = 0.0;
						gpsAreaMap.gpsArea.GpsPoint1.longitude = 0.0;
						gpsAreaMap.gpsArea.GpsPoint1.latitude = 0.0;
						gpsAreaMap.gpsArea.GpsPoint1.longitude = 0.0;
						gpsAreaMap.picture = trainStationNode.ChildNodes[i].Attributes.GetNamedItem("name").Value.ToString();
						gpsAreaCollection.Add(gpsAreaMap);
						photos.Add(gpsAreaMap.picture);
					}
				}

				}
				catch(Exception e)
				{
					MessageBox.Show(trainLine.Name+","+name+"\n"+e.Message, "TrainStationInfo.ParsePhase1");
				}
			}

			/// <summary>
			/// Transfers are other lines, compared by name, that have a station with this exact
			/// name; they are kept once per line index. Photos of those stations are then merged
			/// in, and four fixed map entries are appended.
			/// </summary>
			internal void ParsePhase2(TrainInfo trainInfo)
			{
				GpsAreaMap gpsAreaMap;


				transferLineNames = new System.Collections.ArrayList();
				transferLineNumbers = new System.Collections.ArrayList();

				for(int j=0; j<trainInfo.TrainLineCount; j++)
				{
					TrainLineInfo li = trainInfo.TrainLine(j);
					if(li.Name.Equals(trainLine.Name) == false)
					{
						TrainStationInfo si = li.TrainStation(name);

						if(si != null && transferLineNumbers.Contains(j) == false)
						{
							transferLineNumbers.Add(j);
							transferLineNames.Add(li.Name);
						}
					}
				}

				for(int n=0; n<transferLineNames.Count; n++)
				{
					for(int j=0; j<trainInfo.TrainLineCount; j++)
					{
						TrainLineInfo li = trainInfo.TrainLine(j);

						if(((string)transferLineNames[n]).Equals(li.Name))
						{
							TrainStationInfo si = li.TrainStation(name);

							if(si != null)
							{
								// PhotoCount counts the whole area collection, so what is copied
								// depends on whether the other station's ParsePhase2 has already
								// run and appended its fixed entries.
								for(int i=0; i<si.PhotoCount; i++)
								{
									// The photos list prevents copying the same picture name twice
									// from different transfer stations.
									if(photos.Contains(si.PhotoName(i)) == false)
									{
										photos.Add(si.PhotoName(i));

										gpsAreaMap = new GpsAreaMap();
										gpsAreaMap.gpsArea = si.GpsOfPhoto(i);
										gpsAreaMap.picture = si.PhotoName(i);
										gpsAreaCollection.Add(gpsAreaMap);
									}
								}
							}
						}
					}
				}

				// Fixed map entries follow the station photos; only the second one gets both
				// corner points set, and the others keep zero corners.
				gpsAreaMap = new GpsAreaMap();
				gpsAreaMap.gpsArea.GpsPoint1.latitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.longitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.latitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.longitude = 0.0;
				gpsAreaMap.picture = "jrmap.gif";
				gpsAreaCollection.Add(gpsAreaMap);

				gpsAreaMap = new GpsAreaMap();
				gpsAreaMap.gpsArea.GpsPoint1.latitude = 38.13455657375236;
				gpsAreaMap.gpsArea.GpsPoint1.longitude = 139.04296875;
				gpsAreaMap.gpsArea.GpsPoint2.latitude = 34.45221846974809;
				gpsAreaMap.gpsArea.GpsPoint2.longitude = 140.09765625;
				gpsAreaMap.picture = @"gps\TokyoLayer6.jpg";
				gpsAreaCollection.Add(gpsAreaMap);

				gpsAreaMap = new GpsAreaMap();
				gpsAreaMap.gpsArea.GpsPoint1.latitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.longitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.latitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.longitude = 0.0;
				gpsAreaMap.picture = @"gps\TokyoLayer10.jpg";
				gpsAreaCollection.Add(gpsAreaMap);

				gpsAreaMap = new GpsAreaMap();
				gpsAreaMap.gpsArea.GpsPoint1.latitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.longitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.latitude = 0.0;
				gpsAreaMap.gpsArea.GpsPoint1.longitude = 0.0;
				gpsAreaMap.picture = @"gps\TokyoLayer12.jpg";
				gpsAreaCollection.Add(gpsAreaMap);

			}

			/// <summary>
			/// Valid only after ParsePhase2; before then the list is null.
			/// </summary>
			public int TransferCount
			{
				get
				{
					return transferLineNames.Count;
				}
			}

			public string Name
			{
				get
				{
					return name;
				}
			}

			public string TransferLineName(int index)
			{
				return (string)transferLineNames[index];
			}

			public int TransferLineNumber(int index)
			{
				return (int)transferLineNumbers[index];
			}

			/// <summary>
			/// Counts every area entry, including the appended fixed maps, not just the photo list.
			/// </summary>
			public int PhotoCount
			{
				get
				{
					return gpsAreaCollection.Count;
				}
			}
			public string PhotoName(int index)
			{
				return gpsAreaCollection[index].picture;
			}

			public GpsArea GpsOfPhoto(int index)
			{
				return gpsAreaCollection[index].gpsArea;
			}
			public GpsPoint Gps
			{
				get
				{
					return gps;
				}
			}
			public string JpName
			{
				get
				{
					string str = jpName;
					// Appends 駅 when the name is non-empty and does not already end with it.
					if(jpName.Length>0 && jpName.Substring(jpName.Length-1).Equals("駅")==false)
						str += "駅";

					return str;
				}
			}
			public double KiloMeters
			{
				get
				{
					return km;
				}
			}

		}


		/// <summary>
		/// Parsed document and selected element; both are released once the train data has been
		/// built.
		/// </summary>
		private XmlDocument xmlTrainInfo;
		private XmlNode travelTypeNode;
		private string xmlFileName = null;
		TrainInfo trainInfo;

		~Reader()
		{
			xmlTrainInfo = null;
			instance = null;
		}

		public static Reader Instance
		{
			get
			{
				// The instance is created on the first get and reused after that.
				if(instance == null)
				{
					instance = new Reader();
				}
				return instance;
			}
		}
		/// <summary>
		/// XmlDocument.Load throws on a missing file or malformed XML.
		/// </summary>
		public void Load(string xmlFileName)
		{
			this.xmlFileName = xmlFileName;
			// MEMO : XmlDocument を作成して XML をロードします。
			xmlTrainInfo = new XmlDocument();
			xmlTrainInfo.Load(xmlFileName);
		}

		public string FileName
		{
			get
			{
				return xmlFileName;
			}
		}

		/// <summary>
		/// Directory of the loaded file plus "photos\"; "C:\data\trip.xml" gives "C:\data\photos\",
		/// and a name with no backslash gives just "photos\". Load must have run first.
		/// </summary>
		public string PhotoPath
		{
			get
			{
				string str = "";
				string []sp = xmlFileName.Split('\\');
				for(int i=0; i<sp.Length-1; i++)
				{
					str = str + sp[i] + "\\";
				}
				str += "photos" + "\\";
				return str;
			}
		}

		/// <summary>
		/// Names of all children of the root, including non-element nodes, which report names such
		/// as "#comment".
		/// </summary>
		public string[] TravelTypes
		{
			get
			{
				int count = xmlTrainInfo.DocumentElement.ChildNodes.Count;
				string[] strings = new string[count];
				for(int i=0; i<count; i++)
				{
					strings[i] = xmlTrainInfo.DocumentElement.ChildNodes[i].Name;
				}

				return strings;
			}
		}
		/// <summary>
		/// Matching ignores case; when several children match, the last one wins, and no match
		/// leaves the previous selection in place.
		/// </summary>
		public void SetTravelType(string travelType)
		{
			int count = xmlTrainInfo.DocumentElement.ChildNodes.Count;
			for(int i=0; i<count; i++)
			{
				if(xmlTrainInfo.DocumentElement.ChildNodes[i].Name.ToLower().Equals(travelType.ToLower()))
				{
					travelTypeNode = xmlTrainInfo.DocumentElement.ChildNodes[i];
				}
			}
		}

		/// <summary>
		/// Reading this property performs the parse when the selected element is "train", then
		/// drops the document and node. Reading it again therefore needs a new Load and
		/// SetTravelType.
		/// </summary>
		public bool IsTravelTypeTrain
		{
			get
			{
				bool retVal = false;

				if(travelTypeNode.Name.ToLower().Equals("train"))
				{
					trainInfo = new TrainInfo();
					trainInfo.Parse(travelTypeNode);

					xmlTrainInfo = null; 
					travelTypeNode = null; 
					System.GC.Collect();

					retVal = true;
				}
				return retVal;
			}
		}

		/// <summary>
		/// Null until IsTravelTypeTrain has returned true.
		/// </summary>
		public TrainInfo Train
		{
			get
			{
				return trainInfo;
			}
		}

	}
}
