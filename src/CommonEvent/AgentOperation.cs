/*
 * Install or uninstall event for the agent, labelled with the app name "AGENT"; it adds no dummy
 * data.
 */
using TelemetryWrapper.CoreData;

namespace SOSDataContract.CommonEvent
{
    public class AgentOperation : AppOperationBaseEvent
    {
        public AgentOperation(Operation operation) : base(operation)
        {
            this.AppName = "AGENT";
        }

        public override void GenerateDummyData()
        {
        }
    }
}
