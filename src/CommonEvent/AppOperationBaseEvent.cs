/*
 * Shared base for app install and uninstall events: the constructor maps the operation to an event
 * name, and subclasses fill AppName, which is sent as event data under "app_name".
 */
using TelemetryWrapper.CoreData;
using SOSDataContract.BusinessData;

namespace SOSDataContract.CommonEvent
{
    public abstract class AppOperationBaseEvent : SOSBaseEvent
    {
        public enum Operation
        {
            Install,
            Uninstall
        }

        public AppOperationBaseEvent(Operation operation)
        {
            switch(operation)
            {
                // Install leaves EventName as the empty string set by SOSBaseEvent.
                case Operation.Install:
                    // we don't have any install event yet.
                    break;
                case Operation.Uninstall:
                    EventName = "APP_UNINSTALL";
                    break;
                default:
                    EventName = "NA";
                    break;
            }

            this.EventType = EventTypeEnum.SERVICING;
        }

        [TelemetryEvent(Name = "app_name", IsEventData = true)]
        public string AppName { get; set; }
    }
}
