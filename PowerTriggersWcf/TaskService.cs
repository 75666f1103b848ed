/*
 * Starts, stops or restarts the Windows service named by ID through ServiceController, as the
 * selected Action property chooses. Each outcome, success or error, is added to the given history
 * header with saving off, leaving the write to whoever runs the batch. A failure is recorded and
 * reported as false rather than thrown, so the tasks after it still run.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceProcess;

namespace PowerTriggersWcf
{
    [DataContract(Namespace = "http://PWTWcf")]
    class TaskService : Task
    {
        /// <summary>
        /// Applies to each wait separately, so a restart can wait up to 60 seconds in all;
        /// WaitForStatus throws when it runs out, and the catch below records that as an error.
        /// </summary>
        private static readonly TimeSpan timeout = TimeSpan.FromSeconds(30);

        private TaskService()
            : base(TaskTypes.Service, true)
        { }

        internal TaskService(bool setDefaultProperties)
            : base(TaskTypes.Service, setDefaultProperties)
        { }

        internal TaskService(ServiceController service, int sequence)
            : this()
        {
            Description = service.DisplayName;
            Sequence = sequence;
            // A string snapshot taken at construction, such as "Running"; it is not refreshed
            // later.
            Status = service.Status.ToString();
            // PerformAction opens the service by this short service name, while Description holds
            // the display name used only in messages.
            ID = service.ServiceName;
        }

        internal override bool PerformAction(HistoryHeader historyHeader)
        {
            try
            {
                var action = GetSelectedAction();
                using (var service = new ServiceController(ID))
                {
                    switch (action.ChoiceType)
                    {
                        case TaskPropertyChoiceTypes.Restart:
                            // Stop is skipped for a service that is already stopped, because
                            // stopping a stopped service throws, so a restart then just starts it.
                            if (service.Status != ServiceControllerStatus.Stopped)
                            {
                                service.Stop();
                                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                            }
                            service.Start();
                            service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                            Service.AddHistory(historyHeader, HistorySeverityLevels.Success, string.Format("Service '{0}' successfully restarted", this.Description), false);
                            return true;
                        case TaskPropertyChoiceTypes.Start:
                            service.Start();
                            service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                            Service.AddHistory(historyHeader, HistorySeverityLevels.Success, string.Format("Service '{0}' successfully started", this.Description), false);
                            return true;
                        case TaskPropertyChoiceTypes.Stop:
                            service.Stop();
                            service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                            Service.AddHistory(historyHeader, HistorySeverityLevels.Success, string.Format("Service '{0}' successfully stopped", this.Description), false);
                            return true;
                        // Any other choice throws, and the catch below turns it into an error
                        // entry.
                        default:
                            throw new NotSupportedException(string.Format("ServiceAction '{0}' is not a supported service action for service '{1}'", action.ChoiceType.ToString(), this.Description));
                    }
                }
            }
            catch (Exception ex)
            {
                string message = string.Format("Error when attempting '{0}' on service '{1}'. Error={2}", GetSelectedAction().ChoiceType.ToString(), this.Description, ex.Message.Trim());
                Service.AddHistory(historyHeader, HistorySeverityLevels.Error, message, false);
                return false;
            }
        }
    }
}
