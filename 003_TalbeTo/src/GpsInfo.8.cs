using System;
using System.Windows.Forms;

namespace TalbeTo
{
    public partial class GpsInfo : Form
    {
        /// <summary>
        /// The map-tile worker started by UpdateMap. It only ends the run here; the tile loading
        /// belongs to the GPS map issue.
        /// </summary>
        private void UpdateMapThread()
        {
            updateMapThreadRunning = false;
        }
    }
}
