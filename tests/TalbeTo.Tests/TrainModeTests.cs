using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TalbeTo.GpsAssembly;
using TalbeTo.TravelerXmlAssembly;
using TalbeTo.Utils;
using Xunit;

namespace TalbeTo.Tests
{
    /// <summary>
    /// Drives the program's forms as a user does. The program opens its dialogs with ShowDialog
    /// and MessageBox.Show, which block the caller, so every step runs from a timer once its form
    /// is the top one shown, and so also inside those modal loops.
    /// </summary>
    class Ui
    {
        readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        readonly Stopwatch clock = new Stopwatch();
        Exception failure;
        bool pending;
        // The forms open when each running step began: a step may still be running (its dialog
        // open, or the program's DoEvents), and the next step waits for it unless that step has
        // opened a new form.
        readonly Stack<List<Form>> running = new Stack<List<Form>>();
        readonly int seconds;

        /// <summary>
        /// Gives up after this many seconds (a free version's route waits 120); a step sequence over
        /// the map takes more than a minute on a slow two-core machine.
        /// </summary>
        public Ui(int seconds = 180)
        {
            this.seconds = seconds;
            timer.Interval = 20;
            timer.Tick += Tick;
        }

        public Ui Then<T>(Action<T> act) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => act((T)f)));
            return this;
        }

        /// <summary>Waits, without blocking, until the top form is a T that is ready.</summary>
        public Ui Wait<T>(Func<T, bool> ready) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T && ready((T)f), f => { }));
            return this;
        }

        /// <summary>Expects the program's message box with this text and answers it.</summary>
        public Ui Message(string text, DialogResult answer = DialogResult.OK)
        {
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(
                f => f.GetType().Name == "MessageBoxForm" && MessageText(f) == text,
                f => f.DialogResult = answer));
            return this;
        }

        static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        static Form Top()
        {
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                if (Application.OpenForms[i].Visible)
                    return Application.OpenForms[i];
            return null;
        }

        void Tick(object sender, EventArgs e)
        {
            Form top = Top();
            if (failure != null || clock.Elapsed.TotalSeconds > seconds)
            {
                // Unwind: answer every question and close every form, so the blocked callers return.
                if (failure == null)
                    failure = new TimeoutException("waiting for: " + (top == null ? "-" : top.GetType().Name + " " + (top.GetType().Name == "MessageBoxForm" ? MessageText(top) : top.Text)) + ", steps left: " + steps.Count);
                if (top != null && top.GetType().Name == "MessageBoxForm")
                    top.DialogResult = DialogResult.Yes;
                else if (top != null)
                    top.Close();
                return;
            }
            if (pending || steps.Count == 0 || top == null || (running.Count > 0 && running.Peek().Contains(top)) || !steps.Peek().Key(top))
                return;
            Action<Form> act = steps.Dequeue().Value;
            // Posted, so this tick returns at once: Mono does not tick a timer again while its
            // Tick runs, and the step may open a modal dialog that the next steps answer.
            pending = true;
            top.BeginInvoke((MethodInvoker)delegate
            {
                pending = false;
                running.Push(Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList());
                try
                {
                    act(top);
                }
                catch (Exception ex)
                {
                    if (failure == null)
                        failure = ex;
                }
                finally
                {
                    running.Pop();
                }
            });
        }

        public void Run(Action start)
        {
            // An exception in a window's handler fails the step: unhandled, Mono ends the program's
            // forms but not the modal loops waiting on them, and the run would hang.
            System.Threading.ThreadExceptionEventHandler failed = (s, e) => failure = failure ?? e.Exception;
            Application.ThreadException += failed;
            clock.Start();
            timer.Start();
            try
            {
                start();
                while ((steps.Count > 0 || Top() != null) && clock.Elapsed.TotalSeconds < seconds + 30)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(5);
                }
            }
            finally
            {
                timer.Stop();
                Application.ThreadException -= failed;
            }
            if (failure != null)
                throw new Exception("UI step failed", failure);
            Assert.Empty(steps);
        }

        public static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true)[0];
        }

        public static void Press(Control parent, string name)
        {
            KeyboardAndPhoneTests.Press(parent, name);
        }
    }

    public class TrainModeTests
    {
        static string ExeDir
        {
            get { return Path.GetDirectoryName(typeof(TravelerMainApp).Assembly.Location); }
        }

        /// <summary>Starts at the main menu, leaves the registration dialog with Cancel, taps train mode.</summary>
        internal static Ui TrainMode()
        {
            return new Ui()
                .Then<EnterRegistrationCode>(f => Ui.Press(f, "uxCancel"))
                .Then<TravelerMainApp>(f => Ui.Press(f, "uxUseTrainMode"));
        }

        /// <summary>Exit from the station screen, confirm, and close the main menu.</summary>
        static void LeaveTrainMode(Ui ui)
        {
            LeaveTrainModeSteps(ui).Run(() => new TravelerMainApp().Show());
        }

        internal static Ui LeaveTrainModeSteps(Ui ui)
        {
            return ui.Then<SelectTrainStation>(f => Ui.Press(f, "uxClose"))
                     .Message("Are you sure you want to close TalbeTo ?", DialogResult.Yes)
                     .Then<TravelerMainApp>(f => f.Close());
        }

        static void Choose(SelectTrainStation form, string combo, string station)
        {
            ComboBox box = (ComboBox)Ui.Find(form, combo);
            box.SelectedIndex = box.Items.IndexOf(station);
        }

        static void Type(Control form, string letters)
        {
            foreach (char c in letters)
                Ui.Press(form, "ux" + char.ToUpper(c));
        }

        [Fact]
        public void CancelOrAWrongRegistrationCodeLeavesTheFreeVersion()
        {
            string registration = Path.Combine(ExeDir, "maps", "Registration.xml");
            bool asked = false;
            new Ui().Then<EnterRegistrationCode>(f => { asked = true; Ui.Press(f, "uxCancel"); })
                    .Then<TravelerMainApp>(f => f.Close())
                    .Run(() => new TravelerMainApp().Show());
            Assert.True(asked);
            Assert.False(DeviceId.RegistrationCorrect);
            Assert.Equal("", File.ReadAllText(registration).Replace("<Registration>", "").Replace("</Registration>", "").Trim());

            // The stored code does not match, so the next start asks again.
            asked = false;
            new Ui().Then<EnterRegistrationCode>(f => { asked = true; Type(f, "ABC"); Ui.Press(f, "uxOk"); })
                    .Then<TravelerMainApp>(f => f.Close())
                    .Run(() => new TravelerMainApp().Show());
            Assert.True(asked);
            Assert.False(DeviceId.RegistrationCorrect);
            Assert.Contains("ABC", File.ReadAllText(registration));
        }

        [Fact]
        public void TrainModeLoadsTheTravelDataAndListsEachStationOnce()
        {
            string title = null;
            List<string> stations = new List<string>();
            Ui ui = TrainMode().Then<SelectTrainStation>(f =>
            {
                title = ((Form)f.Owner).Text;
                foreach (object item in ((ComboBox)Ui.Find(f, "uxTrainStationsFrom")).Items)
                    stations.Add((string)item);
            });
            LeaveTrainMode(ui);
            Assert.Equal("Traveler : Train", title);
            Assert.Contains("Kichijōji : 吉祥寺駅", stations);
            Assert.Single(stations.FindAll(s => s == "Tokyo : 東京駅"));
            // The travel type screen no longer hears the train data's progress once closed.
            Assert.Null(typeof(Reader).GetField("drawControlProgressHandler", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        [Fact]
        public void StationsArePickedFromTheListAndByTypingOnTheKeyboard()
        {
            string from = null, to = null, typed = null, cleared = null;
            Ui ui = TrainMode().Then<SelectTrainStation>(f =>
            {
                Choose(f, "uxTrainStationsFrom", "Tokyo : 東京駅");
                typeof(Control).GetMethod("OnGotFocus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Find(f, "uxToTextTyped"), new object[] { EventArgs.Empty });
                // 'ō' in the list matches a typed 'o'; backspace shortens only the typed text.
                Type(f, "kichijox");
                Ui.Press(f, "uxBackSpace");
                from = ((ComboBox)Ui.Find(f, "uxTrainStationsFrom")).Text;
                to = ((ComboBox)Ui.Find(f, "uxTrainStationsTo")).Text;
                typed = Ui.Find(f, "uxToTextTyped").Text;
                Ui.Press(f, "uxClear");
                cleared = ((ComboBox)Ui.Find(f, "uxTrainStationsTo")).SelectedIndex + Ui.Find(f, "uxToTextTyped").Text;
            });
            LeaveTrainMode(ui);
            Assert.Equal("Tokyo : 東京駅", from);
            Assert.Equal("Kichijōji : 吉祥寺駅", to);
            Assert.Equal("KICHIJO", typed);
            Assert.Equal("-1", cleared);
        }

        [Fact]
        public void FoundRoutesArePagedInTheRouteDetails()
        {
            List<string> pages = new List<string>();
            string firstStop = null;
            DataGrid.HitTestType below = DataGrid.HitTestType.Cell;
            Ui ui = TrainMode()
                .Then<SelectTrainStation>(f =>
                {
                    Choose(f, "uxTrainStationsFrom", "Tokyo : 東京駅");
                    Choose(f, "uxTrainStationsTo", "Chiba : 千葉駅");
                    Ui.Press(f, "uxFindRoute");
                })
                .Then<DisplayRouteInfo>(f =>
                {
                    pages.Add(Ui.Find(f, "uxOptionInfo").Text);
                    firstStop = (string)((DataGrid)Ui.Find(f, "uxRouteGrid"))[0, 1];
                    Ui.Press(f, "uxNext");
                    pages.Add(Ui.Find(f, "uxOptionInfo").Text + (Ui.Find(f, "uxNext").Visible ? " >>" : ""));
                    Ui.Press(f, "uxPrev");
                    pages.Add(Ui.Find(f, "uxOptionInfo").Text);
                    // Just below the last stop is no row to tap (an empty new row there failed the tap).
                    DataGrid grid = (DataGrid)Ui.Find(f, "uxRouteGrid");
                    System.Drawing.Rectangle last = grid.GetCellBounds(((System.Data.DataTable)grid.DataSource).Rows.Count - 1, 1);
                    below = grid.HitTest(last.X + 5, last.Bottom + 5).Type;
                    Ui.Press(f, "uxClose");
                });
            LeaveTrainMode(ui);
            Assert.Equal(new[] { "1 of 2", "2 of 2", "1 of 2" }, pages);
            Assert.Equal("Tokyo : 東京駅", firstStop);
            Assert.Equal(DataGrid.HitTestType.None, below);
        }

        [Fact]
        public void StopEndsARunningSearch()
        {
            int progressReports = 0;
            Router.ProgressDelegate count = (s, p, l) => progressReports++;
            SelectTrainStation station = null;
            // The tap on Stop arrives while the search pumps messages at its first progress report.
            Router.ProgressDelegate tapStop = (s, p, l) => { if (progressReports == 1) station.BeginInvoke((MethodInvoker)(() => Ui.Press(station, "uxStop"))); };
            Router.NotifyProgress += count;
            Router.NotifyProgress += tapStop;
            try
            {
                Ui ui = TrainMode()
                    .Then<SelectTrainStation>(f =>
                    {
                        station = f;
                        Choose(f, "uxTrainStationsFrom", "Tokyo : 東京駅");
                        Choose(f, "uxTrainStationsTo", "Kamakura : 鎌倉駅");
                        Ui.Press(f, "uxFindRoute");
                    })
                    .Message("No routes found");
                LeaveTrainMode(ui);
            }
            finally
            {
                Router.NotifyProgress -= count;
                Router.NotifyProgress -= tapStop;
            }
            Assert.Equal(1, progressReports);
        }

        [Fact]
        public void AnEmptyOrUnconnectedStationChoiceShowsTheProgramsMessage()
        {
            Ui ui = TrainMode()
                .Then<SelectTrainStation>(f => Ui.Press(f, "uxFindRoute"))
                .Message("Please select starting and destination stations first")
                .Then<SelectTrainStation>(f =>
                {
                    Choose(f, "uxTrainStationsFrom", "Shibuya : 渋谷駅");
                    Choose(f, "uxTrainStationsTo", "Enoshima : 江ノ島駅");
                    Ui.Press(f, "uxFindRoute");
                })
                .Message("No routes found");
            LeaveTrainMode(ui);
        }

        internal static Ui TrainLineOfFirstRoute(Ui ui)
        {
            return ui.Then<SelectTrainStation>(f =>
                {
                    Choose(f, "uxTrainStationsFrom", "Tokyo : 東京駅");
                    Choose(f, "uxTrainStationsTo", "Chiba : 千葉駅");
                    Ui.Press(f, "uxFindRoute");
                })
                .Then<DisplayRouteInfo>(f =>
                {
                    // A tap on the first line of the route: the cell becomes current, then the grid
                    // is clicked. The cell is set without the grid scrolling to it, as scrolling makes
                    // Mono wait for an X event that the GPS tests' message loop thread can take.
                    DataGrid grid = (DataGrid)Ui.Find(f, "uxRouteGrid");
                    typeof(DataGrid).GetField("current_cell", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(grid, new DataGridCell(1, 1));
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { EventArgs.Empty });
                    Ui.Press(f, "uxClose");
                });
        }

        static List<string> Radios(Control form, string panel)
        {
            List<string> texts = new List<string>();
            foreach (Control c in Ui.Find(form, panel).Controls)
                if (c is RadioButton)
                    texts.Add(c.Text + (((RadioButton)c).Checked ? " *" : ""));
            return texts;
        }

        [Fact]
        public void ATrainLineOfARouteShowsItsStationsAndSwitchesLineAtATransfer()
        {
            string line = null, switched = null, kept = null;
            List<string> stations = null, transfers = null, switchedStations = null;
            Ui ui = TrainLineOfFirstRoute(TrainMode()).Then<TrainLineVisualization>(f =>
            {
                line = Ui.Find(f, "uxLine").Text;
                stations = Radios(f, "uxPanelStation");
                transfers = Radios(f, "uxPanelTransfer");
                foreach (Control c in Ui.Find(f, "uxPanelTransfer").Controls)
                    if (c.Text == "Chuo")
                        ((RadioButton)c).PerformClick();
                switched = Ui.Find(f, "uxLine").Text;
                switchedStations = Radios(f, "uxPanelStation");
                // Opening the map deactivates the view, which shrinks it, then activates it again.
                foreach (Control c in Ui.Find(f, "uxPanelStation").Controls)
                    if (c.Text.StartsWith("Kanda"))
                        ((RadioButton)c).PerformClick();
                foreach (string on in new[] { "OnDeactivate", "OnActivated" })
                    typeof(Form).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { EventArgs.Empty });
                kept = Ui.Find(f, "uxLine").Text;
                Ui.Press(f, "uxClose");
            });
            LeaveTrainMode(ui);
            Assert.Equal("Yamanote : Tokyo", line);
            Assert.Equal(9, stations.Count);
            Assert.Equal("Tokyo : 東京駅 *", stations[0]);
            Assert.Equal(new[] { "Chuo" }, transfers);
            Assert.Equal("Chuo : Tokyo", switched);
            Assert.Contains("Kichijōji : 吉祥寺駅", switchedStations);
            Assert.Equal("Chuo : Kanda", kept);
        }

        [Fact]
        public void AStationsPhotosArePagedFromThePhotoButton()
        {
            bool photoButton = false, paged = true;
            List<string> sizes = new List<string>();
            Ui ui = TrainLineOfFirstRoute(TrainMode()).Then<TrainLineVisualization>(f =>
            {
                photoButton = Ui.Find(f, "uxPhotoBtn").Visible;
                PictureBox photo = (PictureBox)Ui.Find(f, "uxPhoto");
                Ui.Press(f, "uxPhotoBtn");
                for (int i = 0; i < 3; i++)
                {
                    sizes.Add(photo.Image == null ? "none" : photo.Image.Width + "x" + photo.Image.Height);
                    Ui.Press(f, "uxNext");
                }
                Ui.Press(f, "uxClosePhotoPanel");
                // The arrow keys page only while a photo is shown.
                object shown = photo.Image;
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new KeyEventArgs(Keys.Right) });
                paged = photo.Image != shown;
                Ui.Press(f, "uxClose");
            });
            LeaveTrainMode(ui);
            Assert.True(photoButton);
            Assert.False(paged);
            // tokyo.jpg, jrmap.gif, gps\TokyoLayer6.jpg
            Assert.Equal(new[] { "320x240", "320x240", "256x256" }, sizes);
        }

        /// <summary>
        /// Exit asks GpsReader for the receiver. GpsReader hands receiver events to the thread that
        /// made it, so unless a test made it already it is made on a thread that keeps pumping.
        /// </summary>
        static void GpsReaderOnAPumpingThread()
        {
            if (typeof(GpsReader).GetField("gpsReader", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) != null)
                return;
            ManualResetEvent made = new ManualResetEvent(false);
            Thread pump = new Thread(() => { GpsReader first = GpsReader.Instance; made.Set(); Application.Run(); });
            pump.IsBackground = true;
            pump.Start();
            made.WaitOne();
        }

        [Fact]
        public void HideShrinksTheMenuAndExitSavesTheTrackerAndCloses()
        {
            GpsReaderOnAPumpingThread();
            string tracker = Path.Combine(Environment.CurrentDirectory, "default.gpsTracker");
            File.Delete(tracker);
            TravelerMainApp menu = null;
            System.Drawing.Size hidden = System.Drawing.Size.Empty;
            new Ui().Then<EnterRegistrationCode>(f => Ui.Press(f, "uxCancel"))
                    .Then<TravelerMainApp>(f =>
                    {
                        Ui.Press(f, "uxHide");
                        hidden = f.Size;
                        Ui.Press(f, "uxClose");
                    })
                    .Run(() => { menu = new TravelerMainApp(); menu.Show(); });
            // 1x1 is asked for; Mono keeps windows at least 2x2.
            Assert.True(hidden.Width <= 2 && hidden.Height <= 2, hidden.ToString());
            Assert.False(menu.Visible);
            Assert.True(File.Exists(tracker));
        }
    }
}
