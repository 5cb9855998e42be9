/*
 * Finds train routes between two named stations using the line data from Reader.Instance, and
 * publishes them as a DataSet with one table per route. FindRoutes picks the lines that hold each
 * station. It then runs a depth-limited recursive search (FindSubRoutes) from every start line,
 * raising the transfer limit level by level, and repeats this from the destination side with the
 * reverse flag set. Each hit goes through GatherData, which turns the current transfer stack into
 * a RouteFound with per-leg kilometres and files it into a sorted RouteFoundComposite via
 * JoinRoute. FillResultDataSets then filters the merged routes, removes duplicates and renders
 * them as rows. Search state lives in fields that FindRoutes resets before each recursive call;
 * the cancel flag and both event delegates are static and shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;

namespace TalbeTo.TravelerXmlAssembly
{
    /// <summary>
    /// The cancel flag, progress values and both event delegates are static, while the path stacks,
    /// dead-end list and route counter belong to the instance.
    /// </summary>
    public class Router
    {
        // Dead end memorization
        private ArrayList deadEndTransferLineNumbers = new ArrayList();
        /// <summary>
        /// Line numbers on the current recursion path; a transfer to a line already on it is
        /// skipped, which stops the search from looping. Each number is pushed before a recursive
        /// call and popped after it, so the stack is empty again when the top call returns.
        /// </summary>
        private Stack transferLineNumbers = new Stack();

        // Singleton instance
        private static Router instance = null;

        // Condition to cancel search
        private static bool stop = false;


        // Number of lines checked progress update
        private static int linesChecked = 0;

        // Number of percent of lines checked progress update
        private static double progress = 0;

        // Update count 
        private int updateCnt = 0;

        // Update Count
        private static NumberOfRoutesFoundDelegate routesFoundNotification;
        /// <summary>
        /// Counts routes kept by GatherData during one FindRoutes call; the route-found event
        /// reports this running count, and it is reset to zero before searching.
        /// </summary>
        private int numberOfRoutesFound = 0;

        // Search progress delegation
        private static ProgressDelegate searchProgress;

        // A RouteFound containing possible ways to travel from one station to a certain station
        public class RouteFoundComposite : ArrayList
        {
            // Index
            public RouteFound this[int index]
            {
                // Read-only typed view; entries are added and inserted through the inherited
                // ArrayList members, as JoinRoute does.
                get { return (RouteFound)base[index]; }
            }
        }

        // A RouteFound containing a way to travel from one station to another station
        public class RouteFound : ArrayList
        {
            // Whether search moves north to south or south to north
            private bool isReverse = false;

            // Station to start search from
            private TransferStation fromStation = null;

            // Station to search for
            private TransferStation toStation = null;

            // Total distance of the whole attempted path (km)
            private double totalDistance = 0;

            // Start search from
            public TransferStation FromStation
            {
                get { return fromStation; }
                set { fromStation = value; }
            }

            // Search for
            public TransferStation ToStation
            {
                get { return toStation; }
                set { toStation = value; }
            }

            // Transfer with line name
            public TransferStation this[int index]
            {
                // Transfers are stored newest-first: element 0 is the last transfer made in search
                // order and the final element is the first transfer after FromStation, because
                // GatherData fills the list by popping the transfer stack.
                get { return (TransferStation)base[index]; }
            }

            // Total distance in kilometers
            public double TotalDistance
            {
                // Sum of all leg distances set by GatherData; a leg with a kilometre point of 9999
                // or more counts as 9999.
                set { totalDistance = value; }
                get { return totalDistance; }
            }

            // Reverse search
            public bool IsReverse
            {
                // True when the route was found searching from the destination back to the origin;
                // FromStation then sits at the destination and ToStation at the origin, and
                // FillResultDataSets uses the flag to print rows in travel order.
                set { isReverse = value; }
                get { return isReverse; }
            }
        }

        // Transferstation with station and station name
        public class TransferStation
        {
            /// <summary>
            /// Line and station records are resolved once in the constructor; the station record
            /// belongs to this line, so its KiloMeters is a position along this line.
            /// </summary>
            private Reader.TrainLineInfo trainLine;
            private Reader.TrainStationInfo trainStation;
            /// <summary>
            /// Length of the leg that ends at this station, filled in by GatherData; zero until
            /// then.
            /// </summary>
            private double distance;

            // Constructor
            public TransferStation(string trainLine, string trainStation)
            {
                // Both lookups go by name: first the line from the reader, then the station on
                // that line.
                this.trainLine = Reader.Instance.Train.TrainLine(trainLine);
                this.trainStation = this.trainLine.TrainStation(trainStation);
 
            }

            // Line name
            public Reader.TrainLineInfo TrainLine
            {
                get { return trainLine; }
            }
            // Station name
            public Reader.TrainStationInfo TrainStation
            {
                get { return trainStation; }
            }

            // Distance from previous station to this station along the line
            public double Distance
            {
                get { return distance; }
                set { distance = value; }
            }
        }

        // Array of train lines
        private class TrainLineArrayList : ArrayList
        {
            // Index
            public new Reader.TrainLineInfo this[int index]
            {
                // Read-only typed view used for the start and end line lists.
                get { return (Reader.TrainLineInfo)base[index]; }
            }
        }

        // Singleton
        public static Router Instance
        {
            get
            {
                // Created on first access and reused afterwards, so Results is read from the same
                // object that ran the search.
                if (instance == null)
                    instance = new Router();
                return instance;
            }
        }

        // Search for routes between two stations, returns true if successfull
        public bool FindRoutes(string fromStation, string toStation, bool useFasterSearch, int maxNumberOfResults)
        {
            // Returns true when the forward or reverse pass found routes, and leaves the routes in
            // Results. Each flag is set only when its pass begins level 2 or higher and sees
            // routes already gathered, so routes first gathered at level 7 do not set it.
            bool foundRoutes = false;
            bool foundRoutesForReverseSearch = false;

            // Passed as the caller's depth; FindSubRoutes increments it on entry, so each start
            // line is searched at level 1.
            int startLevel = 0;
            int level;
            // These counters are shared with FindSubRoutes; progress is reset only here, while
            // linesChecked is reset before every top-level recursive call.
            linesChecked = 0;
            progress = 0;
            updateCnt = 0;

            // Initializing search
            stop = false;
            Reader reader = Reader.Instance;
            TrainLineArrayList startLines = new TrainLineArrayList();
            TrainLineArrayList endLines = new TrainLineArrayList();
            // The final merged and sorted list that goes to FillResultDataSets; the other two
            // collect the forward and reverse passes separately.
            RouteFoundComposite resultRoutesFound = new RouteFoundComposite(); // Total routes found
            RouteFoundComposite normalRoutesFound = new RouteFoundComposite();
            RouteFoundComposite reverseRoutesFound = new RouteFoundComposite();

            // Search through lines find out what lines contain the start station
            for (int lineCnt = 0; lineCnt < reader.Train.TrainLineCount; lineCnt++)
            {
                Reader.TrainLineInfo tl = reader.Train.TrainLine(lineCnt);
                for (int stationCnt = 0; stationCnt < tl.StationCount; stationCnt++)
                {
                    Reader.TrainStationInfo ts = tl.TrainStation(stationCnt);
                    // string.Equals is an exact, case-sensitive match, and a line is added once
                    // per matching station, so a name listed twice on one line adds that line
                    // twice.
                    if (ts.Name.Equals(fromStation))
                    {
                        startLines.Add(tl);
                    }
                }
            }
            // Search through lines and find out what lines contain the end station
            for (int lineCnt = 0; lineCnt < reader.Train.TrainLineCount; lineCnt++)
            {
                Reader.TrainLineInfo tl = reader.Train.TrainLine(lineCnt);
                for (int stationCnt = 0; stationCnt < tl.StationCount; stationCnt++)
                {
                    Reader.TrainStationInfo ts = tl.TrainStation(stationCnt);
                    if (ts.Name.Equals(toStation))
                    {
                        endLines.Add(tl);
                    }
                }
            }

            numberOfRoutesFound = 0;
            normalRoutesFound.Clear();
            reverseRoutesFound.Clear();
            resultRoutesFound.Clear();

            // Search through the number of transfers
            Stack transfers = null;
            // Raises the allowed depth from 1 to 7, trying each start line in turn. foundRoutes is
            // checked only before each call, so if routes were gathered at level 1, level 2 sets
            // the flag, still runs one search from the first start line, and then both loops exit.
            for (level = 1; level <= 7 && foundRoutes == false && stop == false; level++)
            {
                // Loop through the lines containing the start station
                for (int normalLineArrayCount = 0; normalLineArrayCount < startLines.Count && foundRoutes == false && stop == false; normalLineArrayCount++)
                {
                    // Level 1 searches each start line twice, first without and then with the fast
                    // direct-transfer check, whatever useFasterSearch says. Both searches add to
                    // the same composite, so one route can be gathered twice; the summary check in
                    // FillResultDataSets later drops the copy.
                    if (level <= 1)
                    {
                        // First do a normal search over all lines
                        linesChecked = 0;
                        // The path stack, dead-end list and counter must be cleared before every
                        // top-level call, or dead ends recorded for one start line or mode would
                        // cut off lines for the next.
                        deadEndCount = 0;
                        transferLineNumbers.Clear();
                        deadEndTransferLineNumbers.Clear();

                        transfers = new Stack();
                        // The start line is both the line searched and, by name, the line
                        // FromStation is built on.
                        FindSubRoutes(normalRoutesFound, startLines[normalLineArrayCount], startLines[normalLineArrayCount].Name, fromStation, endLines, toStation, transfers, startLevel, level, false, false);

                        // Do a faster search
                        linesChecked = 0;
                        deadEndCount = 0;
                        transferLineNumbers.Clear();
                        deadEndTransferLineNumbers.Clear();

                        transfers = new Stack();
                        FindSubRoutes(normalRoutesFound, startLines[normalLineArrayCount], startLines[normalLineArrayCount].Name, fromStation, endLines, toStation, transfers, startLevel, level, true, false);
                    }
                    else
                    {
                        // Then add a transfer and search anew
                        if (normalRoutesFound.Count > 0)
                            foundRoutes = true;

                        linesChecked = 0;
                        deadEndCount = 0;
                        transferLineNumbers.Clear();
                        deadEndTransferLineNumbers.Clear();
                        transfers = new Stack();
                        // From level 2 on, the caller's useFasterSearch chooses the mode.
                        FindSubRoutes(normalRoutesFound, startLines[normalLineArrayCount], startLines[normalLineArrayCount].Name, fromStation, endLines, toStation, transfers, startLevel, level, useFasterSearch, false);
                    }
                }
            }

            // Reverse
            for (int level2 = 1; level2 <= 7 && foundRoutesForReverseSearch == false && stop == false; level2++)
            {
                // Loop through the lines containing the start station
                for (int reverseLineArrayCount = 0; reverseLineArrayCount < endLines.Count && foundRoutesForReverseSearch == false && stop == false; reverseLineArrayCount++)
                {
                    // Same scheme from the destination side: the end lines become the start lines,
                    // the station names swap, the start lines become the targets, and
                    // reverseSearch is true so GatherData marks these routes for reversed display.
                    if (level2 <= 1)
                    {
                        // First do a normal search over all lines
                        linesChecked = 0;
                        deadEndCount = 0;
                        transferLineNumbers.Clear();
                        deadEndTransferLineNumbers.Clear();
                        transfers = new Stack();
                        FindSubRoutes(reverseRoutesFound, endLines[reverseLineArrayCount], endLines[reverseLineArrayCount].Name, toStation, startLines, fromStation, transfers, startLevel, level2, false, true);

                        // Do a faster search
                        linesChecked = 0;
                        deadEndCount = 0;
                        transferLineNumbers.Clear();
                        deadEndTransferLineNumbers.Clear();
                        transfers = new Stack();
                        FindSubRoutes(reverseRoutesFound, endLines[reverseLineArrayCount], endLines[reverseLineArrayCount].Name, toStation, startLines, fromStation, transfers, startLevel, level2, true, true);
                    }
                    else
                    {
                        // Then add a transfer and search anew
                        if (reverseRoutesFound.Count > 0)
                            foundRoutesForReverseSearch = true;

                        linesChecked = 0;
                        deadEndCount = 0;
                        transferLineNumbers.Clear();
                        deadEndTransferLineNumbers.Clear();
                        transfers = new Stack();
                        FindSubRoutes(reverseRoutesFound, endLines[reverseLineArrayCount], endLines[reverseLineArrayCount].Name, toStation, startLines, fromStation, transfers, startLevel, level2, useFasterSearch, true);
                    }
                }
            }

            // Sorting results
            double shortestRoute = 1e+20;
            // Starting values above any real route; JoinRoute lowers them to the shortest total
            // distance and the fewest transfers among all gathered routes, and they stay at these
            // values only if nothing was found.
            int minimumNumberOfTransfers = 100;

            // Merging both passes through JoinRoute gives one list in its insertion order and
            // computes the two limits that FillResultDataSets filters by.
            for (int cnt = 0; cnt < normalRoutesFound.Count; cnt++)
                JoinRoute(resultRoutesFound, normalRoutesFound[cnt], ref shortestRoute, ref minimumNumberOfTransfers);
            for (int cnt = 0; cnt < reverseRoutesFound.Count; cnt++)
                JoinRoute(resultRoutesFound, reverseRoutesFound[cnt], ref shortestRoute, ref minimumNumberOfTransfers);
 
            // Build results dataset
            results = new DataSet("Routes found");
            ArrayList routesInDataset = new ArrayList();
            // routesInDataset collects route summary strings so that each distinct route becomes
            // one table.
            FillResultDataSets(results, resultRoutesFound, routesInDataset, shortestRoute, ref minimumNumberOfTransfers, maxNumberOfResults);
            return foundRoutes || foundRoutesForReverseSearch;
        }

        // Fill dataset with results
        private void FillResultDataSets(System.Data.DataSet results, RouteFoundComposite routesFound, ArrayList routesInDataset, double shortestRoute, ref int minimumNumberOfTransfers, int maxNumberOfResults)
        {
            
            // First fetch the bests results, then add results that are not as good but still
            // usefull.
            for (int addLeastBest = 0; addLeastBest < 2; addLeastBest++)
            {
                // Stops once the DataSet holds maxNumberOfResults tables; with zero or less, no
                // table is added.
                for (int resultFoundCount = 0; resultFoundCount < routesFound.Count && results.Tables.Count < maxNumberOfResults; resultFoundCount++)
                {
                    RouteFound routeFound = routesFound[resultFoundCount];

                    // Pass 0 keeps only routes within 33% of the shortest: with a shortest route
                    // of 30 km, a 39 km route passes, and a 42 km route waits for pass 1.
                    bool wayTooLong = (routeFound.TotalDistance > 1.33 * shortestRoute);
                    
                    // We are going to add the acceptable results
                    if (addLeastBest == 1) wayTooLong = false;

                    // In both passes a route may have at most one transfer more than the fewest
                    // found: if the best route has 1 transfer, routes with 3 are never shown.
                    if (!wayTooLong && routeFound.Count <= (minimumNumberOfTransfers + 1))
                    {
                        DataTable table = new DataTable("RouteFound" + resultFoundCount.ToString());
                        StringBuilder routeSummmary = new StringBuilder();
                        table.Columns.Add("Distance");
                        table.Columns.Add("Station and line name");
                        // One array is reused for every row because DataRowCollection.Add copies
                        // the values into a new DataRow. row[0] often holds a distance prepared in
                        // the previous step for the next line row.
                        string[] row = { "", "" };

                        // Case 1, start to park (the search was from the destination station going towards the start station)
                        if (routeFound.IsReverse)
                        {
                            // A reverse route starts at ToStation, which is its travel origin, and
                            // walks the transfer list from element 0, the transfer nearest that
                            // origin.
                            row[1] = routeFound.ToStation.TrainStation.Name + " : " + routeFound.ToStation.TrainStation.JpName;
                            routeSummmary.Append(row[1].ToString());
                            table.Rows.Add(row);

                            // The leg distance is set here but written with the following line
                            // row, so each line row carries the kilometres ridden on that line.
                            row[0] = Math.Round(routeFound.ToStation.Distance, 1).ToString() + " km";

                            for (int routeElementCount = 0; routeElementCount < routeFound.Count; routeElementCount++)
                            {
                                TransferStation tStation = routeFound[routeElementCount];
                                row[1] = " " + tStation.TrainLine.Name + " : " + tStation.TrainLine.JpName;
                                routeSummmary.Append(row[1].ToString());
                                table.Rows.Add(row);

                                // Distance
                                row[0] = "";
                                row[1] = tStation.TrainStation.Name + " : " + tStation.TrainStation.JpName;
                                routeSummmary.Append(row[1].ToString());
                                table.Rows.Add(row);

                                // Prepares the distance of the next leg for the next line row.
                                row[0] = Math.Round(tStation.Distance, 1).ToString() + " km";
                            }

                            // The last line row is the line the reverse search started on, which
                            // ends at FromStation, the travel destination.
                            row[1] = " " + routeFound.FromStation.TrainLine.Name + " : " + routeFound.FromStation.TrainLine.JpName;
                            routeSummmary.Append(row[1].ToString());
                            table.Rows.Add(row);

                            // The final station row carries the route total, marked with Σ.
                            row[0] = "Σ " + Math.Round(routeFound.TotalDistance, 1).ToString() + " km";
                            row[1] = routeFound.FromStation.TrainStation.Name + " : " + routeFound.FromStation.TrainStation.JpName;
                            routeSummmary.Append(row[1].ToString());
                            table.Rows.Add(row);
                        }
                        else
                        {
                            // Case 2, park to start
                            row[1] = routeFound.FromStation.TrainStation.Name + " : " + routeFound.FromStation.TrainStation.JpName;
                            // Forward routes list their transfers starting from the last element,
                            // which is the first transfer after FromStation.
                            routeSummmary.Append(row[1].ToString());
                            table.Rows.Add(row);

                            // row[1] holds the line ridden into each transfer station; it is added
                            // to the summary at the top of the next iteration, together with that
                            // leg's distance.
                            row[1] = " " + routeFound.FromStation.TrainLine.Name + " : " + routeFound.FromStation.TrainLine.JpName;
                            for (int routeElementCount = routeFound.Count - 1; routeElementCount >= 0; routeElementCount--)
                            {
                                routeSummmary.Append(row[1].ToString());
                                TransferStation tStation = routeFound[routeElementCount];                               
                                row[0] = Math.Round(tStation.Distance, 1).ToString() + " km";
                                table.Rows.Add(row);

                                // Distance
                                row[0] = "";
                                row[1] = tStation.TrainStation.Name + " : " + tStation.TrainStation.JpName;
                                routeSummmary.Append(row[1].ToString());
                                table.Rows.Add(row);

                                // Prepares the line boarded at this transfer. After the loop,
                                // ToStation's line overwrites it; GatherData builds ToStation from
                                // the same line as the final transfer, or from the start line when
                                // there are no transfers.
                                row[1] = " " + tStation.TrainLine.Name + " : " + tStation.TrainLine.JpName;
                            }

                            row[0] = Math.Round(routeFound.ToStation.Distance, 1).ToString() + " km";
                            row[1] = " " + routeFound.ToStation.TrainLine.Name + " : " + routeFound.ToStation.TrainLine.JpName;
                            routeSummmary.Append(row[1].ToString());
                            table.Rows.Add(row);

                            row[0] = "Σ " + Math.Round(routeFound.TotalDistance, 1).ToString() + " km";
                            row[1] = routeFound.ToStation.TrainStation.Name + " : " + routeFound.ToStation.TrainStation.JpName;
                            routeSummmary.Append(row[1].ToString());
                            table.Rows.Add(row);
                        }
                        // Duplicates are found by comparing only the station and line text, not
                        // the distances. This also drops routes already added in pass 0 when pass
                        // 1 meets them again.
                        if (!routesInDataset.Contains(routeSummmary.ToString()))
                        {
                            results.Tables.Add(table);
                            routesInDataset.Add(routeSummmary.ToString());
                        }
                    }
                }
            }
        }

        // Delegate to update the number of routes found
        public delegate void NumberOfRoutesFoundDelegate(Object sender, int numberOfRoutesFound, RouteFound routeFound);
        /// <summary>
        /// MethodImplOptions.Synchronized on a static accessor locks on the Router type, so
        /// subscribing and unsubscribing are serialized.
        /// </summary>
        public static event NumberOfRoutesFoundDelegate NotifyNumberOfRoutesFound
        {
            // Adding event delegates
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                routesFoundNotification += value;
            }
            // Removig event delegates
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                routesFoundNotification -= value;
            }
        }

        // Cancel the running search
        public static bool Stop
        {
            // Write-only cancel flag, checked on every FindSubRoutes entry and in its station and
            // transfer loops. FindRoutes sets it back to false when it starts, so it cancels only
            // a search already running, for example when set from a progress handler.
            set { stop = value; }
        }

        // Result for what routes was found
        public DataSet Results
        {
            // Replaced by a new DataSet at the end of each FindRoutes call; null until the first
            // search.
            get { return results; }
        }
        private DataSet results;



        /// <summary>
        /// Incremented each time a transfer to a recorded dead-end line is skipped; reset with the
        /// dead-end list before each top-level call.
        /// </summary>
        private int deadEndCount = 0;

        // Join a route with the route composite gust found.
        private void JoinRoute(RouteFoundComposite routeFoundComposite, RouteFound routeFound, ref double shortestRoute, ref int minimumNumberOfTransfers)
        {
            // Inserts routeFound before the first entry that has more transfers or a longer total
            // distance, or appends it if there is none. It also lowers the shortest distance and
            // fewest transfers passed by reference. Example: with [A: 1 transfer, 20 km], route B
            // with 2 transfers and 15 km goes before A because it is shorter, while C with 2
            // transfers and 25 km is appended.
            bool done = false;
            int count = routeFoundComposite.Count;

            // Calculate the shortest distance found
            if (routeFound.TotalDistance < shortestRoute)
                shortestRoute = routeFound.TotalDistance;
            // The transfer count is the number of TransferStation entries in the route.
            if (routeFound.Count < minimumNumberOfTransfers)
                minimumNumberOfTransfers = routeFound.Count;

            for (int cnt = 0; done == false && cnt < count; cnt++)
            {
                RouteFound thisRouteFound = routeFoundComposite[cnt];
                int thisTransferCnt = thisRouteFound.Count;

                if (routeFound.Count < thisTransferCnt)
                {
                    routeFoundComposite.Insert(cnt, routeFound);
                    done = true;
                }
                else
                {
                    double dist = routeFoundComposite[cnt].TotalDistance;
                    if (routeFound.TotalDistance < dist)
                    {
                        routeFoundComposite.Insert(cnt, routeFound);
                        done = true;
                    }
                }
            }
            // Reached when no entry was beaten, including when the list is empty.
            if (done == false)
                routeFoundComposite.Add(routeFound);
        }

        // Data delegation events
        public delegate void ProgressDelegate (Object sender, double progress, int linesChecked);
        /// <summary>
        /// Raised from FindSubRoutes after every 100 transfer stations visited, with a percentage
        /// of the current start line and the running linesChecked.
        /// </summary>
        public static event ProgressDelegate NotifyProgress
        {
            // Adding event delegates
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { searchProgress += value; }
            // Removig event delegates
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { searchProgress -= value; }
        }

        // Gather data and store in routes composite object
        private void GatherData(RouteFoundComposite routeFoundComposite, Reader.TrainLineInfo line, string fromLine, string fromStation, string toStation, Stack transfers, bool reverseSearch)
        {
            // Builds a RouteFound from the current transfer stack once a target line is reached,
            // computes every leg's kilometres, and keeps the route only if no transfer leg has
            // zero length. The caller's stack must come back unchanged, because FindSubRoutes pops
            // its own entries after this returns.
            double totalDistance = 0;
            double distance = 0;
            double thisKiloPointDistance = 0;
            double lastKiloPointDistance = 0;

            // Add route composite
            RouteFound routeFound = new RouteFound();
            // The start uses the name of the line the top-level search began on; the end uses the
            // line that reached the target.
            routeFound.FromStation = new TransferStation(fromLine, fromStation);
            routeFound.ToStation = new TransferStation(line.Name, toStation);

            TransferStation ts = null;

            // Here we are reversing the list, since the parsing is done recurisivly
            // backwards

            // Reverse
            while (transfers.Count > 0)
            {
                // Popping yields the most recent transfer first, so routeFound[0] is the last
                // transfer and the final element is the first.
                ts = (TransferStation)transfers.Pop();
                routeFound.Add(ts);
            }

            // Re push 
            for (int cnt = routeFound.Count - 1; cnt >= 0; cnt--)
            {
                // Pushing from the last element back to element 0 restores the stack to its
                // original order for the caller.
                transfers.Push(routeFound[cnt]);
            }

            routeFound.IsReverse = reverseSearch;

            // Calculate the distance along the lines and then getting the
            // overall distance

            // First get the length from first station
            lastKiloPointDistance = routeFound.FromStation.TrainStation.KiloMeters;
            // Each leg is measured along the line ridden: the transfer station's kilometre point
            // on that line minus the point where that line was boarded.
            Reader.TrainLineInfo lastLine = routeFound.FromStation.TrainLine;
            bool sameStation = false;
            // Example: boarding at 12.0 km and transferring at a station at 30.5 km on the same
            // line gives a leg of 18.5. If that station sits at 4.0 km on the new line and the
            // target at 10.0 km, the final leg is 6.0 and the total 24.5.
            for (int cnt = routeFound.Count - 1; cnt >= 0; cnt--)
            {
                TransferStation st = routeFound[cnt];
                // Looked up by name on the previous line, because st.TrainStation belongs to the
                // new line and its KiloMeters use that line's scale.
                thisKiloPointDistance = lastLine.TrainStation(st.TrainStation.Name).KiloMeters;

                // A kilometre point of 9999 or more at either end makes the leg 9999 instead of a
                // difference.
                if (thisKiloPointDistance >= 9999.0 || lastKiloPointDistance >= 9999.0)
                    distance = 9999.0;
                else
                    distance = Math.Abs(thisKiloPointDistance - lastKiloPointDistance);

                // A zero leg between transfer points means two line changes at the same point, and
                // such a route is discarded below; the final leg to ToStation is not tested this
                // way.
                if (distance == 0.0)
                {
                    sameStation = true;
                }

                totalDistance += distance;
                st.Distance = distance;

                // The next leg starts from this station's point on the newly boarded line.
                lastLine = st.TrainLine;
                lastKiloPointDistance = st.TrainStation.KiloMeters;
            }

            // Set the distance from last station
            thisKiloPointDistance = routeFound.ToStation.TrainStation.KiloMeters;
            if (thisKiloPointDistance >= 9999.0 || lastKiloPointDistance >= 9999.0)
                distance = 9999.0;
            else
                distance = Math.Abs(thisKiloPointDistance - lastKiloPointDistance);

            routeFound.ToStation.Distance = distance;
            totalDistance += distance;

            // Remember to add the last way
            routeFound.TotalDistance = totalDistance;

            // The local limits are throwaway values; JoinRoute is used here only for its sorted
            // insertion.
            if (!sameStation)
            {
                // Sort
                double shortestRoute = 1e+20;
                int minimumNumberOfTransfers = 100;
                JoinRoute(routeFoundComposite, routeFound, ref shortestRoute, ref minimumNumberOfTransfers);
                
                // Notify found routes
                numberOfRoutesFound++;
                // The handler runs synchronously, inside the search, for every kept route.
                if (routesFoundNotification != null)
                    routesFoundNotification(this, numberOfRoutesFound, routeFound);
            }
        }

        /// <summary>
        /// Depth-first search from line toward any line in toLines; returns true if a route was
        /// gathered at this line or below it. level is the caller's depth and is incremented on
        /// entry. Lines entered beyond maxLevel are still tested against the targets, and in fast
        /// mode checked for a direct transfer to one, but their stations are not expanded.
        /// </summary>
        private bool FindSubRoutes(RouteFoundComposite routeFoundComposite, Reader.TrainLineInfo line, string fromLine, string fromStation, ArrayList toLines, string toStation, Stack transfers, int level, int maxLevel, bool useFasterSearch, bool reverseSearch)
        {
            bool foundRoute = false;
            level++;

            // Search was canceled
            if (stop)
            {
                return false;
            }
 
            // Reaching a target line ends this branch; no further transfers are explored from it.
            if (toLines.Contains(line))
            {
                foundRoute = true;
                GatherData(routeFoundComposite, line, fromLine, fromStation, toStation, transfers, reverseSearch);
            }

            if (!foundRoute)
            {
                // Fast mode: if this line lists a transfer to a target, a route is gathered
                // through each such transfer without recursing. Only the first target line found
                // in this line's transfer list is used.
                if (useFasterSearch)
                {
                    // Search to find out if we can do a succeeding line search and therefore make
                    // a fast search
                    Reader.TrainLineInfo returnToLine = null;

                    // Check each line if current line has a transfer to toLine
                    for (int toLineCount = 0; toLineCount < toLines.Count && returnToLine == null; toLineCount++)
                    {
                        returnToLine = (Reader.TrainLineInfo)toLines[toLineCount] ;

                        // Check if train line contains transfer to return station
                        if (!line.IsLineInTransferList(returnToLine.Name))
                            returnToLine = null;
                    }

                    if (returnToLine != null)
                    {
                        // Line that goes back through transfers
                        ArrayList list = line.LineInTransferList(returnToLine.Name);
                        // Each Transfer gives a line and a station; the station is pushed as a
                        // one-step extension of the path and popped again after the check.
                        for (int cnt = 0; cnt < list.Count; cnt++)
                        {
                            Reader.Transfer tr = (Reader.Transfer)list[cnt];
                            returnToLine = tr.TrainLine;
                            TransferStation ts = new TransferStation(tr.TrainLine.Name, tr.TrainStation.Name);                           
                            transfers.Push(ts);

                            // Gather if this line is in the search list of lines to connect to
                            if (toLines.Contains(returnToLine))
                            {
                                foundRoute = true;
                                // Gather
                                GatherData(routeFoundComposite, returnToLine, fromLine, fromStation, toStation, transfers, reverseSearch);
                            }
                            transfers.Pop();
                        }
                    }
                }
            }

            if (!foundRoute)
            {
                // Stations are expanded only within the allowed depth; at level 1 this is the
                // start line itself.
                if (level <= maxLevel)
                {
                    // Only stations with transfers lead anywhere, and each of them counts toward
                    // progress.
                    for (int stationCnt = 0; stationCnt < line.StationCount && stop == false; stationCnt++)
                    {
                        Reader.TrainStationInfo station = line.TrainStation(stationCnt);

                        // Only check lines at a station that is a transfer
                        if (station.TransferCount > 0)
                        {
                            linesChecked++;
                            updateCnt++;
                            // An update is raised every 100 transfer stations. The percentage is
                            // recomputed only when the update falls on the start line (station 25
                            // of 50 gives 50.0); otherwise the previous value is sent again.
                            if (updateCnt >= 100)
                            {
                                if (level == 1)
                                {
                                    progress = stationCnt * 100.0 / line.StationCount;
                                }
                                updateCnt = 0;
                                if (searchProgress != null)
                                    searchProgress(this, progress, linesChecked);
                            }


                            for (int transferCnt = 0; transferCnt < station.TransferCount && stop == false; transferCnt++)
                            {
                                int tln = station.TransferLineNumber(transferCnt);

                                // Skips lines already on the current path.
                                if (!transferLineNumbers.Contains(tln))
                                {                                    
                                    // Lines recorded as dead ends in this top-level call are
                                    // skipped and counted.
                                    if (deadEndTransferLineNumbers.Contains(tln))
                                    {
                                        ++deadEndCount;
                                    }
                                    else
                                    {
                                        // The line and the transfer station are pushed before
                                        // descending and both popped afterwards, so sibling
                                        // branches see the path unchanged.
                                        transferLineNumbers.Push(tln);
                                        Reader.TrainLineInfo nextLine = Reader.Instance.Train.TrainLine(tln);
                                        transfers.Push(new TransferStation(nextLine.Name, station.Name));

                                        if (FindSubRoutes(routeFoundComposite, nextLine, fromLine, fromStation, toLines, toStation, transfers, level, maxLevel, useFasterSearch, reverseSearch))
                                        {
                                            foundRoute = true;
                                        }
                                        transfers.Pop();
                                        transferLineNumbers.Pop();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When we have reached the maximum number of transfers
                    foundRoute = false;
                }
            }
            // After the decrement, level 1 means this call searched a line one transfer away from
            // the start line. If nothing was found through it, its number is recorded so later
            // branches of the same top-level call skip it; the start line, back at level 0, is
            // never recorded.
            level--;
            if(!foundRoute && level == 1)
            {
                if (!deadEndTransferLineNumbers.Contains(line.LineNumber))
                    deadEndTransferLineNumbers.Add(line.LineNumber);
            }
            return foundRoute;
        }
    }
}
