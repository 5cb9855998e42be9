/*
 * Checks the train route search on a small network of three lines, where A and B share station X
 * and C stands apart. Each test writes the XML to a temp file, loads it into the shared Reader
 * singleton and runs Router.Instance.FindRoutes. Handlers are attached to Router's static events
 * for one search only. Because Reader, Router and the counter are static, every test reloads the
 * data before it searches.
 */
using System.Data;
using System.IO;
using TalbeTo.TravelerXmlAssembly;
using Xunit;

namespace TalbeTo.Tests
{
    public class TrainRouteTests
    {
        // Line A: S1 - X - S2; line B: Y - X - T; line C: Q - R (not connected).
        const string TravelInfo = @"<TravelInfo>
  <Train>
    <TrainLine name=""A"" jp=""A"">
      <Station name=""S1"" jp=""S1"" km=""0.0"" gps=""139.70:35.60"" />
      <Station name=""X"" jp=""X"" km=""5.0"" gps=""139.75:35.65"" />
      <Station name=""S2"" jp=""S2"" km=""10.0"" gps=""139.80:35.70"" />
    </TrainLine>
    <TrainLine name=""B"" jp=""B"">
      <Station name=""Y"" jp=""Y"" km=""0.0"" gps=""139.70:35.70"" />
      <Station name=""X"" jp=""X"" km=""3.0"" gps=""139.75:35.65"" />
      <Station name=""T"" jp=""T"" km=""8.5"" gps=""139.80:35.60"" />
    </TrainLine>
    <TrainLine name=""C"" jp=""C"">
      <Station name=""Q"" jp=""Q"" km=""0.0"" />
      <Station name=""R"" jp=""R"" km=""2.0"" />
    </TrainLine>
  </Train>
</TravelInfo>";

        /// <summary>
        /// Uses one fixed temp file name, so each call overwrites the file the previous test wrote.
        /// </summary>
        internal static void LoadTrain(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), "TravelInfo-test.xml");
            File.WriteAllText(path, xml);
            Reader.Instance.Load(path);
            Reader.Instance.SetTravelType("Train");
            Assert.True(Reader.Instance.IsTravelTypeTrain);
        }

        /// <summary>
        /// Holds the number of found-route notifications from the latest Find call, which resets it
        /// to zero first.
        /// </summary>
        static int routesNotified;

        static DataSet Find(string from, string to, bool stopAtFirstRoute = false)
        {
            routesNotified = 0;
            // Setting Router.Stop from inside the handler is how the third test expects the search
            // to end after its first route.
            Router.NumberOfRoutesFoundDelegate found = (s, n, r) => { routesNotified++; if (stopAtFirstRoute) Router.Stop = true; };
            Router.ProgressDelegate progress = (s, p, l) => { };
            Router.NotifyNumberOfRoutesFound += found;
            Router.NotifyProgress += progress;
            // The finally block removes both handlers even if the search throws, so later searches
            // never reach stale handlers.
            try
            {
                Router.Instance.FindRoutes(from, to, true, 5);
            }
            finally
            {
                Router.NotifyNumberOfRoutesFound -= found;
                Router.NotifyProgress -= progress;
            }
            return Router.Instance.Results;
        }

        [Fact]
        public void FindsRouteWithTransferBetweenTwoLines()
        {
            LoadTrain(TravelInfo);
            DataTable route = Find("S1", "T").Tables[0];
            string[] cells = new string[route.Rows.Count];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = route.Rows[i][0] + "|" + route.Rows[i][1];
            // Legs come from km differences: S1 to X on A is 5.0 - 0.0 = 5.0, and X to T on B is
            // 8.5 - 3.0 = 5.5, for a total of 10.5. ToString keeps the decimal separator in step
            // with the current culture.
            Assert.Equal(new[] {
                "|S1 : S1駅",
                (5.0).ToString() + " km| A : A線",
                "|X : X駅",
                (5.5).ToString() + " km| B : B線",
                "Σ " + (10.5).ToString() + " km|T : T駅" }, cells);

            // With no one listening, the search still finds the route.
            Router.Instance.FindRoutes("S1", "T", true, 5);
            Assert.Equal(cells.Length, Router.Instance.Results.Tables[0].Rows.Count);
        }

        [Fact]
        public void UnconnectedStationsGiveNoRoute()
        {
            LoadTrain(TravelInfo);
            // Line C shares no station with A, so R cannot be reached and no tables come back.
            Assert.Empty(Find("S1", "R").Tables);
        }

        [Fact]
        public void StopEndsTheSearchAtTheRoutesFoundSoFar()
        {
            LoadTrain(TravelInfo);
            Find("S1", "T");
            int all = routesNotified;
            Find("S1", "T", stopAtFirstRoute: true);
            // The search must find more than one route, or stopping at the first would prove
            // nothing.
            Assert.True(all > 1);
            Assert.Equal(1, routesNotified);
        }
    }
}
