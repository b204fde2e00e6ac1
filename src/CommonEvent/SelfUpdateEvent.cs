/*
 * SERVICING event SELF_UPDATE_SUMMARY carrying the new SOS version and the outcome of a
 * self-update.
 */
using TelemetryWrapper.CoreData;
using SOSDataContract.BusinessData;

namespace SOSDataContract.CommonEvent
{
	public enum SelfUpdateStatus
	{
		Success,
		Failed,
		Canceled
	};

	public class SelfUpdateEvent : SOSBaseEvent
	{
		const string _evtName = "SELF_UPDATE_SUMMARY";

        [TelemetryEvent(Name = "NewSosVer", IsEventData =true)]
        public string NewSosVer { get; set; }

        [TelemetryEvent(Name = "Status", IsEventData =true)]
        public string Status { get; set; }

		public SelfUpdateEvent(string version, SelfUpdateStatus status)
		{
            EventName = _evtName;
            EventType = EventTypeEnum.SERVICING;
            NewSosVer = version;
            // Stores the enum member name, so SelfUpdateStatus.Canceled is sent as "Canceled".
            Status = status.ToString();
		}

        public override void GenerateDummyData()
        {
            NewSosVer = "5.0.0.1000";
            Status = "Success";
        }
    }
}
