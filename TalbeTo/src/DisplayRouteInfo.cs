/*
 * Shows a set of found routes one at a time, each a DataTable in the given DataSet, in a
 * two-column grid with previous and next buttons and an "n of m" label. Setting DisplayRouteIndex
 * is the one path that picks a table, rebinds the grid through DisplayRoute and updates the label
 * and buttons; the constructor starts it at the first table. A tap in the grid's second column
 * builds a "station(line)" string from the tapped row and a neighbouring row, then opens it in a
 * modal TrainLineVisualization owned by this form. The form shrinks to a 1x1 window at the origin
 * when it loses focus and fills the screen again when it is reactivated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace TalbeTo
{
    public class DisplayRouteInfo : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each table is one route option, and DisplayRouteIndex indexes into its Tables
        /// collection.
        /// </summary>
        DataSet results;
        /// <summary>
        /// Backing field for DisplayRouteIndex; write it only through the property so the grid,
        /// label and buttons stay in step.
        /// </summary>
        int index;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button uxClose;
        private System.Windows.Forms.Label uxOptionInfo;
        private System.Windows.Forms.Button uxPrev;
        private System.Windows.Forms.Button uxNext;
        private System.Windows.Forms.Panel uxContentPanel;
        private System.Windows.Forms.DataGrid uxRouteGrid;
        private System.Windows.Forms.DataGridTableStyle dgTableStyle0;

        private int DisplayRouteIndex
        {
            get
            {
                return index;
            }
            set
            {         
                // Out-of-range values wrap around: with 3 tables, 3 becomes 0 and -1 becomes 2.
                // The buttons never ask for these values, because Next is hidden on the last table
                // and Prev on the first.
                if (value >= results.Tables.Count)
                {
                    value = 0;
                }
                if (value < 0)
                {
                    value = results.Tables.Count-1;
                }
                index = value;
                // The label shows a one-based position, so index 0 of 3 tables reads "1 of 3".
                uxOptionInfo.Text = (index + 1).ToString() + " of " + results.Tables.Count;
                DisplayRoute(results.Tables[index]);
                // The buttons are hidden rather than disabled, so each appears only when there is
                // a table in its direction.
                if (index < results.Tables.Count - 1)
                {
                    uxNext.Visible = true;
                }
                else
                {
                    uxNext.Visible = false;
                }
                if (index > 0)
                {
                    uxPrev.Visible = true;
                }
                else
                {
                    uxPrev.Visible = false;
                }
            }
        }

        /// <summary>
        /// Rebinds the grid to one route table between SuspendLayout and ResumeLayout, so the style
        /// change, binding and column resizing are laid out once. The style's MappingName is set to
        /// the table's name before binding because a DataGrid applies a table style only to a list
        /// whose name matches it.
        /// </summary>
        private void DisplayRoute(DataTable routeFound)
        {
            uxRouteGrid.SuspendLayout();
            // Set Table Style to the correct type
            this.uxRouteGrid.TableStyles[0].MappingName = routeFound.TableName;

            // Set data soruce. The route is only read, so the grid shows no empty new row to tap.
            routeFound.DefaultView.AllowNew = false;
            this.uxRouteGrid.DataSource = routeFound;


            // Size the grid size based on the screen size
            int w = Screen.PrimaryScreen.Bounds.Width;
            // Column 0 takes a fifth of the screen width and column 1 the rest less 20 pixels; on
            // a 240-pixel-wide screen that gives 48 and 172. Both indexes expect the style to hold
            // at least two column styles at this point.
            this.uxRouteGrid.TableStyles[0].GridColumnStyles[0].Width = w/5;
            this.uxRouteGrid.TableStyles[0].GridColumnStyles[1].Width = w-w/5-20;
            uxRouteGrid.ResumeLayout(true);
            uxRouteGrid.Refresh();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public DisplayRouteInfo(DataSet results)
        {

            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this);
            // results must be stored before DisplayRouteIndex is set, because the setter reads its
            // table count and binds its first table.
            this.results = results;
            DisplayRouteIndex = 0;
        }

        private void uxFindRoute_Click(object sender, System.EventArgs e)
        {
        }

        private void uxShowFromStation_Click(object sender, System.EventArgs e)
        {

        }

        private void uxTrainStationsTo_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void uxTrainStations_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void uxNext_Click(object sender, System.EventArgs e)
        {
            // Relies on the setter for wrap-around and for updating the buttons and label.
            DisplayRouteIndex = DisplayRouteIndex+1;
        }

        private void uxPrev_Click(object sender, System.EventArgs e)
        {
            DisplayRouteIndex = DisplayRouteIndex-1;
        }

        private void uxRouteGrid_CurrentCellChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Only taps in column 1 open a view. Rows alternate: an even row is a station, an odd row
        /// the line between the stations around it. A station opens on the line above it (the
        /// start station on the line below), a line at the station below it (the first line at the
        /// start station).
        /// </summary>
        private void uxRouteGrid_Click(object sender, System.EventArgs e)
        {
            int c = uxRouteGrid.CurrentCell.ColumnNumber;
            int r = uxRouteGrid.CurrentCell.RowNumber;
            if (c == 1)
            {
                string from = "";
                string to = "";

                // With rows 0 to 4: tapping row 0 pairs it with row 1, row 2 with row 1, row 1
                // with row 0, and row 3 with row 4.
                if (r % 2 == 0)
                {
                    // Cells are cast to string, so column 1 is expected to hold string values.
                    from = (string)uxRouteGrid[r, c];
                    if (r == 0)
                        to = (string)uxRouteGrid[r + 1, c];
                    else
                        to = (string)uxRouteGrid[r - 1, c];
                }
                else
                {
                    to = (string)uxRouteGrid[r, c];
                    if (r == 1)
                        from = (string)uxRouteGrid[r - 1, c];
                    else
                        from = (string)uxRouteGrid[r + 1, c];
                }
                // Builds "station(line)". For example, station A and line B give "A(B)".
                string fromTo = from + "(" + to + ")";
                TrainLineVisualization dve = new TrainLineVisualization(fromTo);
                // Owner is set before ShowDialog so the modal view belongs to this form; the call
                // blocks until that view closes.
                dve.Owner = this;
                dve.ShowDialog();
            }
            
        }

        private void uxClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DisplayRouteInfo_Deactivate(object sender, EventArgs e)
        {
            // On losing focus the form becomes a 1x1 window at the top-left corner; the Activated
            // handler reverses this.
            this.WindowState = FormWindowState.Normal;
            this.Height = 1;
            this.Width = 1;
            this.Top = 0;
            this.Left = 0;
        }

        private void DisplayRouteInfo_Activated(object sender, EventArgs e)
        {
            // Restores the maximized state at a fixed width of 320 and height of 240 at the
            // origin.
            this.WindowState = FormWindowState.Maximized;
            this.Height = 240;
            this.Width = 320;
            this.Top = 0;
            this.Left = 0;
        }

        private void uxRouteGrid_CurrentCellChanged_1(object sender, EventArgs e)
        {

        }

        private void DisplayRouteInfo_Resize(object sender, EventArgs e)
        {
            // Scaling is reapplied on every resize, including the size changes made by the
            // Activated and Deactivate handlers.
            PhoneScreenResolution.Instance.ApplyScaling(this);    
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Places the controls at fixed positions for a 320x240 layout inside one panel: the grid
        /// on top, then Prev, the position label, Close and Next from left to right along the
        /// bottom row.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.uxClose = new System.Windows.Forms.Button();
            this.uxOptionInfo = new System.Windows.Forms.Label();
            this.uxPrev = new System.Windows.Forms.Button();
            this.uxNext = new System.Windows.Forms.Button();
            this.uxContentPanel = new System.Windows.Forms.Panel();
            this.uxRouteGrid = new System.Windows.Forms.DataGrid();
            this.dgTableStyle0 = new System.Windows.Forms.DataGridTableStyle();
            this.uxContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // uxClose
            // 
            this.uxClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxClose.Location = new System.Drawing.Point(170, 220);
            this.uxClose.Name = "uxClose";
            this.uxClose.Size = new System.Drawing.Size(72, 20);
            this.uxClose.TabIndex = 3;
            this.uxClose.Text = "Close";
            this.uxClose.Click += new System.EventHandler(this.uxClose_Click);
            // 
            // uxOptionInfo
            // 
            this.uxOptionInfo.Location = new System.Drawing.Point(82, 221);
            this.uxOptionInfo.Name = "uxOptionInfo";
            this.uxOptionInfo.Size = new System.Drawing.Size(82, 20);
            this.uxOptionInfo.Text = "0/0";
            // 
            // uxPrev
            // 
            this.uxPrev.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxPrev.Location = new System.Drawing.Point(0, 220);
            this.uxPrev.Name = "uxPrev";
            this.uxPrev.Size = new System.Drawing.Size(72, 20);
            this.uxPrev.TabIndex = 2;
            this.uxPrev.Text = "<<";
            this.uxPrev.Click += new System.EventHandler(this.uxPrev_Click);
            // 
            // uxNext
            // 
            this.uxNext.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxNext.Location = new System.Drawing.Point(248, 220);
            this.uxNext.Name = "uxNext";
            this.uxNext.Size = new System.Drawing.Size(72, 20);
            this.uxNext.TabIndex = 1;
            this.uxNext.Text = ">>";
            this.uxNext.Click += new System.EventHandler(this.uxNext_Click);
            // 
            // uxContentPanel
            // 
            this.uxContentPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.uxContentPanel.Controls.Add(this.uxRouteGrid);
            this.uxContentPanel.Controls.Add(this.uxClose);
            this.uxContentPanel.Controls.Add(this.uxOptionInfo);
            this.uxContentPanel.Controls.Add(this.uxPrev);
            this.uxContentPanel.Controls.Add(this.uxNext);
            this.uxContentPanel.Location = new System.Drawing.Point(0, 0);
            this.uxContentPanel.Name = "uxContentPanel";
            this.uxContentPanel.Size = new System.Drawing.Size(320, 240);
            // 
            // uxRouteGrid
            // 
            this.uxRouteGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uxRouteGrid.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.uxRouteGrid.Location = new System.Drawing.Point(0, 0);
            this.uxRouteGrid.Name = "uxRouteGrid";
            this.uxRouteGrid.Size = new System.Drawing.Size(320, 218);
            this.uxRouteGrid.TabIndex = 0;
            this.uxRouteGrid.TableStyles.Add(this.dgTableStyle0);
            this.uxRouteGrid.CurrentCellChanged += new System.EventHandler(this.uxRouteGrid_CurrentCellChanged_1);
            this.uxRouteGrid.Click += new System.EventHandler(this.uxRouteGrid_Click);
            // 
            // dgTableStyle0
            // 
            this.dgTableStyle0.MappingName = "RouteFound";
            // 
            // DisplayRouteInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.uxContentPanel);
            this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "DisplayRouteInfo";
            this.Text = "DisplayRouteInfo";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.DisplayRouteInfo_Deactivate);
            this.Activated += new System.EventHandler(this.DisplayRouteInfo_Activated);
            this.Resize += new System.EventHandler(this.DisplayRouteInfo_Resize);
            this.uxContentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
