/*
 * Downloads a list of relative file names from an HTTP server into the local maps folder, one file
 * at a time on the UI thread. A 1 ms timer that starts enabled begins the work after the form
 * shows, and disables itself so the work runs once. The stop flag is shared by the download loop
 * and the Stop button. A press during the download ends it after the current buffer. Once the loop
 * ends the flag stays set, so the same button, relabelled Close, closes the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace TalbeTo
{
    /// <summary>
    /// Downloads the files of a map package from the server path into the maps folder, one after
    /// the other, showing the progress.
    /// </summary>
    public class MapDownloadProgressWindow : System.Windows.Forms.Form
    {
        private string mapPath;
        private ArrayList fileNames;
        private bool stop = false;

        public MapDownloadProgressWindow(string mapPath, ArrayList fileNames)
        {
            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this, false);
            // mapPath is the ip + path of the server.
            this.mapPath = mapPath.StartsWith("http://") ? mapPath : "http://" + mapPath;
            if (!this.mapPath.EndsWith("/"))
            {
                this.mapPath += "/";
            }
            this.fileNames = fileNames;
        }

        /// <summary>
        /// Runs once the window shows. DoEvents keeps the bars and the Stop button alive while
        /// the files download on the UI thread.
        /// </summary>
        private void uxStartDownloadTimer_Tick(object sender, EventArgs e)
        {
            uxStartDownloadTimer.Enabled = false;
            uxTotalProgress.Maximum = fileNames.Count;
            try
            {
                // A Stop press handled inside a DoEvents call sets stop, which ends this loop
                // before the next file.
                for (int i = 0; i < fileNames.Count && !stop; i++)
                {
                    string fileName = (string)fileNames[i];
                    uxFileName.Text = (i + 1) + " of " + fileNames.Count + " : " + fileName;
                    uxFileProgress.Value = 0;
                    Application.DoEvents();

                    // A file name holds the folder of its map ("Tokyo\GoogleMap12.map"), where the
                    // map loader finds it.
                    string target = FileSystem.MapsPath + fileName;
                    // Creates the folder part of the target, e.g. MapsPath + "Tokyo" for
                    // "Tokyo\GoogleMap12.map", so File.Create finds its directory.
                    Directory.CreateDirectory(target.Substring(0, target.LastIndexOf('\\')));
                    // Backslashes become slashes for the URL, so "Tokyo\GoogleMap12.map" is
                    // requested as mapPath + "Tokyo/GoogleMap12.map".
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(mapPath + fileName.Replace('\\', '/'));
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream input = response.GetResponseStream())
                    using (FileStream output = File.Create(target))
                    {
                        // ContentLength is -1 when the server sends no length; the file bar then
                        // stays at 0 for that file.
                        long length = response.ContentLength;
                        long done = 0;
                        byte[] buffer = new byte[32768];
                        int read;
                        while (!stop && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            done += read;
                            if (length > 0)
                            {
                                // Percent written, e.g. 49152 of 98304 bytes gives 50; the product
                                // is computed in long, so large files do not overflow before the
                                // division.
                                uxFileProgress.Value = (int)(100 * done / length);
                            }
                            Application.DoEvents();
                        }
                    }
                    uxTotalProgress.Value = i + 1;
                }
                uxFileName.Text = stop ? "Download stopped" : "Download finished";
            }
            catch (Exception ex)
            {
                // An exception skips the remaining files and shows its message; the button still
                // turns into Close below.
                uxFileName.Text = "Download failed";
                MessageBox.Show(ex.Message);
            }
            uxStop.Text = "Close";
            stop = true;
        }

        private void uxStop_Click(object sender, EventArgs e)
        {
            // Only after the download has ended does a press close the form; during the download
            // the first press only sets stop.
            if (stop)
            {
                Close();
            }
            stop = true;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.uxFileName = new System.Windows.Forms.Label();
            this.uxFileProgress = new System.Windows.Forms.ProgressBar();
            this.uxTotalProgress = new System.Windows.Forms.ProgressBar();
            this.uxStop = new System.Windows.Forms.Button();
            this.uxStartDownloadTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // uxFileName
            // 
            this.uxFileName.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.uxFileName.Location = new System.Drawing.Point(4, 40);
            this.uxFileName.Name = "uxFileName";
            this.uxFileName.Size = new System.Drawing.Size(312, 40);
            this.uxFileName.Text = "Downloading map";
            // 
            // uxFileProgress
            // 
            this.uxFileProgress.Location = new System.Drawing.Point(4, 90);
            this.uxFileProgress.Name = "uxFileProgress";
            this.uxFileProgress.Size = new System.Drawing.Size(312, 20);
            // 
            // uxTotalProgress
            // 
            this.uxTotalProgress.Location = new System.Drawing.Point(4, 120);
            this.uxTotalProgress.Name = "uxTotalProgress";
            this.uxTotalProgress.Size = new System.Drawing.Size(312, 20);
            // 
            // uxStop
            // 
            this.uxStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uxStop.Location = new System.Drawing.Point(110, 170);
            this.uxStop.Name = "uxStop";
            this.uxStop.Size = new System.Drawing.Size(100, 36);
            this.uxStop.TabIndex = 0;
            this.uxStop.Text = "Stop";
            this.uxStop.Click += new System.EventHandler(this.uxStop_Click);
            // 
            // uxStartDownloadTimer
            // 
            this.uxStartDownloadTimer.Enabled = true;
            this.uxStartDownloadTimer.Interval = 1;
            this.uxStartDownloadTimer.Tick += new System.EventHandler(this.uxStartDownloadTimer_Tick);
            // 
            // MapDownloadProgressWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxFileName);
            this.Controls.Add(this.uxFileProgress);
            this.Controls.Add(this.uxTotalProgress);
            this.Controls.Add(this.uxStop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "MapDownloadProgressWindow";
            this.Text = "Download map";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label uxFileName;
        private System.Windows.Forms.ProgressBar uxFileProgress;
        private System.Windows.Forms.ProgressBar uxTotalProgress;
        private System.Windows.Forms.Button uxStop;
        private System.Windows.Forms.Timer uxStartDownloadTimer;
    }
}
