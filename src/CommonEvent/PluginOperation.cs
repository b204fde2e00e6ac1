/*
 * Install or uninstall event for the plugin, labelled with the app name "PLUGIN"; it adds no dummy
 * data.
 */
using TelemetryWrapper.CoreData;

namespace SOSDataContract.CommonEvent
{
    public class PluginOperation : AppOperationBaseEvent
    {
        public PluginOperation(Operation operation) : base(operation)
        {
            this.AppName = "PLUGIN";
        }

        public override void GenerateDummyData()
        {
        }
    }
}
