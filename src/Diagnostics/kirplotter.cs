/*
 * Traces the network path to a host and then watches that path over time. GetRoute probes hop
 * positions 1 to 40 until the host answers. RunNetDiagnostic then queues about one request per
 * second; each one pings every hop of the reference route plus up to five positions beyond it on
 * the thread pool (PingNodes). Each result has its spurious no-response tail trimmed
 * (CheckAndClearEndOfRoute) and is merged under a static lock, either as plain pings on the
 * unchanged route (UpdateRoute) or by rebuilding the route and extending or reordering AllNodes
 * (CreateNewRoute). OldNodes is the reference route, AllNodes every hop seen so far, RouteList the
 * route snapshots and NewNodesList the raw results, and collections that may be bound to the UI
 * are changed through the WPF dispatcher; the rest of the class writes and parses text and JSON
 * reports, turns them into tables and draws per-hop WinForms charts, and because GetRoute sets
 * HostIP, which every comparison uses, it must run before any request.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

using TalnoNor.Localization;
using TalnoNor.Model.Kirplotter;
using WGDevTools.Helper;
using TalnoNor.Manager;

namespace TalnoNor.Diagnostics
{
    public class KirPlotter
    {
        /// <summary>
        /// Static, so it is shared by every KirPlotter instance: the merge step of all running
        /// diagnostics is serialized through this one object, not only the requests of a single
        /// run.
        /// </summary>
        private static object locker = new object();
        /// <summary>
        /// Reset to false at the start of a run. It is set to true by a caught failure in the run
        /// itself, the report writers, the report readers or the chart builders; failures inside
        /// CreateRequest workers and PingNodes only append to MessageForLogs and leave this flag as
        /// it is.
        /// </summary>
        public bool IsError;

        /// <summary>
        /// Target exactly as the caller gave it (name or address), or the report name when built
        /// from a report; HostIP holds the resolved address that all hop comparisons use.
        /// </summary>
        public string HostNameOrAddress { get; set; }

        /// <summary>
        /// адресс хоста в формате 0.0.0.0
        /// </summary>
        public string HostIP { get; set; }

        /// <summary>
        /// старые ноды для сравнения 
        /// </summary>
        public ObservableCollection<NetworkNode> OldNodes = new ObservableCollection<NetworkNode>();

        /// <summary>
        /// записываем ноды после каждой корректировки в общий список
        /// </summary>
        public ObservableCollection<RoutData> NewNodesList = new ObservableCollection<RoutData>();

        /// <summary>
        /// During a run, entry 0 is the "All" entry wrapping the live AllNodes collection, and each
        /// later entry is a snapshot of the route taken when it changed. CreateRequest moves the
        /// last entry's RequestTimeFinish forward on every request, so the last snapshot always
        /// ends at the latest request.
        /// </summary>
        public ObservableCollection<RoutData> RouteList = new ObservableCollection<RoutData>();

        /// <summary>
        /// Every hop seen during the run, in route order. CreateNewRoute inserts and swaps entries
        /// here, and DeleteNodesFrom can remove no-response hops. RunNetDiagnostic first assigns
        /// the same collection instance to OldNodes, so until a CreateNewRoute result replaces
        /// OldNodes both fields name one collection.
        /// </summary>
        public ObservableCollection<NetworkNode> AllNodes = new ObservableCollection<NetworkNode>();

        /// <summary>
        /// Accumulated log text. Most catch blocks append a localized error line here instead of
        /// rethrowing, so a caller learns about failures from this text and IsError after the
        /// method returns.
        /// </summary>
        public string MessageForLogs = string.Empty;

        /// <summary>
        /// Created signalled. PingNodes registers each probe on this handle so that the probes
        /// start immediately on the thread pool, so it has to stay signalled.
        /// </summary>
        ManualResetEvent probeStartEvent = new ManualResetEvent(true);

        /// <summary>
        /// Divisor for the sleep between requests in RunNetDiagnostic_test, where it is set to 10
        /// (1000 / 10 = 100 ms plus deltaSleep). RunNetDiagnostic does not read it.
        /// </summary>
        int SpeedTest = 1;

        public KirPlotter()
        {
        }

        /// <summary>
        /// Rebuilds a plotter from a stored report so the report and chart methods can run on it.
        /// Names, hops and both route histories are taken from the report; HostIP, OldNodes and the
        /// tail counters keep their defaults, so no route-tracking state is restored.
        /// </summary>
        public KirPlotter(KirplotterReport report)
        {
            // The report's collections are assigned directly, not copied, so changes made through
            // this plotter show up in the report object.
            HostNameOrAddress = report.Name;
            AllNodes = report.AllNodes;
            NewNodesList = report.NewNodes;
            RouteList = report.RouteList;
        }

        /// <summary>
        /// Wraps an existing hop list for the report writers and chart methods; the collection is
        /// assigned as it is.
        /// </summary>
        public KirPlotter(ObservableCollection<NetworkNode> nodes)
        {
            AllNodes = nodes;
        }

        /// <summary>
        /// Обертка для безопасного обращения к UI
        /// </summary>
        private void AppCurrentDispatcherInvoke(Delegate deleg)
        {
            // Invoke runs the delegate synchronously on the UI thread, so a worker thread sees the
            // change as soon as the call returns. On the UI thread itself the delegate runs
            // directly. Application.Current must exist.
            System.Windows.Application.Current.Dispatcher.Invoke(deleg);
        }


        /// <summary>
        /// Запуск запросов (new) разбит на постройку маршрута и постройку ГАКов раз в секунду.
        /// Создание массива NetworkNode, PingToServer в каждом маршруте.
        /// </summary>
        /// <param name="hostNameOrAddress">Сервер для диагностики</param>
        /// <returns></returns>
        public KirPlotter RunNetDiagnostic(string hostNameOrAddress, int toDoTime, CancellationToken cancelToken, Controls.KirplotterUserControl listView = null, TalnoNor.Client.Model.ClientInfo client = null, int deltaSleep = 0, bool showErrorMessage = false)
        {
            // Any exception from discovery, UI dispatch or the final wait lands in the catch,
            // which sets IsError, logs the message and clears the running flag. The method always
            // returns this, so the caller reads AllNodes, RouteList and MessageForLogs from the
            // same instance.
            try
            {
                IsError = false;
                HostNameOrAddress = hostNameOrAddress;
                // Assigned rather than appended, so a reused instance keeps only the log of its
                // latest run.
                MessageForLogs = string.Format(LocalizationManager.GetLocalizedString("Message_Creating_ExtendedNet_Diagnostics_Info"), hostNameOrAddress) + Environment.NewLine;
                // Discovery blocks this thread for up to four passes of up to 40 probes and sets
                // HostIP. Every later step compares against that HostIP, so the discovery has to
                // come first.
                AllNodes = OldNodes = GetRoute(hostNameOrAddress, cancelToken, listView);
                var startTime = DateTime.Now;
                var finishTime = startTime.AddSeconds(toDoTime);

                if (client != null && client.SelectedServer != null)
                {
                    // The selected server gets the live AllNodes collection itself, so hops that
                    // CreateNewRoute inserts later are visible there without another assignment.
                    client.SelectedServer.AllNodes = AllNodes;
                    client.SelectedServer.KirplotterDiagnosticIsRunning = true;
                }

                // Only a discovered route that reaches the host and has at least two hops is
                // tracked over time. A single-node result, such as the placeholder GetRoute
                // returns when the host is not found or does not answer within 40 hops, or a host
                // answering at the first hop, goes to the else branch and is recorded once.
                if (AllNodes != null && AllNodes.Count > 1 && AllNodes.FirstOrDefault(item => item.ServerIP.Equals(HostIP)) != null)
                {
                    // каждый пакет запускается в отдельном потоке из пула потоков
                    // используется для проверки того, что все потоки закончили свою работу


                    //#13061 Установка реального времени для первой ноды
                    foreach (var item in AllNodes)
                    {
                        // Discovery stamped each node with the time of its own pass. Setting the
                        // node's time and the time of its ping under key 0 to startTime lets the
                        // time axis of every hop begin at the run start.
                        item.RequestTime = startTime;
                        if (item.PingsDictionary.ContainsKey(0))
                            item.PingsDictionary[0].RequestTime = startTime;
                    }
                    // Request counter. 0 stands for discovery, and each loop iteration
                    // pre-increments it, so timed requests are numbered 1, 2, 3 and so on when
                    // they are passed to PingNodes and AddPing.
                    var countRequests = 0;

                    var maxProgressTime = new TimeSpan(0, 0, toDoTime);
                    // Passed as deltattl: PingNodes probes OldNodes.Count + 5 positions, capped at
                    // 35. An 8-hop route is therefore probed at 13 positions and can grow by up to
                    // five hops in a single request.
                    var ttl = 5;

                    // RouteList may be bound to the UI, so it is changed on the dispatcher thread.
                    // Because Invoke is synchronous, both entries exist before the first request
                    // is queued.
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        // The "All" entry holds the live AllNodes collection, so it grows as hops
                        // are added. The second entry is a snapshot copy of the initial route.
                        RouteList.Add(new RoutData("All", countRequests, startTime, finishTime, AllNodes));
                        RouteList.Add(new RoutData(startTime.ToString("HH:mm:ss"), countRequests, startTime, finishTime, new ObservableCollection<NetworkNode>(OldNodes)));
                    }));

                    // The selected server shares RouteList itself, so the snapshots CreateRequest
                    // appends later show up there too.
                    if (client != null && client.SelectedServer != null)
                    {
                        client.SelectedServer.RouteList = RouteList;
                        // Binds the main window's chart control to the same AllNodes instance that
                        // requests will extend, and switches the graph view on.
                        AppCurrentDispatcherInvoke(new Action(() =>
                        {
                            (System.Windows.Application.Current.MainWindow as MainWindow).KirplotterChartControl.InitializeAllNodes(AllNodes);
                            (System.Windows.Application.Current.MainWindow as MainWindow).KirplotterChartControl.ToggleGraph.IsChecked = true;
                        }));
                    }
                    // нужно для того чтобы понять сколько имено первоначально было запросов маршрута,  понадобится для случая когда новый маршрут оказался полностью длинее первоначального
                    NewNodesList.Add((RoutData)(new RoutData(startTime.ToString("HH:mm:ss"), countRequests, startTime, finishTime, new ObservableCollection<NetworkNode>(OldNodes))).Clone());

                    // первый пакет старт
                    Thread.Sleep(1000 + deltaSleep);

                    // Starts at 1 so that Wait cannot return while the loop is still queuing.
                    // CreateRequest adds one count per queued request, each worker signals once,
                    // and the Signal after the loop removes the initial count.
                    var countObj = new CountdownEvent(1);

                    while ((DateTime.Now - startTime).TotalSeconds <= toDoTime && !cancelToken.IsCancellationRequested)
                    {
                        // разбиваем запросы одного маршрута так же как и один маршрут на разные потоки
                        CreateRequest(++countRequests, finishTime, ttl, countObj);

                        // The sleep sets the request rate. Elapsed time is measured from
                        // startTime, so a slow dispatch or CreateRequest call shortens the number
                        // of requests rather than extending the run.
                        Thread.Sleep(1000+ deltaSleep);

                        TimeSpan passedTime = DateTime.Now - startTime;

                        // The countdown is only published when the caller passed a client with a
                        // view to update.
                        if (client != null && client.ViewClientCheckInfo != null)
                        {
                            // Published only while non-negative, so the display never shows time
                            // past the planned end even though the last iteration can run up to
                            // one sleep beyond it.
                            TimeSpan leftTime = maxProgressTime - passedTime;
                            if (leftTime >= TimeSpan.Zero)
                            {
                                client.ViewClientCheckInfo.NetDiagTimer = leftTime.ToString(@"hh\:mm\:ss");
                            }
                        }
                    }

                    // Releases the initial count and blocks until every queued worker has finished
                    // its merge. On return, AllNodes and RouteList therefore hold every result and
                    // no worker is still changing them.
                    countObj.Signal();
                    countObj.Wait();

                }
                else
                {
                    // Records the single discovery result once, with request count 0 and no timed
                    // requests, so a caller still gets an "All" entry and one raw result.
                    if (AllNodes != null)
                    {
                        AppCurrentDispatcherInvoke(new Action(() =>
                        {
                            RouteList.Add(new RoutData("All", 0, startTime, finishTime, AllNodes));
                        }));
                        if (client != null && client.SelectedServer != null)
                        {
                            client.SelectedServer.RouteList = RouteList;
                            AppCurrentDispatcherInvoke(new Action(() =>
                            {
                                (System.Windows.Application.Current.MainWindow as MainWindow).KirplotterChartControl.InitializeAllNodes(AllNodes);
                            }));
                        }
                        // Same bookkeeping as the tracked case, so NewNodesList always starts with
                        // the discovery result, even when no requests follow.
                        NewNodesList.Add((RoutData)(new RoutData(startTime.ToString("HH:mm:ss"), 0, startTime, finishTime, new ObservableCollection<NetworkNode>(AllNodes))).Clone());
                    }
                }

                // The running flag is cleared here on success and in the catch on failure.
                if (client != null && client.SelectedServer != null)
                {
                    client.SelectedServer.KirplotterDiagnosticIsRunning = false;
                }
            }
            catch (Exception e)
            {
                // Failure is reported only through IsError and MessageForLogs; nothing is rethrown
                // to the caller.
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
                if (client != null && client.SelectedServer != null)
                {
                    client.SelectedServer.KirplotterDiagnosticIsRunning = false;
                }
            }

            return this;
        }

        /// <summary>
        /// Follows RunNetDiagnostic, with these changes: it first builds a PingTestFromReport from
        /// a fixed report file after setting its static SpeedTest, it discovers the route through
        /// GetRoute_test against a fixed host address, and its loop sleeps 1000 / SpeedTest ms and
        /// also stops once countRequests passes MaxTestRequests.
        /// </summary>
        public KirPlotter RunNetDiagnostic_test(string hostNameOrAddress, int toDoTime, CancellationToken cancelToken, Controls.KirplotterUserControl listView = null, TalnoNor.Client.Model.ClientInfo client = null, int deltaSleep = 0, bool showErrorMessage = false)
        {
            try
            {
                string hostip = "203.0.113.32";
                // The limit check countRequests <= MaxTestRequests runs before the pre-increment,
                // so the last request queued is number 1801.
                MaxTestRequests = 1800; // 30 минут
                // Divides both sleeps by 10, so requests follow each other about every 100 ms plus
                // deltaSleep.
                SpeedTest = 10;
                int Page = 0; // 0 1 2 3
                string NetDiagLog = "NetworkDiagLog";

                if (hostip != null && hostip != "login")//если это не турнирный сервер досчитать маршрут от 6 хопа так любопытнее
                {
                    // The static speed factor is assigned before the PingTestFromReport
                    // constructor runs.
                    TalnoNor.Tests.PingTestFromReport.SpeedTest = SpeedTest;
                    new TalnoNor.Tests.PingTestFromReport(@"E:\Dravaza\TalnoNor\TalnoNorViewer_1.8.4.0\talnonorviewer\bin\Reports\NetDiag\realRouting_login.p1.game.example(18.08.20).wgc", NetDiagLog, Page);
                }


                IsError = false;
                HostNameOrAddress = hostNameOrAddress;
                MessageForLogs = string.Format(LocalizationManager.GetLocalizedString("Message_Creating_ExtendedNet_Diagnostics_Info"), hostNameOrAddress) + Environment.NewLine;
                // GetRoute_test sets HostIP to the hostip argument rather than the resolved
                // address, so every comparison in this run is made against that fixed address.
                AllNodes = OldNodes = GetRoute_test(hostNameOrAddress, cancelToken, hostip, listView);
                var startTime = DateTime.Now;
                var finishTime = startTime.AddSeconds(toDoTime);

                if (client != null && client.SelectedServer != null)
                {
                    client.SelectedServer.AllNodes = AllNodes;
                    client.SelectedServer.KirplotterDiagnosticIsRunning = true;
                }

                if (AllNodes != null && AllNodes.Count > 1 && AllNodes.FirstOrDefault(item => item.ServerIP.Equals(HostIP)) != null)
                {
                    // каждый пакет запускается в отдельном потоке из пула потоков
                    // используется для проверки того, что все потоки закончили свою работу


                    //#13061 Установка реального времени для первой ноды
                    foreach (var item in AllNodes)
                    {
                        item.RequestTime = startTime;
                        if (item.PingsDictionary.ContainsKey(0))
                            item.PingsDictionary[0].RequestTime = startTime;
                    }
                    var countRequests = 0;

                    var maxProgressTime = new TimeSpan(0, 0, toDoTime);
                    var ttl = 5;

                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        RouteList.Add(new RoutData("All", countRequests, startTime, finishTime, AllNodes));
                        RouteList.Add(new RoutData(startTime.ToString("HH:mm:ss"), countRequests, startTime, finishTime, new ObservableCollection<NetworkNode>(OldNodes)));
                    }));

                    if (client != null && client.SelectedServer != null)
                    {
                        AppCurrentDispatcherInvoke(new Action(() =>
                        {
                            (System.Windows.Application.Current.MainWindow as MainWindow).KirplotterChartControl.InitializeAllNodes(AllNodes);
                            (System.Windows.Application.Current.MainWindow as MainWindow).KirplotterChartControl.ToggleGraph.IsChecked = true;
                        }));
                        client.SelectedServer.RouteList = RouteList;
                    }
                    // нужно для того чтобы понять сколько имено первоначально было запросов маршрута,  понадобится для случая когда новый маршрут оказался полностью длинее первоначального
                    NewNodesList.Add((RoutData)(new RoutData(startTime.ToString("HH:mm:ss"), countRequests, startTime, finishTime, new ObservableCollection<NetworkNode>(OldNodes))).Clone());

                    // первый пакет старт
                    Thread.Sleep(1000 / SpeedTest + deltaSleep);

                    var countObj = new CountdownEvent(1);

                    while ((DateTime.Now - startTime).TotalSeconds <= toDoTime && !cancelToken.IsCancellationRequested && countRequests <= MaxTestRequests)
                    {
                        // разбиваем запросы одного маршрута так же как и один маршрут на разные потоки
                        CreateRequest(++countRequests, finishTime, ttl, countObj);

                        Thread.Sleep(1000 / SpeedTest + deltaSleep);

                        TimeSpan passedTime = DateTime.Now - startTime;

                        if (client != null && client.ViewClientCheckInfo != null)
                        {
                            TimeSpan leftTime = maxProgressTime - passedTime;
                            if (leftTime >= TimeSpan.Zero)
                            {
                                client.ViewClientCheckInfo.NetDiagTimer = leftTime.ToString(@"hh\:mm\:ss");
                            }
                        }
                    }

                    // As in RunNetDiagnostic, this waits for every queued worker before the method
                    // returns.
                    countObj.Signal();
                    countObj.Wait();

                }
                else
                {
                    if (AllNodes != null)
                    {
                        AppCurrentDispatcherInvoke(new Action(() =>
                        {
                            RouteList.Add(new RoutData("All", 0, startTime, finishTime, AllNodes));
                        }));
                        if (client != null && client.SelectedServer != null)
                        {
                            AppCurrentDispatcherInvoke(new Action(() =>
                            {
                                (System.Windows.Application.Current.MainWindow as MainWindow).KirplotterChartControl.InitializeAllNodes(AllNodes);

                            }));
                            client.SelectedServer.RouteList = RouteList;
                        }
                        NewNodesList.Add((RoutData)(new RoutData(startTime.ToString("HH:mm:ss"), 0, startTime, finishTime, new ObservableCollection<NetworkNode>(AllNodes))).Clone());
                    }
                }

                if (client != null && client.SelectedServer != null)
                {
                    client.SelectedServer.KirplotterDiagnosticIsRunning = false;
                }
            }
            catch (Exception e)
            {
                // Only the error flag and the log are updated here.
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return this;
        }

        #region Private Methods

        /// <summary>
        /// Разбивает запросы одного маршрута так же как и один маршрут на разные потоки в ThreadPool, чем размер HOP будет заполнен таким количеством запросов
        /// </summary>
        private void CreateRequest(int countRequests, DateTime finishTime, int deltattl, CountdownEvent countdownEventReq)
        {
            //задачи разносим по времени
            var date = DateTime.Now;

            // The date is taken before queuing, so each request is stamped with its dispatch time
            // even if the pool starts it later. TryAddCount must come before queuing; otherwise
            // the worker's Signal could bring the count to zero early.
            countdownEventReq.TryAddCount();

            // Pinging runs outside the lock, so several requests can probe in parallel. Only the
            // merge below is serialized, so merges may finish in a different order than the
            // requests were queued.
            ThreadPool.QueueUserWorkItem((object r) =>
            {
                try
                {

                    // создаем запросы для данного маршрута
                    var newNodes = PingNodes(OldNodes, countRequests, date, finishTime, deltattl);//ограничиваем количество запросов

                    // Trimming, comparison and merging run under the static locker, one worker at
                    // a time across all instances, because they read and replace OldNodes and
                    // change AllNodes.
                    lock (locker)
                    {
                        //иногда приходит ответ что хост теряется в конце маршрута, из-за этого построенный маршрут очень длинный, тут это дело исправляем
                        // so it clears carefully data that can be received as bad network
                        CheckAndClearEndOfRoute(OldNodes, newNodes, deltattl);

                        // The route counts as unchanged only when both routes have the same length
                        // and CompareRouting accepts every position. A length difference always
                        // goes through CreateNewRoute.
                        var compareRoute = true;

                        if (OldNodes.Count == newNodes.Count)
                        {
                            compareRoute = CompareRouting(OldNodes, newNodes, 0, OldNodes.Count);
                        }
                        else
                        {
                            compareRoute = false;
                        }

                        if (!compareRoute)
                        {
                            // CreateNewRoute works on a copy of OldNodes and returns the rebuilt
                            // result. It returns null only after an exception; the pings are then
                            // still recorded through UpdateRoute against the old route.
                            var route = CreateNewRoute(AllNodes, OldNodes, newNodes, countRequests, date);
                            if (route != null)
                            {
                                // The rebuilt route becomes the reference for the next request.
                                // Most of its node objects are the ones held in AllNodes, so later
                                // pings reach the charted hops.
                                OldNodes = route;
                                AppCurrentDispatcherInvoke(new Action(() =>
                                {
                                    if (RouteList.Count > 0)
                                    {
                                        // Closes the previous snapshot at this request's time
                                        // before the new snapshot is appended, both in one
                                        // synchronous UI call.
                                        RouteList[RouteList.Count - 1].RequestTimeFinish = date;
                                    }
                                    RouteList.Add(new RoutData(date.ToString("HH:mm:ss"), countRequests, date, finishTime, new ObservableCollection<NetworkNode>(route)));
                                }));
                            }
                            else
                            {
                                // The return value is not needed: UpdateRoute adds this request's
                                // pings to the node objects that OldNodes shares.
                                UpdateRoute(AllNodes, OldNodes, newNodes, countRequests, date);
                            }
                        }
                        else
                        {
                            UpdateRoute(AllNodes, OldNodes, newNodes, countRequests, date);
                        }
                        // After every merge, the latest snapshot's finish moves to this request.
                        // Every hop in AllNodes that is absent from that snapshot, matched by
                        // Identifier, gets RefreshChartArea with this request number.
                        if (RouteList.Count > 0)
                        {
                            RouteList[RouteList.Count - 1].RequestTimeFinish = date;
                            foreach (var node in AllNodes)
                            {
                                if (RouteList[RouteList.Count - 1].NetworkNodes.FirstOrDefault(n => n.Identifier == node.Identifier) == null)
                                {
                                    node.RefreshChartArea(countRequests);
                                }
                            }
                        }

                        //update hostname 
                        RefreshHostNames(AllNodes);
                    }
                }
                catch (Exception e)
                {
                    // A failed request only logs. The Signal below sits outside the try, so it
                    // still runs and the final Wait in RunNetDiagnostic cannot hang on this
                    // worker.
                    MessageForLogs = MessageForLogs +
                        string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
                }

                countdownEventReq.Signal();
            });


        }

        /// <summary>
        /// check when node is NoResponse but unreachable is true
        /// </summary>
        /// <param name="newNodes"></param>
        /// <returns></returns>
        private bool CheckUnreachable(ObservableCollection<NetworkNode> newNodes)
        {
            try
            {
                // Returns true only when the host is missing from the result and at least one hop
                // reported a destination network or host unreachable status. In that case
                // ClearRepeatsNodes first relabels duplicate addresses in newNodes in place.
                if (newNodes.FirstOrDefault(n => n.ServerIP.Equals(HostIP)) == null)
                {
                    if (newNodes.FirstOrDefault(n => n.IPStatus == IPStatus.DestinationNetworkUnreachable
                    || n.IPStatus == IPStatus.DestinationHostUnreachable) != null)
                    {
                        ClearRepeatsNodes(newNodes);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return false;
        }

        /// <summary>
        /// clear repeats ips
        /// </summary>
        private void ClearRepeatsNodes(ObservableCollection<NetworkNode> fromNodes)
        {
            try
            {
                // Keeps the first occurrence of each real address and turns later ones into
                // no-response hops whose last ping becomes -1. Example: A, B, B, noresponse, B
                // becomes A, B, noresponse, noresponse, noresponse.
                var listOfIps = new List<string>();

                for (int i = 0; i < fromNodes.Count; i++)
                {
                    // Hops already marked as no-response are neither recorded nor changed.
                    if (fromNodes[i].ServerIP != "noresponse")
                    {
                        if (!listOfIps.Contains(fromNodes[i].ServerIP))
                        {
                            listOfIps.Add(fromNodes[i].ServerIP);
                        }
                        else
                        {
                            // The node object itself is relabelled, so the change is visible to
                            // anyone else holding the node.
                            fromNodes[i].ServerIP = "noresponse";
                            if (fromNodes[i].PingsDictionary != null)
                                fromNodes[i].PingsDictionary.LastOrDefault().Value.Ping = -1;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
        }

        /// <summary>
        /// check when should is obvious that it can be some long routing with no responses
        /// </summary>
        private void CheckAndClearEndOfRoute(ObservableCollection<NetworkNode> oldNodes, ObservableCollection<NetworkNode> newNodes, int deltattl)
        {

            // Removes no-response hops that PingNodes found past the end of the old route, so that
            // a host that simply failed to answer does not make the route look longer. Two
            // instance fields carry state from request to request: countRequestWithNRHostIP counts
            // consecutive requests with such a tail, and minHostIpIndexFromNewNodes is the
            // earliest index where the end was seen.
            try
            {

                // ContainOnlyNoResponse checks a half-open range, so these two calls test all hops
                // after the first and all hops. When such a total loss is longer than 10 hops, the
                // counter is reset so it never counts toward keeping a longer route.
                if (ContainOnlyNoResponse(newNodes, 1, newNodes.Count) || ContainOnlyNoResponse(newNodes, 0, newNodes.Count))
                {
                    if (newNodes.Count > 10)
                        countRequestWithNRHostIP = 0;
                }

                // CheckUnreachable runs first in this condition, so its duplicate cleanup happens
                // even for 10 hops or fewer; only the counter reset needs more than 10.
                if (CheckUnreachable(newNodes) && newNodes.Count > 10)
                {
                    countRequestWithNRHostIP = 0;
                }

                // Only a result longer than the old route needs trimming. Otherwise the else
                // branch resets the counter and sets the index to OldNodes.Count + deltattl - 1,
                // for example 8 + 5 - 1 = 12.
                if (oldNodes.Count < newNodes.Count)
                {
                    var hostIpNode = newNodes.FirstOrDefault(n => n.ServerIP.Equals(HostIP));
                    var hostIpNodeOld = oldNodes.FirstOrDefault(n => n.ServerIP.Equals(HostIP));
                    // IndexOf returns -1 when the host is absent, and both indices are used as
                    // range bounds below.
                    int hostIpNodeIndex = newNodes.IndexOf(hostIpNode);
                    int hostIpNodeOldIndex = oldNodes.IndexOf(hostIpNodeOld);

                    // 0 marks the index as unset; it is then set to the last index of this result.
                    if (minHostIpIndexFromNewNodes == 0)
                        minHostIpIndexFromNewNodes = newNodes.Count - 1;

                    // Host missing from the new result: trim only if everything from the old host
                    // position onward is no-response and the hops before that position agree with
                    // the old route.
                    if (hostIpNode == null)
                    {
                        if (ContainOnlyNoResponse(newNodes, hostIpNodeOldIndex, newNodes.Count)
                            && CompareRouting(oldNodes, newNodes, 0, hostIpNodeOldIndex)
                            )
                        {
                            // Keeps the smallest end position seen over consecutive requests, so a
                            // later extension stops at the shortest tail observed.
                            if (newNodes.Count - 1 < minHostIpIndexFromNewNodes)
                                minHostIpIndexFromNewNodes = newNodes.Count - 1;

                            countRequestWithNRHostIP++;

                            // After more than 10 consecutive such requests, and only while the
                            // result has at most 35 hops, trimming starts after
                            // minHostIpIndexFromNewNodes instead of after the old host position.
                            // Hops up to that index survive, so the longer route reaches
                            // CreateNewRoute, and the index then moves to the new length plus
                            // deltattl minus 1.
                            if (countRequestWithNRHostIP > 10 && newNodes.Count <= 35)
                            {
                                countRequestWithNRHostIP = 0;
                                // +1 чтобы не удалить первый noresponse
                                DeleteNoResponse(newNodes, minHostIpIndexFromNewNodes + 1, newNodes.Count - 1);
                                minHostIpIndexFromNewNodes = newNodes.Count + deltattl - 1;
                            }
                            else
                            {
                                // Usual case, traced: the old route has 8 hops with the host at
                                // index 7, PingNodes probed 13 positions and indices 7 to 12 are
                                // no-response. Indices 8 to 12 are removed, leaving 8 hops that
                                // end in one no-response hop, so the lengths match and UpdateRoute
                                // records a lost ping for the host hop.
                                DeleteNoResponse(newNodes, hostIpNodeOldIndex + 1, newNodes.Count - 1);
                            }
                        }
                    }
                    else if (ContainOnlyNoResponse(newNodes, hostIpNodeOldIndex, newNodes.Count - 1)
                        && CompareRouting(oldNodes, newNodes, 0, hostIpNodeOldIndex)
                        )
                    {
                        // Host present, but behind no-response hops that start at the old host
                        // position. PingNodes already cut everything after the host, so the host
                        // is the last hop and the checked range stops just before it; its position
                        // is remembered when it is the earliest seen.
                        if (hostIpNodeIndex != -1 && hostIpNodeIndex < minHostIpIndexFromNewNodes)
                            minHostIpIndexFromNewNodes = hostIpNodeIndex;

                        countRequestWithNRHostIP++;

                        if (countRequestWithNRHostIP > 10 && newNodes.Count <= 35)
                        {
                            countRequestWithNRHostIP = 0;

                            // Deletes up to Count - 2, so the host at the end is kept, and only
                            // from the earliest remembered end, so the route grows only as far as
                            // that.
                            DeleteNoResponse(newNodes, minHostIpIndexFromNewNodes, newNodes.Count - 2);
                            minHostIpIndexFromNewNodes = newNodes.Count + deltattl - 1;
                        }
                        else
                        {
                            // Example: old host at index 7, new result with no-response at 7 to 11
                            // and the host at 12. Indices 7 to 11 go, leaving 8 hops that end with
                            // the host, the same length as the old route.
                            DeleteNoResponse(newNodes, hostIpNodeOldIndex, newNodes.Count - 2);
                        }
                    }
                }
                else
                {
                    // A result no longer than the old route ends any run of long tails. The
                    // counter restarts and the index is set to the last position PingNodes will
                    // probe next time.
                    minHostIpIndexFromNewNodes = OldNodes.Count + deltattl - 1;
                    countRequestWithNRHostIP = 0;
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
        }

        /// <summary>
        /// -------- ПОЛУЧЕНИЕ МАРШРУТА ДО ХАКСТА ------------
        /// на каждый запрос делается 1 ping
        /// если маршрут создался сразу, то мы выходим из цикла do-while если нет то пробуем снова
        /// если возможно построить маршрут за более менее адекватное время, то и пробуем снова иначе зачем препятствовать пользовтелю?
        /// </summary>
        /// <param name="serverNameOrAddress"></param>
        /// <param name="cancelToken"></param>
        /// <param name="listView"></param>
        /// <returns></returns>
        private ObservableCollection<NetworkNode> GetRoute_test(string serverNameOrAddress, CancellationToken cancelToken, string hostip, Controls.KirplotterUserControl listView = null)
        {
            ObservableCollection<NetworkNode> nNodes = new ObservableCollection<NetworkNode>();

            // Works like GetRoute, except that the traced address is the hostip argument and each
            // hop is probed through PingToServer_testroute.
            var addressIp = GetHostAddress(serverNameOrAddress);

            if (addressIp != null)
            {

                HostIP = addressIp.ToString();
                // The resolved address is replaced by hostip, so discovery runs toward that
                // address while HostNameDictionary maps it to serverNameOrAddress.
                HostIP = hostip;

                if (NetworkNode.HostNameDictionary == null)
                {
                    NetworkNode.HostNameDictionary = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
                }
                NetworkNode.HostNameDictionary.GetOrAdd(HostIP, serverNameOrAddress);

                int j = 0;
                do
                {
                    if (listView != null)
                    {
                        listView.Dispatcher.Invoke(new Action(() =>
                        {
                            nNodes.Clear();
                        }));
                    }
                    else
                    {
                        AppCurrentDispatcherInvoke(new Action(() =>
                        {
                            nNodes.Clear();
                        }));
                    }

                    var date = DateTime.Now;
                    for (int i = 0; i < 40; i++)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            return nNodes;
                        }

                        NetworkNode nn = new NetworkNode();
                        nn.Number = i + 1;

                        // пингуем по ip
                        nn.PingToServer_testroute(0, date, HostIP, i + 1, AllNodes, true);

                        if (!nn.ServerIP.Equals(HostIP))
                        {
                            if (listView != null)
                            {
                                listView.Dispatcher.Invoke(new Action(() =>
                                {
                                    nNodes.Add(nn);
                                }));
                            }
                            else
                            {
                                AppCurrentDispatcherInvoke(new Action(() =>
                                {
                                    nNodes.Add(nn);
                                }));
                            }
                        }
                        else
                        {
                            if (listView != null)
                            {
                                listView.Dispatcher.Invoke(new Action(() =>
                                {
                                    nNodes.Add(nn);
                                }));
                            }
                            else
                            {
                                AppCurrentDispatcherInvoke(new Action(() =>
                                {
                                    nNodes.Add(nn);
                                }));
                            }

                            i = 40;
                            СalculationAssociatedIdentifier(nNodes, 0);
                            return nNodes;
                        }
                    }
                    j++;
                } while (!cancelToken.IsCancellationRequested && j < 4);


                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Unable_Find_Path_To_Server"), HostIP) + Environment.NewLine;

                if (listView != null)
                {
                    listView.Dispatcher.Invoke(new Action(() =>
                    {
                        nNodes.Clear();
                    }));
                }
                else
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nNodes.Clear();
                    }));
                }

                NetworkNode nn1 = new NetworkNode();
                nn1.Number = 1;
                nn1.ServerName = string.Format(LocalizationManager.GetLocalizedString("Message_Unable_Find_Path_To_Server"), HostIP);
                nn1.ServerIP = "";

                if (listView != null)
                {
                    listView.Dispatcher.Invoke(new Action(() =>
                    {
                        nNodes.Add(nn1);
                    }));
                }
                else
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nNodes.Add(nn1);
                    }));
                }
            }
            else
            {
                if (listView != null)
                {
                    listView.Dispatcher.Invoke(new Action(() =>
                    {
                        nNodes.Clear();
                    }));
                }
                else
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nNodes.Clear();
                    }));
                }
                NetworkNode nn = new NetworkNode();
                nn.Number = 1;
                nn.ServerName = LocalizationManager.GetLocalizedString("Message_Kirplotter_Host_Not_Found");
                nn.ServerIP = "";

                if (listView != null)
                {
                    listView.Dispatcher.Invoke(new Action(() =>
                    {
                        nNodes.Add(nn);
                    }));
                }
                else
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nNodes.Add(nn);
                    }));
                }
            }

            return nNodes;

        }

        /// <summary>
        /// -------- ПОЛУЧЕНИЕ МАРШРУТА ДО ХАКСТА ------------
        /// на каждый запрос делается 1 ping
        /// если маршрут создался сразу, то мы выходим из цикла do-while если нет то пробуем снова
        /// если возможно построить маршрут за более менее адекватное время, то и пробуем снова иначе зачем препятствовать пользовтелю?
        /// </summary>
        /// <param name="serverNameOrAddress"></param>
        /// <param name="cancelToken"></param>
        /// <param name="listView"></param>
        /// <returns></returns>
        private ObservableCollection<NetworkNode> GetRoute(string serverNameOrAddress, CancellationToken cancelToken, Controls.KirplotterUserControl listView = null)
        {
            // Every change to nNodes goes through a dispatcher, the listView's when one is given
            // and the application's otherwise, because the collection becomes AllNodes and can be
            // bound to UI controls while it is being filled.
            ObservableCollection<NetworkNode> nNodes = new ObservableCollection<NetworkNode>();

            // The first DNS address is used. Null means resolution failed, which produces the
            // host-not-found placeholder below.
            IPAddress ipAddress = GetHostAddress(serverNameOrAddress);

            if (ipAddress != null)
            {
                HostIP = ipAddress.ToString();

                if (NetworkNode.HostNameDictionary == null)
                {
                    NetworkNode.HostNameDictionary = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
                }
                // GetOrAdd keeps the first name registered for an address, so a later run that
                // reaches the same address under another name does not replace it.
                NetworkNode.HostNameDictionary.GetOrAdd(HostIP, serverNameOrAddress);

                // Up to four passes. Each pass starts from an empty list and probes hop positions
                // 1 to 40 in order, stopping at the first position whose answer comes from HostIP.
                int j = 0;
                do
                {
                    if (listView != null)
                    {
                        listView.Dispatcher.Invoke(new Action(() =>
                        {
                            nNodes.Clear();
                        }));
                    }
                    else
                    {
                        AppCurrentDispatcherInvoke(new Action(() =>
                        {
                            nNodes.Clear();
                        }));
                    }

                    // One timestamp per pass, shared by all of its probes; RunNetDiagnostic later
                    // restamps them to its start time.
                    var date = DateTime.Now;
                    for (int i = 0; i < 40; i++)
                    {
                        // Cancellation returns the partial list gathered so far. RunNetDiagnostic
                        // then records it without timed requests unless it already contains the
                        // host.
                        if (cancelToken.IsCancellationRequested)
                        {
                            return nNodes;
                        }

                        NetworkNode nn = new NetworkNode();
                        nn.Number = i + 1;

                        // The ping for hop number i + 1 fills nn.ServerIP, which decides below
                        // whether discovery is finished.
                        nn.PingToServer(0, date, HostIP, i + 1, AllNodes, true);

                        // Hops other than the host are kept in order, including no-response ones,
                        // so the list position matches the hop number.
                        if (!nn.ServerIP.Equals(HostIP))
                        {
                            if (listView != null)
                            {
                                listView.Dispatcher.Invoke(new Action(() =>
                                {
                                    nNodes.Add(nn);
                                }));
                            }
                            else
                            {
                                AppCurrentDispatcherInvoke(new Action(() =>
                                {
                                    nNodes.Add(nn);
                                }));
                            }
                        }
                        else
                        {
                            if (listView != null)
                            {
                                listView.Dispatcher.Invoke(new Action(() =>
                                {
                                    nNodes.Add(nn);
                                }));
                            }
                            else
                            {
                                AppCurrentDispatcherInvoke(new Action(() =>
                                {
                                    nNodes.Add(nn);
                                }));
                            }

                            i = 40;
                            // Before returning, each hop is linked to its predecessor under
                            // request key 0, which gives CreateNewRoute the anchors it inserts new
                            // hops after.
                            СalculationAssociatedIdentifier(nNodes, 0);
                            return nNodes;
                        }
                    }
                    j++;
                } while (!cancelToken.IsCancellationRequested && j < 4);


                // Reached only when four passes ended without the host answering within 40 hops.
                // The list is replaced by one placeholder node with the localized message and an
                // empty ServerIP, which RunNetDiagnostic does not track.
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Unable_Find_Path_To_Server"), HostIP) + Environment.NewLine;

                if (listView != null)
                {
                    listView.Dispatcher.Invoke(new Action(() =>
                    {
                        nNodes.Clear();
                    }));
                }
                else
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nNodes.Clear();
                    }));
                }

                NetworkNode nn1 = new NetworkNode();
                nn1.Number = 1;
                nn1.ServerName = string.Format(LocalizationManager.GetLocalizedString("Message_Unable_Find_Path_To_Server"), HostIP);
                nn1.ServerIP = "";

                if (listView != null)
                {
                    listView.Dispatcher.Invoke(new Action(() =>
                    {
                        nNodes.Add(nn1);
                    }));
                }
                else
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nNodes.Add(nn1);
                    }));
                }
            }
            else
            {
                // The name did not resolve: same single-node placeholder, with the not-found
                // message.
                if (listView != null)
                {
                    listView.Dispatcher.Invoke(new Action(() =>
                    {
                        nNodes.Clear();
                    }));
                }
                else
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nNodes.Clear();
                    }));
                }
                NetworkNode nn = new NetworkNode();
                nn.Number = 1;
                nn.ServerName = LocalizationManager.GetLocalizedString("Message_Kirplotter_Host_Not_Found");
                nn.ServerIP = "";

                if (listView != null)
                {
                    listView.Dispatcher.Invoke(new Action(() =>
                    {
                        nNodes.Add(nn);
                    }));
                }
                else
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nNodes.Add(nn);
                    }));
                }
            }

            return nNodes;

        }


        /// <summary>
        /// Consecutive requests whose result ended in a no-response tail beyond the old route.
        /// Above 10, CheckAndClearEndOfRoute stops trimming back to the old length; CreateNewRoute
        /// sets it to 20 to force that on the next request.
        /// </summary>
        int countRequestWithNRHostIP = 0;
        /// <summary>
        /// Earliest index where the host or the start of a no-response tail was seen; 0 means not
        /// set yet.
        /// </summary>
        int minHostIpIndexFromNewNodes = 0;
        /// <summary>
        /// Request cap read only by the loop in RunNetDiagnostic_test, which sets it to 1800.
        /// </summary>
        private int MaxTestRequests = 0;

        /// <summary>
        /// -------- ПИНГУЕМ МАРШРУТ ИЛИ ЧАСТЬ ЕГО "ETALOM" -------- 
        /// </summary>
        /// <param name="oldNodes">"маршрут" по которому производим навигацию</param>
        /// <param name="countRequests">счетчик запросов и строка для лога</param>
        /// <param name="date">время для запроса</param>
        /// <returns>NetWorkNode</returns>
        private ObservableCollection<NetworkNode> PingNodes(ObservableCollection<NetworkNode> oldNodes, int countRequests, DateTime date, DateTime finishTime, int deltaTtl)
        {
            // случай когда newNodes.Count >> oldNodes.Count, чтобы не было лишних пингов будем пропингивать только реальные hops

            ObservableCollection<NetworkNode> newNodes = new ObservableCollection<NetworkNode>();

            try
            {
                // нужен для запуска ping асинхронно
                // следим за тем что запросы запустились всем 35

                var allowedNewNodesCount = oldNodes.Count + deltaTtl <= 35 ? oldNodes.Count + deltaTtl : 35;

                // The probe count is the old length plus deltaTtl, capped at 35: 8 + 5 gives 13
                // positions and 32 + 5 gives 35.
                for (int i = 0; i < allowedNewNodesCount; i++)
                {
                    if (i == 0)
                    {
                        // Only the first hop reuses the old address. Every other position is
                        // probed anew, which is how route changes become visible.
                        if (oldNodes.Count > 0 && oldNodes[i].ServerIP != "noresponse")
                        {
                            // optimyzation, there is no reason to find ip twice
                            NetworkNode nn = new NetworkNode(countRequests, date, HostIP, i + 1, AllNodes, oldNodes[i].ServerIP);
                            newNodes.Add(nn);
                        }
                        else
                        {
                            // Without a known first address, the first hop is discovered like
                            // every other position.
                            NetworkNode nn = new NetworkNode(countRequests, date, HostIP, i + 1, AllNodes);
                            newNodes.Add(nn);
                        }
                    }
                    else
                    {
                        //если он не в etalone то мы его создаем
                        //в el.PingsDictionary.Add(request, new IcmpPing()); запусутим -1 

                        NetworkNode nn = new NetworkNode(countRequests, date, HostIP, i + 1, AllNodes);

                        newNodes.Add(nn);

                    }
                }

                // Starts at 1 so Wait cannot pass before every probe has been registered. Each
                // probe adds one count and signals after its ping, and the Signal after the loop
                // removes the initial count.
                CountdownEvent countObject = new CountdownEvent(1);



                foreach (var item in newNodes)
                {
                    countObject.TryAddCount();
                    // The probes are registered on probeStartEvent, which is created signalled and never reset,
                    // so each callback runs on the pool right away, once (executeOnlyOnce is
                    // true).
                    ThreadPool.RegisterWaitForSingleObject(probeStartEvent, (object a, bool c) =>
                    {
                        item.PingToServer(true, 28, 3000);
                        countObject.Signal();
                    }, "", -1, true);
                }

                countObject.Signal();
                countObject.Wait();

                // NewNodesList is locked on its own because workers reach this point outside the
                // static locker. The raw result is stored before the hops after the host are cut.
                lock (NewNodesList)
                {
                    // записываем построенный маршрут
                    NewNodesList.Add((RoutData)(new RoutData(date.ToString("HH:mm:ss"), countRequests, date, finishTime, new ObservableCollection<NetworkNode>(newNodes))).Clone());
                }

                var hostIpNode = newNodes.FirstOrDefault(n => n.ServerIP.Equals(HostIP));

                // in case after host ip exists hops
                if (hostIpNode != null)
                {
                    // Cuts every hop after the host, because probing may run past the destination.
                    // A host at index 0 is left alone, so its trailing probes are kept.
                    int index = newNodes.IndexOf(hostIpNode);

                    if (index > 0 && index < newNodes.Count)
                    {
                        index = index + 1;
                        while (index < newNodes.Count)
                        {
                            newNodes.RemoveAt(index);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return newNodes;
        }

        /// <summary>
        /// построение маршрута
        /// </summary>
        /// <param name="oldNodes1"></param>
        /// <param name="request"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        private ObservableCollection<NetworkNode> UpdateRoute(ObservableCollection<NetworkNode> allNodes, ObservableCollection<NetworkNode> oldNodes1, ObservableCollection<NetworkNode> newNodes, int request, DateTime date)
        {
            try
            {
                // Copies only the collection. The NetworkNode objects are shared with the caller's
                // OldNodes, so AddPing and ServerIP changes below land on the live route's nodes,
                // which is why CreateRequest can ignore the return value.
                var oldNodes = new ObservableCollection<NetworkNode>(oldNodes1);
                int i = 0;

                // With equal lengths, hops are matched by position. Every pair of IPs falls into
                // one branch; the last one takes two different real IPs at one index (reached when
                // CreateNewRoute failed), which would otherwise never advance i and would spin
                // forever under the static locker.
                if (oldNodes.Count == newNodes.Count)
                {

                    while (i < oldNodes.Count)
                    {
                        if (oldNodes[i].ServerIP == newNodes[i].ServerIP && oldNodes[i].ServerIP != "noresponse" && newNodes[i].ServerIP != "noresponse")
                        {
                            // The fresh node's last ping is this request's answer and is moved
                            // onto the long-lived node.
                            oldNodes[i].AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);

                            i++;
                        }
                        else if (oldNodes[i].ServerIP == "noresponse" && newNodes[i].ServerIP == HostIP)
                        {
                            // переназначить со старого  ALLNodes

                            var el1 = FindNodeByIp(allNodes, newNodes[i].ServerIP, 0);

                            // When AllNodes already has a node with this address, the ping goes
                            // there and the no-response node at this position is left as it is;
                            // otherwise the no-response node is relabelled with the new address
                            // and keeps its history.
                            if (el1 != null)
                            {
                                el1.AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                            }
                            else
                            {
                                oldNodes[i].ServerIP = newNodes[i].ServerIP;
                                oldNodes[i].AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                            }

                            i++;
                        }
                        else if (oldNodes[i].ServerIP == HostIP && newNodes[i].ServerIP == "noresponse")
                        {
                            // просто добавляем недоступность запроса
                            oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                            i++;
                        }
                        else if (oldNodes[i].ServerIP != newNodes[i].ServerIP && oldNodes[i].ServerIP == "noresponse" && newNodes[i].ServerIP != "noresponse")
                        {
                            //переназначить с нового

                            var el2 = FindNodeByIp(allNodes, newNodes[i].ServerIP, 0);

                            // Same rule as the host case above: prefer the AllNodes node with this
                            // address, otherwise relabel the no-response node.
                            if (el2 != null)
                            {
                                el2.AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                            }
                            else
                            {
                                oldNodes[i].ServerIP = newNodes[i].ServerIP;
                                oldNodes[i].AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                            }

                            i++;
                        }
                        else if (oldNodes[i].ServerIP == "noresponse" && newNodes[i].ServerIP == "noresponse")
                        {
                            //просто добавляем недоступность запроса
                            oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                            i++;
                        }
                        else if (oldNodes[i].ServerIP != newNodes[i].ServerIP && oldNodes[i].ServerIP != "noresponse" && newNodes[i].ServerIP == "noresponse")
                        {
                            //просто добавляем недоступность запроса
                            oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                            i++;
                        }
                        else
                        {
                            // another real IP answered at this hop: the route's hop counts it as lost
                            oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                            i++;
                        }
                    }
                }
                else
                {
                    // With different lengths, positions cannot be trusted, so every old hop is
                    // matched by address anywhere in the new result. A hop that is not found gets
                    // a lost ping, and hops that exist only in the new result are not recorded
                    // here.
                    while (i < oldNodes.Count)
                    {
                        //добавляем у всех оставшихся в etalone NoResponse
                        if (oldNodes[i].ServerIP == "noresponse")
                        {
                            oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                        }
                        else if (oldNodes[i].ServerIP == HostIP)
                        {
                            // The host hop and ordinary hops are looked up the same way, from the
                            // start of the new result.
                            var el = FindNodeByIp(newNodes, oldNodes[i].ServerIP, 0);

                            if (el != null)
                            {
                                oldNodes[i].AddPing(request, date, el.PingsDictionary.LastOrDefault().Value);
                            }
                            else
                            {
                                oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                            }
                        }
                        else
                        {
                            var el = FindNodeByIp(newNodes, oldNodes[i].ServerIP, 0);

                            if (el != null)
                            {
                                oldNodes[i].AddPing(request, date, el.PingsDictionary.LastOrDefault().Value);
                            }
                            else
                            {
                                oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                            }
                        }

                        i++;
                    }
                }

                // Rebuilds the predecessor links along the old route, recording new ones under
                // this request number.
                СalculationAssociatedIdentifier(oldNodes, request);

                return oldNodes;
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            // Null only after an exception, which has already been logged.
            return null;
        }

        /// <summary>
        /// создаем новый "маршрут"
        /// </summary>
        /// <param name="allNodes"></param>
        /// <param name="oldNodes1"></param>
        /// <param name="newNodes"></param>
        /// <param name="request"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        private ObservableCollection<NetworkNode> CreateNewRoute(ObservableCollection<NetworkNode> allNodes, ObservableCollection<NetworkNode> oldNodes1, ObservableCollection<NetworkNode> newNodes, int request, DateTime date)
        {
            try
            {
                // Merges a changed result into a copy of the old route. The index i walks the new
                // result. Steps that advance i leave newNodes[i] pointing at the node that holds
                // this hop's history, from the old route or AllNodes. Steps that only remove from
                // the copy test the same new hop again against the next old one. The rebuilt
                // newNodes is returned and becomes OldNodes; if the copy runs out first, the
                // indexer throws and the catch returns null.
                var oldNodes = new ObservableCollection<NetworkNode>(oldNodes1);
                int i = 0;
                while (i < newNodes.Count)
                {
                    // Same real address at the same position: the ping goes to the existing node,
                    // which also takes the fresh node's place in the result.
                    if (oldNodes[i].ServerIP == newNodes[i].ServerIP && oldNodes[i].ServerIP != "noresponse" && newNodes[i].ServerIP != "noresponse")
                    {
                        oldNodes[i].AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);

                        newNodes[i] = oldNodes[i];
                        i++;
                    }
                    else if (oldNodes[i].ServerIP != HostIP && newNodes[i].ServerIP == HostIP && oldNodes[i].ServerIP != "noresponse")
                    {
                        //удаление всех nodes, статичный route трэйт
                        oldNodes.RemoveAt(i);
                    }
                    else if (oldNodes[i].ServerIP != HostIP && newNodes[i].ServerIP == HostIP && oldNodes[i].ServerIP != "noresponse")
                    {
                        //удаление всех nodes, статичный route трэйт, НО добавление последнего NODE в список
                        var el = FindNodeByIp(allNodes, newNodes[i].ServerIP, 0);

                        if (el != null)
                        {
                            el.AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                            newNodes[i] = el;
                            oldNodes.Insert(i, newNodes[i]);
                            i++;
                        }
                        else
                        {
                            string associatedIdentifier = "first";

                            if (i > 0)
                            {
                                associatedIdentifier = oldNodes[i - 1].Identifier;
                            }
                            if (newNodes.FirstOrDefault(n => n.ServerIP == HostIP) == null)
                            {
                                NetworkNode firstContainNode = GetFirstNodeContainIn(allNodes, oldNodes, i - 1);
                                if(firstContainNode != null)
                                    associatedIdentifier = firstContainNode.Identifier;

                            }

                            newNodes[i].AssociatedIdentifier = associatedIdentifier;

                            if (newNodes[i].AssociatedIdentifierDictionary.Values.FirstOrDefault(ai => ai == associatedIdentifier) == null)
                            {
                                newNodes[i].AssociatedIdentifierDictionary.GetOrAdd(request, associatedIdentifier);
                            }
                            InsertNodeToNodes(allNodes, associatedIdentifier, newNodes[i]);

                            oldNodes.Insert(i, newNodes[i]);

                            i++;
                        }

                    }
                    else if (oldNodes[i].ServerIP == "noresponse" && newNodes[i].ServerIP == HostIP)
                    {
                        // The host now answers where the old route had a no-response hop. If only
                        // no-response hops stand between here and the old end, all of them except
                        // the last are removed from the copy, from AllNodes and from every
                        // RouteList snapshot. Example: old A, B, nr, nr against new A, B, H leaves
                        // A, B, nr, and that last nr is then replaced by the AllNodes host node or
                        // relabelled with the host address.
                        if (ContainOnlyNoResponse(oldNodes, i, oldNodes.Count - 1))
                        {
                            // The range ends at Count - 2, so one no-response hop remains to take
                            // the host's place.
                            var deletedRoute = DeleteNoResponse(oldNodes, i, oldNodes.Count - 2);
                            DeleteNodesFrom(allNodes, deletedRoute);

                            // Every snapshot loses the same no-response nodes, so the route
                            // history does not keep hops that were only a long tail.
                            foreach (var routeItem in RouteList)
                            {
                                DeleteNodesFrom(routeItem.NetworkNodes, deletedRoute);
                            }

                            // Only when the kept no-response hop is now at this position is it
                            // turned into the host hop.
                            if (i == oldNodes.Count - 1 && oldNodes[i].ServerIP == "noresponse")
                            {
                                var el = FindNodeByIp(allNodes, newNodes[i].ServerIP, 0);

                                if (el != null)
                                {
                                    el.AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                                    newNodes[i] = el;

                                    // The no-response node leaves the copy flagged as deleted, and
                                    // the host node from AllNodes takes its position.
                                    oldNodes[i].IsDeleted = true;
                                    oldNodes.RemoveAt(i);

                                    oldNodes.Insert(i, newNodes[i]);
                                    i++;
                                }
                                else
                                {
                                    oldNodes[i].ServerIP = newNodes[i].ServerIP;
                                    oldNodes[i].AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                                    newNodes[i] = oldNodes[i];
                                    i++;
                                }
                            } 
                        }
                        else
                        {
                            // A real hop still stands between here and the old end, so only this
                            // no-response hop is dropped, and the loop tests the same position
                            // again.
                            oldNodes[i].IsDeleted = true;
                            oldNodes.RemoveAt(i);
                        }
                    }
                    else if (oldNodes[i].ServerIP == HostIP && newNodes[i].ServerIP == "noresponse")
                    {
                        // просто добавляем недоступность запроса
                        if (i == newNodes.Count - 1)
                        {
                            // The host did not answer but is still the last hop, so it just
                            // records a lost ping.
                            oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                            newNodes[i] = oldNodes[i];
                            i++;
                        }
                        else
                        {
                            // A no-response hop appeared in front of the old host position, so one
                            // is inserted before it and the host shifts one place. A removed
                            // no-response node linked to the preceding hop is revived from
                            // AllNodes so its history continues; only when none exists is the
                            // fresh node used, and it goes into AllNodes only when this result
                            // reached the host.
                            NetworkNode findNode = null;
                            string associatedIdentifier = "first";

                            if (i > 0)
                            {
                                associatedIdentifier = oldNodes[i - 1].Identifier;
                            }


                            findNode = FindNoresponseByAssociatedIdentifier(AllNodes, associatedIdentifier, 0);

                            if (findNode != null)
                            {
                                findNode.AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                                oldNodes.Insert(i, findNode);
                                newNodes[i] = findNode;
                                // The revived node is no longer flagged, so
                                // FindNoresponseByAssociatedIdentifier will not hand it out again
                                // while it is on the route.
                                findNode.IsDeleted = false;
                            }
                            else
                            {
                                newNodes[i].AssociatedIdentifier = associatedIdentifier;

                                if (newNodes[i].AssociatedIdentifierDictionary.Values.FirstOrDefault(ai => ai == associatedIdentifier) == null)
                                {
                                    newNodes[i].AssociatedIdentifierDictionary.GetOrAdd(request, associatedIdentifier);
                                }

                                // A result that did not reach the host does not add no-response
                                // hops to AllNodes.
                                if (newNodes.FirstOrDefault(n => n.ServerIP == HostIP) != null)
                                {
                                    InsertNodeToNodes(allNodes, associatedIdentifier, newNodes[i]);
                                }
                                oldNodes.Insert(i, newNodes[i]);
                            }

                            i++;
                        }
                    }
                    else if (oldNodes[i].ServerIP != newNodes[i].ServerIP && oldNodes[i].ServerIP == "noresponse" && newNodes[i].ServerIP != "noresponse")
                    {
                        //переназначить с нового
                        var el = FindNodeByIp(oldNodes, newNodes[i].ServerIP, i + 1);

                        // The new address appears later in the old route, so this no-response hop
                        // was a placeholder; it is removed and the same new hop is compared with
                        // the shifted copy.
                        if (el != null)
                        {
                            oldNodes[i].IsDeleted = true;
                            oldNodes.RemoveAt(i);
                        }
                        else
                        {
                            // Otherwise the node comes from AllNodes when that address is known
                            // there; if not, the no-response node is relabelled and keeps its
                            // history.
                            el = FindNodeByIp(allNodes, newNodes[i].ServerIP, 0);

                            if (el != null)
                            {
                                el.AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                                newNodes[i] = el;

                                oldNodes[i].IsDeleted = true;
                                oldNodes.RemoveAt(i);
                                oldNodes.Insert(i, newNodes[i]);
                                i++;
                            }
                            else
                            {
                                oldNodes[i].ServerIP = newNodes[i].ServerIP;
                                oldNodes[i].AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                                newNodes[i] = oldNodes[i];
                                i++;
                            }
                        }
                    }
                    else if (oldNodes[i].ServerIP == "noresponse" && newNodes[i].ServerIP == "noresponse")
                    {
                        //просто добавляем недоступность запроса

                        oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                        // Both lost: the old no-response node records the loss and stands in for
                        // the fresh node.
                        newNodes[i] = oldNodes[i];
                        i++;
                    }
                    else if (oldNodes[i].ServerIP != newNodes[i].ServerIP && oldNodes[i].ServerIP != "noresponse" && newNodes[i].ServerIP == "noresponse")
                    {
                        //просто добавляем недоступность запроса

                        if (FindNodeByIp(newNodes, oldNodes[i].ServerIP, i + 1) == null)
                        {
                            // The old hop's address does not appear later in the new result, so
                            // this is a plain loss for that hop.
                            oldNodes[i].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                            newNodes[i] = oldNodes[i];
                            i++;
                        }
                        else
                        {
                            // The old hop reappears further down, so it moved one place back. A
                            // no-response hop is inserted before it, reusing a removed one linked
                            // to the preceding hop when AllNodes has one.
                            NetworkNode findNode = null;
                            string associatedIdentifier = "first";

                            if (i > 0)
                            {
                                associatedIdentifier = oldNodes[i - 1].Identifier;
                            }


                            findNode = FindNoresponseByAssociatedIdentifier(AllNodes, associatedIdentifier, 0);

                            if (findNode != null)
                            {
                                findNode.AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                                oldNodes.Insert(i, findNode);
                                newNodes[i] = findNode;
                                findNode.IsDeleted = false;
                            }
                            else
                            {
                                newNodes[i].AssociatedIdentifier = associatedIdentifier;

                                if (newNodes[i].AssociatedIdentifierDictionary.Values.FirstOrDefault(ai => ai == associatedIdentifier) == null)
                                {
                                    newNodes[i].AssociatedIdentifierDictionary.GetOrAdd(request, associatedIdentifier);
                                }

                                if (newNodes.FirstOrDefault(n => n.ServerIP == HostIP) != null)
                                {
                                    InsertNodeToNodes(allNodes, associatedIdentifier, newNodes[i]);

                                }
                                oldNodes.Insert(i, newNodes[i]);
                            }

                            i++;
                        }
                    }
                    else if (oldNodes[i].ServerIP != newNodes[i].ServerIP && oldNodes[i].ServerIP != "noresponse" && newNodes[i].ServerIP != "noresponse")
                    {
                        // Two different real addresses. el1 tells whether the old hop reappears
                        // later in the new result; el2 tells whether the new hop appears later in
                        // the old route.
                        var el1 = FindNodeByIp(newNodes, oldNodes[i].ServerIP, i + 1);
                        var el2 = FindNodeByIp(oldNodes, newNodes[i].ServerIP, i + 1);

                        if (el1 != null && el2 != null)
                        {
                            // Both moved, so the two hops swapped places. The copy swaps them and,
                            // when both are found in AllNodes, so does AllNodes, which keeps the
                            // chart order in step with the route.
                            NetworkNode tmpNode = oldNodes[i];
                            int etalonIndex = oldNodes.IndexOf(el2);

                            if (etalonIndex >= 0)
                            {
                                oldNodes[i] = el2;
                                oldNodes[etalonIndex] = tmpNode;

                                NetworkNode allNodeCurr = FindNodeByIp(AllNodes, oldNodes[i].ServerIP, 0);
                                NetworkNode allNodeChanged = FindNodeByIp(AllNodes, oldNodes[etalonIndex].ServerIP, 0);

                                if (allNodeCurr != null && allNodeChanged != null)
                                {
                                    var currentIndex = AllNodes.IndexOf(allNodeCurr);
                                    var changeIndex = AllNodes.IndexOf(allNodeChanged);

                                    tmpNode = AllNodes[currentIndex];
                                    AllNodes[currentIndex] = AllNodes[changeIndex];
                                    AllNodes[changeIndex] = tmpNode;
                                }
                            }

                            oldNodes[i].AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                            newNodes[i] = oldNodes[i];
                            i++;
                        }
                        else if (el2 != null)//el2 is ipNew--> en1 = ipOld --> remove
                        {
                            // Only the new hop exists further down the old route, so the old hop
                            // has left the route and is removed; the next iteration compares again
                            // at the same position.
                            oldNodes.RemoveAt(i);
                        }
                        else if (el2 == null)//el2 is NULL
                        {
                            // The new address is not in the rest of the old route. An AllNodes
                            // node with that address is reused, or the fresh node is inserted into
                            // AllNodes after its predecessor.
                            var nodeNew = FindNodeByIp(allNodes, newNodes[i].ServerIP, 0);

                            if (nodeNew != null)
                            {
                                nodeNew.AddPing(request, date, newNodes[i].PingsDictionary.LastOrDefault().Value);
                                newNodes[i] = nodeNew;
                                oldNodes.Insert(i, newNodes[i]);

                                i++;
                            }
                            else
                            {
                                string associatedIdentifier = "first";
                                if (i > 0)
                                {
                                    associatedIdentifier = oldNodes[i - 1].Identifier;
                                }
                                // When this result did not reach the host, the predecessor is the
                                // nearest earlier hop of the copy that AllNodes also contains,
                                // excluding the host, so InsertNodeToNodes finds an anchor.
                                if (newNodes.FirstOrDefault(n => n.ServerIP == HostIP) == null)
                                {
                                    NetworkNode firstContainNode = GetFirstNodeContainIn(allNodes, oldNodes, i - 1);
                                    if (firstContainNode != null)
                                        associatedIdentifier = firstContainNode.Identifier;

                                }

                                newNodes[i].AssociatedIdentifier = associatedIdentifier;

                                if (newNodes[i].AssociatedIdentifierDictionary.Values.FirstOrDefault(ai => ai == associatedIdentifier) == null)
                                {
                                    newNodes[i].AssociatedIdentifierDictionary.GetOrAdd(request, associatedIdentifier);
                                }

                                InsertNodeToNodes(allNodes, associatedIdentifier, newNodes[i]);
                                oldNodes.Insert(i, newNodes[i]);
                                i++;
                            }
                        }
                    }
                }

                // The result stopped short of the host while the old route was longer and reached
                // it. The old tail is appended so the route keeps its full length: no-response
                // hops get a lost ping, and real hops get their last ping again.
                if (newNodes.FirstOrDefault(n => n.ServerIP == HostIP) == null && oldNodes.Count > newNodes.Count)
                {
                    if (oldNodes.FirstOrDefault(n => n.ServerIP == HostIP) != null)
                    {
                        // A result ending on a real hop other than the host sets the counter to
                        // 20, so the next CheckAndClearEndOfRoute takes its branch for more than
                        // 10 consecutive tails.
                        if (newNodes[newNodes.Count - 1].ServerIP != "noresponse" && newNodes[newNodes.Count - 1].ServerIP != HostIP)
                        {
                            countRequestWithNRHostIP = 20;
                        }

                        for (int j = newNodes.Count; j < oldNodes.Count; j++)
                        {
                            if (oldNodes[j].ServerIP == "noresponse")
                            {
                                oldNodes[j].AddPing(request, date, new IcmpPing() { Ping = -1, RequestTime = date });
                                newNodes.Add(oldNodes[j]);
                            }
                            else
                            {
                                oldNodes[j].AddPing(request, date, oldNodes[j].PingsDictionary.LastOrDefault().Value);
                                newNodes.Add(oldNodes[j]);
                            }
                        }
                    }
                }

                // Links and numbering are refreshed: predecessor identifiers follow the returned
                // route, and AllNodes numbers follow its order after the inserts and swaps above.
                СalculationAssociatedIdentifier(newNodes, request);
                RefreshNumbers(AllNodes);

                return newNodes;

            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + "CreateRoute - " + Environment.NewLine;
            }

            // Null makes CreateRequest fall back to UpdateRoute.
            return null;
        }

        private void RefreshNumbers(ObservableCollection<NetworkNode> allNodes)
        {
            try
            {
                for (int i = 0; i < allNodes.Count; i++)
                {
                    // Numbers follow position, 1 to n, so Number always matches the order shown
                    // after inserts and swaps; failures are ignored.
                    allNodes[i].Number = i + 1;
                }
            }
            catch (Exception)
            {

            }
        }

        private void RefreshHostNames(ObservableCollection<NetworkNode> allNodes)
        {
            try
            {
                for (int i = 0; i < allNodes.Count; i++)
                {
                    // Starts a name lookup for each real hop that has no name yet; no-response
                    // hops are skipped.
                    if (!allNodes[i].IsGotHostName && allNodes[i].ServerIP != "noresponse")
                    {
                        allNodes[i].GetHostNameAsync();
                    }
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Установка ассоциации для аппендикса, ass = ass->(child)-child , аппендикс может быть один!
        /// </summary>
        /// <param name="nodes"></param>
        private void СalculationAssociatedIdentifier(ObservableCollection<NetworkNode> nodes, int request)
        {
            try
            {
                // Links each node to its predecessor: index 0 gets "first" and index i gets the
                // Identifier of index i - 1, so A, B, C gives first, A's Identifier and B's
                // Identifier.
                for (int i = 0; i < nodes.Count; i++)
                {
                    string associatedIdentifier = "first";
                    if (i == 0)
                    {
                        nodes[i].AssociatedIdentifier = "first";
                    }
                    else
                    {
                        nodes[i].AssociatedIdentifier = nodes[i - 1].Identifier;
                        associatedIdentifier = nodes[i - 1].Identifier;
                    }

                    // The link is added under this request number only if the identifier is not
                    // already among the values, and GetOrAdd never overwrites an existing key, so
                    // the dictionary collects each distinct predecessor a hop has had.
                    if (nodes[i].AssociatedIdentifierDictionary.Values.FirstOrDefault(ai => ai == associatedIdentifier) == null)
                    {
                        nodes[i].AssociatedIdentifierDictionary.GetOrAdd(request, associatedIdentifier);
                    }

                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
        }

        /// <summary>
        /// Поиск ноды noresponse которая ранее появлялась в маршруте
        /// </summary>
        /// <param name="allNodes"></param>
        /// <param name="associatedIdentifier"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        private NetworkNode FindNoresponseByAssociatedIdentifier(ObservableCollection<NetworkNode> allNodes, string associatedIdentifier, int startIndex)
        {
            try
            {
                // Returns the first no-response node flagged deleted whose current predecessor, or
                // any earlier one in its dictionary, equals associatedIdentifier. Nodes without a
                // dictionary match only on the current one, and null is returned when none match.
                for (int i = startIndex; i < allNodes.Count; i++)
                {
                    if (allNodes[i].IsDeleted && allNodes[i].ServerIP == "noresponse")
                    {
                        if (allNodes[i].AssociatedIdentifier != associatedIdentifier)
                        {
                            if (allNodes[i].AssociatedIdentifierDictionary == null)
                                continue;

                            if (allNodes[i].AssociatedIdentifierDictionary.Values.FirstOrDefault(ident => ident == associatedIdentifier) == null)
                                continue;
                        }

                        return allNodes[i];
                    }
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return null;
        }

        /// <summary>
        /// добавление нового назвла или уже существующего добавление во все маршруты
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="associatedIdentifier"></param>
        /// <param name="nodeForInsert"></param>
        private void InsertNodeToNodes(ObservableCollection<NetworkNode> nodes, string associatedIdentifier, NetworkNode nodeForInsert)
        {
            try
            {
                // Insertions go through the dispatcher because the target is normally AllNodes.
                // "first" puts the node at the front; otherwise it goes right after the node with
                // that Identifier, and when no such node exists nothing is inserted.
                if (associatedIdentifier == "first")
                {
                    AppCurrentDispatcherInvoke(new Action(() =>
                    {
                        nodes.Insert(0, nodeForInsert);
                    }));
                }
                else
                {
                    var nodeAssociat = nodes.FirstOrDefault(n => n.Identifier == associatedIdentifier);

                    if (nodeAssociat != null)
                    {
                        int index = nodes.IndexOf(nodeAssociat);

                        if (index >= 0 && index < nodes.Count)
                        {
                            AppCurrentDispatcherInvoke(new Action(() =>
                            {
                                nodes.Insert(index + 1, nodeForInsert);
                            }));
                        }
                        else if (index >= 0)
                        {
                            AppCurrentDispatcherInvoke(new Action(() =>
                            {
                                nodes.Insert(index, nodeForInsert);
                            }));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
        }

        /// <summary>
        /// Поиск ноды по IP, возможность указать случайное место поиска
        /// </summary>
        /// <param name="nodesFrom"></param>
        /// <param name="ip"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        private NetworkNode FindNodeByIp(ObservableCollection<NetworkNode> nodesFrom, string ip, int startIndex)
        {
            try
            {
                // Linear scan from startIndex: the first node with that address wins, null entries
                // are skipped, and null is returned when nothing matches.
                for (int i = startIndex; i < nodesFrom.Count(); i++)
                {
                    if (nodesFrom[i] != null && nodesFrom[i].ServerIP == ip)
                    {
                        return nodesFrom[i];
                    }
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return null;
        }

        /// <summary>
        /// Удаление всех нод встреченных в удаленом маршруте из major
        /// </summary>
        /// <param name="nodesFrom"></param>
        /// <param name="nodesForDelete"></param>
        private void DeleteNodesFrom(ObservableCollection<NetworkNode> nodesFrom, ObservableCollection<NetworkNode> nodesForDelete)
        {
            try
            {
                if (nodesForDelete != null)
                {
                    // Only no-response nodes are removed. Each deleted node is matched by
                    // Identifier and must still be labelled no-response in the target, and it is
                    // flagged IsDeleted before removal.
                    foreach (var item in nodesForDelete)
                    {
                        var nodeForDeleteFromAllNodes = nodesFrom.FirstOrDefault(n => n.Identifier == item.Identifier && n.ServerIP == "noresponse");

                        if (nodeForDeleteFromAllNodes != null)
                        {
                            nodeForDeleteFromAllNodes.IsDeleted = true;
                            AppCurrentDispatcherInvoke(new Action(() =>
                            {
                                nodesFrom.Remove(nodeForDeleteFromAllNodes);
                            }));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
        }

        /// <summary>
        /// Удаляет возможные потери и записывет удаленные ноды в лист и возвращает его
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        private ObservableCollection<NetworkNode> DeleteNoResponse(ObservableCollection<NetworkNode> nodes, int fromIndex, int toIndex)
        {
            ObservableCollection<NetworkNode> nodeForDelete = new ObservableCollection<NetworkNode>();

            try
            {
                // Returns an empty list when either index lies beyond Count.
                if (nodes.Count < fromIndex || nodes.Count < toIndex)
                {
                    return nodeForDelete;
                }

                // Removes positions toIndex down to fromIndex inclusive, going backwards so lower
                // indices stay valid, and returns the removed nodes last-first. Positions are not
                // checked for no-response, so the range alone decides; fromIndex greater than
                // toIndex removes nothing.
                for (int i = toIndex; i >= fromIndex; i--)
                {
                    nodeForDelete.Add(nodes[i]);
                    nodes.RemoveAt(i);
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return nodeForDelete;
        }

        /// <summary>
        /// Проверяет содержит ли только noresponse в запросе начиная с какого индекса и заканчивая (приоритет в каком порядке)
        /// </summary>
        /// <param name="newNodes"></param>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <returns></returns>
        private bool ContainOnlyNoResponse(ObservableCollection<NetworkNode> newNodes, int fromIndex, int toIndex)
        {
            try
            {
                // Returns false when either bound lies beyond Count.
                if (newNodes.Count < fromIndex || newNodes.Count < toIndex)
                {
                    return false;
                }

                // Checks the half-open range fromIndex to toIndex - 1, and an empty range returns
                // true. Example: for A, nr, nr the range 1 to 3 is true and the range 0 to 3 is
                // false.
                for (int i = fromIndex; i < toIndex; i++)
                {
                    if (newNodes[i].ServerIP != "noresponse")
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return false;
        }

        /// <summary>
        /// найти первый узел находящийся и в новом и в старом маршруте начал с указанного индекса в обратном порядке
        /// </summary>
        /// <param name="allNodes"></param>
        /// <param name="nodes"></param>
        /// <param name="fromIndex"></param>
        /// <returns></returns>
        private NetworkNode GetFirstNodeContainIn(ObservableCollection<NetworkNode> allNodes, ObservableCollection<NetworkNode> nodes, int fromIndex)
        {
            try
            {
                // Walks back from fromIndex, clamped to the last index, and returns the AllNodes
                // node with the same Identifier, ignoring the host; fromIndex -1 returns null.
                if (fromIndex > nodes.Count - 1)
                {
                    fromIndex = nodes.Count - 1;
                }

                for (int i = fromIndex; i >= 0; i--)
                {
                    if (allNodes.FirstOrDefault(n => n.Identifier == nodes[i].Identifier && n.ServerIP != HostIP) != null)
                    {
                        return allNodes.FirstOrDefault(n => n.Identifier == nodes[i].Identifier && n.ServerIP != HostIP);
                    }
                }
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return null;
        }

        /// <summary>
        /// Сравниваем два маршрута в диапазон до сравнения по ip или noresponse (!noresponse из за path и пчу)
        /// </summary>
        /// <param name="oldNodes"></param>
        /// <param name="newNodes"></param>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <returns></returns>
        private bool CompareRouting(ObservableCollection<NetworkNode> oldNodes, ObservableCollection<NetworkNode> newNodes, int fromIndex, int toIndex)
        {
            try
            {
                // Returns false when either bound lies beyond the length of either route.
                if (oldNodes.Count < fromIndex || oldNodes.Count < toIndex || newNodes.Count < fromIndex || newNodes.Count < toIndex)
                {
                    return false;
                }

                // Compares positions fromIndex to toIndex - 1. Two different real addresses at one
                // position fail at once. A real address facing a no-response hop fails only if
                // that address appears anywhere in the other route, meaning the hop shifted.
                // Example: A, B, C matches A, nr, C, but A, B, C does not match A, nr, B, because
                // B moved.
                for (int i = fromIndex; i < toIndex; i++)
                {
                    //check case ip X then noresponse
                    if (oldNodes[i].ServerIP != "noresponse" && newNodes[i].ServerIP != "noresponse" && oldNodes[i].ServerIP != newNodes[i].ServerIP)
                        return false;

                    //check case ip X then ip Z
                    if (oldNodes[i].ServerIP != "noresponse" && oldNodes[i].ServerIP != newNodes[i].ServerIP)
                    {
                        if (newNodes.FirstOrDefault(n => n.ServerIP == oldNodes[i].ServerIP) != null)
                        {
                            return false;
                        }
                    }

                    if (newNodes[i].ServerIP != "noresponse" && oldNodes[i].ServerIP != newNodes[i].ServerIP)
                    {
                        if (oldNodes.FirstOrDefault(n => n.ServerIP == newNodes[i].ServerIP) != null)
                        {
                            return false;
                        }
                    }

                }

                return true;
            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return false;
        }
        #endregion

        #region Methods_FromMainWindowCode
        /// <summary>
        /// Получение IP адреса хоста при запуске диагностики.
        /// </summary>
        /// <returns></returns>
        private IPAddress GetHostAddress(string serverNameOrAddress)
        {
            IPAddress _ipAddress = null;

            try
            {
                // Takes the first address DNS returns, whatever its address family. An empty
                // result or an exception leaves null, and the exception text is logged.
                IPAddress[] AddressIp = Dns.GetHostAddresses(serverNameOrAddress);
                if (AddressIp.Length > 0)
                {
                    _ipAddress = AddressIp[0];
                }

            }
            catch (Exception e)
            {
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Kirplotter_Could_Not_Resolve_Host_Name"), e.Message) + Environment.NewLine;
            }
            return _ipAddress;
        }

        /// <summary>
        /// Сохранение данных о проделанной работе в столбцах.
        /// </summary>
        /// <returns></returns>
        public string SaveReportToStringInColumn()
        {
            // Tab-separated table with one column per hop: a row of addresses, a row of names,
            // then one row per request with its time and each hop's ping.
            string reportInfo = string.Empty;

            try
            {
                //Добавляем в отчет IP.
                reportInfo = reportInfo + "hops:" + "\t";
                foreach (NetworkNode networkNode in AllNodes)
                {
                    reportInfo = reportInfo + networkNode.ServerIP + "\t";
                }
                reportInfo = reportInfo + Environment.NewLine;

                //Добавляем в отчет Server.
                reportInfo = reportInfo + "names:" + "\t";
                foreach (NetworkNode networkNode in AllNodes)
                {
                    reportInfo = reportInfo + networkNode.ServerName + "\t";
                }

                //Добавляем в отчет поинты.
                int countRequest = AllNodes[AllNodes.Count - 1].PingsDictionary.Count;
                // The row count and the times come from the last hop, and every hop is read with
                // the same integer key, so each hop needs keys 0 to n - 1. Otherwise the indexer
                // throws and the partial text is returned with IsError set.
                for (int indRow = 0; indRow < countRequest; indRow++)
                {
                    reportInfo = reportInfo + Environment.NewLine;
                    reportInfo = reportInfo + AllNodes[AllNodes.Count - 1].PingsDictionary[indRow].RequestTime.ToString("HH:mm:ss") + "\t";
                    for (int indNode = 0; indNode < AllNodes.Count; indNode++)
                    {
                        reportInfo = reportInfo + AllNodes[indNode].PingsDictionary[indRow].Ping.ToString() + "\t";
                    }
                }
            }
            catch (Exception e)
            {
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return reportInfo;
        }

        /// <summary>
        /// Сохранение данных о проделанной работе в столбцах.
        /// </summary>
        /// <returns></returns>
        public string SaveReportToStringInColumnKir()
        {
            // Same layout without the names row. The first cell carries the hop count, for example
            // "5hops:" for five hops.
            string reportInfo = string.Empty;

            try
            {
                //Добавляем в отчет IP.
                reportInfo = reportInfo + AllNodes.Count.ToString() + "hops:" + "\t";
                foreach (NetworkNode networkNode in AllNodes)
                {
                    reportInfo = reportInfo + networkNode.ServerIP + "\t";
                }

                //Добавляем в отчет поинты.
                int countRequest = AllNodes[AllNodes.Count - 1].PingsDictionary.Count;
                for (int indRow = 0; indRow < countRequest; indRow++)
                {
                    reportInfo = reportInfo + Environment.NewLine;
                    reportInfo = reportInfo + AllNodes[AllNodes.Count - 1].PingsDictionary[indRow].RequestTime.ToString("HH:mm:ss") + "\t";
                    for (int indNode = 0; indNode < AllNodes.Count; indNode++)
                    {
                        reportInfo = reportInfo + AllNodes[indNode].PingsDictionary[indRow].Ping.ToString() + "\t";
                    }
                }
            }
            catch (Exception e)
            {
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return reportInfo;
        }

        /// <summary>
        /// Сохранение данных о проделанной работе в строках.
        /// </summary>
        /// <returns></returns>
        public string SaveReportToStringInLine()
        {
            // One line per hop: address, name, then pings ordered by request key. This is the
            // layout that ReadReportFromStringInLine and GetNetworkNodesFromString parse back.
            string reportInfo = string.Empty;

            try
            {
                reportInfo = reportInfo + "serverIP:" + "\t" + "serverName:" + "\t";
                // The header lists the request times of the last hop; the other hops' pings are
                // assumed to line up with them key for key.
                var timedic = AllNodes[AllNodes.Count - 1].PingsDictionary.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value).Values;
                foreach (var time in timedic)
                {
                    reportInfo = reportInfo + time.RequestTime.ToString("HH:mm:ss") + "\t";
                }

                foreach (NetworkNode networkNode in AllNodes)
                {
                    reportInfo = reportInfo + Environment.NewLine;
                    reportInfo = reportInfo + networkNode.ServerIP + "\t" + networkNode.ServerName + "\t";

                    var dic = networkNode.PingsDictionary.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value).Values;
                    foreach (var ping in dic)
                    {
                        reportInfo = reportInfo + ping.Ping.ToString() + "\t";
                    }
                }
            }
            catch (Exception e)
            {
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return reportInfo;
        }

        /// <summary>
        /// Сохранение данных о проделанной работе всего линий.
        /// </summary>
        /// <returns>Сетевые интерфейсы и маршрут</returns>
        public string SaveReportToStringInLineWithRoute(string ServerName)
        {
            // JSON report built from clones of AllNodes, NewNodesList and RouteList.
            string reportInfo = string.Empty;
            try
            {
                KirplotterReport report = new KirplotterReport() { Name = ServerName, AllNodes = new ObservableCollection<NetworkNode>(), NewNodes = new ObservableCollection<RoutData>(), RouteList = new ObservableCollection<RoutData>() };

                foreach (var allnode in AllNodes)
                {
                    report.AllNodes.Add((NetworkNode)(allnode).Clone());
                }
                foreach (var newRoute in NewNodesList)
                {
                    report.NewNodes.Add((RoutData)(newRoute).Clone());
                }
                foreach (var newRoute in RouteList)
                {
                    report.RouteList.Add((RoutData)(newRoute).Clone());
                }
                // Pings are cleared on the nodes of the report's route snapshots, so only the
                // AllNodes copies carry them. GetKirplotterReportWithRoute relinks route nodes to
                // AllNodes by Identifier when reading.
                foreach (var route in report.RouteList)
                {
                    foreach (var node in route.NetworkNodes)
                    {
                        node.PingsDictionary = null;
                    }
                }
                reportInfo = Serialize.SerializeJsonToString(report);
            }
            catch (Exception e)
            {
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }

            return reportInfo;
        }

        /// <summary>
        /// Чтение сетящего отчета.
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public KirPlotter ReadReportFromStringInLine(string report)
        {
            try
            {
                // Parses the SaveReportToStringInLine layout. Empty lines are dropped, and the
                // first line must name serverIP or nothing is read.
                string[] nodeItems = report.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                ObservableCollection<NetworkNode> networks = new ObservableCollection<NetworkNode>();
                if (nodeItems[0].Contains("serverIP"))
                {
                    // The header split gives "serverIP:", "serverName:" and then the times, so
                    // column k of a hop line lines up with header column k and its ping is stored
                    // under key k - 2.
                    string[] timeCollection = nodeItems[0].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    //Чтение хладных маршрутов
                    for (int indRow = 1; indRow < nodeItems.Length; indRow++)
                    {
                        if (nodeItems[indRow].Contains("\t"))
                        {
                            //Заполняем IP и Server
                            NetworkNode network = new NetworkNode();
                            // Number is the line index, so hops are numbered 1, 2, 3 in file
                            // order.
                            network.Number = indRow;
                            string[] items = nodeItems[indRow].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            if (items.Length >= 2)
                            {
                                network.ServerIP = items[0];
                                network.ServerName = items[1];
                                //Заполняем пинги.
                                for (int indItems = 2; indItems < items.Length; indItems++)
                                {
                                    if (indItems < timeCollection.Length)
                                    {
                                        int pingValue = 0;
                                        DateTime reqTime;
                                        // Times are only HH:mm:ss, so DateTime.TryParse places
                                        // them on the current date. Cells that fail to parse are
                                        // skipped, which leaves a gap in the keys.
                                        if (int.TryParse(items[indItems], out pingValue) && DateTime.TryParse(timeCollection[indItems], out reqTime))
                                        {
                                            network.PingsDictionary.GetOrAdd(indItems - 2,
                                                new IcmpPing() { Ping = pingValue, RequestTime = reqTime });
                                        }
                                    }
                                }
                                networks.Add(network);
                            }
                        }
                    }
                }
                // The parsed hops replace AllNodes on this instance, even when the header check
                // failed and the list is empty.
                AllNodes = networks;
            }
            catch (Exception e)
            {
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
            return this;
        }

        /// <summary>
        /// Same parsing as ReadReportFromStringInLine, plus UpdateData on each node to fill its
        /// statistics. It also replaces AllNodes on this instance, which GetKirplotterReport relies
        /// on.
        /// </summary>
        public ObservableCollection<NetworkNode> GetNetworkNodesFromString(string networkNodestring)
        {
            ObservableCollection<NetworkNode> networks = new ObservableCollection<NetworkNode>();
            try
            {
                string[] nodeItems = networkNodestring.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                if (nodeItems[0].Contains("serverIP"))
                {
                    string[] timeCollection = nodeItems[0].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    //Чтение хладных маршрутов
                    for (int indRow = 1; indRow < nodeItems.Length; indRow++)
                    {
                        if (nodeItems[indRow].Contains("\t"))
                        {
                            //Заполняем IP и Server
                            NetworkNode network = new NetworkNode();
                            network.Number = indRow;
                            string[] items = nodeItems[indRow].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            if (items.Length >= 2)
                            {
                                network.ServerIP = items[0];
                                network.ServerName = items[1];
                                //Заполняем пинги.
                                for (int indItems = 2; indItems < items.Length; indItems++)
                                {
                                    if (indItems < timeCollection.Length)
                                    {
                                        int pingValue = 0;
                                        DateTime reqTime;
                                        if (int.TryParse(items[indItems], out pingValue) && DateTime.TryParse(timeCollection[indItems], out reqTime))
                                        {
                                            network.PingsDictionary.GetOrAdd(indItems - 2,
                                                new IcmpPing() { Ping = pingValue, RequestTime = reqTime });
                                        }
                                    }
                                }
                                network.UpdateData();
                                networks.Add(network);
                            }
                        }
                    }
                }
                AllNodes = networks;
            }
            catch (Exception e)
            {
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
            return networks;
        }

        /// <summary>
        /// Get Multi Kirplotter report data
        /// </summary>
        /// <param name="reportString"></param>
        /// <returns></returns>
        public ObservableCollection<KirplotterReport> GetKirplotterReport(string reportString)
        {
            ObservableCollection<KirplotterReport> retReport = new ObservableCollection<KirplotterReport>();

            try
            {
                if (string.IsNullOrEmpty(reportString))
                {
                    return retReport;
                }

                // Input is a sequence of blocks split at the dashed separator. Each block holds
                // "-[name]-", a newline and a SaveReportToStringInLine body.
                var reports = reportString.Split(new string[] { "-----------" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var report in reports)
                {
                    string[] reportItems = report.Split(new string[] { "]-" + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    if (reportItems.Length >= 2)
                    {
                        KirplotterReport rep = new KirplotterReport();
                        // Example: "-[Server 1" left of the split becomes "Server 1"; TrimStart
                        // also removes the line break left by the separator.
                        rep.Name = reportItems[0].Replace("-[", string.Empty).TrimStart().TrimEnd();
                        // GetNetworkNodesFromString also assigns AllNodes on this instance, so the
                        // loops below read this report's nodes through AllNodes.
                        rep.AllNodes = GetNetworkNodesFromString(reportItems[1]);
                        rep.RouteList = new ObservableCollection<RoutData>();
                        DateTime StartTime;
                        if (rep.AllNodes.Count > 0)
                        {
                            // The first hop's RequestTime is the default start of the viewing
                            // window; an empty report falls back to the current time.
                            StartTime = rep.AllNodes[0].RequestTime;
                        }
                        else
                        {
                            StartTime = DateTime.Now;
                        }

                        int reqCount = 0;
                        // Будет работать для случаев Граффиков от MultiKirplotter
                        foreach (var item in AllNodes)
                        {
                            // reqCount, the largest ping count of any hop, only sets a fallback
                            // window of one second per request.
                            if (item.PingsDictionary.Count > reqCount)
                                reqCount = item.PingsDictionary.Count;
                        }

                        DateTime TimeMin, TimeMax;

                        TimeMin = StartTime;
                        TimeMax = StartTime.AddSeconds(reqCount);

                        IcmpPing firstPing = new IcmpPing();
                        // The first hop's key 0 time and last-key time replace that fallback when
                        // present. After that, every hop's earliest and latest times can only
                        // widen the window.
                        if (AllNodes.Count > 0 && AllNodes[0].PingsDictionary.TryGetValue(0, out firstPing))
                        {
                            TimeMin = firstPing.RequestTime;
                        }
                        IcmpPing lastPing = new IcmpPing();
                        if (AllNodes.Count > 0 && AllNodes[0].PingsDictionary.TryGetValue(AllNodes[0].PingsDictionary.Count - 1, out lastPing))
                        {
                            TimeMax = lastPing.RequestTime;
                        }
                        // Продожительность просмотра окна диагностики 
                        for (int i = 0; i < AllNodes.Count; i++)
                        {
                            if (AllNodes[i].PingsDictionary != null && AllNodes[i].PingsDictionary.Count > 0)
                            {
                                DateTime T1 = AllNodes[i].PingsDictionary.Min(p => p.Value.RequestTime);
                                DateTime T2 = AllNodes[i].PingsDictionary.Max(p => p.Value.RequestTime);

                                if (T1 < TimeMin)
                                    TimeMin = T1;
                                if (T2 > TimeMax)
                                    TimeMax = T2;
                            }
                        }

                        // Only the "All" entry is created, because text reports carry no route
                        // history.
                        rep.RouteList.Add(new RoutData("All", 0, TimeMin, TimeMax, rep.AllNodes));

                        retReport.Add(rep);
                    }
                }

                return retReport;
            }
            catch (Exception e)
            {
                Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Extended_Network_Diagnostics_Report") + e.Message, InfoBlockIcon.WarningOrange);

                return retReport;
            }
        }

        /// <summary>
        /// Get Muli Kirplotter report data including Route
        /// </summary>
        /// <param name="reportString"></param>
        /// <returns></returns>
        public ObservableCollection<KirplotterReport> GetKirplotterReportWithRoute(string reportString)
        {
            ObservableCollection<KirplotterReport> retReport = new ObservableCollection<KirplotterReport>();

            try
            {
                if (string.IsNullOrEmpty(reportString))
                {
                    return retReport;
                }

                var reports = reportString.Split(new string[] { "-----------" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var report in reports)
                {
                    string[] reportItems = report.Split(new string[] { "]-" + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    if (reportItems.Length >= 2)
                    {
                        // Blocks use the same framing, but the body is the JSON written by
                        // SaveReportToStringInLineWithRoute. Blocks without a route list are
                        // skipped.
                        KirplotterReport rep = Serialize.DeserializeJson<KirplotterReport>(reportItems[1]);
                        if (rep != null && rep.RouteList != null && rep.RouteList.Count > 0)
                        {
                            // Statistics are recomputed from the pings before the route snapshots
                            // are relinked.
                            UpdateNodeData(rep.AllNodes);

                            foreach (var routeItem in rep.RouteList)
                            {
                                for (int i = 0; i < routeItem.NetworkNodes.Count; i++)
                                {
                                    var node = rep.AllNodes.FirstOrDefault(n => n.Identifier == routeItem.NetworkNodes[i].Identifier);

                                    if (node != null)
                                    {
                                        // Each snapshot node is replaced by the AllNodes node with
                                        // the same Identifier, which restores the pings cleared on
                                        // save; nodes without a match stay as deserialized.
                                        routeItem.NetworkNodes[i] = node;
                                    }
                                }
                            }

                            retReport.Add(rep);
                        }
                    }
                }

                return retReport;
            }
            catch (Exception e)
            {
                Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Extended_Network_Diagnostics_Report") + e.Message, InfoBlockIcon.WarningOrange);

                return retReport;
            }
        }

        /// <summary>
        /// Update ICMP data in list.
        /// </summary>
        /// <param name="nodes"></param>
        private void UpdateNodeData(ObservableCollection<NetworkNode> nodes)
        {
            try
            {
                // Recomputes each node's statistics from its pings; a failure stops the loop
                // silently.
                foreach (var node in nodes)
                {
                    node.UpdateData();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Convert Multi KirplotterReport To Table.
        /// </summary>
        /// <param name="reportString"></param>
        /// <returns></returns>
        public string ConvertKirplotterReportToTable(string reportString)
        {
            string retReports = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(reportString))
                {
                    return retReports;
                }

                ObservableCollection<KirplotterReport> Reports = new ObservableCollection<KirplotterReport>();

                // The text "RouteList" anywhere in the input selects the JSON reader, and
                // otherwise the text reader is used.
                if (reportString.IndexOf("RouteList") > -1)
                {
                    Reports = GetKirplotterReportWithRoute(reportString);
                }
                else
                {
                    Reports = GetKirplotterReport(reportString);
                }

                for (int i = 0; i < Reports.Count; i++)
                {
                    if (Reports[i].AllNodes != null && Reports[i].AllNodes.Count > 0)
                    {
                        TablePrinter table = new TablePrinter(
                        "№",
                        "IP",
                        LocalizationManager.GetLocalizedString("Message_listViewMtr_Name"),
                        LocalizationManager.GetLocalizedString("Message_listViewMtr_Loss"),
                        LocalizationManager.GetLocalizedString("Message_listViewMtr_Sent"),
                        LocalizationManager.GetLocalizedString("Message_listViewMtr_Recv"),
                        LocalizationManager.GetLocalizedString("Message_listViewMtr_Min"),
                        LocalizationManager.GetLocalizedString("Message_listViewMtr_Max"),
                        LocalizationManager.GetLocalizedString("Message_listViewMtr_Avrg"),
                        LocalizationManager.GetLocalizedString("Message_listViewMtr_Last")
                        );

                        // One row per hop with its number, address, name, loss, sent, received,
                        // minimum, maximum, average and last ping; reports without hops are left
                        // out.
                        foreach (NetworkNode item in Reports[i].AllNodes)
                        {
                            table.AddRow(
                                item.Number,
                                item.ServerIP,
                                item.ServerName,
                                item.LostPacketsPercent,
                                item.SentPackets,
                                item.ReceivedPackets,
                                item.MinPing,
                                item.MaxPing,
                                item.AveragePing,
                                item.LastPing
                                );
                        }

                        // Each table follows its report name and ends with a blank line, so
                        // several reports can be concatenated.
                        retReports = retReports + Reports[i].Name + Environment.NewLine;
                        retReports += table.Print();
                        retReports = retReports + Environment.NewLine + Environment.NewLine;
                    }
                }

                return retReports;
            }
            catch (Exception e)
            {
                Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Extended_Network_Diagnostics_Report") + e.Message, InfoBlockIcon.WarningOrange);

                return retReports;
            }
        }

        /// <summary>
        /// Преобразует Multi KirplotterReport вертикально
        /// </summary>
        /// <param name="reportString"></param>
        /// <returns></returns>
        public string ConvertKirplotterReportToLongTable(string reportString)
        {
            string retReports = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(reportString))
                {
                    return retReports;
                }

                ObservableCollection<KirplotterReport> Reports = new ObservableCollection<KirplotterReport>();

                if (reportString.IndexOf("RouteList") > -1)
                {
                    Reports = GetKirplotterReportWithRoute(reportString);
                }
                else
                {
                    Reports = GetKirplotterReport(reportString);
                }

                for (int i = 0; i < Reports.Count; i++)
                {
                    if (Reports[i].AllNodes != null && Reports[i].AllNodes.Count > 0)
                    {
                        List<string> Names = new List<string>();

                        Names.Add("№");
                        Names.Add("IP");
                        Names.Add(LocalizationManager.GetLocalizedString("Message_listViewMtr_Name"));
                        // Fixed columns for number, address and name, then one column per request
                        // of the first hop, headed by its time in key order.
                        foreach (var item in Reports[i].AllNodes[0].PingsDictionary.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value).Values)
                        {
                            Names.Add(item.RequestTime.ToString("HH:mm:ss"));
                        }

                        TablePrinter table = new TablePrinter(Names.ToArray());

                        foreach (NetworkNode item in Reports[i].AllNodes)
                        {
                            List<string> row = new List<string>();

                            row.Add(item.Number.ToString());
                            row.Add(item.ServerIP);
                            row.Add(item.ServerName);

                            // Each hop row lists its pings in key order, so a hop with fewer pings
                            // than the first hop contributes fewer cells.
                            foreach (var ping in item.PingsDictionary.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value).Values)
                            {
                                row.Add(ping.Ping.ToString());
                            }

                            table.AddRow(row.ToArray());
                        }
                        retReports = retReports + Reports[i].Name + Environment.NewLine;
                        retReports += table.Print();
                        retReports = retReports + Environment.NewLine + Environment.NewLine;
                    }
                }

                return retReports;
            }
            catch (Exception e)
            {
                Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Extended_Network_Diagnostics_Report") + e.Message, InfoBlockIcon.WarningOrange);

                return retReports;
            }
        }

        public string ConvertKirplotterReportToLongTable2(string reportString)
        {
            string retReports = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(reportString))
                {
                    return retReports;
                }

                // Reads only text-format blocks, with the same framing and name extraction as
                // GetKirplotterReport.
                var reports = reportString.Split(new string[] { "-----------" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var report in reports)
                {
                    string[] reportItems = report.Split(new string[] { "]-" + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    if (reportItems.Length >= 2)
                    {

                        KirplotterReport rep = new KirplotterReport();
                        rep.Name = reportItems[0].Replace("-[", string.Empty).TrimStart().TrimEnd();
                        rep.AllNodes = GetNetworkNodesFromString(reportItems[1]);

                        List<string> Names = new List<string>();

                        Names.Add("Time");
                        foreach (var item in rep.AllNodes)
                        {
                            // Each header cell after "Time" is built from the hop's address.
                            Names.Add(item.ServerIP + Environment.NewLine + item.ServerIP);
                        }

                        TablePrinter table = new TablePrinter(Names.ToArray());

                        foreach (NetworkNode item in rep.AllNodes)
                        {
                            List<string> row = new List<string>();

                            // Each row is built per hop: number, address, name, then pings in key
                            // order.
                            row.Add(item.Number.ToString());
                            row.Add(item.ServerIP);
                            row.Add(item.ServerName);
                            foreach (var ping in item.PingsDictionary.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value).Values)
                            {
                                row.Add(ping.Ping.ToString());
                            }
                            table.AddRow(row.ToArray());
                        }

                        retReports = retReports + rep.Name + Environment.NewLine;
                        retReports += table.Print();
                        retReports = retReports + Environment.NewLine + Environment.NewLine;
                    }
                }

                return retReports;
            }
            catch (Exception e)
            {
                Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_FormViewer_Error_Occured_Open_Extended_Network_Diagnostics_Report") + e.Message, InfoBlockIcon.WarningOrange);

                return retReports;
            }
        }

        /// <summary>
        /// Вывод графика.
        /// </summary>
        public void ViewReportInCharts(System.Windows.Forms.Control.ControlCollection controls)
        {
            // Builds one WinForms chart with a chart area, a series and a title for each hop,
            // stacked top to bottom.
            try
            {

                long maxGraphicValue = 0;//Делим все на 2
                long maxPing = 0;
                long minPing = 0;

                int indNode = 0;
                int indIcm = 0;

                System.Windows.Forms.DataVisualization.Charting.Chart graf = new System.Windows.Forms.DataVisualization.Charting.Chart();
                graf.MouseEnter += graf_MouseEnter;

                controls.Add(graf);

                graf.Dock = System.Windows.Forms.DockStyle.Top;
                // The control gets 110 px per hop plus 20, so four hops give 460 px.
                graf.Height = (AllNodes.Count * 110) + 20;

                for (indNode = 0; indNode < AllNodes.Count; indNode++)
                {
                    //Создание chartArea
                    graf.ChartAreas.Add(indNode.ToString());

                    //Установка позиции chartArea
                    graf.ChartAreas[indNode].Position.X = 0;

                    if (indNode == 0)
                    {
                        graf.ChartAreas[indNode].Position.Y = 2;
                    }
                    else
                    {
                        graf.ChartAreas[indNode].Position.Y = graf.ChartAreas[indNode - 1].Position.Bottom;
                    }

                    // Each area is 98 / n percent high and starts where the previous one ends,
                    // beginning at 2 percent. Four hops give areas at 2, 26.5, 51 and 75.5
                    // percent, each 24.5 high.
                    graf.ChartAreas[indNode].Position.Height = 98f / AllNodes.Count;
                    graf.ChartAreas[indNode].Position.Width = 100;
                    graf.ChartAreas[indNode].AxisY.LabelStyle.Angle = -90;
                    graf.ChartAreas[indNode].AxisX.LabelStyle.Format = "HH:mm:ss";

                    //Создние Series
                    graf.Series.Add(indNode.ToString());
                    graf.Series[indNode].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
                    graf.Series[indNode]["PointWidth"] = "1";
                    graf.Series[indNode].ChartArea = indNode.ToString();
                    graf.Series[indNode].Color = System.Drawing.Color.DarkGreen;
                    graf.Series[indNode].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;

                    //значения для статистики
                    AllNodes[indNode].UpdateData();
                    minPing = AllNodes[indNode].MinPing;
                    maxPing = AllNodes[indNode].MaxPing;
                    maxGraphicValue = maxPing;//Установка максимального ограничения графика.
                    // The scale top is the hop's maximum ping, but at least 50, so a hop whose
                    // maximum is 30 gets a scale of 50.
                    if (maxGraphicValue < 50) maxGraphicValue = 50;

                    //Добавление значений
                    var AllnodePings = new SortedDictionary<int, IcmpPing>(AllNodes[indNode].PingsDictionary);

                    // X positions are key 0's time plus one second per key, not each ping's own
                    // time. The SortedDictionary indexer needs every key from 0 to Count - 1.
                    DateTime TimeNode0 = AllnodePings[0].RequestTime;
                    for (indIcm = 0; indIcm < AllnodePings.Count; indIcm++)
                    {
                        // Colour bands: -1 is drawn as a full-height red bar at the scale top,
                        // above 100 and below 180 is gold, 180 and up is dark orange, and
                        // everything else is dark green.
                        if (AllnodePings[indIcm].Ping == -1)
                        {
                            int ind = graf.Series[indNode].Points.AddXY(TimeNode0.AddSeconds(indIcm), maxGraphicValue);
                            graf.Series[indNode].Points[ind].Color = System.Drawing.Color.Red;
                        }
                        else if (AllnodePings[indIcm].Ping > 100 && AllnodePings[indIcm].Ping < 180)
                        {
                            int ind = graf.Series[indNode].Points.AddXY(TimeNode0.AddSeconds(indIcm), AllnodePings[indIcm].Ping);
                            graf.Series[indNode].Points[ind].Color = System.Drawing.Color.Gold;
                        }
                        else if (AllnodePings[indIcm].Ping >= 180)
                        {
                            int ind = graf.Series[indNode].Points.AddXY(TimeNode0.AddSeconds(indIcm), AllnodePings[indIcm].Ping);
                            graf.Series[indNode].Points[ind].Color = System.Drawing.Color.DarkOrange;
                        }
                        else
                        {
                            int ind = graf.Series[indNode].Points.AddXY(TimeNode0.AddSeconds(indIcm), AllnodePings[indIcm].Ping);
                            graf.Series[indNode].Points[ind].Color = System.Drawing.Color.DarkGreen;
                        }
                    }

                    //Установка ограничения графика.
                    graf.ChartAreas[indNode].AxisY.Maximum = maxGraphicValue;
                    // An interval equal to the maximum puts axis labels only at 0 and at the top.
                    graf.ChartAreas[indNode].AxisY.Interval = maxGraphicValue;

                    //Настройка отображения графика.
                    graf.ChartAreas[indNode].AxisY.LabelAutoFitStyle = System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.None;
                    graf.ChartAreas[indNode].AxisY.LabelStyle.Font = new System.Drawing.Font("Console", 8);
                    graf.ChartAreas[indNode].AxisX.LabelStyle.Font = new System.Drawing.Font("Console", 8);

                    //Текст над графиком.
                    graf.Titles.Add(new System.Windows.Forms.DataVisualization.Charting.Title(indNode.ToString()));
                    graf.Titles[indNode].DockedToChartArea = indNode.ToString();
                    graf.Titles[indNode].Alignment = System.Drawing.ContentAlignment.TopLeft;

                    // Hops with some replies show their name and address, or only the address when
                    // the name is "------", with min, max, average and loss. A fully lost hop
                    // shows "No response" when its address is the no-response label, and its
                    // address with 100% loss otherwise.
                    if (AllNodes[indNode].LostPacketsPercent < 100)
                    {
                        if (AllNodes[indNode].ServerName != "------")
                        {
                            graf.Titles[indNode].Text = string.Format("{0}({1}) - Min: {2}; Max: {3}; Avr: {4}; PL: {5}%", AllNodes[indNode].ServerName, AllNodes[indNode].ServerIP, minPing, maxPing, AllNodes[indNode].AveragePing, AllNodes[indNode].LostPacketsPercent.ToString("0.##"));
                        }
                        else
                        {
                            graf.Titles[indNode].Text = string.Format("{0} - Min: {1}; Max: {2}; Avr: {3}; PL: {4}%", AllNodes[indNode].ServerIP, minPing, maxPing, AllNodes[indNode].AveragePing, AllNodes[indNode].LostPacketsPercent.ToString("0.##"));
                        }
                    }
                    else if (AllNodes[indNode].ServerIP == "noresponse")
                    {
                        graf.Titles[indNode].Text = "No response";
                    }
                    else
                    {
                        graf.Titles[indNode].Text = AllNodes[indNode].ServerIP + " - PL: 100%";
                    }

                    graf.Titles[indNode].Font = new System.Drawing.Font("Console", 10, System.Drawing.FontStyle.Bold);
                    graf.Titles[indNode].IsDockedInsideChartArea = false;

                    //reset params
                    maxGraphicValue = 0;
                    maxPing = 0;
                    minPing = 0;
                }
            }
            catch (Exception e)
            {
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
        }

        public void ViewReportInCharts1(System.Windows.Forms.Control.ControlCollection controls)
        {
            // Variant that plots each ping at its own RequestTime, starting from key 1 so key 0 is
            // not drawn, and appends a zero point one second after the last ping.
            try
            {
                long maxGraphicValue = 0;//Делим все на 2
                double lostPercent = 0;
                long maxPing = 0;
                long minPing = 0;
                long averPing = 0;

                int indNode = 0;
                int indIcm = 0;

                System.Windows.Forms.DataVisualization.Charting.Chart graf = new System.Windows.Forms.DataVisualization.Charting.Chart();
                graf.MouseEnter += graf_MouseEnter;

                controls.Add(graf);

                graf.Dock = System.Windows.Forms.DockStyle.Top;
                graf.Height = (AllNodes.Count * 110) + 20;

                for (indNode = 0; indNode < AllNodes.Count; indNode++)
                {
                    //Создание chartArea
                    graf.ChartAreas.Add(indNode.ToString());

                    //Установка позиции chartArea
                    graf.ChartAreas[indNode].Position.X = 0;

                    if (indNode == 0)
                    {
                        graf.ChartAreas[indNode].Position.Y = 2;
                    }
                    else
                    {
                        graf.ChartAreas[indNode].Position.Y = graf.ChartAreas[indNode - 1].Position.Bottom;
                    }

                    graf.ChartAreas[indNode].Position.Height = 98f / AllNodes.Count;
                    graf.ChartAreas[indNode].Position.Width = 100;
                    graf.ChartAreas[indNode].AxisY.LabelStyle.Angle = -90;
                    graf.ChartAreas[indNode].AxisX.LabelStyle.Format = "HH:mm:ss";

                    //Создние Series
                    graf.Series.Add(indNode.ToString());
                    graf.Series[indNode].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
                    graf.Series[indNode].ChartArea = indNode.ToString();
                    graf.Series[indNode].Color = System.Drawing.Color.DarkGreen;
                    graf.Series[indNode].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;

                    //значения для статистики
                    AllNodes[indNode].UpdateData();
                    minPing = AllNodes[indNode].MinPing;
                    maxPing = AllNodes[indNode].MaxPing;
                    maxGraphicValue = maxPing;//Установка максимального ограничения графика.
                    if (maxGraphicValue < 50) maxGraphicValue = 50;

                    //Добавление значений
                    for (indIcm = 1; indIcm < AllNodes[indNode].PingsDictionary.Count; indIcm++)
                    {
                        // Lost pings are drawn at the scale top, like the other chart method.
                        if (AllNodes[indNode].PingsDictionary[indIcm].Ping == -1)
                        {
                            graf.Series[indNode].Points.AddXY(AllNodes[indNode].PingsDictionary[indIcm].RequestTime, maxGraphicValue);
                        }
                        else
                        {
                            graf.Series[indNode].Points.AddXY(AllNodes[indNode].PingsDictionary[indIcm].RequestTime, AllNodes[indNode].PingsDictionary[indIcm].Ping);
                        }
                    }
                    // The closing zero point one second after the last ping, read from key Count -
                    // 1, ends the last bar at the chart edge.
                    graf.Series[indNode].Points.AddXY(AllNodes[indNode].PingsDictionary[AllNodes[indNode].PingsDictionary.Count - 1].RequestTime.AddSeconds(1), 0);

                    //Установка цветов точек.
                    for (indIcm = 1; indIcm < AllNodes[indNode].PingsDictionary.Count; indIcm++)
                    {
                        // Point index indIcm - 1 belongs to key indIcm because plotting started at
                        // key 1. Lost pings turn red, pings above 100 turn gold below 180 and dark
                        // orange from 180, and other points keep the series' dark green.
                        if (AllNodes[indNode].PingsDictionary[indIcm].Ping == -1)
                        {
                            graf.Series[indNode].Points[indIcm - 1].Color = System.Drawing.Color.Red;
                        }
                        else if (AllNodes[indNode].PingsDictionary[indIcm].Ping > 100)
                        {
                            if (AllNodes[indNode].PingsDictionary[indIcm].Ping < 180)
                            {
                                graf.Series[indNode].Points[indIcm - 1].Color = System.Drawing.Color.Gold;
                            }
                            else
                            {
                                graf.Series[indNode].Points[indIcm - 1].Color = System.Drawing.Color.DarkOrange;
                            }
                        }
                    }

                    //Установка ограничения графика.
                    graf.ChartAreas[indNode].AxisY.Maximum = maxGraphicValue;
                    // Integer halving puts labels at 0, half and the top: a scale of 50 gives an
                    // interval of 25, and 75 gives 37.
                    graf.ChartAreas[indNode].AxisY.Interval = maxGraphicValue / 2;

                    //Настройка отображения графика.
                    graf.ChartAreas[indNode].AxisY.LabelAutoFitStyle = System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.None;
                    graf.ChartAreas[indNode].AxisY.LabelStyle.Font = new System.Drawing.Font("Console", 8);
                    graf.ChartAreas[indNode].AxisX.LabelStyle.Font = new System.Drawing.Font("Console", 8);

                    //Текст над графиком.
                    graf.Titles.Add(new System.Windows.Forms.DataVisualization.Charting.Title(indNode.ToString()));
                    graf.Titles[indNode].DockedToChartArea = indNode.ToString();
                    graf.Titles[indNode].Alignment = System.Drawing.ContentAlignment.TopLeft;

                    lostPercent = AllNodes[indNode].LostPacketsPercent;
                    averPing = (AllNodes[indNode].AveragePing);
                    // Same title rules as the other chart method, but always with the address and
                    // never the name.
                    if (lostPercent < 100)
                    {
                        graf.Titles[indNode].Text = AllNodes[indNode].ServerIP + " - Min: " + minPing.ToString() + "; Max: " + maxPing.ToString() + "; Avr: " + averPing.ToString() + "; PL: " + lostPercent.ToString("0.##") + "%";
                    }
                    else if (AllNodes[indNode].ServerIP == "noresponse")
                    {
                        graf.Titles[indNode].Text = "No response";
                    }
                    else
                    {
                        graf.Titles[indNode].Text = AllNodes[indNode].ServerIP + " - PL: 100%";
                    }

                    graf.Titles[indNode].Font = new System.Drawing.Font("Console", 10, System.Drawing.FontStyle.Bold);
                    graf.Titles[indNode].IsDockedInsideChartArea = false;

                    //reset params
                    maxGraphicValue = 0;
                    lostPercent = 0;
                    maxPing = 0;
                    minPing = 0;
                    averPing = 0;
                }
            }
            catch (Exception e)
            {
                IsError = true;
                MessageForLogs = MessageForLogs +
                    string.Format(LocalizationManager.GetLocalizedString("Message_Error"), e.Message) + Environment.NewLine;
            }
        }

        private void graf_MouseEnter(object sender, EventArgs e)
        {
            // Moves keyboard focus to the chart's container when the pointer enters the chart; the
            // sender is the Chart built by the chart methods above.
            System.Windows.Forms.DataVisualization.Charting.Chart graf = sender as System.Windows.Forms.DataVisualization.Charting.Chart;
            graf.Parent.Focus();
        }
        #endregion
    }
}
