/*
 * Keeps points of interest in an XML document whose root holds Poi elements, each with lon and lat
 * attributes and name, sym and photo children in that order. A dictionary keyed by coordinates
 * rounded to three decimals mirrors those elements, so Find, Add and Delete reach a point without
 * scanning the document. Read has to run first, because doc is null until it does and the other
 * members use it. Write saves to disk and reloads. The two GpsInfoList overloads walk the document
 * itself: one sorts points by distance from a position, the other places them on map tiles,
 * filtered by symbol.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace TalbeTo.GpsAssembly
{
	public class GpsPoiManager : GpsManager
	{
		private XmlDocument doc;
		/// <summary>
		/// "[ALL]" shows every point, "[KML]" shows symbols starting with "KML.", and any other
		/// value shows only points whose sym equals it exactly.
		/// </summary>
		private string poiTypeToDisplayOnMap="[ALL]";
		/// <summary>
		/// Rebuilt by FillNodes after each load; Add and Delete keep it in step with the document
		/// between loads.
		/// </summary>
		private Dictionary<string, XmlNode> nodes = new Dictionary<string, XmlNode>();
		private static GpsPoiManager instance;
		/// <summary>
		/// The constructor is public as well, so other instances with their own document can exist
		/// beside this shared one.
		/// </summary>
		public static GpsPoiManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GpsPoiManager();
				}
				return instance;
			}
		}
		static GpsPoiManager()
		{
		}
		public GpsPoiManager()
		{
		}

		/// <summary>
		/// Returns null when no point is keyed here. Otherwise the GpsInfo carries the coordinates
		/// passed in rather than the stored ones, with -1 for screen position and distance.
		/// </summary>
		public GpsInfo Find(double longitude, double latitude)
		{
			GpsInfo info = null;
			string name = "";
			string sym = "";
			string poiPhoto = "";
			XmlNode n = InternalFind(longitude, latitude);
			if (n != null)
			{
				// Children are read by position, so an element with fewer than three children
				// throws here.
				name = n.ChildNodes[0].InnerText;
				sym = n.ChildNodes[1].InnerText;
				poiPhoto = n.ChildNodes[2].InnerText;

				info = new GpsInfo(-1, -1, longitude, latitude, name, sym, poiPhoto, -1);
			}
			return info;
		}
		private XmlNode InternalFind(double longitude, double latitude)
		{
			XmlElement root = doc.DocumentElement;
			XmlNode ret = null;
			nodes.TryGetValue(Key(longitude, latitude), out ret);
			return ret;
		}
		public string PoiTypeToDisplayOnMap
		{
			set
			{
				poiTypeToDisplayOnMap = value;
			}
		}
		/// <summary>
		/// The rounded values are joined with no separator: 12.34567 and 45.6789 give
		/// "12.34645.679". Points within about 0.0005 degrees of each other share a key.
		/// </summary>
		private string Key(double longitude, double latitude)
		{
			return Math.Round(longitude, 3).ToString(CultureInfo.InvariantCulture) +
				Math.Round(latitude, 3).ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// The element stays in the document and is only marked. Its "DELETED:" name makes the
		/// distance list skip it, and after the next load it is keyed at -1000,-1000.
		/// </summary>
		public void Delete(double longitude, double latitude)
		{
            XmlNode n = InternalFind(longitude, latitude);
			XmlElement root = doc.DocumentElement;
			if (n != null)
			{
                nodes.Remove(Key(longitude, latitude));
				n.ChildNodes[0].InnerText = "DELETED:" + n.ChildNodes[0].InnerText;
				n.Attributes["lon"].Value = "-1000";
				n.Attributes["lat"].Value = "-1000";
			}
		}
		/// <summary>
		/// When a point already exists at the same three-decimal key, its fields are overwritten in
		/// place and no element is added.
		/// </summary>
		public void Add(double longitude, double latitude, string poiString, string poiSymbol, string poiPhoto)
		{
            XmlNode newChild;
			XmlNode n = InternalFind(longitude, latitude);
			XmlElement root = doc.DocumentElement;
			if (n != null)
			{
				try
				{	
					// If the element has fewer than three children, the exception is swallowed,
					// leaving any fields already set changed.
					n.ChildNodes[0].InnerText = poiString;
					n.ChildNodes[1].InnerText = poiSymbol;
					n.ChildNodes[2].InnerText = poiPhoto;
				}
				catch
				{

				}
			}
			else
			{
				newChild = doc.CreateElement("Poi");
				XmlElement nameElement = doc.CreateElement("name");
				nameElement.InnerText = poiString;
				newChild.AppendChild(nameElement);
				XmlElement symElement = doc.CreateElement("sym");
				symElement.InnerText = poiSymbol;
				newChild.AppendChild(symElement);
				XmlElement photoElement = doc.CreateElement("photo");
				photoElement.InnerText = poiPhoto;
				newChild.AppendChild(photoElement);

				XmlAttribute longAttr = doc.CreateAttribute("lon");
				// The attributes keep five decimals while the key uses three: 12.345678 is stored
				// as "12.34568" but keyed as "12.346".
				longAttr.Value = Math.Round(longitude,5).ToString(CultureInfo.InvariantCulture);
				newChild.Attributes.Append(longAttr);
				XmlAttribute latAttr = doc.CreateAttribute("lat");
				latAttr.Value = Math.Round(latitude,5).ToString(CultureInfo.InvariantCulture);
				newChild.Attributes.Append(latAttr);
				// This cannot hit a duplicate, because InternalFind has just found no entry for
				// this key.
				nodes.Add(Key(longitude, latitude), newChild);

				root.AppendChild(newChild);
			}
		}
		/// <summary>
		/// Load order: the ".firstInstall" working copy, then the plain file, then its "old_" backup,
		/// else an empty PoiList root. Any exception falls back to that backup, then to an empty root.
		/// </summary>
		public void Read(string poiSubDir, string poiFileName)
		{
			try
			{
				doc = new XmlDocument();
				if (File.Exists(poiSubDir + poiFileName + ".firstInstall"))
				{
					doc.Load(poiSubDir + poiFileName + ".firstInstall");
				}
				else if (File.Exists(poiSubDir + poiFileName))
				{
					// The working copy is created from the plain file on first load, so later
					// reads and Write use only the ".firstInstall" file. The copy cannot clash,
					// because this branch runs only when that file is absent.
					File.Copy(poiSubDir + poiFileName, poiSubDir + poiFileName + ".firstInstall");
					doc.Load(poiSubDir + poiFileName);
				}
				else if (File.Exists(poiSubDir + "old_" + poiFileName + ".firstInstall"))
				{
					doc = new XmlDocument();
					doc.Load(poiSubDir + "old_" + poiFileName + ".firstInstall");
				}
				else
				{
					doc.AppendChild(doc.CreateElement("PoiList"));
				}
			}
			catch
			{
				try
				{
					doc = new XmlDocument();
					doc.Load(poiSubDir + "old_" + poiFileName + ".firstInstall");
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Unable to reed old_" + poiFileName);
					doc.AppendChild(doc.CreateElement("PoiList"));
				}	
			}
			FillNodes();
		}
		/// <summary>
		/// Keys the POIs of the loaded document, so Find, Add and Delete reach them.
		/// </summary>
		private void FillNodes()
		{
			nodes.Clear();
			foreach (XmlNode n in doc.DocumentElement)
			{
				// The indexer lets a later element with the same key replace an earlier one. A
				// child without parsable lon and lat throws, and the exception leaves Read.
				nodes[Key(double.Parse(n.Attributes["lon"].Value, CultureInfo.InvariantCulture), double.Parse(n.Attributes["lat"].Value, CultureInfo.InvariantCulture))] = n;
			}
		}
		/// <summary>
		/// Each step has its own try, so one failed step does not stop the later ones. The current
		/// working copy is copied to an "old_" backup before it is deleted and saved again; a failed
		/// save puts the backup back.
		/// </summary>
		public void Write(string poiSubDir, string poiFileName)
		{
			try
			{
				try
				{
					if (File.Exists(poiSubDir + "old_" + poiFileName + ".firstInstall"))
						File.Delete(poiSubDir + "old_" + poiFileName + ".firstInstall");
				}
				catch
				{
				}
				try
				{
					// The first save has no working copy to back up yet.
					if (File.Exists(poiSubDir + poiFileName + ".firstInstall"))
						File.Copy(poiSubDir + poiFileName + ".firstInstall", poiSubDir + "old_" + poiFileName + ".firstInstall");
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Copy to old file failed");
				}
				try
				{
					File.Delete(poiSubDir + poiFileName + ".firstInstall");
				}
				catch
				{
				}

				try
				{
					doc.Save(poiSubDir + poiFileName + ".firstInstall");
					// After a good save, doc is emptied and filled again from the saved file
					// below, so memory matches disk.
					doc = new XmlDocument();
				}
				catch (Exception ex)
				{
					// The working copy deleted above is put back from its backup.
					try
					{
						File.Copy(poiSubDir + "old_" + poiFileName + ".firstInstall", poiSubDir + poiFileName + ".firstInstall", true);
					}
					catch
					{
					}
					MessageBox.Show(ex.Message, "Write failed");
				}
				
				try
				{
					// This runs whether or not the save worked. After a failed save it loads the
					// restored backup, so edits that never reached disk are dropped from memory.
					doc.Load(poiSubDir + poiFileName + ".firstInstall");
					FillNodes();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "GpsPoiManager.Write error");
			}
		}
		/// <summary>
		/// Returns every point not marked deleted, with its distance (CalcDistance divided by 1000)
		/// from the given position, in ascending order. Elements without readable lon and lat are
		/// skipped by the catch; sym defaults to "Pin" and photo to "".
		/// </summary>
		public GpsInfoArrayList GpsInfoList(double longitude, double latitude)
		{
			GpsInfoArrayList retList = new GpsInfoArrayList();
			XmlElement root = doc.DocumentElement;

			foreach (XmlNode childNode in root)
			{
				try
				{
					string sLon = childNode.Attributes.GetNamedItem("lon").Value;
					string sLat = childNode.Attributes.GetNamedItem("lat").Value;
					double lon = double.Parse(sLon, CultureInfo.InvariantCulture);
					double lat = double.Parse(sLat, CultureInfo.InvariantCulture);
					string name = childNode.ChildNodes[0].InnerText;
					string sym = "Pin";
					string poiPhoto = "";
					int XM = -1;
					int YM = -1;
					double distance = GpsUtils.CalcDistance(lon, lat, longitude, latitude) / 1000;
					if (childNode.ChildNodes.Count > 1)
						sym = childNode.ChildNodes[1].InnerText;
					if (childNode.ChildNodes.Count > 2)
						poiPhoto = childNode.ChildNodes[2].InnerText;

					if (!name.StartsWith("DELETED"))
					{
						bool inserted = false;
						//insert object in correct position according to distance
						if (retList.Count > 0)
						{
							// This is an insertion sort. The strict comparison places a new item
							// after existing equal ones. Distances arriving as 3, 1, 2 give [3],
							// then [1,3], then [1,2,3].
							for (int i = 0; i < retList.Count && inserted == false; i++)
							{
								if (distance < retList[i].Distance)
								{
									retList.Insert(i, new GpsManager.GpsInfo(XM, YM, lon, lat, name, sym, poiPhoto, distance));
									inserted = true;
								}
							}
						}
						if (inserted == false)
						{
							retList.Add(new GpsInfo(XM, YM, lon, lat, name, sym, poiPhoto, distance));
						}
					}
				}
				catch (Exception)
				{
				}
			}
			return retList;
		}
		/// <summary>
		/// Each point that passes the type filter is tested against every non-null tile. Each tile
		/// containing it adds one entry, so a point inside overlapping tiles appears more than
		/// once. Its pixel position is offset by 256 per tile from the centre tile: XMC 10 in tile
		/// X=3 with centerX=1 gives 10 + 2*256 = 522. Distance is 0.
		/// </summary>
		override public GpsInfoArrayList GpsInfoList(GpsMapLoader.LatLongRectangle[,] rectangle, int nX, int nY, int centerX, int centerY )
		{
			GpsInfoArrayList retList = new GpsInfoArrayList();
			XmlElement root = doc.DocumentElement;
			if (root != null)
			{
				foreach (XmlNode childNode in root)
				{
					try
					{
						string sym = "Pin";
						if (childNode.ChildNodes.Count > 1)
							sym = childNode.ChildNodes[1].InnerText;
						bool render = false;
						if (sym.Equals(poiTypeToDisplayOnMap))
						{
							render = true;
						}
						if( poiTypeToDisplayOnMap.Equals("[ALL]" ))
						{
							render = true;
						}
                        if (poiTypeToDisplayOnMap.Equals("[KML]") && sym.StartsWith("KML."))
                        {
                            render = true;
                        }
						if (render)
						{
							string sLon = childNode.Attributes.GetNamedItem("lon").Value;
							string sLat = childNode.Attributes.GetNamedItem("lat").Value;
							// The en-US number format uses the same decimal point as the invariant
							// culture that Add and FillNodes use.
							double lon = double.Parse(sLon, new CultureInfo("en-US", false).NumberFormat);
							double lat = double.Parse(sLat, new CultureInfo("en-US", false).NumberFormat);
							int XMC;
							int YMC;
							for (int X = 0; X < nX; X++)
							{
								for (int Y = 0; Y < nY; Y++)
								{
									if (rectangle[X, Y] != null)
									{
										if (rectangle[X, Y].Inside(lon, lat, out XMC, out YMC))
										{
											try
											{
												string name = childNode.ChildNodes[0].InnerText;
												string poiPhoto = "";
												if (childNode.ChildNodes.Count > 2)
													poiPhoto = childNode.ChildNodes[2].InnerText;
												retList.Add(new GpsInfo(XMC + (X - centerX) * 256, YMC + (Y - centerY) * 256, lon, lat, name, sym, poiPhoto, 0.0));
											}
											catch
											{
											}
										}
									}
								}
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
			return retList;
		}
	}
}
