/*
 * Runs client check, repair and network diagnostic jobs from a shared queue of ClientInfo objects,
 * starting one job at a time. AddAndRunProcess adds a client and may pre-empt whatever is running,
 * then either starts the job through RunProcess or marks it as queued. RunProcess launches the
 * client's work on a pool task with a fresh CancellationTokenSource and attaches continuations
 * that record a user cancellation or a crash. The static ClientInfo.CheckingStateChanged event
 * drives progress: when a client reaches a finished or failed state, the handler raises
 * AlarmNotification and starts the first queued job. No separate running flag is kept;
 * ProcessIsRunning works it out on each call from the InProgress states of the listed clients.
 */
namespace TalnoNor.Manager
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;
    using TalnoNor.Client.Model;
    using TalnoNor.Localization;
    using TalnoNor.Model.Client;
    using WGDevTools.model;
    using TalnoNor.Controls;

    /// <summary>
    /// Keeps every client that has asked for a check, repair or network diagnostic, and allows at
    /// most one of them to be in an InProgress check, repair or network state at a time. All state
    /// changes go through ClientCheckingState, and queue order is the order clients were added.
    /// Adding, removing and starting the next job take the queue's lock, as state changes come
    /// from pool threads.
    /// </summary>
    public class QueueProcesses : ViewModelNotify
    {
        private bool alarmNotification;
        /// <summary>
        /// Clients keep insertion order and stay listed after their job ends; only RemoveProcess
        /// takes them out. The collection is also the object that AddAndRunProcess,
        /// RunFirstProcessFromQueue and RemoveProcess lock on.
        /// </summary>
        public ObservableCollection<ClientInfo> ClientInfoList_Queue { get; set; }

        /// <summary>
        /// Passed on only to RecoveryClient, for repair jobs.
        /// </summary>
        private ModalDialog Dialog { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged. In this class it
        /// is set to false only in the constructor, and to true by the state handler when a job
        /// starts or ends.
        /// </summary>
        public bool AlarmNotification
        {
            get { return this.alarmNotification; }
            set
            {
                this.alarmNotification = value;
                this.RaisePropertyChanged("AlarmNotification");
            }
        }

        public QueueProcesses(ModalDialog dialog)
        {
            this.AlarmNotification = false;
            this.Dialog = dialog;
            this.ClientInfoList_Queue = new ObservableCollection<ClientInfo>();
            // The event is static, so the handler hears state changes from every ClientInfo
            // instance, including ones never added to this queue.
            ClientInfo.CheckingStateChanged += this.ClientInfo_CheckingStateChanged;
        }

        /// <summary>
        /// Adds the client if it is new, then decides whether its job runs now or waits. An
        /// InProgress request pre-empts: any running job first goes back to its InQueue state and
        /// is cancelled, so the new job starts at once. An InQueue request starts only when nothing
        /// is running. A client already listed is not added twice, but it still goes through the
        /// run-or-queue step, and its ProcessType keeps its first value. Every exception, including
        /// one caused by a null client, is swallowed.
        /// </summary>
        public void AddAndRunProcess(ClientInfo client, CheckingState checkingState)
        {
            // Monitor locks are re-entrant, so if a state change made under this lock reaches the
            // handler on the same thread, RunFirstProcessFromQueue can take the lock again without
            // blocking.
            lock (this.ClientInfoList_Queue)
            try
            {
                if (client != null && !this.ClientInfoList_Queue.Contains(client))
                {
                    // ProcessType is built from the client's ClientType name for checks and
                    // repairs. For example, a ClientType of X gives XCheck. Enum.Parse throws when
                    // no matching member exists, and the outer catch then skips the Add. Clear
                    // states leave ProcessType unchanged, but the client is still added.
                    switch (checkingState)
                    {
                        case CheckingState.InQueueClientCheck:
                        case CheckingState.InProgressClientCheck:
                            client.ViewClientCheckInfo.ProcessType = (ProcessType)Enum.Parse(typeof(ProcessType), string.Format("{0}Check", client.ClientType));
                            break;
                        case CheckingState.InQueueClientRepair:
                        case CheckingState.InProgressClientRepair:
                            client.ViewClientCheckInfo.ProcessType = (ProcessType)Enum.Parse(typeof(ProcessType), string.Format("{0}Check", client.ClientType));
                            break;
                        case CheckingState.InQueueNetworkCheck:
                        case CheckingState.InProgressNetworkCheck:
                            client.ViewClientCheckInfo.ProcessType = ProcessType.NetworkDiagnostic;
                            break;
                    }

                    this.ClientInfoList_Queue.Add(client);
                }

                // Example: client A is running a check and client B is added with
                // InProgressClientRepair. A goes back to InQueueClientCheck and its token is
                // cancelled. ProcessIsRunning then finds nothing running, so B starts. When A's
                // task ends, its continuation sees InQueueClientCheck rather than
                // UserPressedCancellClientCheck, so A stays queued and can run again later.
                if (checkingState == CheckingState.InProgressClientCheck || checkingState == CheckingState.InProgressClientRepair || checkingState == CheckingState.InProgressNetworkCheck)
                {
                    this.ChangeAllProcessesToQueue();
                }

                // RunProcess does not set an InProgress state itself, so ProcessIsRunning counts
                // the started job as running only after the job changes its own state.
                if (!this.ProcessIsRunning())
                {
                    this.RunProcess(client, checkingState);
                }
                else
                {
                    // Only the three job kinds are moved to their InQueue state. Clear requests
                    // are neither started nor relabelled.
                    switch (checkingState)
                    {
                        case CheckingState.InQueueClientCheck:
                        case CheckingState.InProgressClientCheck:
                            client.ClientCheckingState = CheckingState.InQueueClientCheck;
                            break;
                        case CheckingState.InQueueClientRepair:
                        case CheckingState.InProgressClientRepair:
                            client.ClientCheckingState = CheckingState.InQueueClientRepair;
                            break;
                        case CheckingState.InQueueNetworkCheck:
                        case CheckingState.InProgressNetworkCheck:
                            client.ClientCheckingState = CheckingState.InQueueNetworkCheck;
                            break;
                        case CheckingState.InQueueClientClear:
                            break;
                        case CheckingState.InProgressClientClear:
                            break;
                    }

                    client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the job for one of the three kinds on a new task and returns without waiting.
        /// Each run replaces client.TokenSource with a new source, so later cancels reach the
        /// latest run. Clear states start nothing. The caller is expected to have checked already
        /// that no other job is running.
        /// </summary>
        private void RunProcess(ClientInfo client, CheckingState checkingState)
        {
            try
            {
                CancellationToken cancelToken;

                switch (checkingState)
                {
                    case CheckingState.InQueueClientCheck:
                    case CheckingState.InProgressClientCheck:
                        client.TokenSource = new CancellationTokenSource();
                        cancelToken = client.TokenSource.Token;

                        // Because the lambda takes a parameter, StartNew binds to the overload
                        // with an object state. cancelToken is therefore handed over as the task's
                        // state and is not registered as its cancellation token. The job sees
                        // cancellation only through the captured cancelToken, and an exception it
                        // throws on cancellation faults the task.
                        var task_run_client_check = new TaskFactory().StartNew((r) => { client.CheckClient(cancelToken); }, cancelToken);
                        task_run_client_check.ContinueWith((t) =>
                        {
                            // This continuation runs when the task ends without faulting. Only
                            // UserPressedCancellClientCheck is turned into the cancelled state;
                            // any other end state the job set is left alone, which is what keeps a
                            // pre-empted client queued.
                            if (client.ClientCheckingState == CheckingState.UserPressedCancellClientCheck)
                            {
                                client.ClientCheckingState = CheckingState.UserCancelledClientCheck;
                                client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                                // Message receives the key string itself, not text from
                                // LocalizationManager.
                                client.ViewClientCheckInfo.Message = "Message_CheckingState_UserCancelledClientCheck";
                            }
                        }, TaskContinuationOptions.NotOnFaulted);

                        // On a crash, the first inner exception's message is shown in a dialog,
                        // and every inner exception is logged with a timestamp, its message and
                        // its stack trace. The Exception state set afterwards is one for which the
                        // state handler starts the next queued job.
                        task_run_client_check.ContinueWith((t) =>
                        {
                            Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_ClientCheck_Crashed") + t.Exception.InnerException.Message, InfoBlockIcon.WarningOrange, ModalDialogButtons.OK);

                            foreach (var e in t.Exception.InnerExceptions)
                            {
                                Logging.AddLogToFile(string.Format("{0} - {1} {2}" + Environment.NewLine, DateTime.Now.ToString(), LocalizationManager.GetLocalizedString("Message_ClientCheck_UnknownCrashed"), e.Message + "|" + e.StackTrace));
                            }

                            client.ClientCheckingState = CheckingState.ExceptionClientCheck;
                            client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.WarningOrange;
                            client.ViewClientCheckInfo.Message = "Message_ClientCheck_Crashed_With_Log";
                        }, TaskContinuationOptions.OnlyOnFaulted);
                        break;
                    // Same pattern as the check case, except that RecoveryClient also receives the
                    // dialog and the repair states and message keys are used.
                    case CheckingState.InQueueClientRepair:
                    case CheckingState.InProgressClientRepair:
                        client.TokenSource = new CancellationTokenSource();
                        cancelToken = client.TokenSource.Token;

                        var task_run_client_recovery = new TaskFactory().StartNew((r) => { client.RecoveryClient(cancelToken, this.Dialog); }, cancelToken);
                        task_run_client_recovery.ContinueWith((t) =>
                        {
                            if (client.ClientCheckingState == CheckingState.UserPressedCancellClientRepair)
                            {
                                client.ClientCheckingState = CheckingState.UserCancelledClientRepair;
                                client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                                client.ViewClientCheckInfo.Message = "Message_CheckingState_UserCancelledClientRepair";
                            }
                        }, TaskContinuationOptions.NotOnFaulted);

                        task_run_client_recovery.ContinueWith((t) =>
                        {
                            Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_ClientRepair_Crashed") + t.Exception.InnerException.Message, InfoBlockIcon.WarningOrange, ModalDialogButtons.OK);

                            foreach (var e in t.Exception.InnerExceptions)
                            {
                                Logging.AddLogToFile(string.Format("{0} - {1} {2}" + Environment.NewLine, DateTime.Now.ToString(), LocalizationManager.GetLocalizedString("Message_ClientRepair_UnknownCrashed"), e.Message + "|" + e.StackTrace));
                            }

                            client.ClientCheckingState = CheckingState.ExceptionClientRepair;
                            client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.WarningOrange;
                            client.ViewClientCheckInfo.Message = "Message_ClientRepair_Crashed_With_Log";
                        }, TaskContinuationOptions.OnlyOnFaulted);
                        break;
                    // Same pattern again for the network diagnostic, using NetworkDiag and the
                    // network states.
                    case CheckingState.InQueueNetworkCheck:
                    case CheckingState.InProgressNetworkCheck:
                        client.TokenSource = new CancellationTokenSource();
                        cancelToken = client.TokenSource.Token;

                        var task_run_network_check = new TaskFactory().StartNew((r) => { client.NetworkDiag(cancelToken); }, cancelToken);
                        task_run_network_check.ContinueWith((t) =>
                        {
                            if (client.ClientCheckingState == CheckingState.UserPressedCancellNetworkCheck)
                            {
                                client.ClientCheckingState = CheckingState.UserCancelledNetworkCheck;
                                client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                                client.ViewClientCheckInfo.Message = "Message_CheckingState_UserCancelledNetworkCheck";
                            }
                        }, TaskContinuationOptions.NotOnFaulted);

                        task_run_network_check.ContinueWith((t) =>
                        {
                            Logging.ShowDialog(LocalizationManager.GetLocalizedString("Message_NetworkCheck_Crashed") + t.Exception.InnerException.Message, InfoBlockIcon.WarningOrange, ModalDialogButtons.OK);

                            foreach (var e in t.Exception.InnerExceptions)
                            {
                                Logging.AddLogToFile(string.Format("{0} - {1} {2}" + Environment.NewLine, DateTime.Now.ToString(), LocalizationManager.GetLocalizedString("Message_NetworkCheck_UnknownCrashed"), e.Message + "|" + e.StackTrace));
                            }

                            client.ClientCheckingState = CheckingState.ExceptionNetworkCheck;
                            client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.WarningOrange;
                            client.ViewClientCheckInfo.Message = "Message_NetworkCheck_Crashed_With_Log";
                        }, TaskContinuationOptions.OnlyOnFaulted);
                        break;
                    // Clear states start no task here.
                    case CheckingState.InQueueClientClear:
                        break;
                    case CheckingState.InProgressClientClear:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called from the state handler after a job ends. Under the queue lock it starts at most
        /// one job: the first client in queue order that is in an InQueue check, repair or network
        /// state. Example: for a queue of A Completed, B UserPressedCancellClientCheck and C
        /// InQueueClientRepair, it starts C's repair.
        /// </summary>
        private void RunFirstProcessFromQueue()
        {
            lock (this.ClientInfoList_Queue)
            try
            {
                // A finish event that arrives while another job is already InProgress starts
                // nothing.
                if (!this.ProcessIsRunning())
                {
                    foreach (var client in this.ClientInfoList_Queue)
                    {
                        if (client.ClientCheckingState == CheckingState.InQueueClientCheck || client.ClientCheckingState == CheckingState.InQueueClientRepair || client.ClientCheckingState == CheckingState.InQueueNetworkCheck)
                        {
                            this.RunProcess(client, client.ClientCheckingState);
                            // The early return is needed because RunProcess leaves the state
                            // unchanged; if the loop went on, every remaining queued client would
                            // also match and be started.
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when any listed client is in an InProgress check, repair or network state.
        /// InProgressClientClear does not count, and clients already removed from the queue are not
        /// seen. An exception during the scan, such as the collection changing while it is
        /// enumerated, makes it return false.
        /// </summary>
        private bool ProcessIsRunning()
        {
            try
            {
                foreach (var client in this.ClientInfoList_Queue)
                {
                    if (client.ClientCheckingState == CheckingState.InProgressClientCheck || client.ClientCheckingState == CheckingState.InProgressClientRepair || client.ClientCheckingState == CheckingState.InProgressNetworkCheck)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Moves a listed client to the matching UserPressedCancell state and cancels its current
        /// token, but leaves it in the queue; this method takes no lock. Neither the pressed state
        /// nor the later cancelled state makes the handler start the next queued job.
        /// </summary>
        public void CancelProcess(ClientInfo client)
        {
            try
            {
                if (client != null && this.ClientInfoList_Queue.Contains(client))
                {
                    switch (client.ClientCheckingState)
                    {
                        case CheckingState.InQueueClientCheck:
                        case CheckingState.InProgressClientCheck:
                            client.ClientCheckingState = CheckingState.UserPressedCancellClientCheck;
                            break;
                        case CheckingState.InQueueClientRepair:
                        case CheckingState.InProgressClientRepair:
                            client.ClientCheckingState = CheckingState.UserPressedCancellClientRepair;
                            break;
                        case CheckingState.InQueueNetworkCheck:
                        case CheckingState.InProgressNetworkCheck:
                            client.ClientCheckingState = CheckingState.UserPressedCancellNetworkCheck;
                            break;
                        case CheckingState.InQueueClientClear:
                            break;
                        case CheckingState.InProgressClientClear:
                            break;
                    }

                    // If no task from RunProcess is still running for the client, as with a client
                    // that is only queued, no continuation turns the pressed state into
                    // UserCancelled. RunFirstProcessFromQueue will also skip that client, because
                    // it is no longer InQueue.
                    if (client.TokenSource != null)
                    {
                        client.TokenSource.Cancel();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cancels the client's token and takes it out of the queue. Clients that are not listed,
        /// including null, are ignored.
        /// </summary>
        public void RemoveProcess(ClientInfo client)
        {
            lock (this.ClientInfoList_Queue)
            try
            {
                if (this.ClientInfoList_Queue.Contains(client))
                {
                    if (client.TokenSource != null)
                    {
                        client.TokenSource.Cancel();
                    }

                    // Only queued clients get the cancelled state and message. An InProgress
                    // client keeps its state but is removed anyway; because ProcessIsRunning scans
                    // only the queue, it then no longer blocks the next job.
                    switch (client.ClientCheckingState)
                    {
                        case CheckingState.InQueueClientCheck:
                            // The pressed state is assigned just before the final UserCancelled
                            // state, so the client passes through both in order.
                            client.ClientCheckingState = CheckingState.UserPressedCancellClientCheck;
                            client.ClientCheckingState = CheckingState.UserCancelledClientCheck;
                            client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                            client.ViewClientCheckInfo.Message = "Message_CheckingState_UserCancelledClientCheck";
                            break;
                        case CheckingState.InQueueClientRepair:
                            client.ClientCheckingState = CheckingState.UserPressedCancellClientRepair;
                            client.ClientCheckingState = CheckingState.UserCancelledClientRepair;
                            client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                            client.ViewClientCheckInfo.Message = "Message_CheckingState_UserCancelledClientRepair";
                            break;
                        case CheckingState.InQueueNetworkCheck:
                            client.ClientCheckingState = CheckingState.UserPressedCancellNetworkCheck;
                            client.ClientCheckingState = CheckingState.UserCancelledNetworkCheck;
                            client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                            client.ViewClientCheckInfo.Message = "Message_CheckingState_UserCancelledNetworkCheck";
                            break;
                    }                    

                    this.ClientInfoList_Queue.Remove(client);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Its only caller here is AddAndRunProcess, which holds the queue lock. It moves every
        /// InProgress check, repair or network client back to its InQueue state and cancels its
        /// token. The state is set before Cancel, so the cancelled task's continuation finds
        /// InQueue and leaves the client queued. Once one branch matches, the state is InQueue, so
        /// the later checks cannot match the same client again.
        /// </summary>
        private void ChangeAllProcessesToQueue()
        {
            try
            {
                foreach (var client in this.ClientInfoList_Queue)
                {
                    if (client.ClientCheckingState == CheckingState.InProgressClientCheck)
                    {
                        client.ClientCheckingState = CheckingState.InQueueClientCheck;
                        if (client.TokenSource != null)
                        {
                            client.TokenSource.Cancel();
                        }

                        client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                    }

                    if (client.ClientCheckingState == CheckingState.InProgressClientRepair)
                    {
                        client.ClientCheckingState = CheckingState.InQueueClientRepair;
                        if (client.TokenSource != null)
                        {
                            client.TokenSource.Cancel();
                        }

                        client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                    }

                    if (client.ClientCheckingState == CheckingState.InProgressNetworkCheck)
                    {
                        client.ClientCheckingState = CheckingState.InQueueNetworkCheck;
                        if (client.TokenSource != null)
                        {
                            client.TokenSource.Cancel();
                        }

                        client.ViewClientCheckInfo.InfoBlock = InfoBlockIcon.Info;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on whichever thread changed a client's state, for any ClientInfo, queued or not.
        /// InProgress states only raise the alarm. Finished, failed and selection-error states
        /// raise the alarm and also start the next queued job. Queued, clear and cancel states do
        /// nothing, so a user cancellation does not start the next job by itself, though
        /// ProcessIsRunning then lets the next AddAndRunProcess start one at once.
        /// </summary>
        private void ClientInfo_CheckingStateChanged(object sender, EventArgs e)
        {
            ClientInfo client;
            client = sender as ClientInfo;
            if (client != null)
            {
                switch (client.ClientCheckingState)
                {
                    case CheckingState.InQueueClientCheck:
                    case CheckingState.InQueueClientRepair:
                    case CheckingState.InQueueClientClear:
                    case CheckingState.InQueueNetworkCheck:
                    case CheckingState.ExceptionClientClear:
                    case CheckingState.UserPressedCancellClientCheck:
                    case CheckingState.UserPressedCancellClientRepair:
                    case CheckingState.UserPressedCancellClientClear:
                    case CheckingState.UserPressedCancellNetworkCheck:
                    case CheckingState.UserCancelledClientCheck:
                    case CheckingState.UserCancelledClientRepair:
                    case CheckingState.UserCancelledClientClear:
                    case CheckingState.UserCancelledNetworkCheck:
                    case CheckingState.InProgressClientClear:
                        break;
                    case CheckingState.VersionsDidntMatch:
                    case CheckingState.ExceptionClientCheck:
                    case CheckingState.ExceptionClientRepair:
                    case CheckingState.ExceptionNetworkCheck:
                    case CheckingState.ClientDamaged:
                    case CheckingState.Completed:
                    case CheckingState.ClientDidntSelected:
                    case CheckingState.ServerDidntSelected:
                        this.AlarmNotification = true;
                        this.RunFirstProcessFromQueue();
                        break;
                    case CheckingState.InProgressClientCheck:
                    case CheckingState.InProgressClientRepair:
                    case CheckingState.InProgressNetworkCheck:
                        this.AlarmNotification = true;
                        break;
                }
            }
        }
    }
}
