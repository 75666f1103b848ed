using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.DirectoryServices.AccountManagement;

namespace PowerTriggersWcf
{
	/// <summary>
	/// PerSession gives each client its own Service instance, so GetCallbackChannel in the
	/// subscribe methods returns that client's channel. The subscriber list itself is static and
	/// shared by all sessions.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
	public class Service : IPowerTriggersWcf, IPowerTriggersWcfCallback
	{
		///<summary>
		///Starts the service by starting the HiddenForm
		///</summary>
		public static void StartUp()
		{
			// Application.Run blocks this thread, pumping messages for the hidden form, until
			// ShutDown calls Application.Exit.
			Application.Run(new HiddenForm());
		}
		///<summary>
		///Stops the service by detaching the power mode change processor as an event handler for the power mode changed event,
		///Saving pending history, and exiting the application.
		///</summary>
		public static void ShutDown()
		{
			// The handler is detached before the final save so that no power event is handled
			// after pending history is written.
			SystemEvents.PowerModeChanged -= PowerModeChangeProcessor.SystemEvents_PowerModeChanged;

			//make sure NO history is lost when the service is stopped
			SavePendingHistory();
			Application.Exit();
		}

		///<summary>
		///Adds the history header text message to the history cache, but does not save it.
		///</summary>
		///<returns>Returns the header history item that was added.</returns>
		public static HistoryHeader AddHistoryHeader(HistorySeverityLevels severity, string historyText)
		{
			return AddHistoryHeader(severity, historyText, true);
		}

		///<summary>
		///Adds the history header text message to the history cache, but does not save it.
		///</summary>
		///<returns>Returns the header history item that was added.</returns>
		public static HistoryHeader AddHistoryHeader(HistorySeverityLevels severity, string historyText, bool saveData)
		{
			try
			{
				// Null text adds nothing and returns null, the same result as a failure caught
				// below.
				if (historyText != null)
				{
					//Security WARNING!!! this history text may contain usernames or passwords
					HistoryHeader hh = new HistoryHeader(severity, DateTime.UtcNow, historyText);

					//write to the event log
					switch (severity)
					{
						// Severities not listed here are still added to history but get no event
						// log entry.
						case HistorySeverityLevels.Informational:
						case HistorySeverityLevels.Success:
							EventLogHelper.LogInformation("History event: " + hh.Text);
							break;
						case HistorySeverityLevels.Warning:
							EventLogHelper.LogWarning("History event: " + hh.Text);
							break;
						case HistorySeverityLevels.Error:
							EventLogHelper.LogError("History event: " + hh.Text);
							break;
					}

					HistoryData.Default.AddHistory(hh, saveData);
					return hh;
				}
			}
			catch (Exception ex)
			{
				// Failures are logged and swallowed, so callers must expect null.
				EventLogHelper.LogError("Error occurred when attempting to add history header. The next informational application event log message states what the exception message is.", ex);
				EventLogHelper.LogInformation(historyText);
			}
			return null;
		}

		internal static HistoryHeader AddHistoryHeader(string historyText, Exception ex)
		{
			try
			{
				// A null historyText throws here and is caught below. Example: "Stop failed" with
				// message "Access denied" gives "Stop failed: Access denied".
				string exMessageText = historyText.Trim() + ": ";
				if (ex == null)
					exMessageText += "Unknown Error";
				else
				{
					exMessageText += ex.Message.Trim() ?? String.Empty;
					// The inner message is appended only when it differs, so a wrapper that
					// repeats its inner message is not shown twice.
					if (ex.InnerException != null && ex.InnerException.Message != ex.Message)
						exMessageText += ", " + ex.InnerException.Message.Trim() ?? String.Empty;
				}

				//Security WARNING!!! this history text may contain usernames or passwords
				return AddHistoryHeader(HistorySeverityLevels.Error, exMessageText);
			}
			catch (Exception ex2)
			{
				EventLogHelper.LogError("Error occurred when attempting to send history header exception message event. The next informational application event log message states what the exception message is.", ex2);
				EventLogHelper.LogInformation(historyText);
			}
			return null;
		}

