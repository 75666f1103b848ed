/*
 * Writes messages to the Windows Application event log, keeps a hidden window that holds a
 * power-mode event subscription, and defines the serializable task model. The abstract Task builds
 * a table of default properties for each task type once, in its static constructor. Every new or
 * deserialized task starts from a clone of that table, and saved XML only overrides the properties
 * and choices it names. Tasks are made through the CreateTask factories, round-tripped through
 * Serialize and DeSerialize, and run through PerformAction. TaskDevice reads its fields from a WMI
 * Win32_PnpEntity object, caches class display names read from the registry, and enables, disables
 * or re-enables the device, recording each outcome in history.
 */
using System;
using System.ServiceProcess;
using System.Diagnostics;
using System.Management;
using System.Linq;
using System.Windows.Forms;
using System.Security.Principal;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.DirectoryServices.AccountManagement;
using System.Xml.Linq;
using Microsoft.Win32;

namespace PowerTriggersWcf
{
    /// <summary>
    /// Every public method funnels into LogEntry, which swallows any exception, so a failure to log
    /// does not reach the caller.
    /// </summary>
    static class EventLogHelper
    {
        /// <summary>
        /// Source name registered under the Application log the first time anything is logged.
        /// </summary>
        const string ApplicationEventSource = "PowerTriggersService";
        public static void LogInformation(string message)
        {
            LogEntry(message, EventLogEntryType.Information);
        }

        public static void LogWarning(string message)
        {
            LogEntry(message, EventLogEntryType.Warning);
        }

        public static void LogError(string message)
        {
            LogEntry(message, EventLogEntryType.Error);
        }

        /// <summary>
        /// Joins the outer message with each inner message that differs from the one directly above
        /// it. Example: "Loading Choice" with ex "Save failed", whose inner is "Access denied",
        /// whose inner is also "Access denied", gives "Loading Choice: Save failed, Access denied".
        /// </summary>
        public static void LogError(string message, Exception ex)
        {
            // Any exception while composing the text is discarded, and the entry is still written
            // with the text as far as it got.
            try
            {
                if (ex != null)
                {
                    message = message.Trim() + ": " + ex.Message.Trim();
                    for (var excep = ex; excep.InnerException != null; excep = excep.InnerException)
                    {
                        // Only adjacent messages are compared, so a repeat further up the chain is
                        // still appended.
                        if (excep.InnerException.Message.Trim() != excep.Message.Trim())
                        { message += ", " + excep.InnerException.Message.Trim(); }
                    }
                }
                else
                { message = message.Trim() + ": Unknown error"; }
            }
            catch { }
            LogEntry(message, EventLogEntryType.Error);
        }

