using System.ServiceModel;

namespace PowerTriggersWcf
{
	[ServiceContract(Namespace = "http://PWTWcf")]
	public interface IPowerTriggersWcf
	{
		[OperationContract]
		ConfigData GetData();

		[OperationContract]
		bool PutData(ConfigData composite);

		/// <summary>
		/// One-way, so the client does not wait for the tasks to run, and failures are not returned
		/// to it.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void RunTest(string testType, Task[] tasks);

		[OperationContract]
		Task[] GetAllAvailableTasks(TaskTypes taskType);

		[OperationContract]
		Task CreateTask(TaskTypes taskType, string description, string ID, string status, string category);

		/// <summary>
		/// On the wire the parameters are named username and password. Ref lets the service send a
		/// changed username back to the caller.
		/// </summary>
		[OperationContract]
		bool AuthenticateUser([MessageParameter(Name = "username")] ref string encryptedUsername, [MessageParameter(Name = "password")] string encryptedPassword, out string errorMsg);
	}

	/// <summary>
	/// Allows the client to subscribe to history changes from the service
	/// </summary>
	[ServiceContract(Namespace = "http://PWTWcf", SessionMode = SessionMode.Required, CallbackContract = typeof(IPowerTriggersEvents))]
	public interface IPowerTriggersWcfCallback
	{
		/// <summary>
		/// The contract requires a session because the service calls clients back through their own
		/// channel.
		/// </summary>
		[OperationContract]
		void SubscribeHistoryChangedEvent();

		[OperationContract]
		void UnsubscribeHistoryChangedEvent();

		[OperationContract(IsOneWay = true)]
		void RequestHistoryCallback();
	}

	/// <summary>
	/// Allows the service to callback to the client when the history is changed
	/// </summary>
	public interface IPowerTriggersEvents
	{
		/// <summary>
		/// The Action is fixed explicitly, so renaming this interface or method does not change the
		/// action clients match on.
		/// </summary>
		[OperationContract(IsOneWay = true, Action = "http://PWTWcf/IPowerTriggersWcfCallback/HistoryChanged")]
		void HistoryChanged(HistoryData history);
	}
}