		///<summary>
		///Adds the detail text message to the history cache under a existing Header, but does not save it.
		///</summary>
		///<returns>void</returns>
		public static void AddHistory(HistoryHeader historyHeader, HistorySeverityLevels severity, string historyText)
		{
			AddHistory(historyHeader, severity, historyText, true);
		}

		///<summary>
		///Adds the detail text message to the history cache under a existing Header, but does not save it.
		///</summary>
		///<returns>void</returns>
		public static void AddHistory(HistoryHeader historyHeader, HistorySeverityLevels severity, string historyText, bool saveData)
		{
			try
			{
				if (historyText != null)
				{
					//Security WARNING!!! this history text may contain usernames or passwords
					HistoryDetail hd = historyHeader.AddDetail(severity, historyText.Trim());

					//write to the event log
					switch (severity)
					{
						case HistorySeverityLevels.Informational:
						case HistorySeverityLevels.Success:
							EventLogHelper.LogInformation("History event: " + hd.Text);
							break;
						case HistorySeverityLevels.Warning:
							EventLogHelper.LogWarning("History event: " + hd.Text);
							break;
						case HistorySeverityLevels.Error:
							EventLogHelper.LogError("History event: " + hd.Text);
							break;
					}

					// This calls Save rather than AddHistory because the detail belongs to a
					// header that was added earlier.
					HistoryData.Default.Save(saveData);
				}
			}
			catch (Exception ex)
			{
				EventLogHelper.LogError("Error occurred when attempting to add history detail. The next informational application event log message states what the exception message is.", ex);
				EventLogHelper.LogInformation(historyText);
			}
		}

		internal static void AddHistory(HistoryHeader historyHeader, string historyText, Exception ex)
		{
			try
			{
				// A null historyText throws here and is caught below, as in AddHistoryHeader.
				var exMessageText = historyText.Trim() + ": ";
				if (ex == null)
					exMessageText += "Unknown Error";
				else
				{
					exMessageText += ex.Message.Trim() ?? String.Empty;
					if (ex.InnerException != null && ex.InnerException.Message != ex.Message)
						exMessageText += ", " + ex.InnerException.Message.Trim() ?? String.Empty;
				}

				//Security WARNING!!! this history text may contain usernames or passwords
				AddHistory(historyHeader, HistorySeverityLevels.Error, exMessageText);
			}
			catch (Exception ex2)
			{
				EventLogHelper.LogError("Error occurred when attempting to send history detail exception message event. The next informational application event log message states what the exception message is.", ex2);
				EventLogHelper.LogInformation(historyText);
			}
		}

		///<summary>
		///This updates the data base sent to all clients and writes to the history file
		///</summary>
		internal static void SavePendingHistory()
		{
			HistoryData.Default.SavePendingHistory();
		}

		static IList<Action<HistoryData>> historyChangedEvents = new List<Action<HistoryData>>();

		// the key is the service's setting, and must be the same in the client's
		private static byte[] key = Encoding.ASCII.GetBytes(ConfigurationManager.AppSettings["EncryptionKey"]);

