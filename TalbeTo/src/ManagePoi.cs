/*
 * A single reused full-screen form lists points of interest from GpsPoiManager in a two-column
 * grid of name and rounded distance, filtered by the type chosen in a combo box. DisplayPoiTable
 * rebuilds both the grid's DataTable and the unfiltered poiArrayList from the map loader's current
 * longitude and latitude. The go-to, edit and photo actions find the POI behind the current grid
 * row by scanning poiArrayList with the same filter and comparing names. Static fields keep the
 * chosen type and row across closes so they can be restored next time. Touch drags over the grid
 * scroll it through its hidden vertical scroll bar, and a timer keeps scrolling near the edges.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using TalbeTo.GpsAssembly;

namespace TalbeTo
{
	/// <summary>
	/// Summary description for ManagePoi.
	/// </summary>
	public class ManagePoi : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button uxClose;
		private System.Windows.Forms.Button uxEditPoi;
		private System.Windows.Forms.Button uxGoToPoi;
		private System.Windows.Forms.DataGrid uxPoiTable;
		private System.Windows.Forms.DataGridTableStyle PoiList;
		private System.Windows.Forms.ComboBox uxType;
		private System.Windows.Forms.Label uxTypeLabel;
		/// <summary>
		/// Static, so it outlives each Close; index 2 is "Home" in the item order built by
		/// InitializeComponent.
		/// </summary>
		private static int selectedTypeHistory = 2; 
		/// <summary>
		/// Restored by DisplayPoiTable; if the refreshed table is shorter than this, row 0 is
		/// selected instead.
		/// </summary>
		private static int rowNumberHistory = 0;  

		private System.Windows.Forms.Button uxDown;
		private System.Windows.Forms.Button uxUp;
		private System.Windows.Forms.Button uxPhoto;
		private System.Windows.Forms.Timer uxScrollTimer;
		/// <summary>
		/// Every POI from the last GpsInfoList call, unfiltered; grid rows are only the filtered
		/// subset, so a row index is not an index into this list.
		/// </summary>
		private GpsManager.GpsInfoArrayList poiArrayList;
		private bool goToRequest;
		private DataTable poiDataTable;
		/// <summary>
		/// Whichever of the grid or the type combo last got focus; the Up and Down buttons act only
		/// on that control.
		/// </summary>
		private Control focused;
		/// <summary>
		/// Set by FindSelectedGpsInfo and read by the photo button and both photo handlers.
		/// </summary>
		private GpsManager.GpsInfo gpsInfo = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.uxClose = new System.Windows.Forms.Button();
            this.uxEditPoi = new System.Windows.Forms.Button();
            this.uxGoToPoi = new System.Windows.Forms.Button();
            this.uxPoiTable = new System.Windows.Forms.DataGrid();
            this.PoiList = new System.Windows.Forms.DataGridTableStyle();
            this.uxType = new System.Windows.Forms.ComboBox();
            this.uxTypeLabel = new System.Windows.Forms.Label();
            this.uxDown = new System.Windows.Forms.Button();
            this.uxUp = new System.Windows.Forms.Button();
            this.uxPhoto = new System.Windows.Forms.Button();
            this.uxScrollTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // uxClose
            // 
            this.uxClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxClose.Location = new System.Drawing.Point(3, 204);
            this.uxClose.Name = "uxClose";
            this.uxClose.Size = new System.Drawing.Size(76, 36);
            this.uxClose.TabIndex = 0;
            this.uxClose.Text = "close";
            this.uxClose.Click += new System.EventHandler(this.uxClose_Click);
            // 
            // uxEditPoi
            // 
            this.uxEditPoi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.uxEditPoi.Location = new System.Drawing.Point(82, 204);
            this.uxEditPoi.Name = "uxEditPoi";
            this.uxEditPoi.Size = new System.Drawing.Size(76, 36);
            this.uxEditPoi.TabIndex = 1;
            this.uxEditPoi.Text = "edit";
            this.uxEditPoi.Click += new System.EventHandler(this.uxEditPoi_Click);
            // 
            // uxGoToPoi
            // 
            this.uxGoToPoi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxGoToPoi.Location = new System.Drawing.Point(161, 204);
            this.uxGoToPoi.Name = "uxGoToPoi";
            this.uxGoToPoi.Size = new System.Drawing.Size(76, 36);
            this.uxGoToPoi.TabIndex = 2;
            this.uxGoToPoi.Text = "go to";
            this.uxGoToPoi.Click += new System.EventHandler(this.uxGoToPoi_Click);
            // 
            // uxPoiTable
            // 
            this.uxPoiTable.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uxPoiTable.Font = new System.Drawing.Font("MS Gothic", 14F, System.Drawing.FontStyle.Bold);
            this.uxPoiTable.GridLineColor = System.Drawing.Color.Silver;
            this.uxPoiTable.Location = new System.Drawing.Point(0, 28);
            this.uxPoiTable.Name = "uxPoiTable";
            this.uxPoiTable.RowHeadersVisible = false;
            this.uxPoiTable.Size = new System.Drawing.Size(320, 174);
            this.uxPoiTable.TabIndex = 3;
            this.uxPoiTable.TableStyles.Add(this.PoiList);
            this.uxPoiTable.MouseUp += new System.Windows.Forms.MouseEventHandler(this.uxPoiTable_MouseUp);
            this.uxPoiTable.MouseMove += new System.Windows.Forms.MouseEventHandler(this.uxPoiTable_MouseMove);
            this.uxPoiTable.GotFocus += new System.EventHandler(this.uxPoiTable_GotFocus);
            // 
            // uxType
            // 
            this.uxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxType.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.uxType.Items.Add("[ALL]");
            this.uxType.Items.Add("[KML]");
            this.uxType.Items.Add("Home");
            this.uxType.Items.Add("Other");
            this.uxType.Items.Add("Address");
            this.uxType.Items.Add("Airport");
            this.uxType.Items.Add("Attraction park");
            this.uxType.Items.Add("Castle");
            this.uxType.Items.Add("City");
            this.uxType.Items.Add("Campsite");
            this.uxType.Items.Add("Doctor");
            this.uxType.Items.Add("Dentist");
            this.uxType.Items.Add("Drink Vending Machine");
            this.uxType.Items.Add("High Building");
            this.uxType.Items.Add("Hotel");
            this.uxType.Items.Add("Hot Spring");
            this.uxType.Items.Add("Museum");
            this.uxType.Items.Add("Park (General/Central)");
            this.uxType.Items.Add("Park (National)");
            this.uxType.Items.Add("Office");
            this.uxType.Items.Add("Post Office");
            this.uxType.Items.Add("Sauna");
            this.uxType.Items.Add("Super marked");
            this.uxType.Items.Add("Swimming pool");
            this.uxType.Items.Add("Restaurant (Fastfood)");
            this.uxType.Items.Add("Restaurant (General)");
            this.uxType.Items.Add("Restaurant (Sushi)");
            this.uxType.Items.Add("Temple");
            this.uxType.Items.Add("Tori");
            this.uxType.Items.Add("Train Station");
            this.uxType.Items.Add("Wifi HotSpot");
            this.uxType.Items.Add("Zoo");
            this.uxType.Location = new System.Drawing.Point(38, 3);
            this.uxType.Name = "uxType";
            this.uxType.Size = new System.Drawing.Size(282, 30);
            this.uxType.TabIndex = 21;
            this.uxType.SelectedIndexChanged += new System.EventHandler(this.uxType_SelectedIndexChanged);
            this.uxType.GotFocus += new System.EventHandler(this.uxType_GotFocus);
            // 
            // uxTypeLabel
            // 
            this.uxTypeLabel.Location = new System.Drawing.Point(2, 5);
            this.uxTypeLabel.Name = "uxTypeLabel";
            this.uxTypeLabel.Size = new System.Drawing.Size(40, 20);
            this.uxTypeLabel.Text = "type";
            // 
            // uxDown
            // 
            this.uxDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxDown.Location = new System.Drawing.Point(275, 203);
            this.uxDown.Name = "uxDown";
            this.uxDown.Size = new System.Drawing.Size(45, 35);
            this.uxDown.TabIndex = 46;
            this.uxDown.Text = "Down";
            this.uxDown.Visible = false;
            this.uxDown.Click += new System.EventHandler(this.uxDown_Click);
            // 
            // uxUp
            // 
            this.uxUp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxUp.Location = new System.Drawing.Point(228, 203);
            this.uxUp.Name = "uxUp";
            this.uxUp.Size = new System.Drawing.Size(45, 35);
            this.uxUp.TabIndex = 47;
            this.uxUp.Text = "Up";
            this.uxUp.Visible = false;
            this.uxUp.Click += new System.EventHandler(this.uxUp_Click);
            // 
            // uxPhoto
            // 
            this.uxPhoto.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxPhoto.Location = new System.Drawing.Point(240, 204);
            this.uxPhoto.Name = "uxPhoto";
            this.uxPhoto.Size = new System.Drawing.Size(76, 36);
            this.uxPhoto.TabIndex = 50;
            this.uxPhoto.Text = "photo";
            this.uxPhoto.Click += new System.EventHandler(this.uxPhoto_Click_1);
            // 
            // uxScrollTimer
            // 
            this.uxScrollTimer.Interval = 180;
            this.uxScrollTimer.Tick += new System.EventHandler(this.uxScrollTimer_Tick);
            // 
            // ManagePoi
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxGoToPoi);
            this.Controls.Add(this.uxPhoto);
            this.Controls.Add(this.uxDown);
            this.Controls.Add(this.uxUp);
            this.Controls.Add(this.uxType);
            this.Controls.Add(this.uxTypeLabel);
            this.Controls.Add(this.uxPoiTable);
            this.Controls.Add(this.uxEditPoi);
            this.Controls.Add(this.uxClose);
            this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "ManagePoi";
            this.Text = "ManagePoi";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.ManagePoi_Deactivate);
            this.Load += new System.EventHandler(this.ManagePoi_Load);
            this.Activated += new System.EventHandler(this.ManagePoi_Activated);
            this.Resize += new System.EventHandler(this.ManagePoi_Resize);
            this.ResumeLayout(false);

        }
		#endregion
		
		/// <summary>
		/// Walks the control tree recursively and collapses any scroll bar to zero width or height,
		/// keeping the vertical one in vScollBar so drag scrolling can still move it. It runs again
		/// on every Resize because scaling can resize the bars.
		/// </summary>
		private void ApplyScrollBarWidth(Control.ControlCollection controls)
		{
			foreach (Control c in controls)
			{
				if ( c.GetType() == typeof(VScrollBar) || c.GetType() == typeof(HScrollBar) )
				{
					if ( c.GetType() == typeof(VScrollBar) )
					{
						vScollBar = (VScrollBar)c;
						c.Width = 0;
					}
					else
					{
						c.Height = 0;
					}
				}
				if (c.Controls.Count > 0)
				{
					ApplyScrollBarWidth(c.Controls);
				}
			}
		}

		/// <summary>
		/// Builds the form on first access and returns that same object afterwards.
		/// </summary>
		public static ManagePoi Instance
		{
			get
			{
				if (instance == null)
					instance = new ManagePoi();
				return instance;
			}
		}

		private static ManagePoi instance = null;
		private string poiName = "";
		private bool scrollDirectionIsDown = true;

		private ManagePoi()
		{
			InitializeComponent();
			// Mono gives a tapped cell's focus to the grid's edit box: the grid sees Enter, not GotFocus.
			uxPoiTable.Enter += new System.EventHandler(this.uxPoiTable_GotFocus);

			// apply scaling
			PhoneScreenResolution.Instance.ApplyScaling(this, false);

			goToRequest = false;
			// Setting this raises SelectedIndexChanged, which sets the map's POI type and fills
			// the table before the form has a handle.
			uxType.SelectedIndex = selectedTypeHistory;

			// The scroll bar has to be found before any MouseMove, which dereferences vScollBar.
			ApplyScrollBarWidth(uxPoiTable.Controls);
			// Mono's DataGrid keeps its scroll bars out of Controls and hands them only to subclasses.
			if (vScollBar == null)
				vScollBar = (VScrollBar)typeof(DataGrid).GetProperty("VertScrollBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(uxPoiTable, null);

			GpsPoiManager.Instance.PoiTypeToDisplayOnMap = uxType.Text;
		}

		/// <summary>
		/// Appends any POI symbol not already listed, such as KML symbols, after the built-in
		/// types, so the built-in indices saved in selectedTypeHistory keep their meaning; Contains
		/// skips duplicates.
		/// </summary>
		private void FillPoiTypeListBox()
		{
			GpsPoiManager gpsPoi = GpsPoiManager.Instance;
			GpsManager.GpsInfoArrayList arrayList = gpsPoi.GpsInfoList(
				GpsMapLoader.Instance.Longitude, GpsMapLoader.Instance.Latitude);
			for(int i=0; i<arrayList.Count; i++)
			{
				if ( ! uxType.Items.Contains(arrayList[i].Symbol) )
					uxType.Items.Add(arrayList[i].Symbol);
			}
		}

		public string PoiName
		{
			get
			{
				return poiName;
			}
		}

		public bool GoToRequest
		{
			set
			{
				goToRequest = value;
			}
			get 
			{
				return goToRequest;
			}
		}

		/// <summary>
		/// Columns are created once, and rows are cleared and refilled on each call. "[ALL]"
		/// matches every POI, "[KML]" matches symbols starting with "KML", and any other text needs
		/// an exact symbol match.
		/// </summary>
		private void DisplayPoiTable(string symbol)
		{
			DataColumn column, column2;
			if (poiDataTable == null)
			{
				poiDataTable = new DataTable("PoiList");
				column = new DataColumn("Name");
				column2 = new DataColumn("Dist.");
				poiDataTable.Columns.Add(column);
				poiDataTable.Columns.Add(column2);
			}
			poiDataTable.Rows.Clear();

			GpsPoiManager gpsPoi = GpsPoiManager.Instance;
			poiArrayList = gpsPoi.GpsInfoList(GpsMapLoader.Instance.Longitude, GpsMapLoader.Instance.Latitude);

			for(int i=0; i<poiArrayList.Count; i++)
			{			
				string[] row = new string[] {null, null};

				GpsManager.GpsInfo gpsInfo = poiArrayList[i];
				if (symbol.Equals("[ALL]") || 
					symbol.Equals(gpsInfo.Symbol) || 
					(gpsInfo.Symbol.StartsWith("KML") && (symbol == "[KML]"))
					)
				{						
					row[0] = gpsInfo.Name;
					// Math.Round rounds midpoints to even, so 12.6 gives "13km" and 2.5 gives
					// "2km".
					row[1] = Math.Round(gpsInfo.Distance,0).ToString() + "km";

					poiDataTable.Rows.Add(row);
				}
			}

			uxPoiTable.SuspendLayout();

            // The table style only applies when its MappingName equals the DataTable name,
            // "PoiList".
            uxPoiTable.TableStyles[0].MappingName = poiDataTable.TableName;
            uxPoiTable.DataSource = poiDataTable;
            // Integer division leaves the remainder to the distance column: width 250 gives 187
            // and 63.
            int pWidth = Screen.PrimaryScreen.Bounds.Width;
            uxPoiTable.TableStyles[0].GridColumnStyles[0].Width = pWidth * 3 / 4;
            uxPoiTable.TableStyles[0].GridColumnStyles[1].Width = pWidth - (pWidth * 3 / 4);

            uxPoiTable.ResumeLayout(true);
            uxPoiTable.Refresh();

			// Mono sets a current row only on a grid that has its handle; before that (the
			// constructor at map start) Load shows the table again and restores the row.
			if (!uxPoiTable.IsHandleCreated)
				return;
			if (rowNumberHistory < ((DataTable)uxPoiTable.DataSource).Rows.Count)
			{
				uxPoiTable.Select(rowNumberHistory);
				uxPoiTable.CurrentRowIndex = rowNumberHistory;
			}
			else if (((DataTable)uxPoiTable.DataSource).Rows.Count > 0)
			{
				uxPoiTable.Select(0);
				uxPoiTable.CurrentRowIndex = 0;
			}
		}

		private void uxClose_Click(object sender, System.EventArgs e)
		{
			selectedTypeHistory = uxType.SelectedIndex;
			// Saved so the next DisplayPoiTable can reselect this row.
			rowNumberHistory = uxPoiTable.CurrentCell.RowNumber;
			Close();
		}

		/// <summary>
		/// Matches the POI that passes the type filter and whose name equals the current row's Name
		/// cell; with two same-named POIs, the first in the list wins. If the list is empty,
		/// gpsInfo stays null and the error box is shown.
		/// </summary>
		private void uxGoToPoi_Click(object sender, System.EventArgs e)
		{
			GpsMapLoader.Instance.GotoCurPosition = false;

			gpsInfo = null;
			string type = uxType.Items[uxType.SelectedIndex].ToString();
			for(int i=0; i<poiArrayList.Count; i++)
			{
				gpsInfo = poiArrayList[i];
				if ( type.Equals("[ALL]") || type.Equals(gpsInfo.Symbol) || (type == "[KML]" && gpsInfo.Symbol.StartsWith("KML")) )
				{
                    int rowNum = uxPoiTable.CurrentCell.RowNumber;
                    if (poiDataTable.Rows[rowNum][0].ToString().Equals(gpsInfo.Name))
                    {
                        poiName = gpsInfo.Name;
                        break;
                    }
				}
			}

			if (gpsInfo != null)
			{
				// Moves the map loader to the POI and sets goToRequest, which the caller can read
				// through GoToRequest after the form closes.
				GpsMapLoader.Instance.Longitude = gpsInfo.Longitude;
				GpsMapLoader.Instance.Latitude = gpsInfo.Latitude;;
				goToRequest = true;

				selectedTypeHistory = uxType.SelectedIndex;
				rowNumberHistory = uxPoiTable.CurrentCell.RowNumber;

				Close();
			}
			else
			{
				MessageBox.Show("Location not found on map", "Error");
			}
		}

		/// <summary>
		/// History is saved before the dialog opens, so the DisplayPoiTable call afterwards
		/// reselects the same row once the edited POI data is reloaded.
		/// </summary>
		private void uxEditPoi_Click(object sender, System.EventArgs e)
		{
			if (poiArrayList != null)
			{
				selectedTypeHistory = uxType.SelectedIndex;
                rowNumberHistory = uxPoiTable.CurrentCell.RowNumber;
	
				GpsManager.GpsInfo gpsInfo = null;
				string type = uxType.Items[uxType.SelectedIndex].ToString();
				for(int i=0; i<poiArrayList.Count; i++)
				{
					gpsInfo = poiArrayList[i];
					if ( type.Equals("[ALL]") || type.Equals(gpsInfo.Symbol) || (type == "[KML]" && gpsInfo.Symbol.StartsWith("KML")) )
					{
                        int rowNum = uxPoiTable.CurrentCell.RowNumber;
                        if (poiDataTable.Rows[rowNum][0].ToString().Equals(gpsInfo.Name))
                        {
						    break;
                        }
					}
				}
				
				if (gpsInfo != null)
				{
					// Opens the POI editor modally at this POI's coordinates, using the file
					// "Poi.poixml" in GpsInfo.PoiDir.
					PoiInfo gpsPoiInfo = new PoiInfo(
						gpsInfo.Longitude,
						gpsInfo.Latitude,
                        GpsInfo.PoiDir,
						"Poi.poixml");
					gpsPoiInfo.Owner = this;
					gpsPoiInfo.ShowDialog();

					DisplayPoiTable(uxType.Items[uxType.SelectedIndex].ToString());
				}
				else
				{
					MessageBox.Show("Location not found on map", "Error");
				}
			}
		}

		private void uxType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string symbol = uxType.Items[uxType.SelectedIndex].ToString();
			GpsPoiManager gpsPoi = GpsPoiManager.Instance;
			gpsPoi.PoiTypeToDisplayOnMap = symbol;
			DisplayPoiTable(uxType.Items[uxType.SelectedIndex].ToString());
		}

		/// <summary>
		/// Moves the grid selection up one row, wrapping from row 0 to the last row, or moves the
		/// type combo up one item, wrapping to the last item. Changing the combo refills the table
		/// through SelectedIndexChanged. Focus is given back to the grid so the next press still
		/// acts on it.
		/// </summary>
		private void uxUp_Click(object sender, System.EventArgs e)
		{
			if (uxPoiTable == focused)
			{
				if (uxPoiTable.CurrentCell.RowNumber > 0)
					uxPoiTable.UnSelect(uxPoiTable.CurrentCell.RowNumber);
			
				if (uxPoiTable.CurrentCell.RowNumber > 0)
				{
					uxPoiTable.Select(uxPoiTable.CurrentCell.RowNumber - 1);
					uxPoiTable.CurrentRowIndex = uxPoiTable.CurrentCell.RowNumber - 1;
				}
				else if (((DataTable)this.uxPoiTable.DataSource).Rows.Count > 0)
				{
					uxPoiTable.Select(((DataTable)this.uxPoiTable.DataSource).Rows.Count - 1);
					uxPoiTable.CurrentRowIndex = ((DataTable)this.uxPoiTable.DataSource).Rows.Count - 1;
				}
				uxPoiTable.Focus();
			}
			if (uxType == focused)
			{
				if (uxType.SelectedIndex > 0)
					uxType.SelectedIndex--;
				else
					uxType.SelectedIndex = uxType.Items.Count - 1;
			}
		}

		/// <summary>
		/// Mirrors uxUp_Click downward: the last row wraps to row 0 and the last combo item wraps
		/// to the first.
		/// </summary>
		private void uxDown_Click(object sender, System.EventArgs e)
		{
			if (uxPoiTable == focused)
			{
				if (uxPoiTable.CurrentCell.RowNumber > 0)
					uxPoiTable.UnSelect(uxPoiTable.CurrentCell.RowNumber);
			
				if (uxPoiTable.CurrentCell.RowNumber < ((DataTable)this.uxPoiTable.DataSource).Rows.Count - 1)
				{
					uxPoiTable.Select(uxPoiTable.CurrentCell.RowNumber + 1);
					uxPoiTable.CurrentRowIndex = uxPoiTable.CurrentCell.RowNumber + 1;
				}
				else if (((DataTable)this.uxPoiTable.DataSource).Rows.Count > 0)
				{
					uxPoiTable.Select(0);
					uxPoiTable.CurrentRowIndex = 0;
				}
				uxPoiTable.Focus();
			}
			if (uxType == focused)
			{
				if (uxType.SelectedIndex < uxType.Items.Count - 1)
					uxType.SelectedIndex++;
				else
					uxType.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Also wired to the grid's Enter event in the constructor.
		/// </summary>
		private void uxPoiTable_GotFocus(object sender, System.EventArgs e)
		{
			focused = (Control)sender;
		}

		private void uxType_GotFocus(object sender, System.EventArgs e)
		{
			focused = (Control)sender;
		}

		private void uxPhoto_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Opens the Photo dialog for the selected POI; its next and previous callbacks move the
		/// grid selection and return the new POI's photo path.
		/// </summary>
		private void uxPhoto_Click_1(object sender, System.EventArgs e)
		{
			FindSelectedGpsInfo();
			if (gpsInfo != null)
			{
				Photo photo = new Photo(gpsInfo.Photo);
				photo.NextPhotoHandler += new TalbeTo.Photo.NextPhotoDelegate(NextPhotoHandler);
				photo.PreviousPhotoHandler += new TalbeTo.Photo.PreviousPhotoDelegate(PreviousPhotoHandler);
				photo.PhotoMenu(false);
				photo.PreviousNextMenu(true);
				photo.Owner = this;
				photo.ShowDialog();
				photo = null;
			}
		}
		
		/// <summary>
		/// Stores its result in the gpsInfo field rather than returning it, using the same
		/// filter-and-name match as go-to.
		/// </summary>
		private void FindSelectedGpsInfo()
		{
			string type = uxType.Items[uxType.SelectedIndex].ToString();
			for(int i=0; i<poiArrayList.Count; i++)
			{
				gpsInfo = poiArrayList[i];
				if ( type.Equals("[ALL]") || type.Equals(gpsInfo.Symbol) || (type == "[KML]" && gpsInfo.Symbol.StartsWith("KML")) )
				{
					int rowNum = uxPoiTable.CurrentCell.RowNumber;
					if (poiDataTable.Rows[rowNum][0].ToString().Equals(gpsInfo.Name))
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Goes through uxDown_Click, so the row only moves when the grid was the last focused
		/// control.
		/// </summary>
		public string NextPhotoHandler(Object sender, System.EventArgs e)
		{
			uxDown_Click(sender, e);
			FindSelectedGpsInfo();
			return gpsInfo.Photo;
		}

		public string PreviousPhotoHandler(Object sender, System.EventArgs e)
		{
			uxUp_Click(sender, e);
			FindSelectedGpsInfo();
			return gpsInfo.Photo;
		}

		/// <summary>
		/// Runs once the handle exists, so this second DisplayPoiTable call can restore the saved
		/// row; errors are shown in a message box instead of being thrown.
		/// </summary>
		private void ManagePoi_Load(object sender, System.EventArgs e)
		{
			try
			{
				FillPoiTypeListBox();
				DisplayPoiTable(uxType.Items[uxType.SelectedIndex].ToString());
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Sorry. An error occured loading POI table");
			}
		}

		/// <summary>
		/// Shrinks the form to one pixel at the origin rather than hiding it.
		/// </summary>
		private void ManagePoi_Deactivate(object sender, System.EventArgs e)
		{
			// hide form
			WindowState = FormWindowState.Normal;
			Height = 1;
			Width = 1;
			Top = 0;
			Left = 0;
		}

		/// <summary>
		/// Restores full-screen size and clears poiName, which only a successful go-to sets.
		/// </summary>
		private void ManagePoi_Activated(object sender, System.EventArgs e)
		{
			WindowState = FormWindowState.Maximized;
			Height = Screen.PrimaryScreen.Bounds.Height;
			Width = Screen.PrimaryScreen.Bounds.Width;
			Top = 0;
			Left = 0;

			poiName = "";
		}

		private void ManagePoi_Resize(object sender, System.EventArgs e)
		{
			// apply scaling
			PhoneScreenResolution.Instance.ApplyScaling(this, false);

			ApplyScrollBarWidth(uxPoiTable.Controls);
		}

		int lastX = 0;
		/// <summary>
		/// Y position of the last accepted drag step; it only updates once the finger has moved
		/// more than 20 pixels.
		/// </summary>
		int lastY = 0;
		VScrollBar vScollBar;

		/// <summary>
		/// Each step is LargeChange / 12 + 1, so LargeChange 60 gives 6, with SmallChange used near
		/// the ends. A finger moving up scrolls down. Within 45 pixels of the top or bottom edge
		/// the timer starts to keep scrolling until MouseUp.
		/// </summary>
		private void uxPoiTable_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (vScollBar.Visible)
			{
				if (Math.Abs(e.Y - lastY) > 20)
				{
					int largeStep = vScollBar.LargeChange / 12 + 1;

					// scroll down
					if (e.Y < lastY)
					{
						if (vScollBar.Value < vScollBar.Maximum - largeStep)
							vScollBar.Value += largeStep;
						else if (vScollBar.Value < vScollBar.Maximum - vScollBar.SmallChange)
							vScollBar.Value += vScollBar.SmallChange;

						scrollDirectionIsDown = true;

						if (e.Y < 45)
							uxScrollTimer.Enabled = true;					 
					}
					// scroll up
					else if (e.Y > lastY)
					{
						if (vScollBar.Value >= vScollBar.Minimum + largeStep)
							vScollBar.Value -= largeStep;
						else if (vScollBar.Value >= vScollBar.Minimum + vScollBar.SmallChange)
							vScollBar.Value -= vScollBar.SmallChange;

						scrollDirectionIsDown = false;

						if (e.Y >= uxPoiTable.Height - 45)
							uxScrollTimer.Enabled = true;					 
					}

					lastX = e.X;
					lastY = e.Y;
				}
			}
		}

		private void uxPoiTable_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			uxScrollTimer.Enabled = false;
		}

		/// <summary>
		/// Every 180 ms it moves the bar one SmallChange in the last drag direction, clamped to
		/// Minimum and Maximum.
		/// </summary>
		private void uxScrollTimer_Tick(object sender, System.EventArgs e)
		{
			if (scrollDirectionIsDown)
			{
				if (vScollBar.Value < vScollBar.Maximum)
					vScollBar.Value = Math.Min(vScollBar.Value + vScollBar.SmallChange, vScollBar.Maximum);
				else
					return;
			}
			else
			{
				if (vScollBar.Value >= vScollBar.Minimum)
					vScollBar.Value = Math.Max(vScollBar.Value - vScollBar.SmallChange, vScollBar.Minimum);
				else
					return;
			}
		}

    }
}
