/*
 * Defines the enumerations that clients and the service share through data contracts in the PWTWcf
 * namespace. They cover history severities, task kinds, the names of task properties, the kinds of
 * extra data a property choice can carry, and every selectable choice.
 */
using System.Runtime.Serialization;

namespace PowerTriggersWcf
{
	[DataContract(Namespace = "http://PWTWcf")]
	public enum HistorySeverityLevels
	{
		[EnumMember]
		Informational = 1,
		[EnumMember]
		Success = 2,
		[EnumMember]
		Warning = 3,
		[EnumMember]
		Error = 4,
	}

	[DataContract(Namespace = "http://PWTWcf")]
	public enum TaskTypes
	{
		[EnumMember]
		Service,
		[EnumMember]
		Device,
		[EnumMember]
		StartProcess,
		[EnumMember]
		StopProcess,
	}

	[DataContract(Namespace = "http://PWTWcf")]
	public enum TaskPropertyNames
	{
		[EnumMember]
		Action,
		[EnumMember]
		AppliesTo,
		[EnumMember]
		SupportsOther,
	}

	[DataContract(Namespace = "http://PWTWcf")]
	public enum TaskPropertyAdditionalDataTypes
	{
		[EnumMember]
		None,
		[EnumMember]
		Username,
		[EnumMember]
		Milliseconds,
	}

	[DataContract(Namespace = "http://PWTWcf")]
	public enum TaskPropertyChoiceTypes
	{
		[EnumMember]
		Any,
		[EnumMember]
		ServiceAccount,
		[EnumMember]
		AllLoggedOnUsernames,
		[EnumMember]
		SpecifiedLoggedOnUsername,
		[EnumMember]
		SpecifiedUsername,
		[EnumMember]
		Yes,
		[EnumMember]
		No,
		[EnumMember]
		Restart,
		[EnumMember]
		Start,
		[EnumMember]
		Stop,
		[EnumMember]
		ReEnable,
		[EnumMember]
		Enable,
		[EnumMember]
		Disable,
		[EnumMember]
		WaitForIdle,
		[EnumMember]
		NoWait,
		[EnumMember]
		WaitForExit,
		[EnumMember]
		Pause,
	}
}