		/// <summary>
		/// Delivery works on a snapshot of the subscribers and a single clone of the history, taken
		/// under the lock. Callbacks then run outside the lock, so a slow client neither blocks
		/// subscribe calls nor sees later changes.
		/// </summary>
		internal static void RaiseHistoryChangedEvent(HistoryData history)
		{
			try
			{
				if (historyChangedEvents != null)
				{
					List<Action<HistoryData>> callbacks;
					HistoryData hc;
					lock (historyChangedEvents)
					{
						hc = history.Clone();
						callbacks = historyChangedEvents.ToList();
					}

					foreach (Action<HistoryData> d in callbacks)
					{
						try
						{
							d(hc);
						}
						catch (CommunicationObjectAbortedException)
						{
							// An aborted or faulted channel means that client is gone, so its
							// delegate is dropped and later raises skip it. Any other exception
							// leaves the subscriber registered.
							lock (historyChangedEvents)
							{
								if (historyChangedEvents.Contains(d))
									historyChangedEvents.Remove(d);
							}
						}
						catch (CommunicationObjectFaultedException)
						{
							lock (historyChangedEvents)
							{
								if (historyChangedEvents.Contains(d))
									historyChangedEvents.Remove(d);
							}
						}
						catch (Exception ex)
						{
							EventLogHelper.LogError("RaiseHistoryChangedEvent Error", ex);
							// The length is checked before the last entry is indexed.
							if (hc.History.Length > 0)
								EventLogHelper.LogWarning("The following history text failed to be delivered to a subscriber: " + hc.History[hc.History.Length - 1]);
						}
					}
				}

			}
			catch (Exception)
			{
				throw;
			}
		}

		public void SubscribeHistoryChangedEvent()
		{
			IPowerTriggersEvents callback = OperationContext.Current.GetCallbackChannel<IPowerTriggersEvents>();
			// Removal depends on delegate equality, which holds only when the channel object and
			// the method are the same.
			Action<HistoryData> d = callback.HistoryChanged;

			lock (historyChangedEvents)
			{
				// Duplicates are allowed: subscribing twice delivers each change twice and needs
				// two unsubscribes.
				historyChangedEvents.Add(d);
			}
		}

		public void UnsubscribeHistoryChangedEvent()
		{
			IPowerTriggersEvents callback = OperationContext.Current.GetCallbackChannel<IPowerTriggersEvents>();

			Action<HistoryData> d = callback.HistoryChanged;
			lock (historyChangedEvents)
			{
				if (historyChangedEvents.Contains(d))
					historyChangedEvents.Remove(d);
			}
		}

		public void RequestHistoryCallback()
		{
			try
			{
				IPowerTriggersEvents callback = OperationContext.Current.GetCallbackChannel<IPowerTriggersEvents>();
				// This sends only to the caller, unlike RaiseHistoryChangedEvent. Errors are
				// logged, not returned.
				callback.HistoryChanged(HistoryData.Default.Clone());
			}
			catch (Exception ex)
			{
				EventLogHelper.LogError("RequestHistoryCallback Error", ex);
			}
		}

		public ConfigData GetData()
		{
			return ConfigData.Default;
		}

		public bool PutData(ConfigData composite)
		{
			if (composite == null)
				throw new ArgumentNullException("composite");

            // Failures surface as exceptions, so the result is only ever true.
            composite.Save();
			return true;
		}

		public void RunTest(string testType, Task[] tasks)
		{
			PowerModeChangeProcessor.AddTasksToProcessQueue(PowerModeChangeProcessor.ProcessModes.Test, tasks, "Test " + testType);
			SavePendingHistory();
		}

		public Task[] GetAllAvailableTasks(TaskTypes taskType)
		{
			List<Task> tasks ;

			switch (taskType)
			{
				case TaskTypes.Service:
					tasks = GetServiceList();
					break;

				case TaskTypes.Device:
					tasks = GetDeviceList();
					break;

				case TaskTypes.StartProcess:
				case TaskTypes.StopProcess:
					tasks = GetProcessList(taskType);
					break;

				default:
					tasks = new List<Task>();
					break;
			} 

			//add items that are selected for suspension or resumption but that are not currently availalbe
			//in case services/devices are removed or when notebook is not hooked up to network
			AddToAvailableTasks(taskType, tasks, ConfigData.Default.SuspendTasks);
			AddToAvailableTasks(taskType, tasks, ConfigData.Default.ResumeTasks);
			return tasks.ToArray();
		}

