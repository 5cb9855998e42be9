using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalbeTo.ControlLibrary;
using TalbeTo.Utils;
using Xunit;

namespace TalbeTo.Tests
{
    // What the parts draw and ask through coredll (stubs/coredll) under Mono.
    public class CoreDllTests
    {
        [Fact]
        public void DropdownListPaintsItsRowsIntoItsWindow()
        {
            Form form = new Form();
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(0, 0);
            DropdownList list = new DropdownList();
            form.Controls.Add(list);
            string[] stations = { "Stockholm C", "Uppsala C", "Norrköping C", "Malmö C" };
            foreach (string station in stations.Take(3))
                list.Add(station);
            list.Add(stations[3], new Bitmap(16, 16));
            form.Show();
            list.EnablePainting = true;

            // Mono's double-buffered picture box covers what a Paint wrote through GetDC; the list's own
            // timer paints the rows again within a second.
            Control view = list.Controls.Find("uxPictureBox", true)[0];
            Func<int, string> painted = wait =>
            {
                string missing = "";
                for (int i = 0; i < wait / 50 && missing != null; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                    missing = MissingRow(view);
                }
                return missing;
            };
            Assert.Null(painted(10000));

            // Grown by its host, the list shows its four rows with room to spare, and a tap on the first
            // row or a drag down past the top leaves them in place on release.
            list.Height = 280;
            Assert.Equal(list.Size, view.Size);
            GpsMapTests.Mouse(view, "OnMouseDown", 10, 30);
            GpsMapTests.Mouse(view, "OnMouseUp", 10, 30);
            Assert.Null(painted(10000));
            GpsMapTests.Mouse(view, "OnMouseDown", 10, 30);
            GpsMapTests.Mouse(view, "OnMouseMove", 10, 150);
            GpsMapTests.Mouse(view, "OnMouseUp", 10, 150);
            Assert.Null(painted(10000));

            // A selected row too long for the list scrolls; the shorter rows added next still paint.
            list.Clear();
            list.Add(string.Join(" ", Enumerable.Repeat("Shinkansen", 10)));
            list.EnablePainting = true;
            painted(2000);
            list.Clear();
            foreach (string station in stations)
                list.Add(station);
            list.EnablePainting = true;
            painted(500);
            view.Refresh();
            Assert.Null(painted(10000));
            form.Close();
        }

        // Each 60 px row that fits the view shows its background (blue for the selected first row)
        // and, apart from it, the pixels of its text. Returns the first row that doesn't.
        private static string MissingRow(Control view)
        {
            Bitmap shot = new Bitmap(view.Width, view.Height);
            using (Graphics g = Graphics.FromImage(shot))
                g.CopyFromScreen(view.PointToScreen(Point.Empty), Point.Empty, shot.Size);
            int rowHeight = 60;
            for (int row = 0; row == 0 || (row + 1) * rowHeight <= view.Height; row++)
            {
                List<Color> pixels = new List<Color>();
                for (int y = row * rowHeight; y < row * rowHeight + 40; y++)
                    for (int x = 0; x < view.Width; x++)
                        pixels.Add(shot.GetPixel(x, y));
                Color background = pixels.GroupBy(c => c.ToArgb()).OrderByDescending(c => c.Count()).First().First();
                if (pixels.Count(c => c != background) < 50 || (row == 0 && background.ToArgb() != Color.Blue.ToArgb()))
                    return "row " + row;
            }
            return null;
        }

        [Fact]
        public void DeviceIdIsTheSameOnEveryCall()
        {
            string id = DeviceId.GetDeviceID();
            Assert.NotEqual("", id);
            Assert.Equal(id, DeviceId.GetDeviceID());
        }
    }
}
