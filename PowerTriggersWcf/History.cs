/*
 * Records runs as headers, each holding timestamped detail entries, and persists them to
 * History.xml beside the assembly with a DataContractSerializer. The shared instance is read from
 * the file once, on first access. Additions stay in memory until a save is requested. Saving
 * deep-copies the history under the list locks, writes the copy under the serializer lock, and
 * hands the same copy to Service.RaiseHistoryChangedEvent, so the file and the callbacks see one
 * snapshot that later additions cannot change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace PowerTriggersWcf
{
	[DataContract]
	public class HistoryDetail
	{
		internal HistoryDetail(HistorySeverityLevels severity, DateTime dateTime, string text)
		{
			Severity = severity;
			DateTime = dateTime;
			Text = text;
		}

		[DataMember]
		public DateTime DateTime { get; private set; }

		[DataMember]
		public HistorySeverityLevels Severity { get; private set; }

		[DataMember]
		public string Text { get; private set; }
	}

	[DataContract]
	public class HistoryHeader
	{
		[DataMember(Name = "Details")]
		private List<HistoryDetail> details = new List<HistoryDetail>();

		internal HistoryHeader(HistorySeverityLevels severity, DateTime dateTime, string text)
		{
			Severity = severity;
			DateTime = dateTime;
			Text = text;
		}

		[DataMember]
		public DateTime DateTime { get; private set; }

		[DataMember]
		public HistorySeverityLevels Severity { get; private set; }

		[DataMember]
		public string Text { get; private set; }

		public HistoryDetail[] Details
		{
			get { lock (details) return details.ToArray(); }
		}

		internal HistoryDetail AddDetail(HistorySeverityLevels severity, string text)
		{
			// Details are stamped with UtcNow, whereas a header keeps whatever time its creator
			// passed.
			var detail = new HistoryDetail(severity, DateTime.UtcNow, text);
			lock (details)
				details.Add(detail);
			return detail;
		}

		internal HistoryHeader Clone()
		{
			var clone = new HistoryHeader(Severity, DateTime, Text);
			// The clone shares the HistoryDetail objects, whose setters are private, but has its
			// own list, so adding to either header leaves the other unchanged.
			clone.details.AddRange(Details);
			return clone;
		}
	}

	[DataContract]
	public class HistoryData
	{
		private static readonly string historyFile = Path.Combine(Path.GetDirectoryName(typeof(HistoryData).Assembly.Location), "History.xml");
		/// <summary>
		/// The serializer also serves as the lock for the first load and for every file write.
		/// </summary>
		private static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(HistoryData));
		private static HistoryData defaultData;

		[DataMember(Name = "History")]
		private List<HistoryHeader> history = new List<HistoryHeader>();

		///<summary>
		///The history of this service, as the history file holds it when the service starts.
		///</summary>
		public static HistoryData Default
		{
			get
			{
				lock (serializer)
				{
					if (defaultData == null)
					{
						defaultData = new HistoryData();
						// With no file, the history starts empty.
						if (File.Exists(historyFile))
						{
							using (var stream = File.OpenRead(historyFile))
								defaultData = (HistoryData)serializer.ReadObject(stream);
						}
					}
					return defaultData;
				}
			}
		}

		public HistoryHeader[] History
		{
			get { lock (history) return history.ToArray(); }
		}

		internal void AddHistory(HistoryHeader historyHeader, bool saveData)
		{
			lock (history)
				history.Add(historyHeader);
			// With saveData false, the header stays only in memory until a later
			// SavePendingHistory writes it.
			Save(saveData);
		}

		internal void Save(bool saveData)
		{
			if (saveData)
				SavePendingHistory();
		}

		///<summary>
		///Writes the history file and sends the history to every subscribed client
		///</summary>
		internal void SavePendingHistory()
		{
			// The copy is taken before the serializer lock, so writers adding headers are blocked
			// only briefly by the list lock.
			var clone = Clone();
			lock (serializer)
			{
				using (var stream = File.Create(historyFile))
					serializer.WriteObject(stream, clone);
			}
			Service.RaiseHistoryChangedEvent(clone);
		}

		internal HistoryData Clone()
		{
			var clone = new HistoryData();
			clone.history.AddRange(History.Select(h => h.Clone()));
			return clone;
		}
	}
}