		private void AddToAvailableTasks(TaskTypes taskType, List<Task> tasks, Task[] selectedTasks)
		{
			// Tasks already present by ID are kept, and stored tasks only fill gaps. Suspend tasks
			// are added first, so an ID in both lists keeps the suspend copy.
			foreach (Task task in selectedTasks.Where(t => t.TaskType == taskType))
			{
				if (!tasks.Any(t => t.ID == task.ID))
				{
					tasks.Add(task);
				}
			}
		}

		public Task CreateTask(TaskTypes taskType, string description, string ID, string status, string category)
		{
			// sequence set later
			return Task.CreateTask(taskType, description, ID, status, category, 0, true);
		}

		/// <summary>
		/// encryptedUsername is in/out. A name given without a domain is sent back encrypted in
		/// qualified form, e.g. "bob" on PC1 becomes "PC1\bob". Problems return false with errorMsg
		/// set instead of throwing.
		/// </summary>
		public bool AuthenticateUser(ref string encryptedUsername, string encryptedPassword, out string errorMsg)
		{
			bool retVal = true;
			errorMsg = null;
			try
			{
				// Empty strings skip decryption because DecryptString throws on empty input. A
				// null argument throws here and ends up in the outer catch.
				string username = encryptedUsername.Length == 0 ? String.Empty : DecryptString(encryptedUsername);
				string password = encryptedPassword.Length == 0 ? String.Empty : DecryptString(encryptedPassword);

				if (username.Length == 0)
				{
					errorMsg = "You must enter a username";
					retVal = false;
				}
				else
				{
					string shortUsername = username;
					string domain = Environment.MachineName;
					bool shouldCheckMachine = true;
					if (username.Contains("\\"))
					{
						// domain was provided in username
						string[] s = username.Split(new char[] { '\\' });
						// More than one backslash, as in "a\b\c", is rejected. "\bob" passes with
						// an empty domain.
						if (s.Length != 2)
						{
							errorMsg = "Username contains invalid characters";
							retVal = false;
						}
						else
						{
							//use the username provided
							domain = s[0];
							shortUsername = s[1];

							//if domain != machine name, only look for domain users, not local users
							if (domain.ToLower() != Environment.MachineName.ToLower())
								shouldCheckMachine = false;
						}

					}

					if (retVal)
					{
						//restore fully qualified username if we were not provided domain\\username
						if (username != domain + "\\" + shortUsername)
						{
							username = domain + "\\" + shortUsername;
							encryptedUsername = EncryptString(username);
						}
						//check domain if directed (i.e. "domain\\username" passed in)
						if (!shouldCheckMachine)
						{
							try
							{
								using (PrincipalContext pc = new PrincipalContext(ContextType.Domain, domain))
								{
									retVal = pc.ValidateCredentials(shortUsername, password);
								}
							}
							catch (PrincipalServerDownException)
							{
								retVal = false;
							}
						}

						//If not found on domain, check local machine
						if (shouldCheckMachine || !retVal)
						{
							using (PrincipalContext pc = new PrincipalContext(ContextType.Machine, domain))
							{
								retVal = pc.ValidateCredentials(shortUsername, password);
							}
						}

						if (!retVal)
							errorMsg = "Error Validating User Credentials: The username and password did not authenticate successfully";
					}
				}
			}
			catch (Exception ex)
			{
				// Any other exception becomes a false result that carries its message.
				errorMsg = "Error Validating User Credentials: " + ex.Message;
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// DES needs an 8-byte key, so the EncryptionKey setting must be 8 ASCII characters. The
		/// same bytes serve as the IV, and the client must use both identically to round-trip.
		/// </summary>
		internal static string EncryptString(string originalString)
		{
			if (String.IsNullOrEmpty(originalString))
			{
				// Empty input throws as well, even though the exception type names null.
				throw new ArgumentNullException("The string which needs to be encrypted can not be null.");
			}

			string retVal;
			var cryptoProvider = new DESCryptoServiceProvider();
			using (var memoryStream = new MemoryStream())
			{
				using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(key, key), CryptoStreamMode.Write))
				{
					using (var writer = new StreamWriter(cryptoStream))
					{
						writer.Write(originalString);
						writer.Flush();
						// FlushFinalBlock writes the padded last block before the buffer is read.
						// GetBuffer can be longer than the content, so only Length bytes are
						// encoded.
						cryptoStream.FlushFinalBlock();
						writer.Flush();
						retVal = Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
					}
				}
			}
			return retVal;
		}

