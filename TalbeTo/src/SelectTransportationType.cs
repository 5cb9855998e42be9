/*
 * Lists the travel types held by the Reader singleton and hands the chosen one back to it. A timer
 * that turns itself off selects the first entry, which runs the selection handler. That handler
 * puts the type in the top form's caption and tells Reader about it. It then subscribes to
 * Reader's static progress event so the bar can follow parsing. For train types it opens
 * SelectTrainStation modally and closes this form once that dialog returns.
 */
using System;
using System.Windows.Forms;
using TalbeTo.ControlLibrary;
using TalbeTo.TravelerXmlAssembly;

namespace TalbeTo
{
   public partial class SelectTransportationType : Form
   {
      private string[] travelTypes = null;
      
      /// <summary>
      /// Fills the list from Reader.Instance.TravelTypes in reader order. Nothing is selected here;
      /// uxSelectFirstTimer_Tick selects the first entry once the form is running.
      /// </summary>
      public SelectTransportationType()
      {
         InitializeComponent();

         PhoneScreenResolution.Instance.ApplyScaling( this );

         travelTypes = Reader.Instance.TravelTypes;

         uxTravelTypes.Items.Clear();

         for( int i = 0; i < travelTypes.Length; i++ )
         {
            uxTravelTypes.Items.Add( travelTypes[i] );
         }
      }

      public void ParseProgress( object sender, double progress )
      {
         // The cast truncates, so 42.7 shows as 42. The value must lie in the bar's range, 0 to
         // 100 by default. DoEvents lets the bar repaint while work continues on this thread.
         uxParseProgress.Value = ( int )progress;
         Application.DoEvents();
      }

      private void uxTravelTypes_SelectedIndexChanged( object sender, EventArgs e )
      {
         Form parent = this;

         // Climbs the Parent chain to the outermost container; each parent is cast to Form.
         while( parent.Parent != null )
         {
            parent = ( Form )parent.Parent;
         }

         parent.Text = "Traveler : " + ( string )uxTravelTypes.Items[uxTravelTypes.SelectedIndex];

         Reader.Instance.SetTravelType( ( string )uxTravelTypes.Items[uxTravelTypes.SelectedIndex] );
         
         // The event is static, so this handler stays attached until it is removed below.
         TalbeTo.TravelerXmlAssembly.Reader.ParseProgress += new TravelerXmlAssembly.Reader.ParseProgressDelegate( ParseProgress );

         if( Reader.Instance.IsTravelTypeTrain )
         {
            SelectTrainStation stationsDlg = new SelectTrainStation();
            stationsDlg.Owner = this;
            
            // ShowDialog blocks until the station dialog closes; only then does this form close.
            stationsDlg.ShowDialog();

            this.Close();
         }

         // The parse above has reported its progress, so the closed form is no longer called.
         TalbeTo.TravelerXmlAssembly.Reader.ParseProgress -= new TravelerXmlAssembly.Reader.ParseProgressDelegate( ParseProgress );
      }

      private void SelectTransportationType_KeyDown( object sender, KeyEventArgs e )
      {
         switch( e.KeyCode )
         {
            case Keys.Up:
               break;
            case Keys.Down:
               break;
            case Keys.Left:
               break;
            case Keys.Right:
               break;
            case Keys.Enter:
               break;
         }
      }

      private void uxSelectFirstTimer_Tick( object sender, EventArgs e )
      {
         // The timer is turned off first so that this selection happens only once.
         uxSelectFirstTimer.Enabled = false;

         uxTravelTypes.SelectedIndex = 0;
      }

      private void SelectTransportationType_Activated( object sender, EventArgs e )
      {
         this.WindowState = FormWindowState.Maximized;
         // The size is fixed at 320 by 240 at the origin, matching the designer ClientSize.
         this.Height = (240);
         this.Width = (320);
         this.Top = 0;
         this.Left = 0;
      }

      private void SelectTransportationType_Deactivate( object sender, EventArgs e )
      {
         this.WindowState = FormWindowState.Normal;
         // A 1 by 1 window keeps the inactive form out of sight.
         this.Height = (1);
         this.Width = (1);
         this.Top = 0;
         this.Left = 0;
      }

      private void SelectTransportationType_Resize( object sender, EventArgs e )
      {
         PhoneScreenResolution.Instance.ApplyScaling( this );
      }
   }
}
