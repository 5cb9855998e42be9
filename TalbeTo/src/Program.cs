/*
 * Runs the main form, and once it closes asks the background threads to quit, checks once a second
 * until all of them have stopped, then frees the shared resources and exits.
 */
using System;
using System.Windows.Forms;
using TalbeTo.Utils;
using TalbeTo.ControlLibrary;

namespace TalbeTo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread()]
        static void Main()
        {
            Application.Run(new TravelerMainApp());
            
            // clean up
            NeverEndingThreadControl.Instance.QuitRequest = true;
            while (!NeverEndingThreadControl.Instance.AreAllThreadsStopped)
            {
                System.Threading.Thread.Sleep(1000);
            }

            // This cleanup runs only after the wait above, so no background thread is still
            // running when these resources are freed.
            TalbeTo.ControlLibrary.DropdownList.CleanUp();
            DeviceContectManager.Instance.CleanUp();
            Application.Exit();
        }
    }
}
