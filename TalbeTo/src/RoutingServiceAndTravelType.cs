/*
 * A full-screen settings form for the routing provider, the travel type and voice. The constructor
 * copies the current values from the GpsTracker and GpsMapFileManager singletons into fields and
 * shows them: the travel type by moving a marker picture onto the matching tile, the provider by
 * checking its radio button. The handlers change only those fields. Clicking the uxLessButton
 * picture writes them back, restores the cursor saved in Load and closes the form. Activation
 * maximizes the form, deactivation returns it to normal, and each resize reapplies the phone
 * scaling.
 */
using System;
using System.Windows.Forms;

namespace TalbeTo
{
   public partial class RoutingServiceAndTravelType : Form
   {
      /// <summary>
      /// Working copies of the settings, written back only in uxLessButton_Click.
      /// </summary>
      private GMapCF.GoogleMaps.RoutingProvidersEnum routingProvider;
      private GMapCF.GoogleMaps.TravelingTypeEnum travelType;
      /// <summary>
      /// Replaced in Load by the cursor that was current then, and put back when the form closes.
      /// </summary>
      private Cursor oldCursor = Cursors.Default;
      private bool voiceOn = true;

      public RoutingServiceAndTravelType()
      {
         InitializeComponent();
         // Scaling runs before ApplyTravelType so that the marker is placed from the scaled tile
         // positions.
         PhoneScreenResolution.Instance.ApplyScaling( this );
       
         routingProvider = TalbeTo.GpsAssembly.GpsTracker.Instance.RoutingProvider;
         travelType = TalbeTo.GpsAssembly.GpsTracker.Instance.TravelingType;
         
         ApplyTravelType();
         // Setting Checked raises CheckedChanged, whose handler stores the same provider again.
         ApplyRoutingProvider();

         voiceOn = TalbeTo.GpsAssembly.GpsMapFileManager.Instance.VoiceOn;
         // If the box state changes, its handler copies Checked back into voiceOn, so the field
         // and the box agree either way.
         uxVoiceOn.Checked = voiceOn;
      }

      /// <summary>
      /// Puts the marker one pixel inside the top-left corner of the selected tile; for Walking, at
      /// the designer position (163,176), it lands at (164,177). A value outside these four cases
      /// leaves the marker where it is.
      /// </summary>
      private void ApplyTravelType()
      {
         switch( travelType )
         {
            case GMapCF.GoogleMaps.TravelingTypeEnum.BestWay:
               uxRouteTypeCheckedPicture.Top = uxRouteTypeFastest.Top + 1;
               uxRouteTypeCheckedPicture.Left = uxRouteTypeFastest.Left + 1;
               break;
            case GMapCF.GoogleMaps.TravelingTypeEnum.CarShortestRoute:
               uxRouteTypeCheckedPicture.Top = uxRouteTypeCarShortest.Top + 1;
               uxRouteTypeCheckedPicture.Left = uxRouteTypeCarShortest.Left + 1;
               break;
            case GMapCF.GoogleMaps.TravelingTypeEnum.Cycling:
               uxRouteTypeCheckedPicture.Top = uxRouteTypeCycling.Top + 1;
               uxRouteTypeCheckedPicture.Left = uxRouteTypeCycling.Left + 1;
               break;
            case GMapCF.GoogleMaps.TravelingTypeEnum.Walking:
               uxRouteTypeCheckedPicture.Top = uxRouteTypeWalking.Top + 1;
               uxRouteTypeCheckedPicture.Left = uxRouteTypeWalking.Left + 1;
               break;
         }
      }

      /// <summary>
      /// A provider outside these two cases leaves both radio buttons as they are.
      /// </summary>
      private void ApplyRoutingProvider()
      {
         switch( routingProvider )
         {
            case GMapCF.GoogleMaps.RoutingProvidersEnum.Cloudmade:
               uxRouteServiceCloudmade.Checked = true;
               break;
            case GMapCF.GoogleMaps.RoutingProvidersEnum.Google:
               uxRouteServiceGoogle.Checked = true;
               break;
         }
      }

      private void uxRouteServiceCloudmade_CheckedChanged( object sender, EventArgs e )
      {
         routingProvider = GMapCF.GoogleMaps.RoutingProvidersEnum.Cloudmade;
      }

      private void uxRouteServiceGoogle_CheckedChanged( object sender, EventArgs e )
      {
         routingProvider = GMapCF.GoogleMaps.RoutingProvidersEnum.Google;
      }

      /// <summary>
      /// Each tile click stores its type and moves the marker at once, so the marker always shows
      /// the choice that is still to be saved.
      /// </summary>
      private void uxRouteTypeFastest_Click( object sender, EventArgs e )
      {
         travelType = GMapCF.GoogleMaps.TravelingTypeEnum.BestWay;
         ApplyTravelType();
      }

      private void uxRouteTypeCarShortest_Click( object sender, EventArgs e )
      {
         travelType = GMapCF.GoogleMaps.TravelingTypeEnum.CarShortestRoute;
         ApplyTravelType();
      }

      private void uxRouteTypeCycling_Click( object sender, EventArgs e )
      {
         travelType = GMapCF.GoogleMaps.TravelingTypeEnum.Cycling;
         ApplyTravelType();
      }

      private void uxRouteTypeWalking_Click( object sender, EventArgs e )
      {
         travelType = GMapCF.GoogleMaps.TravelingTypeEnum.Walking;
         ApplyTravelType();
      }

      private void uxLessButton_Click( object sender, EventArgs e )
      {
         // All three settings are saved together here and in no other method shown.
         TalbeTo.GpsAssembly.GpsTracker.Instance.RoutingProvider = routingProvider;
         TalbeTo.GpsAssembly.GpsTracker.Instance.TravelingType = travelType;
         TalbeTo.GpsAssembly.GpsMapFileManager.Instance.VoiceOn = voiceOn;
         Cursor.Current = oldCursor;
         this.Close();
      }

      private void RoutingServiceAndTravelType_Deactivate( object sender, EventArgs e )
      {
         this.WindowState = FormWindowState.Normal;
      }

      private void RoutingServiceAndTravelType_Activated( object sender, EventArgs e )
      {
         this.WindowState = FormWindowState.Maximized;
      }

      /// <summary>
      /// Window state changes resize the form, so the scaling is applied again after each one.
      /// </summary>
      private void RoutingServiceAndTravelType_Resize( object sender, EventArgs e )
      {
          PhoneScreenResolution.Instance.ApplyScaling( this );
      }

      private void uxVoiceOn_CheckStateChanged( object sender, EventArgs e )
      {
          voiceOn = uxVoiceOn.Checked;
      }

      private void RoutingServiceAndTravelType_Load(object sender, EventArgs e)
      {
          // The cursor is saved before it is reset to the default, so uxLessButton_Click can
          // restore it.
          oldCursor = Cursor.Current;
          Cursor.Current = Cursors.Default;
      }
   }
}
