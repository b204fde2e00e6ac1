// Example caller: does the part of the product's agent that drives the library.
// Usage: Example.exe [web service end point URL]
using SOSDataContract;
using SOSDataContract.CommonEvent;
using TelemetryWrapper;
using TelemetryWrapper.CoreData;
using utilities;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The service settings are set before any event is made, because BaseEvent reads the
            // folder and the end point from TelemetryService.Instance at the moment it posts or
            // sends.
            TelemetryUtils telemetryUtils = Singleton<TelemetryUtils>.Instance;
            TelemetryService.Instance.CurrentApp = AppEnum.Agents;
            TelemetryService.Instance.EventFolder = telemetryUtils.GetEventPath();
            if (args.Length > 0)
            {
                TelemetryService.Instance.WebServiceEndPoint = args[0];
            }

            telemetryUtils.RunCommonEvent();
            MakeEventAndCallPostEventForBIOSiQ.Startup();

            AgentOperation uninstall = new AgentOperation(AppOperationBaseEvent.Operation.Uninstall);
            uninstall.PostEvent();
            // The event is sent directly only when an end point was passed, because
            // WebServiceEndPoint stays unset without an argument.
            if (args.Length > 0)
            {
                uninstall.DirectSendEvent();
            }

            telemetryUtils.StopFromUtility();
            telemetryUtils.Dispose();
        }
    }
}
