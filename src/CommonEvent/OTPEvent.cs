/*
 * STATUS event named OTP marked as a software SUCCESS that sends the shared AgentVersion as event
 * data; it adds no fields of its own.
 */
using TelemetryWrapper.CoreData;
using SOSDataContract.BusinessData;

namespace SOSDataContract.CommonEvent
{
	public class OTPEvent : SOSBaseEvent
	{
        const EventTypeEnum EVENT_TYPE = EventTypeEnum.STATUS;
        private const string EVENT_NAME = "OTP";

        /// <summary>
        /// Hides the base property to attach the TelemetryEvent attribute; the value still lives in
        /// the static field of SOSBaseEvent.
        /// </summary>
        [TelemetryEvent(Name = "AgentVersion", IsEventData = true, IsStatusEvent = true)]
        new public string AgentVersion { get => base.AgentVersion; set => base.AgentVersion = value; }

        public OTPEvent()
		{
            EventName = EVENT_NAME;
            EventType = EVENT_TYPE;
            SoftwareEventType = SoftwareEventTypeEnum.SUCCESS;
        }

        public override void GenerateDummyData()
        {
            // For testing only.
        }
    }
}
