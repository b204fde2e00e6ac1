/*
 * Wraps three deployer update results in a telemetry event typed as event data, with the fixed
 * name "SYSTEM_UPDATE_STATUS".
 */
using SOSDataContract.BusinessData;
using TelemetryWrapper.CoreData;

namespace SOSDataContract.CommonEvent
{
    public class DeployerUpdateEvent : SOSBaseEvent
    {
        private const string _evtName = "SYSTEM_UPDATE_STATUS";

        /// <summary>
        /// Setters are protected, so values come only from the constructor, GenerateDummyData or a
        /// subclass.
        /// </summary>
        [TelemetryEvent(Name = "WinResult", IsEventData = true)]
        public string WinResult { get; protected set; }

        [TelemetryEvent(Name = "WreResult", IsEventData = true)]
        public string WreResult { get; protected set; }

        [TelemetryEvent(Name = "SosResult", IsEventData = true)]
        public string SosResult { get; protected set; }


        /// <summary>
        /// CSTOR  <paramref name="winResutlt"/> Deployer return of update status WINRE
        /// </summary> 
        /// <param name="winResutlt"></param>
        /// <param name="wreResult"></param>
        /// <param name="sosResult"></param>
        public DeployerUpdateEvent(string winResutlt, string wreResult, string sosResult)
        {
            base.EventName = _evtName;
            base.EventType = EventTypeEnum.EventData;   // Mark event as Event only

            WinResult = winResutlt;
            WreResult = wreResult;
            SosResult = sosResult;
        }

        /// <summary>
        /// Overwrites only the three results with "Success"; the event name and type set by the
        /// constructor stay as they were.
        /// </summary>
        public override void GenerateDummyData()
        {
            WinResult = "Success";
            WreResult = "Success";
            SosResult = "Success";
        }

    }
}
