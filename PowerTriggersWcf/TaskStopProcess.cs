/*
 * Stops every running process whose executable path matches this task's ID, narrowed by the task's
 * applies-to choice, and records the outcome in the history. PerformAction takes one snapshot of
 * the processes and builds a filter from the applies-to choice. It kills each match, then applies
 * the selected action: no wait, waiting for each killed process to exit, or a fixed pause. Success
 * or "not running" is logged and the method returns true; any exception is logged as an error and
 * it returns false. Every process in the snapshot is disposed in all cases.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

namespace PowerTriggersWcf
{
    [DataContract(Namespace = "http://PWTWcf")]
    class TaskStopProcess : Task
    {
        /// <summary>
        /// Calls the base with default properties turned on; the process-based constructor chains
        /// through it.
        /// </summary>
        private TaskStopProcess()
            : base(TaskTypes.StopProcess, true)
        { }

        internal TaskStopProcess(bool setDefaultProperties)
            : base(TaskTypes.StopProcess, setDefaultProperties)
        { }

        /// <summary>
        /// The executable path becomes the ID that PerformAction later compares, ignoring case,
        /// with each running process's path.
        /// </summary>
        internal TaskStopProcess(PWTProcess process)
            : this()
        {
            Description = process.Description;
            Status = "Running";
            ID = process.ExePath;
        }

        internal override bool PerformAction(HistoryHeader historyHeader)
        {
            // The snapshot is taken outside the try so that the finally block can dispose it; a
            // failure here propagates instead of being logged.
            var processes = PWTProcess.GetProcesses();
            try
            {
                var appliesTo = GetSelectedAppliesTo();
                Func<PWTProcess, bool> applies;
                switch (appliesTo.ChoiceType)
                {
                    case TaskPropertyChoiceTypes.Any:
                        applies = p => true;
                        break;
                    case TaskPropertyChoiceTypes.AllLoggedOnUsernames:
                        {
                            // Processes in the service's own session are excluded. For example,
                            // with the service in session 0, a process in session 1 matches and
                            // one in session 0 does not.
                            var serviceSessionId = Process.GetCurrentProcess().SessionId;
                            applies = p => p.Process.SessionId != serviceSessionId;
                            break;
                        }
                    case TaskPropertyChoiceTypes.SpecifiedUsername:
                        {
                            // The first element of AdditionalData holds the encrypted user name;
                            // if the data is not a string array, the cast throws and the catch
                            // logs it.
                            var username = Service.DecryptString(((string[])appliesTo.AdditionalData)[0]);
                            applies = p => string.Equals(p.Owner, username, StringComparison.OrdinalIgnoreCase);
                            break;
                        }
                    default:
                        throw new NotSupportedException(string.Format("AppliesTo '{0}' is not supported for process '{1}'", appliesTo.ChoiceType.ToString(), this.Description));
                }

                // ToList fixes the set of matches, so the kill, the wait and the count in the
                // history all see the same processes.
                var stopped = processes.Where(p => string.Equals(p.ExePath, ID, StringComparison.OrdinalIgnoreCase) && applies(p)).ToList();
                stopped.ForEach(p => p.Process.Kill());

                var action = GetSelectedAction();
                switch (action.ChoiceType)
                {
                    case TaskPropertyChoiceTypes.NoWait:
                        break;
                    case TaskPropertyChoiceTypes.WaitForExit:
                        stopped.ForEach(p => p.Process.WaitForExit());
                        break;
                    case TaskPropertyChoiceTypes.Pause:
                        // AdditionalData is converted to an int and passed to Thread.Sleep as
                        // milliseconds.
                        Thread.Sleep(Convert.ToInt32(action.AdditionalData));
                        break;
                    default:
                        throw new NotSupportedException(string.Format("ProcessAction '{0}' is not a supported action for process '{1}'", action.ChoiceType.ToString(), this.Description));
                }
                // No match is informational rather than an error; with two matches the message
                // ends "successfully stopped (2 running)".
                if (stopped.Count == 0)
                { Service.AddHistory(historyHeader, HistorySeverityLevels.Informational, string.Format("Process '{0}' was not running", this.Description), false); }
                else
                { Service.AddHistory(historyHeader, HistorySeverityLevels.Success, string.Format("Process '{0}' successfully stopped ({1} running)", this.Description, stopped.Count), false); }
                return true;
            }
            catch (Exception ex)
            {
                // The error text names the selected action even when the failure came from the
                // applies-to step or a kill.
                string message = string.Format("Error when attempting '{0}' on process '{1}'. Error={2}", GetSelectedAction().ChoiceType.ToString(), this.Description, ex.Message.Trim());
                Service.AddHistory(historyHeader, HistorySeverityLevels.Error, message, false);
                return false;
            }
            finally
            {
                // Disposes every process in the snapshot, whether or not it was killed.
                foreach (var process in processes)
                { process.Dispose(); }
            }
        }
    }
}
