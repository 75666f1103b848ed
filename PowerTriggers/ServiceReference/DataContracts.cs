namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigData", Namespace="http://PWTWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal partial class ConfigData : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<TaskTypes, TaskProperty[]> DefaultTaskPropertiesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Task[] ResumeTasksField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Task[] SuspendTasksField;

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
        internal System.Collections.Generic.Dictionary<TaskTypes, TaskProperty[]> DefaultTaskProperties {
            get {
                return this.DefaultTaskPropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.DefaultTaskPropertiesField, value) != true)) {
                    this.DefaultTaskPropertiesField = value;
                    this.RaisePropertyChanged("DefaultTaskProperties");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Task[] ResumeTasks {
            get {
                return this.ResumeTasksField;
            }
            set {
                if ((object.ReferenceEquals(this.ResumeTasksField, value) != true)) {
                    this.ResumeTasksField = value;
                    this.RaisePropertyChanged("ResumeTasks");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Task[] SuspendTasks {
            get {
                return this.SuspendTasksField;
            }
            set {
                if ((object.ReferenceEquals(this.SuspendTasksField, value) != true)) {
                    this.SuspendTasksField = value;
                    this.RaisePropertyChanged("SuspendTasks");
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
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Task", Namespace="http://PWTWcf")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TaskService))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TaskDevice))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TaskStartProcess))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TaskStopProcess))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal partial class Task : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CategoryField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IDField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TaskProperty[] PropertiesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SequenceField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TaskTypes TaskTypeField;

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
        internal string Category {
            get {
                return this.CategoryField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryField, value) != true)) {
                    this.CategoryField = value;
                    this.RaisePropertyChanged("Category");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID {
            get {
                return this.IDField;
            }
            set {
                if ((object.ReferenceEquals(this.IDField, value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal TaskProperty[] Properties {
            get {
                return this.PropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.PropertiesField, value) != true)) {
                    this.PropertiesField = value;
                    this.RaisePropertyChanged("Properties");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal int Sequence {
            get {
                return this.SequenceField;
            }
            set {
                if ((this.SequenceField.Equals(value) != true)) {
                    this.SequenceField = value;
                    this.RaisePropertyChanged("Sequence");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Status {
            get {
                return this.StatusField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusField, value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal TaskTypes TaskType {
            get {
                return this.TaskTypeField;
            }
            set {
                if ((this.TaskTypeField.Equals(value) != true)) {
                    this.TaskTypeField = value;
                    this.RaisePropertyChanged("TaskType");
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

        internal TaskProperty GetActionProperty() {
            return System.Linq.Enumerable.FirstOrDefault(this.Properties, property => property.Name == TaskPropertyNames.Action);
        }

        internal TaskProperty GetAppliesToProperty() {
            return System.Linq.Enumerable.FirstOrDefault(this.Properties, property => property.Name == TaskPropertyNames.AppliesTo);
        }
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskService", Namespace="http://PWTWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class TaskService : Task {
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskDevice", Namespace="http://PWTWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class TaskDevice : Task {
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskStartProcess", Namespace="http://PWTWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class TaskStartProcess : Task {
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskStopProcess", Namespace="http://PWTWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal class TaskStopProcess : Task {
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskProperty", Namespace="http://PWTWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal partial class TaskProperty : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TaskPropertyChoice[] ChoicesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TaskPropertyNames NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TaskPropertyChoiceTypes SelectedChoiceField;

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
        internal TaskPropertyChoice[] Choices {
            get {
                return this.ChoicesField;
            }
            set {
                if ((object.ReferenceEquals(this.ChoicesField, value) != true)) {
                    this.ChoicesField = value;
                    this.RaisePropertyChanged("Choices");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal TaskPropertyNames Name {
            get {
                return this.NameField;
            }
            set {
                if ((this.NameField.Equals(value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal TaskPropertyChoiceTypes SelectedChoice {
            get {
                return this.SelectedChoiceField;
            }
            set {
                if ((this.SelectedChoiceField.Equals(value) != true)) {
                    this.SelectedChoiceField = value;
                    this.RaisePropertyChanged("SelectedChoice");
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
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskPropertyChoice", Namespace="http://PWTWcf")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(string[]))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal partial class TaskPropertyChoice : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object AdditionalDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TaskPropertyAdditionalDataTypes AdditionalDataTypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TaskPropertyChoiceTypes ChoiceTypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DisplayTextField;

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
        internal object AdditionalData {
            get {
                return this.AdditionalDataField;
            }
            set {
                if ((object.ReferenceEquals(this.AdditionalDataField, value) != true)) {
                    this.AdditionalDataField = value;
                    this.RaisePropertyChanged("AdditionalData");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal TaskPropertyAdditionalDataTypes AdditionalDataType {
            get {
                return this.AdditionalDataTypeField;
            }
            set {
                if ((this.AdditionalDataTypeField.Equals(value) != true)) {
                    this.AdditionalDataTypeField = value;
                    this.RaisePropertyChanged("AdditionalDataType");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal TaskPropertyChoiceTypes ChoiceType {
            get {
                return this.ChoiceTypeField;
            }
            set {
                if ((this.ChoiceTypeField.Equals(value) != true)) {
                    this.ChoiceTypeField = value;
                    this.RaisePropertyChanged("ChoiceType");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayText {
            get {
                return this.DisplayTextField;
            }
            set {
                if ((object.ReferenceEquals(this.DisplayTextField, value) != true)) {
                    this.DisplayTextField = value;
                    this.RaisePropertyChanged("DisplayText");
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
            return this.DisplayText;
        }
    }
}
namespace PowerTriggers.ServiceReference {
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HistoryData", Namespace="http://schemas.datacontract.org/2004/07/PowerTriggersWcf")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    internal partial class HistoryData : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private HistoryHeader[] HistoryField;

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
        internal HistoryHeader[] History {
            get {
                return this.HistoryField;
            }
            set {
                if ((object.ReferenceEquals(this.HistoryField, value) != true)) {
                    this.HistoryField = value;
                    this.RaisePropertyChanged("History");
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
    }
}
