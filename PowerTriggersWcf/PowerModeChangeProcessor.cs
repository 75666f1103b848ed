using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace PowerTriggersWcf
{
    /// <summary>
    /// Runs the suspend tasks when the machine suspends and the resume tasks when it resumes, one batch after another.
    /// </summary>
    public static class PowerModeChangeProcessor
    {
        public enum ProcessModes
        {
            Suspend,
            Resume,
            Test
        }

        /// <summary>
        /// A single consumer thread drains the queue, so batches never overlap and run in the order
        /// the power events arrived.
        /// </summary>
        private static readonly BlockingCollection<Action> processQueue = new BlockingCollection<Action>();

        static PowerModeChangeProcessor()
        {
            var thread = new Thread(() =>
            {
                foreach (var batch in processQueue.GetConsumingEnumerable())
                { batch(); }
            });
            thread.Name = "ProcessQueueThread";
            // A background thread does not keep the service alive, so batches still queued at exit
            // are dropped.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Power modes other than Suspend and Resume are ignored.
        /// </summary>
        public static void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    // The task list is read when the event fires, not when the batch later runs.
                    AddTasksToProcessQueue(ProcessModes.Suspend, ConfigData.Default.SuspendTasks, "Suspend");
                    break;
                case PowerModes.Resume:
                    AddTasksToProcessQueue(ProcessModes.Resume, ConfigData.Default.ResumeTasks, "Resume");
                    break;
            }
        }

        /// <summary>
        /// Queues the tasks to run in Sequence order under one history header, which is saved and sent to the clients when they are done.
        /// </summary>
        public static void AddTasksToProcessQueue(ProcessModes processMode, Task[] tasks, string description)
        {
            processQueue.Add(() =>
            {
                try
                {
                    // The header is not saved yet. Entries build up in memory until the save at
                    // the end of the batch.
                    var historyHeader = Service.AddHistoryHeader(HistorySeverityLevels.Informational, description, false);
                    foreach (var task in tasks.OrderBy(t => t.Sequence))
                    { task.PerformAction(historyHeader); }
                }
                catch (Exception ex)
                {
                    // An exception ends the rest of this batch. It goes to the event log, not to
                    // the history.
                    EventLogHelper.LogError("Processing " + processMode.ToString() + " tasks", ex);
                }
                // Runs even when a task threw, so partial history still reaches the file and the
                // clients.
                Service.SavePendingHistory();
            });
        }
    }
}
