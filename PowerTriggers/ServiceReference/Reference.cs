namespace PowerTriggers.ServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistorySeverityLevels", Namespace="http://PWTWcf")]
    internal enum HistorySeverityLevels {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Informational = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskTypes", Namespace="http://PWTWcf")]
    internal enum TaskTypes {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Service,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Device,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        StartProcess,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        StopProcess,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskPropertyAdditionalDataTypes", Namespace="http://PWTWcf")]
    internal enum TaskPropertyAdditionalDataTypes {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Username,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Milliseconds,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskPropertyChoiceTypes", Namespace="http://PWTWcf")]
    internal enum TaskPropertyChoiceTypes {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Any,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServiceAccount,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        AllLoggedOnUsernames,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SpecifiedLoggedOnUsername,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SpecifiedUsername,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Yes,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        No,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Restart,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Start,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Stop,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReEnable,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Enable,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disable,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        WaitForIdle,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoWait,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        WaitForExit,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Pause,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskPropertyNames", Namespace="http://PWTWcf")]
    internal enum TaskPropertyNames {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Action,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AppliesTo,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SupportsOther,
    }
    
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistoryHeader", Namespace="http://schemas.datacontract.org/2004/07/PowerTriggersWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class HistoryHeader : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, IHistoryItem {
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private HistoryDetail[] DetailsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private HistorySeverityLevels SeverityField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TextField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.DateTime DateTime {
            get {
                return this.DateTimeField;
            }
            set {
                if ((this.DateTimeField.Equals(value) != true)) {
                    this.DateTimeField = value;
                    this.RaisePropertyChanged("DateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal HistoryDetail[] Details {
            get {
                return this.DetailsField;
            }
            set {
                if ((object.ReferenceEquals(this.DetailsField, value) != true)) {
                    this.DetailsField = value;
                    this.RaisePropertyChanged("Details");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal HistorySeverityLevels Severity {
            get {
                return this.SeverityField;
            }
            set {
                if ((this.SeverityField.Equals(value) != true)) {
                    this.SeverityField = value;
                    this.RaisePropertyChanged("Severity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Text {
            get {
                return this.TextField;
            }
            set {
                if ((object.ReferenceEquals(this.TextField, value) != true)) {
                    this.TextField = value;
                    this.RaisePropertyChanged("Text");
                }
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", DateTime.ToLocalTime().ToString(), Text);
        }

        #region IHistoryItem

        /// <summary>
        /// Gets the key used to store nodes in the tree by their type.
        /// </summary>
        public string Key
        {
            get
            {
                return string.Format("{0}.{1}.{2}.{3}", Type, Severity, this.DateTime.ToString("O"), this.Text ?? string.Empty);
            }
        }

        /// <summary>
        /// Gets the type of history item.
        /// </summary>
        public HistoryItemTypes Type
        {
            get
            {
                return HistoryItemTypes.Header;
            }
        }

        public string ItemText
        {
            get
            {
                return this.Text;
            }
        }

        public string LogFileText
        {
            get
            {
                string severityText = " ";
                if (this.Severity == HistorySeverityLevels.Warning || this.Severity == HistorySeverityLevels.Error)
                {
                    severityText = this.Severity.ToString().Substring(0, 1);
                }

                return string.Format("{1}: {0} {2}", severityText, this.DateTime.ToLocalTime().ToString(), this.Text);
            }
        }

        /// <summary>
        /// Gets the image to use when displaying the node in the tree view.
        /// </summary>
        public HistoryItemImageTypes ImageType
        {
            get
            {
                HistorySeverityLevels severity = this.Severity;

                foreach (HistoryDetail historyLogDetail in this.Details)
                {
                    if (historyLogDetail.Severity > severity)
                    {
                        severity = historyLogDetail.Severity;
                    }
                }

                switch (severity)
                {
                    case HistorySeverityLevels.Informational:
                        return HistoryItemImageTypes.Informational;

                    case HistorySeverityLevels.Success:
                        return HistoryItemImageTypes.Success;

                    case HistorySeverityLevels.Warning:
                        return HistoryItemImageTypes.Warning;

                    case HistorySeverityLevels.Error:
                        return HistoryItemImageTypes.Error;

                    default:
                        return HistoryItemImageTypes.None;
                }
            }
        }

        #endregion
    }
}
namespace PowerTriggers {
    internal class DummyCallback : ServiceReference.IPowerTriggersWcfCallbackCallback {
        void ServiceReference.IPowerTriggersWcfCallbackCallback.HistoryChanged(ServiceReference.HistoryData historyData) {}
    }    
}
namespace PowerTriggers.ServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal class PowerTriggersWcfClient : System.ServiceModel.ClientBase<IPowerTriggersWcf>, IPowerTriggersWcf {
        
        public PowerTriggersWcfClient() {
        }
        
        public PowerTriggersWcfClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PowerTriggersWcfClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PowerTriggersWcfClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PowerTriggersWcfClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public ConfigData GetData() {
            return base.Channel.GetData();
        }
        
        public bool PutData(ConfigData composite) {
            return base.Channel.PutData(composite);
        }
        
        public void RunTest(string testType, Task[] tasks) {
            base.Channel.RunTest(testType, tasks);
        }
        
        public Task[] GetAllAvailableTasks(TaskTypes taskType) {
            return base.Channel.GetAllAvailableTasks(taskType);
        }
        
        public Task CreateTask(TaskTypes taskType, string description, string ID, string status, string category) {
            return base.Channel.CreateTask(taskType, description, ID, status, category);
        }
        
        public bool AuthenticateUser(ref string username, out string errorMsg, string password) {
            return base.Channel.AuthenticateUser(ref username, out errorMsg, password);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal class PowerTriggersWcfCallbackClient : System.ServiceModel.DuplexClientBase<IPowerTriggersWcfCallback>, IPowerTriggersWcfCallback {
        public PowerTriggersWcfCallbackClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public PowerTriggersWcfCallbackClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public PowerTriggersWcfCallbackClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public PowerTriggersWcfCallbackClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public PowerTriggersWcfCallbackClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }

        public void SubscribeHistoryChangedEvent() {
            base.Channel.SubscribeHistoryChangedEvent();
        }
        
        public void UnsubscribeHistoryChangedEvent() {
            base.Channel.UnsubscribeHistoryChangedEvent();
        }
        
        public void RequestHistoryCallback() {
            base.Channel.RequestHistoryCallback();
        }
    }
}
namespace PowerTriggers.ServiceReference {
    internal static class EnumUtilities {
        internal static string ConvertEnumToText(this object enumValue) {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            string sourceText = enumValue.ToString();
            char character;

            for (int i = 0; i < sourceText.Length; i++) {
                character = sourceText[i];

                // If the character is upper case, and it's not the first character, add a space to improve readability.
                if (char.IsUpper(character) && text.Length > 0) {
                    text.Append(" ");
                }

                text.Append(character);
            }

            return text.ToString();
        }

        internal static string ConvertTextToEnum(string text) {
            return text.Replace(" ", string.Empty);
        }

        internal static T ConvertTextToEnum<T>(string text) {
            return (T)System.Enum.Parse(typeof(T), text.Replace(" ", string.Empty), true);
        }
    }
}
namespace PowerTriggers {
    /// <summary>
    /// Helper methods when working with the system event log.
    /// </summary>
    internal static class EventLogHelper {
        private const string ApplicationEventSource = "PowerTriggersClient";

        /// <summary>
        /// Creates an information entry in the event log with the specified message.
        /// </summary>
        /// <param name="message">The text to be used for the message.</param>
        public static void LogInformation(string message) {
            LogEntry(message, System.Diagnostics.EventLogEntryType.Information);
        }

        /// <summary>
        /// Creates a warning entry in the event log with the specified message.
        /// </summary>
        /// <param name="message">The text to be used for the message.</param>
        public static void LogWarning(string message) {
            LogEntry(message, System.Diagnostics.EventLogEntryType.Warning);
        }

        /// <summary>
        /// Creates an error entry in the event log with the specified message.
        /// </summary>
        /// <param name="message">The text to be used for the message.</param>
        public static void LogError(string message) {
            LogEntry(message, System.Diagnostics.EventLogEntryType.Error);
        }

        /// <summary>
        /// Creates an error entry in the event log with the specified message and message from the inner exception.
        /// </summary>
        /// <param name="message">The text to be used for the message.</param>
        /// <param name="ex">The exception to try and extract information from when formatting the error message.</param>
        public static void LogError(string message, System.Exception ex) {
            try {
                if (ex == null) {
                    message = message.Trim() + ": Unknown error";
                } else {
                    message = message.Trim() + ": " + ex.Message.Trim();
                    for (System.Exception aException = ex; aException.InnerException != null; aException = aException.InnerException) {
                        // add inner exceptions messages to message so it will show up in the error log
                        if (aException.InnerException.Message.Trim() != aException.Message.Trim()) {
                            message = message + ", " + aException.InnerException.Message.Trim();
                        }
                    }
                }
            } catch {}

            LogEntry(message, System.Diagnostics.EventLogEntryType.Error);
        }

        /// <summary>
        /// Logs the specified message of the specified type to the system event log.
        /// </summary>
        /// <param name="message">The text to be used for the message.</param>
        /// <param name="logType">The type of event to be generated (information, warning, error).</param>
        private static void LogEntry(string message, System.Diagnostics.EventLogEntryType logType) {
            try {
                if (!System.Diagnostics.EventLog.SourceExists(ApplicationEventSource)) {
                    System.Diagnostics.EventLog.CreateEventSource(ApplicationEventSource, "Application");
                }

                // Create an EventLog instance and assign its source.
                using (System.Diagnostics.EventLog eventLog = new System.Diagnostics.EventLog()) {
                    eventLog.Source = ApplicationEventSource;
                    eventLog.WriteEntry(message.Trim(), logType);
                }
            } catch {}
        }
    }
}
namespace PowerTriggers {
    internal interface IHistoryItemTreeNode {
        ServiceReference.IHistoryItem HistoryItem { get; }

        string Key { get; }

        ServiceReference.HistoryItemTypes Type { get; }
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistoryDetail", Namespace="http://schemas.datacontract.org/2004/07/PowerTriggersWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal class HistoryDetail : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, IHistoryItem {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateTimeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private HistorySeverityLevels SeverityField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TextField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal System.DateTime DateTime {
            get {
                return this.DateTimeField;
            }
            set {
                if ((this.DateTimeField.Equals(value) != true)) {
                    this.DateTimeField = value;
                    this.RaisePropertyChanged("DateTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal HistorySeverityLevels Severity {
            get {
                return this.SeverityField;
            }
            set {
                if ((this.SeverityField.Equals(value) != true)) {
                    this.SeverityField = value;
                    this.RaisePropertyChanged("Severity");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Text {
            get {
                return this.TextField;
            }
            set {
                if ((object.ReferenceEquals(this.TextField, value) != true)) {
                    this.TextField = value;
                    this.RaisePropertyChanged("Text");
                }
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString() {
            return string.Format("{0}: {1}", DateTime.ToLocalTime().ToString(), Text);
        }

        #region IHistoryItem

        /// <summary>
        /// Gets the key used to store nodes in the tree by their type.
        /// </summary>
        public string Key {
            get {
                return string.Format("{0}.{1}.{2}.{3}", Type, Severity, DateTime.ToString("O"), Text ?? string.Empty);
            }
        }

        /// <summary>
        /// Gets the type of history item.
        /// </summary>
        public HistoryItemTypes Type {
            get {
                return HistoryItemTypes.Detail;
            }
        }

        public string ItemText {
            get {
                return Text;
            }
        }

        public string LogFileText {
            get {
                string severityText = " ";
                if (Severity == HistorySeverityLevels.Warning || Severity == HistorySeverityLevels.Error) {
                    severityText = Severity.ToString().Substring(0, 1);
                }

                return string.Format("{1}:   {0} {2}", severityText, DateTime.ToLocalTime().ToString(), Text);
            }
        }

        /// <summary>
        /// Gets the image to use when displaying the node in the tree view.
        /// </summary>
        public HistoryItemImageTypes ImageType {
            get {
                switch (Severity) {
                    case HistorySeverityLevels.Success:
                        return HistoryItemImageTypes.Success;

                    case HistorySeverityLevels.Warning:
                        return HistoryItemImageTypes.Warning;

                    case HistorySeverityLevels.Error:
                        return HistoryItemImageTypes.Error;

                    default:
                        return HistoryItemImageTypes.None;
                }
            }
        }

        #endregion
    }

    #region Enum Definitions

    internal enum HistoryItemTypes {
        Header,

        Detail,
    }

    internal enum HistoryItemImageTypes {
        None = 0,

        Informational = 1,

        Success = 2,

        Warning = 3,

        Error = 4,
    }

    #endregion

    internal interface IHistoryItem {

        /// <summary>
        /// Gets the key used to store nodes in the tree by their type.
        /// </summary>
        string Key { get; }

        /// <summary>
        /// Gets the type of history item.
        /// </summary>
        HistoryItemTypes Type { get; }

        /// <summary>
        /// Gets the image to use when displaying the node in the tree view.
        /// </summary>
        HistoryItemImageTypes ImageType { get; }

        /// <summary>
        /// Gets the text for this item to append to the log file.
        /// </summary>
        string LogFileText { get; }

        /// <summary>
        /// Gets the text for this item to display in the main grid.
        /// </summary>
        string ItemText { get; }
    }

    #region Service Interfaces

    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://PWTWcf", ConfigurationName = "ServiceReference.IPowerTriggersWcf")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal interface IPowerTriggersWcf {
        [System.ServiceModel.OperationContractAttribute(Action = "http://PWTWcf/IPowerTriggersWcf/GetData", ReplyAction = "http://PWTWcf/IPowerTriggersWcf/GetDataResponse")]
        ConfigData GetData();

        [System.ServiceModel.OperationContractAttribute(Action = "http://PWTWcf/IPowerTriggersWcf/PutData", ReplyAction = "http://PWTWcf/IPowerTriggersWcf/PutDataResponse")]
        bool PutData(ConfigData composite);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "http://PWTWcf/IPowerTriggersWcf/RunTest")]
        void RunTest(string testType, Task[] tasks);

        [System.ServiceModel.OperationContractAttribute(Action = "http://PWTWcf/IPowerTriggersWcf/GetAllAvailableTasks", ReplyAction = "http://PWTWcf/IPowerTriggersWcf/GetAllAvailableTasksResponse")]
        Task[] GetAllAvailableTasks(TaskTypes taskType);

        [System.ServiceModel.OperationContractAttribute(Action = "http://PWTWcf/IPowerTriggersWcf/CreateTask", ReplyAction = "http://PWTWcf/IPowerTriggersWcf/CreateTaskResponse")]
        Task CreateTask(TaskTypes taskType, string description, string ID, string status, string category);

        [System.ServiceModel.OperationContractAttribute(Action = "http://PWTWcf/IPowerTriggersWcf/AuthenticateUser", ReplyAction = "http://PWTWcf/IPowerTriggersWcf/AuthenticateUserResponse")]
        bool AuthenticateUser(ref string username, out string errorMsg, string password);
    }
    /// <summary>
    /// Allows the client to subscribe to history changes from the service
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://PWTWcf", ConfigurationName = "ServiceReference.IPowerTriggersWcfCallback", CallbackContract = typeof(IPowerTriggersWcfCallbackCallback), SessionMode = System.ServiceModel.SessionMode.Required)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal interface IPowerTriggersWcfCallback {
        [System.ServiceModel.OperationContractAttribute(Action = "http://PWTWcf/IPowerTriggersWcfCallback/SubscribeHistoryChangedEvent", ReplyAction = "http://PWTWcf/IPowerTriggersWcfCallback/SubscribeHistoryChangedEventResponse")]
        void SubscribeHistoryChangedEvent();

        [System.ServiceModel.OperationContractAttribute(Action = "http://PWTWcf/IPowerTriggersWcfCallback/UnsubscribeHistoryChangedEvent", ReplyAction = "http://PWTWcf/IPowerTriggersWcfCallback/UnsubscribeHistoryChangedEventResponse")]
        void UnsubscribeHistoryChangedEvent();

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "http://PWTWcf/IPowerTriggersWcfCallback/RequestHistoryCallback")]
        void RequestHistoryCallback();
    }
    /// <summary>
    /// Allows the service to callback to the client when the history is changed
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal interface IPowerTriggersWcfCallbackCallback {
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "http://PWTWcf/IPowerTriggersWcfCallback/HistoryChanged")]
        void HistoryChanged(HistoryData history);
    }

    #endregion

}
