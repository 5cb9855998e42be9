/*
 * Lets the user pick the map source with radio buttons, writing each choice straight into the
 * shared GpsMapFileManager.Instance.MapType from the button's CheckedChanged handler. The
 * constructor first checks the button matching the stored MapType, so the form opens showing the
 * current choice. Closing through the picture box needs no separate save step, since the value is
 * already stored.
 */
using System;
using System.Windows.Forms;
using TalbeTo.GpsAssembly;
using TalbeTo.GMapCF;

namespace TalbeTo
{
    public partial class SelectMapType:Form
    {
        public SelectMapType()
        {
            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this);
            // Setting Checked here raises that button's CheckedChanged, which writes the same
            // value back to MapType. For any value with no button, the default case resets MapType
            // to ROADMAP, so the stored type and the checked button agree.
            switch (GpsMapFileManager.Instance.MapType)
            {
                case GMapType.ROADMAP:
                    uxGoogleMaps.Checked = true;
                    break;
                case GMapType.SATELLITE:
                    uxGoogleSatellite.Checked = true;
                    break;
                case GMapType.TERRAIN:
                    uxGoogleTerrain.Checked = true;
                    break;
                case GMapType.MICROSOFTROAD:
                    uxMicrosoftMaps.Checked = true;
                    break;
                case GMapType.MICROSOFTSATELLITE:
                    uxMicrosoftSatellite.Checked = true;
                    break;
                case GMapType.MICROSOFTHYBRID:
                    uxMicrosoftHybrid.Checked = true;
                    break;
                case GMapType.OPENSTREETROAD:
                    uxOpenStreetMaps.Checked = true;
                    break;
                default:
                    GpsMapFileManager.Instance.MapType = GMapType.ROADMAP;
                    uxGoogleMaps.Checked = true;
                    break;
            }
        }

        void IncreasePictureBox(object sender, MouseEventArgs e)
        {

        }

        void DecreasePictureBox(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Runs whenever this button's Checked changes, including when the constructor sets it.
        /// </summary>
        private void uxGoogleMaps_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.ROADMAP;
        }

        private void uxLessButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void uxGoogleSatellite_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.SATELLITE;
        }

        private void uxGoogleTerrain_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.TERRAIN;
        }

        private void uxMicrosoftMaps_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.MICROSOFTROAD;
        }

        private void uxMicrosoftSatellite_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.MICROSOFTSATELLITE;
        }

        private void uxMicrosoftHybrid_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.MICROSOFTHYBRID;
        }

        private void uxOpenStreetMaps_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.OPENSTREETROAD;
        }
        #region FormManagment
        /// <summary>
        /// The form stays maximized only while it is the active window, and drops back to Normal
        /// when it loses focus.
        /// </summary>
        private void SelectMapType_Activated(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Maximized;
        }

        private void SelectMapType_Deactivate(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }
        
        /// <summary>
        /// Changing WindowState in Activated or Deactivate resizes the form, so scaling is
        /// reapplied here after each of those switches and after any other resize.
        /// </summary>
        private void SelectMapType_Resize(object sender, EventArgs e)
        {
            PhoneScreenResolution.Instance.ApplyScaling(this);
        }

        #endregion
    }
}