		internal static string DecryptString(string cryptedString)
		{
			if (String.IsNullOrEmpty(cryptedString))
			{
				throw new ArgumentNullException("The string which needs to be decrypted can not be null.");
			}

			var cryptoProvider = new DESCryptoServiceProvider();
			string retVal;
			// Malformed Base64 throws FormatException. A mismatched key typically shows up as a
			// CryptographicException while reading.
			using (var memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString)))
			{
				using (var cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(key, key), CryptoStreamMode.Read))
				{
					using (var reader = new StreamReader(cryptoStream))
					{
						retVal = reader.ReadToEnd();
					}
				}
			}
			return retVal;
		}

		private List<Task> GetServiceList()
		{
			var services = ServiceController.GetServices();
			var list = new List<Task>(services.Length);
			int index = 0;
			// Sequence follows display-name order from 0. TaskService copies only strings, so each
			// controller can be disposed straight away.
			foreach (var service in services.OrderBy(s => s.DisplayName))
			{
				var ts = new TaskService(service, index);
				list.Add(ts);
				service.Dispose();
				index++;
			}
			return list;
		}


		private List<Task> GetDeviceList()
		{
			var deviceList = new List<Task>();
			using (var search = new ManagementObjectSearcher("SELECT Name, Status, DeviceID, ClassGuid, Manufacturer, SystemCreationClassName, PNPDeviceID from Win32_PnpEntity"))
			{
				var mos = search.Get().OfType<ManagementObject>().OrderBy(mo => mo.GetPropertyValue("Name")).ToList();
				int index = 0;
				foreach (var deviceMO in mos)
				{
					var td = new TaskDevice(deviceMO, index);
					deviceList.Add(td);
					deviceMO.Dispose();
					index++;
				}
			}
			return deviceList;
		}

		private List<Task> GetProcessList(TaskTypes taskType)
		{
			var tasks = new Dictionary<string, Task>(); //only one entry for each distinct exe name

			//this one is all running processes
			var processes = PWTProcess.GetProcesses();

			if (taskType == TaskTypes.StartProcess)
			{
				foreach (var process in processes)
				{
					// Paths are upper-cased, so one exe seen with different casing counts once,
					// and the first process found wins.
					if (!tasks.ContainsKey(process.ExePath.ToUpper()))
						tasks.Add(process.ExePath.ToUpper(), new TaskStartProcess(process));
					process.Dispose();
				}
			}
			else if (taskType == TaskTypes.StopProcess)
			{
				foreach (var process in processes)
				{
					if (!tasks.ContainsKey(process.ExePath.ToUpper()))
						tasks.Add(process.ExePath.ToUpper(), new TaskStopProcess(process));
					process.Dispose();
				}
			}

			var taskList = new List<Task>();
			int sequence = 0;
			string friendlyName = string.Empty;
			foreach (var task in tasks.Values.OrderBy(t => t.Description))
			{
				// After sorting, a task whose description equals the previous one is dropped, so
				// two exes with the same description yield one entry. Because friendlyName starts
				// empty, a task with an empty description is dropped. Kept tasks get contiguous
				// sequences from 0.
				if (task.Description != friendlyName)
				{
					task.Sequence = sequence;
					taskList.Add(task);
					sequence++;
					friendlyName = task.Description;
				}
			}

			return taskList;
		}

	}
}
