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
            // Controls must exist before scaling and before the saved type is shown in the radio
            // buttons.
            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this);
            // Checking a button fires its CheckedChanged handler, which writes the same type back
            // to the manager, so a known stored type is left as it was.
            switch (GpsMapFileManager.Instance.MapType)
            {
                case GMapType.ROADMAP:
                    uxMapType1.Checked = true;
                    break;
                case GMapType.SATELLITE:
                    uxMapType2.Checked = true;
                    break;
                case GMapType.TERRAIN:
                    uxMapType3.Checked = true;
                    break;
                case GMapType.MICROSOFTROAD:
                    uxMapType4.Checked = true;
                    break;
                case GMapType.MICROSOFTSATELLITE:
                    uxMapType5.Checked = true;
                    break;
                case GMapType.MICROSOFTHYBRID:
                    uxMapType6.Checked = true;
                    break;
                case GMapType.OPENSTREETROAD:
                    uxMapType7.Checked = true;
                    break;
                // An unknown stored type is replaced by ROADMAP so that one option is always
                // checked.
                default:
                    GpsMapFileManager.Instance.MapType = GMapType.ROADMAP;
                    uxMapType1.Checked = true;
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
        /// Each handler stores its type on the shared manager at once, so closing the form needs no
        /// separate save.
        /// </summary>
        private void uxMapType1_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.ROADMAP;
        }

        private void uxLessButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void uxMapType2_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.SATELLITE;
        }

        private void uxMapType3_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.TERRAIN;
        }

        private void uxMapType4_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.MICROSOFTROAD;
        }

        private void uxMapType5_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.MICROSOFTSATELLITE;
        }

        private void uxMapType6_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.MICROSOFTHYBRID;
        }

        private void uxMapType7_CheckedChanged(object sender, EventArgs e)
        {
            GpsMapFileManager.Instance.MapType = GMapType.OPENSTREETROAD;
        }
        #region FormManagment
        /// <summary>
        /// The form is maximised only while active, and Resize then rescales the controls to the
        /// new size.
        /// </summary>
        private void SelectMapType_Activated(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Maximized;
        }

        private void SelectMapType_Deactivate(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }
        
        private void SelectMapType_Resize(object sender, EventArgs e)
        {
            PhoneScreenResolution.Instance.ApplyScaling(this);
        }

        #endregion
    }
}
