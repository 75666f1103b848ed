/*
 * Loads the suspend and resume task lists from ConfigData.xml beside the assembly and exposes them
 * as one shared instance, built on first use. Save writes an instance's lists back to the file and
 * makes that instance the shared one. Loading and saving take the same lock, so a read never sees
 * a half-replaced instance. DefaultTaskProperties is rebuilt from Task.DefaultProperties on every
 * read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace PowerTriggersWcf
{
	[DataContract(Namespace = "http://PWTWcf")]
	public class ConfigData
	{
		private static readonly string configFile = Path.Combine(Path.GetDirectoryName(typeof(ConfigData).Assembly.Location), "ConfigData.xml");
		private static readonly object lockObject = new object();
		private static ConfigData defaultData;

		///<summary>
		///The tasks of this service, as the configuration file holds them.
		///</summary>
		public static ConfigData Default
		{
			get
			{
				lock (lockObject)
				{
					if (defaultData == null)
					{
						// A missing file gives an empty root, so both Element calls return null
						// and LoadTasks turns each into an empty array.
						var xml = File.Exists(configFile) ? XElement.Load(configFile) : new XElement("ConfigData");
						defaultData = new ConfigData { SuspendTasks = LoadTasks(xml.Element("SuspendTasks")), ResumeTasks = LoadTasks(xml.Element("ResumeTasks")) };
					}
					return defaultData;
				}
			}
		}

		[DataMember]
		public Task[] SuspendTasks { get; set; }

		[DataMember]
		public Task[] ResumeTasks { get; set; }

		[DataMember]
		public Dictionary<TaskTypes, TaskProperty[]> DefaultTaskProperties
		{
			// Each read copies every property list into a fresh array, so clients cannot change
			// Task.DefaultProperties through this dictionary.
			get { return Task.DefaultProperties.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToArray()); }
			// The empty setter discards values assigned during deserialization, so the dictionary
			// always reflects Task.DefaultProperties.
			private set { }
		}

		///<summary>
		///Writes these tasks to the configuration file and makes them the service's own.
		///</summary>
		internal void Save()
		{
			// Both arrays must be non-null here, because Select on a null array throws before the
			// file is touched.
			var xml = new XElement("ConfigData",
				new XElement("SuspendTasks", SuspendTasks.Select(task => task.Serialize())),
				new XElement("ResumeTasks", ResumeTasks.Select(task => task.Serialize())));
			lock (lockObject)
			{
				xml.Save(configFile);
				// Later reads of Default return this instance, not a reload of the file.
				defaultData = this;
			}
		}

		private static Task[] LoadTasks(XElement tasksElement)
		{
			if (tasksElement == null)
				return new Task[0];
			// Elements for which Task.CreateTask returns null are dropped rather than kept as null
			// entries.
			return tasksElement.Elements("Task").Select(Task.CreateTask).Where(task => task != null).ToArray();
		}
	}
}