        static void LogEntry(string message, EventLogEntryType logType)
        {
            try
            {
                // Registers the source on first use; if this or the write throws, the catch
                // discards the error and the message is lost.
                if (!EventLog.SourceExists(ApplicationEventSource))
                { EventLog.CreateEventSource(ApplicationEventSource, "Application"); }
                using (var eventLog = new EventLog())
                {
                    eventLog.Source = ApplicationEventSource;
                    eventLog.WriteEntry(message.Trim(), logType);
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Borderless, zero-size, minimized form that holds the PowerModeChanged subscription for its
    /// lifetime: Load attaches the static PowerModeChangeProcessor handler and closing or disposal
    /// detaches it.
    /// </summary>
    public class HiddenForm : Form
    {
        private System.ComponentModel.IContainer components;

        public HiddenForm()
        {
            InitializeComponent();
        }

        private void HiddenForm_Load(object sender, EventArgs e)
        {
            Microsoft.Win32.SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(PowerModeChangeProcessor.SystemEvents_PowerModeChanged);
        }

        private void HiddenForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Microsoft.Win32.SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(PowerModeChangeProcessor.SystemEvents_PowerModeChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Detached here as well, so a form disposed without raising FormClosing leaves no
            // handler on the static SystemEvents.
            Microsoft.Win32.SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(PowerModeChangeProcessor.SystemEvents_PowerModeChanged);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Zero client size, no border and a minimized state keep the window out of sight.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // HiddenForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(0, 0);
            FormBorderStyle = FormBorderStyle.None;
            Name = "HiddenForm";
            Text = "HiddenForm";
            WindowState = FormWindowState.Minimized;
            FormClosing += new FormClosingEventHandler(HiddenForm_FormClosing);
            Load += new EventHandler(HiddenForm_Load);
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// The KnownType list lets the data contract serializer send the concrete task subclasses
    /// wherever Task is declared.
    /// </summary>
    [DataContract(Namespace = "http://PWTWcf")]
    [KnownType(typeof(TaskService))]
    [KnownType(typeof(TaskDevice))]
    [KnownType(typeof(TaskStartProcess))]
    [KnownType(typeof(TaskStopProcess))]
    [KnownType(typeof(TaskTypes))]
    public abstract class Task
    {
        #region PropertyDefaults
        /// <summary>
        /// Per-type property templates shared by all tasks; instances receive clones through
        /// GetDefaultTaskPropertiesClone.
        /// </summary>
        private static readonly IDictionary<TaskTypes, IList<TaskProperty>> defaultProperties = new Dictionary<TaskTypes, IList<TaskProperty>>();
        /// <summary>
        /// Service and Device get a single Action property; StopProcess and StartProcess also get
        /// SupportsOther and AppliesTo. StartProcess adds WaitForIdle and offers ServiceAccount and
        /// SpecifiedLoggedOnUsername, where StopProcess offers Any and SpecifiedUsername. Pause
        /// carries extra data typed as milliseconds, and the username choices carry a two-string
        /// value.
        /// </summary>
        static Task()
        {
            var templist = new List<TaskProperty>(1);
            templist.Add(new TaskProperty(TaskPropertyNames.Action, new[] { new TaskPropertyChoice(TaskPropertyChoiceTypes.Restart), new TaskPropertyChoice(TaskPropertyChoiceTypes.Start), new TaskPropertyChoice(TaskPropertyChoiceTypes.Stop) }));
            defaultProperties.Add(TaskTypes.Service, templist);

            templist = new List<TaskProperty>(1);
            templist.Add(new TaskProperty(TaskPropertyNames.Action, new[] { new TaskPropertyChoice(TaskPropertyChoiceTypes.ReEnable, "Re-enable"), new TaskPropertyChoice(TaskPropertyChoiceTypes.Enable), new TaskPropertyChoice(TaskPropertyChoiceTypes.Disable) }));
            defaultProperties.Add(TaskTypes.Device, templist);

            templist = new List<TaskProperty>(3);
            templist.Add(new TaskProperty(TaskPropertyNames.Action, new[] { new TaskPropertyChoice(TaskPropertyChoiceTypes.NoWait, "No Wait"), new TaskPropertyChoice(TaskPropertyChoiceTypes.WaitForExit, "Wait For Exit"), new TaskPropertyChoice(TaskPropertyChoiceTypes.Pause, "Pause...", TaskPropertyAdditionalDataTypes.Milliseconds, null) }));
            templist.Add(new TaskProperty(TaskPropertyNames.SupportsOther, new[] { new TaskPropertyChoice(TaskPropertyChoiceTypes.Yes) }));
            templist.Add(new TaskProperty(TaskPropertyNames.AppliesTo, new[] { new TaskPropertyChoice(TaskPropertyChoiceTypes.Any), new TaskPropertyChoice(TaskPropertyChoiceTypes.AllLoggedOnUsernames, "All Logged On Users"), new TaskPropertyChoice(TaskPropertyChoiceTypes.SpecifiedUsername, "Specific Username...", TaskPropertyAdditionalDataTypes.Username, new string[] { string.Empty, string.Empty }) }));
            defaultProperties.Add(TaskTypes.StopProcess, templist);

            templist = new List<TaskProperty>(3);
            templist.Add(new TaskProperty(TaskPropertyNames.Action, new[] { new TaskPropertyChoice(TaskPropertyChoiceTypes.NoWait, "No Wait"), new TaskPropertyChoice(TaskPropertyChoiceTypes.WaitForExit, "Wait For Exit"), new TaskPropertyChoice(TaskPropertyChoiceTypes.WaitForIdle, "Wait For Idle"), new TaskPropertyChoice(TaskPropertyChoiceTypes.Pause, "Pause...", TaskPropertyAdditionalDataTypes.Milliseconds, null) }));
            templist.Add(new TaskProperty(TaskPropertyNames.SupportsOther, new[] { new TaskPropertyChoice(TaskPropertyChoiceTypes.Yes) }));
            templist.Add(new TaskProperty(TaskPropertyNames.AppliesTo, new[] { new TaskPropertyChoice(TaskPropertyChoiceTypes.AllLoggedOnUsernames, "All Logged On Users"), new TaskPropertyChoice(TaskPropertyChoiceTypes.ServiceAccount, "Service Account"), new TaskPropertyChoice(TaskPropertyChoiceTypes.SpecifiedLoggedOnUsername, "Specific Username...", TaskPropertyAdditionalDataTypes.Username, new string[] { string.Empty, string.Empty }) }));
            defaultProperties.Add(TaskTypes.StartProcess, templist);
        }

        internal static IDictionary<TaskTypes, IList<TaskProperty>> DefaultProperties
        { get { return defaultProperties; } }

        /// <summary>
        /// Builds a new array holding a new TaskProperty made from each default, so the caller can
        /// replace entries without touching the table. A type with no entry throws
        /// KeyNotFoundException.
        /// </summary>
        internal static TaskProperty[] GetDefaultTaskPropertiesClone(TaskTypes taskType)
        {
            var props = DefaultProperties[taskType].ToList();
            var result = new TaskProperty[props.Count];
            int i = 0;
            foreach (var prop in props)
            {
                result[i] = new TaskProperty(prop);
                i++;
            }
            return result;
        }
        #endregion //PropertyDefaults

        #region Attributes

        private string description;

        private int sequence;

        private TaskTypes taskType;

        private TaskProperty[] properties;

        [DataMember]
        public TaskTypes TaskType
        {
            get { return taskType; }
            private set { taskType = value; }
        }

        [DataMember]
        public string Description
        {
            get { return description; }
            protected set { description = value; }
        }

        [DataMember]
        public int Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        /// <summary>
        /// The getter returns a new array from ToArray, so replacing an element of the returned
        /// array does not change the task's own array.
        /// </summary>
        [DataMember]
        public TaskProperty[] Properties
        {
            get { return properties.ToArray(); }
            protected set { properties = value; }
        }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Category { get; set; }

        private Task() { }

        /// <summary>
        /// With assignDefaultProperties false the properties field stays null until the caller sets
        /// it, as Clone and DeSerialize do.
        /// </summary>
        protected Task(TaskTypes taskType, bool assignDefaultProperties)
        {
            this.TaskType = taskType;
            if (assignDefaultProperties)
            {
                this.Properties = Task.GetDefaultTaskPropertiesClone(taskType);
            }
        }

        /// <summary>
        /// Built without defaults, so the clone gets a new array holding this task's current
        /// properties instead of the default ones.
        /// </summary>
        internal Task Clone()
        {
            var clone = CreateTask(TaskType, description, ID, Status, Category, sequence, false);
            clone.properties = this.properties.ToArray();
            return clone;
        }
        #endregion //Attributes

        #region Create
        /// <summary>
        /// Needs a TaskType attribute, parsed case-insensitively; without it null is returned, and
        /// an unknown name makes Enum.Parse throw. The Type attribute written by Serialize is not
        /// read here.
        /// </summary>
        internal static Task CreateTask(XElement xElement)
        {
            if (xElement.Attribute("TaskType") != null)
            {
                var taskTypeString = xElement.Attribute("TaskType").Value;
                var taskType = (TaskTypes)Enum.Parse(typeof(TaskTypes), taskTypeString, true);
                var task = Task.CreateTask(taskType, false);
                task.DeSerialize(xElement);
                return task;
            }
            else
            { return null; }
        }

        /// <summary>
        /// Null strings are stored as empty strings so later Trim or comparison calls have a value.
        /// </summary>
        internal static Task CreateTask(TaskTypes taskType, string description, string ID, string status, string category, int sequence, bool createDefaultProperties)
        {
            var task = Task.CreateTask(taskType, createDefaultProperties);
            task.Description = description ?? string.Empty;
            task.Status = status ?? string.Empty;
            task.ID = ID ?? string.Empty;
            task.Category = category ?? string.Empty;
            task.Sequence = sequence;
            return task;
        }

        /// <summary>
        /// Each of the four supported task types maps to its subclass; any other value throws
        /// NotSupportedException.
        /// </summary>
        private static Task CreateTask(TaskTypes taskType, bool assignDefaultProperties)
        {
            Task task;
            switch (taskType)
            {
                case TaskTypes.Service:
                    task = new TaskService(assignDefaultProperties);
                    break;
                case TaskTypes.Device:
                    task = new TaskDevice(assignDefaultProperties);
                    break;
                case TaskTypes.StartProcess:
                    task = new TaskStartProcess(assignDefaultProperties);
                    break;
                case TaskTypes.StopProcess:
                    task = new TaskStopProcess(assignDefaultProperties);
                    break;
                default:
                    throw new NotSupportedException("Creation of tasktype " + taskType.ToString() + " is not supported");
            }
            return task;
        }
        #endregion //Create

        #region Serialization
        /// <summary>
        /// Produces a Task element with Type, TaskType and Sequence attributes, child elements for
        /// the four text fields, and a Properties element. Each Property has a Name attribute, a
        /// SelectedChoice element and a Choices list built by TaskPropertyChoice.Serialize.
        /// </summary>
        internal XElement Serialize()
        {
            var xml = new XElement("Task");
            xml.SetAttributeValue("Type", this.GetType().FullName);
            xml.SetAttributeValue("TaskType", this.TaskType.ToString());
            xml.SetAttributeValue("Sequence", this.Sequence);
            xml.Add(new XElement("Description", this.Description));
            xml.Add(new XElement("Status", this.Status));
            xml.Add(new XElement("ID", this.ID));
            xml.Add(new XElement("Category", this.Category));
            if (this.Properties != null)
            {
                var propsElement = new XElement("Properties");
                foreach (var prop in this.properties)
                {
                    var propertyElement = new XElement("Property");
                    propertyElement.SetAttributeValue("Name", prop.Name.ToString());
                    propertyElement.Add(new XElement("SelectedChoice", prop.SelectedChoice.ToString()));
                    var choiceElement = new XElement("Choices");
                    foreach (var ch in prop.Choices)
                    {
                        choiceElement.Add(ch.Serialize("Choice"));
                    }
                    propertyElement.Add(choiceElement);
                    propsElement.Add(propertyElement);
                }
                xml.Add(propsElement);
            }
            return xml;
        }

        /// <summary>
        /// Descendants searches the whole subtree, so each text field takes the first matching
        /// element at any depth. The Sequence attribute is required and must parse as an integer.
        /// Properties start as the defaults for the task type, and saved entries then override them
        /// by name.
        /// </summary>
        internal void DeSerialize(XElement xElement)
        {
            this.Description = xElement.Descendants("Description").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
            this.Status = xElement.Descendants("Status").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
            this.ID = xElement.Descendants("ID").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
            this.Category = xElement.Descendants("Category").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
            this.Sequence = int.Parse(xElement.Attribute("Sequence").Value);
            this.Properties = Task.GetDefaultTaskPropertiesClone(this.TaskType);
            if (xElement.Descendants("Properties").Count() > 0)
            {
                // Only the first Properties element is read.
                var propertyElements = new List<XElement>(xElement.Descendants("Properties").First().Descendants("Property"));
                var props = this.properties.ToDictionary(prop => prop.Name, prop => prop);
                foreach (var propertyElement in propertyElements)
                {
                    // A Property element without a Name attribute is skipped.
                    var name = propertyElement.Attribute("Name") != null ? propertyElement.Attribute("Name").Value : null;
                    if (name != null)
                    {
                        var selectedChoiceElement = propertyElement.Descendants("SelectedChoice").FirstOrDefault();
                        var choiceElements = new List<XElement>(propertyElement.Descendants("Choice"));
                        // An unknown property name makes Enum.Parse throw, and nothing here
                        // catches it. A known name absent from this type's defaults makes First
                        // throw.
                        var propertyName = (TaskPropertyNames)Enum.Parse(typeof(TaskPropertyNames), name, true);
                        var taskProperty = Task.GetDefaultTaskPropertiesClone(TaskType).Where(prop => prop.Name == propertyName).First();
                        TaskPropertyChoiceTypes selectedChoice;
                        // A missing SelectedChoice, or one that does not parse, falls back to the
                        // default selection; parse failures are also logged.
                        if (selectedChoiceElement == null)
                        { selectedChoice = taskProperty.SelectedChoice; }
                        else
                        {
                            try
                            { selectedChoice = (TaskPropertyChoiceTypes)Enum.Parse(typeof(TaskPropertyChoiceTypes), selectedChoiceElement.Value, true); }
                            catch (Exception ex)
                            {
                                EventLogHelper.LogError("Loading SelectedChoice", ex);
                                selectedChoice = taskProperty.SelectedChoice;
                            }
                        }

                        // Saved choices are merged over the defaults: a choice whose ChoiceType
                        // matches a default replaces it in place, and a new type is appended.
                        // Example: defaults [NoWait, WaitForExit, Pause] plus saved [Pause with
                        // 500] give [NoWait, WaitForExit, Pause with 500]. A choice that fails to
                        // load is logged and skipped.
                        var choices = taskProperty.Choices.ToList();
                        foreach (var choiceElement in choiceElements)
                        {
                            try
                            {
                                var propertyChoice = new TaskPropertyChoice(choiceElement, taskProperty.Choices);
                                // When no default matches, FirstOrDefault yields null and IndexOf
                                // returns -1, which sends the choice to the append branch.
                                var i = choices.IndexOf(choices.Where(ch => ch.ChoiceType == propertyChoice.ChoiceType).FirstOrDefault());
                                if (i >= 0)
                                { choices[i] = propertyChoice; }
                                else
                                {
                                    choices.Add(propertyChoice);
                                }
                            }
                            catch (Exception ex)
                            {
                                EventLogHelper.LogError("Loading Choice", ex);
                            }
                        }

                        var prop = new TaskProperty(propertyName, choices.ToArray(), selectedChoice);
                        // Properties absent from the XML keep their default values.
                        if (props.ContainsKey(propertyName))
                        {
                            props[propertyName] = prop;
                        }
                        else
                        {
                            props.Add(propertyName, prop);
                        }
                    }
                }
                // The order of the result follows the dictionary's values, not the order in the
                // XML.
                this.Properties = props.Values.ToArray();
            }
        }
        #endregion //Serialization

        #region Helpers

        /// <summary>
        /// Pairs each property with each of its choices and keeps the AppliesTo choice whose type
        /// equals that property's SelectedChoice, which gives access to its extra data. First
        /// throws if the task has no AppliesTo property, as with Service and Device, or if the
        /// selected type is not among its choices.
        /// </summary>
        protected TaskPropertyChoice GetSelectedAppliesTo()
        {
            var choice = this.Properties
                .SelectMany(prop => prop.Choices, (prop, ch) => new { prop, ch })
                .Where(d => d.prop.Name == TaskPropertyNames.AppliesTo && d.ch.ChoiceType == d.prop.SelectedChoice)
                .Select(d => d.ch)
                .First();
            return choice;
        }

        /// <summary>
        /// Same lookup for the Action property; it throws if the selected action is not among the
        /// choices.
        /// </summary>
        protected TaskPropertyChoice GetSelectedAction()
        {
            var choice = this.Properties
                .SelectMany(prop => prop.Choices, (prop, ch) => new { prop, ch })
                .Where(d => d.prop.Name == TaskPropertyNames.Action && d.ch.ChoiceType == d.prop.SelectedChoice)
                .Select(d => d.ch)
                .First();
            return choice;
        }
        #endregion //Helpers

         /// <summary>
         /// Implementations run the selected action, record the outcome under historyHeader and
         /// return whether it succeeded.
         /// </summary>
         internal abstract bool PerformAction(HistoryHeader historyHeader);
    }

    [DataContract(Namespace = "http://PWTWcf")]
    class TaskDevice : Task
    {
        /// <summary>
        /// Maps a class GUID string to its display name; it is static, so all TaskDevice instances
        /// share it for the life of the process.
        /// </summary>
        private static IDictionary<string, string> _categoryNames = new Dictionary<string, string>();

        private TaskDevice()
            : base(TaskTypes.Device, true)
        { }

        internal TaskDevice(bool setDefaultProperties)
            : base(TaskTypes.Device, setDefaultProperties)
        { }

        /// <summary>
        /// Fills the contract fields from the WMI object, with Category resolved through the
        /// registry, then loads the fields outside the contract.
        /// </summary>
        internal TaskDevice(ManagementObject device, int sequence)
            : this()
        {
            Description = (string)device.GetPropertyValue("Name");
            Sequence = sequence;
            Status = (string)device.GetPropertyValue("Status");
            ID = (string)device.GetPropertyValue("DeviceID");
            Category = GetCategoryFromClassGuid((string)device.GetPropertyValue("ClassGuid"));
            SetNonContractProperties(device);
        }

        /// <summary>
        /// These fields are not data members, so they do not survive serialization and have to be
        /// reloaded from WMI before acting. A missing ClassGuid becomes Guid.Empty, and malformed
        /// GUID text makes the Guid constructor throw.
        /// </summary>
        private void SetNonContractProperties(ManagementObject device)
        {
            var classGuid = (string)device.GetPropertyValue("ClassGuid");
            ClassGuid = classGuid == null ? Guid.Empty : new Guid(classGuid);
            Manufacturer = (string)device.GetPropertyValue("Manufacturer");
            SystemCreationClassName = (string)device.GetPropertyValue("SystemCreationClassName");
            PNPDeviceID = (string)device.GetPropertyValue("PNPDeviceID");
        }

        /// <summary>
        /// Reads the default value of the device class key under HKLM and caches it. The GUID text
        /// itself is cached when the key is missing, and returned when the key has no default
        /// value. Any exception, including one from a null GUID, is swallowed and the GUID text is
        /// returned unchanged.
        /// </summary>
        private string GetCategoryFromClassGuid(string classGuid)
        {
            try
            {
                if (!_categoryNames.ContainsKey(classGuid))
                {
                    var category = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\" + classGuid, RegistryKeyPermissionCheck.Default, RegistryRights.QueryValues);
                    if (category != null)
                    {
                        var result = category.GetValue(string.Empty);
                        if (result == null)
                        { result = classGuid; }
                        category.Close();
                        _categoryNames[classGuid] = (string)result;
                    }
                    else
                    { _categoryNames[classGuid] = classGuid; }
                }
                return _categoryNames[classGuid];
            }
            catch { }
            return classGuid;

        }

        internal Guid ClassGuid { get; private set; }
        internal string Manufacturer { get; private set; }
        internal string SystemCreationClassName { get; private set; }
        internal string PNPDeviceID { get; private set; }

        /// <summary>
        /// Re-queries the device by ID so ClassGuid is current, since a deserialized task lacks it.
        /// Then it runs the selected action and records the result in history.
        /// </summary>
        internal override bool PerformAction(HistoryHeader historyHeader)
        {

            try
            {
                // Escapes the ID for a WQL string literal: backslashes are doubled and single
                // quotes prefixed. Example: PCI\VEN_1 becomes 'PCI\\VEN_1'. If no device matches,
                // First throws and the outer catch records the failure.
                using (var searcher = new ManagementObjectSearcher("SELECT * from Win32_PnpEntity WHERE DeviceID = '" + ID.Replace(@"\", @"\\").Replace("'", @"\'") + "'"))
                using (var device = searcher.Get().OfType<ManagementObject>().First())
                {
                    SetNonContractProperties(device);
                }
                var action = GetSelectedAction();
                switch (action.ChoiceType)
                {
                    case TaskPropertyChoiceTypes.Enable:
                        {
                            var result = DeviceHelper.SetDeviceEnabled(this.ClassGuid, this.ID, true);
                            if (result == SetupApiError.Success)
                            { Service.AddHistory(historyHeader, HistorySeverityLevels.Success, string.Format("Device '{0}' successfully enabled", this.Description), false); }
                            else
                            { Service.AddHistory(historyHeader, HistorySeverityLevels.Error, string.Format("Unable to enable device '{0}'. The reported error code is '{1}'.", this.Description, result.ToString()), false); }
                            return result == SetupApiError.Success;
                        }
                    case TaskPropertyChoiceTypes.Disable:
                        {
                            var result = DeviceHelper.SetDeviceEnabled(this.ClassGuid, this.ID, false);
                            if (result == SetupApiError.Success)
                            { Service.AddHistory(historyHeader, HistorySeverityLevels.Success, string.Format("Device '{0}' successfully disabled", this.Description), false); }
                            else
                            { Service.AddHistory(historyHeader, HistorySeverityLevels.Error, string.Format("Unable to disable device '{0}'. The reported error code is '{1}'.", this.Description, result.ToString()), false); }
                            return result == SetupApiError.Success;
                        }
                    // Disables and then enables the device; if disabling fails, enabling is not
                    // attempted. The return value reflects the last call made.
                    case TaskPropertyChoiceTypes.ReEnable:
                        {
                            var result = DeviceHelper.SetDeviceEnabled(this.ClassGuid, this.ID, false);
                            if (result == SetupApiError.Success)
                            {
                                result = DeviceHelper.SetDeviceEnabled(this.ClassGuid, this.ID, true);
                                if (result == SetupApiError.Success)
                                { Service.AddHistory(historyHeader, HistorySeverityLevels.Success, string.Format("Device '{0}' successfully re-enabled", this.Description), false); }
                                else
                                { Service.AddHistory(historyHeader, HistorySeverityLevels.Error, string.Format("Unable to enable re-enabled '{0}'. The reported error code is '{1}'.", this.Description, result.ToString()), false); }
                            }
                            else
                            { Service.AddHistory(historyHeader, HistorySeverityLevels.Error, string.Format("Unable to re-enabled device '{0}'. The reported error code is '{1}'.", this.Description, result.ToString()), false); }
                            return result == SetupApiError.Success;
                        }
                    default:
                        // Thrown inside the try, so the catch below turns it into an error history
                        // entry and a false result.
                        throw new NotSupportedException(string.Format("DeviceAction '{0}' is not a supported device action for device '{1}'", action.ChoiceType.ToString(), this.Description));
                }
            }
            catch (Exception ex)
            {
                // Any failure becomes an error history entry naming the selected action and the
                // device, and the method returns false.
                string message = string.Format("Error when attempting '{0}' on device '{1}'. Error={2}", GetSelectedAction().ChoiceType.ToString(), this.Description, ex.Message.Trim());
                Service.AddHistory(historyHeader, HistorySeverityLevels.Error, message, false);
                return false;
            }
        }
    }
}
